/*
 * Computes a sectorial coordinate for every node of a thin-walled section made of nodes joined by
 * segments. Calculate splits the nodes into connected subsections with GetSubSection, then for
 * each subsection builds and solves a linear system from the segments' sectorial properties about
 * the given axis. Normalize then shifts the result so its thickness-and-length-weighted mean is
 * zero. The values are stored in mw by node index, and a node with no value reads as 0.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client {
  /// <summary>
  /// Represents the sectorial coordinates of a wall section
  /// </summary>
  internal class CSectorialCoordinates {
    private List<SpcSegmentNode> _segmentNodes;
    private LinkedList<SpcSegment> mSegments;
    /// <summary>
    /// Null marks a node not yet calculated; Calculate uses this to find the next subsection.
    /// </summary>
    private double?[] mw;

    public CSectorialCoordinates(List<SpcSegmentNode> Points, LinkedList<SpcSegment> Segments) {
      mw = new double?[Points.Count];

      _segmentNodes = Points;
      mSegments = Segments;

    }

    public double this[int Index] {
      get {
        if (mw[Index] == null) {
          return 0;
        }
        return (double)mw[Index];
      }
    }

    /// <summary>
    /// Get a subsection of the section. Update the points and segments collection.
    /// </summary>
    public void GetSubSection(SpcSegmentNode InitialPoint, List<SpcSegmentNode> SubPoints, List<SpcSegment> SubSegments) {
      // A flood fill from InitialPoint: passes over all segments repeat until neither list grows,
      // so every node and segment connected to the start is collected. An isolated start node
      // yields one point and no segments.
      SubPoints.Clear();
      SubSegments.Clear();
      SubPoints.Add(InitialPoint);

      int Count1 = -1; int Count2 = -1;
      while ((Count1 != SubPoints.Count) || (Count2 != SubSegments.Count)) {
        Count1 = SubPoints.Count;
        Count2 = SubSegments.Count;
        foreach (SpcSegment Segment in mSegments) {
          if (SubSegments.IndexOf(Segment) == -1) {
            // A missing end of a segment not yet collected is added only when its other end is
            // already collected.
            if ((SubPoints.IndexOf(Segment.StartPoint) == -1) && (SubPoints.IndexOf(Segment.EndPoint) >= 0)) {
              SubPoints.Add(Segment.StartPoint);
            }

            if ((SubPoints.IndexOf(Segment.EndPoint) == -1) && (SubPoints.IndexOf(Segment.StartPoint) >= 0)) {
              SubPoints.Add(Segment.EndPoint);
            }

            if ((SubPoints.IndexOf(Segment.StartPoint) >= 0) && (SubPoints.IndexOf(Segment.EndPoint) >= 0) && (SubSegments.IndexOf(Segment) == -1)) {
              SubSegments.Add(Segment);
            }
          }
        }
      }
    }

    public void Calculate(CAxis Axis) {
      List<SpcSegmentNode> SubPoints = new List<SpcSegmentNode>();
      List<SpcSegment> SubSegments = new List<SpcSegment>();
      SpcSegmentNode InitialPoint = _segmentNodes[0];
      // Each pass handles the subsection of the first node still without a value. Every node in it
      // gets a value, or 0 if solving fails, so the loop ends once all nodes are set.
      while (InitialPoint != null) {
        GetSubSection(InitialPoint, SubPoints, SubSegments);
        CalculateSubSection(Axis, SubPoints, SubSegments);
        InitialPoint = null;
        for (int i = 0; i < _segmentNodes.Count; i++) {
          if (mw[i] == null) {
            InitialPoint = _segmentNodes[i];
            break;
          }
        }
      }
    }

    private void CalculateSubSection(CAxis Axis, List<SpcSegmentNode> SubPoints, List<SpcSegment> SubSegments) {
      try {
        double[,] A = new double[SubPoints.Count, SubPoints.Count];
        double[] B = new double[SubPoints.Count];

        // first calculates the coefficients of the square matrix [A] and the independent columns [B].

        for (int i = 0; i < SubPoints.Count; i++) {
          // For node i, each attached segment adds Thickness/Area to the diagonal and subtracts it
          // at the other end's column j. It also subtracts Y·Thickness from B[i], with a positive
          // sign when i is the segment's start and a negative sign when i is its end.
          foreach (SpcSegment Segment in SubSegments) {
            if ((Segment.StartPoint == SubPoints[i]) || (Segment.EndPoint == SubPoints[i])) {
              double X, Y, Area;
              Segment.SectorialProperties(Axis, out Y, out Area);

              double Direction;
              int j;
              if (SubPoints[i] == Segment.StartPoint) {
                j = SubPoints.IndexOf(Segment.EndPoint);
                Direction = 1;
              } else { //Invert
                j = SubPoints.IndexOf(Segment.StartPoint);
                Direction = -1;
              }

              A[i, i] = A[i, i] + Segment.Thickness / Area;

              A[i, j] = A[i, j] - Segment.Thickness / Area;

              X = Direction * Y * Segment.Thickness;
              B[i] = B[i] - X;
            }
          }
        }

        //Solves the linear matrix [A].[x] = [B].
        Matrixes.SolverGauss(ref A, ref B);

        // After the solve, B holds the nodal values, and these are normalized before storing.
        Normalize(SubPoints, SubSegments, ref B);

        for (int i = 0; i < SubPoints.Count; i++) {
          _segmentNodes.IndexOf(SubPoints[i]);
          mw[_segmentNodes.IndexOf(SubPoints[i])] = B[i];
        }

      } catch (Exception E) {
        string Message = E.Message;
        foreach (SpcSegmentNode Point in SubPoints) {
          int k = _segmentNodes.IndexOf(Point);
          if ((k >= 0) && (mw[k] == null)) {
            mw[k] = 0;
          }
        }
      }
    }

    /// <summary>
    /// Sum1 adds each segment's mean end value times its thickness and length, and Sum2 adds the
    /// segment areas. Example: ends 2 and 4, thickness 1, length 3 and Area 3 give Sum1 = 9 and
    /// Sum2 = 3, so the values become −1 and 1. With no segments the values are left unchanged.
    /// </summary>
    private void Normalize(List<SpcSegmentNode> SubPoints, List<SpcSegment> SubSegments, ref double[] w) {
      double Sum1 = 0;
      double Sum2 = 0;

      if (SubSegments.Count == 0) {
        return;
      }

      foreach (SpcSegment Segment in SubSegments) {
        Sum1 = Sum1 + ((w[SubPoints.IndexOf(Segment.StartPoint)] + w[SubPoints.IndexOf(Segment.EndPoint)]) / 2) * Segment.Thickness * Segment.Length;
        Sum2 = Sum2 + Segment.Area;
      }

      for (int i = 0; i < SubPoints.Count; i++) {
        w[i] = w[i] - Sum1 / Sum2;
      }
    }

  }
}
