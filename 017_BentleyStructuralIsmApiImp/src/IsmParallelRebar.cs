using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_3_0;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
  /// <summary>
  /// Base for groups of parallel bars laid out along LayoutPath, with TAxis fixing the third axis.
  /// Per-bar hook angles are stored with one entry per bar, or as a single entry shared by every
  /// bar.
  /// </summary>
  public abstract class IsmParallelRebar : IsmRebar, Api_3_0.IIsmParallelRebar, Api_4_0.IIsmParallelRebar, Api_5_0.IIsmParallelRebar
  {
    #region Constructors

    public IsmParallelRebar(ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
      : base(ecInstance, ismModel)
    {
    }

    #endregion


    /// <summary>
    /// If the rAxis and sAxis of the parent object are flipped, this method should be called.
    /// Flips bar start and end coordinates, start and end hook dimensions, and hook directions.
    /// Concrete classes update additional data in AdjustForFlippedRAxisSAxis.
    /// </summary>
    private void InternalAdjustForFlippedRAxisSAxis()
    {
      // FlipBarStartAndEnd swaps the start and end hook lists first. The angle adjustment below
      // then acts on the swapped lists, so derived classes see the final state in
      // AdjustForFlippedRAxisSAxis.
      FlipBarStartAndEnd();
      StartHookDirections = AdjustHookAnglesForFlippedRAxisSAxis(StartHookDirections);
      EndHookDirections = AdjustHookAnglesForFlippedRAxisSAxis(EndHookDirections);

      AdjustForFlippedRAxisSAxis();
    }

    /// <summary>
    /// if the sAxis and tAxis of the parent object are flipped, this method should be called.
    /// </summary>
    private void InternalAdjustForFlippedSAxisTAxis()
    {
      // Only the hook angles change here. Start and end stay as they are, because the layout path
      // keeps its direction.
      StartHookDirections = AdjustHookAnglesForFlippedSAxisTAxis(StartHookDirections);
      EndHookDirections = AdjustHookAnglesForFlippedSAxisTAxis(EndHookDirections);

      AdjustForFlippedSAxisTAxis();
    }

    /// <summary>
    /// Returns one angle per bar in API angle units. Inward adds PI to the outward angle: an
    /// outward 3PI/2 becomes 5PI/2, which wraps to PI/2.
    /// </summary>
    private List<double> CalcInwardOutwardHookDirections(bool inward)
    {
      var hookDirections = OutWardHookDirectionsInRadians();
      double inChange = inward ? Math.PI : 0.0;
      int barCount = hookDirections.Count;
      for (int i = 0; i < barCount; i++)
      {
        double rad = hookDirections[i] + inChange;
        // The wrap corrects by only one turn. Outward angles from derived classes must lie within
        // one turn of [0, 2PI) for the result to pass ValidateHookDirections.
        if (rad < 0)
          rad += 2.0 * Math.PI;
        if (rad >= 2.0 * Math.PI)
          rad -= 2.0 * Math.PI;
        // Values are converted only after wrapping, because the wrap limits are in radians.
        hookDirections[i] = IsmUnitConverter.InternalAngleToApi(rad);
      }
      return hookDirections;
    }

    private IsmAxesOrientation3D GetAxes()
    {
      IsmCurve3D layoutPath = LayoutPath;
      IsmPoint3D tAxis = TAxis;
      return IsmAxesOrientation3D.NewFromPathAndTAxis(layoutPath, tAxis);
    }

    /// <summary>
    /// A stored single entry is expanded on read to one entry per bar. When BarCount cannot be
    /// calculated, the list is returned exactly as stored.
    /// </summary>
    private List<double> GetHookDirections(string propertyName)
    {
      var hookDirections = (List<double>)GetProperty(propertyName);
      if (hookDirections == null)
        return null;

      int? barCount = BarCount;
      if (barCount == null)
        return hookDirections;

      // Example: a stored [0.5] with 4 bars is read as [0.5, 0.5, 0.5, 0.5].
      EnsureListLength(hookDirections, (int)barCount.Value);
      return hookDirections;
    }

    /// <summary>
    /// Uniform lists are stored as a single entry, so that a later change in bar count still gives
    /// every bar the same angle.
    /// </summary>
    private void SetHookDirections(string propertyName, IList<double> value)
    {
      // A null value clears the property. A single entry is already in compact form.
      if (value == null || value.Count == 1)
      {
        SetProperty(propertyName, value);
        return;
      }
      if (IsmUtilities.AllValueSame(value))
      {
        List<double> hd = new List<double>(1);
        hd.Add(value[0]);
        SetProperty(propertyName, hd);
      }
      else
        SetProperty(propertyName, value);
    }

    /// <summary>
    /// Resizes the list in place. A longer list is padded with its last value, or 0.0 if it is
    /// empty; a shorter one loses entries from the end. Example: [1, 2] resized to 4 becomes [1, 2,
    /// 2, 2].
    /// </summary>
    private static void EnsureListLength(List<double> list, int requiredLength)
    {
      int length = list.Count;
      if (requiredLength == 0)
      {
        list.Clear();
      }
      else if (requiredLength == length)
      {
        return;
      }
      else if (requiredLength > length)
      {
        double value = (length > 0) ? list[length - 1] : 0.0;
        for (int i = length; i < requiredLength; i++)
          list.Add(value);
      }
      else
      {
        for (int i = length - 1; i >= requiredLength; i--)
          list.RemoveAt(i);
      }
    }

    /// <summary>
    /// Runs when either hook-direction property is set. Null is always allowed. Otherwise the bar
    /// count must be known, the list must hold 1 or BarCount entries, and each angle must lie in
    /// [0, 2PI) in API units.
    /// </summary>
    private static void ValidateHookDirections(IsmObject ismObject, string propertyName, object propertyValue)
    {
      if (propertyValue == null)
        return;
      var hookDirections = propertyValue as IList<double>;
      if (hookDirections == null)
        IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be an IList<double>");

      IsmParallelRebar thisRebar = (IsmParallelRebar)ismObject;
      int? barCount = thisRebar.BarCount;
      if (barCount == null)
        IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "cannot be set before bar layout.");
      int hdCount = hookDirections.Count;
      if (hdCount != 1 && hdCount != barCount)
        IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "size must match the number of bars.");

      // The limit is one full turn in API angle units. For example, it is 360 when API angles are
      // degrees.
      double upperLimit = 2.0 * Math.PI * IsmUnits.OneRadianInApiUnits();
      for (int i = 0; i < hdCount; i++)
      {
        if (hookDirections[i] < 0)
          IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be non-negative.");
        if (hookDirections[i] >= upperLimit)
          IsmExceptionHelper.ThrowArgumentInvalid(propertyName, "must be less than 2 PI.");
      }
    }

    /// <summary>
    /// Mirrors each angle for a flipped r/s axis: theta becomes PI - theta. So 0 becomes PI and
    /// PI/2 stays PI/2. The list is changed in place and then returned for the caller to store.
    /// </summary>
    private List<double> AdjustHookAnglesForFlippedRAxisSAxis(List<double> hookAngles)
    {
      if (hookAngles == null)
        return null;

      // The factor converts API angle units to radians, and dividing by it converts back.
      // Normalizing happens in radians.
      double angleToRad = IsmUnitConverter.ApiToInternalAngle(1.0);
      for (int i = 0; i < hookAngles.Count; i++)
      {
        double angleInRads = hookAngles[i] * angleToRad;
        double flippedAngle = Math.PI - angleInRads;
        double normalized = IsmMath.NormalizeAngle(flippedAngle);
        hookAngles[i] = normalized / angleToRad;
      }
      return hookAngles;
    }

    /// <summary>
    /// For a flipped s/t axis each angle turns by half a turn: theta becomes PI + theta. So PI/2
    /// becomes 3PI/2, and 3PI/2 becomes 5PI/2, which normalizes to PI/2.
    /// </summary>
    private List<double> AdjustHookAnglesForFlippedSAxisTAxis(List<double> hookAngles)
    {
      if (hookAngles == null)
        return null;

      double angleToRad = IsmUnitConverter.ApiToInternalAngle(1.0);
      for (int i = 0; i < hookAngles.Count; i++)
      {
        double angleInRads = hookAngles[i] * angleToRad;
        double flippedAngle = Math.PI + angleInRads;
        double normalized = IsmMath.NormalizeAngle(flippedAngle);
        hookAngles[i] = normalized / angleToRad;
      }
      return hookAngles;
    }

    /// <summary>
    /// Reorders hook angles after derived classes renumber their bars. Assigning through the
    /// setters may collapse uniform results back to a single entry.
    /// </summary>
    protected void AdjustHookAnglesForRevisedBarIndices(int[] barIndexMap)
    {
      StartHookDirections = AdjustHookAnglesForRevisedBarIndices(barIndexMap, StartHookDirections);
      EndHookDirections = AdjustHookAnglesForRevisedBarIndices(barIndexMap, EndHookDirections);
    }

    /// <summary>
    /// The new entry i takes the old entry barIndexMap[i]. Example: the map [2, 0, 1] turns [a, b,
    /// c] into [c, a, b].
    /// </summary>
    private static List<double> AdjustHookAnglesForRevisedBarIndices(int[] barIndexMap, List<double> hookAngles)
    {
      if (hookAngles == null)
        return null;

      int barCount = barIndexMap.Length;
      // The lengths match when the map covers the current bar count, because the getters expand to
      // BarCount. On a mismatch, null is returned, which clears that hook-direction property.
      if (hookAngles.Count != barCount)
      {
        IsmLogger.error("Error in AdjustHookAnglesForRevisedBarIndices() - barIndexMap length does not equal hookAngles length");
        return null;
      }

      List<double> updatedHookAngles = new List<double>(barCount);
      for (int i = 0; i < barCount; i++)
        updatedHookAngles.Add(hookAngles[barIndexMap[i]]);
      return updatedHookAngles;
    }

    public override void StandardsCheck(IsmStandardsCheckResults checkResults)
    {
      base.StandardsCheck(checkResults);

      // LayoutPath
      checkResults.CheckNonNull("LayoutPath.Required", this, LayoutPath,
        "LayoutPath must be set.");
      checkResults.CheckLocationStartPoint("LayoutPath.StartPoint", this, LayoutPath,
        "LayoutPath should be in increasing z, increasing y, increasing x order.");
      if (LayoutPath != null && !(LayoutPath is IsmLineSegment3D))
      {
        checkResults.AddError("LayoutPath.LineSegment", this,
          "Graphics are not currently provided for LayoutPaths that are not line segments (warning only)");
      }

      // TAxis
      checkResults.CheckNonNull("TAxis.Required", this, TAxis,
        "TAxis must be set.");
      checkResults.CheckUnitVector("TAxis.UnitVector", this, TAxis,
        "TAxis should be unit vector.");
      checkResults.CheckPerpendicular("LayoutPath.TAxis.Perpendicular", this, LayoutPath, TAxis,
        "TAxis should be perpendicular to LayoutPath.");

      // Bar detail calculations (if possible) will detect inconsistencies in things like the LayoutPath.
      // It is easier to subsequently check the consistency of the Count of various
      // optional bar properties.
      int? count = BarCount;
      // Counts are checked only when BarCount can be calculated. Min and max are both the bar
      // count, so a stored single entry is also read at full length.
      if (count != null)
      {
        int c = (int)count;
        checkResults.CheckLength("StartHookDirections.Count", this, StartHookDirections, c, c,
          "StartHookDirections needs one entry per bar.");
        checkResults.CheckLength("EndHookDirections.Count", this, EndHookDirections, c, c,
          "EndHookDirections needs one entry per bar.");
      }

      // Hook Rotation
      if (IsmRebar.HookNeedsDirection(EndHook))
      {
        checkResults.CheckNonNull("EndHookDirections.Required", this, EndHookDirections,
          "EndHookDirections must be set for current EndHook type");
      }
      if (IsmRebar.HookNeedsDirection(StartHook))
      {
        checkResults.CheckNonNull("StartHookDirections.Required", this, StartHookDirections,
          "StartHookDirections must be set for current StartHook type");
      }
    }

    /// <summary>
    /// The base class swaps its own start and end data first. The hook-direction lists are then
    /// swapped to follow. EndHookDirections is read into a local before it is overwritten.
    /// </summary>
    protected override void FlipBarStartAndEnd()
    {
      base.FlipBarStartAndEnd();

      var hookDirections = EndHookDirections;
      EndHookDirections = StartHookDirections;
      StartHookDirections = hookDirections;
    }

    /// <summary>
    /// For all bars, are the lengths of the bars from start to end equal between the two shadows?
    /// </summary>
    /// <param name="tolerance">api distance tolerance</param>
    /// <returns>true if a compatible shadow is found and the dimensions are copied</returns>
    public abstract bool CopyShadowDimensions(double tolerance);

    /// <summary>
    /// Get the number of bars that are present for the rebar property. This can be determined
    /// without knowing all of the parameters.
    /// </summary>
    /// <returns>null if the bar count cannot be calculated</returns>
    public abstract int? GetBarCount();

    /// <summary>
    /// Returned in counter-clockwise order with the first bar at 0 degrees.
    /// </summary>
    /// <returns>2D points in the R-S plane</returns>
    protected abstract List<IsmPoint2D> GetBarPositions();

    /// <summary>
    /// Must return one angle in radians per bar, ordered like BarPositions.
    /// CalcInwardOutwardHookDirections writes its results back into this list.
    /// </summary>
    protected abstract List<double> OutWardHookDirectionsInRadians();

    #region IsmObject abstract members

    protected abstract void AdjustForFlippedRAxisSAxis();
    protected abstract void AdjustForFlippedSAxisTAxis();

    /// <summary>
    /// Hides IsmRebar.InitializePropertyHolderInfo and calls it first, so inherited properties are
    /// registered before these.
    /// </summary>
    protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
    {
      IsmRebar.InitializePropertyHolderInfo(info);

      // Geometry
      info.AddEcGeometryProperty("LayoutPath", Api.V2, Api.V5, typeof(IsmCurve3D), PropertyGeometryType.Curve3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
      info.AddEcDoubleArrayProperty("EndHookDirections", Api.V2, Api.V5, PropertyEditability.Editable, "PA");
      info.AddEcDoubleArrayProperty("StartHookDirections", Api.V2, Api.V5, PropertyEditability.Editable, "PA");
      info.AddEcGeometryProperty("TAxis", Api.V2, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, null);

      // The Auto* properties exist only from V5 and are read-only. UpdateProperties writes them
      // with ForceSetProperty.
      info.AddEcIntProperty("AutoBarCount", Api.V5, Api.V5, PropertyEditability.Readable);
      info.AddEcDoubleProperty("AutoLayoutLength", Api.V5, Api.V5, PropertyEditability.Readable, "L");
      info.AddEcDoubleProperty("AutoDetailedLength", Api.V5, Api.V5, PropertyEditability.Readable, "L");
      info.AddEcDoubleProperty("AutoGroupBarWeight", Api.V5, Api.V5, PropertyEditability.Readable, "M");

      // Validators run when a property is set. A hook-direction list is therefore rejected until
      // the layout allows a bar count.
      info.AddValidator("LayoutPath", IsmPropertyValidators.ValidatePositiveLengthCurve3D);
      info.AddValidator("TAxis", IsmPropertyValidators.ValidateUnitVector);
      info.AddValidator("StartHookDirections", ValidateHookDirections);
      info.AddValidator("EndHookDirections", ValidateHookDirections);
    }

    #endregion

    #region Derived API Members

    #region Properties

    /// <summary>
    /// Recalculated on every access, so the value follows the current layout properties.
    /// </summary>
    public int? BarCount { get { return GetBarCount(); } }

    public List<IsmPoint2D> BarPositions { get { return GetBarPositions(); } }

    public List<double> EndHookDirections
    {
      get { return GetHookDirections("EndHookDirections"); }
      set { SetHookDirections("EndHookDirections", value); }
    }

    /// <summary>
    /// The hook API gives axes local to the hook-end surface. At the end, the parent axes are first
    /// carried along the layout path to its end, and then the local axes are mapped onto them.
    /// </summary>
    private IsmRebarHookAxes EndHookGlobalAxes
    {
      get
      {
        IsmAxesOrientation3D parentAxes = GetAxes();
        IsmCurve3D layoutPath = LayoutPath;
        if (parentAxes == null || layoutPath == null)
          return null;

        // The hook definition API always returns the local axes for the HookEnd surface. 
        // To display, we need the global axes for that surface.
        IsmAxesOrientation3D endAxes = layoutPath.TransformAxesFromStartToEnd(parentAxes);
        IsmRebarHookAxes localAxes = EndHookLocalAxes;
        return localAxes.ToGlobalAxes(endAxes);
      }
    }

    /// <summary>
    /// Fixed local axes: r along +X and s along +Y. These are the same as the start-hook local
    /// axes.
    /// </summary>
    private IsmRebarHookAxes EndHookLocalAxes
    {
      get
      {
        IsmPoint3D r = new IsmPoint3D(1, 0, 0);
        IsmPoint3D s = new IsmPoint3D(0, 1, 0);
        IsmAxesOrientation3D localAxes = new IsmAxesOrientation3D(r, s);
        return new IsmRebarHookAxes(localAxes);
      }
    }

    /// <summary>
    /// Where LayoutPath[0].X is the R coordinate,
    /// LayoutPath[0].Y is the S coordinate,
    /// LayoutPath[0].Z is the T coordinate,
    /// LayoutPath[1].X is the delta R value (expressed relative to the start bar position),
    /// LayoutPath[1].Y is the delta S value (expressed relative to the start bar position)
    /// LayoutPath[1].Z is the delta T value (expressed relative to the start bar position)
    /// </summary>
    /// <value>The layout path.</value>
    public IsmCurve3D LayoutPath
    {
      get { return (IsmCurve3D)GetProperty("LayoutPath"); }
      set { SetProperty("LayoutPath", value); }
    }

    public List<double> StartHookDirections
    {
      get { return GetHookDirections("StartHookDirections"); }
      set { SetHookDirections("StartHookDirections", value); }
    }

    /// <summary>
    /// At the start, the parent axes apply directly, so no transport along the path is needed.
    /// </summary>
    private IsmRebarHookAxes StartHookGlobalAxes
    {
      get
      {
        IsmAxesOrientation3D parentAxes = GetAxes();
        if (parentAxes == null)
          return null;

        IsmRebarHookAxes localAxes = StartHookLocalAxes;
        return localAxes.ToGlobalAxes(parentAxes);
      }
    }

    private IsmRebarHookAxes StartHookLocalAxes
    {
      get
      {
        IsmPoint3D r = new IsmPoint3D(1, 0, 0);
        IsmPoint3D s = new IsmPoint3D(0, 1, 0);
        IsmAxesOrientation3D localAxes = new IsmAxesOrientation3D(r, s);
        return new IsmRebarHookAxes(localAxes);
      }
    }

    public IsmPoint3D TAxis
    {
      get { return (IsmPoint3D)GetProperty("TAxis"); }
      set { SetProperty("TAxis", value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Copy the dimensions of a shadow object layout path. For all bars, the length of the bar in 
    /// each plane is preserved. The plane boundaries are defined relative to the axes of this object.
    /// This method can deal with precisely defined objects in one plane which round off in another.
    /// </summary>
    /// <param name="rTolerance">api distance tolerance</param>
    /// <param name="sTolerance">api distance tolerance</param>
    /// <param name="tTolerance">api distance tolerance</param>
    /// <returns>true if a compatible shadow is found and the points are copied</returns>
    public bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
    {
      // The shadow is looked up by this object's Id. A shadow of another type is treated as not
      // found.
      IsmParallelRebar shadow = Model.FindShadowObject(Id) as IsmParallelRebar;
      if (shadow == null)
        return false;

      IsmAxesOrientation3D axes = GetAxes();
      IsmCurve3D layoutPath = LayoutPath;
      IsmCurve3D shadowPath = shadow.LayoutPath;
      if (axes == null || layoutPath == null || shadowPath == null)
        return false;

      // The comparison is made in this object's r/s/t axes, each with its own tolerance. Only when
      // every axis is within tolerance is the shadow's path taken.
      if (layoutPath.TransformedAxesToleranceEquals(shadowPath, axes, rTolerance, sTolerance, tTolerance))
      {
        this.LayoutPath = shadowPath;
        return true;
      }
      return false;
    }

    /// <summary>
    /// The layout path is made to start at its standard point, and then TAxis is given its standard
    /// direction. Each flip also rewrites the hook angles, so calling both keeps the hooks in the
    /// same physical direction.
    /// </summary>
    public void PutInStandardForm()
    {
      IsmCurve3D layoutPath = LayoutPath;
      if (layoutPath != null && !layoutPath.HasStandardLocationStartPoint())
        FlipLayoutPath();

      IsmPoint3D tAxis = TAxis;
      if (tAxis != null && !tAxis.HasStandardTAxisDirection())
        FlipTAxis();
    }

    /// <summary>
    /// Flips the LayoutPath so that it goes in the opposite direction, and changes other related properties.
    /// LayoutPath.Start <-> LayoutPath.End
    /// StartHook <-> EndHook
    /// StartHookDirections <-> EndHookDirections
    /// </summary>
    /// <returns>True if the new user values are valid</returns>
    public bool FlipLayoutPath()
    {
      // Returns false only when no layout path is set. The path is reversed before the hook data
      // is adjusted, so the adjustment runs on the new direction.
      IsmCurve3D layoutPath = LayoutPath;
      if (layoutPath == null)
        return false;

      layoutPath = layoutPath.Reversed();
      this.LayoutPath = layoutPath;

      InternalAdjustForFlippedRAxisSAxis();
      return true;
    }

    /// <summary>
    /// Flips the TAxis so that it goes in the opposite direction, and changes other related properties.
    /// TAxis = TAxis * -1
    /// </summary>
    /// <returns>True if the new user values are valid</returns>
    public bool FlipTAxis()
    {
      // Returns false only when TAxis is not set. Negating it flips s and t together, which is why
      // hook angles turn by PI.
      IsmPoint3D tAxis = TAxis;
      if (tAxis == null)
        return false;

      tAxis = tAxis.Times(-1.0);
      this.TAxis = tAxis;

      InternalAdjustForFlippedSAxisTAxis();
      return true;
    }

    /// <summary>
    /// Sets the EndHookDirections property to point inward and stores relative angle from +r axis.
    /// HookDirections[i] = 0, if hook points to the middle of the overall rebar
    /// HookDirections[i] = Pi, if hook points to the ends of the overall rebar
    /// </summary>
    public void SetEndHookDirectionsInward()
    {
      // Inward and outward are computed per bar from the layout shape given by derived classes.
      // The result is still checked by the setter's validator.
      EndHookDirections = CalcInwardOutwardHookDirections(true);
    }

    /// <summary>
    /// Sets the EndHookDirections property to point outward and stores relative angle from +r axis.
    /// HookDirections[i] = 0, if hook points to the middle of the overall rebar
    /// HookDirections[i] = Pi, if hook points to the ends of the overall rebar
    /// </summary>
    public void SetEndHookDirectionsOutward()
    {
      EndHookDirections = CalcInwardOutwardHookDirections(false);
    }

    /// <summary>
    /// Sets the StartHookDirections property to point inward and stores relative angle from +r axis.
    /// HookDirections[i] = 0, if hook points to the middle of the overall rebar
    /// HookDirections[i] = Pi, if hook points to the ends of the overall rebar
    /// </summary>
    public void SetStartHookDirectionsInward()
    {
      StartHookDirections = CalcInwardOutwardHookDirections(true);
    }

    /// <summary>
    /// Sets the StartHookDirections property to point outward and stores relative angle from +r axis.
    /// HookDirections[i] = 0, if hook points to the middle of the overall rebar
    /// HookDirections[i] = Pi, if hook points to the ends of the overall rebar
    /// </summary>
    public void SetStartHookDirectionsOutward()
    {
      StartHookDirections = CalcInwardOutwardHookDirections(false);
    }

    /// <summary>
    /// A one-entry list passes validation for any bar count, and the getter repeats it for every
    /// bar.
    /// </summary>
    public void SetUniformEndHookDirection(double direction)
    {
      List<double> dirs = new List<double>(1);
      dirs.Add(direction);
      EndHookDirections = dirs;
    }

    public void SetUniformStartHookDirection(double direction)
    {
      List<double> dirs = new List<double>(1);
      dirs.Add(direction);
      StartHookDirections = dirs;
    }

    /// <summary>
    /// The geometry is built from the current instance after the base update, so the calculated
    /// values reflect current properties. Each derived value is null when the geometry is not
    /// usable.
    /// </summary>
    public override bool UpdateProperties()
    {
      bool changed = base.UpdateProperties();

      // Be sure to create a ParallelRebarGeometry class that matches the flags and
      // parameters defined on the object. That class should have properties that
      // correspond to the Auto* properties of this class (and those of derived classes).
      IsmParallelRebarGeometry geom = new IsmParallelRebarGeometry(EcInstance);

      // The calculated (read-only) members are "AutoBarCount", "AutoDetailedLength",
      // "AutoLayoutLength" and "AutoGroupBarWeight".
      int? autoBarCount = this.CalculateBarCount(geom);
      // Bar count is compared exactly and forced in, because it is read-only through the API.
      if (AutoBarCount != autoBarCount)
        ForceSetProperty("AutoBarCount", autoBarCount);

      double? autoDetailedLength = this.CalculateDetailedLength(geom);
      // Lengths and weight are updated only beyond the given tolerances. This keeps small numeric
      // changes from being reported as changes.
      changed |= CompareAndUpdateAutoDoubleProperty(AutoDetailedLength, autoDetailedLength, "AutoDetailedLength", 0.0, 0.0001);

      double? autoLayoutLength = this.CalculateLayoutLength(geom);
      changed |= CompareAndUpdateAutoDoubleProperty(AutoLayoutLength, autoLayoutLength, "AutoLayoutLength", 0.0, 0.0001);

      double? autoGroupBarWeight = this.CalculateGroupBarWeight(geom);
      changed |= CompareAndUpdateAutoDoubleProperty(AutoGroupBarWeight, autoGroupBarWeight, "AutoGroupBarWeight", 0.0, 0.001);

      return changed;
    }

    public int? AutoBarCount
    {
      get { return (int?)GetProperty("AutoBarCount"); }
    }

    /// <summary>In Meters</summary>
    public double? AutoDetailedLength
    {
      get { return (double?)GetProperty("AutoDetailedLength"); }
    }

    /// <summary>In Meters</summary>
    public double? AutoLayoutLength
    {
      get { return (double?)GetProperty("AutoLayoutLength"); }
    }

    /// <summary>In Kilograms</summary>
    public double? AutoGroupBarWeight
    {
      get { return (double?)GetProperty("AutoGroupBarWeight"); }
    }

    /// <summary>
    /// Null whenever the geometry calculator cannot work from the current properties.
    /// </summary>
    public int? CalculateBarCount(IsmParallelRebarGeometry geom)
    {
      if (!geom.IsUseable)
        return null;

      return geom.BarCount;
    }

    public double? CalculateDetailedLength(IsmParallelRebarGeometry geom)
    {
      if (!geom.IsUseable)
        return null;

      // In meters
      double detailedLength = geom.DetailedBarLength;

      // The geometry works in meters, and the result is converted to API distance units. For
      // example, 2.5 m becomes 2500 when API units are millimeters.
      return detailedLength * IsmUnits.OneMeterInApiUnits();
    }

    /// <summary>
    /// Gets the length of the layout path.
    /// </summary>
    /// <param name="geom">calculator</param>
    /// <returns>In Meters</returns>
    public double? CalculateLayoutLength(IsmParallelRebarGeometry geom)
    {
      if (!geom.IsUseable)
        return null;

      // In meters
      double layoutLength = geom.LayoutPathLength;

      // Converted from meters to API distance units, the same way as the detailed length.
      return layoutLength * IsmUnits.OneMeterInApiUnits();
    }

    /// <summary>
    /// Gets the mass of the group in kilograms; if the bars have a varying mass per unit length,
    /// this is not typically the sum of the masses of the single bars. It is the mass of the unit
    /// that contains all of the bars.
    /// </summary>
    /// <param name="geom">calculator</param>
    /// <returns>In Kilograms</returns>
    public double? CalculateGroupBarWeight(IsmParallelRebarGeometry geom)
    {
      if (!geom.IsUseable)
        return null;

      // In kilograms
      double barMass = geom.GroupBarMass;

      // Converted from kilograms to API mass units.
      return barMass * IsmUnits.OneKilogramInApiUnits();
    }

    #endregion

    #endregion

    #region Dispatch class member implementation: Api_3_0.IIsmParallelRebar

    int? Api_3_0.IIsmParallelRebar.BarCount { get { return BarCount; } }
    IList<Api_3_0.IIsmPoint2D> Api_3_0.IIsmParallelRebar.BarPositions { get { return SC.Cast3(BarPositions); } }
    bool Api_3_0.IIsmParallelRebar.CopyShadowDimensions(double tolerance) { return CopyShadowDimensions(tolerance); }
    bool Api_3_0.IIsmParallelRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance) { return CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance); }
    IList<double> Api_3_0.IIsmParallelRebar.EndHookDirections { get { return EndHookDirections; } set { EndHookDirections = SC.Cast(value); } }
    Api_3_0.IIsmRebarHookAxes Api_3_0.IIsmParallelRebar.EndHookGlobalAxes { get { return EndHookGlobalAxes; } }
    Api_3_0.IIsmRebarHookAxes Api_3_0.IIsmParallelRebar.EndHookLocalAxes { get { return EndHookLocalAxes; } }
    bool Api_3_0.IIsmParallelRebar.FlipLayoutPath() { return FlipLayoutPath(); }
    bool Api_3_0.IIsmParallelRebar.FlipTAxis() { return FlipTAxis(); }
    Api_3_0.IIsmCurve3D Api_3_0.IIsmParallelRebar.LayoutPath { get { return LayoutPath; } set { LayoutPath = SC.Cast(value); } }
    void Api_3_0.IIsmParallelRebar.PutInStandardForm() { PutInStandardForm(); }
    void Api_3_0.IIsmParallelRebar.SetEndHookDirectionsInward() { SetEndHookDirectionsInward(); }
    void Api_3_0.IIsmParallelRebar.SetEndHookDirectionsOutward() { SetEndHookDirectionsOutward(); }
    void Api_3_0.IIsmParallelRebar.SetStartHookDirectionsInward() { SetStartHookDirectionsInward(); }
    void Api_3_0.IIsmParallelRebar.SetStartHookDirectionsOutward() { SetStartHookDirectionsOutward(); }
    void Api_3_0.IIsmParallelRebar.SetUniformEndHookDirection(double direction) { SetUniformEndHookDirection(direction); }
    void Api_3_0.IIsmParallelRebar.SetUniformStartHookDirection(double direction) { SetUniformStartHookDirection(direction); }
    IList<double> Api_3_0.IIsmParallelRebar.StartHookDirections { get { return StartHookDirections; } set { StartHookDirections = SC.Cast(value); } }
    Api_3_0.IIsmRebarHookAxes Api_3_0.IIsmParallelRebar.StartHookGlobalAxes { get { return StartHookGlobalAxes; } }
    Api_3_0.IIsmRebarHookAxes Api_3_0.IIsmParallelRebar.StartHookLocalAxes { get { return StartHookLocalAxes; } }
    Api_3_0.IIsmPoint3D Api_3_0.IIsmParallelRebar.TAxis { get { return TAxis; } set { TAxis = SC.Cast(value); } }

    #endregion

    #region Dispatch class member implementation: Api_4_0.IIsmParallelRebar

    int? Api_4_0.IIsmParallelRebar.BarCount { get { return BarCount; } }
    IList<Api_4_0.IIsmPoint2D> Api_4_0.IIsmParallelRebar.BarPositions { get { return SC.Cast4(BarPositions); } }
    bool Api_4_0.IIsmParallelRebar.CopyShadowDimensions(double tolerance) { return CopyShadowDimensions(tolerance); }
    bool Api_4_0.IIsmParallelRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance) { return CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance); }
    IList<double> Api_4_0.IIsmParallelRebar.EndHookDirections { get { return EndHookDirections; } set { EndHookDirections = SC.Cast(value); } }
    Api_4_0.IIsmRebarHookAxes Api_4_0.IIsmParallelRebar.EndHookGlobalAxes { get { return EndHookGlobalAxes; } }
    Api_4_0.IIsmRebarHookAxes Api_4_0.IIsmParallelRebar.EndHookLocalAxes { get { return EndHookLocalAxes; } }
    bool Api_4_0.IIsmParallelRebar.FlipLayoutPath() { return FlipLayoutPath(); }
    bool Api_4_0.IIsmParallelRebar.FlipTAxis() { return FlipTAxis(); }
    Api_4_0.IIsmCurve3D Api_4_0.IIsmParallelRebar.LayoutPath { get { return LayoutPath; } set { LayoutPath = SC.Cast(value); } }
    void Api_4_0.IIsmParallelRebar.PutInStandardForm() { PutInStandardForm(); }
    void Api_4_0.IIsmParallelRebar.SetEndHookDirectionsInward() { SetEndHookDirectionsInward(); }
    void Api_4_0.IIsmParallelRebar.SetEndHookDirectionsOutward() { SetEndHookDirectionsOutward(); }
    void Api_4_0.IIsmParallelRebar.SetStartHookDirectionsInward() { SetStartHookDirectionsInward(); }
    void Api_4_0.IIsmParallelRebar.SetStartHookDirectionsOutward() { SetStartHookDirectionsOutward(); }
    void Api_4_0.IIsmParallelRebar.SetUniformEndHookDirection(double direction) { SetUniformEndHookDirection(direction); }
    void Api_4_0.IIsmParallelRebar.SetUniformStartHookDirection(double direction) { SetUniformStartHookDirection(direction); }
    IList<double> Api_4_0.IIsmParallelRebar.StartHookDirections { get { return StartHookDirections; } set { StartHookDirections = SC.Cast(value); } }
    Api_4_0.IIsmRebarHookAxes Api_4_0.IIsmParallelRebar.StartHookGlobalAxes { get { return StartHookGlobalAxes; } }
    Api_4_0.IIsmRebarHookAxes Api_4_0.IIsmParallelRebar.StartHookLocalAxes { get { return StartHookLocalAxes; } }
    Api_4_0.IIsmPoint3D Api_4_0.IIsmParallelRebar.TAxis { get { return TAxis; } set { TAxis = SC.Cast(value); } }

    #endregion

    #region Dispatch class member implementation: Api_5_0.IIsmParallelRebar

    int? Api_5_0.IIsmParallelRebar.BarCount { get { return BarCount; } }
    IList<Api_5_0.IIsmPoint2D> Api_5_0.IIsmParallelRebar.BarPositions { get { return SC.Cast5(BarPositions); } }
    bool Api_5_0.IIsmParallelRebar.CopyShadowDimensions(double tolerance) { return CopyShadowDimensions(tolerance); }
    bool Api_5_0.IIsmParallelRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance) { return CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance); }
    IList<double> Api_5_0.IIsmParallelRebar.EndHookDirections { get { return EndHookDirections; } set { EndHookDirections = SC.Cast(value); } }
    Api_5_0.IIsmRebarHookAxes Api_5_0.IIsmParallelRebar.EndHookGlobalAxes { get { return EndHookGlobalAxes; } }
    Api_5_0.IIsmRebarHookAxes Api_5_0.IIsmParallelRebar.EndHookLocalAxes { get { return EndHookLocalAxes; } }
    bool Api_5_0.IIsmParallelRebar.FlipLayoutPath() { return FlipLayoutPath(); }
    bool Api_5_0.IIsmParallelRebar.FlipTAxis() { return FlipTAxis(); }
    Api_5_0.IIsmCurve3D Api_5_0.IIsmParallelRebar.LayoutPath { get { return LayoutPath; } set { LayoutPath = SC.Cast(value); } }
    void Api_5_0.IIsmParallelRebar.PutInStandardForm() { PutInStandardForm(); }
    void Api_5_0.IIsmParallelRebar.SetEndHookDirectionsInward() { SetEndHookDirectionsInward(); }
    void Api_5_0.IIsmParallelRebar.SetEndHookDirectionsOutward() { SetEndHookDirectionsOutward(); }
    void Api_5_0.IIsmParallelRebar.SetStartHookDirectionsInward() { SetStartHookDirectionsInward(); }
    void Api_5_0.IIsmParallelRebar.SetStartHookDirectionsOutward() { SetStartHookDirectionsOutward(); }
    void Api_5_0.IIsmParallelRebar.SetUniformEndHookDirection(double direction) { SetUniformEndHookDirection(direction); }
    void Api_5_0.IIsmParallelRebar.SetUniformStartHookDirection(double direction) { SetUniformStartHookDirection(direction); }
    IList<double> Api_5_0.IIsmParallelRebar.StartHookDirections { get { return StartHookDirections; } set { StartHookDirections = SC.Cast(value); } }
    Api_5_0.IIsmRebarHookAxes Api_5_0.IIsmParallelRebar.StartHookGlobalAxes { get { return StartHookGlobalAxes; } }
    Api_5_0.IIsmRebarHookAxes Api_5_0.IIsmParallelRebar.StartHookLocalAxes { get { return StartHookLocalAxes; } }
    Api_5_0.IIsmPoint3D Api_5_0.IIsmParallelRebar.TAxis { get { return TAxis; } set { TAxis = SC.Cast(value); } }
    int? Api_5_0.IIsmParallelRebar.AutoBarCount
    {
      get { return AutoBarCount; }
    }

    double? Api_5_0.IIsmParallelRebar.AutoDetailedLength
    {
      get { return AutoDetailedLength; }
    }

    double? Api_5_0.IIsmParallelRebar.AutoLayoutLength
    {
      get { return AutoLayoutLength; }
    }

    double? Api_5_0.IIsmParallelRebar.AutoGroupBarWeight
    {
      get { return AutoGroupBarWeight; }
    }

    /// <summary>
    /// Calculates from a fresh geometry on each call, without updating the stored Auto* properties.
    /// </summary>
    int? Api_5_0.IIsmParallelRebar.CalculateBarCount()
    {
      IsmParallelRebarGeometry geom = new IsmParallelRebarGeometry(this.EcInstance);
      return this.CalculateBarCount(geom);
    }

    double? Api_5_0.IIsmParallelRebar.CalculateDetailedLength()
    {
      IsmParallelRebarGeometry geom = new IsmParallelRebarGeometry(this.EcInstance);
      return this.CalculateDetailedLength(geom);
    }

    double? Api_5_0.IIsmParallelRebar.CalculateLayoutLength()
    {
      IsmParallelRebarGeometry geom = new IsmParallelRebarGeometry(this.EcInstance);
      return this.CalculateLayoutLength(geom);
    }

    double? Api_5_0.IIsmParallelRebar.CalculateGroupBarWeight()
    {
      IsmParallelRebarGeometry geom = new IsmParallelRebarGeometry(this.EcInstance);
      return this.CalculateGroupBarWeight(geom);
    }

    #endregion


  }

}
