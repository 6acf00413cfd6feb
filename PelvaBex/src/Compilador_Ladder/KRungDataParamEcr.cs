/*
 * Holds the transfer table of the controller-to-controller exchange instruction: up to six
 * definition lines, each pairing a local operand range with a remote range, plus a priority flag.
 * The 6×6 matrix m_ADrabevexs keeps one line per row, with columns 0-2 for the local side and 3-5
 * for the remote side. Each side holds a table base operand (or null), then the start operand or
 * start index, then the end operand or end index (or null for a single element). SetData decodes
 * the byte form into this matrix and GetData writes it, getFaixaDrabevex turns a row back into a
 * KFaixaDrabevex, and setFaixaDrabevex writes one in. Cross-reference and operand substitution both
 * go through these range methods.
 */
namespace PelvaBex.Compilador_Ladder
{
	using System;
	using System.Xml.Serialization;

	using PelvaBex.ReferenciaCruzada;
	using Drabevex;

	[System.Serializable]
	/// <summary>
	/// Classe que trata uma instrução com operação de contato. Extende a
	/// classe KRungData que é a base de classes que representam a parte de dados dos Rungs.
	/// </summary>
	public class KRungDataParamEcr : KRungData
	{

		// Matriz com os drabevexs da intrução ECR
		private KDrabevex[,] m_ADrabevexs = new KDrabevex[6,6];

		// Flag que indica se a Execução do ECR é com prioridade
		private bool m_isPrioritaria = false;

		// Array que indica quais linhas tem os dois targets (read e write) que são entradas ou saída na instrução operador true/ operador false
		private byte[] m_tipo_com = new byte[0];

		/// <summary>
		/// Contructor da classe que representa o drabevex.
		/// </summary>
		public KRungDataParamEcr()
		{
		}

		
		/// <summary>
		/// Retorna o drabevex de uma das matrizes declaradas
		/// </summary>
		/// <param name="iLinha"></param>
		/// <param name="iColuna"></param>
		/// <returns></returns>
		private KDrabevex getParam(int iLinha, int iColuna)
		{
			// Returns the stored instance, so changes made to it alter the matrix cell.
			return m_ADrabevexs[iLinha, iColuna];
		}

		/// <summary>
		/// Seta o drabevex em uma das matrizes declaradas
		/// </summary>
		/// <param name="drabevex"></param>
		/// <param name="iLinha"></param>
		/// <param name="iColuna"></param>
		/// <returns></returns>
		private bool setParam(KDrabevex drabevex, int iLinha, int iColuna)
		{
			// Caso seja null seta null
			if (drabevex!=null) {
				// Stores a clone so the cell is separate from the caller's operand; null clears
				// the cell.
				m_ADrabevexs[iLinha, iColuna] = drabevex.Clone();
			} 
			else {
				m_ADrabevexs[iLinha, iColuna] = null;
			}
			return true;
		}

		/// <summary>
		/// Modifica o array de bytes do Rung Data.<p/>
		/// Implementação chave pois cada um possui uma forma de geração dos bytes.
		/// </summary>
		/// <param name="Abyte">Array de bytes do Rung Data.</param>
		public override void SetData(byte[] Abyte)
		{
			// The layout read here is: byte 0 is the line count N, byte 1 holds flags, and the
			// next N bytes are the per-line m_tipo_com flags. Then come a local block and a remote
			// block, each starting with one skipped byte followed by the N line entries.
			int iCont = 0;
			
			// analisando flags
			int iDefinicaoLinhas = Abyte[iCont++];
			if (((Abyte[iCont])&0x40)!=0) {
				m_isPrioritaria = true;
			} else {
				m_isPrioritaria = false;
			}
			iCont++;

			// 0 no controlador que envia, 1 no controlador que recebe
			// 0 no controlador que recebe, 1 no controlador que envia
			m_tipo_com = new byte[iDefinicaoLinhas];
			Array.Copy(Abyte, iCont, m_tipo_com,0,iDefinicaoLinhas);

			iCont+=iDefinicaoLinhas;
			
			// Analisando o conteúdo da intrução
			byte[] AbyteEntrada = new byte[3];

			// Para enviar ou receber conteúdo no controlador
			for (int ilocal = 0; ilocal < 4 ; ilocal += 3) {
				// Runs for ilocal 0 (local, columns 0-2) and ilocal 3 (remote, columns 3-5); the
				// byte that opens each block is skipped here.
				iCont++;

				// Para cada linha de definição
				for (int lin = 0; lin < iDefinicaoLinhas; lin++){
					// The first three bytes of each entry are decoded once only to find out
					// whether the operand is a table; iCont is not advanced yet.
					Array.Copy(Abyte, iCont, AbyteEntrada,0,3);

					// caso o drabevex que iniciará a faixa seja uma tabela
					KDrabevex operAux = new KDrabevex();

					// Desmonta a 3b e insere o primeiro drabevex da faixa
					operAux.Desmonta3b(ref AbyteEntrada,0);

					if(operAux.IsTabela())
					{
						// Only BIT, BYTE, OTHER and WORD tables take the indexed form. Other table
						// types fall through to the plain decoding below.
						if ((operAux.GetTipo()==KDrabevex.TipoDrabevex.AL_MEM)
							||(operAux.GetTipo()==KDrabevex.TipoDrabevex.AL_BCD)
							||(operAux.GetTipo()==KDrabevex.TipoDrabevex.AL_REAL)
							||(operAux.GetTipo()==KDrabevex.TipoDrabevex.AL_INT))
						{
							Array.Copy(Abyte, iCont, AbyteEntrada,0,3);
					
							int cont=0;
					
							// Indexed form: column 0 gets the table operand from 3 bytes and
							// column 1 a constant whose address is the next byte (the start
							// index). When the flag bit for this side is set, column 2 gets a
							// constant from one more byte (the end index), so an entry takes 4 or
							// 5 bytes.
							m_ADrabevexs[lin,0 + ilocal] = new KDrabevex();
						
							// Desmonta a 3b e insere o primeiro drabevex da faixa
							m_ADrabevexs[lin,0 + ilocal].Desmonta3b(ref AbyteEntrada, cont);
						
							// Pula os 3 bytes do drabevex
							iCont += 3;

							// seta o drabevex no CrossReference
							m_ADrabevexs[lin, 1 + ilocal] = m_ADrabevexs[lin, 0 + ilocal].Clone();
							// Seta o 1o índice depois do Drabevex na matriz de Strings
							m_ADrabevexs[lin, 1 + ilocal].WrapperSetDrabevex(0, false, true, false, false, Abyte[iCont++], 0, 0);

							// Bit 0x01 is checked for the local block and 0x02 for the remote one.
							// When the bit is clear, no end index is read and column 2 is not
							// written.
							if ((m_tipo_com[lin] & ((ilocal==0) ? 0x01:0x02)) == 0){
								continue;
							}

							// seta o drabevex no CrossReference
							m_ADrabevexs[lin, 2 + ilocal] = m_ADrabevexs[lin, 1 + ilocal].Clone();
							// Seta o 2o índice depois do Drabevex na matriz de Strings
							m_ADrabevexs[lin, 2 + ilocal].WrapperSetDrabevex(0, false, true, false, false, Abyte[iCont++], 0, 0);
							continue;
						}
					}
				
					Array.Copy(Abyte, iCont, AbyteEntrada,0,3);
					
					int cont2=0;
					
					// Plain form: column 1 gets the start operand from 3 bytes, and column 0 is
					// not written here.
					m_ADrabevexs[lin,1 + ilocal] = new KDrabevex();
						
					// Desmonta a 3b e insere o primeiro drabevex da faixa
					m_ADrabevexs[lin,1 + ilocal].Desmonta3b(ref AbyteEntrada, cont2);
						
					// Pula os 3 bytes do drabevex
					iCont += 3;

					// caso tenha segunda instancia marcada esse momento seta 
					if ((m_tipo_com[lin] & (((ilocal==0) ? 0x01:0x02))) != 0) {

						// Only two new bytes are read, into positions 1 and 2. Position 0 keeps
						// the first byte of the start operand, so the end operand is decoded from
						// that byte plus the two new ones, and the entry takes 5 bytes instead of
						// 3.
						Array.Copy(Abyte, iCont, AbyteEntrada, 1, 2);
						
						cont2=0;

						m_ADrabevexs[lin, 2 + ilocal] = new KDrabevex();
						
						// Desmonta a 3b e insere o primeiro drabevex da faixa
						m_ADrabevexs[lin, 2 + ilocal].Desmonta3b(ref AbyteEntrada, cont2);
	
						iCont += 2;
					}
				}
			}
		}

		/// <summary>
		/// Obtem o array de bytes do Rung Data, no formato lido por SetData.
		/// </summary>
		/// <returns>Array de bytes do Rung Data.</returns>
		public override byte[] GetData()
		{
			// The lines in use are the leading rows with a local start cell. Byte 0 is their
			// count, byte 1 the priority flag (0x40), then one byte per line telling whether the
			// local (0x01) and remote (0x02) ranges have an end cell. Each side's block opens with
			// a zero byte; a table entry is the table operand in 3 bytes plus the start and end
			// indexes in a byte each, a plain entry the start operand in 3 bytes plus the last two
			// bytes of the end operand.
			int iDefinicaoLinhas = 0;
			while (iDefinicaoLinhas < NUMERO_LINHA_MAXIMA && m_ADrabevexs[iDefinicaoLinhas, 1] != null)
			{
				iDefinicaoLinhas++;
			}

			byte[] Abyte = new byte[2 + iDefinicaoLinhas + 2 * (1 + 5 * iDefinicaoLinhas)];
			int iCont = 0;
			Abyte[iCont++] = (byte) iDefinicaoLinhas;
			Abyte[iCont++] = (byte) (m_isPrioritaria ? 0x40 : 0x00);
			for (int lin = 0; lin < iDefinicaoLinhas; lin++)
			{
				Abyte[iCont++] = (byte) ((m_ADrabevexs[lin, 2] != null ? 0x01 : 0x00) | (m_ADrabevexs[lin, 5] != null ? 0x02 : 0x00));
			}

			for (int ilocal = 0; ilocal < 4; ilocal += 3)
			{
				iCont++;
				for (int lin = 0; lin < iDefinicaoLinhas; lin++)
				{
					KDrabevex operTabela = m_ADrabevexs[lin, 0 + ilocal];
					KDrabevex operInicial = m_ADrabevexs[lin, 1 + ilocal];
					KDrabevex operFinal = m_ADrabevexs[lin, 2 + ilocal];
					if (operTabela != null)
					{
						iCont = operTabela.Monta3b(ref Abyte, iCont);
						Abyte[iCont++] = (byte) operInicial.GetEndereco();
						if (operFinal != null)
						{
							Abyte[iCont++] = (byte) operFinal.GetEndereco();
						}
					}
					else
					{
						iCont = operInicial.Monta3b(ref Abyte, iCont);
						if (operFinal != null)
						{
							byte[] AbyteFinal = new byte[3];
							operFinal.Monta3b(ref AbyteFinal, 0);
							Abyte[iCont++] = AbyteFinal[1];
							Abyte[iCont++] = AbyteFinal[2];
						}
					}
				}
			}

			byte[] AbyteRetorno = new byte[iCont];
			Array.Copy(Abyte, AbyteRetorno, iCont);
			return AbyteRetorno;
		}

		/// <summary>
		/// Para efeito de compatibilidade somente.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string strRetorno = base.ToString();

			strRetorno += "[...]";

			return strRetorno;
		}

		
		/// <summary>
		/// Permite retornar se a execução da intrução receber e enviar mensagem é prioritária ou não
		/// </summary>
		/// <returns>true para prioritário ou false para não prioritario</returns>
		public bool IsPrioritaria()
		{
			return m_isPrioritaria;
		}

		
		/// <summary>
		/// Permite marcar a execução da intrução receber e enviar mensagem como prioritária ou não
		/// </summary>
		/// <param name="isHabilitado">true para prioritário ou false para não prioritario</param>
		public void SetPrioritaria(bool isHabilitado)
		{
			m_isPrioritaria = isHabilitado;
		}

		/// <summary>
		/// Limites para a linha de definição.
		/// </summary>
		private static readonly int NUMERO_LINHA_MINIMA = 1;
		private static readonly int NUMERO_LINHA_MAXIMA = 6;

		/// <summary>
		/// Devolve a faixa d edrabevexs de uma dada linha no controlador local
		/// </summary>
		/// <param name="iNumero"></param>
		/// <returns></returns>
		private KFaixaDrabevex getFaixaDrabevex(int iNumero, bool isLocal) {
			// Lines are numbered 1 to 6 from outside. Any other number gives null, and the rest of
			// the method works on the zero-based row.
			if ((iNumero < NUMERO_LINHA_MINIMA) || (iNumero > NUMERO_LINHA_MAXIMA)) {
				return null;
			}
			// Dessincronia das formas de apresentação
			iNumero--;
			int ilocal = 0;
			// Remote ranges are kept in columns 3-5.
			if (!isLocal) {
				ilocal = 3;
			}

			KFaixaDrabevex fop = null;

			KDrabevex oper1 = getParam(iNumero, 0 + ilocal);
			KDrabevex oper2 = getParam(iNumero, 1 + ilocal);
			KDrabevex oper3 = getParam(iNumero, 2 + ilocal);
			if (oper1 != null) {
				// Table form: the base gets the start index appended. For example, a base printed
				// as "%TM0" with start 2 and end 5 becomes "%TM0[2]" with size 5-2+1 = 4, and
				// without an end the size is 1. A table base without a start index gives null, as
				// does a non-table operand in column 0. The index is appended to a copy, so the
				// stored base stays as it is.
				oper1 = oper1.Clone();
				if (oper1.IsTabela()) {
					if (oper3 != null){
						if (oper2 != null){
							oper1.SetDrabevex(oper1.ToString() + string.Format("[{0}]",oper2.GetEndereco()), true);

							int tam = (int) ((oper3.GetEndereco() - oper2.GetEndereco()) + 1);
							
							fop = new KFaixaDrabevex(oper1, tam);
						}
					} else {
						if (oper2 != null){
							oper1.SetDrabevex(oper1.ToString() + string.Format("[{0}]",oper2.GetEndereco()), true);

							fop = new KFaixaDrabevex(oper1, 1);
						}
					}
				}
			} else {
				// Plain form: column 1 holds the start operand. With start address 10 and end
				// address 13 the size is 13-10+1 = 4.
				if (oper3 != null) {
					if (oper2 != null){
						int tam = (int) ((oper3.GetEndereco() - oper2.GetEndereco()) + 1);

						fop = new KFaixaDrabevex(oper2, tam);
					}
				} else {
					if (oper2 != null){
						fop = new KFaixaDrabevex(oper2, 1);
					}
				}
			}

			return fop;
		}

		/// <summary>
		/// Devolve a faixa d edrabevexs de uma dada linha no controlador local
		/// </summary>
		/// <param name="iNumero"></param>
		/// <returns></returns>
		public KFaixaDrabevex GetFaixaLocal(int iNumero)
		{
			return getFaixaDrabevex(iNumero, true);
		}
		
		/// <summary>
		/// Devolve a faixa d edrabevexs de uma dada linha no controlador remoto
		/// </summary>
		/// <param name="iNumero"></param>
		/// <returns></returns>
		public KFaixaDrabevex GetFaixaRemoto(int iNumero)
		{
			return getFaixaDrabevex(iNumero, false);
		}

		/// <summary>
		/// Constrói a sintaxe comum para o drabevex
		/// </summary>
		/// <returns></returns>
		public KConsisteDrabevex GetSintaxe()
		{
			// These are the accepted operand shapes for either side, in plain and table forms;
			// setFaixaDrabevex checks the initial operand against this list.
			KConsisteDrabevex cop = new KConsisteDrabevex();
			cop.AddstrDrabevex("%M0");
			cop.AddstrDrabevex("%TM0");
			cop.AddstrDrabevex("%TM0[0]");
			cop.AddstrDrabevex("%I0");
			cop.AddstrDrabevex("%TI0");
			cop.AddstrDrabevex("%TI0[0]");
			cop.AddstrDrabevex("%D0");
			cop.AddstrDrabevex("%TD0");
			cop.AddstrDrabevex("%TD0[0]");
			cop.AddstrDrabevex("%F0");
			cop.AddstrDrabevex("%TF0");
			cop.AddstrDrabevex("%TF0[0]");
			cop.AddstrDrabevex("%A0");
			cop.AddstrDrabevex("%E0");
			cop.AddstrDrabevex("%S0");
			return cop;
		}

		/// <summary>
		/// Devolve a faixa d edrabevexs de uma dada linha no controlador local
		/// </summary>
		/// <param name="iNumero"></param>
		/// <returns></returns>
		private bool setFaixaDrabevex(KFaixaDrabevex fop, int iNumero, bool isLocal) {
			// Validando entrada
			if ((iNumero<NUMERO_LINHA_MINIMA) || (iNumero>NUMERO_LINHA_MAXIMA)) {
				return false;
			}
			iNumero--;
			KConsisteDrabevex cop1 = GetSintaxe();
			// An initial operand whose form is not in GetSintaxe is rejected before any cell is
			// written.
			if (!cop1.ConsisteDrabevex(fop.GetDrabevexInicial())) {
				return false;
			}
			int ilocal = 0;
			if (!isLocal) {
				ilocal = 3;
			}

			if (fop.GetDrabevexInicial().IsTabela()) {
				KDrabevex oper1 = new KDrabevex();
				// For a table range, column 1 holds the start table position as a %KM operand,
				// column 0 the table name with any "[n]" removed, and column 2 the final table
				// position as %KM, or null for a single element.
				if (!oper1.SetDrabevex(string.Format("%KM{0}",fop.GetDrabevexInicial().GetPosicaoTabela()))) {
					return false;
				}

				KDrabevex oper2 = new KDrabevex();
				
				string strDrabevex = fop.GetDrabevexInicial().ToString();
				int ind = strDrabevex.IndexOf('[');
				if (ind!=-1) {
					strDrabevex = strDrabevex.Substring(0, ind);
				}

				if (!oper2.SetDrabevex(strDrabevex)) {
					return false;
				}

				KDrabevex oper3 = null;

				if (fop.GetTamanho()>1) {
					oper3 = new KDrabevex();
					if (!oper3.SetDrabevex(string.Format("%KM{0}",fop.GetDrabevexFinal().GetPosicaoTabela()))) {
						return false;
					}
				}

				// Every SetDrabevex failure returns false before this point, so the row is either
				// written in full or left unchanged.
				this.setParam(oper2, iNumero, 0 + ilocal);
				this.setParam(oper1, iNumero, 1 + ilocal);
				if (fop.GetTamanho()>1) {
					this.setParam(oper3, iNumero, 2 + ilocal);
				} else {
					this.setParam(null, iNumero, 2 + ilocal);
				}
			} else {
				// Plain range: column 0 is cleared, and the first and last operands go to columns
				// 1 and 2.
				this.setParam(null, iNumero, 0 + ilocal);
				this.setParam(fop.GetDrabevexInicial(), iNumero, 1 + ilocal);
				this.setParam(fop.GetDrabevexFinal(), iNumero, 2 + ilocal);
			}

			return true;
		}

		/// <summary>
		/// Devolve a faixa d edrabevexs de uma dada linha no controlador local
		/// </summary>
		/// <param name="iNumero"></param>
		/// <returns></returns>
		public bool SetFaixasDrabevex(KFaixaDrabevex fopLocal, KFaixaDrabevex fopRemoto, int iNumero) {

			// O ecr somente funciona se os dados forem de mesmo tamanho total em bytes
			if  (KDrabevex.GetQtdBytesOper(fopLocal.GetDrabevexInicial().GetTipo()) * fopLocal.GetTamanho() != 
				KDrabevex.GetQtdBytesOper(fopRemoto.GetDrabevexInicial().GetTipo()) * fopRemoto.GetTamanho()) {
				// Both sides must carry the same number of bytes, bytes per operand type times
				// range size. For example, a local range of 4 matches a remote range of 2 only
				// when the remote type takes twice as many bytes.
				return false;
			}

			// The local side is written first, then the remote side, each validated on its own.
			if (!this.setFaixaDrabevex(fopLocal, iNumero, true)) {
				return false;
			}

			if (!this.setFaixaDrabevex(fopRemoto, iNumero, false)) {
				return false;
			}

			return true;
		}

		public void XRefFull(KXRefLista kXRefLista, PelvaBex.Compilador_Ladder.KInstrucao.IdInstrucao instrucao)
		{
			KXrefUnitLadder xrefLadder = new KXrefUnitLadder();

			xrefLadder.SetLogica(-1);

			xrefLadder.SetInstrucao(instrucao);
			
			KFaixaDrabevex fop = null;
			// Cada uma das entradas possíveis
			for (int i=NUMERO_LINHA_MINIMA; i<=NUMERO_LINHA_MAXIMA; i++) {
				xrefLadder.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
				fop = GetFaixaLocal(i);
				if (fop != null) {
					xrefLadder.SetFaixaDrabevex(fop);
					kXRefLista.Add(xrefLadder);
				}
				xrefLadder.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
				fop = GetFaixaRemoto(i);
				if (fop != null) {
					xrefLadder.SetFaixaDrabevex(fop);
					kXRefLista.Add(xrefLadder);
				}
			}
		}

		/// <summary>
		/// Chama o apropriado dos drabevexs do ecr em função de uma dada ação
		/// </summary>
		/// <param name="opcoes"></param>
		public void SubstituirDrabevex(KOpcoesSubstituicao opcoes) {
			KFaixaDrabevex fop = null;
			// Cada uma das entradas possíveis
			for (int i=NUMERO_LINHA_MINIMA; i<=NUMERO_LINHA_MAXIMA; i++) {
				// Each existing range is substituted and then written back through
				// setFaixaDrabevex, which re-encodes table ranges into base, start and end cells.
				fop = GetFaixaLocal(i);
				if (fop != null) {
					fop.Substituir(opcoes);
					setFaixaDrabevex(fop, i, true);
				}
				fop = GetFaixaRemoto(i);
				if (fop != null) {
					fop.Substituir(opcoes);
					setFaixaDrabevex(fop, i, false);
				}
			}
		}
	}
}
