/*
 * Describes, for COM clients, a diamond tie: a perpendicular rebar sized by read-only nullable
 * depth and width.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("808EF813-F706-40C4-8281-731D0810DB8D")] public interface IIsmDiamondTieRebar: IIsmPerpendicularRebar {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar GetInterface();
        INullableDouble Depth { get; }
        INullableDouble Width { get; }
    }
}
