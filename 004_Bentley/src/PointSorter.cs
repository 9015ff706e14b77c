using Bentley.GeometryNET;
using Bentley.Interop.MicroStationDGN;
using System;
using System.Collections.Generic;
using System.Linq;

//  Used to sort points after intersecDPoint3d Utils
class PointSorter : Comparer<DPoint3d>
{
    //-------------------------------------------------------
    // Find the axis where the range is maximized 
    //
    private int m_SortIndex = 0;
    /// <summary>
    /// Sorts on the axis with the largest range extent. A tie goes to X, then Y.
    /// </summary>
    public PointSorter(DRange3d range)
    {
        DVector3d vec = range.DiagonalVector;
        double max = Math.Max(vec.X, Math.Max(vec.Y, vec.Z));
        if (vec.X >= max)
            m_SortIndex = 0;
        else if (vec.Y >= max)
            m_SortIndex = 1;
        else if (vec.Z >= max)
            m_SortIndex = 2;
        else // We should never hit this as at least some dimension is maximized!
            m_SortIndex = 0;
    }
    //-------------------------------------------------------
    // Summary:
    //    Sorts by our precalculated index - we just want some kind of semblance of order in 
    //    3-D as its more likely that things are going to line up with the camera view.
    public override Int32 Compare(DPoint3d p1, DPoint3d p2)
    {
        double val1 = p1.GetComponent(m_SortIndex);
        double val2 = p2.GetComponent(m_SortIndex);
        // Values within 1e-10 of each other compare as equal, so nearly coincident points keep an
        // unspecified relative order in List.Sort.
        if (val1 < val2 - 0.0000000001)
            return -1;
        else if (val2 < val1 - 0.0000000001)
            return 1;
        return 0;
    }
}
