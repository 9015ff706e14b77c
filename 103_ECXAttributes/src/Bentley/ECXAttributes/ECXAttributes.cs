#pragma warning disable CS0162
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.Ustn;
using Bentley.Ustn.Element;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml;
using static Bentley.Ustn.UstnNativeModule;
namespace Bentley.ECXAttributes
    {
    #region ECXAttributes instance
    /// <summary>
    /// An instance of the ECSchema and ECClass controller used by ECXAttributes.
    /// </summary>
    public partial class ECXAttributes
        {
        #region Private methods

#pragma warning disable CA1822
        private static XmlDocument parseXml(string xmlString)
            {
            TextReader txtReader = new StringReader(xmlString);
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from loading external DTDs or entities that the XML
            // refers to.
            doc.XmlResolver = null;
            doc.Load(txtReader);
            // The reader is closed only after a successful Load; if parsing throws, the reader is
            // left unclosed.
            txtReader.Close();

            return doc;
            }
#pragma warning restore CA1822

        /// <summary>Checks whether the linkage carries the ECXAttributes linkage ids.</summary>
        /// <param name="linkBuf">The linkage header</param>
        /// <returns>1 if the linkage matches, otherwise 0</returns>
        private static unsafe int IsECXAttributesLinkage(LinkageHeader* linkBuf)
            {
            ushort* linkageWords = (ushort*) linkBuf;
            // Words 1 and 2 of the linkage header are compared to fixed ids; word 0 is not
            // checked.
            if (linkageWords[1] != 22226 || linkageWords[2] != 75)
                return 0;
            return 1;
            }

        /// <summary>Counts the property values of an ECInstance.</summary>
        /// <param name="ecInstance">The ECInstance</param>
        /// <returns>The number of property values</returns>
        internal static int GetPropertyValuesCount(IECInstance ecInstance)
            {
            int count = 0;
            // IECInstance exposes its values only by enumeration, so counting walks every value.
            foreach (IECPropertyValue propertyValue in (IEnumerable<IECPropertyValue>) ecInstance)
                {
                ++count;
                }
            return count;
            }

        private static unsafe void _OnCopy(ECXASchemaStoredHandler* p, std.ElementRefVector* refs, XAttributeHandle* xa, DgnModelRef* homeModel)
            {
            using (ECXASchemaStoredAccessor accessor = new ECXASchemaStoredAccessor(xa))
                {
                // Reports the elements referenced through the persistent path, so the copy can
                // relink them in homeModel.
                accessor.PersistentElementPath->GetRelinkReferences(refs, homeModel);
                }
            }
        /// <summary>Called before an ECXAttribute is deleted.</summary>
        /// <param name="p">The ECXAttributeHandler</param>
        /// <param name="xAttr">Handle to the platform ECXAttribute</param>
        /// <param name="transType">Transaction type (NONE, UNDO or REDO)</param>
        private static unsafe void _OnPreDelete(ECXASchemaStoredHandler* p, XAttributeHandle* xAttr, TransactionType transType)
            {
            if (TransactionType.None != transType)
                return;

            if (!ECXAttributeHandlerManager.AnyHandlers)
                return;

            try
                {
                // For ECXAttribute deletion, we need to get the item from the xattribute before it gets deleted.
                using (ECXASchemaStoredAccessor accessor = new ECXASchemaStoredAccessor(xAttr))
                    {
                    // The element and cache are taken from the attribute before it is gone,
                    // because the instance can only be decoded while the attribute still exists.
                    IElementRef* xAttributeElementRef = xAttr_getElementRef(xAttr);
                    DgnCache* xAttrCache = elementRef_getCache(xAttributeElementRef);
                    IElementRef* schemaElementRef = accessor.GetSchemaElementRef(xAttrCache);

                    // A missing or deleted schema element means the instance cannot be decoded, so
                    // no delete event is raised.
                    if (null == schemaElementRef || 0 != elementRef_isElementDeleted(schemaElementRef))
                        {
                        if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_WARNING))
                            ECXAttributes.Log.warning("ECXAttributes::_OnPreDelete: StoredSchema elementRef was removed before actual ECXAttribute, so we can't load ECInstance. This may happen if DesignHistory was reverted.");
                        return;
                        }

                    IECSchema schema = ECXAttributes.FindOrLoadStoredSchema(xAttrCache, schemaElementRef);
                    ECXADgnFileLocateContext locateContext = new ECXADgnFileLocateContext(xAttrCache, true);

                    IECInstance instance = accessor.GetInstance(schema, null, null, locateContext);

                    // A null instance is dropped without raising an event.
                    if (null == instance)
                        return;
                    ECXAttributeHandlerManager.OnECXAttributeDeleted(instance, xAttributeElementRef, (int) xAttr_getId(xAttr));
                    }
                }
            catch (Exception e)
                {
                // Exceptions are not allowed to leave the native callback without going through
                // ThrowingPolicy.
                ThrowingPolicy.Apply(e);
                }
            }
        /// <summary>Called when the property changes.</summary>
        /// <param name="p">The ECXAttributeHandler</param>
        /// <param name="xAttr">Handle to the platform ECXAttribute</param>
        /// <param name="newData">Pointer to the data as it is about to be changed.</param>
        /// <param name="start">Offset in memory of the range of data being changed</param>
        /// <param name="length">Length (in bytes)  of the range of data being changed.</param>
        /// <param name="transType">Transaction type (NONE, UNDO or REDO)</param>
        private static unsafe void _OnReplaceData(ECXASchemaStoredHandler* p, XAttributeHandle* xAttr, void* newData, uint start, uint length, TransactionType transType)
            {
            }
        /// <summary>The handler for StoredSchema I/U/D/ and Undo/Redo transactions.</summary>
        private static unsafe ECXASchemaStoredHandler* s_ECXASchemaStoredHandler = null;

        /// <summary>
        /// Transforms the ECInstance of an ECXAttribute to the target ECSchema if the source and target ECSchemas differ.
        /// </summary>
        /// <param name="p">The handler</param>
        /// <param name="ecxaStoredAccessor">The accessor of the ECXAttribute; replaced by an accessor holding the transformed ECInstance.</param>
        /// <param name="xAttribute">The ECXAttribute</param>
        /// <param name="sourceDgnCache">The cache the ECXAttribute comes from</param>
        /// <param name="sourceSchema">The ECSchema of the ECXAttribute</param>
        /// <param name="targetSchema">The ECSchema in the target model</param>
        /// <param name="targetSchemaElementRef">The StoredSchema elementRef of the target ECSchema</param>
        /// <param name="removeECXAttribute">Set to true if the ECXAttribute must be removed</param>
        /// <returns>true if the ECInstance was transformed</returns>
        internal static unsafe bool UpgradeECXAttributeIfRequired(ECXASchemaStoredHandler* p, ref ECXASchemaStoredAccessor ecxaStoredAccessor, XAttributeHandle* xAttribute, DgnCache* sourceDgnCache,
                                                                  IECSchema sourceSchema, IECSchema targetSchema, IElementRef* targetSchemaElementRef, out bool removeECXAttribute)
            {
            removeECXAttribute = false;
            SchemaMap schemaMap = SchemaMapFactory.GenerateSchemaMap(sourceSchema, targetSchema);
            // If the schemas map one to one, the accessor is left unchanged and false is returned.
            if (!schemaMap.RequiresTransform)
                return false;

            ECXADgnFileLocateContext locateContext = new ECXADgnFileLocateContext(sourceDgnCache, true);
            IECInstance sourceInstance = ecxaStoredAccessor.GetInstance(sourceSchema, null, null, locateContext);
            // sourceInstance is not checked for null, so an undecodable instance throws here.
            ClassMap classMap = schemaMap.GetClassMapping(sourceInstance.ClassDefinition.Name);
            if (!classMap.RequiresTransform)
                return false;

            ulong elementId = elementRef_getElemID(xAttr_getElementRef(xAttribute));
            int xAttrId = (int) xAttr_getId(xAttribute);
            try
                {
                if (string.IsNullOrEmpty(classMap.TargetClassName))
                    {
                    // A class that has no target counterpart leads to removal, not a transform;
                    // the finally block queues the user message for it.
                    removeECXAttribute = true;
                    return false;
                    }

                IECClass targetClass = targetSchema.GetClass(classMap.TargetClassName);
                if (null == targetClass)
                    {
                    removeECXAttribute = true;
                    return false;
                    }

                SchemaMapCollection schemaMaps = new SchemaMapCollection(new IECSchemaMap[] { schemaMap });
                IECInstance targetInstance = targetClass.CreateInstance();
                string failureMessage = null;
                // A failed transform also removes the attribute, so copied data is deleted instead
                // of stored in a shape that does not match the target schema.
                if (!InstanceTransformation.Transform(classMap, sourceInstance, targetInstance, schemaMaps, out failureMessage))
                    {
                    if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_ERROR))
                        ECXAttributes.Log.error(string.Format(CultureInfo.InvariantCulture,
                            "ECXAttributes::UpgradeECXAttributeIfRequired: failed when transforming between source: {0}.{1} and target {2}.{3} on the instance with Id: {4}.  Failure message: {5}.",
                            sourceInstance.ClassDefinition.Schema.FullName, sourceInstance.ClassDefinition.Name, targetSchema.FullName, targetClass.Name, sourceInstance.InstanceId, failureMessage));
                    removeECXAttribute = true;
                    return false;
                    }

                byte[] binaryInstance = new ECInstanceBinaryWriter().SerializeInstance(targetInstance);
                // The old accessor is disposed before being replaced, because the ref parameter
                // gives the caller the new one.
                if (null != ecxaStoredAccessor)
                    ((IDisposable) ecxaStoredAccessor).Dispose();
                // The new accessor binds the transformed bytes to the StoredSchema element in the
                // target model.
                ecxaStoredAccessor = new ECXASchemaStoredAccessor(targetSchemaElementRef, binaryInstance);

                ECXAttributes.PendingUserMessagesForDataCopyIssues.Add(string.Format(CultureInfo.CurrentCulture, ECXAttributes.GetLocalizedString("ItemWasTransformedDuringElementCopy"),
                    sourceSchema.FullName, sourceInstance.ClassDefinition.Name, targetSchema.FullName, elementId, xAttrId));
                if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_INFO))
                    ECXAttributes.Log.info(string.Format(CultureInfo.InvariantCulture, "{0}::{1} ECInstance was transformed according to target model ECSchema '{2}'. ElementId: {3}, XAttrId: {4}.",
                        sourceSchema.FullName, sourceInstance.ClassDefinition.Name, targetSchema.FullName, elementId, xAttrId));
                }
            finally
                {
                // Runs on every early return after the try begins, so each removal path queues
                // exactly one message.
                if (removeECXAttribute)
                    {
                    ECXAttributes.PendingUserMessagesForDataCopyIssues.Add(string.Format(CultureInfo.CurrentCulture, ECXAttributes.GetLocalizedString("ItemWasDeletedDuringElementCopy"),
                        sourceSchema.FullName, sourceInstance.ClassDefinition.Name, targetSchema.FullName, elementId, xAttrId));
                    if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_INFO))
                        ECXAttributes.Log.info(string.Format(CultureInfo.InvariantCulture, "{0}::{1} ECClass does not exists in the target model ECSchema '{2}'. ECInstance was removed: ElementId: {3}, XAttrId: {4}.",
                            sourceSchema.FullName, sourceInstance.ClassDefinition.Name, targetSchema.FullName, elementId, xAttrId));
                    }
                }
            // true is returned only after a successful transform; removal paths return false from
            // inside the try.
            return true;
            }

        /// <summary>
        /// Returns a string containing all the formatted schemas so they are all displayed within a single message.
        /// </summary>
        /// <param name="primarySchemaFullName">The prepended flat name of the primary schema.</param>
        /// <param name="supplementalSchemaNames">Delimited full names of the supplemental schema.</param>
        /// <returns>Schemaname in the format primarySchemaName[:subSchemaName], where :subSchemaName is repeated as many times as there are remaining ordered ECSchemas</returns>
        private static string FormatSchemasForMessage(string primarySchemaFullName, string[] supplementalSchemaNames)
            {
            int index;
            string formattedSchemaName = primarySchemaFullName;
            if (null != supplementalSchemaNames)
                {
                // Sorts the caller's array in place, so the caller sees the order change.
                Array.Sort(supplementalSchemaNames);
                for (index = 0; index < supplementalSchemaNames.Length; ++index)
                    {
                    // For example, "A.01.00" with {"C","B"} gives "A.01.00:B:C".
                    formattedSchemaName += ":" + supplementalSchemaNames[index];
                    }
                }
            return formattedSchemaName;
            }

        /// <summary>Reads the schema name and version from the attributes of an ECSchema xml string.</summary>
        /// <param name="xml">The ECSchema xml</param>
        /// <param name="outSchemaName">The schema name</param>
        /// <param name="majorVersion">The major version</param>
        /// <param name="minorVersion">The minor version</param>
        /// <returns>true if the full schema name could be parsed</returns>
        internal static bool ExtractSchemaNameAndVersionFromECSchemaXmlString(string xml, out string outSchemaName, out int majorVersion, out int minorVersion)
            {
            string schemaNameAttribute = "schemaName=\"";
            string versionAttribute = "version=\"";
            // If schemaName=" is missing, IndexOf gives -1 and the start becomes the prefix
            // length, so the substring is wrong or the call throws.
            int nameStart = xml.IndexOf(schemaNameAttribute) + schemaNameAttribute.Length;
            int nameEnd = xml.IndexOf("\"", nameStart);
            // The version search starts after the name, so a version attribute that comes before
            // schemaName is not found.
            int versionStart = xml.IndexOf(versionAttribute, nameEnd) + versionAttribute.Length;
            int versionEnd = xml.IndexOf("\"", versionStart);
            string schemaName = xml.Substring(nameStart, nameEnd - nameStart);
            string version = xml.Substring(versionStart, versionEnd - versionStart);
            // For example, schemaName="Foo" and version="01.02" give "Foo.01.02" for
            // ParseFullSchemaName.
            string fullSchemaName = schemaName + "." + version;
            return ECObjects.ECObjects.ParseFullSchemaName(out outSchemaName, out majorVersion, out minorVersion, fullSchemaName);
            }

        internal static void CheckImportStatus(int status)
            {
            const int SUCCESS = 0;
            const int FILE_READONLY = -108;

            if (status != SUCCESS)
                {
                // A read-only file gets its own message; every other non-zero status is shown with
                // its number.
                if (status == FILE_READONLY)
                    {
                    throw ThrowingPolicy.Apply(new ECXAttributesException.FailedToImportSchema(ECXAttributes.GetLocalizedString("FailedToImportSchemaBecauseFileIsReadOnly")));
                    }
                else
                    {
                    throw ThrowingPolicy.Apply(new ECXAttributesException.FailedToImportSchema(string.Format(ECXAttributes.GetLocalizedString("FailedToImportSchemaDueToMdlError"), status)));
                    }
                }
            }

        /// <summary>Gets the schema name and version of a StoredSchema element.</summary>
        /// <param name="elemRef">The StoredSchema elementRef</param>
        /// <param name="outSchemaName">The schema name</param>
        /// <param name="majorVersion">The major version, -1 if unknown</param>
        /// <param name="minorVersion">The minor version, -1 if unknown</param>
        /// <returns>true if the schema name was found</returns>
        internal static unsafe bool TryGetSchemaNameAndVersion(IElementRef* elemRef, out string outSchemaName, out int majorVersion, out int minorVersion)
            {
            outSchemaName = null;
            // -1 marks a version that could not be read.
            majorVersion = -1;
            minorVersion = -1;

            string schemaName = GetSchemaNameFromElementRef(elemRef);
            // The raw name is returned even when no version is found.
            outSchemaName = schemaName;
            if (string.IsNullOrEmpty(schemaName))
                return false;

            string version = GetSchemaVersionFromElementRef(elemRef);
            if (!string.IsNullOrEmpty(version))
                {
                string fullSchemaName = outSchemaName + "." + version;
                ECObjects.ECObjects.ParseFullSchemaName(out outSchemaName, out majorVersion, out minorVersion, fullSchemaName);
                // Returns true even if ParseFullSchemaName fails, as long as a name and a version
                // were present.
                return true;
                }

            // When the element has no version, it is parsed from the XML fragment of the schema
            // instead.
            return ExtractSchemaNameAndVersionFromECSchemaXmlFragment(elemRef, out outSchemaName, out majorVersion, out minorVersion);
            }

        /// <summary>
        /// The text is written to the log and also added to the caller's list.
        /// </summary>
        internal static void WarningMajorVersionsDiffer(ref IList<string> refWarnings, StoredSchemaInfo schemaInfo, StoredSchemaInfo otherSchemaInfo)
            {
            string format = "ECSchemas with differing major versions were discovered. This may result in inconsistent behavior:\n" +
                            "    \"{0}\" in \"{1}\" and\n" +
                            "    \"{2}\" in \"{3}\". ";
            string warning = string.Format(format, schemaInfo.SchemaFullName, schemaInfo.FileName, otherSchemaInfo.SchemaFullName, otherSchemaInfo.FileName);
            ECXAttributes.Log.warning(warning);
            refWarnings.Add(warning);
            }

        internal static void WarningMinorVersionsDiffer(ref IList<string> refWarnings, StoredSchemaInfo schemaInfo, StoredSchemaInfo otherSchemaInfo)
            {
            string format = "ECSchemas with differing minor versions were discovered. This may result in inconsistent behavior:\n" +
                            "    \"{0}\" in \"{1}\" and\n" +
                            "    \"{2}\" in \"{3}\". ";
            string warning = string.Format(format, schemaInfo.SchemaFullName, schemaInfo.FileName, otherSchemaInfo.SchemaFullName, otherSchemaInfo.FileName);
            ECXAttributes.Log.warning(warning);
            refWarnings.Add(warning);
            }

        internal static void WarningMultipleCopiesOfTheSameSchema(ref IList<string> refWarnings, StoredSchemaInfo schemaInfo, StoredSchemaInfo otherSchemaInfo)
            {
            string warning = string.Format("Multiple in-memory copies of the same ECSchema were discovered. This may result in inconsistent behavior:\n" +
                                           "    \"{0}\" was found in \"{1}\" and \"{2}\".",
                                           schemaInfo.SchemaFullName, schemaInfo.FileName, otherSchemaInfo.FileName);
            ECXAttributes.Log.warning(warning);
            refWarnings.Add(warning);
            }

        /// <summary>Adds the information about a found StoredSchema to the list passed as context.</summary>
        /// <returns>Always false, so that the search continues</returns>
        internal static unsafe bool CollectStoredSchemaInfo(DgnCache* dgnCache, string schemaName, int majorVersion, int minorVersion, IElementRef* elementRef, object context)
            {
            // context must be a List of StoredSchemaInfo; any other object makes the as-cast null
            // and Add throws.
            List<StoredSchemaInfo> schemaInfos = context as List<StoredSchemaInfo>;
            StoredSchemaInfo schemaInfo = new StoredSchemaInfo(dgnCache, schemaName, majorVersion, minorVersion, elementRef);
            schemaInfos.Add(schemaInfo);
            // Returning false keeps the enumeration going, so every StoredSchema is collected.
            return false;
            }
        #endregion Private methods
        }
    #endregion ECXAttributes instance

    #region StoredSchemaElementTrackerAppData helper methods
    /// <summary>
    /// This is the ECXAttributes file cache entry AppData object.  It keeps track of the elementRef for the StoredSchema items contained in the file
    /// as well as a flag indicating that the cache contains information about schemas that do not have any schema items.
    /// </summary>
    public struct StoredSchemaElementTrackerAppData
        {
        #region Public Methods

        /// <summary>
        /// Called when a schema element is about to be released (or deleted).
        /// </summary>
        /// <param name="p"></param>
        /// <param name="host"></param>
        /// <param name="unloadingCache"></param>
        /// <param name="zone"></param>
        static internal unsafe void _OnReleaseAppData(StoredSchemaElementTrackerAppData* p, IElementRef* host, [MarshalAs(UnmanagedType.U1)] bool unloadingCache, HeapZone* zone)
            {
            // The memory is freed only when the cache is not being unloaded; during an unload the
            // zone is left to be released as a whole.
            if (!unloadingCache)
                HeapZone_free(zone, p, 4);
            }

        #endregion Public Methods
        }
    #endregion StoredSchemaElementTrackerAppData helper methods
    }
#pragma warning restore CS0162
