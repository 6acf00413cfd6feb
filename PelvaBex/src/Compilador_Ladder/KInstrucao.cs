/*
 * Describes one ladder-logic instruction whose IdInstrucao is fixed at construction, and derives
 * almost every property from that id through switch tables: display texts, extra grid rows and
 * columns, total and simple parameter counts, read and write counts, and the access type of each
 * operand slot. Operands sit in a six-slot array, and vertical-link flags sit in a parallel
 * six-slot array. Both are indexed by a parameter number that GetNParamLinCol computes column by
 * column from a line and column inside the instruction's grid. Cross-reference building, operand
 * substitution and syntax checking all walk the leading slots of the operand array. Clone copies
 * both arrays and the operand objects in them. Most public members are virtual so derived
 * instruction classes can replace them.
 */
namespace PelvaBex.Compilador_Ladder
{
    using System;
    using System.Collections;
    using PelvaBex.ReferenciaCruzada;

    /// <summary>
    /// Classe que define as instruções
    /// </summary>
    [Serializable]
    public class KInstrucao
    {
        /// <summary>
        /// Quantidade máxima de parâmetros
        /// </summary>
        private const int QTD_MAX_PARAM = 6;

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="id">Id da instrução a ser criada.</param>
        public KInstrucao(IdInstrucao id)
        {
            // The id must be stored before GetQtdParametros runs, because that method switches on
            // m_idInstrucao. The count is cached once in m_iQtdParam and later bounds the loops in
            // XRefFull and SubstituirDrabevex; nothing shown changes the id afterwards, so the
            // cache stays in step.
            m_idInstrucao = id;
            // Only the first m_iQtdParam slots get an empty operand; the rest stay null. For
            // example, MOB has 5 parameters, so slots 0 to 4 are filled and slot 5 stays null,
            // while LGV has 0 and leaves all six null. The operand array is a field initializer,
            // so it already exists when this loop runs.
            m_iQtdParam = this.GetQtdParametros();

            // Create empty parameters
            for (int i = 0; i < m_iQtdParam; i++)
                m_opAParam[i] = new Drabevex.KDrabevex();
        }

        /// <summary>
        /// Verifica se o identificador se refere a uma instrução ladder
        /// </summary>
        /// <param name="id">Identificador da instrução</param>
        /// <returns>True se for instrução do ladder</returns>
        public static bool IsInstrucaoLadder(IdInstrucao id)
        {
            // Only SPC and the three LG ids LGH, LGN and LGV answer false. Every other value
            // answers true, including an integer cast to IdInstrucao that the enum does not
            // declare, because such a value falls to the default branch.
            switch (id)
            {
                case IdInstrucao.SPC:
                case IdInstrucao.LGH:
                case IdInstrucao.LGN:
                case IdInstrucao.LGV:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Verifica se a instrução pode ser inserida na última coluna do rung
        /// </summary>
        /// <returns>True se for permitido</returns>
        public bool IsPodeInserirUltimaColuna()
        {
            // The answer depends on the id alone. Ids absent from this list are refused in the
            // last column of a rung; examples are RNA, RNF, PLS, MOB, DIV, SEQ, IGU, MEN, MAI,
            // CHF, LGH, LGN and the ECR/LTR/LAI/ECH/LTH/LAH group. Undeclared values also fall to
            // the default branch and are refused.
            switch (m_idInstrucao)
            {
                case IdInstrucao.SPC:
                case IdInstrucao.BOB:
                case IdInstrucao.SLT:
                case IdInstrucao.BBL:
                case IdInstrucao.BBD:
                case IdInstrucao.RM:
                case IdInstrucao.FRM:
                case IdInstrucao.MOV:
                case IdInstrucao.MOP:
                case IdInstrucao.MOT:
                case IdInstrucao.MES:
                case IdInstrucao.AES:
                case IdInstrucao.CES:
                case IdInstrucao.CAB:
                case IdInstrucao.SOM:
                case IdInstrucao.SUB:
                case IdInstrucao.MUL:
                case IdInstrucao.AND:
                case IdInstrucao.OR:
                case IdInstrucao.XOR:
                case IdInstrucao.CNT:
                case IdInstrucao.COB:
                case IdInstrucao.TEE:
                case IdInstrucao.TED:
                case IdInstrucao.B_D:
                case IdInstrucao.D_B:
                case IdInstrucao.A_D:
                case IdInstrucao.D_A:
                case IdInstrucao.CAR:
                case IdInstrucao.LDI:
                case IdInstrucao.TEI:
                case IdInstrucao.CHP:
                case IdInstrucao.LGV:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Verifica se a instrução pode ser inserida até a penultima coluna do rung
        /// </summary>
        /// <returns>True se for permitido</returns>
        public bool IsPodeInserirAtePenultimaColuna()
        {
            // The six ids refused here (BOB, SLT, BBL, BBD, RM, FRM) all appear in the set that
            // IsPodeInserirUltimaColuna accepts, so together the two methods confine those six to
            // the last column. Every other id, including undeclared values, may be placed up to
            // the penultimate column.
            switch (m_idInstrucao)
            {
                case IdInstrucao.BOB:
                case IdInstrucao.SLT:
                case IdInstrucao.BBL:
                case IdInstrucao.BBD:
                case IdInstrucao.RM:
                case IdInstrucao.FRM:
                    return false;

                case IdInstrucao.PLS:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Id da instrução a ser criada.
        /// </summary>
        private IdInstrucao m_idInstrucao;

        /// <summary>
        /// Quantidade de parametros da instrução.
        /// </summary>
        private int m_iQtdParam;

        /// <summary>
        /// Representação em ASCII da instrução.
        /// </summary>
        /// <returns>ASCII</returns>
        public virtual string ToASCII()
        {
            // Delegates to the static table using the stored id; derived classes may override it
            // to give their own code.
            return ToASCII(m_idInstrucao);
        }

        /// <summary>
        /// Representação em ASCII da instrução.
        /// </summary>
        /// <param name="id">Id da instrução.</param>
        /// <returns>ASCII</returns>
        public static string ToASCII(IdInstrucao id)
        {
            // Codes are kept three characters wide, which is why RM and OR carry a trailing space.
            // SPC gives a dashed filler, and any value without a case gives an empty string. The
            // table differs from ToString only for some ids; for example, RNA gives "RNA" here but
            // a bracket symbol there.
            switch (id)
            {
                case (IdInstrucao.SPC):
                    return ("- - - - - - - -");  // (spc)
                case (IdInstrucao.RNA):
                    return ("RNA");  // ran
                case (IdInstrucao.RNF):
                    return ("RNF");  // rnf
                case (IdInstrucao.BOB):
                    return ("BOB");  // bob
                case (IdInstrucao.SLT):
                    return ("SLT");  // slt
                case (IdInstrucao.BBL):
                    return ("BBL");  // bbl
                case (IdInstrucao.BBD):
                    return ("BBD");  // bbd
                case (IdInstrucao.PLS):
                    return ("PLS");  // pls
                case (IdInstrucao.RM):
                    // The trailing space is part of the code, so callers that compare texts must
                    // include it.
                    return ("RM ");  // rm
                case (IdInstrucao.FRM):
                    return ("FRM");  // frm

                case (IdInstrucao.MOV):
                    return ("MOV");  // mov
                case (IdInstrucao.MOP):
                    return ("MOP");  // mop
                case (IdInstrucao.MOB):
                    return ("MOB");  // mob
                case (IdInstrucao.MOT):
                    return ("MOT");  // mot
                case (IdInstrucao.MES):
                    return ("MES");  // mes
                case (IdInstrucao.AES):
                    return ("AES");  // aes
                case (IdInstrucao.CES):
                    return ("CES");  // ces
                case (IdInstrucao.CAB):
                    return ("CAB");  // cab

                case (IdInstrucao.SOM):
                    return ("SOM");  // som
                case (IdInstrucao.SUB):
                    return ("SUB");  // sub
                case (IdInstrucao.MUL):
                    return ("MUL");  // mul
                case (IdInstrucao.DIV):
                    return ("DIV");  // div
                case (IdInstrucao.AND):
                    return ("AND");  // and
                case (IdInstrucao.OR):
                    return ("OR ");  // or
                case (IdInstrucao.XOR):
                    return ("XOR");  // xor
                case (IdInstrucao.CNT):
                    return ("CNT");  // cnt
                case (IdInstrucao.COB):
                    return ("COB");  // cob
                case (IdInstrucao.TEE):
                    return ("TEE");  // tee
                case (IdInstrucao.TED):
                    return ("TED");  // ted

                case (IdInstrucao.B_D):
                    return ("B_D");  // b_d
                case (IdInstrucao.D_B):
                    return ("D_B");  // d_b
                case (IdInstrucao.A_D):
                    return ("A_D");  // a_d
                case (IdInstrucao.D_A):
                    return ("D_A");  // d_a

                case (IdInstrucao.CAR):
                    return ("CAR");  // car
                case (IdInstrucao.IGU):
                    return ("IGU");  // igu
                case (IdInstrucao.MEN):
                    return ("MEN");  // men
                case (IdInstrucao.MAI):
                    return ("MAI");  // mai

                case (IdInstrucao.LDI):
                    return ("LDI");  // ldi
                case (IdInstrucao.TEI):
                    return ("TEI");  // tei
                case (IdInstrucao.SEQ):
                    return ("SEQ");  // seq

                case (IdInstrucao.CHP):
                    return ("CHP");  // psh
                case (IdInstrucao.CHF):
                    return ("CHF");  // pop

                case (IdInstrucao.LGH):
                    return ("LGH");  // low
                case (IdInstrucao.LGN):
                    return ("LGN");  // neg
                case (IdInstrucao.LGV):
                    return ("LGV");  // lvr

                case (IdInstrucao.ECR):
                    return ("ECR");  // ecr
                case (IdInstrucao.LTR):
                    return ("LTR");  // ltr
                case (IdInstrucao.LAI):
                    return ("LAI");  // lai

                case (IdInstrucao.ECH):
                    return ("ECH");  // ech

                case (IdInstrucao.LTH):
                    return ("LTH");  // lth

                case (IdInstrucao.LAH):
                    return ("LAH");  // lah

                default:
                    return ("");
            }
        }

        /// <summary>
        /// Representação em string da instrução.
        /// </summary>
        /// <returns>Nome de identificação</returns>
        public override string ToString()
        {
            // Delegates to the static label table; GetIdFromString relies on the same table for
            // the reverse lookup.
            return ToString(m_idInstrucao);
        }

        /// <summary>
        /// Representação em string da instrução.
        /// </summary>
        /// <param name="id">Id da instrução.</param>
        /// <returns>Nome de identificação</returns>
        public static string ToString(IdInstrucao id)
        {
            // Labels for display. Some instructions are drawn as bracket or parenthesis symbols,
            // and conversions and comparisons use longer words such as Bin/Dec or IGUAL. Every
            // declared id must keep a distinct, non-empty label, because GetIdFromString returns
            // the first id whose label matches and IsIdValido treats an empty label as unknown.
            switch (id)
            {
                case (IdInstrucao.SPC):
                    return ("- - - - - - - -");  // (spc)
                case (IdInstrucao.RNA):
                    return ("-[ ]-");  // ran
                case (IdInstrucao.RNF):
                    return ("-[/]-");  // rnf
                case (IdInstrucao.BOB):
                    return ("-( )-");  // bob
                case (IdInstrucao.SLT):
                    return ("-(S)-");  // slt
                case (IdInstrucao.BBL):
                    return ("-(L)-");  // bbl
                case (IdInstrucao.BBD):
                    return ("-(D)-");  // bbd
                case (IdInstrucao.PLS):
                    return ("PLS");  // pls
                case (IdInstrucao.RM):
                    // The same padded "RM " text as in ToASCII, so a lookup through
                    // GetIdFromString must include the space to find RM.
                    return ("RM ");  // rm
                case (IdInstrucao.FRM):
                    return ("FRM");  // frm

                case (IdInstrucao.MOV):
                    return ("MOV");  // mov
                case (IdInstrucao.MOP):
                    return ("MOP");  // mop
                case (IdInstrucao.MOB):
                    return ("MOB");  // mob
                case (IdInstrucao.MOT):
                    return ("MOT");  // mot
                case (IdInstrucao.MES):
                    return ("MES");  // mes
                case (IdInstrucao.AES):
                    return ("AES");  // aes
                case (IdInstrucao.CES):
                    return ("CES");  // ces
                case (IdInstrucao.CAB):
                    return ("CAB");  // cab

                case (IdInstrucao.SOM):
                    return ("SOM");  // som
                case (IdInstrucao.SUB):
                    return ("SUB");  // sub
                case (IdInstrucao.MUL):
                    return ("MUL");  // mul
                case (IdInstrucao.DIV):
                    return ("DIV");  // div
                case (IdInstrucao.AND):
                    return ("AND");  // and
                case (IdInstrucao.OR):
                    return ("OR ");  // or
                case (IdInstrucao.XOR):
                    return ("XOR");  // xor
                case (IdInstrucao.CNT):
                    // This label differs from the ToASCII code, so "CON" finds CNT in
                    // GetIdFromString while "CNT" does not.
                    return ("CON");  // cnt
                case (IdInstrucao.COB):
                    return ("COB");  // cob
                case (IdInstrucao.TEE):
                    return ("TEE");  // tee
                case (IdInstrucao.TED):
                    return ("TED");  // ted

                case (IdInstrucao.B_D):
                    return ("Bin/Dec");  // b_d
                case (IdInstrucao.D_B):
                    return ("Dec/Bin");  // d_b
                case (IdInstrucao.A_D):
                    return ("Ana/Dig");  // a_d
                case (IdInstrucao.D_A):
                    return ("Dig/Ana");  // d_a

                case (IdInstrucao.CAR):
                    return ("CAR");  // car
                case (IdInstrucao.IGU):
                    return ("IGUAL");  // igu
                case (IdInstrucao.MEN):
                    return ("MENOR");  // men
                case (IdInstrucao.MAI):
                    return ("MAIOR");  // mai

                case (IdInstrucao.LDI):
                    return ("LDI");  // ldi
                case (IdInstrucao.TEI):
                    return ("TEI");  // tei
                case (IdInstrucao.SEQ):
                    return ("SEQ");  // seq

                case (IdInstrucao.CHP):
                    return ("CHP");  // psh
                case (IdInstrucao.CHF):
                    return ("CHF");  // pop

                case (IdInstrucao.LGH):
                    return ("LGH");  // low
                case (IdInstrucao.LGN):
                    // Shown as NEG here although ToASCII gives LGN, so the lookup text for this id
                    // is "NEG".
                    return ("NEG");  // neg
                case (IdInstrucao.LGV):
                    return ("LGV");  // lvr

                case (IdInstrucao.ECR):
                    return ("ECR");  // ecr
                case (IdInstrucao.LTR):
                    return ("LTR");  // ltr
                case (IdInstrucao.LAI):
                    return ("LAI");  // lai

                case (IdInstrucao.ECH):
                    return ("ECH");  // ech

                case (IdInstrucao.LTH):
                    return ("LTH");  // lth

                case (IdInstrucao.LAH):
                    return ("LAH");  // lah

                default:
                    return ("");
            }
        }

        /// <summary>
        /// Obtem ID de uma string.
        /// </summary>
        /// <param name="strId">String representativa</param>
        /// <returns>Id da instrução.</returns>
        public IdInstrucao GetIdFromString(String strId)
        {
            // Compares against ToString labels, not ToASCII codes, with exact, case-sensitive
            // string equality. Enum.GetValues yields the declared members in ascending value
            // order, so if two labels ever matched, the lower-valued id would win.
            foreach (IdInstrucao id
                in Enum.GetValues(typeof(IdInstrucao)))
            {
                if (ToString(id) == strId)
                    return (id);
            }

            // Any text with no matching label, including null or an empty string, falls back to
            // SPC. That is the same result as passing SPC's own dashed label, so the return value
            // alone does not tell a miss from a real SPC.
            return (IdInstrucao.SPC);
        }

        /// <summary>
        /// Verifica se um ID está na lista de Ids válidos.
        /// </summary>
        /// <param name="id">Id a ser verificado.</param>
        /// <returns>True caso seja uma instrução existente.</returns>
        public bool IsIdValido(IdInstrucao id)
        {
            // SPC is excluded here because its label is non-empty and would otherwise pass the
            // check below.
            if (id == IdInstrucao.SPC)
                return false;

            // Every declared member except SPC has a non-empty label. This line therefore returns
            // false only for integers cast to IdInstrucao that the enum does not declare, for
            // example (IdInstrucao)19, which sits between FRM = 18 and MOV = 20.
            return ToString(id) != "";
        }

        /// <summary>
        /// Obtem o Id da instrução.
        /// </summary>
        /// <returns>Id da instrução.</returns>
        public IdInstrucao GetIdInst()
        {
            return m_idInstrucao;
        }

        /// <summary>
        /// Id da instrução a ser criada.
        /// </summary>
        public enum IdInstrucao
        {
            // 0x0
            SPC = 0,  // spc

            // 0x1
            RNA = 10,  // ran
            RNF = 11,  // rnf
            BOB = 12,  // bob
            SLT = 13,  // slt
            BBL = 14,  // bbl
            BBD = 15,  // bbd
            PLS = 16,  // pls
            RM = 17,  // rm
            FRM = 18,  // frm

            // 0x2
            MOV = 20,  // mov
            MOP = 21,  // mop
            MOB = 22,  // mob
            MOT = 23,  // mot
            MES = 24,  // mes
            AES = 25,  // aes
            CES = 26,  // ces
            CAB = 27,  // cab

            // 0x3
            SOM = 30,  // som
            SUB = 31,  // sub
            MUL = 32,  // mul
            DIV = 33,  // div
            AND = 34,  // and
            OR = 35,  // or
            XOR = 36,  // xor

            // 0x4
            CNT = 40,  // cnt
            COB = 41,  // cob
            TEE = 42,  // tee
            TED = 43,  // ted

            // 0x5
            B_D = 50,  // b_d
            D_B = 51,  // d_b
            A_D = 52,  // a_d
            D_A = 53,  // d_a

            // 0x6
            CAR = 60,  // car
            IGU = 61,  // igu
            MEN = 62,  // men
            MAI = 63,  // mai

            // 0x7
            LDI = 70,  // ldi
            TEI = 71,  // tei
            SEQ = 72,  // seq

            // 0x8
            CHP = 80,  // psh
            CHF = 81,  // pop

            // 0x9
            LGH = 90,  // low
            LGN = 91,  // neg
            LGV = 92,  // lvr

            // 0xA
            ECR = 100,  // ecr
            LTR = 101,  // ltr
            LAI = 102,  // lai
            ECH = 103,  // ech
            LTH = 104,  // lth
            LAH = 105,  // lah
        };

        /// <summary>
        /// Define quantas linhas adicionais a instrução ocupa.
        /// </summary>
        /// <returns>Quantidade de linhas adicionais da instrução.</returns>
        public int GetQtdLin()
        {
            // Counts rows beyond the first, so the instruction's grid has GetQtdLin() + 1 rows,
            // and that figure is the row stride used by GetNParamLinCol. For example, RNA returns
            // 0 (one row), MOV returns 1 (two rows) and MOB returns 2 (three rows). Every declared
            // id is listed, so the default applies only to undeclared values.
            switch (m_idInstrucao)
            {
                case (IdInstrucao.SPC):
                case (IdInstrucao.RNA):
                case (IdInstrucao.RNF):
                case (IdInstrucao.BOB):
                case (IdInstrucao.SLT):
                case (IdInstrucao.BBL):
                case (IdInstrucao.BBD):
                case (IdInstrucao.PLS):
                case (IdInstrucao.RM):
                case (IdInstrucao.FRM):
                case (IdInstrucao.CAR):
                case (IdInstrucao.IGU):
                case (IdInstrucao.MEN):
                case (IdInstrucao.MAI):
                case (IdInstrucao.LGH):
                case (IdInstrucao.LGN):
                case (IdInstrucao.LGV):
                case (IdInstrucao.LAI):
                case (IdInstrucao.LAH):
                    return 0;
                case (IdInstrucao.MOV):
                case (IdInstrucao.MOP):
                case (IdInstrucao.AES):
                case (IdInstrucao.CES):
                case (IdInstrucao.DIV):
                case (IdInstrucao.CNT):
                case (IdInstrucao.TEE):
                case (IdInstrucao.TED):
                case (IdInstrucao.B_D):
                case (IdInstrucao.D_B):
                case (IdInstrucao.A_D):
                case (IdInstrucao.D_A):
                case (IdInstrucao.SEQ):
                case (IdInstrucao.CHP):
                case (IdInstrucao.ECR):
                case (IdInstrucao.LTR):
                case (IdInstrucao.ECH):
                case (IdInstrucao.LTH):
                    return 1;
                case (IdInstrucao.MOB):
                case (IdInstrucao.MOT):
                case (IdInstrucao.MES):
                case (IdInstrucao.CAB):
                case (IdInstrucao.SOM):
                case (IdInstrucao.SUB):
                case (IdInstrucao.MUL):
                case (IdInstrucao.AND):
                case (IdInstrucao.OR):
                case (IdInstrucao.XOR):
                case (IdInstrucao.COB):
                case (IdInstrucao.LDI):
                case (IdInstrucao.TEI):
                case (IdInstrucao.CHF):
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Define quantas colunas adicionais a instrução ocupa.
        /// </summary>
        /// <returns>Quantidade de colunas adicionais da instrução.</returns>
        public int GetQtdCol()
        {
            // Counts columns beyond the first, so the grid is (GetQtdLin() + 1) by (GetQtdCol() +
            // 1). For example, DIV is 2 by 2, four cells matching its four parameters, and CHF is
            // 3 by 2, six cells matching its six. GetLigacaoVertical and SetLigacaoVertical treat
            // this column as the one that holds the vertical-link flags.
            switch (m_idInstrucao)
            {
                case (IdInstrucao.SPC):
                case (IdInstrucao.RNA):
                case (IdInstrucao.RNF):
                case (IdInstrucao.BOB):
                case (IdInstrucao.SLT):
                case (IdInstrucao.BBL):
                case (IdInstrucao.BBD):
                case (IdInstrucao.PLS):
                case (IdInstrucao.RM):
                case (IdInstrucao.FRM):
                case (IdInstrucao.MOV):
                case (IdInstrucao.MOP):
                case (IdInstrucao.MOT):
                case (IdInstrucao.MES):
                case (IdInstrucao.AES):
                case (IdInstrucao.CES):
                case (IdInstrucao.CAB):
                case (IdInstrucao.SOM):
                case (IdInstrucao.SUB):
                case (IdInstrucao.MUL):
                case (IdInstrucao.AND):
                case (IdInstrucao.OR):
                case (IdInstrucao.XOR):
                case (IdInstrucao.CNT):
                case (IdInstrucao.COB):
                case (IdInstrucao.TEE):
                case (IdInstrucao.TED):
                case (IdInstrucao.B_D):
                case (IdInstrucao.D_B):
                case (IdInstrucao.A_D):
                case (IdInstrucao.D_A):
                case (IdInstrucao.CAR):
                case (IdInstrucao.IGU):
                case (IdInstrucao.MEN):
                case (IdInstrucao.MAI):
                case (IdInstrucao.LDI):
                case (IdInstrucao.TEI):
                case (IdInstrucao.CHP):
                case (IdInstrucao.LGH):
                case (IdInstrucao.LGN):
                case (IdInstrucao.LGV):
                case (IdInstrucao.LAI):
                case (IdInstrucao.LAH):
                    return 0;
                case (IdInstrucao.MOB):
                case (IdInstrucao.DIV):
                case (IdInstrucao.SEQ):
                case (IdInstrucao.CHF):
                case (IdInstrucao.ECR):
                case (IdInstrucao.LTR):
                case (IdInstrucao.ECH):
                case (IdInstrucao.LTH):
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Define quantos parametros a instrução possui, exceto por dispositivos
        /// que estão posicionados para indicar linha e coluna.
        /// Exemplo: LGH, LGN, LAI e LAH na versão atual possuem o parametro linha,
        /// que não é representado na string de ASCII.
        /// </summary>
        /// <returns>Retorna a quantidade de parametros apenas do tipo simples.
        /// </returns>
        public int GetQtdParametrosSimples()
        {
            // ConsistirInstrucao checks only the first n slots, where n is the value returned
            // here. It starts from GetQtdParametros and drops the trailing slots that do not hold
            // simple operands. For example, CHF has 6 parameters and 4 simple ones, CHP has 2 and
            // 1, and ECR has 4 and 3. SPC, RM, FRM, LGH, LGN, LAI and LAH report 0 although each
            // has one parameter.
            switch (m_idInstrucao)
            {
                case (IdInstrucao.SPC):
                case (IdInstrucao.RM):
                case (IdInstrucao.FRM):
                    return 0;

                // CAB keeps two of its three slots; its slot 2 is also the one getOperAcesso marks
                // as undefined.
                case (IdInstrucao.CAB):
                    return GetQtdParametros() - 1;

                case (IdInstrucao.CHF):
                    // CHF keeps slots 0 to 3 of its six for checking.
                    return GetQtdParametros() - 2;

                case (IdInstrucao.CHP):
                case (IdInstrucao.ECR):
                case (IdInstrucao.LTR):
                case (IdInstrucao.ECH):
                case (IdInstrucao.LTH):
                    return GetQtdParametros() - 1;

                case (IdInstrucao.LGH):
                case (IdInstrucao.LGN):
                case (IdInstrucao.LAI):
                case (IdInstrucao.LAH):
                    return 0;

                default:
                    return GetQtdParametros();
            }
        }

        /// <summary>
        /// Define quantos parametros a instrução possui.
        /// </summary>
        /// <returns>Retorna a quantidade de parametros do objeto.
        /// Exemplo: instruções como LGH, LGN, LAI e LAH na versão atual (ano de 2013),
        /// todas utilizam um parametro referente a linha,
        /// logo os numeros abaixo estão referentes a quantidade total de parametros</returns>
        public int GetQtdParametros()
        {
            // This total is used by the constructor to decide how many slots get an empty operand,
            // and it bounds the cross-reference and substitution loops. No value may exceed
            // QTD_MAX_PARAM (6), or the constructor's loop would index past the operand array and
            // throw. LGV has no parameters at all.
            switch (m_idInstrucao)
            {
                case (IdInstrucao.LGV):
                    return 0;
                case (IdInstrucao.SPC):
                case (IdInstrucao.RNA):
                case (IdInstrucao.RNF):
                case (IdInstrucao.BOB):
                case (IdInstrucao.SLT):
                case (IdInstrucao.BBL):
                case (IdInstrucao.BBD):
                case (IdInstrucao.PLS):
                case (IdInstrucao.RM):
                case (IdInstrucao.FRM):
                case (IdInstrucao.CAR):
                case (IdInstrucao.IGU):
                case (IdInstrucao.MEN):
                case (IdInstrucao.MAI):
                case (IdInstrucao.LGH):
                case (IdInstrucao.LGN):
                case (IdInstrucao.LAI):
                case (IdInstrucao.LAH):
                    return 1;
                case (IdInstrucao.MOV):
                case (IdInstrucao.MOP):
                case (IdInstrucao.AES):
                case (IdInstrucao.CES):
                case (IdInstrucao.CNT):
                case (IdInstrucao.TEE):
                case (IdInstrucao.TED):
                case (IdInstrucao.B_D):
                case (IdInstrucao.D_B):
                case (IdInstrucao.A_D):
                case (IdInstrucao.D_A):
                case (IdInstrucao.CHP):
                    return 2;
                case (IdInstrucao.MOT):
                case (IdInstrucao.MES):
                case (IdInstrucao.CAB):
                case (IdInstrucao.SOM):
                case (IdInstrucao.SUB):
                case (IdInstrucao.MUL):
                case (IdInstrucao.AND):
                case (IdInstrucao.OR):
                case (IdInstrucao.XOR):
                case (IdInstrucao.COB):
                case (IdInstrucao.LDI):
                case (IdInstrucao.TEI):
                    return 3;
                case (IdInstrucao.DIV):
                case (IdInstrucao.SEQ):
                case (IdInstrucao.ECR):
                case (IdInstrucao.LTR):
                case (IdInstrucao.ECH):
                case (IdInstrucao.LTH):
                    return 4;
                case (IdInstrucao.MOB):
                    return 5;
                case (IdInstrucao.CHF):
                    return 6;
            }

            // Every declared id has a case above, so only undeclared integer values reach this
            // line.
            return 0;
        }

        /// <summary>
        /// Obtem o numero de parametros a partir da linha e da coluna da instrução
        /// </summary>
        /// <param name="posicaoRung">Posição do rung </param>
        /// <returns> Número do parametro</returns>
        public int GetNParamLinCol(KPosicao posicaoRung)
        {
            // Unpacks the rung position into its line and column and uses the integer overload, so
            // both overloads give the same numbering.
            return (this.GetNParamLinCol(posicaoRung.Linha, posicaoRung.Coluna));
        }

        /// <summary>
        /// Obtem o numero de parametros a partir da linha e da coluna da instrução
        /// </summary>
        /// <param name="iLinha">Posição da linha na instrução</param>
        /// <param name="iColuna">Posição da coluna na instrução</param>
        /// <returns> Número do parametro</returns>
        public int GetNParamLinCol(int iLinha, int iColuna)
        {
            return ((GetQtdLin() + 1) * iColuna + iLinha);
        }

        /// <summary>
        /// Devolve a quantidade de variáveis que a instrução grava
        /// </summary>
        /// <returns>Quantidade de variáveis gravadas</returns>
        public int GetOutputs()
        {
            // Write counts are their own table and are not derived from the parameter counts; for
            // example, MOB has 5 parameters but reports 7 here. Every declared id is listed, and
            // SPC and LGV report 0.
            switch (m_idInstrucao)
            {
                case (IdInstrucao.SPC):
                case (IdInstrucao.LGV):
                    return 0;
                case (IdInstrucao.RNA):
                case (IdInstrucao.RNF):
                case (IdInstrucao.BOB):
                case (IdInstrucao.SLT):
                case (IdInstrucao.BBL):
                case (IdInstrucao.BBD):
                case (IdInstrucao.PLS):
                case (IdInstrucao.RM):
                case (IdInstrucao.FRM):
                case (IdInstrucao.MOV):
                case (IdInstrucao.MOP):
                case (IdInstrucao.AES):
                case (IdInstrucao.AND):
                case (IdInstrucao.OR):
                case (IdInstrucao.XOR):
                case (IdInstrucao.B_D):
                case (IdInstrucao.D_B):
                case (IdInstrucao.CAR):
                case (IdInstrucao.IGU):
                case (IdInstrucao.MEN):
                case (IdInstrucao.MAI):
                case (IdInstrucao.CHP):
                case (IdInstrucao.LGH):
                case (IdInstrucao.LGN):
                case (IdInstrucao.LAI):
                case (IdInstrucao.LAH):
                    return 1;
                case (IdInstrucao.CES):
                case (IdInstrucao.SOM):
                case (IdInstrucao.MUL):
                case (IdInstrucao.DIV):
                case (IdInstrucao.CNT):
                case (IdInstrucao.TEE):
                case (IdInstrucao.TED):
                case (IdInstrucao.A_D):
                case (IdInstrucao.D_A):
                case (IdInstrucao.ECR):
                case (IdInstrucao.LTR):
                case (IdInstrucao.ECH):
                case (IdInstrucao.LTH):
                    return 3;
                case (IdInstrucao.MOB):
                case (IdInstrucao.MOT):
                case (IdInstrucao.MES):
                case (IdInstrucao.CAB):
                case (IdInstrucao.SUB):
                case (IdInstrucao.COB):
                case (IdInstrucao.LDI):
                case (IdInstrucao.TEI):
                case (IdInstrucao.SEQ):
                case (IdInstrucao.CHF):
                    return 7;
            }

            return 0;
        }

        /// <summary>
        /// Devolve a quantidade de variáveis que a instrução lê
        /// </summary>
        /// <returns>Quantidade de variáveis lidas</returns>
        public int GetInputs()
        {
            // Read counts come from a separate table, parallel to GetOutputs. Most ids read 1
            // variable; CNT, TEE, TED, D_A, LDI and SEQ read 3; COB and CHF read 7. SPC and LGV
            // read none, and only undeclared values reach the final 0.
            switch (m_idInstrucao)
            {
                case (IdInstrucao.SPC):
                case (IdInstrucao.LGV):
                    return 0;
                case (IdInstrucao.RNA):
                case (IdInstrucao.RNF):
                case (IdInstrucao.BOB):
                case (IdInstrucao.SLT):
                case (IdInstrucao.BBL):
                case (IdInstrucao.BBD):
                case (IdInstrucao.PLS):
                case (IdInstrucao.RM):
                case (IdInstrucao.FRM):
                case (IdInstrucao.MOV):
                case (IdInstrucao.MOP):
                case (IdInstrucao.MOB):
                case (IdInstrucao.MOT):
                case (IdInstrucao.MES):
                case (IdInstrucao.AES):
                case (IdInstrucao.CES):
                case (IdInstrucao.CAB):
                case (IdInstrucao.SOM):
                case (IdInstrucao.SUB):
                case (IdInstrucao.MUL):
                case (IdInstrucao.DIV):
                case (IdInstrucao.AND):
                case (IdInstrucao.OR):
                case (IdInstrucao.XOR):
                case (IdInstrucao.B_D):
                case (IdInstrucao.D_B):
                case (IdInstrucao.A_D):
                case (IdInstrucao.CAR):
                case (IdInstrucao.IGU):
                case (IdInstrucao.MEN):
                case (IdInstrucao.MAI):
                case (IdInstrucao.TEI):
                case (IdInstrucao.CHP):
                case (IdInstrucao.LGH):
                case (IdInstrucao.LGN):
                case (IdInstrucao.ECR):
                case (IdInstrucao.LTR):
                case (IdInstrucao.LAI):
                case (IdInstrucao.ECH):
                case (IdInstrucao.LTH):
                case (IdInstrucao.LAH):
                    return 1;
                case (IdInstrucao.CNT):
                case (IdInstrucao.TEE):
                case (IdInstrucao.TED):
                case (IdInstrucao.D_A):
                case (IdInstrucao.LDI):
                case (IdInstrucao.SEQ):
                    return 3;
                case (IdInstrucao.COB):
                case (IdInstrucao.CHF):
                    return 7;
            }

            return 0;
        }

        /// <summary>
        /// Obtem o valor do parametro.
        /// </summary>
        /// <param name="iNumParam">Número do parametro a ser devolvido.</param>
        /// <returns>Valor do parametro.</returns>
        public Drabevex.KDrabevex GetOperInst(int iNumParam)
        {
            // Returns a clone rather than the stored object, so the caller's result is a separate
            // instance from the slot content. Slots beyond GetQtdParametros were never filled and
            // give null. An index outside 0 to 5 throws IndexOutOfRangeException from the array
            // access.
            if (m_opAParam[iNumParam] != null)
                return m_opAParam[iNumParam].Clone();
            else
                return (null);
        }

        /// <summary>
        /// Verifica se a instrução tem algum acesso indireto.
        /// </summary>
        /// <returns>True se possui acesso indireto</returns>
        public bool TemAcessoIndireto()
        {
            return false;
        }

        /// <summary>
        /// Verifica se um parametro é de determinado tipo.
        /// </summary>
        /// <param name="tipo">Tipo de drabevex que se deseja verificar</param>
        /// <returns>True se o tipo passado como parametro existe na instrução</returns>
        public bool TemParamTipo(Drabevex.KDrabevex.TipoDrabevex tipo)
        {
            return false;
        }

        /// <summary>
        /// Informa o tempo de execução estimado em segundos.
        /// </summary>
        /// <returns>O tempo de execução em segundos</returns>
        public float GetTempoExecucao()
        {
            return 0.0f;
        }

        // -------------------------------------

        /// <summary>
        /// Array com os parametros da instrução.
        /// </summary>
        protected Drabevex.KDrabevex[] m_opAParam
            = new Drabevex.KDrabevex[QTD_MAX_PARAM];

        /// <summary>
        /// Array com os booleanos de ligações paralelas no topo das instruções.
        /// </summary>
        protected bool[] m_ALigVertical = new bool[QTD_MAX_PARAM];

        // -------------------------------------

        /// <summary>
        /// Define parametros específicos para uma instrução.
        /// </summary>
        /// <param name="iNumParam">Número do parametro a ser alterado.</param>
        /// <param name="op">Drabevex do parametro a ser alterado.</param>
        /// <returns>True caso seja bem sucedido.</returns>
        public virtual bool SetOperInst(int iNumParam, Drabevex.KDrabevex op)
        {
            // Stores the object passed in as is, without cloning it, unlike GetOperInst, which
            // hands out clones. Later changes the caller makes to that object therefore show in
            // this instruction. An index outside 0 to 5 throws from the array access before
            // anything is stored.
            m_opAParam[iNumParam] = op;

            return (true);
        }

        /// <summary>
        /// Define ligação vertical para o parâmetro da instrução.
        /// </summary>
        /// <param name="iNumParam">Número do parâmetro da estrutura.</param>
        /// <param name="isVertical">True caso tenha ligação vertical</param>
        public void SetLigVerticalInst(int iNumParam, bool isVertical)
        {
            // The index is a parameter number as produced by GetNParamLinCol, not a line. Callers
            // holding only a line use SetLigacaoVertical, which picks the last column for them.
            m_ALigVertical[iNumParam] = isVertical;
        }

        /// <summary>
        /// Verifica se no parâmetro da instrução existe a ligação vertical.
        /// </summary>
        /// <param name="iLinha">Linha do parâmetro</param>
        /// <param name="iColuna">Coluna do parâmetro</param>
        /// <returns>True se existir a ligação</returns>
        public bool GetLigVerticalInst(int iLinha, int iColuna)
        {
            return GetLigVerticalInst(GetNParamLinCol(iLinha, iColuna));
        }

        /// <summary>
        /// Verifica se no parâmetro da instrução existe a ligação vertical.
        /// </summary>
        /// <param name="iNumParam">Número do parâmetro da estrutura</param>
        /// <returns>True se existir a ligação</returns>
        public bool GetLigVerticalInst(int iNumParam)
        {
            // Flags start as false from array creation, so a slot never set reads false.
            return m_ALigVertical[iNumParam];
        }

        /// <summary>
        /// Verifica se realmente existe uma ligação vertical
        /// Somente para as instruções com a coluna máxima e não tendo drabevex
        /// Exemplo: Uma instrução RNA sempre possui no máximo 2 colunas, portanto somente na coluna 2,
        /// terá a instrução com a possibilidade de ter a lógica. (não tendo drabevex).
        /// Instruções como LGN, LAI, possui somente a linha, portanto para o detector, essas instruções em uma coluna são consideradas
        /// como o máximo de colunas de uma instrução
        /// </summary>
        /// <param name="iLinha">Linha do operador</param>
        /// <returns>True se existir</returns>
        public bool GetLigacaoVertical(int iLinha)
        {
            return (GetLigVerticalInst(GetNParamLinCol(iLinha, GetQtdCol())));
        }

        /// <summary>
        /// Define que possui a ligação vertical no operador.
        /// </summary>
        /// <param name="iLinha">Linha do operador</param>
        /// <param name="isLigado">True se existir a ligação</param>
        public void SetLigacaoVertical(int iLinha, bool isLigado)
        {
            // Writes the same last-column slot that GetLigacaoVertical reads, so a value set for a
            // line reads back unchanged. The line must lie in 0 to GetQtdLin(); a larger line maps
            // to a slot outside the instruction's grid or past the six-element array.
            SetLigVerticalInst(GetNParamLinCol(iLinha, GetQtdCol()), isLigado);
        }

        // -------------------------------------

        /// <summary>
        /// Helper para XREF, faz acesso apenas a instrução atual, não faz o retorno
        /// para o rung ou para a estrutura.
        /// </summary>
        /// <param name="kXRefLista">Lista dos xrefs a serem preenchidos.</param>
        public virtual void XRefFull(KXRefLista kXRefLista)
        {
            // Produces at most one cross-reference entry per parameter slot and never looks at the
            // rung or structure around the instruction. Each entry carries a clone of the operand,
            // this instruction's id and the access type from getOperAcesso for that slot. For
            // example, SOM yields read, read and write entries for slots 0, 1 and 2.
            for (int i = 0; i < m_iQtdParam; i++)
            {
                KXrefUnitLadder xRefLadderUnit = new KXrefUnitLadder();

                //Passa a lógica -1 para a coluna "Valor Lógico", para indicar que não tem lógica.
                xRefLadderUnit.SetLogica(-1);

                // Operands of type toValTotal add no entry; the KXrefUnitLadder built for them at
                // the top of the loop is simply dropped.
                if (m_opAParam[i].GetTipo() != Drabevex.KDrabevex.TipoDrabevex.AL_NOP)
                {
                    xRefLadderUnit.SetFaixaDrabevex(m_opAParam[i].Clone());
                    xRefLadderUnit.SetInstrucao(GetIdInst());
                    // The access depends on the slot index i as well as the id, so the loop order
                    // must match the parameter numbering used by getOperAcesso.
                    KXRefUnit.TipoAcesso taTipo = getOperAcesso(i);
                    xRefLadderUnit.SetTipoAcesso(taTipo);

                    kXRefLista.Add(xRefLadderUnit);
                }
            }
        }

        /// <summary>
        /// Substitui ocorrencias de campos que podem ser substituidos no drabevex.
        /// </summary>
        /// <param name="opcoes">Opções para substituição</param>
        public virtual void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            // Applies the substitution to the stored operand objects themselves, not through
            // SetOperInst. Operands of type toValTotal are skipped, as in XRefFull.
            for (int i = 0; i < m_iQtdParam; i++)
            {
                if (m_opAParam[i].GetTipo() != Drabevex.KDrabevex.TipoDrabevex.AL_NOP)
                {
                    m_opAParam[i].Substituir(opcoes);
                }
            }
        }

        /// <summary>
        /// Devolve determinado tipo de acesso para um drabevex.
        /// </summary>
        /// <param name="iParam">Pasametro a ser lido.</param>
        /// <returns>Tipo de acesso.</returns>
        protected KXRefUnit.TipoAcesso getOperAcesso(int iParam)
        {
            // The result depends on both the id and the slot index. Ids not named in this switch
            // report undefined for every slot; examples are MES, LDI, TEI, SEQ, RM, FRM, SPC and
            // the LGH, LGN, LGV, LAI and LAH ids.
            switch (m_idInstrucao)
            {
                // These ids are reported as read, whatever the slot; CHP has two slots and both
                // count as read.
                case (IdInstrucao.RNA):
                case (IdInstrucao.RNF):
                case (IdInstrucao.SLT):
                case (IdInstrucao.CAR):
                case (IdInstrucao.IGU):
                case (IdInstrucao.MEN):
                case (IdInstrucao.MAI):
                case (IdInstrucao.CHP):
                    return (KXRefUnit.TipoAcesso.taAcessoLeitura);

                // These ids are reported as written for any slot index, even though each has a
                // single parameter.
                case (IdInstrucao.BOB):
                case (IdInstrucao.BBL):
                case (IdInstrucao.BBD):
                case (IdInstrucao.PLS):
                    return (KXRefUnit.TipoAcesso.taAcessoEscrita);

                case (IdInstrucao.MOV):
                case (IdInstrucao.MOP):
                case (IdInstrucao.CES):
                case (IdInstrucao.CNT):
                case (IdInstrucao.COB):
                case (IdInstrucao.TEE):
                case (IdInstrucao.TED):
                case (IdInstrucao.B_D):
                case (IdInstrucao.D_B):
                case (IdInstrucao.A_D):
                case (IdInstrucao.D_A):
                    // Slot 0 is read and every later slot is written. MOV, with two slots, gives
                    // read then write; COB, with three, gives read, write, write.
                    if (iParam == 0)
                        return (KXRefUnit.TipoAcesso.taAcessoLeitura);
                    else
                        return (KXRefUnit.TipoAcesso.taAcessoEscrita);

                case (IdInstrucao.MOT):
                case (IdInstrucao.SOM):
                case (IdInstrucao.SUB):
                case (IdInstrucao.MUL):
                case (IdInstrucao.DIV):
                case (IdInstrucao.AND):
                case (IdInstrucao.OR):
                case (IdInstrucao.XOR):
                    // Slots 0 and 1 are read and the rest are written. SOM, with three slots,
                    // gives read, read, write; DIV, with four, gives read, read, write, write.
                    if ((iParam == 0) || (iParam == 1))
                        return (KXRefUnit.TipoAcesso.taAcessoLeitura);
                    else
                        return (KXRefUnit.TipoAcesso.taAcessoEscrita);

                case (IdInstrucao.ECR):
                case (IdInstrucao.LTR):
                case (IdInstrucao.ECH):
                case (IdInstrucao.LTH):
                    // These four-slot ids give read, read, write, then undefined for slot 3. Slot
                    // 3 is the trailing slot that GetQtdParametrosSimples leaves out of syntax
                    // checking.
                    if ((iParam == 0) || (iParam == 1))
                        return (KXRefUnit.TipoAcesso.taAcessoLeitura);
                    else if (iParam == 2)
                        return (KXRefUnit.TipoAcesso.taAcessoEscrita);
                    else
                        return (KXRefUnit.TipoAcesso.taAcessoIndefinido);

                case (IdInstrucao.CAB):
                    // CAB reverses the usual order: slot 0 is written, slot 1 is read and slot 2
                    // is undefined.
                    if (iParam == 0)
                        return (KXRefUnit.TipoAcesso.taAcessoEscrita);
                    else if (iParam == 1)
                        return (KXRefUnit.TipoAcesso.taAcessoLeitura);
                    else
                        return (KXRefUnit.TipoAcesso.taAcessoIndefinido);

                case (IdInstrucao.MOB):
                    // MOB's five slots give read, read, write, write, read, so only slots 2 and 3
                    // count as written.
                    if ((iParam == 0) || (iParam == 1) || (iParam == 4))
                        return (KXRefUnit.TipoAcesso.taAcessoLeitura);
                    else
                        return (KXRefUnit.TipoAcesso.taAcessoEscrita);

                // The opposite of the MOV group: slot 0 is written and every later slot is read.
                case (IdInstrucao.AES):
                    if (iParam == 0)
                        return (KXRefUnit.TipoAcesso.taAcessoEscrita);
                    else
                        return (KXRefUnit.TipoAcesso.taAcessoLeitura);

                case (IdInstrucao.CHF):
                    // Of CHF's six slots, only 1 and 2 are read; slots 0, 3, 4 and 5 report
                    // undefined.
                    if ((iParam == 1) || (iParam == 2))
                        return (KXRefUnit.TipoAcesso.taAcessoLeitura);
                    else
                        return (KXRefUnit.TipoAcesso.taAcessoIndefinido);

                default:
                    return (KXRefUnit.TipoAcesso.taAcessoIndefinido);
            }
        }

        /// <summary>
        /// Realiza uma cópia desse objeto para um outro cujo endereço é retornado.
        /// Obs: Função virtual, para que seja possível criar um objeto dependendo
        /// da instruçaõ derivada da classe KInstrucao.
        /// </summary>
        /// <returns>Retorna o endereço do novo objeto alocado para o Clone.</returns>
        public virtual KInstrucao Clone()
        {
            KInstrucao cloneInst;

            // MemberwiseClone keeps the runtime type and copies the id, the cached count and any
            // fields a derived class adds. The two arrays are then cloned, so SetOperInst or
            // SetLigVerticalInst on the copy leaves the original's slots unchanged. Each non-null
            // KDrabevex is cloned too, so the two instructions share no operand objects.
            cloneInst = (KInstrucao)this.MemberwiseClone();
            cloneInst.m_opAParam = (Drabevex.KDrabevex[])this.m_opAParam.Clone();
            for (int i = 0; i < m_opAParam.Length; i++)
                if (m_opAParam[i] != null) cloneInst.m_opAParam[i] = m_opAParam[i].Clone();
            cloneInst.m_ALigVertical = (bool[])this.m_ALigVertical.Clone();

            return (cloneInst);
        }

        /// <summary>
        /// Faz a verificação de todos os itens que foram incluídos na lista
        /// </summary>
        /// <param name="ocorrLista">Lista de ocorrências de verificação </param>
        public virtual void Verificar(Verificador.KListaDeOcorrVerificacao ocorrLista)
        {
        }

        /// <summary>
        /// Verifica se determinados parametros são validos/consistentes.
        /// </summary>
        /// <param name="listaListaConsitencias">Lista de lista de regras de
        /// consistencia sendo que existe uma lista para cada parametro.</param>
        /// <param name="listaParametros">Parametros a serem comparados</param>
        /// <returns>True caso seja consistente.</returns>
        protected virtual bool consistirParametros(ArrayList listaListaConsitencias,
            ArrayList listaParametros)
        {
            // Expects one rule list per parameter; a length mismatch returns false at once without
            // evaluating any rule.
            if (listaListaConsitencias.Count != listaParametros.Count)
                return (false);

            bool isConsistente = false;
            int iQtdParam = listaListaConsitencias.Count;
            // The length of the first rule list sets how many alternative syntaxes exist. Every
            // other list must hold at least that many rules, or the cast in the copy loop throws;
            // extra rules in longer lists are ignored. An empty outer list throws when index 0 is
            // read.
            int iQtdOperValidos = ((ArrayList)listaListaConsitencias[0]).Count;
            Drabevex.KConsisteDrabevex[,] regraConsistencia
                = new Drabevex.KConsisteDrabevex[iQtdOperValidos, iQtdParam];

            // Transposes the input into regraConsistencia[syntax, parameter], so each row j holds
            // one complete syntax, one rule per parameter, built from clones of the listed rules.
            for (int i = 0; i < iQtdParam; i++)
            {
                ArrayList listaConsitencias = (ArrayList)listaListaConsitencias[i];

                for (int j = 0; j < iQtdOperValidos; j++)
                {
                    regraConsistencia[j, i]
                        = ((Drabevex.KConsisteDrabevex)listaConsitencias[j]).Clone();
                }
            }

            isConsistente = false;
            // Accepts as soon as one row passes for every parameter. With two parameters and three
            // syntaxes, if row 0 fails on parameter 1 and row 1 passes both, the method returns
            // true without trying row 2. The &= operator does not short-circuit, so
            // ConsisteDrabevex still runs for each parameter of a row after one has failed. With
            // zero syntaxes the loop never runs and the result stays false.
            for (int j = 0; j < iQtdOperValidos; j++)
            {
                isConsistente = true;
                for (int i = 0; i < iQtdParam; i++)
                {
                    isConsistente
                        &= regraConsistencia[j, i].ConsisteDrabevex(
                        (Drabevex.KDrabevex)listaParametros[i]);
                }

                if (isConsistente)
                    break;
            }

            return (isConsistente);
        }

        /// <summary>
        /// Looks up the rules registered for this id and checks the first GetQtdParametrosSimples
        /// operands against them. For example, CAB passes two operand clones, so its syntax must
        /// supply exactly two rule lists or the count test returns false. A null from
        /// KSintaxeInstrucoes.GetSintaxe becomes an MToolException, so an id with no registered
        /// syntax throws instead of returning false.
        /// </summary>
        public virtual bool ConsistirInstrucao()
        {
            ArrayList listaListaConsitencias
                = KSintaxeInstrucoes.GetSintaxe(this.GetIdInst());

            if (listaListaConsitencias == null)
                throw new MToolException("Consistencia não encontrada.");

            ArrayList listaParametros = new ArrayList();

            // Operands are gathered through GetOperInst, so the rules evaluate clones and cannot
            // alter the stored operands through these references.
            for (int i = 0; i < this.GetQtdParametrosSimples(); i++)
                listaParametros.Add(this.GetOperInst(i));

            return (this.consistirParametros(listaListaConsitencias, listaParametros));
        }

        /// <summary>
        /// For each line of this instruction, copies the last-column vertical-link flag onto the
        /// same line of instrucaoDestino, which stores it in its own last column. For example,
        /// copying from DIV to SEQ (both 2 by 2) moves slots 2 and 3 to slots 2 and 3. Only
        /// last-column flags move; destination flags in other columns are left as they were.
        /// </summary>
        public void CopiarLigacoesVerticais(KInstrucao instrucaoDestino)
        {
            if (GetQtdLin() != instrucaoDestino.GetQtdLin()
                || GetQtdCol() != instrucaoDestino.GetQtdCol())
            {
                // The exception text names both ids so the mismatch can be traced from the message
                // alone.
                throw new ArgumentException(
                    string.Format("Instrução {0} não possui o mesmo tamanho da instrução {1}",
                    m_idInstrucao, instrucaoDestino.m_idInstrucao));
            }

            for (int i = 0; i < GetQtdLin() + 1; i++)
                instrucaoDestino.SetLigacaoVertical(i, GetLigacaoVertical(i));
        }
    }
}
