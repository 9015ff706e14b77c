/*
 * Describes one line of a custom grid for COM clients, with a settable 3D location curve, its axis
 * group name and a read-only reference to its grid.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("5A6F3F00-5497-4559-8A98-0BB97423B9C6")] public interface IIsmCustomGridLine: IIsmGridLine {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine GetInterface();
        IIsmCustomGrid Grid { get; }
        IIsmCurve3D Location { get; set; }
        string AxisGroup { get; set; }
        bool CopyShadowId(double tolerance);
    }
}
