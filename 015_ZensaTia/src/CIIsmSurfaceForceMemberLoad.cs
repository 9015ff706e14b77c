/*
 * Wraps an ISM API (Api_5_0) surface force member load in the ZensaTia interface family: one API
 * object is held, and every call or property access is passed on to it. When a read returns an API
 * object, it is wrapped in a new ZensaTia adapter such as CIIsmPoint3D, CIIsmCurve3D or
 * CIIsmLoadCase, and a null API value comes back as null. Values going in travel the other way,
 * unwrapped through each wrapper's GetInterface. Members inherited from base interfaces cast the
 * stored object to the matching API interface first. The only other state is the UseProjectedScale
 * adapter, built once over the same object.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
  /// <summary>
  /// The ComVisible(false) attribute keeps this class out of COM type export, so COM clients cannot
  /// see it.
  /// </summary>
  [ComVisible(false)]
  public class CIIsmSurfaceForceMemberLoad : ITypeCast, IIsmSurfaceForceMemberLoad
  {
    /// <summary>
    /// This is the single API object behind the wrapper. It is assigned only in the constructor,
    /// and every member below reads from it or writes to it.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad mIIsmSurfaceForceMemberLoad;

    /// <summary>
    /// The constructor does no null check. A null argument is stored as it is, and the first member
    /// that touches it will throw.
    /// </summary>
    public CIIsmSurfaceForceMemberLoad(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad IIsmSurfaceForceMemberLoad)
    {
      mIIsmSurfaceForceMemberLoad = IIsmSurfaceForceMemberLoad;
      // The UseProjectedScale adapter is built here over the same API object. Creating it once
      // means later reads of UseProjectedScale share one instance.
      mUseProjectedScale = new CIIsmSurfaceForceMemberLoad_UseProjectedScale(IIsmSurfaceForceMemberLoad);
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Force0
    {
      // Only the interface-typed view exposes this getter and setter, because the property is
      // implemented explicitly; code holding a CIIsmSurfaceForceMemberLoad must cast to
      // IIsmSurfaceForceMemberLoad first.
      get
        {
          // The underlying Force0 is read twice, once for the null test and once to wrap it. Each
          // call builds a new CIIsmPoint3D, so two reads give wrappers that are not
          // reference-equal even when they share an API point.
          return mIIsmSurfaceForceMemberLoad.Force0 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.Force0);
        }
      // The setter stores the unwrapped API point, not the wrapper. A later read therefore returns
      // a different wrapper object than the one that was assigned.
      set
        {
          // Here value is unwrapped directly with no null test, so the null mapping in the getter
          // has no mirror in this setter.
          mIIsmSurfaceForceMemberLoad.Force0 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Force1
    {
      get
        {
          // Force1 follows the same pattern as Force0: read twice, a null API value maps to null,
          // and otherwise a new point wrapper is made on each call.
          return mIIsmSurfaceForceMemberLoad.Force1 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.Force1);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.Force1 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Force2
    {
      get
        {
          // Force2 uses the same null-to-null mapping and builds a new wrapper on every read.
          return mIIsmSurfaceForceMemberLoad.Force2 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.Force2);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.Force2 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Moment0
    {
      get
        {
          // The moment properties work like the force properties; each read wraps the API point in
          // a new CIIsmPoint3D.
          return mIIsmSurfaceForceMemberLoad.Moment0 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.Moment0);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.Moment0 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Moment1
    {
      get
        {
          return mIIsmSurfaceForceMemberLoad.Moment1 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.Moment1);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.Moment1 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Moment2
    {
      get
        {
          return mIIsmSurfaceForceMemberLoad.Moment2 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.Moment2);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.Moment2 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.ReferencePoint0
    {
      get
        {
          // The reference point properties repeat the same wrap-on-read pattern, and a missing API
          // point comes back as null.
          return mIIsmSurfaceForceMemberLoad.ReferencePoint0 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.ReferencePoint0);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.ReferencePoint0 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.ReferencePoint1
    {
      get
        {
          return mIIsmSurfaceForceMemberLoad.ReferencePoint1 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.ReferencePoint1);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.ReferencePoint1 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.ReferencePoint2
    {
      get
        {
          return mIIsmSurfaceForceMemberLoad.ReferencePoint2 == null ? null : new CIIsmPoint3D(mIIsmSurfaceForceMemberLoad.ReferencePoint2);
        }
      set
        {
          mIIsmSurfaceForceMemberLoad.ReferencePoint2 = value.GetInterface();
        }
    }

    /// <inheritdoc/>
    IIsmCurve3D IIsmSurfaceForceMemberLoad.Location
    {
      get
        {
          // Location is wrapped in a CIIsmCurve3D instead of a point wrapper. A new wrapper is
          // made per read, and null maps to null.
          return mIIsmSurfaceForceMemberLoad.Location == null ? null : new CIIsmCurve3D(mIIsmSurfaceForceMemberLoad.Location);
        }
      set
        {
          // The curve is unwrapped through its own GetInterface before it is stored on the API
          // object.
          mIIsmSurfaceForceMemberLoad.Location = value.GetInterface();
        }
    }

    /// <summary>
    /// This field is declared after the constructor that fills it, which C# allows. It is never
    /// reassigned, so the adapter lasts as long as this wrapper.
    /// </summary>
    private CIIsmSurfaceForceMemberLoad_UseProjectedScale mUseProjectedScale;
    /// <inheritdoc/>
    public WellaNor.INullableBool UseProjectedScale
    {
      // Unlike the other properties, this getter does not create a new wrapper. It returns the
      // cached adapter, so repeated reads give the same object, and the property has no setter.
      get
      {
        return mUseProjectedScale;
      }
    }

    /// <inheritdoc/>
    IIsmSpanningMember IIsmMemberLoad.Member
    {
      get
        {
          // Member is declared on the member-load base interface, so the stored object is cast to
          // the API IIsmMemberLoad before the read. The cast is done twice, once for the null test
          // and once to wrap the result in a CIIsmSpanningMember.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad) mIIsmSurfaceForceMemberLoad).Member == null ? null : new CIIsmSpanningMember(((Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad) mIIsmSurfaceForceMemberLoad).Member);
        }
    }

    /// <inheritdoc/>
    IIsmLoadCase IIsmLoad.LoadCase
    {
      get
        {
          // LoadCase is reached through the API IIsmLoad interface, and a non-null result is
          // wrapped in a new CIIsmLoadCase.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmLoad) mIIsmSurfaceForceMemberLoad).LoadCase == null ? null : new CIIsmLoadCase(((Bentley.Structural.Ism.Api_5_0.IIsmLoad) mIIsmSurfaceForceMemberLoad).LoadCase);
        }
    }

    /// <inheritdoc/>
    public String Id
    {
      get
        {
          // Plain values such as strings and bools need no adapter, so Id is returned exactly as
          // the API object gives it.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).Id;
        }
    }

    /// <inheritdoc/>
    public String ShortId
    {
      get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).ShortId;
        }
    }

    /// <inheritdoc/>
    public bool IsValid
    {
      get
        {
          // IsValid passes the API flag through without change.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).IsValid;
        }
    }

    /// <inheritdoc/>
    IIsmModel IIsmObject.Model
    {
      get
        {
          // The owning model is wrapped in a CIIsmModel on every read, and a null model maps to
          // null.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).Model == null ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).Model);
        }
    }

    /// <inheritdoc/>
    IsmObjectType IIsmObject.IsmType
    {
      get
        {
          // The enum value is returned without conversion. This works because IsmObjectType here
          // is the same type the API property returns.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).IsmType;
        }
    }

    /// <inheritdoc/>
    public String Name
    {
      get
        {
          // Name is a public, read-write pass-through. Both the get and the set go through the API
          // IIsmObject cast, so whatever value rules apply come from the API.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).Name;
        }
      set
        {
          ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).Name = value;
        }
    }

    /// <inheritdoc/>
    public bool IsSubObject
    {
      get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).IsSubObject;
        }
    }

    /// <inheritdoc/>
    IIsmObject IIsmObject.ShadowObject
    {
      get
        {
          // ShadowObject is wrapped as a generic CIIsmObject, not as a surface force member load.
          // Callers get only the IIsmObject view of the shadow.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).ShadowObject == null ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).ShadowObject);
        }
    }

    /// <inheritdoc/>
    IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
    {
      get
        {
          // A non-null sub-structure list is wrapped in a CIList_IIsmSubStructure_ adapter, which
          // is made fresh on each read.
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).AssignedToSubStructures);
        }
    }

    /// <inheritdoc/>
    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad GetInterface()
    {
      // GetInterface returns the stored API object itself, not a copy. Changes made through it are
      // seen through this wrapper too.
      return mIIsmSurfaceForceMemberLoad;
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Force(int index)
    {
      // The index goes to the API unchecked, so the API decides which range is valid. A null
      // result maps to null; otherwise the point is wrapped.
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = mIIsmSurfaceForceMemberLoad.Force(index);
      return returnValue == null ? null : new CIIsmPoint3D(returnValue);
    }

    /// <inheritdoc/>
    void IIsmSurfaceForceMemberLoad.SetForce(int index, IIsmPoint3D force)
    {
      // The force is unwrapped before it is handed to the API, and no null test is made on it
      // here.
      mIIsmSurfaceForceMemberLoad.SetForce(index, force.GetInterface());
    }

    /// <inheritdoc/>
    void IIsmSurfaceForceMemberLoad.SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment)
    {
      // Both points are unwrapped in argument order, force first and then moment, and passed
      // together in a single API call.
      mIIsmSurfaceForceMemberLoad.SetUniformForceAndMoment(force.GetInterface(), moment.GetInterface());
    }

    /// <inheritdoc/>
    bool IIsmSurfaceForceMemberLoad.IsUniformForceAndMoment()
    {
      // The bool result is whatever the API reports, returned unchanged.
      return mIIsmSurfaceForceMemberLoad.IsUniformForceAndMoment();
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.Moment(int index)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = mIIsmSurfaceForceMemberLoad.Moment(index);
      return returnValue == null ? null : new CIIsmPoint3D(returnValue);
    }

    /// <inheritdoc/>
    void IIsmSurfaceForceMemberLoad.SetMoment(int index, IIsmPoint3D moment)
    {
      mIIsmSurfaceForceMemberLoad.SetMoment(index, moment.GetInterface());
    }

    /// <inheritdoc/>
    IIsmPoint3D IIsmSurfaceForceMemberLoad.ReferencePoint(int index)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = mIIsmSurfaceForceMemberLoad.ReferencePoint(index);
      return returnValue == null ? null : new CIIsmPoint3D(returnValue);
    }

    /// <inheritdoc/>
    void IIsmSurfaceForceMemberLoad.SetReferencePoint(int index, IIsmPoint3D referencePoint)
    {
      mIIsmSurfaceForceMemberLoad.SetReferencePoint(index, referencePoint.GetInterface());
    }

    /// <inheritdoc/>
    bool IIsmSurfaceForceMemberLoad.SetReferencePointsAndAdjustLoads(IIsmPoint3D newPoint0, IIsmPoint3D newPoint1, IIsmPoint3D newPoint2)
    {
      // The three new points are unwrapped in order 0, 1, 2, and the API's bool result is returned
      // as it is. Load values are adjusted entirely on the API side.
      return mIIsmSurfaceForceMemberLoad.SetReferencePointsAndAdjustLoads(newPoint0.GetInterface(), newPoint1.GetInterface(), newPoint2.GetInterface());
    }

    /// <inheritdoc/>
    bool IIsmSurfaceForceMemberLoad.CopyCompatibleShadowReferencePointsAndAdjustAll()
    {
      // This method takes no arguments; the shadow-based copy and adjustment happen entirely
      // within the API, and the bool result is passed back.
      return mIIsmSurfaceForceMemberLoad.CopyCompatibleShadowReferencePointsAndAdjustAll();
    }

    /// <inheritdoc/>
    bool IIsmForceMemberLoad.CopyShadowId(double tolerance)
    {
      // CopyShadowId is declared on the force-member-load base interface, so the stored object is
      // cast to the API IIsmForceMemberLoad. The tolerance goes through unchanged.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad) mIIsmSurfaceForceMemberLoad).CopyShadowId(tolerance);
    }

    /// <inheritdoc/>
    bool IIsmLoad.IsStaticLoad()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmLoad) mIIsmSurfaceForceMemberLoad).IsStaticLoad();
    }

    /// <inheritdoc/>
    void IIsmObject.RemoveFromModel()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).RemoveFromModel();
    }

    /// <inheritdoc/>
    String IIsmObject.ErrorReportingTag(bool longTag)
    {
      // The longTag flag is passed straight through, and the API builds the tag string.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).ErrorReportingTag(longTag);
    }

    /// <inheritdoc/>
    bool IIsmObject.CopyShadowProperty(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).CopyShadowProperty(propertyName);
    }

    /// <inheritdoc/>
    bool IIsmObject.CopyAllShadowProperties()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).CopyAllShadowProperties();
    }

    /// <inheritdoc/>
    bool IIsmObject.SupportsCommand(String command)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).SupportsCommand(command);
    }

    /// <inheritdoc/>
    object IIsmObject.Command(String command, WellaNor.Object_Array parameters)
    {
      // The parameter array is unwrapped for the API, but the result is returned as a raw object.
      // If the API returns one of its own objects, it comes back without a ZensaTia wrapper.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).Command(command, parameters.GetInterface());
    }

    /// <inheritdoc/>
    bool IIsmObject.EquivalentTo(IIsmObject otherObject)
    {
      // The other object is unwrapped through its IIsmObject.GetInterface, so the comparison is
      // made between the API objects, whatever wrappers sit around them.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).EquivalentTo(otherObject.GetInterface());
    }

    /// <inheritdoc/>
    String IIsmObject.DifferencesFrom(IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).DifferencesFrom(otherObject.GetInterface());
    }

    /// <inheritdoc/>
    IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
    {
      // The skip list is unwrapped, and the error list from the API is wrapped in a new
      // CIList_IIsmStandardsError_ on each call, with no null mapping.
      return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).StandardsCheck(skipChecks.GetInterface()));
    }

    /// <inheritdoc/>
    void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).AssignToSubStructure(subStructure.GetInterface());
    }

    /// <inheritdoc/>
    void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSurfaceForceMemberLoad).RemoveFromSubStructure(subStructure.GetInterface());
    }

    /// <inheritdoc/>
    object IIsmPropertyHolder.GetProperty(String propertyName)
    {
      // The property value is returned as a raw object with no wrapping, so any API object in it
      // stays in API form.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).GetProperty(propertyName);
    }

    /// <inheritdoc/>
    object IIsmPropertyHolder.GetPropertyOrDefault(String propertyName, object defaultValue)
    {
      // Both the default value and the result pass through untouched, and the API decides when the
      // default is used.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).GetPropertyOrDefault(propertyName, defaultValue);
    }

    /// <inheritdoc/>
    void IIsmPropertyHolder.SetProperty(String propertyName, object value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).SetProperty(propertyName, value);
    }

    /// <inheritdoc/>
    bool IIsmPropertyHolder.IsPropertySupported(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).IsPropertySupported(propertyName);
    }

    /// <inheritdoc/>
    bool IIsmPropertyHolder.IsPropertyDefined(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).IsPropertyDefined(propertyName);
    }

    /// <inheritdoc/>
    void IIsmPropertyHolder.ClearProperty(String propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).ClearProperty(propertyName);
    }

    /// <inheritdoc/>
    IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(String propertyName)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).GetPropertyInfo(propertyName);
      // Property info gets the usual treatment: null maps to null, and anything else is wrapped in
      // a new CIIsmPropertyInfo.
      return returnValue == null ? null : new CIIsmPropertyInfo(returnValue);
    }

    /// <inheritdoc/>
    WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
    {
      // The API's string list is wrapped in a new CIList_string_ adapter every time this is
      // called.
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).SupportedProperties());
    }

    /// <inheritdoc/>
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).DefinedProperties());
    }

    /// <inheritdoc/>
    String IIsmPropertyHolder.GetUserValueString(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).GetUserValueString(propertyName);
    }

    /// <inheritdoc/>
    void IIsmPropertyHolder.SetUserValueString(String propertyName, String userValue)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).SetUserValueString(propertyName, userValue);
    }

    /// <inheritdoc/>
    String IIsmPropertyHolder.GetCustomProperty(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).GetCustomProperty(propertyName);
    }

    /// <inheritdoc/>
    void IIsmPropertyHolder.SetCustomProperty(String propertyName, String value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).SetCustomProperty(propertyName, value);
    }

    /// <inheritdoc/>
    void IIsmPropertyHolder.ClearCustomProperty(String propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).ClearCustomProperty(propertyName);
    }

    /// <inheritdoc/>
    void IIsmPropertyHolder.ClearAllCustomProperties()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).ClearAllCustomProperties();
    }

    /// <inheritdoc/>
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
    {
      // The list of defined custom properties is wrapped the same way, in a fresh CIList_string_
      // per call.
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).DefinedCustomProperties());
    }

    /// <inheritdoc/>
    void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSurfaceForceMemberLoad).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }

    /// <summary>
    /// Each interface in the inherited chain has its own explicit GetInterface. All of them return
    /// the same stored object, typed as the matching API interface, so code holding any ZensaTia
    /// base interface can unwrap to the API object.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad IIsmForceMemberLoad.GetInterface()
    {
      return mIIsmSurfaceForceMemberLoad;
    }

    /// <summary>
    /// Here the stored object is returned typed as the API member-load interface.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad IIsmMemberLoad.GetInterface()
    {
      return mIIsmSurfaceForceMemberLoad;
    }

    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmLoad IIsmLoad.GetInterface()
    {
      return mIIsmSurfaceForceMemberLoad;
    }

    /// <summary>
    /// The sub-object view is unwrapped here, again returning the same stored object.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
    {
      return mIIsmSurfaceForceMemberLoad;
    }

    /// <summary>
    /// This overload is the one used when another wrapper passes this object to EquivalentTo or
    /// DifferencesFrom.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
    {
      return mIIsmSurfaceForceMemberLoad;
    }

    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
    {
      return mIIsmSurfaceForceMemberLoad;
    }

    /// <inheritdoc/>
    [ComVisible(false)]
    public object GetOriginalObject()
    {
      // GetOriginalObject returns the same API object as the GetInterface overloads, but typed as
      // object for callers that do not reference the API types.
      return mIIsmSurfaceForceMemberLoad;
    }
  }
}
