/*
 * Read-write view of a bar size record, including its equivalent-bar and hook-length collections,
 * plus a Save method. Because the interface is internal, only this assembly can use it.
 */
using welvaLix.PC.Common.BarSize;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Common.BuildingCode;

namespace welvaLix.PC.Common.BarSize
{
    interface IBarSizeCreateModify
    {
        int BarSzKey { get; set; }
        string BarSzID { get; set; }
        string BarSzDesc { get; set; }
        string MatTypeID { get; set; }
        string StdUnitID { get; set; }
        int BldgCodeKey { get; set; }
        double ActDia { get; set; }
        double NomDia { get; set; }
        double Wgt { get; set; }
        Collections.BarSizeEqvCollection EqvData { get; set; }
        Collections.HookLengthCollection HookLgthData { get; set; }
        bool Save();

    }
}
