namespace Bentley.GeometryNET {
using System;
using Bentley.GeometryNET.Common;

/// <summary>
/// This class inherits from CurveVector and defines the DgnCircularDisk class in Bentley C# Native code.
/// </summary>
public partial class CircularDisk : Bentley.GeometryNET.CurveVector, Bentley.GeometryNET.Common.ICircularDisk {
  /// <summary> 
  /// Overriden to avoid dual dispatch.
  /// This function is a simpler entry point for IGeometry objects to enter the 
  /// dispatch process. There is no shortage of IGeometry methods.  Publically 
  /// expected callers should start method calls that work on an individual 
  /// geometry instance with this call. It invokes the handler's doDDHanlde 
  /// (ICircularDisk) method.
  /// </summary>
  public virtual void DispatchToDDHandler (Bentley.GeometryNET.Common.AbstractDDHandler handler) {
    handler.DDHandle ((Bentley.GeometryNET.Common.ICircularDisk)this);
  }

  /// <summary>
  /// Overridden to avoid dual dispatch
  /// </summary>
  public override Bentley.GeometryNET.Common.IGeometry AsIGeometry {
    get {
      return this;
    }
  }

  /// <summary>
  /// Returns the CircularDiskParms placement and radius fo the ICircularDisk class.
  /// </summary>
  public virtual void GetCircularDisk (
    out Bentley.GeometryNET.Common.IPlacement placement,
    out double radius) {
    // The outputs are reset first, so the compiler's definite-assignment rule is met on the paths
    // that throw.
    Bentley.GeometryNET.Common.PlacementZX pPlacement = null;
    placement = null;
    radius = 0;
    // Only an Outer region can be a disk; any other boundary type throws.
    if (CurveVector.BoundaryType.Outer == this.GetBoundaryType ()) {
      Bentley.GeometryNET.CurvePrimitive primitive = this.GetPrimitive (0);
      Bentley.GeometryNET.Angle pSweepAngle;
      Bentley.GeometryNET.Angle pStartAngle;
      double pUnitA, pRotationAngle;
      Bentley.GeometryNET.DEllipse3d ellipse;
      ellipse = new DEllipse3d ();
      pRotationAngle = 0;
      pUnitA = 0;
      pStartAngle = new Angle();
      pSweepAngle = new Angle();
      pPlacement = null;
      if (null != primitive) {
        // A disk must be exactly one primitive, a full circular arc. A second primitive, a
        // non-arc, or an elliptical arc all throw.
        if (null == this.GetPrimitive (1) && primitive.TryGetArc (out ellipse) && ellipse.IsCircular ()
          && PlacementZX.FromDEllipse3d (ellipse, out pPlacement, out pUnitA, out pRotationAngle, out pStartAngle, out pSweepAngle)) {
          placement = pPlacement;
          // For a circle the first semi-axis length is the radius.
          radius = pUnitA;
        }
        else
          throw new System.ArgumentException ("CircularDisk object does not have correct supporting native data");
      }
      else
        throw new System.ArgumentException ("CircularDisk object does not have correct supporting native data");
    }
    else
      throw new System.ArgumentException ("CircularDisk object does not have correct supporting native data");
  }
}
}
