/*
 * Forms the COM-facing base for a load, exposing its load case and a method that reports whether
 * it is a static load.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("74212393-735A-4764-AF50-C37672F1D0A2")] public interface IIsmLoad: IIsmSubObject {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmLoad GetInterface();
        IIsmLoadCase LoadCase { get; }
        bool IsStaticLoad();
    }
}
