/*
 * Maps a CPU model name to fragments of assembler header text, each built from EQU directives
 * ending in CRLF. CodigoCPU gives the model's identification line, DefinesCPU its block of address
 * and type definitions, and VersaoMinimaCPU its minimum firmware version line. The three lookups
 * share no state, so a caller can join their results in any order. Each one throws
 * ArgumentException for a name it does not recognise.
 */
using System;

namespace CompiladorASM.Processador
{
    /// <summary>
    /// All members are static; an instance carries no state.
    /// </summary>
    public class ModeloUCP
    {
        public ModeloUCP() {}

        /// <summary>
        /// Returns one "UCP EQU" line for the model. This is the only lookup that accepts the
        /// PO3042 to PO3342 names.
        /// </summary>
        public static string CodigoCPU(string strNomeUcp)
        {
            // Matching is exact and case-sensitive, so "al-2004" or a name with trailing spaces
            // falls to the default branch. A null name also falls to default.
            switch (strNomeUcp)
            {
                case "AL-2004":
                    return "UCP                         EQU         024H \r\n";
                case "PO3042":
                    return "UCP                         EQU         0C0H \r\n";
                case "PO3142":
                    return "UCP                         EQU         0C1H \r\n";
                case "PO3242":
                    return "UCP                         EQU         0C2H \r\n";
                case "PO3342":
                    return "UCP                         EQU         0C3H \r\n";
                default:
                    // The exception carries no message, so callers cannot tell from it which name
                    // was rejected.
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only "AL-2004" is matched here. A PO model name that CodigoCPU accepts still throws
        /// here, so the full header can be built only for AL-2004.
        /// </summary>
        public static string DefinesCPU(string strNomeUcp)
        {
            switch (strNomeUcp)
            {
                case "AL-2004":
                    return DefinesAL2004;
            }
            // Reached for null and for every name but "AL-2004".
            throw new ArgumentException();
        }

        /// <summary>
        /// Returns a single "VERSAO_MINIMA EQU" line, with the same set of accepted names as
        /// DefinesCPU.
        /// </summary>
        public static string VersaoMinimaCPU(string strNomeUcp)
        {
            switch (strNomeUcp)
            {
                case "AL-2004":
                    return "VERSAO_MINIMA               EQU        0210H \r\n";
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Set once when the class is first used. It begins with a NAME directive, then one EQU
        /// line per symbol, each ending in CRLF, so it can be joined with the other header lines
        /// directly.
        /// </summary>
        public static readonly string DefinesAL2004 = "NAME F_ESQUELETO  \r\n;;Defines AL-2004 \r\n;;============================================================================== \r\nPTR_MEM                     EQU     00:0280H   \r\nPTR_FLU                     EQU     00:0288H   \r\nSEG_MEM                     EQU     00:0282H   \r\nSEG_FLU                     EQU     00:028AH   \r\nSEG_INT                     EQU     00:028EH   \r\nSEG_DEC                     EQU     00:0286H   \r\nIMAGEM_E_S                  EQU     00:0020H   \r\nIMAGEM_AUX                  EQU     00:0320H   \r\nDIR_TAB                     EQU     00:3800H   \r\nPOS_TAB                     EQU     00:3900H   \r\nEND_TAB_H                   EQU     00:3A00H   \r\nEND_TAB_L                   EQU     00:3B00H   \r\nEND_TAB                     EQU     00:3C00H   \r\nDIR_SEG_MEM                 EQU     00:2402H   \r\nDIR_SEG_INT                 EQU     00:240AH   \r\nDIR_SEG_FLU                 EQU     00:2422H   \r\nDIR_SEG_E_S                 EQU     00:2442H   \r\nDIR_SEG_AUX                 EQU     00:244AH   \r\nDIR_LIM_MEM                 EQU     00:2404H   \r\nDIR_LIM_INT                 EQU     00:240CH   \r\nDIR_LIM_FLU                 EQU     00:2424H   \r\nDIR_LIM_E_S                 EQU     00:2444H   \r\nDIR_LIM_AUX                 EQU     00:244CH   \r\nTIPO_MEM                    EQU          00H   \r\nTIPO_INT                    EQU          01H   \r\nTIPO_FLU                    EQU          04H   \r\nTIPO_E_S                    EQU          08H   \r\nTIPO_AUX                    EQU          09H   \r\nTIPO_KM                     EQU          10H   \r\nTIPO_KI                     EQU          11H   \r\nTIPO_KF                     EQU          14H   \r\nTIPO_TM                     EQU          20H   \r\nTIPO_TI                     EQU          21H   \r\nTIPO_TF                     EQU          24H   \r\nNUM_OCTETOS_E_S             EQU          256   \r\nNUM_OCTETOS_AUX             EQU          512   \r\nBUFFER_APLICATIVO           EQU     00:1000H   \r\nASSEMBLY                    EQU          08H   \r\nREG_COMPAR                  EQU     00:0232H   \r\nVERSAO_CPU_HIG              EQU        00FFH   \r\nVERSAO_CPU_LOW              EQU        0088H   \r\nFLG_TEMPO                   EQU     00:02E0H   \r\n";
    }
}
