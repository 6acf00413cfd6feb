/*
 * Keeps controller tags in an ordered list: AddTag appends, GetQtdOcorrencias counts and
 * GetOcorrencia reads by zero-based position. Each TagMtool is a plain holder of tag name,
 * description, operand, IEC data type and IEC category, with no checks on the values set.
 */
using System.Collections;

namespace LinguagemST.CommonST
{
    public class CommonST
    {
        public CommonST()
        {
        }
    }
    public class ListaDeTags
    {
        /// <summary>
        /// An untyped list, but AddTag stores only TagMtool references or null, so the as cast on
        /// reading never discards another type.
        /// </summary>
        private ArrayList m_lista = new ArrayList();
        public void AddTag(TagMtool tag)
        {
            m_lista.Add(tag);
        }
        public int GetQtdOcorrencias()
        {
            return m_lista.Count;
        }
        /// <summary>
        /// Valid i runs from 0 to GetQtdOcorrencias() - 1; outside that range ArrayList throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public TagMtool GetOcorrencia(int i)
        {
            return m_lista[i] as TagMtool;
        }
    }

    public class TagMtool
    {
        private string m_strTag;
        private string m_strDescricao;
        private Drabevex.KDrabevex m_operTag;
        private LinguagemST.Simbolos.IecDataType m_IecDataType;
        private IecCategoria m_IecCategoria;
        /// <summary>
        /// Every field keeps its default value until it is assigned through its property.
        /// </summary>
        public TagMtool()
        {
            ;
        }
        public string Tag
        {
            get
            {
                return m_strTag;
            }
            set
            {
                m_strTag = value;
            }
        }
        public string Descricao
        {
            get
            {
                return m_strDescricao;
            }
            set
            {
                m_strDescricao = value;
            }
        }
        public Drabevex.KDrabevex Drabevex
        {
            get
            {
                return m_operTag;
            }
            set
            {
                m_operTag = value;
            }
        }
        public LinguagemST.Simbolos.IecDataType TipoIEC
        {
            get
            {
                return m_IecDataType;
            }
            set
            {
                m_IecDataType = value;
            }
        }
        public IecCategoria CategoriaIEC
        {
            get
            {
                return m_IecCategoria;
            }
            set
            {
                m_IecCategoria = value;
            }
        }
    }
}
