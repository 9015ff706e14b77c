/*
 * Describes a Cartesian grid with two line families, R and S. Each family is available as stored
 * and in order and has nullable minimum and maximum coordinates. The grid also reports orthogonal
 * and skew flags and adds an R or S line by id.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("EDB3B8BA-BE56-4E36-A899-671D9E92F9BA")]
    public interface IIsmCartesianGrid : IIsmGrid
    {
        Boolean IsOrthogonal { get; }
        Boolean IsSkew { get; }
        INullableDouble MinimumRGridCoordinate { get; }
        INullableDouble MaximumRGridCoordinate { get; }
        INullableDouble MinimumSGridCoordinate { get; }
        INullableDouble MaximumSGridCoordinate { get; }
        IList_IIsmCartesianGridLine_ RGridLines { get; }
        IList_IIsmCartesianGridLine_ RGridLinesInOrder { get; }
        IList_IIsmCartesianGridLine_ SGridLines { get; }
        IList_IIsmCartesianGridLine_ SGridLinesInOrder { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCartesianGrid GetInterface();
        /// <summary>
        /// Takes one tolerance and returns a Boolean; each IIsmCartesianGridLine has its own
        /// CopyShadowId with the same parameter.
        /// </summary>
        Boolean CopyGridLineShadowIds(Double tolerance);
        IIsmCartesianGridLine AddRGridLine(String id);
        IIsmCartesianGridLine AddSGridLine(String id);
    }
}
