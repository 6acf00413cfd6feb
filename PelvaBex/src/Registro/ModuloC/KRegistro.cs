/*
 * Base for the configuration registers in a project's module file, with shared code that locates,
 * encodes and decodes them. Each register is a two-byte big-endian ID, a two-byte big-endian body
 * length and the body, and registers follow one another after a 16-byte header. Desmonta finds a
 * register by ID, lets the subclass decode the body and checks that exactly the declared length
 * was consumed. Monta writes the ID, lets the subclass write the body and fills in the length
 * afterwards.
 */
namespace PelvaBex.Registro.ModuloC
{
	using Drabevex; 
	using ReferenciaCruzada;
	using ModuloSW;
	using Verificador;
	
	public abstract class KRegistro
	{
		/// <summary>
		/// The register search starts at this offset, so offset 0 can never be a register and is
		/// used to mean that none was found.
		/// </summary>
		private static readonly byte TAMANHO_CABECALHO = 16;
		/// <summary>
		/// retorno da função desmontar quando houve erro
		/// </summary>
		public static readonly byte RESULT_DESM_ERRO = 0;
		/// <summary>
		/// retorno da função desmontar quando não achou o regsitro
		/// </summary>
		public static readonly int RESULT_DESM_REG_NAO_ENCONTRADO = -1;

		public enum IDRegistrosModC
		{
			idRegWeb			= 0x5003, // Registro Web
			idRegDrabevexs		= 0x5005, // Registro de Drabevexs de E/S
			idRegGerais			= 0x5006,	// Registro Gerais
			idRegComunicacao	= 0x5007, // Registro em Geral de Comunicação Serial
			idRegRegProPonto	= 0x5008, // Registro de Ponto em Profibus-DP do M10
			idRegRegModBusMestre= 0x5009, // Registro de Protocolo no Mestre Modbus
			idRegRegModBusSlave	= 0x500A, // Registro de protocolo no Modbus Escravo

			idRegBarramentoPonto = 0x5004, // Registro de Barramento Local de Ponto
			idRegBarramentoAL3000  = 0x500B, // Registro de Barramento Ponto de AL3000
			idRegBarramentoGrano   = 0x5010, // Registro de Barramento Local Grano
			idRegBarramentoIxmeria  = 0x5011, // Registro de Barramento Local Ixmeria
			idRegInterfaceEthernet = 0x5012, // Registro de configuração da Interface Ethernet

			// Registros para Ixmeria xDipositivo
			idRegTelasIxmeria   = 0x500E,
			idRegTeclasGrano   = 0x500F, // Registro para o Conjunto de Teclas do Grano.

			// Registros para a segunda revisão do arquivo.
			idRegC2ProfibusAL       = 0x6000, // Registro de Profibus de al3000, versão segunda revisão do arquivo.
			idRegC2ProfibusPonto    = 0x6001, // Registro de Profibus de Ponto, versão segunda revisão do arquivo.

			// Registros para Ixmeria.
			idRegC2TelasIxmeria		= 0x6003, // Registro de Telas Ixmeria.
			idRegC2TelasIxmeriaCont	= 0x6004, // Registro de Telas Ixmeria Controlador 530, versão segunda revisão do arquivo.
			idRegC2CamposIxmeria		= 0x6005, // Registro de NomesDosCampos da Telas Ixmeria.
			idRegC2NavegacaoTeclas	= 0x6006, // Registro de Navegação de Teclas da Telas Ixmeria.

			// Registros para todos os componentes.
			idRegNomeModulosProfibus = 0x6007 // Registro de nomes de módulos DP, versão segunda revisão do arquivo.
		}

		#region Funções abstratas
		public abstract void SubstituirDrabevex(KOpcoesSubstituicao opcoes);
		/// <summary>
		/// Usado para verificar os registro C
		/// </summary>
		public abstract void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista);
		
		/// <summary>
		/// Adiciona o registro na lista de XRefs
		/// </summary>
		public abstract void ReferenciaCruzada(KXRefLista xrefLista);
		/// <summary>
		/// Retorna o registro desse regsitro ex: KRegWeb ->0x5003
		/// </summary>
		public abstract IDRegistrosModC GetIDRegistro();
		/// <summary>
		/// chamado pela cabeça dessa função
		/// </summary>
		protected abstract int DesmontaRegistro(ref byte[] pby , int iPos);
		/// <summary>
		/// chama por cabeça dessa função
		/// </summary>
		protected abstract int MontaRegistro(ref byte[] pby , int iPos);

		public abstract KRegistro Clone();
		#endregion

		#region Construtor e Init
		public KRegistro()
		{
			
		}
		#endregion

		#region functions implementadas
		/// <summary>
		/// For a register at offset 16 with length bytes 0x00,0x06, the end is 18+6+2=26 and the
		/// body starts at 20. DesmontaRegistro must return 26 for 26 to be returned; otherwise the
		/// result is RESULT_DESM_ERRO (0).
		/// </summary>
		public int Desmonta(ref byte[] pby)
		{
			int iPos = BuscaPosicaoRegistro((ushort)GetIDRegistro() , pby);
			if(iPos == 0 )
				return RESULT_DESM_REG_NAO_ENCONTRADO;
			int iRes;
			if(((pby[iPos] << 8) + pby[iPos+1])  == (ushort)GetIDRegistro())
			{
				iPos += 2;
				ushort tamReg = (ushort)((pby[iPos] << 8) + pby[iPos +1] + iPos + 2 ); // posição final do registro
				iPos += 2; // pula o campo tamanho de registro
				iPos = DesmontaRegistro(ref pby , iPos);
				iRes = tamReg - iPos;
				if(iRes == 0)
					return tamReg;
			}
			
			return 0;
		}

		/// <summary>
		/// With ID 0x5003 at offset 10, the bytes 0x50,0x03 are written, bytes 12-13 stay free and
		/// the body starts at 14. If MontaRegistro returns 20, the length 6 is written back at
		/// 12-13 as 0x00,0x06 and 20 is returned.
		/// </summary>
		public int Monta(ref byte[] pby , int iPos)
		{
			pby[iPos++] = (byte)(((ushort)GetIDRegistro() & 0xFF00 )>> 8);
			pby[iPos++] = (byte)((ushort)GetIDRegistro() & 0x00FF);
			iPos += 2; // deixa lugar para a tamanho do registro
			ushort posInicial = (ushort)iPos;
			iPos = MontaRegistro(ref pby , iPos);
			posInicial = (ushort)(iPos - posInicial);
			pby[iPos-posInicial-2] = (byte)((posInicial & 0xFF00) >> 8);
			pby[iPos-posInicial-1] = (byte)(posInicial & 0x00FF);
			return iPos;
		}

		public static ushort BuscaPosicaoRegistro(ushort wRegistro , byte[] pby)
		{
			ushort tamGeral = TAMANHO_CABECALHO;
			// Walks from the end of the header up to the module size, stepping over 4 header bytes
			// plus each register's body length, so a register at 16 with length 6 leads to the
			// next one at 26.
			for(ushort iNumReg = (ushort)KCabecalhoModulo.GetTamanhoModulo(pby) ; tamGeral < iNumReg ; tamGeral += (ushort)(4 + (pby[tamGeral+2] << 8) + pby[tamGeral+3]))
			{
				if(wRegistro == ((pby[tamGeral] << 8) + pby[tamGeral+1]))
					return tamGeral;
			}
			return 0;
		}
		#endregion
		#region CpuID
		public KTipoCpu.CpuId GetTipoCpu()
		{
			return m_ciIdCpu;
		}
		public void SetTipoCpu(KTipoCpu.CpuId ciIdCpu)
		{
			if(m_ciIdCpu == ciIdCpu)
				return;
			// The hook runs before the field changes, so it can still read the old type through
			// GetTipoCpu; setting the same type again does nothing.
			setTipoCpuEspecializado(ciIdCpu);
			m_ciIdCpu = ciIdCpu;
		}
		/// <summary>
		/// Usado quando todos os registros necessitam ser averiguados em relação a compatibilidade com a CPU
		/// </summary>
		protected virtual void setTipoCpuEspecializado(KTipoCpu.CpuId ciIdCpu) {}
		/// <summary>
		/// Tipo da CPU
		/// </summary>
		private KTipoCpu.CpuId m_ciIdCpu;
		#endregion
	}
}
