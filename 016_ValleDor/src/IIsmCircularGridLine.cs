/*
 * A line of an IIsmRadialGrid drawn as an IIsmCircularArc3D, with a nullable radius and angular
 * limits in plain and Effective pairs. CopyShadowId takes one tolerance, as on Cartesian grid
 * lines.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("20EA8B31-1EA9-4158-8FA9-D528B89E00BD")]
    public interface IIsmCircularGridLine : IIsmGridLine
    {
        IIsmCircularArc3D Arc { get; }
        INullableDouble EffectiveMaximumAngle { get; }
        INullableDouble EffectiveMinimumAngle { get; }
        IIsmRadialGrid Grid { get; }
        INullableDouble MaximumAngle { get; }
        INullableDouble MinimumAngle { get; }
        INullableDouble Radius { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCircularGridLine GetInterface();
        Boolean CopyShadowId(Double tolerance);
    }
}
