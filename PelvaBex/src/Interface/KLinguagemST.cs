/*
 * Link between the kernel and the Structured Text compiler. GerarModuloPara80251 compiles one
 * module's source with CompiladorST into a CodigoIntermediarioASM, writes the 80251 assembly text
 * with GerarFonteAsm and hands it to the assembler, whose bytes become the module's code. A source
 * with errors still gives code: GerarFonteAsm then writes the error body. The result object only
 * holds what KModuloST reads back: the code bytes, the errors, whether there were none, and the
 * symbol table of the compilation.
 */
using Drabevex;

using LinguagemST;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Util;

using CompiladorASM;

namespace Interface
{
    public class KLinguagemST
    {
        private byte[]    m_byACodigoBinario;
        private Erro[]    m_AErros;
        private bool      m_isCompilacaoOK;
        private Simbolo[] m_ASimbolos;

        private KLinguagemST()
        {
        }

        /// <summary>
        /// The diagnostic operand and the three temporary start operands go to the 80251 back end,
        /// which places its own four scratch variables of each kind from those starts; it takes no
        /// quantities, so the configured ones (0 for a disabled range) are not passed on.
        /// </summary>
        public static KLinguagemST GerarModuloPara80251(string strNomeModulo, string strCodigoFonte,
            string strNomeCpu, bool ehModuloFuncao, KDrabevex operDiagnostico,
            KDrabevex operMTemporario, KDrabevex operITemporario, KDrabevex operFTemporario,
            int qtdOperMTemporarios, int qtdOperITemporarios, int qtdOperFTemporarios)
        {
            KLinguagemST lingST = new KLinguagemST();
            TipoCpu tipoCpu = TipoCpu.GetCpu(strNomeCpu);

            CodigoIntermediarioASM codigoASM = new CodigoIntermediarioASM(strNomeModulo, tipoCpu,
                operDiagnostico, operMTemporario, operITemporario, operFTemporario, ehModuloFuncao);
            CompiladorST compilador = new CompiladorST();
            ListaDeErros erros = compilador.Compilar(strNomeModulo, strCodigoFonte, tipoCpu,
                ehModuloFuncao, codigoASM);

            lingST.m_AErros = erros.GetErros();
            lingST.m_isCompilacaoOK = (erros.QuantidadeDeErros == 0);
            lingST.m_ASimbolos = compilador.GetSimbolos();
            lingST.m_byACodigoBinario = Montador80251.Montar(codigoASM.GerarFonteAsm());
            return lingST;
        }

        public byte[] CodigoBinario
        {
            get { return m_byACodigoBinario; }
        }

        public Erro[] ErrosCompilacao
        {
            get { return m_AErros; }
        }

        public bool IsCompilacaoOK
        {
            get { return m_isCompilacaoOK; }
        }

        public Simbolo[] Simbolos
        {
            get { return m_ASimbolos; }
        }
    }
}
