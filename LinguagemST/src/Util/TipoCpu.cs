/*
 * Fixed catalogue of the supported CPU models, looked up by identifier or display name. Static
 * field initializers create the five instances before the static constructor indexes them into two
 * sorted lists. Lookups return null for an unknown key. A new model must be added to both lists,
 * and a repeated key makes the type's static setup fail.
 */
using System.Collections;

namespace LinguagemST.Util
{
	public class TipoCpu
	{
		public static readonly TipoCpu AL2004 = new TipoCpu(CpuId.AL2004, "AL-2004");
		public static readonly TipoCpu PO3042 = new TipoCpu(CpuId.PO3042, "PO3042");
		public static readonly TipoCpu PO3142 = new TipoCpu(CpuId.PO3142, "PO3142");
		public static readonly TipoCpu PO3242 = new TipoCpu(CpuId.PO3242, "PO3242");
		public static readonly TipoCpu PO3342 = new TipoCpu(CpuId.PO3342, "PO3342");

		private static readonly SortedList c_listaPorNomes;
		private static readonly SortedList c_listaPorIDs;

		private readonly CpuId m_cpuid;
		private readonly string m_strNomeCpu;


		static TipoCpu()
		{
			c_listaPorNomes = new SortedList();
			c_listaPorIDs   = new SortedList();

			c_listaPorNomes.Add(AL2004.Nome, AL2004);
			c_listaPorNomes.Add(PO3042.Nome, PO3042);
			c_listaPorNomes.Add(PO3142.Nome, PO3142);
			c_listaPorNomes.Add(PO3242.Nome, PO3242);
			c_listaPorNomes.Add(PO3342.Nome, PO3342);

			c_listaPorIDs.Add(AL2004.CpuId, AL2004);
			c_listaPorIDs.Add(PO3042.CpuId, PO3042);
			c_listaPorIDs.Add(PO3142.CpuId, PO3142);
			c_listaPorIDs.Add(PO3242.CpuId, PO3242);
			c_listaPorIDs.Add(PO3342.CpuId, PO3342);
		}

		private TipoCpu(CpuId cpuid, string strNomeCpu)
		{
			m_cpuid = cpuid;
			m_strNomeCpu = strNomeCpu;
		}


		public CpuId	CpuId	{	get { return m_cpuid;		} }
		public string	Nome	{	get { return m_strNomeCpu;	} }


		/// <summary>
		/// A missing identifier returns null rather than throwing. Use ExisteCpu to test first.
		/// </summary>
		public static TipoCpu GetCpu(CpuId cpuid)
		{
			return (TipoCpu) c_listaPorIDs[cpuid];
		}

		public static TipoCpu GetCpu(string strNomeCpu)
		{
			return (TipoCpu) c_listaPorNomes[strNomeCpu];
		}

		public static bool ExisteCpu(CpuId cpuid)
		{
			return c_listaPorIDs.ContainsKey(cpuid);
		}

		public static bool ExisteCpu(string strNomeCpu)
		{
			return c_listaPorNomes.ContainsKey(strNomeCpu);
		}

		/// <summary>
		/// Names come back in the sorted order of the list's keys.
		/// </summary>
		public static ICollection GetListaNomes()
		{
			return c_listaPorNomes.Keys;
		}

	}

}
