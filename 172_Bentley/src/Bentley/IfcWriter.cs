/*
 * Converts EC instances of a DGN model into an IFC file. Write rejects an invalid version, opens
 * an IfcSession, gets an IfcModel on a temporary .stp path and passes control to WriteModel.
 * WriteModel loads the instances through an EC repository connection, or uses the ones passed in,
 * and walks them twice. In the first pass, WriteInstance creates one IFC entity for each mapped
 * instance and records it in the swizzler. In the second pass, WriteRelation looks up those
 * recorded entities to fill reference attributes, aggregates and relation entities, so every
 * instance must be written before any relationship. Afterwards Write saves the model, closes the
 * session, moves the temp file to the .ifc output and clears all shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.IO;

namespace Bentley
{
    /// <summary>
    /// Flags that denote the IFC Schema version
    /// </summary>
    public enum IFCVERSION
    {
        /// <summary>
        /// ParseIfcVersion never produces IFC1x5. IFCInvalidVersion is its failure value, and
        /// passing it makes Write return 0x8000 at once.
        /// </summary>
        IFC1x5,
        IFC2x_final,
        IFC2x2_final,
        IFC2x3,
        IFC4,
        structural_frame_schema,
        IFCInvalidVersion
    }

    public sealed partial class IfcWriter
    {
        /// <summary>
        /// Set during Write. Clear calls into this field and m_swizzler, so it relies on Write
        /// having got a model first.
        /// </summary>
        private IfcModel m_model;

        private Bentley.ECObjects.Schema.IECSchema m_schema;

        /// <summary>
        /// Records which IFC instance was created for each EC instance, plus relation entities
        /// keyed by source. The first pass fills it and the second pass reads it.
        /// </summary>
        private IfcSwizzler m_swizzler;

        /// <summary>
        /// Supplied by the caller. It holds the lookup tables from EC class, relationship and
        /// property names to IFC entity and attribute names. Every mapping decision in this class
        /// reads from it, and Clear resets it after each Write.
        /// </summary>
        private IfcTransform m_transform;

        public IfcWriter(Bentley.ECObjects.Schema.IECSchema schema, IfcTransform transform)
        {
            m_schema = schema;
            m_transform = transform;
        }

        /// <summary>
        /// Returns 0 on success, or 0x8000 when the version is invalid or the session gives no
        /// model. The EC instances come from modelInstances, or from a repository query when that
        /// argument is null.
        /// </summary>
        public unsafe int Write(string outFileName, System.IntPtr modelRef, IFCVERSION ifcVersion, IfcProgress progress, IEnumerable<IECInstance> modelInstances)
        {
            if (IFCVERSION.IFCInvalidVersion == ifcVersion)
            {
                return 0x8000;
            }

            modelRef = AsModelRef(modelRef);
            IfcSession ifcSession = new IfcSession(ifcVersion, modelRef);

            ifcSession.Open();

            // GetTempFileName returns a unique .tmp path. The model is written under the same name
            // with .stp in place of .tmp.
            string tempOutFileName = System.IO.Path.GetTempFileName();
            tempOutFileName = tempOutFileName.Replace(".tmp", ".stp");

            IfcModel ifcModel = ifcSession.GetModel(tempOutFileName);

            m_model = ifcModel;
            if (null == ifcModel)
            {
                return 0x8000;
            }

            // The swizzler belongs to the model just created, so the EC-to-IFC lookups start empty
            // for this write.
            m_swizzler = ifcModel.Swizzler;
            {
                /* Write the model */
                WriteModel(m_schema, (Bentley.Ustn.DgnModelRef*)modelRef.ToPointer(), ifcModel, progress, modelInstances);

                /* All done writing the model */
                m_model.SaveChanges();
            }

            ifcSession.Close();

            // With a null or empty outFileName, the result stays at the temp .stp path.
            if (null != outFileName && 0 != outFileName.Length)
            {
                string newOutFileName = outFileName;

                // ".ifc" is searched for anywhere in the name. Example: "site" becomes "site.ifc",
                // while "site.ifc" is kept as is.
                if (-1 == outFileName.IndexOf(".ifc"))
                {
                    newOutFileName = outFileName + ".ifc";
                }

                // An existing file is deleted first because File.Move throws when the destination
                // already exists.
                if (File.Exists(newOutFileName))
                {
                    File.Delete(newOutFileName);
                }
                File.Move(tempOutFileName, newOutFileName);
            }

            // Resets the model, swizzler and transform, so the next Write starts without the
            // lookups from this one.
            Clear();

            return 0;
        }

        public void Clear() {
            m_model.Clear();
            m_swizzler.Clear();
            m_transform.Clear();
        }

        private int WriteInstance(IfcModel pIfcModel, IECInstance ecInstance)
        {
            // Null instances and type instances are skipped here. The relation writers emit type
            // instances as type selects on the referencing entity.
            if (null != (object)ecInstance && !Module1.IsTypeInstance(ecInstance))
            {
                string ecClassname = ecInstance.ClassDefinition.Name;
                string value = m_transform.ClassMapValue(ecClassname);
                if (null != value)
                {
                    if (ShouldWriteInstance(ecInstance))
                    {
                        // The entity is created under the mapped IFC name, and its required
                        // aggregates are initialised. It is registered in the swizzler before its
                        // properties are written. Each property of the class then goes to
                        // WriteInstanceProperty.
                        IfcInstance ifcInstance = pIfcModel.CreateInstanceBN(value);
                        InitAggregates(ifcInstance, value);
                        m_swizzler.AddInstanceIDEntry(ecInstance, ifcInstance);

                        IEnumerator<IECProperty> properties = ecInstance.ClassDefinition.GetEnumerator(true);
                        while (properties.MoveNext())
                        {
                            WriteInstanceProperty(pIfcModel, ifcInstance, ecInstance, properties.Current);
                        }
                    }
                    else {
                        IfcLogger.Warning("No instance not written : ", ecInstance.ClassDefinition.Name);
                    }
                }
                else
                {
                    IfcLogger.Warning("No class mapping found for : ", ecClassname);
                }
                // A return value of 0 is given in every case, including a missing mapping, which
                // is only logged.
                return 0;
            }
            return 0;
        }


        private int WriteRelation(IfcModel pIfcModel, IECInstance ecInstance)
        {

            // Relationships are written only for instances whose class has a class mapping. The
            // class of each relationship picks the writer: Ref sets a single attribute, RefList
            // and RefSet both append to an aggregate, and any other class becomes a separate IFC
            // relation entity.
            if (null != (object)ecInstance && null != pIfcModel)
            {
                string ecClassname = ecInstance.ClassDefinition.Name;
                string value = m_transform.ClassMapValue(ecClassname);
                if (null != value)
                {
                    using (IEnumerator<IECRelationshipInstance> enumerator = ecInstance.GetRelationshipInstances().GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            // A relationship whose source and target are both this instance still
                            // passes the skip check below and is written once from here.
                            IECRelationshipInstance rel = enumerator.Current;
                            // A relationship that the instance only receives is written from its source.
                            if (ReferenceEquals(rel.Target, ecInstance) && !ReferenceEquals(rel.Source, ecInstance))
                                continue;

                            /* parse for each relationship type. */
                            if (rel.ClassDefinition.Is(this.m_schema.GetClass("Ref")))
                            {
                                WriteRelationRef(pIfcModel, rel);
                            }
                            else if (rel.ClassDefinition.Is(this.m_schema.GetClass("RefList")))
                            {
                                WriteRelationRefList(pIfcModel, rel);

                            }
                            else if (rel.ClassDefinition.Is(this.m_schema.GetClass("RefSet")))
                            {
                                WriteRelationRefList(pIfcModel, rel);
                            }
                            else
                            {
                                WriteRelationRel(pIfcModel, rel);
                            }
                        }
                    }
                }
                return 0;
            }
            return 0;
        }


        private int WriteRelationRel(IfcModel pIfcModel, IECRelationshipInstance rel)
        {
            // Nothing is written unless the relationship class has a relation mapping and both
            // ends already have IFC instances from the first pass.
            if (null != (object)rel && null != pIfcModel)
            {
                /* remap the register the ifc instance id's */
                string ecRelname = rel.ClassDefinition.Name;
                string valueRel = m_transform.RelMapValue(ecRelname);
                if (null != valueRel)
                {
                    IfcInstance ifcRelation = null;
                    IfcInstance ifcSource = m_swizzler.GetIfcInstanceById(rel.Source);
                    IfcInstance ifcTarget = m_swizzler.GetIfcInstanceById(rel.Target);
                    if (null != ifcSource && null != ifcTarget)
                    {
                        // The lookup passes only the source instance. A later relationship from
                        // the same source that reaches this point therefore reuses the same
                        // relation entity and appends its target to the same aggregate.
                        ifcRelation = m_swizzler.GetIfcRelation(rel.Source);
                        if (null == (object)ifcRelation)
                        {
                            ifcRelation = pIfcModel.CreateInstanceBN(valueRel);

                            m_swizzler.AddRelationEntry(rel.Source, ifcRelation);
                        }
                        IECRelationshipClass relClass = rel.ClassDefinition as IECRelationshipClass;

                        if (null != (object)relClass)
                        {
                            IECClass c = relClass;

                            // Walks the class and then its first base class at each level up to
                            // the root. At each level, a property whose "Class.Property" key maps
                            // to MakeStringGlobalId gets a new global ID string. IFC members that
                            // the EC class lacks get a reference to the owner history when their
                            // listed value is MakeReferenceToStaticOwnerHistory. Other mapped
                            // values are ignored here.
                            do
                            {
                                IEnumerator<IECProperty> properties = c.GetEnumerator(false);
                                while (properties.MoveNext())
                                {
                                    IECProperty property = properties.Current;
                                    string combinedName = c.Name + "." + property.Name;
                                    string sValue = m_transform.RelMapValue(combinedName);
                                    if (null != sValue && sValue == "MakeStringGlobalId")
                                    {
                                        ifcRelation.PutAttrBN(property.Name, pIfcModel.MakeStringGlobalId());
                                    }
                                }
                                /* look for properties added by ifc but not in the EC class.
                                 * These will be added with specified values
                                 * */
                                List<string[]> names = m_transform.ClassMissingMembers(c.Name);
                                if (null != (object)names) {
                                    foreach (string[] nameValuePair in names)
                                    {
                                        if (nameValuePair[1] == "MakeReferenceToStaticOwnerHistory")
                                        {
                                            ifcRelation.PutAttrBN(nameValuePair[0], pIfcModel.MakeReferenceToStaticOwnerHistory());
                                        }
                                    }
                                }
                                if (c.HasBaseClasses)
                                {
                                    c = c.BaseClasses[0];
                                }
                                else c = null;

                            } while (null != (object)c);

                            // The source role label names a single-valued attribute. The target
                            // role label names an aggregate, which is why several targets can
                            // collect on one relation.
                            ifcRelation.PutAttrBN(relClass.Source.RoleLabel, ifcSource);
                            ifcRelation.AddAggrBN(relClass.Target.RoleLabel, ifcTarget);
                        }
                    }
                }
                return 0;
            }
            return 0;
        }


        private int WriteRelationRef(IfcModel pIfcModel, IECRelationshipInstance rel)
        {
            if (null != (object)rel && null != pIfcModel)
            {
                string ecRefname = ((IECNamed)rel.ClassDefinition).Name;
                // Element 0 of the mapped array is the IFC attribute name on the source entity.
                string[] valueRef = m_transform.RefMapValue(ecRefname);
                if (null != valueRef)
                {
                    string attrName = valueRef[0];
                    IfcInstance ifcSource = m_swizzler.GetIfcInstanceById(rel.Source);
                    IfcInstance ifcTarget = m_swizzler.GetIfcInstanceById(rel.Target);
                    // If the target has an IFC instance, it is referenced directly. A type
                    // instance, which the first pass never writes, is stored as a type select. Any
                    // other unwritten target leaves the attribute untouched.
                    if (null != ifcSource)
                    {
                        if (null != ifcTarget)
                        {
                            ifcSource.PutAttrBN(attrName, ifcTarget);
                        }
                        else
                        {
                            if (Module1.IsTypeInstance(rel.Target))
                            {
                                ifcSource.PutAttrTypeSelect(rel.Target, attrName);
                            }
                        }
                    }
                }
                return 0;
            }
            return 0;
        }


        private int WriteRelationRefList(IfcModel pIfcModel, IECRelationshipInstance rel)
        {
            if (null != (object)rel && null != pIfcModel)
            {
                string [] valueRefList;

                string ecRefListname = ((IECNamed)rel.ClassDefinition).Name;
                valueRefList = m_transform.RefListMapValue(ecRefListname);
                if (null != valueRefList)
                {
                    string attrName = valueRefList[0];
                    IfcInstance ifcSource = m_swizzler.GetIfcInstanceById(rel.Source);
                    IfcInstance ifcTarget = m_swizzler.GetIfcInstanceById(rel.Target);
                    if (null != ifcSource)
                    {
                        if (null != ifcTarget)
                        {
                            // The two extra mapped values are passed to AddAggrBN only when both
                            // are present. Otherwise the target is simply appended.
                            if (null != valueRefList[1] && null != valueRefList[2])
                            {
                                ifcSource.AddAggrBN(attrName, ifcTarget, valueRefList[1], valueRefList[2]);
                            }
                            else
                            {
                                ifcSource.AddAggrBN(attrName, ifcTarget);
                            }
                        }
                        else
                        {
                            // A target that is a type instance is appended as a type select,
                            // matching the single-valued case in WriteRelationRef.
                            if (Module1.IsTypeInstance(rel.Target))
                            {
                                ifcSource.AddAttrTypeSelect(rel.Target, attrName);
                            }
                        }
                    }
                }
                return 0;
            }
            return 0;
        }


        private int WriteInstanceList(IfcModel pIfcModel, IList<IECInstance> instanceList)
        {
            // A null list writes nothing. Each element goes through WriteInstance, with the same
            // skipping rules.
            if (null == instanceList)
                return 0;
            using (var it = instanceList.GetEnumerator())
            {
                for (; it.MoveNext();)
                {
                    IECInstance ecInstance = it.Current;

                    WriteInstance(pIfcModel, ecInstance);
                }
            }
            return 0;
        }


        private unsafe void WriteModel(IECSchema ecSchema, Bentley.Ustn.DgnModelRef* pModelRef, IfcModel ifcModel, IfcProgress progress, IEnumerable<IECInstance> modelInstances)
        {
            // The reported percentages rise from 10 through 15, 60 and 75 to 95 and 100 as
            // loading, querying, instance writing, relationship writing and cleanup finish.
            progress.ReportProgress("LoadingEC", 10.0);
            IECInstance ecInstance;

            /* load the instances */
            ECSystem.Session.ECSession ecSession = ECSystem.Session.SessionManager.CreateSession();

            ECSystem.Repository.RepositoryConnectionService service = ECSystem.Repository.RepositoryConnectionServiceFactory.GetService();

            // The repository connection is opened on the DgnCache of the model, with extensions
            // limited to ECXAttributesExtension.
            DgnCache* dgnCache = Module1.mdlModelRef_getCache((Bentley.Ustn.DgnModelRef*)pModelRef);

            System.IntPtr ecWtfCache = new System.IntPtr((void*)(dgnCache));

            /* get the descriptors */
            Collections.IExtendedParameters parameters = Collections.ExtendedParameters.Create(Bentley.DGNECPlugin.DgnECPersistence.ConnectionExtendedParameterKey_DgnCacheP_as_IntPtr, ecWtfCache);

            List<string> extensionsFilter = new List<string>();
            extensionsFilter.Add("Bentley.DGNECPlugin.ECXAttributesExtension");

            parameters.Add("ExtensionsFilter", extensionsFilter);

            string key = Bentley.DGNECPlugin.DgnECPersistence.ConnectionLocation_DgnCacheP_as_IntPtr;

            ECSystem.Repository.RepositoryConnection connection = service.Open(ecSession, Bentley.DGNECPlugin.Constants.PluginID, key, null, parameters);

            progress.ReportProgress("LoadingECInstances", 15.0);

            global::Bentley.EC.Persistence.QueryResults results = null;
            // When the caller supplies no instances, they are queried from the model reference
            // held by ifcModel. The instances are taken from every page of the result.
            if (null == modelInstances)
            {
                {
                    System.IntPtr modelRef = ifcModel.ModelRef;
                    global::Bentley.EC.Persistence.Query.ECQuery query = GetECQuery(connection, modelRef);

                    {
                        results = global::Bentley.EC.Persistence.PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, 1, global::Bentley.EC.Persistence.LoadModifiers.None, null);
                        modelInstances = results.ElementsInAllPages;
                    }
                }
            }
            progress.ReportProgress("TransformingInstances", 60.0);

            int instanceCount = 0;
            int relationCount = 0;

            // The dimensionality indices are built over the whole instance set before any instance
            // is written.
            m_transform.BuildDimensionalityIndices(modelInstances, m_schema);

            // The instances are enumerated twice, so modelInstances must be a sequence that can be
            // read more than once. Two passes are needed because relationships can only reference
            // IFC instances that the first pass has already created.
            using (IEnumerator<IECInstance> enumerator = modelInstances.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ecInstance = enumerator.Current;

                    WriteInstance(ifcModel, ecInstance);

                    instanceCount++;
                }
            }
            progress.ReportCount("NoOfInstancesCreated", instanceCount);
            progress.ReportProgress("TransformingRelationships", 75.0);
            using (IEnumerator<IECInstance> enumerator = modelInstances.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ecInstance = enumerator.Current;

                    WriteRelation(ifcModel, ecInstance);

                    // This counts instances passed to WriteRelation, not relationships that were
                    // actually written.
                    relationCount++;
                }
            }


            // The query results are disposed only after both passes, since modelInstances may come
            // from them.
            if (null != (object)results)
            {
                ((IDisposable)results).Dispose();
            }

            progress.ReportCount("NoOfRelationshipsCreated", relationCount);
            
            progress.ReportProgress("Cleanup", 95.0);

            service.Close(connection, null);
            progress.ReportProgress("Done", 100.0);
            return;
        }


        private unsafe global::Bentley.EC.Persistence.Query.ECQuery GetECQuery(ECSystem.Repository.RepositoryConnection connection, System.IntPtr modelRef)
        {
            global::Bentley.EC.Persistence.Query.ECQuery rtnVal = new global::Bentley.EC.Persistence.Query.ECQuery();
            List<string> schemas = m_transform.GetSchemas();

            if (null != schemas)
            {
                foreach (string sch in schemas)
                {
                    // Keeps the text before the first '.', for example "Plant.01.00" gives
                    // "Plant". A name with no '.' makes Substring throw
                    // ArgumentOutOfRangeException.
                    string schemaName = sch.Substring(0, sch.IndexOf('.'));

                    DgnCache* dgnCache = Module1.mdlModelRef_getCache((Bentley.Ustn.DgnModelRef*)modelRef.ToPointer());
                    System.IntPtr cachePtr = new System.IntPtr((void*)dgnCache);

                    IECSchema schema = (IECSchema)ECXAttributes.ECXAttributes.LocateSchema(cachePtr, true, schemaName, 1, 0, Bentley.ECObjects.Schema.SchemaMatchType.LatestWriteCompatible);
                    if (null != (object)schema)
                    {
                        global::Bentley.ECObjects.Schema.IECClass[] classes = schema.GetClasses();
                        if (null != classes)
                        {
                            int index = 0;
                            if (0 < classes.Length)
                            {
                                do
                                {
                                    /* exclude classes with base classes since i'm searching for base classes instead.
                                     * This can probably be removed since the QueryHandler makes sure that each instance is returned only once.

                                     */
                                    global::Bentley.ECObjects.Schema.IECClass c = classes[index];

                                    // Only classes without base classes are added, each with the
                                    // flag set to true.
                                    if (!c.HasBaseClasses)
                                    {
                                        rtnVal.AddSearchClass(c, true);
                                    }

                                    ++index;
                                }
                                while (index < classes.Length);
                            }
                        }
                    }
                }
            }
            // All properties are selected, and related instances are requested through
            // SelectAllRelatedInstances, so each result carries the relationships that the second
            // pass walks.
            rtnVal.SelectClause.SelectAllProperties = true;
            global::Bentley.EC.Persistence.Query.QueryHelper.SelectAllRelatedInstances(rtnVal, connection, true, 1);
            return rtnVal;
        }

        /// <summary>
        /// Hook - called from the WriteInstance
        /// </summary>
        private int InitAggregates(IfcInstance ifcInstance, string ecClassname)
        {
            // It is called from WriteInstance with the mapped IFC name, not the EC class name.
            // Each listed name must resolve to a relationship class in m_schema; otherwise the
            // cast gives null and accessing Source throws. When the source cardinality has a lower
            // limit of 1, an empty aggregate is started under the attribute name from
            // RefListMapValue, before any relationship is written.
            List<string> sList = m_transform.RefListIMapValue(ecClassname);
            if (null != sList)
            {
                foreach (string ec in sList)
                {
                    string n = ec;
                    if (1 == (m_schema.GetClass(n) as IECRelationshipClass).Source.Cardinality.LowerLimit)
                    {
                        string[] attrNames = m_transform.RefListMapValue(n);

                        if (null != attrNames)
                        {
                            ifcInstance.AddAggrBN(attrNames[0], (IfcInstance)null);
                        }
                    }
                }
            }
            return 0;
        }
    }
}
