/*
 * Turns semantic actions into intermediate code, checking operand types and read and write
 * permissions first. Most public methods follow the same path: turn untyped integer constants into
 * a concrete type, validate the operands and the result, release input temporaries, pick the
 * destination symbol, record the instruction in the shared intermediate code, and then convert
 * into the caller's result if needed. The checks also mark symbols as read or written, so the
 * order of calls matters. Failures add an error with the current coordinate to the shared error
 * list and return the undefined symbol, which later checks reject without adding errors.
 */
using System;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Util;
using Drabevex;

namespace LinguagemST.AnaliseSemantica.Util
{
	/// <summary>
	/// Classe responsável por gerar o código intermediário e gerenciar as operações com os símbolos.
	/// </summary>
	public class GeradorCodigo
	{

		/// <summary>
		/// Representa o código intermediário.
		/// </summary>
		private readonly CodigoIntermediario m_codigo;

		/// <summary>
		/// Responsável por fornecer a linha que está ocorrendo um erro.
		/// </summary>
		private Coordenada m_coordenada;

		/// <summary>
		/// Indica que o gerador vai testar se o símbolo pode ser escrito.
		/// </summary>
		private bool m_bTestaEscrita;

		/// <summary>
		/// Construtor da classe <see cref="GeradorCodigo"/> que irá gerar código para um <see cref="CodigoIntermediario"/>.
		/// </summary>
		/// <param name="codigo">Código intermediário que deverá ter o código gerado.</param>
		public GeradorCodigo(CodigoIntermediario codigo)
		{
			// A null code object is rejected at construction, so every later call can write to the
			// field without checking it.
			if (codigo == null)
				throw new ArgumentException();

			this.m_codigo = codigo;
			// Starts with a default coordinate so that errors raised before a caller assigns one
			// still have a position to report.
			this.m_coordenada = new Coordenada();
			// Write-permission checks are on by default; only the two initialization methods turn
			// them off, and only for one call.
			this.m_bTestaEscrita = true;
		}

		/// <summary>
		/// Obtém e define a coordenada a ser usada para fornecer a linha quando ocorrer um erro.
		/// </summary>
		/// <exception cref="ArgumentNullException">Coordenada é null.</exception>
		public Coordenada Coordenada
		{
			get
			{
				return this.m_coordenada;
			}
			set
			{
				// Null is refused because every error message and every emitted line marker reads
				// this coordinate.
				if (value == null)
					throw new ArgumentNullException();
				this.m_coordenada = value;
			}
		}

		/// <summary>
		/// Obtém o código intermediário que está sendo usado.
		/// </summary>
		public CodigoIntermediario Codigo
		{
			get { return this.m_codigo; }
		}

		#region Operações internas
		/// <summary>
		/// Sets the caller's symbol to the undefined symbol and returns false, so a check can fail
		/// and poison its operand in one expression.
		/// </summary>
		private bool setErro(ref Simbolo simbolo)
		{
			simbolo = Simbolo.SimboloIndefinido;
			return false;
		}

		/// <summary>
		/// Only symbols whose type is an untyped integer constant are changed; any other symbol is
		/// returned unchanged. The generic targets (ANY_BIT, ANY_INT, BOOL) are tried first. A
		/// concrete target is accepted only if it is compatible with ANY_BIT or ANY_INT and the
		/// constant's value can be converted implicitly. Anything else records an error and gives
		/// the undefined symbol.
		/// </summary>
		private Simbolo converterConstanteInteiraPara(Simbolo constante, BaseDataType tipoDestino)
		{
			ConstantIntegerType constIntegerType = constante.DataType as ConstantIntegerType;
			if (constIntegerType != null)
			{
				if (tipoDestino.EhANY_BIT)
					return constIntegerType.CriarComoAnyBit();
				if (tipoDestino.EhANY_INT)
					return constIntegerType.CriarComoAnyInt();
				if (tipoDestino.EhBOOL)
					return constIntegerType.CriarComoBOOL();
				if (tipoDestino.EhCompativelComANY_BIT || tipoDestino.EhCompativelComANY_INT)
					if (constIntegerType.PodeConverterImplicitoPara(tipoDestino))
						return constIntegerType.CriarComo(tipoDestino);

				// If this point is reached, the constant fits no allowed target, for example an
				// integer constant asked to become a type outside the bit and integer families.
				ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(m_coordenada, constante.DataType.ToString(), tipoDestino.ToString()));

				return Simbolo.SimboloIndefinido;
			}

			return constante;
		}

		/// <summary>
		/// An invalid type returns false without another message, so an operand that already failed
		/// does not report the same failure twice.
		/// </summary>
		private bool testarCompatibilidade(Simbolo valorSimples, BaseDataType tipo)
		{
			if (!valorSimples.DataType.EhValido)
				return false;
			if (!valorSimples.DataType.EhCompativel(tipo))
			{
				ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(m_coordenada, valorSimples.DataType.Nome, tipo.Nome));
				return false;
			}
			return true;
		}

		/// <summary>
		/// An atomic value is a single, non-aggregate value; an array or similar symbol used where
		/// a scalar is expected is reported as "not a variable".
		/// </summary>
		private bool testarValorSimples(Simbolo valorSimples)
		{
			if (!valorSimples.DataType.EhValido)
				return false;

			if (!valorSimples.EhValorAtomico)
			{
				ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhVariavel(m_coordenada, valorSimples.Nome));
				return false;
			}
			return true;
		}

		private bool testarVariavel(Simbolo variavel)
		{
			if (!variavel.DataType.EhValido)
				return false;
			if (!variavel.EhValorAtomico)
			{
				ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhVariavel(m_coordenada, variavel.Nome));
				return false;
			}
			return true;
		}

		/// <summary>
		/// This single-argument overload checks only that the symbol is an array; the overload
		/// below also validates the index.
		/// </summary>
		private bool testarArray(Simbolo array)
		{
			if (!array.DataType.EhValido)
				return false;
			if (!array.EhArray)
			{
				ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhArray(m_coordenada, array.Nome));
				return false;
			}
			return true;
		}

		/// <summary>
		/// All index checks run in order and stop at the first failure. The index must be atomic,
		/// then compatible with ANY_INT, and only then is it marked as read, because &amp;&amp;
		/// short-circuits.
		/// </summary>
		private bool testarArray(Simbolo array, Simbolo index)
		{
			if (!array.DataType.EhValido || !index.DataType.EhValido)
				return false;
			if (!array.EhArray)
			{
				ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhArray(m_coordenada, array.Nome));
				return false;
			}
			if (!index.EhValorAtomico)
			{
				ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhVariavel(m_coordenada, index.Nome));
				return false;
			}
			return testarCompatibilidade(index, BaseDataType.ANY_INT) && testarLeitura(index);
		}

		/// <summary>
		/// An operand must be a single value and readable; passing also marks it as read.
		/// </summary>
		private bool testarOper(Simbolo oper)
		{
			if (!oper.DataType.EhValido)
				return false;
			return testarValorSimples(oper) && testarLeitura(oper);
		}

		/// <summary>
		/// A destination must be a single value and writable; passing also marks it as written,
		/// unless write checks are switched off.
		/// </summary>
		private bool testarResult(Simbolo result)
		{
			if (!result.DataType.EhValido)
				return false;
			return testarVariavel(result) && testarEscrita(result);
		}

		/// <summary>
		/// Besides checking, this records that the symbol was read, so calling it has a side effect
		/// even when its result is ignored.
		/// </summary>
		private bool testarLeitura(Simbolo simbolo)
		{
			if (!simbolo.DataType.EhValido)
				return false;

			if (simbolo.PermiteLeitura)
			{
				simbolo.SetLeituraRealizada();
				return true;
			}
			ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoPermiteLeitura(m_coordenada, simbolo.Nome));
			return false;
		}

		/// <summary>
		/// When initialization has switched write checks off, this returns true before the type
		/// check and does not mark the symbol as written.
		/// </summary>
		private bool testarEscrita(Simbolo simbolo)
		{
			if (!m_bTestaEscrita)
				return true;
			if (!simbolo.DataType.EhValido)
				return false;
			if (simbolo.PermiteEscrita)
			{
				simbolo.SetEscritaRealizada();
				return true;
			}
			ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoPermiteEscrita(m_coordenada, simbolo.Nome));
			return false;
		}

		/// <summary>
		/// The caller's result is reused only when its type equals the operation's base type
		/// exactly; otherwise a temporary of that type is allocated and acertarResult later
		/// converts it into the real result.
		/// </summary>
		private Simbolo getResultProvisorio(Simbolo result, DataType tipoResult)
		{
			if (result != null)
			{
				if (result.DataType.Equals(tipoResult.BaseType))
					return result;
				return GerenciadorSimbolos.AlocarVariavelTemporaria(tipoResult.BaseType);
			}
			return GerenciadorSimbolos.AlocarVariavelTemporaria(tipoResult.BaseType);
		}

		/// <summary>
		/// For unary operations the operand's type is passed as both sides of the type lookup, so
		/// the result type depends on oper1 alone.
		/// </summary>
		private Simbolo getResultProvisorio(Simbolo result, Operacao operacao, Simbolo oper1)
		{
			BaseDataType tipoResultOperacao = oper1.DataType.GetTipoDeDadoParaConverter(operacao, oper1.DataType);
			if (tipoResultOperacao.EhValido)
				return getResultProvisorio(result, tipoResultOperacao);

			ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(m_coordenada, operacao.GetTipoResult().ToString(), oper1.DataType.ToString()));
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// The result type of a binary operation comes from combining both operand types for this
		/// operation; an invalid combination is reported as a conversion error.
		/// </summary>
		private Simbolo getResultProvisorio(Simbolo result, Operacao operacao, Simbolo oper1, Simbolo oper2)
		{
			SimpleDataType tipoResultOperacao = oper1.DataType.GetTipoDeDadoParaConverter(operacao, oper2.DataType);
			if (tipoResultOperacao.EhValido)
				return getResultProvisorio(result, tipoResultOperacao);

			ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(m_coordenada, oper1.DataType.ToString(), oper2.DataType.ToString()));
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// With no requested result, the temporary itself is handed back. If the temporary differs
		/// from the requested result, an implicit conversion from the temporary into the result is
		/// written, and that conversion's symbol is returned. When they are the same symbol,
		/// nothing more is written.
		/// </summary>
		private Simbolo acertarResult(Simbolo result, Simbolo resultProvisoria, CodigoIntermediario codigo)
		{
			if (result == null)
				return resultProvisoria;
			if (!resultProvisoria.Equals(result))
				return Expressoes.ExpressaoConversaoTipos.ConverterImplicitamente(result, resultProvisoria, codigo, m_coordenada);
			return result;
		}
		#endregion

		#region Operações do gerador
		/// <summary>
		/// Gera operações que possuem um único drabevex (!, ~, -). Caso a operação seja constante, a operação não será executada.
		/// </summary>
		/// <param name="operacao">Operação a ser efetuada.</param>
		/// <param name="result">Símbolo que receberá o resultado da expressão. Caso seja null, o resultado irá para um temporário.</param>
		/// <param name="oper1">Símbolo que será usado como drabevex (esquerda).</param>
		/// <returns>
		/// Retorna o símbolo que possui o resultado da operação. Caso o result seja null, retorna algum temporário. Facilita nas expressões, sendo possível guardar o resultado.
		/// </returns>
		public Simbolo GerarOperacaoUnaria(Operacao operacao, Simbolo result, Simbolo oper1)
		{
			// Negating a constant is done at compile time and no operation is written. For
			// example, a constant 5 becomes a new constant -5. A non-integer constant is negated
			// as a real. The folded constant is returned directly, or assigned to the result when
			// one is given.
			if (operacao.EhNEG && oper1.DataType is ConstantDataType)
			{
				if (oper1.DataType is ConstantIntegerType)
				{
					long valor = ((ConstantIntegerType)oper1.DataType).Valor;
					oper1 = Simbolo.CriarConstante(new ConstantIntegerType(-valor));
				}
				else
				{
					float valor = ((ConstantRealType)oper1.DataType).Valor;
					oper1 = Simbolo.CriarConstante(new ConstantRealType(-valor));
				}

				if (result == null)
					return oper1;
				GerarAtribuicao(result, oper1);
				return result;
			}

			///
			/// gerando código
			///

			if (operacao.EhMatemetica)
				oper1 = converterConstanteInteiraPara(oper1, BaseDataType.ANY_INT);
			else if (operacao.EhLogica)
				oper1 = converterConstanteInteiraPara(oper1, BaseDataType.ANY_BIT);
			// An operand that cannot be retyped has already been reported by the constant
			// conversion, so this returns without a second message.
			if (!oper1.DataType.EhValido)
				return Simbolo.SimboloIndefinido;

			// libera o temporario (caso ele exista)
			GerenciadorSimbolos.LiberarVariavelTemporaria(oper1);

			// se o resultado é null, usa o tipo do oper1 para saber se é ANY_INT, ANY_BIT ou BOOL
			Simbolo resultProvisoria = getResultProvisorio(result, operacao, oper1);

			// The operand is read-checked before the result is write-checked, so read and write
			// marks are set in that order. The instruction is recorded only if both checks pass.
			if (testarOper(oper1) && testarResult(resultProvisoria))
			{
				m_codigo.GravarOperacaoUnaria(operacao, resultProvisoria, oper1);
				return acertarResult(result, resultProvisoria, m_codigo);
			}
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Gera operações que possuem dois drabevexs (+, -, *, /, &lt;, &lt;=, &gt;, &gt;=, &lt;&gt;, =, &amp;, &amp;&amp;, ^, |, ||, ). Caso as operações sejam constantes, a operação não será executada.
		/// </summary>
		/// <param name="operacao">Operação a ser efetuada.</param>
		/// <param name="result">Símbolo que receberá o resultado da expressão. Caso seja null, o resultado ira para um temporário.</param>
		/// <param name="oper1">Símbolo que será usado como primeiro drabevex (esquerda).</param>
		/// <param name="oper2">Símbolo que será usado como segundo drabevex (direita).</param>
		/// <returns>
		/// Retorna o símbolo que possui o resultado da operação. Caso o result seja null, retorna algum temporário. Facilita nas expressões, sendo possível guardar o resultado.
		/// </returns>
		public Simbolo GerarOperacaoBinaria(Operacao operacao, Simbolo result, Simbolo oper1, Simbolo oper2)
		{
			// These flags are computed from both original operands before any constant is retyped.
			// They decide what an untyped integer constant in the other position becomes. For
			// example, in a logical operation between a BOOL variable and the constant 1, temBOOL
			// is true and the constant becomes BOOL instead of ANY_BIT.
			bool temBOOL = false;
			bool temNUM = false;

			if (oper1.DataType.BaseType != null)
			{
				temBOOL |= oper1.DataType.BaseType.EhBOOL;
				temNUM |= oper1.DataType.BaseType.EhCompativelComANY_NUM;
			}
			if (oper2.DataType.BaseType != null)
			{
				temBOOL |= oper2.DataType.BaseType.EhBOOL;
				temNUM |= oper2.DataType.BaseType.EhCompativelComANY_NUM;
			}

			// Arithmetic and comparison operations always treat integer constants as ANY_INT,
			// whatever the other operand is.
			if (operacao.EhMatemetica || operacao.EhComparacao)
			{
				oper1 = converterConstanteInteiraPara(oper1, BaseDataType.ANY_INT);
				oper2 = converterConstanteInteiraPara(oper2, BaseDataType.ANY_INT);
			}
			else if (operacao.EhLogica)
			{
				if (temBOOL)
				{
					oper1 = converterConstanteInteiraPara(oper1, BaseDataType.BOOL);
					oper2 = converterConstanteInteiraPara(oper2, BaseDataType.BOOL);
				}
				else
				{
					oper1 = converterConstanteInteiraPara(oper1, BaseDataType.ANY_BIT);
					oper2 = converterConstanteInteiraPara(oper2, BaseDataType.ANY_BIT);
				}
			}
			else if (operacao.EhIgualdade)
			{
				// For equality, BOOL wins over numeric and numeric wins over bit. For example,
				// comparing an integer variable with the constant 3 gives temNUM, so 3 becomes
				// ANY_INT.
				if (temBOOL)
				{
					oper1 = converterConstanteInteiraPara(oper1, BaseDataType.BOOL);
					oper2 = converterConstanteInteiraPara(oper2, BaseDataType.BOOL);
				}
				else if (temNUM)
				{
					oper1 = converterConstanteInteiraPara(oper1, BaseDataType.ANY_INT);
					oper2 = converterConstanteInteiraPara(oper2, BaseDataType.ANY_INT);
				}
				else
				{
					oper1 = converterConstanteInteiraPara(oper1, BaseDataType.ANY_BIT);
					oper2 = converterConstanteInteiraPara(oper2, BaseDataType.ANY_BIT);
				}
			}
			else
				throw new ArgumentNullException();

			// A failed constant conversion has already been reported, so the operation stops here
			// without writing code.
			if (!oper1.DataType.EhValido || !oper2.DataType.EhValido)
				return Simbolo.SimboloIndefinido;

			///
			/// verificar tipos de dados para a operação
			///

			BaseDataType tipoOper1Requerido = operacao.GetTipoOper1();
			BaseDataType tipoOper2Requerido = operacao.GetTipoOper2();

			// A mismatch with the operator's required operand types is held here rather than
			// reported at once, so it and a failed equal-type conversion below produce a single
			// "operator not applicable" error.
			bool erro = !oper1.DataType.BaseType.EhCompativel(tipoOper1Requerido) || !oper2.DataType.BaseType.EhCompativel(tipoOper2Requerido);
			BaseDataType resultadoTipoOperadores = null;

			// For operations that need both operands of the same type, the first operand is cast
			// to the second's type when possible, otherwise the second to the first's. Either cast
			// may write a TypeCast into a temporary before the operation itself. If neither
			// direction converts implicitly, the operation is an error.
			if (operacao.EhDoisDrabevexsDoMesmoTipo)
			{
				if (oper1.DataType.BaseType.PodeConverterImplicitoPara(oper2.DataType.BaseType))
				{
					oper1 = GerarTypeCastImplicito(oper2.DataType.BaseType, oper1);
					resultadoTipoOperadores = oper2.DataType.BaseType;
				}
				else if (oper2.DataType.BaseType.PodeConverterImplicitoPara(oper1.DataType.BaseType))
				{
					oper2 = GerarTypeCastImplicito(oper1.DataType.BaseType, oper2);
					resultadoTipoOperadores = oper1.DataType.BaseType;
				}
				else
					erro = true;
			}
			else
				resultadoTipoOperadores = (BaseDataType)oper1.DataType;

			if (erro)
			{
				ListaDeErros.Instancia.Inserir(Erro.CriarOperadorNaoAplicavel(m_coordenada, operacao.ToString(), oper1.DataType.ToString(), oper2.DataType.ToString()));
				return Simbolo.SimboloIndefinido;
			}

			BaseDataType tipoResultRequerido;

			// The result has either the common operand type found above or the fixed type the
			// operation declares for itself.
			if (operacao.EhTipoResultIgualTipoOperadores)
				tipoResultRequerido = resultadoTipoOperadores;
			else
				tipoResultRequerido = operacao.GetTipoResult();

			///
			/// gera código
			///

			// libera os temporarios (caso eles existam)
			GerenciadorSimbolos.LiberarVariavelTemporaria(oper1);
			// Temporaries from both operands, including any produced by the casts above, are
			// released before the result symbol is chosen.
			GerenciadorSimbolos.LiberarVariavelTemporaria(oper2);

			// se o resultado é null, usa o tipo do oper1 para saber se é ANY_INT, ANY_BIT ou BOOL
			Simbolo resultProvisoria = getResultProvisorio(result, tipoResultRequerido);

			// Both operands are read-checked, left then right, before the destination is
			// write-checked; the first failure stops the chain and no instruction is written.
			if (testarOper(oper1) && testarOper(oper2) && testarResult(resultProvisoria))
			{
				m_codigo.GravarOperacaoBinaria(operacao, resultProvisoria, oper1, oper2);
				return acertarResult(result, resultProvisoria, m_codigo);
			}
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Leitura de um array.
		/// </summary>
		/// <param name="result">Símbolo que receberá o resultado da leitura. Caso seja null, o resultado ira para um temporário.</param>
		/// <param name="array">Símbolo que será lido.</param>
		/// <param name="index">Símbolo que contém o índice a ser usado na leitura.</param>
		/// <returns>
		/// Retorna o símbolo que possui o resultado da operação. Caso o result seja null, retorna algum temporário. Facilita nas expressões, sendo possível guardar o resultado.
		/// </returns>
		public Simbolo GerarLeituraArray(Simbolo result, Simbolo array, Simbolo index)
		{
			// Retyping an integer constant index to ANY_INT first lets a literal index such as 2
			// pass the index compatibility check in testarArray.
			index = converterConstanteInteiraPara(index, BaseDataType.ANY_INT);

			if (testarArray(array, index))
			{
				// libera os temporarios caso existam
				GerenciadorSimbolos.LiberarVariavelTemporaria(index);

				// The destination has the array's base type, which is taken as the element type.
				Simbolo resultProvisoria = getResultProvisorio(result, array.DataType.BaseType);

				// The array itself must also be readable; the index was already read-checked
				// inside testarArray.
				if (testarLeitura(array) && testarResult(resultProvisoria))
				{
					m_codigo.GravarGetIndex(resultProvisoria, array, index);
					return acertarResult(result, resultProvisoria, m_codigo);
				}
			}

			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Escrita de um array.
		/// </summary>
		/// <param name="array">Símbolo em que será escrito.</param>
		/// <param name="index">Símbolo que contém o índice a ser usado na escrita.</param>
		/// <param name="oper">Símbolo a ser escrito.</param>
		public void GerarEscritaArray(Simbolo array, Simbolo index, Simbolo oper)
		{
			index = converterConstanteInteiraPara(index, BaseDataType.ANY_INT);

			if (testarArray(array, index))
			{
				// The value is implicitly converted to the array's base type before the checks,
				// which may write a conversion into a temporary.
				oper = Expressoes.ExpressaoConversaoTipos.ConverterImplicitamente(oper, array.DataType.BaseType, m_codigo, m_coordenada);

				// libera os temporarios caso existam
				GerenciadorSimbolos.LiberarVariavelTemporaria(index);
				GerenciadorSimbolos.LiberarVariavelTemporaria(oper);

				// The array is write-checked before the value is read-checked. During
				// initialization testarEscrita returns true at once, so read-only arrays can still
				// receive initial values.
				if (testarEscrita(array) && testarOper(oper))
					m_codigo.GravarSetIndex(array, index, oper);
			}
		}

		/// <summary>
		/// Gera a atribuição de um elemento em outro.
		/// </summary>
		/// <param name="result">recebe a atribuição.</param>
		/// <param name="oper">recebe a copia do valor.</param>
		public void GerarAtribuicao(Simbolo result, Simbolo oper)
		{
			// These checks pass first, and the overload they call repeats them before choosing
			// between a plain move and a type conversion.
			if (testarOper(oper) && testarResult(result))
				GerarTypeCastImplicito(result, oper);
		}

		/// <summary>
		/// Gera a atribuição de um valor para a inicialização de uma constante/variável.
		/// </summary>
		/// <param name="var">recebe a atribuição.</param>
		/// <param name="oper">recebe a copia do valor.</param>
		public void GerarInicializacaoVar(Simbolo var, Simbolo oper)
		{
			// Turning write checks off lets a read-only symbol, such as a constant, receive its
			// initial value; the flag is switched back on right after, so later assignments are
			// checked again.
			this.m_bTestaEscrita = false;
			GerarAtribuicao(var, oper);
			this.m_bTestaEscrita = true;
		}

		/// <summary>
		/// Gera a atribuição de um valor para a inicialização de um elemento de um array.
		/// </summary>
		/// <param name="array">Símbolo em que será escrito.</param>
		/// <param name="index">Símbolo que contém o índice a ser usado na escrita.</param>
		/// <param name="oper">Símbolo a ser escrito.</param>
		public void GerarInicializacaoArray(Simbolo array, Simbolo index, Simbolo oper)
		{
			// Same temporary switch as variable initialization, applied to writing one array
			// element.
			this.m_bTestaEscrita = false;
			GerarEscritaArray(array, index, oper);
			this.m_bTestaEscrita = true;
		}

		/// <summary>
		/// Gera a conversão de um tipo em outro.
		/// </summary>
		/// <param name="tipoResult">recebe a conversão.</param>
		/// <param name="oper">tem o valor a ser convertido.</param>
		/// <returns>Retorna o valor convertido.</returns>
		public Simbolo GerarTypeCastImplicito(BaseDataType tipoResult, Simbolo oper)
		{
			// A value already of the target type is returned as is, with no code. An integer
			// constant is retyped at compile time. Any other convertible value is moved into a new
			// temporary of the target type through a TypeCast instruction. A value that cannot be
			// converted implicitly records an error.
			if (testarOper(oper))
			{
				if (oper.DataType.Equals(tipoResult))
					return oper;
				if (oper.DataType.PodeConverterImplicitoPara(tipoResult))
				{
					Simbolo constanteConvertida;
					if (oper.EhConstante)
						constanteConvertida = converterConstanteInteiraPara(oper, tipoResult);
					else
					{
						// The source temporary is released before the destination temporary is
						// allocated; the TypeCast written next still reads the source.
						GerenciadorSimbolos.LiberarVariavelTemporaria(oper);
						constanteConvertida = GerenciadorSimbolos.AlocarVariavelTemporaria(tipoResult);
						m_codigo.GravarTypeCast(constanteConvertida, oper);
					}
					return constanteConvertida;
				}
				ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(m_coordenada, oper.DataType.ToString(), tipoResult.ToString()));
			}
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Gera a conversão de um tipo em outro.
		/// </summary>
		/// <param name="result">recebe a conversão.</param>
		/// <param name="oper">tem o valor a ser convertido.</param>
		/// <returns>Retorna <paramref name="result"/>.</returns>
		public Simbolo GerarTypeCastImplicito(Simbolo result, Simbolo oper)
		{
			// This overload writes into a given destination. A plain move is tried first, with an
			// integer constant retyped to the destination's base type. Otherwise an implicit
			// conversion is written straight into the destination. If neither applies, an error is
			// recorded and the undefined symbol is returned.
			if (testarOper(oper) && testarResult(result))
			{
				GerenciadorSimbolos.LiberarVariavelTemporaria(oper);
				if (oper.DataType.PodeMoverPara(result.DataType))
				{
					oper = converterConstanteInteiraPara(oper, result.DataType.BaseType);
					m_codigo.GravarMov(result, oper);
					return result;
				}
				if (oper.DataType.PodeConverterImplicitoPara(result.DataType))
				{
					m_codigo.GravarTypeCast(result, oper);
					return result;
				}
				ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(m_coordenada, oper.DataType.ToString(), result.DataType.ToString()));
			}
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Gera a conversão de um tipo explicitamente em outro.
		/// </summary>
		/// <param name="tipoResult">recebe a conversão.</param>
		/// <param name="oper">tem o valor a ser convertido.</param>
		/// <returns>Retorna a operação anterior em outra variável temporária.</returns>
		public Simbolo GerarTypeCastExplicito(BaseDataType tipoResult, Simbolo oper)
		{
			// Explicit casts skip the implicit-compatibility test. Any readable value whose type
			// differs from the target is converted into a new temporary; equal types return the
			// operand unchanged.
			if (testarOper(oper))
				if (oper.DataType.Equals(tipoResult))
					return oper;
				else
				{
					GerenciadorSimbolos.LiberarVariavelTemporaria(oper);
					Simbolo constanteConvertida = GerenciadorSimbolos.AlocarVariavelTemporaria(tipoResult);
					m_codigo.GravarTypeCast(constanteConvertida, oper);
					return constanteConvertida;
				}
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Gera a conversão de um tipo explicitamente em outro.
		/// </summary>
		/// <param name="result">recebe a conversão.</param>
		/// <param name="oper">tem o valor a ser convertido.</param>
		/// <returns>Retorna a <paramref name="result"/>.</returns>
		public Simbolo GerarTypeCastExplicito(Simbolo result, Simbolo oper)
		{
			// Equal types become a plain move; every other pair becomes a TypeCast into the
			// destination, with no further type check.
			if (testarOper(oper) && testarResult(result))
			{
				GerenciadorSimbolos.LiberarVariavelTemporaria(oper);
				if (oper.DataType.Equals(result.DataType))
				{
					m_codigo.GravarMov(result, oper);
					return result;
				}
				m_codigo.GravarTypeCast(result, oper);
				return result;
			}
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Gera o código da carga de parâmetros nas chamadas de subprogramas.
		/// </summary>
		/// <param name="param">Valor do parâmetro.</param>
		/// <param name="oper">Variavel usada.</param>
		public void GerarCargaParametro(Simbolo param, Simbolo oper)
		{
			// The parameter is checked only for being a single value; its write permission is not
			// tested. An integer constant argument is retyped to the parameter's base type before
			// the parameter load is recorded.
			if (testarOper(oper) && testarVariavel(param))
			{
				oper = converterConstanteInteiraPara(oper, param.DataType.BaseType);
				m_codigo.GravarParam(param, oper);
			}
		}

		/// <summary>
		/// Gera o código da chamada de função.
		/// </summary>
		/// <param name="result">valor de retorno.</param>
		/// <param name="funcao">representa a função chamada.</param>
		public Simbolo GerarChamadaFuncao(Simbolo result, Simbolo funcao)
		{
			// o varRetorno da funcao tem que ser usado, pois nao se sabe que parâmetros estão especificados.
			Simbolo resultProvisoria = getResultProvisorio(result, funcao.Funcao.VarRetorno.DataType);
			// The call's value lands first in a symbol typed after the function's return variable,
			// and acertarResult then converts it into the caller's result if that differs.
			if (testarResult(resultProvisoria))
			{
				m_codigo.GravarCall(funcao, resultProvisoria);
				return acertarResult(result, resultProvisoria, m_codigo);
			}
			return Simbolo.SimboloIndefinido;
		}

		/// <summary>
		/// Gera o código da chamada de procedimento.
		/// </summary>
		/// <param name="funcao">representa o procedimento chamado.</param>
		public void GerarChamadaFuncao(Simbolo funcao)
		{
			// Procedure calls have no result, so the call is recorded without any checks.
			m_codigo.GravarCall(funcao);
		}

		/// <summary>
		/// Gera um salto incondicional.
		/// </summary>
		/// <param name="label">representa quem vai receber o salto.</param>
		public void GerarSalto(Simbolo label)
		{
			// Unconditional jumps are recorded as given; the label is not checked.
			m_codigo.GravarSalto(label);
		}

		/// <summary>
		/// Gera um salto condicional baseado na comparação entre dois drabevexs.
		/// </summary>
		/// <param name="operacao">Condição para efetuar o salto.</param>
		/// <param name="oper1">Drabevex à esquerda.</param>
		/// <param name="oper2">Drabevex à direita.</param>
		/// <param name="label">Representa quem vai receber o salto.</param>
		public void GerarSaltoCondicional(Operacao operacao, Simbolo oper1, Simbolo oper2, Simbolo label)
		{
			// Both operands must be readable single values before any conversion code is written.
			if (!testarOper(oper1) || !testarOper(oper2))
				return;

			// Both operands are converted to one common type derived from their pair of types. If
			// either conversion fails it yields the undefined symbol, and the validity test below
			// then skips the jump.
			BaseDataType tipoResultOperacao = oper1.DataType.GetTipoDeDadoParaConverter(operacao, oper2.DataType);
			oper1 = GerarTypeCastImplicito(tipoResultOperacao, oper1);
			oper2 = GerarTypeCastImplicito(tipoResultOperacao, oper2);

			// Releasing after the casts also frees any temporaries the casts created, which the
			// jump still reads.
			GerenciadorSimbolos.LiberarVariavelTemporaria(oper1);
			GerenciadorSimbolos.LiberarVariavelTemporaria(oper2);

			if (oper1.DataType.EhValido && oper2.DataType.EhValido)
				m_codigo.GravarSaltoCondicional(operacao, oper1, oper2, label);
		}

		/// <summary>
		/// Gera um salto se verdadeiro.
		/// </summary>
		/// <param name="operBooleano">Variavel booleano que contém o resultado.</param>
		/// <param name="label">Representa quem vai receber o salto.</param>
		public void GerarSaltoSeVerdadeiro(Simbolo operBooleano, Simbolo label)
		{
			// The operand must be compatible with BOOL and a single value. The jump is written as
			// a comparison with the constant true.
			GerenciadorSimbolos.LiberarVariavelTemporaria(operBooleano);
			if (testarCompatibilidade(operBooleano, BaseDataType.BOOL) && testarVariavel(operBooleano))
				m_codigo.GravarSaltoCondicional(Operacao.JMP_EQ, operBooleano, Simbolo.ConstanteTrue, label);
		}

		/// <summary>
		/// Gera um salto se falso.
		/// </summary>
		/// <param name="operBooleano">Variavel booleano que contém o resultado.</param>
		/// <param name="label">Representa quem vai receber o salto.</param>
		public void GerarSaltoSeFalso(Simbolo operBooleano, Simbolo label)
		{
			GerenciadorSimbolos.LiberarVariavelTemporaria(operBooleano);
			// An integer constant condition is retyped as ANY_BIT first, so a literal such as 0
			// can then pass the BOOL compatibility test.
			operBooleano = converterConstanteInteiraPara(operBooleano, BaseDataType.ANY_BIT);
			// The jump is written as a comparison with the constant false, so control moves to the
			// label when the condition does not hold.
			if (testarCompatibilidade(operBooleano, BaseDataType.BOOL) && testarVariavel(operBooleano))
				m_codigo.GravarSaltoCondicional(Operacao.JMP_EQ, operBooleano, Simbolo.ConstanteFalse, label);
		}

		/// <summary>
		/// Gera código para a saída de um procedimento.
		/// </summary>
		/// <param name="name">Símbolo que representa o nome do procedimento.</param>
		public void GerarReturn(Simbolo name)
		{
			// The procedure's name symbol is passed through so the return can be tied to the
			// procedure it leaves.
			m_codigo.GravarReturn(name);
		}

		/// <summary>
		/// Gera código final do programa.
		/// </summary>
		public void GerarEndProgram()
		{
			// Records the end of the program; no symbol checks apply.
			m_codigo.GravarEndProgram();
		}

		/// <summary>
		/// Gera uma marcação de destino de um salto.
		/// </summary>
		/// <param name="label">Símbolo que representa o nome da marcação.</param>
		public void GerarLabel(Simbolo label)
		{
			// Marks where jumps to this label land; it adds no checks of its own.
			m_codigo.GravarLabel(label);
		}

		/// <summary>
		/// Gera o código para fazer a carga dos parâmetros de entrada.
		/// </summary>
		/// <param name="iNumero">Quantidade de parâmetros enviados;</param>
		/// <param name="parametros">Lista dos parâmetros enviados a função ou ao procedimento. Estão na ordem em que aparecem</param>
		public void GerarLoadParamIn(int iNumero, Simbolo[] parametros)
		{
			// The count and the ordered parameter list are handed on unchanged; their consistency
			// is not checked here.
			m_codigo.GravarLoadParamIn(iNumero, parametros);
		}

		/// <summary>
		/// Gera o código para fazer a carga dos parâmetros que são entrada e saída.
		/// </summary>
		/// <param name="iNumero">Quantidade de parâmetros enviados;</param>
		/// <param name="parametros">Lista dos parâmetros enviados a função ou ao procedimento. Estão na ordem em que aparecem</param>
		public void GerarLoadParamInOut(int iNumero, Simbolo[] parametros)
		{
			// Same pass-through as the input load, for parameters that are both input and output.
			m_codigo.GravarLoadParamInOut(iNumero, parametros);
		}

		/// <summary>
		/// Gera o código para fazer a descarga dos parâmetros que são entrada e saída.
		/// </summary>
		/// <param name="iNumero">Quantidade de parâmetros enviados;</param>
		/// <param name="parametros">Lista dos parâmetros enviados a função ou ao procedimento. Estão na ordem em que aparecem</param>
		public void GerarUnloadParamInOut(int iNumero, Simbolo[] parametros)
		{
			// Writes values back from input-output parameters, using the same count and order as
			// the load.
			m_codigo.GravarUnloadParamInOut(iNumero, parametros);
		}

		/// <summary>
		/// Gera o código para fazer a descarga dos parâmetros que são saída.
		/// </summary>
		/// <param name="parametros">Lista dos parâmetros enviados a função ou ao procedimento. Estão na ordem em que aparecem</param>
		public void GerarUnloadParamOut(Simbolo[] parametros)
		{
			// Output parameters are unloaded from the list alone, without a count.
			m_codigo.GravarUnloadParamOut(parametros);
		}

		/// <summary>
		/// Gera as verificações de erros para os parâmetros de OUT dos procedimentos.
		/// </summary>
		/// <param name="parametros">Lista dos parâmetros verificados do procedimento. Estão na ordem em que aparecem.</param>
		public void GerarCheckParamOut(Simbolo[] parametros)
		{
			// Records the error checks for output parameters in the order given.
			m_codigo.GravarCheckParamOut(parametros);
		}

		/// <summary>
		/// Gera o início da verificação de erros numa operação.
		/// </summary>
		/// <param name="oper">Símbolo a ser verificado.</param>
		public void GerarCheckOper(KDrabevex oper)
		{
			// Opens an error-check section for the operand; GerarEndCheckOper closes it.
			m_codigo.GravarCheckOper(oper);
		}

		/// <summary>
		/// Gera o fim da verificação de erros numa operação.
		/// </summary>
		public void GerarEndCheckOper()
		{
			// Closes the section opened by GerarCheckOper, so the two calls are expected in pairs.
			m_codigo.GravarEndCheckOper();
		}

		/// <summary>
		/// Gera um código de coordenada, que será usada na execução.
		/// </summary>
		public void GerarLine()
		{
			// Records the start line of the current coordinate, so the caller should assign
			// Coordenada for the statement before calling this.
			m_codigo.GravarLine(m_coordenada.LinhaInicio);
		}
		#endregion
	}
}
