/*
 * Describes area surface rebar laid out inside a settable LayoutBoundary curve; its other layout
 * values are read-only nullable wrappers.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("265BDA22-09B8-4BEE-9D78-5CC166A288F7")]
    public interface IIsmAreaSurfaceRebar : IIsmSurfaceRebar
    {
        IIsmCurve3D LayoutBoundary { get; set; }
        INullableDouble EndAndSideCover { get; }
        INullableBool ConsiderMemberOpenings { get; }
        INullableInt AutoBarCount { get; }
        INullableDouble AutoGroupBarWeight { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmAreaSurfaceRebar GetInterface();
        /// <summary>
        /// Takes one tolerance per local r, s and t axis and reports the outcome as a Boolean.
        /// </summary>
        Boolean CopyShadowLayoutBoundary(Double rTolerance, Double sTolerance, Double tTolerance);
        /// <summary>
        /// Returns the same nullable types as AutoBarCount and AutoGroupBarWeight.
        /// </summary>
        INullableInt CalculateBarCount();
        INullableDouble CalculateGroupBarWeight();
        void ReverseLayoutBoundary();
    }
}
