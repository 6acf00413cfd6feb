/*
 * Carries the structured-text source as an opaque byte array, written out unchanged as the record
 * data and read back using the stored length.
 */
namespace PelvaBex.Footer
{
	public class KRegFtLinguagemST : KRegFooter
	{

		/// <summary>
		/// Starts empty, so a record that was never given bytes builds with zero data bytes.
		/// </summary>
		private byte[] m_byAFonteST = new byte[0];


		public KRegFtLinguagemST()
		{
		}

        public override KRegFooter Clone()
        {
            KRegFtLinguagemST ftST  = (KRegFtLinguagemST)this.MemberwiseClone();

            // The array is copied so the clone and the original do not share source bytes.
            ftST.m_byAFonteST = (byte[])this.m_byAFonteST.Clone();
            return (ftST);
        }

        public override bool IsRegistroValido(byte[] pby)
        {
            return true;
        }

        public override IDRegistro GetIdRegistro()
        {
            return IDRegistro.idRegLinguagemST;
        }

        protected override int montarEspecializado(ref byte[] pby, int iPos)
        {			
            for (int i = 0; i < m_byAFonteST.Length; i++)
            {
                pby[iPos++] = m_byAFonteST[i];
            }
            return iPos;

        }

        protected override int desmontarEspecializado(ref byte[] pby, int iPos, int iTamDadosRegistro)
        {
            // The array size comes from the record's length field, so the read consumes exactly
            // what the base Desmontar expects.
            m_byAFonteST = new byte[ iTamDadosRegistro ];
            for( int i = 0; i < iTamDadosRegistro; ++i )
            {
                m_byAFonteST[i] = pby[iPos++];
            }

            return iPos;
        }

		#region ********* Métodos auxiliares ************
		/// <summary>
		/// Método para colocar os bytes do registro no módulo
		/// </summary>
		/// <param name="pby">Bytes do registro</param>
		public void SetBytesRegistroLinguagemST( byte[] pby )
		{
			// Stores the caller's array itself, so later changes to that array appear in the
			// record; GetBytesRegistroLinguagemST returns a copy instead.
			m_byAFonteST = pby;
		}
		/// <summary>
		/// Método para obter os bytes do registro
		/// </summary>
		/// <returns>Os bytes do registro</returns>
		public byte[] GetBytesRegistroLinguagemST()
		{
			byte[] pby = (byte[])m_byAFonteST.Clone();
			return pby;
		}
		#endregion
	}
}
