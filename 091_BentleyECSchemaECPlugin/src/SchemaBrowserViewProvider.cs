/*
 * Builds the presentation view shown for a node selected in a schema browser tree. GetView takes
 * the first selected navigation node and picks the panes from its key class name. It gets the
 * matching display classes from getDisplayECClass, which builds them on first request, caches them
 * in static fields and adds them to one shared display schema. It then builds one query per pane
 * and wraps each query in a content group shown as a property pane or a flexible list.
 * GetECPluginIdentifier gives the plugin a localized label, and a small wrapper keeps an
 * ECSchemaAnalyzer built over a set of schemas.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Bentley.EC.Plugin;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.EC.Presentation.View;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.Logging;
using Bentley.ECSystem.Logging;

namespace Bentley.ECSchema.ECPlugin
    {
    /// <summary>
    /// SchemaBrowserViewProvider
    /// </summary>
    [ECExtension]
    public class SchemaBrowserViewProvider : ViewProvider
        {
        /// <summary>
        /// Static, but assigned in the instance constructor, so it stays null until the first
        /// instance is created and each new instance replaces it.
        /// </summary>
        private static ILogger m_logger;
        /// <summary>
        /// Cached display class for EC_CLASS nodes; null until getDisplayECClass first builds it.
        /// </summary>
        private static ECClass m_displayClassECClass;
        /// <summary>
        /// Cached display class for EC_PROPERTY nodes; null until first requested.
        /// </summary>
        private static ECClass m_displayClassECProperty;
        /// <summary>
        /// Cached display class shared by the ECOMSchemaRoot and ECOMSchemaBrowser keys; null until
        /// first requested.
        /// </summary>
        private static ECClass m_displayClassECSchema;
        /// <summary>
        /// Schema that holds every display class built by getDisplayECClass.
        /// </summary>
        private static Bentley.ECObjects.Schema.ECSchema m_displaySchema;

        /// <summary>
        /// static constructor
        /// </summary>
        static SchemaBrowserViewProvider ()
            {
            // Created in the static constructor, so it exists before any display class is added to
            // it.
            m_displaySchema = new Bentley.ECObjects.Schema.ECSchema ("DisplaySchema", 1, 0, null);
            }

        /// <summary>
        /// This is the ECExtension Ctor. This Ctor is called by ECOM.
        /// </summary>
        public SchemaBrowserViewProvider ()
            {
            m_logger = LoggerManager.CreateLogger (this.GetType ().FullName);
            }

        /// <summary>
        ///  adds properties to classes
        /// </summary>
        /// <param name="ecClass">The classto which we need to add property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="dataType">The datatype</param>
        /// <param name="categoryCustomAttribute">The categorycustomattribute</param>
        /// <returns></returns>
        private static IECProperty addCategorizedProperty (IECClass ecClass, string name, IECPrimitiveType dataType, IECInstance categoryCustomAttribute)
            {
            IECProperty retProp = new ECProperty (name, dataType);

            // A null category leaves the property without a category attribute.
            if (null != categoryCustomAttribute)
                retProp.SetCustomAttribute (categoryCustomAttribute);

            // Adding the property to the class is what makes GetView's enumeration of the class
            // include it.
            ecClass.Add (retProp);

            return retProp;
            }

        /// <summary>
        /// Gets the display EC class.
        /// </summary>
        /// <param name="keyClassName">Name of the key class.</param>
        /// <returns></returns>
        internal static ECClass getDisplayECClass (string keyClassName)
            {
            // Maps a node key class name to its display class. Each case returns the cached class
            // when one exists, so a class is built and added to m_displaySchema only on the first
            // request. Any other name returns null.
            switch (keyClassName)
                {
                case ("EC_CLASS"):
                    {
                    if (null != m_displayClassECClass)
                        return m_displayClassECClass;

                    // One category instance is attached to all eight properties, so the property
                    // pane groups them under the same category.
                    IECInstance ecClassDefCustomAttribute = ECPropertyPane.CreateCategory ("ECClassDef", "ECClass Definition", "Definition of an ECClass", 1, true);
                        m_displayClassECClass = new ECClass ("EC_CLASS");
                        m_displaySchema.AddClass (m_displayClassECClass);

                        addCategorizedProperty (m_displayClassECClass, "Name", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECClass, "Schema", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECClass, "BaseClass", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECClass, "DisplayLabel", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECClass, "Description", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECClass, "IsCustomAttribute", ECObjects.ECObjects.BooleanType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECClass, "IsDomain", ECObjects.ECObjects.BooleanType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECClass, "IsStruct", ECObjects.ECObjects.BooleanType, ecClassDefCustomAttribute);

                        // The three Boolean properties are shown as Yes or No instead of raw
                        // Boolean values.
                        ECPropertyPane.SetBooleanDisplayStrings (m_displayClassECClass["IsCustomAttribute"], "Yes", "No");
                        ECPropertyPane.SetBooleanDisplayStrings (m_displayClassECClass["IsDomain"], "Yes", "No");
                        ECPropertyPane.SetBooleanDisplayStrings (m_displayClassECClass["IsStruct"], "Yes", "No");

                        // Flagged as a custom attribute and not as a domain class, like the
                        // EC_PROPERTY display class.
                        m_displayClassECClass.IsCustomAttribute = true;
                        m_displayClassECClass.IsDomainClass = false;

                        return m_displayClassECClass;
                    }
                case ("EC_PROPERTY"):
                    {
                    if (null != m_displayClassECProperty)
                        return m_displayClassECProperty;

                    // One category instance is shared by all four property definitions of this
                    // class.
                    IECInstance propDefCustomAttribute = ECPropertyPane.CreateCategory ("ECPropertyDef", "ECProperty Definition", "Definition of an ECProperty", 1, true);
                        m_displayClassECProperty = new ECClass ("EC_PROPERTY");
                        m_displaySchema.AddClass (m_displayClassECProperty);

                        addCategorizedProperty (m_displayClassECProperty, "PropertyName", ECObjects.ECObjects.StringType, propDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECProperty, "TypeName", ECObjects.ECObjects.StringType, propDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECProperty, "DisplayLabel", ECObjects.ECObjects.StringType, propDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECProperty, "Description", ECObjects.ECObjects.StringType, propDefCustomAttribute);

                        m_displayClassECProperty.IsCustomAttribute = true;
                        m_displayClassECProperty.IsDomainClass = false;

                        return m_displayClassECProperty;
                    }
                // Both key names fall through to one cache slot. The class is always named
                // ECOMSchemaBrowser, so a first call with ECOMSchemaRoot builds it under that
                // name, and a later ECOMSchemaBrowser call returns the same object.
                case ("ECOMSchemaRoot"):
                case ("ECOMSchemaBrowser"):
                    {
                    if (null != m_displayClassECSchema)
                        return m_displayClassECSchema;

                    IECInstance ecClassDefCustomAttribute = ECPropertyPane.CreateCategory ("ECSchemaDef", "ECSchema Definition", "Definition of an ECSchema", 1, true);
                        m_displayClassECSchema = new ECClass ("ECOMSchemaBrowser");
                        m_displaySchema.AddClass (m_displayClassECSchema);

                        addCategorizedProperty (m_displayClassECSchema, "SchemaName", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECSchema, "Description", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECSchema, "DisplayLabel", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECSchema, "NamespacePrefix", ECObjects.ECObjects.StringType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECSchema, "VersionMajor", ECObjects.ECObjects.IntegerType, ecClassDefCustomAttribute);
                        addCategorizedProperty (m_displayClassECSchema, "VersionMinor", ECObjects.ECObjects.IntegerType, ecClassDefCustomAttribute);

                        // Unlike the other two display classes, this one is not flagged as a
                        // custom attribute.
                        m_displayClassECSchema.IsCustomAttribute = false;
                        m_displayClassECSchema.IsDomainClass = false;

                        return m_displayClassECSchema;
                    }
                }

            // Reached for any unrecognized key name; GetView's class-pane path can pass such names
            // here.
            return null;
            }

        /// <summary>
        /// Default Implementation of the GetView
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="ecView">The view that should be returned. The Taks of this method
        /// is to populate this View Object with all the properties required to draw the view.
        /// It is important to note that we already have an EC)View as this would allow us
        /// to get some of the properties of the view. That is the id's and description. IN most
        /// cases there would be no need to populate this data.</param>
        /// <param name="selectionControl">Presentation Manager selection control instance for which we will do the population.</param>
        /// <param name="requiredFields">This is array of field names that must be included as columns.
        /// Null if there are not required fields.</param>
        /// <param name="preferredDisplayType">This is only a hint from the user. This param may be null. This is not used here.</param>
        /// <param name="extendedParameters"> IExtendedParameters. This is not used here.</param>
        public override void GetView (RepositoryConnection connection, ECView ecView, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters)
            {
            // Only the first selected item counts. An item that is not a NavNode becomes null
            // through the as cast.
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem (selectionControl) as NavNode;

            // Returns without touching ecView when nothing usable is selected or the node belongs
            // to another type system.
            if ((null == navNode) || !navNode.Key.TypeSystem.Equals (Types.TYPESYSTEM))
                return;

            // The if chain below sets exactly one of these three flags.
            bool showECClassPane = false;
            bool showECPropertyPane = false;
            bool showBothPanes = false;

            // EC_CLASS shows both panes, ECOMSchemaRoot or EC_PROPERTY shows only the property
            // pane, and any other class name shows only the class pane.
            if (navNode.Key.ClassName.Equals ("EC_CLASS"))
                {
                showBothPanes = true;
                ecView.AppliesTo = "EC_PROPERTY|EC_CLASS";
                }
            else if (navNode.Key.ClassName.Equals ("ECOMSchemaRoot") || navNode.Key.ClassName.Equals ("EC_PROPERTY"))
                {
                showECPropertyPane = true;
                ecView.AppliesTo = "EC_PROPERTY";
                }
            else
                {
                showECClassPane = true;
                ecView.AppliesTo = "EC_CLASS";
                }

            // Label, description and Id are the same whichever pane combination was chosen.
            ecView.Label = "Default ECClass View";
            ecView.Description = "This is view for displaying the ECClass";
            ecView.Id = "ECClassView";

            // In the class-pane case the node's own class name is looked up, so names that
            // getDisplayECClass does not know leave ecClass null.
            ECClass ecClass = null;
            if (showECClassPane || showBothPanes)
                ecClass = getDisplayECClass (navNode.Key.ClassName);

            // In the property-pane case the node's own name is used, so an ECOMSchemaRoot node
            // gets the schema display class here, not the EC_PROPERTY one.
            ECClass ecPropery = null;
            if (showECPropertyPane)
                ecPropery = getDisplayECClass (navNode.Key.ClassName);
            else if (showBothPanes)
                ecPropery = getDisplayECClass ("EC_PROPERTY");

            // selectedProperties feeds the class query and selectedProperties1 feeds the property
            // query.
            List<IECProperty> selectedProperties = new List<IECProperty> ();
            List<IECProperty> selectedProperties1 = new List<IECProperty> ();

            // Required fields are added first, so they come ahead of the full property list
            // appended below.
            if (null != requiredFields)
                foreach (string str in requiredFields)
                    {
                    if (showECClassPane || showBothPanes)
                        selectedProperties.Add (ecClass[str]);

                    if (showECPropertyPane || showBothPanes)
                        selectedProperties1.Add (ecPropery[str]);
                    }

            // The null check skips the class pane's property list when no display class matched
            // the node name.
            if ((showECClassPane || showBothPanes) && (null != ecClass))
                foreach (IECProperty prop in ecClass)
                    selectedProperties.Add (prop);

            if (showECPropertyPane || showBothPanes)
                foreach (IECProperty prop in ecPropery)
                    selectedProperties1.Add (prop);

            // Any content groups already on ecView are replaced.
            ecView.ContentGroups = new List<ContentGroup> ();

            ECQuery ecClassQuery = null;
            if (null != ecClass)
                {
                ecClassQuery = new ECQuery (ecClass);

                if (showECClassPane || showBothPanes)
                    ecClassQuery.SelectClause.SelectedProperties.AddRange (selectedProperties);
                }

            ECQuery ecPropertyQuery = null;
            if (null != ecPropery)
                {
                ecPropertyQuery = new ECQuery (ecPropery);

                if (showECPropertyPane || showBothPanes)
                    ecPropertyQuery.SelectClause.SelectedProperties.AddRange (selectedProperties1);
                }

            // One slot per pane, in class-then-property order. A slot can still be null, and the
            // loop below skips it.
            ECQuery[] queries;
            if (showBothPanes)
                queries = new ECQuery[2] { ecClassQuery, ecPropertyQuery };
            else if (showECClassPane)
                queries = new ECQuery[1] { ecClassQuery };
            else
                queries = new ECQuery[1] { ecPropertyQuery };

            for (int index = 0; index < queries.Length; index++)
                {
                if (null == queries[index])
                    continue;

                ContentGroup contentGroup = new ContentGroup ();
                // Every group gets the same name; groups are told apart only by their query and
                // display type.
                contentGroup.Name = Types.CONTENTGROUP_NAME;
                contentGroup.Queries = new List<ECQuery> ();
                contentGroup.Queries.Add (queries[index]);

                if (null != navNode)
                    {
                    // A group becomes a property pane when the node is ECOMSchemaRoot, or when the
                    // node is EC_CLASS and the query's first search class is EC_CLASS. For an
                    // EC_CLASS node, the class query becomes a PropertyPane and the EC_PROPERTY
                    // query becomes a FlexibleList.
                    bool isECClass = (navNode.Key.ClassName == "ECOMSchemaRoot");
                    bool isECClassClass = (navNode.Key.ClassName == "EC_CLASS");
                    bool isECProperty = (queries[index].SearchClasses[0].Class.Name == "EC_CLASS");

                    if (isECClass || (isECClassClass && isECProperty))
                        {
                        contentGroup.DisplayType = "PropertyPane";
                        // Field display infos are filled only for property-pane groups;
                        // flexible-list groups get none here.
                        loadFieldDisplayInfos (ref contentGroup, navNode, queries[index]);
                        }
                    else
                        contentGroup.DisplayType = "FlexibleList";
                    }

                ecView.ContentGroups.Add (contentGroup);
                }
            }

        /// <summary>
        /// Default Implementation of GetECPluginIdentifier
        /// </summary>
        /// <param name="session">Session object that identified the culture. If this method is called within
        /// the scope of a session, standard practice would be to pass it to the method, which would
        /// be then queryied for the culture. Null otherwise.
        /// </param>
        /// <returns>The IECPluginIdentifier that identifies this Plugin. </returns>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            // The session's UI culture is preferred; without a session, the current UI culture is
            // used.
            CultureInfo cultureInfo;

            if (null != session)
                cultureInfo = session.UICulture;
            else
                cultureInfo = CultureInfo.CurrentUICulture;

            // The display label comes from the plugin's localized resources under the
            // SchemaBrowserPluginDisplayLabel key, in the chosen culture.
            ECPluginIdentifier pluginIdentifier = new ECPluginIdentifier ("Bentley.ECSchema.ECPlugin", Bentley.ECSchema.ECPlugin.Resources.LocalizedStrings.GetString ("SchemaBrowserPluginDisplayLabel", cultureInfo));

            return pluginIdentifier;
            }

        /// <summary>
        /// Replaces the group's field display infos with one entry per selected property of the
        /// query, in the same order as the select clause.
        /// </summary>
        private void loadFieldDisplayInfos (ref ContentGroup group, Bentley.EC.Presentation.Navigation.NavNode navNode, ECQuery query)
            {
            group.FieldDisplayInfos = new List<Bentley.EC.Presentation.View.FieldDisplayInfo> ();

            foreach (IECProperty property in query.SelectClause.SelectedProperties)
                {
                FieldDisplayInfo info = new FieldDisplayInfo (property);

                group.FieldDisplayInfos.Add (info);
                }
            }
        }

    /// <summary>
    /// Keeps one ECSchemaAnalyzer built from the given schemas and exposes it read-only.
    /// </summary>
    class SchemaAnalyzerWithContext : NamedValueAccessor<SchemaAnalyzerWithContext, SchemaAnalyzerWithContext>
        {
        private ECSchemaAnalyzer m_schemaAnalyzer;

        public SchemaAnalyzerWithContext (IECSchema[] schemas)
            {
            // The analyzer is created once, when the wrapper is constructed, and is never
            // replaced.
            m_schemaAnalyzer = new ECSchemaAnalyzer (false, schemas);
            }

        public ECSchemaAnalyzer SchemaAnalyzer
            {
            get
                {
                return m_schemaAnalyzer;
                }
            }
        }
    }
