/*
 * Presents the ECSchemas reachable through a repository connection as a navigation tree.
 * GetRootNodes returns either one "ECSchemas" root node or, when "SuppressRootNodes" is passed, a
 * flat sorted list of selectable classes. GetChildren expands a node according to its key's
 * ClassName: root to schemas, schema to four category nodes, category to classes of that kind, and
 * class to its properties and subclasses (or, in suppress mode, to selectable derived classes).
 * Child nodes store their parent's key through NamedValueAccessor<ParentKey, ECTypedKey>, and
 * GetParent feeds that key back into GetNodeFromKey. GetRootNodes caches a
 * SchemaAnalyzerWithContext in the connection's extended data, and GetChildren reads it back, so
 * derived-class listing in suppress mode depends on GetRootNodes having run first on the same
 * connection.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Globalization;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Plugin;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.Image;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECSchema.ECPlugin
    {
    /// <summary>
    /// Sorts navigation nodes for display: first by the class name of the node key, then by label,
    /// then by description.
    /// </summary>
    internal class SchemaNavNodeComparer : IComparer<NavNode>
        {
        /// <summary>
        /// For example, two class nodes labelled "Pipe" and "Beam" have the same key class name
        /// "EC_CLASS", so the labels decide and "Beam" comes first. String.Compare orders a null
        /// label or description before any string. Nodes equal on all three fields return 0, and
        /// List.Sort does not keep their original order.
        /// </summary>
        public int Compare (Bentley.EC.Presentation.Navigation.NavNode a, Bentley.EC.Presentation.Navigation.NavNode b)
            {
            AUIDisplayItem displayItemA = a as AUIDisplayItem;
            AUIDisplayItem displayItemB = b as AUIDisplayItem;
            // Every node list sorted with this comparer must hold only AUIDisplayItem instances,
            // because any other node raises the ProgrammerException.
            if (displayItemA == null || displayItemB == null)
                throw ThrowingPolicy.Apply (new ProgrammerException ("You can only use this comparer for AUIDisplayItems"));

            int retVal = 0;
            // Uses string.CompareTo, so a null ClassName on the first node throws instead of
            // sorting.
            retVal = displayItemA.Key.ClassName.CompareTo (displayItemB.Key.ClassName);
            if (retVal != 0)
                return retVal;

            retVal = String.Compare (displayItemA.Label, displayItemB.Label);
            if (retVal != 0)
                return retVal;

            retVal = String.Compare (displayItemA.Description, displayItemB.Description);
            if (retVal != 0)
                return retVal;

            return retVal;
            }
        }

    /// <summary>
    /// Provides the basic plugin infrastructure; Must have [ECExtensionAttribute] and extend NavigationProvider.
    /// </summary>
    /// <note>
    /// <para>This is a sample implementation of a NavigationProvider. This plugin shows how EC Schemas can be browsed using EC Explorer or another EC Presentation 
    /// Displays.</para>
    /// </note>
    [ECExtension]
    public class SchemaBrowser : NavigationProvider, IEventHookHandler
        {
        /// <summary>
        /// Has no fields; every member works only from its arguments and the connection.
        /// </summary>
        public SchemaBrowser()
            {}

        /// <summary>
        /// Rebuilds a node from its key, and GetParent uses it to walk upward. It returns null for
        /// keys of another type system and for class names it does not handle, such as the four
        /// category nodes and EC_PROPERTY.
        /// </summary>
        public override NavNode GetNodeFromKey (Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.ECSystem.ECTypedKey key, IExtendedParameters extendedParameters)
            {
            if (key.TypeSystem != "BENTLEY.SCHEMABROWSER")
                return null;

            switch (key.ClassName)
                {
                case "ECOMSchemaBrowser":
                    return CreateRootNode();

                case "ECOMSchemaRoot":
                    // The schema node's InstanceId is the schema full name, which is what
                    // GetChildren later passes to LocateSchema.
                    NavNode schemaNode = new NavNode ("BENTLEY.SCHEMABROWSER", "ECOMSchemaRoot", key.InstanceId);
                    schemaNode.Label = key.InstanceId;
                    schemaNode.Description = key.InstanceId;
                    schemaNode.CollapsedImageID = CreateImageKey ("class.gif");
                    schemaNode.HasChildren = true;
                    // Parents the node to a freshly built root key, so GetParent on a schema node
                    // yields the "ECSchemas" root.
                    NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (schemaNode, CreateRootNode ().Key);
                    return schemaNode;
                    
                case "EC_CLASS":
                    string schemaName, className;
                    // The InstanceId comes from CreateClassNode as schema full name, colon, class
                    // name. For example, "Plant.01.00:Pipe" splits into schemaName "Plant.01.00"
                    // and className "Pipe".
                    ECObjects.ECObjects.ParseClassName (out className, out schemaName, key.InstanceId);
                    // An InstanceId without a schema part falls through and returns null. A class
                    // node rebuilt here is parented to the root node, not to the category node it
                    // was listed under.
                    if (null != schemaName)
                    {
                        object context = PersistenceServiceFactory.GetService().GetSchemaContext (connection);
                        IECSchema schema = ECObjects.ECObjects.LocateSchema (schemaName, SchemaMatchType.Latest, null, context);
                        return CreateClassNode (CreateRootNode (), schema.GetClass (className));
                    }
                    break;
                }

            return null;
            }

        /// <summary>
        /// Monikers are not supported: this method and GetMonikerByNode both return null for every
        /// input.
        /// </summary>
        public override NavNode GetNodeByMoniker (Bentley.ECSystem.Repository.RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
            {
            return null;
            }

        public override string GetMonikerByNode (Bentley.ECSystem.Repository.RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
            {
            return null;
            }

        /// <summary>
        /// Returns the Parent Node for a NavNode given the ECNavNode.
        /// </summary>
        /// <param name="connection">Repository connection.</param>
        /// <param name="ecNavNode">NavNode whose parent needs to be retrieved</param>
        /// <param name="extendedParameters">Extended parameters to be passed to the nav provider</param>
        /// <returns>NavNode, null if node is root</returns>
        public override NavNode GetParent (Bentley.ECSystem.Repository.RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
            {
            // The parent key exists only if it was stored when the node was created. The root node
            // and classes listed flat by GetRootNodes have none, so they report no parent.
            AUIDisplayItem displayItem = ecNavNode as AUIDisplayItem;
            if (NamedValueAccessor<ParentKey, ECTypedKey>.IsContainedIn (displayItem.ExtendedData))
                return GetNodeFromKey (connection, NamedValueAccessor<ParentKey, ECTypedKey>.GetFrom (displayItem.ExtendedData), extendedParameters);
            return null;
            }

        /// <summary>
        /// Returns list of all root nodes.
        /// </summary>
        public override PageableContainer<NavNode> GetRootNodes (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            List<NavNode> nodes = new List<NavNode>();

                {
                // Only the presence of the "SuppressRootNodes" key matters; its value is never
                // read. The key switches from a single root node to a flat list of classes.
                if (extendedParameters != null && extendedParameters.ContainsKey ("SuppressRootNodes"))
                    {
                    IECSchema[] schemas = GetSchemas (connection);
                    SchemaAnalyzerWithContext schemaContext = null;
                    // The analyzer is built once per connection, from the schemas loaded at that
                    // moment, and stored for GetChildren to reuse when it lists derived classes.
                    NamedValueAccessor<SchemaAnalyzerWithContext, SchemaAnalyzerWithContext>.TryGetFrom (connection.ExtendedData, out schemaContext);
                    if (null == schemaContext)
                        {
                        schemaContext = new SchemaAnalyzerWithContext (schemas);
                        NamedValueAccessor<SchemaAnalyzerWithContext, SchemaAnalyzerWithContext>.SetIn (connection.ExtendedDataValueSetter, schemaContext);
                        }

                    PersistenceService persistenceService = PersistenceServiceFactory.GetService ();
                    // The list is the union of classes that are selectable and classes that are
                    // selectable polymorphically; Contains below stops a class that meets both
                    // from being added twice.
                    List<IECClass> classes = (List<IECClass>) persistenceService.GetClassesSupportingPolicyAssertions (connection, schemas, null, (EC.Persistence.PersistenceServicePolicy.PolicyAssertionNames.Selectable));
                    List<IECClass> polymorphicClasses = (List<IECClass>)persistenceService.GetClassesSupportingPolicyAssertions (connection, schemas, null, (EC.Persistence.PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically));
                    foreach (IECClass polyClass in polymorphicClasses)
                        {
                        if (!classes.Contains (polyClass))
                            classes.Add (polyClass);
                        }
                    {
                    // Without "GetAllSelectableClasses", only classes with no direct base class in
                    // the loaded schemas are listed. For example, if selectable Pipe derives from
                    // selectable Component in the same schema, only Component appears, and Pipe is
                    // reached by expanding Component.
                    bool getAllClasses = extendedParameters.ContainsKey ("GetAllSelectableClasses");
                    foreach (IECClass domainClass in classes)
                        {
                        if (getAllClasses || !HasClassBaseInSchemas (domainClass, schemas))
                            {
                            // A null parent means these nodes carry no ParentKey, so GetParent
                            // returns null for them.
                            NavNode child = CreateClassNode (null, domainClass);
                            if (child != null)
                                nodes.Add (child);
                            }
                        }
                    nodes.Sort(new SchemaNavNodeComparer());
                    }
                    }
                else            // If we aren't continuing than show the "Root" node.
                    {
                    nodes.Add (CreateRootNode ());
                    }
                }
            // Passes -1 as the page size here, whereas GetChildren forwards the caller's pageSize.
            return new PageableContainer<NavNode> (connection.Session, nodes.Count, -1, new ForwardCursorDataSupplier<NavNode> (nodes));
            }

        /// <summary>
        /// Builds a new root node on each call. Its fixed key (class "ECOMSchemaBrowser", instance
        /// "0") is what GetNodeFromKey and GetChildren dispatch on.
        /// </summary>
        private NavNode CreateRootNode()
            {
            NavNode rootNode = new NavNode();
            rootNode.Label = "ECSchemas";
            rootNode.HasChildren = true;
            
            rootNode.Description = "ECSchemas available in this context"; 

            var rootKey = new ECTypedKey("BENTLEY.SCHEMABROWSER", "ECOMSchemaBrowser", "0");
            rootNode.Key = rootKey;
            rootNode.CollapsedImageID = CreateImageKey ("relations.gif");
            return rootNode;
            }

        /// <summary>
        /// The InstanceId "SchemaFullName:ClassName" is split again by ParseClassName in
        /// GetNodeFromKey and GetChildren. The label falls back to the class name only when
        /// DisplayLabel is null, not when it is empty.
        /// </summary>
        private NavNode CreateClassNode (NavNode parentNode, IECClass ecClass)
            {
            NavNode retVal = new NavNode("BENTLEY.SCHEMABROWSER", ecClass.Schema.FullName, "EC_CLASS", ecClass.Schema.FullName + ":" + ecClass.Name);
            retVal.Label = (null == ecClass.DisplayLabel ? ecClass.Name : ecClass.DisplayLabel);
            retVal.Description = ecClass.Description;
            retVal.CollapsedImageID = CreateImageKey ("class.gif");
            retVal.HasChildren = true;
            if (parentNode != null)
                NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (retVal, parentNode.Key);
            return retVal;
            }

        /// <summary>
        /// Returns true when any direct base class belongs to one of the given schemas. Only the
        /// immediate BaseClasses are examined, and schemas are matched by ==, not by name.
        /// </summary>
        private bool HasClassBaseInSchemas (IECClass ecClass, IECSchema[] schemas)
            {
            if (null == ecClass.BaseClasses || ecClass.BaseClasses.Length == 0)
                return false;

            foreach (IECClass baseClass in ecClass.BaseClasses)
                {
                foreach (IECSchema schema in schemas)
                    {
                    if (baseClass.Schema == schema)
                        return true;
                    }
                }

            return false;
            }
        
        /// <summary>
        /// Expands a node by the ClassName of its key. Nodes from another type system yield null,
        /// and an unmatched class name yields an empty container.
        /// </summary>
        public override PageableContainer<NavNode> GetChildren (RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
            {
            if (ecNavNode.Key.TypeSystem != "BENTLEY.SCHEMABROWSER")
                return null;

            List<NavNode> retVal = new List<NavNode> ();
            NavNode child;
            // The schema context is fetched before the switch because most branches pass it to
            // LocateSchema.
            object context = PersistenceServiceFactory.GetService().GetSchemaContext (connection);
            switch (ecNavNode.Key.ClassName)
                {    
                case "ECOMSchemaBrowser":
                    // Lists schema names straight from the persistence service without locating
                    // them. A schema that cannot be located still gets a node here, unlike in
                    // GetSchemas.
                    string [] schemaFullNames = PersistenceServiceFactory.GetService ().GetSchemaFullNames (connection);
                    for (int i = 0; i < schemaFullNames.Length; ++i)
                        {
                        child = new NavNode ("BENTLEY.SCHEMABROWSER", "ECOMSchemaRoot", schemaFullNames[i]);
                        child.Label = schemaFullNames [i];
                        child.Description = schemaFullNames [i];
                        child.CollapsedImageID = CreateImageKey ("class.gif");
                        child.HasChildren = true;
                        NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (child, ecNavNode.Key);
                        retVal.Add (child);
                        }
                    retVal.Sort(new SchemaNavNodeComparer());
                    break;

                case "ECOMSchemaRoot":
                    // All four category nodes share the schema full name as InstanceId and differ
                    // only by key class name. They are not sorted, so they keep this fixed order.
                    child = new NavNode ("BENTLEY.SCHEMABROWSER", "EC_DOMAINCLASS_ROOT", ecNavNode.Key.InstanceId);
                    child.Label = "Domain Classes";
                    child.Description = "Domain Classes";
                    child.CollapsedImageID = CreateImageKey ("class.gif");
                    child.HasChildren = true;
                    NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (child, ecNavNode.Key);
                    retVal.Add (child);

                    child = new NavNode ("BENTLEY.SCHEMABROWSER", "EC_RELATIONSHIPCLASS_ROOT", ecNavNode.Key.InstanceId);
                    child.Label = "Relationship Classes";
                    child.Description = "Relationship Classes";
                    child.CollapsedImageID = CreateImageKey ("class.gif");
                    NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (child, ecNavNode.Key);
                    child.HasChildren = true;
                    retVal.Add (child);

                    child = new NavNode ("BENTLEY.SCHEMABROWSER", "EC_CUSTOMATTRIBUTECLASS_ROOT", ecNavNode.Key.InstanceId);
                    child.Label = "Custom Attribute Classes";
                    child.Description = "Custom Attribute Classes";
                    child.CollapsedImageID = CreateImageKey ("class.gif");
                    NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (child, ecNavNode.Key);
                    child.HasChildren = true;
                    retVal.Add (child);

                    child = new NavNode ("BENTLEY.SCHEMABROWSER", "EC_STRUCT_ROOT", ecNavNode.Key.InstanceId);
                    child.Label = "Structs";
                    child.Description = "Structs";
                    child.CollapsedImageID = CreateImageKey ("class.gif");
                    child.HasChildren = true;
                    NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (child, ecNavNode.Key);
                    retVal.Add (child);
                    break;
                    
                case "EC_DOMAINCLASS_ROOT":
                    // Each category branch locates the latest version of the schema by full name
                    // and lists one node per class of that kind, parented to the category node.
                    IECSchema domainSchema = ECObjects.ECObjects.LocateSchema (ecNavNode.Key.InstanceId, SchemaMatchType.Latest, null, context);
                    foreach (IECClass domainClass in domainSchema.GetDomainClasses())
                        retVal.Add (CreateClassNode (ecNavNode, domainClass));
                    retVal.Sort(new SchemaNavNodeComparer());
                    break;
                    
                case "EC_RELATIONSHIPCLASS_ROOT":
                    IECSchema relSchema = ECObjects.ECObjects.LocateSchema (ecNavNode.Key.InstanceId, SchemaMatchType.Latest, null, context);
                    foreach (IECClass relClass in relSchema.GetRelationshipClasses())
                        retVal.Add (CreateClassNode (ecNavNode, relClass));
                    retVal.Sort(new SchemaNavNodeComparer());
                    break;

                case "EC_STRUCT_ROOT":
                    IECSchema structSchema = ECObjects.ECObjects.LocateSchema (ecNavNode.Key.InstanceId, SchemaMatchType.Latest, null, context);
                    foreach (IECClass structClass in structSchema.GetStructs())
                        retVal.Add (CreateClassNode (ecNavNode, structClass));
                    retVal.Sort(new SchemaNavNodeComparer());
                    break;

                case "EC_CUSTOMATTRIBUTECLASS_ROOT":
                    IECSchema attSchema = ECObjects.ECObjects.LocateSchema (ecNavNode.Key.InstanceId, SchemaMatchType.Latest, null, context);
                    foreach (IECClass attClass in attSchema.GetCustomAttributeClasses())
                        retVal.Add (CreateClassNode (ecNavNode, attClass));
                    retVal.Sort(new SchemaNavNodeComparer());
                    break;

                case "EC_CLASS":
                    string schemaName, className;
                    ECObjects.ECObjects.ParseClassName (out className, out schemaName, ecNavNode.Key.InstanceId);
                    // When ParseClassName finds no schema part, the parsed class name itself is
                    // used as the schema name.
                    string schemaFullName = (null == schemaName) ? className : schemaName;
                    IECSchema schema = ECObjects.ECObjects.LocateSchema (schemaFullName, SchemaMatchType.Latest, null, context);
                    IECClass ecClass = schema.GetClass (className);
                    if (ecClass != null)
                        {
                        // In suppress mode, the class expands into its selectable derived classes.
                        // If GetRootNodes has not cached an analyzer on this connection, the list
                        // stays empty.
                        if (extendedParameters != null && extendedParameters.ContainsKey ("SuppressRootNodes"))
                            {
                            SchemaAnalyzerWithContext schemaContext  = null;
                            NamedValueAccessor<SchemaAnalyzerWithContext, SchemaAnalyzerWithContext>.TryGetFrom (connection.ExtendedData, out schemaContext);
                            if (null != schemaContext)
                                {
                                ECSchemaAnalyzer.ECClassDescriptor descriptor = schemaContext.SchemaAnalyzer.GetClassDescriptor (schema[className]);
                                List<IECClass> derivedClasses = descriptor.GetDerivedClasses (false);

                                PersistenceService persistenceService = PersistenceServiceFactory.GetService();
                                // Fetches the Selectable policy for all derived classes in one
                                // call, then looks each class up in the returned dictionary.
                                IDictionary<IECClass, PersistenceServicePolicy>selectable = persistenceService.GetClassesPolicy (connection, derivedClasses, null, PersistenceServicePolicy.PolicyAssertionNames.Selectable);
                                foreach (IECClass ecClass1 in derivedClasses)
                                    {
                                    PersistenceServicePolicy policy = selectable[ecClass1];
                                    // only interested in classes that are selectable
                                    if (policy.Selectable.Supported)
                                        {
                                        NavNode node1 = CreateClassNode (ecNavNode, ecClass1);
                                        if (node1 != null)
                                            retVal.Add (node1);
                                        }
                                    }
                                }
                            retVal.Sort(new SchemaNavNodeComparer());
                            }
                        else
                            {
                            // Outside suppress mode, properties become leaf nodes whose InstanceId
                            // is only the property name, so GetNodeFromKey cannot rebuild them.
                            foreach (IECProperty prop in ecClass)
                                {
                                child = new NavNode ("BENTLEY.SCHEMABROWSER", "EC_PROPERTY", prop.Name);
                                child.Label = (null == prop.DisplayLabel ? prop.Name : prop.DisplayLabel);
                                child.HasChildren = false;
                                child.CollapsedImageID = CreateImageKey("properties.gif");
                                NamedValueAccessor<ParentKey, ECTypedKey>.SetIn (child, ecNavNode.Key);
                                retVal.Add (child);
                                }

                            // Only classes in the same schema are checked, so subclasses defined
                            // in other schemas do not appear; the class itself is excluded.
                            foreach (IECClass subClass in schema.GetClasses ())
                                {
                                if (subClass.Is (ecClass) && subClass != ecClass)
                                    retVal.Add (CreateClassNode (ecNavNode, subClass));
                                }
                            // Because the comparer sorts by key class name first, "EC_CLASS" nodes
                            // sort before "EC_PROPERTY" nodes, so subclasses come before
                            // properties.
                            retVal.Sort(new SchemaNavNodeComparer());
                            }
                        }
                    break;
                }

            return new PageableContainer<NavNode> (connection.Session, retVal.Count, pageSize, new ForwardCursorDataSupplier<NavNode> (retVal));
            }

        /// <summary>
        /// Uses the session's UI culture for the localized display label, or the thread's current
        /// UI culture when no session is given.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession ecSession)
            {
            CultureInfo defaultThreadUICulture = (null == ecSession) ? CultureInfo.CurrentUICulture : ecSession.UICulture;
            return new Bentley.ECSystem.ECPluginIdentifier ("Bentley.ECSchema.ECPlugin", Resources.LocalizedStrings.GetString ("SchemaBrowserPluginDisplayLabel", defaultThreadUICulture));
            }

        #region IEventHookHandler Members

        public string[] ApplicationTypes
            {
            get 
                {
                // Registers for two application names, but EventCallback acts only on
                // NavigationEvent.APPLICATION, so "ECOMSchemaBrowser" events return false.
                return new string[] {"ECOMSchemaBrowser", NavigationEvent.APPLICATION};
                }
            }

        public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
            {
            if (application != NavigationEvent.APPLICATION)
                return false;

            return HandleNavigationEvent (hookCode, args, ref returnCode);
            }

        /// <summary>
        /// Hook code 0 is treated as a NavNodePreReturnEvent and reported as handled by returning
        /// true; any other code returns false and leaves returnCode unchanged.
        /// </summary>
        public bool HandleNavigationEvent (int hookCode, object args, ref int returnCode)
            {
            switch (hookCode)
                {
                case 0:
                    NavNodePreReturnEvent ne = args as NavNodePreReturnEvent;
                    // Both branches end in the single-argument overload, so the extended
                    // parameters do not change the outcome.
                    if (ne.ExtendedParameters != null)
                        handleEventGetNavNode(ne.Node, ne.ExtendedParameters);
                    else
                        handleEventGetNavNode(ne.Node);
                    return true;
                default:
                    break;
                }
            return false;
            }

        /// <summary>
        /// Has an empty body, so pre-return navigation events are accepted without changing the
        /// node.
        /// </summary>
        public void handleEventGetNavNode (NavNode ecNavNode)
            {
            }

        public void handleEventGetNavNode(NavNode ecNavNode, IExtendedParameters extendedParameters)
            {
            handleEventGetNavNode (ecNavNode);
            }

        #endregion

        /// <summary>
        /// Locates the latest version of each schema the service names and drops any that cannot be
        /// located, keeping the service's order.
        /// </summary>
        private IECSchema[] GetSchemas(RepositoryConnection connection)
            {
            object context;
            context = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            string[] schemaFullNames = PersistenceServiceFactory.GetService().GetSchemaFullNames(connection);
            ArrayList schemas = new ArrayList();
            IECSchema schema;
            foreach (string schemaFullName in schemaFullNames)
                {
                schema = ECObjects.ECObjects.LocateSchema(schemaFullName , SchemaMatchType.Latest, null, context);
                if (schema != null )
                    {
                    schemas.Add ( schema)
;
                    }
                }
            // Passing the element type makes ToArray return a real IECSchema[], so the cast
            // succeeds.
            return (IECSchema[])schemas.ToArray( typeof (IECSchema));
            }
        #region Private Helpers

        /// <summary>
        /// Builds an image key from the provider "schemabrowsericon" and the icon file name; nodes
        /// store its string form as CollapsedImageID.
        /// </summary>
        private string CreateImageKey (string icon)
            {
            return new ImageKey("schemabrowsericon", icon).ToString();
            }
        #endregion Private Helpers

        }
    }  
