/*
 * Adapts an Api_5_0 curve force member load to the ZensaTia load, object and property holder
 * interfaces, forwarding each member to one wrapped Api object. Force and moment properties are
 * read through new CIIsmPoint3D wrappers and written by unwrapping the given wrapper with
 * GetInterface. The curve location and related objects (member, load case, model, shadow object)
 * are wrapped the same way, with null results passed back as null. The only other state is a
 * UseProjectedScale helper built once in the constructor from the same Api object, so every read
 * of UseProjectedScale returns that one helper. The GetInterface methods all return the one
 * wrapped reference, typed for each interface.
 */
namespace ZensaTia
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIIsmCurveForceMemberLoad : ZensaTia.ITypeCast , ZensaTia.IIsmCurveForceMemberLoad
  {
    /// <summary>
    /// The wrapped Api load, assigned only in the constructor and also handed to the
    /// UseProjectedScale helper.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad mIIsmCurveForceMemberLoad;
    /// <summary>
    /// Created once per wrapper, so its identity is stable across reads, unlike the force, moment
    /// and location getters, which build a new wrapper on each access.
    /// </summary>
    private ZensaTia.CIIsmCurveForceMemberLoad_UseProjectedScale mUseProjectedScale;

    /// <summary>
    /// Both fields are derived from the same argument, and neither is null-tested here.
    /// </summary>
    public CIIsmCurveForceMemberLoad(Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad IIsmCurveForceMemberLoad)
    {
      mIIsmCurveForceMemberLoad = IIsmCurveForceMemberLoad;
      mUseProjectedScale = new ZensaTia.CIIsmCurveForceMemberLoad_UseProjectedScale(IIsmCurveForceMemberLoad);
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurveForceMemberLoad.Force0
    {
      get
      {
        // The Api Force0 getter runs twice per read, once for the null test and once to wrap; a
        // null force gives null, not an empty wrapper.
        if (mIIsmCurveForceMemberLoad.Force0 == null) {
          return null;
        }
        return new ZensaTia.CIIsmPoint3D(mIIsmCurveForceMemberLoad.Force0);
      }
      set
      {
        // The setter calls GetInterface on value, so assigning null throws NullReferenceException
        // instead of clearing the Api force; Force1, Moment0, Moment1 and Location behave the same
        // way.
        mIIsmCurveForceMemberLoad.Force0 = value.GetInterface();
      }
    }

    /// <summary>
    /// Force0, Force1, Moment0 and Moment1 are explicit implementations, reachable only through
    /// ZensaTia.IIsmCurveForceMemberLoad.
    /// </summary>
    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurveForceMemberLoad.Force1
    {
      get
      {
        if (mIIsmCurveForceMemberLoad.Force1 == null) {
          return null;
        }
        return new ZensaTia.CIIsmPoint3D(mIIsmCurveForceMemberLoad.Force1);
      }
      set
      {
        mIIsmCurveForceMemberLoad.Force1 = value.GetInterface();
      }
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurveForceMemberLoad.Moment0
    {
      get
      {
        if (mIIsmCurveForceMemberLoad.Moment0 == null) {
          return null;
        }
        return new ZensaTia.CIIsmPoint3D(mIIsmCurveForceMemberLoad.Moment0);
      }
      set
      {
        mIIsmCurveForceMemberLoad.Moment0 = value.GetInterface();
      }
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurveForceMemberLoad.Moment1
    {
      get
      {
        if (mIIsmCurveForceMemberLoad.Moment1 == null) {
          return null;
        }
        return new ZensaTia.CIIsmPoint3D(mIIsmCurveForceMemberLoad.Moment1);
      }
      set
      {
        mIIsmCurveForceMemberLoad.Moment1 = value.GetInterface();
      }
    }

    /// <summary>
    /// Location is wrapped as CIIsmCurve3D on read. Setting it needs a ZensaTia curve wrapper whose
    /// GetInterface yields the Api curve.
    /// </summary>
    ZensaTia.IIsmCurve3D ZensaTia.IIsmCurveForceMemberLoad.Location
    {
      get
      {
        if (mIIsmCurveForceMemberLoad.Location == null) {
          return null;
        }
        return new ZensaTia.CIIsmCurve3D(mIIsmCurveForceMemberLoad.Location);
      }
      set
      {
        mIIsmCurveForceMemberLoad.Location = value.GetInterface();
      }
    }

    /// <summary>
    /// This property has no setter and always returns the helper made in the constructor, typed as
    /// WellaNor.INullableBool.
    /// </summary>
    public WellaNor.INullableBool UseProjectedScale
    {
      get
      {
        return mUseProjectedScale;
      }
    }

    /// <summary>
    /// Reached through the Api member-load interface and wrapped as CIIsmSpanningMember, with null
    /// passed through.
    /// </summary>
    ZensaTia.IIsmSpanningMember ZensaTia.IIsmMemberLoad.Member
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad)mIIsmCurveForceMemberLoad).Member == null) {
          return null;
        }
        return new ZensaTia.CIIsmSpanningMember(((Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad)mIIsmCurveForceMemberLoad).Member);
      }
    }

    /// <summary>
    /// Comes from the Api load interface; each read builds a new CIIsmLoadCase.
    /// </summary>
    ZensaTia.IIsmLoadCase ZensaTia.IIsmLoad.LoadCase
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmCurveForceMemberLoad).LoadCase == null) {
          return null;
        }
        return new ZensaTia.CIIsmLoadCase(((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmCurveForceMemberLoad).LoadCase);
      }
    }

    /// <summary>
    /// Id, ShortId, IsValid and IsSubObject are plain values forwarded through the Api object
    /// interface without conversion.
    /// </summary>
    public string Id
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).Id;
      }
    }

    public string ShortId
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).ShortId;
      }
    }

    public bool IsValid
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).IsValid;
      }
    }

    ZensaTia.IIsmModel ZensaTia.IIsmObject.Model
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).Model == null) {
          return null;
        }
        return new ZensaTia.CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).Model);
      }
    }

    global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).IsmType;
      }
    }

    /// <summary>
    /// Name is the only IIsmObject property here with a setter; the value, null included, goes to
    /// the Api unchanged.
    /// </summary>
    public string Name
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).Name;
      }
      set
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).Name = value;
      }
    }

    public bool IsSubObject
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).IsSubObject;
      }
    }

    /// <summary>
    /// Wrapped as the general CIIsmObject, so the result exposes only IIsmObject members whatever
    /// the Api type of the shadow.
    /// </summary>
    ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).ShadowObject == null) {
          return null;
        }
        return new ZensaTia.CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).ShadowObject);
      }
    }

    /// <summary>
    /// Same null rule as the other getters with the test inverted: a non-null Api list gets a new
    /// CIList_IIsmSubStructure_ wrapper, otherwise null is returned.
    /// </summary>
    ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).AssignedToSubStructures != null) {
          return new ZensaTia.CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).AssignedToSubStructures);
        }
        return null;
      }
    }

    /// <summary>
    /// Typed as the Api curve force member load; the six explicit overloads further down return
    /// this same reference for the base interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad GetInterface()
    {
      return mIIsmCurveForceMemberLoad;
    }

    /// <summary>
    /// Both arguments are unwrapped before the call, so neither may be null.
    /// </summary>
    void ZensaTia.IIsmCurveForceMemberLoad.SetUniformForceAndMoment(ZensaTia.IIsmPoint3D force, ZensaTia.IIsmPoint3D moment)
    {
      mIIsmCurveForceMemberLoad.SetUniformForceAndMoment(force.GetInterface(), moment.GetInterface());
    }

    bool ZensaTia.IIsmCurveForceMemberLoad.IsUniformForceAndMoment()
    {
      return mIIsmCurveForceMemberLoad.IsUniformForceAndMoment();
    }

    /// <summary>
    /// tolerance is passed through, and the bool comes straight from the Api.
    /// </summary>
    bool ZensaTia.IIsmForceMemberLoad.CopyShadowId(double tolerance)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad)mIIsmCurveForceMemberLoad).CopyShadowId(tolerance);
    }

    bool ZensaTia.IIsmLoad.IsStaticLoad()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmCurveForceMemberLoad).IsStaticLoad();
    }

    /// <summary>
    /// Acts on the Api object only; this wrapper and its helper still hold that object afterwards,
    /// so later calls still reach it.
    /// </summary>
    void ZensaTia.IIsmObject.RemoveFromModel()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).RemoveFromModel();
    }

    string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).ErrorReportingTag(longTag);
    }

    /// <summary>
    /// CopyShadowProperty and CopyAllShadowProperties return the Api bool unchanged.
    /// </summary>
    bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).CopyShadowProperty(propertyName);
    }

    bool ZensaTia.IIsmObject.CopyAllShadowProperties()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).CopyAllShadowProperties();
    }

    /// <summary>
    /// This wrapper does not call SupportsCommand before Command runs; any such check is up to the
    /// caller.
    /// </summary>
    bool ZensaTia.IIsmObject.SupportsCommand(string command)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).SupportsCommand(command);
    }

    /// <summary>
    /// parameters is unwrapped with GetInterface, so it must not be null; the Api result is
    /// returned as a raw object, not wrapped.
    /// </summary>
    object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).Command(command, parameters.GetInterface());
    }

    /// <summary>
    /// otherObject is unwrapped, so EquivalentTo and DifferencesFrom judge the Api objects rather
    /// than the wrappers.
    /// </summary>
    bool ZensaTia.IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).EquivalentTo(otherObject.GetInterface());
    }

    string ZensaTia.IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).DifferencesFrom(otherObject.GetInterface());
    }

    /// <summary>
    /// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;; if its GetInterface returns
    /// something else, the cast throws InvalidCastException. The error list is wrapped without a
    /// null test.
    /// </summary>
    ZensaTia.IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
    {
      return new ZensaTia.CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
    }

    /// <summary>
    /// AssignToSubStructure and RemoveFromSubStructure both unwrap subStructure, so each needs a
    /// non-null wrapper.
    /// </summary>
    void ZensaTia.IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).AssignToSubStructure(subStructure.GetInterface());
    }

    void ZensaTia.IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveForceMemberLoad).RemoveFromSubStructure(subStructure.GetInterface());
    }

    /// <summary>
    /// Property names and values pass through unchanged; values come back as raw objects and are
    /// not wrapped.
    /// </summary>
    object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).GetProperty(propertyName);
    }

    object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).GetPropertyOrDefault(propertyName, defaultValue);
    }

    void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).SetProperty(propertyName, value);
    }

    bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).IsPropertySupported(propertyName);
    }

    bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).IsPropertyDefined(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).ClearProperty(propertyName);
    }

    /// <summary>
    /// The only property-holder call whose result is null-tested before being wrapped, here as
    /// CIIsmPropertyInfo.
    /// </summary>
    ZensaTia.IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).GetPropertyInfo(propertyName);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPropertyInfo(_result_objectRef);
    }

    /// <summary>
    /// SupportedProperties, DefinedProperties and DefinedCustomProperties wrap the Api list in a
    /// new WellaNor.CIList_string_ without a null test.
    /// </summary>
    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).SupportedProperties());
    }

    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).DefinedProperties());
    }

    string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).GetUserValueString(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).SetUserValueString(propertyName, userValue);
    }

    string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).GetCustomProperty(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).SetCustomProperty(propertyName, value);
    }

    void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).ClearCustomProperty(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).ClearAllCustomProperties();
    }

    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).DefinedCustomProperties());
    }

    /// <summary>
    /// propertiesToKeep is unwrapped, so a non-null list is required even when nothing is to be
    /// kept.
    /// </summary>
    void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveForceMemberLoad).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }

    /// <summary>
    /// No casts are needed in these overloads because the Api load converts implicitly to each base
    /// Api interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad ZensaTia.IIsmForceMemberLoad.GetInterface()
    {
      return mIIsmCurveForceMemberLoad;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad ZensaTia.IIsmMemberLoad.GetInterface()
    {
      return mIIsmCurveForceMemberLoad;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmLoad ZensaTia.IIsmLoad.GetInterface()
    {
      return mIIsmCurveForceMemberLoad;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSubObject ZensaTia.IIsmSubObject.GetInterface()
    {
      return mIIsmCurveForceMemberLoad;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
    {
      return mIIsmCurveForceMemberLoad;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
    {
      return mIIsmCurveForceMemberLoad;
    }

    /// <summary>
    /// Returns the same wrapped reference as every GetInterface, typed as object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject()
    {
      return mIIsmCurveForceMemberLoad;
    }
  }
}
