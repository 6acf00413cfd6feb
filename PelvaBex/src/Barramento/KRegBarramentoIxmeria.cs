/*
 * Holds the internal bus register of a CPU. The register has five reserved operand ranges (system
 * diagnostics, keypad, LEDs, battery and external interrupt), the E018 flag, the first digital
 * output octet, and the list of hardware modules with their bus relations. MontaRegistro writes
 * these fields into a byte buffer in a fixed order. DesmontaRegistro reads them back in the same
 * order, then rebuilds the modules from the relation records that follow. AlocarDrabevexs walks
 * the module slots and hands consecutive start operands to the relations, while VerificarRegistro
 * reports every relation parameter that has no configured value. The five ranges change only
 * through setters that check operand syntax first, and their getters hand out copies.
 */
using System;
using System.Collections;
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.Barramento
{
	/// <summary>
	/// Summary description for KRegBarramentoIxmeria.
	/// </summary>
	public class KRegBarramentoIxmeria : KRegistroBarramento
	{
		/// <summary>
		/// Sets the default start and size of each reserved range. DesmontaRegistro later
		/// overwrites the starts and some sizes, but the battery and interrupt sizes are never
		/// stored in the register, so the sizes set here are the ones that last.
		/// </summary>
		public KRegBarramentoIxmeria()
		{		
			m_fopbDiagnosticoCpu.SetDrabevexInicial( "%M100" );
			m_fopbDiagnosticoCpu.SetTamanho( TAM_FAIXA_OPER_DIAG_SISTEMA );

			m_fopbTeclado.SetDrabevexInicial( "%M150" );
			m_fopbTeclado.SetTamanho( TAM_FAIXA_OPER_TECLADO );

			m_fopbLeds.SetDrabevexInicial( "%M160" );
			m_fopbLeds.SetTamanho( TAM_FAIXA_OPER_LEDS );

      m_fopbBateria.SetDrabevexInicial("%M170");
      m_fopbBateria.SetTamanho(TAM_FAIXA_BATERIA);

			m_fopbInterrupcao.SetDrabevexInicial( "%A10" );
			m_fopbInterrupcao.SetTamanho( TAM_FAIXA_INTERRUPCAO );

			// The E018 flag is off and the first output octet is 0 until they are set or read from
			// a register.
			m_isAtualizacaoE018 = false;
			m_wPrimeiroOctetoSaida = 0;
		}

		/// <summary>
		/// Returns true, so a bus with no modules is accepted; MontaRegistro then writes a relation
		/// count of zero after the header.
		/// </summary>
		public override bool PodeBarramentoVazio()
		{
			return true;
		}
		
		/// <summary>
		/// AlocarDrabevexs scans exactly this many module slots and skips the empty ones.
		/// </summary>
		public override int GetQtdMaximaModulos()
		{
			return 4;
		}

		public override KRegistro.IDRegistrosModC GetIDRegistro()
		{
			return KRegistro.IDRegistrosModC.idRegBarramentoIxmeria;
		}

		/// <summary>
		/// Returns false for every CPU id. setTipoCpuEspecializado calls it and discards the
		/// result, so changing the CPU type changes nothing in this register.
		/// </summary>
		public override bool AutoDeclaracao(KTipoCpu.CpuId IdCpu)
		{			
			return false;
		}
    
    /// <summary>
    /// Adds one cross-reference entry per reserved range, each marked as an error-level write
    /// access on the parameters screen with its own caption. A single entry object is used for all
    /// five adds, and only the access, caption and range are set again before each one.
    /// </summary>
    protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
    {
      KXRefUnitModC xrefOperCpu = new KXRefUnitModC();
      xrefOperCpu.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
      xrefOperCpu.SetTela(KTelasModCMToolXE.TelasModuloC.tmcParametros);
      xrefOperCpu.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
      xrefOperCpu.SetObservacao(KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_SISTEMA"));
      xrefOperCpu.SetFaixaDrabevex(m_fopbDiagnosticoCpu);
      xrefLista.Add(xrefOperCpu);

			xrefOperCpu.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
			xrefOperCpu.SetObservacao(KStringTable.GetInstance().GetString("IDS_OPER_TECLADO"));
			xrefOperCpu.SetFaixaDrabevex(m_fopbTeclado);
			xrefLista.Add(xrefOperCpu);

			xrefOperCpu.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
			xrefOperCpu.SetObservacao(KStringTable.GetInstance().GetString("IDS_FAIXA_LEDS"));
			xrefOperCpu.SetFaixaDrabevex(m_fopbLeds);
			xrefLista.Add(xrefOperCpu);

      xrefOperCpu.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
      xrefOperCpu.SetObservacao(KStringTable.GetInstance().GetString("IDS_FAIXA_BATERIA"));
      xrefOperCpu.SetFaixaDrabevex(m_fopbBateria);
      xrefLista.Add(xrefOperCpu);

      xrefOperCpu.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
      xrefOperCpu.SetObservacao(KStringTable.GetInstance().GetString("IDS_FAIXA_INTERRUPCAO_EXTERNA"));
      xrefOperCpu.SetFaixaDrabevex(m_fopbInterrupcao);
      xrefLista.Add(xrefOperCpu);
    }

    protected override void setTipoCpuEspecializado( KTipoCpu.CpuId ciIdCpu )
    {
      AutoDeclaracao( ciIdCpu );
    }

    /// <summary>
    /// Applies the substitution to the five reserved ranges only; the operands of the module
    /// relations are not touched here.
    /// </summary>
    protected override void SubstituirDrabevexEspecializado( KOpcoesSubstituicao opcoes )
    {
      m_fopbDiagnosticoCpu.Substituir( opcoes );
      m_fopbTeclado.Substituir( opcoes );
      m_fopbLeds.Substituir( opcoes );
      m_fopbBateria.Substituir(opcoes);
      m_fopbInterrupcao.Substituir( opcoes );
    }

    /// <summary>
    /// Checks the relations of each module in list order. The scan stops at the first entry that is
    /// not a KModuloHWIxmeria, so any modules after it are left unchecked.
    /// </summary>
    public override void VerificarRegistro( KListaDeOcorrVerificacao ocorrLista )
    {
     
      for( int idxMod = 0; idxMod < m_lstModulosHw.Count; idxMod++ )
      {
        KModuloHWIxmeria modulo = m_lstModulosHw[idxMod] as KModuloHWIxmeria;
        if ( modulo == null )
          return;

        for( int idxRelacao = 0; idxRelacao < modulo.GetQtdRelacoes()  ; idxRelacao++ )
          verificarRelacao( ocorrLista, (KRelacaoBarrIxmeria)modulo.GetRelacaoBarramento( idxRelacao ) );
      }
    }

    /// <summary>
    /// Relations without a screen are skipped. Otherwise every screen line whose value cannot be
    /// read from the relation's configuration bytes produces an error occurrence.
    /// </summary>
    private void verificarRelacao( KListaDeOcorrVerificacao ocorrLista, KRelacaoBarrIxmeria relacao )
    {
      if( relacao.GetTela() == null )
        return;

      KOcorrVerificacaoUnitModC ocorr = new KOcorrVerificacaoUnitModC();
      ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
      ocorr.SetTela( KTelasModCMToolXE.TelasModuloC.tmcBarramento );

      for( int idxLinha = 0; idxLinha < relacao.GetTela().GetQtdLinhas(); idxLinha++ )
      {
        string str;
        // Testa se o valor esta configurado
        if( relacao.GetTela().GetLinha( idxLinha ).GetStringValorConfigurado( 
          relacao.GetBytesConfiguracao(),
          out str ) == false )
        {
          // The template receives, in order, the module name, the bus position, the relation
          // number and the caption of the failing line.
          string strTemplate = KStringTable.GetInstance().GetString( "IDS_ERRO_PARAMETRO_BARRAMENTO_RELACAO_MODULO" );
          str = string.Format( strTemplate, relacao.GetNomeModulo(),
                                            relacao.GetPosicaoBarramento(),
                                            relacao.GetNumeroRelacao(),
                                            relacao.GetTela().GetLinha( idxLinha ).GetCaption() );

          ocorr.SetDescricao( str );
          ocorrLista.Add( ocorr );
        }
      }
    }

    /// <summary>
    /// Reads the layout written by MontaRegistro starting at iPos and returns the position just
    /// past it, or 0 on any failure. The module list is cleared first, so old modules never mix
    /// with the ones being read.
    /// </summary>
    protected override int DesmontaRegistro( ref byte[] pby, int iPos )
		{
			// remove todos os modulos
			m_lstModulosHw.Clear();

			KDrabevex oper = new KDrabevex();

			// The diagnostic size byte is skipped and the fixed size restored, because
			// MontaRegistro always writes the constant 64 in that byte.
			m_fopbDiagnosticoCpu.SetTamanho( TAM_FAIXA_OPER_DIAG_SISTEMA );
			iPos += 1;

			// Faixa de diagnostico do sistema - inicial

			iPos = oper.Desmonta3b( ref pby, iPos ); 
			// A position of 0 from Desmonta3b is treated as a failed operand read; the same check
			// follows every operand read below.
			if ( iPos == 0 )
						return 0;
			if ( !m_fopbDiagnosticoCpu.SetDrabevexInicial( oper ) )
				return 0;

			// Teclado - tamanho

			if ( !m_fopbTeclado.SetTamanho( pby[iPos++] ) )
				return 0;

			// Teclado - inicial

			iPos = oper.Desmonta3b( ref pby, iPos );
			if ( iPos == 0 )
        return 0;
			if ( !m_fopbTeclado.SetDrabevexInicial( oper ) )
        return 0;


			// Forcado Atualizacao E018
			
			m_isAtualizacaoE018 = Convert.ToBoolean( pby[iPos++] & 0x01 );

			// Leds - Tamanho

			if ( !m_fopbLeds.SetTamanho( pby[iPos++] ) )
				return 0;

			// Faixa de leds - inicial

			iPos = oper.Desmonta3b( ref pby, iPos );
			if ( iPos == 0 )
        return 0;
			if ( !m_fopbLeds.SetDrabevexInicial( oper ) )
        return 0;

      // FaixaBateria
      
      iPos = oper.Desmonta3b(ref pby, iPos);
			if ( iPos == 0 )
        return 0;
      if (!m_fopbBateria.SetDrabevexInicial(oper))
        return 0;
          
      // Primeiro octeto saida digital
      
      SetPrimeiroDrabevexSaidaDigital( (ushort)( ( pby[iPos] << 8) + pby[iPos + 1] ) );
			// The first output octet is two bytes, high byte first: bytes 0x01 0x2C give 256 + 44
			// = 300, the same order MontaRegistro uses.
			iPos += 2;

			// 	Faixa interrupcao externa sistema drabevex
			iPos = oper.Desmonta3b( ref pby, iPos );
			if ( iPos == 0 )
        return 0;
			if ( !m_fopbInterrupcao.SetDrabevexInicial( oper ) )
        return 0;

      // Byte de reserva	
			for( int  idx = 0; idx < NUM_BYTES_RESERVA; idx++ )
				iPos ++;

			// Quantidade de modulos a serem desmontados

			int iQtdModulos = pby[iPos++];
      // The count byte holds the total number of relations, not modules, because MontaRegistro
      // writes GetQtdRelacoes() there; the loop below compares the relations read against it.
      int iRelacoesMontadas = 0;

			// Instancia todos modulos com relacoes

			KRelacaoBarrIxmeria		relacao = new KRelacaoBarrIxmeria();
			KModuloHWIxmeria modHW;
			
			int iLoop = 0;
      while( iRelacoesMontadas < iQtdModulos )
			{
        // Each module is created from the module id found at a fixed offset inside its first
        // relation record, before that record is read, so the module knows how many relations
        // follow.
        modHW = new KModuloHWIxmeria((ushort)pby[iPos + (KRelacaoBarrIxmeria.POSICAO_ID_MODULO)]);

        // All relations of the module are read in turn, and each one advances iPos by its record
        // length. Example: a count of 3, with a first module of two relations and a second of one,
        // ends after two passes of the outer loop.
        for(int qtdModulos = modHW.GetQtdRelacoes(), idxRel = 0; idxRel < qtdModulos; idxRel++)
        {
          relacao = (KRelacaoBarrIxmeria)modHW.GetRelacaoBarramento(idxRel);
          iPos = relacao.Desmontar( ref pby, iPos );
          modHW.SetRelacaoBarramento( relacao, idxRel );
          
          iRelacoesMontadas++;
        }
				
				AdicionaModulo( modHW );

				// Ends a stream that never reaches the count. For example, a module with no
				// relations does not advance iPos or the relation counter. On the 102nd pass the
				// read gives up and returns 0.
				if ( iLoop > 100 )
					return 0;

				iLoop++;
			}
			
			// iPos now points just past the last relation record.
			return iPos;
		}

		/// <summary>
		/// Writes, in order: the diagnostic size and start, the keypad size and start, the E018
		/// flag byte, the LED size and start, the battery start, the first output octet, the
		/// interrupt start, NUM_BYTES_RESERVA zero bytes, the relation count, then every relation
		/// record. DesmontaRegistro must read in this same order, and pby must be large enough for
		/// all of it.
		/// </summary>
		protected override int MontaRegistro( ref byte[] pby, int iPos )
		{
			// Adiciona FAIXA_OPER_DIAG_SISTEMA

			pby[iPos++] = TAM_FAIXA_OPER_DIAG_SISTEMA;

			iPos = m_fopbDiagnosticoCpu.GetDrabevexInicial().Monta3b( ref pby, iPos );

			// Adiciona FAIXA_DRABEVEXS_TECLADO

			pby[iPos++] = (byte)m_fopbTeclado.GetTamanho();

			iPos = m_fopbTeclado.GetDrabevexInicial().Monta3b( ref pby, iPos );

			// Adiciona flag de atualizacao E018

			byte byAtualizacao = 0;

			// The flag is stored as 1 or 0, and DesmontaRegistro reads back only bit 0.
			if ( m_isAtualizacaoE018 == true )
					byAtualizacao ++;

			pby[iPos++] = byAtualizacao;
			
			// Adiciona FAIXA_DRABEVEXS_LEDS			

			pby[iPos++] = (byte)m_fopbLeds.GetTamanho();

			iPos = m_fopbLeds.GetDrabevexInicial().Monta3b( ref pby, iPos );

      // Adiciona Faixa Bateria
      
      iPos = m_fopbBateria.GetDrabevexInicial().Monta3b( ref pby, iPos );
      
      // Adiciona Primeiro Octeto Saida Digital

      ushort iPrimeiroOctetoSaidaDigital = GetPrimeiroDrabevexSaidaDigital();
      
      // High byte first: 300 is written as 0x01 then 0x2C.
      pby[iPos++] = (byte)(iPrimeiroOctetoSaidaDigital >> 8) ;
			pby[iPos++] = (byte)(iPrimeiroOctetoSaidaDigital);

			// Adiciona FAIXA_DRABEVEXS_INTERRUPCAO_SISTEMA	


			iPos = m_fopbInterrupcao.GetDrabevexInicial().Monta3b( ref pby, iPos );

			// Adiciona bytes de reserva
			for( byte idx = 0; idx < NUM_BYTES_RESERVA; idx++ )
				pby[iPos++] = 0;


			// Written as a single byte below, so only the low eight bits of the count are kept.
			int  iQtdRelacoes = GetQtdRelacoes();

			
			// Adiciona o numero de relacoes do barramento

			pby[iPos++] = (byte)iQtdRelacoes;

			// monta cada modulo k do barramento

			byte byIdxModRel = 0;
			KRelacaoBarrIxmeria relacao;
			
			// Relations are numbered 0, 1, 2 and so on across all modules in list order. A module
			// with two relations followed by one with one gives numbers 0, 1 and 2. Each number is
			// set just before its record is written.
			foreach ( KModuloHW mod in m_lstModulosHw )
			{
				for( int idxRelacao = 0; idxRelacao < mod.GetQtdRelacoes(); idxRelacao++ )
				{
					relacao = (KRelacaoBarrIxmeria) mod.GetRelacaoBarramento( idxRelacao ) ;
					relacao.setNumeroAbsolutoRelacao( byIdxModRel++ );

					iPos = relacao.Montar( ref pby, iPos );
				}
			}

			return iPos;
		}

		/// <summary>
		/// The five ranges are copied so the clone can change them independently. The module list
		/// is a new ArrayList but holds the same module objects, since ArrayList.Clone copies only
		/// the references.
		/// </summary>
		public override KRegistro Clone()
		{
			KRegBarramentoIxmeria reg = (KRegBarramentoIxmeria)  this.MemberwiseClone();
			reg.m_lstModulosHw = (ArrayList) this.m_lstModulosHw.Clone();
			reg.m_fopbDiagnosticoCpu = (KFaixaDrabevexPorByte ) m_fopbDiagnosticoCpu.Clone();
			reg.m_fopbTeclado = (KFaixaDrabevexPorByte ) m_fopbTeclado.Clone();
			reg.m_fopbLeds = (KFaixaDrabevexPorByte)  m_fopbLeds.Clone();
			reg.m_fopbBateria = (KFaixaDrabevexPorByte)  m_fopbBateria.Clone();
			reg.m_fopbInterrupcao = (KFaixaDrabevexPorByte)  m_fopbInterrupcao.Clone();
			
			return reg;
		}
	
		/// <summary>
		/// Walks the module slots in order, skipping empty ones, and sets start operands for
		/// relations whose range is non-empty and of type toAccessInput. One counter starts at %E0;
		/// a second starts at %S followed by the first output octet, so 4 gives %S4. Returns false
		/// as soon as a relation is not a KRelacaoBarrIxmeria, and modules handled before that keep
		/// their changes.
		/// </summary>
		public override bool AlocarDrabevexs( bool isSomenteOcteto )
		{	
			// String utilizadas para fazer a alocacao
			string strOcto;

			// Objeto drabevexs de saida utilizados para fazer a alocacao
			
			// Octeto de entrada
			KDrabevex operOctetoEntrada = new KDrabevex( "%E0" );
						
			// Octeto de saida
			strOcto = String.Format( "%S{0}", m_wPrimeiroOctetoSaida );

			KDrabevex operOctetoSaida = new KDrabevex();
			operOctetoSaida.SetDrabevex( strOcto );

			// Varre todos os modulos
			
			for( int idxMod = 0; idxMod < GetQtdMaximaModulos(); idxMod ++ )
			{
				KModuloHWIxmeria modHW = GetModulo( idxMod ) as KModuloHWIxmeria;

				if ( modHW == null )
					continue;

				{
					// Para todos os outros aloca dados de acordo com a quantidade de entrada e saida de cada
					// rele	

					KRelacaoBarrIxmeria relacao = null;
					for( int idxRelacao = 0; idxRelacao < modHW.GetQtdRelacoes(); idxRelacao++ )
					{
						relacao = modHW.GetRelacaoBarramento( idxRelacao ) as KRelacaoBarrIxmeria;

						if ( relacao == null )
							return false;

						if ( relacao.GetFaixaOperEntrada().GetTamanho() > 0 )
						{
              KDrabevex.TipoDrabevex  iTipoDrabevex = relacao.GetFaixaOperEntrada().GetDrabevexInicial().GetTipo();

							// Verifica se o drabevex de entrada eh do tipo 'E'
							switch( iTipoDrabevex )
							{

							case KDrabevex.TipoDrabevex.AL_OCT: 
								relacao.SetOperInicialEntrada( operOctetoEntrada );

								// The counter moves just past this relation's range: a range
								// ending at %E1 makes the next matching relation start at %E2.
								operOctetoEntrada = relacao.GetFaixaOperEntrada().GetDrabevexFinal() + 1;
								break;

							} 
						}

						if ( relacao.GetFaixaOperSaida().GetTamanho() > 0 )
						{
              KDrabevex.TipoDrabevex iTipoDrabevex = relacao.GetFaixaOperSaida().GetDrabevexInicial().GetTipo();
							
							// Verifica o tipo do drabevex da faixa de saida do rele
							switch( iTipoDrabevex )
							{

							case KDrabevex.TipoDrabevex.AL_OCT: 
								relacao.SetOperInicialSaida( operOctetoSaida );

								operOctetoSaida	= relacao.GetFaixaOperSaida().GetDrabevexFinal() + 1;
								break;
           	

							}
						}
						modHW.SetRelacaoBarramento( relacao, idxRelacao );
					}

          setarModuloSemAlocar(modHW);
				}
			}

			return true;
		}

		public override ushort GetPrimeiroDrabevexSaidaDigital()
		{
			return m_wPrimeiroOctetoSaida;
		}
    
		protected override bool setPrimeiroDrabevexSaidaDigital( ushort wPrimeiro )
		{			
			m_wPrimeiroOctetoSaida = wPrimeiro;
			return true;

		}
		
		
		// Metodos de acesso as faixas de drabevex
		public KFaixaDrabevexPorByte GetFaixaDiagnosticoCpu()
		{
			// Returns a copy, so changes to it do not reach the register; use
			// SetOperInicialDiagnosticoCpu to move the range.
			return (KFaixaDrabevexPorByte) m_fopbDiagnosticoCpu.Clone();
		}
		
		public KFaixaDrabevexPorByte GetFaixaTeclado()
		{
			return (KFaixaDrabevexPorByte) m_fopbTeclado.Clone();
		}
		
		public KFaixaDrabevexPorByte GetFaixaLeds()
		{
			return (KFaixaDrabevexPorByte) m_fopbLeds.Clone();
		}

    public KFaixaDrabevexPorByte GetFaixaBateria()
    {
      return (KFaixaDrabevexPorByte) m_fopbBateria.Clone();
    }

	public KFaixaDrabevexPorByte GetFaixaInterrupcao()
		{
			return (KFaixaDrabevexPorByte) m_fopbInterrupcao.Clone();
		}

		// MUDANCA DA FAIXA INICIAL DE DRABEVEXS ( com consistencia )

		public bool SetOperInicialDiagnosticoCpu( KDrabevex oper )
		{
			// If the operand fails the syntax check, the range keeps its old start and false is
			// returned; the other four setters below follow the same rule.
			if ( ! GetSintaxeFaixaDiagnosticoCpu().ConsisteDrabevex( oper ) )
				return false;

			return m_fopbDiagnosticoCpu.SetDrabevexInicial( oper );
		}

		public bool SetOperInicialTeclado( KDrabevex oper )
		{
			if ( ! GetSintaxeFaixaTeclado().ConsisteDrabevex( oper ) )
				return false;

			return m_fopbTeclado.SetDrabevexInicial( oper );
		}

		public bool SetOperInicialLeds( KDrabevex oper )
		{
			if ( ! GetSintaxeFaixaLeds().ConsisteDrabevex( oper ) )
				return false;

			return m_fopbLeds.SetDrabevexInicial( oper );
		}

    public bool SetOperInicialBateria( KDrabevex oper )
    {
			if ( ! GetSintaxeFaixaBateria().ConsisteDrabevex( oper ) )
				return false;

			return m_fopbBateria.SetDrabevexInicial( oper );
    }
		
		public bool SetOperInicialInterrupcao( KDrabevex oper )
		{
			if ( ! GetSintaxeFaixaInterrupcao().ConsisteDrabevex( oper ) )
				return false;

			return m_fopbInterrupcao.SetDrabevexInicial( oper );
		}


		// Faixas de sintaxe para dados de drabevex de uma faixa de dados

		public KConsisteDrabevex GetSintaxeFaixaDiagnosticoCpu()
		{
			// A new checker is built on every call from the sample operand %M0. The keypad, LED
			// and battery checks use the same sample, while the interrupt check uses %A0.
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			
			consisteDrabevex.AddstrDrabevex( "%M0" );

			return consisteDrabevex;
		}

		public KConsisteDrabevex GetSintaxeFaixaTeclado()
		{
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			
			consisteDrabevex.AddstrDrabevex( "%M0" );

			return consisteDrabevex;
		}

		public KConsisteDrabevex GetSintaxeFaixaLeds()
		{	
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			
			consisteDrabevex.AddstrDrabevex( "%M0" );

			return consisteDrabevex;
		}

		public KConsisteDrabevex GetSintaxeFaixaBateria()
		{
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			
			consisteDrabevex.AddstrDrabevex( "%M0" );

			return consisteDrabevex;
		}

		public KConsisteDrabevex GetSintaxeFaixaInterrupcao()
		{
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			
			consisteDrabevex.AddstrDrabevex( "%A0" );

			return consisteDrabevex;
		}

		// Acesso ao flag de atualizacao E018

		public bool IsAtualizadoE018()
		{
			return m_isAtualizacaoE018;
		}

		public void SetIsAtualizadoE018( bool isAtualizacaoE018 )
		{
			m_isAtualizacaoE018 = isAtualizacaoE018;
		}

		// Variaveis estaticas que definem o tamanho maximo dos drabevexs do barramento

		static private readonly byte TAM_FAIXA_OPER_DIAG_SISTEMA = 64;
		/// <summary>
		/// These are default range sizes. The keypad and LED sizes can be replaced by values read
		/// from the register, while the battery and interrupt sizes are never written or read.
		/// </summary>
		static private readonly byte TAM_FAIXA_OPER_TECLADO		= 12;
		static private readonly byte TAM_FAIXA_OPER_LEDS		= 14;
    static private readonly byte TAM_FAIXA_BATERIA = 1;
		static private readonly byte TAM_FAIXA_INTERRUPCAO      = 1;
	
		// Variaveis estaticas que definem dados do barramento e suas relacoes.
		static private readonly byte NUM_BYTES_RESERVA	= 28;
		// Variaveis de instancias de classe drabevex

		// FAIXA_DRABEVEXS_DIAG_SISTEMA_CPU 
		private	KFaixaDrabevexPorByte			m_fopbDiagnosticoCpu		= new KFaixaDrabevexPorByte(); 
		
		// FAIXA_DRABEVEXS_TECLADO 
		private KFaixaDrabevexPorByte			m_fopbTeclado				= new KFaixaDrabevexPorByte(); 

		// flag para indicar se E018 jah atualizado pelo downloader	
		private bool							m_isAtualizacaoE018;

		// FAIXA_DRABEVEXS_LEDS 
		private KFaixaDrabevexPorByte 			m_fopbLeds					= new KFaixaDrabevexPorByte(); 

    // Faixa Bateria
    private KFaixaDrabevexPorByte           m_fopbBateria = new KFaixaDrabevexPorByte();
    
    // Primeiro Octeto de Saida Digital
    private ushort                          m_wPrimeiroOctetoSaida = 0 ;
   
		// INTERRUPCAO_EXTERNA_SISTEMA 
		private	KFaixaDrabevexPorByte 			m_fopbInterrupcao			= new KFaixaDrabevexPorByte(); 
   }

}
