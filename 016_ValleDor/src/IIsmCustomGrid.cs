/*
 * A grid made of custom grid lines arranged in named axis groups. Lines are created with
 * AddCustomGridLine from a string id and can be fetched per group string. GetInterface returns the
 * wrapped library interface and is hidden from COM.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("583B86A4-7985-49B3-B7D6-53C831B341E1")]
    public interface IIsmCustomGrid : IIsmGrid, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCustomGrid GetInterface();
        /// <summary>
        /// Takes a single tolerance, like the per-line CopyShadowId on IIsmCustomGridLine.
        /// </summary>
        bool CopyGridLineShadowIds(double tolerance);
        IIsmCustomGridLine AddCustomGridLine(string id);
        IList_IIsmCustomGridLine_ GetCustomGridLinesInAxisGroup(string axisGroup);
        CalteRio.IList_string_ AxisGroups { get; set; }
        IList_IIsmCustomGridLine_ CustomGridLines { get; }
    }
}
