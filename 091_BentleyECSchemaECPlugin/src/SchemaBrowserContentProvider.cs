/*
 * Builds the content rows a schema browser shows for the selected navigation node and hands them
 * to the framework as one pageable container. GetContents reads the class name on the node's key
 * and passes the work to one of four private builders, which describe schemas, classes, properties
 * or a schema's groups of classes. The class and schema builders run once for each query in the
 * content group, while the other two ignore the queries. The persistence service stored at
 * construction lists schema names, and each method asks the factory again for the connection's
 * schema context. The class also answers framework event hooks for the content application.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.Logging;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Presentation.View;


namespace Bentley.ECSchema.ECPlugin
{
    /// <summary>
    /// Registered as an extension and also acts as an event hook handler, so the framework reaches
    /// it through both GetContents and EventCallback.
    /// </summary>
    [ECExtension]
    public class SchemaBrowserContentProvider : ContentProvider, IEventHookHandler
    {
        private const string PROVIDER_NAME = "SchemaBrowserContentProvider";
        private const string TABLE_NAME_FOR_LIST = "SchemaBrowserContentTable";
        /// <summary>
        /// Persistence service fetched once in the constructor and read only by
        /// CreateElementsFromSchemaRoot to list schema full names.
        /// </summary>
        private PersistenceService m_osServer;

        #region Constructors

        public SchemaBrowserContentProvider() : base()
        {
            m_osServer = PersistenceServiceFactory.GetService();
        }

        #endregion

        /// <summary>
        /// Returns 0 and adds nothing when the group is not the schema browser group or no NavNode
        /// is selected; otherwise it always adds exactly one container, even an empty one, and
        /// returns that container's count.
        /// </summary>
        public override int GetContents ( RepositoryConnection connection, IList<ContentProviderPageableContainer> contentProviderPageableContainers, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters )
        {
            if  ( contentGroup == null || contentGroup.Name != "BENTLEY.SCHEMABROWSER.CONTENTGROUP1" )
                return 0;

			List<object> elements = new List<Object>();
			Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);

			string schemaName;
			string qualifiedClassName;
			IECSchema findSchema;

            // Get the ECComponent tied to the current node.
            NavNode ecNavNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            if ( ecNavNode == null)
                return 0;

           
			// get the schema from the node.
			if (((ECKey)ecNavNode.Key).ClassName == "EC_PROPERTY")
			{
				// A property node's own InstanceId names the property, so the schema is resolved
				// from the parent key's InstanceId instead; the second parsed name is used when
				// present, otherwise the first.
				ECObjects.ECObjects.ParseClassName(out schemaName, out qualifiedClassName, ((ECKey)NamedValueAccessor<ParentKey, ECTypedKey>.GetFrom(ecNavNode)).InstanceId);
				findSchema = ECObjects.ECObjects.LocateSchema(qualifiedClassName == null ? schemaName : qualifiedClassName, SchemaMatchType.Identical, null, schemaContext);
			}
			else
			{
				// All other nodes resolve the schema from their own key; findSchema may be null
				// here, and only the class, property and schema-root branches below read it.
				ECObjects.ECObjects.ParseClassName(out schemaName, out qualifiedClassName, ((ECKey)ecNavNode.Key).InstanceId);
				findSchema = ECObjects.ECObjects.LocateSchema(qualifiedClassName == null ? schemaName : qualifiedClassName, SchemaMatchType.Identical, null, schemaContext);
			}

            if ( ((ECKey)ecNavNode.Key).ClassName == "EC_PROPERTY" || ((ECKey)ecNavNode.Key).ClassName == "EC_CLASS")
            {
				// Each query in the group adds its own elements; CreateElementsFromQuery accepts a
				// null schema and then looks the class up through SchemaBrowserViewProvider.
				foreach (ECQuery ecQuery in contentGroup.Queries)
				{
					elements.AddRange(CreateElementsFromQuery(findSchema, ecNavNode, ecQuery));
				}
            }
			else if (((ECKey)ecNavNode.Key).ClassName == "ECOMSchemaBrowser")
			{
				// The browser root lists every schema in the repository and does not use the
				// group's queries.
				elements.AddRange(CreateElementsFromSchemaRoot(connection, ecNavNode));
			}
			else if (((ECKey)ecNavNode.Key).ClassName == "ECOMSchemaRoot")
			{
				foreach(ECQuery ecQuery in contentGroup.Queries)
				{
					// The located schema is cast to the concrete ECSchema;
					// CreateElementsFromSchema returns an empty list when it is null.
					elements.AddRange(CreateElementsFromSchema((ECObjects.Schema.ECSchema)findSchema, ecNavNode, ecQuery));
				}
			}
            else
            {
				// Any other key class name goes to CreateElementsFromNode, which returns an empty
				// list for names it does not recognise.
				elements.AddRange(CreateElementsFromNode(connection, ecNavNode));
            }

			// The element list is served through a forward cursor, and the mapper is named by
			// assembly name and full type name, so the container can turn each element into
			// dataset rows.
			ContentProviderPageableContainer rowsEnumeratedDataset = new ContentProviderPageableContainer( contentGroup, connection, elements.Count, pageSize, new ForwardCursorDataSupplier<object>(elements), typeof(SBElementToDatasetMapper).Assembly.GetName().Name , typeof(SBElementToDatasetMapper).FullName);
            contentProviderPageableContainers.Add(rowsEnumeratedDataset);

            return rowsEnumeratedDataset.Count;
        }

        /// <summary>
        /// Identifies the ECPlugin and provides a nicely formatted name for use in the UI.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)  
        {
	        // Falls back to the current UI culture when no session is given.
	        CultureInfo uiCulture = session != null ? session.UICulture : CultureInfo.CurrentUICulture;
			return new ECPluginIdentifier("Bentley.ECSchema.ECPlugin", Resources.LocalizedStrings.GetString("SchemaBrowserPluginDisplayLabel", uiCulture));
        }

        /// <summary>
        /// Specifies that this plugin provides services to the configuration management and the content management applications.
        /// </summary>
        public string[] ApplicationTypes
        {
            get
            {
                // Two entries, so the plugin is known under its provider name and also receives
                // content events.
                string[] applicationTypes = new string[2];
                applicationTypes[0] = PROVIDER_NAME;
                applicationTypes[1] = ContentEvent.APPLICATION;
                return applicationTypes;
            }
        }

        /// <summary>
        /// Handles events requested by the framework.
        /// </summary>
        public bool EventCallback ( string application, int hookCode, Object args, ref int returnCode )
        {
            // Events from other applications report success without touching returnCode.
            if ( application != ContentEvent.APPLICATION ) 
                return true;

            return HandleECContentEvent(hookCode, args, ref returnCode); 
        }

        /// <summary>
        /// This function is used to get the ECPluginIdentifier for this ECPlugin.
        /// </summary>
        public bool HandleECContentEvent( int hookCode, object args, ref int returnCode )
        {
            // hook code 0 is for getting the ecplugin identifier
            if (hookCode == 0)
            {
                // Hook 0 sets returnCode to 1 and reports the event as handled; any other code
                // returns false and leaves returnCode as it was.
                returnCode = 1;
                return true;
            }
            return false;
        }

		/// <summary>
		/// Creates all of the SBContentElement's for a given navnode and source query.
		/// </summary>
		private List<object> CreateElementsFromQuery(IECSchema schema, NavNode navNode, ECQuery query)
		{
			List<object> retList = new List<object>();
			// Only the first search class is consulted; a query with no where clause or no class
			// there yields no elements.
			if ((query.WhereClause == null) || (query.SearchClasses[0].Class == null))
				return retList;


			ECTypedKey ecTypedKey = null;
			// ecTypedKey stays null when the node has no parent key.
			NamedValueAccessor<ParentKey, ECTypedKey>.TryGetFrom(navNode, out ecTypedKey);
			if ( ((ECKey)navNode.Key).ClassName == "EC_CLASS" )
			{
				string className;
				string schemaName;
				// The first name parsed from the key's InstanceId is the one looked up as the
				// class in both branches below.
				ECObjects.ECObjects.ParseClassName(out schemaName, out className, ((ECKey)navNode.Key).InstanceId);

				IECClass ec;
				if (schema == null)
				{
					ec = SchemaBrowserViewProvider.getDisplayECClass(schemaName);
				}
				else
				{
					ec = schema.GetClass(schemaName);
				}

				if (ec == null) 
					throw new Exception("Specified class could not be located " + ((ECKey)navNode.Key).InstanceId);

				// A class query yields one instance of the query's class describing this class,
				// followed by one element for each custom attribute that has a class definition.
				if (query.SearchClasses[0].Class.Name == "EC_CLASS")
				{
					IECInstance element = query.SearchClasses[0].Class.CreateInstance();
					string baseClass = null;
					
					// baseClass stays null when the class has no base classes; otherwise the bases
					// are joined with ", ", the first by its Name and later ones by formatting the
					// class object.
					if (ec.BaseClasses != null && ec.BaseClasses.Length > 0)
					{
						StringBuilder sb = new StringBuilder(ec.BaseClasses[0].Name);
						for (int i = 1; i < ec.BaseClasses.Length; i++)
						{
							sb.AppendFormat(CultureInfo.InvariantCulture, ", {0}", ec.BaseClasses[i]);
						}

						baseClass = sb.ToString();
					}

					element["Name"].StringValue = ec.Name;
					element["Description"].StringValue = ec.Description;
					element["Schema"].StringValue = ec.Schema.Name;
                    element["DisplayLabel"].StringValue = ec.DisplayLabel;
					element["BaseClass"].StringValue = baseClass;
					element["IsCustomAttribute"].NativeValue = ec.IsCustomAttribute;
					element["IsDomain"].NativeValue = ec.IsDomainClass;
					element["IsStruct"].NativeValue = ec.IsStruct;
					retList.Add(element);

					IECInstance[] customAttributes = ec.GetCustomAttributes();
					if (customAttributes != null)
					{
						foreach (IECInstance customAttribute in customAttributes)
						{
							IECClass ecClass = customAttribute.ClassDefinition;
							if (ecClass == null) continue;
							retList.Add(new SBContentElement(navNode.Key, ecTypedKey, ecClass));
						}
					}
				}
				else if (query.SearchClasses[0].Class.Name == "EC_PROPERTY")
				{
					// A property query yields one element for each property, with the class itself
					// appended last.
					foreach (ECProperty ep in ec)
					{
						retList.Add(new SBContentElement(navNode.Key, ecTypedKey, ep));
					}

					retList.Add(new SBContentElement(navNode.Key, ecTypedKey, ec));
				}

			}
            else if (((ECKey)navNode.Key).ClassName == "EC_PROPERTY" && query.SearchClasses[0].Class.Name == "EC_PROPERTY")
            {
                //get the baclass...if this was not a property this code woudln't be invoked
                string className;
				string schemaName;
				// For a property node the class comes from the parent key's InstanceId, so this
				// branch needs the parent key that TryGetFrom filled in above.
				ECObjects.ECObjects.ParseClassName(out schemaName, out className, ((ECKey)ecTypedKey).InstanceId);
                //the instance id now contains the schema.class:instanceid
				IECClass ec = schema == null ? SchemaBrowserViewProvider.getDisplayECClass(schemaName) : schema.GetClass(schemaName);
                // The property is taken from the class indexer using the node's own InstanceId.
                IECProperty ecProperty = ec[((ECKey)navNode.Key).InstanceId];
				retList.Add(new SBContentElement(navNode.Key, ecTypedKey, ecProperty));
            }

			return retList;
		}

		/// <summary>
		/// Creates all the elements for a given node and its queries.
		/// </summary>
		private List<object> CreateElementsFromSchema(ECObjects.Schema.ECSchema schema, NavNode navNode, ECQuery query)
		{
			// A null schema gives an empty list instead of an instance with blank fields.
			if (schema == null)
				return new List<object>();

			List<object> retList = new List<object>();

			// Exactly one instance of the query's first search class, filled with the schema's
			// name, label, description, prefix and major and minor version.
			IECInstance element = query.SearchClasses[0].Class.CreateInstance();

			element["SchemaName"].StringValue = schema.Name;
			element["DisplayLabel"].StringValue = schema.DisplayLabel;
			element["Description"].StringValue = schema.Description;
			element["NamespacePrefix"].StringValue = schema.NamespacePrefix;
			element["VersionMajor"].IntValue = schema.VersionMajor;
			element["VersionMinor"].IntValue = schema.VersionMinor;

			retList.Add(element);

			return retList;
		}

		private List<Object> CreateElementsFromSchemaRoot(RepositoryConnection connection, NavNode navNode)
		{
			Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);

			// One element for each full name; a schema that LocateSchema cannot find is still
			// added as a null schema.
			string[] schemaNames = m_osServer.GetSchemaFullNames(connection);
			List<object> result = new List<Object>();

			string schemaName;
			string qualifiedSchemaName;
			foreach (string fullName in schemaNames)
			{
				ECObjects.ECObjects.ParseClassName(out schemaName, out qualifiedSchemaName, fullName);
				IECSchema findSchema = ECObjects.ECObjects.LocateSchema(qualifiedSchemaName == null ? schemaName : qualifiedSchemaName, SchemaMatchType.Identical, null, schemaContext);

				ECTypedKey ecTypedKey = null;
				// The parent key lookup gives the same result on every pass and is repeated for
				// each schema.
				NamedValueAccessor<ParentKey, ECTypedKey>.TryGetFrom(navNode, out ecTypedKey);

				result.Add(new SBContentElement(navNode.Key, ecTypedKey, findSchema));
			}

			return result;
		}

		/// <summary>
		/// Create the elements based off of the node and it's known children types.
		/// </summary>
		private List<object> CreateElementsFromNode(RepositoryConnection connection, NavNode ecNavNode)
		{
			IECSchema findSchema;
			List<object> result = new List<object>();
			Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
			ECTypedKey ecTypedKey = null;
			NamedValueAccessor<ParentKey, ECTypedKey>.TryGetFrom(ecNavNode, out ecTypedKey);

			// Each recognised root kind keeps the schema name in its InstanceId and lists one
			// category of that schema's classes; any other class name leaves the result empty.
			switch (((ECKey)(ecNavNode.Key)).ClassName)
			{
			case "EC_DOMAINCLASS_ROOT":
				// The located schema is used without a null check before its domain classes are
				// listed.
				findSchema = ECObjects.ECObjects.LocateSchema(((ECKey)(ecNavNode.Key)).InstanceId, SchemaMatchType.Identical, null, schemaContext);
				foreach (IECClass child in findSchema.GetDomainClasses())
				{
					result.Add(new SBContentElement(ecNavNode.Key, ecTypedKey, child));
				}
				break;
			case "EC_RELATIONSHIPCLASS_ROOT":
				findSchema = ECObjects.ECObjects.LocateSchema(((ECKey)(ecNavNode.Key)).InstanceId, SchemaMatchType.Identical, null, schemaContext);
				// Relationship classes are listed as IECRelationshipClass, and each becomes its
				// own element.
				foreach (IECRelationshipClass child in findSchema.GetRelationshipClasses())
				{
					result.Add(new SBContentElement(ecNavNode.Key, ecTypedKey, child));
				}
				break;
			case "EC_STRUCT_ROOT":
				findSchema = ECObjects.ECObjects.LocateSchema(((ECKey)(ecNavNode.Key)).InstanceId, SchemaMatchType.Identical, null, schemaContext);
				foreach (IECClass child in findSchema.GetStructs())
				{
					result.Add(new SBContentElement(ecNavNode.Key, ecTypedKey, child));
				}
				break;
			case "EC_CUSTOMATTRIBUTECLASS_ROOT":
				findSchema = ECObjects.ECObjects.LocateSchema(((ECKey)(ecNavNode.Key)).InstanceId, SchemaMatchType.Identical, null, schemaContext);
				foreach (IECClass child in findSchema.GetCustomAttributeClasses())
				{
					result.Add(new SBContentElement(ecNavNode.Key, ecTypedKey, child));
				}
				break;
			}

			return result;
		}
    }  
}
