/*
 * Builds the geometry of a set of parallel rebars from an EC instance: a layout path, a unit
 * TAxis, 2D bar positions in the cross section, and per-bar hook directions. The constructor
 * checks the input and sets IsUseable; the other members dereference fields that stay null when a
 * check fails, so they rely on it being true. Bars are detailed either locally, as a straight
 * X-axis segment as long as the layout path, or globally, along the real path offset to each bar.
 * Both ways write hook directions into a shared detailing-parameters object, call
 * IsmRebarGeometryBuilder.DetailBar, then reset them to null, so concurrent calls on one instance
 * would interfere.
 */
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;
using System;

namespace Bentley.Structural.Ism.ApiImp
{
  public class IsmParallelRebarGeometry
  {
    #region Fields

    /// <summary>
    /// Set true only on the constructor's last line, after every check has passed.
    /// </summary>
    bool m_useable;
    /// <summary>
    /// Hook directions on this object are written just before each local detailing call and cleared
    /// right after.
    /// </summary>
    IsmRebarDetailingParameters m_straightLocalDetailingParameters;
    IsmRebarDetailingParameters m_globalDetailingParameters;
    /// <summary>
    /// Per-bar hook angles. A list may hold fewer entries than there are bars; later bars reuse the
    /// last entry, and a null or empty list gives 0.
    /// </summary>
    List<double> m_startHookDirections;
    List<double> m_endHookDirections;
    /// <summary>
    /// Cross-section offsets: X runs along TAxis × span direction and Y runs along TAxis.
    /// </summary>
    List<IsmPoint2D> m_barPositions;
    IsmCurve3D m_layoutPath;
    /// <summary>
    /// Scaled to unit length in the constructor, so offsets built from it keep the bar positions'
    /// units.
    /// </summary>
    IsmPoint3D m_tAxis;

    #endregion

    #region Properties

    public bool IsUseable
    {
      get { return m_useable; }
    }

    public double BarArea
    {
      get
      {
        // A missing area reads as 0, which makes both mass properties 0 instead of throwing.
        double? v = m_straightLocalDetailingParameters.BarArea;
        return v == null ? 0 : (double)v;
      }
    }

    public double BarDiameter
    {
      get
      {
        double? v = m_straightLocalDetailingParameters.BarDiameter;
        return v == null ? 0 : (double)v;
      }
    }

    public IGeometry LayoutPath
    {
      get { return m_layoutPath.CommonGeometry(); }
    }

    public double LayoutPathLength
    {
      get { return m_layoutPath.Length; }
    }

    /// <summary>
    /// Uses the layout path itself, detailed with bar 0's hook directions.
    /// </summary>
    public double DetailedBarLength
    {
      get { return DetailedTypicalBarGlobalGeometry().Length; }
    }

    public IGeometry TAxis
    {
      get { return m_tAxis.CommonGeometry(); }
    }

    public int BarCount
    {
      get { return m_barPositions.Count; }
    }

    public double IndividualBarMass
    {
      // Length × area × the default unit mass; no per-rebar material is read here.
      get { return DetailedBarLength * BarArea * IsmRebarMaterial.DefaultUnitMass; }
    }

    public double GroupBarMass
    {
      // Every bar is counted at the typical bar's mass, even when its hook directions differ from
      // bar 0's.
      get { return IndividualBarMass * BarCount; }
    }


    public IGeometry BarPosition(int barIndex)
    {
      return m_barPositions[barIndex].CommonGeometry();
    }

    public double BarRotation(int barIndex)
    {
      // The start hook direction serves as the bar's rotation.
      return StartHookDirection(barIndex);
    }

    public IGeometry DetailedBarGeometry(int barIndex)
    {
      // Gives local geometry, a straight bar along +X from the origin, not placed on the layout
      // path.
      return DetailBar(barIndex).CommonGeometry();
    }

    public IGeometry TypicalDetailedBarGeometry()
    {
      return TypicalDetailedBar().CommonGeometry();
    }

    public bool AllBarsBentSame()
    {
      return AllBarsSame();
    }

    public bool HasHooks
    {
      get {
        // Checks the effective hooks on the local parameters; the global parameters are not
        // consulted.
        return m_straightLocalDetailingParameters.EffectiveStartHook != Api_5_0.IsmRebarHook.None
          || m_straightLocalDetailingParameters.EffectiveEndHook != Api_5_0.IsmRebarHook.None;
      }
    }

    public IGeometry DetailedBarGeometry(ICurve globalBarCurve, int barIndex)
    {
      // Converts the EC curve to ISM form, details it for this bar and converts the result back.
      IsmCurve3D c = IsmGeometryHelper.ConvertUntaggedEcCurve3D(globalBarCurve);
      return DetailedBarGeometry(c, barIndex).CommonGeometry();
    }

    /// <summary>
    /// The curve is detailed as given, so the caller must already have moved it to the bar's
    /// position; only the hook directions come from barIndex.
    /// </summary>
    public IsmCurve3D DetailedBarGeometry(IsmCurve3D globalBarCurve, int barIndex)
    {
      double startHookDirection = StartHookDirection(barIndex);
      double endHookDirection = EndHookDirection(barIndex);
      m_globalDetailingParameters.StartHookDirection = startHookDirection;
      m_globalDetailingParameters.EndHookDirection = endHookDirection;
      IsmCurve3D localBarCurve = globalBarCurve;
      IsmCurve3D globalDetailedBar = IsmRebarGeometryBuilder.DetailBar(localBarCurve, m_globalDetailingParameters);
      m_globalDetailingParameters.StartHookDirection = null;
      m_globalDetailingParameters.EndHookDirection = null;
      return globalDetailedBar;
    }

    /// <summary>
    /// The cross-section frame comes only from the path's start direction. Example: span (1,0,0)
    /// and TAxis (0,0,1) give horzAxis (0,1,0), so a bar at (2,3) is offset by (0,2,3).
    /// </summary>
    public IsmCurve3D DetailedGlobalGeometry(int barIndex)
    {
      IsmCurve3D globalLayoutPath = m_layoutPath;
      IsmPoint3D span = globalLayoutPath.StartDirection;
      IsmPoint3D tAxis = m_tAxis;
      IsmPoint3D horzAxis = tAxis.CrossProduct(span);
      IsmPoint2D barLocalPos = m_barPositions[barIndex];
      IsmPoint3D offset = horzAxis.Times(barLocalPos.X).Plus(tAxis.Times(barLocalPos.Y));

      IsmCurve3D globalBarCurve = globalLayoutPath.Offset(offset);

      return DetailedBarGeometry(globalBarCurve, barIndex);
    }

    public List<IsmCurve3D> DetailedGlobalBarGeometries()
    {
      // Holds one curve per bar, in index order; it is empty when BarCount is 0.
      var m = new List<IsmCurve3D>();
      for (int i = 0; i < BarCount; i++)
      {
        m.Add(DetailedGlobalGeometry(i));
      }
      return m;
    }

    public IsmCurve3D DetailedTypicalBarGlobalGeometry()
    {
      IsmCurve3D globalLayoutPath = m_layoutPath;
      return DetailedBarGeometry(globalLayoutPath, 0);
    }

    /// <summary>
    /// Rotation is relative to bar 0: start directions [0.5, 1.2] give bar 1 a rotation of 0.7. The
    /// offset axes come from the global start hook axes, not from the cross product used in
    /// DetailedGlobalGeometry.
    /// </summary>
    public void TypicalBarPlacement(int barIndex, out double rotation, out IsmPoint3D offset)
    {
      rotation = StartHookDirection(barIndex) - StartHookDirection(0);
      IsmRebarHookAxes hookAxes = m_globalDetailingParameters.StartHookAxes;
      IsmPoint3D horzAxis = hookAxes.HookDirection_0Degrees;
      IsmPoint3D tAxis = hookAxes.HookDirection_90Degrees;
      IsmPoint2D barLocalPos = m_barPositions[barIndex];
      offset = horzAxis.Times(barLocalPos.X).Plus(tAxis.Times(barLocalPos.Y));
    }

    #endregion
    #region Construction

    public IsmParallelRebarGeometry(IECInstance parallelRebar)
    {
      m_useable = false;

      // The id is read first so that every warning below can name the rebar.
      string id = IsmObject.GenerateShortId(IsmEcPropertyHelper.ReadStringProperty( parallelRebar, "Id"));
      m_layoutPath = IsmEcPropertyHelper.ReadCurve3DProperty(parallelRebar, "LayoutPath");
      m_tAxis = IsmEcPropertyHelper.ReadPoint3DProperty(parallelRebar, "TAxis");
      if (m_layoutPath == null)
      {
        IsmLogger.warning(string.Format("Cannot draw parallel rebar ({0}) because LayoutPath is null", id));
        m_useable = false;
        return;
      }

      if (m_tAxis == null)
      {
        IsmLogger.warning(string.Format("Cannot draw parallel rebar ({0}) because TAxis is null", id));
        m_useable = false;
        return;
      }

      // A zero vector cannot be turned into a unit vector, so it is rejected before UnitVector.
      if (m_tAxis.Magnitude() == 0)
      {
        IsmLogger.warning(string.Format("Cannot draw parallel rebar ({0}) because TAxis is (0,0,0)", id));
        m_useable = false;
        return;
      }

      m_tAxis = m_tAxis.UnitVector();

      IsmPoint3D span = m_layoutPath.StartDirection;

      // If the path started off the perpendicular, the TAxis × span frame would not lie in the
      // cross section and the bar offsets would be skewed.
      if (!span.IsPerpendicular(m_tAxis, IsmTolerances.LooseVectorTolerance))
      {
        IsmLogger.warning(string.Format("Cannot draw parallel rebar ({0}) because LayoutPath is not perpendicular to TAxis", id));
        m_useable = false;
        return;
      }

      // These parameters and the lists below are built only once the checks pass; after an early
      // return they stay null.
      m_straightLocalDetailingParameters = IsmRebarDetailingParameters.NewForStraightLocalParallelRebar(parallelRebar);
      m_globalDetailingParameters = IsmRebarDetailingParameters.NewForGlobalParallelRebar(parallelRebar, m_layoutPath, m_tAxis);
      m_startHookDirections = IsmEcPropertyHelper.ReadDoubleArrayProperty(parallelRebar, "StartHookDirections");
      m_endHookDirections = IsmEcPropertyHelper.ReadDoubleArrayProperty(parallelRebar, "EndHookDirections");
      m_barPositions = CreateBarPositions(parallelRebar);
      // CreateBarPositions returns an empty list rather than null for unknown types or missing
      // properties, so such input passes here with BarCount 0.
      if (m_barPositions == null)
      {
        m_useable = false;
        IsmLogger.warning(string.Format("Cannot draw parallel rebar ({0}) because there are no bars", id));
        return;
      }
      m_useable = true;
    }

    #endregion
    #region Methods

    /// <summary>
    /// Chooses the layout by EC class name. Every generated layout needs all of its dimension and
    /// count properties; if any is null, the case breaks out to the empty list at the end.
    /// </summary>
    List<IsmPoint2D> CreateBarPositions(IECInstance parallelRebar)
    {
      string type = parallelRebar.ClassDefinition.Name;
      switch (type)
      {
        case "IsmCustomParallelRebar":
          return IsmEcPropertyHelper.ReadPoint2DArrayProperty(parallelRebar, "BarPositions");
        case "IsmCircleParallelRebar":
          {
            double? diameter = IsmEcPropertyHelper.ReadDoubleProperty(parallelRebar, "Diameter");
            int? barCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "BarCount");
            if (diameter != null && barCount != null)
            {
              return IsmRebarGeometryBuilder.CircleLayout((int)barCount, (double)diameter);
            }
          }
          break;
        case "IsmGridParallelRebar":
          {
            double? depth = IsmEcPropertyHelper.ReadDoubleProperty(parallelRebar, "Depth");
            double? width = IsmEcPropertyHelper.ReadDoubleProperty(parallelRebar, "Width");
            int? barsPerLayer = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "BarsPerLayer");
            int? layerCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "LayerCount");
            if (depth != null && width != null && barsPerLayer != null && layerCount != null)
            {
              return IsmRebarGeometryBuilder.GridLayout((int)layerCount, (int)barsPerLayer, (double)depth, (double)width);
            }
          }
          break;
        case "IsmLayerParallelRebar":
          {
            double? width = IsmEcPropertyHelper.ReadDoubleProperty(parallelRebar, "Width");
            int? barCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "BarCount");
            if (width != null && barCount != null)
            {
              return IsmRebarGeometryBuilder.LayerLayout((int)barCount, (double)width);
            }
          }
          break;
        case "IsmRectangleParallelRebar":
          {
            double? depth = IsmEcPropertyHelper.ReadDoubleProperty(parallelRebar, "Depth");
            double? width = IsmEcPropertyHelper.ReadDoubleProperty(parallelRebar, "Width");
            int? bottomBarCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "BottomBarCount");
            int? cornerBarCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "CornerBarCount");
            int? leftBarCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "LeftBarCount");
            int? rightBarCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "RightBarCount");
            int? topBarCount = IsmEcPropertyHelper.ReadIntProperty(parallelRebar, "TopBarCount");
            if (depth != null && width != null
              && bottomBarCount != null
              && cornerBarCount != null
              && leftBarCount != null
              && rightBarCount != null
              && topBarCount != null
              )
            {
              return IsmRebarGeometryBuilder.RectangleLayout((int)cornerBarCount, (int)topBarCount, (int)leftBarCount, (int)rightBarCount, (int)bottomBarCount, (double)depth, (double)width);
            }
          }
          break;
        case "IsmSingleRebar":
          // This case reads no properties from the instance.
          return IsmRebarGeometryBuilder.SingleBarLayout();
        default:
          {
            IsmLogger.error("Unknown parallel rebar type " + type + " in IsmParallelRebarGeometry.CreateBarPositions");
          }
          break;
      }

      return new List<IsmPoint2D>();
    }

    /// <summary>
    /// Without hooks every bar is straight and counts as the same. Otherwise each bar's
    /// end-minus-start hook angle is compared with bar 0's on the unit circle, so angles differing
    /// by a full turn match: a difference of 0.2 and one of 0.2 + 2π both give dp = 1.
    /// </summary>
    bool AllBarsSame()
    {
      int barCount = BarCount;
      if (barCount == 0)
      {
        return true;
      }

      if (!HasHooks)
      {
        return true;
      }

      double sinDDir = 0;
      double cosDDir = 0;
      for (int i = 0; i < barCount; i++)
      {
        double dAngle = EndHookDirection(i) - StartHookDirection(i);
        if (i == 0)
        {
          sinDDir = Math.Sin(dAngle);
          cosDDir = Math.Cos(dAngle);
          continue;
        }

        double barSinDDir = Math.Sin(dAngle);
        double barCosDDir = Math.Cos(dAngle);

        double tol = IsmTolerances.LooseVectorTolerance;
        // By the angle-difference identity, dp is the cosine of this bar's angle difference minus
        // bar 0's; it equals 1 only when the two agree.
        double dp = barSinDDir * sinDDir + barCosDDir * cosDDir;
        if (!IsmMath.DoubleEquals(dp, 1.0, 0, tol))
        {
          return false;
        }
      }

      return true;
    }

    double StartHookDirection(int barIndex)
    {
      // Bars beyond the list's end reuse the last entry: with 3 entries, bar 5 reads index 2.
      if (m_startHookDirections == null || m_startHookDirections.Count == 0)
      {
        return 0;
      }

      int maxIndex = m_startHookDirections.Count - 1;
      int useIndex = Math.Min(barIndex, maxIndex);
      return m_startHookDirections[useIndex];
    }

    double EndHookDirection(int barIndex)
    {
      if (m_endHookDirections == null || m_endHookDirections.Count == 0)
      {
        return 0;
      }

      int maxIndex = m_endHookDirections.Count - 1;
      int useIndex = Math.Min(barIndex, maxIndex);
      return m_endHookDirections[useIndex];
    }

    IsmCurve3D DetailBar(int barIndex)
    {
      return DetailBar(StartHookDirection(barIndex), EndHookDirection(barIndex));
    }

    /// <summary>
    /// The start hook is fixed at 0 and the end hook is given relative to it, so bars that differ
    /// only by a common rotation share this geometry.
    /// </summary>
    public IsmCurve3D TypicalDetailedBar()
    {
      double startTypicalDirection = StartHookDirection(0);
      double endTypicalDirection = EndHookDirection(0);
      return DetailBar(0, endTypicalDirection - startTypicalDirection);
    }

    IsmCurve3D DetailBar(double startHookDirection, double endHookDirection)
    {
      // Only the path length is used, so a bent layout path still yields a straight local bar of
      // the same length.
      double len = m_layoutPath.Length;
      IsmCurve3D localBarCurve = new IsmLineSegment3D(0, 0, 0, len, 0, 0);
      m_straightLocalDetailingParameters.StartHookDirection = startHookDirection;
      m_straightLocalDetailingParameters.EndHookDirection = endHookDirection;
      IsmCurve3D localDetailedBar = IsmRebarGeometryBuilder.DetailBar(localBarCurve, m_straightLocalDetailingParameters);
      m_straightLocalDetailingParameters.StartHookDirection = null;
      m_straightLocalDetailingParameters.EndHookDirection = null;
      return localDetailedBar;
    }

    #endregion
  }
}
