/*
 * Holds an elliptic disk as a placement and two radii, one along local x and one along local y,
 * fixed by the constructor and read back together through GetEllipticDisk; DispatchToDDHandler
 * passes this object to the handler under its concrete type, so the handler's matching overload
 * receives it.
 */
using System;
using Bentley.GeometryNET;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
  [Serializable]
  // Has no validate method
  public class EllipticDisk : NullGeometry, IEllipticDisk
  {
    private IPlacement mPlacement;
    /// <summary>
    /// No ordering between the two radii is imposed, so radiusA need not be the larger one.
    /// </summary>
    private double mRadiusA;
    private double mRadiusB;

    //----------------------------------------------------------------------------
    //@Description Creates an EllipticDisk
    //
    //----------------------------------------------------------------------------
    public EllipticDisk([Description("Center and orientation")]IPlacement placement, [Description("x direction radius in local xy plane.")] double radiusA, [Description("y direction radius in local xy plane.")] double radiusB)
    {
      mPlacement = placement;
      mRadiusA = radiusA;
      mRadiusB = radiusB;
    }

    public void GetEllipticDisk([Description("Center and orientation")] out IPlacement placement, [Description("x direction radius in local xy plane.")] out double radiusA, [Description("y direction radius in local xy plane.")] out double radiusB)
    {
      placement = mPlacement;
      radiusA = mRadiusA;
      radiusB = mRadiusB;
    }

    public override void DispatchToDDHandler(AbstractDDHandler handler)
    {
      handler.DDHandle(this);
    }

  }
}
