/*
 * Keeps one process-wide registry of device skin files, with one folder per product family under
 * the directory that holds the running assembly. The first GetInstance call scans each family
 * folder and asks CSkinArquivo for every file's device names and IDs. It stores one entry per
 * device in an in-memory list. GetDispositivo searches that list by family plus ID or name, then
 * loads the device from the recorded file. GetListaDispositivos, InstalarSkin and IsSkinInstalado
 * work on the folders directly, and the list is built once, so InstalarSkin does not add to it.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using Skin;
using System.Reflection;

namespace PelvaBex.Projeto_Kernel
{
    public class KArquivosSkin
    {
        /// <summary>
        /// indefinido is the default family of a new entry, and getPathArquivos returns null for
        /// it.
        /// </summary>
        public enum TipoArq
        {
            indefinido,
            Grano,
            HardFlex,
            Ixmeria,
            ModuloF
        };

        /// <summary>
        /// These folders are relative; getPathArquivos appends them to m_strPathMtool and adds a
        /// trailing backslash.
        /// </summary>
        private static readonly string DIRETORIO_GRANO = @"Skin\Grano";
        private static readonly string DIRETORIO_HARDFLEX = @"Skin\HardFlex";
        private static readonly string DIRETORIO_IXMERIA = @"Skin\OEM-S";
        private static readonly string DIRETORIO_MODULO_F = @"Skin\ModuloFuncao";

        /// <summary>
        /// Each entry stands for one device inside a skin file, so a file that declares three
        /// devices yields three entries that share m_strArqSkin.
        /// </summary>
        private class KUnidadeDispositivoSkin
        {
            public string m_strNomeDispositivo;
            public ushort m_wIDDispositivo;
            public TipoArq m_tipo;
            public string m_strArqSkin;

            public KUnidadeDispositivoSkin()
            {
                m_tipo = TipoArq.indefinido;
                // 0xffff is the largest ushort; preencheListaTipo always overwrites it with the ID
                // read from the file.
                m_wIDDispositivo = 0xffff;
            }
        }

        /// <summary>
        /// Holds KUnidadeDispositivoSkin items, is filled once by preencheListaRapida, and is
        /// searched linearly by both GetDispositivo overloads.
        /// </summary>
        private ArrayList m_AListaRapidaSkin = new ArrayList();

        private string m_strPathMtool;
        private static KArquivosSkin gerenciador;


        private KArquivosSkin()
        {
            // pega o path do programa
            Module[] modules = Assembly.GetExecutingAssembly().GetModules();
            // The first module's fully qualified path gives the assembly's folder; the trailing
            // backslash added below lets folder names be joined by plain concatenation.
            string strArq = modules[0].FullyQualifiedName;
            strArq = Path.GetDirectoryName(strArq);
            m_strPathMtool = strArq + "\\";
        }

        public static KArquivosSkin GetInstance()
        {
            // The folder scan runs until one call completes it; later calls return the same
            // instance and its list.
            if (gerenciador == null)
            {
                KArquivosSkin novo = new KArquivosSkin();
                novo.preencheListaRapida();
                gerenciador = novo;
            }

            return gerenciador;
        }

        /// <summary>
        /// The first entry that matches both family and ID is used. If CSkinArquivo cannot load
        /// that device, an exception is thrown and no other entry is tried. If nothing matches, the
        /// result is null.
        /// </summary>
        public CSkinDispositivo GetDispositivo(TipoArq tipo, ushort wID)
        {
            KUnidadeDispositivoSkin unidSkinAux;
            CSkinDispositivo dispositivoSkin = null;

            IEnumerator ieUnSkin = m_AListaRapidaSkin.GetEnumerator();
            while (ieUnSkin.MoveNext())
            {
                unidSkinAux = (KUnidadeDispositivoSkin)(ieUnSkin.Current);
                if (unidSkinAux.m_wIDDispositivo == wID &&
                    unidSkinAux.m_tipo == tipo)
                {
                    if (CSkinArquivo.GetInstance().GetDispositivo(unidSkinAux.m_strArqSkin,
                        wID, out dispositivoSkin))
                        return dispositivoSkin;
                    else
                        throw new Exception("Erro com arquivos skin.");
                }
            }
            return dispositivoSkin;
        }

        /// <summary>
        /// Works like the ID overload, but the name is compared with ==, which is an exact,
        /// case-sensitive match.
        /// </summary>
        public CSkinDispositivo GetDispositivo(TipoArq tipo, string strNome)
        {
            KUnidadeDispositivoSkin unidSkinAux;
            CSkinDispositivo dispositivoSkin = null;

            IEnumerator ieUnSkin = m_AListaRapidaSkin.GetEnumerator();
            while (ieUnSkin.MoveNext())
            {
                unidSkinAux = (KUnidadeDispositivoSkin)(ieUnSkin.Current);
                if (unidSkinAux.m_strNomeDispositivo == strNome &&
                    unidSkinAux.m_tipo == tipo)
                {
                    if (CSkinArquivo.GetInstance().GetDispositivo(unidSkinAux.m_strArqSkin,
                        strNome, out dispositivoSkin))
                        return dispositivoSkin;
                    else
                        throw new Exception("Erro com arquivos skin.");
                }
            }
            return dispositivoSkin;
        }

        /// <summary>
        /// Returns bare file names, not paths. The match is a case-insensitive search for ".skin"
        /// anywhere in the name, so "a.skin.bak" is also listed. A missing folder gives an empty
        /// collection, and a null path is rejected by DirectoryInfo.
        /// </summary>
        private StringCollection getListaSkinsFiles(string strPath)
        {
            DirectoryInfo di = new DirectoryInfo(strPath);
            StringCollection strList = new StringCollection();

            if (di.Exists)
            {
                string strAux;

                FileInfo[] fi = di.GetFiles();
                foreach (FileInfo file in fi)
                {
                    strAux = file.Name.ToLower();
                    if (strAux.IndexOf(".skin") != -1)
                        strList.Add(file.Name);
                }
            }
            return strList;
        }


        /// <summary>
        /// Reads the skin files in the family folder on every call instead of using the cached
        /// list, so a skin installed after startup is included. Names repeated across files are
        /// kept.
        /// </summary>
        public StringCollection GetListaDispositivos(TipoArq tipo)
        {
            string strDir = getPathArquivos(tipo);
            StringCollection strCol = getListaSkinsFiles(strDir);
            string strPath;
            StringCollection retList = new StringCollection();

            // faz list de nomes de dispositivos.
            StringCollection strCollection;
            int i;
            foreach (string strNomeArq in strCol)
            {
                strPath = strDir + strNomeArq;
                strCollection = CSkinArquivo.GetInstance().GetListaDispositivo(strPath);
                for (i = 0; i < strCollection.Count; i++)
                {
                    retList.Add(strCollection[i]);
                }
            }

            return retList;
        }

        /// <summary>
        /// Copies the file into the family folder under its own file name and overwrites an
        /// existing copy. Any exception from the copy turns into false, and the cached list is left
        /// untouched.
        /// </summary>
        public bool InstalarSkin(TipoArq tipo, string strArq)
        {
            string dir = getPathArquivos(tipo);
            string strNomeArq = KProjeto.ExtraiNomeArquivo(strArq);

            try
            {
                File.Copy(strArq, dir + strNomeArq, true);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// strNomeArq is expected without an extension: for "X" the check is on
        /// &lt;folder&gt;X.skin.
        /// </summary>
        public bool IsSkinInstalado(TipoArq tipo, string strNomeArq)
        {
            string strDir = getPathArquivos(tipo);
            if (File.Exists(strDir + strNomeArq + ".skin"))
                return true;

            return false;
        }

        private string getPathArquivos(TipoArq tipo)
        {
            string strSkinDir;
            switch (tipo)
            {
                case TipoArq.Grano:
                    strSkinDir = DIRETORIO_GRANO;
                    break;
                case TipoArq.HardFlex:
                    strSkinDir = DIRETORIO_HARDFLEX;
                    break;
                case TipoArq.Ixmeria:
                    strSkinDir = DIRETORIO_IXMERIA;
                    break;
                case TipoArq.ModuloF:
                    strSkinDir = DIRETORIO_MODULO_F;
                    break;
                // indefinido, or any value outside the four families, gives no folder.
                default:
                    return null;
            }
            // pega o caminho de acordo com o tipo
            string strDir;
            strDir = (m_strPathMtool + strSkinDir + "\\").Replace('\\', Path.DirectorySeparatorChar);
            return strDir;
        }

        private void preencheListaRapida()
        {
            preencheListaTipo(TipoArq.Grano);
            preencheListaTipo(TipoArq.HardFlex);
            preencheListaTipo(TipoArq.ModuloF);
            preencheListaTipo(TipoArq.Ixmeria);
        }

        /// <summary>
        /// For each file, the name list and the ID list are paired by index: names [A, B] with IDs
        /// [1, 2] give the entries (A, 1) and (B, 2). Lists of unequal length throw with the file
        /// path and stop the scan.
        /// </summary>
        private void preencheListaTipo(TipoArq tipo)
        {
            string strDir = getPathArquivos(tipo);
            StringCollection oficialStrCol = getListaSkinsFiles(strDir);

            StringCollection strSkins = null;
            ArrayList idSkins = null;

            // faz list de nomes de dispositivos.
            string strPath;
            foreach (string strNomeArq in oficialStrCol)
            {
                strPath = strDir + strNomeArq;
                strSkins = CSkinArquivo.GetInstance().GetListaDispositivo(strPath);
                idSkins = CSkinArquivo.GetInstance().GetListaIDDispositivos(strPath);
                if (strSkins.Count != idSkins.Count)
                {
                    string strMsg;
                    strMsg = String.Format("O arquivo skin {0} possui problemas", strPath);
                    throw new Exception(strMsg);
                }

                for (int i = 0; i < strSkins.Count; i++)
                {
                    KUnidadeDispositivoSkin dispSkinAux = new KUnidadeDispositivoSkin();
                    dispSkinAux.m_strArqSkin = strPath;
                    dispSkinAux.m_strNomeDispositivo = strSkins[i];
                    // The ArrayList holds boxed values, and this unboxing cast succeeds only if
                    // each stored item is exactly a ushort.
                    dispSkinAux.m_wIDDispositivo = (ushort)(idSkins[i]);
                    dispSkinAux.m_tipo = tipo;
                    m_AListaRapidaSkin.Add(dispSkinAux);
                }
            }
        }

    }
}
