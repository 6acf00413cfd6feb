/*
 * Holds the Modbus slave channels as a list of KCanalModbusEscravo, at most one per serial channel
 * number when they are created through CriaCanal. The byte layout is one count byte, three zero
 * reserved bytes, then each channel's own bytes in list order, so reading relies on each channel
 * returning the position where the next one starts. Verification, cross reference and operand
 * replacement are passed on to every channel. Verification also adds one error when the channels'
 * relations total more than 20. Channels are looked up by serial number and handed out and taken
 * in as copies.
 */
using System;
using System.Data;
using Drabevex;
using PelvaBex;

namespace PelvaBex.Registro.ModuloC
{
	/// <summary>
	/// Descrição resumida de KRegistroModbus.
	/// </summary>
	public class KRegistroModBusEscravo:KRegistro
	{
		//
		// Declaracoes Adiantadas
		//
		private static readonly byte NUM_MAX_RELACOES_ESCRAVO_CANAIS = 20;	
		private static readonly byte NUM_BYTES_RESERVADOS = 3;
		//
		//	variaveis privadas == private attributes
		//
		private System.Collections.ArrayList m_Canais = new System.Collections.ArrayList();
		
		//
		//construtor e destrutor
		//
		public KRegistroModBusEscravo()
		{}

		//
		//redefinicao de metodos virtuais de KRegistro
		//
		public override void VerificarRegistro(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
		{
			// Sums relations over all channels after each one runs its own checks: channels with
			// 8, 8 and 5 relations give 21, above the limit of 20, so one error is added.
			Int32 iTamanhos = 0;
			
			for(int iCanais=0; iCanais < m_Canais.Count; iCanais++)
			{
				((KCanalModbusEscravo)m_Canais[iCanais]).VerificarCanal(ocorrLista);
				iTamanhos += ((KCanalModbusEscravo)m_Canais[iCanais]).GetNumeroRelacoes();		  
			}

			if(iTamanhos > NUM_MAX_RELACOES_ESCRAVO_CANAIS)
			{
				PelvaBex.Verificador.KOcorrVerificacaoUnitModC ocorr = new PelvaBex.Verificador.KOcorrVerificacaoUnitModC();
				ocorr.SetTipo(PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
				ocorr.SetTela( KTelasModCMToolXE.TelasModuloC.tmcModBusEscravo );
				ocorr.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_MAX_RELACOES_MODBUS_ESCRAVO"));
				ocorrLista.Add(ocorr);
			}
		}

		public override void ReferenciaCruzada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
		{
			for(int iCanal = 0; iCanal < m_Canais.Count; iCanal++)
				((KCanalModbusEscravo)m_Canais[iCanal]).ReferenciaCruzada(xrefLista);			
		}

		public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes) 
		{
			for(int iCanal = 0; iCanal < m_Canais.Count; iCanal++)
				((KCanalModbusEscravo)m_Canais[iCanal]).SubstituirDrabevex(opcoes);			
		}

		public override KRegistro.IDRegistrosModC GetIDRegistro()
		{
			return KRegistro.IDRegistrosModC.idRegRegModBusSlave;
		}

		//redefinicao de metodos de KRegistro
		protected override int DesmontaRegistro(ref byte[] pby, int iPos)
		{
		
			// Number of channels that follow; reading replaces the whole list, so any channels
			// loaded earlier are dropped.
			Int32 iTamanho = (Int32)pby[iPos++];

			//reservado
			for(int iReservado = 0; iReservado < NUM_BYTES_RESERVADOS; iReservado++)
				iPos++;
		
			m_Canais.Clear();

			KCanalModbusEscravo Canal;

			// Each channel reads itself and returns the position where the next one begins.
			for(int iCanal=0; iCanal<iTamanho; iCanal++)
			{
				Canal = new KCanalModbusEscravo();
				iPos = Canal.Desmontar(ref pby, iPos);
				m_Canais.Add(Canal);
			}			
			
			return iPos;
		}
		protected override int MontaRegistro(ref byte[] pby, int iPos)
		{
			//coloca os dados	

            pby[iPos++] = (byte) m_Canais.Count;

			//reservado
			for(int iReservado = 0; iReservado < NUM_BYTES_RESERVADOS; iReservado++)
				pby[iPos++] = 0;
		

			// Channels are written in list order, the same order DesmontaRegistro rebuilds them
			// in; the count written above is the list size cast to a byte.
			for(int iCanal=0; iCanal<m_Canais.Count; iCanal++)
				iPos = ((KCanalModbusEscravo)m_Canais[iCanal]).Montar(ref pby, iPos);
			
			return iPos;
		}

		public override KRegistro Clone()
		{
			KRegistroModBusEscravo reg = (KRegistroModBusEscravo) this.MemberwiseClone();
	
			// The list is copied, so adding or removing channels on the clone leaves this record's
			// list unchanged.
			reg.m_Canais = (System.Collections.ArrayList) m_Canais.Clone();
			for(int iCanal = 0; iCanal < m_Canais.Count; iCanal++)
				reg.m_Canais[iCanal] = ((KCanalModbusEscravo)m_Canais[iCanal]).Clone();

			return reg;
		}

		//----- Gerenciamento de canais
		public bool GetCanal(byte byNumCanal, ref KCanalModbusEscravo canal)
		{
			// Returns a copy of the first channel with that serial number through canal, which is
			// left untouched when nothing matches.
			for(int iCanais=0; iCanais < m_Canais.Count; iCanais++)
			{
				if(byNumCanal == ((KCanalModbusEscravo)m_Canais[iCanais]).GetNumeroCanalSerial())
				{
					canal = (KCanalModbusEscravo) ((KCanalModbusEscravo)m_Canais[iCanais]).Clone();
					return true;
				}
			}
			return false;
		}

		public bool SetCanal(byte byNumCanal, KCanalModbusEscravo canal)
		{
			// Replaces the first match with a copy of canal; when no channel has that number it
			// returns false and adds nothing.
			for(int iCanais=0; iCanais < m_Canais.Count; iCanais++)
			{
				if(byNumCanal == ((KCanalModbusEscravo)m_Canais[iCanais]).GetNumeroCanalSerial())
				{
					m_Canais[iCanais] = (KCanalModbusEscravo) canal.Clone();
					return true;
				}
			}
			return false;
		}

		public bool CriaCanal(byte byNumCanal)
		{
			// Refuses a duplicate serial number; a new channel is added with only its number set.
			for(int iCanais=0; iCanais < m_Canais.Count; iCanais++)
			{
				if(byNumCanal == ((KCanalModbusEscravo)m_Canais[iCanais]).GetNumeroCanalSerial())
					return false;
			}

			KCanalModbusEscravo canal = new KCanalModbusEscravo();
			canal.SetNumeroCanalSerial(byNumCanal);
			m_Canais.Add(canal);
            return true;
		}

		public bool DeletaCanal(byte byNumCanal)
		{
			// Keeps every channel whose number differs, so all matches are removed and the result
			// is true even when nothing matched.
			System.Collections.ArrayList auxCanal = new System.Collections.ArrayList();
			
			for(int iCanais=0; iCanais < m_Canais.Count; iCanais++)
			{
				if(byNumCanal != ((KCanalModbusEscravo)m_Canais[iCanais]).GetNumeroCanalSerial())
				{
					auxCanal.Add((KCanalModbusEscravo) m_Canais[iCanais]);
				}
			}

			m_Canais = auxCanal;
			return true;
		}

	}
}
