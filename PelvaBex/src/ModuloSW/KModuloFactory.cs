/*
 * Builds the module object that matches a module kind and language. It also opens a module file in
 * two steps. First a generic assembly module reads the file's header to learn the kind, language
 * and assembly type. Then the matching object is created and the same file is read again into it.
 * All creation goes through the three-argument Criar, which also stamps the requested kind and
 * language onto the new object.
 */
namespace PelvaBex.ModuloSW
{
    public class KModuloFactory
    {
        public KModuloFactory()
        {
        }

        /// <summary>
        /// Defaults the assembly type to taAssembly, so an Assembly-language module made here is
        /// always a KModuloAssembly and never a KModuloST.
        /// </summary>
        public KModulo Criar(KModulo.TipoModulo tmTipo,KModulo.TipoLinguagem tlTipo)
        {
            return this.Criar(tmTipo, tlTipo, Footer.KRegFtStatus.TipoAssembly.taAssembly);
        }

        public KModulo Criar(  KModulo.TipoModulo tmTipo
                             , KModulo.TipoLinguagem tlTipo
                             , Footer.KRegFtStatus.TipoAssembly taTipo )
        {
            KModulo krmodTemp = null;

            // Configuration kinds ignore the language. Execution, procedure and function kinds
            // pick the class by language. A language with no case leaves krmodTemp null, so null
            // is returned.
            switch (tmTipo)
            {
                case KModulo.TipoModulo.Configuracao:
                    krmodTemp = new KModuloConfiguracao();
                    break;
                case KModulo.TipoModulo.ConfigurcaoEstendido:
                    krmodTemp = new KModuloConfigEstendido();
                    break;
                case KModulo.TipoModulo.Execucao:
                case KModulo.TipoModulo.Procedimento:
                case KModulo.TipoModulo.Funcao:
                    switch (tlTipo)
                    {
                        case KModulo.TipoLinguagem.Ladder:
                            krmodTemp = new KModuloLadder();
                            break;
                        case KModulo.TipoLinguagem.VHDL:
                            krmodTemp = new KModuloAssembly();
                            break;
                        case KModulo.TipoLinguagem.Assembly:
                            // Only the taST assembly type selects the structured-text module; any
                            // other value keeps the plain assembly module.
                            if ( taTipo == Footer.KRegFtStatus.TipoAssembly.taST )
                            {
                                krmodTemp = new KModuloST();
                            }
                            else
                            {
                                krmodTemp = new KModuloAssembly();
                            }
                            break;
                    }
                    break;

                default:
                    return null;
            }

            // The kind and language are stamped after construction, so every created module
            // reports the values it was requested with.
            if (krmodTemp != null)
            {
                krmodTemp.SetTipoLinguagem(tlTipo);
                krmodTemp.SetTipoModulo(tmTipo);
            }

            return krmodTemp;

        }

        public KModulo AbrirModulo(string strNomeModulo)
        {
            //
            // cria um modulo base para obter os tipos de módulo
            //

            KModuloAssembly kmas = new KModuloAssembly();

            // The generic module is used only to read the header. The file is opened a second time
            // by the specific object, so it must still be readable for that second read.
            kmas.Abrir( strNomeModulo);

            KModulo.TipoModulo tm = kmas.GetTipoModulo();
            KModulo.TipoLinguagem tl = kmas.GetTipoLinguagem();
            Footer.KRegFtStatus.TipoAssembly ta = kmas.GetTipoAssembly();

            //
            // cria o tipo correspondente
            //

            KModulo kmod = Criar(tm, tl, ta );
            if (kmod == null)
            {
                return null;
            }

            //
            // abre o módulo correspondente
            //

            kmod.Abrir(strNomeModulo);

            return kmod;


        }
    }
}
