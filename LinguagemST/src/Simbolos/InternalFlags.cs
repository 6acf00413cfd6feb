/*
 * Holds shared BOOL symbols for three inputs, three outputs and an overflow flag as static state.
 * One of the two public setup methods creates them. Until one of them runs, every property returns
 * null. Each call replaces all seven symbols with new objects. The two setups differ only in the
 * access given to INPUT3 and OUTPUT3.
 */
namespace LinguagemST.Simbolos
{
	public class InternalFlags
	{
		private static Simbolo c_input1;
		private static Simbolo c_input2;
		private static Simbolo c_input3;
		private static Simbolo c_output1;
		private static Simbolo c_output2;
		private static Simbolo c_output3;
		private static Simbolo c_internalOverflow;

		private static void criarFlagsComuns()
		{
			c_internalOverflow = Simbolo.CriarVariavel(
				"INTERNAL_OVERFLOW", "", BaseDataType.BOOL, null, Acesso.SomenteLeitura, null);
		}

		/// <summary>
		/// INPUT1 and INPUT2 are always read-only and OUTPUT1 and OUTPUT2 always write-only; only
		/// the third input and output take their access from the caller.
		/// </summary>
		private static void criarFlagsInputsOutputs(Acesso acessoInput3, Acesso acessoOutput3)
		{
			c_input1 = Simbolo.CriarVariavel(
				"INPUT1", "PROGRAM", BaseDataType.BOOL, null, Acesso.SomenteLeitura, null);

			c_input2 = Simbolo.CriarVariavel(
				"INPUT2", "PROGRAM", BaseDataType.BOOL, null, Acesso.SomenteLeitura, null);

			c_input3 = Simbolo.CriarVariavel(
				"INPUT3", "PROGRAM", BaseDataType.BOOL, null, acessoInput3, null);

			c_output1 = Simbolo.CriarVariavel(
				"OUTPUT1", "PROGRAM", BaseDataType.BOOL, null, Acesso.SomenteEscrita, null);

			c_output2 = Simbolo.CriarVariavel(
				"OUTPUT2", "PROGRAM", BaseDataType.BOOL, null, Acesso.SomenteEscrita, null);

			c_output3 = Simbolo.CriarVariavel(
				"OUTPUT3", "PROGRAM", BaseDataType.BOOL, null, acessoOutput3, null);
		}

		public static void CriarFlagsParaModF()
		{
			criarFlagsInputsOutputs(Acesso.SomenteLeitura, Acesso.SomenteEscrita);
			criarFlagsComuns();
		}

		public static void CriarFlagsParaModP()
		{
			// Gives INPUT3 and OUTPUT3 Acesso.Nenhum, whereas CriarFlagsParaModF makes them
			// read-only and write-only like the other inputs and outputs.
			criarFlagsInputsOutputs(Acesso.Nenhum, Acesso.Nenhum);
			criarFlagsComuns();
		}

		public static Simbolo Input1
		{
			get
			{
				return c_input1;
			}
		}

		public static Simbolo Input2
		{
			get
			{
				return c_input2;
			}
		}

		public static Simbolo Input3
		{
			get
			{
				return c_input3;
			}
		}

		public static Simbolo Output1
		{
			get
			{
				return c_output1;
			}
		}

		public static Simbolo Output2
		{
			get
			{
				return c_output2;
			}
		}

		public static Simbolo Output3
		{
			get
			{
				return c_output3;
			}
		}

		public static Simbolo InternalOverflow
		{
			get
			{
				return c_internalOverflow;
			}
		}
	}
}
