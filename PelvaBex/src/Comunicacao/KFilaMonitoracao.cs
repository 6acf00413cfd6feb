/*
 * Keeps one process-wide queue of polling requests, each a range of operands for one controller
 * address tied to a window handle, and a background thread that polls them without end. Windows
 * add and remove requests; AddDrabevex also starts or resumes the thread and records the
 * controller for forced-point reads. Each pass first refreshes the forced points of every recorded
 * controller, then reads each request through a new KComunicacaoCP, stores the result in the
 * request and raises EventoAtualizarJanelas. GetValorDrabevex, GetFaixaValoresDrabevex and
 * GetPontosForcados return Clones of what the last pass stored, and PauseMonitoracao cuts passes
 * short.
 */
using System;
using System.Threading;
using System.Collections;
using System.Runtime.CompilerServices;
using Drabevex;

namespace PelvaBex.Comunicacao
{
	public class KFilaMonitoracao 
	{
        /// <summary>
        /// One polling request: the range with its last read values, the controller address and the
        /// window handle that asked for it.
        /// </summary>
        private class KPedidoMonitoracao
        {
            private KFaixaValoresDrabevex m_valores;
            private KEnderecoCP m_endereco;
            private IntPtr m_Handle;

            /// <summary>
            /// Values start as a new KFaixaValoresDrabevex for fop; the address is kept as passed,
            /// while GetEnderecoCp hands out Clones of it.
            /// </summary>
            public KPedidoMonitoracao( KFaixaDrabevex fop, KEnderecoCP endereco, IntPtr Handle )
            {
                this.m_valores = new KFaixaValoresDrabevex( fop );
                m_endereco = endereco;
                m_Handle = Handle;
            }

            public KEnderecoCP GetEnderecoCp()
            {
                return m_endereco.Clone();
            }

            public IntPtr GetHandle()
            {
                return this.m_Handle;
            }

            public KFaixaDrabevex GetFaixaDrabevex()
            {
                return this.m_valores.GetFaixaDrabevexs();
            }

            /// <summary>
            /// Values are replaced only when their range equals this request's range; a result for
            /// another range is refused with false.
            /// </summary>
            public bool SetFaixaValor( KFaixaValoresDrabevex valores )
            {
                if( valores.GetFaixaDrabevexs().Equals( this.m_valores.GetFaixaDrabevexs() ) )
                {
                    this.m_valores = valores;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public void SetEstadoValor( KValorDrabevex.EstadoValor estado )
            {
                m_valores.SetEstadoValor( estado );
            }

            public KFaixaValoresDrabevex GetFaixaValoresDrabevex()
            {
                return this.m_valores.Clone();
            }

            /// <summary>
            /// Two requests count as the same monitoring when address and range match; the handle
            /// is not compared.
            /// </summary>
            public bool IsMesmaMonitoracao( KPedidoMonitoracao obj )
            {
                if( this.m_endereco.Equals( obj.GetEnderecoCp() )
                    &&
                    this.m_valores.GetFaixaDrabevexs().Equals( obj.GetFaixaDrabevex() ) )
                    return true;
                else
                    return false;
            }

            internal String GetStringValor( int iIndice )
            {
                return m_valores.ToString( iIndice, KValorDrabevex.BaseNumerica.Decimal );
            }
        }
        /// <summary>
        /// Forced points last read from one controller; the polling thread replaces m_lista with
        /// each new reading.
        /// </summary>
        private class KListasPontosForcadosCP
        {
            public KEnderecoCP m_endereco = new KEnderecoCP();
            public KListaPontosForcados m_lista = new KListaPontosForcados();

            public KListasPontosForcadosCP()
            {
            }

            public KListasPontosForcadosCP Clone()
            {
                // Memberwise copy with its own Clone of the address; m_lista still refers to the
                // same list object as the original.
                KListasPontosForcadosCP retorno = (KListasPontosForcadosCP)this.MemberwiseClone();
                retorno.m_endereco = this.m_endereco.Clone();
                return retorno;
            }
        }

        #region Atributos

        /// <summary>
        /// Requests in the order added; the thread polls them in this order while holding a lock on
        /// this list.
        /// </summary>
        private ArrayList m_ListaPedidos = new ArrayList();
		/// <summary>
		/// One KListasPontosForcadosCP per controller address seen in a request; entries are only
		/// ever added.
		/// </summary>
		private ArrayList m_ListaPostosForcados = new ArrayList();
		private Thread m_ThreadMonitoracao;
		private EventoDrabevexMonitorado m_EventoAtualizarJanelas;
		/// <summary>
		/// Set by PauseMonitoracao and checked by the thread before each controller and each
		/// request.
		/// </summary>
		bool m_isMonitoracaoCongelada;
		/// <summary>
		/// The single instance, created on the first GetInstance call.
		/// </summary>
		static KFilaMonitoracao c_GerenciadorFila;
	
		#endregion
		#region Construtores


		// A classe foi feita com modelo Singleton
		private KFilaMonitoracao()
		{
			this.m_isMonitoracaoCongelada = false;
			// The thread is created here but started only by the first AddDrabevex.
			m_ThreadMonitoracao = new Thread(new ThreadStart(loopMonitoracoes));
			m_ThreadMonitoracao.IsBackground = true;

		}

		/// <summary>
		/// Aborts the polling thread if it is still alive when the instance is finalized.
		/// </summary>
		~KFilaMonitoracao()
		{
			if(m_ThreadMonitoracao.IsAlive)
			{
				m_ThreadMonitoracao.Abort();
			}
		}

		public static KFilaMonitoracao GetInstance()
		{
            if (c_GerenciadorFila == null)
            {
                c_GerenciadorFila = new KFilaMonitoracao();
            }

			return c_GerenciadorFila;
		}

		#endregion
		#region Métodos públicos

		/// <summary>
		/// This is a "custom function". The documetation of this function is public.
		/// When is required to monitor a operand this is the method that should be call. Through this method the program will store a monitoration request filling all the information required about the operand that should be monitored
		/// </summary>
		/// <param name="oper">operand to be monitored</param>
		/// <param name="endereco">address of the CP</param>
        /// <returns>True if all was OK, false otherwise</returns>
        public bool AddDrabevex(KDrabevex oper, KEnderecoCP endereco, IntPtr handle )
		{
			// A single operand becomes a range of one so both overloads share one request list.
			KFaixaDrabevex fop = new KFaixaDrabevex();
			fop.SetTamanho(1);
			fop.SetDrabevexInicial(oper);
			return AddDrabevex( fop, endereco, handle );
		}
	
		/// <summary>
		/// This is a "custom function". The documetation of this function is public.
		/// When is required to monitor a operands range this is the method that should be call. Through this method the program will store a monitoration request filling all the information required about the operand that should be monitored
		/// </summary>
		/// <param name="fop">operands range to be monitored</param>
		/// <param name="endereco">address of the CP</param>
        /// <returns>True if all was OK, false otherwise</returns>
        public bool AddDrabevex(KFaixaDrabevex fop, KEnderecoCP endereco, IntPtr handle )
		{
            KPedidoMonitoracao pedido = new KPedidoMonitoracao(fop, endereco, handle );
		
			// A new list replaces the old one, so the polling thread never reads a list being
			// changed.
			ArrayList pedidos = new ArrayList(m_ListaPedidos);
			pedidos.Add(pedido);
			m_ListaPedidos = pedidos;
		
			// Registers the request's controller for forced-point reads unless it is already
			// listed.
			montarListaCpsMonitorados();

			// The first request starts the thread; the loop spins until it reports Running, so the
			// thread is live when this returns.
			if( estadoThread() == ThreadState.Unstarted )
			{
				m_ThreadMonitoracao.Start();		
				// espera que a thread comece a rodar
				while( estadoThread() != ThreadState.Running ) ;			
			}
        	
			// A thread suspended after the list emptied is resumed for the new request.
			if( estadoThread() == ThreadState.Suspended ||
				estadoThread() == ThreadState.SuspendRequested )
			{
				m_ThreadMonitoracao.Resume();
			}
			
			return true;
		}
	
		/// <summary>
		/// This is a "custom function". The documetation of this function is public.
		/// When is need to remove a monitoration of a operand is should be call this method. Through this method the required operand will be free.
		/// </summary>
		/// <param name="oper">operand to be released</param>
		/// <param name="endereco">address of the CP</param>
        /// <returns>True if all was OK, false otherwise</returns>
        public bool DelDrabevex(KDrabevex oper, KEnderecoCP endereco, IntPtr handle )
		{
			KFaixaDrabevex fop = new KFaixaDrabevex();
			fop.SetTamanho(1);
			fop.SetDrabevexInicial(oper);
			return DelDrabevex( fop, endereco, handle );
		}
	
		/// <summary>
		/// This is a "custom function". The documetation of this function is public.
		/// When is need to remove a monitoration of a operands range is should be call this method. Here all operands in the range that was requested will be free.
		/// </summary>
		/// <param name="fop">operands range to be released</param>
		/// <param name="endereco">address of the CP</param>
        /// <returns>True if all was OK, false otherwise</returns>
        public bool DelDrabevex(KFaixaDrabevex fop, KEnderecoCP endereco, IntPtr handle )
		{
			// Removes every request matching handle, address and range, so a request added twice
			// is removed twice. i is stepped back after RemoveAt so the element moved into slot i
			// is checked too.
			ArrayList pedidos = new ArrayList(m_ListaPedidos);
			for( int i = 0 ; i < pedidos.Count ; i++)
			{
				if(((KPedidoMonitoracao)pedidos[i]).GetHandle() == handle &&
					((KPedidoMonitoracao)pedidos[i]).GetEnderecoCp().Equals(endereco) &&
					((KPedidoMonitoracao)pedidos[i]).GetFaixaDrabevex().Equals(fop))
				{
					pedidos.RemoveAt(i);
					i--;
				}
			}
			m_ListaPedidos = pedidos;

			// With no requests left the thread is suspended and the method returns before the
			// controller list is rebuilt.
			if(m_ListaPedidos.Count < 1)
			{
                if( estadoThread() != ThreadState.Unstarted )
                    m_ThreadMonitoracao.Suspend();
                return true;
			}

			// montarListaCpsMonitorados only adds, so controllers of removed requests stay in the
			// forced-point list.
			montarListaCpsMonitorados();

			return true;
		}

        /// <summary>
        /// This is a "custom function". The documetation of this function is public.
        /// When is need to remove all monitoration requested that is related to the handle should be sent as the parameter. Here all operands that was requested will be free.
        /// </summary>
        public bool DelDrabevexsJanela(IntPtr handle )
		{
			// Same removal by handle alone, dropping all requests of one window.
			ArrayList pedidos = new ArrayList(m_ListaPedidos);
			for( int i = 0 ; i < pedidos.Count ; i++)
			{
				if(((KPedidoMonitoracao)pedidos[i]).GetHandle() == handle)
				{
					pedidos.RemoveAt(i);
					i--;
				}
			}
			m_ListaPedidos = pedidos;

			if(m_ListaPedidos.Count < 1)
			{
				if( estadoThread() != ThreadState.Unstarted )
					m_ThreadMonitoracao.Suspend();
			}
			
			return true;
		}

		/// <summary>
		/// Method just to get a vector of the values of the operands that is in the range that was received. All informations are saved in the monitoration process.
		/// </summary>
		/// <param name="fop">operands range</param>
		/// <param name="endereco">address of the CP</param>
		/// <returns>values of the operands range</returns>
        public KFaixaValoresDrabevex GetFaixaValoresDrabevex(KFaixaDrabevex fop, KEnderecoCP endereco)
		{
            // Returned when no request matches: a new value range for fop that is not tied to the
            // queue.
            KFaixaValoresDrabevex faixaValoresOper = new KFaixaValoresDrabevex(fop);

			// The first request with an equal address and an equal range wins, and a Clone of its
			// values is returned.
			foreach(KPedidoMonitoracao PedidoMonitoracao in m_ListaPedidos)
			{
				if(PedidoMonitoracao.GetEnderecoCp().Equals(endereco) && 
					PedidoMonitoracao.GetFaixaDrabevex().Equals(fop))
				{
                    return PedidoMonitoracao.GetFaixaValoresDrabevex();
				}
			}
            return faixaValoresOper;
		}

		/// <summary>
		/// Method just to get the value of a operand that is in some of the operands ranges that was received. All informations are saved in the monitoration process.
		/// </summary>
		/// <param name="oper">operand</param>
		/// <param name="endereco">address of the CP</param>
		/// <returns>value of the operand</returns>
        public KValorDrabevex GetValorDrabevex(KDrabevex oper, KEnderecoCP endereco)
		{
			KFaixaDrabevex fop = new KFaixaDrabevex(oper, 1);
			// First looks for a request for exactly this one operand.
			KValorDrabevex valorOper = GetFaixaValoresDrabevex(fop, endereco).GetValor(0);
		
			if(valorOper.GetEstadoValor() != KValorDrabevex.EstadoValor.evNaoInicializado)
			{
				return valorOper;
			}

			// Otherwise any request whose range holds oper and has a read value for it supplies
			// the bytes, and the value is marked SUCESSO; if none has one, the unread value is
			// returned.
			foreach(KPedidoMonitoracao PedidoMonitoracao in m_ListaPedidos)
			{
				if(PedidoMonitoracao.GetEnderecoCp().Equals(endereco) && 
					PedidoMonitoracao.GetFaixaDrabevex().Contem(oper)
					&&
					PedidoMonitoracao.GetFaixaValoresDrabevex().GetValor(oper).GetEstadoValor() != KValorDrabevex.EstadoValor.evNaoInicializado)
				{
					valorOper.SetValor(PedidoMonitoracao.GetFaixaValoresDrabevex().GetValor(oper).GetValor() );
					valorOper.SetEstadoValor(KValorDrabevex.EstadoValor.evNormal);
					return valorOper;
				}
			}
		
			return valorOper;
		}

        /// <summary>
        /// This is a "custom function". The documetation of this function is public.
        /// Method just to get a list of all operands forced in the CP with the endereco that was passed.
        /// </summary>
        public KListaPontosForcados GetPontosForcados(KEnderecoCP endereco)
		{
			// Clone of the list last read for that controller; an unknown controller gives an
			// empty list.
			foreach( KListasPontosForcadosCP pontosForcadosCP in m_ListaPostosForcados )
			{
				if( pontosForcadosCP.m_endereco.Equals( endereco ) )
				{
					return pontosForcadosCP.m_lista.Clone();
				}
			}

			return new KListaPontosForcados();
		}

		#endregion

		#region Métodos privados
		private ThreadState estadoThread()
		{
			return m_ThreadMonitoracao.ThreadState & ~ThreadState.Background;
		}

		/// <summary>
		/// Method to create the list of the monitored CPs, whose forced operands are read by the monitoring thread.
		/// </summary>
        private void montarListaCpsMonitorados()
		{
			// For each request, adds an entry for its address unless one with an equal address
			// exists, so each controller appears once.
			bool jaTem = false;
			foreach(KPedidoMonitoracao pedido in m_ListaPedidos)
			{
				jaTem = false;
				foreach( KListasPontosForcadosCP pontosForcadosCP in m_ListaPostosForcados )
				{
					if( pedido.GetEnderecoCp().Equals( pontosForcadosCP.m_endereco ) )
					{
						jaTem = true;
						break;
					}
				}
				
				if( !jaTem )
				{
					KListasPontosForcadosCP novo = new KListasPontosForcadosCP();
					novo.m_endereco = pedido.GetEnderecoCp();
					ArrayList lista = new ArrayList(m_ListaPostosForcados);
					lista.Add( novo );
					m_ListaPostosForcados = lista;
				}
			}
		}
	
		/// <summary>
		/// Method to list the operands forced in a "cp"
		/// </summary>
		private void listarDrabevexsForcados()
		{
			// The lock is held while every listed controller is read.
			lock( m_ListaPostosForcados )
			{
				foreach( KListasPontosForcadosCP pontosForcadosCP in m_ListaPostosForcados )
				{
					// When paused the pass stops here, and loopMonitoracoes goes on to
					// monitorarFila.
					if( m_isMonitoracaoCongelada )
					{	
						return;
					}

					// LerPontosForcados fills a new list that then replaces m_lista, so
					// GetPontosForcados never sees one half read; its return code is not used.
					KComunicacaoCP comunicacaoCp = new KComunicacaoCP(pontosForcadosCP.m_endereco);
                    KListaPontosForcados lista = new KListaPontosForcados();
                    comunicacaoCp.LerPontosForcados(lista);
                    pontosForcadosCP.m_lista = lista;
				}
			}
		}
	
		/// <summary>
		/// Method just to organize the execution of the method monitorating operaations and the methods to list the operands forced.
		/// </summary>
		private void loopMonitoracoes()
		{			
			// Runs until the thread is aborted; while paused it keeps calling both methods, which
			// return at their first check.
			while(true)
			{
				listarDrabevexsForcados();				
				monitorarFila();
			}
		}
	
		/// <summary>
		///  Method responsible to monitorate the operands previously requested. Each operand will run this method just one time.
		/// </summary>
		private void monitorarFila()
		{
			KFaixaValoresDrabevex faixaValoresOper = null;		
			// The whole pass holds the lock on m_ListaPedidos, so event handlers run while it is
			// held.
			lock( m_ListaPedidos )
			{
				ArrayList pedidos = m_ListaPedidos;
				for(int i = 0 ; i < pedidos.Count ; i++)
				{
					if( m_isMonitoracaoCongelada )
					{	
						return;	
					}
					
					KPedidoMonitoracao pedido = (KPedidoMonitoracao)pedidos[i];	
					KComunicacaoCP comunicacaoCp = new KComunicacaoCP(pedido.GetEnderecoCp());

					// Reads into a Clone of the request's values and stores it back only on
					// COM_OK; on error the old bytes stay and only the state becomes ERRO.
					faixaValoresOper = pedido.GetFaixaValoresDrabevex();

					if( comunicacaoCp.MonitorarDrabevex(pedido.GetFaixaDrabevex(), faixaValoresOper ) == ErrCom.COM_OK)
					{	
						pedido.SetFaixaValor(faixaValoresOper);
						pedido.SetEstadoValor(KValorDrabevex.EstadoValor.evNormal);
					}
					else
					{
						pedido.SetEstadoValor(KValorDrabevex.EstadoValor.evInvalido);
					}
					
					// The event fires after every request, successful or not, so handlers run on
					// the polling thread rather than on a window's thread.
					MonitoracaoEventosArgs ev = new MonitoracaoEventosArgs(pedido.GetFaixaDrabevex());
					OnAtualizarJanelas(ev);
				} // for
			} // lock
		}
	
		/// <summary>
		/// Raises the event that asks the windows to update the monitored operands.
		/// </summary>
		/// <param name="e">the monitored operands range</param>
		protected virtual void OnAtualizarJanelas(MonitoracaoEventosArgs e) 
		{
			// Nothing is raised while no window has subscribed.
			EventoDrabevexMonitorado evento = m_EventoAtualizarJanelas;
			if(evento != null)
			{
				evento(this, e);
			}
		}
	
		/// <summary>
		/// This is the "operation interface" used to change some information of the operand or request to update the window.
		/// </summary>
		public event EventoDrabevexMonitorado EventoAtualizarJanelas
		{ 
			// Add and remove are synchronized on the instance, so subscriptions from several
			// windows do not interleave.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				m_EventoAtualizarJanelas += value;
			} 
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ 
				m_EventoAtualizarJanelas -= value;
			}
		}

		/// <summary>
		/// This method is used to pause the monitoring and the query about the forced operands.
		/// </summary>
		/// <param name="isCongela">true to pause, false to resume</param>
		public void PauseMonitoracao( bool isCongela )
		{
            // Takes effect at the thread's next check; a DLL call already under way finishes
            // first.
            m_isMonitoracaoCongelada = isCongela;
		}
		#endregion
	
	}
}
