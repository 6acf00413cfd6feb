/*
 * Keeps the names of fieldbus modules in order and converts them to and from a binary register: a
 * two-byte count, high byte first, ten reserved bytes, then each name as a length byte followed by
 * one byte per character. Names are added with AdicionarModulo and cleared with LimparLista, and
 * DesmontaRegistro replaces the whole list from the buffer.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.Registros.ModCEstendido
{
    /// <summary>
    /// Classe que contem os elementos para o registo C2NomeMod compativel com a compilacao de profibus.
    /// </summary>
    public class KRegNomeModProfibus : KRegistro
    {
        /// <summary>
        /// Zero bytes after the count, written by MontaRegistro and skipped by DesmontaRegistro.
        /// </summary>
        static private readonly int NUM_BYTES_RESERVADOS = 10;

        /// <summary>
        /// Construtor
        /// </summary>
        public KRegNomeModProfibus()
        {
        }

        //
        // Métodos a serem sobre-escritos pelas classes filhas
        //

        /// <summary>
        /// Efetua a análise dos parâmetros contidos no registro
        /// </summary>
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
        }

        /// <summary>
        /// Calcula a referência cruzada para a classe/drabevex específico
        /// </summary>
        public override void ReferenciaCruzada(KXRefLista xrefLista)
        {
        }

        /// <summary>
        /// Substitui o drabevex.
        /// </summary>
        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
        }

        /// <summary>
        /// Retorna o Id do registro.
        /// </summary>
        /// <returns></returns>
        public override IDRegistrosModC GetIDRegistro()
        {
            return IDRegistrosModC.idRegNomeModulosProfibus;
        }
         
        //
        // Métodos para transferência de dados do Modulo C
        //

        /// <summary>
        /// Desmonta o registro a partir das informações in formato ST
        /// </summary>
        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            m_strANomeModulos.Clear();
            // The count is the number of names, not bytes: names "AB" and "C" are stored as 00 02,
            // ten zero bytes, 02 'A' 'B', 01 'C'.
            int iAuxTotalLen = (int)(((ushort)(pby[iPos] << 8) | pby[iPos + 1]));
            iPos += 2;
            int cnt = 0;
            iPos += NUM_BYTES_RESERVADOS;
            
            while (cnt < iAuxTotalLen)
            {
                // Each name starts with its length byte, so a name is 0 to 255 chars; a length of
                // 0 gives an empty name.
                int Len = (int)pby[iPos++];
                string nome = "";
                for (int i = 0; i < Len; i++)
                {
                    // Each byte becomes the char with the same code.
                    nome += (Convert.ToChar(pby[iPos]));
                    iPos++;
                }
                m_strANomeModulos.Add(nome);
                ++cnt;
            }

            return iPos;
        }

        /// <summary>
        /// Monta o registro contendo as informações e guarda estas na forma que é lida pelo ST
        /// </summary>
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // The buffer must have room for 12 bytes plus each name's length plus one.
            pby[iPos++] = (byte)(m_strANomeModulos.Count >> 8);
            pby[iPos++] = (byte)(m_strANomeModulos.Count);

            // Reservando posições a serem usadas no futuro
            for (int cnt = 0; cnt < NUM_BYTES_RESERVADOS; cnt++)
            {
                pby[iPos++] = 0;
            }

            // Percorrendo o ArrayList para colocar os valores no pby
            // de saída.

            foreach (string nome in m_strANomeModulos)
            {
                // Convert.ToByte throws OverflowException for a name longer than 255 chars.
                pby[iPos++] = Convert.ToByte(nome.Length);
                for (int cntByte = 0; cntByte < nome.Length; cntByte++)
                {
                    // It also throws OverflowException for a char above code 255, so names must
                    // use only chars 0 to 255.
                    pby[iPos++] = Convert.ToByte(nome[cntByte]);
                }
            }

            return iPos;

        }

        /// <summary>
        /// Limpa a string da lista
        /// </summary>
        public void LimparLista()
        {
            m_strANomeModulos.Clear();
        }

        /// <summary>
        /// Adiciona um nome de modulo na lista
        /// </summary>
        public void AdicionarModulo(string strNomeModulo)
        {
            m_strANomeModulos.Add(strNomeModulo);            
        }

        /// <summary>
        /// Retorna o nome do Modulo contido na posicao i
        /// </summary>
        public string GetNomeModulo(int i)
        {
            // An index past the end gives an empty string; a negative one still reaches the
            // StringCollection indexer, which throws ArgumentOutOfRangeException.
            if (i >= m_strANomeModulos.Count)
            {
                return ("");
            }
            return ((string)m_strANomeModulos[i]);
        }

        public override KRegistro Clone()
        {
            // MemberwiseClone would leave the clone sharing m_strANomeModulos with the copied
            // register, so the clone gets its own copy of the names.
            KRegNomeModProfibus clone = (KRegNomeModProfibus)this.MemberwiseClone();
            clone.m_strANomeModulos = new StringCollection();
            foreach (string nome in m_strANomeModulos)
            {
                clone.m_strANomeModulos.Add(nome);
            }
            return (KRegistro)(clone);
        }


        ///////////////////////////////////////////////
        //
        // Variaveis da Classe
        ///////////////////////////////////////////////

        // A lista abaixo poderia ser um ponteiro para os Nomes dos CInstrumentLista.
        // Mais optamos por fazer uma cópia em virtude do objeto KInstrumentLista, na 
        // fase de execução, receber um novo modulo compilado (nesse caso poderia ficar
        // o endereco do nome do modulo antigo, da instrumentLista. No entanto, como o objeto
        // KRegNomeModProfibus sera apenas usado para compilar o modulo, optamos por essa abordagem
        // mais simples
        private StringCollection m_strANomeModulos = new StringCollection();
    }
}
