/*
 * Creates a new instruction object for a given id. Ids with their own class get that subclass,
 * built by its parameterless constructor with default operands. LAI and every other id get a plain
 * KInstrucao carrying the id.
 */
using PelvaBex.ReferenciaCruzada;


namespace PelvaBex.Compilador_Ladder
{
	public class KInstrucaoFactory
    {
        /// <summary>
        /// Never returns null, because the default branch covers every id that is not listed.
        /// </summary>
        public static KInstrucao CriarCInstrucao( KInstrucao.IdInstrucao idInstrucao )
        {
            KInstrucao pInstrucao = null;

            switch ( idInstrucao )
            {
                case KInstrucao.IdInstrucao.MOT:
                    pInstrucao = new KInstrucaoMOT();
                    break;
                case KInstrucao.IdInstrucao.CAB:
                    pInstrucao = new KInstrucaoCAB();
                    break;
                case KInstrucao.IdInstrucao.CHF:
                    pInstrucao = new KInstrucaoCHF();
                    break;
                case KInstrucao.IdInstrucao.CHP:
                    pInstrucao = new KInstrucaoCHP();
                    break;
                case KInstrucao.IdInstrucao.LTH:
                    pInstrucao = new KInstrucaoLTH();
                    break;
                case KInstrucao.IdInstrucao.LTR:
                    pInstrucao = new KInstrucaoLTR();
                    break;
                case KInstrucao.IdInstrucao.ECH:
                    pInstrucao = new KInstrucaoECH();
                    break;
                case KInstrucao.IdInstrucao.ECR:
                    pInstrucao = new KInstrucaoECR();
                    break;
                
                case KInstrucao.IdInstrucao.LAI:
                default:
                    pInstrucao = new KInstrucao(idInstrucao);
                    break;
            }

            return pInstrucao;
        }
    }
}
