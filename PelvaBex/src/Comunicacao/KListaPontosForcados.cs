/*
 * Keeps the forced points of the controller, each an operand with the byte it is forced to, and
 * turns them into text lines for the monitoring list. A whole-byte operand yields its full value
 * as eight bit characters, most significant first. A single-bit subdivision is folded into the
 * line of its parent operand, where it fills one of the eight positions, and unforced positions
 * show an underscore. The lines are rebuilt from the stored points on every call, so no text is
 * kept between calls. Clone and GetArrayOperForcados copy the list but share the point objects.
 */
namespace PelvaBex.Comunicacao
{
	#region Using
	using System;
	using System.Collections;
	using Drabevex;
	#endregion

	/// <summary>
	/// Classe que encapsula a lista(array) das drabevexs que foram ou serão 
	/// forçados e o valor onde cada um destes drabevexs foi/será forçado.
	/// </summary>
	public class KListaPontosForcados
	{
		#region Atributos
        
        /// <summary>
        /// Array contendo os drabevexs que foram/serão forçados.
        /// </summary>
        private ArrayList m_ArrayOperForcados = new ArrayList();

		/// <summary>
		/// Every line starts with the operand text followed by this separator. The subdivision
		/// branch finds a parent line by searching for exactly that text and computes bit offsets
		/// from its length, so both branches must keep using the same constant.
		/// </summary>
		private const string SEPARADOR = "  :     ";
		#endregion
		#region Métodos públicos

		/// <summary>
		/// Método que obtém um array de strings com o drabevex e o seu
		/// respectivo estado forçado. 
		/// @return Array de strings com os drabevexs e os seus respectivos
		/// forçamentos, pronto para ser inserido na ListBox de Forçamento
		/// da Janela de Monitoração para saída do usuário.
		/// </summary>
		public ArrayList GetArrayStringsOperForcados()
		{
            return transformaEmString();
		}

        // Método que faz o trabalho sujo do GetArrayStringsOperForcados
        private ArrayList transformaEmString()
        {
            // A new list is built on each call. Points are processed in insertion order, so a bit
            // forced after its parent byte edits the line that byte created.
            ArrayList arrayStringOperForcados = new ArrayList();

            //
            // Vai varrendo os pontos forcados para montar a string para exibicao.
            //
            for (int i = 0; i < m_ArrayOperForcados.Count; i++)
            {
                // The cast holds because AdicionaUmPontoForcado is the only way entries are added.
                KUmPontoForcado umPontoForcado = (KUmPontoForcado)m_ArrayOperForcados[i];
                // GetOper hands back a clone, so rewriting this operand to its parent further down
                // leaves the stored point unchanged.
                KDrabevex oper = umPontoForcado.GetOper();
                byte byteValorForcado = umPontoForcado.GetValorForcado();
                
                //
                // Se for uma operacao que nao eh uma subdivisao, eh soh acrescentar uma
                // linha com o drabevex e os 8 bits do valor forcado.
                //
                if (!oper.IsSubdivisao())
                {
                    string stroper = oper.ToString() + SEPARADOR;
                    // Base-2 conversion drops leading zeros, e.g. 5 gives "101", which the loop
                    // pads to "00000101".
                    string strValorForcado = System.Convert.ToString(byteValorForcado, 2);
                    while (strValorForcado.Length < 8)
                        strValorForcado = strValorForcado.Insert(0, "0");
                    // Each bit is followed by a space, so bit n ends up at index 14 - 2n of this
                    // text; 5 becomes "0 0 0 0 0 1 0 1 ".
                    strValorForcado = strValorForcado[0] + " " + strValorForcado[1] + " " +
                                      strValorForcado[2] + " " + strValorForcado[3] + " " +
                                      strValorForcado[4] + " " + strValorForcado[5] + " " +
                                      strValorForcado[6] + " " + strValorForcado[7] + " ";
						
                    //
                    // Verifica se a string ja nao eh adicionada na lista antes de adicinar.
                    // O codigo de verificacao abaixo evita que se coloque a linha duas vezes na
                    // lista de pontos forcados.
                    //
                    bool isPontoForcadoJaAdicionado = false;
                    // AdicionaUmPontoForcado rejects only the same object, so two separate points
                    // with an equal operand and value both reach here. Comparing the finished text
                    // keeps just one line for them, while the same operand with a different value
                    // still gives two lines.
                    for (int j = 0; j < arrayStringOperForcados.Count; j++)
                    {
                        string strTeste = arrayStringOperForcados[j].ToString();
                        if (strTeste == stroper + strValorForcado)
                        {
                            isPontoForcadoJaAdicionado = true;
                            break;
                        }
                    }

                    if (!isPontoForcadoJaAdicionado)
                    {
                        arrayStringOperForcados.Add(stroper + strValorForcado);
                    }
                }
                //
                // Para o caso dos pontos forcados que sao subdivisoes, tem-se que manipular
                // a linha construida no caso anterior. Esta manipulacao consiste em primeiro procurar
                // na lista de pontos forcados se ja existe uma linha para o drabevex pai.
                // Se existir, altera-se somente a posicao do bit forcado na linha existente;
                // senao, cria-se uma linha nova.
                else
                {
                    string stroper = oper.ToString();
                    // The bit index sets the position 14 - 2 × index in the bit text, so bit 7
                    // lands leftmost at index 0 and bit 0 at index 14. Only indices 0 to 7 fall
                    // inside the eight positions.
                    int byteIndexBit = oper.GetEnderecoSubdivisao();

                    //
                    // Monta o drabevex pai (sem a subdivisao).
                    //
                    stroper = "%" + KDrabevex.GetLetraTipoDrabevex(oper.GetTipo()) +
                               oper.GetEndereco();
                    // Rebuilding the operand from its type letter and address drops the
                    // subdivision, so ToString below gives the parent text shared by all bits of
                    // that byte.
                    oper.SetDrabevex(stroper);
                    stroper = oper.ToString() + SEPARADOR;


                    //
                    // Aqui, tenta achar uma linha em que o drabevex que esta sendo tratado esta
                    // forcado. Por exemplo, se esta se forcando o valor do drabevex %MW1.7 e
                    // ja existe um %MW1.5 forcado, tem que achar esta linha para
                    // poder edita-la e adicionar o nosso pedido de 1.7.
                    //
                    int indexLinhaOperPontoForcado = -1;
                    for (int j = 0; j < arrayStringOperForcados.Count; j++)
                    {
                        string strTeste = (string)arrayStringOperForcados[j];

                        // Matches the parent text plus separator anywhere in the line. The first
                        // line found is taken, whether it came from a whole byte or from an
                        // earlier bit of the same parent.
                        indexLinhaOperPontoForcado = strTeste.IndexOf(stroper);
                        if (indexLinhaOperPontoForcado != -1)
                        {
                            // From here the variable holds the line number rather than the
                            // character position.
                            indexLinhaOperPontoForcado = j;
                            break;
                        }
                    }

                    if (indexLinhaOperPontoForcado != -1)
                    {
                        //
                        // Altera no array a string do valor antigo.
                        //
                        string strValorForcado = (string)arrayStringOperForcados[indexLinhaOperPontoForcado];

                        // The target character sits after the operand and separator. For example,
                        // bit 5 is at stroper.Length + 4, the second bit position.
                        strValorForcado = strValorForcado.Remove(stroper.Length + (14 - byteIndexBit * 2), 1);
                        // The inserted text is the forced byte in base 2, which is one character
                        // only when the value is 0 or 1. Larger values add characters and shift
                        // the later positions.
                        strValorForcado = strValorForcado.Insert(stroper.Length + (14 - byteIndexBit * 2), System.Convert.ToString(byteValorForcado, 2));

                        arrayStringOperForcados[indexLinhaOperPontoForcado] = strValorForcado;
                    }
                    //
                    // Se for uma linha nova, acrescenta o elemento.
                    //
                    else
                    {
                        //
                        // O nosso string de forcados de exemplo se parece com algo assim:
                        // _ _ _ _ _ _ _ _
                        //
                        string strValorForcado = "_ _ _ _ _ _ _ _";

                        //
                        // Substitui a posicao do bit forcado pelo valor forcado.
                        //
                        strValorForcado = strValorForcado.Remove(14 - byteIndexBit * 2, 1);
                        // Example for bit 2 with value 1: index 10 is replaced, giving "_ _ _ _ _
                        // 1 _ _".
                        strValorForcado = strValorForcado.Insert(14 - byteIndexBit * 2, System.Convert.ToString(byteValorForcado, 2));

                        //
                        // Adiciona no array.
                        //
                        arrayStringOperForcados.Add(stroper + strValorForcado);
                    }
                }
            }

            return arrayStringOperForcados;
        }

		/// <summary>
		/// Método que obtém o array contendo os drabevexs que foram ou serão forçados.
		/// @return O método devolve um array contendo os drabevexs que foram ou serão
		/// forçados.
		/// </summary>
		public ArrayList GetArrayOperForcados()
		{
			// Shallow copy: adding to or clearing the returned list leaves this list alone, but
			// its entries are the same point objects.
			return (ArrayList)m_ArrayOperForcados.Clone();
		}

		/// <summary>
		/// Este método identifica se o drabevex fornecido está forçado.
		/// Pode retornar toda ou parcialmente. Exemplo: Caso um outro drabevex na lista de forçamento
		/// for uma %I, %I.2 ou %I.2.10, ele retornará que toda a %I está forçada muito embora apenas a
		/// parte informada esteja. Porém faz esse entendimento por que não é possível se forçar por exemplo
		/// 2 bits de uma operação de forçamento.
		/// </summary>
		/// <param name="oper">Drabevex a ser verificado.</param>
		/// <returns>Se esse drabevex está forçado.</returns>
		public bool IsDrabevexForcado(KDrabevex oper)
		{
			// Returns true at the first point related in either direction; an empty list gives
			// false.
			foreach (KUmPontoForcado umPontoForcado in m_ArrayOperForcados)
			{
				// Verifica se a %I, %I.x ou %I.x.y é forçada.
				if (oper.Contem(umPontoForcado.GetOper()))
				{
					return true;
				}

				// Verifica se %I.x ou %I.x.y é forçada ou se esta %I está contida de alguma forma nas outras.
				if (umPontoForcado.GetOper().Contem(oper))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Método que realiza um clone de um objeto KListaPontosForcados.
		/// @return O método devolve um objeto KListaPontosForcados clonado.
		/// </summary>
		public KListaPontosForcados Clone()
		{
			// MemberwiseClone alone would leave both objects sharing one ArrayList. Replacing it
			// with a copy lets the clone's list change independently, though the points inside
			// remain shared.
			KListaPontosForcados retListaPontosForcados = (KListaPontosForcados)this.MemberwiseClone();
			retListaPontosForcados.m_ArrayOperForcados =
                (ArrayList)m_ArrayOperForcados.Clone();
			return retListaPontosForcados;
		}

		/// <summary>
		/// Método que adiciona um ponto forçado (o drabevex e o seu respectivo
		/// valor forçado) à atual lista de pontos forçados.
		/// @param umPontoForcado (in) O ponto forçado a ser adicionado.
		/// </summary>
		public void AdicionaUmPontoForcado(KUmPontoForcado umPontoForcado)
		{
			//	
			// Verifica se um ponto forçado já não está colocado.
			//
			if (m_ArrayOperForcados.IndexOf(umPontoForcado) == -1)
				m_ArrayOperForcados.Add(umPontoForcado);
		}

		/// <summary>
		/// Método que limpa a lista de pontos forçados.
		/// @remarks Não libera espaço ocupado na memória pelos drabevexs que
		/// estão sendo removidos.
		/// </summary>
		public void LimpaLista()
		{
			// Removes every point, so the next GetArrayStringsOperForcados returns an empty list.
			m_ArrayOperForcados.Clear();
		}

		#endregion
	}
}
