/*
 * Signature of KFilaMonitoracao.EventoAtualizarJanelas: raised on the polling thread after each
 * request is read, with the operand range just polled.
 */
namespace PelvaBex.Comunicacao
{
	public delegate void EventoDrabevexMonitorado(object sender, MonitoracaoEventosArgs e);
}
