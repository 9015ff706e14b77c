/*
 * Read-write view of one bar size equivalence, linking BarSzKey to an equivalent bar size, plus
 * Save.
 */
namespace welvaLix.PC.Common.BarSize
{
    interface IBarSizeEqvCreateModify
    {
        int BarSzKey { get; set; }
        int EqvBarSzKey { get; set; }
        string EqvBarSzDesc { get; set; }
        string EqvStdUnitID { get; set; }
        string EqvMatTypeID { get; set; }
        bool Save();
    }
}
