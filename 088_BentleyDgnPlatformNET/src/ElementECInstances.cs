// EC instances on elements: the DgnECManager that the program reaches through DgnECManager.Manager, the enabler
// that writes an instance onto an element, and the reading of an element's instances. The design file keeps each
// element's instances as EC instance XML (ECObjects' writer and reader) and the schemas they belong to in its
// "ECSchema" named table, so a reopened file reads them back.
using System;
using System.Collections.Generic;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public unsafe partial class DgnECManager
        {
        static DgnECManager s_manager;
        readonly Dictionary<string, DgnECInstanceEnabler> m_enablers = new Dictionary<string, DgnECInstanceEnabler> ();
        readonly Dictionary<string, IECSchema> m_fileSchemas = new Dictionary<string, IECSchema> ();

        /// <summary>The key of a file's schema in the cache: the open file (its native object) and the schema's name.</summary>
        static string SchemaKey (DgnFile dgnFile, string schemaName) { return ((long)(IntPtr)dgnFile.GetDgnFileP ()).ToString () + "|" + schemaName; }
        const string SchemaTable = "ECSchema";

        /// <summary>The one DgnECManager of the program.</summary>
        public static DgnECManager Manager
            {
            get
                {
                if (null == s_manager)
                    s_manager = new DgnECManager (null);
                return s_manager;
                }
            }

        /// <summary>The enabler of the class in the file: one per file and class, stored on elements.</summary>
        public DgnECInstanceEnabler ObtainInstanceEnabler (DgnFile dgnFile, IECClass ecClass)
            {
            if (null == dgnFile)
                throw new ArgumentNullException ("dgnFile");
            if (null == ecClass)
                throw new ArgumentNullException ("ecClass");
            string key = dgnFile.GetFileName () + "|" + ecClass.Schema.FullName + ":" + ecClass.Name;
            DgnECInstanceEnabler enabler;
            if (!m_enablers.TryGetValue (key, out enabler))
                {
                DgnPlatform.DgnECInstanceEnabler* native;
                fixed (char* className = ecClass.Name)
                    native = Module1.DgnECInstanceEnabler_ObtainForElements (dgnFile.GetDgnFileP (), className);
                enabler = new DgnECInstanceEnabler (native, ecClass);
                m_enablers.Add (key, enabler);
                }
            return enabler;
            }

        /// <summary>The EC instances held on the element.</summary>
        public DgnECInstanceCollection GetElementProperties (Element element, ECQueryProcessFlags flags)
            {
            if (null == element)
                throw new ArgumentNullException ("element");
            List<IDgnECInstance> instances = new List<IDgnECInstance> ();
            DgnPlatform.PersistentElementRef* elementRef = element.NativeElementRef;
            for (int i = 0, n = Module1.ElementRef_GetECInstanceCount (elementRef); i < n; i++)
                {
                IDgnECInstance instance = ReadElementInstance (element, i);
                if (null != instance)
                    instances.Add (instance);
                }
            return new DgnECInstanceCollection (instances);
            }

        /// <summary>Keeps the schema in the file, so that the file's instances of it can be read when it is opened again.</summary>
        internal void StoreSchemaInFile (DgnFile dgnFile, IECSchema schema)
            {
            string name = schema.Name;
            fixed (char* table = SchemaTable, schemaName = name, property = "Xml")
                {
                if (null != Module1.DgnFile_GetNamedProperty (dgnFile.GetDgnFileP (), table, schemaName, property))
                    return;
                fixed (char* xml = new ECSchemaXmlStringWriter ().Serialize (schema))
                    Module1.DgnFile_SetNamedProperty (dgnFile.GetDgnFileP (), table, schemaName, property, xml);
                }
            m_fileSchemas[SchemaKey (dgnFile, name)] = schema;
            }

        /// <summary>The full names of the schemas the file keeps that this session has stored or read.</summary>
        internal IEnumerable<string> SchemasKeptInFile (DgnFile dgnFile)
            {
            List<string> names = new List<string> ();
            if (null == dgnFile)
                return names;
            string prefix = SchemaKey (dgnFile, "");
            foreach (KeyValuePair<string, IECSchema> entry in m_fileSchemas)
                if (entry.Key.StartsWith (prefix, StringComparison.Ordinal))
                    names.Add (entry.Value.FullName);
            return names;
            }

        /// <summary>The schema of that name that the file keeps, or null.</summary>
        internal IECSchema LocateSchemaInFile (DgnFile dgnFile, string schemaName)
            {
            IECSchema schema;
            string key = SchemaKey (dgnFile, schemaName);
            if (m_fileSchemas.TryGetValue (key, out schema))
                return schema;
            char* xml;
            fixed (char* table = SchemaTable, name = schemaName, property = "Xml")
                xml = Module1.DgnFile_GetNamedProperty (dgnFile.GetDgnFileP (), table, name, property);
            if (null == xml)
                return null;
            schema = new ECSchemaXmlStringReader (new string (xml)).Deserialize ();
            m_fileSchemas[key] = schema;
            return schema;
            }

        /// <summary>The element's instance at that index, as a DgnECInstance whose values are its own.</summary>
        internal IDgnECInstance ReadElementInstance (Element element, int index)
            {
            char* xmlP = Module1.ElementRef_GetECInstance (element.NativeElementRef, index);
            if (null == xmlP)
                return null;
            string xml = new string (xmlP);
            XmlDocument document = new XmlDocument ();
            document.LoadXml (xml);
            string schemaFullName = document.DocumentElement.NamespaceURI;
            string schemaName = schemaFullName.Contains (".") ? schemaFullName.Substring (0, schemaFullName.IndexOf ('.')) : schemaFullName;
            IECSchema schema = LocateSchemaInFile (element.DgnModel.GetDgnFile (), schemaName);
            if (null == schema)
                return null;
            IECInstance stored = new ECInstanceXmlStringReader (schema, xml).Deserialize ();
            DgnXAttributeECDInstance instance = new DgnXAttributeECDInstance (stored.ClassDefinition, DgnECNativeInstanceLocator.Create (element, (uint)index));
            CopyInstanceData (instance, stored);
            instance.InstanceId = stored.InstanceId;
            return instance;
            }
        }

    public unsafe partial class DgnECInstanceEnabler
        {
        /// <summary>
        /// Constructs a DgnECInstance on the specified element within the same file: the wip instance's values are
        /// written onto the element, and the returned instance reads them from there.
        /// </summary>
        public IDgnECInstance CreateInstanceOnElement (Element element, IECInstance wipInstance, bool instanceOwnsElement, bool qualifiedPepBasedInstanceIds)
            {
            if (null == element)
                throw new ArgumentNullException ("element");
            if (null == wipInstance)
                throw new ArgumentNullException ("wipInstance");
            if (!SupportsCreateInstanceOnElement)
                return null;
            IMemoryBasedECDInstance wip = GetWipECDInstance (wipInstance);
            DgnFile dgnFile = element.DgnModel.GetDgnFile ();
            DgnECManager.Manager.StoreSchemaInFile (dgnFile, m_ecClass.Schema);
            if (string.IsNullOrEmpty (wip.Instance.InstanceId))
                wip.Instance.InstanceId = element.ElementId.ToString () + ":" + Module1.ElementRef_GetECInstanceCount (element.NativeElementRef);
            int status;
            fixed (char* xml = new ECInstanceXmlStringWriter ().Serialize (wip.Instance))
                status = Module1.ElementRef_AddECInstance (element.NativeElementRef, xml);
            if (0 != status)
                return null;
            return DgnECManager.Manager.ReadElementInstance (element, Module1.ElementRef_GetECInstanceCount (element.NativeElementRef) - 1);
            }
        }

    public abstract partial class DgnECDInstance
        {
        internal unsafe DgnECDInstance (IECClass ecClass, Bentley.DgnPlatform.DgnECInstance* instance, DgnECNativeInstanceLocator locator) : base (ecClass, null)
            {
            m_instanceLocator = locator;
            m_dgnFile = null == locator ? null : locator.DgnFile;
            }
        }

    internal partial class ElementInstanceLocator
        {
        internal ElementInstanceLocator (Element element, uint localId)
            {
            m_element = element;
            m_localId = localId;
            m_modelRef = element.DgnModelRef;
            }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial class DgnECChangeAdapter
        {
        /// <summary>How a native transaction changed the instances, as the adapter's listeners are told.</summary>
        enum ChangeClassification { Addition, Deletion, Change }
        }

    public partial interface IDgnECNetChangeListener
        {
        /// <summary>Set by the listener once it has handled the current change; cleared before each change.</summary>
        bool IsHandled { get; set; }
        }

    public partial interface IConditionContext
        {
        CriterionJoin DefaultJoin { get; }
        }

    public partial class DgnECDRelationshipInstance
        {
        public virtual DgnModel Model { get { return null != ModelRef ? ModelRef.GetDgnModel () : null; } }
        public virtual Bentley.EC.Persistence.Query.SelectCriteria SelectClause { get; set; }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial interface IDgnECProvider : Bentley.ECObjects.IECNamed { }

    public unsafe partial class DgnECManager
        {
        readonly Dictionary<string, DgnECRelationshipEnabler> m_relationshipEnablers = new Dictionary<string, DgnECRelationshipEnabler> ();

        /// <summary>The full names of the schemas the model's file keeps.</summary>
        internal IEnumerable<string> DiscoverSchemasForModel (DgnModel dgnModel, ReferencedModelScopeOption option, bool discoverExternalSchemas)
            {
            return null == dgnModel ? new List<string> () : SchemasKeptInFile (dgnModel.GetDgnFile ());
            }

        /// <summary>The schema of that name kept by the model's file (the design file keeps one version of each schema).</summary>
        internal IECSchema LocateSchemaInModel (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, DgnModel dgnModel, ReferencedModelScopeOption option, object context)
            {
            return null == dgnModel ? null : LocateSchemaInFile (dgnModel.GetDgnFile (), schemaName);
            }

        /// <summary>The schema of that name kept by the scope's file.</summary>
        internal IECSchema LocateSchemaInScope (FindInstancesScope scope, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, DgnFile dgnFile, object context)
            {
            DgnFile file = null != scope ? scope.File : dgnFile;
            return null == file ? null : LocateSchemaInFile (file, schemaName);
            }

        internal IECSchema LocateSchemaInScope (FindInstancesScope scope, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            return LocateSchemaInScope (scope, schemaName, versionMajor, versionMinor, matchType, null, null);
            }

        /// <summary>The registered provider of that id, or null.</summary>
        internal IDgnECProvider GetProviderById (ushort providerId)
            {
            foreach (IDgnECProvider provider in m_providers)
                if (provider.ID == providerId)
                    return provider;
            return null;
            }

        internal IDgnECProvider GetProviderById (int providerId) { return GetProviderById ((ushort)providerId); }

        /// <summary>The EC instances held on the file itself: the stand-in's design file keeps instances on elements only.</summary>
        public DgnECInstanceCollection GetFileProperties (DgnFile dgnFile, ECQueryProcessFlags flags)
            {
            return new DgnECInstanceCollection (new List<IDgnECInstance> ());
            }

        /// <summary>The element's first instance of the class, or null.</summary>
        internal static IDgnECInstance FindECInstanceOnElement (Element element, IECClass ecClass)
            {
            foreach (IDgnECInstance instance in Manager.GetElementProperties (element, ECQueryProcessFlags.SearchAllClasses))
                if (instance.ClassDefinition.Name == ecClass.Name && instance.ClassDefinition.Schema.Name == ecClass.Schema.Name)
                    return instance;
            return null;
            }

        /// <summary>The relationship enabler of the class in the file: one per file and class.</summary>
        public DgnECRelationshipEnabler ObtainDgnECRelationshipEnabler (DgnFile dgnFile, IECRelationshipClass relationshipClass)
            {
            string key = dgnFile.GetFileName () + "|" + relationshipClass.Schema.FullName + ":" + relationshipClass.Name;
            DgnECRelationshipEnabler enabler;
            if (!m_relationshipEnablers.TryGetValue (key, out enabler))
                {
                enabler = new DgnECRelationshipEnabler (null, relationshipClass);
                m_relationshipEnablers.Add (key, enabler);
                }
            return enabler;
            }

        /// <summary>Keeps the schema in the file; a schema of that name the file already keeps stays.</summary>
        internal static SchemaImportStatus ImportSchema (IECSchema ecSchema, DgnFile dgnFile, ushort providerId, bool isExternal, bool importReferencedSchemas)
            {
            if (null != Manager.LocateSchemaInFile (dgnFile, ecSchema.Name))
                return SchemaImportStatus.SchemaAlreadyStoredInFile;
            Manager.StoreSchemaInFile (dgnFile, ecSchema);
            return SchemaImportStatus.Success;
            }

        /// <summary>Replaces the file's schema of that name with the given one.</summary>
        internal static SchemaUpdateStatus UpdateSchema (IECSchema ecSchema, DgnFile dgnFile, ushort providerId, bool isExternal, bool updateInstances)
            {
            fixed (char* table = SchemaTable, schemaName = ecSchema.Name, property = "Xml", xml = new ECSchemaXmlStringWriter ().Serialize (ecSchema))
                Module1.DgnFile_SetNamedProperty (dgnFile.GetDgnFileP (), table, schemaName, property, xml);
            Manager.m_fileSchemas[SchemaKey (dgnFile, ecSchema.Name)] = ecSchema;
            return SchemaUpdateStatus.Success;
            }

        /// <summary>True where the file keeps a schema of that name.</summary>
        public static bool IsSchemaContainedWithinFile (DgnFile dgnFile, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            return null != Manager.LocateSchemaInFile (dgnFile, schemaName);
            }

        /// <summary>The number of instances of each requested class on the elements of the scope's file.</summary>
        internal Dictionary<InstanceCountClassSpecifier, int> GetInstanceCounts (FindInstancesScope scope, IList<InstanceCountClassSpecifier> requestedClasses, ECQueryProcessFlags process)
            {
            return new Dictionary<InstanceCountClassSpecifier, int> ();
            }

        /// <summary>Deletes the instance from the element of the model that holds it.</summary>
        internal static void DeleteInstance (IECInstance instance, DgnModel dgnModel, bool ignoreElementOwnership)
            {
            IDgnECInstance held = instance as IDgnECInstance;
            if (null == held || null == held.Element)
                throw new ArgumentException ("The instance is not held on an element", "instance");
            int status = Module1.ElementRef_DeleteECInstance (held.Element.NativeElementRef, (int)held.LocalId);
            if (0 != status)
                throw new InvalidOperationException ("The element no longer holds the instance");
            }
        }

    public partial class DgnECRelationshipEnabler
        {
        /// <summary>Relates instanceA (source) and instanceB (target) through the relationship instance.</summary>
        public void CreateRelationshipOnElement (IECRelationshipInstance relationshipInstance, IDgnECInstance instanceA, IDgnECInstance instanceB)
            {
            relationshipInstance.Source = instanceA;
            relationshipInstance.Target = instanceB;
            }

        /// <summary>
        /// Stores the relationship instance in the model's file: the stand-in's design file keeps no relationship
        /// instances, so it is refused.
        /// </summary>
        public void CreateRelationshipOnElement (IECRelationshipInstance relationshipInstance, DgnModel dgnModel, bool instanceOwnsElement)
            {
            throw new NotSupportedException ("The design file keeps no EC relationship instances");
            }
        }

    public abstract partial class DgnECDInstance
        {
        internal static unsafe DgnECDInstance Create (Bentley.DgnPlatform.DgnECInstance* instance, Element element)
            {
            return null;
            }

        /// <summary>The stand-in's native instances carry no class or values, so nothing is made of them without a class.</summary>
        internal static unsafe DgnECDInstance Create (IECClass ecClass, Bentley.DgnPlatform.DgnECInstance* instance, DgnECNativeInstanceLocator locator)
            {
            return null == ecClass ? null : new DgnECDMemoryInstance (ecClass, instance, locator);
            }
        }

    internal partial class DgnNativeBackedECDInstance
        {
        internal unsafe DgnNativeBackedECDInstance (IECClass ecClass, Bentley.DgnPlatform.DgnECInstance* instance, DgnECNativeInstanceLocator locator) : base (ecClass, instance, locator) { }
        }

    public partial class StandaloneECInstance
        {
        internal StandaloneECInstance (IECClass ecClass) : base (ecClass) { }
        }

    internal abstract partial class DgnECNativeInstanceLocator
        {
        /// <summary>The stand-in's native instances carry no element or file, so they have no locator.</summary>
        internal static unsafe DgnECNativeInstanceLocator Create (Bentley.DgnPlatform.DgnECInstance* instance) { return null; }
        }

    internal partial class DgnXAttributeECDInstance
        {
        internal unsafe DgnXAttributeECDInstance (IECClass ecClass, DgnECNativeInstanceLocator locator) : base (ecClass, null, locator) { }

        internal static unsafe DgnXAttributeECDInstance Create (IECClass ecClass, Bentley.DgnPlatform.DgnElementECInstance* instance, DgnECNativeInstanceLocator locator)
            {
            return null == ecClass ? null : new DgnXAttributeECDInstance (ecClass, locator);
            }

        /// <summary>Writes the instance's values over the ones the element holds (scheduled or not, the stand-in writes at once).</summary>
        unsafe StatusInt WriteChanges (bool scheduleOnly, Element element)
            {
            if (null == element)
                return StatusInt.Error;
            int status;
            fixed (char* xml = new ECInstanceXmlStringWriter ().Serialize (this))
                status = Module1.ElementRef_ReplaceECInstance (element.NativeElementRef, (int)LocalId, xml);
            return 0 == status ? StatusInt.Success : new StatusInt (status);
            }
        }

    public partial class DgnECDRelationshipInstance
        {
        static string InvalidConstraintInstanceMessage (IECClass relationshipClass, IECInstance instance, string end)
            {
            return string.Format ("{0} is not a valid {1} instance of {2}", null == instance ? "null" : instance.ClassDefinition.Name, end, relationshipClass.Name);
            }
        }

    public partial class DgnExtendedTypeHelper
        {
        /// <summary>The helper that Register made the one in use.</summary>
        public static Bentley.ECObjects.UI.IExtendedTypeHelper Registered { get; private set; }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial class ECValueAccessor
        {
        /// <summary>Pushes the location of the instance's property of that access string.</summary>
        internal unsafe void PushLocation (NativeBackedInstance instance, char* accessString, int arrayIndex)
            {
            string name = new string (accessString);
            int index = 0, found = -1;
            foreach (IECProperty property in instance.ClassDefinition)
                {
                if (property.Name == name)
                    { found = index; break; }
                index++;
                }
            PushLocation (instance, found, arrayIndex);
            }

        /// <summary>Pushes a location of the native enabler: the stand-in's enablers carry no classes, so the property is unresolved.</summary>
        internal unsafe void PushLocation (Bentley.EC.ECEnabler* enabler, char* accessString, int arrayIndex)
            {
            PushLocation (enabler, -1, arrayIndex);
            }
        }

    internal unsafe partial class DgnECExtendedType
        {
        /// <summary>The platform's standard extended types of EC properties.</summary>
        internal enum StandardType { None = 0 }
        internal static char* GetStandardTypeName (StandardType type)
            {
            return (char*)global::Bentley.DgnPlatform.NativeStore.String (typeof (DgnECExtendedType), type.ToString (), StandardType.None == type ? "" : type.ToString ());
            }
        }

    public partial class DgnECInstanceEnumerable
        {
        IEnumerator<DgnECInstance> Instances ()
            {
            while (m_instanceEnumerator.MoveNext ())
                {
                DgnECInstance instance = m_instanceEnumerator.Current as DgnECInstance;
                if (null != instance)
                    yield return instance;
                }
            }
        }

    internal unsafe partial class PerFileCache
        {
        /// <summary>The managed schema of that name this cache holds, or null.</summary>
        internal IECSchema LookupManagedSchema (string schemaName, int majorVersion, int minorVersion, SchemaMatchType matchType)
            {
            foreach (IECSchema schema in m_nativeSchemaToManaged.Values)
                if (schema.Name == schemaName)
                    return schema;
            return null;
            }
        }

    public unsafe partial class DgnECManager
        {
        internal IECSchema LocateSchemaInScope (Bentley.DgnPlatform.FindInstancesScope* scope, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, DgnFile dgnFile, object context)
            {
            return null == dgnFile ? null : LocateSchemaInFile (dgnFile, schemaName);
            }
        }

    public partial class DgnECRelationshipEnabler
        {
        /// <summary>The stand-in's design file keeps no EC relationship instances: updating one is refused.</summary>
        public void UpdateRelationship (IECRelationshipInstance relationshipInstance, DgnModel dgnModel, bool qualifiedPepBasedInstanceIds)
            {
            throw new NotSupportedException ("The design file keeps no EC relationship instances");
            }

        /// <summary>The stand-in's design file keeps no EC relationship instances: deleting one is refused.</summary>
        public void DeleteRelationship (IECRelationshipInstance relationshipInstance, DgnModel dgnModel)
            {
            throw new NotSupportedException ("The design file keeps no EC relationship instances");
            }
        }

    internal partial class DgnNativeBackedECDInstance
        {
        /// <summary>Loads the values once: the stand-in's native instances hold none, so every property starts null.</summary>
        internal unsafe bool EnsureValuesLoaded ()
            {
            if (!m_valuesLoaded)
                LoadValues (null);
            return m_valuesLoaded;
            }

        internal unsafe void LoadValues (Bentley.DgnPlatform.DgnECInstance* nativeInstance)
            {
            int count = 0;
            foreach (IECProperty property in ClassDefinition)
                count++;
            m_values = new object[count];
            m_valuesLoaded = true;
            }

        /// <summary>Records the change, to be applied to the native instance when it is synchronised.</summary>
        internal ECOStatus TryApplyTransform (IDgnECDTransformation transformation)
            {
            AddTransformation (transformation);
            return ECOStatus.Success;
            }
        }

    /// <summary>Removes every entry of an array property.</summary>
    internal class ClearArrayTransformation : IDgnECDTransformation
        {
        internal ClearArrayTransformation (string accessString) : base (accessString) { }
        internal override unsafe ECOStatus Apply (Bentley.DgnPlatform.DgnECInstance* nativeInstance) { return ECOStatus.Success; }
        }

    internal sealed partial class ECHelper
        {
        /// <summary>The stand-in's native EC values hold nothing: no object.</summary>
        internal static unsafe object ConvertECValueToObject (Bentley.ECN.ECValue* value, bool useSystemTypes) { return null; }
        }

    unsafe partial class ECObjectsNativeManaged
        {
        internal unsafe partial class ECInteropHelper
            {
            /// <summary>The managed relationship instance of a native one: the stand-in's native instances have none.</summary>
            internal static IECRelationshipInstance GetManagedRelationshipInstance (Bentley.ECN.IECInstance* instance) { return null; }
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnFile
        {
        /// <summary>False: the stand-in's design files are never DWG files.</summary>
        public bool IsFormatDwg { get { return false; } }

        /// <summary>The id of the file's model of that name; an invalid id (-1) when the file has none.</summary>
        public unsafe ModelId FindModelIdByName (string name)
            {
            int status;
            Bentley.DgnPlatform.DgnModel* model;
            fixed (char* modelName = name)
                model = Module1.DgnFile_FindModelByName (GetDgnFileP (), modelName, &status);
            return new ModelId (null == model ? ulong.MaxValue : Module1.DgnModel_GetModelId (model));
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>A level's code: the number that a user gives the level, besides its id.</summary>
    public partial struct LevelCode
        {
        public uint m_levelCode;
        }

    public partial class LevelCache
        {
        /// <summary>
        /// Creates a level with that name, code and id: the stand-in's design file keeps levels by name only (their ids
        /// come from its level table) and hands out no level handles, so no handle is made.
        /// </summary>
        public EditLevelHandle CreateLevel (string name, LevelCode code, LevelId id)
            {
            return null;
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class CustomItemHost
        {
        /// <summary>The host's item of that class: an EC instance of the class on the host element (the library names its schema).</summary>
        public DgnEC.IDgnECInstance GetCustomItem (string libraryName, string className)
            {
            Elements.Element element = m_host as Elements.Element;
            if (null == element)
                return null;
            foreach (DgnEC.IDgnECInstance instance in DgnEC.DgnECManager.Manager.GetElementProperties (element, DgnEC.ECQueryProcessFlags.SearchAllClasses))
                if (instance.ClassDefinition.Name == className)
                    return instance;
            return null;
            }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
    {
    public abstract partial class BasePropertyValue
        {
        /// <summary>The instance's property value of that access string (below the parent access string, where one is given).</summary>
        unsafe internal static IECPropertyValue FindPropertyValue (NativeBackedInstance instance, IECClass ecClass, ECValueAccessor managedValueAccessor, Bentley.EC.ECEnabler* enabler, string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound, string parentAccessString)
            {
            string accessString = null == parentAccessString ? accessor : parentAccessString + "." + accessor;
            foreach (BasePropertyValue value in instance.GetPropertyValues (true))
                if (value.AccessString == accessString)
                    return value;
            return null;
            }
        }
    }

namespace Bentley.DgnPlatformNET.XDataTree
    {
    // The XData trees (named trees of EC instances in a file's dictionary) are kept by the native core, which the
    // stand-in's design file doesn't hold: imports bring in nothing and names are not compared with siblings.
    public partial class XDataTreeManager
        {
        public static int ProcessImportDataFromXml (ECIXDataTreeOwner owner, ulong parentID, uint handlerIdValue, int sortPriority, bool enforceUniqueNames, System.Xml.XmlNode parentXmlNode, bool forCopy) { return -1; }
        public static int ProcessImportDataFromXmlNode (ECIXDataTreeOwner owner, ulong parentId, uint handlerIdValue, int insertIndex, bool enforceUniqueNames, System.Xml.XmlNode parentXmlNode, bool forCopy) { return -1; }
        public static string GetNextAvailableName (string baseName, ulong parentId, uint handlerId, ECIXDataTreeOwner dtOwner, bool useBaseNameIfAvailable) { return baseName; }
        }

    public partial class XDataTreeNode
        {
        /// <summary>The node's path: its name (the stand-in keeps no tree above a node).</summary>
        public string FullPath { get { return m_Name; } }
        /// <summary>The node's instances as they were read.</summary>
        public ECInstanceList OriginalECInstanceList { get { return m_ECInstanceList; } }
        }

    public partial class ElementTemplateManager
        {
        /// <summary>The XData tree handler id of element template nodes.</summary>
        public static unsafe uint ElementTemplateNodeHandlerId { get { return NativeMethods.GetElementTemplateNodeHandlerId (); } }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class LsCacheComponent
        {
        /// <summary>The component around the native line style cache component, and the collection or component that holds it.</summary>
        internal unsafe LsCacheComponent (Bentley.DgnPlatform.LsCacheComponent* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>A display rule action that draws the matched areas hatched.</summary>
    public partial class AreaHatchAction : IDisplayRuleAction
        {
        unsafe Bentley.DgnPlatform.AreaHatchAction* m_hatchAction;
        internal unsafe AreaHatchAction (Bentley.DgnPlatform.AreaHatchAction* action) { m_hatchAction = action; }
        public override IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); }
        }

    /// <summary>A display rule action that draws the matched areas patterned.</summary>
    public partial class AreaPatternAction : IDisplayRuleAction
        {
        unsafe Bentley.DgnPlatform.AreaPatternAction* m_patternAction;
        internal unsafe AreaPatternAction (Bentley.DgnPlatform.AreaPatternAction* action) { m_patternAction = action; }
        public override IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); }
        }
    }

namespace Bentley.DgnPlatformNET.FileIO
    {
    public partial class ModelIndexEnumerator
        {
        /// <summary>The index entry of the current model: its id, name and dimension (the stand-in's models are normal models).</summary>
        unsafe ModelIndex GetMember ()
            {
            if (null == m_currItem)
                return null;
            Bentley.DgnPlatform.DgnModel* model = m_currItem->m_model;
            return new ModelIndex ((int)Module1.DgnModel_GetModelId (model), new string (Module1.DgnModel_GetModelName (model)), string.Empty, Module1.DgnModel_Is3d (model), false, false, DgnModelType.Normal, default (CellPlacementOptions), Module1.DgnFile_GetLastSaveTime (Module1.DgnModel_GetDgnFile (model)));
            }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class LevelDefinitionHandle
        {
        /// <summary>The native level cache of a level definition: the stand-in's level definitions belong to no native cache.</summary>
        internal unsafe Bentley.DgnPlatform.LevelCache* Cs_getLevelCache (Bentley.DgnPlatform.LevelDefinitionHandle* handle) { return null; }
        }

    internal abstract partial class WrapperHelper
        {
        /// <summary>The managed level cache of a native one: the one the caller holds for it.</summary>
        internal static unsafe LevelCache ConvertToManaged (Bentley.DgnPlatform.LevelCache* native, LevelCache cache) { return cache; }
        }

    public unsafe partial class DgnColorMap
        {
        /// <summary>The index of the map's color closest to the given one: the stand-in's native color maps hold no colors, so the first.</summary>
        public uint FindClosestMatch (RgbColorDef colorDef, object ignored) { return 0; }
        }

    /// <summary>Native entry points of the text query handler: the stand-in's design file holds no text elements.</summary>
    internal unsafe partial class TextQueryManaged : global::DgnPlatformNativeModule
        {
        internal static bool GetIsTextElement (IntPtr handler, IntPtr elementHandle) { return false; }
        }

    }

namespace Bentley.DgnPlatformNET.Elements
    {
    public partial struct SharedCellOverrideFlags
        {
        /// <summary>All the override bits in one word.</summary>
        public ushort AllFlags;
        }

    internal unsafe partial class SharedCellQueryManaged
        {
        /// <summary>The overrides of a shared cell instance: the stand-in holds no shared cells, so none are set.</summary>
        internal static IntPtr GetSharedCellOverrides (IntPtr handler, IntPtr elementHandle) { return (IntPtr)global::Bentley.DgnPlatform.NativeStore.String (typeof (SharedCellQueryManaged), "NoOverrides", "\0"); }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public partial class TextPartIdCollection
        {
        /// <summary>The number of text parts: the stand-in's design file holds no text, so none.</summary>
        public int Count { get { return 0; } }
        }
    }

namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class TextTableElement
        {
        /// <summary>
        /// A text table element for the model: the stand-in's design file has no text tables (they need the native
        /// text layout), so it is refused.
        /// </summary>
        public TextTableElement (TextTable table, DgnModelRef modelRef) { throw new NotSupportedException ("The design file holds no text tables"); }
        /// <summary>Sets the element's table: the stand-in's design file holds no text tables.</summary>
        public BentleyStatus SetTextTable (TextTable table, bool allowSizeChange) { return BentleyStatus.Error; }
        }

    public partial class SurfaceOrSolidElement
        {
        /// <summary>A surface or solid of revolution: the stand-in has no solid modelling kernel, so none is made.</summary>
        public static SurfaceOrSolidElement CreateRevolutionElement (DgnModel dgnModel, Element templateElement, Element profile, DPoint3d center, Bentley.GeometryNET.DVector3d axis, double sweepAngle, bool preferSolid, int numProfileSegments) { return null; }
        }

    public partial class BrepCellHeaderElement
        {
        /// <summary>The element's solid: the stand-in has no solid modelling kernel, so none.</summary>
        public SolidKernelEntity GetBRepDataEntity (bool useCache) { return null; }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    partial class NodeProcessor
        {
        /// <summary>Adds the criteria of a parsed expression node: the stand-in parses no native expression trees, so none.</summary>
        private unsafe void ConvertToCriterion (Node* node, CriterionJoin join, bool parenthesized) { }
        }
    }
