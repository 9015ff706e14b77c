/*
 * Walks a polygon as DSegment3d edges or as points with or without closure, each sequence paired
 * with its count.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IPolygonTraversal : ISurface, ISweepable, IGeometry
        {
        IEnumerable<DSegment3d> Edges (); 
        int EdgeCount ();
        IEnumerable<DPoint3d> PointsWithClosure ();
        int PointCountWithClosure ();
        IEnumerable<DPoint3d> PointsNoClosure ();
        int PointCountNoClosure ();
        }
    }
