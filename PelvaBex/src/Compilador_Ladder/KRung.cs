/*
 * Holds one line of the ladder program: an instruction id, its operand, a vertical-link count, a
 * zero-based line/column position and an instruction-specific KRungData object that produces its
 * own bytes. WrapperGetRung flattens all of this into a CWrapperRung, copying the operand flags
 * and the rung-data bytes. The WrapperSetRung overloads go the other way: they rebuild the operand
 * from the wrapper and assign every field through the internal setters. Clone replaces the copied
 * operand and rung data with their own clones, so the copy holds separate objects for both.
 */
namespace PelvaBex.Compilador_Ladder
{
    using global::Compilador_Ladder;
    using PelvaBex.ReferenciaCruzada;

    /// <summary>
    /// Definição de um rung (linha de programa)
    /// </summary>
    [System.Serializable]
    public class KRung
    {

        // -----Quantidade de rungs máxima suportada pelos controladores.
        private const int MAX_RUNG = 10;

        // -----Identificador da instrução
        private KInstrucao.IdInstrucao m_instID;

        // -----Drabevex associado à instrução, se houver.
        private Drabevex.KDrabevex m_drabevex;

        // --------------Atributo chave desta estrutura, usa composição e encapsulamento--------------
        // -----Binário referente à instução
        private KRungData m_kRungData;

        // -----Número de ligações entre esse rung e o próximo. Uma ligação com 1 posição é válida apenas para rungs normais, caso seja uma ligação com
        //duas posições (ponto-a-ponto) ela é válida tanto para um novo rung normal, quanto para um rung de divisão de saída.
        private uint m_uiLigVer;

        /// <summary>
        /// Constructor de um KRung
        /// </summary>
        /// <param name="iLinha">Linha relativa do rung, baseada em zero</param>
        /// <param name="iColuna">Coluna relativa do rung, baseada em zero</param>
        public KRung (int iLinha, int iColuna) : this ()
        {
			// The parameterless constructor runs first through this(), so the operand and rung
			// data already exist before the position is replaced here.
			m_posicao = new KPosicao (iLinha, iColuna);
		}
		
		private KPosicao m_posicao = new KPosicao (0,0);
		
		/// <summary>
		/// Constructor de um KRung
		/// </summary>
		public KRung ()
		{
			m_drabevex = new Drabevex.KDrabevex ();
			m_kRungData = new KRungData ();
		}
		
		
		/// <summary>
		/// Retorna o wrapper do rung
		/// </summary>
		/// <returns>SWrapperRung</returns>
		public CWrapperRung WrapperGetRung ()
		{

			CWrapperRung wRung = new CWrapperRung ();
				
			// The instruction enum travels as an int; the int overload of WrapperSetRung casts it
			// back.
			wRung.SetInstId ((int)m_instID);
				
			wRung.SetLigVer (m_uiLigVer);
				
			CWrapperOperand wDrabevex = new CWrapperOperand ();
				
			wDrabevex.SetConstante (m_drabevex.IsConstante ());
				
			wDrabevex.SetEndereco ((int) m_drabevex.GetEndereco ());
				
			wDrabevex.SetEndSubdiv (m_drabevex.GetEnderecoSubdivisao ());
				
			wDrabevex.SetIndireto (m_drabevex.IsIndireto ());
				
			// For an indirect operand, the wrapper's table flag and type come from GetDadoPonteiro
			// and describe the pointed-to data, not the operand's own table flag and type.
			if (m_drabevex.IsIndireto ()) {
				Drabevex.KDrabevex.TipoDrabevex tipoPonteiro =  new Drabevex.KDrabevex.TipoDrabevex ();
				bool isTabelaPonteiro = false;
				m_drabevex.GetDadoPonteiro (out tipoPonteiro, out isTabelaPonteiro);
				wDrabevex.SetTabela (isTabelaPonteiro);
				wDrabevex.SetTipo ((int)tipoPonteiro);
			} else {
				wDrabevex.SetTabela (m_drabevex.IsTabela ());
				wDrabevex.SetTipo ((int)m_drabevex.GetTipo ());
			}
				
			wDrabevex.SetSubdivisao (m_drabevex.IsSubdivisao ());
				
			wDrabevex.SetTipoSubdiv ((int)m_drabevex.GetTipoSubdivisao());
				
			wRung.SetOperand (wDrabevex);
				
			// Column and line are zero-based ints cast to uint for the wrapper.
			wRung.SetPosRelC ((uint) m_posicao.Coluna);
				
			wRung.SetPosRelL ((uint) m_posicao.Linha);
				
			//Desmonta e seta RungData
			byte [] Abyte = m_kRungData.GetData();
			
			// The wrapper buffer is sized to exactly the rung-data length before bytes are written
			// by index. With the base KRungData the length is 0, so no byte is copied.
			wRung.ReAlloc ((uint) Abyte.Length);
				
			int icont = 0;
				
			foreach (byte b in Abyte) {
					
				wRung.SetByteDataPtr (icont, b);

				icont++;
					
			}
				
			return wRung;
		}
		
		/// <summary>
		/// Seta o rung no wrapper
		/// </summary>
		/// <param name="cWrapperRung">CWrapperRung</param>
		/// <returns>TRUE se a operação for bem sucedida</returns>
		public bool WrapperSetRung (CWrapperRung cWrapperRung)
		{
			// -----Seta drabevex
			Drabevex.KDrabevex kDrabevex = new Drabevex.KDrabevex ();
			// Builds a fresh operand from the wrapper's fields, passed in the order type, table,
			// constant, subdivision, indirect, address, subdivision address, subdivision type.
			CWrapperOperand cWrapperOperand = cWrapperRung.GetOperand ();
			kDrabevex.WrapperSetDrabevex (cWrapperOperand.GetTipo (), cWrapperOperand.IsTabela (), cWrapperOperand.IsConstante (), cWrapperOperand.IsSubdivisao (), cWrapperOperand.IsIndireto (), cWrapperOperand.GetEndereco (), cWrapperOperand.GetEnderecoSubdivisao (), cWrapperOperand.GetTipoSubdiv ());
			
			// -----Seta RungData
			KRungData kRungData = null;

			int iPosRelL =  (int)cWrapperRung.GetPosRelL ();

			int iPosRelC = (int)cWrapperRung.GetPosRelC ();

			kRungData = new KRungData ();
			
			// Delegates to the overload below with the column before the line, matching that
			// overload's parameter order.
			return this.WrapperSetRung (cWrapperRung.GetInstId (), cWrapperRung.GetLigVer (), kDrabevex, cWrapperRung.GetPosRelC (), cWrapperRung.GetPosRelL (), kRungData);
		}

		   		 /// <summary>
		/// Seta o rung no wrapper
		/// </summary>
		/// <param name="idInstrucao">idInstrucao</param>
		/// <returns>TRUE se a operação for bem sucedida</returns>
		public bool WrapperSetRung (int idInstrucao, uint iLigVer, Drabevex.KDrabevex kDrabevex, uint iPosRelC, uint iPosRelL, KRungData rungData)
		{
			// KPosicao takes line then column, so the arguments are swapped relative to this
			// method's parameter order.
			m_posicao = new KPosicao ((int)iPosRelL, (int)iPosRelC);
			
			bool bSucesso = true;
			
			// The non-short-circuit &= runs every setter even if an earlier one returns false, so
			// the result is true only when all four succeed.
			bSucesso &= this.SetInstId ((KInstrucao.IdInstrucao) idInstrucao);
			
			bSucesso &= this.SetLigVer (iLigVer);
			
			bSucesso &= this.SetOperand (kDrabevex);
			
			bSucesso &= this.SetRungData (rungData);
			
			return bSucesso;
		}
		
		/// <summary>
		///Método que retorna em formato STRING a KInstrucao e o KOpernando
		/// </summary>
		/// <returns>Retorna em formato STRING o Drabevex</returns>
		public override string ToString ()
		{
			string strResult = "";
			
			KInstrucao kInstrucao = new KInstrucao(GetInstId());
			
			strResult += kInstrucao.ToString();
			
			// The operand text is appended in parentheses only when the operand has a type other
			// than otNENHUM.
			if (GetOperand().GetTipo() != Drabevex.KDrabevex.TipoDrabevex.AL_NOP) {
				
				string drabevexResult = GetOperand().ToString();
				
				strResult =  strResult + "(" +  drabevexResult + ")";
			}
			
			// Each rung-data subclass adds its own suffix here, such as "[...]" for parameter
			// tables or the text in brackets for a string instruction; the base class adds
			// nothing.
			if(m_kRungData != null)
			{
				strResult += m_kRungData.ToString();
			}
			
			return strResult;
			
		}

		/// <summary>
		/// Posição relativa do rung <p/>
		/// Posição do rung no programa
		/// </summary>
		public KPosicao PosicaoRelativa {
			
			get {
				return m_posicao;
			}	
			set {
				m_posicao = value;
			}
		}
		
		/// <summary>
		/// Cria um clone do Rung
		/// </summary>
		/// <returns></returns>
		public KRung Clone()
		{
			// MemberwiseClone copies the id, the link count and the position field; the operand
			// and rung data are then replaced by their own clones so the copy can be edited
			// separately.
			KRung rung = (KRung)MemberwiseClone();

			rung.m_drabevex = m_drabevex.Clone();

			rung.m_kRungData = m_kRungData.Clone();

			return rung;
		}

		/// <summary>
		/// Retorna/Obtém Ligação Vertical <p/>
		/// Caso 1, a instrução que está se conectando é uma instrução "normal".<p/>
		/// Caso 2, a instrução que está se conectando é uma instrução de "desvio".
		/// </summary>
		public uint GetLigVer()
		{
			return m_uiLigVer;
		}

		/// <summary>
		/// Set/Define Ligação Vertical <p/>
		/// </summary>
		/// <param name="iLigVer">Nova ligação vertical a ser setada<p/>
		/// Caso 1, a instrução que está se conectando é uma instrução "normal".<p/>
		/// Caso 2, a instrução que está se conectando é uma instrução de "desvio".</param>
		/// <returns>TRUE se a operação for bem sucedida</returns>
		internal bool SetLigVer(uint iLigVer)
		{
			// No range check is made, and the setter always reports success.
			m_uiLigVer = iLigVer;
	
			return true;
		}

		/// <summary>
		/// Retorna/Obtem Drabevex <p/>
		/// O drabevex associado a instrução
		/// </summary>
		/// <returns></returns>
		public Drabevex.KDrabevex GetOperand()
		{
			return m_drabevex;
		}

		/// <summary>
		/// Set/Define Drabevex <p/>
		/// O drabevex associado a instrução
		/// </summary>
		/// <param name="op">atributo op do tipo KDrabevex</param>
		/// <returns>TRUE</returns>
		internal bool SetOperand(Drabevex.KDrabevex op)
		{
			m_drabevex = op;
			
			return true;
		}

		/// <summary>
		/// Retorna/Obtem idInstrucao <p/>
		/// ID da instrução
		/// </summary>
		/// <returns></returns>
		public KInstrucao.IdInstrucao GetInstId()
		{
			return m_instID;
		}

		/// <summary>
		/// Set/Define idInstrucao <p/>
		/// ID da instrução
		/// </summary>
		/// <param name="idInstrucao">Novo ID de instrução a ser setado</param>
		/// <returns>TRUE se a operação for bem sucedida</returns>
		internal bool SetInstId(KInstrucao.IdInstrucao idInstrucao)
		{
			m_instID = idInstrucao;
			
			return true;
		}

		

		/// <summary>
		/// Retorna/Obtem binarioDaInstrução referente ao Rung<p/> 
		/// Rung que contém a informação do binario referente a instrução de um contato, bobina, repeat, for next, option etc.
		/// </summary>
		/// <returns>binarioDaInstrucao do tipo KRungData</returns>
		public KRungData GetRungData()
		{
			return m_kRungData;
		}

		/// <summary>
		/// Set/Define binarioDaInstrução referente ao Rung <p/> 
		/// Rung que contém a informação do binario referente a instrução de um contato, bobina, repeat, for next, option etc.
		/// </summary>
		/// <param name="rungData">rungData referente ao rung</param>
		/// <returns>TRUE se a operação for bem sucedida</returns>
		internal bool SetRungData(KRungData rungData)
		{
			m_kRungData = rungData;
			
			return true;
		}
			}
}
