/*
 * Wraps one model space-union object and exposes it through the ZensaTia union, space,
 * geometric-3D and geometric interfaces. Each member reads or calls the stored model reference
 * directly; model objects that come back are wrapped in a new CIIsmSpace3D or CIIsmSpaceUnion3D on
 * each call, and a null result from the model is returned as null rather than wrapped. ZensaTia
 * arguments are unwrapped with their GetInterface method before the call, so the model is only
 * handed its own objects.
 */
namespace ZensaTia
{
  /// <summary>
  /// Adapter that hides a model space union from COM and hands its results back as ZensaTia
  /// wrappers. It holds a single reference, so every call goes through to the live model object and
  /// nothing is cached here.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIIsmSpaceUnion3D : ZensaTia.ITypeCast,ZensaTia.IIsmSpaceUnion3D
  {
    /// <summary>
    /// Set once by the constructor and never reassigned; it is the only state this wrapper has.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmSpaceUnion3D mIIsmSpaceUnion3D;

    /// <summary>
    /// The argument is stored without a null check, so callers must pass a live object, since every
    /// member dereferences it.
    /// </summary>
    public CIIsmSpaceUnion3D(Bentley.Structural.Ism.Api_5_0.IIsmSpaceUnion3D IIsmSpaceUnion3D)
    {
      mIIsmSpaceUnion3D = IIsmSpaceUnion3D;
    }

    /// <summary>
    /// Each read builds a fresh CIIsmSpace3D, so two reads return different wrapper instances for
    /// the same operand; the model property is read twice, once for the null test and once for
    /// wrapping.
    /// </summary>
    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpaceUnion3D.FirstOperand
    {
     get
      {
        if (mIIsmSpaceUnion3D.FirstOperand == null)
        {
          return null;
        }
        return new CIIsmSpace3D(mIIsmSpaceUnion3D.FirstOperand);
      }
    }

    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpaceUnion3D.SecondOperand
    {
     get
      {
        if (mIIsmSpaceUnion3D.SecondOperand == null)
        {
          return null;
        }
        return new CIIsmSpace3D(mIIsmSpaceUnion3D.SecondOperand);
      }
    }

    /// <summary>
    /// The explicit cast to the model IIsmSpace3D selects that interface's SpaceType, which is
    /// returned as the model's own enum type.
    /// </summary>
    global::Bentley.Structural.Ism.Api_5_0.IsmSpace3DType ZensaTia.IIsmSpace3D.SpaceType
    {
     get
      {
        return (global::Bentley.Structural.Ism.Api_5_0.IsmSpace3DType)(((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)(mIIsmSpaceUnion3D)).SpaceType);
      }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmSpaceUnion3D GetInterface()
    {
      return mIIsmSpaceUnion3D;
    }

    /// <summary>
    /// This Offset and the InLocalCoordinates and InGlobalCoordinates after it answer calls made
    /// through the union interface and wrap the result as a union; the same-named IIsmSpace3D
    /// members further down wrap it as a plain CIIsmSpace3D, so the wrapper type a caller gets
    /// depends on which interface reference it calls through. distance must be non-null, since
    /// GetInterface is called on it.
    /// </summary>
    ZensaTia.IIsmSpaceUnion3D ZensaTia.IIsmSpaceUnion3D.Offset(ZensaTia.IIsmPoint3D distance)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpaceUnion3D iISmSpaceUnion3D = mIIsmSpaceUnion3D.Offset(distance.GetInterface());
      if (iISmSpaceUnion3D == null)
      {
        return null;
      }
      return new CIIsmSpaceUnion3D(iISmSpaceUnion3D);
    }

    ZensaTia.IIsmSpaceUnion3D ZensaTia.IIsmSpaceUnion3D.InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpaceUnion3D iISmSpaceUnion3D = mIIsmSpaceUnion3D.InLocalCoordinates(coordinateSystem.GetInterface());
      if (iISmSpaceUnion3D == null)
      {
        return null;
      }
      return new CIIsmSpaceUnion3D(iISmSpaceUnion3D);
    }

    ZensaTia.IIsmSpaceUnion3D ZensaTia.IIsmSpaceUnion3D.InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpaceUnion3D iISmSpaceUnion3D = mIIsmSpaceUnion3D.InGlobalCoordinates(coordinateSystem.GetInterface());
      if (iISmSpaceUnion3D == null)
      {
        return null;
      }
      return new CIIsmSpaceUnion3D(iISmSpaceUnion3D);
    }

    /// <summary>
    /// other is unwrapped before the call and must be non-null; whatever kind of space the model
    /// produces, the wrapper class is fixed to CIIsmSpace3D.
    /// </summary>
    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpace3D.Intersection(ZensaTia.IIsmSpace3D other)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpace3D iISmSpace3D = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)(mIIsmSpaceUnion3D)).Intersection(other.GetInterface());
      if (iISmSpace3D == null)
      {
        return null;
      }
      return new CIIsmSpace3D(iISmSpace3D);
    }

    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpace3D.Difference(ZensaTia.IIsmSpace3D other)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpace3D iISmSpace3D = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)(mIIsmSpaceUnion3D)).Difference(other.GetInterface());
      if (iISmSpace3D == null)
      {
        return null;
      }
      return new CIIsmSpace3D(iISmSpace3D);
    }

    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpace3D.Union(ZensaTia.IIsmSpace3D other)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpace3D iISmSpace3D = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)(mIIsmSpaceUnion3D)).Union(other.GetInterface());
      if (iISmSpace3D == null)
      {
        return null;
      }
      return new CIIsmSpace3D(iISmSpace3D);
    }

    /// <summary>
    /// Reached only through an IIsmSpace3D reference, and returns a CIIsmSpace3D rather than a
    /// union wrapper.
    /// </summary>
    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpace3D.Offset(ZensaTia.IIsmPoint3D distance)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpace3D iISmSpace3D = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)(mIIsmSpaceUnion3D)).Offset(distance.GetInterface());
      if (iISmSpace3D == null)
      {
        return null;
      }
      return new CIIsmSpace3D(iISmSpace3D);
    }

    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpace3D.InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpace3D iISmSpace3D = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)(mIIsmSpaceUnion3D)).InLocalCoordinates(coordinateSystem.GetInterface());
      if (iISmSpace3D == null)
      {
        return null;
      }
      return new CIIsmSpace3D(iISmSpace3D);
    }

    ZensaTia.IIsmSpace3D ZensaTia.IIsmSpace3D.InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpace3D iISmSpace3D = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)(mIIsmSpaceUnion3D)).InGlobalCoordinates(coordinateSystem.GetInterface());
      if (iISmSpace3D == null)
      {
        return null;
      }
      return new CIIsmSpace3D(iISmSpace3D);
    }

    /// <summary>
    /// Tolerance-based comparison forwarded to the model; as an explicit interface member it does
    /// not replace object.Equals, which this class does not override, so that one still compares
    /// wrappers by reference.
    /// </summary>
    bool ZensaTia.IIsmGeometric.Equals(ZensaTia.IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)(mIIsmSpaceUnion3D)).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
    }

    /// <summary>
    /// These GetInterface members and GetOriginalObject all return the one stored reference;
    /// returning it without a cast compiles only because the model union converts implicitly to the
    /// model space, geometric-3D and geometric interfaces, which is also why the casts used in this
    /// class succeed at run time.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSpace3D ZensaTia.IIsmSpace3D.GetInterface()
    {
      return mIIsmSpaceUnion3D;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D ZensaTia.IIsmGeometric3D.GetInterface()
    {
      return mIIsmSpaceUnion3D;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmGeometric ZensaTia.IIsmGeometric.GetInterface()
    {
      return mIIsmSpaceUnion3D;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject()
    {
      return mIIsmSpaceUnion3D;
    }
  }
}
