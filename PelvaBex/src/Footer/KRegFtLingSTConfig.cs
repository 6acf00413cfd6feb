using System;
using Drabevex;

namespace PelvaBex.Footer
{
	/// <summary>
	/// Registro para as configurações do software em ST
	/// </summary>
	public class KRegFtLingSTConfig : KRegFooter
	{
		/// <summary>
		/// Written into the second data byte on every build; reading skips that byte, so the value
		/// is never read back.
		/// </summary>
		public const int QTD_OPER_DIAG = 5;
		/// <summary>
		/// Zero bytes written after the last operand; reading steps over them without checking
		/// their contents.
		/// </summary>
		private const int QTD_BYTES_RESERVADOS = 27;

        /// <summary>
        /// Bit masks within the first data byte, one per enable flag; all four set gives 15.
        /// </summary>
        private const int MASCARA_BIT_OPER_DIAG = 1;
        private const int MASCARA_BIT_OPER_M_TEMP = 2;
        private const int MASCARA_BIT_OPER_I_TEMP = 4;
        private const int MASCARA_BIT_OPER_F_TEMP = 8;

		//Consistência dos drabevexs
		readonly private KConsisteDrabevex m_consisteOperDiag;
		readonly private KConsisteDrabevex m_consisteOperMTemp;
		readonly private KConsisteDrabevex m_consisteOperITemp;
		readonly private KConsisteDrabevex m_consisteOperFTemp;
		
		//Drabevexs de configuração
		private KDrabevex m_operDiag;
		private KDrabevex m_operMTemp;
		private KDrabevex m_operITemp;
		private KDrabevex m_operFTemp;

		//Quantidades dos drabevexs de configuração
		private byte m_byQtdMTemp;
		private byte m_byQtdITemp;
		private byte m_byQtdFTemp;

		//Flags para controle das operações de configuração
		private bool m_ehOperDiagHabilitado;
		private bool m_ehOperMTempHabilitado;
		private bool m_ehOperITempHabilitado;
		private bool m_ehOperFTempHabilitado;
		
		public KRegFtLingSTConfig()
		{
			m_operDiag = new KDrabevex("%M0000");
			m_operMTemp = new KDrabevex("%M0000");
			m_operITemp = new KDrabevex("%I0000");
			m_operFTemp = new KDrabevex("%F0000");

			m_consisteOperDiag  = new KConsisteDrabevex(new string[] {"%M0000"});
			m_consisteOperMTemp = new KConsisteDrabevex(new string[] {"%M0000"});
			m_consisteOperITemp = new KConsisteDrabevex(new string[] {"%I0000"});
			m_consisteOperFTemp = new KConsisteDrabevex(new string[] {"%F0000"});
		}

		#region ********** Métodos para controle do registro **********
		/// <summary>
		/// Unlike the other setters, a valid diagnostic operand always switches its flag on; an
		/// invalid operand changes nothing and returns false.
		/// </summary>
		public bool SetOperDiagnostico(KDrabevex operDiag)
		{ 
			if(m_consisteOperDiag.ConsisteDrabevex(operDiag))
			{
				this.m_operDiag = operDiag;
				this.m_ehOperDiagHabilitado = true;
				return(true);
			}
			return(false);
		}

		/// <summary>
		/// When the operand is rejected, the count and flag are left as they were as well.
		/// </summary>
		public bool SetOperMTemporario(KDrabevex operTemp, byte byQtd, bool ehHabilitado)
		{ 
			if(m_consisteOperMTemp.ConsisteDrabevex(operTemp))
			{
				this.m_operMTemp = operTemp;
				this.m_byQtdMTemp = byQtd;
				this.m_ehOperMTempHabilitado = ehHabilitado;
				return(true);
			}
			return(false);
		}

		public bool SetOperITemporario(KDrabevex operTemp, byte byQtd, bool ehHabilitado)
		{ 
			if(m_consisteOperITemp.ConsisteDrabevex(operTemp))
			{
				this.m_operITemp = operTemp;
				this.m_byQtdITemp = byQtd;
				this.m_ehOperITempHabilitado = ehHabilitado;
				return(true);
			}
			return(false);
		}

		public bool SetOperFTemporario(KDrabevex operTemp, byte byQtd, bool ehHabilitado)
		{ 
			if(m_consisteOperFTemp.ConsisteDrabevex(operTemp))
			{
				this.m_operFTemp = operTemp;
				this.m_byQtdFTemp = byQtd;
				this.m_ehOperFTempHabilitado = ehHabilitado;
				return(true);
			}
			return(false);
		}

		#endregion 

		#region ********** Métodos para recuperar os dados **********

		public KConsisteDrabevex ConsisteOperDiag
		{
			get { return m_consisteOperDiag.Clone(); }
		}

		public KConsisteDrabevex ConsisteOperMTemp
		{
			get { return m_consisteOperMTemp.Clone(); }
		}

		public KConsisteDrabevex ConsisteOperITemp
		{
			get { return m_consisteOperITemp.Clone(); }
		}

		public KConsisteDrabevex ConsisteOperFTemp
		{
			get { return m_consisteOperFTemp.Clone(); }
		}

		public KDrabevex OperDiagnostico
		{ 
			get { return (m_operDiag); } 
		}
		
		public KDrabevex OperMTemporario
		{ 
			get { return (m_operMTemp); } 
		}
		public KDrabevex OperITemporario
		{ 
			get { return (m_operITemp); } 
		}
		public KDrabevex OperFTemporario
		{ 
			get { return (m_operFTemp); } 
		}


		public byte QtdOperMTemporarios
		{ 
			get { return (m_byQtdMTemp); } 
		}
		public byte QtdOperITemporarios
		{ 
			get { return (m_byQtdITemp); } 
		}
		public byte QtdOperFTemporarios
		{ 
			get { return (m_byQtdFTemp); } 
		}
		
		public bool IsOperDiagHabilitado
		{ 
			get { return (m_ehOperDiagHabilitado); } 
		}
		public bool IsOperMHabilitado
		{ 
			get { return (m_ehOperMTempHabilitado); } 
		}
		public bool IsOperIHabilitado
		{ 
			get { return (m_ehOperITempHabilitado); } 
		}
		public bool IsOperFHabilitado
		{ 
			get { return (m_ehOperFTempHabilitado); } 
		}
		#endregion

		/// <summary>
		/// Clona o objeto
		/// </summary>
		/// <returns>O objeto clonado</returns>
		public override KRegFooter  Clone()
		{
			// MemberwiseClone copies counts and flags; the four operands are cloned separately so
			// the copy does not share them, while the readonly validators are not re-cloned.
			KRegFtLingSTConfig st = (KRegFtLingSTConfig)this.MemberwiseClone();
            st.m_operDiag = this.m_operDiag.Clone();
            st.m_operMTemp = this.m_operMTemp.Clone();
            st.m_operITemp = this.m_operITemp.Clone();
            st.m_operFTemp = this.m_operFTemp.Clone();			
			return( st );
		}

        public override bool IsRegistroValido(byte[] pby)
        {
            return true;
        }

        public override IDRegistro GetIdRegistro()
        {
            return IDRegistro.idRegLinguagemSTConfig;
        }
        #region ********** Métodos override **********
        protected override int montarEspecializado(ref byte[] pby, int iPos)
        {
            int nByteVal = 0;

            if (this.m_ehOperDiagHabilitado)
                nByteVal |= MASCARA_BIT_OPER_DIAG;

            if (this.m_ehOperMTempHabilitado)
                nByteVal |= MASCARA_BIT_OPER_M_TEMP;

            if (this.m_ehOperITempHabilitado)
                nByteVal |= MASCARA_BIT_OPER_I_TEMP;

            if (this.m_ehOperFTempHabilitado)
                nByteVal |= MASCARA_BIT_OPER_F_TEMP;

            pby[iPos++] = (byte)nByteVal;
            pby[iPos++] = QTD_OPER_DIAG;

            iPos = m_operDiag.Monta3b(ref pby, iPos);

            pby[iPos++] = m_byQtdMTemp;
            iPos = m_operMTemp.Monta3b(ref pby, iPos);

            pby[iPos++] = m_byQtdITemp;
            iPos = m_operITemp.Monta3b(ref pby, iPos);

            pby[iPos++] = m_byQtdFTemp;
            iPos = m_operFTemp.Monta3b(ref pby, iPos);

            for (int i = 0; i < QTD_BYTES_RESERVADOS; i++)
                pby[iPos++] = 0;


            return iPos;
        }

        protected override int desmontarEspecializado(ref byte[] pby, int iPos, int iTamRegistro)
        {
            // iTamRegistro is not used; the size follows from the layout, and the base Desmontar
            // checks it against the stored length.
            int nByteVal = pby[iPos];

            // Bits outside the four masks are ignored.
            m_ehOperDiagHabilitado = (nByteVal & MASCARA_BIT_OPER_DIAG) > 0;
            m_ehOperMTempHabilitado = (nByteVal & MASCARA_BIT_OPER_M_TEMP) > 0;
            m_ehOperITempHabilitado = (nByteVal & MASCARA_BIT_OPER_I_TEMP) > 0;
            m_ehOperFTempHabilitado = (nByteVal & MASCARA_BIT_OPER_F_TEMP) > 0;
            ++iPos;

            //byte reservado para quantidade de drabevexs
            iPos++;

            iPos = m_operDiag.Desmonta3b(ref pby, iPos);

            m_byQtdMTemp = pby[iPos++];
            iPos = m_operMTemp.Desmonta3b(ref pby, iPos);

            m_byQtdITemp = pby[iPos++];
            iPos = m_operITemp.Desmonta3b(ref pby, iPos);

            m_byQtdFTemp = pby[iPos++];
            iPos = m_operFTemp.Desmonta3b(ref pby, iPos);

            // Steps over the reserved bytes without reading them.
            return iPos + QTD_BYTES_RESERVADOS;
        }
        #endregion
    }
}
