/*
 * Describes, for COM clients, parallel rebar sized by nullable depth and width and counted by a
 * nullable layer count and bars per layer.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("9882D0EB-623C-4268-BA96-88378EEB100B")] public interface IIsmGridParallelRebar: IIsmParallelRebar {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar GetInterface();
        INullableDouble Depth { get; }
        INullableDouble Width { get; }
        INullableInt LayerCount { get; }
        INullableInt BarsPerLayer { get; }
    }
}
