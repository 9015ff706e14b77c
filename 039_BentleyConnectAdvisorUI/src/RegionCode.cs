/*
 * Lists region codes 0 to 9, plus Invalid (-1) and Count (10).
 */
namespace Bentley.Connect.Advisor.UI
{
    public enum RegionCode
    {
        Invalid = -1,
        R0 = 0,
        R1 = 1,
        R2 = 2,
        R3 = 3,
        R4 = 4,
        R5 = 5,
        R6 = 6,
        R7 = 7,
        R8 = 8,
        R9 = 9,
        Count = 10
    }
}
