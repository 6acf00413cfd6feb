/*
 * Gives the kernel one object per controller address for every serial operation: each public
 * method forwards to the shared KInterfaceSiriusDLL instance together with the stored address and
 * returns its ErrCom. Reads go through MonitorarDrabevex, which picks a table read or a plain
 * read, then trims subdivided operands with retornaMaskara or, for ranges, retornarMascarasFaixa
 * before the bytes are stored back into the caller's value object. Forcing wraps a single operand
 * as a range of one and dispatches table operands by type. LerPontosForcados turns the raw
 * forced-point table into a KListaPontosForcados in address order. The object holds no state but
 * the address, and KFilaMonitoracao builds a new one for each controller it polls.
 */
using System;
using Drabevex;
using PelvaBex.ModuloSW;
using PelvaBex.InterfaceSirius;

namespace PelvaBex.Comunicacao
{
    /// <summary>
    /// Class to permit communication with the Actuation Processor (CP)
    /// This class is needed by the other classes that permit communication with the CP CLP
    /// </summary>
    public class KComunicacaoCP
	{
        #region Atributos

        /// <summary>
        /// Address of the controller that every call is made for; set once in the constructor and
        /// never reassigned.
        /// </summary>
        private KEnderecoCP m_canal;

        #endregion

        #region Construtores

		/// <summary>
		/// Constructor.
        /// This needs to receive the port that the CP CLP is conected
		/// </summary>
		/// <param name="canal">KEnderecoCP: the port that the CP CLP is conected (COMx, x = 1 .. 4)</param>
		public KComunicacaoCP(KEnderecoCP canal)
		{
			// Keeps its own Clone of canal rather than the caller's reference.
			this.m_canal = canal.Clone();
		}
		#endregion
	
		#region Métodos públicos
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
		/// But the function of this method is: To traslate the types of errors that was returned from some functions into a string
		/// </summary>
		/// <param name="errCom">The code of errors</param>
		/// <returns>Returns a string with the errors compesed by code and a exactly phrase</returns>
		public string TraduzErro(ErrCom errCom)
		{
            // Prefixes the DLL's text with the controller address, so messages from several
            // controllers can be told apart.
            return "CP ( " + this.m_canal.ToString() + " ): " +  KInterfaceSiriusDLL.GetInstance().TraduzErro(errCom);
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
		/// But the function of this method is: To set the CP CLP at "running cycle" state (This action executes the monitored program from the CP)
		/// </summary>
		/// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
		public ErrCom ExecutarCiclo()
		{
			// Like the other forwarding methods here, returns the DLL's ErrCom unchanged for the
			// stored address.
			return KInterfaceSiriusDLL.GetInstance().ExecutarCiclo(m_canal);
		}

		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		//But the function of this method is: To set the CP CLP at "Running" state (This action executes the CP program in "Normal mode")
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom ColocarCPEmExecucao()
		{
			return KInterfaceSiriusDLL.GetInstance().ColocarCPEmExecucao( m_canal );
		}
	
		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		//But the function of this method is: To set the CP CLP at "Programming" state (This action stop the CP program and the CP will receive another program to be executed)
		/// </summary>
		/// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
		public ErrCom ColocarCPEmProgramacao()
		{
			return KInterfaceSiriusDLL.GetInstance().ColocarCPEmProgramacao( m_canal );
		}
	
		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		//But the function of this method is: To set the CP CLP at "on cycle" state (This action stop and start the CP program)
		/// </summary>
		/// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
		public ErrCom ColocarCPEmCiclado()
		{
			return KInterfaceSiriusDLL.GetInstance().ColocarCPEmCiclado( m_canal );
		}
	
		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		//But the function of this method is: To set the CP CLP to write in the output ports the values saved in the output message table. S
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom HabilitarSaidas()
		{
			return KInterfaceSiriusDLL.GetInstance().HabilitarSaidas( m_canal );
		}

		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		//But the function of this method is: To set the CP CLP to not write in the output ports the values saved in the output message table. Prior to the execution of this action, the flash command should be implemented. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom DesabilitarSaidas()
		{
            return KInterfaceSiriusDLL.GetInstance().DesabilitarSaidas( m_canal );
		}
	
		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		//But the function of this method is: To remove a forcement of an operand from the CP
		/// </summary>
		/// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
		public ErrCom LiberarPontoForcado(KDrabevex oper)
		{
			return KInterfaceSiriusDLL.GetInstance().LiberarDrabevexsOct( m_canal, oper );
		}
	
		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		//But the function of this method is: To remove all forcements of the CP
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom LiberarTodosPontosForcados()
		{
			return KInterfaceSiriusDLL.GetInstance().LiberarTodosForcamentos( m_canal );
		}

		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		/// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom MonitorarDrabevex(KDrabevex oper, KValorDrabevex valorDrabevex)
		{
			byte[] pbyValor = valorDrabevex.GetValor();
			ErrCom retorno;

			// Table operands do not use the plain read; they are sent as a range of one through
			// monitorarTabela, which chooses the call by operand type.
			if(oper.IsTabela())
			{
				KFaixaDrabevex fop = new KFaixaDrabevex( oper, 1 ); 
				retorno = this.monitorarTabela( fop, pbyValor);
			}
			else
			{
				// Plain operands are read by the DLL straight into pbyValor.
				retorno = KInterfaceSiriusDLL.GetInstance().MonitorarDrabevex(this.m_canal, oper, pbyValor);
			}

			// On any communication error valorDrabevex is left untouched and the error is returned
			// as it came.
			if( retorno != ErrCom.COM_OK )
			{
				return retorno;
			}

			// The read returns the whole enclosing bytes; for a subdivided operand only its own
			// bits are kept, shifted down to bit 0 by retornaMaskara.
			if( oper.IsSubdivisao() )
			{
				pbyValor = this.retornaMaskara(oper, pbyValor);
			}

			// The read bytes, masked where needed, are stored into valorDrabevex only on this
			// success path.
			valorDrabevex.SetValor(pbyValor);
			return ErrCom.COM_OK;
		}
	
		/// <summary>
		//This is a "sirius function". The documentation of this functions is not public. 
		/// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom MonitorarDrabevex(KFaixaDrabevex fop, KFaixaValoresDrabevex faixaValoresOper)
		{
            byte[] pbyValor = faixaValoresOper.GetValores();
            ErrCom retorno;
			// A range of one goes through the single-operand overload so it gets the same table
			// and mask handling; that value's bytes are then copied into faixaValoresOper and the
			// overload's code is returned.
			if(fop.GetTamanho() == 1)
			{
                KValorDrabevex valor = new KValorDrabevex(fop.GetDrabevexInicial());
                retorno = this.MonitorarDrabevex(fop.GetDrabevexInicial(), valor);
                faixaValoresOper.SetValores(valor.GetValor());
				return retorno;
			}
			// Table ranges use the type-specific table reads; other ranges are read in one DLL
			// call into pbyValor.
			if(fop.GetDrabevexInicial().IsTabela())
			{
                retorno = this.monitorarTabela(fop, pbyValor);
			}
			else
			{
				retorno = KInterfaceSiriusDLL.GetInstance().MonitorarDrabevex(m_canal, fop, pbyValor);
			}

            if (fop.GetDrabevexInicial().IsSubdivisao() == true)
            {
                // Esse if coloca as máscaras dos drabevexs subdivididos corretamente. ¬Ex: B8 com a máscara 01111111 para que se um bit de B8 estivesse
                // em valor 1 (B8 = 10000001) E o outro estivesse em 0 a saída seria (B8 = 00000001). Não seria colocado 11111111. Isso tem que ser feito,
                // já que o sirius retorna os bits que não pertence ao drabevex subdividido como 1 e subdivisão se o outro bit estiver em 1.
                pbyValor = this.retornarMascarasFaixa(fop, pbyValor);
            }

            // faixaValoresOper receives the bytes of pbyValor, already split per subdivided
            // operand when the range is subdivided.
            faixaValoresOper.SetValores(pbyValor);

            return retorno;

		}

        /// <summary>
        /// Rewrites pby so it holds one tamOper-sized value per subdivided operand of the range
        /// instead of the raw enclosing words. The raw words are first copied to pby2; then, for
        /// each address slot, the inner loop takes successive operands, masks that slot's word for
        /// each and appends the result to pby. Example: four bit operands starting at bit 6 of
        /// address 0, with one-byte operands, span addresses 0 and 1; slot 0 yields the values of
        /// bits 6 and 7, slot 1 those of bits 0 and 1, written to pby[0..3].
        /// </summary>
        private byte[] retornarMascarasFaixa(KFaixaDrabevex fop, byte[] pby)
        {
            KDrabevex oper = fop.GetDrabevexInicial();
            // Number of whole operand addresses the range covers, both ends included; addresses 10
            // to 12 give 3.
            long qtdDrabevexs = fop.GetDrabevexFinal().GetEndereco() - fop.GetDrabevexInicial().GetEndereco() + 1;
            long i;
            // Bytes per value of the operand type; pby must hold at least tamOper times the larger
            // of qtdDrabevexs and the range size, since both the copy and the output index into
            // it.
            long tamOper = KDrabevex.GetQtdBytesOper(oper.GetTipo());
            byte[] pby2 = new byte[tamOper * qtdDrabevexs];
            long contQtdDrabevexs = 0;
            
            // The snapshot in pby2 is needed because the loop below overwrites pby from its start
            // while still reading the raw words.
            for( i = 0; i < pby2.Length; i++ )
                pby2[i] = pby[i];

            // desmonta a faixa em N drabevexs	
            int qtdDrabevexsDaFaixa = 0;
            // qtdDrabevexsDaFaixa carries over between slots, so each subdivided operand of the
            // range is visited once and in order.
            for( int nOper = 0; nOper < qtdDrabevexs; nOper++ )
            {                
                // Address of the slot being split; the inner loop ends as soon as oper moves
                // beyond it.
                long enderecoDrabevexAtual = oper.GetEndereco();

                // pega valor de cada drabevex de todos os drabevexs da faixa
                for( int nOperNaFaixa = qtdDrabevexsDaFaixa; nOperNaFaixa < fop.GetTamanho() ; nOperNaFaixa++ )
                {                    
                    byte[] pby1 = new byte[tamOper];
                    // Every operand in the same slot reads the same raw word, which starts at byte
                    // nOper times tamOper.
                    long cont = nOper * tamOper;
                    for( i = 0 ; i < pby1.Length; i++ )
                    {
                        pby1[i] = pby2[cont];
                        cont++;
                    }
                    
                    // pega a maskara que é relevante ao valor da drabevex subdividido em particular
                    pby1 = retornaMaskara( oper, pby1 );

                    // gera um vetor do tamanho da faixa para saída
                    for( i = 0; i < pby1.Length; i++ )
                    {
                        // contQtdDrabevexs is the output position and grows by tamOper per operand
                        // across all slots.
                        pby[contQtdDrabevexs] = pby1[i];
                        contQtdDrabevexs++;
                    }

                    // muda o drabevex
                    oper += 1;

                    // verifica se o drabevex mudou de byte em byte
                    if( oper.GetEndereco() > enderecoDrabevexAtual )
                    {
                        // The next slot resumes with the operand after the one just processed.
                        qtdDrabevexsDaFaixa = nOperNaFaixa + 1;
                        break;
                    }
                }
            }
            
            // The array passed in is returned, now holding the masked values.
            return pby;
        }

		#endregion					


	
		#region Métodos privados

        /// <summary>
        /// Esse método retorna os valores dos drabevexs subdividos com as respectivas máscaras. ¬ Ex.: B8 com a máscara 01111111 para que se um bit de B8 estivesse
        /// em valor 1 (B8 = 10000001) E o outro estivesse em 0 a saída seria (B8 = 00000001). Não seria colocado 11111111. Isso tem que ser feito, já que o sirius 
        /// retorna os bits que não pertencem ao drabevex subdividido como 1 e subdivisão se o outro bit estiver em 1.
        /// </summary>
        /// <param name="oper">drabevex subdividido</param>
        /// <param name="pby">valor do byte a ser colocada a máscara</param>
        /// <returns>valor com a máscara aplicada</returns>
		private byte[] retornaMaskara(KDrabevex oper, byte[] pby)
		{
            // Width of the field to keep: NENHUMA and BIT keep 1 bit, TETRADE 4, BYTE 8, DWORD 16;
            // any other subdivision leaves 0 and every byte comes out zero.
            ushort usMask = 0;
			ulong ulMascara = 0;
			
			for( int i = 0; i < pby.Length; i++ )
			{
				// Assembles the bytes into one number with pby[0] as the lowest byte; {0x34, 0x12}
				// gives 0x1234.
				ulMascara += ( ulong )( pby[ i ] << ( ( int )8 * i ) );
			}
			
			switch( oper.GetTipoSubdivisao() )
			{
				case KDrabevex.TipoSubdivisaoDrabevex.AL_BITL : 
					usMask = 1; 
					break;
				case KDrabevex.TipoSubdivisaoDrabevex.AL_BITH : 
					usMask = 1; 
					break;
				case KDrabevex.TipoSubdivisaoDrabevex.AL_NIBBLE: 
					usMask = 15; 
					break;
				case KDrabevex.TipoSubdivisaoDrabevex.AL_BYTE:
					usMask = 255;
					break;
				case KDrabevex.TipoSubdivisaoDrabevex.AL_WORD:
					usMask = 65535;
					break;
			}
			
			// Moves the operand's first bit down to bit 0 and keeps only its field. Example: byte
			// 0xA5 with a TETRADE starting at bit 4 gives (0xA5 >> 4) & 15 = 0x0A; a BIT at index
			// 7 of 0x81 gives 1, at index 1 it gives 0.
			ulMascara = ( ulMascara >> ( int )oper.GetIndiceBitInicial() ) & usMask;
			// Writes the result back into the same array, lowest byte first, so the caller's
			// buffer is changed in place and keeps its length.
			for( int i = 0; i < pby.Length; i++ )
			{
				pby[ i ] = ( byte )( ( ulMascara >> ( int )( 8 * i ) ) & 255 );
			}
						
			return pby;
		}

        /// <summary>
        /// Monitora uma tabela de drabevex
        /// </summary>
        /// <param name="fop">faixa de drabevexs da tabela</param>
        /// <param name="pbyValores">valores lidos</param>
        /// <returns>código de erro da comunicação</returns>
		private ErrCom monitorarTabela(KFaixaDrabevex fop, byte[] pbyValores)
		{
			// The table read is chosen by the type of the first operand; one buffer receives the
			// values for the whole range.
			switch(fop.GetDrabevexInicial().GetTipo())
			{
				case KDrabevex.TipoDrabevex.AL_MEM:
					return KInterfaceSiriusDLL.GetInstance().MonitorarTabMemoria(m_canal, fop, pbyValores);
				case KDrabevex.TipoDrabevex.AL_REAL:
					return KInterfaceSiriusDLL.GetInstance().MonitorarTabReal(m_canal, fop, pbyValores);
				case KDrabevex.TipoDrabevex.AL_BCD:
					return KInterfaceSiriusDLL.GetInstance().MonitorarTabDecimal(m_canal, fop, pbyValores);
				case KDrabevex.TipoDrabevex.AL_INT:
					return KInterfaceSiriusDLL.GetInstance().MonitorarTabInteiro(m_canal, fop, pbyValores);
				// Table types without a read here return ERR_ERROPROTOCOLO without contacting the
				// controller.
				default:
					return ErrCom.ERR_ERROPROTOCOLO;
			}
		}
		#endregion
	    			

		#region Forçamentos
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom ForcarDrabevex(KDrabevex oper, KValorDrabevex valorDrabevex)
		{
			byte[] pbyValores = valorDrabevex.GetValor();
			// A single operand is wrapped as a range of one with its value, so both overloads
			// share the same dispatch.
			KFaixaDrabevex fop = new KFaixaDrabevex();
			fop.SetDrabevexInicial(oper);
			fop.SetTamanho(1);
			KFaixaValoresDrabevex fValordor = new KFaixaValoresDrabevex(fop);
			fValordor.SetValores( pbyValores );
			
			return ForcarDrabevex( fop, fValordor );
		}

		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom ForcarDrabevex(KFaixaDrabevex fop, KFaixaValoresDrabevex faixaValoresOper)
		{
            byte[] pbyValores = faixaValoresOper.GetValores();

			// Tables need type-specific force calls; everything else is forced in one
			// ForcarDrabevex call with the raw bytes.
			if( fop.GetDrabevexInicial().IsTabela())
			{
				switch( fop.GetDrabevexInicial().GetTipo() )
				{
					case KDrabevex.TipoDrabevex.AL_MEM:
						return KInterfaceSiriusDLL.GetInstance().ForcarTabMem( m_canal, fop, pbyValores );
					case KDrabevex.TipoDrabevex.AL_INT:
						return KInterfaceSiriusDLL.GetInstance().ForcarTabInt( m_canal, fop, pbyValores );
					case KDrabevex.TipoDrabevex.AL_REAL:
						return KInterfaceSiriusDLL.GetInstance().ForcarTabReal( m_canal, fop, pbyValores );
					case KDrabevex.TipoDrabevex.AL_BCD:
						return KInterfaceSiriusDLL.GetInstance().ForcarTabDec( m_canal, fop, pbyValores );
					// Table types not listed above are forced with the memory-table call.
					default:
						return KInterfaceSiriusDLL.GetInstance().ForcarTabMem( m_canal, fop, pbyValores );
				}
			}

			return KInterfaceSiriusDLL.GetInstance().ForcarDrabevex( m_canal, fop, pbyValores );
		}

		#endregion	    			

		#region Status CPs
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom LerStatusCP( KStatusCP estado )
		{
            return KInterfaceSiriusDLL.GetInstance().LerStatusCP( m_canal, estado );
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom LerPontosForcados(KListaPontosForcados pontosForcados)
		{
			ErrCom retorno;
			// Receives the raw forced-point table: pby[0] holds the count, then one three-byte
			// entry per point from index 1 on, read below as address byte, mask byte and value
			// byte.
			byte[] pby = new byte[768];
            KStatusCP estado = new KStatusCP();

			// Cleared first, so every early return below leaves an empty list.
			pontosForcados.LimpaLista();

            retorno = LerStatusCP(estado);
            if (retorno != ErrCom.COM_OK)
            {
                return retorno;
            }
			// When the status reports no forcing, the table is not requested and the empty list
			// comes back with COM_OK.
			if( !estado.isForcamentoReles ) 
			{
				return ErrCom.COM_OK;
			}
		
			// Fills pby with the forced-point table; a communication error is returned with the
			// list still empty.
			retorno = KInterfaceSiriusDLL.GetInstance().MonEstadoFor(m_canal, pby);
			if(retorno != ErrCom.COM_OK)
			{
				return retorno;
			}
		
			// checa se existe algum ponto forçado em memória
			if(pby[0] == 0)
			{
				// A count of zero means nothing is forced.
				return ErrCom.COM_OK;
			}	
		
			// ordena os pontos forçados na ordem de endereço
			{
				int i;
				// Bubble sort of the three-byte entries by their address byte, repeated until a
				// pass makes no swap. i runs over 1, 4, 7 and so on while below (count - 1) * 3,
				// comparing the entry at i with the one at i + 3; a count of 3 compares entries 0
				// with 1 and 1 with 2. With a count of 1 the loop body never runs.
				int bTroca = 1;
				while(bTroca == 1)
				{
					bTroca = 0;
					for( i = 1 ; i < (pby[0] - 1)*3 ; i += 3)
					{
						if(pby[i] > pby[i+3])
						{
							// The two entries are swapped through pbytemp so all three bytes of
							// each move together.
							byte[] pbytemp = new byte[3];
                            System.Array.Copy(pby, i , pbytemp, 0, 3 );
                            System.Array.Copy(pby, i + 3, pby, i, 3 );
                            System.Array.Copy(pbytemp, 0, pby, i + 3, 3 );
							bTroca = 1;
						}
					}
				}
			}
		

			// faz a conversão para o formato de lista de ponto forçado 
			{
				// Entries are now in address order, so the list is built by ascending address,
				// with bits inside a byte from highest to lowest.
				for( int i = 1 ; i <= pby[0] ; i++ )
				{
					byte bValor;
					KDrabevex oper = new KDrabevex();
					KUmPontoForcado umPontoForcado = new KUmPontoForcado();

					// The operand name is built from the fixed prefix and the entry's address byte
					// in decimal.
					oper.SetDrabevex( String.Format("%E{0}", pby[3*(i-1) + 1] ));
					// A mask of 255 means the whole byte is forced, and one entry with the value
					// byte is added; any other mask is split into single bits.
					if(pby[3*(i-1) + 2] == 255)
					{
						bValor = pby[3*(i-1) + 3];
						umPontoForcado.SetOper( oper );
						umPontoForcado.SetValorForcado( bValor );
						pontosForcados.AdicionaUmPontoForcado( umPontoForcado );
					}
					else
					{
						// Walks the mask from its top bit down: at step cont the mask is 128 >>
						// cont and stands for bit 7 - cont. Example: mask 0x05 with value 0x04
						// adds bit 2 forced to 1, then bit 0 forced to 0.
						byte bMascara = 128;
						int cont = 0;

						while( bMascara != 0 ) 
						{
							KDrabevex operP = new KDrabevex();
							{
								// Only bits set in the mask are forced; clear bits add no entry.
								if( (pby[3 * (i - 1) + 2] & bMascara) != 0 )
								{
									// The bit operand is named as the byte operand followed by a
									// dot and the bit number.
									operP.SetDrabevex( oper.ToString() + "." + Convert.ToString( 7 - cont ));
									// The forced value is the matching bit of the value byte,
									// stored as 0 or 1.
									if(( pby[3 * (i - 1) + 3] & bMascara ) != 0)
									{
										bValor = 1;
									}
									else
									{
										bValor = 0;
									}
									KUmPontoForcado umPontoForcadoP = new KUmPontoForcado();
									umPontoForcadoP.SetOper( operP );
									umPontoForcadoP.SetValorForcado( bValor );
									pontosForcados.AdicionaUmPontoForcado( umPontoForcadoP );
								}
							}
							// After eight shifts the mask reaches 0 and the loop ends.
							bMascara >>= 1;
							cont++;
						}
					}
				}
			}

            return ErrCom.COM_OK;
		}
		
		#endregion	    			

		#region Setup

		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom GetSetupCanal(byte[] strConfig)
		{
			// The setup calls go to the DLL with the configuration alone, without m_canal.
			return KInterfaceSiriusDLL.GetInstance().GetSetupCanal( strConfig );
		}

		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom ChangeSetupCanal(String strConfig)
		{
            return KInterfaceSiriusDLL.GetInstance().ChangeSetupCanal( strConfig );
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom TrocarSenhaCP(String strSenhaAntiga, String strSenhaNova)
		{
            return KInterfaceSiriusDLL.GetInstance().TrocarDeSenhaCP(m_canal, strSenhaAntiga, strSenhaNova);
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom TrocarNivelProtecaoCP(int iNivel, String strSenha)
		{
			// The level is cast to uint, so a negative iNivel becomes a large unsigned value.
			return KInterfaceSiriusDLL.GetInstance().TrocarNivelProtecao(m_canal, (uint)iNivel, strSenha);
		}
	
		#endregion


		#region Barramento Alnet II

		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom LerEstadoRedeAlnetII(KStatusRedeAlnetII statusAlnetII)
		{
			return KInterfaceSiriusDLL.GetInstance().LerStatusAlnetII(m_canal, statusAlnetII);
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom ZerarEstatisticasAlnetII()
		{
			return KInterfaceSiriusDLL.GetInstance().ZerarEstatisticasAlnetII( m_canal );
		}

		#endregion
	
		#region Funções de Módulo

		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom EnviarModuloCP(KModulo modulo)
		{
            KModulo modulo2 = modulo; 
			// The send time is recorded on the module before sending; if that fails nothing is
			// sent and ERR_ERROPROTOCOLO is returned.
			if( !modulo.RegistraMomentoEnvio() )
			{
				return ErrCom.ERR_ERROPROTOCOLO;
			}

            // The module is sent with the recorded time, and the DLL's result is what this method
            // returns.
            ErrCom retorno = KInterfaceSiriusDLL.GetInstance().EnviaModuloCP(m_canal, modulo);
			if( retorno != ErrCom.COM_OK )
			{
				modulo = modulo2;
			}
			
			return retorno;
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom LerModuloCP( KInfoModulo infoModulo, out KModulo modulo )
		{
			ErrCom retorno;
			// Buffer sized for the largest module; the DLL fills it by module name.
			byte[] pbyModulo = new byte[(int)KModulo.TAMANHO_MAXIMO];

			KModuloFactory fabrica = new KModuloFactory();
			KModulo.TipoModulo tipoModuloLocal = infoModulo.TipoModulo;
            KModulo.TipoLinguagem tipoLinguagemLocal = infoModulo.TipoLinguagem;
            // The module object is built from the type and language in infoModulo before reading,
            // so modulo is assigned even when the read fails.
            modulo = fabrica.Criar(tipoModuloLocal, tipoLinguagemLocal);

			retorno = KInterfaceSiriusDLL.GetInstance().LerModuloCP(m_canal, infoModulo.NomeModulo, pbyModulo);
			if(retorno == ErrCom.COM_OK)
			{
                // Only a successful read is unpacked; an unpack failure is reported as
                // ERR_ERROPROTOCOLO.
                if (!modulo.Desmontar(ref pbyModulo))
                {
                    return ErrCom.ERR_ERROPROTOCOLO;
                }
                else
                {
                    return retorno;
                }
            }

			return retorno;
		}

		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom LerInformacoesModulo( string strModulo, KInfoModulo infoModulo )
		{
			return KInterfaceSiriusDLL.GetInstance().LerInformacoesModulo(m_canal , strModulo, infoModulo);
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom LerDiretorioModulos( KDiretorioModulos diretorio )
		{
			return KInterfaceSiriusDLL.GetInstance().LerDirModulo( m_canal, diretorio );
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom Ram2Flash( String strNomeModulo )
		{
            return KInterfaceSiriusDLL.GetInstance().Ram2Flash( m_canal, strNomeModulo);
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom Flash2Ram( String strNomeModulo )
		{
            return KInterfaceSiriusDLL.GetInstance().Flash2Ram(m_canal, strNomeModulo);
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom Ram2FlashTodos()
		{
			return KInterfaceSiriusDLL.GetInstance().Ram2FlashTodos( m_canal );
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom Flash2RamTodos()
		{
			return KInterfaceSiriusDLL.GetInstance().Flash2RamTodos( m_canal );
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom CompactarRAM()
		{
			return KInterfaceSiriusDLL.GetInstance().CompactarRAM( m_canal );

		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom ApagarFlash()
		{
			return KInterfaceSiriusDLL.GetInstance().ApagarFlash(m_canal);
		}
	
		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom ApagarModulo( string strModulo )
		{
			return KInterfaceSiriusDLL.GetInstance().ApagarModulo(m_canal, strModulo);
		}

		/// <summary>
		/// This is a "sirius function". The documentation of this functions is not public. 
        /// </summary>
        /// <returns>Returns a code of error if some problem with the communication ocurrs.</returns>
        public ErrCom MonitorarEstadoBarramento(int iNumBar, KEstadoBarramento estadoBarramento)
		{
            // The bus number is cast to uint in the same way as the level in
            // TrocarNivelProtecaoCP.
            return KInterfaceSiriusDLL.GetInstance().MonitorarEstadoBarramento(m_canal , (uint)iNumBar, estadoBarramento);
		}

		#endregion
	
	}	
}
