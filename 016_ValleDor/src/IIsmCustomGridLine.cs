/*
 * One line of a custom grid: a settable 3D curve Location and the axis group string it belongs to.
 * It also carries a read-only Grid reference back to its owner.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("1B9B186C-D6C0-4F2A-8B68-FB0A21AC8AA8")]
    public interface IIsmCustomGridLine : IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCustomGridLine GetInterface();
        bool CopyShadowId(double tolerance);
        string AxisGroup { get; set; }
        IIsmCurve3D Location { get; set; }
        IIsmCustomGrid Grid { get; }
    }
}
