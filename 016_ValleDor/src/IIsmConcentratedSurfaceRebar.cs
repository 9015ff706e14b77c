/*
 * Surface rebar concentrated at a settable LayoutPoint along a settable LayoutDirection. It
 * reports nullable bar length, stagger, count, and auto-computed detailed length and group weight.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("D9139B13-5825-49F4-A3E5-919617D4869F")]
    public interface IIsmConcentratedSurfaceRebar : IIsmSurfaceRebar
    {
        IIsmPoint3D LayoutPoint { get; set; }
        IIsmPoint3D LayoutDirection { get; set; }
        INullableDouble BarLength { get; }
        INullableDouble StaggerLength { get; }
        INullableInt BarCount { get; }
        INullableDouble AutoDetailedLength { get; }
        INullableDouble AutoGroupBarWeight { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmConcentratedSurfaceRebar GetInterface();
        /// <summary>
        /// Takes one tolerance per local axis, matching CopyShadowLayoutBoundary on area surface
        /// rebar.
        /// </summary>
        Boolean CopyShadowLayoutPoint(Double rAxisTolerance, Double sAxisTolerance, Double tAxisTolerance);
        /// <summary>
        /// Returns the same nullable types as AutoDetailedLength and AutoGroupBarWeight.
        /// </summary>
        INullableDouble CalculateDetailedLength();
        INullableDouble CalculateGroupBarWeight();
        void FlipLayoutDirection();
    }
}
