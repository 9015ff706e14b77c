/*
 * A line of an IIsmCartesianGrid, flagged as R or S, with a nullable coordinate and its 3D line
 * segment.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("6829E3E7-F598-46C4-A961-D495814341A5")]
    public interface IIsmCartesianGridLine : IIsmGridLine
    {
        INullableDouble Coordinate { get; }
        IIsmCartesianGrid Grid { get; }
        Boolean IsRGridLine { get; }
        Boolean IsSGridLine { get; }
        IIsmLineSegment3D Line { get; }
        /// <summary>
        /// Extents come in plain and Effective pairs, all nullable, so any of the four may hold no
        /// value.
        /// </summary>
        INullableDouble EffectiveMaximumExtent { get; }
        INullableDouble EffectiveMinimumExtent { get; }
        INullableDouble MaximumExtent { get; }
        INullableDouble MinimumExtent { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCartesianGridLine GetInterface();
        Boolean CopyShadowId(Double tolerance);
    }
}
