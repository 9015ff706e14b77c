using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.Exceptions;

using BisToPresentation = Bentley.EC.Presentation.Content.LightweightHelper;
using static Bentley.General.Switchboard;


namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Implementation of IECPresentationFilter that will enable the user to apply hide/unhide settings
    /// for properties in the PropertyPane and the StackingPropertyPane
    /// </summary>
    public class UserPropertyFilter : IECPresentationFilter, IECSchemaLocater, IECContextMenuProvider
        {
        internal Hashtable   m_schemaNameToSelectionSchema;
        private Hashtable   m_stateFileToPropertyPaneInfo;
        private bool        m_schemasAdded;
        private IECSchemaListProvider m_schemaListProvider;
        private string      m_defaultDirectory; // if the stateFileName passed in matches this file, it will be fetched from that directory (for vendor customization)

        /// <summary>
        /// Construct an instance of a UserPropertyFilter
        /// </summary>
        /// <param name="schemaListProvider">an IECSchemaListProvider from which this filter will obtain a list of available schemas for context menu</param>
        /// <param name="defaultDirectory">one-time directory that will be used for obtaining the "default" state file which will be slightly different than
        /// the state file for which all other users will read only from the same file. There would be no deleting of settings in the default file - only that when a user first started to use the product on a particular machine, the settings were previously setup for him or her by the company.</param>
        public UserPropertyFilter(IECSchemaListProvider schemaListProvider, String defaultDirectory)
            {
            m_schemaNameToSelectionSchema = new Hashtable ();
            m_schemaListProvider = schemaListProvider;
            m_defaultDirectory = defaultDirectory;
            }

        /// <summary>
        /// determine the name of the selection schema used for a schema that contains an the display classes
        /// </summary>
        /// <param name="baseName"></param>
        /// <returns>the new name of the schema</returns>
        internal static string DecoratedName(string baseName)
            {
            return baseName + "_select";
            }
            
        /// <summary>
        /// Open the stream containing the state file for reading or writing.
        /// </summary>
        /// <param name="baseFileName"></param>
        /// <param name="defaultDirectory">if not null, this file that will be read from this directory first
        /// If the file is not in the +user data path, the default schema will be attempted to be read from the defaultDirectory.</param>
        /// <param name="create">create the file if it does not exist, delete the contents if it does</param>
        /// <returns></returns>
        protected virtual Stream OpenStateStream(string baseFileName, string defaultDirectory, bool create)
            {
            string userFileName;
            FileMode fileMode;
            // The state file name is always the base name with "_select" appended, so "Props" is
            // stored as "Props_select". The same suffix names the selection schemas.
            if (null != (userFileName = DecoratedName(baseFileName)))
                {
                fileMode = create ? FileMode.Create : FileMode.Open;
                FileAccess fileAccess = create ? FileAccess.Write : FileAccess.Read;
                string localUserBentleyAppDataPath = StandardFileLocations.LocalUserApplicationDataPath;

                string userPath = Path.Combine(localUserBentleyAppDataPath, userFileName);
                // A write always targets the per-user path and truncates any existing file. A read
                // uses the per-user file only if it exists; otherwise it falls through to the
                // default directory.
                if (create || File.Exists(userPath))
                    {
                    try
                        {
                        // An IOException here is swallowed. A failed read then falls back to the
                        // default directory, and a failed write returns null, so the caller skips
                        // saving.
                        return new FileStream(userPath, fileMode, fileAccess);
                        }
                    catch (IOException)
                        {
                        }
                    }
                }

            // The default directory is only ever read, never written. Saved changes always land in
            // the per-user file, and the company defaults stay untouched.
            if (null != defaultDirectory && !create)
                {
                try
                    {
                    string defaultPath = Path.Combine(defaultDirectory, userFileName);
                    if (File.Exists(defaultPath))
                        {
                        return new FileStream(defaultPath, FileMode.Open, FileAccess.Read);
                        }
                    }
                catch (IOException)
                    {
                    }
                }
                
            // Null means no state exists yet. Callers treat that as every property being in its
            // default state.
            return null;
            }
        

        // called once per schema to create the selection schema used to store its display states.
        void AddSchema(IECSchema schema)
            {
            if (null == schema)
                {
                return;
                }

            if (null == m_schemaNameToSelectionSchema[DecoratedName(schema.Name)] )
                {
                IECSchema selectionSchema = CreateSelectionSchema(schema);
                m_schemaNameToSelectionSchema[selectionSchema.Name] = selectionSchema;
                }
            }


        void AddSchemas(IECSchemaListProvider schemaListProvider)
            {
            ECSchemaList list;
            if (null != (list = schemaListProvider.SchemaList))
                {
                foreach (IECSchema schema in list)
                    {
                    AddSchema(schema);
                    }
                }
            }


        private void SchemaListChanged(object source, EventArgs args)
            {
            IECSchemaListProvider schemaProvider;
            if (null != (schemaProvider = source as IECSchemaListProvider))
                {
                AddSchemas(schemaProvider);
                }
            }

        /// <summary>
        /// class to save and retrieve information this Filter needs about the current ISchemaProvider
        /// </summary>
        internal class PropertyPaneInfo
            {
            private string          m_stateFileName;
            private string          m_defaultDirectory;
            private UserPropertyFilter m_topLevelFilter;
            internal bool           m_defaultPropertyState;
            internal Hashtable      m_schemaNameToSchemaTable;

            internal PropertyPaneInfo(UserPropertyFilter topLevelFilter, string stateFileName, string defaultDirectory, bool defaultPropertyState)
                {
                m_stateFileName = stateFileName;
                m_defaultDirectory = defaultDirectory;
                m_topLevelFilter = topLevelFilter;
                m_defaultPropertyState = defaultPropertyState;
                m_schemaNameToSchemaTable = ReadStateFile(m_stateFileName, m_defaultDirectory);
                }

            // returns the selection instances read from the state file, keyed by schema name and class name
            private Hashtable ReadStateFile(string fileName, string defaultDirectory)
                {
                Stream stateStream;
                Hashtable schemaNameToSchemaTable = null;
                if (null != (stateStream = m_topLevelFilter.OpenStateStream(fileName, defaultDirectory, false)))
                    {
                    try
                        {
                        // The binary reader resolves the "_select" schemas through this filter.
                        // The filter is registered as a locater only while the file is read, and
                        // the finally block removes it even when deserialization fails.
                        Bentley.ECObjects.ECObjects.AddSchemaLocater (m_topLevelFilter);

                        ECInstanceBinaryReader reader = new ECInstanceBinaryReader();
                        // Setting the context to this filter makes GetPriority return int.MaxValue
                        // for it, so these schemas win over any other locater.
                        reader.SchemaContext = m_topLevelFilter;
                        ECInstanceList list = reader.DeserializeInstanceList(stateStream, null, false);
                        foreach (IECInstance instance in list)
                            {
                            IECClass ecClass;
                            IECSchema selectionSchema;
                            if (null != (ecClass = instance.ClassDefinition) &&
                                null != (selectionSchema = ecClass.Schema))
                                {
                                string selectionSchemaName;
                                if (null != (selectionSchemaName = selectionSchema.Name))
                                    {
                                    if (null == schemaNameToSchemaTable)
                                        {
                                        schemaNameToSchemaTable = new Hashtable ();
                                        }
                                    Hashtable classTable;
                                    if (null == (classTable = schemaNameToSchemaTable[selectionSchemaName] as Hashtable))
                                        {
                                        classTable = new Hashtable();
                                        schemaNameToSchemaTable[selectionSchemaName] = classTable;
                                        }
                                    // If the file holds two instances of the same class, the later
                                    // one replaces the earlier.
                                    classTable[ecClass.Name] = instance;
                                    }
                                }
                            }
                        }
                    catch
                        {
                        }
                    finally
                        {
                        stateStream.Close();
                        Bentley.ECObjects.ECObjects.RemoveSchemaLocater (m_topLevelFilter);
                        }
                    }
                // Null when there was no file or it held no usable instances.
                // CreateInstanceForEachSelectionClass and GetSelectionPropertyValue both allow for
                // that.
                return schemaNameToSchemaTable;
                }

            /// <summary>
            /// this is called prior to any other thing that we do.
            /// Check the file, if any of the classes do not have instances already created, create them now.
            /// </summary>
            private void CreateInstanceForEachSelectionClass()
                {
                if (null == m_schemaNameToSchemaTable)
                    {
                    m_schemaNameToSchemaTable = new Hashtable ();
                    }
                foreach (IECSchema schema in m_topLevelFilter.m_schemaNameToSelectionSchema.Values)
                    {
                    Hashtable classNameToInstanceTable;
                    if (null == (classNameToInstanceTable = m_schemaNameToSchemaTable[schema.Name] as Hashtable ))
                        {
                        m_schemaNameToSchemaTable[schema.Name] = classNameToInstanceTable = new Hashtable ();
                        }
                    foreach (IECClass ecClass in schema)
                        {
                        // Only domain, non-struct classes get a stored instance. Struct classes
                        // appear only as property types inside those instances.
                        if ((ecClass.IsDomainClass) && (!ecClass.IsStruct))
                            {
                            // Existing instances, including ones read from the state file, are
                            // never replaced, so saved choices survive.
                            if (null == classNameToInstanceTable[ecClass.Name])
                                {
                                classNameToInstanceTable[ecClass.Name] = ecClass.CreateInstance ();
                                }
                            }
                        }
                    }
                }

            private ECInstanceList CreateInstanceList()
                {
                // Stays null when no instance exists anywhere, which tells SaveState to leave the
                // file alone.
                ECInstanceList instanceList = null;
                foreach (Hashtable classTable in m_schemaNameToSchemaTable.Values)
                    {
                    foreach (IECInstance instance in classTable.Values)
                        {
                        if (null == instanceList)
                            {
                            instanceList = new ECInstanceList();
                            }
                        instanceList.Add(instance);
                        }
                    }
                return instanceList;
                }

            internal void SaveState()
                {
                Stream stateStream;
                ECInstanceList instanceList;
                // Returning before opening the stream matters, because opening for create
                // truncates the existing file.
                if (null == (instanceList = CreateInstanceList()))
                    {
                    return;
                    }
                if (null !=
                    (stateStream = m_topLevelFilter.OpenStateStream(m_stateFileName, null, true)))
                    {
                    try
                        {
                        ECInstanceBinaryWriter writer = new ECInstanceBinaryWriter ();
                        writer.SerializeInstanceList(stateStream, instanceList);
                        }
                    catch
                        {
                        }
                    finally
                        {
                        stateStream.Close();
                        }
                    }
                }

            // try to get the class associated with the property value using adhoc conventions.
            private static IECClass GetClassDefinition(IECPropertyValue pv)
                {
                return BisToPresentation.GetHeavyweightPropertyValue(pv).Instance.ClassDefinition;
                }

            private static IEnumerable<IECClass> GetClassDefinitions(IECInstance instance)
                {
                bool isLightweight;
                // A lightweight instance can mix properties from several classes. Each property's
                // heavyweight value is asked for its class, and the dictionary keeps each class
                // only once.
                if (!(isLightweight = instance is LightweightInstance))
                    {
                    return new IECClass[] { instance.ClassDefinition };
                    }
                Dictionary<IECClass, object> keyHash = new Dictionary<IECClass, object>();
                foreach (IECPropertyValue pv in instance)
                    {
                    keyHash[GetClassDefinition(pv)] = null;
                    }
                return keyHash.Keys;
                }

            /// <summary>
            /// get the selection property value for the provided presentation propertyValue.
            /// </summary>
            /// <param name="propertyValue"></param>
            /// <param name="createIfNotFound">create the property value if it is not found in the current selection</param>
            /// <returns></returns>
            private IECPropertyValue SelectionPropertyValueFromPropertyValue(IECPropertyValue propertyValue, bool createIfNotFound)
                {
                IECClass ecClass = GetClassDefinition(propertyValue);
                IECSchema ecSchema;
                if (null != (ecSchema = ecClass.Schema))
                    {
                    string accessString = FilterAccessString(propertyValue.AccessString);
                    return GetSelectionPropertyValue
                        (DecoratedName(ecSchema.Name), ecClass.Name, accessString, createIfNotFound);
                    }
                return null;
                }

            internal IECPropertyValue GetSelectionPropertyValue (string selectionSchemaName, string className, string accessString, bool createIfNotFound)
                {
                if (null == selectionSchemaName || null == className || null == accessString)
                    {
                    return null;
                    }
                if (null == m_schemaNameToSchemaTable)
                    {
                    if (createIfNotFound)
                        {
                        m_schemaNameToSchemaTable = new System.Collections.Hashtable ();
                        }
                    else
                        {
                        return null;
                        }
                    }
                System.Collections.Hashtable classTable;
                if (null == (classTable = m_schemaNameToSchemaTable[selectionSchemaName] as System.Collections.Hashtable))
                    {
                    if (createIfNotFound)
                        {
                        m_schemaNameToSchemaTable[selectionSchemaName] = classTable = new System.Collections.Hashtable ();
                        }
                    else
                        {
                        return null;
                        }
                    }
                IECInstance selectionInstance;
                if (null == (selectionInstance = classTable[className] as ECObjects.Instance.IECInstance))
                    {
                    if (createIfNotFound)
                        {
                        // Null when the schema or class has no selection counterpart. In that case
                        // nothing is cached and null is returned.
                        if (null != (selectionInstance = 
                            m_topLevelFilter.InstantiateSelectionClass(selectionSchemaName, className)))
                            {
                            classTable[className] = selectionInstance;
                            }
                        }
                    else
                        {
                        return null;
                        }
                    }
                try
                    {
                    // An access string the selection class does not have makes the indexer fail.
                    // The catch turns that into "no stored value".
                    return null == selectionInstance ? null : selectionInstance[accessString];
                    }
                catch
                    {
                    }
                return null;
                }

            // return true if any member within this structure has a non-zero value.
            private bool AnyStructMemberDisplayed(IECStructValue structVal)
                {
                // A missing struct value counts as displayed, so the struct's row is never hidden
                // on that basis.
                if (null == structVal)
                    {
                    return true;
                    }
                System.Collections.IEnumerator enumerator = structVal.GetEnumerator(true);
                while (enumerator.MoveNext())
                    {
                    IECPropertyValue currentSelectionPropertyValue = (IECPropertyValue)enumerator.Current;
                    if (currentSelectionPropertyValue.IsStruct)
                        {
                        if (AnyStructMemberDisplayed(currentSelectionPropertyValue as IECStructValue))
                            {
                            return true;
                            }
                        }
                    else
                        {
                        // A member with no stored value follows the pane default. A Quick pane
                        // therefore hides a struct unless some member was explicitly turned on.
                        if (currentSelectionPropertyValue.IsNull)
                            {
                            if (m_defaultPropertyState)
                                {
                                return true;
                                }
                            }
                        else if (0 != currentSelectionPropertyValue.IntValue)
                            {
                            return true;
                            }
                        }
                    }
                return false;
                }


            /// <summary>
            /// handler for IECPresentationFilter.FilterProperty, returns NoDisplay if the display
            /// state for the property in propertyPane is no_display. Grab the property from the propertyValue
            ///
            /// This always either returns 0 (No_Filter) Or returns NoDisplay.
            /// </summary>
            /// <param name="propertyValue"></param>
            /// <returns></returns>
            internal PresentationFilterReturnValue FilterProperty(IECPropertyValue propertyValue)
                {
                IECPropertyValue selectionValue;
                if (null != (selectionValue = SelectionPropertyValueFromPropertyValue(propertyValue, false)))
                    {
                    if (selectionValue.IsStruct)
                        {
                        if (!AnyStructMemberDisplayed(selectionValue as IECStructValue))
                            {
                            return PresentationFilterReturnValue.DontShow;
                            }
                        return PresentationFilterReturnValue.NoEffect;
                        }
                    // The stored value has three states. Null means the pane default, nonzero
                    // means show, and zero means hide.
                    if (!selectionValue.IsNull)
                        {
                        if (0 != selectionValue.IntValue)
                            {
                            return PresentationFilterReturnValue.NoEffect;
                            }
                        return PresentationFilterReturnValue.DontShow;
                        }
                    }
                // Reached when nothing is stored for the property, either because no entry exists
                // or because the value is null.
                if (!m_defaultPropertyState)
                    {
                    return PresentationFilterReturnValue.DontShow;
                    }
                return PresentationFilterReturnValue.NoEffect;
                }

            /// <summary>
            /// will be called only once per selection change if the user is viewing the property pane
            /// and he has right-clicked on the property name, not the value.
            /// </summary>
            /// <param name="menuEntries"></param>
            /// <param name="propertyValue"></param>
            /// <param name="control"></param>
            internal void AddHideForProperty (ArrayList menuEntries, IECPropertyValue propertyValue, object control)
                {
                // ArrayIndex -1 means the property itself rather than an array element. Elements
                // get no Hide entry because their brackets are stripped and they share the array's
                // setting.
                if (-1 == propertyValue.ArrayIndex)
                    {
                    IECClass ecClass = GetClassDefinition(propertyValue);
                    IECSchema ecSchema = ecClass.Schema;
                    // The entry's priority is 0 and it has no parent, so Hide appears as a single
                    // top-level item.
                    menuEntries.Add(new ContextMenuEntry(LocalizedStrings.Hide, DecoratedName(ecSchema.Name), ecClass.Name, propertyValue.AccessString, this, control, 0, null));
                    }
                }

            private void AddMenuEntryToParent(ArrayList menuEntries, ContextMenuEntry parentMenuEntry, IECPropertyValue selectionPropertyValue, Object control)
                {
                // The check mark starts from the pane default, and an explicit stored value
                // overrides it.
                bool defaultPropertyState = m_defaultPropertyState;
                try
                    {
                    if (!selectionPropertyValue.IsNull && selectionPropertyValue.IsPrimitive)
                        {
                        // If the stored value cannot be cast to bool, the property gets no menu
                        // entry at all.
                        defaultPropertyState = (bool) selectionPropertyValue.NativeValue;
                        }
                    }
                catch
                    {
                    return;
                    }


                IECProperty property = selectionPropertyValue.Property;

                IECClass ecClass = selectionPropertyValue.Instance.ClassDefinition;
                IECSchema ecSchema = ecClass.Schema;
                int priority = ECPropertyPane.GetPropertyPriority(property);
                ContextMenuEntry currentParentMenuEntry = new ContextMenuEntry(property.DisplayLabel, ecSchema.Name, ecClass.Name, selectionPropertyValue.AccessString, this, control, priority, parentMenuEntry);
                currentParentMenuEntry.Checked = defaultPropertyState;
                foreach (object obj in menuEntries)
                    {
                    ContextMenuEntry menuEntry;
                    if (null != (menuEntry = obj as ContextMenuEntry))
                        {
                        // Two classes can contribute a property with the same label under the same
                        // parent. Instead of showing a duplicate, the new entry is linked into the
                        // existing entry's Next chain, so one click toggles both.
                        if (menuEntry.DisplayLabel == currentParentMenuEntry.DisplayLabel && menuEntry.ParentMenuEntry == parentMenuEntry)
                            {
                            // The new entry is inserted right after the existing one. The rest of
                            // the chain is kept.
                            currentParentMenuEntry.Next = menuEntry.Next;
                            menuEntry.Next = currentParentMenuEntry;
                            return;
                            }
                        }
                    }
                menuEntries.Add(currentParentMenuEntry);
                }

            private static String GetCategoryName(IECProperty property, out string displayLabel, out int priority, IECClass classDefinition)
                {
                bool categorize;
                return ECPropertyPane.GetCategoryInformation(out displayLabel, out priority, out categorize,
                    property, classDefinition);
                }

            /// <summary>
            /// determine if the class definition of the specified IECInstance is within the set of IECInstances
            /// in the instanceListSet.
            /// </summary>
            /// <param name="selectionInstance"></param>
            /// <param name="instanceListSet"></param>
            /// <returns></returns>
            private static bool InstanceInSet(IECInstance selectionInstance, ECInstanceListSet instanceListSet)
                {
                string selectionClassName = selectionInstance.ClassDefinition.Name;
                foreach (ECInstanceList instanceList in instanceListSet)
                    {
                    foreach (IECInstance instance in instanceList)
                        {
                        foreach (IECClass ecClass in GetClassDefinitions(instance))
                            {
                            if (ecClass.Name.Equals(selectionClassName))
                                return true;
                            }
                        }
                    }
                return false;
                }

            private void AddMenuEntriesForContainer(IECNamedValueContainer container, ArrayList menuEntries, String categoryName, IECClass classDefinition, object control, ContextMenuEntry parentMenuEntry, bool has2D, bool has3D)
                {
                System.Collections.IEnumerator structEnumerator = container.GetEnumerator(true);
                while (structEnumerator.MoveNext())
                    {
                    IECPropertyValue pv = (IECPropertyValue) structEnumerator.Current;

                    Bentley.ECObjects.Schema.IECProperty prop = pv.Property;
                    IECStructValue structVal = pv as IECStructValue;
                    if (pv.IsStruct)
                        {
                        // When struct members are independent, they are listed as if they were
                        // direct properties, with no submenu for the struct.
                        if (ECPropertyPane.GetMembersIndependent(prop))
                            AddMenuEntriesForContainer(structVal, menuEntries, categoryName, classDefinition, control, parentMenuEntry, has2D, has3D);
                        else
                            {
                            int priority;
                            String displayLabel;
                            // A null categoryName matches every property. Members of a struct are
                            // recursed with null because the struct's own category has already
                            // been matched.
                            if (null == categoryName || 0 == String.Compare(categoryName, GetCategoryName(prop, out displayLabel, out priority, classDefinition), StringComparison.Ordinal) )
                                {
                                priority = ECPropertyPane.GetPropertyPriority(prop);
                                ContextMenuEntry currentParentMenuEntry = new ContextMenuEntry(prop.DisplayLabel, null, null, null, this, control, priority,parentMenuEntry);
                                menuEntries.Add(currentParentMenuEntry);
                                AddMenuEntriesForContainer(structVal, menuEntries, null, classDefinition, control, currentParentMenuEntry, has2D, has3D);
                                }
                            }
                        continue;
                        }
                    else
                        {
                        int priority;
                        String displayLabel;
                        if (null == categoryName || 0 == String.Compare(categoryName, GetCategoryName(prop, out displayLabel, out priority, classDefinition), StringComparison.Ordinal))
                            {
                            IECInstance instance = null;
                            // GetHidden needs the owning instance. For a struct member, that is
                            // the instance holding the struct.
                            if (container is IECInstance)
                                {
                                instance = container as IECInstance;
                                }
                            else if (container is IECStructValue)
                                {
                                instance = null == container ? 
                                    null : (container as IECStructValue).Instance;
                                }
                            if (!ECPropertyPane.GetHidden(prop, has2D, has3D, instance))
                                {
                                AddMenuEntryToParent(menuEntries, parentMenuEntry, pv, control);
                                }
                            }
                        }
                    }
                }

            /// <summary>
            /// called when the user right-clicks on a property name when categories are active. Will show
            /// the hierarchical tree shown in the category in the context menu for that instance.
            /// </summary>
            /// <param name="menuEntries"></param>
            /// <param name="categoryName"></param>
            /// <param name="control"></param>
            internal void AddEntriesForCategoryProperties(ArrayList menuEntries, String categoryName, object control)
                {
                // Every entry for the category hangs under one Show/Hide root.
                ContextMenuEntry rootMenuEntry = new ContextMenuEntry(LocalizedStrings.ShowHide, null, null, null, this, control, 0, null);
                menuEntries.Add(rootMenuEntry);

                ECPropertyPane propertyPane;
                ECInstanceListSet instanceListSet = null;
                if (null != (propertyPane = control as ECPropertyPane))
                    {
                    instanceListSet = propertyPane.InstanceListSet;
                    }

                bool   has2D = null != instanceListSet && instanceListSet.Has2DData;
                bool   has3D = null != instanceListSet && instanceListSet.Has3DData;
                
                // first, go through and make sure we have asked for an instance for every presentable class -
                // in case the user gets a context menu but they selected a different object - we want this new
                // category to be incorporated in any hide/unhide activity.
                CreateInstanceForEachSelectionClass();

                foreach (Hashtable classTable in m_schemaNameToSchemaTable.Values)
                    {
                    foreach (IECInstance selectionInstance in classTable.Values)
                        {
                        // With no instance list set, every selection class is offered. Otherwise
                        // only classes present in the current selection are offered.
                        if (null == instanceListSet || InstanceInSet (selectionInstance, instanceListSet))
                            {
                            AddMenuEntriesForContainer(selectionInstance, menuEntries, categoryName, selectionInstance.ClassDefinition, control, rootMenuEntry, has2D, has3D);
                            }
                        }
                    }
                }

            private void AddMenuEntriesForAllCategoriesInContainer(IECNamedValueContainer container, ArrayList menuEntries, Hashtable categoryToMenuEntry, IECClass classDefinition, object control, ContextMenuEntry rootMenuEntry, bool has2D, bool has3D)
                {
                System.Collections.IEnumerator structEnumerator = container.GetEnumerator (true);
                while (structEnumerator.MoveNext())
                    {
                    IECPropertyValue pv = (IECPropertyValue) structEnumerator.Current;

                    Bentley.ECObjects.Schema.IECProperty prop = pv.Property;
                    int priority;
                    String displayLabel;
                    GetCategoryName(prop, out displayLabel, out priority, classDefinition);

                    ContextMenuEntry categoryMenuEntry;
                    // Category entries are shared through categoryToMenuEntry and keyed by display
                    // label. Properties from different classes in the same category therefore
                    // share one submenu.
                    if (null == (categoryMenuEntry = categoryToMenuEntry[displayLabel] as ContextMenuEntry))
                        {
                        categoryMenuEntry = new ContextMenuEntry(displayLabel, null, null, null, this, control, priority, rootMenuEntry);
                        menuEntries.Add(categoryMenuEntry);
                        categoryToMenuEntry[displayLabel] = categoryMenuEntry;
                        }
                    IECStructValue structVal = pv as IECStructValue;
                    if (pv.IsStruct)
                        {
                        if (ECPropertyPane.GetMembersIndependent(prop))
                            AddMenuEntriesForAllCategoriesInContainer(structVal, menuEntries, categoryToMenuEntry, classDefinition, control, rootMenuEntry, has2D, has3D);
                        else
                            {
                            priority = ECPropertyPane.GetPropertyPriority(prop);
                            // A struct whose members are not independent gets its own submenu
                            // under the category. Its members are listed without any category
                            // filter.
                            ContextMenuEntry currentParentMenuEntry = new ContextMenuEntry (prop.DisplayLabel, selectionSchemaName: null, className: null, accessString: null, propertyPaneInfo: this, control: control, priority: priority, parentEntry: categoryMenuEntry);
                            menuEntries.Add(currentParentMenuEntry);
                            AddMenuEntriesForContainer(structVal, menuEntries, null, classDefinition, control, currentParentMenuEntry, has2D, has3D);
                            }
                        }
                    else
                        {
                        if (!ECPropertyPane.GetHidden(prop, has2D, has3D, pv.Instance))
                            {
                            AddMenuEntryToParent(menuEntries, categoryMenuEntry, pv, control);
                            }
                        }
                    }
                }


            /// <summary>
            /// called when the user right-clicks on a property in the ECPropertyPane and we are not showing categories.
            /// Like the user is going to see if they want to hide or show any propert from to a domain instance, this
            /// thing is going to put together the whole list of appropriate properties, sorted by category.
            /// This doesn't mean that every property that is selected has a category, but if serveral do we will want
            /// to categorize them for easier review by the user.
            /// </summary>
            /// <param name="menuEntries"></param>
            internal void AddEntriesForAllProperties(ArrayList menuEntries, object control)
                {
                // we are returning hierarchical entries. All categories will be an option within this thing.
                ContextMenuEntry rootMenuEntry = new ContextMenuEntry(LocalizedStrings.ShowHide, null, null, null, this, control, 0, null);
                menuEntries.Add(rootMenuEntry);

                ECPropertyPane propertyPane;
                ECInstanceListSet instanceListSet = null;
                Hashtable categoryToMenuEntry = new Hashtable ();
                if (null != (propertyPane = control as ECPropertyPane))
                    {
                    instanceListSet = propertyPane.InstanceListSet;
                    }

                bool   has2D = null != instanceListSet && instanceListSet.Has2DData;
                bool   has3D = null != instanceListSet && instanceListSet.Has3DData;
                
                // first, go through and make sure we have asked for an instance for every presentable class -
                // in case the user gets a context menu but they selected a different object - we want this new
                // category to be incorporated in any hide/unhide activity.
                CreateInstanceForEachSelectionClass();
                // CreateInstanceForEachSelectionClass has just run, so this table is never null
                // here.
                foreach (Hashtable classTable in m_schemaNameToSchemaTable.Values)
                    {
                    foreach (IECInstance selectionInstance in classTable.Values)
                        {
                        if (null == instanceListSet || InstanceInSet (selectionInstance, instanceListSet))
                            {
                            AddMenuEntriesForAllCategoriesInContainer(selectionInstance, menuEntries, categoryToMenuEntry, selectionInstance.ClassDefinition, control, rootMenuEntry, has2D, has3D);
                            }
                        }
                    }
                }
            }


        /// <summary>
        /// Returns NoDisplay if the property should be hidden according to the user's hide/unhide settings.
        /// </summary>
        /// <param name="requestor"></param>
        /// <param name="controlType"></param>
        /// <param name="propertyEnabler"></param>
        /// <param name="category"></param>
        /// <param name="stateFileName"></param>
        /// <param name="propertyValue"></param>
        /// <param name="instanceListSet"></param>
        /// <returns></returns>
        public PresentationFilterReturnValue FilterProperty (
            string requestor, 
            string controlType, 
            string propertyEnabler, 
            string category, 
            string stateFileName, 
            ECObjects.Instance.IECPropertyValue propertyValue, 
            ECObjects.Instance.ECInstanceListSet instanceListSet)
            {
            // A null state file name means filtering is off for this pane, so nothing is hidden.
            if (null == stateFileName)
                return PresentationFilterReturnValue.NoEffect;
            if (null == m_stateFileToPropertyPaneInfo)
                {
                m_stateFileToPropertyPaneInfo = new Hashtable ();
                }
            // Schemas are converted on first use rather than in the constructor. Schemas added
            // later arrive through SchemaListChanged, and the flag keeps the handler from being
            // subscribed more than once.
            if (!m_schemasAdded)
                {
                AddSchemas(m_schemaListProvider);
                m_schemaListProvider.SchemaListChanged += SchemaListChanged;
                m_schemasAdded = true;
                }
            PropertyPaneInfo paneInfo;
            // One PropertyPaneInfo exists per state file and is cached for the filter's lifetime.
            // Its file is read only when it is created.
            if (null == (paneInfo = m_stateFileToPropertyPaneInfo[stateFileName] as PropertyPaneInfo))
                {
                // A requestor containing "Quick" (ordinal, so case-sensitive) starts with
                // properties hidden. Any other requestor, and a null one, starts with them shown.
                bool defaultShowState = null == requestor || -1 == requestor.IndexOf("Quick", StringComparison.Ordinal);
                paneInfo = new PropertyPaneInfo(this, stateFileName, m_defaultDirectory, defaultShowState);
                m_stateFileToPropertyPaneInfo[stateFileName] = paneInfo;
                }
            // returned value will be 0 or NoDisplay
            return paneInfo.FilterProperty(propertyValue);
            }

        private IECInstance InstantiateSelectionClass(string schemaName, string className)
            {
            if(null != m_schemaNameToSelectionSchema)
                {
                IECSchema sel;
                if (null != (sel = m_schemaNameToSelectionSchema[schemaName] as IECSchema))
                    {
                    IECClass ecclass;
                    if (null != (ecclass = sel.GetClass(className)))
                        {
                        return ecclass.CreateInstance();
                        }
                    }
                }
                
            return null;
            }

        /// <summary>
        /// Generate the schema used to store states for this selection schema.
        /// </summary>
        /// <param name="originalSchema"></param>
        /// <returns></returns>
        public static IECSchema CreateSelectionSchema(IECSchema originalSchema)
            {
            // This name has to match DecoratedName, because lookups and the state file are keyed
            // by the decorated name. The selection schema is always version 1.0.
            Bentley.ECObjects.Schema.ECSchema selectionSchema = new Bentley.ECObjects.Schema.ECSchema((string.Format(CultureInfo.InvariantCulture, "{0}_select", originalSchema.Name)), 1, 0, "");

            foreach (IECClass originalClass in originalSchema)
                {
                CreateSelectionClass(selectionSchema, originalClass);
                }
            return selectionSchema;
            }

        /// <summary>
        /// In order to have an ECInstanceBinaryReader - initialize classes with this reader associated with
        /// a schema locater where the schema can be located.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="versionMajor"></param>
        /// <param name="versionMinor"></param>
        /// <param name="matchType"></param>
        /// <param name="parentSchema"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public ECObjects.Schema.IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, ECObjects.Schema.SchemaMatchType matchType, ECObjects.Schema.IECSchema parentSchema, object context)
            {
            if (null != m_schemaNameToSelectionSchema)
                {
                // Only the "_select" schemas built by this filter can be found. Any other name
                // returns null.
                return m_schemaNameToSelectionSchema[schemaName] as IECSchema;
                }
            return null;
            }

        /// <summary>
        /// This locater has the highest priority when it is itself the context, otherwise none.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public int GetPriority(object context)
            {
            // The filter claims top priority only when it is itself the context, so it does not
            // compete with other locaters.
            if (this == context)
                {
                return int.MaxValue;
                }
            return -1;
            }

        private static IECClass CreateSelectionClass(IECSchema selectionSchema, IECClass originalClass)
            {
            IECClass baseClass = null;
            IECClass[] originalBaseClasses;
            if (null != (originalBaseClasses = originalClass.BaseClasses))
                {
                // The loop keeps only the last base class, so with several base classes only the
                // last one becomes the new class's base. Missing bases are built first, so the
                // base's properties already exist by the time the check below runs.
                foreach (IECClass originalBaseClass in originalBaseClasses)
                    {
                    if (null == (baseClass = selectionSchema[originalBaseClass.Name]))
                        {
                        baseClass = CreateSelectionClass(selectionSchema, originalBaseClass);
                        }
                    }
                }
                    
            ECClass newClass = new ECClass(originalClass.Name, baseClass, originalClass.IsStruct);

            ECObjects.Instance.IECInstance attrInstance;
            if (null != (attrInstance = originalClass.GetCustomAttributes("Category")))
                {
                newClass.SetCustomAttribute(attrInstance);
                }
           
            foreach (Bentley.ECObjects.Schema.IECProperty originalProp in originalClass)
                {
                ECProperty newProperty;
                // A property the base already declares is skipped, so the new class does not
                // declare the same name twice.
                if (null == baseClass || null == baseClass[originalProp.Name])
                    {
                    IECType propType = originalProp.Type;
                    IECArrayType arrayType;
                    // An array is reduced to its element type, so a single setting covers the
                    // whole array and all of its elements.
                    if (null != (arrayType = propType as IECArrayType))
                        {
                        propType = arrayType.ElementType;
                        }
                    IECClass childClass;
                    if (null != (childClass = propType as IECClass))
                        {
                        IECClass orgChildClass;
                        // Struct types are converted once and then reused by every property that
                        // refers to them.
                        if (null == (orgChildClass = selectionSchema[childClass.Name]))
                            {
                            orgChildClass = CreateSelectionClass(selectionSchema, childClass);
                            }
                        newProperty = new ECProperty(originalProp.Name, orgChildClass);
                        if (ECPropertyPane.GetMembersIndependent(originalProp))
                            {
                            ECPropertyPane.SetMembersIndependent(newProperty);
                            }
                        if (ECPropertyPane.GetAlwaysExpand(originalProp))
                            {
                            ECPropertyPane.SetAlwaysExpand(newProperty, false);
                            }
                        }
                    else
                        {
                        // Every primitive property, whatever its type, becomes a boolean show/hide
                        // flag.
                        newProperty = new ECProperty(originalProp.Name, Bentley.ECObjects.ECObjects.BooleanType);
                        }

                    // A priority of 0 is left unset on the new property.
                    int priority = ECPropertyPane.GetPropertyPriority(originalProp);
                    if (0 != priority)
                        {
                        ECPropertyPane.SetPriority(newProperty, priority);
                        }

                    if (null != (attrInstance = originalProp.GetCustomAttributes("Category")))
                        {
                        newProperty.SetCustomAttribute(attrInstance);
                        }
                    // The hidden attribute is copied so that GetHidden gives the same answer for
                    // the selection property as for the original.
                    ECPropertyPane.CopyHiddenAttribute(newProperty, originalProp);
                    newProperty.DisplayLabel = originalProp.DisplayLabel;
                    newClass.Add(newProperty);
                    }
                }
                    
            selectionSchema.AddClass(newClass);
            return newClass;
            }


        internal class ContextMenuEntry : ECContextMenuEntry
            {
            private String       m_selectionSchemaName;
            private String       m_className;
            private String       m_accessString;
            // when user selects "new" context property, need to get the parent and set its display value.
            private PropertyPaneInfo m_propertyPaneInfo;
            private Object       m_control;
            private ContextMenuEntry m_next;
            public ContextMenuEntry(String displayLabel, string selectionSchemaName, String className, String accessString, PropertyPaneInfo propertyPaneInfo, object control, int priority, IECContextMenuEntry parentEntry) :
                base (displayLabel, displayLabel, priority, true, false, false, parentEntry)
                {
                m_selectionSchemaName = selectionSchemaName;
                m_className = className;
                // The brackets are stripped from the access string here, so the stored key matches
                // the one the filter looks up.
                m_accessString = FilterAccessString (accessString);
                m_propertyPaneInfo = propertyPaneInfo;
                m_control = control;
                }
            public override void Activated()
                {
                // Entries without a schema name are only submenu headers, such as Show/Hide, a
                // category or a struct, so activating them does nothing.
                if (null == m_selectionSchemaName)
                    return;
                IECPropertyValue propertyValue;
                if (null == (propertyValue = m_propertyPaneInfo.GetSelectionPropertyValue(m_selectionSchemaName, m_className, m_accessString, true)))
                    {
                    return;
                    }
                bool defaultPropertyState = m_propertyPaneInfo.m_defaultPropertyState;
                // The toggle cycles through the three states. With a default of shown (true): null
                // becomes false, false becomes null, and an explicit true becomes false.
                if (propertyValue.IsNull)
                    {
                    propertyValue.NativeValue = !defaultPropertyState;
                    }
                else if (propertyValue.IsPrimitive)
                    {
                    // this logic is a bit convoluted because in the future, we may want to allow the switch
                    // on the context menu to have more than two states. For now, the current paradigm says
                    // we want to first set the value to null, then set it to the non-default. If the value is
                    // in a non-default state, we set the value explicitly.
                    if (defaultPropertyState != (bool) propertyValue.NativeValue)
                        {
                        propertyValue.SetToNull();
                        }
                    else
                        {
                        propertyValue.NativeValue = !defaultPropertyState;
                        }
                    }

                ECPropertyPane propertyPane;
                if (null != (propertyPane = m_control as ECPropertyPane))
                    {
                    // The pane is reloaded before saving, so the change shows even if the save
                    // fails.
                    propertyPane.ReloadProperties();
                    }
                m_propertyPaneInfo.SaveState();
                // Linked entries share the same label, and each one toggles its own value and
                // saves again.
                if (null != Next)
                    {
                    Next.Activated();
                    }
                }
            internal ContextMenuEntry Next
                {
                get { return m_next; }
                set { m_next = value; }
                }
            }

        /// <summary>
        /// OK, the propertyValue.AccessString contains [] for arrays. Just remove them for hide/unhide.
        /// </summary>
        /// <param name="accessString"></param>
        /// <returns></returns>
        private static string FilterAccessString(string accessString)
            {
            if (null == accessString)
                return null;
            int ftol;
            if (-1 != (ftol = accessString.IndexOf('[')))
                {
                int ltof;
                if (-1 != (ltof = accessString.IndexOf(']', ftol + 1)))
                    {
                    // Only the first pair of brackets is removed. For example, "Pts[3].X" becomes
                    // "Pts.X", while text after a second "[" is kept.
                    return accessString.Remove(ftol, (1 + ltof - ftol));
                    }
                }
            return accessString;
            }

        /// <summary>
        /// Called when the user has right clicked on the property pane. We want to add any necessary display entries to
        /// the menu of those things they will want to display.
        ///
        /// The two criteria by which we want to decide if we should return entries to the user
        /// 1) We need to look at the PropertyGrid to see if a specific menu entry is returned.
        /// 2) We need to look at the state file that should have been associated with this MPG that says we are now filtering for hide/unhide.
        /// </summary>
        /// <param name="requestor"></param>
        /// <param name="controlType"></param>
        /// <param name="isEditingValue"></param>
        /// <param name="category"></param>
        /// <param name="typeDescriptor"></param>
        /// <param name="propertyValue"></param>
        /// <param name="propertyDescriptor"></param>
        /// <param name="control"></param>
        /// <param name="currentMenuEntries"></param>
        /// <returns></returns>
        public IECContextMenuEntry[] GetMenuItems(string requestor, string controlType, bool isEditingValue, string category, ICustomTypeDescriptor typeDescriptor, IECPropertyValue propertyValue, ECEnumerablePropertyDescriptor propertyDescriptor, object control, ContextMenuEntryArray currentMenuEntries)
            {
            // No hide/show entries are offered while a value is being edited.
            if (isEditingValue)
                {
                return null;
                }

            MultiPropertyGrid multiPropertyGrid;
            String stateFileName;
            if (null == (multiPropertyGrid = control as MultiPropertyGrid) ||
                null == (stateFileName = multiPropertyGrid.StateFileName))
                {
                // only use context menu entries if filtering is turned on for this MPG.
                return null;
                }

            PropertyPaneInfo propertyPaneInfo;
            // The pane info exists only after FilterProperty has run for this state file. Until
            // the grid has filtered once, no menu entries are offered.
            if (null == m_stateFileToPropertyPaneInfo || null == (propertyPaneInfo = m_stateFileToPropertyPaneInfo[stateFileName] as PropertyPaneInfo)) 
                {
                return null;
                }

            ArrayList menuEntries = new ArrayList ();
            // No descriptor and no value means the click was on the pane background, so all
            // properties are listed. A descriptor without a value means a category row. A property
            // value means that single property.
            if (null == typeDescriptor && null == propertyValue)
                {
                propertyPaneInfo.AddEntriesForAllProperties(menuEntries, control);
                }
            else if (null == propertyValue)
                {
                propertyPaneInfo.AddEntriesForCategoryProperties(menuEntries, category, control);
                }
            else
                {
                propertyPaneInfo.AddHideForProperty(menuEntries, propertyValue, control);
                }
            if (0 < menuEntries.Count)
                {
                // Null is returned rather than an empty array when there are no entries.
                return (IECContextMenuEntry[]) menuEntries.ToArray(typeof(IECContextMenuEntry));
                }
            return null;
            }
        }
    }
