/*
 * Implements the AL-3406 master. It adds a slot position from 0 to 7, a redundant position, and
 * three diagnostic operand ranges on top of the shared relation list. The packed header holds
 * position, redundant position, an 8-byte file name, the three diagnostic start operands, a
 * big-endian relation count, a redundancy flag and reserved zero bytes. On packing, the base class
 * appends the relations after this header. On unpacking, this class reads the relations itself
 * using the count from the header. Verification, cross-referencing and operand replacement extend
 * the base behaviour to the three diagnostic ranges. Clone duplicates those ranges and the list.
 */
namespace PelvaBex.Registro.ModCEstendido
{
	public class KRegProfibusAL3406 : KRegProfibus
	{
		private static readonly byte POSICAO_MINIMA_AL3406  = 0   ;
		private static readonly byte POSICAO_MAXIMA_AL3406  = 7   ;
		/// <summary>
		/// Redundant-position value meaning "no redundant module". It is written in place of the
		/// stored position when redundancy is off and is also accepted by SetPosicaoRedundante.
		/// </summary>
		private static readonly byte NAO_REDUNDANTE			= 255 ;

		/// <summary>
		/// Width of the name field written on packing. Unpacking reads NUM_MAX_CARACTERES_ARQ_PB
		/// bytes, so both values must stay equal or the fields after the name shift.
		/// </summary>
		private static readonly byte QTD_MAX_CARACTERES_NOME = 8 ;
		private static readonly byte TAMANHO_FAIXA_OPER_DIAG_MESTRE_A	= 30 ;
		private static readonly byte TAMANHO_FAIXA_OPER_DIAG_MESTRE_B	= 30 ;
		private static readonly byte TAMANHO_FAIXA_OPER_DIAG_REDUNDANTE	= 16 ;

		/// <summary>
		/// Zero bytes written after the redundancy flag and skipped on unpacking. The two sides
		/// must use the same count.
		/// </summary>
		private static readonly byte QTD_BYTES_RESERVADOS	= 23 ;


		/// <summary>
		/// Fixed base term of GetTempoAtualização. The per-byte and per-relation terms below are
		/// added to it.
		/// </summary>
		private static readonly double TEMPO_PROCESSAMENTO_PROFIBUS_MS			= 0.761 ;
		private static readonly double TEMPO_PROCESSAMENTO_BYTE_MEM_INT			= 0.0031 ;
		private static readonly double TEMPO_PROCESSAMENTO_BYTE_AUX_OCT			= 0.0045 ;
		private static readonly double TEMPO_PROCESSAMENTO_RELACAO_MEM_INT		= 0.015 ;
		private static readonly double TEMPO_PROCESSAMENTO_RELACAO_AUX_OCT		= 0.05 ;
		

		private byte m_byPosicao           ;
		private byte m_byPosicaoRedundante ;

		private Drabevex.KFaixaDrabevex m_fopDiagMestreA	= new Drabevex.KFaixaDrabevex() ;
		private Drabevex.KFaixaDrabevex m_fopDiagMestreB	= new Drabevex.KFaixaDrabevex() ;
		private Drabevex.KFaixaDrabevex m_fopDiagRedundante	= new Drabevex.KFaixaDrabevex() ;



		/// <summary>
		/// Default diagnostic ranges each begin where the previous start plus its size lands:
		/// 200+30=230, 230+30=260.
		/// </summary>
		public KRegProfibusAL3406()
		{
			m_byPosicao           = 0   ;
			m_byPosicaoRedundante = 0   ;

			m_fopDiagMestreA.SetDrabevexInicial ("%M200");
			m_fopDiagMestreA.SetTamanho (TAMANHO_FAIXA_OPER_DIAG_MESTRE_A);

			m_fopDiagMestreB.SetDrabevexInicial ("%M230");
			m_fopDiagMestreB.SetTamanho (TAMANHO_FAIXA_OPER_DIAG_MESTRE_B);

			m_fopDiagRedundante.SetDrabevexInicial ("%M260");
			m_fopDiagRedundante.SetTamanho (TAMANHO_FAIXA_OPER_DIAG_REDUNDANTE);
		}


		/// <summary>
		/// Adds the three diagnostic ranges as write-access entries. Each one uses the shared
		/// diagnostic format with the module name, position and that range's label.
		/// </summary>
		public override void ReferenciaCruzadaEspecializada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista) 
		{
			PelvaBex.ReferenciaCruzada.KXRefUnitModCEstendido xrefUnit = new PelvaBex.ReferenciaCruzada.KXRefUnitModCEstendido() ;
			xrefUnit.SetTela (GetIDRegistro ());
			xrefUnit.SetTipoAcesso (PelvaBex.ReferenciaCruzada.KXRefUnit.TipoAcesso.taAcessoEscrita);

			xrefUnit.SetFaixaDrabevex (m_fopDiagMestreA);
			string strXref = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS") ;
			string strRefCr = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO") ;
			string strObservacao = System.String.Format( strRefCr , GetNomeModulo () , GetPosicao () , strXref);
			xrefUnit.SetObservacao (strObservacao);
			xrefLista.Add (xrefUnit);

			xrefUnit.SetFaixaDrabevex (m_fopDiagMestreB);
			strXref = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS") ;
			strRefCr = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO") ;
			strObservacao = System.String.Format( strRefCr , GetNomeModulo () , GetPosicao () , strXref);
			xrefUnit.SetObservacao (strObservacao);
			xrefLista.Add (xrefUnit);

			xrefUnit.SetFaixaDrabevex (m_fopDiagRedundante);
			strXref = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS") ;
			strRefCr = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO") ;
			strObservacao = System.String.Format( strRefCr , GetNomeModulo () , GetPosicao () , strXref);
			xrefUnit.SetObservacao (strObservacao);
			xrefLista.Add (xrefUnit);
		}

		public override void SubstituirDrabevexEspecializado(Drabevex.KOpcoesSubstituicao opcoes) 
		{
			m_fopDiagMestreA.Substituir (opcoes) ;
			m_fopDiagMestreB.Substituir (opcoes) ;
			m_fopDiagRedundante.Substituir (opcoes) ;
		}

		/// <summary>
		/// Reports every relation that overlaps any of the three diagnostic ranges, using the
		/// relation's 1-based index. Then it reports each overlapping pair among the diagnostic
		/// ranges themselves.
		/// </summary>
		public override void VerificarRegistroEspecializado(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista) 
		{
			PelvaBex.Verificador.KOcorrVerificacaoUnitModCEstendido ocorrUnit = new PelvaBex.Verificador.KOcorrVerificacaoUnitModCEstendido() ;
			ocorrUnit.SetTipo (PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
			ocorrUnit.SetTela (GetIDRegistro ());

			for (int i = 0; i < m_AListaRelacoes.Count ; i++)
			{
				if (((Drabevex.KFaixaDrabevex)((KRelacoesProfibus) m_AListaRelacoes[i]).GetFaixaDrabevex()).IsFaixaSobrePoe(m_fopDiagMestreA))
				{
					string strMestreA = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS") ;
					string strErro = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXA_DRABEVEX_PROFIBUS_DIAGNOSTICO") ;
					string strDescricao = System.String.Format(strErro, GetNomeModulo() , GetPosicao() , i+1 , strMestreA);
					ocorrUnit.SetDescricao (strDescricao);
					ocorrLista.Add(ocorrUnit);
				}

				if (((Drabevex.KFaixaDrabevex)((KRelacoesProfibus) m_AListaRelacoes[i]).GetFaixaDrabevex()).IsFaixaSobrePoe(m_fopDiagMestreB))
				{
					string strMestreB = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS") ;
					string strErro = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXA_DRABEVEX_PROFIBUS_DIAGNOSTICO") ;
					string strDescricao = System.String.Format(strErro, GetNomeModulo() , GetPosicao() , i+1 , strMestreB);
					ocorrUnit.SetDescricao (strDescricao);
					ocorrLista.Add(ocorrUnit);
				}

				if (((Drabevex.KFaixaDrabevex)((KRelacoesProfibus) m_AListaRelacoes[i]).GetFaixaDrabevex()).IsFaixaSobrePoe(m_fopDiagRedundante))
				{
					string strMestreR = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS") ;
					string strErro = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXA_DRABEVEX_PROFIBUS_DIAGNOSTICO") ;
					string strDescricao = System.String.Format(strErro, GetNomeModulo() , GetPosicao() , i+1 , strMestreR);
					ocorrUnit.SetDescricao (strDescricao);
					ocorrLista.Add(ocorrUnit);
				}
			}

			// The three pairwise tests A–B, A–R and B–R cover every pair among the diagnostic
			// ranges.
			if (m_fopDiagMestreA.IsFaixaSobrePoe (m_fopDiagMestreB))
			{
				string strMestreA = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS") ;
				string strMestreB = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS") ;

				string strErro = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_PROFIBUS_DIAGNOSTICO") ;
				string strDescricao = System.String.Format(strErro, GetNomeModulo() , GetPosicao() , strMestreA , strMestreB);
				ocorrUnit.SetDescricao (strDescricao);
				ocorrLista.Add(ocorrUnit);
			}

			if (m_fopDiagMestreA.IsFaixaSobrePoe (m_fopDiagRedundante))
			{
				string strMestreA = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS") ;
				string strMestreR = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS") ;

				string strErro = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_PROFIBUS_DIAGNOSTICO") ;
				string strDescricao = System.String.Format(strErro, GetNomeModulo() , GetPosicao() , strMestreA , strMestreR);
				ocorrUnit.SetDescricao (strDescricao);
				ocorrLista.Add(ocorrUnit);
			}

			if (m_fopDiagMestreB.IsFaixaSobrePoe (m_fopDiagRedundante))
			{
				string strMestreB = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS") ;
				string strMestreR = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS") ;

				string strErro = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_PROFIBUS_DIAGNOSTICO") ;
				string strDescricao = System.String.Format(strErro, GetNomeModulo() , GetPosicao() , strMestreB , strMestreR);
				ocorrUnit.SetDescricao (strDescricao);
				ocorrLista.Add(ocorrUnit);
			}
		}

		/// <summary>
		/// Reads the fields in the exact order MontaRegistroEspecializado writes them. Any change
		/// to one side must be mirrored on the other.
		/// </summary>
		protected override int DesmontaRegistroEspecializado (ref byte[] pby, int iPos )
		{
			m_byPosicao           = pby[iPos++] ;
			// The value is stored as read, including 255 when the record was packed without
			// redundancy.
			m_byPosicaoRedundante = pby[iPos++] ;

			string strNome = "" ;
			// Zero bytes are skipped wherever they occur, so padding disappears and the name never
			// exceeds 8 characters. SetNomeArquivoPB therefore always accepts it.
			for (int i=0 ; i<NUM_MAX_CARACTERES_ARQ_PB ; i++ )
			{
				if (pby[iPos] != 0)
					strNome += System.Convert.ToChar (pby[iPos]);
				iPos++;
			}
			SetNomeArquivoPB (strNome);


			Drabevex.KDrabevex oper = new Drabevex.KDrabevex() ;
			iPos = oper.Desmonta4b (ref pby , iPos) ;
			m_fopDiagMestreA.SetDrabevexInicial (oper);

			iPos = oper.Desmonta4b (ref pby , iPos) ;
			m_fopDiagMestreB.SetDrabevexInicial (oper);

			iPos = oper.Desmonta4b (ref pby , iPos) ;
			m_fopDiagRedundante.SetDrabevexInicial (oper);


			// The list is cleared before SetPossuiRedundante runs. That way old RE relations can't
			// make it refuse the flag, and relations from a previous load are not kept.
			m_AListaRelacoes.Clear();

			// The count is big-endian: bytes 0x01, 0x2C give 256 + 44 = 300 relations to read.
			ushort iReg = (ushort) ((pby[iPos]<<8) + pby[iPos+1]);
			iPos += 2 ;

			// Only bit 0 of the flag byte is used.
			SetPossuiRedundante ( System.Convert.ToBoolean((pby[iPos++] & 0x01)) );

			for (int i=0 ; i<QTD_BYTES_RESERVADOS ; i++)
				iPos++;

			// Each relation reads its own bytes and returns the next position. It is then added as
			// a clone.
			for (int i=0 ; i<iReg ; i++ )
			{
				KRelacoesProfibus relac = new KRelacoesProfibus ();
				iPos = relac.Desmontar (ref pby, iPos);
				AdicionarRelacao (relac);
			}

			return iPos ;
		}

		/// <summary>
		/// Writes only the header. The base MontaRegistro appends the relations right after the
		/// returned position.
		/// </summary>
		protected override int MontaRegistroEspecializado (ref byte[] pby, int iPos)
		{
			pby[iPos++] = m_byPosicao ;

			if (IsPossuiRedundante())
				pby[iPos++] = m_byPosicaoRedundante ;
			else
				pby[iPos++] = NAO_REDUNDANTE ;

			string strNome = GetNomeArquivoPB();
			// Characters beyond the name length are padded with 0. Each character is cast to byte,
			// so only its low 8 bits are kept.
			for (int i=0 ; i<QTD_MAX_CARACTERES_NOME ; i++)
			{
				if ( i >= strNome.Length )
					pby[iPos++] = 0 ;
				else
					pby[iPos++] = (byte)strNome[i] ;
			}

			iPos = m_fopDiagMestreA.GetDrabevexInicial().Monta4b (ref pby , iPos) ;
			iPos = m_fopDiagMestreB.GetDrabevexInicial().Monta4b (ref pby , iPos) ;
			iPos = m_fopDiagRedundante.GetDrabevexInicial().Monta4b (ref pby , iPos) ;

			// Count is written high byte first, matching the unpack side. For example, 300 becomes
			// 0x01, 0x2C.
			pby[iPos++] = (byte)( (m_AListaRelacoes.Count & 0xFF00) >> 8 ) ;
			pby[iPos++] = (byte)( (m_AListaRelacoes.Count & 0x00FF) ) ;

			// This flag and the redundant position above both follow IsPossuiRedundante, so an RE
			// relation sets them even when the explicit flag is off.
			if (IsPossuiRedundante())
				pby[iPos++] = 1 ;
			else
				pby[iPos++] = 0 ;

			for (int i=0 ; i<QTD_BYTES_RESERVADOS ; i++)
				pby[iPos++] = 0 ;

			return iPos ;
		}

		/// <summary>
		/// Adds the base term, a per-byte cost and a per-relation cost, with the relations grouped
		/// by start operand type. tpINT_MEMORIA and tpXB use the cheaper rates, while tpAUX_OCTAL
		/// and tpLINKH use the dearer ones. Other types add nothing. Example: one 10-byte
		/// tpINT_MEMORIA relation and one 4-byte tpAUX_OCTAL relation give 0.761 + 0.031 + 0.018 +
		/// 0.015 + 0.05 = 0.875, returned as 875.
		/// </summary>
		public override double GetTempoAtualização () 
		{
			double tempoS = TEMPO_PROCESSAMENTO_PROFIBUS_MS 
				+ (getQtdBytesOperRelacoes(Drabevex.KDrabevex.TipoDrabevex.AL_INT) + getQtdBytesOperRelacoes(Drabevex.KDrabevex.TipoDrabevex.AL_MEM)) * TEMPO_PROCESSAMENTO_BYTE_MEM_INT
				+ (getQtdBytesOperRelacoes(Drabevex.KDrabevex.TipoDrabevex.AL_AUX) + getQtdBytesOperRelacoes(Drabevex.KDrabevex.TipoDrabevex.AL_OCT)) * TEMPO_PROCESSAMENTO_BYTE_AUX_OCT
				+ (getQtdRelacoesUsamOper(Drabevex.KDrabevex.TipoDrabevex.AL_INT) + getQtdRelacoesUsamOper(Drabevex.KDrabevex.TipoDrabevex.AL_MEM)) * TEMPO_PROCESSAMENTO_RELACAO_MEM_INT
				+ (getQtdRelacoesUsamOper(Drabevex.KDrabevex.TipoDrabevex.AL_AUX) + getQtdRelacoesUsamOper(Drabevex.KDrabevex.TipoDrabevex.AL_OCT)) * TEMPO_PROCESSAMENTO_RELACAO_AUX_OCT ;
			return tempoS * 1000 ;
		}


		public override byte GetPosicao ()
		{
			return m_byPosicao;
		}
		public override bool SetPosicao (byte byPosicao)
		{
			if (byPosicao < POSICAO_MINIMA_AL3406 || byPosicao > POSICAO_MAXIMA_AL3406)
				return false;

			m_byPosicao = byPosicao;
			return true ;
		}

		public override byte GetPosicaoRedundante ()
		{
			return m_byPosicaoRedundante;
		}

		/// <summary>
		/// Accepts 0 through 7, or NAO_REDUNDANTE (255). Every other value is rejected and the
		/// stored position is left unchanged.
		/// </summary>
		public override bool SetPosicaoRedundante (byte byPosicao)
		{
			if (byPosicao < POSICAO_MINIMA_AL3406 || byPosicao > POSICAO_MAXIMA_AL3406)
				if (byPosicao != NAO_REDUNDANTE)
					return false;

			m_byPosicaoRedundante = byPosicao;
			return true ;
		}


		public override string GetNomeModulo ()
		{
			return "AL-3406" ;
		}
		public override PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC GetIDRegistro ()
		{
			return PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegC2ProfibusAL ;
		}

		/// <summary>
		/// The operand must pass the checker from GetConsistenciaOperInicialDiagMestreA before it
		/// becomes the range start. Only the start changes, and the size set in the constructor is
		/// kept.
		/// </summary>
		public bool SetOperInicialDiagMestreA ( Drabevex.KDrabevex oper )
		{
			if (!GetConsistenciaOperInicialDiagMestreA().ConsisteDrabevex(oper))
				return false ;

			return m_fopDiagMestreA.SetDrabevexInicial (oper);
		}
		/// <summary>
		/// A new checker is built on every call, seeded with "%M0". The setter uses it to accept or
		/// reject a start operand.
		/// </summary>
		public Drabevex.KConsisteDrabevex GetConsistenciaOperInicialDiagMestreA()
		{
			Drabevex.KConsisteDrabevex oper = new Drabevex.KConsisteDrabevex();
			oper.AddstrDrabevex("%M0");
			return oper ;
		}

		public bool SetOperInicialDiagMestreB ( Drabevex.KDrabevex oper )
		{
			if (!GetConsistenciaOperInicialDiagMestreB().ConsisteDrabevex(oper))
				return false ;

			return m_fopDiagMestreB.SetDrabevexInicial (oper);
		}
		public Drabevex.KConsisteDrabevex GetConsistenciaOperInicialDiagMestreB()
		{
			Drabevex.KConsisteDrabevex oper = new Drabevex.KConsisteDrabevex();
			oper.AddstrDrabevex("%M0");
			return oper ;
		}

		public bool SetOperInicialDiagRedundante ( Drabevex.KDrabevex oper )
		{
			if (!GetConsistenciaOperInicialDiagRedundante().ConsisteDrabevex(oper))
				return false ;

			return m_fopDiagRedundante.SetDrabevexInicial (oper);
		}
		public Drabevex.KConsisteDrabevex GetConsistenciaOperInicialDiagRedundante()
		{
			Drabevex.KConsisteDrabevex oper = new Drabevex.KConsisteDrabevex();
			oper.AddstrDrabevex("%M0");
			return oper ;
		}

		/// <summary>
		/// Parses the text first and returns false when it is not an operand. Otherwise it goes
		/// through the same check as the operand overload.
		/// </summary>
		public bool SetOperInicialDiagMestreA ( string strOper )
		{
			Drabevex.KDrabevex oper = new Drabevex.KDrabevex ();

			if (!oper.SetDrabevex (strOper))
				return false ;

			return SetOperInicialDiagMestreA (oper) ;
		}

		public bool SetOperInicialDiagMestreB ( string strOper )
		{
			Drabevex.KDrabevex oper = new Drabevex.KDrabevex ();

			if (!oper.SetDrabevex (strOper))
				return false ;

			return SetOperInicialDiagMestreB (oper) ;
		}

		public bool SetOperInicialDiagRedundante ( string strOper )
		{
			Drabevex.KDrabevex oper = new Drabevex.KDrabevex ();

			if (!oper.SetDrabevex (strOper))
				return false ;

			return SetOperInicialDiagRedundante (oper) ;
		}

		/// <summary>
		/// Clones are returned so callers can't change the stored ranges. Changes must go through
		/// the setters, which enforce the consistency check.
		/// </summary>
		public Drabevex.KFaixaDrabevex GetFaixaOperDiagMestreA () 	{ return m_fopDiagMestreA.Clone () 		;}
		public Drabevex.KFaixaDrabevex GetFaixaOperDiagMestreB () 	{ return m_fopDiagMestreB.Clone () 		;}
		public Drabevex.KFaixaDrabevex GetFaixaOperDiagRedundante () 	{ return m_fopDiagRedundante.Clone () ;}

		/// <summary>
		/// MemberwiseClone copies the positions and flags. The list and diagnostic ranges are then
		/// replaced so the copy does not share them. ArrayList.Clone is shallow, so both lists
		/// still refer to the same relation objects.
		/// </summary>
		public override PelvaBex.Registro.ModuloC.KRegistro Clone() 
		{
 			KRegProfibusAL3406 nova = (KRegProfibusAL3406) MemberwiseClone () ;

			nova.m_AListaRelacoes = (System.Collections.ArrayList) m_AListaRelacoes.Clone () ;
			nova.m_fopDiagMestreA = m_fopDiagMestreA.Clone ();
			nova.m_fopDiagMestreB = m_fopDiagMestreB.Clone ();
			nova.m_fopDiagRedundante = m_fopDiagRedundante.Clone ();

			return nova ;
		}

	}
}
