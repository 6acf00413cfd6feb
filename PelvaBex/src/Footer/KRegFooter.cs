/*
 * Defines the common frame of every footer record and the abstract hooks each record type fills
 * in. Montar writes a 16-bit id and a 16-bit data length, both high byte first, around the bytes
 * produced by montarEspecializado. Desmontar checks the id, hands the data to
 * desmontarEspecializado and accepts the record only if exactly the stated length was consumed.
 */
using System;
using PelvaBex.ModuloSW;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Footer
{
	public abstract class KRegFooter
	{

        /// <summary>
        /// Record ids as written in the buffer; CriaRegistro in KFooter maps each one to its class.
        /// </summary>
        public enum IDRegistro
        {
            idIndefinido = 0,
            idRegStatus = 0x4000,
            idRegLinguagemST = 0x4001,
            idRegLinguagemSTConfig = 0x4002,
            idRegInformacoesGerais = 0x4003,        
        };


		/// <summary>
		/// Teste para validade de registro	
		/// </summary>
		/// <param name="pby">Dados do buffer</param>
		/// <returns></returns>
		public abstract bool IsRegistroValido(byte[] pby);		

		/// <summary>
		/// Obtém o ID do registro.
		/// </summary>
		/// <returns></returns>
		public abstract IDRegistro GetIdRegistro();			
		/// <summary>
		/// Monta um registro
		/// </summary>
		/// <param name="pby">Dados do buffer</param>
		/// <param name="iPos">Posição no buffer</param>
		/// <returns>Posição final do buffer atualizada</returns>
		protected abstract int montarEspecializado(ref byte[] pby, int iPos);
		/// <summary>
		/// Desmonta um registro
		/// </summary>
		/// <param name="pby">Dados do buffer</param>
		/// <param name="iPos">Posição no buffer</param>
		/// <param name="iTamRegistro">Tamanho do registro</param>
		/// <returns></returns>
        protected abstract int desmontarEspecializado(ref byte[] pby, int iPos, int iTamRegistro );
		/// <summary>
		/// Clonar registro		
		/// </summary>
		/// <returns></returns>
		public  abstract KRegFooter Clone();

		/// <summary>
		/// Construtor 
		/// </summary>
		public KRegFooter()
		{
		}

		/// <summary>
		/// Método MONTAR
		/// ( MONTARESPECIALIZADO deve ser implementado em derivações dos registros
		/// </summary>
		/// <param name="pby">Buffer</param>
		/// <param name="iPos">Posição no buffer</param>
		/// <returns></returns>
		public int Montar( ref byte[] pby, int iPos )
		{
			pby[iPos++] = (byte)( (ushort)GetIdRegistro() >> 8 );
			pby[iPos++] = (byte)( (ushort)GetIdRegistro() & 0xFF );
			// Reserves two bytes for the length, which is filled in once the data size is known.
			iPos += 2;
			ushort wPos = (ushort)iPos;
			iPos = montarEspecializado( ref pby, iPos );
			// The length counts data bytes only, excluding id and length; for the status record it
			// is 46, written as 0x00 0x2E.
			wPos = (ushort)( iPos - wPos );
			pby[iPos - wPos - 2] = (byte)( (wPos & 0xFF00) >> 8 );
			pby[iPos - wPos - 1] = (byte)( wPos & 0xFF );
			return iPos;
		}
		/// <summary>
		/// Método DESMONTAR
		/// ( DESMONTARESPECIALIZADO deve ser implementado somente em derivaçõesDE REGISTROS )
		/// </summary>
		/// <param name="pby">Buffer</param>
		/// <param name="iPos">Posição no buffer</param>
		/// <returns></returns>
		public  int Desmontar( ref byte[] pby, int iPos )
		{	
			// Rejects buffers whose module size, read from the header, is too small to hold a
			// header and a status record.
			int iTamModulo = KCabecalhoModulo.GetTamanhoModulo( pby );

			if( iTamModulo < KCabecalhoModulo.TAMANHO_CABECALHO+KRegFtStatus.TAMANHO_FIXO_REGISTRO_MAIS_ID )
			{
				return 0;
			}

			if( ( (pby[iPos] << 8) + pby[iPos+1] ) == (ushort)GetIdRegistro() )
			{
				iPos += 2;
				// End of the record is the length field position plus 2 plus the data length; for
				// a status record starting at P this is P+50. Positions are held as 16-bit values
				// here.
				ushort wTamanhoFooter = (ushort)( ( pby[iPos] << 8 ) + pby[iPos+1] + iPos + 2 );
				ushort wTamanhoDados = (ushort)( ( pby[iPos] << 8 ) + pby[iPos+1] );
				iPos += 2;
                iPos = desmontarEspecializado(ref pby, iPos, wTamanhoDados);
				// Any mismatch between consumed and stated length, including a specialized read
				// that returned 0, makes the whole read return 0.
				if( wTamanhoFooter - iPos == 0 )
				{
					return wTamanhoFooter;
				}
			}
			return 0;
		}
		/// <summary>
		/// Realiza o ajuste das referências cruzadas
		/// </summary>
		/// <param name="xrefLista">Lista de referência cruzada</param>
		public virtual void ReferenciaCruzada( KXRefLista xrefLista )
		{						
		}
	}
}
