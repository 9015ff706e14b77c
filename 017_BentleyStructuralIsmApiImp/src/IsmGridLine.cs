/*
 * Defines grid line objects that sit on top of an EC instance and read and write every value
 * through named properties. The abstract base registers the properties shared by grid lines, which
 * are bubble flags, bubble offsets, a major flag and a required reference to the owning grid. The
 * custom subclass adds a Location curve and an AxisGroup string, and builds its property registry
 * once in a static constructor. The API 3.0, 4.0 and 5.0 interfaces are implemented explicitly by
 * forwarding to the public members. CopyShadowId matches a line to a line of the grid's shadow and
 * takes over that line's id.
 */
namespace Bentley.Structural.Ism.ApiImp {
  using System;
  using System.Collections.Generic;
  using System.Xml.XPath;
  using Bentley.Structural.Ism.Api_3_0;
  
  public abstract class IsmGridLine: IsmSubObject, IIsmGridLine, Bentley.Structural.Ism.Api_4_0.IIsmGridLine, Bentley.Structural.Ism.Api_5_0.IIsmGridLine {

    #region Property Holder Info

    /// <summary>
    /// Subclasses chain into this one, and it calls the subobject registration first. The bubble
    /// flags are registered from Api.V2, while the offsets and IsMajor are registered only from
    /// Api.V5.
    /// </summary>
    protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info) {
      IsmSubObject.InitializePropertyHolderInfo(info);

      info.AddEcBoolProperty("EndBubble", Api.V2, Api.V5, PropertyEditability.Editable);
      info.AddEcBoolProperty("StartBubble", Api.V2, Api.V5, PropertyEditability.Editable);
      info.AddEcDoubleProperty("EndBubbleOffset", Api.V5, Api.V5, PropertyEditability.Editable, "L");
      info.AddEcDoubleProperty("StartBubbleOffset", Api.V5, Api.V5, PropertyEditability.Editable, "L");
      info.AddEcBoolProperty("IsMajor", Api.V5, Api.V5, PropertyEditability.Editable);

      // The Grid reference is registered as readable only and required. The public setters cannot
      // change it, so InitializeReferences assigns it with ForceSetProperty.
      info.AddForwardReferenceProperty("GridLine", "Grid", Api.V2, Api.V5, typeof(IsmGrid), PropertyEditability.Readable, ReferenceRequirement.Required);
    }
    
    #endregion
    
    #region Constructor
    
    public IsmGridLine(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) 
      : base(ecInstance, ismModel) {
    }
    
    #endregion

    #region Checks
    
    /// <summary>
    /// Reports the required relationships present exactly when the Grid reference resolves to a
    /// non-null object.
    /// </summary>
    public override bool HasRequiredRelationships {
      get { return (Grid != null); }
    }

    /// <summary>
    /// Adds no checks of its own. Subclasses extend it, as the custom line does for Location.
    /// </summary>
    public override void StandardsCheck(IsmStandardsCheckResults checkResults) {
      base.StandardsCheck(checkResults);
    }
    #endregion

    #region IIsmGridLine
    
    /// <summary>
    /// These accessors go through GetProperty and SetProperty with string names, so each name must
    /// match the one registered in InitializePropertyHolderInfo.
    /// </summary>
    public bool? EndBubble {
      get {return (bool?)GetProperty("EndBubble");}
      set {SetProperty("EndBubble", value);}
    }
    
    public IsmGrid Grid {
      get {return (IsmGrid)GetProperty("Grid");}
    }

    public bool? StartBubble {
      get {return (bool?)GetProperty("StartBubble");}
      set {SetProperty("StartBubble", value);}
    }
    
    /// <summary>
    /// Each subclass supplies the curve and the kind. The custom line returns its Location and
    /// CustomLine.
    /// </summary>
    public abstract IsmCurve3D Curve {get;}

    public abstract Bentley.Structural.Ism.Api_5_0.IsmGridLineKind GridLineKind {get;}

    public bool? IsMajor {
      get {return (bool?)GetProperty("IsMajor");}
      set {SetProperty("IsMajor", value);}
    }
    
    public double? EndBubbleOffset {
      get {return (double?)GetProperty("EndBubbleOffset");}
      set {SetProperty("EndBubbleOffset", value);}
    }
    
    public double? StartBubbleOffset {
      get {return (double?)GetProperty("StartBubbleOffset");}
      set {SetProperty("StartBubbleOffset", value);}
    }
    
    #endregion

    #region IIsmGridLine Explicit Implementation

    #region Version 3.0
    /// <summary>
    /// The 3.0 members only forward to the public ones. GridLineKind is the only one that needs a
    /// conversion.
    /// </summary>
    Bentley.Structural.Ism.Api_3_0.IIsmCurve3D IIsmGridLine.Curve {
      get { return Curve; }
    }
    bool? IIsmGridLine.EndBubble {
      get { return EndBubble; }
      set { EndBubble = value; }
    }
    Bentley.Structural.Ism.Api_3_0.IIsmGrid IIsmGridLine.Grid {
      get { return Grid; }
    }
    /// <summary>
    /// SC.Cast3 turns the 5.0 kind value into the 3.0 enum type this interface returns.
    /// </summary>
    Bentley.Structural.Ism.Api_3_0.IsmGridLineKind IIsmGridLine.GridLineKind {
      get { return SC.Cast3(GridLineKind); }
    }
    bool? IIsmGridLine.StartBubble {
      get { return StartBubble; }
      set { StartBubble = value; }
    }
    #endregion
    #region Version 4.0
    Bentley.Structural.Ism.Api_4_0.IIsmCurve3D Bentley.Structural.Ism.Api_4_0.IIsmGridLine.Curve {
      get { return Curve; }
    }
    bool? Bentley.Structural.Ism.Api_4_0.IIsmGridLine.EndBubble {
      get { return EndBubble; }
      set { EndBubble = value; }
    }
    Bentley.Structural.Ism.Api_4_0.IIsmGrid Bentley.Structural.Ism.Api_4_0.IIsmGridLine.Grid {
      get { return Grid; }
    }
    Bentley.Structural.Ism.Api_4_0.IsmGridLineKind Bentley.Structural.Ism.Api_4_0.IIsmGridLine.GridLineKind {
      // The same conversion for the 4.0 enum, through SC.Cast4.
      get { return SC.Cast4(GridLineKind); }
    }
    bool? Bentley.Structural.Ism.Api_4_0.IIsmGridLine.StartBubble {
      get { return StartBubble; }
      set { StartBubble = value; }
    }
    #endregion
    #region Version 5.0
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D Bentley.Structural.Ism.Api_5_0.IIsmGridLine.Curve {
      get { return Curve; }
    }
    bool? Bentley.Structural.Ism.Api_5_0.IIsmGridLine.EndBubble {
      get { return EndBubble; }
      set { EndBubble = value; }
    }
    Bentley.Structural.Ism.Api_5_0.IIsmGrid Bentley.Structural.Ism.Api_5_0.IIsmGridLine.Grid {
      get { return Grid; }
    }
    Bentley.Structural.Ism.Api_5_0.IsmGridLineKind Bentley.Structural.Ism.Api_5_0.IIsmGridLine.GridLineKind {
      get { return ((SC.Cast5(GridLineKind))); }
    }
    bool? Bentley.Structural.Ism.Api_5_0.IIsmGridLine.StartBubble {
      get { return StartBubble; }
      set { StartBubble = value; }
    }
    /// <summary>
    /// IsMajor and the two offsets appear only on the 5.0 interface, in line with their Api.V5
    /// registration.
    /// </summary>
    bool? Bentley.Structural.Ism.Api_5_0.IIsmGridLine.IsMajor {
      get { return IsMajor; }
      set { IsMajor = value; }
    }
    double? Bentley.Structural.Ism.Api_5_0.IIsmGridLine.EndBubbleOffset {
      get { return EndBubbleOffset; }
      set { EndBubbleOffset = value; }
    }
    double? Bentley.Structural.Ism.Api_5_0.IIsmGridLine.StartBubbleOffset {
      get { return StartBubbleOffset; }
      set { StartBubbleOffset = value; }
    }
    #endregion
    #endregion

  }

  /// <summary>
  /// A grid line whose geometry is a free 3D curve. Lines are grouped by AxisGroup inside an
  /// IsmCustomGrid.
  /// </summary>
  public class IsmCustomGridLine: IsmGridLine, Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine {

    #region Static Constructor

    /// <summary>
    /// Runs once per class. Every instance shares the one registry built here through
    /// PropertyHolderInfo().
    /// </summary>
    static IsmCustomGridLine() {
      s_propertyHolderInfo = new IsmPropertyHolderInfo(Bentley.Structural.Ism.Api_5_0.IsmObjectType.CustomGridLine, "IsmCustomGridLine");
      InitializePropertyHolderInfo(s_propertyHolderInfo);
    }

    /// <summary>
    /// The body is empty, but calling any static member forces the static constructor to run, so
    /// this makes sure the registry exists.
    /// </summary>
    public static void InitializeClass() {
    }

    #endregion

    #region Constructor
    
    /// <summary>
    /// Hides the base method with new and chains into it first, so each grid line property is
    /// registered before Location and AxisGroup.
    /// </summary>
    protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info) {
      IsmGridLine.InitializePropertyHolderInfo(info);

      info.AddEcGeometryProperty("Location", Api.V5, Api.V5, typeof(IsmCurve3D), PropertyGeometryType.Curve3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
      info.AddEcStringProperty("AxisGroup", Api.V5, Api.V5, PropertyEditability.Editable);

      // Location values pass through ValidatePositiveLengthCurve3D when they are set.
      info.AddValidator("Location", new IsmPropertyInfo.ValidatePropertyHandler(IsmPropertyValidators.ValidatePositiveLengthCurve3D));
    }
    
    public IsmCustomGridLine(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel) {
    }
    
    protected override IsmPropertyHolderInfo PropertyHolderInfo() {
      return s_propertyHolderInfo;
    }
    
    #endregion

    #region Checks
    
    public override void StandardsCheck(IsmStandardsCheckResults checkResults) {
      base.StandardsCheck(checkResults);

      // Reports "Location.Required" when no curve is set.
      checkResults.CheckNonNull("Location.Required", this, Location, "Coordinate must be set.");
    }
    
    #endregion
    
    #region Reference Initialization

    /// <summary>
    /// references[0] is a class name that is read and ignored, and references[1] must be the owning
    /// grid. Any other array shape throws on the index or the cast.
    /// </summary>
    public override void InitializeReferences(object[] references) {
      string ignoreClassName = ((string)references[0]);
      IsmGrid grid = ((IsmGrid)references[1]);
      ForceSetProperty("Grid", grid);
    }
    #endregion

    #region IIsmCustomGridLine

    public override IsmCurve3D Curve { get { return this.Location; } }
    
    public override Bentley.Structural.Ism.Api_5_0.IsmGridLineKind GridLineKind { get { return Bentley.Structural.Ism.Api_5_0.IsmGridLineKind.CustomLine; } }
    
    public string AxisGroup {
      get { return (string)GetProperty("AxisGroup"); }
      set { SetProperty("AxisGroup", value); }
    }
    
    public IsmCurve3D Location {
      get {return ((IsmCurve3D)GetProperty("Location"));}
      set {SetProperty("Location", value);}
    }
    
    /// <summary>
    /// Takes the grid's shadow, lists the shadow's lines in the same AxisGroup, and picks the first
    /// one whose Location equals this one within tolerance. It then renames this object to that
    /// line's id. For example, a shadow line with id "A" that lies within tolerance gives this line
    /// the id "A", unless "A" is already in use here.
    /// </summary>
    public bool CopyShadowId(double tolerance) {
      try {
        IsmCustomGrid grid = Grid;
        IsmCurve3D location = Location;
        if (grid != null && location != null) {
          IsmCustomGrid shadowGrid = (IsmCustomGrid)grid.ShadowObject();
          if (shadowGrid != null) {
            // Only lines in this line's own AxisGroup are compared, so identical curves in other
            // groups never match.
            IEnumerable<IsmCustomGridLine> gridLines = shadowGrid.GetCustomGridLines(AxisGroup);
            string shadowId = null;
            foreach (IsmCustomGridLine gridLine in gridLines) {
              // The first match wins, and any later lines within tolerance are ignored.
              if (location.Equals(gridLine.Location, 0.0, tolerance)) {
                shadowId = gridLine.Id;
                break;
              }
            }
            if (shadowId != null) {
              // If the id is already in use, we cannot change it.
              if (Model.FindObject(shadowId) != null) {
                return false;
              }
              // ChangeObjectIds is given both the old and the new id. Returning true means the
              // rename was done.
              Model.ChangeObjectIds(this, this.Id, shadowId);
              return true;
            }
          }
        }
        // This false covers a missing grid, location or shadow, or no matching line.
        return false; // Do not throw. Just return false for an invalid input
      } catch {
        // Every exception, including a failed cast of the shadow, ends in false.
        return false; // Do not throw exception. Just indicate failure.
      }
    }

    public new IsmCustomGrid Grid {
      // The cast through object throws if the stored grid is not an IsmCustomGrid. Inside
      // CopyShadowId that case ends in false.
      get { return (IsmCustomGrid)(object)base.Grid; }
    }
    bool Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine.CopyShadowId(double tolerance) { return CopyShadowId(tolerance); }
    Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine.Grid { get { return Grid; } }
    /// <summary>
    /// Values set through the interface are converted to IsmCurve3D with SC.Cast before the
    /// Location setter and its validator see them.
    /// </summary>
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine.Location { get { return Location; } set { Location = SC.Cast(value); } }
    string Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine.AxisGroup { get { return AxisGroup; } set { AxisGroup = value; } }
    #endregion

    #region Variables
    
    /// <summary>
    /// Holds the registry built in the static constructor and returned by PropertyHolderInfo().
    /// </summary>
    private static IsmPropertyHolderInfo s_propertyHolderInfo;
    
    #endregion
  }
}
