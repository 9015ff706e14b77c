/*
 * Holds two curves, a base geometry and a rail curve, each set on its own through a setter that
 * always reports success and replaces any earlier value. Either getter returns null until its
 * setter has been called. No order between the two calls is required, and ValidateConstruction
 * accepts any state.
 */
using System;
using Bentley.GeometryNET;


namespace Bentley.GeometryNET.Common
{
  [Serializable]
  public class SurfaceBySweptCurve : NullGeometry, ISurfaceBySweptCurveConstruction
  {
    private ICurve mBaseGeometry;
    private ICurve mRailCurve;

    //----------------------------------------------------------------------------
    //@Description Creates a default SurfaceBySweptCurve
    //
    //----------------------------------------------------------------------------
    public SurfaceBySweptCurve()
    {
    }

    public ICurve GetBaseGeometry()
    {
      return mBaseGeometry;
    }

    public bool SetBaseGeometry(ICurve baseGeometry)
    {
      mBaseGeometry = baseGeometry;
      return true;
    }

    public ICurve GetRailCurve()
    {
      return mRailCurve;
    }

    public bool SetRailCurve(ICurve railCurve)
    {
      mRailCurve = railCurve;
      return true;
    }

    public bool ValidateConstruction()
    {
      return true;
    }

    public override void DispatchToDDHandler(AbstractDDHandler handler)
    {
       handler.DDHandle(this);
    }

  }
}
