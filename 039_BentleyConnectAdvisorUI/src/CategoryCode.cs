/*
 * Lists category codes numbered 0 to 10, bracketed by Invalid (-1) and Count (11).
 */
namespace Bentley.Connect.Advisor.UI
{
    public enum CategoryCode
    {
        Invalid = -1,
        C0 = 0,
        C1 = 1,
        C2 = 2,
        C3 = 3,
        C4 = 4,
        GE = 5,
        CR = 6,
        VR = 7,
        NE = 8,
        ED = 9,
        RP = 10,
        Count = 11
    }
}
