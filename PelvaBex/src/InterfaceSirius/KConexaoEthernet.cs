namespace PelvaBex.InterfaceSirius
{
	public class KConexaoEthernet
	{
		private int m_HOrion = 0;

		// Tempo de conexao ociosa que sera aceito.
		private int m_iTempoConexaoOciosa;

		// Quando ocasiona falha, evitar chama-la toda vez.
		private int m_iTempoFalhaConexao;

		private readonly int MAX_TEMPO_CONEXAO_OCIOSA = 5;
		private readonly int MAX_TEMPO_FALHA_CONEXAO = 1;

		private KEnderecoCP m_enderecoCP;  // Criado apenas para memorizar o ENDERECO.

		public KConexaoEthernet(string strEnderecoIP)
		{
			m_enderecoCP = new KEnderecoCP();
			m_enderecoCP.SetTipoCanal(KEnderecoCP.CanalComunicacao.canalEthernet);
			m_enderecoCP.SetIp(strEnderecoIP);

			m_HOrion = KInterfaceSiriusDLL.InicializarConexao(KEnderecoCP.CanalComunicacao.canalEthernet, strEnderecoIP);

			m_iTempoConexaoOciosa = 0;
			m_iTempoFalhaConexao = 0;
		}

		public int GetOrion()
		{
			return m_HOrion;
		}

		public void MarcarComoNaoOciosa()
		{
			m_iTempoConexaoOciosa = 0;
		}

		public string GetIP()
		{
			return m_enderecoCP.GetIp();
		}

		public bool IsConexaoOciosa()
		{
			if (m_iTempoFalhaConexao > 0)
			{
				if (++m_iTempoFalhaConexao > MAX_TEMPO_FALHA_CONEXAO)
				{
					m_iTempoFalhaConexao = 0;  // Reiniciar para ser chamada (Entao Reseta caso esteja funcionando novamente).
				}
			}

			if (++m_iTempoConexaoOciosa > MAX_TEMPO_CONEXAO_OCIOSA)
			{
				return true;
			}

			return false;
		}
	}
}
