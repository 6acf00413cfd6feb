/*
 * A slave slot of the point bus as the GBL files and Ponto\DescrPto.Mod describe it; the kernel
 * uses only its kind of module, analog or digital, which DescrPto.Mod stores as the number of the
 * member (AnaDigi=0 analog, AnaDigi=1 digital).
 */
namespace PelvaBex.Registro.ModuloC
{
	public class KSlotEscravoGBL
	{
		public enum TipoAnaDig
		{
			analogico,
			digital
		};
	}
}
