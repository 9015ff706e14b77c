/*
 * Handles EC instances for the modeler API. ClearOPMSData resets the identity and audit properties
 * of an instance and gives it a fresh GUID. The query helpers send ECQuery objects through
 * ExecuteQuery over the shared Connection and resolve classes from
 * BMECInstanceManager.Instance.Schema. Lock and modifiability checks get native model and element
 * references from the instance and ask the native layer about them. Tagged instances are kept in
 * BMDataStorage under "TDS___" keys, and released-tag records under "RTS___" keys. Active pipeline
 * and segment are read from the m_pipeLine and m_segment fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Bentley.Building.Mechanical.Components;
using Bentley.Collections;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.GeometryNET;
using Bentley.Interop.MicroStationDGN;
using Bentley.Plant.CommonTools;
using Bentley.PlantBIMECPlugin;

namespace Bentley.OpenPlant.Modeler.Api;

public partial class BMECApi : IDisposable
{
  /// <summary>
  /// Each listed property is nulled and then removed from the instance, so later reads find no
  /// stored value; CreatedBy and CreateTime are then looked up again and refilled with the current
  /// user and time.
  /// </summary>
  public void ClearOPMSData(IECInstance instance)
  {
    // The DO_NOT_SET_GUID flag in ExtendedData is used once: when it is present the GUID is kept
    // and the flag is removed, so a second call on the same instance clears the GUID and writes a
    // new one.
    if (!((IReadAndRemoveNamedValues<object>) instance.ExtendedData).ContainsKey("DO_NOT_SET_GUID"))
    {
      IECPropertyValue propertyValue = instance.GetPropertyValue("GUID");
      if (null != propertyValue)
      {
        propertyValue.SetToNull();
        instance.RemoveValue(propertyValue);
      }
      // A new GUID is written only when the class defines a GUID property; otherwise the instance
      // is left with no GUID value.
      if (instance.ClassDefinition["GUID"] != null)
      {
        string guid = Guid.NewGuid().ToString();
        instance["GUID"].StringValue = guid;
      }
    }
    else
      ((IReadAndRemoveNamedValues<object>) instance.ExtendedData).Remove("DO_NOT_SET_GUID");
    IECPropertyValue propertyValue1 = instance.GetPropertyValue("EC_InstanceID");
    if (null != propertyValue1)
    {
      propertyValue1.SetToNull();
      instance.RemoveValue(propertyValue1);
    }
    IECPropertyValue propertyValue2 = instance.GetPropertyValue("Geometry");
    if (null != propertyValue2)
    {
      propertyValue2.SetToNull();
      instance.RemoveValue(propertyValue2);
    }
    IECPropertyValue propertyValue3 = instance.GetPropertyValue("DESIGN_STATUS");
    if (null != propertyValue3)
    {
      propertyValue3.SetToNull();
      instance.RemoveValue(propertyValue3);
    }
    IECPropertyValue propertyValue4 = instance.GetPropertyValue("OPMS_CHECKOUT_STATUS");
    if (null != propertyValue4)
    {
      propertyValue4.SetToNull();
      instance.RemoveValue(propertyValue4);
    }
    IECPropertyValue propertyValue5 = instance.GetPropertyValue("OPMS_CREATE_ID");
    if (null != propertyValue5)
    {
      propertyValue5.SetToNull();
      instance.RemoveValue(propertyValue5);
    }
    IECPropertyValue propertyValue6 = instance.GetPropertyValue("OPMS_DELETE_ID");
    if (null != propertyValue6)
    {
      propertyValue6.SetToNull();
      instance.RemoveValue(propertyValue6);
    }
    IECPropertyValue propertyValue7 = instance.GetPropertyValue("OPMS_MODIFY_ID");
    if (null != propertyValue7)
    {
      propertyValue7.SetToNull();
      instance.RemoveValue(propertyValue7);
    }
    IECPropertyValue propertyValue8 = instance.GetPropertyValue("OPMS_OPERATION_ID");
    if (null != propertyValue8)
    {
      propertyValue8.SetToNull();
      instance.RemoveValue(propertyValue8);
    }
    IECPropertyValue propertyValue9 = instance.GetPropertyValue("OPMS_REFERENCED_ELEMENT");
    if (null != propertyValue9)
    {
      propertyValue9.SetToNull();
      instance.RemoveValue(propertyValue9);
    }
    IECPropertyValue propertyValue10 = instance.GetPropertyValue("FUNC_INST_ID");
    if (null != propertyValue10)
    {
      propertyValue10.SetToNull();
      instance.RemoveValue(propertyValue10);
    }
    IECPropertyValue propertyValue11 = instance.GetPropertyValue("ModifiedBy");
    if (null != propertyValue11)
    {
      propertyValue11.SetToNull();
      instance.RemoveValue(propertyValue11);
    }
    IECPropertyValue propertyValue12 = instance.GetPropertyValue("ModifyTime");
    if (null != propertyValue12)
    {
      propertyValue12.SetToNull();
      instance.RemoveValue(propertyValue12);
    }
    IECPropertyValue propertyValue13 = instance.GetPropertyValue("CreatedBy");
    if (null != propertyValue13)
    {
      propertyValue13.SetToNull();
      instance.RemoveValue(propertyValue13);
    }
    // USERNAME may be unset, in which case GetEnvironmentVariable returns null and that null is
    // assigned.
    IECPropertyValue propertyValue14 = instance.FindPropertyValue("CreatedBy", true, false, false);
    if (null != propertyValue14)
      propertyValue14.StringValue = Environment.GetEnvironmentVariable("USERNAME");
    IECPropertyValue propertyValue15 = instance.GetPropertyValue("CreateTime");
    if (null != propertyValue15)
    {
      propertyValue15.SetToNull();
      instance.RemoveValue(propertyValue15);
    }
    IECPropertyValue propertyValue16 = instance.FindPropertyValue("CreateTime", true, false, false);
    if (null == propertyValue16)
      return;
    // Local time from DateTime.Now is stored, not UTC.
    DateTime now = DateTime.Now;
    propertyValue16.NativeValue = now;
  }

  /// <summary>
  /// Matches the GUID property of PLANT_BASE_OBJECT by equality and returns only the first result.
  /// It returns null when the class or property is absent, when nothing matches, or when any
  /// exception is logged.
  /// </summary>
  public IECInstance FindInstanceUsingGuid(string strGuid)
  {
    try
    {
      IECClass @class = BMECInstanceManager.Instance.Schema.GetClass("PLANT_BASE_OBJECT");
      if (null == @class)
        return null;
      IECProperty ecProperty = @class["GUID"];
      if (null == ecProperty)
        return null;
      ECQuery query = new ECQuery();
      query.WhereClause.Add(new PropertyExpression(RelationalOperator.EQ, ecProperty, strGuid));
      query.SelectClause.SelectAllProperties = true;
      // Related instances one level deep are added to the selection, so the returned instance
      // carries them.
      QueryHelper.SelectAllRelatedInstances(query, BMECInstanceManager.Instance.Schema, true, 1);
      IECInstance iecInstance = null;
      IExtendedParameters ep = Bentley.Collections.ExtendedParameters.Create();
      using (QueryResults queryResults = ExecuteQuery(Connection, query, -1, ep))
      {
        if (queryResults.Count > 0)
          iecInstance = queryResults.GetElement(0);
      }
      return iecInstance;
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "FindInstanceUsingGuid");
      return null;
    }
  }

  /// <summary>
  /// Equality is by InstanceId alone. A handle with no instance gives false, and a null instance
  /// throws inside the try and is also reported as false.
  /// </summary>
  public bool CompareIECInstanceAndIntElemHandle(IECInstance instance, long intElementHandle)
  {
    try
    {
      IECInstance ecInstance = IECInstanceFromElemHandle(intElementHandle);
      return null != ecInstance && ecInstance.InstanceId == instance.InstanceId;
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "CompareIECInstanceAndIntElemHandle");
      return false;
    }
  }

  /// <summary>
  /// Any failure while resolving the native references is logged and reported as not locked.
  /// </summary>
  public unsafe bool CheckInstanceLocked(IECInstance instance)
  {
    try
    {
      Bentley.DgnPlatform.DgnModelRef* modelRef;
      ElementRefBase* elementRef;
      string modelName = null;
      Instance.GetElementRefInfo(out modelRef, out elementRef, out modelName, instance);
      return Module1.mdlElementRef_isEffectivelyLocked(modelRef, elementRef, true);
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "IsInstanceLocked");
      return false;
    }
  }

  /// <summary>
  /// Three checks run in order, and the first that fails returns false: the model must be the
  /// active model, must not be read-only, and the element must not be effectively locked.
  /// Exceptions are logged and also give false.
  /// </summary>
  public unsafe bool IsInstanceModifiable(IECInstance instance)
  {
    try
    {
      Bentley.DgnPlatform.DgnModelRef* modelRef = null;
      ElementRefBase* elementRef = null;
      string modelName = null;
      Instance.GetElementRefInfo(out modelRef, out elementRef, out modelName, instance);
      if (!Module1.mdlModelRef_isActiveModel(modelRef))
        return false;
      if (Module1.mdlModelRef_isReadOnly(modelRef))
        return false;
      return !Module1.mdlElementRef_isEffectivelyLocked(modelRef, elementRef, true);
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "IsInstanceModifiable");
      return false;
    }
  }

  /// <summary>
  /// Returns instances keyed by InstanceId, and an empty table when the class name is not in the
  /// schema. A repeated InstanceId makes Hashtable.Add throw; the catch logs it and returns the
  /// entries added so far.
  /// </summary>
  public Hashtable GetClassInstances(string className, bool isPolyMorphic)
  {
    Hashtable hashtable = new Hashtable();
    try
    {
      IECClass ecClass = BMECInstanceManager.Instance.Schema[className];
      if (null == ecClass)
        return hashtable;
      ECQuery query = new ECQuery();
      query.AddSearchClass(ecClass, isPolyMorphic);
      query.SelectClause.SelectAllProperties = true;
      IExtendedParameters extendedParams = Bentley.Collections.ExtendedParameters.Create();
      // Only the "Bentley.DgnECPlugin3" provider is queried.
      ProviderFilter.SetIn(extendedParams, new ProviderFilter(true, new List<string> {
        "Bentley.DgnECPlugin3"
      }));
      using (QueryResults queryResults = ExecuteQuery(Connection, query, -1, extendedParams))
      {
        queryResults.ContainerQuery.SelectClause.SelectedRelatedInstances.Clear();
        for (int index = 0; index < queryResults.Count; ++index)
        {
          IECInstance element = queryResults.GetElement(index);
          if (element != null)
            hashtable.Add(element.InstanceId, element);
        }
      }
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "GetClassInstances");
    }
    return hashtable;
  }

  /// <summary>
  /// Non-polymorphic form: instances of subclasses are not returned.
  /// </summary>
  public Hashtable GetClassInstances(string className) => GetClassInstances(className, false);

  /// <summary>
  /// Same query as GetClassInstances, but keyed by the GUID string. Instances whose GUID is missing
  /// or null are skipped, and when two share a GUID the first one returned is kept.
  /// </summary>
  public Hashtable GetClassInstancesByGuid(string className, bool isPolymorphic)
  {
    Hashtable hashtable = new Hashtable();
    try
    {
      IECClass ecClass = BMECInstanceManager.Instance.Schema[className];
      if (null == ecClass)
        return hashtable;
      ECQuery query = new ECQuery();
      query.AddSearchClass(ecClass, isPolymorphic);
      query.SelectClause.SelectAllProperties = true;
      IExtendedParameters extendedParams = Bentley.Collections.ExtendedParameters.Create();
      ProviderFilter.SetIn(extendedParams, new ProviderFilter(true, new List<string> {
        "Bentley.DgnECPlugin3"
      }));
      using (QueryResults queryResults = ExecuteQuery(Connection, query, -1, extendedParams))
      {
        queryResults.ContainerQuery.SelectClause.SelectedRelatedInstances.Clear();
        for (int index = 0; index < queryResults.Count; ++index)
        {
          IECInstance element = queryResults.GetElement(index);
          if (element != null)
          {
            IECPropertyValue propertyValue = element.GetPropertyValue("GUID");
            if (null != propertyValue && !propertyValue.IsNull && !hashtable.ContainsKey(propertyValue.StringValue))
              hashtable.Add(propertyValue.StringValue, element);
          }
        }
      }
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "GetClassInstancesByGuid");
    }
    return hashtable;
  }

  /// <summary>
  /// The value passed on is the reciprocal of the active UORs per millimetre; with 1000 UORs per mm
  /// it is 0.001.
  /// </summary>
  public unsafe IECInstance FindPortInstanceAtPoint(IECInstance componentInstance, DPoint3d* pPoint)
  {
    double uorsPerMM = 1.0 / UnitUtility.GetActiveUorsPerMM();
    return FindPortInstanceAtPoint(componentInstance, pPoint, uorsPerMM);
  }

  /// <summary>
  /// Returns null for null args and after a logged exception, and otherwise a new list copied from
  /// GetRelatedInstances.
  /// </summary>
  public List<IECInstance> FindRelatedInstances(RelatedInstanceArgs args)
  {
    if (null == args)
      return null;
    try
    {
      // A Backward direction means the given instance is treated as the source end.
      bool isSourceInstance = args.Direction == RelatedInstanceDirection.Backward;
      return new List<IECInstance>(GetRelatedInstances(args.Instance, args.RelationshipName, args.ClassName, isSourceInstance, true, true));
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "FindRelatedInstances");
      return null;
    }
  }

  /// <summary>
  /// Only an instance with a persistent id that is also an IDgnECInstance reaches the native check;
  /// every other case, including null, returns false.
  /// </summary>
  public unsafe bool IsECInstanceReferencedOut(IECInstance inst)
  {
    if (null != inst && IsPersistentId(inst.InstanceId))
    {
      IDgnECInstance dgnECInstance = inst as IDgnECInstance;
      if (dgnECInstance == null)
        return false;
      IntPtr nativeElementRef = dgnECInstance.Element.GetNativeElementRef();
      ElementRefBase* elementRef = (ElementRefBase*) nativeElementRef.ToPointer();
      IntPtr nativeDgnModelRef = dgnECInstance.Element.GetNativeDgnModelRef();
      Bentley.DgnPlatform.DgnModelRef* modelRef = (Bentley.DgnPlatform.DgnModelRef*) nativeDgnModelRef.ToPointer();
      return Module1.native_IsReferencedOut(elementRef, modelRef);
    }
    return false;
  }

  /// <summary>
  /// Round shapes use width as MAIN_DIAMETER and ignore depth. Every other shape is searched as an
  /// oval coupling using width and depth. The first spec match is returned, and null when there are
  /// no matches or an exception is logged.
  /// </summary>
  public IECInstance GetCouplingInstance(
    string specName,
    double width,
    double depth,
    BMdEndShape shape,
    string joinType)
  {
    Hashtable criteria = new Hashtable();
    try
    {
      BMECInstanceManager instance = BMECInstanceManager.Instance;
      IECClass ecClass;
      if (BMdEndShape.ROUND == shape)
      {
        criteria.Add("MAIN_DIAMETER", width);
        criteria.Add("COMPONENT_SHAPE", "ROUND");
        ecClass = instance.Schema["HVAC_ROUND_COUPLING"];
      }
      else
      {
        criteria.Add("MAIN_WIDTH", width);
        criteria.Add("MAIN_HEIGHT", depth);
        criteria.Add("COMPONENT_SHAPE", "OVAL");
        ecClass = instance.Schema["HVAC_OVAL_COUPLING"];
      }
      // An empty joinType adds no JOINTYPE criterion, so couplings of any join type can match.
      if ("" != joinType)
        criteria.Add("JOINTYPE", joinType);
      ECInstanceList ecInstanceList = RunSpecQuery(ecClass, criteria, specName, false, "");
      return null != ecInstanceList && 0 != ecInstanceList.Count ? ecInstanceList[0] : null;
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "GetCouplingInstance");
      return null;
    }
  }

  /// <summary>
  /// pageSize is applied only together with extended parameters; with a null ep the default query
  /// settings are used and pageSize is ignored.
  /// </summary>
  public QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery qry, int pageSize, IExtendedParameters ep)
  {
    if (null != ep)
    {
      ECQuerySettings querySettings = new ECQuerySettings(pageSize, ep);
      return PersistenceServiceFactory.GetService().ExecuteQuery(connection, qry, querySettings);
    }
    return PersistenceServiceFactory.GetService().ExecuteQuery(connection, qry);
  }

  public QueryResults ExecuteQuery(ECQuery qry, int pageSize, IExtendedParameters ep) => ExecuteQuery(Connection, qry, pageSize, ep);

  public IECInstance GetActivePipeline() => m_pipeLine;

  public IECInstance GetActiveSegment() => m_segment;

  /// <summary>
  /// Stores the reference as given, with no check, so null clears the active segment.
  /// </summary>
  public void SetActiveSegment(IECInstance segment) => m_segment = segment;

  /// <summary>
  /// Loads the preferences assembly by name, gets the dialog object from the static GetInstance,
  /// and calls GetInstanceFromTable on it with the network system and the pipeline name. There is
  /// no catch, so a failed load or lookup propagates to the caller.
  /// </summary>
  public IECInstance GetPipelineInstance(string pipelineName)
  {
    Assembly assembly = Assembly.Load("Bentley.Plant.StandardPreferences");
    return (IECInstance) assembly.GetType("Bentley.Plant.StandardPreferences.DlgStandardPreference").GetMethod("GetInstanceFromTable").Invoke(assembly.GetType("Bentley.Plant.StandardPreferences.DlgStandardPreference").GetMethod("GetInstance").Invoke(null, null), new object[2]
    {
      NetworkSysInfo.NetworkSystem,
      pipelineName
    });
  }

  /// <summary>
  /// Only instances whose business key is reserved are stored. The key is "TDS___" plus the key
  /// value, so "P-101" is stored as "TDS___P-101", and the value is the binary-serialized instance
  /// in Base64.
  /// </summary>
  public bool AddToTagDataStore(IECInstance inst)
  {
    if (BusinessKeyUtility.HasBusinessKey(inst) && BusinessKeyUtility.IsReserved(inst))
    {
      string key = "TDS___" + BusinessKeyUtility.GetValue(inst);
      string serializedInstance = Convert.ToBase64String(new ECInstanceBinaryWriter().SerializeInstance(inst));
      return BMDataStorage.GetInstance().AddKeyValuePair(key, serializedInstance, false);
    }
    return false;
  }

  /// <summary>
  /// Accepts a tag with or without the "TDS___" prefix. When bReleaseTag is set the business key is
  /// released before the entry is removed, so a failed release keeps the entry and returns false.
  /// </summary>
  public bool RemoveFromTagDataStore(string strTag, bool bReleaseTag)
  {
    if (!strTag.StartsWith("TDS___"))
      strTag = "TDS___" + strTag;
    if (!BMDataStorage.GetInstance().ContainsKey(strTag))
      return false;
    if (bReleaseTag)
    {
      IECInstance fromTagDataStore = GetFromTagDataStore(strTag);
      if (null == fromTagDataStore)
        return false;
      BusinessKeyStatus businessKeyStatus = BusinessKeyUtility.Release(fromTagDataStore);
      // ERROR_NO_BUSINESS_KEY counts as success, so an instance with nothing to release is still
      // removed; any other non-success status stops the removal.
      if (BusinessKeyStatus.SUCCESS != ((BusinessKeyStatus.ERROR_NO_BUSINESS_KEY == businessKeyStatus) ? BusinessKeyStatus.SUCCESS : businessKeyStatus))
        return false;
    }
    BMDataStorage.GetInstance().RemoveKeyValuePair(strTag);
    return true;
  }

  /// <summary>
  /// Adds the "TDS___" prefix when the tag lacks it, so both forms of a tag find the same entry.
  /// </summary>
  public bool ContainsTagInTagDataStore(string strTag)
  {
    if (!strTag.StartsWith("TDS___"))
      strTag = "TDS___" + strTag;
    return BMDataStorage.GetInstance().ContainsKey(strTag);
  }

  /// <summary>
  /// Only keys with the "TDS___" prefix are removed, so "RTS___" entries remain. The result of each
  /// removal is ignored, and an entry whose release fails stays in storage.
  /// </summary>
  public void ClearTagDataStore(bool bReleaseTags)
  {
    IList<string> allKeys = BMDataStorage.GetInstance().GetAllKeys(false);
    if (0 == allKeys.Count)
      return;
    foreach (string key in allKeys)
    {
      if (key.StartsWith("TDS___"))
        RemoveFromTagDataStore(key, bReleaseTags);
    }
  }

  /// <summary>
  /// Needs a business key but, unlike AddToTagDataStore, not a reserved one. The entry maps
  /// "RTS___" plus the InstanceId to the class name.
  /// </summary>
  public bool AddToTagReleasedList(IECInstance inst)
  {
    if (!BusinessKeyUtility.HasBusinessKey(inst))
      return false;
    string key = "RTS___" + inst.InstanceId;
    return BMDataStorage.GetInstance().AddKeyValuePair(key, inst.ClassDefinition.Name, false);
  }

  public void ShowInfoMessage(string message, string detailedMessage) => SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Info, message, detailedMessage);

  /// <summary>
  /// Follows this object's port at the point to the port connected to it, then to that port's
  /// component. The component is wrapped in a new BMECObject before the component and port
  /// instances are disposed. Returns null when any step finds nothing or an exception is logged.
  /// </summary>
  public unsafe BMECObject GetConnectedObjectAtPoint(BMECObject bmEcObject, DPoint3d* pPoint)
  {
    try
    {
      BMECApi instance = Instance;
      Port portAtPoint = bmEcObject.GetPortAtPoint(pPoint);
      if (null == portAtPoint)
        return null;
      IECInstance connectedPort = instance.FindConnectedPort(portAtPoint.Instance);
      IECInstance componentInstance = null != connectedPort ? instance.GetComponentInstance(connectedPort) : null;
      BMECObject connectedObjectAtPoint = null;
      if (null != componentInstance)
      {
        connectedObjectAtPoint = new BMECObject(componentInstance);
        if (componentInstance is IDisposable disposable)
          disposable.Dispose();
      }
      if (connectedPort is IDisposable disposable1)
        disposable1.Dispose();
      return connectedObjectAtPoint;
    }
    catch (Exception ex)
    {
      Log.Exception(ex, "GetConnectedObjectAtPoint");
    }
    return null;
  }

  /// <summary>
  /// An instance counts as a PSDS component when its class belongs to the schema named "ams".
  /// </summary>
  public bool IsPSDSComponent(IECInstance ecInstance) => ecInstance.ClassDefinition.Schema.Name == "ams";

  /// <summary>
  /// With a PDX_STATE value, the result is true only for the three listed states; an empty or
  /// non-string value gives false.
  /// </summary>
  public bool IsPDSComponent(IECInstance ecInstance)
  {
    IECPropertyValue propertyValue = ecInstance.GetPropertyValue("PDX_STATE");
    string pdxState = null;
    if (null == propertyValue)
    {
      // An instance with no PDX_STATE is a PDS component only if it is a PORT whose
      // DEVICE_HAS_PORT relationship has a source that is itself a PDS component, checked
      // recursively.
      if (InstanceDefinedAsClass(ecInstance, "PORT", true))
      {
        foreach (IECRelationshipInstance relationshipInstance in FindAllInformationOnInstance(ecInstance).GetRelationshipInstances())
        {
          if (InstanceDefinedAsClass(relationshipInstance, "DEVICE_HAS_PORT", true) && IsPDSComponent(relationshipInstance.Source))
            return true;
        }
      }
      return false;
    }
    if (propertyValue.TryGetStringValue(out pdxState) && 0 != pdxState.Length)
    {
      string[] pdxStates = new string[3]
      {
        "PDX_ORIGINAL",
        "PDX_UPGRADE_ERROR",
        "PDX_UPGRADED"
      };
      for (int index = 0; index < pdxStates.Length; ++index)
      {
        if (pdxStates[index] == pdxState)
          return true;
      }
      return false;
    }
    return false;
  }

  public void RebuildGuidCache() { }

  public void ClearUndoBuffer() => Module1.mdlUndo_setActive(true);

  /// <summary>
  /// Pairs with EndUndoGroup; the grouping itself is done by the native undo calls.
  /// </summary>
  public void StartUndoGroup() => Module1.mdlUndo_startGroup();

  public void EndUndoGroup() => Module1.mdlUndo_endGroup();

  /// <summary>
  /// A null class or an empty class name gives false before the hierarchy is searched.
  /// </summary>
  public bool InstanceDefinedAsClass(IECClass instanceClass, string className, bool checkBaseClasses)
  {
    return null != instanceClass && !string.IsNullOrEmpty(className) && ClassDefinedInParentHierarchy(instanceClass, className, checkBaseClasses);
  }

  /// <summary>
  /// Reads ClassDefinition directly, so a null instance throws rather than returning false.
  /// </summary>
  public bool InstanceDefinedAsClass(IECInstance instance, string className, bool checkBaseClasses)
  {
    IECClass ecClass = instance.ClassDefinition;
    return null != ecClass && !string.IsNullOrEmpty(className) && ClassDefinedInParentHierarchy(ecClass, className, checkBaseClasses);
  }

  public bool IsGraphicalAreaInstance(IECInstance instance) => null != instance && IsGraphicalAreaClass(instance.ClassDefinition);

  /// <summary>
  /// True only for classes derived from the schema's VOLUME class that IsGraphical also accepts.
  /// </summary>
  public bool IsGraphicalAreaClass(IECClass ecClass)
  {
    if (null == ecClass)
      return false;
    BMECInstanceManager instance = BMECInstanceManager.Instance;
    return ecClass.Is(instance.Schema["VOLUME"]) && IsGraphical(ecClass);
  }

  /// <summary>
  /// A class with a CREATION_ATTRIBUTE is graphical when its CLASS_NAME has a value other than
  /// "nongraphical" in any letter case; a missing or null CLASS_NAME gives false. Without the
  /// attribute, only INTELLIGENT_LINE is graphical.
  /// </summary>
  public bool IsGraphical(IECClass ecClass)
  {
    bool isGraphical = false;
    if (null == ecClass)
      return false;
    IECInstance customAttributes = ecClass.GetCustomAttributes("CREATION_ATTRIBUTE");
    if (null != customAttributes)
    {
      IECPropertyValue propertyValue = customAttributes.FindPropertyValue("CLASS_NAME", true, false, false);
      if (null != propertyValue && !propertyValue.IsNull && propertyValue.StringValue.ToLower() != "nongraphical")
        isGraphical = true;
    }
    else
    {
      switch (ecClass.Name)
      {
        case "INTELLIGENT_LINE":
          isGraphical = true;
          break;
      }
    }
    return isGraphical;
  }
}
