/*
 * A software version "major.minor" (the controller's executive version, e.g. "2.1", or a minimum
 * given as the number 2.1), compared part by part: 1.9 < 1.10 < 2.0.
 */
using System;
using System.Globalization;

namespace MTUtil
{
	public class KVersaoSoftware
	{
		private int m_iMaior;
		private int m_iMenor;

		public KVersaoSoftware(double dVersao)
			: this(dVersao.ToString(CultureInfo.InvariantCulture))
		{}

		public KVersaoSoftware(string strVersao)
		{
			string[] partes = strVersao.Trim().Split('.');
			m_iMaior = Int32.Parse(partes[0], CultureInfo.InvariantCulture);
			m_iMenor = (partes.Length > 1) ? Int32.Parse(partes[1], CultureInfo.InvariantCulture) : 0;
		}

		public static bool operator <(KVersaoSoftware v1, KVersaoSoftware v2)
		{
			return (v1.m_iMaior < v2.m_iMaior) || (v1.m_iMaior == v2.m_iMaior && v1.m_iMenor < v2.m_iMenor);
		}

		public static bool operator >(KVersaoSoftware v1, KVersaoSoftware v2)
		{
			return (v2 < v1);
		}
	}
}
