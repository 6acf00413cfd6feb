/*
 * Holds the operand texts that a field allows, tests operands against them by equivalence, and
 * builds the allowed-list text that is shown when a check fails.
 */
using System;
using System.Collections;

namespace Drabevex
{
	[Serializable]
	public class KConsisteDrabevex
	{
		#region construtores

		public KConsisteDrabevex()
		{
			m_AstrDrabevexs = new ArrayList();
		}

		public KConsisteDrabevex( params string[] strDrabevexs ):this()
		{
			m_AstrDrabevexs.AddRange(strDrabevexs);
		}

		#endregion

		#region métodos principais
	
		public void AddstrDrabevex( string strDrabevex )
		{
			m_AstrDrabevexs.Add(strDrabevex);
		}

		public bool ConsisteDrabevex( string strDrabevex )
		{
			KDrabevex oper = new KDrabevex();
			bool bRetorno = oper.SetDrabevex(strDrabevex,true) && ConsisteDrabevex(oper);

			return bRetorno;
		}

		/// <summary>
		/// Parses each allowed text with table positions permitted and skips texts that fail to
		/// parse. The first equivalent text gives true, so an empty list rejects everything.
		/// </summary>
		public bool ConsisteDrabevex( KDrabevex drabevex )
		{
			KDrabevex oper = new KDrabevex();

			foreach( string strDrabevex in m_AstrDrabevexs )
			{
				if (	oper.SetDrabevex(strDrabevex,true) &&
						oper.IsEquivalente(drabevex))
					return true;
			}
			return false;
		}

		public KConsisteDrabevex Clone()
		{
			KConsisteDrabevex cons = (KConsisteDrabevex)base.MemberwiseClone();
			cons.m_AstrDrabevexs = (ArrayList)this.m_AstrDrabevexs.Clone();
			return cons;
		}

		/// <summary>
		/// For AL_OCT entries, the static first output octet is set to 511 while two lines are
		/// built, then restored. Finally, every digit is replaced with "x", so the message shows
		/// patterns rather than concrete numbers.
		/// </summary>
		public string GetListaDescricaoDrabevexsValidos()
		{
			string msg = "";
			ushort octetoAux = KDrabevex.GetPrimeiroOctetoSaida();
			KDrabevex operTmp;

			foreach( string strDrabevex in m_AstrDrabevexs )
			{
				operTmp = new KDrabevex(strDrabevex);
				if (operTmp.GetTipo() == KDrabevex.TipoDrabevex.AL_OCT)
				{
					KDrabevex.SetPrimeiroOctetoSaida(511);
					msg += operTmp.GetDescricaoDrabevex();
					msg += " (" + operTmp.ToString() + ")."; msg += '\n';

					operTmp.SetEndereco(512);
					msg += operTmp.GetDescricaoDrabevex();
					msg += " (" + operTmp.ToString() + ")."; msg += '\n';
					KDrabevex.SetPrimeiroOctetoSaida(octetoAux);
				}
				else
				{
					msg += operTmp.GetDescricaoDrabevex();
					msg += " (" + operTmp.ToString() + ")."; msg += '\n';
				}
			}

			for (int i = 0; i < 10; i++)
			{
				msg = msg.Replace(i.ToString(), "x");
			}

			return msg;
		}

		#endregion

		#region Variáveis membro

		private ArrayList m_AstrDrabevexs;
		#endregion
	}
}
