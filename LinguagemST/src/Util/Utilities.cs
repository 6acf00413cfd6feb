/*
 * Output helpers for the compiler. SimboloUtil builds an editor tree, with functions grouped under
 * a localized folder node and programs placed directly under the root. ErroUtil and TokenUtil each
 * overwrite a file with indented XML listing errors or tokens with their source coordinates.
 * Arquivos holds the file-name suffixes used for each output.
 */
using System.IO;
using System.Xml;
using System.Text;
using LinguagemST.Simbolos;
using LinguagemST.Erros;
using LinguagemST.Tokens;

namespace LinguagemST.Util
{
	public class Utilities
	{
		public class SimboloUtil
		{
            /// <summary>
            /// The symbol's name becomes the element name, so it must be a valid XML name. The
            /// declaration coordinate must be set, as it is for programs and functions.
            /// </summary>
            private static XmlElement CreateTreeViewLink(Simbolo simboloPou, XmlDocument xmlDoc)
            {
                XmlElement elementClone = (XmlElement) xmlDoc.CreateElement(simboloPou.Nome);
                elementClone.Attributes.Append(xmlDoc.CreateAttribute("Linha"));
                elementClone.Attributes.Append(xmlDoc.CreateAttribute("Coluna"));
                elementClone.Attributes["Linha"].Value = simboloPou.CoordDeclaracao.LinhaInicio.ToString();
                elementClone.Attributes["Coluna"].Value = simboloPou.CoordDeclaracao.ColunaInicio.ToString();

                return elementClone;
            }

            public static XmlDocument ConvertToEditorTreeView(Simbolo[] simbolos)
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement xmlElementTreeView = xmlDoc.CreateElement("TreeView");
                xmlDoc.AppendChild(xmlElementTreeView);

                XmlElement xmlElementDirFunctions = xmlDoc.CreateElement(CStringTable.GetInstance().GetString("IDS_FUNCOES"));
                xmlElementTreeView.AppendChild(xmlElementDirFunctions);

                // Symbols that are neither functions nor programs are skipped.
                foreach (Simbolo simbolo in simbolos)
                {
                    if (simbolo.EhFuncao)
                    {
                        XmlElement xmlElement = CreateTreeViewLink(simbolo, xmlDoc);
                        xmlElementDirFunctions.AppendChild(xmlElement);
                    }
                    else if (simbolo.EhPrograma)
                    {
                        XmlElement xmlElement = CreateTreeViewLink(simbolo, xmlDoc);
                        xmlElementTreeView.AppendChild(xmlElement);
                    }
                }
                return xmlDoc;
            }
		}

		public class ErroUtil
		{
			public static void ListarEmXml(Erro[] erros, string strNomeArquivo)
			{
				// The file is overwritten and written in the system's default encoding.
				using (StreamWriter textWriter = new StreamWriter(strNomeArquivo, false, Encoding.Default))
				{
					XmlTextWriter xmlWriter = new XmlTextWriter(textWriter);
					xmlWriter.Formatting = Formatting.Indented;
					xmlWriter.WriteStartElement("erros");

					foreach (Erro erro in erros)
					{
						xmlWriter.WriteStartElement("erro");
						// The code is written twice: once as a number and once as the enum member
						// name.
						xmlWriter.WriteAttributeString("codigo",		((int)erro.Codigo).ToString());
						xmlWriter.WriteAttributeString("mensagem",		erro.Codigo.ToString());
						xmlWriter.WriteAttributeString("linha-inicio",	erro.Coordenada.LinhaInicio.ToString());
						xmlWriter.WriteAttributeString("coluna-inicio",	erro.Coordenada.ColunaInicio.ToString());
						xmlWriter.WriteAttributeString("linha-fim",		erro.Coordenada.LinhaFim.ToString());
						xmlWriter.WriteAttributeString("coluna-fim",	erro.Coordenada.ColunaFim.ToString());
							// The description goes in a child element, not an attribute.
							xmlWriter.WriteStartElement("comp");
							xmlWriter.WriteString(erro.Descricao);
							xmlWriter.WriteEndElement();
						xmlWriter.WriteEndElement();
					}

					// Closing the writer ends the open root element and the stream. The using
					// block then disposes the writer again.
					xmlWriter.Close();
				}
			}
		}

		public class TokenUtil
		{
			public static void ListarEmXml(Token[] tokens, string strNomeArquivo)
			{
				using (StreamWriter textWriter = new StreamWriter(strNomeArquivo, false, Encoding.Default))
				{
					XmlTextWriter xmlWriter = new XmlTextWriter(textWriter);
					xmlWriter.Formatting = Formatting.Indented;
					xmlWriter.WriteStartElement("tokens");

					foreach (Token token in tokens)
					{
						xmlWriter.WriteStartElement("token");
						xmlWriter.WriteAttributeString("tipo",			token.Tipo.ToString());
						xmlWriter.WriteAttributeString("texto",			token.Texto);
						xmlWriter.WriteAttributeString("linha-inico",	token.Coordenada.LinhaInicio.ToString());
						xmlWriter.WriteAttributeString("coluna-inicio",	token.Coordenada.ColunaInicio.ToString());
						xmlWriter.WriteAttributeString("linha-fim",		token.Coordenada.LinhaFim.ToString());
						xmlWriter.WriteAttributeString("coluna-fim",	token.Coordenada.ColunaFim.ToString());
						xmlWriter.WriteEndElement();
					}

					xmlWriter.Close();
				}
			}
		}

		/// <summary>
		/// Suffixes that callers add to a base file name for each kind of output.
		/// </summary>
		public class Arquivos
		{
			public static string ExtensaoErros
			{
				get { return ".erros.xml"; }
			}

			public static string ExtensaoTokens
			{
				get { return ".tokens.xml"; }
			}

			public static string ExtensaoCodigoXML
			{
				get { return ".codigo.xml"; }
			}

			public static string ExtensaoASM
			{
				get { return ".asm"; }
			}

			public static string ExtensaoBIN
			{
				get { return ".bin"; }
			}

			public static string ExtensaoCMP
			{
				get { return ".cmp"; }
			}
		}

	}
}
