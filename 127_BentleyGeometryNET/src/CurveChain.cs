namespace Bentley.GeometryNET {
using System;
using System.Collections.Generic;

/// <summary>
/// Construction object for a curve chain. Exposed to C# as a CurveVector which
/// allows a limited number of specialized operations.
/// </summary>
public unsafe partial class CurveChain : Bentley.GeometryNET.CurveVector, Bentley.GeometryNET.Common.ICurveChain, Bentley.GeometryNET.Common.ICurveChainConstruction, Bentley.GeometryNET.Common.ICurve {
  /// <summary> Overriden to avoid dual dispatch.
  /// This function is a simpler entry point for IGeometry objects to enter the 
  /// dispatch process. There is no shortage of IGeometry methods.  Publically 
  /// expected callers should start method calls that work on an individual 
  /// geometry instance with this call. It invokes the handler's doDDHanlde 
  /// (ICurveChain) method.
  /// </summary>
  public virtual void DispatchToDDHandler (Bentley.GeometryNET.Common.AbstractDDHandler handler) {
    handler.DDHandle ((Bentley.GeometryNET.Common.ICurveChain)this);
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
  /// Overridden to avoid type probing.
  /// </summary>
  public override CurveChain AsCurveChain {
    get {
      return this;
    }
  }
  /// <summary>
  /// Number of curves in a chain.
  /// </summary>
  public virtual int GetCurveCount () {
    return (int)CurveVector_getChildCount (m_native);
  }
  /// <summary>
  /// Returns an enumerable collection of [CurvePrimitive], providing an easy
  /// way to enumerate the outer loop curves.
  /// </summary>
  public virtual IEnumerable<Bentley.GeometryNET.Common.IPrimitiveCurve> Curves () {
    IList<Bentley.GeometryNET.Common.IPrimitiveCurve> retVal = new List<Bentley.GeometryNET.Common.IPrimitiveCurve> ();
    // The child count is read again on every pass, because the loop walks the native children
    // directly.
    for (uint i = 0; i < CurveVector_getChildCount (m_native); i++) {
      // One child that is not a primitive curve aborts the whole enumeration with an exception.
      Bentley.GeometryNET.Common.IPrimitiveCurve entry = CurvePrimitive_getPrimitive (CurveVector_copyChildAt (m_native, i));
      if (null != entry) {
        retVal.Add (entry);
      }
      else
        throw new System.ArgumentException ("CurveChains should contain only true primitive curves with CG support");
    }
    return retVal;
  }
  /// <summary>
  /// Check that the object has been filled in sufficiently to be ready for post processing
  /// </summary>
  public virtual bool ValidateConstruction () {
    // This always accepts the object; an empty chain counts as valid.
    return true;
  }
}
}
