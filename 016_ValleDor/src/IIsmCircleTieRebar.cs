/*
 * Perpendicular rebar of circular tie form whose one added value is a nullable Diameter, next to
 * the usual hidden GetInterface.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("2E5C245D-51D4-47CC-878A-024063DBA060")]
    public interface IIsmCircleTieRebar : IIsmPerpendicularRebar
    {
        INullableDouble Diameter { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCircleTieRebar GetInterface();
    }
}
