/*
 * Wraps an ISM API 3D geometric object for this namespace's IIsmGeometric3D interface and forwards
 * every call to the one object stored by the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
  [ComVisible(false)]
  public class CIIsmGeometric3D : ITypeCast, IIsmGeometric3D
  {
    private Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D mIIsmGeometric3D;
    public CIIsmGeometric3D(Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D)
    {
      mIIsmGeometric3D=IIsmGeometric3D;
    }

    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D GetInterface()
    {
      return mIIsmGeometric3D;
    }

    Boolean IIsmGeometric.Equals(IIsmGeometric other, Double proportionalTolerance, Double absoluteTolerance)
    {
      // The 3D object is compared as a base geometric object against the unwrapped other, and both
      // tolerances are passed through unchanged.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmGeometric3D).Equals(other.GetInterface(),proportionalTolerance,absoluteTolerance);
    }

    /// <summary>
    /// Hands back the stored object typed as the base interface, for callers that unwrap any
    /// geometric wrapper.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
    {
      return mIIsmGeometric3D;
    }

    [ComVisible(false)]
    public Object GetOriginalObject()
    {
      return mIIsmGeometric3D;
    }
  }
}
