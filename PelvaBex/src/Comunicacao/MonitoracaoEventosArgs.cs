/*
 * Event data carrying a Clone of the operand range just polled; every read of DrabevexsMonitorados
 * returns a further Clone.
 */
using System;

namespace PelvaBex.Comunicacao
{
	public class MonitoracaoEventosArgs : System.EventArgs
	{
		private Drabevex.KFaixaDrabevex m_fopMonitorado;
		public MonitoracaoEventosArgs(Drabevex.KFaixaDrabevex fopMonitorado) 
		{
			m_fopMonitorado = fopMonitorado.Clone();
		}

		public Drabevex.KFaixaDrabevex DrabevexsMonitorados
		{
			get
			{
				return this.m_fopMonitorado.Clone();
			}
		}
	}
}
