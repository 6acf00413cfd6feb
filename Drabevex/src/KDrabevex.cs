using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Drabevex

{
    [Serializable]
	
	 public class KDrabevex
    {

		 /// <summary>
		 /// Upper bound for a bracketed table position: SetDrabevex rejects anything above it, and
		 /// operator + clamps a moved position to it.
		 /// </summary>
		 public static readonly byte POSICAO_MAXIMA_TABELA = 254; 
		 private const byte NUMERO_DRABEVEXS = 11; //(12- 1, devido ao AL_BCD) 
		 /// <summary>
		 /// Bounds the scan in SetDrabevex that looks for a subdivision letter, so it must equal
		 /// the number of rows in desc_sub.
		 /// </summary>
		 private const byte NUMERO_SUBDIVISOES_DRABEVEXS = 5;	// Numero de subdivisões possiveis 

		 private const long MAXREAL = 	2139095039;	//0 111 1111 1111 111111111111111111111 
 
		 private const long MINREAL = 4286578687; //1 111 1111 11111111111111111111
		 
		 // Limites de algarismos significativos por tipo de drabevex 
		 private const byte MAX_ALGARISMOS_SIGNIFICATIVO = 7; 
		 private const byte MAX_ALG_SIG_FORMATO_CIENTIFICO = 8; 

		 /// <summary>
		 /// Ranges IsValorValido applies to constant values by type: memory is signed 16-bit,
		 /// integer signed 32-bit, decimal up to seven digits with either sign, real the
		 /// single-precision limits (also used by testaValorFloat), and octet/auxiliary an unsigned
		 /// byte.
		 /// </summary>
		 private const double MAX_VALOR_MEMORIA = 32767; 
		 private const double MIN_VALOR_MEMORIA = -32768; 
		 private const double MAX_VALOR_INTEIRO = 2147483647; 
		 private const double MIN_VALOR_INTEIRO = -2147483648; 
		 private const double MAX_VALOR_DECIMAL = 9999999; 
		 private const double MIN_VALOR_DECIMAL = -9999999;			
		 private const double MAX_VALOR_REAL = 3.4028235e38; 
		 private const double MIN_VALOR_REAL = -3.4028235e38; 
		 private const double MAX_VALOR_AUXILIAR = 255; 
		 private const double MIN_VALOR_AUXILIAR = 0; 
		 
		
		 /// <summary>
		 /// Shared by all instances. ToString prints an octet whose address is at or above this
		 /// value with 'S' instead of 'E'. With the starting value 0, every octet prints as 'S'
		 /// until SetPrimeiroOctetoSaida raises it; if it is set to 16, %E0015 keeps 'E' and %E0016
		 /// prints as %S0016.
		 /// </summary>
		 private static ushort c_wPrimeiroOctetoSaida = 0;

		 /// <summary>
		 /// One row per subdivision kind: the letter used in operand text, and lim_div_op, which is
		 /// indexed by the TipoDrabevex value and gives the highest subdivision index allowed for
		 /// that type. A limit of 0 means the type does not accept that subdivision, and
		 /// SetDrabevex rejects it.
		 /// </summary>
		 public struct SUBDIV {
			public char tiposub;
			public byte [] lim_div_op;

			// 0 - [.] bit [max] - lo bit e high bit para operadores do tipo AL_MEM e AL_INT
			// 1 - [H] high bit [max]
			// 2 - [N] nibble [max]
			// 3 - [B] byte [max]
			// 4 - [W] word [max]

			public SUBDIV(char tipo, byte[] lim) {
			  tiposub = tipo;
              lim_div_op = new byte[11];
			  lim_div_op = lim;
			  
			}

		 };


		 /// <summary>
		 /// Rows follow the TipoSubdivisaoDrabevex order, so a subdivision value indexes its row
		 /// directly; columns follow TipoDrabevex values 0 to 10. For example, row 'N' at column
		 /// AL_REAL (4) holds 7, so a real accepts nibbles 0 to 7. GetQtdBytesOper also takes the
		 /// 'B' row plus one as the type's size: memory 2, integer 4, decimal 4, real 4, octet 1.
		 /// </summary>
		 private static readonly SUBDIV[] desc_sub = {
				new SUBDIV('.', new byte[] {15,15,15,15,15,0,0,0,7,7,7}), 
				new SUBDIV('H', new byte[] {0,15,15,15,15,0,0,0,0,0,0}), 
				new SUBDIV('N', new byte[] {3,7,7,15,7,0,0,0,1,1,1}), 
				new SUBDIV('B', new byte[] {1,3,3,7,3,0,0,0,0,0,0}), 
                new SUBDIV('W',new byte[] {0,1,1,4,1,0,0,0,0,0,0})
		  };


         /// <summary>
         /// The values index desc_sub columns, and getDescritor stores them in bits 24 to 27, so
         /// they must stay below 16. AL_NOP marks an empty operand, which ToString prints as an
         /// empty string.
         /// </summary>
         public enum TipoDrabevex : int {
			   AL_MEM	= 0,	// Áreas de Memória
			   AL_INT	= 1,	// Inteiro
			   AL_BCD	= 2,	// Decimal
			   AL_LONG	= 3,	// Long Interger (not supported)
			   AL_REAL	= 4,	// Ponto flutuante 
			   AL_RLEXT	= 5,	// Real Extedido
			   // 6 não usado
			   AL_CHAR	= 7,	// Sequencia de caracteres ANSI, 32 bits por operador (não é usado no TL)
			   AL_OCT	= 8,	// Octeto (byte)
			   AL_AUX	= 9,	// Auxiliar
			   AL_REL	= 10,	// Relés
			   AL_NOP	= 15,	// Nada
		   }


         /// <summary>
         /// The values index desc_sub rows in the order '.', 'H', 'N', 'B', 'W', and getDescritor
         /// stores them in bits 4 to 7.
         /// </summary>
         public enum TipoSubdivisaoDrabevex : int {
			   AL_BITL	= 0,	//.
			   AL_BITH	= 1,	//H
			   AL_NIBBLE = 2,	//N
			   AL_BYTE	= 3,	//B
			   AL_WORD	= 4,	//W
		   }

		 
		 // ------------------------------------------------------------------------- 
		 // ESTRUTURA DE DADOS 
		 // 
		 //

// IMPLICAÇÃO PERIGOSA:
//Em princípio, o mapeamento de Endereços/Subdivisões em drabevexs é único. Isso simplifica diversas funções,
//como por exemplo, converter um endereço em string, pois o tipo de operador nunca entrará na conversão.
//Na NOVA ESTRUTURA, ISSO NÃO MAIS SE APLICA!
//Como o operador IN x y DEVE ser modelado com uma mesma classe (como SE, OU, ...), a classe KDrabevex
//necessita de uma maior flexibilização para permitir o compartilhamento de endereços mesmo de tipos diferentes
//Endereço 0 para AL_INT, AL_REAL e AL_MEM são possíveis!!!!
		 
		long m_lEndereco;					//Endereço do operador
		/// <summary>
		/// For indirect operands this flag describes the pointed-to area, so IsTabela hides it and
		/// GetDadoPonteiro reports it instead.
		/// </summary>
		bool m_isTabela;					//É posição de tabela?
		/// <summary>
		/// When set, m_lEndereco holds the constant's value rather than an address; for real
		/// constants it holds the single-precision bit pattern.
		/// </summary>
		bool m_isConstante;					//É constante?
		bool m_isIndireto;					//É indireto?
		/// <summary>
		/// Also set for a table position; IsSubdivisao hides it on tables, and IsPosicaoTabela
		/// reports table together with this flag.
		/// </summary>
		bool m_isSubdivisao;				//É subdivisão?  
		/// <summary>
		/// For indirect operands this is the type of the pointed-to area, while GetTipo reports
		/// AL_MEM.
		/// </summary>
		TipoDrabevex m_toTipoDrabevex;		//Tipo do operador

		//Variáveis para tratar subdivisões de operadores:
		byte m_byEnderecoSubdivisao;					//Endereço da subdivisão 
		/// <summary>
		/// Meaningful only while the subdivision flag is set; otherwise it keeps AL_BITL, which
		/// still ends up in the descriptor as 0.
		/// </summary>
		TipoSubdivisaoDrabevex m_tsoTipoSubdivisao;		//Tipo da subdivisao			
		/// <summary>
		/// Meaningful only when the table and subdivision flags are both set; otherwise
		/// GetPosicaoTabela returns 0.
		/// </summary>
		byte m_byPosicaoTabela;							//Posição da tabela
		

		/// <summary>
		/// Builds an empty operand; Desmonta2b and Desmonta3b start from a zeroed descriptor only
		/// while the type is AL_NOP.
		/// </summary>
		public KDrabevex()
		{	//Constructor padrão
			m_lEndereco = 0;		
			m_isTabela  = false;		
			m_isConstante	= false;	
			m_isIndireto	= false;	
            m_isSubdivisao	= false;		
            m_toTipoDrabevex	= TipoDrabevex.AL_NOP;
			m_byEnderecoSubdivisao = 0;  
            m_tsoTipoSubdivisao = TipoSubdivisaoDrabevex.AL_BITL;
			m_byPosicaoTabela = 0;
		}

		// Este construtor converte uma string em um operador
		 public KDrabevex(string strOper)
		 {	
			// Table positions are allowed here and the parse result is not checked. Null or
			// one-character text returns before any field is set, so the fields keep their C#
			// defaults, where type value 0 is AL_MEM rather than AL_NOP. Text that makes a
			// conversion fail surfaces as an Exception.
			SetDrabevex(strOper, true);		
		 }

		/// <summary>
		/// Refused for non-table and for indirect operands. Setting the subdivision flag is what
		/// lets IsPosicaoTabela tell %TD010[005] apart from %TD0010.
		/// </summary>
		public bool SetPosicaoTabela(byte byPosTab)
		{	// Verifica a posição da tabela. 
			if (!IsTabela())
			{ // Como é tabela? 
				return false; 
			} 
			
			m_byPosicaoTabela = byPosTab; 
			m_isSubdivisao = true; 
			return true; 
		}
		

		public long GetEndereco()
		{
			return m_lEndereco; 
		}

		/// <summary>
		/// Returns false for indirect operands even when the target is a table.
		/// </summary>
		public bool IsTabela()
		{
			if (  this.IsIndireto()  )
				return false; 
		   	return m_isTabela; 
		}

		public bool IsConstante()
		{
			return m_isConstante; 
		}
		
		public bool IsIndireto()
		{
			 return m_isIndireto; 
		}

		/// <summary>
		/// On tables the subdivision flag marks a table position, so it is not reported here.
		/// </summary>
		public bool IsSubdivisao()
		{
			if (m_isTabela)
				return false;
   			
			return m_isSubdivisao; 
		}

		public Boolean IsPosicaoTabela()
		{
			 return m_isTabela && m_isSubdivisao;  
		}


		/// <summary>
		/// For an indirect operand the out parameters give the target type and whether the target
		/// is a table; otherwise they are AL_NOP and false. The return value is always false, so
		/// callers read only the out parameters.
		/// </summary>
		public Boolean GetDadoPonteiro(out TipoDrabevex tipo, out bool isTabela)
		{
			isTabela = false;
			tipo = TipoDrabevex.AL_NOP;

			if (this.IsIndireto()){
				isTabela = this.m_isTabela;
				tipo = this.m_toTipoDrabevex;
			}
			return false;
		}

		/// <summary>
		/// Returns 0 both for position 0 and for operands that are not table positions.
		/// </summary>
		public byte GetPosicaoTabela()
		{
			
			if (!IsPosicaoTabela()) {
				return 0; //a posição mais possível desse operador não é uma posição de tabela
			}
			return m_byPosicaoTabela; 
		}



		/// <summary>
		/// An indirect operand is itself a memory word holding a pointer, so it reports AL_MEM; the
		/// stored type is the target's.
		/// </summary>
		public TipoDrabevex GetTipo()
		{	if (IsIndireto() == true) 
			return TipoDrabevex.AL_MEM; 
		   	return m_toTipoDrabevex; 
		}


		/// <summary>
		/// Returns 0 when the operand is not a subdivision, including tables, so getDescritor and
		/// GetIndiceBitInicial add nothing for those.
		/// </summary>
		public byte GetEnderecoSubdivisao()
		{
			if (IsSubdivisao()!= true) {	// Não é subdivisao, logo, retorno zero. 
            return 0; 
		   } 
		   return m_byEnderecoSubdivisao; 
		}

		public TipoSubdivisaoDrabevex GetTipoSubdivisao()
		{
		   return m_tsoTipoSubdivisao; 
		}




		  /// <summary>
		  /// Sets every field except the table position with no validation; the int arguments are
		  /// cast straight to the enums. Always returns true.
		  /// </summary>
		  public bool WrapperSetDrabevex(int tipoDrabevex, bool isTabela, bool isConstante, bool isSubdivisao, bool isIndireto, long lEndereco, byte bEnderecoSubdivisao, int tipoSubdivisao)
		  { //Essa função torna a clase de KDrabevex publica permitindo q eu possa modifica-la externamente
				m_toTipoDrabevex = (TipoDrabevex ) tipoDrabevex;
				m_isTabela = isTabela;
				m_isConstante = isConstante;
				m_isSubdivisao = isSubdivisao;
				m_isIndireto = isIndireto;
				m_lEndereco = lEndereco;
				m_byEnderecoSubdivisao = bEnderecoSubdivisao;
				m_tsoTipoSubdivisao = (TipoSubdivisaoDrabevex) tipoSubdivisao;
				return true;
		  }



		 // ------------------------------------------------------------------------- 
		 // SetDrabevex 
		 // Extrai as informações do operador de uma string passada. String 
		 // com formato de operador válido.	 
		 // 
		 public bool SetDrabevex(string strDrabevex)
		 {
			// Table positions are refused on this path.
			return SetDrabevex(strDrabevex, false);
		 }


		 // ------------------------------------------------------------------------- 
		 // SetDrabevex 
		 // Extrai as informações do operador de uma string passada. String 
		 // com formato de operador válido. 
		 // 
		 public bool SetDrabevex(string strDrabevex, bool isPodePosicaoTabela)
		 {
		  // Steps: add the '%' prefix and upper-case the text, pick the type from the first letter
		  // (a second letter for T and K), read an optional bracketed table position, look for a
		  // subdivision letter, parse the digits, then check the subdivision index against
		  // desc_sub. Any exception in these steps becomes a new Exception carrying the text.
		  try
		  {
		   if (strDrabevex == null)
				return false;
		
		   if (strDrabevex.Length < 2)
				return false;
		   
		   // "M0010" and "%M0010" therefore parse the same. The length check above still rejects a
		   // single character, and the next check requires something after the type letter.
		   if (strDrabevex[0] != '%')
				 strDrabevex = "%" + strDrabevex;

		   if (strDrabevex.Length <= 2)
				return false;		   
                           
           // inicializa variaveis membro 
		   
		   m_lEndereco = 0; 
		   // m_byPosicaoTabela is not reset here; an old value stays in the field but is hidden
		   // unless the table and subdivision flags are set again.
		   m_isTabela = false; 
		   m_isConstante = false; 
		   m_isIndireto = false; 
            m_isSubdivisao =false; 
            m_toTipoDrabevex= TipoDrabevex.AL_NOP; 
		   m_byEnderecoSubdivisao = 0;
           m_tsoTipoSubdivisao = TipoSubdivisaoDrabevex.AL_BITL;  
                       
		   string strP = strDrabevex;

		   // Upper-casing lets the lower-case subdivision letters that ToString writes, such as
		   // "%M0010b1", be parsed back.
		   strP =strP.ToUpper();
		   
		   // iAjuste is the length of the bracketed part; posInicial is where the digits start: 2
		   // after "%M", 3 after "%KD" or "%TD".
		   int iAjuste=0;
		   int posInicial=2;

			// DETERMINA TIPO DO DRABEVEX 
		   switch (strP[1])
		   {
			   case 'M':
				   m_toTipoDrabevex=TipoDrabevex.AL_MEM;
				   break;

			   case 'D':
				   m_toTipoDrabevex=TipoDrabevex.AL_BCD;
				   break;

			   case 'A':
				   m_toTipoDrabevex=TipoDrabevex.AL_AUX;
				   break;

			   case 'E':
				   m_toTipoDrabevex=TipoDrabevex.AL_OCT;
				   break;

			   // 'E' and 'S' both give an octet; which letter is printed back depends on
			   // c_wPrimeiroOctetoSaida.
			   case 'S':
				   m_toTipoDrabevex = TipoDrabevex.AL_OCT;
				   break;

			   case 'R':
				   m_toTipoDrabevex = TipoDrabevex.AL_REL;
				   break;

			   case 'F':
				   m_toTipoDrabevex=TipoDrabevex.AL_REAL;
				   break;

			   case 'X':
				   m_toTipoDrabevex = TipoDrabevex.AL_RLEXT;
				   break;

			   case 'I':
				   m_toTipoDrabevex=TipoDrabevex.AL_INT;
				   break;

			   case 'T':
			   // Tables and constants name their area with a second letter; only D, F, I, M and X
			   // are accepted.
			   case 'K':
				   switch (strP[2])
				   {
					   case 'D':
						   m_toTipoDrabevex = TipoDrabevex.AL_BCD;
						   break;

					   case 'F':
						   m_toTipoDrabevex =  TipoDrabevex.AL_REAL;
						   break;

					   case 'I':
						   m_toTipoDrabevex = TipoDrabevex.AL_INT;
						   break;

						case 'M':
							m_toTipoDrabevex = TipoDrabevex.AL_MEM;
							break;

						case 'X':
							m_toTipoDrabevex = TipoDrabevex.AL_RLEXT;
							break;

					   default:
						   return false;
				    }

				   m_isConstante = (strP[1]=='K');
				   m_isTabela = (strP[1]=='T');
				   posInicial=3;

					//Calculo do índice da tabela, se existir. 

					int posInicio = strP.IndexOf("[");
					int posFim = strP.IndexOf("]");
					int posTabela;

					if ( (posFim != -1) && (posInicio != -1) )
					{
						if (! isPodePosicaoTabela )
							return false;
						
						// Empty brackets are rejected.
						if( posFim == posInicio +1)
							return false;
					
						iAjuste = posFim - posInicio + 1;
						m_isSubdivisao = true;
						posTabela = Convert.ToInt32( strP.Substring(posInicio+1,posFim- posInicio - 1) );
						
						// Non-numeric bracket content makes Convert.ToInt32 throw, which the catch
						// turns into an Exception.
						if( posTabela > KDrabevex.POSICAO_MAXIMA_TABELA )
						{

							 return false;
						}

						m_byPosicaoTabela = (byte)posTabela;
						
						if( posFim != (strP.Length) - 1 )
							return false;
					}
					break;

			   default:
				   return false;
		   }

		   if(strP[posInicial] == 0) 
				return false; //o operador nao tem mais nada alem de letra da subdivisao e tabelas

		   // Position of the subdivision letter; reused later to read the one-character index that
		   // follows it.
		   int iPos=-1; 
		 
		   // SE não é operador real ou é operador real E não é constante (isso porq as letras usadas na contaste
		   //são as mesmas usadas na subdivisão, para q nao acontesse isso escolhi usar outras letras para dizer se é
		   //constante ou não.


		   if ( GetTipo() != TipoDrabevex.AL_REAL 
			   || GetTipo() == TipoDrabevex.AL_REAL && !IsConstante() ) 
		   { 
			   // Real constants skip this scan because their text can contain '.', the bit
			   // subdivision letter. The first letter found in desc_sub order decides the
			   // subdivision kind.
			   for (int i=0;i<NUMERO_SUBDIVISOES_DRABEVEXS; i++)
			   {
				   iPos=strP.IndexOf(desc_sub[i].tiposub);

				   if(iPos != -1)
				   {
					   // The letter must be second to last, so the index is exactly one hex digit:
					   // in "%M0010.3" the '.' is at 6 and the length is 8.
					   if (iPos != (strP.Length - 2))
						  return false;
					   
					   m_isSubdivisao = true;
					   m_tsoTipoSubdivisao = (TipoSubdivisaoDrabevex) i;
					   break;
				   }
			   }
		   }
		
		   switch (strP[1]) 
		   { 
			   case 'M': // Memoria 
				   // Indirect form "%M0012*F": the digits between "%M" and '*' are the pointer
				   // address, and the letter after '*' replaces the type with the target type;
				   // "*T" plus an area letter also marks the target as a table.
				   int iPosIndireto = strP.IndexOf("*");

				   if (iPosIndireto != -1) 
				   {	// Operador indireto 
					   m_isIndireto = true;   				   

					   // Acha o endereco 
					   string str2 = strP.Substring(2,iPosIndireto-2);
					   // Non-digit text before '*' makes the conversion throw, and the catch turns
					   // that into an Exception.
					   m_lEndereco = Convert.ToInt32(str2);

					  
					   // Tipo da memoria apontada 
					   switch (strP[iPosIndireto + 1]) 
					   { 
						   case 'M': 
							   m_toTipoDrabevex = TipoDrabevex.AL_MEM; 
							   break; 

						   case 'D':
							   m_toTipoDrabevex = TipoDrabevex.AL_BCD; 
							   break;

						   case 'A': 
							   m_toTipoDrabevex = TipoDrabevex.AL_AUX; 
							   break; 

						   case 'E' : 
						   case 'S' :
							   m_toTipoDrabevex = TipoDrabevex.AL_OCT; 
							   break; 

						   case 'R': 
							   m_toTipoDrabevex = TipoDrabevex.AL_REL; 
							   break; 

						   case 'F': 
							   m_toTipoDrabevex = TipoDrabevex.AL_REAL; 
							   break; 
						   case 'X': 
							   m_toTipoDrabevex = TipoDrabevex.AL_RLEXT; 
							   break; 

						   case 'I': 
							   m_toTipoDrabevex = TipoDrabevex.AL_INT; 
							   break; 

						   case 'T': 
							   m_isTabela = true; 
							   switch(strP[iPosIndireto+2])
							   {

									case 'D':
										m_toTipoDrabevex = TipoDrabevex.AL_BCD;
										break;
									case 'F':
										m_toTipoDrabevex = TipoDrabevex.AL_REAL;
										break;
									case 'I':
										m_toTipoDrabevex = TipoDrabevex.AL_INT;
										 break;
									case 'M':
										m_toTipoDrabevex = TipoDrabevex.AL_MEM;
										break;
									case 'X':
										m_toTipoDrabevex = TipoDrabevex.AL_RLEXT;
										 break;


									default:
									   return false;
							   }
						   break;

						   default:
							   return false;
					   } 
				   }else 
				   {	// Operador nao indireto
					   string s;

					   // Drops the two trailing subdivision characters: "%M0010.3" leaves "0010",
					   // giving address 10.
					   s=strP.Substring(posInicial,strP.Length - posInicial);

					   
					   int i=0;
					   
					   if (IsSubdivisao())
							i=2;
					   
					   s = s.Substring(0,s.Length-i);
					   
					   if(s.Length == 0)
						   return false;


					   for (int c=0; c < s.Length; c++)
					   {
						   if(!Char.IsDigit(s[c]))
							   return false;
					   }
			
					   m_lEndereco = Convert.ToInt32(s);
				   }
				   break;

			   case 'A' :
			   case 'D' : 
			   case 'E' : 
			   case 'I' : 
			   case 'R' : 
			   case 'S' : 
			   case 'T' : 
			   case 'X' : 
			   case 'F' : 
				   string str;

				   // Drops two characters for a subdivision or the bracket length for a table
				   // position: "%TD0010[005]" leaves "0010[005]" minus 5, which is "0010", and
				   // "%I0020N3" leaves "0020".
				   str=strP.Substring(posInicial,strP.Length - posInicial);

				   
				   int k=0;
				   
				   if (IsSubdivisao()){

					  k=2;
				   
				   }if(IsPosicaoTabela()){

					  k=iAjuste;
				   }

				   str=str.Substring(0,str.Length-k);

				   if( str.Length == 0 )
				        return false;
				   
				   for (int i1=0;i1<str.Length;i1++)
					   if(!Char.IsDigit(str[i1]))
						   return false;
		
				   m_lEndereco = Convert.ToInt32(str);
				   break;


			   // Real constants check their characters, validate with testaValorFloat, then store
			   // the float bit pattern; "%KF+1.5" stores 1069547520, the bits of 1.5f. Other
			   // constants allow only digits and signs, are range-checked by IsValorValido for
			   // their type, and store the number itself.
			   case 'K' :
				   string strAux;   
				   strAux=strP.Substring(posInicial,strP.Length - posInicial);
				if (this.GetTipo() == TipoDrabevex.AL_REAL){

					for(int i=3; i < strP.Length;i++)
					{
						
						if(  (strP[i] != '0'  &&  strP[i] != '1'  &&  strP[i] != '2'  &&  strP[i] != '3' 
							 &&  strP[i] != '4'  &&  strP[i] != '5' &&  strP[i] != '6' &&  strP[i] != '7'
							 &&  strP[i] != '8' &&  strP[i] != '9'  &&  strP[i] != ' '  &&  strP[i] != '-' 
							 &&  strP[i] != '+' && strP[i] != '.' && strP[i] != 'E') )
							return false; 

					}
					if (!testaValorFloat(strAux))
						return false;

					// The en-US culture makes '.' the decimal separator whatever the machine
					// locale is.
					IFormatProvider culture = new CultureInfo("en-US", true);
					float valAux = (float) Convert.ToDouble( strAux, culture );
					if (!SetEnderecoFloat(valAux))
						return false;

				}else{
					// "%KM+00100" gives 100, while "%KM+40000" fails the memory range. %KX fails
					// because IsValorValido has no range for AL_RLEXT.
					for (int i=0;i<strAux.Length;i++)
					   if( !Char.IsDigit(strAux,i) && strAux[i] != '-' &&  strAux[i] != '+')
						   return false;

					if( !IsValorValido(strAux) )
						return false;
				
						m_lEndereco = Convert.ToInt64(strAux);
				   }
				   break;

			   default : 
				   return false;
		   } 

		// Table positions never reach here because IsSubdivisao is false on tables. A desc_sub
		// limit of 0 rejects the subdivision kind for the type; otherwise the index character must
		// be a hex digit no greater than the limit. "%M0010.F" passes (limit 15), "%M0010N4" fails
		// (nibble limit 3 for memory), and "%E0003.8" fails (octet bit limit 7).
		if (IsSubdivisao())
		{


			if ( desc_sub[(int) GetTipoSubdivisao()].lim_div_op[(int)GetTipo()] == 0 )
			 {
				return false; //Retorna falso para operadores sem subdivisão.
			 }

           // DETERMINA SUBDIVISAO 
		    m_byEnderecoSubdivisao = 0; 
           if ( iPos != -1 ) 
           {

			   char ch = strP[iPos+1];
			   if  (Char.IsDigit(ch) ) 
			   {
				   m_byEnderecoSubdivisao = (byte) (  ch - '0');

			   } 
			   else 
				  if ( ch == 'A' || ch == 'B' || ch == 'C' || ch == 'D' || ch == 'E' || ch == 'F') 
                    {

				     m_byEnderecoSubdivisao = (byte) ( 10 + ch - 'A');
				    }
				   else{

					return false;
					}
		   }


		   if (GetEnderecoSubdivisao() > desc_sub[(int) GetTipoSubdivisao() ].lim_div_op[(int)GetTipo() ] ) 
		   {

				return false;
		   }
			 
		} 
		
		   return true; 
		  }catch{
			  string strMsg = string.Format("Erro no SetDrabevex() com parâmetro {0}", strDrabevex);
			  throw new Exception( strMsg );
		  }
		 }



		 // ------------------------------------------------------------------------- 
		 // IsValorValido 
		 // Verifica se valor passado como parametro pode ser atribuido ao 
		 // operador. 
		 // 
		 public bool IsValorValido(string strValor)
		 { 
           // Parses with the current culture and throws on text it cannot read. The type comes
           // from GetTipo, so an indirect operand is checked as memory.
           double valor = Convert.ToDouble(strValor);

		   switch (this.GetTipo())
		   {
			   case TipoDrabevex.AL_MEM:
				   if( (valor < MIN_VALOR_MEMORIA) || (valor > MAX_VALOR_MEMORIA) ) 
					return false; 
				   break;

			   case TipoDrabevex.AL_INT:
				   if( (valor < MIN_VALOR_INTEIRO) || (valor > MAX_VALOR_INTEIRO) ) 
				   
					return false; 
				   break; 

			   case TipoDrabevex.AL_BCD:
				   if( (valor < MIN_VALOR_DECIMAL) || (valor > MAX_VALOR_DECIMAL) ) 
				   
					return false; 
				   break; 

			   case TipoDrabevex.AL_REAL:
				   if( (valor < MIN_VALOR_REAL) || (valor > MAX_VALOR_REAL) )
				   {
						return false;
				   }
				   break; 

			   case TipoDrabevex.AL_OCT:
			   case TipoDrabevex.AL_AUX:
				   if( (valor < MIN_VALOR_AUXILIAR) || (valor > MAX_VALOR_AUXILIAR) ) 
				   
					return false; 
				   break; 

			   // Relay, extended real, long and empty types have no range here, so no value is
			   // valid for them.
			   default:
				   return false;
		   }
		  return true; 
		}


		 // ------------------------------------------------------------------------- 
		 // ToString 
		 // Converte o operador em uma string. 
		 // 
		public override string ToString()
		{		  
		    // Builds text that SetDrabevex can read back, choosing the format from a bit mask of
		    // the operand's flags.
		    string str=""; 
			char tipo;

			if (GetTipo() == TipoDrabevex.AL_NOP)//Sai se for drabevex vazio!
				return "";

			// Types without a letter, such as AL_RLEXT, print as an empty string even though
			// SetDrabevex accepts 'X'.
			if (GetLetraTipoDrabevex(GetTipo()) == 0) { // Encerra, pois tipo de Drabevex é invalido 
				return "";
			} 

			tipo = GetLetraTipoDrabevex(GetTipo()); 

			if  (GetLetraTipoDrabevex(GetTipo()) == 'E' && this.m_lEndereco >= c_wPrimeiroOctetoSaida){

				tipo = 'S';

			}

			// Bits: 1 constant, 2 table, 4 subdivision, 8 indirect, 16 table position. IsTabela is
			// false for indirect operands and IsSubdivisao is false for tables, so the reachable
			// values are 0, 1, 2, 4, 8 and 18; other values give "".
			byte endL=0;

			if ( IsConstante() ){
			  endL |= 1;
			}if( IsTabela() ){
			  endL |= 2;
			}if( IsIndireto() ){
			  endL |= 8;
			}if( IsSubdivisao() )
				endL |= 4;
			if( IsPosicaoTabela() )
			{				
				endL |= 16;
			}
			switch(endL) {	 
			case 0: 
			   if (GetEndereco() != -1)//-1 para endereço do operador A no label 
			   {
				   // The address is padded to four digits: address 7 prints as "%M0007".
				   str =string.Format("%{0}{1:0000}",tipo,(uint) GetEndereco());
			   }   
			   break;

			case 1 :
				// The sign is taken from the stored value. For reals the text is rebuilt from the
				// bit pattern without its sign bit by KValorDrabevex in scientific notation.
				str = string.Format("%K{0}{1}",tipo,((m_lEndereco < 0)?'-':'+'));
				if ((GetTipo() == TipoDrabevex.AL_REAL)  ){
					KValorDrabevex  cKValorDrabevex = new KValorDrabevex(this);
					cKValorDrabevex.SetEstadoValor(KValorDrabevex.EstadoValor.evNormal);

					cKValorDrabevex.SetValor( BitConverter.GetBytes( (int) GetEndereco() & 0x7FFFFFFF ) );

                    string str2;
					str2 = cKValorDrabevex.ToString( KValorDrabevex.CasasDecimais.NotacaoCientifica );
					str = string.Format("%K{0}{1}{2}",tipo,((m_lEndereco < 0)?'-':'+'),str2);

				}else{

                    string str2 = "";
					// The magnitude is padded to five digits for memory and seven otherwise: -25
					// in memory gives "%KM-00025", and integer 123 gives "%KI+0000123".
					str2 = string.Format(  GetTipo()== TipoDrabevex.AL_MEM? "{0:00000}" : "{0:0000000}", (m_lEndereco < 0)?m_lEndereco*-1:m_lEndereco); 
					 str +=  str2;  
				}
				break;

			case 2: 
				str =string.Format("%T{0}{1:0000}",tipo,(uint) GetEndereco());
				break; 

			case 18:
				str =string.Format("%T{0}{1:000}[{2:000}]",tipo,(uint) GetEndereco(),GetPosicaoTabela());
				break; 

			case 4: 
				// The subdivision letter is lower-case and the index is hex: bit 12 of %M0010
				// prints as "%M0010.c", and nibble 2 prints as "%M0010n2".
				str =string.Format("%{0}{1:0000}{2}{3}",tipo,(uint) GetEndereco(),desc_sub[(int) GetTipoSubdivisao()].tiposub.ToString().ToLower(),Convert.ToString( GetEnderecoSubdivisao(), 16));
				break; 

			case 8: 
			case 10: 
				TipoDrabevex tipoDrabevex;
				bool			 isTabela;
				this.GetDadoPonteiro(out tipoDrabevex, out isTabela);
				char tipox = KDrabevex.GetLetraTipoDrabevex(tipoDrabevex);

				// Pointer address, '*', an optional 'T' for a table target, then the target
				// letter; octet targets always print 'E' here.
				str = string.Format("%M{0:0000}*{1}{2}",(uint) GetEndereco(),(isTabela) ? "T" : "",(tipoDrabevex==TipoDrabevex.AL_OCT)?'E':tipox );
				break; 

			case 3:
			case 5:
			case 6:
			case 7:
			case 9 :
					break;
			default : 
				 break;
			}

		  return str; 
		 } 


        // ------------------------------------------------------------------------- 
		// GetDescricaoDrabevex 
		// Retorna as características do operador 
		// 
		
		public string GetDescricaoDrabevex() 
		{
			// The qualifiers are chained as constant, table position, table, then subdivision,
			// each followed by the IDS_DESCRIOPER_DE text, and the type name comes last.
			string str=""; 
			 
			if ( this.IsConstante() ){ 
				str += KStringTable.GetInstance().GetString("IDS_CONSTANTE");

			    str += " " + KStringTable.GetInstance().GetString("IDS_DESCRIOPER_DE") + " "; 
				
			}

			if (this.IsPosicaoTabela()){

				str += KStringTable.GetInstance().GetString("IDS_POSICAO_TABELA");
				str += " " + KStringTable.GetInstance().GetString("IDS_DESCRIOPER_DE") + " "; 

			}
			 if ( IsTabela()){
				 str += KStringTable.GetInstance().GetString("IDS_TABELA");


				 str += " " + KStringTable.GetInstance().GetString("IDS_DESCRIOPER_DE") + " "; 
			 }
			  
			 if ( IsSubdivisao()){ 
				 str += GetNomeSubdivisao(this.GetTipoSubdivisao());
				 str += " " + KStringTable.GetInstance().GetString("IDS_DESCRIOPER_DE") + " "; 

			 } 
			  

			// Adiciona o tipo do operador 
			str += GetNomeDrabevex(this.GetTipo());
			 

			 if ( IsIndireto()) 
			   {	// Operador indireto 
				 // An indirect operand discards everything built so far and is described only by
				 // its target, with its table flag, through GetDadoPonteiro.
				 str="";

				 // Adiciona o tipo da memoria apontada 
				 TipoDrabevex tipo1;
				 bool			 isTabela1;


				str += KStringTable.GetInstance().GetString("IDS_INDIRETO");
				str += " " + KStringTable.GetInstance().GetString("IDS_DESCRIOPER_DE") + " ";


				 this.GetDadoPonteiro(out tipo1, out isTabela1); 
				 if (isTabela1){
					 str += KStringTable.GetInstance().GetString("IDS_TABELA");
					 str += " " + KStringTable.GetInstance().GetString("IDS_DESCRIOPER_DE") + " ";
				 }

				str += GetNomeDrabevex(tipo1);
			 } 
			  
			return str; 
		 } 

		 // ------------------------------------------------------------------------- 
		 // Carrega  
		 // Carrega valor e tipo na estrutura dwDescricao. LS byte = tipo. 
		 // Demais bytes = valor.		 
		 // 
		  private UInt64 getDescritor()
		 { //Diminui para 4 bytes, desde que o endereco máximo seja 2^24, então sobra 1 byte para o tipo
			 // Layout: bits 24 to 27 type, bit 28 constant, bit 29 table, bit 30 subdivision, bit
			 // 31 indirect, bits 8 to 23 address, bits 4 to 7 subdivision kind, bits 0 to 3
			 // subdivision index. %I0010N3 gives 0x01000000 | 0x40000000, plus offset 40 (10 × 4
			 // bytes) shifted to 0x2800, plus 0x23, which is 0x41002823. The table position is not
			 // encoded.
			 UInt64 dwDescricao=0;
			 dwDescricao = ((UInt64)m_toTipoDrabevex<<24);
           
		   if (  IsConstante() ){ 
				dwDescricao |= 0x0010000000; 		
             }
			if (    m_isTabela ){ 
			   dwDescricao |= 0x0020000000; 
			}
		   if (  IsSubdivisao() ) {
			  dwDescricao |= 0x0040000000;  		
		   } 
		   if (  IsIndireto() ){ 
			  dwDescricao  |= 0x0080000000; 
		    } 
	   
            // Tables keep their raw address; other operands store a byte offset (address × type
            // size). That offset must fit in 16 bits, because larger values carry into the type
            // and flag bits.
            if(IsTabela())
				  dwDescricao  += (UInt64) (GetEndereco() << 8); 
			else
				dwDescricao  += (UInt64) ( (UInt64) GetEndereco() * (UInt64)GetQtdBytesOper(GetTipo())  << 8 );
			

		   // GetEnderecoSubdivisao returns 0 when there is no subdivision, so only the kind
		   // (AL_BITL, 0, by default) is added.
		   dwDescricao |= (UInt64)   GetEnderecoSubdivisao() +( (UInt64) ((byte)GetTipoSubdivisao() << 4 ) );

		   return dwDescricao; 
		 } 



		  // ------------------------------------------------------------------------- 
		  // setDescritor 
		  // Carrega atributos de drabevex a partir dos dados no descritor.		 
		  // 
		  private bool setDescritor(UInt64 dwDescricao)
		  {


		   // Reverses getDescritor. The type must be one that GetQtdBytesOper can size, because
		   // non-table offsets are divided by it: 0x2800 >> 8 is 40, and 40 / 4 gives address 10
		   // for an integer.
		   byte tmp = (byte)((dwDescricao & 0x0F000000)  >> 24); 

		   m_toTipoDrabevex = (TipoDrabevex)(tmp & 0x0f); 	
		   m_isConstante = Convert.ToBoolean(dwDescricao & 0x0010000000);
		   m_isTabela = Convert.ToBoolean(dwDescricao  & 0x0020000000);
		   m_isSubdivisao = Convert.ToBoolean(dwDescricao  & 0x0040000000);
		   m_isIndireto = Convert.ToBoolean(dwDescricao  & 0x0080000000);

		   // Table addresses are stored raw, so no division by the type size is needed.
		   if(IsTabela())
				m_lEndereco = ((long)(dwDescricao & 0x00FFFF00)) >>8;
		   else{
			   m_lEndereco =  (long)((dwDescricao & 0x00FFFF00) >> 8) / (long)(UInt64) GetQtdBytesOper(GetTipo());
		   }
			
				   m_byEnderecoSubdivisao = (byte)(dwDescricao & 0xf);
		   m_tsoTipoSubdivisao = (TipoSubdivisaoDrabevex)((dwDescricao & 0x0f0) >> 4); 

		   return true; 
		 } 


			


		 // ------------------------------------------------------------------------- 
		 //IsEquivalente 
		 // Verifica se este operador é equivalente ao operador passado 
		 // como parametro. 
		 // 
		 public bool IsEquivalente(KDrabevex oper) { 
		    // Compares kind, not location: type, flags and, for indirect operands, the target type
		    // and table flag. Addresses and subdivision indices are ignored, and bit-low and
		    // bit-high count as the same kind, so %M0010.3 is equivalent to %M0020h5.
		    bool aux;
			bool val1;
			bool val2;
			bool equivalente =
				   ( (GetTipo() == oper.GetTipo()) 
			   	   && (IsConstante() == oper.IsConstante()) 
			   	   && (IsTabela() == oper.IsTabela())
			       && (IsSubdivisao() == oper.IsSubdivisao())
			       && (IsPosicaoTabela() == oper.IsPosicaoTabela())
			       && (IsIndireto() == oper.IsIndireto()));
			
			// GetDadoPonteiro fills both out values for each operand, so the targets can be
			// compared directly.
			if (IsIndireto()){

				TipoDrabevex tipo1;
				bool isTabela1=false;
				TipoDrabevex tipo2;
				bool isTabela2=false;

				this.GetDadoPonteiro(out tipo1, out isTabela1);
				oper.GetDadoPonteiro(out tipo2, out isTabela2);

				val1 = (tipo1 == tipo2);
				val2 = (isTabela1 == isTabela2);
				aux = (val1 && val2);

			}else{
				aux=true;
			}


			bool aux2;
			// Only the subdivision kind is compared, never the index.
			if (IsSubdivisao()){
				val1 = (GetTipoSubdivisao() == oper.GetTipoSubdivisao());

				if( GetTipoSubdivisao() == TipoSubdivisaoDrabevex.AL_BITL && oper.GetTipoSubdivisao() == TipoSubdivisaoDrabevex.AL_BITH)
					val1 = true;

				if ( GetTipoSubdivisao() == TipoSubdivisaoDrabevex.AL_BITH && oper.GetTipoSubdivisao() == TipoSubdivisaoDrabevex.AL_BITL)
					val1 = true;

				aux2 = val1;

			}else{
				aux2=true;
			}

			if( equivalente && aux &&  aux2 )
				 return true;

			return false;
		}

		// ------------------------------------------------------------------------- 
		// GetIndicePrimeiroBit 
		// Retorna o indice do primeiro bit ocupado pelo operador na area de memória													 
		// 
		public long GetIndicePrimeiroBit()
		{ 
			// Se for constante retorna indice inválido 
		   	if (IsConstante()) 
			{
				 // Constants have no location, so 0 is returned for them.
				 return 0; 
			}
			long idx;
		   // Primeiro byte na memoria 
			if (IsTabela())
			{
				// n de bits do tipo * posicao da tabela
				idx = (GetQtdBytesOper(GetTipo()) * 8) * GetPosicaoTabela();
				// For tables only the position counts: size × 8 × position, with the table address
				// ignored.
				return idx;
			}
		   // Endereco + desl do endereco na subdiv 
			idx = (GetQtdBytesOper(GetTipo()) * 8) * m_lEndereco; 
			// Example %I0010N3: 4 × 8 × 10 = 320, plus 3 × 4 = 12, gives 332.
			idx += GetIndiceBitInicial();
			return idx; 
		 } 

		// ------------------------------------------------------------------------- 
		// GetIndiceUltimoBit 
		// Retorna o indice do ultimo bit ocupado pelo operador na area de memória. 
		// Incrementa em 1 o operador atual, executa a operação 
		// GetIndicePrimeiroBit e decrementa o valor retornado em 1. 
		// 
		public long GetIndiceUltimoBit()
		{ 
		   // The clone keeps this operand unchanged. For %I0010N3 the next nibble starts at 336,
		   // so the last bit is 335; for plain %I0010 the next operand starts at 352, giving 351.
		   KDrabevex operador = this.Clone(); 
		   operador += 1; 
		   return operador.GetIndicePrimeiroBit() - 1; 
		} 

		// ------------------------------------------------------------------------- 
		// GetIndiceBitInicial 
		// Retorna o indice do bit inicial deste operador subdiviso. 
		// 
		public int GetIndiceBitInicial()
		{
			// Offset inside one operand: bit-high indices start at 16, and nibbles, bytes and
			// words are scaled by 4, 8 and 16.
			if (IsSubdivisao())
			{
				switch (GetTipoSubdivisao()){
				case TipoSubdivisaoDrabevex.AL_BITL: return GetEnderecoSubdivisao();
				case TipoSubdivisaoDrabevex.AL_BITH: return GetEnderecoSubdivisao() + 16; 
				case TipoSubdivisaoDrabevex.AL_NIBBLE: return GetEnderecoSubdivisao() * 4;
				case TipoSubdivisaoDrabevex.AL_BYTE: return GetEnderecoSubdivisao() * 8;
				case TipoSubdivisaoDrabevex.AL_WORD: return GetEnderecoSubdivisao() * 16;
				}
			}
			return 0;
		}


		// ------------------------------------------------------------------------- 
		// Contem 
		// Retorna true se o operador contem o drabevex passado como parametro 
		// 
		public bool Contem(KDrabevex oper)
		{ 
			// Se forem iguais 
			if (this.Equals(oper) )
				return true; 
			// A constant is contained only when it is exactly equal to this operand. Types are
			// compared through GetTipo, so an indirect operand compares as memory.
			if (oper.IsConstante()) return false;

			// Se os tipos forem diferentes, é invalido 
			if (GetTipo() != oper.GetTipo()) 
			   return false; 

			// Se as tabelas forem diferentes é invalido
			if (IsTabela() != oper.IsTabela()) 
			   return false; 

			// Compara seus indices 
			int iIndice1 = (int) this.GetIndicePrimeiroBit();

			int iIndice2 = (int) this.GetIndiceUltimoBit();
			int iIndice3 = (int) oper.GetIndicePrimeiroBit();

			int iIndice4 = (int) oper.GetIndiceUltimoBit();

			// Containment means oper's bit span lies inside this operand's span: %I0010 covers
			// bits 320 to 351 and so contains %I0010N3 at 332 to 335. The indices are cast to int.
			if ((iIndice3 >= iIndice1) && (iIndice4 <= iIndice2)) 
				return true; 

			return false;
		}

	   // ------------------------------------------------------------------------- 
		// testaValorFloat 
		// Verifica se o valor é um float válido.
		//                      (Usado ao carregar programas do contorno, como o %KR
		//                       não pode ter valor fracionario deve ser usado %KF) 
		// 
		private bool testaValorFloat(string str) 
		{ 		
		  // Surrounding spaces are trimmed and empty text counts as "0". Spaces inside the value,
		  // which SetDrabevex's character check allowed, are rejected by the loop below.
		  string strAux = str;
		  strAux =strAux.ToUpper();
		  strAux = strAux.Trim();

		  
		  if(strAux.Length == 0)
				strAux = "0";

		  bool bPa=false;
		  bool bE=false;
		  int  qtdeSinais=0;
		  for (int i=0; i < strAux.Length; i++)
		  {
			  char ch = strAux[i];
				  if(ch=='.'){
					  if(bPa) //já escreveu uma vez
						return false;

					 bPa=true;
					 if(bE)
					    return false;
				  }
				  if(ch=='E'){
					  if(bE) //já escreveu uma vez
						  return false;
					  
					  bE=true;
				  }
				  // At most two signs, and any sign after the first character must follow 'E':
				  // "+1.5E-3" passes, while "1.5-3" fails. A '.' after 'E' and a second '.' or 'E'
				  // also fail.
				  if(ch == '+' || ch == '-') 
				  {
					if(++qtdeSinais>2)//para não escrever "-+0.0+"
						return false;

					if(i>0 && strAux[i-1]!='E')//Caso seja 2 sinais, o ultimo tem que ter um E antes!
						return false;
				  }
				  if(ch!='0' && ch!='1' && ch!='2' && ch!='3' && ch!='4' && ch!='5' && ch!='6' &&  ch!='7' 
				      && ch!='8' && ch!='9' && ch!='+' && ch!='-' && ch!='.' && ch!='E')
						return false;					
		   }

		  // Text that passes the character rules but is still not a number, such as "E", makes
		  // this conversion throw; under SetDrabevex that becomes its Exception.
		  IFormatProvider culture = new CultureInfo("en-US", true);
		  double valAux = Convert.ToDouble( strAux, culture );
		  if(valAux < MIN_VALOR_REAL || valAux > MAX_VALOR_REAL)
			return false;

		  return true;

		} 


	 public bool SetEndereco(long valor)
	 { 
		   // Stores any value without checking type or range.
		   m_lEndereco = valor; 
			return true; 
	 }


	// ------------------------------------------------------------------------- 
	// SetEnderecoFloat 
	// Seta m_lEndereco de um tipo float que na realidade é um long na verdade 
	// 
	 public bool SetEnderecoFloat(float fConstante)
	 { 
		 // Only real constants accept a float value; all other operands are left unchanged and
		 // return false.
		 if (!IsConstante()) 
		   {	// Verifica se é valor constante   
			return false; 
		   }
			 
		   
		 if (GetTipo() != KDrabevex.TipoDrabevex.AL_REAL) 
		   {
			return false; 
		   }

		 // Stores the IEEE bits as a signed 32-bit value, so negative floats give negative values:
		 // -2.0f is stored as -1073741824.
		 byte[] vec = BitConverter.GetBytes(fConstante);
		 m_lEndereco = (int)BitConverter.ToInt32(vec,0);

		   return true; 
		   
	  } 

		 // ------------------------------------------------------------------------- 
		 // UnbaseFormatFloat 
		 // Desformata um float, tirando sua parte inteira!
		 // 
		 private string UnbaseFormatFloat(ref string strValue, long val, byte byQtdCasas)
		 { 
           // The low 32 bits of val are read as a float bit pattern. Eight or more requested
           // places switch to scientific notation with seven significant digits.
           byte byQtdCasasAux = (byte) (byQtdCasas + 1);
			 
		   // CASOS ESPECIAIS 
		   ulong _8expoente = (ulong) ((val & 0x7f800000) >> 23);
		   // An exponent of zero with a non-zero mantissa is a subnormal value, and it is replaced
		   // by 0 before formatting.
		   ulong _0mantissa = (ulong) (val & 0x007fffff);
		   if ((_8expoente==0)&&(_0mantissa!=0)) val=0;


		   byte [] vec = BitConverter.GetBytes(val);
		   float fAux = BitConverter.ToSingle(vec,0);

		   
		   // Verifica a quantidade de casas apos o ponto 
		   if (byQtdCasasAux >= 8)
			   return formatoCientifico(ref strValue, fAux, MAX_ALGARISMOS_SIGNIFICATIVO);


		   
		   string.Format(strValue, "%.*f", byQtdCasasAux, val);


		   if(strValue.IndexOf('#') != -1 )
		   {
				strValue = "(invalid float)";
				return strValue;
		   }
		   
		   float fAux2 = Convert.ToSingle(strValue);

		   if( strValue.Length > (MAX_ALGARISMOS_SIGNIFICATIVO+2) )
			 return formatoCientifico(ref strValue,val,byQtdCasasAux);
		   else if( !Convert.ToBoolean(fAux2) && Convert.ToBoolean((float) val) )
			 { 
				return formatoCientifico(ref strValue,val,byQtdCasasAux);
			 }
		   
		   return strValue;
		 } 

		 private string formatoCientifico(ref string strValue, float val, byte byNumCasas)
		 { 
		   // Verifica se é usado notacao cientifica 
		   // Tem que fazer antes do ajuste anteior por causa do valor default		

		   IFormatProvider culture = new CultureInfo("en-US", true);
		   
		   string strFormatoFloat;
           // Exactly seven places selects exponent format "E7"; any other count gives fixed-point
           // with that many decimals.
           if (byNumCasas == MAX_ALGARISMOS_SIGNIFICATIVO)
			   strFormatoFloat = "E7";
		   else
			   strFormatoFloat = "F" + byNumCasas.ToString();

		   strValue = val.ToString(strFormatoFloat,culture ).ToLower();
		   
		   // .NET writes three exponent digits, so one leading zero is removed: 1500 becomes
		   // "1.5000000e+003", then "1.5000000e+03". The index steps over the sign first.
		   int idx = strValue.IndexOf('e');
		   
		   if (idx != -1){ 
		     idx ++;

		     if(strValue[idx] != '0') 
				 idx += 1;

		     if (strValue[idx] == '0') 
			     strValue = strValue.Remove(idx, 1); 
		   } 

		   if(strValue.IndexOf('#') != -1 ){
				strValue = "(invalid float)";
				return strValue; 
		   }

		   return strValue; 
		 } 


		 public static string GetNomeDrabevex(TipoDrabevex tipo) 
		 { 
		   string strNomeDrabevex = "";
		   // Types without a string key, such as AL_LONG, AL_RLEXT and AL_NOP, return "".
		   switch (tipo) { 
			  case TipoDrabevex.AL_MEM:
				 strNomeDrabevex = KStringTable.GetInstance().GetString("IDS_MEMORIA");
				 break;
			  
			  case TipoDrabevex.AL_BCD: 
                strNomeDrabevex = KStringTable.GetInstance().GetString("IDS_DECIMAL");
                 break;
			  
			  case TipoDrabevex.AL_INT: 
				 strNomeDrabevex = KStringTable.GetInstance().GetString("IDS_INTEIRO");
				 break;
			  
			  case TipoDrabevex.AL_REAL: 
                 strNomeDrabevex = KStringTable.GetInstance().GetString("IDS_REAL");
				 break;
			  
			  case TipoDrabevex.AL_OCT: 
				 strNomeDrabevex = KStringTable.GetInstance().GetString("IDS_OCTETO");
                 break;
			  
			  case TipoDrabevex.AL_AUX: 
                strNomeDrabevex = KStringTable.GetInstance().GetString("IDS_AUXILIAR");
                 break;

			  case TipoDrabevex.AL_REL:
                 strNomeDrabevex = KStringTable.GetInstance().GetString("IDS_AL_REL");
                 break;
		   }
		   return strNomeDrabevex;  
		 } 

		public static string GetNomeSubdivisao(TipoSubdivisaoDrabevex tipo) 
		 { 
			string strSubDivisao = "";
			switch (tipo) 
			{ 
			  case TipoSubdivisaoDrabevex.AL_BITH: 
                strSubDivisao = KStringTable.GetInstance().GetString("IDS_SUBDIV_BITH");
				 break; 	

			  case TipoSubdivisaoDrabevex.AL_BITL: 
                strSubDivisao = KStringTable.GetInstance().GetString("IDS_SUBDIV_BITL");
				 break; 

			  case TipoSubdivisaoDrabevex.AL_BYTE: 
                strSubDivisao = KStringTable.GetInstance().GetString("IDS_SUBDIV_BYTE");
				 break; 	
			  
			  case TipoSubdivisaoDrabevex.AL_NIBBLE: 
                strSubDivisao = KStringTable.GetInstance().GetString("IDS_SUBDIV_NIBBLE");
				 break; 	
			  
			  case TipoSubdivisaoDrabevex.AL_WORD: 
                strSubDivisao = KStringTable.GetInstance().GetString("IDS_SUBDIV_WORD");
				 break; 
			} 
			return strSubDivisao; 
		 }




		 // ------------------------------------------------------------------------- 
		 public static char GetLetraTipoDrabevex(TipoDrabevex tipo)
		 { 
		   // Octets always return 'E'; ToString alone decides when to print 'S'. Other types
		   // return '\0', which callers treat as "no letter".
		   switch (tipo) { 
			   
		      case TipoDrabevex.AL_MEM :
				return 'M';

			   case TipoDrabevex.AL_INT:  // inteiro 
				   return 'I';


			   case TipoDrabevex.AL_BCD:  // decimal 
				   return 'D';

			   case TipoDrabevex.AL_REAL: // float 
				   return 'F';

			   case TipoDrabevex.AL_OCT:  // octeto 
				   return 'E';

			   case TipoDrabevex.AL_AUX:  // auxiliar 
				   return 'A';

			   case TipoDrabevex.AL_REL:  // relé 
				   return 'R';
		   } 
		   return '\0'; 
		 } 



		// ------------------------------------------------------------------------- 
		// GetQtdBytesOper 
		// Retorna a quantidade de bytes que o tipo de operador ocupa na 
		// memória virtual. 
		// 
		public static byte GetQtdBytesOper(TipoDrabevex tipo) 
		{ 
			// tipo must be below 11, the length of each desc_sub row; AL_NOP (15) would index past
			// the end of the row.
			return (byte) (desc_sub [(int) TipoSubdivisaoDrabevex.AL_BYTE].lim_div_op[(int) tipo ] + 1);
		} 


		 // ------------------------------------------------------------------------- 
		 // operator + 
		 // Adiciona ao operador atual o deslocamento passado como parametro. 
		 // Se o operador for uma subdivisao e o deslocamento seja maior que o 
		 // numero de subdivisoes do tipo de drabevex, desloca tambem o endereco do 
		 // operador. 
		 // 

		 public static KDrabevex operator +(KDrabevex oper , int iDesloc)
		 {
		   // Nao desloca 
		  if(iDesloc == 0) 
		     return oper; 
		   // Cria uma copia para reverter a operacao se for o caso	
		  KDrabevex overflow=oper.Clone();

		  // A shift of zero returns the same instance, not a copy, and otherwise oper is never
		  // modified. A table position moves the position within 0 to 254: [250] + 10 gives [254].
		  // Other tables move the address. Plain operands move the address, clamped at 0, so
		  // %M0003 - 5 gives %M0000.
		  if (!oper.IsSubdivisao())//Então a subdivisão p.ex %KD1234 e não %KD1234.N1 
		  {
			  if (oper.IsTabela())
			  {	// E tabela 
						if (oper.IsPosicaoTabela())
						{	// Tabela pós subdivisao  %KT[1]10  -> %KT[2]10  
							if(overflow.m_byPosicaoTabela+iDesloc>POSICAO_MAXIMA_TABELA)
                            {
                                overflow.m_byPosicaoTabela = POSICAO_MAXIMA_TABELA;
			                    return overflow; 
                            }
							if(overflow.m_byPosicaoTabela+iDesloc<0)
                            {
                                overflow.m_byPosicaoTabela = 0;
			                    return overflow; 
                            }
							overflow.m_byPosicaoTabela = (byte) (oper.m_byPosicaoTabela + iDesloc);
						}else
                              overflow.m_lEndereco += iDesloc;

				   return overflow; 
			  } 
			  
			  // Nao é tabela 
			  
			  if ((oper.m_lEndereco + iDesloc) < 0) 
				 overflow.m_lEndereco = 0; 
			  else
				  overflow.m_lEndereco = oper.m_lEndereco + iDesloc; 

		  } else 
		  { // Eh subdivisao 
			  // The new index is old index plus shift; it is then split, using the count of
			  // subdivisions of this kind per operand, into an index and an address carry.
			  int desl = overflow.m_byEnderecoSubdivisao; 

			  desl += (int) iDesloc; 
			  int aux2;
			  int aux=0;
			  switch (oper.GetTipoSubdivisao()) 
			  {
				  
				  case TipoSubdivisaoDrabevex.AL_BITL:
				  case TipoSubdivisaoDrabevex.AL_BITH:
				  default:
		
					  // Counts per operand: bits are size × 8, nibbles size × 2, bytes size, and
					  // words size / 2, so memory has 16 bits, 4 nibbles and 2 bytes.
					  aux2 = GetQtdBytesOper(oper.GetTipo()) * 8;
					  break; 

				  case TipoSubdivisaoDrabevex.AL_NIBBLE:
					  aux2 = GetQtdBytesOper(oper.GetTipo()) * 2;
					  break;

				  case TipoSubdivisaoDrabevex.AL_BYTE: 
					  aux2 = GetQtdBytesOper(oper.GetTipo()); 
				  break; 

				  case TipoSubdivisaoDrabevex.AL_WORD: 
				  	aux2 = (int) 
						   (GetQtdBytesOper(oper.GetTipo()) * 0.5); 
					break;
			  } 

			  // Example %M0010N3 + 2: the new index is 5 and the count is 4, so the index becomes
			  // 1 with a carry of 1, giving %M0011N1.
			  aux = desl % aux2; 
			  int div  = desl / aux2;
			  
			  // C# remainder keeps the dividend's sign, so a negative remainder is corrected:
			  // %M0010N0 - 1 gives -1, which becomes index 3 at address 9.
			  if (aux < 0)
			  { 	// Desloca o endereco se a subdivisao estourar 
				  aux += aux2; // Com aux valor mod. subdivisao  
				  div -= 1; // Anda um no endereco 
			  } 
			  
			  // Operador com mais de 2 bytes e subdivisao BITL OU BITH
			  if( GetQtdBytesOper(oper.GetTipo()) > 2)
			  {
				  // For types wider than two bytes, bits 0 to 15 are bit-low and 16 to 31 are
				  // bit-high, so the absolute bit is rebuilt and split again. %I0010.15 + 1 gives
				  // %I0010h0, %I0010h15 + 1 gives %I0011.0, and %I0010.0 - 1 gives %I0009h15.
				  if(	  oper.GetTipoSubdivisao() == TipoSubdivisaoDrabevex.AL_BITL 
					   || oper.GetTipoSubdivisao() == TipoSubdivisaoDrabevex.AL_BITH)
				  {
						int posBit = 0;
						if(overflow.m_tsoTipoSubdivisao == TipoSubdivisaoDrabevex.AL_BITH){
							posBit += 16;
						}
						
						posBit += aux;

						// Bit-high plus the remainder can reach 32, which spills into the next
						// address.
						if(posBit >= 32)
							div++;
						
						if (System.Convert.ToBoolean( (posBit & 16)))
						{
							overflow.m_tsoTipoSubdivisao = TipoSubdivisaoDrabevex.AL_BITH;
						}else{
							overflow.m_tsoTipoSubdivisao = TipoSubdivisaoDrabevex.AL_BITL;
						}

						if(posBit<0)
							div--;
						
						aux=posBit & 15;
												

				  }
                 }

			  
			  // A move below address 0 lands at address 0 with index 0.
			  if (( oper.m_lEndereco + div) < 0) 
			  { 
				  overflow.m_lEndereco = 0; // Localiza na memoria  
				  overflow.m_byEnderecoSubdivisao = 0; // E na subdivisao 
			  }else 
			  {
				  overflow.m_byEnderecoSubdivisao = (byte) aux; 
				  overflow.m_lEndereco += div; 
			  }
              
		  }
			  

		   return overflow; 
		 } 

		 // ------------------------------------------------------------------------- 
		 // operator - 
		 // Desloca o endereco do operador para tras de acordo com o deslocamento 
		 // passado como parametro. 
		 // 

		public static KDrabevex operator -(KDrabevex oper, int iDesloc)
		{
			// Moving back is a forward move by the negated amount, so it follows the same carry
			// and clamping rules.
			return oper + (int) (iDesloc* -1);
		}



  		// ------------------------------------------------------------------------- 
		// Clone
		// Clona o operador 
		// 
		public KDrabevex Clone()
		{
			// Every field is a value type, so the shallow copy is independent of this operand.
			return (KDrabevex) this.MemberwiseClone();
		}

        // ------------------------------------------------------------------------- 
		// operator == 
		// Retorna true se os atributos do operador sao iguais 
		// 
		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if (obj == null )
					return false;
		
			// If the types are not the same return false
			if((this.GetType()) != (obj.GetType()) )
					return false;
					

			// Raw fields are compared rather than the getters, so hidden values such as a leftover
			// table position or a table flag on an indirect operand also count. Instances of
			// different runtime types are never equal.
			KDrabevex o = (KDrabevex) obj;		
			if (m_isConstante != o.m_isConstante)
					return false; 
			if (m_isTabela != o.m_isTabela) 
					return false; 
			if (m_isIndireto != o.m_isIndireto) 
					return false; 
		    if (m_isSubdivisao != o.m_isSubdivisao) 
				return false;
		    if (m_toTipoDrabevex != o.m_toTipoDrabevex) 
				return false;
		    if (m_tsoTipoSubdivisao != o.m_tsoTipoSubdivisao) 
				return false;
		    if (m_byEnderecoSubdivisao != o.m_byEnderecoSubdivisao) 
				return false;
		    if (m_lEndereco != o.m_lEndereco) 
				return false;
			if(m_byPosicaoTabela!=o.m_byPosicaoTabela)
				return false;

		return true; 
	   } 

		public override int GetHashCode()
		{
			// XORs the same fields that Equals compares, so equal operands get equal hashes.
			return (m_lEndereco.GetHashCode() ^ 
					m_isTabela.GetHashCode() ^ 
					m_isConstante.GetHashCode() ^
					m_isIndireto.GetHashCode() ^
					m_isSubdivisao.GetHashCode() ^
					m_toTipoDrabevex.GetHashCode() ^
					m_byEnderecoSubdivisao.GetHashCode() ^
					m_tsoTipoSubdivisao.GetHashCode() ^
					m_byPosicaoTabela.GetHashCode() );
		}

		// ------------------------------------------------------------------------- 
	    // Monta2b 
		// Move os bytes 2 e 1 de dwDescricao para a posicao iPos de pby 
		// 
		public int Monta2b(ref byte[] pby, int iPos)
		{
			// Writes the 16-bit address field of the descriptor (bits 16 to 23, then 8 to 15),
			// most significant byte first, and returns the next free index; pby must have room for
			// two bytes.
			UInt64 dwDescricao = getDescritor();

			pby[iPos++] = (byte) (dwDescricao >>16) ;
			pby[iPos++] = (byte) (dwDescricao >> 8);

			return iPos; 
		} 
		
		// ------------------------------------------------------------------------- 
	    // Monta4b 
		// Move os 4 bytes de dwDescricao para a posicao iPos de pby 
		// 
		public int Monta4b(ref byte[] pby, int iPos)
		{
			// Three upper bytes, then the subdivision byte, giving the full 32-bit descriptor most
			// significant byte first, which Desmonta4b reads back.
			iPos = Monta3b(ref pby,iPos);
			pby[iPos++]=(byte) getDescritor();
			return iPos; 
		} 
		// ------------------------------------------------------------------------- 
	    // Monta3b 
		// Move os 3 bytes mais significativos de dwDescricao para a posicao iPos de pby 
		// 
		public int Monta3b(ref byte[] pby, int iPos)
		{
			// Writes the type-and-flags byte followed by the two address bytes; Desmonta3b reads
			// them back while keeping the current subdivision byte.
			UInt64 dwDescricao = getDescritor();
			pby[iPos++] = (byte) (dwDescricao >> 24);
			pby[iPos++] = (byte) (dwDescricao >> 16); 
			pby[iPos++] = (byte) (dwDescricao >> 8); 

			return iPos; 
		}

		// ------------------------------------------------------------------------- 
		// Monta8b 
		// Grava o drabevex com a codificacao de 8 bytes lida por Desmonta8b 
		// 
		public int Monta8b(ref byte[] pby, int iPos)
		{
			pby[iPos++] = (byte)(((int)m_toTipoDrabevex & 0x0f) | (m_isConstante ? 0x10 : 0) | (m_isTabela ? 0x20 : 0)
				| (m_isSubdivisao ? 0x40 : 0) | (m_isIndireto ? 0x80 : 0));
			pby[iPos++] = (byte)((m_byEnderecoSubdivisao & 0x0f) | ((int)m_tsoTipoSubdivisao << 4));
			pby[iPos++] = 0;
			pby[iPos++] = 0;
			BitConverter.GetBytes((int)m_lEndereco).CopyTo(pby, iPos);
			return iPos + 4;
		}

        // ------------------------------------------------------------------------- 
		// Desmonta8b 
		// Retorna valor de drabevex com a codificacao de 8 bytes 
		// 
		public int Desmonta8b(ref byte[] pby, int iPos) 
		{ 
		   // Eight-byte layout: byte 0 holds the type in its low nibble and flags in bits 4 to 7
		   // (each flag is true when its masked value is non-zero); byte 1 holds the subdivision
		   // index and kind; bytes 2 and 3 are skipped.
		   m_toTipoDrabevex = (TipoDrabevex) (pby[iPos] & 0x0f); 
			   
		   m_isConstante = Convert.ToBoolean((pby[iPos] & 0x10 ) >> 4 ); 
			
		   m_isTabela = Convert.ToBoolean((pby[iPos] & 0x20 ) >> 4 ); 
		   m_isSubdivisao = Convert.ToBoolean((pby[iPos] & 0x40 ) >> 4); 
		   m_isIndireto = Convert.ToBoolean((pby[iPos] & 0x80 ) >> 4 ); 
		   iPos++; 

		   m_byEnderecoSubdivisao = (byte) (pby[iPos] & 0x0f); 
		   m_tsoTipoSubdivisao = (TipoSubdivisaoDrabevex)((pby[iPos] & 0xf0) >> 4); 
		   iPos++; 
		   iPos++; 
	   		iPos++; 
			   // The address is read from bytes 4 to 7 in machine byte order and stored raw, with
			   // no division by type size as setDescritor does.
			   m_lEndereco = BitConverter.ToInt32(pby, iPos);

   iPos += 4; 
   return iPos; 
} 


		// DESCONTINUADO!

		// ------------------------------------------------------------------------- 
		// Desmonta4b 
		// Retorna valor de drabevex com a codificacao de 4 bytes 
		// 
		 public int Desmonta4b(ref byte[] pby, int iPos) 
		{ 
		   // Rebuilds the 32-bit descriptor from four bytes, most significant first.
		   setDescritor((UInt64)((pby[iPos]<<24) + (pby[iPos+1]<<16) + (pby[iPos+2]<<8) + (pby[iPos+3])));
		   iPos +=4; 
		   return iPos; 
		} 

		// ------------------------------------------------------------------------- 
		// Desmonta3b 
		// Retorna valor de drabevex com a codificacao de 3 bytes 
		// 
		public int Desmonta3b(ref byte[] pby, int iPos)
		{ 
			// Keeps the current subdivision byte when the operand already has a type, and takes
			// the three upper bytes from pby.
			UInt64 dwDescricao = 0;
			if (m_toTipoDrabevex != TipoDrabevex.AL_NOP) {
				dwDescricao = (ulong) getDescritor();		
				dwDescricao &= 0x0ff; 
			}
			// Bytes are read most significant first, matching Monta3b.
			dwDescricao+=(ulong) (pby[iPos]<<24);
			dwDescricao+=(ulong)(pby[iPos+1]<<16);			
			dwDescricao+=(ulong)(pby[iPos+2]<<8);
			setDescritor(dwDescricao);

			iPos += 3; 
			return iPos; 
		} 

		// ------------------------------------------------------------------------- 
		// Desmonta2b 
		// Retorna valor de drabevex com a codificacao de 2 bytes 
		// 
		public int Desmonta2b(ref byte[] pby, int iPos)
		{
			// Keeps the type, flags and subdivision bytes (mask 0xFF0000FF) and replaces only the
			// address field, so the type must be set first. An integer %I0010 reading bytes 0x00
			// 0x50 gets offset 80, which is address 20.
			UInt64 dwDescricao = 0;
			if (m_toTipoDrabevex != TipoDrabevex.AL_NOP) {
				dwDescricao = getDescritor();			// Recarrega a palavra com o descritor 
																	// totalmente 
				dwDescricao &= 0xFF0000FF;
			}
			// Le o endereco de 2 bytes 
			dwDescricao+=(ulong)( pby[iPos]<<16);
		    // Must be read with the type already known, because setDescritor divides non-table
		    // offsets by the type size.
		    dwDescricao+=(ulong) (pby[iPos+1]<<8);
		    setDescritor(dwDescricao);
  		    iPos += 2; 
			return iPos; 
		} 

		// ------------------------------------------------------------------------- 
		// getQtdBits 
		// Retorna quantidade de bit de acordo com o campo da subdivisao 
		//
		private int getQtdBits()
		{ 
			// Width of one step of this operand in bits; Substituir divides the bit distance by
			// it.
			if (IsSubdivisao()) {
			   switch (GetTipoSubdivisao()) { 
				   case TipoSubdivisaoDrabevex.AL_BITH: 
				   case TipoSubdivisaoDrabevex.AL_BITL: 
					   return 1;
				   case TipoSubdivisaoDrabevex.AL_NIBBLE: 
					   return 4; 
				   case TipoSubdivisaoDrabevex.AL_BYTE: 
					   return 8; 
				   case TipoSubdivisaoDrabevex.AL_WORD: 
					   return 16; 
			   } 
			} 
			return GetQtdBytesOper(GetTipo()) * 8; 
		} 

		// ------------------------------------------------------------------------- 
		//Substituir 
		// Substitui os operadores que estao na faixa passada como parametro com os 
		// do operador atual 
		// 
		public bool Substituir(KOpcoesSubstituicao substituicao)
		{ 
			// Moves this operand from the origin range to the destination range by the distance
			// between the ranges' first operands. Example: origin %M0010, destination %M0020,
			// operand %M0012.3 gives an address difference of 10 and becomes %M0022.3.
			bool isSubBit = substituicao.IsSubstituiBit; 
			bool isSubNible = substituicao.IsSubstituiNible; 
			bool isSubByte = substituicao.IsSubstituiByte; 
			bool isSubWord = substituicao.IsSubstituiWord; 

			// Ve se o operador deve ser substituido 
			if (!substituicao.GetFaixaOperOrigem().Contem(this)) 
			   return false; 

			// Gera os enderecos de deslocamento 
			KDrabevex iN = substituicao.GetFaixaOperOrigem().GetDrabevexInicial();		// Primeiro operador da faixa 1 
			KDrabevex iNi = substituicao.GetFaixaOperDestino().GetDrabevexInicial();	// Primeiro operador da faixa 2 
			// The address difference is applied to subdivided and plain operands alike.
			int iDif = (int) (iNi.m_lEndereco - iN.m_lEndereco); 

			// Localiza os bits 
			int iBit = (int) (iNi.GetIndicePrimeiroBit() - iN.GetIndicePrimeiroBit()); 
			// The bit distance must be a whole number of this operand's steps; for example, a
			// 4-bit distance cannot move a byte subdivision.
			int iBitAux = iBit; 
			if ((iBit % getQtdBits()) != 0) 
			   return false; // Nao eh o mesmo tipo de subdivisao, no caso de OCT 

			// Operador da faixa 1 eh subdivisao 
			if (iN.IsSubdivisao()) 
			{ 
			   // Verifica se o operador a ser substituido eh igual ao indicado para substituicao 
			   if (!IsEquivalente(iN))
				   return false;    

			    // Subdivisoes sao iguais 
			   iBitAux = iBit / getQtdBits(); 
			   // Bit do operador destino 
			   KDrabevex pOper = Clone(); 

			   // When the origin starts at a subdivision, the operand moves by whole subdivisions:
			   // origin %M0010.0, destination %M0010.4 and operand %M0010.2 give %M0010.6, with
			   // carries handled by operator +.
			   KDrabevex pOper1 = pOper + iBitAux;

			   //Copia do destino p/ origem 
			   setDescritor(pOper1.getDescritor());

			   // The moved copy is written back through the descriptor, so the table position is
			   // not carried over.
			   return true; 
			} //Operador da faixa 1 é subdivisao 

			// Verifica se a subdivisao do operador atual deve ser substituida 
			if (IsSubdivisao()) 
			{ 
				// The options decide which subdivided operands may move; plain operands always
				// move.
				switch (GetTipoSubdivisao())
				{ 
					case TipoSubdivisaoDrabevex.AL_BITL: 
					case TipoSubdivisaoDrabevex.AL_BITH:
						if (!isSubBit) 
							return false; 
						break; 

					case TipoSubdivisaoDrabevex.AL_NIBBLE: 
						if (!isSubNible) 
							return false; 
						break; 

					case TipoSubdivisaoDrabevex.AL_BYTE: 
						if (!isSubByte) 
							return false; 
						break; 

					case TipoSubdivisaoDrabevex.AL_WORD: 
						if (!isSubWord) 
							return false; 
						break; 
				} 
			} 


			// Faz edit no endereco 
			iBitAux = 0; 
				// Only the address changes here; the subdivision kind and index stay as they are.
				iBitAux += iDif;
			
			m_lEndereco += iBitAux; 
			return true; 
		} 

public int GetQtdBytes()
{
 // Bit, nibble and byte subdivisions take one byte and words take two; tables and plain operands
 // take their type's size.
 if(IsSubdivisao() && (!IsTabela()) )
    if( m_tsoTipoSubdivisao == TipoSubdivisaoDrabevex.AL_BITL || m_tsoTipoSubdivisao == TipoSubdivisaoDrabevex.AL_BITH
	    || m_tsoTipoSubdivisao == TipoSubdivisaoDrabevex.AL_NIBBLE || m_tsoTipoSubdivisao == TipoSubdivisaoDrabevex.AL_BYTE )
      return 1; 
   else 
      return 2; 
return GetQtdBytesOper(m_toTipoDrabevex); 
} 

			 /// <summary>
			 /// Returns the shared threshold that ToString uses to pick 'S' over 'E'.
			 /// </summary>
			 public static ushort GetPrimeiroOctetoSaida(){

				 return c_wPrimeiroOctetoSaida;

			 }

			 /// <summary>
			 /// Changes output for every operand at once, since the value is static.
			 /// </summary>
			 public static void SetPrimeiroOctetoSaida(ushort wPrimeiroOctetoSaida){

                 c_wPrimeiroOctetoSaida = wPrimeiroOctetoSaida;				 

			 }

			 /// <summary>
			 /// Shows the operand's text through ToString.
			 /// </summary>
			 private string text
			 {
				 get{  return this.ToString();}
			 }

	 } 

}
