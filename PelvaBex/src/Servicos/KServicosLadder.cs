/*
 * Collects every ladder instruction occurrence in a project into one list by running
 * BuscaInstrucao on each ladder module. Modules of other types are skipped, and the result is
 * always true.
 */
using PelvaBex.ModuloSW;
using PelvaBex.ReferenciaCruzada;


namespace PelvaBex.Servicos
{
  public class KServicosLadder
	{
		public KServicosLadder()
		{
		}

   
		public bool XrefInstrucao(KProjeto projeto, KXRefLista lista)
		{
			
      KModulo modulo = null;
			foreach(string strPath in projeto.GetListaModulos())
			{
				modulo = null;
				projeto.GetModulo(strPath, out modulo);

        KModuloLadder modLadder = modulo as KModuloLadder;
        if(modLadder != null)
        {
          modLadder.BuscaInstrucao(lista);
        }
			}
			return true;
		}

	}
}
