/*
 * Holds the raw BitConverter bytes of one operand's value and converts them to and from text in
 * base 10, 2, 8 or 16 according to the operand type. Parse dispatches on that type to an integer,
 * byte, packed-decimal or float conversion and turns any exception into a localized message. The
 * ToString overloads decode the bytes and zero-pad them to a width fixed by the operand size or
 * its subdivision. Parse never touches the state flag, so the caller must call
 * SetEstadoValor(evNormal) after a successful parse before ToString shows the value.
 */
using System;
using System.Globalization; 

namespace Drabevex
{
	[Serializable]
	public class KValorDrabevex
	{
		/// <summary>
		/// Bound for decimal packed input: seven digits fill seven nibbles and leave the top nibble
		/// free for the sign bit.
		/// </summary>
		private const double MAX_VALOR_DECIMAL = 9999999; 
		private const double MIN_VALOR_DECIMAL = -9999999; 
		/// <summary>
		/// Largest array SetValor accepts, the size of the Int32 and float values built for AL_INT,
		/// AL_BCD and AL_REAL.
		/// </summary>
		private const int TAM_MAX_ARRAY_BYTES = 4; 


		/// <summary>
		/// Only evNormal lets the ToString overloads decode the bytes; evInvalido yields
		/// KConst.strInvalido and evNaoInicializado yields KConst.strBrancos.
		/// </summary>
		public enum EstadoValor {
			evNormal,
			evNaoInicializado,
			evInvalido
		};

		/// <summary>
		/// Each value doubles as the digit count in the F and E format strings; NotacaoCientifica
		/// selects E7.
		/// </summary>
		public enum CasasDecimais {
			UmaCasa = 1,
			DuasCasas = 2,
			TresCasas = 3,
			QuatroCasas = 4,
			CincoCasas = 5,
			SeisCasas = 6,
			NotacaoCientifica = 7
		};

		/// <summary>
		/// Values are passed to Convert as the radix, so they must stay 2, 8, 10 and 16.
		/// </summary>
		public enum BaseNumerica {
			Decimal = 10,
			Binaria = 2,
			Hexadecimal = 16,
			Octal = 8
		};



		//PROPRIEDADES E ATRIBUTOS
		private KDrabevex m_oper; 
		/// <summary>
		/// Every conversion replaces the array instead of editing it, and only after it succeeds,
		/// so a failed Parse leaves the previous value in place.
		/// </summary>
		private byte[] m_byAValor;
		private EstadoValor m_evEstado; 

		//CONSTRUTOR E MÉTODOS PÚBLICOS
		public KValorDrabevex (KDrabevex oper) 
		{
			m_oper = oper.Clone(); 
			m_byAValor = new byte[KDrabevex.GetQtdBytesOper(m_oper.GetTipo())]; 
			m_evEstado = EstadoValor.evNaoInicializado; 
		}

		public void SetDrabevex (KDrabevex oper)
		{
			m_oper = oper.Clone(); 
			// Drops the old value but leaves m_evEstado unchanged, so a value already marked
			// evNormal prints as zeros until it is parsed again.
			m_byAValor = new byte[KDrabevex.GetQtdBytesOper(m_oper.GetTipo())]; 
		}


		public KDrabevex GetDrabevex()
		{
			return m_oper.Clone(); 
		}

		//O Parse recebe o valor como string, informa que a string tem o valor base 10 (convertendo-a logo para binário.
		public bool Parse (string strValor)
		{
			string strMsg = ""; 
			return Parse (strValor, BaseNumerica.Decimal, ref strMsg); 
		}

		public bool Parse (string strValor, BaseNumerica baseNumerica)
		{
            string strMsg = "";
			return Parse (strValor, baseNumerica, ref strMsg); 
		}


		public bool Parse (string strValor, BaseNumerica baseNumerica, ref string strMsgErro)  //o strValor é a string que tem que converter para binário
		{
			// KConst.chBranco characters are stripped first so the grouped binary text that
			// ToString produces parses back.
			removerBrancosMeio (ref strValor); 

			if (KDrabevex.TipoDrabevex.AL_REAL == m_oper.GetTipo())
			{
				// Float text is accepted only as a decimal number or as a hexadecimal bit pattern.
				if (baseNumerica == BaseNumerica.Octal || baseNumerica == BaseNumerica.Binaria) 
				{
					strMsgErro = KStringTable.GetInstance().GetString ("IDS_ERRO_BASES");
					return false; 
				}
			}

			try 
			{
				switch (m_oper.GetTipo())
				{
					case KDrabevex.TipoDrabevex.AL_BCD:
						if (!setValorDeBCD(strValor, baseNumerica))
						{
							return false; 
						}
						break; 

					case KDrabevex.TipoDrabevex.AL_INT:
						Int32 int32Valor = 0; 
						// Text in a base other than 10 is read as a two's-complement pattern, so
						// hex FFFFFFFF stores -1; decimal text outside Int32 throws
						// OverflowException.
						int32Valor = Convert.ToInt32 (strValor, (int)baseNumerica);

						m_byAValor = BitConverter.GetBytes(int32Valor); 

						break; 
			
					case KDrabevex.TipoDrabevex.AL_MEM:
						if (baseNumerica == BaseNumerica.Decimal)
						{
							// Decimal text above 32767 is reported as out of range; in other bases
							// Convert.ToInt16 reads the text as a 16-bit pattern, so hex FFFF
							// stores -1.
							int int32Testar = Convert.ToInt32 (strValor, (int)baseNumerica); 
							if (int32Testar > Int16.MaxValue)
							{
								throw new OverflowException(); 
							}
						}
						
						Int16 int16Valor = 0; 
						int16Valor = Convert.ToInt16 (strValor, (int)baseNumerica); 

						m_byAValor = BitConverter.GetBytes (int16Valor); 

						break; 

					case KDrabevex.TipoDrabevex.AL_OCT:
						byte[] abyAux = new byte[1]; 
						
						// One unsigned byte: 0 to 255 in decimal or up to FF in hex; a larger or
						// negative value throws OverflowException.
						abyAux[0] = Convert.ToByte(strValor, (int)baseNumerica); 
						m_byAValor = abyAux; 

						break; 

					case KDrabevex.TipoDrabevex.AL_AUX:
						byte[] abyAux2 = new byte[1]; 
						
						abyAux2[0] = Convert.ToByte(strValor, (int)baseNumerica); 
						m_byAValor = abyAux2; 

						break; 

					case KDrabevex.TipoDrabevex.AL_REAL:
						setValorFloat (strValor, baseNumerica); 
						
						break; 

				}
			}
			catch (OverflowException) 
			{
				// Every out-of-range conversion ends here, including the explicit throws for
				// packed values over seven digits and AL_MEM values above 32767.
				strMsgErro = KStringTable.GetInstance().GetString ("IDS_FORA_FAIXA"); 
				return false; 
			}
			catch (Exception) 
			{
				// Format errors, bad digits, empty text and the plain Exception throws from the
				// float and packed-decimal helpers end here.
				strMsgErro = KStringTable.GetInstance().GetString ("IDS_VALOR_INVALIDO"); 
				return false; 
			}

			return true; 
		}

		private void setValorFloat (string strValor, BaseNumerica baseNumerica)
		{
			if (baseNumerica == BaseNumerica.Decimal)
			{
				float val = 0.0F; 
				val = 0; 

				// en-US treats a comma as a group separator, so 1,5 would parse as 15; any comma
				// is refused before conversion.
				if (strValor.IndexOf(",") != -1)
				{
					throw new Exception(); 
				}
				
				//Fazer o convert recebendo um culture info que trabalha com ponto como separador decimal
				IFormatProvider provider = new CultureInfo("en-US", true); 
				val = Convert.ToSingle(strValor, provider); 
				
				m_byAValor = BitConverter.GetBytes(val); 
				return; 
			}

			//Se veio aqui é porque veio em BaseNumerica.Hexadecimal
			long val2 = Convert.ToInt32 (strValor, 16);
			long sinal = val2 & 0x80000000; 
			long expoente = (val2 & 0x7f800000) >> 23; 
			long mantissa = val2 & 0x007fffff; 
				
			// !!! esboco de critica de erro!
			if (expoente == 0xff && mantissa != 0) //nao eh numero 
			{
				// An all-ones exponent means NaN or an infinity, and a zero exponent with a
				// nonzero mantissa is subnormal; all of these are refused. 3F800000 (exponent 127,
				// mantissa 0) passes, and so do 00000000 and 80000000.
				throw new Exception(); 
			}
			if (expoente == 0xff && mantissa == 0 && sinal != 0) //menos infinito 
			{
				throw new Exception(); 
			}
			if (expoente == 0xff && mantissa == 0 && sinal == 0) //mais infinito 
			{
				throw new Exception(); 
			}
			if (expoente == 0 && mantissa != 0)  //nao eh numero 
			{
				throw new Exception(); 
			}

			m_byAValor = BitConverter.GetBytes ((int)val2); 
		}
		
		private bool setValorDeBCD (string strValor, BaseNumerica baseNumerica)
		{
			long val2 = 0;
			// Binary and hex text is stored as the raw 32-bit pattern, with no per-digit check.
			if (baseNumerica == BaseNumerica.Binaria)
			{
				val2 = Convert.ToInt32(strValor,2);
			}
			if (baseNumerica == BaseNumerica.Hexadecimal)
			{
				val2 = Convert.ToInt32(strValor,16);
			}

			if (baseNumerica == BaseNumerica.Decimal) 
			{
				bool sinal = false; 
				//vejo se o numero eh negativo e o escondo
				if (strValor[0] == '-')
				{
					// The minus sign is removed here and remembered; it becomes bit 31 after
					// encoding.
					sinal = true;
					strValor = strValor.Substring (1, strValor.Length-1);
				}

				//critica de erro dos numeros
				for(int i=0; i<strValor.Length; i++)
				{
					if (!Char.IsDigit(strValor[i]))
					{
						throw new Exception(); 
					}
				}

				// This base-10 read only enforces the seven-digit range; the value stored comes
				// from the next conversion.
				val2 = Convert.ToInt32(strValor, 10);
				if (val2>MAX_VALOR_DECIMAL || val2<MIN_VALOR_DECIMAL)
				{
					throw new OverflowException(); 
				}

				// Reading the same decimal digits as hex packs one digit into each nibble: -123
				// gives 0x123, then 0x80000123 once the sign bit is set.
				val2 = Convert.ToInt32 (strValor, 16); 
				if (sinal) {
					val2 |= 0x80000000;     
				}
			}

			if (baseNumerica == BaseNumerica.Octal) 
			{
				for(int i=0; i<strValor.Length; i++)
				{
					if (strValor[i] != '0' && strValor[i] != '1' && strValor[i] != '2' && strValor[i] != '3' && strValor[i] != '4'
						&& strValor[i] != '5' && strValor[i] != '6' && strValor[i] != '7')
					{
						throw new Exception();
					}
				} 
			
				// Octal digits are packed the same way, one per nibble, so 17 is stored as 0x17.
				val2 = Convert.ToInt32(strValor, 16);
			}

			// The cast keeps the low 32 bits, so a set sign bit yields a negative int.
			int int32Valor = (int)val2;
			m_byAValor = BitConverter.GetBytes(int32Valor);
			return true; 
		}

		public bool SetValor(byte[] byAValor)
		{ 
			// The array is kept by reference and not checked against the operand size; GetValor
			// hands back that same array.
			if (byAValor.Length > TAM_MAX_ARRAY_BYTES)
			{
				return false;
			}
			m_byAValor = byAValor; 
			return true; 
		}

		public byte[] GetValor()
		{
			return m_byAValor; 
		}

		private void removerBrancosMeio(ref string strValor)
		{
			string strAux = "";
			for (int i=0;i<strValor.Length; i++)
			{
				if (strValor[i] != KConst.chBranco)
				{
					strAux+= strValor[i];
				}
			}

			strValor = strAux; 
		}


		//Métodos para sair.
		public override string ToString()
		{
			string strValor = ToString(BaseNumerica.Decimal);
			return strValor; 
		}

		public string ToString (BaseNumerica Base) 
		{
			switch (m_evEstado)
			{
				case EstadoValor.evNormal:
					break; 

				case EstadoValor.evInvalido:
					return KConst.strInvalido; 

				case EstadoValor.evNaoInicializado:
					return KConst.strBrancos; 
			}

			string strValor = ""; 

			switch (m_oper.GetTipo())
			{
				case KDrabevex.TipoDrabevex.AL_MEM:
					Int16 int16Valor = BitConverter.ToInt16 (m_byAValor, 0); 
					
					// Convert.ToString writes negative values in bases 2, 8 and 16 as 16-bit two's
					// complement, so -1 in hex prints FFFF.
					strValor = System.Convert.ToString (int16Valor, (int)Base);
					strValor = formatarString (strValor, Base); 
					
					break; 

				case KDrabevex.TipoDrabevex.AL_INT:
					Int32 int32Valor = BitConverter.ToInt32 (m_byAValor, 0);
					
					strValor = System.Convert.ToString (int32Valor, (int)Base);
					strValor = formatarString (strValor, Base); 
					
					break; 

				case KDrabevex.TipoDrabevex.AL_REAL:
					// Hex shows the stored float's bit pattern; every other base falls back to
					// scientific notation.
					if (Base == BaseNumerica.Hexadecimal)
					{
						Int32 i32Val = BitConverter.ToInt32 (m_byAValor, 0); 
						strValor = System.Convert.ToString (i32Val, 16); 
						strValor = formatarString (strValor, BaseNumerica.Hexadecimal); 

						break; 
					}
					
					strValor = ToString (CasasDecimais.NotacaoCientifica); 
					break; 

				case KDrabevex.TipoDrabevex.AL_BCD:
				{
					Int32 int32Val = BitConverter.ToInt32 (m_byAValor, 0);
					
					// Binary shows the raw packed bits; decimal, octal and hex all print the
					// nibble digits.
					if (Base == BaseNumerica.Binaria)
					{
						strValor = System.Convert.ToString (int32Val, (int)Base); 
						strValor = formatarString (strValor, Base); 
					}
					else 
					{
						strValor = arrayBytes2StringParaBCD (m_byAValor); 
					}
					break;
				}
				case KDrabevex.TipoDrabevex.AL_OCT:
				case KDrabevex.TipoDrabevex.AL_AUX:
				{
					byte byVal = m_byAValor[0]; 
					strValor = System.Convert.ToString (byVal, (int)Base); 
					
					strValor = formatarString (strValor, Base);
					break; 
				}
			}

			// Convert.ToString writes hex letters in lowercase; they are uppercased here.
			return strValor.ToUpper(); 
		}

		public string ToString (CasasDecimais QtdCasasDecimais)
		{
			switch (m_evEstado)
			{
				case EstadoValor.evNormal:
					break; 

				case EstadoValor.evInvalido:
					return KConst.strInvalido; 

				case EstadoValor.evNaoInicializado:
					return KConst.strBrancos; 
			}

			string strValor = ""; 

			// Non-float operands ignore the decimal count and print in base 10.
			if (m_oper.GetTipo() != KDrabevex.TipoDrabevex.AL_REAL)
			{
				return ToString (BaseNumerica.Decimal); 
			}
			

			float fValor = BitConverter.ToSingle (m_byAValor, 0); 

			string strConv; 
			
			IFormatProvider provider = new CultureInfo("en-US", true);
                 		
			if (QtdCasasDecimais == CasasDecimais.NotacaoCientifica)
			{
				// E7 gives seven decimals, e.g. 1234.567 becomes 1.2345670E+003 and then
				// 1.2345670E+03.
				strConv = "E7";
				strValor = fValor.ToString(strConv, provider);
				strValor = tirarZeroExpoente (strValor); 
			}
			else 
			{
				strConv = "F" + (int)QtdCasasDecimais; 

				strValor = fValor.ToString(strConv, provider); 

				//segunda área decimal da referência.
				if (strValor.Length >= 10 || Convert.ToSingle(strValor, provider)==0.0)
				{
					// Exponent form replaces fixed text that reaches ten characters or rounds to
					// zero; e.g. 0.001 with F2 gives 0.00 and becomes 1.00E-03.
					strConv = "E"+(int)QtdCasasDecimais;
					strValor = fValor.ToString(strConv, provider);
					strValor = tirarZeroExpoente (strValor); 
				}
			}
				

			return strValor; 
		}

		private string tirarZeroExpoente (string strValor)
		{
			int intPosicao = strValor.IndexOf("E"); 

			// Standard E format writes at least three exponent digits after the sign, so
			// intPosicao+2 is the first digit; a leading zero there is dropped, leaving two.
			if (strValor[intPosicao+2] == '0')
			{
				strValor = strValor.Remove(intPosicao+2, 1);
			}
			return strValor; 
		}

		//outros métodos
		public EstadoValor GetEstadoValor() 
		{
			return m_evEstado; 
		}

		public void SetEstadoValor (EstadoValor estado) 
		{
			m_evEstado = estado; 
		}

		private string arrayBytes2StringParaBCD (byte[] byValor)
		{
			// Each nibble prints as a decimal number, from the high nibble of byte 3 down to the
			// low nibble of byte 0, so 0x80000123 reads 80000123.
			string strValor = Convert.ToString ((byValor[3]>>4) & 0x0f, 10); 
			strValor += Convert.ToString (byValor[3] & 0x0f, 10); 
			
			strValor += Convert.ToString ((byValor[2]>>4) & 0x0f, 10); 
			strValor += Convert.ToString (byValor[2] & 0x0f, 10); 
			
			strValor += Convert.ToString ((byValor[1]>>4) & 0x0f, 10); 
			strValor += Convert.ToString (byValor[1] & 0x0f, 10); 
			
			strValor += Convert.ToString ((byValor[0]>>4) & 0x0f, 10); 
			strValor += Convert.ToString (byValor[0] & 0x0f, 10); 
			

			// A subdivided operand discards the full text and shows only the addressed part.
			if (m_oper.IsSubdivisao()) 
			{
				strValor = "";
				
				switch (m_oper.GetTipoSubdivisao()) 
				{
					case KDrabevex.TipoSubdivisaoDrabevex.AL_BITL:
						if (m_oper.GetEnderecoSubdivisao() <=7)
						{
							strValor += Convert.ToString ((byValor[0] >> m_oper.GetEnderecoSubdivisao()) & 1, 10);
						}
						else 
						{
							strValor += Convert.ToString ((byValor[1] >> (m_oper.GetEnderecoSubdivisao() - 8)) & 1, 10);
						}
						break;


					case KDrabevex.TipoSubdivisaoDrabevex.AL_BITH:
						if (m_oper.GetEnderecoSubdivisao() <=7)
						{
							strValor += Convert.ToString ((byValor[2] >> m_oper.GetEnderecoSubdivisao()) & 1, 10);
						}
						else 
						{
							strValor += Convert.ToString ((byValor[3] >> (m_oper.GetEnderecoSubdivisao() - 8)) & 1, 10);
						}
						break;


					case KDrabevex.TipoSubdivisaoDrabevex.AL_NIBBLE:
						// Nibble address n maps to byte n/2, the low nibble for even n and the
						// high nibble for odd n; e.g. address 5 is the high nibble of byte 2.
						if (m_oper.GetEnderecoSubdivisao() == 0)
						{
							strValor += Convert.ToString ((byValor[0] & 0x0f),10);
						}
						if (m_oper.GetEnderecoSubdivisao() == 1)
						{
							strValor += Convert.ToString (((byValor[0] >>4) & 0x0f),10);
						}
						if (m_oper.GetEnderecoSubdivisao() == 2)
						{
							strValor += Convert.ToString ((byValor[1] & 0x0f),10);
						}
						if (m_oper.GetEnderecoSubdivisao() == 3)
						{
							strValor += Convert.ToString (((byValor[1] >>4) & 0x0f),10);
						}
						if (m_oper.GetEnderecoSubdivisao() == 4)
						{
							strValor += Convert.ToString ((byValor[2] & 0x0f),10);
						}
						if (m_oper.GetEnderecoSubdivisao() == 5)
						{
							strValor += Convert.ToString (((byValor[2] >>4) & 0x0f),10);
						}
						if (m_oper.GetEnderecoSubdivisao() == 6)
						{
							strValor += Convert.ToString ((byValor[3] & 0x0f),10);
						}
						if (m_oper.GetEnderecoSubdivisao() == 7)
						{
							strValor = Convert.ToString (((byValor[3] >>4) & 0x0f),10);
						}
						break;

					case KDrabevex.TipoSubdivisaoDrabevex.AL_BYTE:
						strValor += Convert.ToString ((byValor[m_oper.GetEnderecoSubdivisao()] >> 4) & 0x0f, 10); 
						strValor += Convert.ToString ((byValor[m_oper.GetEnderecoSubdivisao()] & 0x0f), 10); 
						break;

					case KDrabevex.TipoSubdivisaoDrabevex.AL_WORD:
						// Word 0 is bytes 1 and 0 and word 1 is bytes 3 and 2, each printed high
						// byte first.
						if (m_oper.GetEnderecoSubdivisao() == 0)
						{
							strValor += Convert.ToString ((byValor[1] >> 4) & 0x0f, 10); 
							strValor += Convert.ToString ((byValor[1] & 0x0f), 10); 
							
							strValor += Convert.ToString ((byValor[0] >> 4) & 0x0f, 10); 
							strValor += Convert.ToString ((byValor[0] & 0x0f), 10); 
						}	

						if (m_oper.GetEnderecoSubdivisao() == 1)
						{
							strValor = Convert.ToString ((byValor[3] >> 4) & 0x0f, 10); 
							strValor += Convert.ToString ((byValor[3] & 0x0f), 10); 
							
							strValor += Convert.ToString ((byValor[2] >> 4) & 0x0f, 10); 
							strValor += Convert.ToString ((byValor[2] & 0x0f), 10); 
						}	
						break; 
				}
			}

			return strValor; 
		}

		/// <summary>
		/// Gives the field width for a subdivided operand by base; bit subdivisions and unlisted
		/// types give 1.
		/// </summary>
		private int qtdDigitosValorComSubdivisao (BaseNumerica Base, KDrabevex.TipoSubdivisaoDrabevex tipo)
		{
			switch (tipo) 
			{
				case KDrabevex.TipoSubdivisaoDrabevex.AL_BITH:
				case KDrabevex.TipoSubdivisaoDrabevex.AL_BITL:
					return 1; 

				case KDrabevex.TipoSubdivisaoDrabevex.AL_NIBBLE:
					switch (Base) 
					{
						case BaseNumerica.Decimal:
						case BaseNumerica.Octal:
							return 2; 
						
						case BaseNumerica.Binaria:
							return 4; 
			  
						case BaseNumerica.Hexadecimal:
							return 1; 
					}
					break; 

				case KDrabevex.TipoSubdivisaoDrabevex.AL_BYTE:
					switch (Base) 
					{
						case BaseNumerica.Decimal:
						case BaseNumerica.Octal:
							return 3; 
						
						case BaseNumerica.Binaria:
							return 8; 
						
						case BaseNumerica.Hexadecimal:
							return 2; 
					}
					break; 

				case KDrabevex.TipoSubdivisaoDrabevex.AL_WORD:
					switch (Base) 
					{
						case BaseNumerica.Decimal:
							return 5; 
						
						case BaseNumerica.Octal:
							return 6; 
												
						case BaseNumerica.Binaria:
							return 16; 
						
						case BaseNumerica.Hexadecimal:
							return 4; 
					}
					break; 
			}	
			return 1; 
		}

		private int qtdDigitosValorSemSubdivisao (BaseNumerica Base, int iNumBytesOper)
		{
			// Width for the whole operand: 3 octal, 8 binary or 2 hex digits per byte.
			switch (Base) 
			{
				case BaseNumerica.Octal:
					return iNumBytesOper * 3; 
				
				case BaseNumerica.Binaria:
					return iNumBytesOper * 8; 
				
				case BaseNumerica.Hexadecimal:
					return iNumBytesOper * 2; 
			}

			//Decimal
			if (iNumBytesOper < 4)
			{
				// Decimal width is 2n+1 for one or two bytes (3 and 5 digits, enough for 255 and
				// 32767) and 10 for four bytes.
				return (iNumBytesOper * 2) + 1;
			}

			//neste caso eh 4...
			return (iNumBytesOper + 1) * 2;
		}


		private string formatarString (string strValor, BaseNumerica Base)
		{
			int iNumBytesOper = KDrabevex.GetQtdBytesOper(m_oper.GetTipo()); 
			
			int iCont = 0; 
			string strAux = ""; 
			
			if (m_oper.IsSubdivisao()) 
			{
				iCont = qtdDigitosValorComSubdivisao (Base, m_oper.GetTipoSubdivisao()); 
			}
			else 
			{
				iCont = qtdDigitosValorSemSubdivisao (Base, iNumBytesOper); 
			}
			
			// Pads the unsigned digits with KConst.chZero up to the width, puts any minus sign
			// back in front, then groups binary text; with width 8, 101 becomes 00000101 and then
			// 0000 and 0101 split by KConst.chBranco.
			string strSemSinal = strValor; 

			if (strSemSinal[0] == '-')
			{
				strSemSinal = strSemSinal.Remove(0,1); 
			}

			if (strSemSinal.Length < iCont) 
			{
                        for (int i = 0; i < (iCont - strSemSinal.Length); i++)
				{
					strAux += KConst.chZero; 
				}
                        strSemSinal = strAux + strSemSinal;
			}
		
			if (strValor[0] == '-')
			{
                        strValor = "-" + strSemSinal;
			}
			else 
			{
                        strValor = strSemSinal;
			}

			if (Base == BaseNumerica.Binaria) 
			{
				strValor = colocarEspacosEmBranco (strValor);
			}

			return strValor; 
		}

		private string colocarEspacosEmBranco (string strValor)
		{
			string strAux = ""; 
			
			// Adds KConst.chBranco after every fourth character and drops a trailing one, so eight
			// digits end as two groups with one separator.
			for (int i=0; i<strValor.Length; i++)
			{
				strAux += strValor[i]; 
				if ((i+1) % 4 == 0)
				{
					strAux += KConst.chBranco; 
				}
			}

			if (strAux[strAux.Length-1] == KConst.chBranco)
			{
				strAux = strAux.Remove (strAux.Length-1, 1); 
			}
			return strAux; 
		}

		/// <summary>
		/// Clones the value instance, including its operand
		/// Notice EstadoValor is a value, so no need to clone it. 
		/// </summary>
		public KValorDrabevex Clone()
		{
			// After MemberwiseClone both objects point to the same byte array until one of them
			// replaces it through Parse, SetValor or SetDrabevex.
			KValorDrabevex objClone = (KValorDrabevex)MemberwiseClone();
			objClone.m_oper = m_oper.Clone();

			return objClone;
		}

	}
}
