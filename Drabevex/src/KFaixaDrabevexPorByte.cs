/*
 * A range whose size is given in bytes: it keeps the byte count and sets the inherited item count
 * to the number of operands needed to cover those bytes.
 */
using System;

namespace Drabevex
{
	[Serializable]
	public class KFaixaDrabevexPorByte : KFaixaDrabevex
	{
		#region Construtores e destrutor

		public KFaixaDrabevexPorByte()
		{
			m_iTamanhoFaixaByte = 1;
		}
		
		#endregion

		#region métodos principais

		public override int GetTamanho()
		{
			return m_iTamanhoFaixaByte;
		}
		
		/// <summary>
		/// The item count is the byte count divided by bytes per operand, rounded up: 5 bytes of
		/// 2-byte operands gives 2 remainder 1, so 3 items. With AL_NOP, the byte count is used as
		/// the item count.
		/// </summary>
		public override bool SetTamanho( int iTam )
		{
			m_iTamanhoFaixaByte = iTam;

			if (GetDrabevexInicial().GetTipo() != KDrabevex.TipoDrabevex.AL_NOP)
			{
				int tam = m_iTamanhoFaixaByte / KDrabevex.GetQtdBytesOper(GetDrabevexInicial().GetTipo());
				if (Convert.ToBoolean(m_iTamanhoFaixaByte % KDrabevex.GetQtdBytesOper(GetDrabevexInicial().GetTipo())))
					tam ++;
				base.SetTamanho(tam);
			}
			else
				base.SetTamanho(m_iTamanhoFaixaByte);

			return true;
		}

		/// <summary>
		/// Reapplies the byte size so that the item count follows the new operand's type.
		/// </summary>
		public override bool SetDrabevexInicial( KDrabevex opOperInicial )
		{
			base.SetDrabevexInicial(opOperInicial);
			return SetTamanho(GetTamanho());
		}

		#endregion

		#region métodos se serialização

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			KFaixaDrabevexPorByte fop1 = (KFaixaDrabevexPorByte)obj;

			if (m_iTamanhoFaixaByte != fop1.m_iTamanhoFaixaByte)
				return false;

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return m_iTamanhoFaixaByte;
		}

		public override KFaixaDrabevex Clone()
		{
			KFaixaDrabevexPorByte op = (KFaixaDrabevexPorByte)base.MemberwiseClone();
			return op;
		}

		#endregion

		#region Variaveis membro
		int m_iTamanhoFaixaByte;
		#endregion
	}
}
