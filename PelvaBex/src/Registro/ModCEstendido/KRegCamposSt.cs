/*
 * Holds the text fields of an operator display as columns of lines and converts them to and from a
 * binary register, or loads them from a tab-separated text file. Each CCampo is one column,
 * holding its lines and the length of its longest one, which MontaRegistro uses as the fixed width
 * every line of that column is padded to. DesmontaRegistro reads back the same layout: field
 * count, reserved block, a three-byte entry per field with offset and width, then the padded text.
 */
using System;
using System.IO;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;
using PelvaBex.Registro.ModuloC;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

namespace PelvaBex.Registro.ModCEstendido
{
    /// <summary>
    /// KRegCamposSt
    /// </summary>
    public class KRegCamposSt : KRegistro
    {
        /// <summary>
        /// Zero bytes written after the field count and skipped when reading.
        /// </summary>
        static private readonly byte RESERVA_REG_NAVEGACAO_ST = 58;
        private class CCampo
        {
            private int m_iAMaiorTexto;
            private StringCollection m_strACampos = new StringCollection();

            public CCampo()
            {
                m_iAMaiorTexto = 0;
            }
            public int GetQtdLinhas()
            {
                return m_strACampos.Count;
            }
            public int GetMaiorTexto()
            {
                return m_iAMaiorTexto;
            }
            public string GetElem(int iLinha)
            {
                if (iLinha >= m_strACampos.Count)
                {
                    return "";
                }
                return (((string)m_strACampos[iLinha]));
            }
            /// <summary>
            /// Empty text is ignored; otherwise empty lines are added up to iLinha and the text
            /// appended, so with 2 lines stored, iLinha 4 adds two empty lines and puts the text at
            /// index 4. An iLinha below the count still appends at the end.
            /// </summary>
            public bool SetElem(int iLinha, string strTexto)
            {
                if (strTexto != "")
                {
                    for (int x = m_strACampos.Count; x < iLinha; x++)
                    {
                        m_strACampos.Add("");
                    }
                    m_strACampos.Add(strTexto);
                    if (strTexto.Length > m_iAMaiorTexto)
                    {
                        m_iAMaiorTexto = strTexto.Length;
                    }
                }
                return true;
            }
            /// <summary>
            /// MemberwiseClone shares m_strACampos with the copied object, so lines added through
            /// either one show in both.
            /// </summary>
            public CCampo Clone()
            {
                CCampo ncampo = (CCampo)this.MemberwiseClone();
                return (ncampo);
            }
        };

        public KRegCamposSt()
        {
        }

        public int GetQtdCampos()
        {
            return m_lstCampos.Count;
        }

        public int GetMaiorTexto(int iCol)
        {
            if (iCol >= m_lstCampos.Count)
            {
                return 0;
            }
            return (((CCampo)(m_lstCampos[iCol])).GetMaiorTexto());
        }

        public int GetQtdLinhas(int iCol)
        {
            if (iCol >= m_lstCampos.Count)
            {
                return 0;
            }
            return (((CCampo)(m_lstCampos[iCol])).GetQtdLinhas());
        }

        private string GetElem(int iLin, int iCol)
        {
            if (iCol >= m_lstCampos.Count)
            {
                return "";
            }
            return (((CCampo)(m_lstCampos[iCol])).GetElem(iLin));
        }

        /// <summary>
        /// The column list grows to iCol + 1 before the empty-text check, so even rejected empty
        /// text adds columns.
        /// </summary>
        private bool SetElem(int iLin, int iCol, string strTexto)
        {
            if (iCol >= m_lstCampos.Count)
            {
                CCampo campo = new CCampo();
                for (int x = m_lstCampos.Count; x < iCol + 1; x++)
                {
                    m_lstCampos.Add(campo.Clone());
                }
            }
            if (strTexto == "")
            {
                return false;
            }
            return (((CCampo)(m_lstCampos[iCol])).SetElem(iLin, strTexto));
        }

        // Métodos a serem sobre-escritos pelas classes filhas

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

        public override IDRegistrosModC GetIDRegistro()
        {
            return IDRegistrosModC.idRegC2CamposIxmeria;
        }

        //
        // Métodos para transferência de dados do Modulo C
        //

        /// <summary>
        /// Desmonta o registro a partir das informações em formato ST
        /// </summary>
        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            m_lstCampos.Clear();
            // The register length sits in the two bytes before iPos, high byte first, so iPos must
            // be at least 2; it covers the count bytes, reserved block, field table and text.
            int tamBytes = (pby[iPos - 2] << 8) + pby[iPos - 1];
            // Field count, high byte first; more than MAX_CAMPOS throws InvalidDataException.
            ushort registrosTotais = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
            if (registrosTotais > KRegCamposSt.MAX_CAMPOS)
            {
                throw new InvalidDataException("Quantidade de campos inválida no registro");
            }
            iPos += 2;
            iPos += RESERVA_REG_NAVEGACAO_ST;
            // Each field's table entry is three bytes: a two-byte offset into the text area, high
            // byte first, then a one-byte width.
            if (iPos + 3 * registrosTotais > pby.Length)
            {
                throw new InvalidDataException("Tamanho do registro inválido");
            }
            // The spare slots leave room for the end value of the last field, written at index
            // registrosTotais.
            int[] iMaiorIndice = new int[KRegCamposSt.MAX_CAMPOS + 5];
            int[] iInicCampo = new int[KRegCamposSt.MAX_CAMPOS + 5];
            for (int x = 0; x < registrosTotais; x++)
            {
                iInicCampo[x] = (pby[iPos] << 8) + pby[iPos + 1];
                iPos += 2;
                iMaiorIndice[x] = (int)(pby[iPos++]);
            }
            for (int i = 0; i < registrosTotais; i++)
            {
                CCampo campo = new CCampo();
                // Analisar o número de campos adicionais. Para o último elemento tem que
                // subtratir do tamanho total da parte de dados (bytes) o indice e o tamanho
                // da reserva, para saber o tamanho da área contida do último campo
                if (i == registrosTotais - 1)
                {
                    // The text area ends at the length minus reserved block, table and count
                    // bytes: two fields of width 4 and 3 with 2 and 3 lines give length 2 + 58 + 6
                    // + 17 = 83, so the end is 17 and field 1, at offset 8, gets (17 - 8) / 3 = 3
                    // lines.
                    iInicCampo[i + 1] = tamBytes - RESERVA_REG_NAVEGACAO_ST - 3 * registrosTotais - 2;
                }
                // A field of width 0 reads no bytes and adds an empty entry, keeping later indices.
                if (iMaiorIndice[i] != 0) // tem que armazenar dados
                {
                    // Bytes are read in sequence from iPos, so the offsets must describe fields
                    // stored back to back.
                    int qtdLinhas = (iInicCampo[i + 1] - iInicCampo[i]) / iMaiorIndice[i];
                    if (qtdLinhas > 0 && iPos + qtdLinhas * iMaiorIndice[i] > pby.Length)
                    {
                        throw new InvalidDataException("Tamanho do registro inválido");
                    }
                    for (int z = 0; z < qtdLinhas; z++)
                    {
                        string str = "";
                        for (int x = 0; x < iMaiorIndice[i]; x++)
                        {
                            // Each byte becomes the char with the same code; padding spaces stay
                            // in the text.
                            str += Convert.ToChar(pby[iPos]);
                            iPos++;
                        }
                        campo.SetElem(z, str);
                    }
                }
                m_lstCampos.Add(campo.Clone());
            }
            return iPos;
        }

        /// <summary>
        /// Monta o registro contendo as informações e guarda estas na forma que é lida pelo ST
        /// </summary>
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // Writes the field count and the reserved block; the register length that
            // DesmontaRegistro reads before iPos isn't written by this method.
            pby[iPos++] = (byte)((GetQtdCampos() & 0xFF00) >> 8);
            pby[iPos++] = (byte)(GetQtdCampos() & 0xFF);
            int x;
            for (x = 0; x < RESERVA_REG_NAVEGACAO_ST; x++)
            {
                pby[iPos++] = 0;
            }
            // Calcular o salto inicial
            int iInicioCampo = iPos;
            // Leaves each table entry's two offset bytes to be filled in later and writes its
            // width byte now.
            for (x = 0; x < GetQtdCampos(); x++)
            {
                iPos += 2;
                pby[iPos++] = ((byte)(GetMaiorTexto(x)));
            }
            ushort saltoCampo = 0;

            // Grava deslocamento e indice de cada campo
            for (int campo = 0; campo < GetQtdCampos(); campo++)
            {
                // Salvar a sequência de campos e preencher cada índice até o final da string de 
                // acordo com o maior índice encontrado para aquele campo.
                for (int linha = 0; linha < GetQtdLinhas(campo); linha++)
                {
                    string auxstr = GetElem(linha, campo);
                    int iAuxIndice = GetMaiorTexto(campo);
                    // A short line gets width spaces appended and only the first width chars are
                    // sent: "AB" at width 4 goes out as "AB" and two spaces.
                    if (auxstr.Length < iAuxIndice)
                    {
                        for (int xx = 0; xx < iAuxIndice; xx++)
                        {
                            auxstr += " ";
                        }
                    }
                    for (int c = 0; c < iAuxIndice; c++)
                    {
                        pby[iPos++] = (byte)auxstr[c];
                    }
                }
                // Offsets count from the start of the text area: the first field gets 0, and one
                // of width 4 with 2 lines puts the next at 8.
                pby[iInicioCampo++] = ((byte)((saltoCampo & 0xFF00) >> 8));
                pby[iInicioCampo++] = ((byte)(saltoCampo & 0xFF));
                iInicioCampo++;
                saltoCampo += (ushort)(GetMaiorTexto(campo) * GetQtdLinhas(campo));
            }
            return iPos;
        }

        public override KRegistro Clone()
        {
            KRegCamposSt clone = (KRegCamposSt)this.MemberwiseClone();
            // The clone gets its own ArrayList, but the CCampo objects in it are shared with the
            // copied register.
            clone.m_lstCampos = (ArrayList)m_lstCampos.Clone();
            return (KRegistro)(clone);
        }

        //
        // Métodos para carregar telas a partir dos arquivos
        //
        public bool ImportarArquivo(string strArq)
        {
            if (!File.Exists(strArq))
            {
                return (false);
            }
            FileStream fs;
            fs = new FileStream(strArq, FileMode.OpenOrCreate, FileAccess.Read);
            if (!fs.CanRead)
            {
                fs.Close();
                return (false);
            }
            StreamReader sr;
            sr = new StreamReader(fs, Encoding.Default);
            m_lstCampos.Clear();
            int iLinArq = 0;
            int iLinhaMem = 0;
            string strLinhaArquivo = " ";
            while (strLinhaArquivo != null)
            {
                strLinhaArquivo = sr.ReadLine();
                if (strLinhaArquivo == null)
                {
                    break;
                }
                // Only the first line is skipped; every later line is a row.
                if (iLinArq + 1 < 2)// linha vazia
                {
                    iLinArq++;
                }
                else
                {
                    // Drops the piece before the first tab, so columns start with the second
                    // piece.
                    importarLinha(ref strLinhaArquivo);
                    // SetElem grows the column list even for empty pieces, so one row leaves
                    // MAX_CAMPOS columns, most of them empty, and a column that gets text after
                    // rows without any is given empty lines for those rows.
                    for (int iAColuna = 0; iAColuna < MAX_CAMPOS; iAColuna++)
                    {
                        string strAuxCampo = importarLinha(ref strLinhaArquivo);
                        // Converte os caracteres especiais
                        string strAuxCampoPrint = "";
                        for (int x = 0; x < strAuxCampo.Length; x++)
                        {
                            // Char 176 is replaced by char 223 before storing.
                            if (strAuxCampo[x] == ((char)176))
                            {
                                strAuxCampoPrint += ((char)223);
                            }
                            else
                            {
                                strAuxCampoPrint += strAuxCampo[x];
                            }
                        }
                        strAuxCampo = strAuxCampoPrint;
                        // Inclui o campo do arquivo
                        SetElem(iLinhaMem, iAColuna, strAuxCampo);
                    }
                    iLinhaMem++;
                    iLinArq++;

                    // Fails on the 1501st row, when the counter passes MAX_LINHAS_POR_CAMPO,
                    // returning false with the rows read so far cleared.
                    if (iLinhaMem > MAX_LINHAS_POR_CAMPO)
                    {
                        m_lstCampos.Clear();
                        fs.Close();
                        return (false);
                    }
                }
            }
            fs.Close();
            return (true);
        }

        /// <summary>
        /// Returns the text before the next tab and cuts it and the tab off the line; with no tab
        /// it returns the rest of the line and leaves the line empty: a line
        /// a TAB b TAB c gives a, b, then c.
        /// </summary>
        private string importarLinha(ref string strLinhaArquivo)
        {
            int iLength = strLinhaArquivo.Length;
            int iPosTab = strLinhaArquivo.IndexOf('\t');
            if (iPosTab == -1)
            {
                string strResto = strLinhaArquivo;
                strLinhaArquivo = "";
                return (strResto);
            }
            string strAuxCampo = strLinhaArquivo.Substring(0, iPosTab);
            strLinhaArquivo = strLinhaArquivo.Substring(iPosTab + 1, iLength - iPosTab - 1);
            return (strAuxCampo);
        }

        static private readonly byte MAX_CAMPOS = 255;
        static private readonly ushort MAX_LINHAS_POR_CAMPO = 1500;
        private ArrayList m_lstCampos = new ArrayList();
    }
}
