namespace Bentley.Structural.Ism.ApiImp
  {  
  /// <summary>
  /// Describes the orientation axes of an IsmRebarHook, but
  /// with an explicit 'local' meaning.  All of the IsmRebarHook vectors are in 'local' coordinates.
  /// These axes are 3D so that IsmRebarHooks can be defined with out-of-plane vectors.
  /// </summary>
  /// 
  public class IsmRebarHookAxes : Bentley.Structural.Ism.Api_3_0.IIsmRebarHookAxes,
                                  Bentley.Structural.Ism.Api_4_0.IIsmRebarHookAxes,
                                  Bentley.Structural.Ism.Api_5_0.IIsmRebarHookAxes
    {
    #region module variables
    /// <summary>
    /// The hook axes are only as good as this orientation: R is the bar direction, S and T span the
    /// plane the hook is swung in.
    /// </summary>
    IsmAxesOrientation3D            m_axes;
    #endregion

    #region Constructor(s)
    /// <summary>
    /// constructor
    /// </summary>
    public IsmRebarHookAxes (IsmAxesOrientation3D axes)
      {
      // The orientation is stored by reference, so changes made to it afterwards show through
      // every property of this object.
      m_axes = axes;
      }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the direction of the axis of the rebar  (the 'r' axis).
    /// </summary>
    public IsmPoint3D    BarDirection
      {
      get { return m_axes.RAxis; }
      }

    #endregion Properties

    #region Methods
    /// <summary>
    /// Gets a vector with a specified number of radians (angle) from the 'S' direction (HookDirection_0Degrees) and
    /// towards the 'T' direction (HookDirection_90Degrees).  
    /// </summary>
    /// <param name="angle">angle in radians in the range [0.0...2*PI].</param>
    /// <returns>Vector in the 's' and 't' directions</returns>
    public IsmPoint3D HookDirection (double angle)
        {
        // The angle is not checked or wrapped; values outside [0, 2*PI] still give a valid vector
        // because sine and cosine are periodic.
        double sine     = System.Math.Sin (angle);
        double cosine   = System.Math.Cos (angle);

        // Worked example: angle 0 gives S, PI/2 gives T, PI gives -S; the result has unit length
        // only if S and T are unit length and perpendicular.
        IsmPoint3D result = m_axes.SAxis.Times (cosine);
        result = result.Plus (m_axes.TAxis.Times (sine));
        
        return result;
        }
        
    /// <summary>
    /// Gets the 'S' direction hook direction
    /// </summary>
    public IsmPoint3D HookDirection_0Degrees 
        { 
        get 
            { 
            return m_axes.SAxis;
            } 
        }

    /// <summary>
    /// Gets the 'T' direction hook direction
    /// </summary>
    public IsmPoint3D HookDirection_90Degrees 
        { 
        get 
            {
            return m_axes.TAxis;
            } 
        }

    /// <summary>
    /// Converts a set of local (ie, relative) axes to global (ie, absolute) axes.
    /// </summary>
    public IsmRebarHookAxes ToGlobalAxes (IsmAxesOrientation3D localAxesInGlobalCoords)
        {
        // Only R and S are carried over; the new orientation is built from these two, so T in the
        // global result comes from that constructor rather than from transforming the old T.
        IsmPoint3D rAxisGlobal = localAxesInGlobalCoords.ToGlobalVector (m_axes.RAxis);
        IsmPoint3D sAxisGlobal = localAxesInGlobalCoords.ToGlobalVector (m_axes.SAxis);

        IsmAxesOrientation3D axes = new IsmAxesOrientation3D(rAxisGlobal, sAxisGlobal);

        // A new object is returned and this one keeps its local axes, so the same hook can be
        // converted against several parent orientations.
        IsmRebarHookAxes newAxes = new IsmRebarHookAxes(axes);

        return newAxes;
        }
    #endregion Methods

    /// <summary>
    /// The same members are exposed through the 3.0, 4.0 and 5.0 interfaces so callers of any of
    /// these API versions share one implementation.
    /// </summary>
    Api_3_0.IIsmPoint3D Api_3_0.IIsmRebarHookAxes.BarDirection { get { return this.BarDirection; } }
    Api_3_0.IIsmPoint3D Api_3_0.IIsmRebarHookAxes.HookDirection(double angle) { return this.HookDirection(angle); }
    Api_3_0.IIsmPoint3D Api_3_0.IIsmRebarHookAxes.HookDirection_0Degrees { get { return this.HookDirection_0Degrees; } }
    Api_3_0.IIsmPoint3D Api_3_0.IIsmRebarHookAxes.HookDirection_90Degrees { get { return this.HookDirection_90Degrees; } }

    Api_4_0.IIsmPoint3D Api_4_0.IIsmRebarHookAxes.BarDirection { get { return this.BarDirection; } }
    Api_4_0.IIsmPoint3D Api_4_0.IIsmRebarHookAxes.HookDirection(double angle) { return this.HookDirection(angle); }
    Api_4_0.IIsmPoint3D Api_4_0.IIsmRebarHookAxes.HookDirection_0Degrees { get { return this.HookDirection_0Degrees; } }
    Api_4_0.IIsmPoint3D Api_4_0.IIsmRebarHookAxes.HookDirection_90Degrees { get { return this.HookDirection_90Degrees; } }

    Api_5_0.IIsmPoint3D Api_5_0.IIsmRebarHookAxes.BarDirection { get { return this.BarDirection; } }
    Api_5_0.IIsmPoint3D Api_5_0.IIsmRebarHookAxes.HookDirection(double angle) { return this.HookDirection(angle); }
    Api_5_0.IIsmPoint3D Api_5_0.IIsmRebarHookAxes.HookDirection_0Degrees { get { return this.HookDirection_0Degrees; } }
    Api_5_0.IIsmPoint3D Api_5_0.IIsmRebarHookAxes.HookDirection_90Degrees { get { return this.HookDirection_90Degrees; } }
    }
  }
