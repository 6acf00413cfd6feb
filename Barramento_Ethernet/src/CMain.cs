/*
 * Chooses the mode from the argument count, matching BACK case-insensitively. Three arguments
 * ending in BACK run the background setup without a bus layout, and five ending in BACK run it
 * with one. Any other five arguments open the form; every other count does nothing.
 */
using System;
using System.Windows.Forms;


namespace Barramento_Ethernet
{
    public class CMain
    {
        public CMain()
        {
        }
    [STAThread]
    static void Main(string[] listaParams)
    {
        if ((listaParams.Length == 3) && (listaParams[2].ToUpper() == "BACK".ToUpper()))
        {
            new CBackGroundMode(listaParams,true);
        }
        else if ((listaParams.Length == 5) && (listaParams[4].ToUpper() == "BACK".ToUpper()))
        {
            new CBackGroundMode(listaParams,false);
        }
        else if (listaParams.Length == 5)
        {
	         Application.Run(new frmPrincipal(listaParams));
        }
    }
}
}
