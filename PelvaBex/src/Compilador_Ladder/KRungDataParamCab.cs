/*
 * Holds a parameter table for the instruction: a range of consecutive operands beginning at a
 * given operand, with one value per operand, kept in a KFaixaValoresDrabevex. The constructors
 * check the count (1 to 255), pin a table operand to an explicit position, and load the values
 * from bytes. GetData and SetData convert the whole range to and from a byte array whose size is
 * bytes per operand type times count. Values can also be read, written or parsed one index at a
 * time, and the whole range is cloned whenever it is set or returned.
 */
namespace PelvaBex.Compilador_Ladder
{
	using System;
	using Drabevex;

	/// <summary>
	/// Classe que trata uma instrução com operação de contato. Extende a
	/// classe KRungData que é a base de classes que representam a parte de dados dos Rungs.
	/// </summary>
	[System.Serializable]
	public class KRungDataParamCab : KRungData
	{
		private const int QTD_MIN_DATA = 10;
		public const int QTD_MAX_PARAMETRO = 255;
		public const int QTD_MIN_PARAMETRO = 1;

		private Drabevex.KFaixaValoresDrabevex m_faixaValores;

		/// <summary>
		/// Contructor da classe que representa o drabevex.
		/// </summary>
		public KRungDataParamCab()
		{
		}


		
		/// <summary>
		/// Permite a criação de uma Faixa de Valores de Drabevex, gerando o drabevex e os valores associados a cada um.
		/// </summary>
		/// <param name="operInicial">Primeiro Drabevex da Faixa</param>
		/// <param name="iQtdParams">Quantidade de Parâmetros da Faixa</param>
		/// <param name="Abyte">Array of bytes com os Valores que serão alocados</param>
		public KRungDataParamCab(KDrabevex operInicial, int iQtdParams, byte[] Abyte)
		{
			// Counts outside 1..255 are rejected with an MToolException whose message is formatted
			// from the string table with both limits. For example, 0 or 256 parameters throw.
			if((iQtdParams<QTD_MIN_PARAMETRO)||(iQtdParams>QTD_MAX_PARAMETRO))
			{
				PelvaBex.KStringTable stringTable = PelvaBex.KStringTable.GetInstance();

				string errorString  = "IDS_ERRO_NUMERO_PARAMETROS_CAB_INVALIDO";

				string [] astrParametros = new string [2];

				astrParametros[0] = QTD_MIN_PARAMETRO.ToString();

				astrParametros[1] = QTD_MAX_PARAMETRO.ToString();

				throw new MToolException(stringTable.GetStringFormatada(errorString, astrParametros));
			}
		    // The range must exist before SetData, because SetData reads its expected byte size
		    // from it.
		    m_faixaValores = new KFaixaValoresDrabevex(new KFaixaDrabevex(AjustarDrabevexInicial(operInicial),iQtdParams));

			// SetData trims or zero-pads the given bytes to the size of the range.
			SetData(Abyte);
		}

		/// <summary>
		/// Permite a criação de uma Faixa de Valores de Drabevex, gerando o drabevex e os valores associados a cada um.
		/// </summary>
		/// <param name="operInicial">Primeiro Drabevex da Faixa</param>
		/// <param name="iQtdParams">Quantidade de Parâmetros da Faixa</param>
		public KRungDataParamCab(KDrabevex operInicial, int iQtdParams) : this(operInicial, iQtdParams, new byte[ KDrabevex.GetQtdBytesOper(operInicial.GetTipo()) * iQtdParams ])
		{
		}

		/// <summary>
		/// Construtor com a Faixa de valores.
		/// </summary>
		/// <param name="faixaValores">KFaixaValoresDrabevex</param>
		public KRungDataParamCab(KFaixaValoresDrabevex faixaValores)
		{
			// The argument is cloned here and cloned again by SetFaixaValores, which then resets
			// every value to the normal state.
			SetFaixaValores(faixaValores.Clone());
		}

		/// <summary>
		/// Ajusta o Drabevex Inicial caso seja um tipo tabela de valor.<p/>
		/// Setando uma posição fixa.
		/// </summary>
		/// <param name="operInicial">Drabevex Inicial</param>
		/// <returns>Drabevex com o ajuste implementado</returns>
		private KDrabevex AjustarDrabevexInicial(KDrabevex operInicial)
		{
			KDrabevex operLocal = operInicial.Clone();

			// A table operand without an explicit position, such as "%TM0", becomes "%TM0[0]", so
			// the range always starts at a fixed table entry. Only a clone is changed, so the
			// caller's operand is left as it was.
			if (operLocal.IsTabela() && !operLocal.IsPosicaoTabela())
			{
				operLocal.SetDrabevex(operLocal.ToString() + "[0]", true);
			}

			return operLocal;
		}

		/// <summary>
		/// A partir da limpeza ou da atribuição de uma nova Faixa de Valores no DataRung, todos os seus elementos internos (Drabevexs e Valores)
		/// estão no estado Normal.
		/// </summary>
		private void PassarTodosValoresParaNormal() 
		{
			// Todos os valores ficam no estado Normal
			m_faixaValores.SetEstadoValor(KValorDrabevex.EstadoValor.evNormal);
		}

		/// <summary>
		/// Retorna a Faixa de Valores.
		/// </summary>
		/// <returns>Retorna uma clone do objeto de valores de drabevex.</returns>
		public KFaixaValoresDrabevex GetFaixaValores()
		{
			// The caller gets a clone, so any change to it must be passed back through
			// SetFaixaValores to take effect.
			return m_faixaValores.Clone();
		}
									
		/// <summary>
		/// Seta uma nova Faixa de Valores no CrossReference.
		/// </summary>
		/// <param name="faixaValores">KFaixaValoresDrabevex</param>
		public void SetFaixaValores(KFaixaValoresDrabevex faixaValores)
		{
			// limpa a faixa de valores existente
			m_faixaValores = faixaValores.Clone();

			// Any state carried by the incoming values is reset to vlNormal.
			PassarTodosValoresParaNormal();
		}

		/// <summary>
		/// Retorna o valor do drabevex em funcao do index da Faixa.
		/// </summary>
		/// <param name="iNumValor"></param>
		/// <returns></returns>
		public KValorDrabevex GetValor(int iNumValor)
		{
			return m_faixaValores.GetValor(iNumValor);
		}

		/// <summary>
		/// Seta o valor do drabevex em funcao da sua posicao no CrossReference.
		/// </summary>
		/// <param name="valorDrabevex"></param>
		/// <param name="iNumValor"></param>
		public void SetValor(KValorDrabevex valorDrabevex, int iNumValor)
		{
			m_faixaValores.SetValor(valorDrabevex, iNumValor);
		}

		/// <summary>
		/// Realiza o parser do campo do Valor em funcao do índice da Faixa.
		/// </summary>
		/// <param name="iIndice"></param>
		/// <param name="strValor"></param>
		/// <param name="baseNum"></param>
		public void ParserValor(int iIndice, string strValor, KValorDrabevex.BaseNumerica baseNum)
		{
			KValorDrabevex valorDrabevex = m_faixaValores.GetValor(iIndice);

			string strErroMensagem = "";

			// Parse fills strErroMensagem when it fails. The value is written back only on
			// success; otherwise that message is thrown as an MToolException.
			if (valorDrabevex.Parse(strValor, baseNum, ref strErroMensagem))
			{
				m_faixaValores.SetValor(valorDrabevex, iIndice);
			}
			else
			{
				throw new MToolException(strErroMensagem);
			}
		}

		/// <summary>
		/// Sobrecarga ao método ParserValor(int iIndice, string strValor, KValorDrabevex.BaseNumerica baseNum). Nesta, a Base do valor
		/// é por default Decimal.
		/// </summary>
		/// <param name="iIndice"></param>
		/// <param name="strValor"></param>
		public void ParserValor(int iIndice, string strValor)
		{
			// Uses the decimal base, so "10" is read as ten.
			ParserValor(iIndice, strValor, KValorDrabevex.BaseNumerica.Decimal);
		}

		/// <summary>
		/// Obtem o array de bytes do RungData.
		/// </summary>
		/// <returns>Array de bytes do RungData.</returns>
		public override byte [] GetData()
		{
			return m_faixaValores.GetValores();
		}

		
		/// <summary>
		/// Modifica o array de bytes do Rung Data.<p/>
		/// Implementação chave pois cada um possui uma forma de geração dos bytes.<p/>
		/// Caso o tamanho do Abyte passado seja maior doque o necessário (Parâmetros * Tamanho do tipo de dado) ele será cortado.<p/>
		/// Caso o tamanho do Abyte passado seja menor doque o necessário (Parâmetros * Tamanho do tipo de dado) ele será complementado com 0x00.<p/>
		/// </summary>
		/// <param name="Abyte">Array de bytes do RungData.</param>
		/// <throws>ArgumentException</throws>
		//<exception cref="ArgumentException">Quando os dados passados no Abyte não forem compatíveis a o esperado (Quantidade dos Drabevexs * Tamanho do tipo de Drabevex)</exception>
		public override void SetData(byte[] Abyte)
		{
			// The expected size comes from the operand range: bytes per operand type times the
			// number of operands.
			int iTamanhoTotalBytesEsperado = m_faixaValores.GetFaixaDrabevexs().GetQtdBytes();
			
			// Example with an expected size of 4: six bytes keep only the first four, and two
			// bytes are copied and followed by two zero bytes, so SetValores always receives
			// exactly four.
			if(Abyte.Length > iTamanhoTotalBytesEsperado)
			{
				byte[] AbyteSobra = new byte[iTamanhoTotalBytesEsperado];
				
				Array.Copy(Abyte, 0, AbyteSobra, 0, iTamanhoTotalBytesEsperado);
				
				Abyte = AbyteSobra;
			}
			if (Abyte.Length < iTamanhoTotalBytesEsperado)
			{
				byte[] AbyteComplementado = new byte[iTamanhoTotalBytesEsperado];
				
				Array.Copy(Abyte, 0, AbyteComplementado, 0, Abyte.Length);
				
				Abyte = AbyteComplementado;
			}
			
			// If SetValores still rejects the adjusted array, an ArgumentException is thrown.
			if (!m_faixaValores.SetValores(Abyte)) {
				throw new ArgumentException("Tamanho dos dados não é igual ao definido no RungData");
			}			
		}

		///<value>ToString</value>
		public override string ToString()
		{
			return base.ToString()+"[...]";
		}

		/// <summary>
		/// Retorna o Drabevex inicial da instruçaõ CAB
		/// </summary>
		/// <returns></returns>
		public KDrabevex GetDrabevexInicial()
		{
			return m_faixaValores.GetFaixaDrabevexs().GetDrabevexInicial();
		}

		/// <summary>
		/// Seta o drabevex inicial da instrução CAB.
		/// </summary>
		/// <param name="operIni">drabevex somente com endereço bem definido (não indireto).</param>
		public void SetDrabevexInicial(KDrabevex operIni)
		{
			// Rebuilds the range at the new start with the same count and copies the existing
			// value bytes over, so the values stay in place by index while the operands move.
			KFaixaValoresDrabevex faixaValoresLocal = new KFaixaValoresDrabevex(new KFaixaDrabevex(AjustarDrabevexInicial(operIni), m_faixaValores.GetQtdValores()));

			faixaValoresLocal.SetValores(m_faixaValores.GetValores());

			m_faixaValores = faixaValoresLocal;
		}

		/// <summary>
		/// Retorna a quantidade de valores contidas na instrução CAB.
		/// </summary>
		/// <returns></returns>
		public int GetQtdValores()
		{
			// The count is read from the operand range rather than from the values.
			return m_faixaValores.GetFaixaDrabevexs().GetTamanho();
		}

		/// <summary>
		/// Seta a quantidade de valores da instrução CAB.
		/// </summary>
		/// <param name="iQtdValores">quantidade de valores</param>
		public void SetQtdValores(int iQtdValores)
		{
			m_faixaValores.SetQtdValores(iQtdValores);
		}

		/// <summary>
		/// Cria um clone do RungData
		/// </summary>
		/// <returns></returns>
		public override KRungData Clone()
		{
			// The range constructor clones the range, so the copy owns its own range.
			return new KRungDataParamCab(m_faixaValores);
		}
		
	}
}
