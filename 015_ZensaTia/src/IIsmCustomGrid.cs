/*
 * Extends IIsmGrid for COM clients into a grid of custom lines sorted into named axis groups, with
 * lookup of lines by group and creation of a line from an id.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("61C3F13C-3ABB-4B5F-A411-8631F7D25736")] public interface IIsmCustomGrid: IIsmGrid {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid GetInterface();
        IList_IIsmCustomGridLine_ CustomGridLines { get; }
        IList_IIsmCustomGridLine_ GetCustomGridLinesInAxisGroup(string axisGroup);
        IList_string_ AxisGroups { get; set; }
        bool CopyGridLineShadowIds(double tolerance);
        IIsmCustomGridLine AddCustomGridLine(string id);
    }
}
