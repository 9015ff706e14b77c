/*
 * Holds a disk as a placement, giving its center and orientation, plus a radius measured in that
 * placement's local xy plane. The getter hands back the stored values as given.
 */
using System;
using Bentley.GeometryNET;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
  [Serializable]
  // Has no validate method
  public class CircularDisk : NullGeometry, ICircularDisk
  {
    private IPlacement mPlacement;
    private double mRadius;

    //----------------------------------------------------------------------------
    //@Description Creates a CircularDisk
    //
    //----------------------------------------------------------------------------
    public CircularDisk([Description("Center and orientation")]IPlacement placement, [Description("radius in local xy plane.")] double radius)
    {
      // Neither argument is checked here, so whatever placement and radius are passed are what the
      // getter later returns.
      mPlacement = placement;
      mRadius = radius;
    }

    public void GetCircularDisk([Description("Center and orientation")] out IPlacement placement, [Description("radius in local xy plane.")] out double radius)
    {
      placement = mPlacement;
      radius = mRadius;
    }

    public override void DispatchToDDHandler(AbstractDDHandler handler)
    {
     // Passing this as its concrete type lets the handler select its CircularDisk overload.
     handler.DDHandle(this);
    }
  }
}
