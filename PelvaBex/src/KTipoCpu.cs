/*
 * Maps controller model codes to display names and back, and answers every other question about a
 * model from a fixed switch on its CpuId: its product family, its memory and I/O limits, which
 * editor features apply to it, which extension registers it accepts, and which ladder instructions
 * it allows. Everything is static and stateless, so the methods can be called in any order. The
 * only cross-calls are that GetCodigoCpu reverses GetNomeCpu, GetFamiliaCpu chains the IsSerie
 * tests, GetMaxDrabevexsRetentivos falls back to GetMaxBytesDrabevexs, and HabilitarE020 and
 * IsPossuiHardflex reuse the Grano and Ixmeria tests. Codes that no switch names fall to that
 * method's default branch, so each method has its own rule for an unknown model.
 */
using System.Collections;
using PelvaBex.Compilador_Ladder;

namespace PelvaBex
{
	/// <summary>
	/// Descrição resumida de kTipoCpu.
	/// </summary>
	public class KTipoCpu
	{
		/// <summary>
		/// The private constructor stops anyone creating an instance, since every member is static.
		/// </summary>
		private KTipoCpu()
		{
		}

		/// <summary>
		/// Returns the display string for a model. Any code without a case, including cpuIndefinida
		/// and any integer cast to CpuId that has no name, returns "CPU INDEFINIDA". GetCodigoCpu
		/// depends on these strings, so renaming a model here also changes which text it
		/// recognises.
		/// </summary>
		public static string GetNomeCpu (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2000:		return "AL-2000";
				case CpuId.AL2002:		return "AL-2002";
				case CpuId.AL2003:		return "AL-2003";
				case CpuId.AL2004:		return "AL-2004";
				case CpuId.AL2400:		return "AL-2400";
				case CpuId.AL2400S:		return "AL-2400/S";
				case CpuId.AL2401:		return "AL-2401";
				case CpuId.AL3003:		return "AL-3003";	
				case CpuId.AL3004:		return "AL-3004";
				case CpuId.AL0600:		return "AL-600";
				case CpuId.QK0600:		return "QK600";
				case CpuId.QK0800:		return "QK800";
				case CpuId.QK0801:		return "QK801";
				case CpuId.QK2000:		return "QK2000";
				case CpuId.QK2400:		return "QK2400";
                case CpuId.QK2401:      return "QK2401";
				case CpuId.AL2006:		return "AL-2006";
				case CpuId.AL2007:		return "AL-2007";
				
				case CpuId.PL101:		return "PL101";
				case CpuId.PL102:		return "PL102";
				case CpuId.PL103:		return "PL103";
				case CpuId.PL104:		return "PL104";
				case CpuId.PL105:		return "PL105";
				case CpuId.PL106:		return "PL106";
				
				case CpuId.PO5063:		return "PO5063";
				case CpuId.PO5063V4:	return "PO5063V4";
				case CpuId.PO3042:		return "PO3042";
				case CpuId.PO3142:		return "PO3142";
				case CpuId.PO3242:		return "PO3242";
				case CpuId.PO3342:		return "PO3342";		
				case CpuId.PO3045:      return "PO3045";
				case CpuId.PO3145:      return "PO3145";
				case CpuId.PO3245:      return "PO3245";
				case CpuId.PO3345:      return "PO3345";				
				
				case CpuId.GR310:		return "GR310";
				case CpuId.GR316:		return "GR316";
				case CpuId.GR330:		return "GR330";
				case CpuId.GR350:		return "GR350";
				case CpuId.GR351:		return "GR351";
				case CpuId.GR370:		return "GR370";
				case CpuId.GR371:		return "GR371";
				
				case CpuId.S60GT: 		return "S60GT";
				case CpuId.S80G:		return "S80G";
				case CpuId.S80T:		return "S80T";
				
				default: return "CPU INDEFINIDA";
			}
		}

        /// <summary>
        /// Reverses GetNomeCpu by comparing the given text against the name of each code in a fixed
        /// sequence, returning the first code that matches. The == comparison is ordinal and
        /// case-sensitive, so "al-2000" or "AL2000" will not match the name "AL-2000". A null
        /// argument never matches, because GetNomeCpu never returns null. A name that matches none
        /// of the codes in this sequence, including "CPU INDEFINIDA" itself, returns cpuIndefinida.
        /// A model added to GetNomeCpu is recognised here only if it is also added to this
        /// sequence.
        /// </summary>
        public static CpuId GetCodigoCpu(string strNomeCpu)
        {
            if (GetNomeCpu(CpuId.AL2000) == strNomeCpu)
                return CpuId.AL2000;

            if (GetNomeCpu(CpuId.AL2002) == strNomeCpu)
                return CpuId.AL2002;

            if (GetNomeCpu(CpuId.AL2003) == strNomeCpu)
                return CpuId.AL2003;

            if (GetNomeCpu(CpuId.AL2004) == strNomeCpu)
                return CpuId.AL2004;

            if (GetNomeCpu(CpuId.AL2400) == strNomeCpu)
                return CpuId.AL2400;

            if (GetNomeCpu(CpuId.AL2400S) == strNomeCpu)
                return CpuId.AL2400S;

            if (GetNomeCpu(CpuId.AL2401) == strNomeCpu)
                return CpuId.AL2401;

            if (GetNomeCpu(CpuId.AL3003) == strNomeCpu)
                return CpuId.AL3003;

            if (GetNomeCpu(CpuId.AL3004) == strNomeCpu)
                return CpuId.AL3004;

            if (GetNomeCpu(CpuId.AL0600) == strNomeCpu)
                return CpuId.AL0600;

            if (GetNomeCpu(CpuId.QK0600) == strNomeCpu)
                return CpuId.QK0600;

            if (GetNomeCpu(CpuId.QK0800) == strNomeCpu)
                return CpuId.QK0800;

            if (GetNomeCpu(CpuId.QK0801) == strNomeCpu)
                return CpuId.QK0801;

            if (GetNomeCpu(CpuId.QK2000) == strNomeCpu)
                return CpuId.QK2000;

            if (GetNomeCpu(CpuId.QK2400) == strNomeCpu)
                return CpuId.QK2400;

            if (GetNomeCpu(CpuId.QK2401) == strNomeCpu)
                return CpuId.QK2401;

            if (GetNomeCpu(CpuId.PL101) == strNomeCpu)
                return CpuId.PL101;

            if (GetNomeCpu(CpuId.PL102) == strNomeCpu)
                return CpuId.PL102;

            if (GetNomeCpu(CpuId.PL103) == strNomeCpu)
                return CpuId.PL103;

            if (GetNomeCpu(CpuId.PL104) == strNomeCpu)
                return CpuId.PL104;

            if (GetNomeCpu(CpuId.PL105) == strNomeCpu)
                return CpuId.PL105;

            if (GetNomeCpu(CpuId.PL106) == strNomeCpu)
                return CpuId.PL106;

            if (GetNomeCpu(CpuId.AL2006) == strNomeCpu)
                return CpuId.AL2006;
            if (GetNomeCpu(CpuId.AL2007) == strNomeCpu)
                return CpuId.AL2007;
            if (GetNomeCpu(CpuId.PO5063) == strNomeCpu)
                return CpuId.PO5063;

            if (GetNomeCpu(CpuId.PO5063V4) == strNomeCpu)
                return CpuId.PO5063V4;

            if (GetNomeCpu(CpuId.PO3042) == strNomeCpu)
                return CpuId.PO3042;

            if (GetNomeCpu(CpuId.PO3142) == strNomeCpu)
                return CpuId.PO3142;

            if (GetNomeCpu(CpuId.PO3242) == strNomeCpu)
                return CpuId.PO3242;

            if (GetNomeCpu(CpuId.PO3342) == strNomeCpu)
                return CpuId.PO3342;

            if (GetNomeCpu(CpuId.PO3045) == strNomeCpu)
                return CpuId.PO3045;

            if (GetNomeCpu(CpuId.PO3145) == strNomeCpu)
                return CpuId.PO3145;

            if (GetNomeCpu(CpuId.PO3245) == strNomeCpu)
                return CpuId.PO3245;

            if (GetNomeCpu(CpuId.PO3345) == strNomeCpu)
                return CpuId.PO3345;

            if (GetNomeCpu(CpuId.GR310) == strNomeCpu)
                return CpuId.GR310;

            if (GetNomeCpu(CpuId.GR316) == strNomeCpu)
                return CpuId.GR316;

            if (GetNomeCpu(CpuId.GR330) == strNomeCpu)
                return CpuId.GR330;

            if (GetNomeCpu(CpuId.GR350) == strNomeCpu)
                return CpuId.GR350;

            if (GetNomeCpu(CpuId.GR351) == strNomeCpu)
                return CpuId.GR351;

            if (GetNomeCpu(CpuId.GR370) == strNomeCpu)
                return CpuId.GR370;

            if (GetNomeCpu(CpuId.GR371) == strNomeCpu)
                return CpuId.GR371;

            if (GetNomeCpu(CpuId.S60GT) == strNomeCpu)
                return CpuId.S60GT;

            if (GetNomeCpu(CpuId.S80G) == strNomeCpu)
                return CpuId.S80G;

            if (GetNomeCpu(CpuId.S80T) == strNomeCpu)
                return CpuId.S80T;

            return CpuId.cpuIndefinida;

        }

		/// <summary>
		/// True only for the models listed here, which take in part of the AL series and all of the
		/// GR, PO and Ixmeria models. Every other code returns false, including cpuIndefinida.
		/// </summary>
		public static bool IsFamilia80251 (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2003:
				case CpuId.AL2004:
				case CpuId.GR310:
				case CpuId.GR316:
				case CpuId.GR330:
				case CpuId.GR350:	
				case CpuId.GR351:
				case CpuId.GR370:	
				case CpuId.GR371:
				case CpuId.PO3042:
				case CpuId.PO3142:
				case CpuId.PO3242:
				case CpuId.PO3342:
				case CpuId.PO3045:
				case CpuId.PO3145:
				case CpuId.PO3245:
				case CpuId.PO3345:			
				case CpuId.PO5063:
				case CpuId.PO5063V4:	
				case CpuId.S60GT:
				case CpuId.S80G:
				case CpuId.S80T:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Tries each series test in turn and returns the first family that claims the code. The
		/// six sets do not overlap, so the order does not change the result. A code claimed by
		/// none, such as QK2400, QK2401, AL2006, AL2007 or cpuIndefinida, falls through to serieAL.
		/// </summary>
		public static FamiliaCpu GetFamiliaCpu (CpuId cpu)
		{
			if (IsSerieAL(cpu))
				return FamiliaCpu.serieAL;

			if (IsSerieQK(cpu))
				return FamiliaCpu.serieQK;

			if (IsSeriePL(cpu))
				return FamiliaCpu.seriePL;

			if (IsSeriePonto(cpu))
				return FamiliaCpu.seriePO;

			if (IsSerieGrano(cpu))
				return FamiliaCpu.serieGR;

			if (IsSerieIxmeria(cpu))
				return FamiliaCpu.serieIxmeria;

			// para qualquer outra retorna o default
			return FamiliaCpu.serieAL;
		}
			
		/// <summary>
		/// AL2006 and AL2007 are not in this set, so GetFamiliaCpu places them in serieAL only
		/// through its fallback.
		/// </summary>
		public static bool IsSerieAL (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2000:
				case CpuId.AL2002:
				case CpuId.AL2003:
				case CpuId.AL2004:
				case CpuId.AL2400:
				case CpuId.AL2400S:
				case CpuId.AL2401:
				case CpuId.AL3003:
				case CpuId.AL3004:
				case CpuId.AL0600:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only these four QK codes count as serieQK. QK2400 and QK2401 return false here.
		/// </summary>
		public static bool IsSerieQK (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.QK2000:
				case CpuId.QK0600:
				case CpuId.QK0800:
				case CpuId.QK0801:
					return true;
			}
			return false;
		}

        public static bool IsSeriePL(CpuId cpu)
        {
            switch (cpu)
            {
                case CpuId.PL101:
                case CpuId.PL102:
                case CpuId.PL103:
                case CpuId.PL104:
                case CpuId.PL105:
                case CpuId.PL106:
                    return true;
            }
            return false;
        }

		/// <summary>
		/// Covers all ten PO codes, including both PO5063 variants.
		/// </summary>
		public static bool IsSeriePonto (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.PO3042:
				case CpuId.PO3142:
				case CpuId.PO3242:
				case CpuId.PO3342:
				case CpuId.PO3045:
				case CpuId.PO3145:
				case CpuId.PO3245:
				case CpuId.PO3345:
				case CpuId.PO5063:
				case CpuId.PO5063V4:	
					return true;
			}
			return false;
		}
			
		public static bool IsSerieGrano (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.GR310:
				case CpuId.GR316:
				case CpuId.GR330:
				case CpuId.GR350:
				case CpuId.GR351:
				case CpuId.GR370:
				case CpuId.GR371:
					return true;
			}
			return false;
		}

		public static bool IsSerieIxmeria (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.S60GT:
				case CpuId.S80G:
				case CpuId.S80T:
					return true;
			}
			return false;
		}

		/// <summary>
		/// True for every CpuId member except cpuIndefinida. An integer cast to CpuId that has no
		/// named member returns false, so this can check a raw code before it is used.
		/// </summary>
		public static bool IsCodigoExiste (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2000:
				case CpuId.AL2002:
				case CpuId.AL2003:
				case CpuId.AL2004:
				case CpuId.AL2006:
				case CpuId.AL2007:
				case CpuId.AL2400:
				case CpuId.AL2400S:
				case CpuId.AL2401:
				case CpuId.AL3003:
				case CpuId.AL3004:
				
				case CpuId.AL0600:
				case CpuId.QK0600:
				case CpuId.QK0800:
				case CpuId.QK0801:
				
				case CpuId.QK2000:
				case CpuId.QK2400:
                case CpuId.QK2401:
				
				case CpuId.PL101:
				case CpuId.PL102:
				case CpuId.PL103:
				case CpuId.PL104:
				case CpuId.PL105:
				case CpuId.PL106:

				case CpuId.PO5063:
				case CpuId.PO5063V4:	
				case CpuId.PO3042:
				case CpuId.PO3142:
				case CpuId.PO3242:
				case CpuId.PO3342:		
				case CpuId.PO3045:
				
				case CpuId.PO3145:
				case CpuId.PO3245:
				case CpuId.PO3345:	

				case CpuId.GR310:
				case CpuId.GR316:
				case CpuId.GR330:
				case CpuId.GR350:
				case CpuId.GR351:
				case CpuId.GR370:
				case CpuId.GR371:
				case CpuId.S60GT: 		
				case CpuId.S80G:		
				case CpuId.S80T:
					return true;

			}
			return false;
		}

		/// <summary>
		/// Returns the per-model byte count used for CPU diagnostics: 50 for PO3042 to PO3342, 38
		/// for PO3045, PO3145 and every GR model, and 64 for Ixmeria. Every other model returns 0,
		/// including PO3245, PO3345, PO5063 and the whole AL, QK and PL range.
		/// </summary>
		public static byte GetQtdBytesDiagCpu (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.PO3042: return 50;
				case CpuId.PO3142: return 50;
				case CpuId.PO3242: return 50;
				case CpuId.PO3342: return 50;
				case CpuId.PO3045:	return 38;
				case CpuId.PO3145:	return 38;
				case CpuId.GR310:	return 38;
				case CpuId.GR316: 	return 38;
				case CpuId.GR330:	return 38;
				case CpuId.GR350:	return 38;
				case CpuId.GR351:	return 38;
				case CpuId.GR370:	return 38;
				case CpuId.GR371:	return 38;
				
				case CpuId.S60GT: 	return 64;
				case CpuId.S80G:	return 64;
				case CpuId.S80T:	return 64;

				default:
					return 0;
			}
		}
			
		/// <summary>
		/// Returns the maximum number of I/O points as a ushort. Several models, such as AL2400,
		/// QK2400 and both PO5063 variants, return 0, as do unlisted codes, so a caller cannot
		/// treat 0 as an ordinary limit without checking the model. Values range from 16 for GR310
		/// up to 2048 for the PO3xxx, AL2003, AL2004 and Ixmeria models.
		/// </summary>
		public static ushort GetMaxPontosEntradaSaida (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2000:		return 512;
				case CpuId.AL2002:		return 512;
				case CpuId.AL2003:		return 2048;
				case CpuId.AL2004:		return 2048;
				case CpuId.AL2400:		return 0;
				case CpuId.AL2400S:		return 0;
				case CpuId.AL2401:		return 0;
				case CpuId.AL3003:		return 512;	
				case CpuId.AL3004:		return 80;
				case CpuId.AL0600:		return 256;
				case CpuId.QK0600:		return 256;
				case CpuId.QK0800:		return 256;
				case CpuId.QK0801:		return 512;
				case CpuId.QK2000:		return 512;
				case CpuId.QK2400:		return 0;
				case CpuId.QK2401:		return 0;
				case CpuId.PL101:		return 128;
				case CpuId.PL102:		return 128;
				case CpuId.PL103:		return 128;
				case CpuId.PL104:		return 128;
				case CpuId.PL105:		return 120;
				case CpuId.PL106:		return 128;

				case CpuId.PO5063:		return 0;
				case CpuId.PO5063V4:	return 0;
				case CpuId.PO3042:		return 2048;
				case CpuId.PO3142:		return 2048;
				case CpuId.PO3242:		return 2048;
				case CpuId.PO3342:		return 2048;	
				case CpuId.PO3045:      return 2048;
				case CpuId.PO3145:		return 2048;
				case CpuId.PO3245:		return 2048;
				case CpuId.PO3345:		return 2048;	

				case CpuId.GR310:		return 16;	// pelo usuário confirmado que são 16 sinais
				case CpuId.GR316:		return 32;	// 32 sinais
				case CpuId.GR330:		return 32;
				case CpuId.GR350:		return 32;
				case CpuId.GR351:		return 32;	// Inversora 4 sinais + Bit do PID + 11 bits do Hardflex
				case CpuId.GR370:		return 32;
				case CpuId.GR371:		return 32;

				case CpuId.S60GT: 		return 2048;
				case CpuId.S80G:		return 2048;
				case CpuId.S80T:		return 2048;

				default:
					return 0;
			}
		}

		/// <summary>
		/// Returns the operand memory size in bytes. The largest value, 49152, still fits in a
		/// ushort, whose maximum is 65535. PO5063, PO5063V4 and unlisted codes return 0. This value
		/// is also the fallback in GetMaxDrabevexsRetentivos.
		/// </summary>
		public static ushort GetMaxBytesDrabevexs (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2000:		return 15872;
				case CpuId.AL2002:		return 15872;
				case CpuId.AL2003:		return 49152;
				case CpuId.AL2004:		return 49152;
				case CpuId.AL2400:		return 15872;
				case CpuId.AL2400S:		return 15872;
				case CpuId.AL2401:		return 15872;
				case CpuId.AL3003:		return 11776;
				case CpuId.AL3004:		return 11776;
				case CpuId.AL0600:		return 8192;
				case CpuId.QK0600:		return 8192;
				case CpuId.QK0800:		return 15872;
				case CpuId.QK0801:		return 15872;
				case CpuId.QK2000:		return 15872;
				case CpuId.QK2400:		return 15872;
				case CpuId.QK2401:		return 15872;

				case CpuId.PL101:		return 8192;
				case CpuId.PL102:		return 8192;
				case CpuId.PL103:		return 8192;
				case CpuId.PL104:		return 15872;
				case CpuId.PL105:		return 15872;
				case CpuId.PL106:		return 8192;
                    
                case CpuId.PO5063:		return 0;
				case CpuId.PO5063V4:	return 0;
				case CpuId.PO3042:		return 49152;
				case CpuId.PO3142:		return 49152;
				case CpuId.PO3242:		return 49152;
				case CpuId.PO3342:		return 49152;	
				case CpuId.PO3045:      return 49152;
				case CpuId.PO3145:		return 49152;
				case CpuId.PO3245:		return 49152;
				case CpuId.PO3345:		return 49152;	

				case CpuId.GR310:		return 2048;
				case CpuId.GR316:		return 2048;
				case CpuId.GR330:		return 8192;	// na verdade 4.096, mas para ter margem para outros testes, mantive o valor da AL3004
				case CpuId.GR350:		return 16384;	// 14 pontos flutuantes de 32 bits são operados no limite da CPU 
				case CpuId.GR351:		return 16384;
                    
				case CpuId.GR370:		return 16384;	// 14 pontos flutuantes de 32 bits são operados no limite da CPU 
				case CpuId.GR371:		return 16384;

				case CpuId.S60GT: 		return 32768;
				case CpuId.S80G:		return 32768;
				case CpuId.S80T:		return 32768;

				default:
					return 0;
			}
		}

		/// <summary>
		/// Returns the number of R operands. Only the AL, QK and PL models return a non-zero value:
		/// 64, 256 or 512. Every PO, GR and Ixmeria model, like any unlisted code, returns 0.
		/// </summary>
		public static ushort GetMaxDrabevexsR(CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2000:		return 64;
				case CpuId.AL2002:		return 512;
				case CpuId.AL2003:		return 512;
				case CpuId.AL2004:		return 512;
				case CpuId.AL2400:		return 0;
				case CpuId.AL2400S:		return 0;
				case CpuId.AL2401:		return 0;
				case CpuId.AL3003:		return 256;
				case CpuId.AL3004:		return 256;
				case CpuId.AL0600:		return 64;
				case CpuId.QK0600:		return 64;
				case CpuId.QK0800:		return 64;
				case CpuId.QK0801:		return 64;
				case CpuId.QK2000:		return 64;
				case CpuId.QK2400:		return 0;
				case CpuId.QK2401:		return 0;
				case CpuId.PL101:		return 64;
				case CpuId.PL102:		return 64;
				case CpuId.PL103:		return 64;
				case CpuId.PL104:		return 64;
				case CpuId.PL105:		return 64;
				case CpuId.PL106:		return 64;

				case CpuId.PO5063:      return 0;
				case CpuId.PO5063V4:	return 0;
				case CpuId.PO3042:		return 0;
				case CpuId.PO3142:		return 0;
				case CpuId.PO3242:		return 0;
				case CpuId.PO3342:		return 0;	
				case CpuId.PO3045:      return 0;
				case CpuId.PO3145:		return 0;
				case CpuId.PO3245:		return 0;
				case CpuId.PO3345:		return 0;	

				case CpuId.GR310:		return 0;
				case CpuId.GR316:		return 0;
				case CpuId.GR330:		return 0;
				case CpuId.GR350:		return 0;
				case CpuId.GR351:		return 0;
				case CpuId.GR370:		return 0;
				case CpuId.GR371:		return 0;
				
				case CpuId.S60GT: 		return 0;
				case CpuId.S80G:		return 0;
				case CpuId.S80T:		return 0;
			
				default:
					return 0;
			}
		}

        /// <summary>
        /// The listed models return their own counts. Any other code returns its whole operand
        /// memory size from GetMaxBytesDrabevexs instead. For example, AL2003 returns 512, but
        /// AL2004 is not listed and returns 49152. PO5063 falls through to 0. The Ixmeria models
        /// return 0, which matches IsHabilitaDrabevexsRetent being false for them.
        /// </summary>
        public static ushort GetMaxDrabevexsRetentivos (CpuId cpu)
        {
            switch (cpu)
            {
                case CpuId.AL2000:		return 64;
                case CpuId.AL2002:		return 512;
                case CpuId.AL2003:		return 512;
                case CpuId.GR310:		return 32;
                case CpuId.GR316:		return 32;
                case CpuId.GR330:		return 64;
                case CpuId.GR350:		return 64;
                case CpuId.GR351:		return 64;
                case CpuId.GR370:		return 64;
                case CpuId.GR371:		return 64;
                case CpuId.S60GT: 		return 0;
                case CpuId.S80T:		return 0;
                case CpuId.S80G:		return 0;

                default:
                    return GetMaxBytesDrabevexs(cpu);
            }
        }


		/// <summary>
		/// Returns the auxiliary operand limit. Unlike most limits here, the default is 96, not 0,
		/// so cpuIndefinida and any unlisted code also get 96. The values are 512 for AL2003,
		/// AL2004 and all PO and GR models, and 256 for Ixmeria.
		/// </summary>
		public static ushort GetMaxOperAuxiliar (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2000:		return 96;
				case CpuId.AL2002:		return 96;
				case CpuId.AL2003:		return 512;
				case CpuId.AL2004:		return 512;
				case CpuId.AL2400:		return 96;
				case CpuId.AL2400S:		return 96;
				case CpuId.AL2401:		return 96;
				case CpuId.AL3003:		return 96;	
				case CpuId.AL3004:		return 96;
				case CpuId.AL0600:		return 96;
				case CpuId.QK0600:		return 96;
				case CpuId.QK0800:		return 96;
				case CpuId.QK0801:		return 96;
				case CpuId.QK2000:		return 96;
				case CpuId.QK2400:		return 96;
				case CpuId.QK2401:		return 96;
				case CpuId.PL101:		return 96;
				case CpuId.PL102:		return 96;
				case CpuId.PL103:		return 96;
				case CpuId.PL104:		return 96;
				case CpuId.PL105:		return 96;
				case CpuId.PL106:		return 96;

				case CpuId.PO5063:		return 512;
				case CpuId.PO5063V4:	return 512;
				case CpuId.PO3042:		return 512;
				case CpuId.PO3142:		return 512;
				case CpuId.PO3242:		return 512;
				case CpuId.PO3342:		return 512;	
				case CpuId.PO3045:      return 512;
				case CpuId.PO3145:		return 512;
				case CpuId.PO3245:		return 512;
				case CpuId.PO3345:		return 512;	

				case CpuId.GR310:		return 512;
				case CpuId.GR316:		return 512;
				case CpuId.GR330:		return 512;
				case CpuId.GR350:		return 512;
				case CpuId.GR351:		return 512;
				case CpuId.GR370:		return 512;
				case CpuId.GR371:		return 512;
				
				case CpuId.S60GT: 		return 256;
				case CpuId.S80G:		return 256;
				case CpuId.S80T:		return 256;

				default:
					return 96;
			}
		}

		/// <summary>
		/// True for the models listed here: AL2004, all GR models, the eight PO3xxx models and
		/// Ixmeria. AL2003 and both PO5063 variants return false.
		/// </summary>
		public static bool IsModuloCUsaRegistros (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2004:
				case CpuId.GR310:
				case CpuId.GR316:
				case CpuId.GR330:
				case CpuId.GR350:	
				case CpuId.GR351:
				case CpuId.GR370:	
				case CpuId.GR371:
				case CpuId.PO3042:
				case CpuId.PO3142:
				case CpuId.PO3242:
				case CpuId.PO3342:
				case CpuId.PO3045:
				case CpuId.PO3145:
				case CpuId.PO3245:
				case CpuId.PO3345:
				case CpuId.S60GT:
				case CpuId.S80G:
				case CpuId.S80T:
					return true;
			}
			return false;
		}

		/// <summary>
		/// PO3342 is the only model for which this returns true.
		/// </summary>
		public static bool HabilitarConfigWebServer (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.PO3342:
					return true;				
			}
			return false;
		}
			
		/// <summary>
		/// True exactly for the GR and Ixmeria families, which are the sets tested by IsSerieGrano
		/// and IsSerieIxmeria.
		/// </summary>
		public static bool IsHabilitarParametro (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.GR310:
				case CpuId.GR316:
				case CpuId.GR330:
				case CpuId.GR350:	
				case CpuId.GR351:
				case CpuId.GR370:	
				case CpuId.GR371:
				case CpuId.S60GT:
				case CpuId.S80G:
				case CpuId.S80T:
					return true;
			}
			return false;
		} 

		/// <summary>
		/// The four models listed here are the same ones that ListaModuloCEstendidoOK gives a
		/// Profibus register.
		/// </summary>
		public static bool HabilitarBotaoProfibus (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2003:
				case CpuId.AL2004:
				case CpuId.PO3242:
				case CpuId.PO3342:
					return true;
			}
			return false;
		}

		/// <summary>
		/// The first group returns false explicitly, and so does the default, so the result is true
		/// only for PO3142, PO3342, PO3145, PO3245 and PO3345. PO3242 is not listed and therefore
		/// returns false.
		/// </summary>
		public static bool HabilitarBotaoWebPlc (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.PO3042:
				case CpuId.PO3045:
				case CpuId.PO5063:	
				case CpuId.PO5063V4:	
					return false;
				case CpuId.PO3142:
				case CpuId.PO3342:	
				case CpuId.PO3145:
				case CpuId.PO3245:
				case CpuId.PO3345:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true only for AL2003, PO3242 and PO3342.
		/// </summary>
		public static bool IsExisteMC2 (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2003:
				case CpuId.PO3242:
				case CpuId.PO3342:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true only for AL2004 and the four PO3x42 models.
		/// </summary>
		public static bool IsInteiro (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2004:
				case CpuId.PO3042:
				case CpuId.PO3142:
				case CpuId.PO3242:
				case CpuId.PO3342:
					return true;
			}
			return false;
		}

		/// <summary>
		/// The models accepted here are the same as those in IsInteiro, plus GR350, GR351, GR370,
		/// GR371 and the Ixmeria models.
		/// </summary>
		public static bool IsPontoFlutuante (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2004:
				case CpuId.GR350:
				case CpuId.GR351:
				case CpuId.GR370:
				case CpuId.GR371:	
				case CpuId.PO3042:	
				case CpuId.PO3142:	
				case CpuId.PO3242:	
				case CpuId.PO3342:					
				case CpuId.S60GT:
				case CpuId.S80G:
				case CpuId.S80T:
					return true;
			}
			return false;
		}

		public static bool IsHabilitarBarramentoAL2a9 (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2002:
				case CpuId.AL2003:
				case CpuId.AL2004:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Includes AL2002, AL2003, AL2004, QK2000, QK0800 and QK0801. No PO, GR or PL model
		/// qualifies.
		/// </summary>
		public static bool IsHabilitarBotaoTrocaQuente (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.AL2002:
				case CpuId.QK2000:
				case CpuId.AL2003:
				case CpuId.AL2004:
				case CpuId.QK0800:
				case CpuId.QK0801:
					return true;
			}
			return false;
		}

		/// <summary>
		/// The logic is the reverse of the other flags here: it is true by default, including for
		/// cpuIndefinida, and false only for the three Ixmeria models.
		/// </summary>
		public static bool IsHabilitaDrabevexsRetent (
			CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.S60GT: 		return false;
				case CpuId.S80G:		return false;
				case CpuId.S80T:		return false;

				default:
					return true;
			}
		}

        public static bool IsHabilitarSincronismoNMEA(CpuId cpu)
        {
            switch (cpu)
            {
                case CpuId.AL2003:
                case CpuId.AL2004:
                    return true;
            }
            return false;
        }

		/// <summary>
		/// True only for GR351 and GR371.
		/// </summary>
		public static bool IsConfiguracaoModuloBarramento (CpuId cpu)
		{
			if ((cpu == CpuId.GR351) || (cpu == CpuId.GR371))
				return true;
			else
				return false;
		}

		/// <summary>
		/// True only for GR350, GR351, GR370 and GR371.
		/// </summary>
		public static bool IsDrabevexConfigRelogio (CpuId cpu)
		{
			switch (cpu)
			{
				case CpuId.GR350:	
				case CpuId.GR351:
				case CpuId.GR370:	
				case CpuId.GR371:
					return true;
			}
			return false;
		}

		/// <summary>
		/// The explicit cases cover AL0600, QK0600 and four PL models, leaving out PL101 and PL105.
		/// The default branch also returns true for any GR or Ixmeria code, so adding a model to
		/// those families turns this on without a change here.
		/// </summary>
		public static bool HabilitarE020(CpuId cpu)
		{
			switch(cpu)
			{
				case CpuId.AL0600:					
				case CpuId.QK0600:							
				case CpuId.PL102:
				case CpuId.PL103:
				case CpuId.PL104:
				case CpuId.PL106:
					return true;

				default:
					if (IsSerieGrano(cpu))
						return true;

					if (IsSerieIxmeria(cpu))
						return true;

					return false;				
			}
		}


		/// <summary>
		/// Each model group has its own list of forbidden instructions in an inner switch. An
		/// instruction not on that list is allowed. ECH, LTH and LAH are refused by every group
		/// except PO5063, which allows everything. Codes in no group, such as AL2006, AL2007 and
		/// cpuIndefinida, reach the outer default and allow every instruction. For example, PO3242
		/// with ECR returns true, but PO3042 with ECR returns false because it is in the stricter
		/// group.
		/// </summary>
		public static bool IsInstrucaoPermitida (CpuId cpu, KInstrucao.IdInstrucao instrucao)
		{
			switch (cpu)
			{
				case CpuId.AL2000:		
				case CpuId.AL2002:
				case CpuId.QK2000:
				case CpuId.AL2003:
				case CpuId.AL2004:
				
				case CpuId.AL0600:
				case CpuId.QK0600:
				case CpuId.QK0800:		
				case CpuId.QK0801:
				case CpuId.AL2400:
				case CpuId.AL2401:		

				case CpuId.QK2400:
				case CpuId.QK2401:
				case CpuId.AL2400S:
					switch (instrucao)
					{
						case KInstrucao.IdInstrucao.ECH:
						case KInstrucao.IdInstrucao.LTH:
						case KInstrucao.IdInstrucao.LAH:
							return false;
					}			
					return true;

				// Besides ECH, LTH and LAH, AL3003 and AL3004 also refuse CES, A_D, D_A, ECR, LTR
				// and LAI. They do accept MES and AES.
				case CpuId.AL3003:
				case CpuId.AL3004:
					switch (instrucao)
					{
						case KInstrucao.IdInstrucao.CES:

						case KInstrucao.IdInstrucao.A_D:
						case KInstrucao.IdInstrucao.D_A:

						case KInstrucao.IdInstrucao.ECR:
						case KInstrucao.IdInstrucao.LTR:
						case KInstrucao.IdInstrucao.LAI:

						case KInstrucao.IdInstrucao.ECH:
						case KInstrucao.IdInstrucao.LTH:
						case KInstrucao.IdInstrucao.LAH:

							return false;
					}
					return true;

                case CpuId.PO5063:
                case CpuId.PO5063V4: 
					return true;

				case CpuId.PL101:
				case CpuId.PL102:
				case CpuId.PL103:
				case CpuId.PL104:
				case CpuId.PL105:
				case CpuId.PL106:
					switch (instrucao)
					{
						case KInstrucao.IdInstrucao.A_D:
						case KInstrucao.IdInstrucao.D_A:
						case KInstrucao.IdInstrucao.ECR:
						case KInstrucao.IdInstrucao.LTR:
						case KInstrucao.IdInstrucao.LAI:
						case KInstrucao.IdInstrucao.ECH:
						case KInstrucao.IdInstrucao.LTH:
						case KInstrucao.IdInstrucao.LAH:

							return false;
					}
					return true;

				// This group refuses MES, AES, CES, A_D, D_A and ECH, LTH, LAH, but accepts ECR,
				// LTR and LAI. That is the only difference from the stricter group below.
				case CpuId.PO3242:
				case CpuId.PO3342:
				case CpuId.PO3045:
				case CpuId.PO3245:
				case CpuId.PO3345:
					switch (instrucao)
					{
						case KInstrucao.IdInstrucao.MES:
						case KInstrucao.IdInstrucao.AES:
						case KInstrucao.IdInstrucao.CES:

						case KInstrucao.IdInstrucao.A_D:
						case KInstrucao.IdInstrucao.D_A:

						case KInstrucao.IdInstrucao.ECH:
						case KInstrucao.IdInstrucao.LTH:
						case KInstrucao.IdInstrucao.LAH:

							return false;
					}
					return true;

				// This is the strictest list. It refuses everything the group above refuses, plus
				// ECR, LTR and LAI.
				case CpuId.PO3042:
				case CpuId.PO3142:	
				case CpuId.PO3145:
				
				case CpuId.GR310:
				case CpuId.GR316:
				case CpuId.GR330:

				case CpuId.GR350:
				case CpuId.GR351:
				case CpuId.GR370:
				case CpuId.GR371:

				case CpuId.S60GT:
				case CpuId.S80G:
				case CpuId.S80T:
					switch (instrucao)
					{
						case KInstrucao.IdInstrucao.MES:
						case KInstrucao.IdInstrucao.AES:
						case KInstrucao.IdInstrucao.CES:

						case KInstrucao.IdInstrucao.A_D:
						case KInstrucao.IdInstrucao.D_A:

						case KInstrucao.IdInstrucao.ECR:
						case KInstrucao.IdInstrucao.LTR:
						case KInstrucao.IdInstrucao.LAI:
            

						case KInstrucao.IdInstrucao.ECH:
						case KInstrucao.IdInstrucao.LTH:
						case KInstrucao.IdInstrucao.LAH:

							return false;
					}
					return true;

				default:
					return true;
			}
		}

		/// <summary>
		/// The first test rejects every model outside the GR family. Inside it, GR310, GR316 and
		/// GR330 are excluded, so only GR350, GR351, GR370 and GR371 return true.
		/// </summary>
		public static bool IsPossuiHardflex(CpuId cpu)
		{
			if (!IsSerieGrano(cpu))
				return false;

			switch (cpu)
			{
				case CpuId.GR310:
				case CpuId.GR316:
				case CpuId.GR330:
					return false;
            
				default:
					return true;
			}
		}

		/// <summary>
		/// Each call builds and returns a new ArrayList, so a caller may modify it without
		/// affecting later calls. It holds boxed KRegistro.IDRegistrosModC values: one Profibus
		/// register for PO3242, PO3342, AL2003 and AL2004, and two registers for each Ixmeria
		/// model. Any other model gets an empty list, never null.
		/// </summary>
		public static ArrayList ListaModuloCEstendidoOK (CpuId cpu)
		{
            ArrayList lista = new ArrayList();
			switch(cpu)
			{
				case CpuId.PO3242:
				case CpuId.PO3342:	
					lista.Add(PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegC2ProfibusPonto);
					break;

				case CpuId.AL2003:
				case CpuId.AL2004:
					lista.Add(PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegC2ProfibusAL);
					break;
	
				case CpuId.S60GT:
				case CpuId.S80G:
				case CpuId.S80T:
					lista.Add(PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegC2CamposIxmeria);
					lista.Add(PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegC2TelasIxmeria);
					break;
			}
			return lista;
		}


		/// <summary>
		/// The numeric values are explicit and not contiguous, and the order of declaration differs
		/// from numeric order, with AL2006 = 38 listed after AL2400S = 143. An integer cast to
		/// CpuId that matches no member reaches the default branch of every switch above.
		/// cpuIndefinida = 511 does not fit in a byte, so the enum relies on its default int
		/// backing type.
		/// </summary>
		public enum CpuId
		{
			AL3003 = 0, AL3004 = 1,
			AL2000 = 32,	AL2002 = 33,	AL2003 = 35,	AL2004 = 36,	
			AL0600 = 64,
			AL2400 = 128,	AL2401 = 129, AL2400S = 143, 
			AL2006 = 38,AL2007 = 39,
			QK0600 = 65, QK0800 = 80, QK0801 = 81,
			QK2000 = 34, QK2400 = 136, QK2401 = 137,

			// painel operador
 			PL101 = 160,  PL102 = 161, PL103 = 162, PL104 = 163, PL105 = 164, PL106 = 165,
			PO5063 = 208, PO5063V4 = 209, PO3042 = 192, PO3142 = 193, PO3242 = 194, PO3342 = 195,
			PO3045 = 198, PO3145 = 199, PO3245 = 200, PO3345 = 201,
			
			// inversoras 800
			GR310 = 176, GR316 = 177, GR330 = 178, GR350 = 179, GR351 = 180, 
			GR370 = 182, GR371 = 183,
			S60GT = 224, S80G = 225, S80T = 226,


			cpuIndefinida = 511,
		}

		/// <summary>
		/// These members have no explicit values, so they are numbered 0 to 5 in the order
		/// declared. serieAL is 0, which is both default(FamiliaCpu) and the fallback result of
		/// GetFamiliaCpu.
		/// </summary>
		public enum FamiliaCpu
		{
			serieAL, serieQK, seriePL, seriePO, serieGR, serieIxmeria
		}
	}
}
