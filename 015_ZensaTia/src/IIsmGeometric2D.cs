/*
 * Marks 2D geometry for COM clients, adding only a more specific GetInterface over IIsmGeometric.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("206D38ED-BCBD-4565-85AA-A1C71D493FE2")] public interface IIsmGeometric2D: IIsmGeometric {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D GetInterface();
    }
}
