/*
 * Adapts a Bentley ISM API 5.0 section object to this assembly's own IIsmSection, IIsmObject and
 * IIsmPropertyHolder interfaces by holding one wrapped reference and forwarding every member call
 * to it. Plain values such as strings, booleans and the object type pass straight through. API
 * objects that come back, such as the model, the shadow object, property info and lists, are
 * wrapped in new adapter instances on each call. Adapter arguments go the other way: their
 * GetInterface result is what reaches the API. The wrapped reference is the only state the class
 * keeps, so each read asks the API object at call time.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
  [ComVisible(false)]
  public class CIIsmSection: ITypeCast, IIsmSection, IIsmObject, IIsmPropertyHolder
  {
    /// <summary>
    /// The one wrapped API section. The constructor sets it, and GetInterface, GetOriginalObject
    /// and both explicit GetInterface implementations return it unchanged.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmSection mIIsmSection;
    /// <summary>
    /// Stores the given reference without checking it. A null argument is accepted here and only
    /// shows up as a NullReferenceException in the first member that dereferences it.
    /// </summary>
    public CIIsmSection(Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection)
    {
      mIIsmSection = IIsmSection;
    }
    IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
    {
      get
      {
        // The API property is read twice, once for this test and once for the wrap. A new
        // CIList_IIsmCurveMember_ is built on every get, so two reads never return the same
        // reference, while null from the API stays null.
        if (mIIsmSection.UsedByCurveMembers != null)
        {
          return new CIList_IIsmCurveMember_((mIIsmSection.UsedByCurveMembers));
        }
        else
        {
          return null;
        }
      }
    }

    public bool IncludesMaterial
    {
      get
      {
        return mIIsmSection.IncludesMaterial;
      }
    }
    public string Id
    {
      get
      {
        // Members the API section gets from its object interface are reached through an explicit
        // cast to the Bentley IIsmObject. The same cast is repeated for every IIsmObject member
        // below.
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).Id;
      }
    }
    public string ShortId
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).ShortId;
      }
    }
    public bool IsValid
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).IsValid;
      }
    }
    IIsmModel IIsmObject.Model
    {
      get
      {
        // A null model is returned as null rather than wrapped, so callers can test the result
        // directly. Otherwise each call creates a new CIIsmModel around the API model.
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).Model == null)
        {
          return null;
        }
        else
        {
          return new CIIsmModel((((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).Model));
        }
      }
    }

    IsmObjectType IIsmObject.IsmType
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).IsmType;
      }
    }

    public string Name
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).Name;
      }
      // The assigned name goes straight to the API object, with no validation or change tracking
      // in this adapter.
      set
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).Name = value;
      }
    }
    public bool IsSubObject
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).IsSubObject;
      }
    }
    IIsmObject IIsmObject.ShadowObject
    {
      get
      {
        // Follows the same null-or-wrap rule as Model, but the result is a general CIIsmObject
        // adapter, not a section adapter.
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).ShadowObject == null)
        {
          return null;
        }
        else
        {
          return new CIIsmObject((((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).ShadowObject));
        }
      }
    }

    IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).AssignedToSubStructures != null)
        {
          return new CIList_IIsmSubStructure_((((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).AssignedToSubStructures));
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Gives typed access to the wrapped API section for code that must call the API directly. Like
    /// the class itself, it is hidden from COM.
    /// </summary>
    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmSection GetInterface()
    {
      return mIIsmSection;
    }


    void IIsmObject.RemoveFromModel()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).RemoveFromModel();
    }
    string IIsmObject.ErrorReportingTag(bool longTag)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).ErrorReportingTag(longTag);
    }
    bool IIsmObject.CopyShadowProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).CopyShadowProperty(propertyName);
    }
    bool IIsmObject.CopyAllShadowProperties()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).CopyAllShadowProperties();
    }
    bool IIsmObject.SupportsCommand(string command)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).SupportsCommand(command);
    }
    object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
    {
      // The parameter array is unwrapped to its API form before the call, so parameters must not
      // be null. The result is returned as the API gives it, not wrapped.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).Command(command, parameters.GetInterface());
    }
    bool IIsmObject.EquivalentTo(IIsmObject otherObject)
    {
      // otherObject must be non-null because its GetInterface is called. The comparison itself is
      // done by the API on the two unwrapped objects.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).EquivalentTo(otherObject.GetInterface());
    }
    string IIsmObject.DifferencesFrom(IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).DifferencesFrom(otherObject.GetInterface());
    }
    IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
    {
      // skipChecks is unwrapped and cast to IEnumerable<string>, and the cast throws
      // InvalidCastException if the unwrapped object is not that type. The API result is wrapped
      // in a new CIList_IIsmStandardsError_ without a null test.
      return new CIList_IIsmStandardsError_((((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).StandardsCheck(((System.Collections.Generic.IEnumerable<string>) skipChecks.GetInterface()))));
    }
    void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).AssignToSubStructure(subStructure.GetInterface());
    }
    void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSection).RemoveFromSubStructure(subStructure.GetInterface());
    }
    object IIsmPropertyHolder.GetProperty(string propertyName)
    {
      // Property values cross as plain object, so whatever the API returns is handed back
      // unconverted. From here on, members cast to the API's property-holder interface instead of
      // its object interface.
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).GetProperty(propertyName);
    }
    object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).GetPropertyOrDefault(propertyName, defaultValue);
    }
    void IIsmPropertyHolder.SetProperty(string propertyName, object value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).SetProperty(propertyName, value);
    }
    bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).IsPropertySupported(propertyName);
    }
    bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).IsPropertyDefined(propertyName);
    }
    void IIsmPropertyHolder.ClearProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).ClearProperty(propertyName);
    }
    IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
    {
      // The API result is kept in a local so the API is queried only once. Null passes through,
      // and anything else is wrapped in a new CIIsmPropertyInfo.
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo gotValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).GetPropertyInfo(propertyName);
      if (gotValue == null)
      {
        return null;
      }
      else
      {
        return new CIIsmPropertyInfo(gotValue);
      }
    }

    WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
    {
      // Each of the three name-list methods wraps the API's list in a new WellaNor.CIList_string_
      // on every call, with no null test.
      return new WellaNor.CIList_string_((((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).SupportedProperties()));
    }
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
    {
      return new WellaNor.CIList_string_((((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).DefinedProperties()));
    }
    string IIsmPropertyHolder.GetUserValueString(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).GetUserValueString(propertyName);
    }
    void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).SetUserValueString(propertyName, userValue);
    }
    string IIsmPropertyHolder.GetCustomProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).GetCustomProperty(propertyName);
    }
    void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).SetCustomProperty(propertyName, value);
    }
    void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).ClearCustomProperty(propertyName);
    }
    void IIsmPropertyHolder.ClearAllCustomProperties()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).ClearAllCustomProperties();
    }
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
    {
      return new WellaNor.CIList_string_((((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).DefinedCustomProperties()));
    }
    /// <summary>
    /// propertiesToKeep is unwrapped with GetInterface, so it must be non-null.
    /// </summary>
    void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSection).ClearCustomPropertiesExcept((propertiesToKeep.GetInterface()));
    }
    /// <summary>
    /// All three GetInterface variants return the same wrapped reference, typed for the interface
    /// asked for. No cast is needed because the API section type converts implicitly to both the
    /// API object and property-holder interfaces.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
    {
      return mIIsmSection;
    }

    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
    {
      return mIIsmSection;
    }

    /// <summary>
    /// Returns the same reference as GetInterface, typed only as object.
    /// </summary>
    [ComVisible(false)]
    public Object GetOriginalObject()
    {
      return mIIsmSection;
    }
  }
}
