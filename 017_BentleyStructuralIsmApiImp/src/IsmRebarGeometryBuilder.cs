using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using Units = Bentley.Structural.Ism.ApiImp.IsmUnits;

namespace Bentley.Structural.Ism.ApiImp
  {
  public static class IsmRebarGeometryBuilder
    {
    #region Generate Rebar Geometry objects
    public static IsmPerpendicularRebarGeometry GeneratePerpendicularRebarGeometry (IECInstance perpendicularRebar)
      {
      IsmPerpendicularRebarGeometry perpRebarGeometry = new IsmPerpendicularRebarGeometry (perpendicularRebar);
      // An instance that is not usable yields null instead of partially built geometry.
      if (!perpRebarGeometry.IsUseable)
        return null;
      return perpRebarGeometry;
      }
    public static IsmParallelRebarGeometry GenerateParallelRebarGeometry (IECInstance parallelRebar)
      {
      IsmParallelRebarGeometry parRebarGeometry = new IsmParallelRebarGeometry (parallelRebar);
      if (!parRebarGeometry.IsUseable)
        return null;
      return parRebarGeometry;
      }
    public static IsmConcentratedSurfaceRebarGeometry GenerateConcentratedSurfaceRebarGeometry (IECInstance surfaceRebar)
      {
      IsmConcentratedSurfaceRebarGeometry surfaceRebarGeometry = new IsmConcentratedSurfaceRebarGeometry (surfaceRebar);
      if (!surfaceRebarGeometry.IsUseable)
        return null;
      return surfaceRebarGeometry;
      }
    public static IsmAreaSurfaceRebarGeometry GenerateAreaSurfaceRebarGeometry (IECInstance surfaceRebar)
      {
      IsmAreaSurfaceRebarGeometry surfaceRebarGeometry = new IsmAreaSurfaceRebarGeometry (surfaceRebar);
      if (!surfaceRebarGeometry.IsUseable)
        return null;
      return surfaceRebarGeometry;
      }
    #endregion
    #region Bar Location Layout
    /// <summary>
    /// Layout bar locations for a single layer of rebar.
    /// </summary>
    /// <param name="barCount">Number of bars</param>
    /// <param name="width">Width of cross-section.</param>
    /// <returns>List of corner bar locations in 2D.</returns>
    public static List<IsmPoint2D> LayerLayout (int barCount, double width)
      {
      List<IsmPoint2D> barPositions = new List<IsmPoint2D> ();
      for (int w = 0; w < barCount; w++)
        {
        // All bars lie on depth 0, spread edge to edge across the width. A single bar sits at the
        // centre.
        double wCoord = LayoutPositionCoordinate (w, barCount, width);
        double dCoord = 0.0;
        barPositions.Add (new IsmPoint2D (wCoord, dCoord));
        }
      return barPositions;
      }
    /// <summary>
    /// Choose hook directions based on the location of a bar in a single layer 
    /// of rebar.
    /// </summary>
    /// <param name="barCount">Number of bars</param>
    /// <returns>List of corner bar hook-direction angles</returns>
    public static List<double> LayerHookDirections (int barCount)
      {
      List<double> hookDirections = new List<double> ();

      // Set the hook direction angle to 90 degrees (upwards) for all bars.
      for (int w = 0; w < barCount; w++)
        {
        // PI/2 is the angle used for upward.
        hookDirections.Add (Math.PI / 2.0);
        }
      return hookDirections;
      }
    /// <summary>
    /// Give the locations of bars arranged in a circle around the origin.
    /// </summary>
    /// <param name="barCount">Total number of bars in the circle.</param>
    /// <param name="diameter">Diameter of the circle.</param>
    /// <returns>List of corner bar locations in 2D.</returns>
    public static List<IsmPoint2D> CircleLayout (int barCount, double diameter)
      {
      double radius = diameter / 2.0;
      List<IsmPoint2D> barPositions = new List<IsmPoint2D> ();
      if (barCount <= 0)
        return barPositions;
      for (int b = 0; b < barCount; b++)
        {
        // Bars are spaced evenly starting on the positive x axis. Example: 4 bars sit at 0, PI/2,
        // PI and 3PI/2 on radius diameter/2.
        double angle = ((double)b) / ((double)barCount) * 2.0 * Math.PI;
        barPositions.Add (new IsmPoint2D (
                            Math.Cos (angle) * radius,
                            Math.Sin (angle) * radius
                          ));
        }
      return barPositions;
      }

    /// <summary>
    /// Determine direction each hook should point in a bar layout forming a 
    /// circle.
    /// </summary>
    /// <param name="barCount">Number of bars</param>
    /// <returns>Hook directions for a circle bar layout</returns>
    public static List<double> CircleHookDirections (int barCount)
      {
      List<double> hookDirections = new List<double> ();
      if (barCount <= 0)
        return hookDirections;
      for (int b = 0; b < barCount; b++)
        {
        // These are the same angles as CircleLayout, so each hook points radially outward from its
        // bar.
        double angle = ((double)b) / ((double)barCount) * 2.0 * Math.PI;
        hookDirections.Add (angle);
        }
      return hookDirections;
      }
    /// <summary>
    /// Assign sequential bar indices to the corner, bottom, left, right and top bar groups.
    /// </summary>
    /// <param name="cornerBarCount">Number of corner bars.</param>
    /// <param name="bottomBarCount">Number of rebars on the bottom (including corners).</param>
    /// <param name="leftBarCount">Number of rebars on the left (including corners).</param>
    /// <param name="rightBarCount">Number of rebars on the right (including corners).</param>
    /// <param name="topBarCount">Number of rebars on the top (including corners).</param>
    /// <param name="cornerBars">Returned list of corner bar indices.</param>
    /// <param name="bottomBars">Returned list of bottom bar indices (not including corners).</param>
    /// <param name="leftBars">Returned list of left bar indices (not including corners).</param>
    /// <param name="rightBars">Returned list of right bar indices (not including corners).</param>
    /// <param name="topBars">Returned list of top bar indices (not including corners).</param>
    public static void RectangleBarIndices (
            int cornerBarCount,
            int bottomBarCount,
            int leftBarCount,
            int rightBarCount,
            int topBarCount,
            out List<int> cornerBars,
            out List<int> bottomBars,
            out List<int> leftBars,
            out List<int> rightBars,
            out List<int> topBars
          )
      {
      // Indices are handed out consecutively in the order corner, bottom, left, right, top.
      // Example: 4 corners and 2 bottom bars give corners 0 to 3 and bottom 4 and 5.
      int curIndex = 0;
      cornerBars = new List<int> (cornerBarCount);
      for (int c = 0; c < cornerBarCount; c++)
      {
                 cornerBars.Add(curIndex);
                 curIndex++;
    }
    //========================== Bottom Bars =================================
    bottomBars = new List<int>(bottomBarCount);
         for (int b = 0; b < bottomBarCount; b++)
      {
         bottomBars.Add(curIndex);
         curIndex++;
    }
    //============================= Left Bars==================================
    leftBars = new List<int>(leftBarCount);
         for (int l = 0; l < leftBarCount; l++)
      {
         leftBars.Add(curIndex);
         curIndex++;
    }
    //============================ Right Bars ==================================
    rightBars = new List<int>(rightBarCount);
         for (int r = 0; r < rightBarCount; r++)
      {
         rightBars.Add(curIndex);
         curIndex++;
    }
    //============================== Top Bars ==================================
    topBars = new List<int>(topBarCount);
         for (int t = 0; t < topBarCount; t++)
      {
         topBars.Add(curIndex);
         curIndex++;
    }
    //============================== End ===================================
      }
    //--------------------------------------------------------------------------
    public static void RectangleBarIndices_FlipSAxis(
            ref List<int> cornerBars,
            ref List<int> bottomBars,
            ref List<int> leftBars,
            ref List<int> rightBars,
            ref List<int> topBars
            )
      {
      int temp;
      if (cornerBars.Count == 4)
      {
         temp = cornerBars[0];
         cornerBars[0] = cornerBars[1];
         cornerBars[1] = temp;
         temp = cornerBars[2];
         cornerBars[2] = cornerBars[3];
         cornerBars[3] = temp;
      }
      // Reverse works on the caller's list in place. Left and right are swapped by reference,
      // which is why the parameters are ref.
      bottomBars.Reverse();
      List<int> tempInts = leftBars;
      leftBars = rightBars;
      rightBars = tempInts;
      topBars.Reverse();
    }

    /// <summary>
    /// Mirrors across the horizontal axis. Swapping corner 0 with 2 and 1 with 3 exchanges bottom
    /// and top in BL, BR, TL, TR order.
    /// </summary>
    public static void RectangleBarIndices_FlipTAxis(
            ref List<int> cornerBars,
            ref List<int> bottomBars,
            ref List<int> leftBars,
            ref List<int> rightBars,
            ref List<int> topBars
            )
      {
      int temp;
      if (cornerBars.Count == 4)
      {
         temp = cornerBars[0];
         cornerBars[0] = cornerBars[2];
         cornerBars[2] = temp;
         temp = cornerBars[1];
         cornerBars[1] = cornerBars[3];
         cornerBars[3] = temp;
      }
      // Bottom and top swap by reference. The side lists are reversed in place so that their order
      // still runs along the new direction.
      List<int> tempInts = bottomBars;
      bottomBars = topBars;
      topBars = tempInts;
      leftBars.Reverse();
      rightBars.Reverse(); 
    }
    /// <summary>
    /// Give the locations of bars arranged in a rectangle shape around the origin.
    /// Bars are arranged such that there are parallel sets of bars along the
    /// edges of a rectangle, and corner bars as well. The number of bars on 
    /// opposite sides need not match, but the sets of bars around the edge of
    /// the rectangle must also include the corners.
    /// </summary>
    /// <param name="cornerBarCount">Number of corner bars. Zero or four.</param>
    /// <param name="topMiddleBarCount">Number of bars along top, excluding corner bars.</param>
    /// <param name="leftMiddleBarCount">Number of bars along left, excluding corner bars.</param>
    /// <param name="rightMiddleBarCount">Number of bars along right, excluding corner bars.</param>
    /// <param name="bottomMiddleBarCount">Number of bars along bottom, excluding corner bars.</param>
    /// <param name="depth">Depth of the rectangle.</param>
    /// <param name="width">Width of the rectangle.</param>
    /// <returns>List of corner bar locations in 2D.</returns>
    public static List<IsmPoint2D> RectangleLayout (
            int cornerBarCount,
            int topMiddleBarCount,
            int leftMiddleBarCount,
            int rightMiddleBarCount,
            int bottomMiddleBarCount,
            double depth,
            double width
          )
      {
      // The output order (corners BL, BR, TL, TR, then bottom, left, right, top) must match
      // RectangleHookDirections so that hooks pair up with positions by index.
      List<IsmPoint2D> barPositions = new List<IsmPoint2D> ();
      // If requested, add the four corner bars first.
      if (cornerBarCount > 0)
        {
        barPositions.Add (new IsmPoint2D (-width / 2.0, -depth / 2.0));
        barPositions.Add (new IsmPoint2D (+width / 2.0, -depth / 2.0));
        barPositions.Add (new IsmPoint2D (-width / 2.0, +depth / 2.0));
        barPositions.Add (new IsmPoint2D (+width / 2.0, +depth / 2.0));
        }

      // Now layout bars along bottom edge, between the corners.
      for (int b = 0; b < bottomMiddleBarCount; b++)
        {
        // The middle bars are spaced as if the two corners were counted too (index + 1 of count +
        // 2), so they never land on a corner. Example: 2 middle bars across a width of 9 sit at
        // -1.5 and 1.5.
        double wCoord = LayoutPositionCoordinate (b + 1, bottomMiddleBarCount + 2, width);
        double dCoord = -depth / 2.0;
        barPositions.Add (new IsmPoint2D (wCoord, dCoord));
        }
      // Now layout bars along left edge, between the corners.
      for (int l = 0; l < leftMiddleBarCount; l++)
        {
        double wCoord = -width / 2.0;
        double dCoord = LayoutPositionCoordinate (l + 1, leftMiddleBarCount + 2, depth);
        barPositions.Add (new IsmPoint2D (wCoord, dCoord));
        }
      // Now layout bars along right edge, between the corners.
      for (int r = 0; r < rightMiddleBarCount; r++)
        {
        double wCoord = +width / 2.0;
        double dCoord = LayoutPositionCoordinate (r + 1, rightMiddleBarCount + 2, depth);
        barPositions.Add (new IsmPoint2D (wCoord, dCoord));
        }
      // Now layout bars along top edge, between the corners.
      for (int t = 0; t < topMiddleBarCount; t++)
        {
        double wCoord = LayoutPositionCoordinate (t + 1, topMiddleBarCount + 2, width);
        double dCoord = +depth / 2.0;
        barPositions.Add (new IsmPoint2D (wCoord, dCoord));
        }
      return barPositions;
      }
    /// <summary>
    /// Give the hook angles for bars laid out along a rectangular section.
    /// Must be called in the same order and have the same parameters passed 
    /// in as RectangleLayout.
    /// </summary>
    /// <param name="cornerBarCount">Number of corner bars.</param>
    /// <param name="topMiddleBarCount">Number of bars along top, excluding corner bars.</param>
    /// <param name="leftMiddleBarCount">Number of bars along left, excluding corner bars.</param>
    /// <param name="rightMiddleBarCount">Number of bars along right, excluding corner bars.</param>
    /// <param name="bottomMiddleBarCount">Number of bars along bottom, excluding corner bars.</param>
    /// <returns>List of corner bar hook-direction angles.</returns>
    public static List<double> RectangleHookDirections (
            int cornerBarCount,
            int topMiddleBarCount,
            int leftMiddleBarCount,
            int rightMiddleBarCount,
            int bottomMiddleBarCount
          )
      {
      // The order and corner test must stay identical to RectangleLayout. The corner hooks point
      // diagonally outward, for example 1.25 * PI for bottom-left.
      List<double> hookDirections = new List<double> ();
      // If requested, add the four corner bars first.
      if (cornerBarCount > 0)
        {
        // bottom-left corner
        hookDirections.Add (1.25 * Math.PI);
        // bottom-right corner
        hookDirections.Add (1.75 * Math.PI);
        // top-left corner
        hookDirections.Add (0.75 * Math.PI);
        // top-right corner
        hookDirections.Add (0.25 * Math.PI);
        }

      // Now point bars along bottom edge, between the corners, downwards.
      for (int b = 0; b < bottomMiddleBarCount; b++)
        {
        hookDirections.Add (1.5 * Math.PI);
        }
      // Now point bars along left edge, between the corners, left.
      for (int l = 0; l < leftMiddleBarCount; l++)
        {
        hookDirections.Add (Math.PI);
        }
      // Now point bars along right edge, between the corners, right.
      for (int r = 0; r < rightMiddleBarCount; r++)
        {
        hookDirections.Add (0.0);
        }
      // Now point bars along top edge, between the corners, upwards.
      for (int t = 0; t < topMiddleBarCount; t++)
        {
        hookDirections.Add (Math.PI / 2.0);
        }
      return hookDirections;
      }
    /// <summary>
    /// Give the location for a single rebar.
    /// </summary>
    /// <returns>List of a single bar location in 2D.</returns>
    public static List<IsmPoint2D> SingleBarLayout ()
      {
      return new List<IsmPoint2D> { new IsmPoint2D (0.0, 0.0) };
      }

    /// <summary>
    /// Give the hook angle for a single bar.
    /// </summary>
    /// <returns>List of hook direction angle for a single bar.</returns>
    public static List<double> SingleBarHookDirections ()
      {
      return new List<double> { Math.PI / 2.0 };
      }

    /// <summary>
    /// Layout rebars arranged in parallel layers and each layer contains 
    /// parallel rebars.
    /// </summary>
    /// <param name="layerCount">Number of layers</param>
    /// <param name="barsPerLayer">Rebars in each layer</param>
    /// <param name="depth">Total depth of the section</param>
    /// <param name="width">Total width of the section</param>
    /// <returns>List of bar locations</returns>
    public static List<IsmPoint2D> GridLayout (int layerCount, int barsPerLayer, double depth, double width)
      {
      List<IsmPoint2D> barPositions = new List<IsmPoint2D> ();
      for (int lyr = 0; lyr < layerCount; lyr++)
        {
        double dCoord = LayoutPositionCoordinate (lyr, layerCount, depth);
        for (int i = 0; i < barsPerLayer; i++)
          {
          double wCoord = LayoutPositionCoordinate (i, barsPerLayer, width);
          barPositions.Add (new IsmPoint2D (wCoord, dCoord));
          }
        }
      return barPositions;
      }
    /// <summary>
    /// Choose hook directions based on the location of a bar in a set of layers 
    /// of parallel rebar.
    /// </summary>
    /// <param name="layerCount">Number of layers</param>
    /// <param name="barsPerLayer">Rebars in each layer</param>
    /// <param name="depth">Total depth of the section</param>
    /// <param name="width">Total width of the section</param>
    /// <returns>List of bar hook-direction angles</returns>
    public static List<double> GridHookDirections (int layerCount, int barsPerLayer, double depth, double width)
      {
      List<double> hookDirections = new List<double> ();
      for (int lyr = 0; lyr < layerCount; lyr++)
        {
        double dCoord = LayoutPositionCoordinate (lyr, layerCount, depth);
        // A positive depth coordinate gets an upward hook and a negative one a downward hook. Only
        // an exactly zero coordinate takes the sideways branch, which can happen only with an odd
        // layer count.
        bool bLowerLayer = dCoord > 0.0;
        bool bMiddleLayer = dCoord == 0.0;
        for (int i = 0; i < barsPerLayer; i++)
          {
          // bars in 'upper' layers (positive depth) always have hooks pointing upwards.
          if (bLowerLayer)
            {
            hookDirections.Add (Math.PI / 2.0);
            continue;
            }
          if (bMiddleLayer)
            {
            double wCoord = LayoutPositionCoordinate (i, barsPerLayer, width);
            bool bLeft = wCoord < 0.0;
            // A centre bar exists only for an odd bar count. It gets angle 0, the same as bars
            // right of centre.
            bool bMiddle = wCoord == 0.0;
            if (bLeft)
              {
              // left of center: hook points left
              hookDirections.Add (Math.PI);
              continue;
              }
            if (bMiddle)
              {
              // center: type specific
              hookDirections.Add (0.0);
              }
            else
              {
              // right of center: hook points right
              hookDirections.Add (0.0);
              }
            continue;
            }
          // bars in 'lower' layers (negative depth) always have hooks pointing downwards.
          hookDirections.Add (1.5 * Math.PI);
          }
        }
      return hookDirections;
      }
    #endregion
    #region RebarSet Helpers
    /// <summary>
    /// Determine the position along one dimension for a bar (based on index).
    /// </summary>
    /// <param name="barIndex">Index of the bar along this dimension (starting at zero).</param>
    /// <param name="numberOfBars">Total number of bars along this dimension. Typically 2 or more.</param>
    /// <param name="totalDimension">Total dimension overall that the bars at located on the ends of.</param>
    /// <returns>Position of the bar along the dimension.</returns>
    private static double LayoutPositionCoordinate (int barIndex, int numberOfBars, double totalDimension)
      {
      if (numberOfBars <= 1)
        return 0.0;

      // total dimension determines dimension between outer pair of bars, such 
      // that bars are laid out with spacing calculated from this dimension and 
      // number of bars.
      double barSpacing = totalDimension / (numberOfBars - 1);
      // move to start of total dimension, then account for index squence.
      double position = 0.0 - totalDimension / 2 + barSpacing * barIndex;
      return position;
      }
    #endregion
    #region Tie shape construction
    /// <summary>
    /// Create a circular tie or spiral tie shape.
    /// </summary>
    /// <param name="diameter">Diameter</param>
    /// <param name="barDiameter">Bar diameter: Null for circular spiral, non-null for spiral tie</param>
    /// <returns>Curve in tie curve shape.</returns>
    public static IsmCurve3D CircleTieShape (double diameter, double? barDiameter)
      {
      // If 'barDiameter' was passed, this is a spiral tie shape (otherwise, it is a simple circle
      // spiral).
      if (barDiameter == null)
        {
        // It is a simple circle - just generate an arc to represent it and return.
        IsmPoint3D center = new IsmPoint3D (0, 0, 0);
        // A null barDiameter gives a flat full circle in the s-t plane with radius diameter/2.
        IsmPoint3D tAxis = new IsmPoint3D (0, 1, 0), rAxis = new IsmPoint3D (1, 0, 0);
        double startAngle = 0, sweepAngle = (2 * Math.PI);
        return new IsmCircularArc3D (center, diameter / 2, tAxis, rAxis, startAngle, sweepAngle);
        }
      // The bar diameter is passed on as the spiral pitch.
      double spiralOuterDiameter = (double)barDiameter;
      IsmCurve3D spiralTie = SpiralTieShape (diameter, spiralOuterDiameter);
      //Move tie diameter in one half bar diameter so the bar outer diameter is at the origin comply with Section and bar tie specifications.
      IsmPoint3D moveToOrigin = new IsmPoint3D (-spiralOuterDiameter / 2, 0, 0);
      return spiralTie.Offset (moveToOrigin);
      }
    /// <summary>
    /// Create a spiral tie shape.
    /// </summary>
    /// <param name="diameter">Diameter</param>
    /// <param name="pitch">Pitch</param>
    /// <returns>Curve in tie curve shape.</returns>
    public static IsmCurve3D SpiralTieShape (double diameter, double pitch)
      {
      double internalDiameter =  diameter / 2;
      // By default, generate a 4-turn spiral tie.
      IsmCurve3D[] spiralSegments = new IsmCurve3D[4];
      for (int s = 0; s < 4; s++)
        {
        // Example for s = 1: the arc starts at a quarter turn, is centred at r = 0.375 * pitch and
        // meets the next arc at a half turn, r = 0.5 * pitch.
        double anglePercent = ((double) s + 0.0) / 4;
        double startAnglePercent = anglePercent;
        double endAnglePercent = ((double) s + 0.5) / 4;
        double meetAnglePercent = ((double) s + 1.0) / 4;
        double startAngle = startAnglePercent * 2 * Math.PI;
        double meetAngle = meetAnglePercent * 2 * Math.PI;
        IsmPoint3D startPoint = new IsmPoint3D (startAnglePercent * pitch, internalDiameter * Math.Cos (startAngle), internalDiameter * Math.Sin (startAngle));
        IsmPoint3D middlePoint = new IsmPoint3D (endAnglePercent * pitch, 0, 0);
        IsmPoint3D meetPoint = new IsmPoint3D (meetAnglePercent * pitch, internalDiameter * Math.Cos (meetAngle), internalDiameter * Math.Sin (meetAngle));
        IsmPoint3D tAxis1Vec = startPoint.Minus (middlePoint).UnitVector ();
        IsmPoint3D tAxis2Vec = meetPoint.Minus (middlePoint).UnitVector ();
        IsmPoint3D rAxisVec = tAxis1Vec.CrossProduct (tAxis2Vec).UnitVector ();
        double sweepAngle = tAxis1Vec.AngleBetween (tAxis2Vec);
        // The centre lies on the r axis, so the radius comes from the distance to the start point.
        // The arc's radius is therefore larger than diameter/2 whenever the pitch is non-zero.
        double radius = middlePoint.Distance (startPoint);
        spiralSegments[s] = new IsmCircularArc3D (middlePoint, radius, tAxis1Vec, rAxisVec, 0, sweepAngle);
        }
      return new IsmCurveChain3D (spiralSegments);
      }
    /// <summary>
    /// Create a rectangle tie shape.
    /// </summary>
    /// <param name="depth">Depth</param>
    /// <param name="width">Width</param>
    /// <param name="barDiameter">Bar diameter - Null for rectangular section, non-null for rectangular tie</param>
    /// <returns>Curve in tie curve shape.</returns>
    public static IsmCurve3D RectangleTieShape (double depth, double width, double? barDiameter)
      {
      // The r coordinate advances in proportion to perimeter length, so one lap rises by exactly
      // barD, from -barD/2 to +barD/2, and the ends do not coincide. The zero guard avoids
      // dividing by zero.
      double segmentLength = 2.0 * (depth + width);
      if (segmentLength == 0.0)
        segmentLength = 1.0;
      // If 'barDiameter' was passed, the bar is represented as half-a-circular tube, not a thin wire line.
      double barD = barDiameter ?? 0.0;
      // Example: width 2, depth 1 and barD 0.6 give a perimeter of 6 and a fraction of 0.1, so r =
      // -0.3, -0.1, 0.0, 0.2, 0.3.
      double widthFraction =  barD / segmentLength;
      double left = -barD / 2.0;
      double t1 = left + widthFraction * 0.0;
      double t2 = left + widthFraction * width;
      double t3 = left + widthFraction * (width + depth);
      double t4 = left + widthFraction * (2.0 * width + depth);
      double t5 = left + widthFraction * (2.0 * width + 2.0 * depth);

      double[] rCoords = new double[5] { t1, t2, t3, t4, t5 };
      // Corners are visited from top-right across to top-left, down, across the bottom, and back
      // to top-right.
      double[] sCoords = new double[5] { width / 2.0, -width / 2.0, -width / 2.0, width / 2.0, width / 2.0};
      double[] tCoords = new double[5] { depth / 2.0, depth / 2.0, -depth / 2.0, -depth / 2.0, depth / 2.0};
      return new IsmPolyline3D (rCoords, sCoords, tCoords, IsmPolylineCreationFlags.None);
      }

    /// <summary>
    /// Create a rectangle tie shape with a lapped joint at the top. A lapped 
    /// dimension is added to the standard rectangle tie: but the actual bar 
    /// geometry passed to OpenStructures is the same tie shape as a standard
    /// rectangle tie (since the lapped dimension is zero).
    /// </summary>
    /// <param name="depth">Depth</param>
    /// <param name="width">Width</param>
    /// <param name="barDiameter">Bar diameter - Null for rectangular section, non-null for rectangular tie</param>
    /// <returns>Curve in tie curve shape.</returns> 
    public static IsmCurve3D LappedTopRectangleTieShape (double depth, double width, double? barDiameter)
      {
      double segmentLength = 2.0 * (depth + width);
      if (segmentLength == 0.0)
        segmentLength = 1.0;
      // If 'barDiameter' was passed, the bar is represented as half-a-circular tube, not a thin wire line.
      double barD = barDiameter ?? 0.0;
      double widthFraction =  barD / segmentLength;
      double left = -barD / 2.0;
      double t1 = left + widthFraction * 0.0;
      double t2 = left + widthFraction * width;
      double t3 = left + widthFraction * (width + depth);
      double t4 = left + widthFraction * (2.0 * width + depth);
      double t5 = left + widthFraction * (2.0 * width + 2.0 * depth);
      // add a zero length lapped length dimension to the geometry.
      double tLap = t5;

      double[] rCoords = new double[6] { t1, t2, t3, t4, t5, tLap};
      double[] sCoords = new double[6] { width / 2.0, -width / 2.0, -width / 2.0, width / 2.0, width / 2.0, -width / 2.0};
      double[] tCoords = new double[6] { depth / 2.0, depth / 2.0, -depth / 2.0, -depth / 2.0, depth / 2.0, depth / 2.0 };
      return new IsmPolyline3D (rCoords, sCoords, tCoords, IsmPolylineCreationFlags.None);
      }

    /// <summary>
    /// Create a diamond tie shape.
    /// </summary>
    /// <param name="depth">Depth</param>
    /// <param name="width">Width</param>
    /// <param name="barDiameter">Bar diameter - Null for rectangular section, non-null for rectangular tie</param>
    /// <returns>Curve in tie curve shape.</returns>
    public static IsmCurve3D DiamondTieShape (double depth, double width, double? barDiameter)
      {
      double barD = barDiameter ?? 0.0;
      double left = -barD / 2.0;
      // Each diamond edge advances r by a quarter of the bar diameter, so the whole loop rises by
      // barD.
      double d0 = left + barD * 0.0;
      double d1 = left + barD * 0.25;
      double d2 = left + barD * 0.5;
      double d3 = left + barD * 0.75;
      double d4 = left + barD * 1.0;

      double[] rCoords = new double[5] { d0, d1, d2, d3, d4 };
      double[] sCoords = new double[5] { 0, -width / 2.0, 0, width / 2.0, 0.0};
      double[] tCoords = new double[5] { depth / 2.0, 0.0, -depth / 2.0, 0.0, depth / 2.0};
      return new IsmPolyline3D (rCoords, sCoords, tCoords, IsmPolylineCreationFlags.None);
      }
    /// <summary>
    /// Create an open U tie shape.
    /// </summary>
    /// <param name="depth">Depth</param>
    /// <param name="width">Width</param>
    /// <returns>Curve in tie curve shape.</returns>
    public static IsmCurve3D OpenUTieShape (double depth, double width)
      {
      double[] rCoords;
      double[] sCoords;
      double[] tCoords;
      {
      // A new array is all zeros, so the U lies flat in the s-t plane at r = 0.
      double[] temp = new double[4];
      rCoords = temp;
      }
      sCoords = new double[4] { -width / 2.0, -width / 2.0, width / 2.0, width / 2.0 };
      tCoords = new double[4] { depth / 2.0, -depth / 2.0, -depth / 2.0  , depth / 2.0 };
      return new IsmPolyline3D (rCoords, sCoords, tCoords, IsmPolylineCreationFlags.None);
      }
    /// <summary>
    /// Create a single leg tie shape.
    /// </summary>
    /// <param name="depth">Depth</param>
    /// <returns>Curve in tie curve shape.</returns>
    public static IsmCurve3D SingleLegTieShape (double depth)
      {
      return new IsmLineSegment3D (0, 0, depth / 2, 0, 0, -depth / 2);
      }
    #endregion
    #region Bar Shape Construction

    /// <summary>
    /// Create straight bar shape.
    /// </summary>
    /// <param name="length">Length</param>
    /// <returns>Curve in bar shape.</returns>
    public static IsmCurve3D StraightShape (double length)
      {
      // Represent bar as LineSegment3D from start to end, with origin at the middleof the bar.
      return new IsmLineSegment3D (0, 0, -length / 2, 0, 0, length / 2);
      }
    /// <summary>
    /// Create 90 degree corner entire bar shape.
    /// </summary>
    /// <param name="length1">Entire bar shape first leg length.</param>
    /// <param name="length2">Entire bar shape second leg length.</param>
    /// <returns>Curve in bar shape.</returns>
    public static IsmCurve3D Corner90Shape (double length1, double length2)
      {
      // The most basic type of bar, has both legs.
      double[] rCoords;
      double[] sCoords;
      double[] tCoords;
      {
      double[] temp = new double[3];
      rCoords = temp;
      }
      {
      double[] temp = new double[3];
      temp[2] = length2;
      sCoords = temp;
      }
      {
      double[] temp = new double[3];
      temp[0] = length1;
      tCoords = temp;
      }
      return new IsmPolyline3D (rCoords, sCoords, tCoords, IsmPolylineCreationFlags.None);
      }

    /// <summary>
    /// Create one bend entire bar shape.
    /// </summary>
    /// <param name="length1">Entire bar shape first leg length.</param>
    /// <param name="angle1">Entire bar shape first angle.</param>
    /// <param name="length2">Entire bar shape second leg length.</param>
    /// <returns>Curve in bar shape.</returns>
    public static IsmCurve3D OneBendShape (double length1, double angle1, double length2)
      {
      double[] lengths = new double[2] { length1, length2 };
      double[] angles = new double[1] { angle1 };
      return BuildBendShape (lengths, angles);
      }

    /// <summary>
    /// Create two bends entire bar shape.
    /// </summary>
    /// <param name="length1">Entire bar shape first leg length.</param>
    /// <param name="angle1">Entire bar shape first angle.</param>
    /// <param name="length2">Entire bar shape second leg length.</param>
    /// <param name="angle2">Entire bar shape second angle.</param>
    /// <param name="length3">Entire bar shape third leg length.</param>
    /// <returns>Curve in bar shape.</returns>
    public static IsmCurve3D TwoBendShape (
            double length1,
            double angle1,
            double length2,
            double angle2,
            double length3
          )
      {
      double[] lengths = new double[3] { length1, length2, length3 };
      double[] angles = new double[2] { angle1, angle2 };
      return BuildBendShape (lengths, angles);
      }

    /// <summary>
    /// Create three bends entire bar shape.
    /// </summary>
    /// <param name="length1">Entire bar shape first leg length.</param>
    /// <param name="angle1">Entire bar shape first angle.</param>
    /// <param name="length2">Entire bar shape second leg length.</param>
    /// <param name="angle2">Entire bar shape second angle.</param>
    /// <param name="length3">Entire bar shape third leg length.</param>
    /// <param name="angle3">Entire bar shape third angle.</param>
    /// <param name="length4">Entire bar shape fourth leg length.</param>
    /// <returns>Curve in bar shape.</returns>
    public static IsmCurve3D ThreeBendShape (
            double length1,
            double angle1,
            double length2,
            double angle2,
            double length3,
            double angle3,
            double length4
          )
      {
      double[] lengths = new double[4] { length1, length2, length3, length4 };
      double[] angles = new double[3] { angle1, angle2, angle3 };
      return BuildBendShape (lengths, angles);
      }

    /// <summary>
    /// Create four bends entire bar shape.
    /// </summary>
    /// <param name="length1">Entire bar shape first leg length.</param>
    /// <param name="angle1">Entire bar shape first angle.</param>
    /// <param name="length2">Entire bar shape second leg length.</param>
    /// <param name="angle2">Entire bar shape second angle.</param>
    /// <param name="length3">Entire bar shape third leg length.</param>
    /// <param name="angle3">Entire bar shape third angle.</param>
    /// <param name="length4">Entire bar shape fourth leg length.</param>
    /// <param name="angle4">Entire bar shape fourth angle.</param>
    /// <param name="length5">Entire bar shape fifth leg length.</param>
    /// <returns>Curve in bar shape.</returns>
    public static IsmCurve3D FourBendShape (
            double length1,
            double angle1,
            double length2,
            double angle2,
            double length3,
            double angle3,
            double length4,
            double angle4,
            double length5
          )
      {
      double[] lengths = new double[5] { length1, length2, length3, length4, length5 };
      double[] angles = new double[4] { angle1, angle2, angle3, angle4 };
      return BuildBendShape (lengths, angles);
      }

    /// <summary>
    /// lengths must hold one more entry than angles. Each angle is in API units and is converted to
    /// radians. The angles accumulate, so each one is a turn relative to the previous leg.
    /// </summary>
    public static IsmCurve3D BuildBendShape (double[] lengths, double[] angles)
      {
      int numBends = angles.Length;
      // Shape has one less than the number of lengths.
      double totalAngle = 0;
      // both legs and angles are given in degrees, need to inerpret as radians
      // calculate absolute direction of each line segment
      // step 1: caculate starting direction and position of each line segment
      /* A (0,0,0) 
       * 
       (
       |
       | L0
       |
       |
       B (0,L0,0)
        \ theta_0
         \
          \ L1
           ---------
           C
       */
      IsmPoint3D[] points = new IsmPoint3D[numBends + 2];
      points[0] = new IsmPoint3D (0.0, 0.0, 0.0);
      // The first leg runs along s from the origin. All later legs stay in the s-t plane with r =
      // 0.
      points[1] = new IsmPoint3D (0.0, lengths[0], 0.0);
      for (int i = 0; i < numBends; ++i)
        {
        // l -- rotation angle of line segment i. NOTE: Angle is supplementary.
        double curAngle = angles[i] / IsmUnits.OneRadianInApiUnits ();
        // current bend
        totalAngle += curAngle;
        // l -- length of line segment i
        double currLength = lengths[i + 1];
        // fixed rotation along first axis (r)
        double r = 0.0;
        // total rotation along second axis (s)
        double s = Math.Cos (totalAngle) * currLength;
        // total rotation along third axis (t)
        double t = Math.Sin (totalAngle) * currLength;
        // rotation of vector from current position point to next position point.
        IsmPoint3D directionVector = new IsmPoint3D (r, s, t);
        // position point (center of curve)
        IsmPoint3D position = points[i + 1].Plus (directionVector);
        // add result to next position in array
        points[i + 2] = position;
        }
      return new IsmPolyline3D (points, IsmPolylineCreationFlags.None);
      }
    #endregion
    #region Effective spacings
    /// <summary>
    /// Calculate the effective number of spaces when laying out rebars with a given
    /// nominal spacing. The effective number will try to make spacing the
    /// same as nominal, but might not be possible for all lengths. Swing
    /// the spacing between (number / number+1) to get longest distance.
    /// </summary>
    /// <param name="length">Length of layout span.</param>
    /// <param name="nominalSpacing">Nominal spacing of rebars.</param>
    /// <returns>Effective number of spaces.</returns>
    public static int EffectiveSpaceCount (double length, double nominalSpacing)
      {
      // Example: length 10 with spacing 3 gives 3.33, which rounds to 3 and leaves an error of 1.
      // That is outside tolerance, so the result is 4 spaces of 2.5. Length 9 gives exactly 3.
      double exactCountD = length / nominalSpacing;
      int roundedCount = (int) Math.Round (exactCountD);
      double error = length - (nominalSpacing * roundedCount);
      if (Math.Abs (error) <= IsmTolerances.LengthTolerance)
        {
        return roundedCount;
        }
      // The ceiling makes the effective spacing never exceed the nominal spacing, except when the
      // rounded count matches within tolerance.
      int biggerCount = (int) Math.Ceiling (exactCountD);
      return biggerCount;
      }
    /// <summary>
    /// Calculate the effective spacing, adjusting nominal spacing such that the
    /// same number of rebars fits in the given length.
    /// </summary>
    /// <param name="length">Length of layout span.</param>
    /// <param name="nominalSpacing">Nominal spacing of rebars.</param>
    /// <returns>Effective spacing.</returns>
    public static double EffectiveSpacing (double length, double nominalSpacing)
      {
      int effCount = EffectiveSpaceCount (length, nominalSpacing);
      // A zero count, for example from a zero length, falls back to the nominal spacing instead of
      // dividing by zero.
      if (effCount == 0)
        return nominalSpacing;
      return length / effCount;
      }
    #endregion
    #region Hook Axes
    public static IsmRebarHookAxes PerpendicularRebarStartHookAxes (IsmCurve3D rebarCurve)
      {
      IsmPoint3D yVector = new IsmPoint3D (1, 0, 0);
      IsmPoint3D zVector = new IsmPoint3D (0, 0, 1);

      int regionCount = rebarCurve.RegionCount;
      // The hook plane is taken from the first region, scanning forward, whose start direction
      // turns away from the bar's start. Failing that, the first arc region found is used.
      IsmPoint3D startDirection = rebarCurve.Region (0).StartDirection;
      IsmPoint3D binormal = null;
      IsmPoint3D normal = null;
      int currentRegionIdx;
      for (currentRegionIdx = 0; currentRegionIdx < regionCount; ++currentRegionIdx)
        {
        IsmCurve3D currentRegion = rebarCurve.Region (currentRegionIdx);
        IsmPoint3D currentStartDirection = currentRegion.StartDirection;

        if (!currentStartDirection.IsAligned (startDirection, IsmTolerances.VectorTolerance))
          {
          // If the start direction of the primitive is not aligned with the start direction of the bar, use those two to 
          // create a huodlge plane.
          normal = startDirection.CrossProduct (currentStartDirection).UnitVector ();
          binormal = normal.CrossProduct (startDirection);
          IsmAxesOrientation3D orientationAxes = new IsmAxesOrientation3D (startDirection, binormal);
          return new IsmRebarHookAxes (orientationAxes);
          }

        // If the start direction of the primitive is aligned with the start direction of the bar, check if it is a curved region,
        // because that can also be used to defined a holdige plane.
        bool isCircularArc = currentRegion is IsmCircularArc3D;
        bool isEllipticalArc = currentRegion is IsmEllipticalArc3D;
        if (isCircularArc || isEllipticalArc)
          {
          // For circulat arc or elliptical arcs, use the plane they define to calculate the normal vector.
          if (isCircularArc)
            {
            IsmCircularArc3D circArc = (IsmCircularArc3D) currentRegion;
            // The normal's sign follows the sweep, so arcs swept either way give the same side.
            normal = circArc.TAxis.Times (Math.Sign (circArc.SweepAngle));
            }
          else
            {
            IsmEllipticalArc3D ellArc = (IsmEllipticalArc3D) currentRegion;
            normal = ellArc.TAxis.Times (Math.Sign (ellArc.SweepAngle));
            }
          binormal = normal.CrossProduct (startDirection);
          IsmAxesOrientation3D orientationAxes = new IsmAxesOrientation3D (startDirection, binormal);
          return new IsmRebarHookAxes (orientationAxes);
          }
        continue;
        }
      // If no primitive was found, try to define the axes using the global X axis.
      normal = yVector;
      binormal = normal.CrossProduct (startDirection);
      if (binormal.Magnitude () == 0.0)
        {
        normal = zVector;
        binormal = normal.CrossProduct (startDirection);
        }
      IsmAxesOrientation3D defaultOrientationAxes = new IsmAxesOrientation3D (startDirection, binormal.UnitVector ());
      return new IsmRebarHookAxes (defaultOrientationAxes);
      }

    public static IsmRebarHookAxes PerpendicularRebarEndHookAxes (IsmCurve3D rebarCurve)
      {
      IsmPoint3D yVector = new IsmPoint3D (1, 0, 0);
      IsmPoint3D zVector = new IsmPoint3D (0, 0, 1);

      int regionCount = rebarCurve.RegionCount;
      // This mirrors the start version, scanning regions backward from the bar's end. The cross
      // product is taken as current x end, the reverse operand order of the start version.
      IsmPoint3D endDirection = rebarCurve.Region (regionCount - 1).EndDirection;
      IsmPoint3D binormal = null;
      IsmPoint3D normal = null;
      int currentRegionIdx;
      for (currentRegionIdx = regionCount - 1; currentRegionIdx >= 0; --currentRegionIdx)
        {
        IsmCurve3D currentRegion = rebarCurve.Region (currentRegionIdx);
        IsmPoint3D currentEndDirection = currentRegion.EndDirection;

        if (!currentEndDirection.IsAligned (endDirection, IsmTolerances.VectorTolerance))
          {
          // If the end direction of the primitive is not aligned with the end direction of the bar, use those two to 
          // create a huodlge plane.
          normal = currentEndDirection.CrossProduct (endDirection).UnitVector ();
          binormal = normal.CrossProduct (endDirection);
          IsmAxesOrientation3D orientationAxes = new IsmAxesOrientation3D (endDirection, binormal);
          return new IsmRebarHookAxes (orientationAxes);
          }

        // If the end direction of the primitive is aligned with the end direction of the bar, check if it is a curved region,
        // because that can also be used to defined a holdige plane.
        bool isCircularArc = currentRegion is IsmCircularArc3D;
        bool isEllipticalArc = currentRegion is IsmEllipticalArc3D;
        if (isCircularArc || isEllipticalArc)
          {
          // For circular arcs or elliptical arsc, use the plane they define to calculate the normal vector.
          if (isCircularArc)
            {
            IsmCircularArc3D circArc = (IsmCircularArc3D) currentRegion;
            normal = circArc.TAxis.Times (Math.Sign (circArc.SweepAngle));
            }
          else
            {
            IsmEllipticalArc3D ellArc = (IsmEllipticalArc3D) currentRegion;
            normal = ellArc.TAxis.Times (Math.Sign (ellArc.SweepAngle));
            }
          binormal = normal.CrossProduct (endDirection);
          IsmAxesOrientation3D orientationAxes = new IsmAxesOrientation3D (endDirection, binormal);
          return new IsmRebarHookAxes (orientationAxes);
          }
        continue;
        }
      // If no primitive was found, try to define the axes using the global X axis.
      normal = yVector;
      binormal = normal.CrossProduct (endDirection);
      if (binormal.Magnitude () == 0.0)
        {
        normal = zVector;
        binormal = normal.CrossProduct (endDirection);
        }
      IsmAxesOrientation3D defaultOrientationAxes = new IsmAxesOrientation3D (endDirection, binormal.UnitVector ());
      return new IsmRebarHookAxes (defaultOrientationAxes);
      }
    #endregion
    #region Tie helper functions
    public static IsmCurve3D DetailBar (IsmCurve3D barCurve, IsmRebarDetailingParameters detailingParameters)
      {
      bool hasStartHook = detailingParameters.HasStartHook ();
      bool hasEndHook = detailingParameters.HasEndHook ();
      // No detailing needed if bar is already a primitive and no hooks are needed.
      if (barCurve.IsPrimitive && !hasStartHook && !hasEndHook)
        return barCurve;

      // Convert to a list of primitives.
      List<IsmCurve3D> primitiveCurves = barCurve.ToPrimitiveList ();
      // Add interoir bends and then add the hooks
      if (primitiveCurves.Count > 1)
        AddInteriorBendsToBar (primitiveCurves, detailingParameters);
      AddHooksToBar (primitiveCurves, detailingParameters);
      // Update the bar with the detailed primitives.
      if (primitiveCurves.Count == 1)
        return primitiveCurves [0];
      return new IsmCurveChain3D (primitiveCurves.ToArray ());
      }
    /// <summary>
    /// Fillets each junction between neighbouring primitives in place. The list can grow (an arc is
    /// inserted) or shrink (a trimmed-away curve is removed), so the loop bound and both indices
    /// are kept in step by hand.
    /// </summary>
    private static void AddInteriorBendsToBar (List<IsmCurve3D> primitiveCurves, IsmRebarDetailingParameters detailingParameters)
      {
      int numPrimitives = primitiveCurves.Count;

      // Get the bend radius for each bend
      // NOTE - bend radius array is one shorter than the primitive curve array
      double [] bendRadii = detailingParameters.BendRadii (numPrimitives - 1);

      // Iterate through all of the primitive curves - and add interior fillets between them..
      int bendIdx = 0;
      int primitiveIdx0 = 0;
      for (; primitiveIdx0 < numPrimitives - 1; ++primitiveIdx0)
        {
        int primitiveIdx1 = primitiveIdx0 + 1;

        IsmCurve3D curveI = primitiveCurves [primitiveIdx0];
        IsmCurve3D curveJ = primitiveCurves [primitiveIdx1];

        // where the start directions of 'curveI' and 'curveJ' are the same - no fillet is added.
        if (curveI.StartDirection.Equals (curveJ.StartDirection, 0.0, 0.01))
          {
          ++bendIdx;
          continue;
          }

        double radius = bendRadii [bendIdx];

        IsmCircularArc3D arc = null;
        AddBend (ref curveI, out arc, ref curveJ, radius);
        // NOTE: The fillet can shorten or even remove the original curve, so need to recheck the array after it is added.
        primitiveCurves [primitiveIdx0] = curveI;
        primitiveCurves [primitiveIdx1] = curveJ;
        // Remove curveI before curveJ. After that removal, curveJ's index is one lower, and the
        // decrements below account for it.
        if (curveI == null)
          {
          primitiveCurves.RemoveAt (primitiveIdx0);
          // Need to adjust the indices to account for the removed primitive.
          --primitiveIdx0;
          --primitiveIdx1;
          --numPrimitives;
          }
        if (curveJ == null)
          {
          primitiveCurves.RemoveAt (primitiveIdx1);
          // Need to adjust the indices to account for the removed primitive.
          --primitiveIdx1;
          --numPrimitives;
          }
        // The arc goes between the two curves. Moving primitiveIdx0 past it makes the loop's
        // increment land on curveJ, which then becomes the left side of the next junction.
        if (arc != null)
          {
          primitiveCurves.Insert (primitiveIdx0 + 1, arc);
          ++numPrimitives;
          // Need to adjust the indices to account for the new primitive.
          ++primitiveIdx0;
          }
        ++bendIdx;
        }
      }
    /// <summary>
    /// A zero radius leaves both curves untouched and returns no arc. Otherwise IsmMath3D trims the
    /// curves and may return null for one that is used up entirely.
    /// </summary>
    private static void AddBend (ref IsmCurve3D curveI, out IsmCircularArc3D bend, ref IsmCurve3D curveJ, double radius)
      {
      if (radius == 0.0)
        {
        bend = null;
        return;
        }
      var lineSegI = curveI as IsmLineSegment3D;
      var circI = curveI as IsmCircularArc3D;
      var lineSegJ = curveJ as IsmLineSegment3D;
      var circJ = curveJ as IsmCircularArc3D;
      // NOTE: The bend might shorten (or even remove) one or both of the passed curves!
      bend = null;
      if ((lineSegI != null) && (lineSegJ != null))
        {
        IsmMath3D.RadiusSegSeg (ref lineSegI, out bend, ref lineSegJ, radius);
        curveI = lineSegI;
        curveJ = lineSegJ;
        return;
        }
      if (lineSegI != null)
        {
        // NOTE: The fillet adds a bit on the arc portion.
        IsmMath3D.RadiusSegArc (ref lineSegI, out bend, ref circJ, radius);
        curveI = lineSegI;
        curveJ = circJ;
        return;
        }
      if (lineSegJ != null)
        {
        // NOTE: The fillet adds a bit on the arc portion.
        IsmMath3D.RadiusArcSeg (ref circI, out bend, ref lineSegJ, radius);
        curveI = circI;
        curveJ = lineSegJ;
        return;
        }
      IsmMath3D.RadiusArcArc (ref circI, out bend, ref circJ, radius);
      curveI = circI;
      curveJ = circJ;
      }
    private static void AddHooksToBar (List<IsmCurve3D> primitiveCurves, IsmRebarDetailingParameters detailingParameters)
      {
      // We may not need one or the other.
      if (detailingParameters.HasStartHook ())
        AddStartHookToBar (primitiveCurves, detailingParameters);
      if (detailingParameters.HasEndHook ())
        AddEndHookToBar (primitiveCurves, detailingParameters);
      }

    /// <summary>
    /// The first primitive is reversed so that the end-hook logic, which always works on a curve's
    /// end, can be reused at the bar's start.
    /// </summary>
    private static void AddStartHookToBar (List<IsmCurve3D> primitiveCurves, IsmRebarDetailingParameters detailingParameters)
      {
      IsmCurve3D primitiveCurve0 = primitiveCurves [0].Reversed ();

      IsmPoint3D hookDirection = null;
      if (detailingParameters.StartHookAxes != null)
        {
        double hookDirectionAngle = detailingParameters.EffectiveStartHookDirection;
        hookDirection = detailingParameters.StartHookAxes.HookDirection (hookDirectionAngle);
        }

      // The hook direction is forced perpendicular to the reversed start curve before use.
      NormalizeHookDirection (primitiveCurve0, ref hookDirection);

      // Adjust the starting bar to account for the tie diameter.
      double barDiameter0 = detailingParameters.EffectiveBarDiameter;

      double startHookRadius = detailingParameters.StartHookRadius ();
      double startHookExtension = detailingParameters.StartHookExtension ();
      IsmRebarHook startHook = detailingParameters.EffectiveStartHook;
      IsmCurve3D hookPart0, hookPart1, hookPart2, hookPart3;
      AddHookToBar (
        startHook, barDiameter0, startHookRadius, startHookExtension,
        hookDirection,
        ref primitiveCurve0,
        out hookPart0, out hookPart1, out hookPart2, out hookPart3
        );

      if (primitiveCurve0 == null)
        primitiveCurves.RemoveAt (0);
      else
        primitiveCurves [0] = primitiveCurve0.Reversed ();
      // Each part is inserted at index 0 in order 0, 1, 2, 3. Part 3 therefore ends up first, and
      // the chain runs from the hook tip into the bar, each part reversed to match.
      if (hookPart0 != null)
        primitiveCurves.Insert (0, hookPart0.Reversed ());
      if (hookPart1 != null)
        primitiveCurves.Insert (0, hookPart1.Reversed ());
      if (hookPart2 != null)
        primitiveCurves.Insert (0, hookPart2.Reversed ());
      if (hookPart3 != null)
        primitiveCurves.Insert (0, hookPart3.Reversed ());
      }
    /// <summary>
    /// Given a potential hook direction, determine whether it is perpendicular to the bar end. 
    /// If it is not perpendicular, make it perpendicular by moving the direction according to
    /// a sequence of preferences.
    /// </summary>
    /// <param name="barEnd">Bar end curve.</param>
    /// <param name="hookDirection">Hook direction to normalize.</param>
    private static void NormalizeHookDirection (IsmCurve3D barEnd, ref IsmPoint3D hookDirection)
      {
      IsmPoint3D endDirection = barEnd.EndDirection;
      IsmPoint3D [] choicePoints = new IsmPoint3D [3] {
                                                        hookDirection == null ? null : hookDirection,
                                                        new IsmPoint3D(0.0, 0.0, 1.0),
                                                        new IsmPoint3D(0.0, 1.0, 0.0)
                                                      };

      // Tries the requested direction first, then global (0,0,1), then (0,1,0), skipping any that
      // are null or parallel to the bar end. If all are skipped, hookDirection is returned
      // unchanged and may still be null.
      for (int c = 0; c < 3; ++c)
        {
        IsmPoint3D choicePoint = choicePoints [c];
        if (choicePoint == null)
          continue;
        IsmPoint3D cross = endDirection.CrossProduct (choicePoint);
        if (cross.Magnitude () == 0.0)
          continue;
        hookDirection = cross.CrossProduct (endDirection).UnitVector ();
        break;
        }
      }
    /// <summary>
    /// Using the set of rebar primitive curves as input and rebar detailing parameters, adjust 
    /// the last curve of the array and add an additional portion corresponding to the rebar hook.
    /// </summary>
    /// <param name="primitiveCurves">Primitive curves of the bar.</param>
    /// <param name="detailingParameters">Rebar detailing parameters.</param>
    private static void AddEndHookToBar (List<IsmCurve3D> primitiveCurves, IsmRebarDetailingParameters detailingParameters)
      {
      int primitiveCurveCount = primitiveCurves.Count;
      int primitiveIdx = primitiveCurveCount - 1;
      IsmCurve3D primitiveCurve = primitiveCurves [primitiveIdx];

      IsmPoint3D hookDirection = null;
      if (detailingParameters.EndHookAxes != null)
        {
        double hookDirectionAngle = detailingParameters.EffectiveEndHookDirection;
        hookDirection = detailingParameters.EndHookAxes.HookDirection (hookDirectionAngle);
        }

      NormalizeHookDirection (primitiveCurve, ref hookDirection);

      // Adjust the ending bar to account for the tie diameter.
      double barDiameter = detailingParameters.EffectiveBarDiameter;

      double endHookRadius = detailingParameters.EndHookRadius ();
      double endHookExtension = detailingParameters.EndHookExtension ();
      IsmRebarHook endHook = detailingParameters.EffectiveEndHook;
      IsmCurve3D hookPart0, hookPart1, hookPart2, hookPart3;
      AddHookToBar (
        endHook, barDiameter, endHookRadius, endHookExtension,
        hookDirection,
        ref primitiveCurve,
        out hookPart0, out hookPart1, out hookPart2, out hookPart3
        );
      // A bar end that was consumed entirely by the hook is dropped. The hook parts are then
      // appended in order after the bar.
      if (primitiveCurve == null)
        primitiveCurves.RemoveAt (primitiveIdx);
      else
        primitiveCurves [primitiveIdx] = primitiveCurve;
      if (hookPart0 != null)
        primitiveCurves.Add (hookPart0);
      if (hookPart1 != null)
        primitiveCurves.Add (hookPart1);
      if (hookPart2 != null)
        primitiveCurves.Add (hookPart2);
      if (hookPart3 != null)
        primitiveCurves.Add (hookPart3);
      }
    /// <summary>
    /// Given a set of input parameters, add a hook to an existing bar.
    /// </summary>
    private static void AddHookToBar (
            IsmRebarHook hookType,
            double barDiameter,
            double radius,
            double extension,
            IsmPoint3D hookDirection,
            ref IsmCurve3D barEnd,
            out IsmCurve3D hookPart0,
            out IsmCurve3D hookPart1,
            out IsmCurve3D hookPart2,
            out IsmCurve3D hookPart3
          )
      {
      // Don't produce any geometry by default.
      hookPart0 = null;
      hookPart1 = null;
      hookPart2 = null;
      hookPart3 = null;
      // Hook angles: Seismic bends a quarter turn (PI/2), Standard bends 0.75 * PI, and T bends a
      // half turn. Enum values not listed here add no geometry.
      switch (hookType)
        {
        case IsmRebarHook.None:
          // Usually the bend angle bar is given as straightbar or None.
          return;
        case IsmRebarHook.Lapped:
          AddLapSpliceToBar (ref barEnd, out hookPart0, extension);
          return;
        case IsmRebarHook.OffsetLapped:
          AddOffsetLapSpliceToBar (barDiameter, radius, extension, hookDirection, ref barEnd, out hookPart0, out hookPart1, out hookPart2, out hookPart3);
          return;
        case IsmRebarHook.Seismic:
          AddHookToBar (Math.PI / 2.0, radius, extension, hookDirection, ref barEnd, out hookPart0, out hookPart1);
          return;
        case IsmRebarHook.Standard:
          AddHookToBar (0.75 * Math.PI, radius, extension, hookDirection, ref barEnd, out hookPart0, out hookPart1);
          return;
        case IsmRebarHook.T:
          AddHookToBar (Math.PI, radius, extension, hookDirection, ref barEnd, out hookPart0, out hookPart1);
          return;
        }
      }
    /// <summary>
    /// Given a set of input parameters, adjust an existing bar so that it can be lapped spliced. A portion
    /// will be removed from the previous bar ending and will be added to the new lap splice.
    /// </summary>
    /// <param name="barEnd">Bar end curve.</param>
    /// <param name="barExtension">Returned lap splice curve.</param>
    /// <param name="extensionLength">Length of the lap splice.</param>
    private static void AddLapSpliceToBar (ref IsmCurve3D barEnd, out IsmCurve3D barExtension, double extensionLength)
      {
      barExtension = null;
      IsmPoint3D endDirection = barEnd.EndDirection;
      IsmPoint3D endPoint = barEnd.EndPoint;
      IsmPoint3D midPoint = endPoint.Plus (endDirection.Times (extensionLength));
      // We can represent lap splices with line segments and arc portions.
      var seg = barEnd as IsmLineSegment3D;
      if (seg != null)
        {
        barEnd = new IsmLineSegment3D (barEnd.StartPoint, midPoint);
        return;
        }
      var arc = barEnd as IsmCircularArc3D;
      if (arc != null)
        {
        IsmPoint3D circCenter = arc.Center;
        double circRadius = arc.Radius;
        IsmPoint3D circRAxis = arc.TAxis;
        double circSweepSign = Math.Sign (arc.SweepAngle);
        // The new arc's start axis points from the centre to the old end point, so the extension
        // begins exactly where the bar ends. It keeps the original plane through TAxis.
        IsmPoint3D circTAxis = arc.EndPoint.Minus (circCenter).UnitVector ();
        // The current arc ends at StartAngle and goes counterclockwise until center + StartAngle, with + minus sign at the end
        // The length of the swept portion of the curve is 2.0 * Pi * circRadius. Check if extensionLength falls inside range [0,curveLength]; if true, calculate the angle from the ending point ( angle that goes clockwise).
        // SweepAngle (+ or minus sign) resverses or compensates for every change in direction of the rotation to provide the correct angle.			  
        double arcStartAngle = 0;
        // The sweep is the arc length divided by the radius, capped at one full turn. Example: a
        // radius of 2 and a lap of 3 give 1.5 rad. The sign of the original sweep keeps the same
        // turning sense.
        double arcEndAngle = Math.Min (extensionLength / circRadius, 2.0 * Math.PI);
        arcEndAngle *= circSweepSign;
        barExtension = new IsmCircularArc3D (circCenter, circRadius, circTAxis, circRAxis, arcStartAngle, arcEndAngle);
        return;
        }
      var eArc = barEnd as IsmEllipticalArc3D;
      if (eArc != null)
        {
        IsmPoint3D circCenter = eArc.Center;
        double circRadius0 = eArc.RAxisRadius;
        double circRadius1 = eArc.SAxisRadius;
        IsmPoint3D circRAxis = eArc.TAxis;
        double circSweepSign = Math.Sign (eArc.SweepAngle);
        IsmPoint3D circTAxis = eArc.EndPoint.Minus (circCenter).UnitVector ();
        double circStartAngle = eArc.StartAngle + eArc.SweepAngle;
        IsmEllipticalArc3D circArc = new IsmEllipticalArc3D (circCenter, circRadius0, circRadius1, circTAxis, circRAxis, circStartAngle, 2.0 * Math.PI * circSweepSign);
        double circEndAngle;
        // A lap longer than one full ellipse is capped at a full turn.
        if (extensionLength > circArc.Length)
          {
          circEndAngle = 2.0 * Math.PI;
          }
        else
          {
          circEndAngle = circArc.AngleFromPoint (circArc.PointAlongLength (extensionLength));
          }
        barExtension = new IsmEllipticalArc3D (circCenter, circRadius0, circRadius1, circTAxis, circRAxis, circStartAngle, circEndAngle);
        return;
        }
      barExtension = new IsmLineSegment3D (endPoint, midPoint);
      }
    /// <summary>
    /// Given a set of input parameters, adjust an existing bar so that it can be lapped spliced at an offset to it's end. 
    /// Portions will be removed from the previous bar ending and will be added to the offset lap splice.
    /// </summary>
    private static void AddOffsetLapSpliceToBar (
            double barDiameter,
            double radius,
            double extension,
            IsmPoint3D hookDirection,
            ref IsmCurve3D barEnd,
            out IsmCurve3D hookPart0,
            out IsmCurve3D hookPart1,
            out IsmCurve3D hookPart2,
            out IsmCurve3D hookPart3
          )
      {
      // Don't produce any geometry by default.
      hookPart0 = null;
      hookPart1 = null;
      hookPart2 = null;
      hookPart3 = null;

      // No offset if no extension desired.
      if (extension <= 0.0)
        return;

      // Add a standard bar lap splice if the bar is represented by an arc.
      if (barEnd is IsmCircularArc3D || barEnd is IsmEllipticalArc3D)
        {
        AddLapSpliceToBar (ref barEnd, out hookPart0, extension);
        return;
        }

      // hookDirection is dereferenced below, so it must be non-null on this path.
      IsmPoint3D endDirection = barEnd.EndDirection;
      // Make the long portion of the section six times longer than the barDiameter, but don't allow it
      // to make up more than 90% of the length of the original bar.
      double parallelLength = barDiameter * 6.0;

      double adjustedBarLength = 0.0;
      IsmLineSegment3D seg;
      // Represent the offset lap splices as line segments.
      if (barEnd is IsmLineSegment3D)
        {
        seg = (IsmLineSegment3D) barEnd;
        double segLen = seg.Length;
        adjustedBarLength = Math.Min (parallelLength, 0.9 * segLen);
        if (adjustedBarLength > 0.0)
          {
          // Shorten the bar by the correct lap splice portion
          double lenCut = segLen - adjustedBarLength;
          barEnd = seg.Portion (0.0, lenCut / segLen);
          }
        }

      // Calculate remaining offset as the difference between parallel length and calculated adjusted bar length.
      double offsetLength = parallelLength - adjustedBarLength;
      // Track any possible remaining extension length
      double remainingLength = extension - offsetLength;
      // An extension shorter than the offset is clamped. The jog then uses all of the extension
      // and nothing is added after it.
      if (remainingLength < 0.0)
        {
        offsetLength = extension;
        remainingLength = 0.0;
        parallelLength = adjustedBarLength + offsetLength;
        }

      // Create the two segments that will extend the original bar section - one parallel and one perpendicular
      IsmPoint3D vectorPerp = endDirection.Times (parallelLength).Plus (hookDirection.Times (barDiameter));
      IsmLineSegment3D parallelSeg = new IsmLineSegment3D (barEnd.EndPoint, barEnd.EndPoint.Plus (vectorPerp));
      IsmLineSegment3D extendSeg = null;
      if (remainingLength > 0.0)
        {
        IsmPoint3D vectorParallel = endDirection.Times (remainingLength);
        extendSeg = new IsmLineSegment3D (parallelSeg.EndPoint, parallelSeg.EndPoint.Plus (vectorParallel));
        }

      // Create the curves that will be returned to the calling function
      hookPart1 = parallelSeg;
      IsmCircularArc3D bend0;
      // The first bend sits between the shortened bar and the jog. The second bend, between the
      // jog and the straight extension, is only made when there is an extension.
      AddBend (ref barEnd, out bend0, ref hookPart1, radius);
      // Add a bend at the beginning first
      hookPart0 = bend0;
      if (extendSeg != null)
        {
        hookPart3 = extendSeg;
        IsmCircularArc3D bend1;
        AddBend (ref hookPart1, out bend1, ref hookPart3, radius);
        // Add a bend at the end second
        hookPart2 = bend1;
        }
      }
    /// <summary>
    /// Given a set of input parameters, add a hook to the end of a given bar.
    /// </summary>
    private static void AddHookToBar (double hookAngle, double radius, double extension, IsmPoint3D hookDirection, ref IsmCurve3D barEnd, out IsmCurve3D hookPart0, out IsmCurve3D hookPart1)
      {
      bool curveIsStraightBar = barEnd is IsmLineSegment3D;
      bool curveIsCurvedBar = barEnd is IsmCircularArc3D || barEnd is IsmEllipticalArc3D;
      if (curveIsStraightBar)
        {
        IsmLineSegment3D seg = (IsmLineSegment3D) barEnd;
        AddHookToStraightBar (hookAngle, radius, extension, hookDirection, ref seg, out hookPart0, out hookPart1);
        barEnd = seg;
        }
      else if (curveIsCurvedBar)
        {
        // Curved ends are left untouched. The hook starts exactly at the arc's end point.
        AddHookToArcBar (hookAngle, radius, extension, hookDirection, barEnd.EndDirection, barEnd.EndPoint, out hookPart0, out hookPart1);
        }
      else
        {
        hookPart0 = null;
        hookPart1 = null;
        }
      }
    /// <summary>
    /// Given a set of input parameters, add a hook to the end of a given curved bar.
    /// </summary>
    private static void AddHookToArcBar (
            double hookAngle,
            double hookRadius,
            double extension, // Hook extension distance.
            IsmPoint3D hookDirection,
            IsmPoint3D endDirection,
            IsmPoint3D endPoint,
            out IsmCurve3D hookPart0,
            out IsmCurve3D hookPart1
          )
      {
      // We can have the hook trail behind the bar (a hook opening angle of 180 - hookAngle) and therefore flip the 
      // hook direction to account for this possibility.
      IsmPoint3D flippedCurrentHookDir = hookDirection.Times (-1.0);
      // The section's end plane defines the last segment's xy orientation: normal vector z direction (end direction) --
      // assign it to hook direction.
      IsmPoint3D u_hook_vec = endDirection;
      // Use the cross product of two vectors to define a vector parallel to the column's shortening direction: 
      // the normal vector to the two.
      IsmPoint3D v_hook_vec = flippedCurrentHookDir.CrossProduct (u_hook_vec);
      // Bar has radius *Radius:local_end_vector (a_last.z)
      // a_end - x, y, z vector location of end point
      IsmPoint3D circCenter = endPoint.Minus (flippedCurrentHookDir.Times (hookRadius));
      hookPart0 = new IsmCircularArc3D (circCenter, hookRadius, flippedCurrentHookDir, v_hook_vec, 0.0, hookAngle);

      // Calculate end points of new curve portion caused by extension. For local in model.
      IsmPoint3D curStart = hookPart0.EndPoint;
      // Add hook_extension to local endpoint to produce a starting position to move backwards.
      IsmPoint3D curEnd = curStart.Plus (hookPart0.EndDirection.Times (extension));

      // The straight leg continues tangent from the end of the bend for the extension length.
      hookPart1 = new IsmLineSegment3D (curStart, curEnd);
      }
    private static void AddHookToStraightBar (
            double hookAngle,
            double radius, // Hook radius
            double extension, // Hook extension distance.
            IsmPoint3D hookDirection,
            ref IsmLineSegment3D barEndSeg,
            out IsmCurve3D hookPart0,
            out IsmCurve3D hookPart1
          )
      {
      IsmPoint3D barEndVec = barEndSeg.UnitVector ();
      double barEndLength = barEndSeg.Length;
      // The radius is limited to 99% of the segment so that some of the bar always remains.
      // Example: a 1.0 segment with a 0.1 radius is cut back to 0.9 before the bend.
      radius = Math.Min (radius, 0.99 * barEndLength);
      if (radius <= 0.0)
        {
        // A non-positive radius, including a zero-length segment, produces no hook and leaves the
        // bar end unchanged.
        IsmLogger.error ("AddHookToStraightBar - trying to create hook with non-positive radius");
        hookPart0 = null;
        hookPart1 = null;
        return;
        }
      barEndSeg = barEndSeg.Portion (0.0, (barEndLength - radius) / barEndLength);
      IsmPoint3D midPoint = barEndSeg.EndPoint;
      // This is the bend centre, one radius along the hook direction from the shortened end. The
      // arc's start axis is -hookDirection, so the arc begins at the trimmed bar end.
      IsmPoint3D endPoint = midPoint.Plus (hookDirection.Times (radius));

      // Bar has radius *Radius:local_end_vector (current final bar vector). 
      // Local_start_vector - u_global , Local_hook_axis - v_global
      // Use local_start_vector and local_axis.
      // u_hook_vec
      IsmPoint3D yVector = barEndVec.CrossProduct (hookDirection);
      IsmPoint3D flippedCurHookDir = hookDirection.Times (-1.0);
      // v_hook_vec
      double startAngle = 0.0;
      double sweepAngle = hookAngle;
      // Bar has radius *Radius:local_end_vector (a_last.z)
      hookPart0 = new IsmCircularArc3D (endPoint, radius, flippedCurHookDir, yVector, startAngle, sweepAngle);

      // Calculate end points of new curve portion caused by extension. For local in model.
      // Current x value in continuous coordinate system is point of contact between bar and hook.
      IsmPoint3D curStart = hookPart0.EndPoint;
      IsmPoint3D endDir = hookPart0.EndDirection;
      IsmPoint3D curEnd = curStart.Plus (endDir.Times (extension));
      // The straight leg continues along the bend's end tangent for the extension length.
      hookPart1 = new IsmLineSegment3D (curStart, curEnd);
      }
    #endregion
    }
  }
