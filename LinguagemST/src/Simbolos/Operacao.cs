/*
 * Wraps one operation kind and answers questions about it: its group, the type class each operand
 * and the result must have, and how to turn a relational kind into a jump or its negation. The
 * kind is fixed at construction. Type queries and conversions switch on the kind and throw a plain
 * Exception for kinds they do not list. Callers should therefore classify first, for example with
 * EhBinario or EhRelacional, before asking. Conversions always build a new object.
 */
namespace LinguagemST.Simbolos
{
	using System;

	public class Operacao
	{
		/// <summary>
		/// Shared instances exist only for the jump, relational, MOV, ADD, SUB, AND and XOR kinds;
		/// other kinds need the public constructor.
		/// </summary>
		private static readonly Operacao c_operJMP_EQ;
		private static readonly Operacao c_operJMP_NE;
		private static readonly Operacao c_operJMP_GT;
		private static readonly Operacao c_operJMP_GE;
		private static readonly Operacao c_operJMP_LT;
		private static readonly Operacao c_operJMP_LE;
		private static readonly Operacao c_operEQ;
		private static readonly Operacao c_operNE;
		private static readonly Operacao c_operGT;
		private static readonly Operacao c_operGE;
		private static readonly Operacao c_operLT;
		private static readonly Operacao c_operLE;
		private static readonly Operacao c_operMOV;
		private static readonly Operacao c_operADD;
		private static readonly Operacao c_operSUB;
		private static readonly Operacao c_operAND;
		private static readonly Operacao c_operXOR;
		/// <summary>
		/// This is the only per-instance state and it never changes after construction, which is
		/// why shared instances can be handed out.
		/// </summary>
		private readonly TipoDeOperacao m_tipo;

		/// <summary>
		/// Runs once before the type is first used, so the static properties below never return
		/// null.
		/// </summary>
		static Operacao()
		{
			c_operJMP_EQ = new Operacao(TipoDeOperacao.JMP_EQ);
			c_operJMP_NE = new Operacao(TipoDeOperacao.JMP_NE);
			c_operJMP_GT = new Operacao(TipoDeOperacao.JMP_GT);
			c_operJMP_GE = new Operacao(TipoDeOperacao.JMP_GE);
			c_operJMP_LT = new Operacao(TipoDeOperacao.JMP_LT);
			c_operJMP_LE = new Operacao(TipoDeOperacao.JMP_LE);
			c_operEQ = new Operacao(TipoDeOperacao.EQ);
			c_operNE = new Operacao(TipoDeOperacao.NE);
			c_operGT = new Operacao(TipoDeOperacao.GT);
			c_operGE = new Operacao(TipoDeOperacao.GE);
			c_operLT = new Operacao(TipoDeOperacao.LT);
			c_operLE = new Operacao(TipoDeOperacao.LE);
			c_operMOV = new Operacao(TipoDeOperacao.MOV);
			c_operADD = new Operacao(TipoDeOperacao.ADD);
			c_operSUB = new Operacao(TipoDeOperacao.SUB);
			c_operAND = new Operacao(TipoDeOperacao.AND);
			c_operXOR = new Operacao(TipoDeOperacao.XOR);
		}

		/// <summary>
		/// Accepts any TipoDeOperacao, including kinds that some queries below throw on.
		/// </summary>
		public Operacao(TipoDeOperacao tipo)
		{
			m_tipo = tipo;
		}

		/// <summary>
		/// Returns the enum member name, for example JMP_GE.
		/// </summary>
		public override string ToString()
		{
			return m_tipo.ToString();
		}

		public TipoDeOperacao Tipo
		{
			get
			{
				return m_tipo;
			}
		}

		/// <summary>
		/// Only NEG and NOT are unary. GET_INDEX, SET_INDEX, MOV and the jump kinds are neither
		/// unary nor binary.
		/// </summary>
		public bool EhUnario
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.NEG) || 
					(m_tipo == TipoDeOperacao.NOT));
			}
		}

		/// <summary>
		/// Lists exactly the kinds GetTipoOper2 accepts, so checking this first keeps that method
		/// from throwing.
		/// </summary>
		public bool EhBinario
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.OR) || (m_tipo == TipoDeOperacao.XOR) || 
					(m_tipo == TipoDeOperacao.AND) || (m_tipo == TipoDeOperacao.EQ) || 
					(m_tipo == TipoDeOperacao.NE) || (m_tipo == TipoDeOperacao.GT) || 
					(m_tipo == TipoDeOperacao.LT) || (m_tipo == TipoDeOperacao.GE) || 
					(m_tipo == TipoDeOperacao.LE) || (m_tipo == TipoDeOperacao.ADD) || 
					(m_tipo == TipoDeOperacao.SUB) || (m_tipo == TipoDeOperacao.MUL) || 
					(m_tipo == TipoDeOperacao.DIV) || (m_tipo == TipoDeOperacao.MOD) || 
					(m_tipo == TipoDeOperacao.EXPT));
			}
		}

		/// <summary>
		/// None of the type queries cover GET_INDEX or SET_INDEX; they throw for both.
		/// </summary>
		public bool EhIndiceArray
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.GET_INDEX) ||
					(m_tipo == TipoDeOperacao.SET_INDEX));
			}
		}

		/// <summary>
		/// The union of EhIgualdade (EQ, NE) and EhComparacao (GT, LT, GE, LE); the jump kinds are
		/// tested separately by EhSaltoRelacional.
		/// </summary>
		public bool EhRelacional
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.EQ) || (m_tipo == TipoDeOperacao.NE) || 
					(m_tipo == TipoDeOperacao.GT) || (m_tipo == TipoDeOperacao.LT) || 
					(m_tipo == TipoDeOperacao.GE) || (m_tipo == TipoDeOperacao.LE));
			}
		}

		public bool EhIgualdade
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.EQ) || (m_tipo == TipoDeOperacao.NE));
			}
		}

		/// <summary>
		/// These are the ordering kinds; EhIgualdade and EhComparacao never both hold for one kind.
		/// </summary>
		public bool EhComparacao
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.GT) || (m_tipo == TipoDeOperacao.LT) || 
					(m_tipo == TipoDeOperacao.GE) || (m_tipo == TipoDeOperacao.LE));
			}
		}

		/// <summary>
		/// NOT counts as logical and NEG as mathematical, so these two tests include a unary kind
		/// that EhBinario excludes.
		/// </summary>
		public bool EhLogica
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.NOT) || (m_tipo == TipoDeOperacao.AND) || 
					(m_tipo == TipoDeOperacao.OR) || (m_tipo == TipoDeOperacao.XOR));
			}
		}

		public bool EhMatemetica
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.NEG) || (m_tipo == TipoDeOperacao.ADD) || 
					(m_tipo == TipoDeOperacao.SUB) || (m_tipo == TipoDeOperacao.MUL) || 
					(m_tipo == TipoDeOperacao.DIV) || (m_tipo == TipoDeOperacao.MOD) || 
					(m_tipo == TipoDeOperacao.EXPT));
			}
		}

		/// <summary>
		/// These are the six conditional jump kinds produced by ConverterParaSaltoRelacional; every
		/// type query throws for them.
		/// </summary>
		public bool EhSaltoRelacional
		{
			get
			{
				return ((m_tipo == TipoDeOperacao.JMP_EQ) || (m_tipo == TipoDeOperacao.JMP_NE) || 
					(m_tipo == TipoDeOperacao.JMP_GT) || (m_tipo == TipoDeOperacao.JMP_LT) || 
					(m_tipo == TipoDeOperacao.JMP_GE) || (m_tipo == TipoDeOperacao.JMP_LE));
			}
		}

		/// <summary>
		/// Covers only the binary kinds. EXPT is the one binary kind whose operands may differ. Any
		/// other kind, including NEG, NOT, MOV and the jumps, throws.
		/// </summary>
		public bool EhDoisDrabevexsDoMesmoTipo
		{
			get
			{
				switch (m_tipo)
				{
					case TipoDeOperacao.ADD:
					case TipoDeOperacao.SUB:
					case TipoDeOperacao.MUL:
					case TipoDeOperacao.DIV:
						return true;

					case TipoDeOperacao.MOD:
						return true;

					case TipoDeOperacao.EXPT:
						return false;

					case TipoDeOperacao.EQ:
					case TipoDeOperacao.NE:
					case TipoDeOperacao.GT:
					case TipoDeOperacao.GE:
					case TipoDeOperacao.LT:
					case TipoDeOperacao.LE:
						return true;

					case TipoDeOperacao.OR:
					case TipoDeOperacao.XOR:
					case TipoDeOperacao.AND:
						return true;

					default:
						throw new Exception();
				}
			}
		}

		/// <summary>
		/// Covers the binary kinds plus NEG and NOT. Relational kinds answer false because their
		/// result is BOOL whatever the operands are; all other kinds throw.
		/// </summary>
		public bool EhTipoResultIgualTipoOperadores
		{
			get
			{
				switch (m_tipo)
				{
					case TipoDeOperacao.ADD:
					case TipoDeOperacao.SUB:
					case TipoDeOperacao.MUL:
					case TipoDeOperacao.DIV:
					case TipoDeOperacao.NEG:
						return true;

					case TipoDeOperacao.MOD:
						return true;

					case TipoDeOperacao.EXPT:
						return true;

					case TipoDeOperacao.EQ:
					case TipoDeOperacao.NE:
					case TipoDeOperacao.GT:
					case TipoDeOperacao.GE:
					case TipoDeOperacao.LT:
					case TipoDeOperacao.LE:
						return false;

					case TipoDeOperacao.OR:
					case TipoDeOperacao.XOR:
					case TipoDeOperacao.AND:
					case TipoDeOperacao.NOT:
						return true;

					default:
						throw new Exception();
				}
			}
		}

		/// <summary>
		/// Gives the type class the first operand must belong to. For example, MOD needs ANY_INT,
		/// so only integer operands fit, while the relational kinds accept ANY. MOV, the jumps and
		/// the index kinds throw.
		/// </summary>
		public BaseDataType GetTipoOper1()
		{
			switch (m_tipo)
			{
				case TipoDeOperacao.ADD:
				case TipoDeOperacao.SUB:
				case TipoDeOperacao.MUL:
				case TipoDeOperacao.DIV:
				case TipoDeOperacao.NEG:
					return BaseDataType.ANY_NUM;

				case TipoDeOperacao.MOD:
					return BaseDataType.ANY_INT;

				case TipoDeOperacao.EXPT:
					return BaseDataType.ANY_NUM;

				case TipoDeOperacao.EQ:
				case TipoDeOperacao.NE:
				case TipoDeOperacao.GT:
				case TipoDeOperacao.GE:
				case TipoDeOperacao.LT:
				case TipoDeOperacao.LE:
					return BaseDataType.ANY;

				case TipoDeOperacao.OR:
				case TipoDeOperacao.XOR:
				case TipoDeOperacao.AND:
				case TipoDeOperacao.NOT:
					return BaseDataType.ANY_BIT;

				default:
					throw new Exception();
			}
		}

		/// <summary>
		/// Matches GetTipoOper1 except that the unary kinds NEG and NOT have no second operand and
		/// throw, and EXPT narrows the second operand to USINT.
		/// </summary>
		public BaseDataType GetTipoOper2()
		{
			switch (m_tipo)
			{
				case TipoDeOperacao.ADD:
				case TipoDeOperacao.SUB:
				case TipoDeOperacao.MUL:
				case TipoDeOperacao.DIV:
					return BaseDataType.ANY_NUM;

				case TipoDeOperacao.MOD:
					return BaseDataType.ANY_INT;

				case TipoDeOperacao.EXPT:
					// EXPT pairs an ANY_NUM base with a USINT exponent, which is why
					// EhDoisDrabevexsDoMesmoTipo answers false for it.
					return BaseDataType.USINT;

				case TipoDeOperacao.EQ:
				case TipoDeOperacao.NE:
				case TipoDeOperacao.GT:
				case TipoDeOperacao.GE:
				case TipoDeOperacao.LT:
				case TipoDeOperacao.LE:
					return BaseDataType.ANY;

				case TipoDeOperacao.OR:
				case TipoDeOperacao.XOR:
				case TipoDeOperacao.AND:
					return BaseDataType.ANY_BIT;

				default:
					throw new Exception();
			}
		}

		/// <summary>
		/// Unlike the operand queries, this covers MOV and answers ANY for it. Relational kinds
		/// give BOOL, and the remaining kinds mirror their first-operand class.
		/// </summary>
		public BaseDataType GetTipoResult()
		{
			switch (m_tipo)
			{
				case TipoDeOperacao.MOV:
					return BaseDataType.ANY;

				case TipoDeOperacao.ADD:
				case TipoDeOperacao.SUB:
				case TipoDeOperacao.MUL:
				case TipoDeOperacao.DIV:
				case TipoDeOperacao.NEG:
					return BaseDataType.ANY_NUM;

				case TipoDeOperacao.MOD:
					return BaseDataType.ANY_INT;

				case TipoDeOperacao.EXPT:
					return BaseDataType.ANY_NUM;

				case TipoDeOperacao.EQ:
				case TipoDeOperacao.NE:
				case TipoDeOperacao.GT:
				case TipoDeOperacao.GE:
				case TipoDeOperacao.LT:
				case TipoDeOperacao.LE:
					return BaseDataType.BOOL;

				case TipoDeOperacao.OR:
				case TipoDeOperacao.XOR:
				case TipoDeOperacao.AND:
				case TipoDeOperacao.NOT:
					return BaseDataType.ANY_BIT;

				default:
					throw new Exception();
			}
		}

		/// <summary>
		/// Maps a relational kind to its jump form, for example GT to JMP_GT. Non-relational kinds,
		/// including the jump kinds themselves, throw.
		/// </summary>
		public Operacao ConverterParaSaltoRelacional()
		{
			TipoDeOperacao tipo;

			switch (m_tipo)
			{
				case TipoDeOperacao.EQ:
					tipo = TipoDeOperacao.JMP_EQ;
					break;

				case TipoDeOperacao.NE:
					tipo = TipoDeOperacao.JMP_NE;
					break;

				case TipoDeOperacao.GT:
					tipo = TipoDeOperacao.JMP_GT;
					break;

				case TipoDeOperacao.GE:
					tipo = TipoDeOperacao.JMP_GE;
					break;

				case TipoDeOperacao.LT:
					tipo = TipoDeOperacao.JMP_LT;
					break;

				case TipoDeOperacao.LE:
					tipo = TipoDeOperacao.JMP_LE;
					break;

				default:
					throw new Exception();
			}

			// Returns a new object rather than the shared JMP_ instance, so compare results by
			// Tipo, not by reference.
			return new Operacao(tipo);
		}

		/// <summary>
		/// Gives the logical complement, not the mirrored operator: not (a &gt; b) is a &lt;= b, so
		/// GT becomes LE and LT becomes GE. It handles both relational and jump kinds and keeps the
		/// form, so JMP_GT becomes JMP_LE. Other kinds throw.
		/// </summary>
		public Operacao NegarOperadorRelacional()
		{
			TipoDeOperacao tipo;

			switch (m_tipo)
			{
				case TipoDeOperacao.EQ:
					tipo = TipoDeOperacao.NE;
					break;

				case TipoDeOperacao.NE:
					tipo = TipoDeOperacao.EQ;
					break;

				case TipoDeOperacao.GT:
					tipo = TipoDeOperacao.LE;
					break;

				case TipoDeOperacao.GE:
					tipo = TipoDeOperacao.LT;
					break;

				case TipoDeOperacao.LT:
					tipo = TipoDeOperacao.GE;
					break;

				case TipoDeOperacao.LE:
					tipo = TipoDeOperacao.GT;
					break;

				case TipoDeOperacao.JMP_EQ:
					tipo = TipoDeOperacao.JMP_NE;
					break;

				case TipoDeOperacao.JMP_NE:
					tipo = TipoDeOperacao.JMP_EQ;
					break;

				case TipoDeOperacao.JMP_GT:
					tipo = TipoDeOperacao.JMP_LE;
					break;

				case TipoDeOperacao.JMP_GE:
					tipo = TipoDeOperacao.JMP_LT;
					break;

				case TipoDeOperacao.JMP_LT:
					tipo = TipoDeOperacao.JMP_GE;
					break;

				case TipoDeOperacao.JMP_LE:
					tipo = TipoDeOperacao.JMP_GT;
					break;

				default:
					throw new Exception();
			}

			return new Operacao(tipo);
		}

		/// <summary>
		/// Gives the relation with its operands swapped: a &gt; b is b &lt; a, so GT becomes LT and
		/// GE becomes LE, while EQ and NE stay. It keeps the form, so JMP_GT becomes JMP_LT. Other
		/// kinds throw.
		/// </summary>
		public Operacao EspelharOperadorRelacional()
		{
			switch (m_tipo)
			{
				case TipoDeOperacao.EQ: case TipoDeOperacao.NE:
				case TipoDeOperacao.JMP_EQ: case TipoDeOperacao.JMP_NE:
					return new Operacao(m_tipo);
				case TipoDeOperacao.GT: return new Operacao(TipoDeOperacao.LT);
				case TipoDeOperacao.GE: return new Operacao(TipoDeOperacao.LE);
				case TipoDeOperacao.LT: return new Operacao(TipoDeOperacao.GT);
				case TipoDeOperacao.LE: return new Operacao(TipoDeOperacao.GE);
				case TipoDeOperacao.JMP_GT: return new Operacao(TipoDeOperacao.JMP_LT);
				case TipoDeOperacao.JMP_GE: return new Operacao(TipoDeOperacao.JMP_LE);
				case TipoDeOperacao.JMP_LT: return new Operacao(TipoDeOperacao.JMP_GT);
				case TipoDeOperacao.JMP_LE: return new Operacao(TipoDeOperacao.JMP_GE);
				default:
					throw new Exception();
			}
		}

		/// <summary>
		/// These return the instances created in the static constructor, so every access gives the
		/// same object.
		/// </summary>
		public static Operacao JMP_EQ
		{
			get 
			{
				return c_operJMP_EQ; 
			}
		}

		public static Operacao JMP_NE
		{
			get 
			{
				return c_operJMP_NE; 
			}
		}

		public static Operacao JMP_GT
		{
			get 
			{
				return c_operJMP_GT; 
			}
		}

		public static Operacao JMP_GE
		{
			get 
			{
				return c_operJMP_GE; 
			}
		}

		public static Operacao JMP_LT
		{
			get 
			{
				return c_operJMP_LT; 
			}
		}

		public static Operacao JMP_LE
		{
			get 
			{
				return c_operJMP_LE; 
			}
		}

		public static Operacao EQ
		{
			get 
			{
				return c_operEQ; 
			}
		}

		public static Operacao NE
		{
			get 
			{
				return c_operNE; 
			}
		}

		public static Operacao GT
		{
			get 
			{
				return c_operGT; 
			}
		}

		public static Operacao GE
		{
			get 
			{
				return c_operGE; 
			}
		}

		public static Operacao LT
		{
			get 
			{
				return c_operLT; 
			}
		}

		public static Operacao LE
		{
			get 
			{
				return c_operLE; 
			}
		}

		/// <summary>
		/// MOV is covered only by GetTipoResult; both operand queries and both operand-type
		/// properties throw for it.
		/// </summary>
		public static Operacao MOV
		{
			get 
			{
				return c_operMOV; 
			}
		}

		public static Operacao ADD
		{
			get 
			{
				return c_operADD; 
			}
		}

		public static Operacao SUB
		{
			get 
			{
				return c_operSUB; 
			}
		}

		public static Operacao AND
		{
			get 
			{
				return c_operAND; 
			}
		}

		public static Operacao XOR
		{
			get 
			{
				return c_operXOR; 
			}
		}

		/// <summary>
		/// These single-kind tests compare Tipo directly and never throw, so they can be asked of
		/// any kind, unlike the type queries above.
		/// </summary>
		public bool EhADD
		{
			get
			{
				return (m_tipo == TipoDeOperacao.ADD);
			}
		}

		public bool EhSUB
		{
			get
			{
				return (m_tipo == TipoDeOperacao.SUB);
			}
		}

		public bool EhMUL
		{
			get
			{
				return (m_tipo == TipoDeOperacao.MUL);
			}
		}

		public bool EhDIV
		{
			get
			{
				return (m_tipo == TipoDeOperacao.DIV);
			}
		}

		public bool EhMOD
		{
			get
			{
				return (m_tipo == TipoDeOperacao.MOD);
			}
		}

		public bool EhEXPT
		{
			get
			{
				return (m_tipo == TipoDeOperacao.EXPT);
			}
		}

		/// <summary>
		/// NEG is the only unary mathematical kind, so GetTipoOper2 throws for it.
		/// </summary>
		public bool EhNEG
		{
			get
			{
				return (m_tipo == TipoDeOperacao.NEG);
			}
		}

		public bool EhOR
		{
			get
			{
				return (m_tipo == TipoDeOperacao.OR);
			}
		}

		public bool EhXOR
		{
			get
			{
				return (m_tipo == TipoDeOperacao.XOR);
			}
		}

		public bool EhAND
		{
			get
			{
				return (m_tipo == TipoDeOperacao.AND);
			}
		}

		public bool EhNOT
		{
			get
			{
				return (m_tipo == TipoDeOperacao.NOT);
			}
		}

		public bool EhEQ
		{
			get
			{
				return (m_tipo == TipoDeOperacao.EQ);
			}
		}

		public bool EhNE
		{
			get
			{
				return (m_tipo == TipoDeOperacao.NE);
			}
		}

		public bool EhGT
		{
			get
			{
				return (m_tipo == TipoDeOperacao.GT);
			}
		}

		public bool EhGE
		{
			get
			{
				return (m_tipo == TipoDeOperacao.GE);
			}
		}

		public bool EhLT
		{
			get
			{
				return (m_tipo == TipoDeOperacao.LT);
			}
		}

		public bool EhLE
		{
			get
			{
				return (m_tipo == TipoDeOperacao.LE);
			}
		}

		public bool EhMOV
		{
			get
			{
				return (m_tipo == TipoDeOperacao.MOV);
			}
		}

		public bool EhGET_INDEX
		{
			get
			{
				return (m_tipo == TipoDeOperacao.GET_INDEX);
			}
		}

		public bool EhSET_INDEX
		{
			get
			{
				return (m_tipo == TipoDeOperacao.SET_INDEX);
			}
		}

		/// <summary>
		/// Plain JMP has no shared instance and is not among the kinds EhSaltoRelacional accepts.
		/// </summary>
		public bool EhJMP
		{
			get
			{
				return (m_tipo == TipoDeOperacao.JMP);
			}
		}

		public bool EhJMP_EQ
		{
			get
			{
				return (m_tipo == TipoDeOperacao.JMP_EQ);
			}
		}

		public bool EhJMP_NE
		{
			get
			{
				return (m_tipo == TipoDeOperacao.JMP_NE);
			}
		}

		public bool EhJMP_GT
		{
			get
			{
				return (m_tipo == TipoDeOperacao.JMP_GT);
			}
		}

		public bool EhJMP_GE
		{
			get
			{
				return (m_tipo == TipoDeOperacao.JMP_GE);
			}
		}

		public bool EhJMP_LT
		{
			get
			{
				return (m_tipo == TipoDeOperacao.JMP_LT);
			}
		}

		public bool EhJMP_LE
		{
			get
			{
				return (m_tipo == TipoDeOperacao.JMP_LE);
			}
		}
	}
}
