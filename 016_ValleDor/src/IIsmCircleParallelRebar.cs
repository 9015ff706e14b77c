/*
 * Parallel rebar arranged on a circle, exposing only a nullable Diameter and BarCount; either may
 * hold no value.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("8CFF9B65-4022-47E2-BA3E-70A764AA4D5C")]
    public interface IIsmCircleParallelRebar : IIsmParallelRebar
    {
        INullableDouble Diameter { get; }
        INullableInt BarCount { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCircleParallelRebar GetInterface();
    }
}
