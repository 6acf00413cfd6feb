/*
 * Maps each supported CPU model name to its fixed hexadecimal identifier.
 */
namespace LinguagemST.Util
{
    public enum CpuId
    {
        AL2004 = 0x24,
        PO3042 = 0xC0,
        PO3142 = 0xC1,
        PO3242 = 0xC2,
        PO3342 = 0xC3,
    }
}
