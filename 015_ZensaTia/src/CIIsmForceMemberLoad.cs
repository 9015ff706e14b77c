/*
 * Wraps an ISM API force member load object so that it can be used through this namespace's
 * IIsmForceMemberLoad interface and the interfaces that interface inherits. The UseProjectedScale
 * wrapper is built once, in the constructor, and reused. Every other member forwards to the one
 * object held in mIIsmForceMemberLoad. Scalar values and raw Object results pass straight through.
 * Object results are wrapped in a new matching wrapper on each call, or come back as null when the
 * API returns null. Wrapper arguments are unwrapped with GetInterface() before they are passed
 * down, and the several GetInterface implementations and GetOriginalObject all hand back the same
 * wrapped object.
 */
using System;
using WellaNor;
using System.Runtime.InteropServices;

namespace ZensaTia
{
  [ComVisible(false)]
  public class CIIsmForceMemberLoad : ITypeCast, IIsmForceMemberLoad
  {
    /// <summary>
    /// The wrapped API object is assigned only in the constructor and never replaced, so every
    /// member of this wrapper reads and writes the same underlying load.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad mIIsmForceMemberLoad;
    /// <summary>
    /// Created once for each wrapper, around the same API object, so repeated reads of
    /// UseProjectedScale return this one instance rather than a new one.
    /// </summary>
    private CIIsmForceMemberLoad_UseProjectedScale mUseProjectedScale;
    /// <summary>
    /// This constructor does no null check of its own; the argument is stored as is and also handed
    /// to the UseProjectedScale wrapper.
    /// </summary>
    public CIIsmForceMemberLoad(Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad IIsmForceMemberLoad)
    {
      mIIsmForceMemberLoad=IIsmForceMemberLoad;
      mUseProjectedScale=new CIIsmForceMemberLoad_UseProjectedScale(IIsmForceMemberLoad);
    }

    public INullableBool UseProjectedScale
    {
      get { return mUseProjectedScale; }
    }

    IIsmSpanningMember IIsmMemberLoad.Member
    {
      get
      {
        // The API object is viewed through its member-load interface. A null member gives null;
        // otherwise each read builds a fresh CIIsmSpanningMember, so two reads give two distinct
        // wrapper instances.
        var temp =((Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad)mIIsmForceMemberLoad).Member;
        if (temp==null) return null;
        return new CIIsmSpanningMember(temp);
      }
    }

    IIsmLoadCase IIsmLoad.LoadCase
    {
      get
      {
        // Follows the same null-or-new-wrapper pattern as Member, here for the load case.
        var temp =((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmForceMemberLoad).LoadCase;
        if (temp==null) return null;
        return new CIIsmLoadCase(temp);
      }
    }

    public String Id
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).Id;
      }
    }

    public String ShortId
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).ShortId;
      }
    }

    public Boolean IsValid
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).IsValid;
      }
    }

    IIsmModel IIsmObject.Model
    {
      get
      {
        var temp =((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).Model;
        if (temp==null) return null;
        return new CIIsmModel(temp);
      }
    }

    IsmObjectType IIsmObject.IsmType
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).IsmType;
      }
    }

    public String Name
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).Name;
      }
      set
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).Name=value;
      }
    }

    public Boolean IsSubObject
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).IsSubObject;
      }
    }

    IIsmObject IIsmObject.ShadowObject
    {
      get
      {
        // The result is wrapped as the general CIIsmObject, not as a more specific wrapper,
        // whatever kind of object the API returns.
        var temp =((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).ShadowObject;
        if (temp==null) return null;
        return new CIIsmObject(temp);
      }
    }

    IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
    {
      get
      {
        // The null check is written the other way round from the other getters but gives the same
        // result: null passes through, and anything else is wrapped in a new list wrapper.
        var temp =((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).AssignedToSubStructures;
        if (temp!=null) return new CIList_IIsmSubStructure_(temp);
        return null;
      }
    }

    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad GetInterface()
    {
      // Returns the API object typed as the force member load interface; the explicit GetInterface
      // implementations further down return this same reference typed as each base interface.
      return mIIsmForceMemberLoad;
    }

    Boolean IIsmForceMemberLoad.CopyShadowId(Double tolerance)
    {
      // Called on the field with no cast, because CopyShadowId is reachable on the field's own
      // type; the tolerance goes through unchanged.
      return mIIsmForceMemberLoad.CopyShadowId(tolerance);
    }

    Boolean IIsmLoad.IsStaticLoad()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmForceMemberLoad).IsStaticLoad();
    }

    void IIsmObject.RemoveFromModel()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).RemoveFromModel();
    }

    String IIsmObject.ErrorReportingTag(Boolean longTag)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).ErrorReportingTag(longTag);
    }

    Boolean IIsmObject.CopyShadowProperty(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).CopyShadowProperty(propertyName);
    }

    Boolean IIsmObject.CopyAllShadowProperties()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).CopyAllShadowProperties();
    }

    Boolean IIsmObject.SupportsCommand(String command)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).SupportsCommand(command);
    }

    Object IIsmObject.Command(String command, Object_Array parameters)
    {
      // The parameters argument is unwrapped with GetInterface() before the call, and the API's
      // result comes back as a raw Object with no wrapping.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).Command(command,parameters.GetInterface());
    }

    Boolean IIsmObject.EquivalentTo(IIsmObject otherObject)
    {
      // The comparison is made between the two underlying API objects, so otherObject is unwrapped
      // first and the wrappers themselves are never compared.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).EquivalentTo(otherObject.GetInterface());
    }

    String IIsmObject.DifferencesFrom(IIsmObject otherObject)
    {
      // Like EquivalentTo, this unwraps otherObject and lets the API describe the differences
      // between the two underlying objects.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).DifferencesFrom(otherObject.GetInterface());
    }

    IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
    {
      // skipChecks is unwrapped and cast to IEnumerable<String>, and the cast throws
      // InvalidCastException if the unwrapped object is not that type. The result is always
      // wrapped in a new list wrapper, with no null check, unlike the getters above.
      return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).StandardsCheck((System.Collections.Generic.IEnumerable<String>)skipChecks.GetInterface()));
    }

    /// <summary>
    /// Both substructure methods pass the unwrapped substructure down, so the wrapper itself never
    /// reaches the API.
    /// </summary>
    void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).AssignToSubStructure(subStructure.GetInterface());
    }

    void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmForceMemberLoad).RemoveFromSubStructure(subStructure.GetInterface());
    }

    Object IIsmPropertyHolder.GetProperty(String propertyName)
    {
      // Property values come back as raw Objects from the API without being wrapped, unlike the
      // object-valued getters above.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).GetProperty(propertyName);
    }

    Object IIsmPropertyHolder.GetPropertyOrDefault(String propertyName, Object defaultValue)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).GetPropertyOrDefault(propertyName,defaultValue);
    }

    void IIsmPropertyHolder.SetProperty(String propertyName, Object value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).SetProperty(propertyName,value);
    }

    Boolean IIsmPropertyHolder.IsPropertySupported(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).IsPropertySupported(propertyName);
    }

    Boolean IIsmPropertyHolder.IsPropertyDefined(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).IsPropertyDefined(propertyName);
    }

    void IIsmPropertyHolder.ClearProperty(String propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).ClearProperty(propertyName);
    }

    IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(String propertyName)
    {
      // Uses the same null-or-new-wrapper pattern as the object getters.
      var temp =((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).GetPropertyInfo(propertyName);
      if (temp==null) return null;
      return new CIIsmPropertyInfo(temp);
    }

    IList_string_ IIsmPropertyHolder.SupportedProperties()
    {
      // Each call builds a new list wrapper around whatever the API returns, without a null check;
      // the two other name-list methods below do the same.
      return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).SupportedProperties());
    }

    IList_string_ IIsmPropertyHolder.DefinedProperties()
    {
      return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).DefinedProperties());
    }

    String IIsmPropertyHolder.GetUserValueString(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).GetUserValueString(propertyName);
    }

    void IIsmPropertyHolder.SetUserValueString(String propertyName, String userValue)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).SetUserValueString(propertyName,userValue);
    }

    String IIsmPropertyHolder.GetCustomProperty(String propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).GetCustomProperty(propertyName);
    }

    void IIsmPropertyHolder.SetCustomProperty(String propertyName, String value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).SetCustomProperty(propertyName,value);
    }

    void IIsmPropertyHolder.ClearCustomProperty(String propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).ClearCustomProperty(propertyName);
    }

    void IIsmPropertyHolder.ClearAllCustomProperties()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).ClearAllCustomProperties();
    }

    IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
    {
      return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).DefinedCustomProperties());
    }

    /// <summary>
    /// The wrapper list is unwrapped before the call, so the API receives its own list type.
    /// </summary>
    void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmForceMemberLoad).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }

    /// <summary>
    /// The GetInterface implementations from here on all return the same field, each typed as one
    /// base interface, so code holding the wrapper through any of those interfaces can reach the
    /// underlying API object.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad IIsmMemberLoad.GetInterface()
    {
      return mIIsmForceMemberLoad;
    }

    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmLoad IIsmLoad.GetInterface()
    {
      return mIIsmForceMemberLoad;
    }

    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
    {
      return mIIsmForceMemberLoad;
    }

    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
    {
      return mIIsmForceMemberLoad;
    }

    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
    {
      return mIIsmForceMemberLoad;
    }

    /// <summary>
    /// Gives back the wrapped API object as an untyped Object; it is the same reference that every
    /// GetInterface returns.
    /// </summary>
    [ComVisible(false)]
    public Object GetOriginalObject()
    {
      return mIIsmForceMemberLoad;
    }
  }
}
