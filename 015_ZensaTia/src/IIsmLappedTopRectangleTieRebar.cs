/*
 * Describes, for COM clients, a lapped-top rectangle tie: a perpendicular rebar sized by read-only
 * nullable depth and width.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("A837EBB6-6E91-493C-A091-A48EE3F28063")] public interface IIsmLappedTopRectangleTieRebar: IIsmPerpendicularRebar {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar GetInterface();
        INullableDouble Depth { get; }
        INullableDouble Width { get; }
    }
}
