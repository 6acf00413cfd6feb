/*
 * Keeps the AL3000 bus register, which holds a list of hardware modules, the first digital output
 * operand and a hot-swap flag for each bus. AdicionaModulo builds each module's relation from the
 * module descriptor manager and then checks the placement rules. MontaRegistro and
 * DesmontaRegistro write and read the same byte layout: a two-byte big-endian output start, a
 * module count, a hot-swap bitmask, twelve reserved zero bytes, and then each module's own bytes.
 * AlocarDrabevexs walks the positions in order and hands out consecutive %E and %S operands, so
 * the addresses depend on module order.
 */
using System;
using System.Collections;
using System.Security;
using PelvaBex.Registro.ModuloC;
using Drabevex;
using PelvaBex.Barramento;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.Barramento
{
	public class KRegBarramentoAL3000 : KRegistroBarramento
	{
		public KRegBarramentoAL3000()
		{
		}

		public override KRegistro.IDRegistrosModC GetIDRegistro()
		{
			return KRegistro.IDRegistrosModC.idRegBarramentoAL3000;
		}
		/// <summary>
		/// The diagnostic range is always zero, and the sizes and type code come from the
		/// descriptor for the name. This returns false if the relation rejects the position and
		/// throws if the placement rules reject it; otherwise the base overload stores the module.
		/// </summary>
		public  bool AdicionaModulo(string strNomeModulo, int iPosicao)
		{
			KModuloHWAL3000 mod = new KModuloHWAL3000();
			KRelacaoBarrAL3000 rel = new KRelacaoBarrAL3000();

			rel.setTamanhoFaixaOperDiagnostico(0);
			rel.setTamanhoFaixaOperEntrada(KGerenteDescriMod.GetInstance().GetQtdOctetosEntrada(strNomeModulo));
			rel.setTamanhoFaixaOperSaida(KGerenteDescriMod.GetInstance().GetQtdOctetosSaida(strNomeModulo));
			rel.setTipoModulo(KGerenteDescriMod.GetInstance().GetCodigoModulo(strNomeModulo));

			if (!rel.SetPosicaoBarramento(iPosicao))
			{
				return false;
			}

			mod.adicionaRelacao(rel);

			if (!podeModuloNesteBarramento(mod, iPosicao))
			{
				throw MToolException.CriarStringTableMessage("IDS_MODULO_INVALIDO_BARRAMENTO");
			}
			return AdicionaModulo(mod);
		}
		/// <summary>
		/// Three named modules have fixed rules. Any other name has its first three characters
		/// dropped, and the thousands digit of the number left must match the bus kind. For
		/// example, "AL-3411" gives 3411 and 3411 / 1000 = 3. A remainder that is not a number
		/// makes Convert.ToInt32 throw.
		/// </summary>
		private  bool podeModuloNesteBarramento(KModuloHWAL3000 modulo, int iPosicao)
		{
			if ( (modulo.GetNomeModulo() == "AL-3411") &&
				(iPosicao > 1) )
			{
				return false;
			}

			if (modulo.GetNomeModulo() == "AL-3512")
			{
				if (iPosicao != 15)
				{
					return false;
				}
				else return true;
			}

			if (modulo.GetNomeModulo() == "AL-3406")
			{
				if (iPosicao >= 8)
				{
					return false;
				}
				else return true;
			}

	
			int iModulo = Convert.ToInt32((modulo.GetNomeModulo()).Remove(0,3));
			byte modId = Convert.ToByte(iModulo / 1000);
			byte maxId = 0x0A;

			// At position 10, only digit 3 is accepted. Above position 30, only digit 1 is
			// accepted.
			if (iPosicao <= 30)
			{
				// Barramento burro
				if (modId == 2)
				{
					return false;
				}
				else
				{
					maxId = 0x03;
				}
			}
			else // Barramento Inteligente
			{
				maxId = 0x01;
			}

			if (maxId != modId)
			{
				return false;
			}
			else return true;
		}
		public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
		{
		}

		
		/// <summary>
		/// Returns the offset just past the last module, so the caller can keep reading.
		/// </summary>
		protected override int DesmontaRegistro(ref byte[] pby, int iPos)
		{
			SetPrimeiroDrabevexSaidaDigital( (ushort) ((pby[iPos] << 8) + pby[iPos + 1]));
			iPos +=2;

			int iNumeroModulos = ((byte) pby[iPos++]);

			byte i;
			// All eight flags come from the one byte at iPos; bit i sets flag i, and iPos moves
			// only after the loop.
			for (i = 0; i < NUM_BARRAMENTO_BURRO; i++)
			{
				
				if ((pby[iPos] & (0x01<<i)) != 0) 
					m_isAHabilitaTrocaQuente[i] = true;
				else
					m_isAHabilitaTrocaQuente[i] = false;
			}

			iPos++;

			// Byte reservado
			for (i = 0; i < NUM_BYTES_RESERVA; i++)
			{
				iPos++;
			}

			//limpa a lista antes de inicializar, para evitar qdo o registro é setado mais de uma vez
			m_lstModulosHw.Clear();
			
			KModuloHWAL3000 mod = null;
			KRelacaoBarrAL3000 rel = new KRelacaoBarrAL3000();

			for (int iModulo = 0; iModulo < iNumeroModulos; iModulo++)
			{

				mod = new KModuloHWAL3000();
				rel = new KRelacaoBarrAL3000();
				iPos = rel.Desmontar(ref pby, iPos);
				mod.adicionaRelacao(rel);
				// The list gets a clone, not the module built here.
				m_lstModulosHw.Add(mod.Clone());
			}

			// Os drabevexs iniciais nao sao gravados nas relacoes: sao alocados de novo.
			AlocarDrabevexs(true);
		
			return iPos;
		}

		/// <summary>
		/// The buffer must already be large enough for the header plus every module, because
		/// nothing here grows it. For example, flags set for buses 2 and 4 (indices 0 and 2) give
		/// the mask byte 0x05.
		/// </summary>
		protected override int MontaRegistro(ref byte[] pby, int iPos)
		{

			pby[iPos++] = (byte) (m_wOperSaiDigIni >> 8);
			pby[iPos++] = (byte) m_wOperSaiDigIni;


			pby[iPos++] = (byte)m_lstModulosHw.Count;


			byte a = 0x00;
			byte i;

			for (i = 0; i < NUM_BARRAMENTO_BURRO; i++)
			{
				if (m_isAHabilitaTrocaQuente[i])
				{
					a += (byte)(0x01 <<i); 
				}
			}

			pby[iPos++] = a;

			for (i = 0; i < NUM_BYTES_RESERVA; i++)
			{
				pby[iPos++] = 0x00;
			}


			foreach (KModuloHWAL3000 mod in m_lstModulosHw)
			{
				iPos = mod.Montar(ref pby, iPos);
			}
	
			return iPos;
			
		}
		public override KRegistro Clone()
		{
			// The copy gets its own hot-swap array, and its new ArrayList holds the same module
			// objects.
			KRegBarramentoAL3000 regCopia = (KRegBarramentoAL3000)this.MemberwiseClone();
			regCopia.m_lstModulosHw = (ArrayList)(m_lstModulosHw.Clone());
			regCopia.m_isAHabilitaTrocaQuente = (bool[])(m_isAHabilitaTrocaQuente.Clone());
			return regCopia; 
	
		}

		/// <summary>
		/// Besides what the base class accepts, this accepts a single operand that passes the %R0
		/// pattern and lies inside some module's range.
		/// </summary>
		public override bool IsDrabevexDeclarado(KFaixaDrabevex fop)
		{
			if(base.IsDrabevexDeclarado(fop))
			{
				return true;
			}

			KConsisteDrabevex konsisteDrabevex = new KConsisteDrabevex();
			konsisteDrabevex.AddstrDrabevex("%R0");
			if(!konsisteDrabevex.ConsisteDrabevex(fop.GetDrabevexInicial()))
			{
				return false;
			}

			if(fop.GetTamanho() != 1)
			{
				return false;
			}

			int iFator = MULTIPLICADOR_OPER_R_BARR_0_1;

			KFaixaDrabevex faixa = new KFaixaDrabevex();

			
			foreach (KModuloHWAL3000 mod in m_lstModulosHw)
			{
				if (mod.GetBarramento() > 1)
				{
					iFator = MULTIPLICADOR_OPER_R_BARR_2_9;
				}

				// The factor starts at 8 and turns to 2 at the first module on bus 2 or higher; it
				// never goes back to 8 for later modules. For example, position 3 with factor 8
				// starts at %R24, and a total size of 2 covers %R24 and %R25.
				int iPosicao = (mod.GetPosicaoBarramento()) * iFator;
				string strDrabevex = string.Format("%R{0}", iPosicao);

				if (faixa.SetDrabevexInicial(strDrabevex ))
				{
					int iTam = ((KFaixaDrabevex)(mod.GetRelacaoBarramento(0)).GetFaixaOperEntrada()).GetTamanho() + ((KFaixaDrabevex)(mod.GetRelacaoBarramento(0)).GetFaixaOperSaida()).GetTamanho();

					// A module with no inputs or outputs still covers one %R operand.
					if (iTam == 0)
					{
						iTam = 1;
					}
					faixa.SetTamanho(iTam);

					if (faixa.Contem(fop))
					{
						return true;
					}
				}
			}

			
			return false;
		}

		/// <summary>
		/// Inputs start at %E0 and outputs at the stored first output. Each module with a nonzero
		/// range takes the operand after the previous module's last one. For example, 2 input
		/// octets take %E0 and %E1, and the next module starts at %E2.
		/// </summary>
		public  override bool AlocarDrabevexs(bool isSomenteOcteto)
		{
			string strDrabevexS;
			KDrabevex strDrabevexE = new KDrabevex();
			
			strDrabevexE.SetDrabevex("%E0");

			strDrabevexS = string.Format("%S{0}", m_wOperSaiDigIni);
			KDrabevex strDrabevexSaida = new KDrabevex();
			strDrabevexSaida.SetDrabevex(strDrabevexS);

	
			for (int i = 0; i < GetQtdMaximaModulos(); i++)
			{
				KModuloHWAL3000 _mod = GetModulo(i) as KModuloHWAL3000;
				if (_mod !=  null)
				{
					KRelacaoBarrAL3000 rel = null;

					rel = _mod.GetRelacaoBarramento(0) as KRelacaoBarrAL3000;
							
					if (rel == null)
					{
						// Modules already handled keep their new operands when this returns false.
						return false;
					}

					// Somente entradas e/ou saídas
					if(((KFaixaDrabevex)rel.GetFaixaOperEntrada()).GetTamanho() > 0)
					{
						rel.SetOperInicialEntrada(strDrabevexE);
						strDrabevexE = ((KFaixaDrabevex)(rel.GetFaixaOperEntrada())).GetDrabevexFinal() + 1;
					}

					if(((KFaixaDrabevex)rel.GetFaixaOperSaida()).GetTamanho() > 0)
					{
						rel.SetOperInicialSaida(strDrabevexSaida);
						strDrabevexSaida = ((KFaixaDrabevex)(rel.GetFaixaOperSaida())).GetDrabevexFinal() + 1;
					}
						
					_mod.SetRelacaoBarramento(rel, 0);

					setarModuloSemAlocar( _mod);
				}
			}
			return true;
		}

		public override bool PodeBarramentoVazio()
		{
			return true;
		}

		public override bool AutoDeclaracao(KTipoCpu.CpuId IdCpu)
		{
			return true;
		}

		/// <summary>
		/// This is the number of positions that AlocarDrabevexs scans.
		/// </summary>
		public override int GetQtdMaximaModulos()
		{
			return 160;
		}

		public override ushort GetPrimeiroDrabevexSaidaDigital() 
		{ 
			
			return m_wOperSaiDigIni;
			
		}
		
		protected override bool setPrimeiroDrabevexSaidaDigital(ushort wPrimeiro)
		{
			m_wOperSaiDigIni = wPrimeiro;

			return true;
		}
	
		protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
		{
		}
	

		protected override void SubstituirDrabevexEspecializado(KOpcoesSubstituicao opcoes)
		{
		}

		/// <summary>
		/// Only buses 2 to 9 have a flag, stored at index bus − 2, so bus 5 reads flag 3. Any other
		/// bus reports false.
		/// </summary>
		public bool IsTrocaQuenteHabilitadoBarramento(int iBarramento)
		{
			if ((iBarramento < NUM_BARRAMENTO_INTELIGENTE) || 
				(iBarramento > NUM_BARRAMENTO_INTELIGENTE + NUM_BARRAMENTO_BURRO - 1))
			{
				return false;
			}
			
			return m_isAHabilitaTrocaQuente[iBarramento - NUM_BARRAMENTO_INTELIGENTE];
		}
		
		/// <summary>
		/// Buses outside 2 to 9 are left alone and return false.
		/// </summary>
		public bool SetTrocaQuenteHabilitadoBarramento(bool isHabilitado, int iBarramento)
		{
			if ((iBarramento < NUM_BARRAMENTO_INTELIGENTE) || 
				(iBarramento > NUM_BARRAMENTO_INTELIGENTE + NUM_BARRAMENTO_BURRO - 1))
			{
				return false;
			}

			m_isAHabilitaTrocaQuente[iBarramento - NUM_BARRAMENTO_INTELIGENTE] = isHabilitado;
			return true;
		}

	
		/// <summary>
		/// Buses 0 and 1 come first, and the eight buses after them are the ones with hot-swap
		/// flags.
		/// </summary>
		private static readonly  byte NUM_BARRAMENTO_INTELIGENTE = 2;
		private static readonly  byte NUM_BARRAMENTO_BURRO = 8;

		private static readonly byte NUM_BYTES_RESERVA = 12;
		
		private ushort m_wOperSaiDigIni;

		/// <summary>
		/// Index i is both the flag for bus i + 2 and bit i of the serialized mask.
		/// </summary>
		private bool[] m_isAHabilitaTrocaQuente = new bool[NUM_BARRAMENTO_BURRO];

		// Drabevex_R 
		private static readonly byte MULTIPLICADOR_OPER_R_BARR_0_1 = 8;
		private static readonly byte MULTIPLICADOR_OPER_R_BARR_2_9 = 2;
		
		


	}
}
