namespace Bentley.GeometryNET {
using Bentley.GeometryNET.Common;

/// <summary>
/// This class inherits from StronglyTypedSolidPrimitive and defines the DgnExtrusion class in Bentley C# Native code.
/// </summary>
public unsafe partial class DgnExtrusion : StronglyTypedSolidPrimitive, Bentley.GeometryNET.Common.IDgnExtrusion, Bentley.GeometryNET.Common.IDgnExtrusionConstruction {
  /// <summary> Overriden to avoid dual dispatch .
  /// This function is a simpler entry point for IGeometry objects to enter the dispatch process. 
  /// There is no shortage of IGeometry methods.  Publically expected callers should
  /// start method calls that work on an individual geometry instance with this call. It
  /// invokes the handler's doDDHanlde (IDgnExtrusion) method.
  /// </summary>
  public virtual void DispatchToDDHandler (Bentley.GeometryNET.Common.AbstractDDHandler handler) {
    handler.DDHandle ((Bentley.GeometryNET.Common.IDgnExtrusion)this);
  }

  /// <summary>Overridden to avoid dual dispatch</summary>
  public override Bentley.GeometryNET.Common.IGeometry AsIGeometry {
    get {
      return this;
    }
  }

  /// <summary>
  /// <para> Returns the ExtrusionVector of the DgnExtrusion class. </para>
  /// </summary>
  public virtual DVector3d GetExtrusionVector () {
    // With no native detail this falls back to the unit Z vector instead of throwing.
    Bentley.GeometryNET.DgnExtrusionDetail detail = TryGetDgnExtrusionDetail ();
    if (null != detail) {
      return detail.ExtrusionVector;
    }
    return Bentley.GeometryNET.DVector3d.UnitZ;
  }

  /// <summary>
  /// <para> Get if the DgnExtrusion is capped at both base and extrusion end.</para>
  /// </summary>
  public virtual bool GetCapped () {
    Bentley.GeometryNET.DgnExtrusionDetail detail = TryGetDgnExtrusionDetail ();
    if (null != detail) {
      return detail.Capped;
    }
    // With no native detail, the extrusion is reported as uncapped.
    return false;
  }

  /// <summary>
  /// <para>Set the extrusion to be capped at both base and extrusion end.</para>
  /// </summary>
  public virtual bool SetCapped (bool capped) {
    // This writes through the native handle and always reports success.
    DgnExtrusion_setCapped (Native, capped);
    return true;
  }
  
  /// <summary>
  /// Check that the object has been filled in sufficiently to be ready for post processing
  /// </summary>
  public virtual bool ValidateConstruction () {
    return true;
  }
}
}
