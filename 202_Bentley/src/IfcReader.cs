/*
 * Imports an IFC data file into EC instances and relationships attached to DGN elements. Read
 * validates the file, detects its IFC version, opens a session, loads the transform mapping,
 * parses the model and runs ReadModel, closing the model and session in finally blocks.
 * ReadInstance maps one IFC instance to an EC class, creates it, records the pairing in the
 * swizzler, and reads its properties onto a visible or hidden element. ReadRelation then creates
 * relationship instances from the transform's rel, ref and ref-list mappings. m_changeSet starts
 * null and must be assigned before any instance or relationship is created, since each new one is
 * added to it.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatform;
using Bentley.ECXAttributes;

namespace Bentley
{
    // =====================================================================================
    // Reader class.  Reads IFC datafile and writes ECInstances
    // =====================================================================================

    public sealed partial class IfcReader
    {
        /// <summary>
        /// Returned for every failure; Read returns 0 only on success.
        /// </summary>
        private const int ReadFailed = 0x8000;

        private IfcModel m_model;
        private IECSchema m_schema;
        private IfcSwizzler m_swizzler;
        private IfcTransform m_transform;

        private string m_roseFolder;
        private string m_transformFilePath;

        private ChangeSet m_changeSet;

        /// <summary>
        /// Only stores settings; the transform, model and swizzler are assigned anew by each Read.
        /// </summary>
        public IfcReader(IECSchema schema, string transformFilePath, string roseFolder)
        {
            m_changeSet = null;
            m_roseFolder = roseFolder;
            m_transformFilePath = transformFilePath;
            m_schema = schema;
        }

        /// <summary>
        /// Returns ReadFailed when the file is missing, its version cannot be detected, or the
        /// session yields no model. Status becomes 0 only after ReadModel returns normally; an
        /// exception from ReadModel propagates once the model and session are closed.
        /// </summary>
        public int Read(string inFileName, IntPtr modelRef, IfcProgress progress, ref RepositoryConnection retConnection, ref ChangeSet retChangeSet)
        {
            int status = ReadFailed;
            if (!File.Exists(inFileName))
            {
                IfcLogger.Error("File does not exist : ", inFileName);
                return ReadFailed;
            }

            IFCVERSION ifcVersion = new IfcFileSniffer(inFileName).getIfcVersion();
            if (IFCVERSION.IFCInvalidVersion == ifcVersion)
            {
                return ReadFailed;
            }

            string fileName = inFileName;
            // The match is case-insensitive anywhere in the path: "bridge" is passed on as
            // "bridge.ifc", while "site.STP" stays as it is. The existence check above used the
            // unmodified name.
            if (-1 == inFileName.IndexOf(".ifc", StringComparison.CurrentCultureIgnoreCase) &&
                -1 == inFileName.IndexOf(".stp", StringComparison.CurrentCultureIgnoreCase))
            {
                fileName = inFileName + ".ifc";
            }

            IfcSession session = new IfcSession(ifcVersion, modelRef, m_roseFolder);
            try
            {
                session.Open();
                m_transform = new IfcTransform(m_transformFilePath, modelRef, true);
                progress.ReportProgress("FileParsing", 4.0);

                IfcModel model = session.ReadModel(fileName);
                m_model = model;
                if (null != model)
                {
                    m_swizzler = model.Swizzler;
                    // The inner finally closes the model even if ReadModel throws, before the
                    // outer finally closes the session.
                    try
                    {
                        ReadModel(progress, ref retConnection, ref retChangeSet);
                    }
                    finally
                    {
                        m_model.Close();
                    }
                    status = 0;
                }
            }
            finally
            {
                session.Close();
            }
            return status;
        }

        /// <summary>
        /// Depends on the model, swizzler and transform fields, which Read assigns only after a
        /// model has been parsed.
        /// </summary>
        public void Clear()
        {
            m_model.Clear();
            m_swizzler.Clear();
            m_transform.Clear();
        }

        /// <summary>
        /// Returns null without any work when ecInstance is null. Otherwise the native read is
        /// begun, then every property is read, and any of those reads may supply the element.
        /// Fallback order: that element, else a visible element made from the IFC instance.
        /// PostParse may then replace the element or return null. If the result is null, the
        /// hiddenElement argument is used, or a new hidden element is made. The EC instance is
        /// appended to whichever element results.
        /// </summary>
        public unsafe Element ReadInstanceProperties(IfcInstance ifcInstance, IECInstance ecInstance, RepositoryConnection connection, Element hiddenElement)
        {
            Element element = null;
            if (null == ecInstance)
            {
                return element;
            }

            IEnumerator<IECProperty> properties = ecInstance.ClassDefinition.GetEnumerator(true);
            NativeMethods.BeginInstanceRead(ecInstance, ifcInstance);
            while (properties.MoveNext())
            {
                ReadInstanceProperty(ifcInstance, ecInstance, properties.Current, ref element);
            }

            if (null == element)
            {
                element = ifcInstance.MakeElementVisible(m_transform, (DgnModelRef*)m_model.ModelRef.ToPointer());
            }
            if (null != element)
            {
                element = ifcInstance.PostParse(element, ecInstance);
            }
            if (null == element)
            {
                if (hiddenElement != null)
                {
                    element = hiddenElement;
                }
                else
                {
                    element = ifcInstance.MakeElementHidden(m_transform, (DgnModelRef*)m_model.ModelRef.ToPointer());
                }
            }
            if (null != element)
            {
                AppendECInstance(element, ecInstance, connection);
            }
            return element;
        }

        /// <summary>
        /// The transform's map values hold the EC class name at [0] and the source and target
        /// relationship class names at [1] and [2]. The relationship object itself becomes an EC
        /// instance. It is then linked to the target as source of the target relationship, and to
        /// the source as target of the source relationship. When both links are made, the source
        /// link is the one returned.
        /// </summary>
        private IECRelationshipInstance ReadObjectifiedRelationship(IfcInstance ifcInstance, RepositoryConnection connection)
        {
            IECRelationshipInstance relInstance = null;
            if (null == ifcInstance)
            {
                return relInstance;
            }

            string ifcClassName = ifcInstance.GetClassName();
            if (null == ifcClassName)
            {
                return relInstance;
            }

            string[] mapValues = m_transform.RelObjMapValue(ifcClassName);
            string ecClassName = mapValues[0];
            if (null == ecClassName)
            {
                return relInstance;
            }

            IECClass ecClass = m_schema.GetClass(ecClassName);
            if (null == ecClass)
            {
                return relInstance;
            }

            IECInstance ecInstance = ecClass.CreateInstance();
            m_changeSet.Add(ecInstance, ChangeSetElementState.New);
            ecInstance.InstanceId = Guid.NewGuid().ToString();
            // The swizzler entry is added before the properties are read, matching the order used
            // in ReadInstance.
            m_swizzler.AddInstanceEntry(ifcInstance, ecInstance);
            ReadInstanceProperties(ifcInstance, ecInstance, connection, null);

            string sourceRelClassName = mapValues[1];
            string targetRelClassName = mapValues[2];
            if (null != sourceRelClassName && null != targetRelClassName)
            {
                IECRelationshipClass sourceRelClass = m_schema.GetClass(sourceRelClassName) as IECRelationshipClass;
                IECRelationshipClass targetRelClass = m_schema.GetClass(targetRelClassName) as IECRelationshipClass;
                if (null != sourceRelClass && null != targetRelClass)
                {
                    IECInstance ecSource = m_swizzler.GetECInstance(ifcInstance.GetRefBN(sourceRelClass.Source.RoleLabel));
                    IECInstance ecTarget = m_swizzler.GetECInstance(ifcInstance.GetRefBN(targetRelClass.Target.RoleLabel));

                    if (null != ecTarget)
                    {
                        relInstance = targetRelClass.CreateInstance() as IECRelationshipInstance;
                        relInstance.Source = ecInstance;
                        relInstance.Target = ecTarget;
                        m_changeSet.Add(relInstance, ChangeSetElementState.New);
                    }
                    if (null != ecSource)
                    {
                        relInstance = sourceRelClass.CreateInstance() as IECRelationshipInstance;
                        relInstance.Source = ecSource;
                        relInstance.Target = ecInstance;
                        m_changeSet.Add(relInstance, ChangeSetElementState.New);
                    }
                }
            }
            return relInstance;
        }

        /// <summary>
        /// Returns null if the class is unmapped, ShouldReadInstance rejects the instance, or the
        /// class is neither a domain nor a custom attribute class. Otherwise the IFC instance is
        /// registered with the model, and the new EC instance gets a fresh GUID id, a swizzler
        /// entry and its defaults before its properties are read.
        /// </summary>
        private IECInstance ReadInstance(IfcInstance ifcInstance, RepositoryConnection connection, bool wantInActive, Element hiddenElement)
        {
            IECInstance ecInstance = null;
            if (null == ifcInstance)
            {
                return ecInstance;
            }

            string ecClassName = ifcInstance.GetECClassName(m_transform, wantInActive);
            if (null == ecClassName ||
                !ShouldReadInstance(ifcInstance, m_transform.ClassWhereUsedInValue(ecClassName), m_transform.ClassWhereNotUsedInValue(ecClassName)))
            {
                return ecInstance;
            }

            IECClass ecClass = GetECClass(ecClassName);
            if (null == ecClass || !(ecClass.IsDomainClass || ecClass.IsCustomAttribute))
            {
                return ecInstance;
            }

            m_model.RegisterInstance(ifcInstance);
            ecInstance = ecClass.CreateInstance();
            m_changeSet.Add(ecInstance, ChangeSetElementState.New);
            ecInstance.InstanceId = Guid.NewGuid().ToString();
            m_swizzler.AddInstanceEntry(ifcInstance, ecInstance);
            SetInstanceDefaults(ecInstance);
            ReadInstanceProperties(ifcInstance, ecInstance, connection, hiddenElement);
            return ecInstance;
        }

        /// <summary>
        /// Needs a relationship class, a source, and either an IFC target or an EC target. A target
        /// not yet converted is read on demand only when mapOptions[3] is "true". It is read with
        /// inactive classes allowed and then has its own relations read. With no target found, no
        /// relationship is created and null is returned.
        /// </summary>
        private IECRelationshipInstance AddRelationRef(IECInstance ecSource, IfcInstance ifcRefTarget,
                                                       IECInstance ecTarget, IECRelationshipClass relClass,
                                                       RepositoryConnection connection, string[] mapOptions)
        {
            IECRelationshipInstance relInstance = null;
            if (null == relClass || null == ecSource)
            {
                return relInstance;
            }
            if (null == ifcRefTarget && null == ecTarget)
            {
                return relInstance;
            }

            if (null == ecTarget)
            {
                ecTarget = m_swizzler.GetECInstance(ifcRefTarget);
                if (null == ecTarget && null != mapOptions && mapOptions[3] == "true")
                {
                    ecTarget = ReadInstance(ifcRefTarget, connection, true, null);
                    if (null != ecTarget)
                    {
                        ReadRelation(ifcRefTarget, connection);
                    }
                }
                if (null == ecTarget)
                {
                    return relInstance;
                }
            }

            relInstance = relClass.CreateInstance() as IECRelationshipInstance;
            relInstance.Source = ecSource;
            relInstance.Target = ecTarget;
            m_changeSet.Add(relInstance, ChangeSetElementState.New);
            return relInstance;
        }

        /// <summary>
        /// Returns null for null instances, instances already completed, or instances with no EC
        /// counterpart. The class names run from most derived to root. For each name, a rel mapping
        /// is applied and skips that name's ref and ref-list mappings, while ref and ref-list
        /// mappings are both applied. mapOptions[0] names the IFC attribute.
        /// </summary>
        private IECRelationshipInstance ReadRelation(IfcInstance ifcInstance, RepositoryConnection connection)
        {
            IECRelationshipInstance relInstance = null;
            if (null == ifcInstance || ifcInstance.m_parseComplete || null == m_swizzler.GetECInstance(ifcInstance))
            {
                return null;
            }

            List<string> ecClassNames = GetECClassNames(ifcInstance);
            if (null != ecClassNames)
            {
                foreach (string ecClassName in ecClassNames)
                {
                    string relClassName = m_transform.RelMapValue(ecClassName);
                    if (null != relClassName)
                    {
                        relInstance = ReadRelationRel(ifcInstance, m_schema.GetClass(relClassName) as IECRelationshipClass);
                        continue;
                    }

                    List<string> refClassNames = m_transform.RefIMapValue(ecClassName);
                    if (null != refClassNames)
                    {
                        foreach (string refClassName in refClassNames)
                        {
                            string[] mapOptions = m_transform.RefMapValue(refClassName);
                            relInstance = ReadRelationRef(ifcInstance, m_schema.GetClass(refClassName) as IECRelationshipClass, mapOptions[0], connection, mapOptions);
                        }
                    }

                    List<string> refListClassNames = m_transform.RefListIMapValue(ecClassName);
                    if (null != refListClassNames)
                    {
                        foreach (string refListClassName in refListClassNames)
                        {
                            string[] mapOptions = m_transform.RefListMapValue(refListClassName);
                            relInstance = ReadRelationRefList(ifcInstance, m_schema.GetClass(refListClassName) as IECRelationshipClass, mapOptions[0], connection, mapOptions);
                        }
                    }
                }
            }

            // Set only after all mappings are handled, so later calls for this instance return
            // null.
            ifcInstance.m_parseComplete = true;
            // This is whatever the last mapping call returned, which can be null even when earlier
            // mappings created relationships.
            return relInstance;
        }

        /// <summary>
        /// The source comes from the attribute named by the source role label. A single referenced
        /// target gives one relationship. Otherwise one relationship is made per instance in the
        /// target attribute's reference list, and the last one made is returned.
        /// </summary>
        private IECRelationshipInstance ReadRelationRel(IfcInstance ifcInstance, IECRelationshipClass relClass)
        {
            IECRelationshipInstance relInstance = null;
            if (null == relClass)
            {
                return relInstance;
            }

            IECInstance ecSource = m_swizzler.GetECInstance(ifcInstance.GetRefBN(relClass.Source.RoleLabel, true));
            if (null == ecSource)
            {
                return relInstance;
            }

            IECInstance ecTarget = m_swizzler.GetECInstance(ifcInstance.GetRefBN(relClass.Target.RoleLabel));
            if (null != ecTarget)
            {
                relInstance = relClass.CreateInstance() as IECRelationshipInstance;
                relInstance.Source = ecSource;
                relInstance.Target = ecTarget;
                m_changeSet.Add(relInstance, ChangeSetElementState.New);
            }
            else
            {
                foreach (IECInstance target in m_swizzler.GetECInstances(ifcInstance.GetRefsBN(relClass.Target.RoleLabel)))
                {
                    relInstance = relClass.CreateInstance() as IECRelationshipInstance;
                    relInstance.Source = ecSource;
                    relInstance.Target = target;
                    m_changeSet.Add(relInstance, ChangeSetElementState.New);
                }
            }
            return relInstance;
        }

        /// <summary>
        /// When the attribute holds no instance reference, its select type is looked up in the type
        /// map. A match is turned into an EC instance built from the attribute value, added to the
        /// change set and attached to a new hidden element. The target then goes to AddRelationRef.
        /// </summary>
        private unsafe IECRelationshipInstance ReadRelationRef(IfcInstance ifcInstance, IECRelationshipClass relClass, string refName, RepositoryConnection connection, string[] mapOptions)
        {
            IECRelationshipInstance relInstance = null;
            IECInstance ecSource = m_swizzler.GetECInstance(ifcInstance);
            if (null == ecSource)
            {
                return relInstance;
            }

            IECInstance ecTarget = null;
            bool readTarget = mapOptions != null && mapOptions[3] == "true";
            IfcInstance ifcTarget = ifcInstance.GetRefBN(refName, !readTarget);
            if (null == ifcTarget)
            {
                string typeClassName = m_transform.TypeMapValue(ifcInstance.GetSelectTypeBN(refName));
                if (null != typeClassName)
                {
                    ecTarget = ifcInstance.GetAttrTypeSelect(m_schema.GetClass(typeClassName), refName);
                    if (null != ecTarget)
                    {
                        m_changeSet.Add(ecTarget, ChangeSetElementState.New);
                        Element hiddenElement = ifcInstance.MakeElementHidden(m_transform, (DgnModelRef*)m_model.ModelRef.ToPointer());
                        AppendECInstance(hiddenElement, ecTarget, connection);
                    }
                }
            }

            relInstance = AddRelationRef(ecSource, ifcTarget, ecTarget, relClass, connection, mapOptions);
            return relInstance;
        }

        /// <summary>
        /// whereUsedIn takes precedence. When it is set, the instance is read only if some instance
        /// uses it in that context and the user's class is mapped. Otherwise the instance is
        /// rejected only if it is used in the whereNotUsedIn context, and both null means it is
        /// read.
        /// </summary>
        private bool ShouldReadInstance(IfcInstance ifcInstance, string whereUsedIn, string whereNotUsedIn)
        {
            if (null != whereUsedIn)
            {
                IfcInstance usingInstance = ifcInstance.UsedIn(whereUsedIn);
                if (null != usingInstance)
                {
                    return null != m_transform.GetClassMapIValue(usingInstance.GetClassName());
                }
                return false;
            }
            if (null != whereNotUsedIn && null != ifcInstance.UsedIn(whereNotUsedIn))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With no schema in the transform, the class comes from the main schema. A mapped schema
        /// name that begins with the main schema's full name also resolves there. Any other name is
        /// cut at its first '.' and that short name is located as a LatestCompatible schema in the
        /// model's DGN model. A name without '.' makes Substring throw.
        /// </summary>
        private unsafe IECClass GetECClass(string ecClassName)
        {
            string schemaName = m_transform.GetClassSchema(ecClassName);
            if (null == schemaName)
            {
                return m_schema.GetClass(ecClassName);
            }

            IECClass ecClass = null;
            string fullName = m_schema.FullName;
            if (0 == string.Compare(fullName, 0, schemaName, 0, fullName.Length))
            {
                ecClass = m_schema.GetClass(ecClassName);
            }
            else
            {
                string shortSchemaName = schemaName.Substring(0, schemaName.IndexOf('.'));
                DgnModel* dgnModel = NativeMethods.GetDgnModel((DgnModelRef*)m_model.ModelRef.ToPointer());
                IECSchema schema = Bentley.ECXAttributes.ECXAttributes.LocateSchema(new IntPtr(dgnModel), true, shortSchemaName, 1, 0, SchemaMatchType.LatestCompatible);
                if (null != schema)
                {
                    ecClass = schema.GetClass(ecClassName);
                }
            }
            return ecClass;
        }

        /// <summary>
        /// Returns null when there is no mapping or class. Otherwise the class name is followed by
        /// its ancestors, taking only the first base class at each level: class C with base B,
        /// whose base is A, gives [C, B, A].
        /// </summary>
        private List<string> GetECClassNames(IfcInstance ifcInstance)
        {
            List<string> ecClassNames = null;
            if (null == ifcInstance)
            {
                return ecClassNames;
            }

            string ecClassName = ifcInstance.GetECClassName(m_transform, true);
            if (null == ecClassName)
            {
                return ecClassNames;
            }

            IECClass ecClass = GetECClass(ecClassName);
            if (null != ecClass)
            {
                ecClassNames = new List<string>();
                do
                {
                    ecClassNames.Add(ecClass.Name);
                    ecClass = (null != ecClass.BaseClasses) ? ecClass.BaseClasses[0] : null;
                } while (null != ecClass);
            }
            return ecClassNames;
        }
    }

}
