using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using static Bentley.General.Switchboard;

namespace Bentley.ECObjects.UI
{
    /// <summary>
    /// A Presentation Filter that allows the user to indicate the properties she does and does not want to see
    /// in the property grid.
    /// The user can be taking advantage of this filter in two ways:  By selecting items in the menu presented
    /// by right clicking on a property or by be choosing items in the "Show/Hide Properties" menu on the context
    /// menu presented by right clicking outside any properties.
    /// </summary>
    public class UserPropertyFilter : IECPresentationFilter, IECSchemaLocater, IECContextMenuProvider
    {
        #region Member Variables

        //hash table of selection schema names to selection schemas
        internal Hashtable m_schemaNameToSelectionSchema = new Hashtable();
        private Hashtable m_stateFileToPropertyPaneInfo;
        private bool m_schemasAdded = false;
        private IECSchemaListProvider m_schemaListProvider;
        private string m_defaultDirectory;

        #endregion Member Variables

        #region Constructors        

        /// <summary>
        /// Constructor for this filter
        /// </summary>
        /// <param name="schemaListProvider">A provider of the set of schema with which this filter will work.</param>
        /// <param name="defaultDirectory">When the filter does not find a state file for a given MultiPropertyGrid
        /// where it is looking, it applies a default.  The state file it reads when there is no state file for a
        /// MultiPropertyGrid is {defaultDirectory}\{stateFileName}_select.</param>
        public UserPropertyFilter(IECSchemaListProvider schemaListProvider, string defaultDirectory)
        {
            m_schemaListProvider = schemaListProvider;
            m_defaultDirectory = defaultDirectory;
        }

        #endregion Constructors

        #region Private methods

        internal static string DecoratedName(string baseName)
        {
            return baseName + "_select";
        }

        /// <summary>
        /// Opens the input stream to find the state of the filter on input.  Opens the output
        /// stream to record the state of the filter on exit.
        /// </summary>
        /// <param name="baseFileName">Used as base of the file name more specifically, "_select" is appended to this
        /// parameter to produce the actual file name, which is located in the local user application data directory.
        /// If this filter is being constructed for a MultiPropertyGrid, then the file name passed
        /// is the setting of the StateFileName property on the MultiPropertyGrid.
        /// </param>
        /// <param name="defaultDirectory">This is the directory to search for a state file if none is found where "baseFileName" suggests.
        /// This parameter is generally only set to non-null for the input stream.</param>
        /// <param name="create">If true, this stream is being opened to write the state of the filter.  If false, this stream is being
        /// opened to read the state.</param>
        /// <returns>The stream or null if there was an error or the stream can not be found</returns>
        /// <remarks>
        /// Note, this function is virtual so a test program that wants to read from and write to memory rather than
        /// a file may do so.
        /// </remarks>
        protected virtual Stream OpenStateStream(string baseFileName, string defaultDirectory, bool create)
        {
            string fileName;
            // DecoratedName only appends "_select", so fileName is never null here and the
            // fallback lookup below always has a name to combine. For example, a state file name
            // of "Pane" becomes "Pane_select".
            if (null != (fileName = DecoratedName(baseFileName)))
            {
                FileMode fileMode = create ? FileMode.Create : FileMode.Open;
                FileAccess fileAccess = create ? FileAccess.Write : FileAccess.Read;
                string filePath = Path.Combine(StandardFileLocations.LocalUserApplicationDataPath, fileName);
                // When reading, a missing per-user file is not an error. The method falls through
                // to the default directory instead of letting FileStream throw.
                if (create || File.Exists(filePath))
                {
                    try
                    {
                        return new FileStream(filePath, fileMode, fileAccess);
                    }
                    catch (IOException)
                    {
                    }
                }
            }

            // The default directory is only a read fallback. Writes always go to the per-user
            // location, which is why SaveState passes null here.
            if (!create && defaultDirectory != null)
            {
                try
                {
                    string path2 = Path.Combine(defaultDirectory, fileName);
                    if (File.Exists(path2))
                    {
                        return new FileStream(path2, FileMode.Open, FileAccess.Read);
                    }
                }
                catch (IOException)
                {
                }
            }

            return null;
        }

        #region Manage Selection Schemas

        private void AddSchema(IECSchema schema)
        {
            // A schema whose selection schema already exists is skipped. Repeated schema list
            // changes therefore never replace a selection schema that PropertyPaneInfo instances
            // may already point into.
            if (schema != null && null == m_schemaNameToSelectionSchema[DecoratedName(schema.Name)])
            {
                IECSchema selectionSchema = CreateSelectionSchema(schema);
                // look up by name so all versions of a schema return same selection schema
                m_schemaNameToSelectionSchema[selectionSchema.Name] = selectionSchema;
            }
        }

        private void AddSchemas(IECSchemaListProvider schemaListProvider)
        {
            ECSchemaList schemas;

            // A provider with no schema list adds nothing. The filter then hides or shows
            // properties purely by the default state.
            if (null != (schemas = schemaListProvider.SchemaList))
            {
                foreach (IECSchema schema in schemas)
                {
                    AddSchema(schema);
                }
            }
        }

        private void SchemaListChanged(object source, EventArgs args)
        {
            IECSchemaListProvider schemaListProvider;
            if (null != (schemaListProvider = source as IECSchemaListProvider))
            {
                // deleted schemas are ignored
                AddSchemas(schemaListProvider);
            }
        }

        #endregion Manage Selection Schemas

        #endregion Private methods

        #region IECPresentationFilter Members

        /// <summary>
        /// Applies the presentation filter.  The class holds a standard schema that mirrors user data instances.  If a data
        /// instance has a selection instance that has Using (Displaying) the property, then the property is shown.  If a data
        /// instance has a selection instance that has Not Using (Not Displaying) the property, then the property is not shown.
        /// If a data instance does not have a selection instance, we apply the default.
        /// </summary>
        /// <param name="requestor">If it contains "Quick", properties are hidden unless the user chose to show them</param>
        /// <param name="controlType">Unused in this filter</param>
        /// <param name="propertyEnabler">Unused in this filter</param>
        /// <param name="category">Unused in this filter</param>
        /// <param name="stateFileName">If non-null, this string is used as the base of the file name that we read for the state of this filter.  It is
        /// suffixed with _select</param>
        /// <param name="propertyValue">The IECPropertyValue to filter</param>
        /// <param name="instanceListSet">Unused in this filter</param>
        /// <returns>
        /// 	<see cref="Bentley.ECObjects.UI.PresentationFilterReturnValue.NoEffect"/> to show the property if Using
        /// 	<see cref="Bentley.ECObjects.UI.PresentationFilterReturnValue.DontShow"/> to hide the property if Not Using
        /// </returns>
        /// <remarks>
        /// If <paramref name="stateFileName"/> is null, this method does not and can not operate.
        /// </remarks>
        public PresentationFilterReturnValue FilterProperty
            (string requestor, string controlType, string propertyEnabler, string category, string stateFileName, IECPropertyValue propertyValue, ECInstanceListSet instanceListSet)
        {
            if (stateFileName == null)
            {
                return PresentationFilterReturnValue.NoEffect;
            }

            if (m_stateFileToPropertyPaneInfo == null)            
            {
                m_stateFileToPropertyPaneInfo = new Hashtable();
            }

            // Schemas are loaded lazily on the first filtered property, and the change handler is
            // attached only once. After that, newly added schemas get selection schemas as they
            // appear.
            if (!m_schemasAdded)
            {
                AddSchemas(m_schemaListProvider);
                m_schemaListProvider.SchemaListChanged += this.SchemaListChanged;
                m_schemasAdded = true;
            }

            PropertyPaneInfo propertyPaneInfo;
            // There is one PropertyPaneInfo per state file name, created and read from disk only
            // on first use. Later calls for the same grid reuse the cached state even if the
            // requestor differs.
            if (null == (propertyPaneInfo = m_stateFileToPropertyPaneInfo[stateFileName] as PropertyPaneInfo))
            {
                //In quick property panes, properties are hidden by default
                bool defaultPropertyState = (requestor == null) || (-1 == requestor.IndexOf("Quick"));

                propertyPaneInfo = new PropertyPaneInfo(this, stateFileName, m_defaultDirectory, defaultPropertyState);

                m_stateFileToPropertyPaneInfo[stateFileName] = propertyPaneInfo;
            }

            return propertyPaneInfo.FilterProperty(propertyValue);
        }

        #endregion

        #region Support functions for template

        /// <summary>
        /// This returns null when the schema or the class is unknown. GetSelectionPropertyValue
        /// then leaves nothing in the table and returns null.
        /// </summary>
        private IECInstance InstantiateSelectionClass(string schemaName, string className)
        {
            if (m_schemaNameToSelectionSchema != null)
            {
                IECSchema schema;
                if (null != (schema = m_schemaNameToSelectionSchema[schemaName] as IECSchema))
                {
                    IECClass ecClass;
                    if (null != (ecClass = schema.GetClass(className)))
                    {
                        return ecClass.CreateInstance();
                    }
                }
            }

            return null;
        }

        #endregion Support functions for template        

        #region private managing functions

        /// <summary>
        /// Create a selection schema, which will be a mirror of the incoming schema, except that 
        /// properties will be of type boolean, and only include primitive and struct types.
        /// </summary>
        /// <param name="originalSchema"></param>
        /// <returns></returns>
        public static IECSchema CreateSelectionSchema(IECSchema originalSchema)
        {
            // The name must match DecoratedName(originalSchema.Name), because every lookup keys
            // selection schemas by that decorated name. The version is always 1.0.
            ECSchema selectionSchema = new ECSchema(string.Format("{0}_select", originalSchema.Name), 1, 0, "");

            foreach (IECClass originalClass in originalSchema)
            {
                CreateSelectionClass(selectionSchema, originalClass);
            }

            return selectionSchema;
        }

        /// <summary>
        /// Create a selection class, which mirrors the original class with boolean properties and struct properties of selection classes.
        /// </summary>
        /// <param name="selectionSchema"></param>
        /// <param name="originalClass"></param>
        /// <returns></returns>
        private static IECClass CreateSelectionClass(IECSchema selectionSchema, IECClass originalClass)
        {
            IECClass selectionBaseClass = null;

            if (null != originalClass.BaseClasses)
            {
                foreach (IECClass baseClass in originalClass.BaseClasses)
                {
                    // A base class is created first if needed, so the derived class can reference
                    // it. When there are several base classes, only the last one becomes the
                    // selection base class.
                    if (null == (selectionBaseClass = selectionSchema[baseClass.Name]))
                    {
                        selectionBaseClass = CreateSelectionClass(selectionSchema, baseClass);
                    }
                }
            }

            // The class keeps the original's name and struct flag. Instances of any data class
            // with the same name in that schema map to this one class.
            ECClass selectionClass = new ECClass(originalClass.Name, selectionBaseClass, originalClass.IsStruct);

            IECInstance customAttributes;
            if (null != (customAttributes = originalClass.GetCustomAttributes("Category")))
            {
                selectionClass.SetCustomAttribute(customAttributes);
            }

            ECProperty selectionProperty;
            foreach (IECProperty originalProperty in originalClass)
            {
                // Properties the selection base class already declares are skipped, so an
                // inherited property is not declared twice.
                if (selectionBaseClass == null || null == selectionBaseClass[originalProperty.Name])
                {
                    IECType originalType = originalProperty.Type;
                    IECArrayType arrayType;
                    // Arrays are reduced to their element type. An array of a struct gets a
                    // struct-typed selection property, and an array of primitives gets a single
                    // boolean.
                    if (null != (arrayType = originalType as IECArrayType))
                    {
                        originalType = arrayType.ElementType;
                    }

                    // struct or complex property types?
                    IECClass complexType;
                    if (null != (complexType = originalType as IECClass))
                    {
                        // Reusing an existing class by name keeps a struct that is shared by
                        // several properties from being created more than once.
                        IECClass childClass = selectionSchema[complexType.Name];

                        if (null == childClass)
                        {
                            childClass = CreateSelectionClass(selectionSchema, complexType);
                        }

                        selectionProperty = new ECProperty(originalProperty.Name, childClass);

                        // The members-independent, priority, category, hidden and label settings
                        // are copied, so the menu built from the selection schema groups and
                        // orders entries like the real grid.
                        if (ECPropertyPane.GetMembersIndependent(originalProperty))
                        {
                            ECPropertyPane.SetMembersIndependent(selectionProperty);
                        }

                        if (ECPropertyPane.GetAlwaysExpand(originalProperty))
                        {
                            ECPropertyPane.SetAlwaysExpand(selectionProperty, false);
                        }
                    }
                    else
                    {
                        // other property types are also boolean..
                        selectionProperty = new ECProperty(originalProperty.Name, ECObjects.BooleanType);
                    }

                    int priority;
                    // A priority of zero is treated as "not set" and is not copied.
                    if (0 != (priority = ECPropertyPane.GetPropertyPriority(originalProperty)))
                    {
                        ECPropertyPane.SetPriority(selectionProperty, priority);
                    }
                    if (null != (customAttributes = originalProperty.GetCustomAttributes("Category")))
                    {
                        selectionProperty.SetCustomAttribute(customAttributes);
                    }

                    ECPropertyPane.CopyHiddenAttribute(selectionProperty, originalProperty);
                    selectionProperty.DisplayLabel = originalProperty.DisplayLabel;

                    selectionClass.Add(selectionProperty);
                }
            }

            selectionSchema.AddClass(selectionClass);

            return selectionClass;
        }

        #endregion private managing functions

        #region IECSchemaLocater members

        /// <summary>
        /// Implements IECSchemaLocater
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="versionMajor">Unused</param>
        /// <param name="versionMinor">Unused</param>
        /// <param name="matchType">Unused</param>
        /// <param name="parentSchema">Unused</param>
        /// <param name="context">Unused</param>
        /// <returns></returns>
        public IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
            // Only selection schemas are found here. Version and match type are ignored, so any
            // version request resolves to the one selection schema for that name.
            if (m_schemaNameToSelectionSchema != null)
            {
                return m_schemaNameToSelectionSchema[schemaName] as IECSchema;
            }

            return null;
        }

        #endregion

        #region IECContextMenuProvider members

        /// <summary>
        /// Gets the priority of this provider
        /// </summary>
        /// <param name="context">The context in which the priority is requested</param>
        /// <returns>The maximum possible priority if the context is this filter; otherwise -1.</returns>
        public int GetPriority(object context)
        {
            // This provider reports the highest priority only when it is asked about itself as the
            // context.
            if (this == context)
            {
                return int.MaxValue;
            }

            return -1;
        }

        /// <summary>
        /// Gets the context menu entries this filter offers for the given control
        /// </summary>
        /// <param name="requestor">This parameter is not used in this provider.</param>
        /// <param name="controlType">This parameter is not used in this provider.</param>
        /// <param name="isEditingValue">If true, no entries are returned.</param>
        /// <param name="category">This parameter indicates in which category the user right clicked, if any.</param>
        /// <param name="typeDescriptor">This parameter indicates the control or nothing.  If the user right clicked on the background rather
        /// than on a property, then this parameter will be non-null and valid.</param>
        /// <param name="firstPropertyValue">The property on which the user right clicked, or null.</param>
        /// <param name="propertyDescriptor">This parameter is unused</param>
        /// <param name="control">This parameter must be a MultiPropertyGrid with a state file name; otherwise, this provider returns
        /// null.</param>
        /// <param name="menuCollection">This parameter is unused</param>
        /// <returns>An array of context menu entries to add.  If the user right clicked on a property, the context menu entry will be
        /// 'hide'.  If the user right clicks on the background, the context menu entry will be 'Show/Hide Properties' and will
        /// contain descendents listing the properties the user can be shown or hidden.</returns>
        public IECContextMenuEntry[] GetMenuItems
            (string requestor, string controlType, bool isEditingValue, string category, ICustomTypeDescriptor typeDescriptor, IECPropertyValue firstPropertyValue, ECEnumerablePropertyDescriptor propertyDescriptor, object control, ContextMenuEntryArray menuCollection)
        {
            if (isEditingValue)
            {
                return null;
            }

            MultiPropertyGrid multiPropertyGrid;
            string stateFileName;
            if (null == (multiPropertyGrid = control as MultiPropertyGrid) || null == (stateFileName = multiPropertyGrid.StateFileName))
            {
                return null;
            }

            PropertyPaneInfo propertyPaneInfo;
            // Menus are offered only after FilterProperty has built state for this grid's state
            // file. Before that, no entries are returned.
            if (m_stateFileToPropertyPaneInfo == null || null == (propertyPaneInfo = m_stateFileToPropertyPaneInfo[stateFileName] as PropertyPaneInfo))
            {
                return null;
            }

            ArrayList menuEntries = new ArrayList();

            // With no type descriptor and no property, every property is listed under category
            // submenus. With only a type descriptor, the properties of the clicked category are
            // listed. With a property, a single Hide entry is given.
            if (typeDescriptor == null && firstPropertyValue == null)
            {
                propertyPaneInfo.AddEntriesForAllProperties(menuEntries, control);
            }
            else if (firstPropertyValue == null)
            {
                propertyPaneInfo.AddEntriesForCategoryProperties(menuEntries, category, control);
            }
            else
            {
                propertyPaneInfo.AddHideForProperty(menuEntries, firstPropertyValue, control);
            }

            if (menuEntries.Count > 0)
            {
                return (IECContextMenuEntry[])menuEntries.ToArray(typeof(IECContextMenuEntry));
            }

            return null;
        }

        /// <summary>
        /// This removes the first bracketed index so that every element of an array maps to the
        /// same selection property. For example, "Pts[3].X" becomes "Pts.X". A string with no
        /// closing bracket is returned unchanged.
        /// </summary>
        private static string FilterAccessString(string accessString)
        {
            if (accessString == null)
            {
                return null;
            }

            int indexOfOpenBrace;
            if (-1 != (indexOfOpenBrace = accessString.IndexOf('[')))
            {
                int indexOfClosedBrace;
                if (-1 != (indexOfClosedBrace = accessString.IndexOf(']', indexOfOpenBrace + 1)))
                {
                    //This code does not handle multiple indexers, i.e. two-dimensional array access
                    return accessString.Remove(indexOfOpenBrace, 1 + indexOfClosedBrace - indexOfOpenBrace);
                }
            }

            return accessString;
        }

        #endregion IECContextMenuProvider members

        #region contained classes

        /// <summary>
        /// This holds the selection state of one grid (one state file). It is a map from selection
        /// schema name to a map from class name to selection instance.
        /// </summary>
        internal class PropertyPaneInfo
        {
            private string m_stateFileName;
            private string m_defaultDirectory;
            private UserPropertyFilter m_topLevelFilter;
            internal bool m_defaultPropertyState;
            internal Hashtable m_schemaNameToSchemaTable = null;

            internal PropertyPaneInfo(UserPropertyFilter topLevelFilter, string stateFileName, string defaultDirectory, bool defaultPropertyState)
            {
                m_stateFileName = stateFileName;
                m_defaultDirectory = defaultDirectory;
                m_topLevelFilter = topLevelFilter;
                m_defaultPropertyState = defaultPropertyState;

                // Null means no readable state file existed. Every property then falls back to the
                // default state until the user toggles one.
                m_schemaNameToSchemaTable = ReadStateFile(m_stateFileName, m_defaultDirectory);
            }

            /// <summary>
            /// Opens the stream and reads the contents.
            /// </summary>
            /// <remarks>
            /// Must use a private hash table not a shared one, until adding of the instances is made thread safe.
            /// </remarks>            
            private Hashtable ReadStateFile(string fileName, string defaultDirectory)
            {
                Stream inStream;
                Hashtable schemaNameToSchemaTable = null;

                if (null != (inStream = m_topLevelFilter.OpenStateStream(fileName, defaultDirectory, false)))
                {
                    try
                    {
                        // The filter is registered as a schema locater only while deserializing.
                        // This lets the reader resolve the "_select" schemas that are stored in
                        // the file. The finally block removes it again.
                        ECObjects.AddSchemaLocater(m_topLevelFilter);
                        ECInstanceBinaryReader reader = new ECInstanceBinaryReader();
                        reader.SchemaContext = m_topLevelFilter;
                        ECInstanceList instanceList =
                            (ECInstanceList)reader.DeserializeInstanceList(inStream, null, false);

                        foreach (IECInstance stateFileInstance in instanceList)
                        {
                            IECClass ecClass;
                            if (null != (ecClass = stateFileInstance.ClassDefinition))
                            {
                                IECSchema schema;
                                if (null != (schema = ecClass.Schema))
                                {
                                    string schemaName;
                                    if (null != (schemaName = schema.Name))
                                    {
                                        // The table is created only when the first instance is
                                        // found. An empty or unreadable file leaves it null, just
                                        // like a missing file.
                                        if (schemaNameToSchemaTable == null)
                                        {
                                            schemaNameToSchemaTable = new Hashtable();
                                        }

                                        Hashtable classNameToInstance;
                                        if (null == (classNameToInstance = schemaNameToSchemaTable[schemaName] as Hashtable))
                                        {
                                            classNameToInstance = new Hashtable();
                                            schemaNameToSchemaTable[schemaName] = classNameToInstance;
                                        }

                                        // If the file holds more than one instance of a class, the
                                        // last one wins.
                                        classNameToInstance[ecClass.Name] = stateFileInstance;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        inStream.Close();
                        ECObjects.RemoveSchemaLocater(m_topLevelFilter);
                    }
                }

                return schemaNameToSchemaTable;
            }

            /// <summary>
            /// Make sure that for each schema and for each class in the hash table, there is an instance.  (This is to make sure that all selection
            /// classes have instances.)
            /// </summary>
            private void CreateInstanceForEachSelectionClass()
            {
                if (m_schemaNameToSchemaTable == null)
                {
                    m_schemaNameToSchemaTable = new Hashtable();
                }

                Hashtable classNameToInstance;
                foreach (IECSchema selectionSchema in m_topLevelFilter.m_schemaNameToSelectionSchema.Values)
                {
                    if (null == (classNameToInstance = m_schemaNameToSchemaTable[selectionSchema.Name] as Hashtable))
                    {
                        m_schemaNameToSchemaTable[selectionSchema.Name] = classNameToInstance = new Hashtable();
                    }
                    foreach (IECClass selectionClass in selectionSchema)
                    {
                        // Only domain, non-struct classes get instances. Existing instances,
                        // whether read from the file or made by a toggle, are never replaced, so
                        // the user's choices survive.
                        if (selectionClass.IsDomainClass && !selectionClass.IsStruct && null == classNameToInstance[selectionClass.Name])
                        {
                            classNameToInstance[selectionClass.Name] = selectionClass.CreateInstance();
                        }
                    }
                }
            }

            /// <summary>
            /// Add all instances in the hash table to a list of instances
            /// </summary>
            /// <returns></returns>
            private ECInstanceList CreateInstanceList()
            {
                ECInstanceList instanceList = null;
                Hashtable classNameToInstance;
                foreach (object schemaNameAndHashTable in m_schemaNameToSchemaTable.Values)
                {
                    classNameToInstance = (Hashtable)schemaNameAndHashTable;
                    foreach (IECInstance selectionInstance in classNameToInstance.Values)
                    {
                        if (instanceList == null)
                        {
                            instanceList = new ECInstanceList();
                        }
                        instanceList.Add(selectionInstance);
                    }
                }

                return instanceList;
            }

            /// <summary>
            /// Record the state of this filter.
            /// </summary>
            internal void SaveState()
            {
                Stream outStream;
                ECInstanceList instanceList;
                // When there are no instances there is nothing to write. The existing file, if
                // any, is left untouched rather than truncated.
                if (null == (instanceList = CreateInstanceList()))
                {
                    return;
                }
                if (null != (outStream = m_topLevelFilter.OpenStateStream(m_stateFileName, null, true)))
                {
                    try
                    {
                        ECInstanceBinaryWriter writer = new ECInstanceBinaryWriter();
                        writer.SerializeInstanceList(outStream, instanceList);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        outStream.Close();
                    }
                }
            }

            /// <summary>
            /// Find the selection schema that corresponds to this property value.
            /// </summary>
            /// <param name="propertyValue">The property value for which to find the corresponding selection property</param>
            /// <param name="createIfNotFound">If true, create the selection value if it is not already found.  If false, and the value
            /// is not found, return null.</param>
            /// <returns></returns>
            private IECPropertyValue SelectionPropertyValueFromPropertyValue(IECPropertyValue propertyValue, bool createIfNotFound)
            {
                IECClass ecClass = propertyValue.Instance.ClassDefinition;
                IECSchema schema = ecClass.Schema;
                if (schema == null)
                {
                    return null;
                }
                // A lookup uses the decorated schema name and the access string with its index
                // removed. This is the same key ContextMenuEntry uses when toggling, so a toggle
                // and the filter read the same value.
                return GetSelectionPropertyValue(DecoratedName(schema.Name), ecClass.Name, FilterAccessString(propertyValue.AccessString), createIfNotFound);
            }

            /// <summary>
            /// Finds the instance and property corresponding to this arguments.
            /// </summary>
            /// <param name="selectionSchemaName"></param>
            /// <param name="className"></param>
            /// <param name="accessString"></param>
            /// <param name="createIfNotFound">If true, if the selection instance does not exist, create it.</param>
            /// <returns></returns>
            internal IECPropertyValue GetSelectionPropertyValue(string selectionSchemaName, string className, string accessString, bool createIfNotFound)
            {
                if (selectionSchemaName == null || className == null || accessString == null)
                {
                    return null;
                }

                if (m_schemaNameToSchemaTable == null)
                {
                    if (createIfNotFound)
                    {
                        m_schemaNameToSchemaTable = new Hashtable();
                    }
                    else
                    {
                        return null;
                    }
                }

                //These steps have to be in order.  If one fails, the others must not be performed
                Hashtable classNameToInstance;
                // Tables and the instance are created only when createIfNotFound is true. Lookups
                // from the filter therefore never add empty instances that would later be saved.
                if (null == (classNameToInstance = m_schemaNameToSchemaTable[selectionSchemaName] as Hashtable))
                {
                    if (createIfNotFound)
                    {
                        m_schemaNameToSchemaTable[selectionSchemaName] = classNameToInstance = new Hashtable();
                    }
                    else
                    {
                        return null;
                    }
                }

                //  If it is not there, we do not have data.  
                IECInstance selectionInstance;
                if (null == (selectionInstance = classNameToInstance[className] as IECInstance))
                {
                    if (createIfNotFound)
                    {
                        if (null != (selectionInstance = m_topLevelFilter.InstantiateSelectionClass(selectionSchemaName, className)))
                        {
                            classNameToInstance[className] = selectionInstance;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                // The indexer may throw when the access string is not a property of the selection
                // class. That case is treated as "not found".
                try
                {
                    return selectionInstance[accessString];
                }
                catch
                {
                }

                return null;
            }

            /// <summary>
            /// This returns true when any leaf of the struct would be shown. A set boolean counts
            /// by its value, and an unset leaf counts by the default state.
            /// </summary>
            private bool AnyStructMemberDisplayed(IECStructValue structVal)
            {
                //An instance for a struct may not exist.
                if (structVal == null)
                {
                    // A missing struct instance counts as displayed, so the struct is not hidden
                    // for lack of data.
                    return true;
                }
                IEnumerator enumerator = ((IECValueContainer)structVal).GetEnumerator(true);
                while (enumerator.MoveNext())
                {
                    IECPropertyValue propertyValue = (IECPropertyValue)enumerator.Current;
                    if (propertyValue.IsStruct)
                    {
                        if (AnyStructMemberDisplayed(propertyValue as IECStructValue))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Booleans in the source schema may must be and are true as a null value.
                        // Even simple types, such as Double may be null when it should be displayed
                        if (!propertyValue.IsNull)
                        {
                            // A stored boolean is read through IntValue, where a nonzero value
                            // means shown.
                            if (0 != propertyValue.IntValue)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // On the other hand, it is not correct to say non-null Strings and Points have the same condition as that of booleans:
                            //   Bool is in filter unless explicitly hide it (in filter), others are in filter only if explicitly include it.
                            if (m_defaultPropertyState)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            internal PresentationFilterReturnValue FilterProperty(IECPropertyValue propertyValue)
            {
                IECPropertyValue selectionPropertyValue = SelectionPropertyValueFromPropertyValue(propertyValue, false);
                if (selectionPropertyValue != null)
                {
                    // A struct is hidden only when every member is hidden. One shown member keeps
                    // the whole struct visible.
                    if (selectionPropertyValue.IsStruct)
                    {
                        if (!AnyStructMemberDisplayed(selectionPropertyValue as IECStructValue))
                        {
                            return PresentationFilterReturnValue.DontShow;
                        }
                        return PresentationFilterReturnValue.NoEffect;
                    }
                    // Booleans in the source schema may must be and are true as a null value.
                    // Even simple types, such as Double may be null when it should be displayed                        
                    if (!selectionPropertyValue.IsNull)
                    {
                        if (0 != selectionPropertyValue.IntValue)
                        {
                            return PresentationFilterReturnValue.NoEffect;
                        }
                        return PresentationFilterReturnValue.DontShow;
                    }
                }
                // On the other hand, it is not correct to say Strings and Points have the same condition as that of booleans:
                //   Bool is in filter unless explicitly hide it (in filter), others are in filter only if explicitly include it.
                if (!m_defaultPropertyState)
                {
                    return PresentationFilterReturnValue.DontShow;
                }

                return PresentationFilterReturnValue.NoEffect;
            }

            internal void AddHideForProperty(ArrayList menuEntries, IECPropertyValue propertyValue, object control)
            {
                IECClass ecClass = propertyValue.Instance.ClassDefinition;
                IECSchema schema = ecClass.Schema;
                // The entry uses the decorated schema name and the data class name. When
                // activated, it toggles the same selection property that FilterProperty reads.
                menuEntries.Add(new ContextMenuEntry(ECObjects.GetLocalizedString("Hide"), DecoratedName(schema.Name), ecClass.Name, propertyValue.AccessString, this, control, 0, null));
            }

            private void AddMenuEntryToParent(ArrayList menuEntries, ContextMenuEntry parentMenuEntry, IECPropertyValue selectionPropertyValue, object control)
            {
                //If there is no selection value, then it assumes the default value.  This code is parallel to the filter
                bool displayed = m_defaultPropertyState;

                //On a null value, the getter may throw an exception.
                try
                {
                    if (!selectionPropertyValue.IsNull)
                    {
                        // We don't want to bail out completely in the case of a null (not set) value,
                        // becauses we may have instanceinstances within an array that do have a value set,
                        // so just fall through and leave displayed at whatever the default value is.
                        if (selectionPropertyValue.IsPrimitive)
                        {
                            displayed = (bool)selectionPropertyValue.NativeValue;
                        }
                    }
                }
                catch
                {
                    // If the value cannot be read, no entry is added at all.
                    return;
                }

                IECProperty property = selectionPropertyValue.Property;
                IECClass ecClass = selectionPropertyValue.Instance.ClassDefinition;
                IECSchema schema = ecClass.Schema;

                int priority = ECPropertyPane.GetPropertyPriority(property);
                // The schema name here is already the selection schema's name, because the value
                // comes from a selection instance.
                ContextMenuEntry entry = new ContextMenuEntry(property.DisplayLabel, schema.Name, ecClass.Name, selectionPropertyValue.AccessString, this, control, priority, parentMenuEntry);

                entry.Checked = displayed;

                // Look for an entry that matches the new entry to append as alternative.  This could be in root or a child as index is ignored in access string
                foreach (object plainCurrentEntry in menuEntries)
                {
                    ContextMenuEntry currentEntry = plainCurrentEntry as ContextMenuEntry;
                    if (null != currentEntry &&
                        currentEntry.DisplayLabel == entry.DisplayLabel &&
                        currentEntry.ParentMenuEntry == parentMenuEntry)
                    {
                        entry.Next = currentEntry.Next;
                        currentEntry.Next = entry;

                        return;
                    }
                }

                menuEntries.Add(entry);
            }


            /// <summary>
            /// The USB category visible properties filter finds all visible properties.  Two pre-BIM 02 rules apply to a visisble category name.
            /// 1) If another property other than those under review indicates a category name and no category member of the struct under review
            /// overrides that name, the member is in that category
            /// 2) If the struct under review provides a category name and not all of its member have a higher priority category, then the struct is in that category.
            /// </summary>
            /// <param name="property"></param>
            /// <param name="displayLabel"></param>
            /// <param name="priority"></param>
            /// <param name="classDefinition"></param>
            /// <returns></returns>
            private string GetCategoryName(IECProperty property, out string displayLabel, out int priority, IECClass classDefinition)
            {
                bool hasStructLowerPriorityThanChild;
                return ECPropertyPane.GetCategoryInformation(out displayLabel, out priority, out hasStructLowerPriorityThanChild, property, classDefinition);
            }

            private bool InstanceInSet(IECInstance selectionInstance, ECInstanceListSet instanceListSet)
            {
                // Despite the variable name, this is the class name. Matching is by class name
                // only, across all schemas.
                string schemaName = selectionInstance.ClassDefinition.Name;

                foreach (ECInstanceList instanceList in instanceListSet)
                {
                    foreach (IECInstance instance in instanceList)
                    {
                        // We have a pseudo-polymorphism relationship:  All instances of classes of names which are the same map
                        //  to this one schema class selection instance.  We do this to minimize the amount of selection instances 
                        //  that must be maintained.  Supporting polymorphism would require repeating classes for branches of the
                        //  class hierarchy.  We assume our schemas will be re-built and restored with each release, however, and
                        //  that there will be no problem with collisions.
                        if (instance.ClassDefinition.Name.Equals(schemaName))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            private void AddMenuEntriesForContainer(IECNamedValueContainer container, ArrayList menuEntries, string categoryName, IECClass classDefinition, object control, ContextMenuEntry parentMenuEntry, bool has2D, bool has3D)
            {
                IEnumerator enumerator = ((IECValueContainer)container).GetEnumerator(true);
                while (enumerator.MoveNext())
                {
                    IECPropertyValue propertyValue = (IECPropertyValue)enumerator.Current;
                    IECProperty property = propertyValue.Property;
                    int priority;
                    string displayLabel;

                    if (propertyValue.IsStruct)
                    {
                        // Members-independent structs are flattened. Their members appear beside
                        // the struct's siblings instead of in a submenu.
                        if (ECPropertyPane.GetMembersIndependent(property))
                        {
                            AddMenuEntriesForContainer(propertyValue as IECStructValue, menuEntries, categoryName, classDefinition, control, parentMenuEntry, has2D, has3D);
                        }
                        else if (categoryName == null || categoryName.Equals(GetCategoryName(property, out displayLabel, out priority, classDefinition)))
                        {
                            // Members of a non-independent struct are listed with a null category,
                            // so all of them are shown under the struct entry whatever their own
                            // category.
                            priority = ECPropertyPane.GetPropertyPriority(property);
                            ContextMenuEntry structMenuEntry = new ContextMenuEntry(property.DisplayLabel, null, null, null, this, control, priority, parentMenuEntry);
                            menuEntries.Add(structMenuEntry);

                            //If the struct itself has a priority (or specifies a category) and if not all child nodes are in the higher priority (or category of) struct,
                            //Include this struct in the parent (higher priority) struct and include the child nodes within the child struct.
                            AddMenuEntriesForContainer(propertyValue as IECStructValue, menuEntries, null, classDefinition, control, structMenuEntry, has2D, has3D);
                        }
                    }
                    else if (categoryName == null || categoryName.Equals(GetCategoryName(property, out displayLabel, out priority, classDefinition)))
                    {
                        if (!ECPropertyPane.GetHidden(property, has2D, has3D))
                        {
                            AddMenuEntryToParent(menuEntries, parentMenuEntry, propertyValue, control);
                        }
                    }
                }
            }

            /// <summary>
            /// Add menu entries to all of the selection instances matching the property value instances in the instance list set.
            /// </summary>
            /// <param name="menuEntries"></param>
            /// <param name="categoryName"></param>
            /// <param name="control"></param>
            internal void AddEntriesForCategoryProperties(ArrayList menuEntries, string categoryName, object control)
            {
                ContextMenuEntry rootMenuEntry;

                menuEntries.Add(rootMenuEntry = new ContextMenuEntry(ECObjects.GetLocalizedString("ShowHide"), null, null, null, this, control, 0, null));

                ECPropertyPane ecPropertyPane;
                ECInstanceListSet instanceListSet = null;
                if (null != (ecPropertyPane = control as ECPropertyPane))
                {
                    instanceListSet = ecPropertyPane.InstanceListSet;
                }

                // When the control is not an ECPropertyPane, instanceListSet is null here.
                bool has2D = null != instanceListSet && instanceListSet.Has2DData;
                bool has3D = null != instanceListSet && instanceListSet.Has3DData;

                // Every selection class gets an instance first, so properties that were never
                // toggled still appear in the menu with their default check state.
                CreateInstanceForEachSelectionClass();

                Hashtable classNameToSelectionInstance;
                foreach (object schemaNameAndHashTable in m_schemaNameToSchemaTable.Values)
                {
                    classNameToSelectionInstance = (Hashtable)schemaNameAndHashTable;
                    foreach (IECInstance selectionInstance in classNameToSelectionInstance.Values)
                    {
                        if ((instanceListSet == null) || InstanceInSet(selectionInstance, instanceListSet))
                        {
                            AddMenuEntriesForContainer(selectionInstance, menuEntries, categoryName, selectionInstance.ClassDefinition, control, rootMenuEntry, has2D, has3D);
                        }
                    }
                }
            }

            private void AddMenuEntriesForAllCategoriesInContainer
                (IECNamedValueContainer container, ArrayList menuEntries, Hashtable categoryToMenuEntry, IECClass classDefinition, object control, ContextMenuEntry rootMenuEntry, bool has2D, bool has3D)
            {
                IEnumerator enumerator = ((IECValueContainer)container).GetEnumerator(true);
                while (enumerator.MoveNext())
                {
                    IECPropertyValue propertyValue = (IECPropertyValue)enumerator.Current;
                    IECProperty property = propertyValue.Property;
                    int priority;
                    string categoryName;
                    string displayLabel;

                    categoryName = GetCategoryName(property, out displayLabel, out priority, classDefinition);

                    ContextMenuEntry categoryMenuEntry;
                    // Category entries are shared through categoryToMenuEntry. Properties from
                    // different classes that have the same category name go into one submenu.
                    if (null == (categoryMenuEntry = categoryToMenuEntry[categoryName] as ContextMenuEntry))
                    {
                        menuEntries.Add(categoryMenuEntry = new ContextMenuEntry(categoryName, null, null, null, this, control, priority, rootMenuEntry));
                        categoryToMenuEntry[categoryName] = categoryMenuEntry;
                    }

                    if (propertyValue.IsStruct)
                    {
                        if (ECPropertyPane.GetMembersIndependent(property))
                        {
                            AddMenuEntriesForAllCategoriesInContainer(propertyValue as IECStructValue, menuEntries, categoryToMenuEntry, classDefinition, control, rootMenuEntry, has2D, has3D);
                        }
                        else
                        {
                            // If the struct itself has a priority (or specifies a category) and if not all child nodes are in the higher priority (or category of) struct,
                            // Include this struct in the parent (higher priority) struct and include the child nodes within the child struct.
                            priority = ECPropertyPane.GetPropertyPriority(property);
                            ContextMenuEntry structMenuEntry = new ContextMenuEntry(property.DisplayLabel, null, null, null, this, control, priority, categoryMenuEntry);
                            menuEntries.Add(structMenuEntry);
                            AddMenuEntriesForContainer(propertyValue as IECStructValue, menuEntries, null, classDefinition, control, structMenuEntry, has2D, has3D);
                        }
                    }
                    else if (!ECPropertyPane.GetHidden(property, has2D, has3D))
                    {
                        AddMenuEntryToParent(menuEntries, categoryMenuEntry, propertyValue, control);
                    }
                }
            }

            /// <summary>
            /// Add all properties in all selection instances matching the data instances on which the user clicked to the menus
            /// </summary>
            /// <param name="menuEntries"></param>
            /// <param name="control"></param>
            internal void AddEntriesForAllProperties(ArrayList menuEntries, object control)
            {
                ContextMenuEntry rootMenuEntry;

                menuEntries.Add(rootMenuEntry = new ContextMenuEntry(ECObjects.GetLocalizedString("ShowHide"), null, null, null, this, control, 0, null));

                ECPropertyPane ecPropertyPane;
                ECInstanceListSet instanceListSet = null;
                Hashtable categoryToMenuEntry = new Hashtable();
                if (null != (ecPropertyPane = control as ECPropertyPane))
                {
                    instanceListSet = ecPropertyPane.InstanceListSet;
                }

                bool has2D = null != instanceListSet && instanceListSet.Has2DData;
                bool has3D = null != instanceListSet && instanceListSet.Has3DData;

                CreateInstanceForEachSelectionClass();

                Hashtable classNameToSelectionInstance;
                foreach (object schemaNameAndHashTable in m_schemaNameToSchemaTable.Values)
                {
                    classNameToSelectionInstance = (Hashtable)schemaNameAndHashTable;
                    foreach (IECInstance selectionInstance in classNameToSelectionInstance.Values)
                    {
                        if ((instanceListSet == null) || InstanceInSet(selectionInstance, instanceListSet))
                        {
                            AddMenuEntriesForAllCategoriesInContainer(selectionInstance, menuEntries, categoryToMenuEntry, selectionInstance.ClassDefinition, control, rootMenuEntry, has2D, has3D);
                        }
                    }
                }
            }
        }

        internal class ContextMenuEntry : ECContextMenuEntry
        {
            private string m_selectionSchemaName;
            private string m_className;
            private string m_accessString;
            private PropertyPaneInfo m_propertyPaneInfo;
            private object m_control;
            private ContextMenuEntry m_next;

            public ContextMenuEntry(string displayLabel, string selectionSchemaName, string className, string accessString, PropertyPaneInfo propertyPaneInfo, object control, int priority, IECContextMenuEntry parentEntry)
                : base(displayLabel, displayLabel, priority, true, false, false, parentEntry)
            {
                m_selectionSchemaName = selectionSchemaName;
                m_className = className;
                // The index is removed so that a Hide chosen on one array element toggles the
                // single selection property shared by all elements.
                m_accessString = FilterAccessString(accessString);
                m_propertyPaneInfo = propertyPaneInfo;
                m_control = control;
                m_next = null;
            }

            public override void Activated()
            {
                // Root, category and struct entries have no schema name, and activating them does
                // nothing.
                if (m_selectionSchemaName == null)
                {
                    return;
                }
                IECPropertyValue selectionPropertyValue;
                if (null == (selectionPropertyValue = m_propertyPaneInfo.GetSelectionPropertyValue(m_selectionSchemaName, m_className, m_accessString, true)))
                {
                    return;
                }

                bool defaultSetting = m_propertyPaneInfo.m_defaultPropertyState;
                // The toggle goes from unset to the opposite of the default. A value that differs
                // from the default goes back to unset, and a value that equals the default flips.
                // For example, with default true, the sequence is null, then false, then null.
                if (selectionPropertyValue.IsNull)
                {
                    selectionPropertyValue.NativeValue = !defaultSetting;
                }
                else if (selectionPropertyValue.IsPrimitive)
                {
                    if (defaultSetting != (bool)(selectionPropertyValue.NativeValue))
                    {
                        selectionPropertyValue.SetToNull();
                    }
                    else
                    {
                        selectionPropertyValue.NativeValue = !defaultSetting;
                    }
                }

                ECPropertyPane propertyEditorContainer;
                if (null != (propertyEditorContainer = m_control as ECPropertyPane))
                {
                    // The grid reloads so that it re-runs FilterProperty with the new value.
                    propertyEditorContainer.ReloadProperties();
                }

                // save the state each time the setting changes.
                m_propertyPaneInfo.SaveState();

                // entries that share a display label are toggled together
                if (Next != null)
                {
                    Next.Activated();
                }
            }

            internal ContextMenuEntry Next
            {
                get
                {
                    return m_next;
                }
                set
                {
                    m_next = value;
                }
            }
        }
        #endregion contained classes
    }
}
