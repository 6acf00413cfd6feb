/*
 * Builds 80251 assembly text in a single StringBuilder. Each public Inserir method formats one
 * instruction, label or comment line and appends it, so the order of calls is the order of lines
 * in the output. Instruction lines are indented by four tabs and end in "\n". Labels start at
 * column zero, and comment lines start with ";; ", end in "\r\n" and usually follow an empty line.
 * Registrador wraps a Registradores251 value and turns a double-word or word register into the
 * names of its word or byte halves, as strings that can be passed as operands to the Inserir
 * methods. The class itself never removes text; callers read the result through CodigoGerado.
 */
namespace LinguagemST.CodigoIntermediarios
{
    using System;

    public class Processador80251
    {
        #region Declaração de Variáveis

        /// <summary>
        /// Single output buffer shared by every Inserir method. It is created once in the
        /// constructor and never replaced, so one Processador80251 instance produces one continuous
        /// listing.
        /// </summary>
        private System.Text.StringBuilder m_codigoGerado;

        #endregion

        #region Construtores

        public Processador80251()
        {
            m_codigoGerado = new System.Text.StringBuilder();
        }

#endregion

        #region Métodos privados

        /// <summary>
        /// Appends an empty line ending in "\r\n". The public comment methods call this first, so
        /// each commented source line stands apart from the instructions above it.
        /// </summary>
        void inserirLinhaBranca()
        {
            m_codigoGerado.Append("\r\n");
        }

        /// <summary>
        /// Chooses how a symbol appears in a comment. A constant shows only its EnderecoFormatado;
        /// anything else shows its full name followed by the address in brackets, e.g. NomeCompleto
        /// "X" and EnderecoFormatado "Y" give "X [ Y ]". A null symbol throws
        /// NullReferenceException at the EhConstante check.
        /// </summary>
        string definirFormatoImpressao(LinguagemST.Simbolos.Simbolo valorAtomico)
        {
            if ( valorAtomico.EhConstante )
                return string.Format("{0}", valorAtomico.EnderecoFormatado);
            else
                return string.Format("{0} [ {1} ]", valorAtomico.NomeCompleto, valorAtomico.EnderecoFormatado);
        }


        /// <summary>
        /// Writes ";; " plus the text and "\r\n", with no empty line before it. The
        /// instruction-comment methods use it after writing their own empty line.
        /// </summary>
        void inserirComentario(string strComentario)
        {
            m_codigoGerado.AppendFormat(";; {0}\r\n", strComentario);
        }

        /// <summary>
        /// Public form that always puts an empty line before the ";; " comment, so two calls in a
        /// row leave an empty line between the two comments.
        /// </summary>
        public void InserirComentario(string strComentario)
        {
            inserirLinhaBranca();
            m_codigoGerado.AppendFormat(";; {0}\r\n", strComentario);
        }


        /// <summary>
        /// Writes an empty line, then one comment holding the mnemonic and the three formatted
        /// symbols separated by tabs: three tabs after the mnemonic and two between operands. E.g.
        /// "ADD" with result R and operands A and B gives ";; ADD\t\t\tR\t\tA\t\tB", with each
        /// symbol rendered by definirFormatoImpressao. Every symbol must be non-null.
        /// </summary>
        public void InserirComentarioInstrucaoBin(string strInstrucao, LinguagemST.Simbolos.Simbolo result,
            LinguagemST.Simbolos.Simbolo oper1, LinguagemST.Simbolos.Simbolo oper2)
        {
            inserirLinhaBranca();

            inserirComentario(string.Format("{0}\t\t\t{1}\t\t{2}\t\t{3}", strInstrucao,
                this.definirFormatoImpressao(result),
                this.definirFormatoImpressao(oper1),
                this.definirFormatoImpressao(oper2)));
        }

        /// <summary>
        /// Two-operand variant of the binary comment, with the same layout as the three-operand
        /// form minus the last column.
        /// </summary>
        public void InserirComentarioInstrucaoBin(string strInstrucao,
            LinguagemST.Simbolos.Simbolo result, LinguagemST.Simbolos.Simbolo oper1)
        {
            inserirLinhaBranca();

            inserirComentario(string.Format("{0}\t\t\t{1}\t\t{2}", strInstrucao,
                this.definirFormatoImpressao(result),
                this.definirFormatoImpressao(oper1)));
        }

        /// <summary>
        /// Produces exactly the same text as the two-operand InserirComentarioInstrucaoBin; only
        /// the method name differs, so either choice gives the same listing.
        /// </summary>
        public void InserirComentarioInstrucaoUna(string strInstrucao,
            LinguagemST.Simbolos.Simbolo result, LinguagemST.Simbolos.Simbolo oper1)
        {
            inserirLinhaBranca();

            inserirComentario(string.Format("{0}\t\t\t{1}\t\t{2}", strInstrucao,
                this.definirFormatoImpressao(result),
                this.definirFormatoImpressao(oper1)));
        }

        /// <summary>
        /// Single-operand comment: the mnemonic, three tabs, then the one formatted symbol.
        /// </summary>
        public void InserirComentarioInstrucaoUna(string strInstrucao, LinguagemST.Simbolos.Simbolo oper1)
        {
            inserirLinhaBranca();

            inserirComentario(string.Format("{0}\t\t\t{1}", strInstrucao,
                this.definirFormatoImpressao(oper1)));
        }



        /// <summary>
        /// Every instruction passes through here. Four leading tabs put it in the instruction
        /// column, and the line ends in a bare "\n", not the "\r\n" used by comment lines.
        /// </summary>
        void inserirNoCodigo(string strCodigo)
        {
            m_codigoGerado.AppendFormat("\t\t\t\t{0}\n", strCodigo);
        }

        /// <summary>
        /// Writes text at column zero with a "\n" ending. Only InserirLabel uses it, which keeps
        /// labels apart from the tab-indented instructions.
        /// </summary>
        void inserirNoCodigoInicioLinha(string strCodigo)
        {
            m_codigoGerado.AppendFormat("{0}\n", strCodigo);
        }

        #endregion

        #region MACROS

        /// <summary>
        /// Each macro below pastes its arguments unchecked into a fixed template, with the mnemonic
        /// padded by spaces before the operand field. DB writes its argument as a data byte. An
        /// empty or null operand string yields an instruction with a blank operand rather than an
        /// error.
        /// </summary>
        public void InserirDB(string strByte) { inserirNoCodigo(string.Format("DB      {0}", strByte)); }

        /// <summary>
        /// Destination comes first and source second, joined by a comma with no space. E.g.
        /// InserirADD("WR4","WR6") appends "\t\t\t\tADD     WR4,WR6\n".
        /// </summary>
        public void InserirADD(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("ADD     {0},{1}", strDestino, strOrigem)); }
        public void InserirSUB(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("SUB     {0},{1}", strDestino, strOrigem)); }
        public void InserirCMP(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("CMP     {0},{1}", strDestino, strOrigem)); }

        /// <summary>
        /// This form writes "INC dest,src" with both strings exactly as given; the parameterless
        /// overload below always targets the accumulator A.
        /// </summary>
        public void InserirINC(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("INC     {0},{1}", strDestino, strOrigem)); }
        public void InserirINC() { inserirNoCodigo(string.Format("INC     A")); }

        public void InserirDEC(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("DEC     {0},{1}", strDestino, strOrigem)); }
        public void InserirDEC() { inserirNoCodigo(string.Format("DEC     A")); }

        public void InserirMUL(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("MUL     {0},{1}", strDestino, strOrigem)); }
        public void InserirDIV(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("DIV     {0},{1}", strDestino, strOrigem)); }


        public void InserirANL(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("ANL     {0},{1}", strDestino, strOrigem)); }
        public void InserirORL(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("ORL     {0},{1}", strDestino, strOrigem)); }
        public void InserirXRL(string strDestino, string strOrigem) { inserirNoCodigo(string.Format("XRL     {0},{1}", strDestino, strOrigem)); }
        /// <summary>
        /// Parameterless CLR and CPL act on the accumulator. The string overloads further down take
        /// a bit operand, and C# picks between them by whether an argument is passed.
        /// </summary>
        public void InserirCLR() { inserirNoCodigo(string.Format("CLR     A")); }
        public void InserirCPL() { inserirNoCodigo(string.Format("CPL     A")); }
        /// <summary>
        /// Complements only bit 0 of the accumulator (ACC.0) and leaves the other bits unchanged.
        /// </summary>
        public void InserirCPLBit0() { inserirNoCodigo(string.Format("CPL     ACC.0")); }

        public void InserirRL() { inserirNoCodigo(string.Format("RL      A")); }
        public void InserirRR() { inserirNoCodigo(string.Format("RR      A")); }

        /// <summary>
        /// Takes a single register name, such as Registrador.WR8.ToString(), and writes it as the
        /// only operand.
        /// </summary>
        public void InserirSLL(string strRegistrador) { inserirNoCodigo(string.Format("SLL     {0}",
            strRegistrador)); }
        public void InserirSRL(string strRegistrador) { inserirNoCodigo(string.Format("SRL     {0}",
            strRegistrador)); }

        public void InserirSWAP() { inserirNoCodigo(string.Format("SWAP    A")); }

        /// <summary>
        /// MOV, MOVH and MOVZ share the destination-then-source layout. Nothing here checks which
        /// register sizes fit together.
        /// </summary>
        public void InserirMOV(string strDestino, string strOrigem)
        { inserirNoCodigo(string.Format("MOV     {0},{1}", strDestino, strOrigem)); }

        public void InserirMOVH(string strDestino, string strOrigem)
        { inserirNoCodigo(string.Format("MOVH    {0},{1}", strDestino, strOrigem)); }

        public void InserirMOVZ(string strDestino, string strOrigem)
        { inserirNoCodigo(string.Format("MOVZ    {0},{1}", strDestino, strOrigem)); }

        /// <summary>
        /// PUSH and POP each take one operand. Because the stack is last-in first-out, pops must be
        /// emitted in the reverse order of the pushes to restore each register.
        /// </summary>
        public void InserirPUSH(string strReg)
        { inserirNoCodigo(string.Format("PUSH    {0}", strReg)); }

        public void InserirPOP(string strReg)
        { inserirNoCodigo(string.Format("POP     {0}", strReg)); }


        /// <summary>
        /// Bit forms of CLR, SETB and CPL, where the string is the bit operand. Passing "A" here
        /// gives the same text as the parameterless CLR or CPL.
        /// </summary>
        public void InserirCLR(string strBit) { inserirNoCodigo(string.Format("CLR     {0}", strBit)); }
        public void InserirSETB(string strBit) { inserirNoCodigo(string.Format("SETB    {0}", strBit)); }
        public void InserirCPL(string strBit) { inserirNoCodigo(string.Format("CPL     {0}", strBit)); }

        /// <summary>
        /// These combine a bit into the carry flag C. The N variants differ only by the "/" prefix,
        /// which in 8051-family syntax uses the complement of the named bit as the operand.
        /// </summary>
        public void InserirANDbit(string strBit) { inserirNoCodigo(string.Format("ANL     C,{0}", strBit)); }
        public void InserirNANDbit(string strBit) { inserirNoCodigo(string.Format("ANL     C,/{0}", strBit)); }
        public void InserirORbit(string strBit) { inserirNoCodigo(string.Format("ORL     C,{0}", strBit)); }
        public void InserirNORbit(string strBit) { inserirNoCodigo(string.Format("ORL     C,/{0}", strBit)); }

        /// <summary>
        /// MOVtoCY copies the bit into the carry, with C as the destination; MOVbyCY stores the
        /// carry into the bit. Swapping the two reverses the direction of the data.
        /// </summary>
        public void InserirMOVtoCY(string strBit) { inserirNoCodigo(string.Format("MOV     C,{0}", strBit)); }
        public void InserirMOVbyCY(string strBit) { inserirNoCodigo(string.Format("MOV     {0},C", strBit)); }


        /// <summary>
        /// The label string is emitted as given, without the colon that InserirLabel adds when it
        /// defines the label.
        /// </summary>
        public void InserirECALL(string strLabel) { inserirNoCodigo(string.Format("ECALL   {0}", strLabel)); }
        public void InserirLCALL(string strLabel) { inserirNoCodigo(string.Format("LCALL   {0}", strLabel)); }
        public void InserirRET() { inserirNoCodigo(string.Format("RET")); }
        public void InserirERET() { inserirNoCodigo(string.Format("ERET")); }

        /// <summary>
        /// Jump forms differ only in mnemonic. Nothing checks whether the target lies within the
        /// range of the chosen form.
        /// </summary>
        public void InserirEJMP(string strLabel) { inserirNoCodigo(string.Format("EJMP    {0}", strLabel)); }
        public void InserirLJMP(string strLabel) { inserirNoCodigo(string.Format("LJMP    {0}", strLabel)); }
        public void InserirAJMP(string strLabel) { inserirNoCodigo(string.Format("AJMP    {0}", strLabel)); }
        public void InserirSJMP(string strLabel) { inserirNoCodigo(string.Format("SJMP    {0}", strLabel)); }

        public void InserirJC(string strLabel) { inserirNoCodigo(string.Format("JC      {0}", strLabel)); }
        public void InserirJNC(string strLabel) { inserirNoCodigo(string.Format("JNC     {0}", strLabel)); }

        /// <summary>
        /// Bit-test jumps take the bit first and the target label second.
        /// </summary>
        public void InserirJB(string strBit, string strLabel) { inserirNoCodigo(string.Format("JB      {0},{1}", strBit, strLabel)); }
        public void InserirJNB(string strBit, string strLabel) { inserirNoCodigo(string.Format("JNB     {0},{1}", strBit, strLabel)); }

        public void InserirJZ(string strLabel) { inserirNoCodigo(string.Format("JZ      {0}", strLabel)); }
        public void InserirJNZ(string strLabel) { inserirNoCodigo(string.Format("JNZ     {0}", strLabel)); }

        public void InserirJE(string strLabel) { inserirNoCodigo(string.Format("JE      {0}", strLabel)); }
        public void InserirJNE(string strLabel) { inserirNoCodigo(string.Format("JNE     {0}", strLabel)); }

        public void InserirJG(string strLabel) { inserirNoCodigo(string.Format("JG     {0}", strLabel)); }
        public void InserirJLE(string strLabel) { inserirNoCodigo(string.Format("JLE     {0}", strLabel)); }

        public void InserirJSL(string strLabel) { inserirNoCodigo(string.Format("JSL     {0}", strLabel)); }
        public void InserirJSLE(string strLabel) { inserirNoCodigo(string.Format("JSLE    {0}", strLabel)); }

        public void InserirJSG(string strLabel) { inserirNoCodigo(string.Format("JSG     {0}", strLabel)); }
        public void InserirJSGE(string strLabel) { inserirNoCodigo(string.Format("JSGE    {0}", strLabel)); }

        /// <summary>
        /// Writes "label:" at column zero, then calls ResetarOffsetOper on the given module, so
        /// every label written through this method also triggers that call.
        /// </summary>
        public void InserirLabel(string strLabel, ModuloAssembly massembly)
        {
            inserirNoCodigoInicioLinha(string.Format("{0}:", strLabel));

            // Runs after the label is already in the buffer, so a null module throws
            // NullReferenceException with the label text left behind.
            massembly.ResetarOffsetOper();
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Returns the live buffer, not a copy. Text read from it reflects every later Inserir
        /// call, and changes made through it alter the listing that the Inserir methods keep
        /// appending to.
        /// </summary>
        public System.Text.StringBuilder CodigoGerado { get { return m_codigoGerado; } }

        #endregion
    }

    /// <summary>
    /// Immutable wrapper around one Registradores251 value. The Get methods translate it into the
    /// names of its halves, and a value with no listed case makes them throw ArgumentException.
    /// </summary>
    public class Registrador
    {
        /// <summary>
        /// Shared instances for a few registers, handed out by the static properties below. Since
        /// m_reg is readonly, every caller sees the same unchanging value.
        /// </summary>
        private static readonly Registrador c_R4 = new Registrador(CompiladorASM.Processador.Registradores251.R4);
        private static readonly Registrador c_WR4 = new Registrador(CompiladorASM.Processador.Registradores251.WR4);
        private static readonly Registrador c_DR4 = new Registrador(CompiladorASM.Processador.Registradores251.DR4);
        private static readonly Registrador c_DR8 = new Registrador(CompiladorASM.Processador.Registradores251.DR8);
        private static readonly Registrador c_DR12 = new Registrador(CompiladorASM.Processador.Registradores251.DR12);
        private static readonly Registrador c_WR10 = new Registrador(CompiladorASM.Processador.Registradores251.WR10);
        private static readonly Registrador c_WR8 = new Registrador(CompiladorASM.Processador.Registradores251.WR8);
        private static readonly Registrador c_R11 = new Registrador(CompiladorASM.Processador.Registradores251.R11);
        private static readonly Registrador c_R10 = new Registrador(CompiladorASM.Processador.Registradores251.R10);
        private static readonly Registrador c_Nulo = new Registrador(CompiladorASM.Processador.Registradores251.Nulo);

        /// <summary>
        /// Set only in the constructor. The parameterless constructor leaves it at the enum default
        /// 0, which is Nulo.
        /// </summary>
        private readonly CompiladorASM.Processador.Registradores251 m_reg;

        /// <summary>
        /// Creates a Nulo register, for which every Get method throws and ToString returns "Nulo".
        /// </summary>
        public Registrador()
        {
        }

        public Registrador(CompiladorASM.Processador.Registradores251 reg)
        {
            m_reg = reg;
        }

        #region Métodos Públicos

        public static Registrador R4
        {
            get { return c_R4; }
        }

        public static Registrador WR4
        {
            get { return c_WR4; }
        }

        public static Registrador DR4
        {
            get { return c_DR4; }
        }

        public static Registrador DR8
        {
            get { return c_DR8; }
        }

        public static Registrador DR12
        {
            get { return c_DR12; }
        }

        public static Registrador WR10
        {
            get { return c_WR10; }
        }

        public static Registrador WR8
        {
            get { return c_WR8; }
        }

        public static Registrador R11
        {
            get { return c_R11; }
        }

        public static Registrador R10
        {
            get { return c_R10; }
        }

        public static Registrador Nulo
        {
            get { return c_Nulo; }
        }

        /// <summary>
        /// Returns the name of the highest-order byte register. For a double word DRn that is Rn,
        /// for a word WRn it is also Rn, and a byte register returns itself. E.g. DR8 gives "R8"
        /// and WR10 gives "R10".
        /// </summary>
        public string GetMSByte()
        {
            switch (m_reg)
            {
                // Only DR0 to DR12 are listed; DR16 and higher fall through to the exception
                // below.
                case CompiladorASM.Processador.Registradores251.DR0:
                    return CompiladorASM.Processador.Registradores251.R0.ToString();

                case CompiladorASM.Processador.Registradores251.DR4:
                    return CompiladorASM.Processador.Registradores251.R4.ToString();

                case CompiladorASM.Processador.Registradores251.DR8:
                    return CompiladorASM.Processador.Registradores251.R8.ToString();

                case CompiladorASM.Processador.Registradores251.DR12:
                    return CompiladorASM.Processador.Registradores251.R12.ToString();

                // Only WR0 to WR14 are listed; WR16 and higher throw.
                case CompiladorASM.Processador.Registradores251.WR0:
                    return CompiladorASM.Processador.Registradores251.R0.ToString();

                case CompiladorASM.Processador.Registradores251.WR2:
                    return CompiladorASM.Processador.Registradores251.R2.ToString();

                case CompiladorASM.Processador.Registradores251.WR4:
                    return CompiladorASM.Processador.Registradores251.R4.ToString();

                case CompiladorASM.Processador.Registradores251.WR6:
                    return CompiladorASM.Processador.Registradores251.R6.ToString();

                case CompiladorASM.Processador.Registradores251.WR8:
                    return CompiladorASM.Processador.Registradores251.R8.ToString();

                case CompiladorASM.Processador.Registradores251.WR10:
                    return CompiladorASM.Processador.Registradores251.R10.ToString();

                case CompiladorASM.Processador.Registradores251.WR12:
                    return CompiladorASM.Processador.Registradores251.R12.ToString();

                case CompiladorASM.Processador.Registradores251.WR14:
                    return CompiladorASM.Processador.Registradores251.R14.ToString();

                // Byte registers have no halves, so both GetMSByte and GetLSByte return the
                // register unchanged.
                case CompiladorASM.Processador.Registradores251.R0:
                    return CompiladorASM.Processador.Registradores251.R0.ToString();

                case CompiladorASM.Processador.Registradores251.R1:
                    return CompiladorASM.Processador.Registradores251.R1.ToString();

                case CompiladorASM.Processador.Registradores251.R2:
                    return CompiladorASM.Processador.Registradores251.R2.ToString();

                case CompiladorASM.Processador.Registradores251.R3:
                    return CompiladorASM.Processador.Registradores251.R3.ToString();

                case CompiladorASM.Processador.Registradores251.R4:
                    return CompiladorASM.Processador.Registradores251.R4.ToString();

                case CompiladorASM.Processador.Registradores251.R5:
                    return CompiladorASM.Processador.Registradores251.R5.ToString();

                case CompiladorASM.Processador.Registradores251.R6:
                    return CompiladorASM.Processador.Registradores251.R6.ToString();

                case CompiladorASM.Processador.Registradores251.R7:
                    return CompiladorASM.Processador.Registradores251.R7.ToString();

                case CompiladorASM.Processador.Registradores251.R8:
                    return CompiladorASM.Processador.Registradores251.R8.ToString();

                case CompiladorASM.Processador.Registradores251.R9:
                    return CompiladorASM.Processador.Registradores251.R9.ToString();

                case CompiladorASM.Processador.Registradores251.R10:
                    return CompiladorASM.Processador.Registradores251.R10.ToString();

                case CompiladorASM.Processador.Registradores251.R11:
                    return CompiladorASM.Processador.Registradores251.R11.ToString();

                case CompiladorASM.Processador.Registradores251.R12:
                    return CompiladorASM.Processador.Registradores251.R12.ToString();

                case CompiladorASM.Processador.Registradores251.R13:
                    return CompiladorASM.Processador.Registradores251.R13.ToString();

                case CompiladorASM.Processador.Registradores251.R14:
                    return CompiladorASM.Processador.Registradores251.R14.ToString();

                case CompiladorASM.Processador.Registradores251.R15:
                    return CompiladorASM.Processador.Registradores251.R15.ToString();
            }

            // Reached for Nulo, for DR16 and up, and for WR16 and up.
            throw new ArgumentException();
        }

        /// <summary>
        /// Mirror of GetMSByte for the lowest-order byte: DRn gives R(n+3) and WRn gives R(n+1).
        /// E.g. DR4 gives "R7" and WR4 gives "R5", so GetMSByte and GetLSByte of WR4 name the pair
        /// R4 and R5.
        /// </summary>
        public string GetLSByte()
        {
            switch (m_reg)
            {
                case CompiladorASM.Processador.Registradores251.DR0:
                    return CompiladorASM.Processador.Registradores251.R3.ToString();

                case CompiladorASM.Processador.Registradores251.DR4:
                    return CompiladorASM.Processador.Registradores251.R7.ToString();

                case CompiladorASM.Processador.Registradores251.DR8:
                    return CompiladorASM.Processador.Registradores251.R11.ToString();

                case CompiladorASM.Processador.Registradores251.DR12:
                    return CompiladorASM.Processador.Registradores251.R15.ToString();

                case CompiladorASM.Processador.Registradores251.WR0:
                    return CompiladorASM.Processador.Registradores251.R1.ToString();

                case CompiladorASM.Processador.Registradores251.WR2:
                    return CompiladorASM.Processador.Registradores251.R3.ToString();

                case CompiladorASM.Processador.Registradores251.WR4:
                    return CompiladorASM.Processador.Registradores251.R5.ToString();

                case CompiladorASM.Processador.Registradores251.WR6:
                    return CompiladorASM.Processador.Registradores251.R7.ToString();

                case CompiladorASM.Processador.Registradores251.WR8:
                    return CompiladorASM.Processador.Registradores251.R9.ToString();

                case CompiladorASM.Processador.Registradores251.WR10:
                    return CompiladorASM.Processador.Registradores251.R11.ToString();

                case CompiladorASM.Processador.Registradores251.WR12:
                    return CompiladorASM.Processador.Registradores251.R13.ToString();

                case CompiladorASM.Processador.Registradores251.WR14:
                    return CompiladorASM.Processador.Registradores251.R15.ToString();

                case CompiladorASM.Processador.Registradores251.R0:
                    return CompiladorASM.Processador.Registradores251.R0.ToString();

                case CompiladorASM.Processador.Registradores251.R1:
                    return CompiladorASM.Processador.Registradores251.R1.ToString();

                case CompiladorASM.Processador.Registradores251.R2:
                    return CompiladorASM.Processador.Registradores251.R2.ToString();

                case CompiladorASM.Processador.Registradores251.R3:
                    return CompiladorASM.Processador.Registradores251.R3.ToString();

                case CompiladorASM.Processador.Registradores251.R4:
                    return CompiladorASM.Processador.Registradores251.R4.ToString();

                case CompiladorASM.Processador.Registradores251.R5:
                    return CompiladorASM.Processador.Registradores251.R5.ToString();

                case CompiladorASM.Processador.Registradores251.R6:
                    return CompiladorASM.Processador.Registradores251.R6.ToString();

                case CompiladorASM.Processador.Registradores251.R7:
                    return CompiladorASM.Processador.Registradores251.R7.ToString();

                case CompiladorASM.Processador.Registradores251.R8:
                    return CompiladorASM.Processador.Registradores251.R8.ToString();

                case CompiladorASM.Processador.Registradores251.R9:
                    return CompiladorASM.Processador.Registradores251.R9.ToString();

                case CompiladorASM.Processador.Registradores251.R10:
                    return CompiladorASM.Processador.Registradores251.R10.ToString();

                case CompiladorASM.Processador.Registradores251.R11:
                    return CompiladorASM.Processador.Registradores251.R11.ToString();

                case CompiladorASM.Processador.Registradores251.R12:
                    return CompiladorASM.Processador.Registradores251.R12.ToString();

                case CompiladorASM.Processador.Registradores251.R13:
                    return CompiladorASM.Processador.Registradores251.R13.ToString();

                case CompiladorASM.Processador.Registradores251.R14:
                    return CompiladorASM.Processador.Registradores251.R14.ToString();

                case CompiladorASM.Processador.Registradores251.R15:
                    return CompiladorASM.Processador.Registradores251.R15.ToString();
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Returns the low word: DRn gives WR(n+2), e.g. DR0 gives "WR2", and a word register
        /// returns itself. Byte registers, Nulo and anything from DR16 or WR16 up throw.
        /// </summary>
        public string GetLSWord()
        {
            switch (m_reg)
            {
                case CompiladorASM.Processador.Registradores251.DR0:
                    return CompiladorASM.Processador.Registradores251.WR2.ToString();

                case CompiladorASM.Processador.Registradores251.DR4:
                    return CompiladorASM.Processador.Registradores251.WR6.ToString();

                case CompiladorASM.Processador.Registradores251.DR8:
                    return CompiladorASM.Processador.Registradores251.WR10.ToString();

                case CompiladorASM.Processador.Registradores251.DR12:
                    return CompiladorASM.Processador.Registradores251.WR14.ToString();

                // A word register is its own low word, so any operand of at least 16 bits up to
                // WR14 or DR12 can be asked for its low word without checking its size first.
                case CompiladorASM.Processador.Registradores251.WR0:
                    return CompiladorASM.Processador.Registradores251.WR0.ToString();

                case CompiladorASM.Processador.Registradores251.WR2:
                    return CompiladorASM.Processador.Registradores251.WR2.ToString();

                case CompiladorASM.Processador.Registradores251.WR4:
                    return CompiladorASM.Processador.Registradores251.WR4.ToString();

                case CompiladorASM.Processador.Registradores251.WR6:
                    return CompiladorASM.Processador.Registradores251.WR6.ToString();

                case CompiladorASM.Processador.Registradores251.WR8:
                    return CompiladorASM.Processador.Registradores251.WR8.ToString();

                case CompiladorASM.Processador.Registradores251.WR10:
                    return CompiladorASM.Processador.Registradores251.WR10.ToString();

                case CompiladorASM.Processador.Registradores251.WR12:
                    return CompiladorASM.Processador.Registradores251.WR12.ToString();

                case CompiladorASM.Processador.Registradores251.WR14:
                    return CompiladorASM.Processador.Registradores251.WR14.ToString();
            }

            // Unlike GetMSByte and GetLSByte, this method has no byte-register cases.
            throw new ArgumentException();
        }

        /// <summary>
        /// Splits a register one level down and returns the high half: DRn gives WRn, e.g. DR8
        /// gives "WR8", and WRn gives Rn. Unlike GetLSWord, this also covers DR16 to DR28, but byte
        /// registers throw.
        /// </summary>
        public string GetRegAlto()
        {
            switch (m_reg)
            {
                case CompiladorASM.Processador.Registradores251.DR0:
                    return CompiladorASM.Processador.Registradores251.WR0.ToString();

                case CompiladorASM.Processador.Registradores251.DR4:
                    return CompiladorASM.Processador.Registradores251.WR4.ToString();

                case CompiladorASM.Processador.Registradores251.DR8:
                    return CompiladorASM.Processador.Registradores251.WR8.ToString();

                case CompiladorASM.Processador.Registradores251.DR12:
                    return CompiladorASM.Processador.Registradores251.WR12.ToString();

                // DR16 to DR28 map to WR16 to WR28, which none of the Get methods split any
                // further.
                case CompiladorASM.Processador.Registradores251.DR16:
                    return CompiladorASM.Processador.Registradores251.WR16.ToString();

                case CompiladorASM.Processador.Registradores251.DR20:
                    return CompiladorASM.Processador.Registradores251.WR20.ToString();

                case CompiladorASM.Processador.Registradores251.DR24:
                    return CompiladorASM.Processador.Registradores251.WR24.ToString();

                case CompiladorASM.Processador.Registradores251.DR28:
                    return CompiladorASM.Processador.Registradores251.WR28.ToString();

                // For word registers the high half is a byte register, the same answer GetMSByte
                // gives.
                case CompiladorASM.Processador.Registradores251.WR0:
                    return CompiladorASM.Processador.Registradores251.R0.ToString();

                case CompiladorASM.Processador.Registradores251.WR2:
                    return CompiladorASM.Processador.Registradores251.R2.ToString();

                case CompiladorASM.Processador.Registradores251.WR4:
                    return CompiladorASM.Processador.Registradores251.R4.ToString();

                case CompiladorASM.Processador.Registradores251.WR6:
                    return CompiladorASM.Processador.Registradores251.R6.ToString();

                case CompiladorASM.Processador.Registradores251.WR8:
                    return CompiladorASM.Processador.Registradores251.R8.ToString();

                case CompiladorASM.Processador.Registradores251.WR10:
                    return CompiladorASM.Processador.Registradores251.R10.ToString();

                case CompiladorASM.Processador.Registradores251.WR12:
                    return CompiladorASM.Processador.Registradores251.R12.ToString();

                case CompiladorASM.Processador.Registradores251.WR14:
                    return CompiladorASM.Processador.Registradores251.R14.ToString();
            }

            // Reached for Nulo, DR30, any byte register, and WR16 and up.
            throw new ArgumentException();
        }

        /// <summary>
        /// Low-half counterpart of GetRegAlto: DRn gives WR(n+2) and WRn gives R(n+1), e.g. DR8
        /// gives "WR10" and WR10 gives "R11". For DR0 to DR12 it matches GetLSWord, but for a word
        /// register it returns the low byte, where GetLSWord returns the word itself.
        /// </summary>
        public string GetRegBaixo()
        {
            switch (m_reg)
            {
                case CompiladorASM.Processador.Registradores251.DR0:
                    return CompiladorASM.Processador.Registradores251.WR2.ToString();

                case CompiladorASM.Processador.Registradores251.DR4:
                    return CompiladorASM.Processador.Registradores251.WR6.ToString();

                case CompiladorASM.Processador.Registradores251.DR8:
                    return CompiladorASM.Processador.Registradores251.WR10.ToString();

                case CompiladorASM.Processador.Registradores251.DR12:
                    return CompiladorASM.Processador.Registradores251.WR14.ToString();

                case CompiladorASM.Processador.Registradores251.DR16:
                    return CompiladorASM.Processador.Registradores251.WR18.ToString();

                case CompiladorASM.Processador.Registradores251.DR20:
                    return CompiladorASM.Processador.Registradores251.WR22.ToString();

                case CompiladorASM.Processador.Registradores251.DR24:
                    return CompiladorASM.Processador.Registradores251.WR26.ToString();

                case CompiladorASM.Processador.Registradores251.DR28:
                    return CompiladorASM.Processador.Registradores251.WR30.ToString();

                // Same byte results as GetLSByte for WR0 to WR14.
                case CompiladorASM.Processador.Registradores251.WR0:
                    return CompiladorASM.Processador.Registradores251.R1.ToString();

                case CompiladorASM.Processador.Registradores251.WR2:
                    return CompiladorASM.Processador.Registradores251.R3.ToString();

                case CompiladorASM.Processador.Registradores251.WR4:
                    return CompiladorASM.Processador.Registradores251.R5.ToString();

                case CompiladorASM.Processador.Registradores251.WR6:
                    return CompiladorASM.Processador.Registradores251.R7.ToString();

                case CompiladorASM.Processador.Registradores251.WR8:
                    return CompiladorASM.Processador.Registradores251.R9.ToString();

                case CompiladorASM.Processador.Registradores251.WR10:
                    return CompiladorASM.Processador.Registradores251.R11.ToString();

                case CompiladorASM.Processador.Registradores251.WR12:
                    return CompiladorASM.Processador.Registradores251.R13.ToString();

                case CompiladorASM.Processador.Registradores251.WR14:
                    return CompiladorASM.Processador.Registradores251.R15.ToString();
            }

            // Thrown for the same values as in GetRegAlto.
            throw new ArgumentException();
        }

        /// <summary>
        /// Returns the enum member name, e.g. "WR4", so a Registrador can be passed directly as an
        /// operand string to the Processador80251 macros.
        /// </summary>
        public override string ToString()
        {
            return m_reg.ToString();
        }

        #endregion
    }
}
