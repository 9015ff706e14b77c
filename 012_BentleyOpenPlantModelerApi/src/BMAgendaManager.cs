/*
 * Copies line or system network data into the active model so that components point at local
 * lines. HandleTargetLineCreation picks a per-discipline hashtable and an identifying property,
 * then looks up the line attached to a component. If that line comes from a referenced model, or
 * is referenced out, it builds a local copy and caches it under the property value. The Create*
 * helpers share one find-or-clone pattern: query by NAME through the private connection, otherwise
 * clone, link related items and commit a change set on the API's connection. Disposal frees the
 * cached agenda and joint-map entries, then closes the private connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.Plant.Utilities;
using OPMCommon;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// Holds per-instance caches: agenda entry lists, joint-map entries and line tables keyed by
    /// identifying property value. Results therefore depend on earlier calls made on the same
    /// manager.
    /// </summary>
    public class BMAgendaManager : IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Discipline codes matched by the switches in HandleTargetLineCreation and
        /// CreateReferencedOutLine. Any other value selects no hashtable and no create method, so
        /// it is simply ignored.
        /// </summary>
        private const ushort DisciplineHvac = 0;
        private const ushort DisciplinePiping = 3;
        private const ushort DisciplineTray = 6;

        private bool _isGroupOperation;
        /// <summary>
        /// Paired by position with _postModifyList. FindNozzleInstance returns the post entry at
        /// the same index as the matching pre entry.
        /// </summary>
        private List<BMAgendaEntry> _preModifyList;
        private List<BMAgendaEntry> _postModifyList;
        /// <summary>
        /// Searched linearly by FindJointMapEntry. Entries that implement IDisposable are disposed
        /// by FreeCache.
        /// </summary>
        private List<BMJointMapEntry> _jointMapList;
        private ChangeSet _changeSet;
        /// <summary>
        /// Null until CreateConnection runs. QueryInstance passes whatever value it holds straight
        /// to FindInstances.
        /// </summary>
        private RepositoryConnection _connection;
        private int _groupCount;
        /// <summary>
        /// Maps a LINENUMBER value to the line instance resolved for it. The HVAC and tray tables
        /// below do the same with their own identifying properties.
        /// </summary>
        private Hashtable existingPipelines;
        private Hashtable existingHVACSystems;
        private Hashtable existingTraylines;
        private Hashtable existingPipelineSegments;
        private Hashtable existingHVACSystemSegments;
        private Hashtable existingTraylineSegments;

        /// <summary>
        /// Starts with empty lists and tables and no connection. The connection is opened only on
        /// demand.
        /// </summary>
        public BMAgendaManager()
        {
            _preModifyList = new List<BMAgendaEntry>();
            _jointMapList = new List<BMJointMapEntry>();
            _connection = null;
            _groupCount = 0;
            existingPipelines = new Hashtable();
            existingHVACSystems = new Hashtable();
            existingTraylines = new Hashtable();
            existingPipelineSegments = new Hashtable();
            existingHVACSystemSegments = new Hashtable();
            existingTraylineSegments = new Hashtable();
        }

        //The find method
        private BMJointMapEntry FindJointMapEntry(string instanceId)
        {
            foreach (BMJointMapEntry entry in _jointMapList)
            {
                if (instanceId == entry.InstanceId)
                    return entry;
            }
            return null;
        }

        /// <summary>
        /// Returns the instance reloaded with its PORT_HAS_JOINT relationships. A null input
        /// returns null without calling the API.
        /// </summary>
        private IECInstance QueryPortRelations(IECInstance instance)
        {
            if (null == instance)
                return null;

            //Query all the relationship instances associated with the instance

            return BMECApi.Instance.GetInstanceWithSelectedRelationships(instance, "PORT_HAS_JOINT", true, true);
        }

        /// <summary>
        /// Disposes only those entries that implement IDisposable, then clears both lists. The
        /// lists themselves stay allocated and usable.
        /// </summary>
        private void FreeCache()
        {
            foreach (BMAgendaEntry entry in _preModifyList)
            {
                IDisposable d = entry as IDisposable;
                if (d != null)
                    d.Dispose();
            }

            _preModifyList.Clear();

            #region Dispose JointMap list objects

            foreach (BMJointMapEntry e in _jointMapList)
            {
                IDisposable ds = e as IDisposable;
                if (ds != null)
                    ds.Dispose();
            }

            _jointMapList.Clear();

            #endregion
        }

        private void ClearMcsData(IECInstance instance)
        {
            BMECApi.Instance.ClearOPMSData(instance);
        }

        /// <summary>
        /// Assigning the next tag number is delegated entirely to the instance manager's
        /// SetNextNumber.
        /// </summary>
        private void SetTagData(IECInstance instance)
        {
            BMECApi api = BMECApi.Instance;

            BMECInstanceManager manager = BMECInstanceManager.Instance;

            manager.SetNextNumber(instance);
        }

        /// <summary>
        /// Find-or-create for a network segment matched by NAME. When no local segment exists, the
        /// input is cloned. The systems it belongs to are found backward through the
        /// system-to-segment relation, and each is ensured locally through CreatePipeline and
        /// linked as source to the new segment. An existing segment is returned unchanged and gets
        /// no new relationships.
        /// </summary>
        private IECInstance CreateSegment(IECInstance instance)
        {
            BMECApi api = BMECApi.Instance;

            IECInstance seg = QueryInstance(api.NetworkSysInfo.NetworkSegment, "NAME",
                                            instance["NAME"].StringValue);

            if ((null == seg))
            {
                ChangeSet changeSet = new ChangeSet();
                //Create Network System Instance

                RelatedInstanceArgs systemArgs = new RelatedInstanceArgs(instance, api.NetworkSysInfo.NetworkSystem,
                                                                    api.NetworkSysInfo.
                                                                        NetworkSystemToNetworkSegmentRelation,
                                                                    RelatedInstanceDirection.Backward);

                List<IECInstance> systems = api.FindRelatedInstances(systemArgs);

                BMECInstanceManager manager = BMECInstanceManager.Instance;

                //IECInstance
                seg = (IECInstance) ((ICloneable) instance).Clone();
                // Replacing the InstanceId keeps the clone distinct from the source instance when
                // it is added to the change set as New.
                seg.InstanceId = "new segment";

                changeSet.Add(seg, ChangeSetElementState.New);

                foreach (IECInstance relatedSystem in systems)
                {
                    IECRelationshipInstance rel =
                        ((IECRelationshipClass) manager.Schema.GetClass(
                             api.NetworkSysInfo.NetworkSystemToNetworkSegmentRelation)).CreateInstance() as
                        IECRelationshipInstance;

                    // CreatePipeline returns an already existing system with the same NAME, so a
                    // system shared by several segments is not cloned twice.
                    IECInstance system = CreatePipeline(relatedSystem);
                    rel.Source = system;
                    rel.Target = seg;

                    changeSet.Add(rel, ChangeSetElementState.New);
                }
                // Lookups used _connection, but the commit goes through api.Connection.
                api.BMPersistenceService.CommitChangeSet(api.Connection, changeSet);
                changeSet.Dispose();
            }
            return seg;
        }

        /// <summary>
        /// Generic find-or-clone by class name and NAME. For example, if an instance named "V-101"
        /// of the same class already exists, it is returned with no commit. Otherwise a clone is
        /// committed in its own change set and returned.
        /// </summary>
        private IECInstance CreateInstance(IECInstance instance)
        {
            IECInstance localInstance = QueryInstance(instance.ClassDefinition.Name, "NAME",
                                                  instance["NAME"].StringValue);

            if ((null == localInstance))
            {
                ChangeSet changeSet = new ChangeSet();
                //Create Network System Instance

                BMECApi api = BMECApi.Instance;

                //IECInstance

                localInstance = (IECInstance) ((ICloneable) instance).Clone();
                localInstance.InstanceId = "new instance";

                changeSet.Add(localInstance, ChangeSetElementState.New);

                api.BMPersistenceService.CommitChangeSet(api.Connection, changeSet);
                changeSet.Dispose();
            }

            return localInstance;
        }

        /// <summary>
        /// Find-or-create for a network system matched by NAME. When it is missing, the input is
        /// cloned. Then, for each associated-item entry, components related backward to the source
        /// are filtered by class, made local via CreateInstance, and linked as source to the new
        /// system. All of this goes into one change set committed at the end.
        /// </summary>
        private IECInstance CreatePipeline(IECInstance instance)
        {

            IECInstance sys = null;
            ChangeSet changeSet = null;

            BMECApi api = BMECApi.Instance;

            sys = QueryInstance(api.NetworkSysInfo.NetworkSystem, "NAME",
                                        instance["NAME"].StringValue);

            if ((null == sys))
            {
                BMECInstanceManager manager = BMECInstanceManager.Instance;
                changeSet = new ChangeSet();

                sys = (IECInstance)((ICloneable)instance).Clone();
                sys.InstanceId = "new pipeline";

                changeSet.Add(sys, ChangeSetElementState.New);

                char[] separators = new char[1];
                separators[0] = '|';

                ArrayList associations = SchemaUtilities.GetAssociatedItemInformation(instance.ClassDefinition);

                for (int i = 0; i < associations.Count; i++)
                {
                    // Each entry has the form "Class|Relationship". For "A|R", classRel[0] is "A",
                    // the related class, and classRel[1] is "R", the relationship class.
                    string[] classRel = (associations[i] as string).Split(separators,
                                                                          StringSplitOptions.RemoveEmptyEntries);

                    RelatedInstanceArgs componentArgs = new RelatedInstanceArgs(instance, classRel[0],
                                                                        classRel[1],
                                                                        RelatedInstanceDirection.Backward);

                    List<IECInstance> components = api.FindRelatedInstances(componentArgs);
                    foreach (IECInstance relatedComponent in components)
                    {
                        if (api.InstanceDefinedAsClass(relatedComponent, classRel[0], true))
                        {
                            IECRelationshipInstance rel =
                                ((IECRelationshipClass)manager.Schema.GetClass(classRel[1]))
                                .
                                    CreateInstance() as IECRelationshipInstance;

                            // CreateInstance commits each component in its own change set. This
                            // happens before the relationship that references it is committed
                            // here.
                            IECInstance comp = CreateInstance(relatedComponent);
                            rel.Source = comp;
                            rel.Target = sys;

                            changeSet.Add(rel, ChangeSetElementState.New);
                        }
                    }
                }

                api.BMPersistenceService.CommitChangeSet(api.Connection, changeSet);
                changeSet.Dispose();
            }
            return sys;
        }

        /// <summary>
        /// Returns the first match from FindInstances, or null when there are none. If several
        /// instances share the value, the order FindInstances returns decides which one is used.
        /// </summary>
        private IECInstance QueryInstance(string className, string propertyName, string propertyValue)
        {
            ECInstanceList ecInstanceList = BMECApi.Instance.FindInstances(_connection, className,
                propertyName, propertyValue);

            IECInstance instance;

            if (0 == ecInstanceList.Count)
            {
                instance = null;
            }
            else
            {
                instance = ecInstanceList[0];
            }
            return instance;
        }

        /// <summary>
        /// Opening is idempotent: a second call keeps the existing connection. The connection is
        /// read-only and does not search referenced models.
        /// </summary>
        private void CreateConnection()
        {
            if (null == _connection)
            {
                BMECApi api = BMECApi.Instance;
                _connection = api.CreateConnection("BMAgendaManagerConnection", api.Session,
                    ReferencedModelScopeOption.DoNotSearchReferencedModels, AllowEditingOption.No,
                    DiscoverComponentTypesOption.No);
            }
        }

        /// <summary>
        /// Nulling the field lets a later CreateConnection open a fresh connection, and makes
        /// repeated closes harmless.
        /// </summary>
        private void CloseConnection()
        {
            if (null != _connection)
            {
                BMECApi.Instance.BMRepositoryConnectionService.Close(_connection, (IExtendedParameters)null);
                _connection = null;
            }
        }

        /// <summary>
        /// Matches on InstanceId in the pre-modify list and returns the post-modify entry at the
        /// same index. For example, a match at position 2 returns _postModifyList[2]. It returns
        /// null when nothing matches.
        /// </summary>
        private IECInstance FindNozzleInstance(IECInstance preAgendaInstance)
        {
            int index = 0;
            foreach (BMAgendaEntry entry in _preModifyList)
            {
                if (entry.Instance.InstanceId == preAgendaInstance.InstanceId)
                    return _postModifyList[index].Instance;
                index++;
            }
            return null;
        }

        /// <summary>
        ///     Checks if the agenda instance has a line associated with it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsLineInformationAvailable(IECInstance instance, ushort discipline, ref string strLineName)
        {
            // The out name is reset to empty on every call. A null instance counts as having line
            // information. Otherwise the result is true only when the API finds a line related to
            // the component.
            strLineName = string.Empty;
            if (null == instance)
            {
                return true;
            }

            bool lineExists = false;

            IECInstance line = BMECApi.Instance.GetRelatedLineForComponent(instance);

            if (null != line)
            {
                lineExists = true;
            }

            return lineExists;

        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsAssociationRelationship(string relName)
        {
            const char chDelimiter = '|';
            char[] delimiters = new char[1];
            delimiters[0] = chDelimiter;

            bool isAssociation = false;

            foreach (string association in BMECApi.Instance.AssociationInfoList)
            {
                const int index = 1;

                string rel = association.Split(delimiters, StringSplitOptions.RemoveEmptyEntries)[index];

                if (rel == relName)
                {
                    isAssociation = true;
                    break;
                }
            }
            return isAssociation;
        }

        /// <summary>
        /// Follows the same find-or-clone and association-linking steps as CreatePipeline,
        /// differing only in the InstanceId given to the clone.
        /// </summary>
        private IECInstance CreateHVACSystem(IECInstance instance)
        {
            IECInstance sys = null;
            ChangeSet changeSet = null;

            BMECApi api = BMECApi.Instance;

            sys = QueryInstance(api.NetworkSysInfo.NetworkSystem, "NAME",
                                        instance["NAME"].StringValue);

            if ((null == sys))
            {
                BMECInstanceManager manager = BMECInstanceManager.Instance;
                changeSet = new ChangeSet();

                sys = (IECInstance)((ICloneable)instance).Clone();
                sys.InstanceId = "new HVACline";

                changeSet.Add(sys, ChangeSetElementState.New);

                char[] separators = new char[1];
                separators[0] = '|';

                ArrayList associations = SchemaUtilities.GetAssociatedItemInformation(instance.ClassDefinition);

                for (int i = 0; i < associations.Count; i++)
                {
                    string[] classRel = (associations[i] as string).Split(separators, StringSplitOptions.RemoveEmptyEntries);

                    RelatedInstanceArgs componentArgs = new RelatedInstanceArgs(instance, classRel[0],
                        classRel[1], RelatedInstanceDirection.Backward);

                    List<IECInstance> components = api.FindRelatedInstances(componentArgs);
                    foreach (IECInstance relatedComponent in components)
                    {
                        if (api.InstanceDefinedAsClass(relatedComponent, classRel[0], true))
                        {
                            IECRelationshipInstance rel =
                                 ((IECRelationshipClass)manager.Schema.GetClass(classRel[1])).CreateInstance() as IECRelationshipInstance;

                            IECInstance comp = CreateInstance(relatedComponent);
                            rel.Source = comp;
                            rel.Target = sys;

                            changeSet.Add(rel, ChangeSetElementState.New);
                        }
                    }
                }

                api.BMPersistenceService.CommitChangeSet(api.Connection, changeSet);
                changeSet.Dispose();

            }
            return sys;
        }

        /// <summary>
        /// Also follows the CreatePipeline steps for tray lines, again differing only in the
        /// clone's InstanceId.
        /// </summary>
        private IECInstance CreateTrayline(IECInstance instance)
        {
            IECInstance sys = null;
            ChangeSet changeSet = null;

            BMECApi api = BMECApi.Instance;

            sys = QueryInstance(api.NetworkSysInfo.NetworkSystem, "NAME",
                                        instance["NAME"].StringValue);

            if ((null == sys))
            {
                BMECInstanceManager manager = BMECInstanceManager.Instance;
                changeSet = new ChangeSet();

                sys = (IECInstance)((ICloneable)instance).Clone();
                sys.InstanceId = "new Trayline";

                changeSet.Add(sys, ChangeSetElementState.New);

                char[] separators = new char[1];
                separators[0] = '|';

                ArrayList associations = SchemaUtilities.GetAssociatedItemInformation(instance.ClassDefinition);

                for (int i = 0; i < associations.Count; i++)
                {
                    string[] classRel = (associations[i] as string).Split(separators, StringSplitOptions.RemoveEmptyEntries);

                    RelatedInstanceArgs componentArgs = new RelatedInstanceArgs(instance, classRel[0],
                        classRel[1], RelatedInstanceDirection.Backward);

                    List<IECInstance> components = api.FindRelatedInstances(componentArgs);
                    foreach (IECInstance relatedComponent in components)
                    {
                        if (api.InstanceDefinedAsClass(relatedComponent, classRel[0], true))
                        {
                            IECRelationshipInstance rel =
                                 ((IECRelationshipClass)manager.Schema.GetClass(classRel[1])).CreateInstance() as IECRelationshipInstance;

                            IECInstance comp = CreateInstance(relatedComponent);
                            rel.Source = comp;
                            rel.Target = sys;

                            changeSet.Add(rel, ChangeSetElementState.New);
                        }
                    }
                }

                api.BMPersistenceService.CommitChangeSet(api.Connection, changeSet);
                changeSet.Dispose();
            }
            return sys;
        }

        /// <summary>
        /// Example for piping: a component whose LINENUMBER is "L-100" is looked up in
        /// existingPipelines. On a miss, the attached line is found, fully loaded, localized if
        /// needed, and stored under "L-100". Later calls with "L-100" find the cached entry and do
        /// nothing further.
        /// </summary>
        private void HandleTargetLineCreation(ushort discipline, IECInstance ecInstance)
        {
            BMECApi api = BMECApi.Instance;

            Plant.Utilities.DgnUtilities utilities = Plant.Utilities.DgnUtilities.GetInstance();

            Hashtable tempHash = null;
            string identifyingPropertyName = null;
            //Determine the hashtable to look in and 
            //the identifying property
            switch (discipline)
            {
                case DisciplineHvac:
                    tempHash = existingHVACSystems;
                    identifyingPropertyName = "HVAC_IDENTIFICATION_CODE";
                    break;
                case DisciplinePiping:
                    tempHash = existingPipelines;
                    identifyingPropertyName = "LINENUMBER";
                    break;
                case DisciplineTray:
                    tempHash = existingTraylines;
                    identifyingPropertyName = "TRAY_NUMBER";                    
                    break;
            }

            //Unknown disciplines have no lines to handle
            if (null != tempHash )
            {
                //Get the identifying property value
                IECPropertyValue propValue = ecInstance.GetPropertyValue(identifyingPropertyName);

                if (null != propValue)
                {
                    if (!propValue.IsNull)
                    {
                        //See if we have such a line
                        IECInstance storedInstance = tempHash[propValue.StringValue] as IECInstance;

                        //If we don't have one then locate it
                        //and create it along with its related
                        //components.
                        if (null == storedInstance)
                        {
                            //This method locates the line that
                            //is directly attached to this component
                            storedInstance = api.GetRelatedLineForComponent(ecInstance);

                            // When the component has no related line, nothing is cached, so the
                            // next call with the same value tries again.
                            if (null != storedInstance)
                            {
                                //This method fills in instance's related instances
                                storedInstance = api.FindAllInformationOnInstance(storedInstance, true);

                                try
                                {
                                    // The referenced-model test runs first, so a line that
                                    // satisfies both tests is copied with
                                    // CreateLineFromReferencedFile. A line satisfying neither is
                                    // cached as found.
                                    if (api.IsInstanceFromReferencedModel(storedInstance))
                                    {
                                        //We have to make a new line and its related
                                        //components so we don't have to deal with old ones
                                        storedInstance =
                                            CreateLineFromReferencedFile(storedInstance);
                                    }
                                    else if (utilities.IsECInstanceReferencedOut(storedInstance))
                                    {
                                        //We have to make a new line and its related
                                        //components so we don't have to deal with old ones
                                        storedInstance =
                                            CreateReferencedOutLine(storedInstance, discipline);
                                    }
                                }
                                catch (System.Runtime.CompilerServices.RuntimeWrappedException re)
                                {
                                    System.Diagnostics.Debug.WriteLine(re.Message);
                                    System.Diagnostics.Debug.WriteLine(re.StackTrace);
                                    throw re;
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Debug.WriteLine(e.Message);
                                    System.Diagnostics.Debug.WriteLine(e.StackTrace);
                                    throw e;
                                }

                                //Make sure we don't add a duplicate
                                if (!tempHash.ContainsKey(propValue.StringValue))
                                    tempHash.Add(propValue.StringValue, storedInstance);
                            }
                        }
                    }
                }


            }

        }

        /// <summary>
        /// Gives the line a unique NUMBER, then creates its discipline-specific system through the
        /// matching Create* method. The input instance itself is edited: it is made writable, its
        /// OPMS data is cleared and its NUMBER is replaced. The result is null for an unknown
        /// discipline. It is the existing system when one with the same NAME is already present.
        /// </summary>
        private IECInstance CreateReferencedOutLine(IECInstance instLine, ushort discipline)
        {
            BMECApi bmApi = BMECApi.Instance;

            //Identify the current line number and either increment it or insert a temp
            string unique = FindUniqueNumberForLine(instLine);

            //because this is a newly created instance, we know that deleting all
            //opms assignments will not cause any problems with the data.  The result
            //is that we don't have to worry about what inputs get provided back to us.
            instLine.IsReadOnly = false;        //Make sure it is not read only
            bmApi.ClearOPMSData(instLine);

            //Clear old number from this instance and distribute
            if (null != instLine.GetPropertyValue("NUMBER"))
                instLine.RemoveValue(instLine.GetPropertyValue("NUMBER"));

            //Create a new number valued property
            instLine.FindPropertyValue("NUMBER", true, false, false).StringValue
                = unique;

            IECInstance instSegment = null;

            switch (discipline)
            {
                case DisciplineHvac:
                    instSegment = CreateHVACSystem(instLine);
                    break;
                case DisciplinePiping:
                    instSegment = CreatePipeline(instLine);
                    break;
                case DisciplineTray:
                    instSegment = CreateTrayline(instLine);
                    break;
            }

            return instSegment;
        }

        /// <summary>
        /// Copies a line from a referenced model into the local one. Associated item names are
        /// parsed into paired lists. The line is then found locally by NAME or cloned. Each
        /// relationship of the source line whose class appears in those lists is rebuilt against a
        /// local copy of the related item.
        /// </summary>
        private IECInstance CreateLineFromReferencedFile(IECInstance instLine)
        {
            IECInstance localLine;
            IECRelationshipInstance localRelationship;
            BMECApi api = BMECApi.Instance;

            //These are for the related instance adding to the line
            IEnumerator<IECRelationshipInstance> enumerator;
            int relationIndex;

            //Retrieve the items that are associated and add them locally
            //Each object in the associations lists is in the format:
            //      "relatedName|relationshipNameString".
            ArrayList associations = SchemaUtilities.GetAssociatedItems(instLine.ClassDefinition);

            //Create two arraylist objects for storing relationship information
            ArrayList relationClasses = new ArrayList();
            ArrayList relationNames = new ArrayList();

            //Parse out the data by splitting each entry in the associations list
            //and placing it in two arraylist objects
            char[] separators = new char[1];
            separators[0] = '|';
            for (int i = 0; i < associations.Count; i++)
            {
                // For the entry "A|R", index i of relationClasses holds "A" and the same index of
                // relationNames holds "R". The shared index is what pairs them later.
                string[] parts = associations[i].ToString().Split(separators);
                relationClasses.Add(parts[0]);
                relationNames.Add(parts[1]);
            }

            //Make the line local, clear the data that is local from
            //the line and create a changeset to store all new information
            instLine.IsReadOnly = false;
            api.ClearOPMSData(instLine);

            ChangeSet changeSet = new ChangeSet();

            //Find out if we have a line already and use it if so
            localLine = QueryInstance(instLine.ClassDefinition.Name, "NAME",
               instLine["NAME"].StringValue);


            //Create the line locally for insertion
            if (null == localLine)
            {
                localLine = (IECInstance)((ICloneable)instLine).Clone();
                localLine.InstanceId = "new instance";
                changeSet.Add(localLine, ChangeSetElementState.New);
            }
            else  //We have to populate the existing local line with its related components
            {
                localLine = api.FindAllInformationOnInstance(localLine, true);
            }

            // The enumerator is disposed in the finally block, even if creating or linking an
            // instance throws partway through.
            enumerator = instLine.GetRelationshipInstances().GetEnumerator();
            try
            {
                //Populate all the related instances with the line
                while (enumerator.MoveNext())
                {
                    IECRelationshipInstance rel = enumerator.Current;
                    // Relationships whose class is not an associated-item relationship are
                    // skipped. When a name appears more than once, IndexOf picks its first entry.
                    relationIndex = relationNames.IndexOf(rel.ClassDefinition.Name);
                    if (relationIndex < 0)
                    {
                        continue;
                    }
                    string expected = relationClasses[relationIndex].ToString();
                    bool hasChanges;
                    IECInstance related = null;
                    localRelationship = (IECRelationshipInstance)rel.ClassDefinition.CreateInstance();
                    // If the source end has the expected class, the related item is the source and
                    // the local line is the target, which is the backward direction. Otherwise the
                    // item is taken from the target end and the line becomes the source.
                    if (rel.Source.ClassDefinition.Name == expected)
                    {
                        related = rel.Source;
                        related.IsReadOnly = false;
                        api.ClearOPMSData(related);

                        related = CreateInstance(related);
                        // The relationship built below is added only when Module1.ael returns
                        // false.
                        hasChanges = Module1.ael(localLine, related, rel.ClassDefinition, RelatedInstanceDirection.Backward);
                        localRelationship.Source = related;
                        localRelationship.Target = localLine;
                    }
                    else
                    {
                        related = rel.Target;
                        related.IsReadOnly = false;
                        api.ClearOPMSData(related);

                        related = CreateInstance(related);
                        hasChanges = Module1.ael(localLine, related, rel.ClassDefinition, RelatedInstanceDirection.Forward);
                        localRelationship.Target = related;
                        localRelationship.Source = localLine;
                    }
                    if (!hasChanges)
                    {
                        changeSet.Add(localRelationship, ChangeSetElementState.New);
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            // When the line already existed locally and no relationship was added, nothing is
            // committed. The change set is still disposed.
            if (changeSet.Count > 0)
            {
                api.BMPersistenceService.CommitChangeSet(api.Connection, changeSet);
            }

            changeSet.Dispose();

            return localLine;
        }

        /// <summary>
        /// Identify the current line number and either increment it or insert a temp
        /// this method also checks if a temp name is already used by an instance
        /// </summary>
        private string FindUniqueNumberForLine(IECInstance ecInstance)
        {
            IECPropertyValue propValue = ecInstance.FindPropertyValue("NUMBER", false, false, false);
            // When NUMBER is absent or null, FindPropertyValue is called again with its creation
            // flag set, so that a value exists to read.
            if (null == propValue || propValue.IsNull)
                //If we can't increment the number 
                //then we need to assign a temp and incremenet from there
                propValue = ecInstance.FindPropertyValue("NUMBER", true, false, false);

            String lineNumber = propValue.StringValue;

            string temp = "TEMP";
            if (!string.IsNullOrEmpty(lineNumber))
            {
                temp = "_TEMP";
            }
            string unique = lineNumber + temp;
            int suffix = 1;

            while (null != QueryInstance(ecInstance.ClassDefinition.Name, "NUMBER", unique))
            {
                unique = lineNumber + temp + suffix;
                suffix++;
            }

            return unique;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Standard IDisposable pattern implementation
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                PerformDispose();
            }
        }


        /// <summary>
        /// Sets things to null after disposal.
        /// </summary>
        private void PerformDispose()
        {
            // get rid of managed resources
            FreeCache();
            IDisposable disposable;

            disposable = _preModifyList as IDisposable;
            if (disposable != null)
                disposable.Dispose();
            _preModifyList = null;

            disposable = _jointMapList as IDisposable;
            if (disposable != null)
                disposable.Dispose();
            _jointMapList = null;

            CloseConnection();
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
