namespace Bentley.GeometryNET {
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

/// <summary>
/// Construction object for a planar polygonal region.  Exposed to C# as a CurveVector
/// which allows a limited number of specialized operations.
/// </summary>
public unsafe partial class SurfacePatch : Bentley.GeometryNET.CurveVector, Bentley.GeometryNET.Common.ISurfacePatch, Bentley.GeometryNET.Common.ISurfacePatchConstruction {
  /// <summary>
  /// This index is never set here, so it stays 0: the first child is taken as the exterior loop.
  /// </summary>
  int m_exteriorIndex;
  /// <summary> Overriden to avoid dual dispatch.
  /// This function is a simpler entry point for IGeometry objects to enter the 
  /// dispatch process. There is no shortage of IGeometry methods.  Publically 
  /// expected callers should start method calls that work on an individual 
  /// geometry instance with this call. It invokes the handler's doDDHanlde 
  /// (ISurfacePatch) method.
  /// </summary>
  public virtual void DispatchToDDHandler (Bentley.GeometryNET.Common.AbstractDDHandler handler) {
    handler.DDHandle ((Bentley.GeometryNET.Common.ISurfacePatch)this);
  }

  /// <summary>
  /// Overridden to avoid dual dispatch
  /// </summary>
  public override Bentley.GeometryNET.Common.IGeometry AsIGeometry {
    get {
      return (Bentley.GeometryNET.Common.IGeometry)this;
    }
  }

  /// <summary>
  /// Returns the outer loop of the surface patch. The returned object is null if the SurfacePatch is not valid.
  /// </summary>
  public virtual ICurveChain GetExteriorLoop () {
    // With no children this still asks for index 0; the summary says the result is then null.
    return CurveVector_getChildAt (m_native, (uint) m_exteriorIndex);
  }

  /// <summary>
  ///  Returns the number of Hole loops of the SurfacePatch. The returned number is zero if the SurfacePatch is not valid.
  /// </summary>
  public virtual int GetHoleLoopCount () {
    // The count is children minus the one exterior loop. For example, 3 children give 2 holes, and
    // 0 or 1 children give 0.
    if (CurveVector_getChildCount (m_native) < 2)
      return 0;
    return (int)(CurveVector_getChildCount (m_native) - 1);
  }
  /// <summary>
  /// Returns an enumerable collection of the hole loops. Returned list is empty if the SurfacePatch is not valid.
  /// </summary>
  ///<remark> The enumerated hole is every child curve that ** IS NOT ** the exterior loop. </remark>
  public virtual IEnumerable<Bentley.GeometryNET.Common.ICurveChain> HoleLoops () {
    IList<Bentley.GeometryNET.Common.ICurveChain> holes = new List<Bentley.GeometryNET.Common.ICurveChain> ();
    if (0 < CurveVector_getChildCount (m_native)) {
      for (uint i = 0; i < CurveVector_getChildCount (m_native); i++) {
        // This skips by index rather than position, so it stays correct even if the exterior loop
        // is not the first child.
        if (i == m_exteriorIndex)
          continue;

        Bentley.GeometryNET.Common.ICurveChain child = CurveVector_getChildAt (m_native, i);
        holes.Add (child);
      }
    }
    return holes;
  }

  /// <summary>
  /// Check that the object has an exterior loop.  Note that holes can be added even after the
  ///   object is marked valid.
  /// </summary>
  public virtual bool ValidateConstruction ()
    {
    // Valid means at least one child is present; holes added later do not change the result.
    return 0 != CurveVector_getChildCount(m_native);
    }


}
}
