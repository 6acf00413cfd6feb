/*
 * Defines the abstract base of a cross-reference entry: the operand range touched, whether it was
 * read or written, a verification occurrence type and the module name. Subclasses supply the
 * location and observation text and their own Clone, which KXRefLista calls whenever it stores or
 * returns an entry. A new entry starts with an undefined access type, an undefined occurrence
 * type, an empty module name and an empty KFaixaDrabevex.
 */
using System;
using PelvaBex.Compilador_Ladder;
using Drabevex;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;


namespace PelvaBex.ReferenciaCruzada
{

    /// <summary>
    /// Unidade base da referencia cruzada
    /// </summary>
    /// <remarks>
    /// Essa classe é a base para todas as classes de ref. cruzada, 
    /// contém informações que são comuns a todas as classes derivadas
    /// Do tipo:
    /// *Localização do acesso
    /// *Tipo de acesso (Leitura ou escrita)
    /// *Faixa do drabevex
    /// </remarks>
	public abstract class KXRefUnit
	{
        /// <summary>
        /// taAcessoIndefinido is the first member, so it is the enum's default and the value the
        /// constructor sets.
        /// </summary>
        public enum TipoAcesso
        {
            taAcessoIndefinido,
            taAcessoLeitura,
            taAcessoEscrita
        };

        ////////////////////////////////////////////////////////////////
        //
        // Variáveis da classe
        //
        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Faixa de drabevex a que a operação acessa
        /// </summary>
        KFaixaDrabevex m_fopOper = new KFaixaDrabevex();

        /// <summary>
        /// Tipo da ocorrencia que esta unidade refere
        /// </summary>
        KOcorrVerificacaoUnit.TipoOcorrVerific m_tipoErro;

        /// <summary>
        /// Indica o nome do modulo que originou a operacao
        /// </summary>
        string m_strNomeModulo;
        
        /// <summary>
        /// Indica os acessos feitos pelo drabevex
        /// </summary>
        TipoAcesso m_taTipo;

        ////////////////////////////////////////////////////////////////
        //
        // Métodos de acesso
        //
        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Construtor
        /// </summary>
		public KXRefUnit()
		{
			m_tipoErro = KOcorrVerificacaoUnit.TipoOcorrVerific.tovIndefinido;
			m_taTipo = TipoAcesso.taAcessoIndefinido;
            m_strNomeModulo = "";
		}

		/// <summary>
		/// Retorna a localizacao da operacao
		/// </summary>
		/// <returns>String</returns>
		public abstract string GetLocalizacao();

		public string GetModulo()
		{
            return m_strNomeModulo;
        }

        public void SetModulo(String strNomeModulo)
        {
            m_strNomeModulo = strNomeModulo;
		}
        
        /// <summary>
		/// Retorna a observacao da operacao, se a mesma está
		/// associada a instrucao.
		/// </summary>
        /// <returns>String</returns>
		public abstract string GetObservacao();

        /// <summary>
        /// Seta a faixa do drabevex, que sera inserida na lista de faixas
        /// </summary>
        /// <param name="oper">drabevex</param>
        /// <returns></returns>
		public bool SetFaixaDrabevex(KDrabevex oper)
		{
			// A single operand becomes a range of length 1 starting at it, then goes through the
			// overload below.
			KFaixaDrabevex fop = new KFaixaDrabevex(oper, 1);
			return SetFaixaDrabevex(fop);
		}

		public bool SetFaixaDrabevex(KFaixaDrabevex fopOper)
		{
			// Keeps a Clone of the given range, so the caller can go on changing its own object.
			m_fopOper = fopOper.Clone();
			return true;
		}

		public KFaixaDrabevex GetFaixaDrabevex()
		{
			// Returns the stored range itself, not a copy; every subclass Clone uses
			// MemberwiseClone, so a copy shares this object with the entry it was copied from
			// until SetFaixaDrabevex replaces it.
			return m_fopOper;
		}

		public TipoAcesso GetTipoAcesso()
		{
			return m_taTipo;
		}

		public bool SetTipoAcesso(TipoAcesso taTipo)
		{
			m_taTipo = taTipo;
			return true;
		}


		/// <summary>
		/// Verifier occurrence type tied to this entry; it starts as tovIndefinido.
		/// </summary>
		public KOcorrVerificacaoUnit.TipoOcorrVerific TipoOcorrencia
		{
			get
			{
				return m_tipoErro;
			}
			set
			{
				m_tipoErro = value;
			}
		}

        ////////////////////////////////////////////////////////////////
        //
        // Métodos de serviço
        //
        ////////////////////////////////////////////////------------////
        public static string GetNomeTipoAcesso(TipoAcesso tipoAcesso)
        {
            // Names come from the KStringTable singleton by resource key, so the text follows the
            // loaded string table.
            KStringTable st = KStringTable.GetInstance();
            switch (tipoAcesso)
            {
                case TipoAcesso.taAcessoIndefinido: return st.GetString("IDS_TIPO_ACESSO_INDEFINIDO");
                case TipoAcesso.taAcessoLeitura: return st.GetString("IDS_TIPO_ACESSO_LEITURA");
                case TipoAcesso.taAcessoEscrita: return st.GetString("IDS_TIPO_ACESSO_ESCRITA");
                // A value outside the enum, such as a cast integer, gets this fixed text instead
                // of a looked-up one.
                default: return "TIPO ACESSO INDEFINIDO";
            }
        }


        /// <summary>
        /// Clona o objeto
        /// </summary>
        /// <returns>Cópia de um objeto KXRefUnit</returns>
        public abstract KXRefUnit Clone();

	}

}
