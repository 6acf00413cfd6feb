/*
 * Occurrence located in a ladder program by logic, line and column number. The overlap check and
 * the instruction check copy these numbers from cross-reference entries, and GetLocalizacao
 * formats them into one text.
 */
using System;

namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação de uma ocorrência de verificação de módulos na programação Ladder.
	/// Data Estruturada - um dado.
	/// Data de Criação - 02/08/2006.
	/// Responsabilidade - As ocorrências possuem 4 informações. tipo de ocorrencia que erro, warning e critico, número da lógica, número da coluna e número da linha.
	/// </summary>
	public class KOcorrVerificUnitLadder : KOcorrVerificacaoUnit
	{
		//---- Membros -------------------------------------------------------
		/// <summary>
		/// Guarda a lógica onde a ocorrencia aconteceu.
		/// </summary>
		private int m_iLogica;
		/// <summary>
		/// Guarda a coluna onde a ocorrencia aconteceu.
		/// </summary>
		private int m_iColuna;
		/// <summary>
		/// Guarda a linha onde a ocorrencia aconteceu.
		/// </summary>
		private int m_iLinha;
		//-------------------------------------------------------------------
		
		/// <summary>
		/// Construtor.
		/// </summary>
		public KOcorrVerificUnitLadder() : base()
		{

		}
		/// <summary>
		/// Método responsável por retornar o número da lógica.
		/// </summary>
		/// <returns>Número da lógica.</returns>
		public int GetLogica()
		{
			return m_iLogica;
		}
		/// <summary>
		/// Método responsável por definir a lógica.
		/// </summary>
		/// <param name="iNum">Número da lógica.</param>
		public void SetLogica(int iNum)
		{
			// No range check is made here. The numbers are stored as given and are used only to
			// build the location text. Any value never set stays 0.
			m_iLogica = iNum;
		}
		/// <summary>
		/// Método responsável por retornar o número da coluna.
		/// </summary>
		/// <returns>Número da coluna.</returns>
		public int GetColuna()
		{
			return m_iColuna;
		}
		/// <summary>
		/// Método responsável por definir a coluna.
		/// </summary>
		/// <param name="iNum">Número da coluna.</param>
		public void SetColuna(int iNum)
		{
			m_iColuna = iNum;
		}
		/// <summary>
		/// Método responsável por retornar o número da linha.
		/// </summary>
		/// <returns>Número da linha.</returns>
		public int GetLinha()
		{
			return m_iLinha;
		}
		/// <summary>
		/// Método responsável por definir a linha.
		/// </summary>
		/// <param name="iNum">Número da linha.</param>
		public void SetLinha(int iNum)
		{
			m_iLinha = iNum;
		}
		/// <summary>
		/// Método responsável por fornecer o form de localização da ocorrência.
		/// </summary>
		/// <returns>A descrição da localização.</returns>
		public override string GetLocalizacao()
		{
			string strLocalizacao = String.Format("Lógica {0}, Linha {1}, Coluna {2}", m_iLogica,m_iLinha, m_iColuna);
			return strLocalizacao;
		}
		/// <summary>
		/// Método para clonar este ojeto.
		/// </summary>
		/// <returns></returns>
		public override KOcorrVerificacaoUnit Clone()
		{
			// MemberwiseClone copies the three integers and the inherited strings, which gives a
			// fully independent copy.
			KOcorrVerificUnitLadder ret = (KOcorrVerificUnitLadder)MemberwiseClone();
			return ret;
		}
	}//fim da classe.
}//fim do namespace.
