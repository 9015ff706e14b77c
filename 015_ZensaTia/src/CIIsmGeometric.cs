/*
 * Wraps an ISM API geometric object behind this namespace's IIsmGeometric interface, holding it in
 * one field set by the constructor. Equals unwraps the other wrapper and compares the two API
 * objects using both tolerances.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
  [ComVisible(false)]
  public class CIIsmGeometric : ITypeCast, IIsmGeometric
  {
    private Bentley.Structural.Ism.Api_5_0.IIsmGeometric mIIsmGeometric;
    public CIIsmGeometric(Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric)
    {
      mIIsmGeometric=IIsmGeometric;
    }

    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmGeometric GetInterface()
    {
      return mIIsmGeometric;
    }

    Boolean IIsmGeometric.Equals(IIsmGeometric other, Double proportionalTolerance, Double absoluteTolerance)
    {
      return mIIsmGeometric.Equals(other.GetInterface(),proportionalTolerance,absoluteTolerance);
    }

    [ComVisible(false)]
    public Object GetOriginalObject()
    {
      return mIIsmGeometric;
    }
  }
}
