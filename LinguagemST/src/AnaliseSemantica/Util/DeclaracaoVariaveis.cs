/*
 * Checks a variable declaration against the controller operand it may be bound to, creates and
 * registers one symbol per declared identifier, and later emits the code that stores its initial
 * values. GerarComando must run first, because it fills the symbol list that InicializarVariaveis
 * walks. Operand mismatches and bad initial values go to the shared error list rather than being
 * thrown, so compilation goes on.
 */
using System;
using System.Collections;
using LinguagemST.Tokens;
using LinguagemST.Simbolos;
using LinguagemST.Erros;
using Drabevex;

namespace LinguagemST.AnaliseSemantica.Util
{
	/// <summary>
	/// Summary description for DeclaracaoVariaveis.
	/// </summary>
	internal class DeclaracaoVariaveis : DeclaracaoDados
	{
		/// <summary>
		/// When true the symbols are created with READ_ONLY access, otherwise with PUBLIC access.
		/// </summary>
		private readonly bool m_ehConstant;
		/// <summary>
		/// Optional controller operand the declared names are bound to; null means no binding, and
		/// it passes every check in ConsistirDrabevex.
		/// </summary>
		private readonly KDrabevex m_drabevexCP;
		readonly ArrayList m_listaValoresInicias;
		/// <summary>
		/// Filled by GerarComando with one symbol per identifier, in declaration order;
		/// InicializarVariaveis reads it, so it must run after GerarComando.
		/// </summary>
		private Simbolo[] m_lstVariaveis;

		public DeclaracaoVariaveis(bool ehConstant, ArrayList listaIdentificadores, 
			DataType dataType, 
			KDrabevex drabevexCp,
			ArrayList listaValoresIniciais,
			ProgramOrganizationUnit pou)
			: base(listaIdentificadores,dataType,pou)
		{			
			this.m_ehConstant = ehConstant;
			this.m_drabevexCP = drabevexCp;
			// After construction the list is never null, so an empty list stands for a declaration
			// without initial values.
			if(listaValoresIniciais == null)
				m_listaValoresInicias = new ArrayList();
			else
				m_listaValoresInicias = listaValoresIniciais;
		}

		/// <summary>
		/// A constant indirect operand is refused. A subdivided operand fits only as a BIT of a
		/// BYTE, USINT or WORD operand bound to BOOL. A table operand must name a position.
		/// Otherwise the widths must match: for example, a WORD operand accepts WORD or INT but not
		/// DINT.
		/// </summary>
		private bool ConsistirDrabevex()
		{
			if(m_drabevexCP == null)
				return true;

			if(m_drabevexCP.IsConstante() && m_drabevexCP.IsIndireto())
				return false;

			if(m_drabevexCP.IsSubdivisao())
			{
				switch(m_drabevexCP.GetTipo())
				{
					case KDrabevex.TipoDrabevex.AL_OCT:
					case KDrabevex.TipoDrabevex.AL_AUX:
					case KDrabevex.TipoDrabevex.AL_MEM:
						if (m_drabevexCP.GetTipoSubdivisao() == KDrabevex.TipoSubdivisaoDrabevex.AL_BITL &&
							DataType.Equals(BaseDataType.BOOL))
							return true;
						break;
				}

				return false;
			}

			if(m_drabevexCP.IsTabela() && ! m_drabevexCP.IsPosicaoTabela())
				return false;

			BaseDataType baseType = DataType.BaseType;
			switch(m_drabevexCP.GetTipo())
			{
				case KDrabevex.TipoDrabevex.AL_OCT: 
				case KDrabevex.TipoDrabevex.AL_AUX: 
					return baseType.EhBYTE || baseType.EhUSINT;
				case KDrabevex.TipoDrabevex.AL_MEM: 
					return baseType.EhWORD || baseType.EhINT;
				case KDrabevex.TipoDrabevex.AL_INT: 
					return baseType.EhDWORD || baseType.EhDINT;
				case KDrabevex.TipoDrabevex.AL_REAL: 
					return baseType.EhREAL;
			}

			return false;
		}

		public void InicializarVariaveis(GeradorCodigo geradorCod)
		{
			if(m_lstVariaveis == null)
				return;

			// A non-empty list must hold exactly DataType.Elementos values. For example, a
			// five-element array needs five values; three values are reported as an error and
			// nothing is emitted.
			if(m_listaValoresInicias.Count > 0 && m_listaValoresInicias.Count != DataType.Elementos)
				ListaDeErros.Instancia.Inserir(Erro.CriarNumeroElementosInvalido(this.Coordenada));
			else if(m_listaValoresInicias.Count > 0)
			{
				Simbolo[] op1List = new Simbolo[m_listaValoresInicias.Count];
				for(int i = 0; i < op1List.Length; i++)
				{
					// Each value is implicitly cast to the base type. The first value that cannot
					// be converted is reported, and the whole initialisation stops before any
					// store is emitted.
					op1List[i] = geradorCod.GerarTypeCastImplicito(DataType.BaseType,(Simbolo)m_listaValoresInicias[i]);
					if(! op1List[i].DataType.EhValido)
					{
						ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(
							this.Coordenada,
							op1List[i].ToString(),
							DataType.ToString()));
						return;
					}
				}

				foreach(Simbolo var in m_lstVariaveis)
				{
					if(var.EhConstante)
						throw new Exception();

					geradorCod.GerarLine();
				
					if(var.EhVariavel)
					{
						Simbolo op1 = op1List[0];
						geradorCod.GerarInicializacaoVar(var, op1);
						GerenciadorSimbolos.LiberarVariavelTemporaria(op1);
					}
					else if(var.EhArray)
					{
						ArrayDataType arrayDT = (ArrayDataType) var.DataType;
						int i = arrayDT.LimiteInferior;
						// i walks the declared bounds while j indexes the values from zero. For
						// example, bounds 2..4 with values a, b, c store a in element 2, b in 3
						// and c in 4.
						for(int j = 0; i <= arrayDT.LimiteSuperior; i++, j++)
						{
							Simbolo ind = Simbolo.CriarConstante(new ConstantIntegerType(i));
							geradorCod.GerarInicializacaoArray(var, ind, op1List[j]);
						}
					}
					else
						throw new Exception();					
				}
			}
		}

		public override void GerarComando(GeradorCodigo geradorCod)
		{
			if(DataType == null)
				return;

			Token[] identificadores = GetListaIdentificadores();

			if(! ConsistirDrabevex())
				ListaDeErros.Instancia.Inserir(
					Erro.CriarDrabevexCpIncompativelComTipo(
						identificadores[0].Coordenada,
						m_drabevexCP.ToString(),
						this.DataType.ToString()));
			else
			{
				m_lstVariaveis = new Simbolo[identificadores.Length];

				Acesso acesso = this.m_ehConstant ? Acesso.SomenteLeitura : Acesso.LeituraEscrita;

				int indice = 0;
				foreach(Token token in identificadores)
				{
					Simbolo symbol = DataType.Instanciar(token.Texto, NomeEscopo, m_drabevexCP, acesso, token.Coordenada);

					GerenciadorSimbolos.InserirSimbolo(symbol, token.Coordenada);

					m_lstVariaveis[indice++] = symbol;
				}
			}
		}
	}
}
