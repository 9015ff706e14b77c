using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.DgnPlatformNET.DgnEC;

namespace Bentley.DgnPlatformNET.XDataTree
    {
    /// <summary>
    /// XDataTreeSchemaLocater- used to locate XDataTree ECInstance schemas
    /// Will remember loaded schemas so don't have to call back up to native code for the same schema
    /// </summary>
    public class XDataTreeSchemaLocater : IECSchemaLocater
        {
        //cache of schemas already pulled in from xdatatrees
        List<Bentley.ECObjects.Schema.IECSchema> m_cachedSchemas;
        /// <summary>
        /// Keys have the form "fullSchemaName:className". Only classes that were found are stored,
        /// so a lookup that failed is tried again next time.
        /// </summary>
        Dictionary<string, Bentley.ECObjects.Schema.IECClass> m_ecClassCache;

        public XDataTreeSchemaLocater()
            {
            m_cachedSchemas = new List<Bentley.ECObjects.Schema.IECSchema>();
            m_ecClassCache = new Dictionary<string, IECClass>();
            }

        public void AddSchema(IECSchema schema)
            {
            // The list is searched linearly to skip duplicates, so adding a schema costs time
            // proportional to the number already cached.
            if (null != (object)schema  && !m_cachedSchemas.Contains(schema))
                m_cachedSchemas.Add(schema);
            }

        /// <summary>
        /// Looks in the cache first by full name, then asks DgnECManager for a delivered schema
        /// with an identical match, and caches any result.
        /// </summary>
        public IECSchema GetSchema(string fullSchemaName)
            {
            foreach (IECSchema cachedSchema in m_cachedSchemas)
                {
                String schemaName = cachedSchema.FullName;
                // A cached schema whose FullName is null is skipped instead of being compared.
                if ((null != (string)schemaName) && fullSchemaName.Equals(schemaName))
                    return cachedSchema;
                }
            string schemaSimpleName = null;
            // The version values are passed to ParseFullSchemaName in the order minor, write,
            // unlike CreateECInstanceListFromXMLNode, which passes major, minor; they are handed
            // on to LocateDeliveredSchema in the same order they were received.
            int writeVersion, minorVersion;
            ECObjects.ECObjects.ParseFullSchemaName(out schemaSimpleName, out minorVersion, out writeVersion, fullSchemaName);

            IECSchema schema = DgnECManager.Manager.LocateDeliveredSchema(schemaSimpleName, minorVersion, writeVersion, SchemaMatchType.Identical, null);
            if (null != (object)schema)
                AddSchema(schema);

            return schema;
            }

        public IECClass GetManagedClass(string fullSchemaName, string ecClassName)
            {
            IECClass ecClass = null;
            // The ":" joins the two names into one key for the class cache.
            string cacheMapKey = fullSchemaName + ":" + ecClassName;
            if (m_ecClassCache.TryGetValue(cacheMapKey, out ecClass))
                return ecClass;

            IECSchema schema = GetSchema(fullSchemaName);
            if ((object)null == schema)
                return null;

            // When the schema has no class of that name, null is returned and nothing is cached.
            ecClass = schema[ecClassName];
            if ((object)null == ecClass)
                return null;

            m_ecClassCache[cacheMapKey] = ecClass;

            return ecClass;
            }

        #region IECSchemaLocater Members

        /// <summary>
        /// A priority of -1 is returned whatever the context.
        /// </summary>
        public virtual int GetPriority(object context)
            {
            return -1;
            }

        /// <summary>
        /// Matches only by the short schema name against the cache. The version, match type, parent
        /// schema and context are ignored, and it never loads a schema.
        /// </summary>
        public virtual IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, Bentley.ECObjects.Schema.SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            foreach (IECSchema cachedSchema in m_cachedSchemas)
                {
                String localSchemaName = cachedSchema.Name;
                if ((null != (string)localSchemaName) && schemaName.Equals(localSchemaName))
                    return cachedSchema;
                }
            return null;
            }

        #endregion
        }

    /// <summary>
    /// Top level manager class for creating XDataTree based ECInstances in DWG/DGN files
    /// </summary>
    public partial class XDataTreeManager
        {
        /// <summary>
        /// One locater is kept per host, stored under a fixed key, so every caller shares the same
        /// cache.
        /// </summary>
        static XDataTreeSchemaLocater GetSchemaLocator()
            {
            XDataTreeSchemaLocater locater;
            var host = DgnHost.GetDgnHost();
            locater = host.GetHostObject("DgnPlatformNET::XDataTreeSchemaLocater") as XDataTreeSchemaLocater;
            if (null != locater)
                return locater;

            locater = new XDataTreeSchemaLocater();
            // The new locater is registered with ECObjects before it is stored on the host, so
            // schema resolution can find cached schemas as soon as it exists.
            Bentley.ECObjects.ECObjects.AddSchemaLocater(locater);
            host.SetHostObject("DgnPlatformNET::XDataTreeSchemaLocater", locater);
            return locater;
            }
        /// <summary>
        /// Delegate used to iterate through ECInstances when doing XDataTree data imports
        /// </summary>
        /// <param name="ecXmlInstance">ECInstance to add into the result set</param>
        /// <param name="xAttrHandle">corresponding ElementRef current handle</param>
        /// <param name="userObj">user object</param>
        /// <returns>true to exit iteration, false to continue</returns>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        static bool ECInstanceListDelegate(IECInstance ecXmlInstance, IntPtr xAttrHandle, object userObj)
            {
            ECInstanceList instList = userObj as ECInstanceList;
            if (null != instList)
                instList.Add(ecXmlInstance);

            // Always returns false, so iteration never stops early and every instance is
            // collected.
            return false;
            }

        /// <summary>
        /// Imports ECInstances from the DgnPlatformNET ECInstanceUpdateHelper XML format held within an XML source node.
        /// Any ECInstances imported will be copied to the associated native C++ XDataTree of the XDataTreeOwner object.
        /// </summary>
        /// <param name="owner">XDataTreeOwner object representing the XDataTree owner</param>
        /// <param name="parentId">Parent node of the new subtree or 0 for the root node </param>
        /// <param name="handlerIdValue">Handler ID for imported node or 0 to default to schema name</param>
        /// <param name="insertIndex">Insert index (-1 to insert at the end)</param>
        /// <param name="parentXmlNode">parent Xml node containing ECInstance Xml Nodes</param>
        /// <param name="forCopy">Set to true if intent is to copy as opposed to tree migration</param>
        /// <returns>Number of nodes created</returns>
        /// <exception cref="BentleyApplicationException">Thrown when...</exception>
        public static int ProcessImportDataFromXmlNode(ECIXDataTreeOwner owner, ulong parentId, uint handlerIdValue,
                        int insertIndex, XmlNode parentXmlNode, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool forCopy)
            {
            // This overload always passes true for enforceUniqueNames.
            return ProcessImportDataFromXml(owner, parentId, handlerIdValue, insertIndex, true, parentXmlNode, forCopy);
            }
        /// <summary>
        /// Imports ECInstances from the DgnPlatformNET ECInstanceUpdateHelper XML format held within an XML source node.
        /// Any ECInstances imported will be copied to the associated native C++ XDataTree of the XDataTreeOwner object.
        /// </summary>
        /// <param name="owner">XDataTreeOwner object representing the XDataTree owner</param>
        /// <param name="parentId">Parent node of the new subtree or 0 for the root node </param>
        /// <param name="handlerIdValue">Handler ID for imported node or 0 to default to schema name</param>
        /// <param name="insertIndex">Insert index (-1 to insert at the end)</param>
        /// <param name="enforceUniqueNames">Set to true to enforce unique names</param>
        /// <param name="parentXmlNode">parent Xml node containing ECInstance Xml Nodes</param>
        /// <returns>Number of nodes created</returns>
        /// <exception cref="BentleyApplicationException">Thrown when...</exception>
        public static int ProcessImportDataFromXmlNode(ECIXDataTreeOwner owner, ulong parentId, uint handlerIdValue,
                        int insertIndex, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enforceUniqueNames, XmlNode parentXmlNode)
            {
            return ProcessImportDataFromXmlNode(owner, parentId, handlerIdValue, insertIndex, enforceUniqueNames, parentXmlNode, false);
            }

        /// <summary>
        /// Imports ECInstances from the DgnPlatformNET ECInstanceUpdateHelper XML format held within the native this._xmlSource of the XDataTreeOwner
        /// object. The resulting ECInstances will be transferred to the native C++ XDataTree of the XDataTreeOwner object.
        /// </summary>
        /// <param name="owner">XDataTreeOwner object representing the XDataTree owner</param>
        /// <param name="parentID">Parent node of the new subtree or 0 for the root node</param>
        /// <param name="handlerIdValue">Handler ID for imported node or 0 to default to schema name</param>
        /// <param name="sortPriority">Insert index (-1 to insert at the end)</param>
        /// <param name="parentXmlNode">parent Xml node containing ECInstance Xml Nodes</param>
        /// <param name="forCopy">Set to true if intent is to copy as opposed to tree migration</param>
        /// <returns>Number of nodes created</returns>
        public static int ProcessImportDataFromXml(ECIXDataTreeOwner owner, ulong parentID, uint handlerIdValue,
                        int sortPriority, XmlNode parentXmlNode, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool forCopy)
            {
            // This overload always passes true for enforceUniqueNames.
            return ProcessImportDataFromXml(owner, parentID, handlerIdValue, sortPriority, true, parentXmlNode, forCopy);
            }
        /// <summary>
        /// Imports ECInstances from the DgnPlatformNET ECInstanceUpdateHelper XML format held within the native this._xmlSource of the XDataTreeOwner
        /// object. The resulting ECInstances will be transferred to the native C++ XDataTree of the XDataTreeOwner object. 
        /// </summary>
        /// <param name="owner">XDataTreeOwner object representing the XDataTree owner</param>
        /// <param name="parentID">Parent node of the new subtree or 0 for the root node</param>
        /// <param name="handlerIdValue">Handler ID for imported node or 0 to default to schema name</param>
        /// <param name="sortPriority">Insert index (-1 to insert at the end)</param>
        /// <param name="enforceUniqueNames">Set to true to enforce unique schema names</param>
        /// <param name="parentXmlNode">parent Xml node containing ECInstance Xml Nodes</param>
        /// <returns>Number of nodes created</returns>
        public static int ProcessImportDataFromXml(ECIXDataTreeOwner owner, ulong parentID, uint handlerIdValue,
                        int sortPriority, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enforceUniqueNames, XmlNode parentXmlNode)
            {
            // This overload always passes false for forCopy.
            return ProcessImportDataFromXml(owner, parentID, handlerIdValue, sortPriority, enforceUniqueNames, parentXmlNode, false);
            }

        /// <summary>
        /// Reads each child element of the given XML node as an ECInstance, locating its schema by the element's namespace.
        /// Elements whose schema cannot be located are logged and skipped.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        internal static ECInstanceList CreateECInstanceListFromXMLNode(XmlNode ecxDataNode, DgnFile dgnFile)
            {
            ECInstanceList instanceList = new ECInstanceList();
            // Only element children are read. The element's namespace URI is taken as the full
            // schema name.
            foreach (XmlNode instanceNode in ecxDataNode.SelectNodes("*"))
                {
                string fullSchemaName = instanceNode.NamespaceURI;
                IECSchema schema = GetSchemaForNewInstances(fullSchemaName);
                // Falls back to the file's dictionary model only when a file was given; referenced
                // models are not searched.
                if (null == (object)schema && null != dgnFile)
                    {
                    string schemaSimpleName = null;
                    int versionMajor, versionMinor;
                    ECObjects.ECObjects.ParseFullSchemaName(out schemaSimpleName, out versionMajor, out versionMinor, fullSchemaName);
                    schema = DgnECManager.Manager.LocateSchemaInModel(schemaSimpleName, versionMajor, versionMinor, SchemaMatchType.Identical, dgnFile.GetDictionaryModel(), ReferencedModelScopeOption.None, null);
                    }

                if (null == (object)schema)
                    {
                    Log.Logger.error("XDTNet::XDataTreeManager::CreateECInstanceListFromXMLNode unable to locate schema " + fullSchemaName);
                    // A schema that cannot be found skips just this element; the rest are still
                    // imported.
                    continue;
                    }

                // A Deserialize error is not caught here, so one bad element aborts the whole
                // list.
                IECInstance instance = new ECInstanceXmlStringReader(schema, instanceNode.OuterXml).Deserialize();
                instanceList.Add(instance);
                }
            return instanceList;
            }

        /// <summary>
        /// Does nothing for a null schema, or for one that is already cached.
        /// </summary>
        public static void RegisterSchema(IECSchema schema)
            {
            var schemaLocater = GetSchemaLocator();
            if (null != schemaLocater)
                schemaLocater.AddSchema(schema);
            }

        public static IECSchema GetSchemaForNewInstances(String fullSchemaName)
            {
            var schemaLocater = GetSchemaLocator();
            if (null != schemaLocater)
                return schemaLocater.GetSchema(fullSchemaName);
            return null;
            }

        public static IECClass GetManagedClass(String fullSchemaName, String ecClassName)
            {
            var schemaLocater = GetSchemaLocator();
            if (null != schemaLocater)
                return schemaLocater.GetManagedClass(fullSchemaName, ecClassName);
            return null;
            }

        /// <summary>
        /// Gets an ECInstance from the ECInstanceList that matches a class name.
        /// </summary>
        /// <param name="instanceList">The list of instances to search</param>
        /// <param name="className">The name of the class of the instance to find</param>
        /// <returns>An IECInstance or Null</returns>
        public static IECInstance GetECInstanceByClassName(ECInstanceList instanceList, string className)
        {
            // Search the instanceList for one of the xdata tree handled nodes
            // There shouldn't be more than one per handler
            if (instanceList != null && instanceList.Count != 0)
            {
                // Returns the first match. Class names are compared by exact, case-sensitive
                // ordinal equality.
                foreach (IECInstance ecInstance in instanceList)
                {
                    if (ecInstance.ClassDefinition.Name.Equals(className))
                        return ecInstance;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets an ECInstance from the ECInstanceList that matches a schema name.
        /// </summary>
        /// <param name="instanceList">The list of instances to search</param>
        /// <param name="fullSchemaName">The full name of the schema of the instance to find</param>
        /// <returns>An IECInstance or Null</returns>
        public static IECInstance GetECInstanceBySchemaName(ECInstanceList instanceList, string fullSchemaName)
        {
            // Search the instanceList for one of the xdata tree handled nodes
            // There shouldn't be more than one per handler
            if (instanceList != null && instanceList.Count != 0)
            {
                foreach (IECInstance ecInstance in instanceList)
                {
                    // Compared by exact, case-sensitive ordinal equality with the schema's full
                    // name; the first match is returned.
                    if (ecInstance.ClassDefinition.Schema.FullName.Equals(fullSchemaName))
                        return ecInstance;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a unique name based on the baseName and the names of all contents under parentId and handlerId.
        /// Returned name is of form baseName[N]
        /// </summary>
        public static string GetNextAvailableName(string baseName, UInt64 parentId, UInt32 handlerId, ECIXDataTreeOwner dtOwner)
            {
            return GetNextAvailableName(baseName, parentId, handlerId, dtOwner, false);
            }

        /// <summary>
        /// Checks if a XDataTreeNode has been referenced. 
        /// 
        /// A node is considered referenced if it has been copied from another element
        /// since the creation of the target element.
        /// 
        /// Note that if a node has bene copied to the same element multiple times, it will be seen as referenced.
        /// </summary>
        /// <param name="node">Node to evaluate</param>
        /// <returns>True if node has been referenced; False otherwise</returns>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe Boolean NodeIsReferenced(XDataTreeNode node) {
          return NativeMethods.XDataTreeOwnerNodeIsReferenced(node.Owner.GetIXDataTreeOwner(), new ElementId{m_elementId = node.ElementId}.m_elementId);
        }

      /// <summary>
      /// Finds a node at a relative path, if one exists, from a list of nodes
      /// </summary>
      /// <param name="relativePath">The desired relative path</param>
      /// <param name="nodeCollection">A collection of nodes from which to search for a match</param>
      /// <returns>Returns a node whose name matches the given path, or null if nothing found.</returns>
      public static XDataTreeNode FindNodeInCollectionByPath(string relativePath, XDataTreeChildNodesCollection nodeCollection)
      {
          string backslash = "\\";
          // The count of 20 limits the number of pieces. Anything past the 19th backslash stays in
          // the last piece, so a deeper path will not match.
          string[] pathElements = relativePath.Split(backslash.ToCharArray(), 20);
          
          // Make sure there is at least one path element
          if (1 > pathElements.Length)
          {
              return null;
          }

          XDataTreeNode foundNode = null;
          
          // Walk through the list of nodes to find the relative path
          foreach (string element in pathElements)
          {
              foundNode = null;
              // Search through the collection of nodes for one that matches the path element
              foreach (XDataTreeNode curNode in nodeCollection)
              {
                  // Use case insensitive search path names
                  if (0 == string.Compare(curNode.Name, element, StringComparison.CurrentCultureIgnoreCase))
                  {
                      foundNode = curNode;
                      break;
                  }
              }

              // If the path element doesn't match a node, return null as we couldn't find a match
              if (null == foundNode)
              {
                  return null;
              }

              // Get the child nodes of the current node in case it's the last path element, so it can be searched next time through the loop if needed
              nodeCollection = foundNode.ChildNodes;
          }

          // If the loop completes, foundNode should now be the node at the end of the relative path
          return foundNode;
      }
    }

    /// <summary>
    /// base class for ElementTemplateProviders
    /// </summary>
    public partial class ElementTemplateManager
    {
        static Bentley.ECObjects.Schema.IECSchema s_schema = null;
        static string s_BaseClassName = null;
        /// <summary>
        /// This is the fixed name exposed by ItemTypeSelectorOptInCAClass.
        /// </summary>
        static string s_itemTypeSelectorOptInCAClass = "ItemTypeSelectorOptIn";

        public static unsafe IECSchema BaseSchema
            {
            get
                {
                // Lazy and unlocked like the other managers; a null result is tried again.
                if (null == s_schema)
                    s_schema = XDataTreeManager.GetSchemaForNewInstances(new string(NativeMethods.GetElementTemplateSchemaName()));
                return s_schema;
                }
            }

        public static unsafe string BaseClassName
            {
            get { if (null == s_BaseClassName) s_BaseClassName = new string(NativeMethods.GetElementTemplateClassName()); return s_BaseClassName; }
            }

        /// <summary>
        /// Gets the name of the EC CA class which is a member of the BaseSchema, that is used to identify profiles with Element Templates which enable item type selection
        /// </summary>
        public static string ItemTypeSelectorOptInCAClass
        {
            get { return s_itemTypeSelectorOptInCAClass; }
        }
    }
    }
