/*
 * Generates 80251 assembly through the Processador80251 object. The generated code loads and
 * stores operands and variables in two working registers (Reg1, Reg2), compares them and branches,
 * checks array bounds, calls runtime routines with inline operand descriptors, and checks that
 * operands and tables are declared; error and diagnostic routines are returned as ready-made text.
 * The instance holds state across calls. Reg1 and Reg2 record which register width was chosen
 * last. m_strOffsetOper and m_iIndiceTabela remember what base WR30 was last given, so repeated
 * loads skip the MOV. The m_iUltimo* fields remember what was last written to WR0–WR6. Table
 * operands must be registered through PreencheTabelaEnderecos before any of them is loaded or
 * stored.
 */
using System;

using CompiladorASM.Processador;

using LinguagemST.Simbolos;


namespace LinguagemST.CodigoIntermediarios
{
  /// <summary>
  /// One instance should serve one generated program, because the label counter and the register
  /// and error-code caches carry over from call to call.
  /// </summary>
  public class ModuloAssembly {

    private const int BITS8 = 8;
    private const int BITS16 = 16;
    private const int BITS32 = 32;
    private const int ENDERECOS_TABELAS = 0x8D9B;

    /// <summary>
    /// Type codes that go in the low bits of an operand descriptor byte; getFormatoDrabevex adds
    /// one of the access-mode bits below to them.
    /// </summary>
    private const byte bTIPO_DRABEVEX_M = 0x00;
    private const byte bTIPO_DRABEVEX_E_S = 0x08;
    private const byte bTIPO_DRABEVEX_A = 0x09;
    private const byte bTIPO_DRABEVEX_R = 0x04;
    private const byte bTIPO_DRABEVEX_I = 0x01;

    /// <summary>
    /// Access-mode flags, each a single bit at 0x10 or above, so adding a type code (at most 0x09)
    /// never reaches them; for example a constant REAL gives 0x10 + 0x04 = 0x14.
    /// </summary>
    private const byte bACESSO_CONSTANTE = 0x10;
    private const byte bACESSO_TABELA = 0x20;
    private const byte bACESSO_SUBDIVISAO = 0x40;
    private const byte bACESSO_INDIRETO = 0x80;
    private const byte bACESSO_DIRETO = 0x00;

    /// <summary>
    /// Assembler symbols written verbatim into instructions: OFFSET_* become the base loaded into
    /// WR30, and getOffsetOperand prefixes the A and E_S ones with "#" so they load as immediates
    /// rather than from memory.
    /// </summary>
    public static string OFFSET_OPER_M = "SEG_MEM";
    public static string OFFSET_OPER_R = "SEG_FLU";
    public static string OFFSET_OPER_I = "DIR_SEG_INT";
    public static string OFFSET_OPER_A = "IMAGEM_AUX";
    public static string OFFSET_OPER_E_S = "IMAGEM_E_S";
    /// <summary>
    /// NUM_TAB_* are read into R11 as the count of declared tables of each kind; OFFSET_NUM_TAB_*
    /// are added to R9 when the position count of a table is looked up.
    /// </summary>
    public static string NUM_TAB_MEM = "DIR_TAB + 8 + TIPO_MEM";
    public static string NUM_TAB_INT = "DIR_TAB + 8 + TIPO_INT";
    public static string NUM_TAB_FLU = "DIR_TAB + 8 + TIPO_FLU";
    public static string OFFSET_NUM_TAB_MEM = "DIR_TAB + TIPO_MEM";
    public static string OFFSET_NUM_TAB_INT = "DIR_TAB + TIPO_INT";
    public static string OFFSET_NUM_TAB_FLU = "DIR_TAB + TIPO_FLU";
    public static string OFFSET_NUM_POS_TAB = "POS_TAB";
    public static string OFFSET_END_TAB = "END_TAB";
    /// <summary>
    /// Upper limits that WR10 is compared with in the declaration checks; the A and E_S limits are
    /// immediates and the rest are memory locations.
    /// </summary>
    public static string LIMITE_OPER_M = "SEG_DEC";
    public static string LIMITE_OPER_R = "SEG_INT";
    public static string LIMITE_OPER_I = "DIR_LIM_INT";
    public static string LIMITE_OPER_A = "#NUM_OCTETOS_AUX";
    public static string LIMITE_OPER_E_S = "#NUM_OCTETOS_E_S";



    /// <summary>
    /// Values loaded into WR0 (error code) and WR2 (operand kind) by preencherCodigosDeErro; the
    /// TIPO_DRABEVEX_* ints repeat the byte codes above for use as those complements.
    /// </summary>
    private static readonly int COD_ERRO_OPER_NAO_DECLARADO = 0x7D0;
    private static readonly int TIPO_DRABEVEX_M = 0x00;
    private static readonly int TIPO_DRABEVEX_E_S = 0x08;
    private static readonly int TIPO_DRABEVEX_A = 0x09;
    private static readonly int TIPO_DRABEVEX_R = 0x04;
    private static readonly int TIPO_DRABEVEX_I = 0x01;

    private static readonly int COD_ERRO_TAB_NAO_DECLARADO = 0x7D1;
    private static readonly int COD_ERRO_POS_TAB_NAO_DECLARADO = 0x7D2;
    private static readonly Registradores251 REG_OPER = Registradores251.DR28;
    private static readonly Registradores251 REG_OFFSET_OPER = Registradores251.WR30;
    private readonly Processador80251 m_processador80251;
    /// <summary>
    /// Working registers chosen by size before each load; Reg1 takes R11, WR10 or DR8 and Reg2
    /// takes R10, WR8 or DR12, so at equal sizes the two never overlap.
    /// </summary>
    private Registrador m_reg1;
    private Registrador m_reg2;
    /// <summary>
    /// Per-instance table registry that maps each table operand to the order in which it was
    /// registered.
    /// </summary>
    private TabelaEnderecos m_tabelaEnderecos;
    /// <summary>
    /// Compile-time record of the base last emitted into WR30; an empty string means unknown, which
    /// forces the next setBaseDrabevex to emit the MOV.
    /// </summary>
    private string m_strOffsetOper;
    /// <summary>
    /// Scaled table offset last emitted together with PTR_ENDER_TAB; -1 means no table base has
    /// been emitted yet.
    /// </summary>
    private int m_iIndiceTabela = -1;
    private int m_iIndiceLabel;
    /// <summary>
    /// Last error code and complements written to WR0, WR2, WR4 and WR6; the -1 start makes the
    /// first preencherCodigosDeErro call emit every MOV whose value differs from -1.
    /// </summary>
    private int m_iUltimoCodigoErro = -1;
    private int m_iUltimoComplemento1 = -1;
    private int m_iUltimoComplemento2 = -1;
    private int m_iUltimoComplemento3 = -1;

    public ModuloAssembly(Processador80251 processador80251) {
      this.m_processador80251 = processador80251;
      this.m_strOffsetOper = string.Empty;
      this.m_tabelaEnderecos = new TabelaEnderecos();
    }

    /// <summary>
    /// Picks the pointer base register for a symbol's operand kind. Word and double-word kinds (M,
    /// I, F) go through DR28, byte kinds (SD, AX) through WR30, and any other kind throws
    /// ArgumentNullException.
    /// </summary>
    private void identificarTipoRegBase(ref Registradores251 reg, Simbolo simbolo) {
      switch (simbolo.Drabevex.GetTipo()) {


        case Drabevex.KDrabevex.TipoDrabevex.AL_MEM:
        case Drabevex.KDrabevex.TipoDrabevex.AL_INT:
        case Drabevex.KDrabevex.TipoDrabevex.AL_REAL:
          reg = REG_OPER;
          break;


        case Drabevex.KDrabevex.TipoDrabevex.AL_OCT:
        case Drabevex.KDrabevex.TipoDrabevex.AL_AUX:
          reg = REG_OFFSET_OPER;
          break;
        default:
          throw new ArgumentNullException();
      }
    }

    /// <summary>
    /// Emits a MOV into WR30 only when the required base differs from the one recorded. For a table
    /// operand the base is PTR_ENDER_TAB plus the scaled table offset; for example, a %TI table
    /// registered third (index 2) gives 4 × 2 = 8, so "MOV WR30,PTR_ENDER_TAB + 8". Either field
    /// changing triggers the reload.
    /// </summary>
    private void setBaseDrabevex(Drabevex.KDrabevex drabevex) {
      String strNewOffsetOper = getOffsetOperand(drabevex);
      if (drabevex.IsTabela()) {
        if (m_iIndiceTabela != getIndiceTabela(drabevex) || m_strOffsetOper != strNewOffsetOper) {
          m_iIndiceTabela = getIndiceTabela(drabevex);
          m_strOffsetOper = strNewOffsetOper;
          // A zero offset emits the bare symbol instead of "+ 0".
          if (m_iIndiceTabela == 0) {
            m_processador80251.InserirMOV(REG_OFFSET_OPER.ToString(), strNewOffsetOper);
          } else {
            m_processador80251.InserirMOV(REG_OFFSET_OPER.ToString(), strNewOffsetOper + " + " + m_iIndiceTabela);
          }
        }
      }
      else if (m_strOffsetOper != strNewOffsetOper) {
        m_processador80251.InserirMOV(REG_OFFSET_OPER.ToString(), strNewOffsetOper);
        m_strOffsetOper = strNewOffsetOper;
      }
    }
    /// <summary>
    /// Clears the record of WR30 so the next operand access re-emits its base. Callers use it
    /// wherever the emitted code can reach a point with WR30 holding something else. Because the
    /// table test uses OR, the cleared string alone is enough to force a table reload.
    /// </summary>
    public void ResetarOffsetOper() {
      m_strOffsetOper = "";
    }
    /// <summary>
    /// Table operands are addressed by their position inside the table, other operands by their own
    /// address; criarPointer scales either by the element size.
    /// </summary>
    private long getIndiceDrabevex(Simbolo simbolo) {
      Drabevex.KDrabevex drabevex = simbolo.Drabevex;
      if (drabevex.IsTabela()) {
        return drabevex.GetPosicaoTabela();
      }
      return drabevex.GetEndereco();
    }

    private String criarPointer(Registradores251 reg, Simbolo simbolo, int iOffset) {
      if (getNumBytes(simbolo) == 0) {
        return "@" + reg;
      }
      else if ((getIndiceDrabevex(simbolo) * getNumBytes(simbolo) + iOffset) == 0) {
        return string.Format("@{0}", reg);
      }
      else {
        return string.Format("@{0}+{1}", reg, getIndiceDrabevex(simbolo) * getNumBytes(simbolo) + iOffset);
      }

    }
    /// <summary>
    /// Emits the loads of one symbol into regDestino through base register reg; the caller must
    /// already have emitted the base. A BOOL is brought into bit 0 of R11 (ACC) or R10 (B); any
    /// other destination throws. A 4-byte value fills the high and low words separately, and other
    /// sizes use a single MOV.
    /// </summary>
    private void carregarSimboloEmRegistrador(Simbolo simbolo, Registradores251 reg, Registrador regDestino) {

      if (simbolo.DataType.BaseType.EhBOOL) {
        // For %M bits, the subdivision selects the byte of the big-endian word: bit / 8 is 0 or 1,
        // and 1 minus that maps bits 0–7 to byte offset 1 and bits 8–15 to offset 0. For example,
        // bit 10 reads offset 0 and then uses bit 10 % 8 = 2.
        byte bEnderecoSubdiv = simbolo.Drabevex.GetEnderecoSubdivisao();
        if (simbolo.Drabevex.GetTipo() == Drabevex.KDrabevex.TipoDrabevex.AL_MEM) {
          if (regDestino.ToString() == "R11") {
            m_processador80251.InserirMOV("R11", criarPointer(reg, simbolo, (1 - (bEnderecoSubdiv / 8))));
          }
          else if (regDestino.ToString() == "R10") {
            m_processador80251.InserirMOV("R10", criarPointer(reg, simbolo, (1 - (bEnderecoSubdiv / 8))));
          }
          else throw new ArgumentNullException();
        }
        else if (simbolo.DataType.TamanhoEmBytes == 1) {
          if (regDestino.ToString() == "R11") {
            m_processador80251.InserirMOV("R11", criarPointer(reg, simbolo, 0));
          }
          else if (regDestino.ToString() == "R10") {
            m_processador80251.InserirMOV("R10", criarPointer(reg, simbolo, 0));
          }
          else throw new ArgumentNullException();
        }
        else throw new ArgumentNullException();
        // Copies the selected bit into bit 0 through the carry, so later tests and XRLs can work
        // on ACC.0 or B.0; a subdivision of 0 is already in place. The other bits of the register
        // keep the byte's remaining bits.
        if (regDestino.ToString() == "R11") {
          if (bEnderecoSubdiv != 0) {
            m_processador80251.InserirMOV("C", "ACC." + (bEnderecoSubdiv % 8));
            m_processador80251.InserirMOV("ACC." + 0, "C");
          }
        }
        else if (regDestino.ToString() == "R10" && bEnderecoSubdiv != 0) {
          m_processador80251.InserirMOV("C", "B." + (bEnderecoSubdiv % 8));
          m_processador80251.InserirMOV("B." + 0, "C");
        }
      }
      else if (simbolo.DataType.BaseType.Eh4Bytes) {
        m_processador80251.InserirMOV(regDestino.GetRegAlto(), criarPointer(reg, simbolo, 0));
        m_processador80251.InserirMOV(regDestino.GetRegBaixo(), criarPointer(reg, simbolo, 2));
      }
      else {
        m_processador80251.InserirMOV(regDestino.ToString(), criarPointer(reg, simbolo, 0));
      }
    }

    /// <summary>
    /// Writes a register back to an operand at the width of its type (whole 4 bytes, low word or
    /// low byte). It does not emit the base itself, so the caller must have set WR30/DR28 first.
    /// Types with none of these widths throw ArgumentException.
    /// </summary>
    private void carregarRegistradorEmDrabevex(Simbolo simbolo, Registrador regOrigem) {
      Registradores251 reg = Registradores251.Nulo;
      identificarTipoRegBase(ref reg, simbolo);
      if (simbolo.DataType.BaseType.Eh4Bytes) {
        m_processador80251.InserirMOV(criarPointer(reg, simbolo, 0), regOrigem.GetRegAlto());
        m_processador80251.InserirMOV(criarPointer(reg, simbolo, 2), regOrigem.GetRegBaixo());
      }
      else
      if (simbolo.DataType.BaseType.Eh2Bytes) {
        m_processador80251.InserirMOV(criarPointer(reg, simbolo, 0), regOrigem.GetLSWord());
      }
      else
      if (simbolo.DataType.BaseType.Eh1Byte) {
        m_processador80251.InserirMOV(criarPointer(reg, simbolo, 0), regOrigem.GetLSByte());
      }
      else throw new ArgumentException();
    }
    /// <summary>
    /// Full load of an operand: emits the base if needed, picks DR28 or WR30, then goes through the
    /// BOOL/size logic of carregarSimboloEmRegistrador.
    /// </summary>
    private void carregarDrabevex(Simbolo simbolo, Registrador regDestino) {
      Drabevex.KDrabevex drabevex = simbolo.Drabevex;
      setBaseDrabevex(drabevex);
      Registradores251 regBaseDrabevex = Registradores251.Nulo;
      identificarTipoRegBase(ref regBaseDrabevex, simbolo);
      carregarSimboloEmRegistrador(simbolo, regBaseDrabevex, regDestino);
    }

    /// <summary>
    /// Loads a single register from an operand at an extra byte offset with no BOOL bit handling;
    /// the LS-byte and LS-word loads use it to pick the low part of a wider value.
    /// </summary>
    private void carregarDrabevex(Simbolo simbolo, Registrador regDestino, int iOffset) {
      Drabevex.KDrabevex drabevex = simbolo.Drabevex;
      setBaseDrabevex(drabevex);
      Registradores251 regBaseDrabevex = Registradores251.Nulo;
      identificarTipoRegBase(ref regBaseDrabevex, simbolo);
      m_processador80251.InserirMOV(regDestino.ToString(), criarPointer(regBaseDrabevex, simbolo, iOffset));

    }
    /// <summary>
    /// Stores Reg1 into a destination, so Reg1 must have been selected and loaded first. Operands
    /// get their base emitted and are written at their declared width. Variables take the full
    /// register, the low word or the low byte according to the destination type, with BOOL stored
    /// as a byte. Anything else throws.
    /// </summary>
    public void GravarReg1NoDestino(Simbolo simboloDestino) {
      if (simboloDestino.EhDrabevex) {
        Drabevex.KDrabevex drabevex = simboloDestino.Drabevex;
        setBaseDrabevex(drabevex);
        carregarRegistradorEmDrabevex(simboloDestino, m_reg1);
      }
      else if (simboloDestino.EhVariavel) {
        if (simboloDestino.DataType.BaseType.Eh4Bytes) {
          m_processador80251.InserirMOV(simboloDestino.EnderecoFormatado, m_reg1.ToString());
        }
        else if (simboloDestino.DataType.BaseType.Eh2Bytes) {
          m_processador80251.InserirMOV(simboloDestino.EnderecoFormatado, m_reg1.GetLSWord());
        }
        else if (simboloDestino.DataType.BaseType.Eh1Byte || simboloDestino.DataType.BaseType.EhBOOL) {
          m_processador80251.InserirMOV(simboloDestino.EnderecoFormatado, m_reg1.GetLSByte());
        }
        else throw new ArgumentNullException();
      }
      else throw new ArgumentNullException();
    }

    /// <summary>
    /// Stores a register into an operand. A BOOL is written by read-modify-write of its containing
    /// byte: the byte goes into R11 (ACC), the carry C is copied into the selected bit, and the
    /// byte is written back. The BOOL value must therefore be in C, and R11 is overwritten whatever
    /// regOrigem is.
    /// </summary>
    private void salvarDrabevex(Simbolo simbolo, Registrador regOrigem) {
      Drabevex.KDrabevex drabevex = simbolo.Drabevex;
      Registradores251 regBaseDrabevex = Registradores251.Nulo;
      identificarTipoRegBase(ref regBaseDrabevex, simbolo);
      setBaseDrabevex(drabevex);
      if (simbolo.DataType.BaseType.EhBOOL) {
        byte bEnderecoSubdiv = simbolo.Drabevex.GetEnderecoSubdivisao();
        if (simbolo.Drabevex.GetTipo() == Drabevex.KDrabevex.TipoDrabevex.AL_MEM) {
          // Uses the same byte-offset rule as the load: bits 0–7 live at displacement +1 and bits
          // 8–15 at +0 of the %M word.
          m_processador80251.InserirMOV("R11", criarPointer(regBaseDrabevex, simbolo, (1 - (bEnderecoSubdiv / 8))));
          m_processador80251.InserirMOV("ACC." + (bEnderecoSubdiv % 8), "C");
          m_processador80251.InserirMOV(criarPointer(regBaseDrabevex, simbolo, (1 - (bEnderecoSubdiv / 8))), "R11");
        }
        else if (simbolo.DataType.TamanhoEmBytes == 1) {
          m_processador80251.InserirMOV("R11", criarPointer(regBaseDrabevex, simbolo, 0));
          m_processador80251.InserirMOV("ACC." + (bEnderecoSubdiv % 8), "C");
          m_processador80251.InserirMOV(criarPointer(regBaseDrabevex, simbolo, 0), "R11");
        }
        else throw new ArgumentNullException();
      }
      else if (simbolo.DataType.TamanhoEmBytes == 4) {
        m_processador80251.InserirMOV(criarPointer(regBaseDrabevex, simbolo, 0), regOrigem.GetRegAlto());
        m_processador80251.InserirMOV(criarPointer(regBaseDrabevex, simbolo, 2), regOrigem.GetRegBaixo());
      }
      else {
        m_processador80251.InserirMOV(criarPointer(regBaseDrabevex, simbolo, 0), regOrigem.ToString());
      }
    }

    public void CarregarDrabevexEmReg2(Simbolo array, Registrador regOffset) {
      if (array.EhDrabevex) {
        setBaseDrabevex(array.Drabevex);
      }
      else {
        m_processador80251.InserirMOV(REG_OFFSET_OPER.ToString(), "#" + array.Endereco);
      }
      m_processador80251.InserirPUSH(REG_OFFSET_OPER.ToString());
      m_processador80251.InserirADD(REG_OFFSET_OPER.ToString(), regOffset.ToString());
      // Reg2 is sized by element width: DR12 for 4 bytes, WR8 for 2, and R10 otherwise.
      if (array.DataType.BaseType.Eh4Bytes) m_reg2 = Registrador.DR12;
      else if (array.DataType.BaseType.Eh2Bytes) m_reg2 = Registrador.WR8;
      else m_reg2 = Registrador.R10;
      if (array.EhDrabevex) {
        Registradores251 regBaseDrabevex = Registradores251.Nulo;
        identificarTipoRegBase(ref regBaseDrabevex, array);
        carregarSimboloEmRegistrador(array, regBaseDrabevex, m_reg2);
      }
      else if (array.DataType.BaseType.Eh4Bytes == false) {
        m_processador80251.InserirMOV(m_reg2.ToString(), "@" + REG_OFFSET_OPER);
      }
      else {
        m_processador80251.InserirMOV(m_reg2.GetRegAlto(), "@" + REG_OFFSET_OPER);
        // The low word of a 4-byte element sits two bytes after its high word.
        m_processador80251.InserirMOV(m_reg2.GetRegBaixo(), "@" + REG_OFFSET_OPER + "+ 2");
      }
      // Restores WR30 to the array base, so the pointer advanced by the element offset does not
      // leak into later accesses that rely on m_strOffsetOper.
      m_processador80251.InserirPOP(REG_OFFSET_OPER.ToString());
    }

    /// <summary>
    /// Writes operOrigem into an array element. WR30 is set to the array base and pushed. The
    /// offset is moved to WR0 before the source is loaded into Reg1 (R11, WR10 or DR8), so that
    /// load cannot overwrite it. Only then is WR0 added to WR30 and Reg1 written through it, and
    /// WR30 is popped back to the base afterwards.
    /// </summary>
    public void CarregarRegEmArray(Simbolo array, Registrador regOffset, Simbolo operOrigem) {
      if (array.EhDrabevex) {
        setBaseDrabevex(array.Drabevex);
      }
      else {
        m_processador80251.InserirMOV(REG_OFFSET_OPER.ToString(), "#" + array.Endereco);
      }
      m_processador80251.InserirPUSH(REG_OFFSET_OPER.ToString());
      m_processador80251.InserirMOV("WR0", regOffset.ToString());
      CarregarEmReg1(operOrigem);
      if (operOrigem.EhDrabevex) {
        // The source's load may have given WR30 its own base, so the pushed array base is taken
        // back, and the record of WR30 is cleared since the final POP leaves the array base.
        m_processador80251.InserirPOP(REG_OFFSET_OPER.ToString());
        m_processador80251.InserirPUSH(REG_OFFSET_OPER.ToString());
        ResetarOffsetOper();
      }
      m_processador80251.InserirADD(REG_OFFSET_OPER.ToString(), "WR0");
      if (array.EhDrabevex) {
        carregarRegistradorEmDrabevex(array, m_reg1);
      }
      else if (array.DataType.BaseType.Eh4Bytes == false) {
        m_processador80251.InserirMOV("@" + REG_OFFSET_OPER, m_reg1.ToString());
      }
      else {
        m_processador80251.InserirMOV("@" + REG_OFFSET_OPER, m_reg1.GetRegAlto());
        m_processador80251.InserirMOV("@" + REG_OFFSET_OPER + "+ 2", m_reg1.GetRegBaixo());
      }
      m_processador80251.InserirPOP(REG_OFFSET_OPER.ToString());
    }

    /// <summary>
    /// Selects Reg1 by the symbol's byte size and loads the symbol into it; sizes other than 1, 2
    /// or 4 throw.
    /// </summary>
    public void CarregarEmReg1(Simbolo oper) {
      SelecionaTamanhoReg1(oper);
      carregarEmReg(oper, m_reg1);
    }

    /// <summary>
    /// Chooses Reg1 without emitting code; R11, WR10 and DR8 are nested parts of the same
    /// registers, so a narrower Reg1 is always the low end of the wider one.
    /// </summary>
    public void SelecionaTamanhoReg1(Simbolo oper) {
      switch (oper.DataType.TamanhoEmBytes) {
        case 1:
          m_reg1 = Registrador.R11;
          break;
        case 2:
          m_reg1 = Registrador.WR10;
          break;
        case 4:
          m_reg1 = Registrador.DR8;
          break;
        default:
          throw new ArgumentNullException();
      }
    }

    /// <summary>
    /// Loads only the least significant byte into R11. In big-endian storage that byte is the last
    /// one, so the offset is 1 for 2-byte and 3 for 4-byte types; BOOL and 1-byte types use offset
    /// 0. Constants are supported only at 1 or 2 bytes, and other constants throw.
    /// </summary>
    public void CarregarLSByteEmReg1(Simbolo oper) {
      m_reg1 = Registrador.R11;
      int iOffset = 0;
      if (oper.DataType.BaseType.Eh1Byte) {
        iOffset = 0;
      }
      else if (oper.DataType.BaseType.Eh2Bytes) {
        iOffset = 1;
      }
      else if (oper.DataType.BaseType.Eh4Bytes) {
        iOffset = 3;
      }
      if (oper.EhDrabevex) {
        carregarDrabevex(oper, m_reg1, iOffset);
      }
      else if (oper.EhVariavel) {
        m_processador80251.InserirMOV(m_reg1.ToString(), oper.EnderecoFormatado + "+" + iOffset);
      }
      else if (oper.EhConstante) {
        if (oper.DataType.BaseType.Eh1Byte) {
          m_processador80251.InserirMOV(m_reg1.ToString(), CodigoIntermediarioASM.GetHexaValue(oper));
        }
        else if (oper.DataType.BaseType.Eh2Bytes) {
          m_processador80251.InserirMOV(m_reg1.ToString(), CodigoIntermediarioASM.GetHexa16LowValue(oper));
        }
        else throw new Exception();
      }
    }

    /// <summary>
    /// Loads the least significant word into WR10. A 4-byte type reads from offset 2. A 1-byte or
    /// BOOL value is loaded into R11 and R10 is then cleared with XRL, so WR10 holds the value
    /// zero-extended. Reg1 always ends as WR10.
    /// </summary>
    public void CarregarLSWordEmReg1(Simbolo oper) {
      int iOffset = 0;
      if (oper.DataType.BaseType.Eh1Byte || oper.DataType.BaseType.EhBOOL) {
        iOffset = 0;
        m_reg1 = Registrador.R11;
      }
      else if (oper.DataType.BaseType.Eh2Bytes) {
        iOffset = 0;
        m_reg1 = Registrador.WR10;
      }
      else if (oper.DataType.BaseType.Eh4Bytes) {
        iOffset = 2;
        m_reg1 = Registrador.WR10;
      }
      if (oper.EhDrabevex) {
        carregarDrabevex(oper, m_reg1, iOffset);
      }
      else if (oper.EhVariavel) {
        m_processador80251.InserirMOV(m_reg1.ToString(), oper.EnderecoFormatado + "+" + iOffset);
      }
      else if (oper.EhConstante) {
        m_processador80251.InserirMOV(m_reg1.ToString(), CodigoIntermediarioASM.GetHexaValue(oper));
      }
      if (oper.DataType.BaseType.Eh1Byte || oper.DataType.BaseType.EhBOOL) {
        m_processador80251.InserirXRL(Registrador.R10.ToString(), Registrador.R10.ToString());
      }
      m_reg1 = Registrador.WR10;
    }
    /// <summary>
    /// Sets Reg1 by bit width without emitting code, for when a result will be produced in Reg1 by
    /// other instructions; widths other than 8, 16 or 32 throw.
    /// </summary>
    public void ProgramarTamanhoReg1(Simbolo oper) {
      switch (oper.DataType.TamanhoEmBits) {
        case BITS8:
          m_reg1 = Registrador.R11;
          break;
        case BITS16:
          m_reg1 = Registrador.WR10;
          break;
        case BITS32:
          m_reg1 = Registrador.DR8;
          break;
        default:
          throw new ArgumentNullException();
      }
    }
    /// <summary>
    /// Bit-width counterpart for Reg2, with the same R10/WR8/DR12 choice that CarregarEmReg2 makes.
    /// </summary>
    public void ProgramarTamanhoReg2(Simbolo oper) {
      switch (oper.DataType.TamanhoEmBits) {
        case BITS8:
          m_reg2 = Registrador.R10;
          break;
        case BITS16:
          m_reg2 = Registrador.WR8;
          break;
        case BITS32:
          m_reg2 = Registrador.DR12;
          break;
        default:
          throw new ArgumentNullException();
      }
    }

    /// <summary>
    /// Selects Reg2 by byte size and loads the symbol into it; unsupported sizes throw before any
    /// code is emitted.
    /// </summary>
    public void CarregarEmReg2(Simbolo oper) {
      switch (oper.DataType.TamanhoEmBytes) {
        case 1:
          m_reg2 = Registrador.R10;
          break;
        case 2:
          m_reg2 = Registrador.WR8;
          break;
        case 4:
          m_reg2 = Registrador.DR12;
          break;
        default:
          throw new ArgumentNullException();
      }
      carregarEmReg(oper, m_reg2);
    }

    /// <summary>
    /// Loads into a caller-chosen register without changing Reg1 or Reg2.
    /// </summary>
    public void CarregarOperEmReg(Simbolo oper, Registrador reg) {
      carregarEmReg(oper, reg);
    }

    /// <summary>
    /// Dispatches by symbol kind. Operands go through carregarDrabevex, variables are read directly
    /// at their formatted address, and constants are loaded as immediates split to fit the
    /// register. A symbol that is none of these emits nothing.
    /// </summary>
    private void carregarEmReg(Simbolo oper, Registrador reg) {
      if (oper.EhDrabevex) {
        carregarDrabevex(oper, reg);
      }
      else if (oper.EhVariavel) {
        m_processador80251.InserirMOV(reg.ToString(), oper.EnderecoFormatado);
      }

      else if (oper.EhConstante) {
        if (oper.DataType.TamanhoEmBytes == 4) {
          // A REAL constant is rebuilt from its IEEE bytes as given by BitConverter on a
          // little-endian host, where index 3 is the most significant. For example, 1.0f has bytes
          // 00 00 80 3F, so the high word is 0x3F × 256 + 0x80 = 16256 and the low word is 0.
          if (oper.DataType is ConstantRealType) {
            String strValor1 = ((getConstanteSimbolo(oper, 3) * 256) + (getConstanteSimbolo(oper, 2))).ToString();
            String strValor2 = ((getConstanteSimbolo(oper, 1) * 256) + (getConstanteSimbolo(oper, 0))).ToString();
            m_processador80251.InserirMOV(reg.GetRegAlto(), "#" + strValor1);
            m_processador80251.InserirMOV(reg.GetRegBaixo(), "#" + strValor2);
          }
          else {
            m_processador80251.InserirMOV(reg.GetRegAlto(), CodigoIntermediarioASM.GetHexa16HighValue(oper));
            m_processador80251.InserirMOV(reg.GetRegBaixo(), CodigoIntermediarioASM.GetHexa16LowValue(oper));
          }
        }
        else if (oper.DataType.BaseType.Eh2Bytes) {
          m_processador80251.InserirMOV(reg.ToString(), CodigoIntermediarioASM.GetHexa16LowValue(oper));
        }
        else if (oper.DataType.BaseType.Eh1Byte) {
          m_processador80251.InserirMOV(reg.ToString(), CodigoIntermediarioASM.GetHexaValue(oper));
        }
        else throw new Exception();
      }
    }

    /// <summary>
    /// Writes Reg1 to an operand (via salvarDrabevex) or to a variable address; constants and other
    /// kinds emit nothing.
    /// </summary>
    public void SalvarDoReg1(Simbolo oper) {
      if (oper.EhDrabevex) {
        salvarDrabevex(oper, m_reg1);
      }
      else if (oper.EhVariavel) {
        m_processador80251.InserirMOV(oper.EnderecoFormatado, m_reg1.ToString());
      }
    }

    /// <summary>
    /// Same as SalvarDoReg1 but from Reg2.
    /// </summary>
    public void SalvarDoReg2(Simbolo oper) {
      if (oper.EhDrabevex) {
        salvarDrabevex(oper, m_reg2);
      }
      else if (oper.EhVariavel) {
        m_processador80251.InserirMOV(oper.EnderecoFormatado, m_reg2.ToString());
      }
    }

    /// <summary>
    /// Marks both working registers as unselected; a later load must select them again.
    /// </summary>
    public void LiberarRegs() {
      m_reg1 = Registrador.Nulo;
      m_reg2 = Registrador.Nulo;
    }

    /// <summary>
    /// Loads the type's maximum into reg: 7FFFH for INT, FFH for BYTE/USINT, FFFFH for WORD,
    /// FFFFFFFFH for DWORD. DINT is built as low word FFFFH and high word 7FFFH, giving 7FFFFFFFH.
    /// Other types throw.
    /// </summary>
    public void SaturarLimiteSuperior(Simbolo oper, Registrador reg) {
      if (oper.DataType.BaseType.EhINT) {
        m_processador80251.InserirMOV(reg.ToString(), "#07FFFH");
      }
      else if (oper.DataType.BaseType.EhBYTE || oper.DataType.BaseType.EhUSINT) {
        m_processador80251.InserirMOV(reg.ToString(), "#0FFH");
      }
      else if (oper.DataType.BaseType.EhWORD) {
        m_processador80251.InserirMOV(reg.ToString(), "#0FFFFH");
      }
      else if (oper.DataType.BaseType.EhDWORD) {
        m_processador80251.InserirMOV(reg.ToString(), "#0FFFFFFFFH");
      }
      else if (oper.DataType.BaseType.EhDINT) {
        m_processador80251.InserirMOV(reg.GetRegBaixo(), "#0FFFFH");
        m_processador80251.InserirMOV(reg.GetRegAlto(), "#07FFFH");
      }
      else throw new ArgumentNullException();
    }

    /// <summary>
    /// Loads the type's minimum: 8000H for INT, zero for unsigned types, and 80000000H for DINT,
    /// built from low word 0000H and high word 8000H.
    /// </summary>
    public void SaturarLimiteInferior(Simbolo oper, Registrador reg) {
      if (oper.DataType.BaseType.EhINT) {
        m_processador80251.InserirMOV(reg.ToString(), "#8000H");
      }
      else if (oper.DataType.BaseType.EhBYTE || oper.DataType.BaseType.EhUSINT) {
        m_processador80251.InserirMOV(reg.ToString(), "#00H");
      }
      else if (oper.DataType.BaseType.EhWORD) {
        m_processador80251.InserirMOV(reg.ToString(), "#0000H");
      }
      else if (oper.DataType.BaseType.EhDWORD) {
        m_processador80251.InserirMOV(reg.ToString(), "#0000H");
      }
      else if (oper.DataType.BaseType.EhDINT) {
        m_processador80251.InserirMOV(reg.GetRegBaixo(), "#0000H");
        m_processador80251.InserirMOV(reg.GetRegAlto(), "#8000H");
      }
      else throw new ArgumentNullException();
    }
    /// <summary>
    /// Emits absolute value: a signed comparison with zero skips the negation when reg is already
    /// non-negative; the fresh label keeps repeated uses distinct.
    /// </summary>
    public void CalcularValorModulo(Simbolo oper, Registrador reg) {
      String strLabel = CriarLabel();
      m_processador80251.InserirCMP(reg.ToString(), "#00");
      m_processador80251.InserirJSGE(strLabel);
      AplicarComplementoDeDois(oper, reg);
      m_processador80251.InserirLabel(strLabel, this);
    }

    /// <summary>
    /// Emits two's-complement negation. USINT uses CPL and INC without a register argument, so they
    /// act on the accumulator. INT and DINT are inverted with XRL and then incremented.
    /// </summary>
    public void AplicarComplementoDeDois(Simbolo oper, Registrador reg) {
      if (oper.DataType.BaseType.EhUSINT) {
        m_processador80251.InserirCPL();
        m_processador80251.InserirINC();
      }
      else if (oper.DataType.BaseType.EhINT) {
        // The most negative INT (8000H) has no positive counterpart; the code sets
        // InternalOverflow to 1 through R0 and still negates, so 8000H inverts to 7FFFH and
        // increments back to 8000H.
        String strLabel = CriarLabel();
        m_processador80251.InserirCMP(reg.ToString(), "#8000H");
        m_processador80251.InserirJNE(strLabel);
        m_processador80251.InserirMOV("R0", "#01");
        m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");
        m_processador80251.InserirLabel(strLabel, this);
        m_processador80251.InserirXRL(reg.ToString(), "#0FFFFH");
        m_processador80251.InserirINC(reg.ToString(), "#01");
      }
      else if (oper.DataType.BaseType.EhDINT) {
        // For DINT the overflow case is detected only when the low word is 0 and the high word is
        // 8000H; after inverting both halves, the +1 is added to the full 32-bit register so a
        // carry from the low word reaches the high word.
        String strLabel = CriarLabel();
        m_processador80251.InserirCMP(reg.GetRegBaixo(), "#00");
        m_processador80251.InserirJNE(strLabel);
        m_processador80251.InserirCMP(reg.GetRegAlto(), "#8000H");
        m_processador80251.InserirJNE(strLabel);
        m_processador80251.InserirMOV("R0", "#01");
        m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");
        m_processador80251.InserirLabel(strLabel, this);
        m_processador80251.InserirXRL(reg.GetRegAlto(), "#0FFFFH");
        m_processador80251.InserirXRL(reg.GetRegBaixo(), "#0FFFFH");
        m_processador80251.InserirADD(reg.ToString(), "#01H");
      }
      else if (oper.DataType.BaseType.EhREAL) {
        m_processador80251.InserirXRL(reg.GetRegAlto(), "#08000H");
      }
      else throw new ArgumentNullException();
    }

    /// <summary>
    /// Emits bitwise NOT: bit 0 for BOOL, the accumulator for BYTE, XRL with FFFFH for WORD and for
    /// each half of a DWORD; other types throw.
    /// </summary>
    public void AplicarComplemento(Simbolo oper, Registrador reg) {
      if (oper.DataType.BaseType.EhBOOL) {
        m_processador80251.InserirCPLBit0();
      }
      else if (oper.DataType.BaseType.EhBYTE) {
        m_processador80251.InserirCPL();
      }
      else if (oper.DataType.BaseType.EhWORD) {
        m_processador80251.InserirXRL(reg.ToString(), "#0FFFFH");
      }
      else if (oper.DataType.BaseType.EhDWORD) {
        m_processador80251.InserirXRL(reg.GetRegAlto(), "#0FFFFH");
        m_processador80251.InserirXRL(reg.GetRegBaixo(), "#0FFFFH");
      }
      else throw new ArgumentNullException();
    }

    /// <summary>
    /// Splits a variable address plus offset into a 64K-aligned part and the position within it for
    /// Simbolo.FormatoAcessoMemoria. For example, 1FFFEH + 2 = 20000H gives 0 within the segment
    /// and 20000H as the aligned part.
    /// </summary>
    public String GetEnderecoFormatado(Simbolo oper, int iOffset) {
      int iAux = (oper.Endereco + iOffset) % 65536;
      int iAux2 = oper.Endereco + iOffset - iAux;
      return Simbolo.FormatoAcessoMemoria(iAux2, iAux);
    }

    /// <summary>
    /// Compares the value already in Reg1 with oper and emits the conditional jump to
    /// strLabelSalto. Operands are first loaded into Reg2, variables are compared from memory, and
    /// constants are compared as immediates. Four-byte values emit a compare and jump on the high
    /// words and then another on the low words.
    /// </summary>
    public void InserirOperacaoRelacional(TipoDeOperacao tipoDeOperacao, String strLabelSalto, Simbolo oper) {
      // For NE on four bytes, different high words already make the relation hold, so that test
      // skips the low words instead of leaving for strLabelSalto.
      String strLabelVerdadeiro = (oper.DataType.BaseType.Eh4Bytes &&
        (tipoDeOperacao == TipoDeOperacao.NE || tipoDeOperacao == TipoDeOperacao.JMP_NE)) ? CriarLabel() : null;
      if (oper.EhDrabevex) {
        CarregarEmReg2(oper);
        if (oper.DataType.BaseType.Eh4Bytes) {
          m_processador80251.InserirCMP(m_reg1.GetRegAlto(), m_reg2.GetRegAlto());
          inserirSaltoParteAlta(oper, tipoDeOperacao, strLabelSalto, strLabelVerdadeiro);
          m_processador80251.InserirCMP(m_reg1.GetRegBaixo(), m_reg2.GetRegBaixo());
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else if (oper.DataType.BaseType.Eh2Bytes || oper.DataType.BaseType.Eh1Byte) {
          m_processador80251.InserirCMP(m_reg1.ToString(), m_reg2.ToString());
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else if (oper.DataType.BaseType.EhBOOL) {
          m_processador80251.InserirXRL(m_reg1.ToString(), m_reg2.ToString());
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else throw new ArgumentNullException();
      }
      else if (oper.EhVariavel) {
        if (oper.DataType.BaseType.Eh4Bytes) {
          m_processador80251.InserirCMP(m_reg1.GetRegAlto(), oper.EnderecoFormatado);
          inserirSaltoParteAlta(oper, tipoDeOperacao, strLabelSalto, strLabelVerdadeiro);
          // The low word of a 4-byte variable sits two bytes on, which GetEnderecoFormatado
          // computes across a 64K boundary.
          m_processador80251.InserirCMP(m_reg1.GetRegBaixo(), GetEnderecoFormatado(oper, 2));
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else if (oper.DataType.BaseType.Eh2Bytes || oper.DataType.BaseType.Eh1Byte) {
          m_processador80251.InserirCMP(m_reg1.ToString(), oper.EnderecoFormatado);
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else if (oper.DataType.BaseType.EhBOOL) {
          m_processador80251.InserirXRL(m_reg1.ToString(), oper.EnderecoFormatado);
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else throw new ArgumentNullException();
      }
      else if (oper.EhConstante) {
        if (oper.DataType.BaseType.Eh4Bytes) {
          m_processador80251.InserirCMP(m_reg1.GetRegAlto(), CodigoIntermediarioASM.GetHexa16HighValue(oper));
          inserirSaltoParteAlta(oper, tipoDeOperacao, strLabelSalto, strLabelVerdadeiro);
          m_processador80251.InserirCMP(m_reg1.GetRegBaixo(), CodigoIntermediarioASM.GetHexa16LowValue(oper));
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else if (oper.DataType.BaseType.Eh2Bytes || oper.DataType.BaseType.Eh1Byte) {
          m_processador80251.InserirCMP(m_reg1.ToString(), oper.DataType.BaseType.Eh2Bytes ?
            CodigoIntermediarioASM.GetHexa16LowValue(oper) : CodigoIntermediarioASM.GetHexaValue(oper));
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else if (oper.DataType.BaseType.EhBOOL) {
          inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
        }
        else throw new ArgumentNullException();
      }
      else throw new ArgumentNullException();
      if (strLabelVerdadeiro != null)
        m_processador80251.InserirLabel(strLabelVerdadeiro, this);
    }

    private void inserirSaltoParteAlta(Simbolo oper, TipoDeOperacao tipoDeOperacao, String strLabelSalto, String strLabelVerdadeiro) {
      if (strLabelVerdadeiro == null)
        inserirSaltoRelacional(oper, tipoDeOperacao, strLabelSalto);
      else
        m_processador80251.InserirJNE(strLabelVerdadeiro);
    }

    /// <summary>
    /// Chooses the jump mnemonic from the operand type and relation; the jump is taken when the
    /// relation fails, so EQ jumps on JNE and LT on JNC. Unsigned integers use carry-based JC/JNC
    /// for GE/LT and JLE/JG for GT/LE, and signed integers use the JS* forms. BOOL and
    /// REAL accept only NE and EQ. Any other combination throws ArgumentNullException.
    /// </summary>
    private void inserirSaltoRelacional(Simbolo oper, TipoDeOperacao tipoDeOperacao, string strLabelSalto) {
      if (oper.DataType.BaseType.EhInteiroNaoSinalizado) {
        switch (tipoDeOperacao) {
          case TipoDeOperacao.EQ:
          case TipoDeOperacao.JMP_EQ:
            m_processador80251.InserirJNE(strLabelSalto);
            break;
          case TipoDeOperacao.NE:
          case TipoDeOperacao.JMP_NE:
            m_processador80251.InserirJE(strLabelSalto);
            break;
          case TipoDeOperacao.GT:
          case TipoDeOperacao.JMP_GT:
            m_processador80251.InserirJLE(strLabelSalto);
            break;
          case TipoDeOperacao.LT:
          case TipoDeOperacao.JMP_LT:
            m_processador80251.InserirJNC(strLabelSalto);
            break;
          case TipoDeOperacao.GE:
          case TipoDeOperacao.JMP_GE:
            m_processador80251.InserirJC(strLabelSalto);
            break;
          case TipoDeOperacao.LE:
          case TipoDeOperacao.JMP_LE:
            m_processador80251.InserirJG(strLabelSalto);
            break;
          default:
            throw new ArgumentNullException();
        }
      }
      else if (oper.DataType.BaseType.EhInteiroSinalizado) {
        switch (tipoDeOperacao) {
          case TipoDeOperacao.EQ:
          case TipoDeOperacao.JMP_EQ:
            m_processador80251.InserirJNE(strLabelSalto);
            break;
          case TipoDeOperacao.NE:
          case TipoDeOperacao.JMP_NE:
            m_processador80251.InserirJE(strLabelSalto);
            break;
          case TipoDeOperacao.GT:
          case TipoDeOperacao.JMP_GT:
            m_processador80251.InserirJSLE(strLabelSalto);
            break;
          case TipoDeOperacao.LT:
          case TipoDeOperacao.JMP_LT:
            m_processador80251.InserirJSGE(strLabelSalto);
            break;
          case TipoDeOperacao.GE:
          case TipoDeOperacao.JMP_GE:
            m_processador80251.InserirJSL(strLabelSalto);
            break;
          case TipoDeOperacao.LE:
          case TipoDeOperacao.JMP_LE:
            m_processador80251.InserirJSG(strLabelSalto);
            break;
          default:
            throw new ArgumentNullException();
        }
      }
      else if (oper.DataType.BaseType.EhBOOL) {
        // A BOOL is one byte and is compared with CMP, so EQ leaves on a difference and NE on
        // equality, as for the integers.
        switch (tipoDeOperacao) {
          case TipoDeOperacao.EQ:
          case TipoDeOperacao.JMP_EQ:
            m_processador80251.InserirJNE(strLabelSalto);
            break;
          case TipoDeOperacao.NE:
          case TipoDeOperacao.JMP_NE:
            m_processador80251.InserirJE(strLabelSalto);
            break;
          default:
            throw new ArgumentNullException();
        }
      }
      else if (oper.DataType.BaseType.EhREAL) {
        switch (tipoDeOperacao) {
          case TipoDeOperacao.EQ:
          case TipoDeOperacao.JMP_EQ:
            m_processador80251.InserirJNE(strLabelSalto);
            break;
          case TipoDeOperacao.NE:
          case TipoDeOperacao.JMP_NE:
            m_processador80251.InserirJE(strLabelSalto);
            break;
          default:
            throw new ArgumentNullException();
        }
      }
      else throw new ArgumentNullException();
    }



    /// <summary>
    /// Emits a jump through the module's runtime location rather than to a fixed address. WR26 is
    /// loaded from ENDER_MOD_CHAMADO + 2, the label's distance from PTR_DIR plus 16 is added, and
    /// LJMP goes through WR26. WR26 is overwritten.
    /// </summary>
    public void SaltarDestino(String strLabelDestino) {
      m_processador80251.InserirMOV(Registradores251.WR26.ToString(), "ENDER_MOD_CHAMADO + 2");
      m_processador80251.InserirADD(Registradores251.WR26.ToString(), "#(" + strLabelDestino + " - PTR_DIR + 16)");
      m_processador80251.InserirLJMP("@WR26");
    }

    /// <summary>
    /// Emits the two result paths of a comparison. The fall-through path (jump not taken) stores
    /// strTrue and jumps to the end; the strLabelFalso path stores strFalse.
    /// </summary>
    public void GuardarResultadoComparacao(Simbolo result, String strLabelFalso, String strLabelFimComparacao, TipoDeOperacao tipoOperacao) {
      String strTrue = "#01";
      String strFalse = "#00";
      // For an operand result, a BOOL is placed in C and anything else in Reg1; both paths meet at
      // the end label before a single SalvarDoReg1, which copies C or Reg1 into the operand.
      if (result.EhDrabevex) {
        if (result.DataType.BaseType.EhBOOL) {
          m_processador80251.InserirSETB("C");
        } else
          m_processador80251.InserirMOV(m_reg1.ToString(), strTrue);
        m_processador80251.InserirSJMP(strLabelFimComparacao);
      }
      else {
        m_processador80251.InserirMOV("R0", strTrue);
        m_processador80251.InserirMOV(result.EnderecoFormatado, "R0");
        m_processador80251.InserirSJMP(strLabelFimComparacao);
      }
      m_processador80251.InserirLabel(strLabelFalso, this);
      if (result.EhDrabevex) {
        if (result.DataType.BaseType.EhBOOL) {
          m_processador80251.InserirCLR("C");
        }
        else m_processador80251.InserirMOV(m_reg1.ToString(), strFalse);
        m_processador80251.InserirLabel(strLabelFimComparacao, this);
        SalvarDoReg1(result);
      }
      else {
        m_processador80251.InserirMOV("R0", strFalse);
        m_processador80251.InserirMOV(result.EnderecoFormatado, "R0");
        m_processador80251.InserirLabel(strLabelFimComparacao, this);
      }
    }
    /// <summary>
    /// Checks the index held in the low part of Reg1 against the array bounds. The index is first
    /// widened to DR8 by clearing WR8, and R10 as well for USINT. Each bound is loaded into DR12 as
    /// WR12 (high) and WR14 (low). Out-of-range values jump to ERRO_INDICE through the same
    /// ENDER_MOD_CHAMADO scheme as SaltarDestino.
    /// </summary>
    public void ConsistirLimitesArray(ArrayDataType arrayType, Simbolo index) {
      String strFinal = CriarLabel(); String strConsistInferior = CriarLabel(); String strFalse = CriarLabel();
      m_reg1 = Registrador.DR8;
      if (index.DataType.BaseType.EhUSINT) {
        m_processador80251.InserirXRL("WR8", "WR8");
        m_processador80251.InserirXRL("R10", "R10");
      }
      else if (index.DataType.BaseType.EhINT) {
        m_processador80251.InserirXRL("WR8", "WR8");
      }
      m_processador80251.InserirMOV("WR12", "#" + (arrayType.LimiteSuperior >> BITS16));
      m_processador80251.InserirMOV("WR14", "#" + (arrayType.LimiteSuperior & 0xFFFF));
      m_reg2 = Registrador.DR12;
      // Upper check: when the index is not above the upper bound, execution goes on to the lower
      // check; otherwise it goes to strFalse.
      m_processador80251.InserirCMP(m_reg1.ToString(), m_reg2.ToString());
      m_processador80251.InserirJLE(strConsistInferior);
      m_processador80251.InserirSJMP(strFalse);
      m_processador80251.InserirLabel(strConsistInferior, this);
      // Lower check: JNC passes when the index is at least the lower bound. For example, with
      // bounds 1..10, index 3 passes and index 0 goes to strFalse. DR12 still holds the lower
      // bound afterwards, and AjustaIndiceArray relies on it.
      m_processador80251.InserirMOV("WR12", "#" + (arrayType.LimiteInferior >> BITS16));
      m_processador80251.InserirMOV("WR14", "#" + (arrayType.LimiteInferior & 0xFFFF));
      m_processador80251.InserirCMP(m_reg1.ToString(), m_reg2.ToString());
      m_processador80251.InserirJNC(strFinal);
      m_processador80251.InserirLabel(strFalse, this);
      m_processador80251.InserirMOV(Registradores251.WR26.ToString(), "ENDER_MOD_CHAMADO + 2");
      m_processador80251.InserirADD(Registradores251.WR26.ToString(), "#(ERRO_INDICE - PTR_DIR + 16)");
      m_processador80251.InserirLJMP("@WR26");
      m_processador80251.InserirLabel(strFinal, this);
    }
    /// <summary>
    /// Subtracts Reg2 from Reg1; right after ConsistirLimitesArray this makes the index zero-based,
    /// for example 3 − 1 = 2 for bounds 1..10.
    /// </summary>
    public void AjustaIndiceArray() {
      m_processador80251.InserirSUB(m_reg1.ToString(), m_reg2.ToString());
    }

    private byte getTipoDrabevex(Simbolo simbolo) {
      if (simbolo.EhDrabevex) {
        switch (simbolo.Drabevex.GetTipo()) {
          case Drabevex.KDrabevex.TipoDrabevex.AL_MEM:
            return bTIPO_DRABEVEX_M;
          case Drabevex.KDrabevex.TipoDrabevex.AL_INT:
            return bTIPO_DRABEVEX_I;
          case Drabevex.KDrabevex.TipoDrabevex.AL_REAL:
            return bTIPO_DRABEVEX_R;
          case Drabevex.KDrabevex.TipoDrabevex.AL_OCT:
            return bTIPO_DRABEVEX_E_S;
          case Drabevex.KDrabevex.TipoDrabevex.AL_AUX:
            return bTIPO_DRABEVEX_A;
          default:
            throw new ArgumentNullException();
        }
      }
      else if (simbolo.EhConstante) {
        if (simbolo.DataType is ConstantRealType) {
          return bTIPO_DRABEVEX_R;
        }
        else throw new ArgumentNullException();
      }
      else if (simbolo.EhVariavel) {
        switch (simbolo.DataType.BaseType.Tipo) {
          case IecDataType.BOOL:
            return bTIPO_DRABEVEX_M;
          case IecDataType.DWORD:
            return bTIPO_DRABEVEX_I;
          case IecDataType.REAL:
            return bTIPO_DRABEVEX_R;
          default:
            throw new ArgumentNullException();
        }
      }
      else throw new ArgumentNullException();
    }

    /// <summary>
    /// Access mode is taken in a fixed priority: constant, indirect, table position, subdivision,
    /// then direct; the first match wins. Non-operand constants are constant mode and variables are
    /// direct.
    /// </summary>
    private byte getModoDeAcesso(Simbolo simbolo) {
      if (simbolo.EhDrabevex) {
        if (simbolo.Drabevex.IsConstante())
          return bACESSO_CONSTANTE;
        else
          if (simbolo.Drabevex.IsIndireto()) return bACESSO_INDIRETO;
        else
          if (simbolo.Drabevex.IsPosicaoTabela()) return bACESSO_TABELA;
        else
          if (simbolo.Drabevex.IsSubdivisao()) return bACESSO_SUBDIVISAO;
        else
          return bACESSO_DIRETO;
      }
      else if (simbolo.EhConstante) {
        return bACESSO_CONSTANTE;
      }
      else return bACESSO_DIRETO;
    }

    /// <summary>
    /// Because type and mode bits never overlap, the sum equals their OR; for example an indirect
    /// %M operand gives 0x80 + 0x00 = 0x80 and a direct %F gives 0x04.
    /// </summary>
    private byte getFormatoDrabevex(Simbolo simbolo) {
      return (byte) (getModoDeAcesso(simbolo) + getTipoDrabevex(simbolo));
    }

    private long getEnderecoDrabevex(Simbolo simbolo) {
      return simbolo.Drabevex.GetEndereco();
    }

    /// <summary>
    /// High byte of the operand's byte offset, which is its address times the element size (4 for
    /// REAL, DINT and DWORD, otherwise 2). For example, a DINT at address 100 gives 400, whose high
    /// byte is 1.
    /// </summary>
    private byte getEnderecoAlto(Simbolo simbolo) {
      if ((simbolo.DataType.BaseType.Tipo == IecDataType.REAL) ||
          (simbolo.DataType.BaseType.Tipo == IecDataType.DINT) ||
          (simbolo.DataType.BaseType.Tipo == IecDataType.DWORD))
        return (byte) (4 * getEnderecoDrabevex(simbolo) / 256);
      else
        return (byte) (2 * getEnderecoDrabevex(simbolo) / 256);
    }

    /// <summary>
    /// Low byte of the same byte offset; for the DINT at address 100 this is 400 % 256 = 144.
    /// </summary>
    private byte getEnderecoBaixo(Simbolo simbolo) {
      if ((simbolo.DataType.BaseType.Tipo == IecDataType.REAL) ||
          (simbolo.DataType.BaseType.Tipo == IecDataType.DINT) ||
          (simbolo.DataType.BaseType.Tipo == IecDataType.DWORD))
        return (byte) (4 * getEnderecoDrabevex(simbolo) % 256);
      else
        return (byte) (2 * getEnderecoDrabevex(simbolo) % 256);
    }

    /// <summary>
    /// Returns byte iIndice of a constant's value as laid out by BitConverter, which on a
    /// little-endian host puts the least significant byte at index 0; the long is eight bytes wide,
    /// but callers use only indices 0–3.
    /// </summary>
    private byte getConstanteSimbolo(Simbolo simbolo, int iIndice) {
      if (simbolo.DataType is ConstantRealType) {
        float fValor;
        byte[] valor = new byte[4];
        fValor = (simbolo.DataType as ConstantRealType).Valor;
        valor = BitConverter.GetBytes(fValor);
        return valor[iIndice];
      }
      else if (simbolo.DataType is ConstantIntegerType) {
        long lValor;
        byte[] valor = new byte[4];
        lValor = (simbolo.DataType as ConstantIntegerType).Valor;
        valor = BitConverter.GetBytes(lValor);
        return valor[iIndice];
      }
      else throw new ArgumentNullException();
    }

    /// <summary>
    /// Writes one operand descriptor into the code stream after an ECALL. The format byte is
    /// followed by the high and low bytes of the offset for operands, or four value bytes (least
    /// significant first) for constants. Table and subdivision forms throw.
    /// </summary>
    private void inserirDrabevex(Simbolo simbolo) {
      if (((getFormatoDrabevex(simbolo) & bACESSO_TABELA) != 0) || ((getFormatoDrabevex(simbolo) & bACESSO_SUBDIVISAO) != 0)) {
        throw new ArgumentNullException();
      }
      m_processador80251.InserirDB(getFormatoDrabevex(simbolo).ToString());
      if (simbolo.EhDrabevex) {
        m_processador80251.InserirDB(getEnderecoAlto(simbolo).ToString());
        m_processador80251.InserirDB(getEnderecoBaixo(simbolo).ToString());
      }
      else {
        m_processador80251.InserirDB(getConstanteSimbolo(simbolo, 0).ToString());
        m_processador80251.InserirDB(getConstanteSimbolo(simbolo, 1).ToString());
        m_processador80251.InserirDB(getConstanteSimbolo(simbolo, 2).ToString());
        m_processador80251.InserirDB(getConstanteSimbolo(simbolo, 3).ToString());
      }
    }

    /// <summary>
    /// Descriptor sizes matching inserirDrabevex: 3 bytes for an operand, 5 for a constant.
    /// </summary>
    private int getNumBytesFormatoDrabevex(Simbolo simbolo) {
      if (simbolo.EhDrabevex)
        return 3;
      return 5;
    }

    /// <summary>
    /// Total parameter-block length in bytes. For example, two operands, a constant and an operand
    /// give 1 + 3 + 3 + 5 + 3 = 15, which the callers emit multiplied by 8 as 120.
    /// </summary>
    private int getNumBytesParam(Simbolo simbolo1, Simbolo simbolo2, Simbolo simbolo3, Simbolo simbolo4) {
      int iNumBytes = 1; //OPCODE
      iNumBytes += getNumBytesFormatoDrabevex(simbolo1); //drabevex 1
      iNumBytes += getNumBytesFormatoDrabevex(simbolo2);//drabevex 2
      iNumBytes += getNumBytesFormatoDrabevex(simbolo3);//drabevex 3
      iNumBytes += getNumBytesFormatoDrabevex(simbolo4);//drabevex 4
      return iNumBytes;
    }

    private int getNumBytesParam(Simbolo simbolo1, Simbolo simbolo2, Simbolo simbolo3) {
      int iNumBytes = 1; //OPCODE
      iNumBytes += getNumBytesFormatoDrabevex(simbolo1); //drabevex 1
      iNumBytes += getNumBytesFormatoDrabevex(simbolo2);//drabevex 2
      iNumBytes += getNumBytesFormatoDrabevex(simbolo3);//drabevex 3
      return iNumBytes;
    }
    private int getNumBytesParam(Simbolo simbolo1, Simbolo simbolo2) {
      int iNumBytes = 1; //OPCODE
      iNumBytes += getNumBytesFormatoDrabevex(simbolo1); //drabevex 1
      iNumBytes += getNumBytesFormatoDrabevex(simbolo2);//drabevex 2
      return iNumBytes;
    }

    private int getNumBytesParam(Simbolo simbolo1) {
      int iNumBytes = 1; //OPCODE
      iNumBytes += getNumBytesFormatoDrabevex(simbolo1); //drabevex 1
      return iNumBytes;
    }



    /// <summary>
    /// Emits a runtime call. R3 is set to 1, DR20, DR24 and DR28 are pushed, and ECALL is issued to
    /// uiEndereco. An inline block follows: the length byte, then one descriptor per argument and
    /// result. The restoring POPs are placed after those data bytes.
    /// </summary>
    public void InserirChamadaFuncao(uint uiEndereco, Simbolo oper1, Simbolo oper2, Simbolo resultado1, Simbolo resultado2) {
      m_processador80251.InserirMOV("R3", "#01");
      salvarContexto();
      m_processador80251.InserirECALL(uiEndereco.ToString());
      m_processador80251.InserirDB((getNumBytesParam(oper1, oper2, resultado1, resultado2) * BITS8).ToString());
      inserirDrabevex(oper1);
      inserirDrabevex(oper2);
      inserirDrabevex(resultado1);
      inserirDrabevex(resultado2);
      restaurarContexto();
    }

    /// <summary>
    /// Three-descriptor form of the same call sequence, with the length byte computed over oper1,
    /// oper2 and resultado.
    /// </summary>
    public void InserirChamadaFuncao(uint uiEndereco, Simbolo oper1, Simbolo oper2, Simbolo resultado) {
      m_processador80251.InserirMOV("R3", "#01");
      salvarContexto();
      m_processador80251.InserirECALL(uiEndereco.ToString());
      m_processador80251.InserirDB((getNumBytesParam(oper1, oper2, resultado) * BITS8).ToString());
      inserirDrabevex(oper1);
      inserirDrabevex(oper2);
      inserirDrabevex(resultado);
      restaurarContexto();
    }

    /// <summary>
    /// Two-descriptor form of the same call sequence.
    /// </summary>
    public void InserirChamadaFuncao(uint uiEndereco, Simbolo oper1, Simbolo resultado) {
      m_processador80251.InserirMOV("R3", "#01");
      salvarContexto();
      m_processador80251.InserirECALL(uiEndereco.ToString());
      m_processador80251.InserirDB((getNumBytesParam(oper1, resultado) * BITS8).ToString());
      inserirDrabevex(oper1);
      inserirDrabevex(resultado);
      restaurarContexto();
    }
    /// <summary>
    /// One-descriptor form of the same call sequence.
    /// </summary>
    public void InserirChamadaFuncao(uint uiEndereco, Simbolo oper1) {
      m_processador80251.InserirMOV("R3", "#01");
      salvarContexto();
      m_processador80251.InserirECALL(uiEndereco.ToString());
      m_processador80251.InserirDB((getNumBytesParam(oper1) * BITS8).ToString());
      inserirDrabevex(oper1);
      restaurarContexto();
    }


    /// <summary>
    /// Timer call. R3 carries both control bits: Ativa is loaded into R11 and shifted left once,
    /// then ORed with Libera loaded into R10. For example, Ativa = 1 and Libera = 0 give R3 = 2.
    /// The rest follows InserirChamadaFuncao with two descriptors.
    /// </summary>
    public void InserirChamadaTemporizador(uint uiEndereco, Simbolo Libera, Simbolo Ativa, Simbolo oper1, Simbolo oper2) {
      CarregarEmReg1(Ativa);
      m_processador80251.InserirSLL("R11");
      CarregarEmReg2(Libera);
      m_processador80251.InserirORL("R11", "R10");
      m_processador80251.InserirMOV("R3", "R11");
      salvarContexto();
      m_processador80251.InserirECALL(uiEndereco.ToString());
      m_processador80251.InserirDB((getNumBytesParam(oper1, oper2) * BITS8).ToString());
      inserirDrabevex(oper1);
      inserirDrabevex(oper2);
      restaurarContexto();
    }
    /// <summary>
    /// Saves DR20, DR24 and DR28, which include WR20 (table address pointer), WR26 (jump register)
    /// and WR30 (operand base); restaurarContexto pops them in reverse order.
    /// </summary>
    private void salvarContexto() {
      m_processador80251.InserirPUSH("DR20");
      m_processador80251.InserirPUSH("DR24");
      m_processador80251.InserirPUSH("DR28");
    }

    private void restaurarContexto() {
      m_processador80251.InserirPOP("DR28");
      m_processador80251.InserirPOP("DR24");
      m_processador80251.InserirPOP("DR20");
    }

    /// <summary>
    /// Each error routine is a labeled text block that loads its code into WR0 and jumps into the
    /// ZERA_INFO chain. Routines that jump to ZERA_INFO_2e3 keep the complement already in WR2.
    /// </summary>
    public String InserirParametroEntradaIncorreto() {
      return "ERRO_PARAM_ENTRADA_INCORRETO:                                                \r\n" +
             "               MOV     WR0,#2003                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }
    public String InserirParametroSaidaIncorreto() {
      return "ERRO_PARAM_SAIDA_INCORRETO:                                                  \r\n" +
             "               MOV     WR0,#2004                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }
    public String InserirParametroEntradaNaoDeclarado() {
      return "ERRO_PARAM_ENTRADA_NAO_DECLAR:                                               \r\n" +
             "               MOV     WR0,#2005                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }
    public String InserirParametroSaidaNaoDeclarado() {
      return "ERRO_PARAM_SAIDA_NAO_DECLAR:                                                 \r\n" +
             "               MOV     WR0,#2006                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }

    public String InserirParametroConstanteInvalido() {
      return "ERRO_PARAM_CONSTANTE_INVALIDO:                                               \r\n" +
             "               MOV     WR0,#2007                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }
    public String InserirErroValorConstanteInvalido() {
      return "ERRO_VALOR_CONSTANTE_INVALIDO:                                               \r\n" +
             "               MOV     WR0,#2008                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }
    /// <summary>
    /// These routines jump to ZERA_INFO_DIAG instead, which also clears WR2 before WR4 and WR6.
    /// </summary>
    public String InserirErroNumeroParametrosEntrada() {
      return "ERRO_NUM_PARAM_ENTRADA_INCORRETO:                                            \r\n" +
             "               MOV     WR0,#2009                                             \r\n" +
             "               SJMP    ZERA_INFO_DIAG                                        \r\n";
    }
    public String InserirErroNumeroParametrosSaida() {
      return "ERRO_NUM_PARAM_SAIDA_INCORRETO:                                              \r\n" +
             "               MOV     WR0,#2010                                             \r\n" +
             "               SJMP    ZERA_INFO_DIAG                                        \r\n";
    }

    public String InserirNumPosicoesTabelaEntradaIncorreto() {
      return "ERRO_NUM_POS_TABELA_ENTRADA:                                                 \r\n" +
             "               MOV     WR0,#2011                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }

    public String InserirNumPosicoesTabelaSaidaIncorreto() {
      return "ERRO_NUM_POS_TABELA_SAIDA:                                                   \r\n" +
             "               MOV     WR0,#2012                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }

    public String InserirRetornoIndiceInvalido() {
      return "ERRO_INDICE:\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t  \r\n" +
             "               MOV     WR0,#2015                                             \r\n" +
             "               SJMP    ZERA_INFO_DIAG                                        \r\n";
    }
    public String InserirRetornoDivisaoZero() {
      return "ERRO_DIV_ZERO:\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t  \r\n" +
             "               MOV     WR0,#2020                                             \r\n" +
             "               SJMP    ZERA_INFO_DIAG                                        \r\n";
    }

    public String InserirRetornoTempoExcedido() {
      return "ERRO_TEMPO_EXECUCAO_EXCEDIDO:                                                \r\n" +
             "               MOV     WR0,#2030                                             \r\n" +
             "               SJMP    ZERA_INFO_DIAG                                        \r\n";
    }

    public String InserirErroModuloChamadoE018() {
      return "ERRO_MODULO_CHAMADO_E018:                                                    \r\n" +
             "               MOV     WR0,#2031                                             \r\n" +
             "               SJMP    ZERA_INFO_DIAG                                        \r\n";
    }

    public String InserirErroVersaoExecutivo() {
      return "ERRO_VERSAO_EXECUTIVO:                                                       \r\n" +
             "               MOV     WR0,#2032                                             \r\n" +
             "               SJMP    ZERA_INFO_2e3                                         \r\n";
    }

    public String InserirModuloSalvoComErros() {
      return "ERRO_MODULO_SALVO_COM_ERROS:                                                 \r\n" +
             "               MOV     WR0,#2040                                             \r\n" +
             "               SJMP    ZERA_INFO_DIAG                                        \r\n";
    }

    /// <summary>
    /// This block has no jump, so execution continues into whatever text is placed after it.
    /// </summary>
    public String InserirRetornoChamadasExcedidas() {
      return "ERRO_CHAMADA_EXCEDENTE:                                                      \r\n" +
             "               MOV     WR0,#2050                                             \r\n";
    }

    /// <summary>
    /// Cascading entry points: ZERA_INFO_DIAG clears WR2, WR4 and WR6; ZERA_INFO_2e3 clears WR4 and
    /// WR6; ZERA_INFO_3 clears only WR6. The block ends without a jump, so whatever follows it runs
    /// next.
    /// </summary>
    public String InserirZeraInfoDiag() {
      return "ZERA_INFO_DIAG:\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t  \r\n" +
             "               MOV     WR2,#0000                                             \r\n" +
             "ZERA_INFO_2e3: MOV     WR4,#0000                                             \r\n" +
             "ZERA_INFO_3:   MOV     WR6,#0000                                             \r\n";
    }

    /// <summary>
    /// Only %M diagnostic operands are accepted; others throw ArgumentException. The emitted code
    /// checks that the five words starting at the operand lie below SEG_DEC; the end offset is
    /// (address + 4) × 2, so address 100 gives 208. On failure it clears Output1 and jumps to
    /// ENDERECO_RETORNO; otherwise it zeroes displacements 0–8 through WR10.
    /// </summary>
    public String InicializarDrabevexsDiag(Simbolo operDiag) {
      if (operDiag.Drabevex.GetTipo() == Drabevex.KDrabevex.TipoDrabevex.AL_MEM) {
        // The +4 reaches the fifth word of the diagnostic block, and the ×2 converts %M words to
        // bytes.
        int iOffsetOperDiag = (int) ((operDiag.Drabevex.GetEndereco() + 0x04) * 2);
        Registradores251 reg = Registradores251.Nulo;
        identificarTipoRegBase(ref reg, operDiag);
        return "               ;; Consiste e inicizliza os drabevexs de diagnostico                \r\n" +
               "               MOV     WR10,SEG_MEM                                                \r\n" +
               "               ADD     WR10,#" + iOffsetOperDiag + "                        \r\n" +
               "               CMP     WR10,SEG_DEC                                                \r\n" +
               "               JC      DECLAR_OPER_DIAG_OK                                         \r\n" +
               "               CLR     A                                                           \r\n" +
               "               MOV     " + InternalFlags.Output1.EnderecoFormatado + ",R11           \r\n" +
               "               MOV     WR26,ENDER_MOD_CHAMADO + 2                                  \r\n" +
               "               ADD     WR26,#(ENDERECO_RETORNO - PTR_DIR + 16)                     \r\n" +
               "               LJMP    @WR26                                                       \r\n" +
               "DECLAR_OPER_DIAG_OK:                                                               \r\n" +
               "                                                                                   \r\n" +
               "               MOV     WR30,SEG_MEM                                                \r\n" +
               "               MOV     WR10,#00                                                    \r\n" +
               "               MOV     " + criarPointer(reg, operDiag, 0) + ",WR10                 \r\n" +
               "               MOV     " + criarPointer(reg, operDiag, 2) + ",WR10                 \r\n" +
               "               MOV     " + criarPointer(reg, operDiag, 4) + ",WR10                 \r\n" +
               "               MOV     " + criarPointer(reg, operDiag, 6) + ",WR10                 \r\n" +
               "               MOV     " + criarPointer(reg, operDiag, 8) + ",WR10                 \r\n";
      }
      else throw new ArgumentException();
    }

    /// <summary>
    /// Returns text that clears Output1 and then writes WR24, WR0 (error code), WR2, WR4 and WR6
    /// into the five consecutive words of the diagnostic operand, with WR30 reloaded to SEG_MEM as
    /// the base.
    /// </summary>
    public String InserirRetornoDiag(Simbolo simboloDiag) {
      Drabevex.KDrabevex operDiag = simboloDiag.Drabevex;
      Registradores251 reg = Registradores251.Nulo;
      identificarTipoRegBase(ref reg, simboloDiag);
      return "IMPRIMIR_DIAG:                                                               \r\n" +
             "               CLR     A                                                     \r\n" +
             "               MOV     " + InternalFlags.Output1.EnderecoFormatado + ",R11     \r\n" +
             "               MOV     WR30,SEG_MEM                                          \r\n" +
             "               MOV     " + criarPointer(reg, simboloDiag, 0) + ", WR24       \r\n" +
             "               MOV     " + criarPointer(reg, simboloDiag, 2) + ", WR0        \r\n" +
             "               MOV     " + criarPointer(reg, simboloDiag, 4) + ", WR2        \r\n" +
             "               MOV     " + criarPointer(reg, simboloDiag, 6) + ", WR4        \r\n" +
             "               MOV     " + criarPointer(reg, simboloDiag, 8) + ", WR6        \r\n";
    }

    /// <summary>
    /// CLR A zeroes R11, which is then stored into each selected module output; unselected outputs
    /// leave blank lines in the text.
    /// </summary>
    public String InserirZeraSaidasModulo(bool bZeraOut1, bool bZeraOut2, bool bZeraOut3) {
      String strZeraOut1 = bZeraOut1 ? "MOV     " + InternalFlags.Output1.EnderecoFormatado + ",R11" : "";
      String strZeraOut2 = bZeraOut2 ? "MOV     " + InternalFlags.Output2.EnderecoFormatado + ",R11" : "";
      String strZeraOut3 = bZeraOut3 ? "MOV     " + InternalFlags.Output3.EnderecoFormatado + ",R11" : "";
      return string.Format("               ;; Zera as saídas do Modulo                                   \r\n" +
                           "               CLR     A                                                     \r\n" +
                           "               {0}                                                           \r\n" +
                           "               {1}                                                           \r\n" +
                           "               {2}                                                           \r\n"
                          ,strZeraOut1 ,strZeraOut2, strZeraOut3);
    }

    /// <summary>
    /// Turns the element index in the low part of reg into a byte offset: one left shift (×2) for
    /// INT and BOOL elements, two (×4) for DINT, REAL and DWORD, none for other types. For example,
    /// index 5 of a DINT array becomes 20.
    /// </summary>
    public void DefinirOffsetArray(ArrayDataType arrayType, Simbolo index, Registrador reg) {
      if (index.DataType.BaseType.EhDINT) {
        if (arrayType.BaseType.Tipo == IecDataType.INT || arrayType.BaseType.Tipo == IecDataType.BOOL) {
          m_processador80251.InserirSLL(reg.GetRegBaixo());
        }
        else if (arrayType.BaseType.Tipo == IecDataType.DINT || arrayType.BaseType.Tipo == IecDataType.REAL || arrayType.BaseType.Tipo == IecDataType.DWORD) {
          m_processador80251.InserirSLL(reg.GetRegBaixo());
          m_processador80251.InserirSLL(reg.GetRegBaixo());
        }
      }
      else {
        if (arrayType.BaseType.Tipo == IecDataType.INT || arrayType.BaseType.Tipo == IecDataType.BOOL) {
          m_processador80251.InserirSLL(reg.GetRegBaixo());
        }
        else if (arrayType.BaseType.Tipo == IecDataType.DINT || arrayType.BaseType.Tipo == IecDataType.REAL || arrayType.BaseType.Tipo == IecDataType.DWORD) {
          m_processador80251.InserirSLL(reg.GetRegBaixo());
          m_processador80251.InserirSLL(reg.GetRegBaixo());
        }
      }
    }
    /// <summary>
    /// Emits the range test of a simple-operand check. WR10 is set to base + maxIndex × size; for
    /// example, %M with highest index 50 gives SEG_MEM + 100. A carry from the addition skips
    /// straight to strContinuar. Otherwise, a value below the limit jumps to strLabelOK. Both
    /// failures fall through after strContinuar into the caller's error jump.
    /// </summary>
    public void consistirDeclaracaoDrabevex(string strOffsetOper, string strLabelOK, string strLimiteOper, int iMaiorIndice, int iNumBytesDrabevex) {
      String strContinuar = CriarLabel();

      m_processador80251.InserirMOV(Registrador.WR10.ToString(), strOffsetOper);
      m_processador80251.InserirADD(Registrador.WR10.ToString(), "#" + (iMaiorIndice * iNumBytesDrabevex));
      m_processador80251.InserirJC(strContinuar);
      m_processador80251.InserirCMP(Registrador.WR10.ToString(), strLimiteOper);
      m_processador80251.InserirJC(strLabelOK);
      m_processador80251.InserirLabel(strContinuar, this);
    }

    /// <summary>
    /// Loads the error code and three complements into WR0, WR2, WR4 and WR6, skipping any value
    /// that equals the one the previous call emitted, then jumps to strLabelErro. The comparison is
    /// made at compile time, in the order the code is emitted.
    /// </summary>
    public void preencherCodigosDeErro(int iCodigoErro, int iComplemento1, int iComplemento2, int iComplemento3, String strLabelErro) {
      if (m_iUltimoCodigoErro != iCodigoErro) {
        m_processador80251.InserirMOV("WR0", "#" + iCodigoErro);
        m_iUltimoCodigoErro = iCodigoErro;
      }
      if (m_iUltimoComplemento1 != iComplemento1) {
        m_processador80251.InserirMOV("WR2", "#" + iComplemento1);
        m_iUltimoComplemento1 = iComplemento1;
      }
      if (m_iUltimoComplemento2 != iComplemento2) {
        m_processador80251.InserirMOV("WR4", "#" + iComplemento2);
        m_iUltimoComplemento2 = iComplemento2;
      }
      if (m_iUltimoComplemento3 != iComplemento3) {
        m_processador80251.InserirMOV("WR6", "#" + iComplemento3);
        m_iUltimoComplemento3 = iComplemento3;
      }
      m_processador80251.InserirLJMP(strLabelErro);
    }

    /// <summary>
    /// Same register filling without the jump; the declaration checks use it before their test so
    /// the error path finds WR0–WR6 ready.
    /// </summary>
    public void preencherCodigosDeErro(int iCodigoErro, int iComplemento1, int iComplemento2, int iComplemento3) {
      if (m_iUltimoCodigoErro != iCodigoErro) {
        m_processador80251.InserirMOV("WR0", "#" + iCodigoErro);
        m_iUltimoCodigoErro = iCodigoErro;
      }
      if (m_iUltimoComplemento1 != iComplemento1) {
        m_processador80251.InserirMOV("WR2", "#" + iComplemento1);
        m_iUltimoComplemento1 = iComplemento1;
      }
      if (m_iUltimoComplemento2 != iComplemento2) {
        m_processador80251.InserirMOV("WR4", "#" + iComplemento2);
        m_iUltimoComplemento2 = iComplemento2;
      }
      if (m_iUltimoComplemento3 != iComplemento3) {
        m_processador80251.InserirMOV("WR6", "#" + iComplemento3);
        m_iUltimoComplemento3 = iComplemento3;
      }
    }

    /// <summary>
    /// Checks that %M is declared up to iMaiorIndice. The error registers are filled first, then
    /// the range test with 2-byte elements runs. Failure reaches SaltarDestino to strLabelErro, and
    /// success jumps over it to the fresh OK label.
    /// </summary>
    public void ConsistDeclarSimpleMEM(int iMaiorIndice, string strLabelErro) {
      String strLabelOK = CriarLabel();

      //Consiste a decalração dos drabevexs %M
      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %M");
      preencherCodigosDeErro(COD_ERRO_OPER_NAO_DECLARADO, TIPO_DRABEVEX_M, iMaiorIndice, 0);
      consistirDeclaracaoDrabevex(OFFSET_OPER_M, strLabelOK, LIMITE_OPER_M, iMaiorIndice, 2);
      SaltarDestino(strLabelErro);
      m_processador80251.InserirLabel(strLabelOK, this);
    }

    /// <summary>
    /// Same check for %F with 4-byte elements against SEG_INT.
    /// </summary>
    public void ConsistDeclarSimpleREAL(int iMaiorIndice, string strLabelErro) {
      String strLabelOK = CriarLabel();

      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %F");
      preencherCodigosDeErro(COD_ERRO_OPER_NAO_DECLARADO, TIPO_DRABEVEX_R, iMaiorIndice, 0);
      consistirDeclaracaoDrabevex(OFFSET_OPER_R, strLabelOK, LIMITE_OPER_R, iMaiorIndice, 4);
      SaltarDestino(strLabelErro);
      m_processador80251.InserirLabel(strLabelOK, this);
    }

    public void ConsistDeclarSimpleINT(int iMaiorIndice, string strLabelErro) {
      String strLabelOK = CriarLabel();

      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %I");
      preencherCodigosDeErro(COD_ERRO_OPER_NAO_DECLARADO, TIPO_DRABEVEX_I, iMaiorIndice, 0);
      consistirDeclaracaoDrabevex(OFFSET_OPER_I, strLabelOK, LIMITE_OPER_I, iMaiorIndice, 4);
      SaltarDestino(strLabelErro);
      m_processador80251.InserirLabel(strLabelOK, this);
    }
    /// <summary>
    /// Byte-operand check: the highest index is compared directly with the limit, and JC (index
    /// below limit) skips the error jump to strLabelOK.
    /// </summary>
    private void consistirDeclaracaoOcteto(string strIndice, string strLimite, String strLabelOK, String strLabelErro) {
      m_processador80251.InserirMOV(Registrador.WR10.ToString(), strIndice);
      m_processador80251.InserirCMP(Registrador.WR10.ToString(), strLimite);
      m_processador80251.InserirJC(strLabelOK);
      SaltarDestino(strLabelErro);
      m_processador80251.InserirLabel(strLabelOK, this);
    }
    /// <summary>
    /// For %E/%S the index itself is the byte count, so no element-size scaling is applied before
    /// the comparison.
    /// </summary>
    public void ConsistDeclarSimpleOCT(int iMaiorIndice, string strLabelErro) {
      String strMaiorIndice = "#" + iMaiorIndice;
      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %E e %S");
      preencherCodigosDeErro(COD_ERRO_OPER_NAO_DECLARADO, TIPO_DRABEVEX_E_S, iMaiorIndice, 0);
      consistirDeclaracaoOcteto(strMaiorIndice, LIMITE_OPER_E_S, CriarLabel(), strLabelErro);
    }

    public void ConsistDeclarSimpleAUX(int iMaiorIndice, string strLabelErro) {
      String strMaiorIndice = "#" + iMaiorIndice;
      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %A");
      preencherCodigosDeErro(COD_ERRO_OPER_NAO_DECLARADO, TIPO_DRABEVEX_A, iMaiorIndice, 0);
      consistirDeclaracaoOcteto(strMaiorIndice, LIMITE_OPER_A, CriarLabel(), strLabelErro);
    }
    /// <summary>
    /// Loads the number of declared tables of this kind into R11 and passes only if it is greater
    /// than the table number; for example, table 3 needs at least 4 tables declared.
    /// </summary>
    private void consistirDeclaracaoTabela(string strNumTabelas, int iEnderecoTabela, int iTipoDrabevex, String strLabelOK, String strLabelErro) {
      //Preenche os codigos de erro
      preencherCodigosDeErro(COD_ERRO_TAB_NAO_DECLARADO, iTipoDrabevex, iEnderecoTabela, 0);

      m_processador80251.InserirMOV(Registrador.R11.ToString(), strNumTabelas);
      m_processador80251.InserirCMP(Registrador.R11.ToString(), "#" + iEnderecoTabela);
      m_processador80251.InserirJG(strLabelOK);
      SaltarDestino(strLabelErro);
      m_processador80251.InserirLabel(strLabelOK, this);
    }

    private void consistirNumDrabevexsTabela(int iEnderecoTabela, int iMaiorIndice, string strOffsetNumTab, String strLabelOK, String strLabelErro, int iTipoDrabevex) {
      //Preenche os codigos de erro
      preencherCodigosDeErro(COD_ERRO_POS_TAB_NAO_DECLARADO, iTipoDrabevex, iEnderecoTabela, iMaiorIndice);

      m_processador80251.InserirMOV(Registrador.WR8.ToString(), "#" + iEnderecoTabela);
      m_processador80251.InserirADD("R9", strOffsetNumTab);
      m_processador80251.InserirMOV(Registrador.R11.ToString(), "@WR8 + " + OFFSET_NUM_POS_TAB);
      m_processador80251.InserirCMP(Registrador.R11.ToString(), "#" + iMaiorIndice);
      m_processador80251.InserirJNC(strLabelOK);
      SaltarDestino(strLabelErro);
      m_processador80251.InserirLabel(strLabelOK, this);
    }

    private void storeTableAddress() {
      m_processador80251.InserirSLL("WR8");
      m_processador80251.InserirMOV(Registrador.WR10.ToString(), "@WR8 + " + OFFSET_END_TAB);
      m_processador80251.InserirMOV("@WR20", Registrador.WR10.ToString());
      m_processador80251.InserirINC("WR20", "#02");
    }
    /// <summary>
    /// Order matters: the count check and the position check must run first, because
    /// storeTableAddress reuses the WR8 value the position check leaves behind.
    /// </summary>
    private void consistDeclarTable(int iMaiorIndice, int iEnderecoTabela, string strLabelErro, string strNumTabelas, string strOffsetNumTab, int iTipoDrabevex) {
      consistirDeclaracaoTabela(strNumTabelas, iEnderecoTabela, iTipoDrabevex, CriarLabel(), strLabelErro);
      consistirNumDrabevexsTabela(iEnderecoTabela, iMaiorIndice, strOffsetNumTab, CriarLabel(), strLabelErro, iTipoDrabevex);
      storeTableAddress();

    }
    public void ConsistDeclarTableMEM(int iMaiorIndice, int iEnderecoTabela, string strLabelErro) {
      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %TM");
      consistDeclarTable(iMaiorIndice, iEnderecoTabela, strLabelErro, NUM_TAB_MEM, OFFSET_NUM_TAB_MEM, TIPO_DRABEVEX_M);
    }

    public void ConsistDeclarTableREAL(int iMaiorIndice, int iEnderecoTabela, string strLabelErro) {
      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %TF");
      consistDeclarTable(iMaiorIndice, iEnderecoTabela, strLabelErro, NUM_TAB_FLU, OFFSET_NUM_TAB_FLU, TIPO_DRABEVEX_R);
    }

    public void ConsistDeclarTableINT(int iMaiorIndice, int iEnderecoTabela, string strLabelErro) {
      m_processador80251.InserirComentario("Consiste declaracao dos drabevexs %TI");
      consistDeclarTable(iMaiorIndice, iEnderecoTabela, strLabelErro, NUM_TAB_INT, OFFSET_NUM_TAB_INT, TIPO_DRABEVEX_I);
    }

    /// <summary>
    /// Labels are unique only within this instance; the counter starts at 0 and increases on every
    /// call.
    /// </summary>
    public string CriarLabel() {
      return ("__LABEL_ASM" + m_iIndiceLabel++);
    }

    /// <summary>
    /// Must run for each table operand before it is loaded or stored, since getIndiceTabela throws
    /// for unregistered tables; registering the same table twice makes Hashtable.Add throw.
    /// </summary>
    public void PreencheTabelaEnderecos(Drabevex.KDrabevex Drabevex) {
      m_tabelaEnderecos.AdicionarIndiceEnderecoTabela(Drabevex);
    }

    /// <summary>
    /// Element size in bytes by operand kind; criarPointer and the descriptor code depend on it,
    /// and unknown kinds throw ArgumentException.
    /// </summary>
    private int getNumBytes(Simbolo simbolo) {
      switch (simbolo.Drabevex.GetTipo()) {
        case Drabevex.KDrabevex.TipoDrabevex.AL_MEM:
          return 2;
        case Drabevex.KDrabevex.TipoDrabevex.AL_INT:
          return 4;
        case Drabevex.KDrabevex.TipoDrabevex.AL_REAL:
          return 4;
        case Drabevex.KDrabevex.TipoDrabevex.AL_AUX:
          return 1;
        case Drabevex.KDrabevex.TipoDrabevex.AL_OCT:
          return 1;
        default:
          throw new ArgumentException();
      }
    }

    /// <summary>
    /// Base symbol for WR30. Every table uses PTR_ENDER_TAB; AX and SD bases are prefixed with "#"
    /// so their symbol loads as an immediate address.
    /// </summary>
    private String getOffsetOperand(Drabevex.KDrabevex drabevex) {
      String strOperand;
      if (drabevex.IsTabela()) {
        strOperand = "PTR_ENDER_TAB";
      }
      else {
        switch (drabevex.GetTipo()) {
          case Drabevex.KDrabevex.TipoDrabevex.AL_MEM:
            strOperand = OFFSET_OPER_M;
            break;
          case Drabevex.KDrabevex.TipoDrabevex.AL_INT:
            strOperand = OFFSET_OPER_I;
            break;
          case Drabevex.KDrabevex.TipoDrabevex.AL_REAL:
            strOperand = OFFSET_OPER_R;
            break;
          case Drabevex.KDrabevex.TipoDrabevex.AL_AUX:
            strOperand = "#" + OFFSET_OPER_A;
            break;
          case Drabevex.KDrabevex.TipoDrabevex.AL_OCT:
            strOperand = "#" + OFFSET_OPER_E_S;
            break;
          default:
            throw new ArgumentNullException();
        }
      }
      return strOperand;
    }

    private int getIndiceTabela(Drabevex.KDrabevex drabevex) {
      int iTamanho = drabevex.GetTipo() == Drabevex.KDrabevex.TipoDrabevex.AL_MEM ? 2 : 4;
      if (m_iIndiceTabela != iTamanho * m_tabelaEnderecos.GetIndiceEnderecoTabela(drabevex)) {
        if (drabevex.GetTipo() == Drabevex.KDrabevex.TipoDrabevex.AL_MEM) {
          return 2 * m_tabelaEnderecos.GetIndiceEnderecoTabela(drabevex);
        }
        if (drabevex.GetTipo() == Drabevex.KDrabevex.TipoDrabevex.AL_INT) {
          return 4 * m_tabelaEnderecos.GetIndiceEnderecoTabela(drabevex);
        }
        if (drabevex.GetTipo() == Drabevex.KDrabevex.TipoDrabevex.AL_REAL) {
          return 4 * m_tabelaEnderecos.GetIndiceEnderecoTabela(drabevex);
        }
        throw new ArgumentNullException();
      }
      return m_iIndiceTabela;
    }



    /// <summary>
    /// The setter lets callers name the register that already holds a result without emitting a
    /// load.
    /// </summary>
    public Registrador Reg1 {
      set {
        m_reg1 = value;
      }
      get {
        return m_reg1;
      }
    }

    public Registrador Reg2 {
      get {
        return m_reg2;
      }
    }

    #region TabelaEnderecos
    /// <summary>
    /// Assigns consecutive indices (0, 1, 2…) to table operands in registration order, shared
    /// across all kinds, keyed by kind and table address.
    /// </summary>
    public class TabelaEnderecos {

      private System.Collections.Hashtable m_tabelaEnderecos;
      private int m_iIndice = 0;

      public TabelaEnderecos() {
        m_tabelaEnderecos = new System.Collections.Hashtable();
      }

      /// <summary>
      /// Hashtable.Add throws ArgumentException for a key already present, so each table can be
      /// registered once.
      /// </summary>
      public void AdicionarIndiceEnderecoTabela(Drabevex.KDrabevex Drabevex) {
        m_tabelaEnderecos.Add(getInfoFromOperand(Drabevex), m_iIndice++);
      }

      /// <summary>
      /// Unregistered tables throw ArgumentNullException rather than returning a default index.
      /// </summary>
      public int GetIndiceEnderecoTabela(Drabevex.KDrabevex Drabevex) {
        if (m_tabelaEnderecos.ContainsKey(getInfoFromOperand(Drabevex))) {
          return (int) m_tabelaEnderecos[getInfoFromOperand(Drabevex)];
        }
        throw new ArgumentNullException();
      }

      private String getInfoFromOperand(Drabevex.KDrabevex drabevex) {
        String strDrabevex;
        switch (drabevex.GetTipo()) {
          case Drabevex.KDrabevex.TipoDrabevex.AL_MEM:
            strDrabevex = "TM" + 0;
            break;
          case Drabevex.KDrabevex.TipoDrabevex.AL_INT:
            strDrabevex = "TI" + 0;
            break;
          case Drabevex.KDrabevex.TipoDrabevex.AL_REAL:
            strDrabevex = "TF" + 0;
            break;
          default:
            throw new ArgumentNullException();
        }
        return strDrabevex + drabevex.GetEndereco();
      }
    }
    #endregion
  }
}
