/*
 * Holds the instruction's parameter list as operands in a SortedList keyed by zero-based index.
 * Each operand is encoded in 8 bytes through KDrabevex.Monta8b and decoded through Desmonta8b.
 * GetData therefore yields count×8 bytes in index order, and SetData reads that many bytes back.
 * SetQtdParam resizes the list, and because the one-argument SetData uses the current count, the
 * count must be set before bytes are loaded.
 */
namespace PelvaBex.Compilador_Ladder
{
	using System;
	using System.Collections;
	using System.Xml.Serialization;

	using PelvaBex.ReferenciaCruzada;
	using Drabevex;

	/// <summary>
	/// Classe que trata uma instrução com operação de contato. Extende a
	/// classe KRungData que é a base de classes que representam a parte de dados dos Rungs.
	/// </summary>
	[System.Serializable]
	public class KRungDataParamChf : KRungData
	{
		private const int N_BYTES_DRABEVEX = 8;

		/// <summary>
		/// Keys are int indexes. SetParam stores clones, so the entries are not the caller's
		/// operand objects.
		/// </summary>
		private  SortedList m_ListaParamChf = new SortedList();

		/// <summary>
		/// Contructor da classe que representa o drabevex.
		/// </summary>
		public KRungDataParamChf()
		{
		}

		/// <summary>
		/// Retorna a quantidade de parametros em chf.
		/// </summary>
		/// <returns></returns>
		public int GetQtdParam()
		{
			return m_ListaParamChf.Count;
		}

		/// <summary>
		/// Seta a quantidade de parametros em chf.
		/// </summary>
		/// <param name="iQtdParam"></param>
		public void SetQtdParam(int iQtdParam)
		{
			SortedList slTemp = new SortedList();

			KDrabevex drabevex = new KDrabevex("%A0");

			// Example: with 2 parameters, SetQtdParam(4) keeps indexes 0 and 1 and fills 2 and 3
			// with clones of "%A0"; SetQtdParam(1) keeps only index 0. A count of zero or less
			// empties the list.
			for(int i=0;i<iQtdParam;i++)
			{
				if (i < m_ListaParamChf.Count)
				{
					slTemp.Add(i,GetParam(i));
				}
				else
				{
					slTemp.Add(i, drabevex.Clone());
				}
			}

			m_ListaParamChf = slTemp;
		}


		/// <summary>
		/// Retorna o drabevex parametro chf do indice passado como parametro.
		/// </summary>
		/// <param name="iNumParam"></param>
		/// <returns></returns>
		public KDrabevex GetParam(int iNumParam)
		{
			// Returns the stored operand itself, not a copy. A key that is not present yields null
			// from the SortedList indexer.
			return (KDrabevex)m_ListaParamChf[iNumParam];
		}

		/// <summary>
		/// Seta o drabevex no parametro chf referente ao indice passado.
		/// </summary>
		/// <param name="drabevex"></param>
		/// <param name="iNumParam"></param>
		/// <returns></returns>
		public bool SetParam(KDrabevex drabevex, int iNumParam)
		{
		    // adiciona ou sobreescreve o parametro para o indice desejado
			if (m_ListaParamChf.ContainsKey(iNumParam))
			{
				// substitui o indice por esse novo parametro chf
				m_ListaParamChf[iNumParam] = drabevex.Clone();
			}
			else
			{
				// acrescenta esse novo parametro chf
				m_ListaParamChf.Add(iNumParam, drabevex.Clone());
			}

			// Always returns true; any key is accepted, even one beyond the current count.
			return true;
		}

		/// <summary>
		/// Retorna o RungData.
		/// </summary>
		/// <returns></returns>
		public override byte [] GetData() 
		{
			byte[] Abyte = new byte[m_ListaParamChf.Count * N_BYTES_DRABEVEX];

			int iCont = 0;

			KDrabevex operCht = new KDrabevex();

			int iContList = 0;

			// Monta8b writes one operand at iCont and returns the next offset, advancing by 8. For
			// example, three parameters fill bytes 0-7, 8-15 and 16-23 of a 24-byte array.
			while (iCont < (m_ListaParamChf.Count * N_BYTES_DRABEVEX))
			{
				operCht = GetParam(iContList++);

				iCont = operCht.Monta8b(ref Abyte, iCont);
			}

			return Abyte;
		}

		/// <summary>
		/// Modifica o binário do RungData de acordo com o parâmetro passado. Baseado
		/// no valor do campo que define quantos parâmetros são passados no parametro chf.
		/// </summary>
		/// <param name="Abyte"></param>
		public override void SetData(byte [] Abyte)
		{
			// Uses the current count, so SetQtdParam must run first; with an empty list nothing is
			// read.
			SetData(Abyte, GetQtdParam());
		}

		/// <summary>
		/// Modifica o binário do RungData de acordo com o parâmetro passado.
		/// </summary>
		/// <param name="Abyte"></param>
		/// <param name="iNParams"></param>
		public void SetData(byte [] Abyte, int iNParams)
		{
			int iCont = 0;

			KDrabevex drabevex = new KDrabevex();
				
			int iContList = 0;

			// Desmonta8b decodes into the single scratch operand and returns the next offset.
			// SetParam clones it, so each index gets its own copy, and index i comes from bytes
			// i*8 to i*8+7.
			while (iCont < (iNParams * N_BYTES_DRABEVEX))
			{
				iCont = drabevex.Desmonta8b(ref Abyte, iCont);

				SetParam(drabevex, iContList++);
			}
		}

		///<value>ToString da classe.</value>
		public override string ToString()
		{
			return base.ToString()+"[...]";
		}

		/// <summary>
		/// Cria um clone do RungData
		/// </summary>
		/// <returns></returns>
		public override KRungData Clone()
		{
			KRungDataParamChf rungdataparamchf = (KRungDataParamChf)MemberwiseClone();

			// SortedList.Clone is shallow: the copy has its own list but shares the operand
			// objects. SetParam on either list replaces entries with new clones instead of
			// changing the shared objects.
			rungdataparamchf.m_ListaParamChf = (SortedList) m_ListaParamChf.Clone();

			return rungdataparamchf;
		}
	}
}
