/*
 * Lists every register name the generator can emit, numbered in three consecutive blocks: byte
 * registers, then word registers, then double-word registers.
 */
namespace CompiladorASM.Processador
{
    public enum Registradores251
    {
        /// <summary>
        /// Nulo is 0, the enum default, so an unset Registrador holds it, and the Get methods have
        /// no case for it.
        /// </summary>
        Nulo = 0,
        R0 = 1,
        R1 = 2,
        R2 = 3,
        R3 = 4,
        R4 = 5,
        R5 = 6,
        R6 = 7,
        R7 = 8,
        R8 = 9,
        R9 = 10,
        R10  = 11,
        R11 = 12,
        R12 = 13,
        R13 = 14,
        R14 = 15,
        R15 = 16,

        WR0 = 17,
        WR2 = 18,
        WR4 = 19,
        WR6 = 20,
        WR8 = 21,
        WR10 = 22,
        WR12 = 23,
        WR14 = 24,
        WR16 = 25,
        WR18 = 26,
        WR20 = 27,
        WR22 = 28,
        WR24 = 29,
        WR26 = 30,
        WR28 = 31,
        WR30 = 32,

        DR0 = 33,
        DR4 = 34,
        DR8 = 35,
        DR12 = 36,
        DR16 = 37,
        DR20 = 38,
        DR24 = 39,
        DR28 = 40,
        DR30 = 41
    };
}
