/*
 * Represents one component of a built-up section: a constant section placed with an offset,
 * rotation, placement point and optional mirroring, and tied to its parent built-up section by a
 * required reference and an index. A static constructor registers the property metadata once for
 * the type. Typed properties read through GetProperty and, where settable, write through
 * SetProperty, using the registered names. InitializeReferences is the step that sets the parent
 * and index, and later changes to placement or section properties are forwarded to the parent
 * through ComponentGeometryChanged. Three explicit interface blocks expose the same properties to
 * API versions 3, 4 and 5.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
  /// <summary>
  /// Implement section object related classes
  /// </summary>
  public class IsmBuiltUpSectionComponent : IsmSubObject, Api_3_0.IIsmBuiltUpSectionComponent, Api_4_0.IIsmBuiltUpSectionComponent, Api_5_0.IIsmBuiltUpSectionComponent
  {
    #region Internal members

    #region Class and type (static) members

    //----------------------------------------------------------------------------
    //Class and type (static) members
    //----------------------------------------------------------------------------
    protected static IsmPropertyHolderInfo s_propertyHolderInfo;

    /// <summary>
    ///   Class constructor
    /// </summary>
    static IsmBuiltUpSectionComponent()
    {
      // The metadata object is created once per type and shared by every instance, since
      // PropertyHolderInfo returns this same static field.
      s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.BuiltUpSectionComponent, "IsmBuiltUpSectionComponent");
      // Filling must follow creation, because InitializePropertyHolderInfo writes into the object
      // passed to it.
      InitializePropertyHolderInfo(s_propertyHolderInfo);
    }

    //--------------------------------------------------------------------------
    /// <summary>
    ///   Static class initializer -- call once at session startup.  Extra
    ///   calls after the first have no effect.
    /// </summary>
    //--------------------------------------------------------------------------
    public static void InitializeClass()
    {
    }

    //--------------------------------------------------------------------------
    /// <summary>
    ///   Initialize the IsmPropertyHolderInfo for this class.
    /// </summary>
    //--------------------------------------------------------------------------
    protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
    {
      // Base sub-object properties are registered first, so this type's metadata holds them as
      // well as the ones added below.
      IsmSubObject.InitializePropertyHolderInfo(info);

      // Index is Readable only, so it has no public setter and is written only through
      // ForceSetProperty in InitializeReferences.
      info.AddEcIntProperty("Index", Api.V1, Api.V5, PropertyEditability.Readable);
      // Every property here is registered for Api.V1 through Api.V5, which matches the three
      // versioned wrapper blocks at the end of the class.
      info.AddEcBoolProperty("MirrorShapeAboutYAxis", Api.V1, Api.V5, PropertyEditability.Editable);
      info.AddEcGeometryProperty("Offset", Api.V1, Api.V5, typeof(IsmPoint2D), PropertyGeometryType.Point2D, PropertyCoordinateSystem.None, PropertyEditability.Editable, "L");
      info.AddEcEnumProperty("PlacementPoint", Api.V1, Api.V5, typeof(IsmSectionPlacementPoint), PropertyEditability.Editable);
      info.AddEcDoubleProperty("Rotation", Api.V1, Api.V5, PropertyEditability.Editable, "PA");
      // The component's section is an optional forward reference; an unset Section is still
      // reported by StandardsCheck.
      info.AddForwardReferenceProperty("Section", Api.V1, Api.V5, typeof(IsmConstantSection), PropertyEditability.Editable, ReferenceRequirement.Optional);

      // Initialize the relationships to the built-up section
      info.AddForwardReferenceProperty("BuiltUpSection", Api.V1, Api.V5, typeof(IsmBuiltUpSection), PropertyEditability.Readable, ReferenceRequirement.Required);
    }
    #endregion

    /// <summary>
    /// Initial constructor made from EC instance -- this is the private constructor used when
    /// constructing objects from returned results in the EC instance query system.
    /// </summary>
    public IsmBuiltUpSectionComponent(IECInstance ecInstance, IsmModel ismModel)
        : base(ecInstance, ismModel)
    {
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    ///   Return the <see cref="IsmPropertyHolderInfo"/> for this type of object.
    /// </summary>
    //---------------------------------------------------------------------------------------
    protected override IsmPropertyHolderInfo PropertyHolderInfo()
    {
      // Returns the shared static metadata, so every instance sees the same property definitions.
      return s_propertyHolderInfo;
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    ///   Initialize references -- this is called (only in processor-side decorators) after
    ///   an object is created. Static references defined as part of an object must be
    ///   initialized.
    /// </summary>
    /// <param name="references"></param>
    //---------------------------------------------------------------------------------------
    public override void InitializeReferences(object[] references)
    {
      // The references array must hold the parent built-up section at position 0 and the index at
      // position 1; an entry of the wrong type makes the cast throw.
      IsmBuiltUpSection builtUpSection = (IsmBuiltUpSection)references[0];
      // BuiltUpSection is registered Readable and has no setter, so ForceSetProperty is the only
      // way this code assigns it.
      ForceSetProperty("BuiltUpSection", builtUpSection);

      // Unboxing to int throws if this entry is null or not a boxed int.
      int index = (int) references[1];
      ForceSetProperty("Index", index);
    }

    /// <seealso cref="Bentley.Structural.Ism.Api_3_0.IIsmObject.HasRequiredRelationships"/>
    public override bool HasRequiredRelationships
    {
      get
      {
        // Only the parent reference counts here, matching BuiltUpSection being the one reference
        // registered as Required; Section is optional and not checked.
        return BuiltUpSection != null;
      }
    }

    /// <seealso cref="Bentley.Structural.Ism.Api_3_0.IIsmObject.ChangeManagementUiTag"/>
    public override string ChangeManagementUiTag(UiTagLength tagLength)
    {
      // The tag is built from the component name plus, when present, the short tag of its section.
      List<string> tags = new List<string>();

      tags.Add(Name);

      // With no section assigned, the tag holds only the name.
      if (Section != null)
        tags.Add(Section.ChangeManagementUiTagOrUserTypeName(UiTagLength.Short));

      // Both entries are passed as a list so BuildUiTagFromTagList can combine them for the
      // requested length.
      return BuildUiTagFromTagList(tags, tagLength);
    }

    //---------------------------------------------------------------------------------------
    /// <summary>
    ///   Assign an object to a sub-structure.
    /// </summary>
    //---------------------------------------------------------------------------------------
    public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
    {
      // Do superclass work.
      base.AssignToSubStructure(ismSubStructure);

      // After the base assignment, the current Section, which may be null, is passed to the
      // two-argument overload so the referenced section is assigned to the same sub-structure.
      AssignToSubStructure(ismSubStructure, Section);
    }

    //---------------------------------------------------------------------------------------
    public void SectionGeometryChanged()
    {
      // A change in the referenced section's geometry is handled the same way as a change to this
      // component's own placement properties.
      ComponentGeometryChanged();
    }

    //---------------------------------------------------------------------------------------
    protected void ComponentGeometryChanged()
    {
      // This is the geometry of the section changing.
        IsmBuiltUpSection builtUpSection = BuiltUpSection;
      // The parent is read once into a local; before InitializeReferences has set it, it is null
      // and the notification is dropped.
      if (builtUpSection != null)
        builtUpSection.ComponentGeometryChanged();
    }

    /// <summary>
    /// PropertyChanged - this triggers logic to recalculate the section geometry if relevant
    /// properties have changed.
    /// </summary>
    public override void PropertyChanged(IsmPropertyInfo info, object oldValue, object newValue, int changeIndex)
    {
      // First let superclass do its thing.
      base.PropertyChanged(info, oldValue, newValue, changeIndex);

      // The base class handles the change first; then only the five properties that affect the
      // shape or placement of the component notify the parent.
      switch (info.Name)
      {
        // Index and BuiltUpSection are not listed, so setting them in InitializeReferences does
        // not call ComponentGeometryChanged from here.
        case "MirrorShapeAboutYAxis":
        case "Offset":
        case "PlacementPoint":
        case "Rotation":
        case "Section":
          ComponentGeometryChanged();
          break;
      }
    }
    #endregion

    #region Standards checker support

    /// <seealso cref="Bentley.Structural.Ism.Api_3_0.IIsmObject.StandardsCheck"/>
    public override void StandardsCheck(IsmStandardsCheckResults checkResults)
    {
      // Base checks run first, then each of the five editable properties is reported separately if
      // it is null.
      base.StandardsCheck(checkResults);

      // Each check has its own key, so a result can be traced to the property that is unset.
      checkResults.CheckNonNull("MirrorShapeAboutYAxis.Required",this, MirrorShapeAboutYAxis, "MirrorShapeAboutYAxis must be set.");
      checkResults.CheckNonNull("Offset.Required",this, Offset, "Offset must be set.");
      checkResults.CheckNonNull("PlacementPoint.Required", this, PlacementPoint, "PlacementPoint must be set.");
      checkResults.CheckNonNull("Rotation.Required",this, Rotation, "Rotation must be set.");
      checkResults.CheckNonNull("Section.Required",this, Section, "Section must be set.");
    }
    #endregion

    #region Typed property interface

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get/ BuiltUpSection.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public IsmBuiltUpSection BuiltUpSection
    {
      get
      {
        // Returns null until InitializeReferences has set the parent.
        return (IsmBuiltUpSection)GetProperty("BuiltUpSection");
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get/ Index.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public int Index
    {
      get
      {
        // The stored value is read as a nullable int so that an unset index can be told apart.
        int? result = (int?) GetProperty("Index");
        // An unset index reads as 0, so a component with no stored index looks the same as the one
        // at index 0.
        return result ?? 0;
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get/Set MirrorShapeAboutYAxis.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public bool? MirrorShapeAboutYAxis
    {
      get
      {
        // Null means the mirroring flag is unset, which StandardsCheck reports; it is not treated
        // as false.
        return (bool?)GetProperty("MirrorShapeAboutYAxis");
      }
      set
      {
        // Setting this calls PropertyChanged, which asks the parent to recompute geometry.
        SetProperty("MirrorShapeAboutYAxis", value);
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get/Set Offset.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public IsmPoint2D Offset
    {
      get
      {
        return (IsmPoint2D)GetProperty("Offset");
      }
      set
      {
        // Any change here, including setting null, goes through PropertyChanged and tells the
        // parent its geometry changed.
        SetProperty("Offset", value);
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get/Set PlacementPoint.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public IsmSectionPlacementPoint? PlacementPoint
    {
      get
      {
        return (IsmSectionPlacementPoint?)GetProperty("PlacementPoint");
      }
      set
      {
        // Null leaves the placement point unset; StandardsCheck reports that case.
        SetProperty("PlacementPoint", value);
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get/Set Rotation.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public double? Rotation
    {
      get
      {
        return (double?)GetProperty("Rotation");
      }
      set
      {
        // Null leaves the rotation unset; StandardsCheck reports that case.
        SetProperty("Rotation", value);
      }
    }

    //-------------------------------------------------------------------------------------
    /// <summary>
    /// Get/Set Section.
    /// </summary>
    //-------------------------------------------------------------------------------------
    public IsmConstantSection Section
    {
      get
      {
        return (IsmConstantSection)GetProperty("Section");
      }
      set
      {
        // Changing the section triggers the parent geometry update through PropertyChanged.
        SetProperty("Section", value);
      }
    }
    #endregion

    #region Versioned interface wrappers

    /// <summary>
    /// Each version block forwards to the typed properties above, so all API versions share one
    /// stored value; BuiltUpSection, Index, MirrorShapeAboutYAxis and Rotation pass through
    /// unchanged, while the Offset, PlacementPoint and Section values go through SC.
    /// </summary>
    Api_3_0.IIsmBuiltUpSection Api_3_0.IIsmBuiltUpSectionComponent.BuiltUpSection { get {return BuiltUpSection;} }
    int Api_3_0.IIsmBuiltUpSectionComponent.Index { get {return Index;} }
    bool? Api_3_0.IIsmBuiltUpSectionComponent.MirrorShapeAboutYAxis { get {return MirrorShapeAboutYAxis;} set {MirrorShapeAboutYAxis = value;} }
    Api_3_0.IIsmPoint2D Api_3_0.IIsmBuiltUpSectionComponent.Offset { get {return Offset;} set {Offset = SC.Cast(value);} }
    /// <summary>
    /// The getter uses Cast3 here, Cast4 in the version 4 block and Cast5 in the version 5 block,
    /// one for each version's enum type, while every setter uses SC.Cast.
    /// </summary>
    Api_3_0.IsmSectionPlacementPoint? Api_3_0.IIsmBuiltUpSectionComponent.PlacementPoint { get {return SC.Cast3(PlacementPoint);} set {PlacementPoint = SC.Cast(value);} }
    double? Api_3_0.IIsmBuiltUpSectionComponent.Rotation { get {return Rotation;} set {Rotation = value;} }
    Api_3_0.IIsmConstantSection Api_3_0.IIsmBuiltUpSectionComponent.Section { get {return Section;} set {Section = SC.Cast(value);} }

    Api_4_0.IIsmBuiltUpSection Api_4_0.IIsmBuiltUpSectionComponent.BuiltUpSection { get {return BuiltUpSection;} }
    int Api_4_0.IIsmBuiltUpSectionComponent.Index { get {return Index;} }
    bool? Api_4_0.IIsmBuiltUpSectionComponent.MirrorShapeAboutYAxis { get {return MirrorShapeAboutYAxis;} set {MirrorShapeAboutYAxis = value;} }
    Api_4_0.IIsmPoint2D Api_4_0.IIsmBuiltUpSectionComponent.Offset { get {return Offset;} set {Offset = SC.Cast(value);} }
    Api_4_0.IsmSectionPlacementPoint? Api_4_0.IIsmBuiltUpSectionComponent.PlacementPoint { get {return SC.Cast4(PlacementPoint);} set {PlacementPoint = SC.Cast(value);} }
    double? Api_4_0.IIsmBuiltUpSectionComponent.Rotation { get {return Rotation;} set {Rotation = value;} }
    Api_4_0.IIsmConstantSection Api_4_0.IIsmBuiltUpSectionComponent.Section { get {return Section;} set {Section = SC.Cast(value);} }

    /// <summary>
    /// Setters in this block call the same typed setters, so a change made through any version
    /// raises PropertyChanged and the geometry update.
    /// </summary>
    Api_5_0.IIsmBuiltUpSection Api_5_0.IIsmBuiltUpSectionComponent.BuiltUpSection { get {return BuiltUpSection;} }
    int Api_5_0.IIsmBuiltUpSectionComponent.Index { get {return Index;} }
    bool? Api_5_0.IIsmBuiltUpSectionComponent.MirrorShapeAboutYAxis { get {return MirrorShapeAboutYAxis;} set {MirrorShapeAboutYAxis = value;} }
    Api_5_0.IIsmPoint2D Api_5_0.IIsmBuiltUpSectionComponent.Offset { get {return Offset;} set {Offset = SC.Cast(value);} }
    Api_5_0.IsmSectionPlacementPoint? Api_5_0.IIsmBuiltUpSectionComponent.PlacementPoint { get {return SC.Cast5(PlacementPoint);} set {PlacementPoint = SC.Cast(value);} }
    double? Api_5_0.IIsmBuiltUpSectionComponent.Rotation { get {return Rotation;} set {Rotation = value;} }
    Api_5_0.IIsmConstantSection Api_5_0.IIsmBuiltUpSectionComponent.Section { get {return Section;} set {Section = SC.Cast(value);} }
    #endregion
  }
}
