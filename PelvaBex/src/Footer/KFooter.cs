/*
 * Keeps the list of footer records for one module and moves them between that list and the
 * module's byte buffer. Montar writes every non-status record in list order and then the status
 * record, which stores the record count and the start position. Desmontar reverses this: it reads
 * the status record from the buffer's end, then walks forward from the stored start position.
 * Callers read and change records through GetRegistro and SetRegistro, which exchange clones, and
 * add or drop records with AlocarRegistro and DesalocarRegistro. A status record is present from
 * construction and is re-added before each build if it was removed.
 */
using Drabevex;
using System.Collections;
using PelvaBex.ModuloSW ;
using PelvaBex.ReferenciaCruzada;
using Skin;

namespace PelvaBex.Footer
{
	/// <summary>
	/// Esta classe trata o Footer do módulo. Nele são montados e desmontados
	/// todos os registros pertencentes ao módulo. Esta classe tem um array
	/// de registros adquiridos para o módulo. A classe registro é a base,
	/// a partir dela são implementados os registros especializados.
	/// </summary>
	public class KFooter
	{
		/// <summary>
		/// Holds KRegFooter instances; AlocarRegistro with isNovo true appends without checking
		/// whether a record with the same id is already present.
		/// </summary>
		private ArrayList  m_Registro = new ArrayList();


		public KFooter()
		{
			// The status record exists from the start, so Montar always has one to write last.
			AlocarRegistro(KRegFooter.IDRegistro.idRegStatus, true);	
		}


		/// <summary>
		/// Método MONTAR do módulo
		/// </summary>
		/// <param name="pby"></param>
		/// <param name="iPos"></param>
		/// <returns></returns>
		public int Montar( ref byte[] pby, int iPos )
		{
			
			ushort wPosIn = (ushort)iPos;
			// Footer start position, saved in the status record as the position of the first
			// record so Desmontar knows where to start walking.
			ushort wPosFtIn = (ushort)iPos;

			// Makes sure a status record is in the list before building; a false result ends the
			// build with 0, the value every step here uses to signal failure.
			if (selecionarRegistros() == false)
			{
				return 0;
			}

			
		    ushort wNumReg = 0;
		   
			//monta os registros
			foreach (KRegFooter reg in m_Registro.ToArray())
			{
				// Status is skipped in this pass because it must be written last: it needs the
				// final count and has to sit at the buffer's end, where Desmontar looks for it.
				if( reg.GetIdRegistro() != KRegFooter.IDRegistro.idRegStatus )
				{
					if( reg.IsRegistroValido( pby ) == true )
					{
					    // Each record returns the position just after its own bytes, so records
					    // are laid out back to back in list order.
					    iPos = reg.Montar( ref pby, iPos );

                        if (iPos == 0)
                        {
                            return 0;
                        }

                        wNumReg++;
					}
					else
					{
						DesalocarRegistro( reg.GetIdRegistro() );
					}
				}
			}			
			
			wPosIn = (ushort)( iPos - wPosIn );
			//monta o registro de status
			foreach( KRegFooter reg in m_Registro.ToArray() )
			{
				if( reg.GetIdRegistro() == KRegFooter.IDRegistro.idRegStatus )
				{
				    KRegFtStatus regStatus = null;
					regStatus = (KRegFtStatus)reg;
					if( regStatus.IsRegistroValido( pby ) == true )
					{
						// The stored count includes the status record itself; with two other
						// records it is 3, and Desmontar subtracts one before walking.
						wNumReg = (ushort)(wNumReg + 1);
						regStatus.SetNumRegistro( wNumReg );
						regStatus.SetPosicaoPrimeiroRegistro( wPosFtIn );
						iPos = regStatus.Montar( ref pby, iPos );
                        if (iPos == 0)
                        {
                            return 0;
                        }
					}
					else
					{
						DesalocarRegistro( regStatus.GetIdRegistro() );
					}
				}
			}			


            // Returns the position just past the status record, the new end of the module data.
            return iPos;
		}
		/// <summary>
		/// Método DESMONTAR do módulo
		/// </summary>
		/// <param name="pby"></param>
		/// <param name="iPosFinal"></param>
		/// <returns></returns>
		public int Desmontar( ref byte[] pby, int iPosFinal )
		{
			// iPosFinal is taken as the index of the module's last byte, which is why the status
			// start is iPosFinal minus 50 plus 1 (46 data bytes plus 4 for id and length).
			int iPos = iPosFinal;

			//desaloca todos os registros
			m_Registro.Clear();


			// desmonta o registro de status
			// O registro de status é sempre montado por último então o desmontar dele tem de ser realizado primeiro
			KRegFtStatus regStatus = new KRegFtStatus();
			iPos = regStatus.Desmontar( ref pby, iPosFinal - KRegFtStatus.TAMANHO_FIXO_REGISTRO_MAIS_ID + 1 );
			if( iPos == 0 )
			{
				// With no readable status record the list stays empty and the end position is
				// returned unchanged, as for a module without a footer.
				return iPosFinal;
			}
			m_Registro.Add( regStatus.Clone() );


			//desmonta outros registros
			int iQtRegistros = regStatus.GetNumRegistro();
			// A count of 1 means only the status record exists, so nothing else is read.
			if( iQtRegistros > 1 ) 
			{
				iQtRegistros--;
				iPos = regStatus.GetPosicaoPrimeiroRegistro();
				// The walk stops at the start of the status record or when the count runs out,
				// whichever comes first.
				while( (iPos < iPosFinal - KRegFtStatus.TAMANHO_FIXO_REGISTRO_MAIS_ID) && (iQtRegistros > 0)  )
				{
					// Each record starts with its 16-bit id, high byte first, which selects the
					// class used to decode it.
					KRegFooter.IDRegistro idReg = (KRegFooter.IDRegistro)( (pby[iPos] << 8) + pby[iPos+1] );
					KRegFooter reg = CriaRegistro( idReg );
                    if (reg == null)
                    {
                        // An id not listed in CriaRegistro aborts with 0 and leaves the records
                        // read so far in the list.
                        return 0;
                    }
					if( reg.IsRegistroValido( pby ) == true )
					{
						iPos = reg.Desmontar( ref pby, iPos );
                        if (iPos == 0)
                        {
                            return 0;
                        }
						--iQtRegistros;
						m_Registro.Add( reg.Clone() );					
					}
					else
					{
						--iQtRegistros;
					}									
				}
			}
			// On success the input end position is returned, not the position the walk reached.
			return iPosFinal;
		}


		/// <summary>
		/// Maps an id to a new, empty record object; unlisted ids, including idIndefinido, give
		/// null.
		/// </summary>
		private KRegFooter CriaRegistro(KRegFooter.IDRegistro idReg)
		{
			KRegFooter ftRegistro = null;

			switch( idReg )
			{
				case KRegFooter.IDRegistro.idRegStatus			 : ftRegistro = new KRegFtStatus();			break;
				case KRegFooter.IDRegistro.idRegLinguagemST	     : ftRegistro = new KRegFtLinguagemST();		break;
				case KRegFooter.IDRegistro.idRegLinguagemSTConfig: ftRegistro = new KRegFtLingSTConfig();		break;
				case KRegFooter.IDRegistro.idRegInformacoesGerais: ftRegistro = new KRegInfGerais();			break;
			}

			return ftRegistro;
		}



		/// <summary>
		/// Método para desalocar um registro
		/// </summary>
		/// <param name="idReg">Registro para desalocar</param>
		public void DesalocarRegistro(KRegFooter.IDRegistro idReg)
		{
			// Removes every record with this id; the index steps back after each removal so the
			// element that moved into that slot is tested too.
			for (int iPos = 0; iPos < m_Registro.Count; iPos++)
			{
				if (((KRegFooter)m_Registro[iPos]).GetIdRegistro() == idReg)
				{
					m_Registro.RemoveAt(iPos);
					--iPos;
				}
			}
		}

		/// <summary>
		/// Método para obter o registro especializado
		/// </summary>
		/// <param name="idReg">Registro (entrada)</param>
		/// <param name="reg">Registro (saída)</param>
		/// <returns></returns>
		public bool GetRegistro(KRegFooter.IDRegistro idReg, out KRegFooter reg)
		{
			// Returns a clone of the first match, so changes to it reach the footer only through
			// SetRegistro.
			foreach (KRegFooter regAux in	 m_Registro)
			{
				if (regAux.GetIdRegistro() == idReg)
				{
					reg = regAux.Clone();
					return true;					
				}
			}
			reg = null;
            return false;
				
		}

		/// <summary>
		/// Método para testar a existencia do registro especializado
		/// </summary>
		/// <param name="idReg">Registo para teste</param>
		/// <returns></returns>
		private bool getRegistro(KRegFooter.IDRegistro idReg)
		{
			foreach (KRegFooter regAux in	 m_Registro)
			{
				if (regAux.GetIdRegistro() == idReg)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Método para colocar a definição do registro no módulo
		/// </summary>
		/// <param name="reg">Registro</param>
		/// <returns></returns>
		public bool SetRegistro(KRegFooter reg)
		{
			// Only replaces an existing record of the same id and returns false otherwise, so a
			// record must be allocated before it can be set.
			for (int i = 0; i < m_Registro.Count; i++)
			{
				if (((KRegFooter)m_Registro[i]).GetIdRegistro() == reg.GetIdRegistro())
				{										
					m_Registro[i] = reg.Clone();
					return true;
				}
			}
			return false;
			
		}
		/// <summary>
		/// Método chamado para colocar os símbolos externos na referência cruzada
		/// </summary>
		/// <param name="xrefLista">Lista de referências cruzadas</param>
		public void ReferenciaCruzada( KXRefLista xrefLista )
		{
			foreach( KRegFooter reg in m_Registro )
			{
				reg.ReferenciaCruzada( xrefLista );
			}		
		}
		/// <summary>
		/// Método chamado para alocar um registro no módulo
		/// </summary>
		/// <param name="idReg">registro para incluir</param>
		/// <param name="isNovo">true se vamos criar um registro zerado</param>
		/// <returns></returns>
		public bool AlocarRegistro(KRegFooter.IDRegistro idReg, bool isNovo)
		{				

			// isNovo true appends a fresh record without a lookup; otherwise an existing record of
			// that id is reset to a fresh one, or a fresh one is appended if none exists.
			if (isNovo == true)
			{		
				m_Registro.Add(this.CriaRegistro(idReg).Clone());
				return true;
			}

			for (int i = 0; i < m_Registro.Count; i++)
			{
				if (((KRegFooter)m_Registro[i]).GetIdRegistro() == idReg)
				{
					m_Registro[i] = this.CriaRegistro(idReg).Clone();	
					return true;
				}
			}
	
			m_Registro.Add(this.CriaRegistro(idReg).Clone());		
			return true;
		}

		/// <summary>
		/// Método que diz se pode incluir Footer em um módulo
		/// </summary>
		/// <param name="modulo">O modulo para teste</param>
		/// <returns></returns>
		public static bool IsPodeColocarFooter( KModulo modulo )
		{
            if ((modulo.GetTipoModulo() == KModulo.TipoModulo.Execucao && modulo.GetTipoLinguagem() != KModulo.TipoLinguagem.Linguagem_C) ||
                (modulo.GetTipoLinguagem() == KModulo.TipoLinguagem.VHDL))
            {
                return false;
            }
			else
			{
				return false;
			}
		}

		private bool selecionarRegistros()
		{			
			// Adds a fresh status record only when none is in the list, for example after
			// DesalocarRegistro removed it.
			if( getRegistro( KRegFooter.IDRegistro.idRegStatus ) == false )
			{
				if( AlocarRegistro( KRegFooter.IDRegistro.idRegStatus, false) == false )
					return false;
			}

			return true;
		}
	}	
}
