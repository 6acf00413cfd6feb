/*
 * Writes and reads a whole ladder module file. The file starts with the 16-byte header built by
 * KCabecalhoModulo (an execution ladder module for the CPU given by SetTipoCpu, no parameter
 * bytes), followed by the body; the module size and the checksum are filled in as KModulo.Montar
 * does. The body is the number of logics (2 bytes, high byte first) and then every logic's 32
 * cells, column by column and top to bottom (the order KLogica walks them), each cell as:
 *   instruction id (1), operand flags (1: bit 0 constant, bit 1 table, bit 2 indirect,
 *   bit 3 subdivision), operand type (1), subdivision type (1), address (4, high byte first),
 *   subdivision address (1), vertical link (1), relative row (1), relative column (1),
 *   data length (2, high byte first) and the data bytes.
 * DesmontarModulo checks the header, skips its parameter bytes and decodes the body back into
 * logics; bytes after the body (the footer of a saved module) are not read.
 */
namespace Compilador_Ladder
{
	using System;
	using System.Collections;
	using System.IO;
	using PelvaBex;
	using PelvaBex.Compilador_Ladder;
	using PelvaBex.ModuloSW;

	/// <summary>
	/// Monta e desmonta o arquivo de um módulo ladder a partir das suas lógicas
	/// </summary>
	public class CWrapperModuloLadder
	{
		// bits do byte de indicadores do operando
		private const byte BIT_CONSTANTE = 0x01;
		private const byte BIT_TABELA = 0x02;
		private const byte BIT_INDIRETO = 0x04;
		private const byte BIT_SUBDIVISAO = 0x08;

		private byte m_byTipoCpu;
		private ArrayList m_aLogica = new ArrayList();

		public CWrapperModuloLadder() {}

		public void SetTipoCpu(byte byTipoCpu)
		{
			m_byTipoCpu = byTipoCpu;
		}

		public void AddLogica(CWrapperLogica logica)
		{
			m_aLogica.Add(logica);
		}

		public int GetQtdLogicas()
		{
			return m_aLogica.Count;
		}

		public CWrapperLogica GetLogica(int iLogica)
		{
			return (CWrapperLogica) m_aLogica[iLogica];
		}

		/// <summary>
		/// Grava o módulo completo (cabeçalho, parâmetros e corpo) no arquivo strPath. Retorna false,
		/// sem gravar, quando o módulo passa de KModulo.TAMANHO_MAXIMO bytes.
		/// </summary>
		public bool MontarModulo(string strPath, string strErro)
		{
			KCabecalhoModulo cabecalho = new KCabecalhoModulo();
			cabecalho.SetNome(String.Empty);
			cabecalho.SetTipoCpu((KTipoCpu.CpuId) m_byTipoCpu);

			MemoryStream ms = new MemoryStream();
			byte[] pbyCabecalho = new byte[KCabecalhoModulo.TAMANHO_CABECALHO];
			ms.Write(pbyCabecalho, 0, cabecalho.Montar(ref pbyCabecalho));

			escreverPalavra(ms, m_aLogica.Count);
			foreach (CWrapperLogica logica in m_aLogica)
			{
				for (int iCol = 0; iCol < KLogica.MAX_COL; iCol++)
				{
					for (int iLin = 0; iLin < KLogica.MAX_LIN; iLin++)
					{
						montarRung(ms, logica.GetRung(iLin, iCol));
					}
				}
			}

			byte[] pby = ms.ToArray();
			if (pby.Length > KModulo.TAMANHO_MAXIMO)
			{
				return false;
			}

			// tamanho antes do check sum, que soma os bytes até o tamanho
			KCabecalhoModulo.SetTamanhoModulo(pby, pby.Length);
			pby[KCabecalhoModulo.POSICAO_CHECK_SUN] = KCabecalhoModulo.CalculaCheckSun(pby);

			File.WriteAllBytes(strPath, pby);
			return true;
		}

		/// <summary>
		/// Lê as lógicas do arquivo de módulo strPath, substituindo as que houver. Retorna false
		/// quando o arquivo não existe, o cabeçalho não confere ou o corpo está incompleto.
		/// </summary>
		public bool DesmontarModulo(string strPath, string strErro)
		{
			m_aLogica.Clear();

			if (!File.Exists(strPath))
			{
				return false;
			}

			byte[] pby = File.ReadAllBytes(strPath);

			KCabecalhoModulo cabecalho = new KCabecalhoModulo();
			int iPos = cabecalho.Desmontar(ref pby, true);
			if (iPos == 0)
			{
				return false;
			}
			m_byTipoCpu = (byte) cabecalho.GetTipoCpu();

			try
			{
				int iQtdLogicas = lerPalavra(pby, ref iPos);
				for (int i = 0; i < iQtdLogicas; i++)
				{
					CWrapperLogica logica = new CWrapperLogica();
					for (int iCol = 0; iCol < KLogica.MAX_COL; iCol++)
					{
						for (int iLin = 0; iLin < KLogica.MAX_LIN; iLin++)
						{
							logica.SetRung(iLin, iCol, desmontarRung(pby, ref iPos));
						}
					}
					m_aLogica.Add(logica);
				}
			}
			catch (IndexOutOfRangeException)
			{
				// corpo menor que o indicado pelas quantidades
				return false;
			}

			return true;
		}

		private static void montarRung(MemoryStream ms, CWrapperRung rung)
		{
			CWrapperOperand operand = rung.GetOperand();

			byte byIndicadores = 0;
			if (operand.IsConstante())
				byIndicadores |= BIT_CONSTANTE;
			if (operand.IsTabela())
				byIndicadores |= BIT_TABELA;
			if (operand.IsIndireto())
				byIndicadores |= BIT_INDIRETO;
			if (operand.IsSubdivisao())
				byIndicadores |= BIT_SUBDIVISAO;

			ms.WriteByte((byte) rung.GetInstId());
			ms.WriteByte(byIndicadores);
			ms.WriteByte((byte) operand.GetTipo());
			ms.WriteByte((byte) operand.GetTipoSubdiv());

			int iEndereco = operand.GetEndereco();
			ms.WriteByte((byte) (iEndereco >> 24));
			ms.WriteByte((byte) (iEndereco >> 16));
			ms.WriteByte((byte) (iEndereco >> 8));
			ms.WriteByte((byte) iEndereco);

			ms.WriteByte(operand.GetEnderecoSubdivisao());
			ms.WriteByte((byte) rung.GetLigVer());
			ms.WriteByte((byte) rung.GetPosRelL());
			ms.WriteByte((byte) rung.GetPosRelC());

			byte[] pbyDado = rung.GetDadoPtr();
			escreverPalavra(ms, pbyDado.Length);
			ms.Write(pbyDado, 0, pbyDado.Length);
		}

		private static CWrapperRung desmontarRung(byte[] pby, ref int iPos)
		{
			CWrapperRung rung = new CWrapperRung();
			CWrapperOperand operand = new CWrapperOperand();

			rung.SetInstId(pby[iPos++]);

			byte byIndicadores = pby[iPos++];
			operand.SetConstante((byIndicadores & BIT_CONSTANTE) != 0);
			operand.SetTabela((byIndicadores & BIT_TABELA) != 0);
			operand.SetIndireto((byIndicadores & BIT_INDIRETO) != 0);
			operand.SetSubdivisao((byIndicadores & BIT_SUBDIVISAO) != 0);

			operand.SetTipo(pby[iPos++]);
			operand.SetTipoSubdiv(pby[iPos++]);

			int iEndereco = pby[iPos++] << 24;
			iEndereco |= pby[iPos++] << 16;
			iEndereco |= pby[iPos++] << 8;
			iEndereco |= pby[iPos++];
			operand.SetEndereco(iEndereco);

			operand.SetEndSubdiv(pby[iPos++]);
			rung.SetOperand(operand);

			rung.SetLigVer(pby[iPos++]);
			rung.SetPosRelL(pby[iPos++]);
			rung.SetPosRelC(pby[iPos++]);

			int iQtdDados = lerPalavra(pby, ref iPos);
			rung.ReAlloc((uint) iQtdDados);
			for (int i = 0; i < iQtdDados; i++)
			{
				rung.SetByteDataPtr(i, pby[iPos++]);
			}

			return rung;
		}

		// palavra de 2 bytes, byte alto primeiro, como o tamanho no cabeçalho
		private static void escreverPalavra(MemoryStream ms, int iValor)
		{
			ms.WriteByte((byte) (iValor >> 8));
			ms.WriteByte((byte) iValor);
		}

		private static int lerPalavra(byte[] pby, ref int iPos)
		{
			int iValor = pby[iPos++] << 8;
			iValor |= pby[iPos++];
			return iValor;
		}
	}
}
