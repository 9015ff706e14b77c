using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
 {
  /// <summary>
  /// Implementation of the standard ISM API.
  /// </summary>
  public partial class IsmModel : MarshalByRefObject                       // During remoting, IsmModel objects must be passed by reference.
      , Api_3_0.IIsmModel, Api_4_0.IIsmModel, Api_5_0.IIsmModel
   {
    //*******************************************************************************
    #region-------- Private/protected member variables store object state and delegates
    //*******************************************************************************
    protected List<IsmObject> m_ismObjects;
    protected Dictionary<string, IsmObject> m_idObjectDictionary;                        // Map of object IDs to IsmObjects. Both the keys and the values are added to this collection when an IsmObject is created or a collection file read (in the IsmModel(IList<IECInstance> ids constructor).
    protected bool m_readOnly;                                         // If the model is read only, modifications on it are not allowed and throw an exception. Call SetReadOnly to control settings.
    protected IsmModel m_shadowModel;                                  // When IsmModel.IsmFilter filters are active, they store their filtered-out objects in the shadow model.
    protected IsmSectionNameMapper m_shadowModelSectionMapper;         // Enables section name filtering of the shadow model
    protected Dictionary<string, IsmTableSection> m_shadowSectionNameToTableSection;    // Mapping from mapped table section names to table section objects.
    private IsmSubStructure m_activeSubStructure;                      // Filtering object added and removed as object are filtered by ref data.
    protected List<IsmModelChange> m_changes;                          // local list of changes. May be null
    protected bool m_currentlyUndoingChanges;                          // We need to keep track of this to avoid recursion.
    protected ModelChangeHandling m_changeHandling;                    // resulting from last call to TrackChanges
    #endregion

    #region-------- Public properties
    public IsmModel ShadowModel { get { return m_shadowModel; } set { SetShadowModel(value); } } 
    public bool CurrentlyTrackingChanges { get { return m_changes != null; } }
    public bool CurrentlyUndoingChanges { get { return m_currentlyUndoingChanges; } }
    #endregion
    //*******************************************************************************

    #region-------- Constructors and Initializers
    //*******************************************************************************
    /// <summary>
    /// Creates an empty IsmModel
    /// </summary>
    public IsmModel()
     {
      m_ismObjects = new List<IsmObject>();
      m_idObjectDictionary = new Dictionary<string, IsmObject>();
      m_readOnly = false;
     }    // constructor

    /// <summary>Constructs a new IsmModel based on the specified EC instances. </summary>
    /// <param name="ismObjectInstances">List of ISM-type ECInstances that represents the model, e.g. as read from an ECInstanceFile or ECRelationshipFile.</param>
    /// <param name="instanceIdHandling">Defines how instance ids of the ecInstances should be handled.</param>
    public IsmModel(IList<IECInstance> ismObjectInstances, EcInstanceIdHandling instanceIdHandling)
     {
      m_ismObjects = new List<IsmObject>();
      m_idObjectDictionary = new Dictionary<string, IsmObject>();
      m_readOnly = false;
      foreach (IECInstance ecInstance in ismObjectInstances)
       {
        // Ids already in the dictionary are skipped, so the first instance with a given "Id" wins
        // and later duplicates never get wrapped or added to the object list.
        if (m_idObjectDictionary.ContainsKey(ecInstance["Id"].StringValue))
         {
          IsmLogger.error("Duplicate instance detected in IsmModel constructor (" + ecInstance["Id"].StringValue + ").");
          // Just skip duplicates, no further error.
          continue;
         }
        // Instances can arrive read-only from a repository or file; they are made writable before
        // wrapping so that relationship cleanup and id regeneration below can modify them.
        ecInstance.IsReadOnly = false;
        IsmObject ismObject = IsmWrapper.WrapInstance(ecInstance, this);
        m_ismObjects.Add(ismObject);
        // The list and the dictionary are filled together, so every wrapped object can be found by
        // Id; the relationship cleanup below looks up wrapped objects in this dictionary.
        m_idObjectDictionary.Add(ismObject.Id, ismObject);
       }
      // Relationships must be known at both ends and point to wrapped instances before required
      // relationships can be checked in the next step.
      CleanRelationshipsAfterRepositoryRead(false);
      // Runs only after the cleanup above, because the check for required relationships relies on
      // the relationships already being patched to wrapped objects.
      RemoveObjectsWithoutRequiredRelationships();
      if (instanceIdHandling == EcInstanceIdHandling.Reassign)
       {
        // Regeneration happens after the relationships are cleaned and incomplete objects removed,
        // so only the objects that stay in the model get new instance ids.
        RegenerateEcInstanceIds();
       }
      // Post-read initialization runs last, after removals and id regeneration, so each object
      // sees the final contents of the model.
      foreach (IsmObject ismObject in m_ismObjects)
       {
        ismObject.InitializePostRead();
       }
     }    // constructor
    #endregion

    #region-------- Loaders and Writers
    //*******************************************************************************
    /// <summary>Returns the list of ISM-type ECInstances that internally represents the model.</summary>
    /// <param name="includeRelationships">If false, only the ECInstances representing the ISM objects are included in the returned list. If true, all associated IECRelationshipInstances defined by the model are also included.</param>
    public List<IECInstance> CreateEcInstanceList(bool includeRelationships)
     {
      // Throws on the first invalid object, so nothing is returned for a model that holds any
      // invalid object.
      EnsureAllObjectsValid();
      List<IECInstance> ecInstances = new List<IECInstance>();
      List<IECRelationshipInstance> relationships = new List<IECRelationshipInstance>(); // For IECRelationshipInstances.
      foreach (IsmObject ismObject in m_ismObjects)
       {
        IECInstance instance = ismObject.EcInstance;
        ecInstances.Add(instance);
        // Caches are brought up to date before the instance is returned, so callers read current
        // values.
        ismObject.EnsureCachesUpdated();
        if (includeRelationships)
         {
          IECRelationshipInstanceCollection allRelationships = instance.GetRelationshipInstances();
          // Only relationships whose source is this instance are taken, so a relationship shared
          // by two objects in the model is listed once and not once at each end.
          IEnumerable<IECRelationshipInstance> relationshipsToAdd = allRelationships.Where(rel => instance == rel.Source);
          relationships.AddRange(relationshipsToAdd);
         }
       }
      if (includeRelationships)
       {
        // Relationships are appended after all object instances, so every object comes before any
        // relationship that refers to it.
        ecInstances.AddRange(from rel in relationships select rel as IECInstance);
       }
      return ecInstances;
     }


    public List<string> CreateIsmIdList()
     {
      List<string> list = new List<string>();
      foreach (IsmObject ismObject in m_ismObjects)
       {
        list.Add(ismObject.Id);
       }
      return list;
     }

    static public IsmModel CreateFromRepository(IsmEcRepository repository, IList<string> ismTypeNames, EcInstanceIdHandling instanceIdHandling) 
     {
      IsmExceptionHelper.CheckForNullArgument(repository, "repository");
      List<IECInstance> instances = repository.Read(ismTypeNames, false);
      return new IsmModel(instances, instanceIdHandling);
     }    // CreateFromRepository


    /// <summary>Writes the model out in the specified IsmEcRepository.</summary>
    /// <param name="repository">The repository to write to.</param>
    public void Write(IsmEcRepository repository)
     {
      IsmExceptionHelper.CheckForNullArgument(repository, "repository");
      // The instance list includes relationships, and building it throws if any object is invalid,
      // so nothing is committed for a model that holds invalid objects.
      repository.CommitInstances(CreateEcInstanceList(true), true, true, null, false);
     }    // Write

    /// <summary>
    /// The repository is disposed when the method returns; the model keeps the instances that were
    /// already read.
    /// </summary>
    static public IsmModel CreateFromFsr(string fsrPath, IList<string> ismTypeNames, EcInstanceIdHandling instanceIdHandling) 
     {
      using (IsmFileSystemRepository repository = new IsmFileSystemRepository(fsrPath))
       {
        return CreateFromRepository(repository, ismTypeNames, instanceIdHandling);
       }
     }    // CreateFromFsr

    /// <summary>Writes the model out in the specified collection file.</summary>
    /// <param name="fsrPath">Full path name of the directory which is a Bentley File System (e.g. ISM) repository.</param>
    public void WriteFsr(string fsrPath)
     {
      using (IsmFileSystemRepository repository = new IsmFileSystemRepository(fsrPath))
       {
        // An existing repository at this path is deleted first, so the written repository holds
        // only this model and none of its earlier contents.
        if (repository.Exists)
         {
          repository.DeleteRepository();
         }
        repository.CreateRepository(true);
        Write(repository);
       }
     }    // WriteFsr
    //*******************************************************************************
    /// <summary>This function creates an IsmModel from text-based input.
    /// Input data can be in either XML format or semi-colon syntax.
    /// Please refer to available samples of either format for a definition
    /// of the file content.
    /// </summary>
    /// <param name="filePath">Full path to the file to read.</param>
    /// <param name="instanceIdHandling">Defines how instance ids of the ecInstances should be handled.</param>
    /// <returns>An IsmModel object containing the contents of the input file.</returns>
    static public IsmModel CreateFromTxr(string filePath, EcInstanceIdHandling instanceIdHandling)
     {
      List<IECInstance> ismObjectInstances = IsmTxrIO.ReadTxr(filePath, false);
      return new IsmModel(ismObjectInstances, instanceIdHandling);
     }    // CreateFromTxr
    //*******************************************************************************
    /// <summary>Writes the model into a Text-based File Format File (*.TXR).</summary>
    /// <param name="fileName">Full path name of the file that will be created or written over.</param>
    public void WriteTxr(string fileName)
     {
      List<IECInstance> instances = CreateEcInstanceList(true);   // This will validate all objects as well.
      IsmTxrIO.WriteTxr(fileName, instances, true);
     }    // WriteTxr
    //*******************************************************************************
    #endregion

    #region-------- Read-only and state control
    /// <summary>Returns true if the IsmModel is in read-only mode.</summary>
    public bool IsReadOnly { get { return m_readOnly; } }

    /// <summary>Sets the read-only state of the model.</summary>
    /// <param name="on">If true, set model to be read-only. If false, model will be read-write.</param>
    /// <returns>Boolean indicating previous read-only state of the model.</returns>
    public bool SetReadOnly(bool on)
     {
      // Returns the previous state, so a caller can restore it after a temporary change.
      bool rtnValue = IsReadOnly;
      m_readOnly = on;
      // The flag is passed on to every current object; objects added later are not changed by this
      // loop.
      foreach (IsmObject ismObject in m_ismObjects)
       {
        ismObject.SetReadOnly(on);
       }
      return rtnValue;
     }    // SetReadOnly

    /// <summary>Called by child code that wishes to verify the model is currently not read-only.</summary>
    protected void CheckMutable()
     {
      if (IsReadOnly)
       {
        IsmExceptionHelper.ThrowInternalError("Model is in a read-only state.");
       }
     }    // CheckMutable

    #endregion

    #region-------- Special purpose / async helper methods
    /// <summary>This function will update the model based on the set of objects included in the provided changeset (including relationships), and will return a changeset containing objects to create and update that reflect any updates to the IsmObjects in the model.</summary>
    /// <remarks>This function can be used to update the IsmModel after a commit, e.g. to propagate default values to the IsmObjects.</remarks>
    public ChangeSet UpdateModelAfterCommit(ChangeSet cs)
     {
      ChangeSet updateCS = new ChangeSet(false);
      // First we ensure only valid objects exist in the IsmModel.
      RemoveInvalidObjects(updateCS);
      // Next, update all objects in the model.
      List<IsmObject> ismObjects = new List<IsmObject>(m_ismObjects);
      foreach (IsmObject ismObject in ismObjects)
       {
        // An object whose Model is null has been removed from the model earlier in this loop and
        // is skipped.
        if ((ismObject.Model != null) && (ismObject.UpdateProperties()))
         {
          updateCS.Add(ismObject.EcInstance, ChangeSetElementState.Modified);
         }
       }
      return updateCS;
     }    // UpdateModelAfterCommit

    /// <summary>This function will update the model in terms of which objects are valid (exist) and in terms of fixing up any differences between the stored value of an IsmObject property and the calculated value for that property.</summary>
    /// <remarks>This function should only be used on IsmModels that are not read-only. It can be used to update the IsmModel after a commit, e.g. to propagate default values to the IsmObjects. For IsmModels being read-only, instead use the UpdateModelAfterCommit(ChangeSet) function.</remarks>
    public bool UpdateModel()
     {
      bool changed = RemoveInvalidObjects(null);
      // Next, update all objects in the model.
      List<IsmObject> ismObjects = new List<IsmObject>(m_ismObjects);
      foreach (IsmObject ismObject in ismObjects)
       {
        if ((ismObject.Model != null) && (ismObject.UpdateProperties()))
         {
          changed = true;
         }
       }
      return changed;
     }    // UpdateModel

    /// <summary>This function removes any invalid objects from the IsmModel. If a ChangeSet parameter is provided, any removed objects will be added to the ChangeSet for SVR deletion.</summary>
    /// <remarks>Note that the order in which objects are removed from the model indirectly controls the order in which objects are committed during a commit operation. This is a consideration e.g. when tracking changes that pop up in ECInstanceChangeWatcher.</remarks>
    /// <param name="cs">Optional parameter. If provided, any removed objects will be added to the ChangeSet for SVR deletion.</param>
    /// <returns>Boolean indicating if any objects were removed.</returns>
    public bool RemoveInvalidObjects(ChangeSet cs)
     {
      bool changed = false;
      // Removing one object can make others invalid, so the scan starts over after every removal
      // and ends only after a full pass removes nothing.
      bool repeat = true;
      while (repeat)
       {
        repeat = false;
        foreach (IsmObject ismObject in m_ismObjects)
         {
          if (!ismObject.IsValid)
           {
            if (cs != null)
             {
              // The object is added to the change set before it is removed, while its EcInstance
              // is still available through the wrapper.
              cs.Add(ismObject.EcInstance, ChangeSetElementState.Deleted);
             }
            RemoveObject(ismObject);
            changed = repeat = true;
            // Breaks out at once because RemoveObject changes m_ismObjects, and continuing a
            // foreach over a changed list throws.
            break;
           }
         }
       }
      return changed;
     }    // RemoveInvalidObjects

    /// <summary>This function throws an exception if any object in the IsmModel is not valid.</summary>
    private void EnsureAllObjectsValid()
     {
      foreach (IsmObject ismObject in m_ismObjects)
       {
        if (!ismObject.IsValid)
         {
          string message = "ISM Object (" + ismObject.IsmType + ") " + ismObject.Id + " is not valid";
          IsmExceptionHelper.Throw(message);
         }
       }
     }    // EnsureAllObjectsValid

    /// <summary>This function removes any objects in the IsmModel that are missing required relationships.</summary>
    /// <remarks>Can only be performed after clean relationship loading.</remarks>
    private void RemoveObjectsWithoutRequiredRelationships()
     {
      // Iterating the copy keeps the loop valid while RemoveObject changes m_ismObjects.
      List<IsmObject> ismObjects = new List<IsmObject>(m_ismObjects);     // Copy to accommodate RemoveObject logic below.
      foreach (IsmObject ismObject in ismObjects)
       {
        if (!ismObject.HasRequiredRelationships)
         {
          RemoveObject(ismObject);
         }
       }
     }    // RemoveObjectsWithoutRequiredRelationships

    /// <summary>Reads a shadow model. The shadow model is used to retrieve objects that have been filtered out by the IsmModel.IsmFilter functionality.</summary>
    /// <param name="repositoryPath">Fully qualified path where the repository exists.</param>
    /// <param name="filterDllPath">Fully qualified path to the dll containing the filter class.</param>
    /// <param name="filterClassName">Namespace-qualified class name of the filter.</param>
    /// <param name="filterInitializer">String initializer to be passed to the filter, may be null.</param>
    public void LoadShadowModel(String repositoryPath, String filterDllPath, String filterClassName, String filterInitializer)
     {
      IsmModel shadowModel = IsmApiImplementation.Api.ReadRepository(repositoryPath, filterDllPath, filterClassName, filterInitializer);
      SetShadowModel(shadowModel);
     }    // LoadShadowModel

    /// <summary>Removes the currently loaded shadow model, if any.</summary>
    public void ClearShadowModel()
     {
      SetShadowModel(null);
     }    // ClearShadowModel

    private void SetShadowModel(IsmModel newShadowModel)
     {
      // All shadow state is cleared before the new model is assigned, so section-name caches built
      // for an earlier shadow model are never used with a new one.
      m_shadowModel = null;                       // Rare condition that the following only partially succeeds, so reset shadow model first.
      m_shadowModelSectionMapper = null;
      m_shadowSectionNameToTableSection = null;
      m_shadowModel = newShadowModel;
     }    // SetShadowModel

    /// <summary>Searches the shadow model for the specified object and returns it if found.</summary>
    /// <param name="id">The Id of the object to search for.</param>
    /// <returns>The object if found. If no object with the specified id is found, null is returned.</returns>
    public IsmObject FindShadowObject(string id)
     {
      if (m_shadowModel == null)
       {
        return null;
       }
      // One important potential shortcoming in finding the shadow object for a given object is if the object is part
      // of a structure that contains multiple (e.g. stacked) decks.
      IsmObject shadowObject = m_shadowModel.FindObject(id);
      return shadowObject;
     }    // FindShadowObject

    /// <summary>Searches the shadow model for the IsmTableSection object with the given name.</summary>
    /// <param name="sectionName">The name of the table section to search for.</param>
    /// <returns>The table section object with the name if found. Else null.</returns>
    private IsmTableSection FindShadowTableSection(string sectionName)
     {
      // The mapper is built lazily on first use; it stays null while there is no shadow model, and
      // null is returned in that case.
      EnsureShadowModelSectionNameMapper();
      if (m_shadowModelSectionMapper == null)
       {
        return null;
       }
      string realName = m_shadowModelSectionMapper.MatchName(sectionName);
      if (realName == null)
       {
        return null;
       }
      // Every name the mapper can return was added to this dictionary with the same key, so the
      // lookup finds the section.
      IsmTableSection tableSection = m_shadowSectionNameToTableSection[realName];
      return tableSection;
     }    // FindShadowTableSection

    /// <summary>Set up the hash table mapping section names in the shadow model to section objects, if not already done.</summary>
    private void EnsureShadowModelSectionNameMapper()
     {
      if (m_shadowModelSectionMapper != null)
       {
        return;
       }
      IsmModel shadowModel = this.ShadowModel;
      if (shadowModel == null)
       {
        return;
       }
      m_shadowModelSectionMapper = new IsmSectionNameMapper();
      m_shadowSectionNameToTableSection = new Dictionary<string, IsmTableSection>();
      IList<IsmTableSection> tableSections = shadowModel.GetTableSections();
      string tableSectionName;
      foreach (IsmTableSection tableSection in tableSections)
       {
        tableSectionName = tableSection.SectionName;
        // Duplicate section names are ignored by the mapper, while the dictionary entry is
        // overwritten, so for duplicates the last section read wins.
        m_shadowModelSectionMapper.AddName(tableSection.SectionName, IsmNameMapper.DuplicatesHandling.Ignore);
        m_shadowSectionNameToTableSection[tableSectionName] = tableSection;   // Just let later with identical MatchName overwrite earlier objects.
       }
     }    // EnsureShadowModelSectionNameMapper
    #endregion

    #region-------- Coordinate systems
    /// <summary>Transforms the ISMModel from the specified local coordinate system to global.</summary>
    public void ToGlobalCoordinates(IsmCoordinateSystem3D localCoordinateSystem)
    {
        // Going to global is going to the local system given by the inverted transform.
        ToLocalCoordinates(localCoordinateSystem.Inverted());
    }    // ToGlobalCoordinates
    
    /// <summary>Transforms the ISMModel from the global coordinate system to the specified local.</summary>
    public void ToLocalCoordinates(IsmCoordinateSystem3D localCoordinateSystem)
     {
      foreach(IsmObject ismObject in GetObjects())
       {
        // IsmSubStructures do not support ToCoordinateSystem();
        if (!(ismObject is IsmSubStructure))
         {
          ismObject.ToCoordinateSystem(localCoordinateSystem);
         }
       }
     }    // ToLocalCoordinates
    #endregion

    #region-------- General model queries
    /// <summary>Clears all custom properties on objects in the model.</summary>
    public void ClearAllCustomProperties()
     {
      foreach(IsmObject ismObject in m_ismObjects)
       {
        ismObject.ClearAllCustomProperties();
       }
     }    // ClearAllCustomProperties

    /// <summary>Returns the complete list of objects in the model.</summary>
    /// <returns>The list of objects in the model.</returns>
    public List<IsmObject> GetObjects()
     {
      return GetObjects(null);
     }    // GetObjects

    /// <summary>Returns the list of objects of the specified type in the model.</summary>
    /// <param name="ismType">The object type to find. If null, all objects are returned.</param>
    /// <returns>The list of objects of the specified type in the model. Empty if no objects of that type exist.</returns>
    public List<IsmObject> GetObjects(IsmObjectType? ismType)
     {
      return GetObjects<IsmObject>(ismType);
     }    // GetObjects

    /// <summary>Returns the list of objects of IsmObject type Type found in the model.</summary>
    /// <typeparam name="Type">The type of objects to return. Usually IsmObject itself.</typeparam>
    /// <param name="ismType">The object type to find. If null, all objects are returned.</param>
    /// <returns>The list of objects in the model of the specified type. Empty if no objects of that type exist.</returns>
    public List<Type> GetObjects<Type>(IsmObjectType? ismType) where Type : IsmObject
     {
      List<Type> typedList = new List<Type>();
      // Results come from the dictionary values, so their order follows the dictionary and not
      // m_ismObjects.
      foreach (IsmObject ismObject in m_idObjectDictionary.Values)
       {
        // If the object type is not specified, and the desired type is a super type of this object, then accept it.
        if (!ismType.HasValue && ismObject.GetType().IsSubclassOf(typeof(Type)))
         {
          // OK
         }
          // If the object type is specified and does not match that of this object, ignore it.
        else if (ismObject.IsmType != ismType)
         {
          continue;
         }
        // The cast throws when a type is given and the matching object's class is not a Type.
        typedList.Add((Type )ismObject);
       }
      return typedList;
     }    // GetObjects<Type>

    /// <summary>Returns the list of objects in the model of IsmObjectTypes contained in the ismTypes collection.</summary>
    /// <typeparam name="Type">The type of objects to return. Usually IsmObject itself.</typeparam>
    /// <param name="ismTypes">Collection of IsmObjectTypes to find.</param>
    /// <returns>The list of objects in the model of the specified type. Empty if no matching objects exist.</returns>
    public List<Type> GetObjects<Type>(ICollection<IsmObjectType> ismTypes) where Type : IsmObject
     {
      // Duplicate entries in ismTypes collapse into one key; an empty collection gives an empty
      // result.
      Dictionary<IsmObjectType, bool> matchingTypes = new Dictionary<IsmObjectType, bool>();
      foreach (IsmObjectType type in ismTypes)
       {
        matchingTypes[type] = true;
       }
      List<Type> typedList = new List<Type>();
      foreach (IsmObject ismObject in m_idObjectDictionary.Values)
       {
        if (matchingTypes.ContainsKey(ismObject.IsmType))
         {
          // The cast throws if a matching object is not of class Type.
          typedList.Add((Type)ismObject);
         }
       }
      return typedList;
     }    // GetObjects<Type>

    #endregion

    #region-------- Validation
    /// <summary>Runs a standards check against the model.</summary>
    /// <param name="skipChecks">list of checks that should not be reported.</param>
    /// <returns>Returns list of errors encountered during the standards check. List is empty if model passes standards check.</returns>
    public List<IsmStandardsError> StandardsCheck(IEnumerable<string> skipChecks)
     {
      IsmStandardsCheckResults checkResult = new IsmStandardsCheckResults(skipChecks);
      StandardsCheck(checkResult);
      return checkResult.Errors;
     }    // StandardsCheck

    private void StandardsCheck(IsmStandardsCheckResults checkResult)
     {
      foreach (IsmObject ismObject in GetObjects())
       {
        ismObject.StandardsCheck(checkResult);
       }
     }    // StandardsCheck
    #endregion

    #region-------- Post-processing various forms of improper input repositories

    /// <summary>Removes relationships that cannot be patched from unwrapped objects to wrapped objects. Such unpatchable relationships can occur if a user removes objects from the repository and adds new objects to it, losing the option of reverse relationship information (this is a limitation related to deployed ECRelationship instances).</summary>
    private void RemoveUnpatchableRelationships()
     {
      foreach (IsmObject wrapObject in m_ismObjects)
       {
        // The loop variable is copied into a local before use because the code's own comment says
        // a closure cannot use the foreach variable directly.
        IsmObject wrapObjectCopy = wrapObject;    // Closure doesn't support single dereference of a foreach variable.
        IECInstance ecInstance = wrapObjectCopy.EcInstance;
        List<IECRelationshipInstance> allRelationships = IsmRelationshipHelper.GetAllRelationships(wrapObject.EcInstance);
        foreach (IECRelationshipInstance relationship in allRelationships)
         {
          IECInstance otherInstance = IsmRelationshipHelper.GetOtherInstance(relationship, ecInstance);
          // A wrapped or null other end is left alone; only unwrapped ends whose Id has no object
          // in the model lose the relationship.
          if (!IsInstanceWrapped(otherInstance))
           {
            string id = otherInstance["Id"].StringValue;
            if (!m_idObjectDictionary.ContainsKey(id))
             {
              // We cannot delete the other instance, because it is owned by someone else.
              // We are faced with an instance that references another instance which does not exist in the model,
              // so the relationship is removed from this instance.
              ICollection<IECRelationshipInstance> instanceRelationships = ecInstance.GetRelationshipInstances();
              // Removes the relationship from this instance's collection; the list being iterated
              // came from a separate call, so the loop is not disturbed.
              instanceRelationships.Remove(relationship);
             }
           }
         }
       }
     }    // RemoveUnpatchableRelationships

    /// <summary>The following function is called after the loading of an ecfile. It makes every relationship known at both of its ends and swaps unwrapped instances in relationships for the IsmObject-wrapped instances.</summary>
    private void CleanRelationshipsAfterRepositoryRead(bool expectReverseRelationships)
     {
      // The first pass registers every relationship at both ends; the second pass depends on this
      // to find the relationship from either object.
      foreach (IsmObject wrapObject in m_ismObjects)
       {
        IsmObject wrapObjectCopy = wrapObject; // Closure doesn't support single dereference of a foreach variable.
        List<IECRelationshipInstance> allRelationships = IsmRelationshipHelper.GetAllRelationships(wrapObjectCopy.EcInstance);
        foreach (IECRelationshipInstance relationship in allRelationships)
         {
          if (!relationship.Source.GetRelationshipInstances().Contains(relationship))
           {
            // The relationship is not known at the source end, so tell that end there is a relationship:
            relationship.Source.GetRelationshipInstances().Add(relationship);
           }
          if (!relationship.Target.GetRelationshipInstances().Contains(relationship))
           {
            // The relationship is not known at the target end, so tell that end there is a relationship:
            relationship.Target.GetRelationshipInstances().Add(relationship);
           }
         }
       }
      foreach (IsmObject wrapObject in m_ismObjects)
       {
        IsmObject wrapObjectCopy = wrapObject; // Closure doesn't support single dereference of a foreach variable.
        List<IECRelationshipInstance> allRelationships = IsmRelationshipHelper.GetAllRelationships(wrapObjectCopy.EcInstance);
        foreach (IECRelationshipInstance relationship in allRelationships)
         {
          if (!IsInstanceWrapped(relationship.Source))
           {
            // The relationship instance has information that reside in the source. The object is not yet wrapped inside IsmObject wrapper.
            // Let's find the wrapping object, and set that pair of relationships to point to the IsmObject.
            string id = relationship.Source["Id"].StringValue;
            // An unwrapped end whose Id has no object in the model is left for
            // RemoveUnpatchableRelationships.
            IsmObject sourceIsmObject;
            if (m_idObjectDictionary.TryGetValue(id, out sourceIsmObject))
             {
              IsmRelationshipHelper.RawSwapRelationshipViaSource(relationship, sourceIsmObject.EcInstance, this);
             }
           }
          if (!IsInstanceWrapped(relationship.Target))
           {
            // The relationship instance has information that reside in the target. The object is not yet wrapped inside IsmObject wrapper.
            // Let's find the wrapping object, and set that pair of relationships to point to the IsmObject.
            string id = relationship.Target["Id"].StringValue;
            // An unwrapped end whose Id has no object in the model is left for
            // RemoveUnpatchableRelationships.
            IsmObject targetIsmObject;
            if (m_idObjectDictionary.TryGetValue(id, out targetIsmObject))
             {
              IsmRelationshipHelper.RawSwapRelationshipViaTarget(relationship, targetIsmObject.EcInstance, this);
             }
           }
         }
       }
      RemoveUnpatchableRelationships();
     }    // CleanRelationshipsAfterRepositoryRead
    #endregion

    #region-------- Code that must be in implementing class
    /// <summary>This function replaces the instance id of every contained object with a new regenerated id.</summary>
    /// <remarks>NB: after this function, the relationship instances in all model objects become invalid and must be removed prior to calling the CreateEcInstanceList call.</remarks>
    internal void RegenerateEcInstanceIds()
      {
      foreach (IsmObject ismObject in m_ismObjects)
       {
        ismObject.RegenerateEcInstanceId();
       }
     }    // RegenerateEcInstanceIds

    /// <summary>This function tests to see if both the Source and Target instances in a relationship have been wrapped yet.</summary>
    internal bool IsRelationshipWrapped(IECRelationshipInstance relationship)
     {
      return IsInstanceWrapped(relationship.Source) && IsInstanceWrapped(relationship.Target);
     }    // IsRelationshipWrapped

    /// <summary>Returns true if the instance object has already been wrapped, or is null.</summary>
    internal bool IsInstanceWrapped(IECInstance instance)
     {
      if (instance == null) 
       {
        // A null end counts as wrapped, so a relationship with a missing end is never patched or
        // removed.
        return true;    // Handle ISM structures top level objects.
       }
      return IsmWrapper.IsInstanceWrapped(instance);
     }    // IsInstanceWrapped
    #endregion

    #region-------- Debug support
    /// <summary>Debug function - checks the model for duplicate instance ids.</summary>
    [Conditional("DEBUG")]
    public void Debug_EnsureNoDuplicateInstanceIds()
     {
      // Instance ids are gathered in a dictionary to detect repeats; the method exists only in
      // DEBUG builds.
      Dictionary<string, IsmObject> instanceIdToObject = new Dictionary<string, IsmObject>(m_ismObjects.Count);
      foreach (IsmObject ismObject in m_ismObjects)
       {
        string instanceId = ismObject.EcInstance.InstanceId;
        if (instanceIdToObject.ContainsKey(instanceId))
         {
          IsmObject thatIsmObject = instanceIdToObject[instanceId];
         }
        else
         {
          instanceIdToObject.Add(instanceId, ismObject);
         }
       }
     }    // Debug_EnsureNoDuplicateInstanceIds

    /// <summary>Debug function - checks the model for duplicate ISM ids.</summary>
    [Conditional("DEBUG")]
    public void Debug_EnsureNoDuplicateIsmIds()
     {
      // The same repeat check as above, keyed by ISM Id instead of instance id; it exists only in
      // DEBUG builds.
      Dictionary<string, IsmObject> instanceIdToObject = new Dictionary<string, IsmObject>(m_ismObjects.Count);
      foreach (IsmObject ismObject in m_ismObjects)
       {
        string instanceId = ismObject.Id;
        if (instanceIdToObject.ContainsKey(instanceId))
         {
          IsmObject thatIsmObject = instanceIdToObject[instanceId];
         }
        else
         {
          instanceIdToObject.Add(instanceId, ismObject);
         }
       }
     }    // Debug_EnsureNoDuplicateIsmIds

    [Conditional("DEBUG")]
    public void Debug_EnsureNoDgnInstanceIds()
     {
      Dictionary<string, IsmObject> instanceIdToObject = new Dictionary<string, IsmObject>(m_ismObjects.Count);
      foreach (IsmObject ismObject in m_ismObjects)
       {
        string instanceId = ismObject.EcInstance.InstanceId;
       }
     }    // Debug_EnsureNoDgnInstanceIds

    [Conditional("DEBUG")]
    private void Debug_EnsureAllObjectsValid()
     {
      foreach (IsmObject ismObject in m_ismObjects)
       {
       }
     }    // Debug_EnsureAllObjectsValid
#endregion

    #region-------- Tracking changes and undoing changes

    /// <summary>Starts tracking changes to the IsmModel. See Bentley.Structural.Ism.Api_5_0.IIsmModel for details.</summary>
    public void TrackChanges(ModelChangeHandling changeHandling)
     {
      m_changeHandling = changeHandling;
      // Starting again replaces any earlier list, so changes recorded before this call are
      // dropped.
      m_changes = new List<IsmModelChange>();
     }    // TrackChanges

    /// <summary>Stops tracking changes to the IsmModel. This should be done with great care, as the tracking is probably a central part of how the IsmModel is being used. Failing to call the corresponding UndoChanges API unless recording of changes is stopped will cause an inconstent state between the IsmModel and its repository. See Bentley.Structural.Ism.Api_5_0.IIsmModel for details.</summary>
    public void StopTrackingChanges()
     {
      m_changeHandling = ModelChangeHandling.Unset;
      // Recorded changes are dropped here; get them through GetTrackedChanges before stopping if
      // they are still needed.
      m_changes = null;
     }    // StopTrackingChanges

    /// <summary>Gets the changes tracked so far. See Bentley.Structural.Ism.Api_5_0.IIsmModel for details.</summary>
    public List<IsmModelChange> GetTrackedChanges(out ModelChangeHandling changeHandling)
     {
      changeHandling = m_changeHandling;
      if (m_changes == null)
       {
        // Reports Unset when no changes are being tracked, whatever m_changeHandling holds.
        changeHandling = ModelChangeHandling.Unset;
        return null;
       }
      // A copy is returned so that callers cannot change the internal list and later changes do
      // not show up in the returned list.
      List<IsmModelChange> copyList = new List<IsmModelChange>(m_changes);
      return copyList;
     }    // GetTrackedChanges

    /// <summary>This API is called by IsmObject.OnPropertyValueChanged whenever a property is changed.</summary>
    public void ObjectPropertyChanged(IsmObject changedObject, string propertyName, object previousValue, object newValue, int changeIndex)
     {
      if (m_changes == null)
       {
        return;    // No change tracking currently in place
       }

      // Reference-list properties are checked before plain reference properties, so a property
      // that is both kinds is recorded as a list change.
      IsmPropertyInfo propertyInfo = changedObject.GetPropertyInfo(propertyName);
      if (propertyInfo.IsReferenceListProperty)
       {
        Type listItemValueType = propertyInfo.ListItemValueType;
        IsmModelChange change = IsmModelChange.NewChangedReferenceListProperty(changedObject, propertyName, listItemValueType,
            (IEnumerable) previousValue, (IEnumerable) newValue, changeIndex);
        m_changes.Add(change);
       }
      else if (propertyInfo.IsReferenceProperty)
       {
        IsmModelChange change = IsmModelChange.NewChangedReferenceProperty(changedObject, propertyName,
            (IsmObject) previousValue, (IsmObject) newValue, changeIndex);
        m_changes.Add(change);
       }
      else
       {
        // When we are reverse filtering, we don't want to track scalar property changes.
        if (m_changeHandling != ModelChangeHandling.ReverseFilterV1)
         {
          IsmModelChange change = IsmModelChange.NewChangedProperty(changedObject, propertyName,
                                                 previousValue, newValue, changeIndex);
          m_changes.Add(change);
         }
       }
     }    // ObjectPropertyChanged

    /// <summary>Undoes the specified changes. See Bentley.Structural.Ism.Api_5_0.IIsmModel for details.</summary>
    /// <param name="changes">The list of changes that should be undone. If null, nothing happens.</param>
    /// <param name="changeHandling">Specifies the previuous setting of the change handling,
    /// that is, whether this call is about undoing changes from a reversed filter operation or not.</param>
    public void UndoChanges(List<IsmModelChange> changes, ModelChangeHandling changeHandling)
     {
      // Undoing would change properties and so record new changes, so undoing is refused while
      // tracking is on.
      if (CurrentlyTrackingChanges)
       {
        IsmExceptionHelper.ThrowInternalError("IsmModel cannot track and undo changes simultaneously");
       }
      if (CurrentlyUndoingChanges)
       {
        IsmExceptionHelper.ThrowInternalError("UndoChanges called recursively.");
       }
      // The flag is set before the null check, and the finally block always clears it again,
      // including when the method returns early or throws.
      m_currentlyUndoingChanges = true;
      try
       {
        if (changes == null)
         {
          return;    // Nothing to do
         }

        // We must process changes last-to-first. Typically, by the time UndoChanges is called, the
        // changes will already be sorted, but we sort them here to be sure.
        Comparison<IsmModelChange> comparison = delegate(IsmModelChange change1, IsmModelChange change2)
         {
          // Subtraction can overflow when the two indexes are far apart with opposite signs; for
          // example, 2147483647 minus -1 wraps to a negative number and reverses that order.
          return change1.ChangeIndex - change2.ChangeIndex;
         };
        // Sorts the caller's list in place, so the caller sees it in ascending ChangeIndex order
        // afterwards.
        changes.Sort(comparison);
        int iCount = changes.Count;

        // Walking from the highest index down undoes the newest change first; for indexes 1, 2 and
        // 3 the order is 3, 2 and then 1.
        for (int i = iCount - 1; i >= 0; i--)
         {
          UndoChange(changes[i], changeHandling);
         }
       }
      finally
       {
        m_currentlyUndoingChanges = false;
       }
     }    // UndoChanges

    private void UndoChange(IsmModelChange change, ModelChangeHandling changeHandling)
     {
      if (IsmLogger.CurrentlyLoggingInfo)
       {
        IsmLogger.info("IsmModel.UndoChange about to undo change:\n" + change.ToString());
       }

      try
       {
        bool su = false;    // success
        switch (change.Kind)
         {
          case IsmModelChange.ChangeKind.ObjectAdded:
            su = UndoObjectAddedChange(change, changeHandling);
            break;

          case IsmModelChange.ChangeKind.ObjectRemoved:
            su = UndoObjectRemovedChange(change, changeHandling);
            break;

          case IsmModelChange.ChangeKind.PropertyChanged:
            su = UndoPropertyChange(change, changeHandling);
            break;

          case IsmModelChange.ChangeKind.ReferencePropertyChanged:
            su = UndoReferencePropertyChange(change, changeHandling);
            break;

          case IsmModelChange.ChangeKind.ReferenceListPropertyChanged:
            su = UndoReferenceListPropertyChange(change, changeHandling);
            break;

          default: // Should never happen
            IsmExceptionHelper.ThrowInternalError("Unknown change kind (" + change.Kind.ToString() + ") in IsmModel.UndoChange");
            break;
         }
        // A failed undo is only traced, and the remaining changes are still undone.
        if (!su)
         {
          Trace.WriteLine("IsmModel.UndoChange failed for change:\n" + change.ToString());
          return;
         }
       }
      catch (Exception)
       {
        bool reverseFiltering = changeHandling == ModelChangeHandling.ReverseFilter || changeHandling == ModelChangeHandling.ReverseFilterV1;
        // Outside reverse filtering any exception ends the whole undo; while reverse filtering it
        // is logged as a warning and the next change is undone.
        if (!reverseFiltering)
         {
          IsmLogger.error("IsmModel.UndoChange failed for change:\n" + change.ToString());
          throw;      // Re-throw exception
         }
        IsmLogger.warning("IsmModel.UndoChange failed (exception) for change:\n" + change.ToString());
        return;
       }
      if (IsmLogger.CurrentlyLoggingInfo)
       {
        IsmLogger.info("IsmModel.UndoChange completed successfully");
       }
     }    // UndoChange

    private bool UndoObjectAddedChange(IsmModelChange change, ModelChangeHandling changeHandling)
     {
      IsmObject ismObject = Undo_GetObject(change.ObjectType, change.ObjectId, changeHandling);
      if (ismObject == null)
       {
        return false;
       }
      RemoveObject(ismObject);
      return true;
     }    // UndoObjectAddedChange

    private bool UndoObjectRemovedChange(IsmModelChange change, ModelChangeHandling changeHandling)
     {
      IsmObjectType ismType = change.ObjectType;
      string ismId = change.ObjectId;

      // Test: The object should not exist in the current model.
      IsmObject ismObject = FindObject(ismId);
      // An object with the same Id must not exist, because re-adding it would clash in the Id
      // dictionary.
      if (ismObject != null)
       {
        IsmExceptionHelper.ThrowInvalidOperation("Cannot undo removal of object because an object with the same id (" + ismId + ") already/still exists");
       }

      // First create a new IsmObject without references set to it.
      InternalAddObject(ismType, ismId, true, true);
      return true;
     }    // UndoObjectRemovedChange

    private bool UndoPropertyChange(IsmModelChange change, ModelChangeHandling changeHandling)
     {
      IsmObject ismObject = Undo_GetObject(change.ObjectType, change.ObjectId, changeHandling);
      if (ismObject == null)
       {
        return false;
       }
      bool reverseFiltering = changeHandling == ModelChangeHandling.ReverseFilter || changeHandling == ModelChangeHandling.ReverseFilterV1;
      // While reverse filtering, a property that already holds a value is left as it is and the
      // change counts as failed.
      if (reverseFiltering && ismObject.IsPropertyDefined(change.PropertyName))
       {
        string msg = "Reverse-filtering attempting to undo a property change over a defined property (" + change.PropertyName + " in object " + ismObject.TypeAndIdString + "). This is typically a sign of an bad IsmModelFilter.";
        Trace.WriteLine(msg);
        IsmLogger.warning(msg);
        return false;
       }
      ismObject.ForceSetProperty(change.PropertyName, change.PreviousValue);
      return true;
     }    // UndoPropertyChange

    private bool UndoReferencePropertyChange(IsmModelChange change, ModelChangeHandling changeHandling)
     {
      IsmObject ismObject = Undo_GetObject(change.ObjectType, change.ObjectId, changeHandling);
      if (ismObject == null)
       {
        return false;
       }
      string oldLinkedIsmId = change.PreviousValue as string;
      // The previous value must be a string Id or null; null means the reference was empty and is
      // undone by clearing it.
      if (oldLinkedIsmId == null && change.PreviousValue != null)
       {
        IsmExceptionHelper.ThrowInternalError("Previous property value is not an ID in IsmModel.UndoReferencePropertyChange");
       }

      IsmObject oldRefObject = null;
      if (oldLinkedIsmId != null)
       {
        oldRefObject = Undo_GetObject(null, oldLinkedIsmId, changeHandling);    // We don't know this type.
        if (oldRefObject == null)
         {
          return false;
         }
       }

      IsmObject currRefObject = (IsmObject)ismObject.ForceGetProperty(change.PropertyName);
      // Comparing references lets an already restored value return success without setting the
      // property again.
      if (currRefObject == oldRefObject)
       {
        return true;      // No change
       }
      bool reverseFiltering = changeHandling == ModelChangeHandling.ReverseFilter || changeHandling == ModelChangeHandling.ReverseFilterV1;
      if (reverseFiltering && ismObject.IsPropertyDefined(change.PropertyName))
       {
        string msg = "Reverse-filtering attempting to undo a property change over a defined property (" + change.PropertyName + " in object " + ismObject.TypeAndIdString + "). This is typically a sign of an bad IsmModelFilter.";
        Trace.WriteLine(msg);
        IsmLogger.warning(msg);
        return false;
       }
      ismObject.ForceSetProperty(change.PropertyName, oldRefObject);
      return true;
     }    // UndoReferencePropertyChange

    private bool UndoReferenceListPropertyChange(IsmModelChange change, ModelChangeHandling changeHandling)
     {
      IsmObject ismObject = Undo_GetObject(change.ObjectType, change.ObjectId, changeHandling);
      if (ismObject == null)
       {
        return false;
       }
      IList<string> addedIds = change.AddedIds;
      IList<string> removedIds = change.RemovedIds;
      IList currentList = (IList)ismObject.ForceGetProperty(change.PropertyName);
      // The changed list is undone by adding back the removed ids and then taking out the added
      // ids.
      foreach (string id in removedIds)    // We should not get removed ids that were never there
       {
        IsmObject refObject = Undo_GetObject(null, id, changeHandling);  // We don't know type.
        // Ids that cannot be found are skipped; this only happens while reverse filtering, since
        // otherwise Undo_GetObject throws.
        if (refObject == null)    // Can occur if filtering
         {
          continue;
         }
        if (currentList == null)    // Occurs if all elements in the list were filtered out (now none) and this was the first filtered element to be added back.
         {
          Type genericListType = typeof(List<>);
          Type specificListType = genericListType.MakeGenericType(change.ValueListItemType);
          // The new list is built with the recorded item type, so it holds the same kind of
          // List<T> that the property expects.
          currentList = (IList)Activator.CreateInstance(specificListType, new Object[] {});
         }
        currentList.Add(refObject);
       }
      foreach (string id in addedIds)
       {
        IsmObject refObject = Undo_GetObject(null, id, changeHandling);  // We don't know type.
        // A null list has nothing to remove from, so added ids are skipped in that case.
        if (refObject != null && currentList != null)      // Second part of test occurs if all elements in the list were filtered out (now none) and this was the first filtered element to be added back.
         {
          currentList.Remove(refObject);
         }
       }
      ismObject.ForceSetProperty(change.PropertyName, currentList);
      return true;
     }    // UndoReferenceListProperty


    private IsmObject Undo_GetObject(IsmObjectType? ismType, string ismId, ModelChangeHandling changeHandling)
     {
      IsmObject ismObject = FindObject(ismId);
      if (ismObject == null)
       {
        string msg = "Cannot find IsmObject with ID \"" + ismId + "\"";
        bool reverseFiltering = changeHandling == ModelChangeHandling.ReverseFilter || changeHandling == ModelChangeHandling.ReverseFilterV1;
        // While reverse filtering a missing object returns null; otherwise the method throws.
        if (reverseFiltering)
         {
          Trace.WriteLine(msg);
          return null;    // When reverse filtering, it is common to not be able to find old objects.
         }
        IsmExceptionHelper.ThrowInternalError(msg);
       }
      // A type mismatch is only logged, and the object is still returned.
      if (ismType != null && ismObject.IsmType != ismType)
       {
        string msg = "IsmObject in IsmModel.Undo_GetObject is different type (" + ismObject.IsmType + ") than expected (" + ismType + ").";
        Trace.WriteLine(msg);
        IsmLogger.warning(msg);
       }
      return ismObject;
     }    // Undo_GetObject
    #endregion
   }
 }
