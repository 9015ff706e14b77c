/*
 * Forms the COM-facing base for a feature on a spanning member, exposing that member and a
 * nullable priority.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("D1575D4E-3D2A-4EE4-8802-15C8145A88E0")] public interface IIsmFeature: IIsmSubObject {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmFeature GetInterface();
        IIsmSpanningMember Member { get; }
        INullableInt Priority { get; }
    }
}
