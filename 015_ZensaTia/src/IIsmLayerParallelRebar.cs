/*
 * Describes, for COM clients, a layer of parallel rebar with a nullable bar count and a nullable
 * width.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("21251C1D-4F12-483E-B6CA-E5783042417B")] public interface IIsmLayerParallelRebar: IIsmParallelRebar {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar GetInterface();
        INullableInt BarCount { get; }
        INullableDouble Width { get; }
    }
}
