/*
 * Provides the static helpers behind schedule linking: native element-scan and named-group
 * callbacks that fill an ElementAgenda, change-tracking checks for schedule tables, and EC
 * repository queries that gather related instances and build cached property-value lookups. The
 * native callbacks receive their agenda (or, for elementGathererCallBack, a level value and an
 * agenda) through the untyped userArg/arg pointer, so the caller must pass a matching layout.
 * collectAllRelatedInstances recurses over Holding and Embedding relationships, and a shared
 * dictionary stops any instance from being visited twice. The remaining helpers parse and escape
 * strings and resolve a rules-file path from configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Bentley;
using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ScheduleLinker;

internal partial class Module1 : Bentley.MicroStation.ScheduleLinkerNativeModule
  {
  private const int SHARED_CELL_ELM = 35;

  [return: MarshalAs (UnmanagedType.U1)]
  internal static unsafe bool isScheduleCreatedOrDeleted (ChangeTrackKind change, IntPtr newPtr, IntPtr oldPtr)
    {
    // Modify and other change kinds return false at once, so only whole-element creation or
    // removal is examined.
    if (change != ChangeTrackKind.Delete && change != ChangeTrackKind.Add)
      {
      return false;
      }
    msElementDescr* newDescr = (msElementDescr*) newPtr.ToPointer ();
    msElementDescr* oldDescr = (msElementDescr*) oldPtr.ToPointer ();
    // A delete leaves only the old descriptor and an add only the new one; the one present is
    // tested, and if both or neither are present the result is false.
    if (null == newDescr && null != oldDescr)
      {
      return 1 == mdlSchedule_isValidScheduleTable (oldDescr);
      }
    if (null != newDescr && null == oldDescr)
      {
      return 1 == mdlSchedule_isValidScheduleTable (newDescr);
      }
    return false;
    }

  internal static unsafe ulong GetElementRefId (IElementRef* e)
    {
    // Reads the 8 bytes at byte offset 16 of the element union as the id; the offset depends on
    // the native element layout.
    return *(ulong*) ((byte*) GetElementUnion (e) + 16);
    }

  internal static unsafe void addElementToAttachedList (ElementAgenda* elements, IElementRef* element, DgnModelRef* model)
    {
    // The element is inserted only if the agenda does not already hold it for this model, so
    // repeated callbacks for the same element add it once.
    if (null == FindAgendaElement (elements, element, model, 0u, -1))
      {
      ScheduleLinkerAddIn.Log.trace ("    {0} is attached", new Object[] { GetElementRefId (element) });
      InsertAgendaElement (elements, element, model, false);
      }
    }

  internal static unsafe int addActorElementsCallback (DisplayPath* displayPath, NamedGroup* namedGroup, int memberIndex, void* userArg)
    {
    IElementRef* elemRef = mdlDisplayPath_getElem (displayPath, 0);
    DgnModelRef* rootModel = mdlDisplayPath_getPathRoot (displayPath);
    // Only the first element of the display path is considered, and it is added only when
    // mdlAnimate_isActorCell returns 0.
    if (0 == mdlAnimate_isActorCell (GetElementUnion (elemRef)))
      {
      ElementAgenda* elements = (ElementAgenda* ) userArg;
      addElementToAttachedList (elements, elemRef, rootModel);
      }
    // Returns 0 in every case.
    return 0;
    }

  internal static void onCloseButtonClick (object sender, EventArgs e)
    {
    Bentley.ScheduleLinker.Utility.SendSynchronizedKeyin ("DIALOG SCHEDULELINKER CLOSE");
    }

  internal static unsafe uint GetSettingsVersion (SettingsElementHandler* handler)
    {
    return 1u;
    }

  /// <summary>
  /// Writes a fixed value into the first four bytes of the handler id and returns the same pointer
  /// so the call can be chained.
  /// </summary>
  internal static unsafe ElemHandlerId* SetElemHandlerId (ElemHandlerId* id)
    {
    *(uint*) id = 1490944000u;
    return id;
    }

  [return: MarshalAs (UnmanagedType.U1)]
  internal static unsafe bool parseCodeSnippet (TaskInfoType* propValue, string strValue)
    {
    if (string.IsNullOrEmpty (strValue))
      {
      return false;
      }
    int value;
    try
      {
      // Non-numeric or out-of-range text throws and is treated as a parse failure rather than
      // propagated.
      value = System.Int32.Parse (strValue);
      }
    catch (Exception)
      {
      return false;
      }
    // The unsigned cast rejects negatives as well: "-1" becomes a very large uint and fails, so
    // only 0 through 94 are stored.
    if ((uint) value <= 94u)
      {
      *propValue = (TaskInfoType) value;
      return true;
      }
    else
      return false;
    }

  internal static unsafe int elementGathererCallBack (IElementRef* @ref, void* arg, scanCriteria* scP)
    {
    DgnModelRef* modelRef;
    // arg points to a block whose first uint is the level passed to isSharedCellOnLevel and whose
    // pointer at byte offset 4 is the target agenda.
    ElementAgenda* agenda = *((ElementAgenda**) ((byte*) arg + 4));
    modelRef = mdlScanCriteria_getModel (scP);
    if (1 == mdlAnimate_isActorCell (GetElementUnion (@ref)))
      {
      return 0;
      }
    else if (SHARED_CELL_ELM == elementRef_getElemType (@ref) && !isSharedCellOnLevel (*((uint* )arg), @ref, modelRef))
      {
      return 0;
      }
    InsertAgendaElement (agenda, @ref, modelRef, false);
    return 0;
    }

  internal static unsafe int namedGroupMemberGathererCallback (DisplayPath* displayPath, NamedGroup* namedGroup, int memberIndex, void* arg)
    {
    IElementRef* elemRef;
    DgnModelRef* rootModel = mdlDisplayPath_getPathRoot (displayPath);
    elemRef = mdlDisplayPath_getElem (displayPath, 0);
    // Deleted members and actor cells are left out; every path returns 0.
    if (0 == elementRef_isElementDeleted (elemRef)
      && 0 == mdlAnimate_isActorCell (GetElementUnion (elemRef)))
      {
      InsertAgendaElement ((ElementAgenda* )arg, elemRef, rootModel, false);
      }
    return 0;
    }

  internal static void collectAllRelatedInstances (RepositoryConnection connection, Dictionary<string, bool> addedInstances, IECClass thisClass, string thisInstanceId, int nestingDepth, List<ManagedElement> elements)
    {
    ECQuery q = new ECQuery (thisClass);
    q.WhereClause.Add (new ECInstanceIdExpression (new string[] { thisInstanceId }));
    QueryHelper.SelectAllRelatedInstances (q, connection, false, 1);
    PersistenceService service = PersistenceServiceFactory.GetService ( );
    using (QueryResults qResults = service.ExecuteQuery (connection, q, 100))
      {
      foreach (IECInstance thisInstance in qResults.ElementsInAllPages)
        {
        foreach (IECRelationshipInstance rel in thisInstance.GetRelationshipInstances ( ))
          {
          IECRelationshipClass relClass = rel.ClassDefinition as IECRelationshipClass;
          // Only Holding and Embedding relationships are followed.
          if (relClass.Strength != StrengthType.Holding && relClass.Strength != StrengthType.Embedding)
            {
            continue;
            }
          IECInstance otherEnd = rel.Target;
          // For Backward strength direction the related instance is the Source end rather than the
          // Target.
          if (relClass.StrengthDirection == RelatedInstanceDirection.Backward)
            {
            otherEnd = rel.Source;
            }
          String otherInstanceId = otherEnd.InstanceId;
          if (otherInstanceId == thisInstance.InstanceId)
            {
            continue;
            }
          // The shared dictionary both prevents duplicates and stops cycles, since an instance
          // already recorded is never queried again.
          if (addedInstances.ContainsKey (otherInstanceId))
            {
            continue;
            }
          addedInstances.Add (otherInstanceId, true);
          getReferenceElements (connection, otherInstanceId, elements);
          // With depth 1 no further recursion happens; addRelatedElements starts at 20, so at most
          // 20 relationship levels are walked.
          if (nestingDepth > 1)
            {
            collectAllRelatedInstances (connection, addedInstances, otherEnd.ClassDefinition, otherInstanceId, nestingDepth - 1, elements);
            }
          }
        }
      }
    }

  internal static void addRelatedElements (RepositoryConnection connection, IECClass ecClass, string ecInstId, List<ManagedElement> elements)
    {
    Dictionary<string, bool> addedInstances = new Dictionary<string, bool> ( );
    // The starting instance is recorded first so a relationship pointing back to it is skipped.
    addedInstances.Add (ecInstId, true);
    collectAllRelatedInstances (connection, addedInstances, ecClass, ecInstId, 20, elements);
    return;
    }

  internal static ECPropertyCache getCommonPropertyCache (IECClass ecClass, IECProperty ecProperty, [MarshalAs (UnmanagedType.U1)] bool includeSubClasses, TaskRuleSubjectSettings settings)
    {
    string scope = includeSubClasses ? "CommonPropertyPolymorphic" : "CommonProperty";
    // The key combines scope and the qualified property, e.g. "CommonProperty=S:C.P" for schema S,
    // class C, property P without subclasses.
    string idForCommonPropertyCache = String.Format ("{3}={0}:{1}.{2}", ecClass.Schema.Name, ecClass.Name, ecProperty.Name, scope);
    object cachedCache = null;
    ECPropertyCache commonPropertyCache = null;
    if (settings.Cache.TryGetValue(idForCommonPropertyCache, out cachedCache))
      {
      commonPropertyCache = cachedCache as ECPropertyCache;
      }
    if (null != commonPropertyCache)
      {
      return commonPropertyCache;
      }

    commonPropertyCache = new ECPropertyCache(ecProperty);
    // The new cache is stored before querying, so a null query result leaves this empty cache
    // stored and returned on later calls.
    settings.Cache.Add(idForCommonPropertyCache, commonPropertyCache);

    ECQuery q = QueryHelper.CreateQuery(ecClass.Schema, includeSubClasses, false, new string[] { ecClass.Name });
    q.SelectClause.SelectedProperties.Add(ecProperty);
    QueryResults qResults = PersistenceServiceFactory.GetService().ExecuteQuery(settings.Connection, q, 1024, null);
    if (null == qResults)
      {
      return commonPropertyCache;
      }
    using (qResults)
      {
      foreach (IECInstance ecInst in qResults.ElementsInAllPages)
      {
      IECPropertyValue ecPropertyValue = ecInst[ecProperty.Name];
      // Instances with no value for the property are not indexed.
      if (null == ecPropertyValue || ecPropertyValue.IsNull)
        {
        continue;
        }
      List <string> singleInstanceId = new List<string>();
      singleInstanceId.Add(ecInst.InstanceId);
      commonPropertyCache.AddInstanceIds(ecPropertyValue, singleInstanceId);
      }
      }
    return commonPropertyCache;
    }

  [return: MarshalAs (UnmanagedType.U1)]
  internal static bool parseECPropertyName (ref string schemaName, ref string className, ref string propertyName, string ecPropertyFullName)
    {
    // Expects "schema:class.property"; "S:C.P" yields S, C, P, while "S:C.P.Q" or a second colon
    // returns false.
    string[] schemaParts = ecPropertyFullName.Split (new char[] { ':' });
    if (2 != schemaParts.Length)
      {
      return false;
      }
    // schemaName is assigned before the class part is checked, so a false result can still leave
    // it changed.
    schemaName = schemaParts[0];
    string[] classParts = schemaParts[1].Split (new char[] { '.' });
    if (2 != classParts.Length)
      {
      return false;
      }
    className = classParts[0];
    propertyName = classParts[1];
    return true;
    }

  internal static string escapeForItemSets (string value)
    {
    // Backslashes are doubled before quotes are escaped; reversing the order would double the
    // backslashes added for quotes. For example a"b becomes a\"b.
    return value.Replace ("\\", "\\\\").Replace ("\"", "\\\"");
    }

  internal static String getRulesFileFromConfig (String cfgVar, String defaultName)
    {
    String rulesFile;
    // A non-empty value of cfgVar wins outright; otherwise the file is looked for under MS_DATA.
    rulesFile = Bentley.ScheduleLinker.Utility.GetCfgVar (cfgVar);
    if (!String.IsNullOrEmpty (rulesFile))
      {
      return rulesFile;
      }
    String msData = Bentley.ScheduleLinker.Utility.GetCfgVar ("MS_DATA");
    if (String.IsNullOrEmpty (msData))
      {
      // Without MS_DATA the bare default name is returned unchanged.
      return defaultName;
      }

    String dir = Path.Combine (msData, "RuleTemplates\\TaskLinkingRules");
    rulesFile = Path.Combine (dir, defaultName);
    return rulesFile;
    }
  }
