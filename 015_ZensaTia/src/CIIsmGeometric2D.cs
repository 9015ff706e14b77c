/*
 * Wraps an ISM API 2D geometric object for this namespace's IIsmGeometric2D interface and forwards
 * every call to the one object stored by the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
  [ComVisible(false)]
  public class CIIsmGeometric2D : ITypeCast, IIsmGeometric2D
  {
    private Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D mIIsmGeometric2D;
    public CIIsmGeometric2D(Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D)
    {
      mIIsmGeometric2D=IIsmGeometric2D;
    }

    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D GetInterface()
    {
      return mIIsmGeometric2D;
    }

    Boolean IIsmGeometric.Equals(IIsmGeometric other, Double proportionalTolerance, Double absoluteTolerance)
    {
      // The comparison runs through the base geometric interface after other is unwrapped; both
      // tolerances pass through unchanged.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmGeometric2D).Equals(other.GetInterface(),proportionalTolerance,absoluteTolerance);
    }

    /// <summary>
    /// Returns the same stored object typed as the base interface, so it works wherever a geometric
    /// wrapper is unwrapped.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
    {
      return mIIsmGeometric2D;
    }

    [ComVisible(false)]
    public Object GetOriginalObject()
    {
      return mIIsmGeometric2D;
    }
  }
}
