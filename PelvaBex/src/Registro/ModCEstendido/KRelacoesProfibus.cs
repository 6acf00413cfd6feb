/*
 * Holds one fieldbus relation record (node, relation type, bus address, start operand with its
 * range size, group) and converts it to and from bytes. Montar writes the fields in a fixed order
 * and Desmontar reads them back in the same order. Each returns the next free index, so several
 * records can follow each other in one buffer. The operand range lives in m_fopb, which Clone and
 * GetFaixaDrabevex pass on through its own Clone.
 */
using System;

using Drabevex;

namespace PelvaBex.Registro.ModCEstendido
{
	public class KRelacoesProfibus
	{
		private KRelacoesProfibus.GrupoRelacao	 m_grGrupo;
		private byte				 m_byNo;
		private TipoRelacao			 m_trTipo;
		private ushort				 m_wEndProfibus;		// Para Novo Profibus
		/// <summary>
		/// Count of zero bytes that Montar appends after the group byte and Desmontar skips; both
		/// loops use this value, so the two stay aligned.
		/// </summary>
		private static readonly byte QTD_BYTES_RESERVA = 1;
		public enum GrupoRelacao 
		{
			grDefault = 0, 
			grAlternativo
		}
		public static string GetNomeGrupoRelacao(GrupoRelacao grupo)
		{
			switch(grupo)
			{
				case GrupoRelacao.grDefault:
					return "Default";
				case GrupoRelacao.grAlternativo:
					return "Alternativo";
				default:
					return "GRUPO INDEFINIDO";
			}
		}

		public enum TipoRelacao 
		{
			/// <summary>
			/// Montar stores these values in a single byte, so each must stay below 256.
			/// </summary>
			IB=21, IW=22, QB=37, QW=38, RE=85, RS=101
		
		};

		private KFaixaDrabevexPorByte m_fopb = new KFaixaDrabevexPorByte();
		
		public KRelacoesProfibus()
		{
			m_grGrupo = GrupoRelacao.grDefault;
			m_byNo = 0;
			m_trTipo = TipoRelacao.IB;
			m_wEndProfibus = 0;
		}
		public KRelacoesProfibus Clone()
		{
			// MemberwiseClone copies the value fields; m_fopb is replaced by its Clone result so
			// the copy does not keep the original range object.
			KRelacoesProfibus krClone = (KRelacoesProfibus)this.MemberwiseClone();
			krClone.m_fopb = (KFaixaDrabevexPorByte)m_fopb.Clone();
			return krClone;
		}
		public GrupoRelacao GetGrupoRelacao()
		{
			return m_grGrupo;
		}
		public void SetGrupoRelacao(GrupoRelacao grupo)
		{
			m_grGrupo = grupo;
		}
		public byte GetNo()
		{
			return m_byNo;
		}

		public void SetNo(byte byNo)
		{
			m_byNo = byNo;
		}
		public TipoRelacao GetTipoRelacao()
		{
			return m_trTipo;
		}
		public void SetTipoRelacao(TipoRelacao tipo)
		{
			m_trTipo = tipo;
		}
		public KFaixaDrabevexPorByte GetFaixaDrabevex()
		{
			// Returns m_fopb.Clone() rather than the stored instance.
			return (KFaixaDrabevexPorByte)m_fopb.Clone();
		}
		public bool SetDrabevexInicial(string strOper)
		{
			KDrabevex oper = new KDrabevex();
			// Text that KDrabevex cannot parse returns false and leaves the range unchanged.
			if(!oper.SetDrabevex(strOper))
				return false;
			return SetDrabevexInicial(oper);
		}
		public bool SetDrabevexInicial(KDrabevex oper)
		{
			// Verificar se e uma constante
			if(!GetConsistenciaDrabevexInicial().ConsisteDrabevex(oper))
				return false;
			return m_fopb.SetDrabevexInicial(oper);
		}

		//Consistencia para o Drabevex Inicial
		public KConsisteDrabevex GetConsistenciaDrabevexInicial()
		{
			// Built anew on each call from the four sample operands %M0, %E0, %I0 and %A0.
			KConsisteDrabevex consiste = new KConsisteDrabevex();
			consiste.AddstrDrabevex("%M0");
			consiste.AddstrDrabevex("%E0");
			consiste.AddstrDrabevex("%I0");
			consiste.AddstrDrabevex("%A0");
			return consiste;
		}
		public	void SetTamanhoFaixa(ushort wTam)
		{ 
			m_fopb.SetTamanho(wTam);
		}
	

		public ushort GetEnderecoProfibus()
		{
			return m_wEndProfibus;
		}

		public void SetEnderecoProfibus(ushort wEndereco)
		{
			m_wEndProfibus = wEndereco;
		}

		/// <summary>
		/// Byte order is node, type, address high then low, the start operand through Monta4b, size
		/// high then low, group, then the reserve bytes; pby must already be long enough from iPos
		/// on. An address of 0x1234 is written as 0x12 then 0x34.
		/// </summary>
		public int Montar(ref byte[] pby, int iPos)
		{
			pby[iPos++] = m_byNo;
			pby[iPos++] = (byte)m_trTipo;
			pby[iPos++] = (byte)((m_wEndProfibus & 0xff00) >> 8);
			pby[iPos++] = (byte)(m_wEndProfibus & 0xff);
			iPos = m_fopb.GetDrabevexInicial().Monta4b(ref pby, iPos);
			pby[iPos++] = (byte)((m_fopb.GetTamanho() & 0xff00) >> 8);
			pby[iPos++] = (byte)(m_fopb.GetTamanho() & 0xff);
			
			ushort wAux = (ushort)m_grGrupo;

			pby[iPos++] = (byte)wAux;

			for(int ij = 0; ij < QTD_BYTES_RESERVA ; ij++)
			{
				pby[iPos++] = 0;
			}
			
			return iPos;
		}

		public int Desmontar(ref byte[] pby, int iPos)
		{
			m_byNo = pby[iPos++];
			// A byte with no matching TipoRelacao member is kept as an unnamed enum value.
			m_trTipo = (TipoRelacao)pby[iPos++];
			// The high byte comes first, so bytes 0x01, 0x2C give 300.
			m_wEndProfibus = (ushort)((pby[iPos]<<8)+pby[iPos+1]);
			iPos +=2;
			KDrabevex oper = new KDrabevex();
			iPos = oper.Desmonta4b(ref pby, iPos);
			m_fopb.SetDrabevexInicial(oper);
			m_fopb.SetTamanho((pby[iPos]<<8)+pby[iPos+1]);
			iPos +=2;

			// Only bit 0 of the group byte is read, so any odd byte gives grAlternativo and any
			// even byte gives grDefault.
			if(Convert.ToBoolean(pby[iPos++] & 0x01))
				m_grGrupo = GrupoRelacao.grAlternativo;
			else
				m_grGrupo = GrupoRelacao.grDefault;				
			
			for(int ij = 0; ij < QTD_BYTES_RESERVA; ij++)
			{
				iPos++;
			}

			return iPos;
		}
		public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
		{
			m_fopb.Substituir(opcoes);
		}
	}
}
