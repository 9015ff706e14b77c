namespace Bentley.GeometryNET {
using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

/// <summary>
/// This class inherits from [ICurveVector] and defines the DgnShape class in Bentley C# Native code.
/// </summary>
public unsafe partial class DgnCurveVector : Bentley.GeometryNET.CurveVector, Bentley.GeometryNET.Common.IDgnCurveVector, Bentley.GeometryNET.Common.IDgnCurveVectorConstruction, Bentley.GeometryNET.Common.ICurve {
  /// <summary> Overriden to avoid dual dispatch.
  /// This function is a simpler entry point for IGeometry objects to enter the 
  /// dispatch process. There is no shortage of IGeometry methods.  Publically 
  /// expected callers should start method calls that work on an individual 
  /// geometry instance with this call. It invokes the handler's doDDHanlde 
  /// (IDgnCurveVector) method.
  /// </summary>
  public virtual void DispatchToDDHandler (Bentley.GeometryNET.Common.AbstractDDHandler handler) {
    handler.DDHandle ((Bentley.GeometryNET.Common.IDgnCurveVector)this);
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
  /// Allocate a new DgnCurveVector object.
  /// </summary>
  public DgnCurveVector () : base (CurveVector.BoundaryType.None) {
  }

  /// <summary>
  /// Number of child curves
  /// </summary>
  public virtual int GetMemberCount () {
    // The native count is unsigned and is cast to int for the interface.
    return (int)CurveVector_getChildCount (m_native);
  }
  
  /// <summary>
  /// Returns an enumerable collection of the member curves 
  /// </summary>
  public virtual IEnumerable<IDgnCurveVectorMember> Members () {
    IList<IDgnCurveVectorMember> retVal = new List<IDgnCurveVectorMember> ();
    for (uint i = 0; i < CurveVector_getChildCount (m_native); i++) {
      // Each child is read by copy; any child that does not map to a curve-vector member makes the
      // whole call throw, so a partial list is never returned.
      IDgnCurveVectorMember entry = DgnShape_getMember (CurveVector_copyChildAt (m_native, i));
      if (null != entry) {
        retVal.Add (entry);
      }
      else
        throw new System.ArgumentException ("CBCurveVectors should contain only true primitive curves with CG support");
    }
    return retVal;
  }
  /// <summary>
  /// Return the boundary type.
  /// </summary>
  public virtual int GetBoundaryType () {
    // The enum is exposed as an int so the common interface does not depend on this assembly's
    // enum type.
    CurveVector.BoundaryType retVal = base.GetBoundaryType ();
    return (int)retVal;
  }
  /// <summary>
  /// Forward the call to the CurveVector member.
  /// </summary>
  public virtual bool SetBoundaryType (int boundaryType) {
    // No range check is made: any int is cast to the enum and passed on, and the call always
    // reports success.
    CurveVector_setBoundaryType (m_native, (CurveVector.BoundaryType)boundaryType);
    return true;
  }


  /// <summary>
  /// Check that the object has been filled in sufficiently to be ready for post processing
  /// </summary>
  public virtual bool ValidateConstruction () {
    // This always accepts the object, even when it has no children.
    return true;
  }
}
}
