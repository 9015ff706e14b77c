/*
 * Marks 3D geometry for COM clients, adding only a more specific GetInterface over IIsmGeometric.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("069821B8-0F2C-405B-AE80-F3513EF6F89E")] public interface IIsmGeometric3D: IIsmGeometric {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D GetInterface();
    }
}
