/*
 * Builds, on request, the table of operand templates that each ladder instruction accepts.
 * GetSintaxe switches on the instruction id and calls one private builder. Several ids share a
 * builder and so get identical tables, and an id that is not listed yields null. Each builder
 * fills KConsisteDrabevex objects with template strings through AddstrDrabevex, collects them into
 * one ArrayList per operand position, and returns an ArrayList of those position lists. Entries at
 * the same index across the position lists form one accepted combination. No state is kept: every
 * call creates new objects, so a caller may alter what it gets back.
 */
using System.Collections;
using Drabevex;

namespace PelvaBex.Compilador_Ladder
{
	/// <summary>
	/// Reading a table: result[p] is the list for operand position p. result[p][k] is the
	/// KConsisteDrabevex whose templates may fill position p in combination k. One combination is
	/// result[0][k], result[1][k] and so on, so every row of a table must have the same length for
	/// the indexes to line up.
	/// </summary>
	public class KSintaxeInstrucoes
	{
		/// <summary>
		/// Has nothing to initialise, because every member that builds a table is static.
		/// </summary>
		public KSintaxeInstrucoes()
		{
		}
		/// <summary>
		/// Returns the position-by-combination table for the id, or null when the id matches no
		/// case, so a caller must test for null before indexing. The switch only dispatches and
		/// adds no check of its own. Example: GetSintaxe(IdInstrucao.MUL) returns three position
		/// lists of two entries each.
		/// </summary>
		public static ArrayList GetSintaxe(KInstrucao.IdInstrucao idInstrucao)
		{
			switch(idInstrucao)
			{
				case KInstrucao.IdInstrucao.MOT:
					return getSintaxeMOT();
				case KInstrucao.IdInstrucao.DIV:
					return getSintaxeDIV();
				case KInstrucao.IdInstrucao.MOB:
					return getSintaxeMOB();
				case KInstrucao.IdInstrucao.MOP:
					return getSintaxeMOP();
				// AND, OR and XOR fall through to one builder, so changing getSintaxeAND_XOR_OR
				// changes all three. To give one of them its own operand rules, it needs its own
				// case and builder.
				case KInstrucao.IdInstrucao.AND:
				case KInstrucao.IdInstrucao.OR:
				case KInstrucao.IdInstrucao.XOR:
					return getSintaxeAND_XOR_OR();
				case KInstrucao.IdInstrucao.SOM:
				case KInstrucao.IdInstrucao.SUB:
					return getSintaxeSOM_SUB();
				case KInstrucao.IdInstrucao.MUL:
					return getSintaxeMUL();
				// LDI and TEI share one table. The same holds for the other grouped cases below:
				// CAR/IGU/MEN/MAI, CNT/TEE/TED, RNA/RNF/BOB/BBL/BBD and ECR/LTR/ECH/LTH.
				case KInstrucao.IdInstrucao.LDI:
				case KInstrucao.IdInstrucao.TEI:
				
					return getSintaxeLDI_TEI();
				case KInstrucao.IdInstrucao.CES:

					return getSintaxeCES();
				case KInstrucao.IdInstrucao.SEQ:

					return getSintaxeSEQ();
				case KInstrucao.IdInstrucao.A_D:

					return getSintaxeA_D();
				case KInstrucao.IdInstrucao.D_A:

					return getSintaxeD_A();
				case KInstrucao.IdInstrucao.B_D:

					return getSintaxeB_D();
				case KInstrucao.IdInstrucao.D_B:

					return getSintaxeD_B();
				case KInstrucao.IdInstrucao.CAR:
				case KInstrucao.IdInstrucao.IGU:
				case KInstrucao.IdInstrucao.MEN:
				case KInstrucao.IdInstrucao.MAI:

					return getSintaxeCAR_IGU_MEN_MAI();
				case KInstrucao.IdInstrucao.AES:

					return getSintaxeAES();
				case KInstrucao.IdInstrucao.MES:

					return getSintaxeMES();
				// SLT and PLS go to builders whose names do not contain the id.
				// getSintaxeBOBINASALTO and getSintaxeRELEPULSO are the methods to edit for them.
				case KInstrucao.IdInstrucao.SLT:

					return getSintaxeBOBINASALTO();
				case KInstrucao.IdInstrucao.PLS:
					return getSintaxeRELEPULSO();
				case KInstrucao.IdInstrucao.COB:
					return getSintaxeCOB();
				// CNT is served by getSintaxeCON_TEE_TED, whose name spells it CON.
				case KInstrucao.IdInstrucao.CNT:
				case KInstrucao.IdInstrucao.TEE:
				case KInstrucao.IdInstrucao.TED:

					return getSintaxeCON_TEE_TED();
				case KInstrucao.IdInstrucao.RNA:
				case KInstrucao.IdInstrucao.RNF:
				case KInstrucao.IdInstrucao.BOB:
				case KInstrucao.IdInstrucao.BBL:
				case KInstrucao.IdInstrucao.BBD:

					return getSintaxeRA_RF_BOB_BBL_BBD();
				case KInstrucao.IdInstrucao.MOV:
					return getSintaxeMOV();
				case KInstrucao.IdInstrucao.CAB:
					return getSintaxeCAB();
				case KInstrucao.IdInstrucao.ECR:
				case KInstrucao.IdInstrucao.LTR:
				case KInstrucao.IdInstrucao.ECH:
				case KInstrucao.IdInstrucao.LTH:
					return getSintaxeECH_LTH_ECR_LTR();
				// Any enum member not listed above ends here, so it has no operand table and the
				// caller receives null.
				default: 
					return null;
			}//fim switch
		}
		/// <summary>
		/// Three positions and a single combination: positions 1 and 2 each accept only %KM0, and
		/// position 3 only %D0. Each KConsisteDrabevex sits alone in its row, so every row has
		/// length one.
		/// </summary>
		private static ArrayList getSintaxeECH_LTH_ECR_LTR()
		{
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%D0");

			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);

			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);

			// coluna1 holds the rows in position order. Swapping these Add calls would swap which
			// position each template set applies to; the same holds in every builder below.
			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;
		}
		/// <summary>
		/// Two positions and four combinations. Position 1 cycles through four template groups:
		/// %E0/%A0/%M0/%TM0, then %D0/%TD0, then %F0/%TF0, then %I0/%TI0, each with its %M* forms.
		/// Position 2 accepts only %KM0 in every combination. Combination 2, for instance, is
		/// op5_Coluna1 in position 1 with op6_Coluna1 in position 2.
		/// </summary>
		private static ArrayList getSintaxeCAB()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			// This table's indirect templates put the 0 last (%M*E0), where the other builders in
			// this class write %M0*E. When adding entries, keep the spelling of the table being
			// edited.
			op1_Coluna1.AddstrDrabevex("%E0");
			op1_Coluna1.AddstrDrabevex("%A0");
			op1_Coluna1.AddstrDrabevex("%M0");
			op1_Coluna1.AddstrDrabevex("%TM0");
			op1_Coluna1.AddstrDrabevex("%M*E0");
			op1_Coluna1.AddstrDrabevex("%M*A0");
			op1_Coluna1.AddstrDrabevex("%M*M0");
			op1_Coluna1.AddstrDrabevex("%M*TM0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%D0");
			op3_Coluna1.AddstrDrabevex("%TD0");
			op3_Coluna1.AddstrDrabevex("%M*D0");
			op3_Coluna1.AddstrDrabevex("%M*TD0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%F0");
			op5_Coluna1.AddstrDrabevex("%TF0");
			op5_Coluna1.AddstrDrabevex("%M*F0");
			op5_Coluna1.AddstrDrabevex("%M*TF0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op7_Coluna1 = new KConsisteDrabevex();
			op7_Coluna1.AddstrDrabevex("%I0");
			op7_Coluna1.AddstrDrabevex("%TI0");
			op7_Coluna1.AddstrDrabevex("%M*I0");
			op7_Coluna1.AddstrDrabevex("%M*TI0");

			KConsisteDrabevex op8_Coluna1 = new KConsisteDrabevex();
			op8_Coluna1.AddstrDrabevex("%KM0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op3_Coluna1);
			linha1.Add(op5_Coluna1);
			linha1.Add(op7_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op4_Coluna1);
			linha2.Add(op6_Coluna1);
			linha2.Add(op8_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// Three positions and eight combinations, each made of three consecutively numbered
		/// objects (op1-op3, op4-op6, ...). In the first four combinations, position 1 takes a %T
		/// family (%TM0, %TD0, %TF0, %TI0, each with its %M0* form), position 2 takes %KM0 or %M0,
		/// and position 3 takes the matching plain family. The last four reverse that: a plain
		/// family first, %KM0/%M0 second, the %T family last. Example: combination 4 is (op13,
		/// op14, op15) = (%M0|%KM0|%M0*M, %KM0|%M0, %TM0|%M0*TM).
		/// </summary>
		private static ArrayList getSintaxeMOT()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%TM0");
			op1_Coluna1.AddstrDrabevex("%M0*TM");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KM0");
			op2_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");
			op3_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%TD0");
			op4_Coluna1.AddstrDrabevex("%M0*TD");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%KM0");
			op5_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%D0");
			op6_Coluna1.AddstrDrabevex("%M0*D");

			KConsisteDrabevex op7_Coluna1 = new KConsisteDrabevex();
			op7_Coluna1.AddstrDrabevex("%TF0");
			op7_Coluna1.AddstrDrabevex("%M0*TF");

			KConsisteDrabevex op8_Coluna1 = new KConsisteDrabevex();
			op8_Coluna1.AddstrDrabevex("%M0");
			op8_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op9_Coluna1 = new KConsisteDrabevex();
			op9_Coluna1.AddstrDrabevex("%F0");
			op9_Coluna1.AddstrDrabevex("%M0*F");

			KConsisteDrabevex op10_Coluna1 = new KConsisteDrabevex();
			op10_Coluna1.AddstrDrabevex("%TI0");
			op10_Coluna1.AddstrDrabevex("%M0*TI");

			KConsisteDrabevex op11_Coluna1 = new KConsisteDrabevex();
			op11_Coluna1.AddstrDrabevex("%KM0");
			op11_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op12_Coluna1 = new KConsisteDrabevex();
			op12_Coluna1.AddstrDrabevex("%I0");
			op12_Coluna1.AddstrDrabevex("%M0*I");

			KConsisteDrabevex op13_Coluna1 = new KConsisteDrabevex();
			op13_Coluna1.AddstrDrabevex("%M0");
			op13_Coluna1.AddstrDrabevex("%KM0");
			op13_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op14_Coluna1 = new KConsisteDrabevex();
			op14_Coluna1.AddstrDrabevex("%KM0");
			op14_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op15_Coluna1 = new KConsisteDrabevex();
			op15_Coluna1.AddstrDrabevex("%TM0");
			op15_Coluna1.AddstrDrabevex("%M0*TM");

			KConsisteDrabevex op16_Coluna1 = new KConsisteDrabevex();
			// From combination 5 on, the position-1 object also lists its family's %K constant
			// (%KD0, %KF0, %KI0), just as op13 lists %KM0. The position-3 objects of the first
			// four combinations list no %K constant.
			op16_Coluna1.AddstrDrabevex("%KD0");
			op16_Coluna1.AddstrDrabevex("%D0");
			op16_Coluna1.AddstrDrabevex("%M0*D");

			KConsisteDrabevex op17_Coluna1 = new KConsisteDrabevex();
			op17_Coluna1.AddstrDrabevex("%KM0");
			op17_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op18_Coluna1 = new KConsisteDrabevex();
			op18_Coluna1.AddstrDrabevex("%TD0");
			op18_Coluna1.AddstrDrabevex("%M0*TD");

			KConsisteDrabevex op19_Coluna1 = new KConsisteDrabevex();
			op19_Coluna1.AddstrDrabevex("%KF0");
			op19_Coluna1.AddstrDrabevex("%F0");
			op19_Coluna1.AddstrDrabevex("%M0*F");

			KConsisteDrabevex op20_Coluna1 = new KConsisteDrabevex();
			op20_Coluna1.AddstrDrabevex("%KM0");
			op20_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op21_Coluna1 = new KConsisteDrabevex();
			op21_Coluna1.AddstrDrabevex("%TF0");
			op21_Coluna1.AddstrDrabevex("%M0*TF");

			KConsisteDrabevex op22_Coluna1 = new KConsisteDrabevex();
			op22_Coluna1.AddstrDrabevex("%KI0");
			op22_Coluna1.AddstrDrabevex("%I0");
			op22_Coluna1.AddstrDrabevex("%M0*I");

			KConsisteDrabevex op23_Coluna1 = new KConsisteDrabevex();
			op23_Coluna1.AddstrDrabevex("%KM0");
			op23_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op24_Coluna1 = new KConsisteDrabevex();
			op24_Coluna1.AddstrDrabevex("%TI0");
			op24_Coluna1.AddstrDrabevex("%M0*TI");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			// Row 1 takes every third object starting at op1; rows 2 and 3 start at op2 and op3
			// with the same step. Each row therefore has eight entries, and index k lines up
			// op(3k+1), op(3k+2) and op(3k+3). Adding a combination means appending one object to
			// each of the three rows.
			linha1.Add(op1_Coluna1);
			linha1.Add(op4_Coluna1);
			linha1.Add(op7_Coluna1);
			linha1.Add(op10_Coluna1);
			linha1.Add(op13_Coluna1);
			linha1.Add(op16_Coluna1);
			linha1.Add(op19_Coluna1);
			linha1.Add(op22_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op5_Coluna1);
			linha2.Add(op8_Coluna1);
			linha2.Add(op11_Coluna1);
			linha2.Add(op14_Coluna1);
			linha2.Add(op17_Coluna1);
			linha2.Add(op20_Coluna1);
			linha2.Add(op23_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op6_Coluna1);
			linha3.Add(op9_Coluna1);
			linha3.Add(op12_Coluna1);
			linha3.Add(op15_Coluna1);
			linha3.Add(op18_Coluna1);
			linha3.Add(op21_Coluna1);
			linha3.Add(op24_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;
		}
		/// <summary>
		/// Four positions and five combinations, each made of four consecutive objects (op1-op4,
		/// op5-op8, ...). Positions 1 and 2 hold the same set within a combination: %KM0/%M0 with
		/// %KI0/%I0 in the first two combinations, and %KM0/%M0 with %KF0/%F0 in the last three.
		/// Positions 3 and 4 then vary by combination: both %M0; both %I0; both %M0; %F0 then
		/// %M0/%F0/%I0; both %I0. Example: combination 3 is (op13, op14, op15, op16).
		/// </summary>
		private static ArrayList getSintaxeDIV()
		{
//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%KM0");
			op1_Coluna1.AddstrDrabevex("%M0");
			op1_Coluna1.AddstrDrabevex("%KI0");
			op1_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KM0");
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%KI0");
			op2_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%KM0");
			op5_Coluna1.AddstrDrabevex("%M0");
			op5_Coluna1.AddstrDrabevex("%KI0");
			op5_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%KM0");
			op6_Coluna1.AddstrDrabevex("%M0");
			op6_Coluna1.AddstrDrabevex("%KI0");
			op6_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op7_Coluna1 = new KConsisteDrabevex();
			op7_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op8_Coluna1 = new KConsisteDrabevex();
			op8_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op9_Coluna1 = new KConsisteDrabevex();
			op9_Coluna1.AddstrDrabevex("%KM0");
			op9_Coluna1.AddstrDrabevex("%M0");
			op9_Coluna1.AddstrDrabevex("%KF0");
			op9_Coluna1.AddstrDrabevex("%F0");

			KConsisteDrabevex op10_Coluna1 = new KConsisteDrabevex();
			op10_Coluna1.AddstrDrabevex("%KM0");
			op10_Coluna1.AddstrDrabevex("%M0");
			op10_Coluna1.AddstrDrabevex("%KF0");
			op10_Coluna1.AddstrDrabevex("%F0");

			KConsisteDrabevex op11_Coluna1 = new KConsisteDrabevex();
			op11_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op12_Coluna1 = new KConsisteDrabevex();
			op12_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op13_Coluna1 = new KConsisteDrabevex();
			op13_Coluna1.AddstrDrabevex("%KM0");
			op13_Coluna1.AddstrDrabevex("%M0");
			op13_Coluna1.AddstrDrabevex("%KF0");
			op13_Coluna1.AddstrDrabevex("%F0");

			KConsisteDrabevex op14_Coluna1 = new KConsisteDrabevex();
			op14_Coluna1.AddstrDrabevex("%KM0");
			op14_Coluna1.AddstrDrabevex("%M0");
			op14_Coluna1.AddstrDrabevex("%KF0");
			op14_Coluna1.AddstrDrabevex("%F0");

			KConsisteDrabevex op15_Coluna1 = new KConsisteDrabevex();
			op15_Coluna1.AddstrDrabevex("%F0");

			KConsisteDrabevex op16_Coluna1 = new KConsisteDrabevex();
			// op16 is the only position-4 object that lists more than one template: %M0, %F0 or
			// %I0.
			op16_Coluna1.AddstrDrabevex("%M0");
			op16_Coluna1.AddstrDrabevex("%F0");
			op16_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op17_Coluna1 = new KConsisteDrabevex();
			op17_Coluna1.AddstrDrabevex("%KM0");
			op17_Coluna1.AddstrDrabevex("%M0");
			op17_Coluna1.AddstrDrabevex("%KF0");
			op17_Coluna1.AddstrDrabevex("%F0");

			KConsisteDrabevex op18_Coluna1 = new KConsisteDrabevex();
			op18_Coluna1.AddstrDrabevex("%KM0");
			op18_Coluna1.AddstrDrabevex("%M0");
			op18_Coluna1.AddstrDrabevex("%KF0");
			op18_Coluna1.AddstrDrabevex("%F0");

			KConsisteDrabevex op19_Coluna1 = new KConsisteDrabevex();
			op19_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op20_Coluna1 = new KConsisteDrabevex();
			op20_Coluna1.AddstrDrabevex("%I0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op5_Coluna1);
			linha1.Add(op9_Coluna1);
			linha1.Add(op13_Coluna1);
			linha1.Add(op17_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op6_Coluna1);
			linha2.Add(op10_Coluna1);
			linha2.Add(op14_Coluna1);
			linha2.Add(op18_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op7_Coluna1);
			linha3.Add(op11_Coluna1);
			linha3.Add(op15_Coluna1);
			linha3.Add(op19_Coluna1);

			ArrayList linha4 =  new ArrayList();
			linha4.Add(op4_Coluna1);
			linha4.Add(op8_Coluna1);
			linha4.Add(op12_Coluna1);
			linha4.Add(op16_Coluna1);
			linha4.Add(op20_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);
			coluna1.Add(linha4);

			return coluna1;
		}
		/// <summary>
		/// Five positions and two combinations, built from op1-op5 and op6-op10. In the first
		/// combination, positions 1 and 4 accept any of %E0, %A0, %M0, %D0, %I0, %TM0, %TD0 or
		/// %TI0. The second combination narrows both of those positions to %F0 or %TF0. In both
		/// combinations, positions 2 and 5 take only %KM0 and position 3 only %M0.
		/// </summary>
		private static ArrayList getSintaxeMOB()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%E0");
			op1_Coluna1.AddstrDrabevex("%A0");
			op1_Coluna1.AddstrDrabevex("%M0");
			op1_Coluna1.AddstrDrabevex("%D0");
			op1_Coluna1.AddstrDrabevex("%I0");
			op1_Coluna1.AddstrDrabevex("%TM0");
			op1_Coluna1.AddstrDrabevex("%TD0");
			op1_Coluna1.AddstrDrabevex("%TI0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%E0");
			op4_Coluna1.AddstrDrabevex("%A0");
			op4_Coluna1.AddstrDrabevex("%M0");
			op4_Coluna1.AddstrDrabevex("%D0");
			op4_Coluna1.AddstrDrabevex("%I0");
			op4_Coluna1.AddstrDrabevex("%TM0");
			op4_Coluna1.AddstrDrabevex("%TD0");
			op4_Coluna1.AddstrDrabevex("%TI0");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%F0");
			op6_Coluna1.AddstrDrabevex("%TF0");

			KConsisteDrabevex op7_Coluna1 = new KConsisteDrabevex();
			op7_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op8_Coluna1 = new KConsisteDrabevex();
			op8_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op9_Coluna1 = new KConsisteDrabevex();
			op9_Coluna1.AddstrDrabevex("%F0");
			op9_Coluna1.AddstrDrabevex("%TF0");

			KConsisteDrabevex op10_Coluna1 = new KConsisteDrabevex();
			op10_Coluna1.AddstrDrabevex("%KM0");


			
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op6_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op7_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op8_Coluna1);

			ArrayList linha4 =  new ArrayList();
			linha4.Add(op4_Coluna1);
			linha4.Add(op9_Coluna1);

			ArrayList linha5 =  new ArrayList();
			linha5.Add(op5_Coluna1);
			linha5.Add(op10_Coluna1);



			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);
			coluna1.Add(linha4);
			coluna1.Add(linha5);

			return coluna1;
		}
		/// <summary>
		/// Two positions and six combinations: op1/op2, op3/op4, and so on up to op11/op12. The
		/// combinations follow the template suffixes: '.' and 'h' forms; 'b' forms; 'n' forms; 'b'
		/// forms paired with plain %E0/%A0; 'w' forms paired with 'w' forms; and 'w' forms paired
		/// with plain %M0. Position 1 of the first, second, third and fifth combinations also
		/// accepts %KM0 and %KD0. Op3 adds %E0 and %A0, and op9 adds %M0. No position-2 object
		/// lists a %K constant.
		/// </summary>
		private static ArrayList getSintaxeMOP()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%E0.0");
			op1_Coluna1.AddstrDrabevex("%A0.0");
			op1_Coluna1.AddstrDrabevex("%M0.0");
			op1_Coluna1.AddstrDrabevex("%D0.0");
			op1_Coluna1.AddstrDrabevex("%D0h0");
			op1_Coluna1.AddstrDrabevex("%F0.0");
			op1_Coluna1.AddstrDrabevex("%F0h0");
			op1_Coluna1.AddstrDrabevex("%I0.0");
			op1_Coluna1.AddstrDrabevex("%I0h0");
			op1_Coluna1.AddstrDrabevex("%KM0");
			op1_Coluna1.AddstrDrabevex("%KD0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%E0.0");
			op2_Coluna1.AddstrDrabevex("%A0.0");
			op2_Coluna1.AddstrDrabevex("%M0.0");
			op2_Coluna1.AddstrDrabevex("%D0.0");
			op2_Coluna1.AddstrDrabevex("%D0h0");
			op2_Coluna1.AddstrDrabevex("%F0.0");
			op2_Coluna1.AddstrDrabevex("%F0h0");
			op2_Coluna1.AddstrDrabevex("%I0.0");
			op2_Coluna1.AddstrDrabevex("%I0h0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0b0");
			op3_Coluna1.AddstrDrabevex("%D0b0");
			op3_Coluna1.AddstrDrabevex("%F0b0");
			op3_Coluna1.AddstrDrabevex("%I0b0");
			op3_Coluna1.AddstrDrabevex("%E0");
			op3_Coluna1.AddstrDrabevex("%A0");
			op3_Coluna1.AddstrDrabevex("%KM0");
			op3_Coluna1.AddstrDrabevex("%KD0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%M0b0");
			op4_Coluna1.AddstrDrabevex("%D0b0");
			op4_Coluna1.AddstrDrabevex("%F0b0");
			op4_Coluna1.AddstrDrabevex("%I0b0");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%E0n0");
			op5_Coluna1.AddstrDrabevex("%A0n0");
			op5_Coluna1.AddstrDrabevex("%M0n0");
			op5_Coluna1.AddstrDrabevex("%D0n0");
			op5_Coluna1.AddstrDrabevex("%F0n0");
			op5_Coluna1.AddstrDrabevex("%I0n0");
			op5_Coluna1.AddstrDrabevex("%KM0");
			op5_Coluna1.AddstrDrabevex("%KD0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%E0n0");
			op6_Coluna1.AddstrDrabevex("%A0n0");
			op6_Coluna1.AddstrDrabevex("%M0n0");
			op6_Coluna1.AddstrDrabevex("%D0n0");
			op6_Coluna1.AddstrDrabevex("%F0n0");
			op6_Coluna1.AddstrDrabevex("%I0n0");

			KConsisteDrabevex op7_Coluna1 = new KConsisteDrabevex();
			op7_Coluna1.AddstrDrabevex("%M0b0");
			op7_Coluna1.AddstrDrabevex("%D0b0");
			op7_Coluna1.AddstrDrabevex("%F0b0");
			op7_Coluna1.AddstrDrabevex("%I0b0");

			KConsisteDrabevex op8_Coluna1 = new KConsisteDrabevex();
			op8_Coluna1.AddstrDrabevex("%E0");
			op8_Coluna1.AddstrDrabevex("%A0");

			KConsisteDrabevex op9_Coluna1 = new KConsisteDrabevex();
			op9_Coluna1.AddstrDrabevex("%D0w0");
			op9_Coluna1.AddstrDrabevex("%F0w0");
			op9_Coluna1.AddstrDrabevex("%I0w0");
			op9_Coluna1.AddstrDrabevex("%M0");
			op9_Coluna1.AddstrDrabevex("%KM0");
			op9_Coluna1.AddstrDrabevex("%KD0");

			KConsisteDrabevex op10_Coluna1 = new KConsisteDrabevex();
			op10_Coluna1.AddstrDrabevex("%D0w0");
			op10_Coluna1.AddstrDrabevex("%F0w0");
			op10_Coluna1.AddstrDrabevex("%I0w0");

			KConsisteDrabevex op11_Coluna1 = new KConsisteDrabevex();
			op11_Coluna1.AddstrDrabevex("%D0w0");
			op11_Coluna1.AddstrDrabevex("%F0w0");
			op11_Coluna1.AddstrDrabevex("%I0w0");

			KConsisteDrabevex op12_Coluna1 = new KConsisteDrabevex();
			op12_Coluna1.AddstrDrabevex("%M0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op3_Coluna1);
			linha1.Add(op5_Coluna1);
			linha1.Add(op7_Coluna1);
			linha1.Add(op9_Coluna1);
			linha1.Add(op11_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op4_Coluna1);
			linha2.Add(op6_Coluna1);
			linha2.Add(op8_Coluna1);
			linha2.Add(op10_Coluna1);
			linha2.Add(op12_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		private static ArrayList getSintaxeAND_XOR_OR()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%KM0");
			op1_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KM0");
			op2_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%KD0");
			op4_Coluna1.AddstrDrabevex("%D0");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%KD0");
			op5_Coluna1.AddstrDrabevex("%D0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%D0");

			KConsisteDrabevex op7_Coluna1 = new KConsisteDrabevex();
			op7_Coluna1.AddstrDrabevex("%KI0");
			op7_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op8_Coluna1 = new KConsisteDrabevex();
			op8_Coluna1.AddstrDrabevex("%KI0");
			op8_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op9_Coluna1 = new KConsisteDrabevex();
			op9_Coluna1.AddstrDrabevex("%I0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op4_Coluna1);
			linha1.Add(op7_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op5_Coluna1);
			linha2.Add(op8_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op6_Coluna1);
			linha3.Add(op9_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;
		}
		/// <summary>
		/// Same 3×3 shape as AND, but with wider sets. Combination 0 is %KD0/%D0, %KD0/%D0, %D0.
		/// Combination 1 lets the first two positions take %KF0, %F0, %KM0 or %M0 and the third
		/// %M0, %F0 or %I0. Combination 2 lets the first two take %KM0, %M0, %KI0 or %I0 and the
		/// third %M0 or %I0.
		/// </summary>
		private static ArrayList getSintaxeSOM_SUB()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%KD0");
			op1_Coluna1.AddstrDrabevex("%D0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KD0");
			op2_Coluna1.AddstrDrabevex("%D0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%D0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%KF0");
			op4_Coluna1.AddstrDrabevex("%F0");
			op4_Coluna1.AddstrDrabevex("%KM0");
			op4_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%KF0");
			op5_Coluna1.AddstrDrabevex("%F0");
			op5_Coluna1.AddstrDrabevex("%KM0");
			op5_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%M0");
			op6_Coluna1.AddstrDrabevex("%F0");
			op6_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op7_Coluna1 = new KConsisteDrabevex();
			op7_Coluna1.AddstrDrabevex("%KM0");
			op7_Coluna1.AddstrDrabevex("%M0");
			op7_Coluna1.AddstrDrabevex("%KI0");
			op7_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op8_Coluna1 = new KConsisteDrabevex();
			op8_Coluna1.AddstrDrabevex("%KM0");
			op8_Coluna1.AddstrDrabevex("%M0");
			op8_Coluna1.AddstrDrabevex("%KI0");
			op8_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op9_Coluna1 = new KConsisteDrabevex();
			op9_Coluna1.AddstrDrabevex("%M0");
			op9_Coluna1.AddstrDrabevex("%I0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op4_Coluna1);
			linha1.Add(op7_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op5_Coluna1);
			linha2.Add(op8_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op6_Coluna1);
			linha3.Add(op9_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;
		}
		private static ArrayList getSintaxeMUL()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%KF0");
			op1_Coluna1.AddstrDrabevex("%F0");
			op1_Coluna1.AddstrDrabevex("%KM0");
			op1_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%KF0");
			op2_Coluna1.AddstrDrabevex("%F0");
			op2_Coluna1.AddstrDrabevex("%KM0");
			op2_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%F0");
			op3_Coluna1.AddstrDrabevex("%M0");
			op3_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%KM0");
			op4_Coluna1.AddstrDrabevex("%M0");
			op4_Coluna1.AddstrDrabevex("%KI0");
			op4_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%KM0");
			op5_Coluna1.AddstrDrabevex("%M0");
			op5_Coluna1.AddstrDrabevex("%KI0");
			op5_Coluna1.AddstrDrabevex("%I0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%M0");
			op6_Coluna1.AddstrDrabevex("%I0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op4_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op5_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op6_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;
		}
		/// <summary>
		/// Three positions and two combinations. (op1, op2, op3) has the %M0*E form in position 1
		/// and %E0.0 in positions 2 and 3; (op4, op5, op6) does the same with %M0*A and %A0.0. The
		/// families are not crossed, so %M0*E followed by %A0.0 is not listed.
		/// </summary>
		private static ArrayList getSintaxeLDI_TEI()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%M0*E");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%E0.0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%E0.0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%M0*A");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%A0.0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%A0.0");
			//--------------------------------------------------------------
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op4_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op5_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op6_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;
		}
		/// <summary>
		/// Two positions and two combinations, the second reversing the first. (op1, op2) puts %R0
		/// or %M0*R first and %M0 or %M0*M second. (op3, op4) puts %M0, %KM0 or %M0*M first and %R0
		/// or %M0*R second. Only the second combination admits the %KM0 constant.
		/// </summary>
		private static ArrayList getSintaxeCES()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%R0");
			op1_Coluna1.AddstrDrabevex("%M0*R");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");
			op3_Coluna1.AddstrDrabevex("%KM0");
			op3_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%R0");
			op4_Coluna1.AddstrDrabevex("%M0*R");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op3_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op4_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// Four positions and a single combination. Position 1 takes %TM0 or %M0*TM, position 2
		/// takes %M0 or %M0*M, and positions 3 and 4 each take %M0 or %A0. Each row has one entry.
		/// </summary>
		private static ArrayList getSintaxeSEQ()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%TM0");
			op1_Coluna1.AddstrDrabevex("%M0*TM");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");
			op3_Coluna1.AddstrDrabevex("%A0");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%M0");
			op4_Coluna1.AddstrDrabevex("%A0");
			//--------------------------------------------------------------

			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);

			ArrayList linha4 =  new ArrayList();
			linha4.Add(op4_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);
			coluna1.Add(linha4);

			return coluna1;
		}
		/// <summary>
		/// Two positions and one combination: %M0 first, then %R0 or %R0.0. getSintaxeA_D below
		/// lists the same pair in reverse order.
		/// </summary>
		private static ArrayList getSintaxeD_A()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%R0");
			op2_Coluna1.AddstrDrabevex("%R0.0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// The reverse of getSintaxeD_A: %R0 or %R0.0 in position 1 and %M0 in position 2, with no
		/// indirect %M0* form in either.
		/// </summary>
		private static ArrayList getSintaxeA_D()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%R0");
			op1_Coluna1.AddstrDrabevex("%R0.0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// One combination: %D0 or %M0*D first, then %M0 or %M0*M. getSintaxeB_D lists the same two
		/// template sets in swapped positions.
		/// </summary>
		private static ArrayList getSintaxeD_B()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%D0");
			op1_Coluna1.AddstrDrabevex("%M0*D");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%M0*M");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// The reverse of getSintaxeD_B: the M family with its %M0*M form first, then the D family
		/// with %M0*D.
		/// </summary>
		private static ArrayList getSintaxeB_D()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%M0");
			op1_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%D0");
			op2_Coluna1.AddstrDrabevex("%M0*D");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// A single position with a single object listing sixteen templates. These are the six
		/// plain forms %E0, %A0, %M0, %D0, %F0 and %I0, the four %K constants, and the %M0*
		/// indirect form of each plain family. CAR, IGU, MEN and MAI all share this table, so an
		/// edit here affects all four.
		/// </summary>
		private static ArrayList getSintaxeCAR_IGU_MEN_MAI()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%E0");
			op1_Coluna1.AddstrDrabevex("%A0");
			op1_Coluna1.AddstrDrabevex("%M0");
			op1_Coluna1.AddstrDrabevex("%D0");
			op1_Coluna1.AddstrDrabevex("%F0");
			op1_Coluna1.AddstrDrabevex("%I0");
			op1_Coluna1.AddstrDrabevex("%KM0");
			op1_Coluna1.AddstrDrabevex("%KD0");
			op1_Coluna1.AddstrDrabevex("%KF0");
			op1_Coluna1.AddstrDrabevex("%KI0");
			op1_Coluna1.AddstrDrabevex("%M0*E");
			op1_Coluna1.AddstrDrabevex("%M0*A");
			op1_Coluna1.AddstrDrabevex("%M0*M");
			op1_Coluna1.AddstrDrabevex("%M0*D");
			op1_Coluna1.AddstrDrabevex("%M0*F");
			op1_Coluna1.AddstrDrabevex("%M0*I");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);

			return coluna1;
		}
		/// <summary>
		/// Two positions and one combination: only %E0 first, then %M0 or %KM0. Neither position
		/// admits an indirect %M0* form.
		/// </summary>
		private static ArrayList getSintaxeAES()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%E0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%KM0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// Three positions and two combinations. (op1, op2, op3) is %R0 or %M0*R, then %M0 or %KM0,
		/// then %M0 or %M0*M. (op4, op5, op6) moves the R family to the last position: %M0, %KM0 or
		/// %M0*M, then %M0 or %KM0, then %R0 or %M0*R. Compared with CES, the R family shifts the
		/// same way, with a middle position that takes %M0 or %KM0 in both combinations.
		/// </summary>
		private static ArrayList getSintaxeMES()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%R0");
			op1_Coluna1.AddstrDrabevex("%M0*R");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");
			op3_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op4_Coluna1 = new KConsisteDrabevex();
			op4_Coluna1.AddstrDrabevex("%M0");
			op4_Coluna1.AddstrDrabevex("%KM0");
			op4_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op5_Coluna1 = new KConsisteDrabevex();
			op5_Coluna1.AddstrDrabevex("%M0");
			op5_Coluna1.AddstrDrabevex("%KM0");

			KConsisteDrabevex op6_Coluna1 = new KConsisteDrabevex();
			op6_Coluna1.AddstrDrabevex("%R0");
			op6_Coluna1.AddstrDrabevex("%M0*R");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op4_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);
			linha2.Add(op5_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);
			linha3.Add(op6_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;
		}
		/// <summary>
		/// Serves SLT: one position and one combination, whose only template is %KM0. No plain %M0
		/// or indirect form is listed.
		/// </summary>
		private static ArrayList getSintaxeBOBINASALTO()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%KM0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);

			return coluna1;
		}
		/// <summary>
		/// Serves PLS: one position admitting only %A0.0. getSintaxeRA_RF_BOB_BBL_BBD also lists
		/// %A0.0, among five other templates.
		/// </summary>
		private static ArrayList getSintaxeRELEPULSO()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%A0.0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);

			return coluna1;
		}
		/// <summary>
		/// Three positions and one combination. Position 1 takes %M0 or %M0*M, and positions 2 and
		/// 3 take %M0, %KM0 or %M0*M, so only the later two positions accept %KM0. op2 and op3 hold
		/// identical template lists but are separate objects, so each position's list can be
		/// changed on its own.
		/// </summary>
		private static ArrayList getSintaxeCOB()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%M0");
			op1_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%KM0");
			op2_Coluna1.AddstrDrabevex("%M0*M");

			KConsisteDrabevex op3_Coluna1 = new KConsisteDrabevex();
			op3_Coluna1.AddstrDrabevex("%M0");
			op3_Coluna1.AddstrDrabevex("%KM0");
			op3_Coluna1.AddstrDrabevex("%M0*M");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList linha3 =  new ArrayList();
			linha3.Add(op3_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);
			coluna1.Add(linha3);

			return coluna1;

		}
		/// <summary>
		/// Two positions and one combination, shared by CNT, TEE and TED. Position 1 takes only
		/// plain %M0, and position 2 takes %M0, %KM0 or %M0*M.
		/// </summary>
		private static ArrayList getSintaxeCON_TEE_TED()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%M0");

			KConsisteDrabevex op2_Coluna1 = new KConsisteDrabevex();
			op2_Coluna1.AddstrDrabevex("%M0");
			op2_Coluna1.AddstrDrabevex("%KM0");
			op2_Coluna1.AddstrDrabevex("%M0*M");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op2_Coluna1);

			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;
		}
		/// <summary>
		/// One position admitting six templates: %E0.0, %S0.0, %A0.0, %M0.0, %D0.0 and %D0h0. It is
		/// the only table with a plain %S entry; elsewhere %S appears only in MOV's %M0*S. RNA,
		/// RNF, BOB, BBL and BBD all share it.
		/// </summary>
		private static ArrayList getSintaxeRA_RF_BOB_BBL_BBD()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%E0.0");
			op1_Coluna1.AddstrDrabevex("%S0.0");
			op1_Coluna1.AddstrDrabevex("%A0.0");
			op1_Coluna1.AddstrDrabevex("%M0.0");
			op1_Coluna1.AddstrDrabevex("%D0.0");
			op1_Coluna1.AddstrDrabevex("%D0h0");
			//--------------------------------------------------------------
			
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			
			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			
			return coluna1;


		}

		/// <summary>
		/// Two positions and two combinations, paired by the rows rather than by the Coluna suffix.
		/// Combination 0 is op1_Coluna1 with op1_Coluna2, and combination 1 is op2_Coluna2 with
		/// op1_Coluna3. So op1_Coluna2 is checked in position 2, while op2_Coluna2 is checked in
		/// position 1.
		/// </summary>
		private static ArrayList getSintaxeMOV()
		{
			//sintaxe coluna 1 ---------------------------------------------
			KConsisteDrabevex op1_Coluna1 = new KConsisteDrabevex();
			op1_Coluna1.AddstrDrabevex("%E0");
			op1_Coluna1.AddstrDrabevex("%A0");
			op1_Coluna1.AddstrDrabevex("%M0");
			op1_Coluna1.AddstrDrabevex("%I0");
			op1_Coluna1.AddstrDrabevex("%D0");
			op1_Coluna1.AddstrDrabevex("%M0*E");
			op1_Coluna1.AddstrDrabevex("%M0*S");
			op1_Coluna1.AddstrDrabevex("%M0*A");
			op1_Coluna1.AddstrDrabevex("%M0*M");
			op1_Coluna1.AddstrDrabevex("%M0*I");
			op1_Coluna1.AddstrDrabevex("%M0*D");
			op1_Coluna1.AddstrDrabevex("%KM0");
			op1_Coluna1.AddstrDrabevex("%KD0");
			//--------------------------------------------------------------
			
			//sintaxe coluna 2 ---------------------------------------------
			KConsisteDrabevex op1_Coluna2 = new KConsisteDrabevex();
			op1_Coluna2.AddstrDrabevex("%E0");
			op1_Coluna2.AddstrDrabevex("%A0");
			op1_Coluna2.AddstrDrabevex("%M0");
			op1_Coluna2.AddstrDrabevex("%I0");
			op1_Coluna2.AddstrDrabevex("%D0");
			op1_Coluna2.AddstrDrabevex("%M0*E");
			op1_Coluna2.AddstrDrabevex("%M0*S");
			op1_Coluna2.AddstrDrabevex("%M0*A");
			op1_Coluna2.AddstrDrabevex("%M0*M");
			op1_Coluna2.AddstrDrabevex("%M0*I");
			op1_Coluna2.AddstrDrabevex("%M0*D");

			KConsisteDrabevex op2_Coluna2 = new KConsisteDrabevex();
			op2_Coluna2.AddstrDrabevex("%M0");
			op2_Coluna2.AddstrDrabevex("%F0");
			op2_Coluna2.AddstrDrabevex("%I0");
			op2_Coluna2.AddstrDrabevex("%M0*M");
			op2_Coluna2.AddstrDrabevex("%M0*F");
			op2_Coluna2.AddstrDrabevex("%M0*I");
			op2_Coluna2.AddstrDrabevex("%KM0");
			op2_Coluna2.AddstrDrabevex("%KF0");
			op2_Coluna2.AddstrDrabevex("%KI0");
			//--------------------------------------------------------------
			
			KConsisteDrabevex op1_Coluna3 = new KConsisteDrabevex();
			op1_Coluna3.AddstrDrabevex("%M0");
			op1_Coluna3.AddstrDrabevex("%F0");
			op1_Coluna3.AddstrDrabevex("%I0");
			op1_Coluna3.AddstrDrabevex("%M0*M");
			op1_Coluna3.AddstrDrabevex("%M0*F");
			op1_Coluna3.AddstrDrabevex("%M0*I");

			//--------------------------------------------------------------
			ArrayList linha1 =  new ArrayList();
			linha1.Add(op1_Coluna1);
			linha1.Add(op2_Coluna2);
			
			ArrayList linha2 =  new ArrayList();
			linha2.Add(op1_Coluna2);
			linha2.Add(op1_Coluna3);
			
			ArrayList coluna1 =  new ArrayList();
			coluna1.Add(linha1);
			coluna1.Add(linha2);

			return coluna1;


		}
	}//fim classe
}//fim namespace
