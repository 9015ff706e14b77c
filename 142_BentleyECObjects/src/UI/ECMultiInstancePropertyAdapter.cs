/*
 * Builds the property-grid view of a set of instance lists. GetTypeDescriptors sorts and groups
 * the lists by the classes they contain, walks the first group's values to create categories
 * holding primitive, point, struct and array rows, then prunes rows that later groups cannot match
 * and attaches those groups to the rows that remain. Each row keeps ObjectSetAccessors (group,
 * class, per-class instance number, access string) and reads or writes the chosen instance of
 * every list through them, showing the 'Varies' text when values differ. Struct, array and point
 * adapters build their member rows on first expansion from their parent's accessors. Converters
 * and editors come from custom attributes, while filters and menu providers receive the stored
 * requestor and state file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;

namespace Bentley.ECObjects.UI
{
    /// <summary>
    /// Root adapter handed to the grid: it owns the instance lists, filter list, menu providers and
    /// option flags, and GetTypeDescriptors turns them into CategoryTypeAdapter objects; the nested
    /// descriptor and adapter types call back into it for filtering, hiding rules, the 'Varies'
    /// text and change events.
    /// </summary>
    public class ECMultiInstancePropertyAdapter : IContextMenuCollector
    {
        //  Fields -------------------------------------------------------
        private List<CategoryTypeAdapter> m_categories;
        /// <summary>
        /// Set from the Clone of the set given to the constructor; GroupInstanceLists sorts this
        /// object in place, and its Has2DData and Has3DData flags drive the hide rules and the
        /// choice of point converters.
        /// </summary>
        private ECInstanceListSet m_instanceListSet;
        private ECFilterList m_filterList;
        private ECMenuProviderList m_menuProviderList;
        /// <summary>
        /// Passed unchanged to every presentation filter call in FilterProperty.
        /// </summary>
        private string m_stateFileName;
        private bool m_hasCachedValues;
        /// <summary>
        /// Identifies the caller to presentation filters and context menu providers; nested
        /// categories and descriptors read it directly.
        /// </summary>
        private string m_requestor;
        private IECDragDropMonikerProvider m_dragDropMonikerProvider;
        /// <summary>
        /// Default passed to FinishedCreating for every category and read by StructureTypeAdapter
        /// when pruning struct members; it only matters before rows are built.
        /// </summary>
        private bool m_showNullProperties;
        /// <summary>
        /// Read by the BasePropertyDescriptor constructor, so it must be set before
        /// GetTypeDescriptors builds the rows to make them read-only.
        /// </summary>
        private bool m_propertySelectionMode;
        /// <summary>
        /// The localized 'Varies' text captured once at construction; GetValue returns and caches
        /// this string when the shown instances disagree.
        /// </summary>
        private string m_variesString;
        /// <summary>
        /// When true, AddMemberProperties, FinishedCreating and StructureTypeAdapter all skip the
        /// class-level DontShowNullProperties setting.
        /// </summary>
        private bool m_ignoreShowNullsCustomAttribute;

        /// <summary>
        /// The categories are not built here; m_categories stays null until GetTypeDescriptors, so
        /// flags and providers can still be changed after construction.
        /// </summary>
        public ECMultiInstancePropertyAdapter (ECInstanceListSet instanceListSet, ECFilterList filterList, ECMenuProviderList menuProviderList,
                                               string requestor, bool showNullProperties, string stateFileName)
        {
            m_instanceListSet = (ECInstanceListSet) instanceListSet.Clone();
            m_filterList = filterList;
            m_menuProviderList = menuProviderList;
            m_categories = null;
            m_hasCachedValues = false;
            m_requestor = requestor;
            m_dragDropMonikerProvider = null;
            m_showNullProperties = showNullProperties;
            m_variesString = VariesString;
            m_stateFileName = stateFileName;
        }

        /// <summary>
        /// Same as the main constructor with showNullProperties set to true, so null-valued rows
        /// are kept unless a class or struct definition says otherwise.
        /// </summary>
        public ECMultiInstancePropertyAdapter(ECInstanceListSet instanceListSet, ECFilterList filterList,
                                              ECMenuProviderList menuProviderList, string requestor, string stateFileName)
            : this(instanceListSet, filterList, menuProviderList, requestor, true, stateFileName)
        {
        }

        /// <summary>
        /// Only descriptors constructed after a change pick it up, because BasePropertyDescriptor
        /// copies it into its own read-only flag at construction.
        /// </summary>
        public bool SelectionMode
        {
            get { return m_propertySelectionMode; }
            set { m_propertySelectionMode = value; }
        }

        /// <summary>
        /// Raised through OnMultiInstanceBeforeChange, which the point-component and primitive
        /// SetValue methods call once before they write to any instance.
        /// </summary>
        public event ECMultiInstanceChangeHandler ECMultiInstanceBeforeChange;

        /// <summary>
        /// Raised once after SetValue has written the new value to the matching instance of every
        /// list.
        /// </summary>
        public event ECMultiInstanceChangeHandler ECMultiInstanceAfterChange;

        /// <summary>
        /// Wraps the descriptor that is about to change in ECMultiInstanceChangeEventArgs; nothing
        /// is raised when no handler is attached.
        /// </summary>
        public void OnMultiInstanceBeforeChange(ECEnumerablePropertyDescriptor changingPropDescr)
        {
            if (null != ECMultiInstanceBeforeChange)
                ECMultiInstanceBeforeChange(this, new ECMultiInstanceChangeEventArgs(changingPropDescr));
        }

        public void OnMultiInstanceAfterChange(ECEnumerablePropertyDescriptor changedPropDescr)
        {
            if (null != ECMultiInstanceAfterChange)
                ECMultiInstanceAfterChange(this, new ECMultiInstanceChangeEventArgs(changedPropDescr));
        }

        /// <summary>
        /// Looks up a category by exact, case-sensitive Name and, when createIfNotFound is set,
        /// appends a new one; label, description, priority and expand values only take effect on
        /// creation, so the first property seen for a category name fixes them. m_categories must
        /// already be non-null, which holds only during and after GetTypeDescriptors' building
        /// pass.
        /// </summary>
        private CategoryTypeAdapter FindCategory(string categoryName, string categoryDisplayLabel, string categoryDescription, int categoryPriority, 
                                               bool categoryDefaultExpand, bool createIfNotFound)
        {
            foreach (CategoryTypeAdapter test in m_categories)
            {
                if (categoryName.Equals(test.Name))
                    return test;
            }

            if (createIfNotFound)
            {
                CategoryTypeAdapter category = new CategoryTypeAdapter(this, categoryName, categoryDisplayLabel, categoryDescription,
                                                                       categoryPriority, categoryDefaultExpand);
                m_categories.Add(category);

                return category;
            }

            // Reached only when the name is new and createIfNotFound is false; every call in this
            // class passes true.
            return null;
        }

        /// <summary>
        /// When set, the class-level DontShowNullProperties setting is ignored during building and
        /// pruning; it must be set before GetTypeDescriptors to change the result.
        /// </summary>
        public bool IgnoreShowNullsCustomAttribute
        {
            get { return m_ignoreShowNullsCustomAttribute; }
            set { m_ignoreShowNullsCustomAttribute = value; }
        }

        /// <summary>
        /// When true, every property is shown read-only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// When true, the properties of a category keep their order instead of being sorted by priority.
        /// </summary>
        public bool DisablePropertiesSorting { get; set; }
        
        /// <summary>
        /// Set by the GetValue methods whenever they store a cached display value, and cleared by
        /// ClearCachedValues.
        /// </summary>
        public bool CachedValues
        {
            get { return m_hasCachedValues; }
            set { m_hasCachedValues = value; }
        }

        /// <summary>
        /// Consulted on every FilterProperty call, including the lazy ones made when struct, array
        /// and point rows are first expanded, so replacing it affects rows built afterwards.
        /// </summary>
        public virtual ECFilterList FilterList
        {
            get { return m_filterList; }
            set { m_filterList = value; }
        }

        /// <summary>
        /// Read each time a context menu is built, by this adapter, its categories and its
        /// descriptors.
        /// </summary>
        public virtual ECMenuProviderList MenuProviderList
        {
            get { return m_menuProviderList; }
            set { m_menuProviderList = value; }
        }

        /// <summary>
        /// When null, IsDragSource refuses every drag.
        /// </summary>
        public IECDragDropMonikerProvider DragDropMonikerProvider
        {
            get { return m_dragDropMonikerProvider; }
            set { m_dragDropMonikerProvider = value; }
        }

        /// <summary>
        /// Read while building categories and while struct rows build their members; changing it
        /// later does not re-filter rows already built.
        /// </summary>
        public bool ShowNullProperties
        {
            get { return m_showNullProperties; }
            set { m_showNullProperties = value; }
        }

        /// <summary>
        /// Returns the localized text for 'Varies'
        /// </summary>
        public static string VariesString
        {
            // Fetched from the localized resources on every access; the constructor stores one
            // copy in m_variesString.
            get { return ECObjects.GetLocalizedString ("Varies"); }
        }

        /// <summary>
        /// Returns the first instance's value behind the grid row in context, or null when there is
        /// no context or the row is not one of this adapter's descriptors; the formatting converter
        /// uses it to learn the EC type of the row.
        /// </summary>
        public static IECPropertyValue GetPropertyValueFromContext(ITypeDescriptorContext context)
        {
            if (null != context)
            {
                BasePropertyDescriptor basePropDescr = context.PropertyDescriptor as BasePropertyDescriptor;
                if (null != basePropDescr)
                    return basePropDescr.GetFirstPropertyValue();
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetPropertyValueFromContext, starting from a descriptor instead of a
        /// context.
        /// </summary>
        public static IECPropertyValue GetPropertyValueFromPropertyDescriptor(PropertyDescriptor propertyDescriptor)
        {
            BasePropertyDescriptor basePropDescr = propertyDescriptor as BasePropertyDescriptor;

            if (null != basePropDescr)
                return basePropDescr.GetFirstPropertyValue();

            return null;
        }

        /// <summary>
        /// Searches one container for a value whose display label equals propertyName and whose
        /// category, computed from the property and containingClass, equals categoryName; structs
        /// marked MembersIndependent are searched recursively instead of being matched themselves,
        /// which mirrors how AddMemberProperties spreads their members into separate rows. Returns
        /// the first match in enumeration order, or null.
        /// </summary>
        static IECPropertyValue FindPropertyInContainer(IECValueContainer valueContainer, string categoryName, string propertyName, IECClass containingClass)
        {
            // if we find the property, check the category
            using (IEnumerator<IECPropertyValue> enumerator = valueContainer.GetEnumerator(true))
            {
                while (enumerator.MoveNext())
                {
                    IECPropertyValue propertyValue = enumerator.Current;
                    // Null entries from the enumerator are skipped rather than ending the search.
                    if (null == propertyValue)
                        continue;

                    IECProperty property = propertyValue.Property;
                    string displayLabel = property.DisplayLabel;

                    // If the recursive search finds nothing the loop moves on, so a
                    // MembersIndependent struct never matches by its own label.
                    if (propertyValue.IsStruct && null != property.GetCustomAttributes("MembersIndependent"))
                    {
                        IECPropertyValue testValue = FindPropertyInContainer((IECValueContainer) propertyValue, categoryName, propertyName, containingClass);
                        if (null != testValue)
                            return testValue;
                    }
                    else if (propertyName.Equals(displayLabel))
                    {
                        int categoryPriority;
                        string categoryDisplayLabel;
                        bool categoryDefaultExpand;

                        // The label, priority and expand outputs are not used; only the returned
                        // category name is compared.
                        string catgoryNameFromProperty = ECPropertyPane.GetCategoryInformation(out categoryDisplayLabel,
                                                                                               out categoryPriority, out categoryDefaultExpand, property, containingClass);
                        if (categoryName.Equals(catgoryNameFromProperty))
                            return propertyValue;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first value, in list order, that FindPropertyInContainer finds among the
        /// instances of one list; EliminatePropertiesNotFound uses it to see whether a later group
        /// still has a value for a row built from the first group.
        /// </summary>
        static IECPropertyValue FindPropertyByCategoryAndName (ECInstanceList instanceList, string categoryName, string propertyName)
        {
	        // Search the first instance that has the property and the category matches
            foreach (IECInstance instance in instanceList)
            {
                IECPropertyValue testValue = FindPropertyInContainer(instance, categoryName, propertyName, instance.ClassDefinition);
                if (null != testValue)
                    return testValue;
            }

            return null;
        }

        /*----------------------------------------------------------------------------------**//**
        // Given an ECType, get the TypeConverter declared on its implementing type
        +---------------+---------------+---------------+---------------+---------------+------*/
        internal static Type GetTypeConverter(IECType type)
        {
            // Reads the TypeConverterAttribute declared on the runtime class of the EC type object
            // and resolves its name with Type.GetType, which yields null when the name cannot be
            // resolved; callers treat null as no converter and fall back.
            AttributeCollection typeAttributes = TypeDescriptor.GetAttributes(type.GetType());
            TypeConverterAttribute converterAttribute = (TypeConverterAttribute)typeAttributes[typeof(TypeConverterAttribute)];
            return Type.GetType(converterAttribute.ConverterTypeName);
        }

        /*----------------------------------------------------------------------------------**//**
        // Given a primitive ECType, get the framework type converter for the underlying CLR type
        +---------------+---------------+---------------+---------------+---------------+------*/
        internal static Type GetSystemTypeConverterForPrimitive(IECType type)
        {
            // Returns the runtime type of the framework converter TypeDescriptor gives for the
            // primitive's CLR type, such as the double converter for a double property, or null
            // for struct and array types.
            Type converterType = null;
        
            IECPrimitiveType primType = type as IECPrimitiveType;
            if (null != primType)
                converterType = TypeDescriptor.GetConverter(primType.NativeCLRType).GetType();

            return converterType;
        }

        /*----------------------------------------------------------------------------------**//**
        // Given a ECProperty, create the TypeConverter, return NULL if none
        +---------------+---------------+---------------+---------------+---------------+------*/
        private static void GetTypeConverterAndEditor(out Type typeConverter, out Type uiTypeEditor, IECProperty property)
        {
            // Entry point for a whole property: looks up its ExtendType custom attribute and
            // resolves converter and editor for the property's own type.
            typeConverter = null;
            uiTypeEditor = null;
            IECInstance extendedTypeAttribute = property.GetCustomAttributes("ExtendType");
            GetTypeConverterAndEditor(out typeConverter, out uiTypeEditor, property, property.Type, extendedTypeAttribute);
        }

        /// <summary>
        /// Chooses at most one converter by precedence: StandardValues, then Format, then
        /// BooleanDisplay, then any boolean type, each only when the element type is primitive;
        /// next an extended-type attribute, which can also supply an editor; next the converter
        /// declared on the EC type, with the units converter as a primitive fallback. Custom
        /// attributes are always read from property, so for array members the array property's
        /// attributes decide the member converter.
        /// </summary>
        private static void GetTypeConverterAndEditor(out Type typeConverter, out Type uiTypeEditor, IECProperty property, IECType elementType, IECInstance extendedTypeAttribute)
        {
            bool isPrimitive = elementType is IECPrimitiveType;
            typeConverter = null;
            uiTypeEditor = null;

            // Example: a primitive int property carrying both StandardValues and Format gets the
            // standard values converter, and its Format attribute has no effect here.
            if (isPrimitive && null != property.GetCustomAttributes("StandardValues"))
            {
                typeConverter = typeof(ECStandardValuesTypeConverter);
            }
            else if (isPrimitive && null != property.GetCustomAttributes("Format"))
            {
                typeConverter = typeof(ECFormattingTypeConverter);
            }
            else if (isPrimitive && null != property.GetCustomAttributes("BooleanDisplay"))
            {
                typeConverter = typeof(ECBooleanDisplayTypeConverter);
            }
            else if (isPrimitive && elementType is ECBooleanType)
            {
                typeConverter = typeof(ECBooleanDisplayTypeConverter);
            }
            else if (null != extendedTypeAttribute)
            {
                // The editor comes only from the extended-type attribute; every other branch
                // leaves uiTypeEditor null.
                uiTypeEditor = ECPropertyPane.GetUITypeEditor(extendedTypeAttribute, true);
                typeConverter = ECPropertyPane.GetTypeConverter(extendedTypeAttribute);
            }
            else if (null == (typeConverter = GetTypeConverter(elementType)))
            {
                if (isPrimitive && UnitsFrameworkTypeConverter.SupportsProperty(property))
                    typeConverter = typeof(UnitsFrameworkTypeConverter);
            }

            // Last resort for primitives that got no converter above: use the framework converter
            // for the CLR type, but drop the plain TypeConverter base class so no attribute is
            // added for it and the grid keeps its default behaviour.
            if (null == typeConverter)
            {
                if (isPrimitive)
                {
                    typeConverter = GetSystemTypeConverterForPrimitive(elementType);
                    if (null != typeConverter && typeof(TypeConverter) == typeConverter)
                        typeConverter = null;
                }
            }
        }

        /*----------------------------------------------------------------------------------**//**
        // Given a IECProperty, return the type converter in each of four broad categories of
        // standard ECTypes (Primitive, Struct, Array of primitive, Array of struct)
        +---------------+---------------+---------------+---------------+---------------+------*/
        private static void GetTypeConverterAndEditor
        (
            out Type typeConverter,
            out Type uiTypeEditor,
            out Type memberTypeConverter,
            out Type memberUITypeEditor,
            IECProperty property
        )
        {
            // Adds the member converter and editor for array properties, resolved from the element
            // type and the MemberExtendedType attribute; for non-array properties both member
            // outputs are null.
            GetTypeConverterAndEditor(out typeConverter, out uiTypeEditor, property);

            memberTypeConverter = null;
            memberUITypeEditor = null;
            IECArrayType arrayType = property.Type as IECArrayType;
            if (null != arrayType)
            {
                IECInstance extendedTypeAttribute = property.GetCustomAttributes("MemberExtendedType");
                GetTypeConverterAndEditor(out memberTypeConverter, out memberUITypeEditor, property, arrayType.ElementType, extendedTypeAttribute);
            }
        }

        /// <summary>
        /// Turns the chosen types into grid attributes; a null type adds nothing, and the editor is
        /// registered against the UITypeEditor base so the grid uses it to edit the row.
        /// </summary>
        static void ApplyTypeConverterAndEditor(List<Attribute> attributeList, Type typeConverter, Type uiTypeEditor)
        {
            if (null != typeConverter)
                attributeList.Add(new TypeConverterAttribute(typeConverter));

            if (null != uiTypeEditor)
                attributeList.Add(new EditorAttribute(uiTypeEditor, typeof(UITypeEditor)));
        }

        /// <summary>
        /// Checks that every instance of classDefinition in every list of objectSet holds an array
        /// at accessString with the same count and fixed-size flag; the first array found sets
        /// count and isFixedSize, and a mismatch or non-array value returns false at once. Example:
        /// arrays of 2, 2 and 3 members fail at the third with count still 2. When no instance has
        /// the class, it returns true with count -1 and isFixedSize unchanged. Instance numbers are
        /// not considered.
        /// </summary>
        static private bool ArrayCountsAndFixedSizeMatch(ref int count, ref bool isFixedSize, ECInstanceListSet objectSet,
                                                 IECClass classDefinition, string accessString)
        {
            // The incoming count is always overwritten; ArrayMatches passes its stored member
            // count here, so a match leaves the new group's count in the adapter.
            count = -1;
            foreach (ECInstanceList instanceList in objectSet)
            {
                foreach (IECInstance containerInstance in instanceList)
                {
                    if (containerInstance.ClassDefinition == classDefinition)
                    {
                        IECArrayValue arrayValue = containerInstance[accessString] as IECArrayValue;
                        if (null != arrayValue)
                        {
                            if (count < 0)
                            {
                                count = arrayValue.Count;
                                isFixedSize = arrayValue.IsFixedSize;
                            }
                            else if (count != arrayValue.Count || isFixedSize != arrayValue.IsFixedSize)
                            {
                                return false;
                            }
                        }
                        else
                            return false;
                    }
                }
            }

            return true;
        }

        /*----------------------------------------------------------------------------------**//**
        // Return 'true' if they have two doubles that are different only by
        // the smallest significant digits.
        +---------------+---------------+---------------+---------------+---------------+------*/
        static private bool DoublesEqual(double val1, double val2)
        {
            // Compares two doubles by relative difference, |a - b| / (|a| + |b|) < 1e-10. Example:
            // 1.0 and 1.0 + 1e-12 give about 5e-13 and are equal; 0 and 1e-300 give 1 and are not.
            // Two zeros are equal through the zero-denominator check, and NaN never compares equal
            // because every comparison with NaN is false.
            double denom = (System.Math.Abs(val1) + System.Math.Abs(val2));
            if (0 == denom)
                return true;

            double test = System.Math.Abs((val1 - val2) / denom);
            return test < 1e-10;
        }

        /// <summary>
        /// Doubles use the relative tolerance of DoublesEqual, and a double never equals a value of
        /// another type; everything else uses Equals. val1 must not be null; the GetValue callers
        /// only pass a non-null first value.
        /// </summary>
        private static bool ValuesEqual(object val1, object val2)
        {
            if (val1 is Double)
            {
                return (val2 is Double) && DoublesEqual((double) val1, (double) val2);
            }

            return val1.Equals(val2);
        }

        /*----------------------------------------------------------------------------------**//**
        // Given an ArrayType property, check a custom attribute to see if we should always expand
        // by default
        +---------------+---------------+---------------+---------------+---------------+------*/
        static private bool CheckAlwaysExpand(out bool arrayMembers, IECProperty property)
        {
            // Returns true whenever the AlwaysExpand attribute is present, whatever its values;
            // arrayMembers comes from its ArrayMembers value and stays false when that value is
            // null, so an array row and its members expand independently.
            arrayMembers = false;
            IECInstance expandAttr = property.GetCustomAttributes("AlwaysExpand");

            if (null != expandAttr)
            {
                IECPropertyValue v = expandAttr["ArrayMembers"];
                if (!v.IsNull)
                {
                    arrayMembers = (bool) v.NativeValue;
                }

                return true;
            }

            return false;
        }

        /*----------------------------------------------------------------------------------**//**
        // Given an property, check a custom attribute to see if hidden
        +---------------+---------------+---------------+---------------+---------------+------*/
        private bool CheckHideProperty(IECProperty property)
        {
            // Delegates the Hidden rules to ECPropertyPane with the 2D and 3D flags of the whole
            // instance set, so a property can be hidden only for 2D or only for 3D data.
            return ECPropertyPane.GetHidden (property, m_instanceListSet.Has2DData, m_instanceListSet.Has3DData);
        }

        /*----------------------------------------------------------------------------------**//**
        // Given an property, check a custom attribute to see if we should hide its members
        +---------------+---------------+---------------+---------------+---------------+------*/
        private bool CheckHideMembers(IECProperty property)
        {
            // Returns true when HideMembers applies to the data shown: If2D with 2D data or If3D
            // with 3D data; each flag is read only when the matching data flag is set, because &&
            // stops early.
            IECInstance hideMembers = property.GetCustomAttributes("HideMembers");
            if (null != hideMembers)
            {
                if (m_instanceListSet.Has2DData && (bool) hideMembers["If2D"].NativeValue)
                    return true;
                if (m_instanceListSet.Has3DData && (bool) hideMembers["If3D"].NativeValue)
                    return true;
            }
            
            return false;
        }

        /*----------------------------------------------------------------------------------**//**
        // Given an property, check a custom attribute to see if we should hide its members
        +---------------+---------------+---------------+---------------+---------------+------*/
        private bool CheckHideMembers(out bool arrayMembers, IECProperty property)
        {
            // Array variant: arrayMembers comes only from the attribute's ArrayMembers value,
            // regardless of 2D or 3D data. When it is true the method returns false, so the array
            // row stays expandable and the hiding is handed to its members through arrayMembers;
            // otherwise the result matches the other overload. Example: ArrayMembers true and If2D
            // true with 2D data returns false with arrayMembers true.
            bool hideMembers = false;
            arrayMembers = false;
            IECInstance hideMemberAttr = property.GetCustomAttributes("HideMembers");
            if (null != hideMemberAttr)
            {
                IECPropertyValue v = hideMemberAttr["ArrayMembers"];
                if (!v.IsNull)
                {
                    arrayMembers = (bool) v.NativeValue;
                }

                if (m_instanceListSet.Has2DData && (bool) hideMemberAttr["If2D"].NativeValue)
                    hideMembers = true;
                if (m_instanceListSet.Has3DData && (bool) hideMemberAttr["If3D"].NativeValue)
                    hideMembers = true;
                
                if (arrayMembers)
                    return false;

                return hideMembers;
                
            }
            
            return false;
        }

        /// <summary>
        /// Runs every presentation filter in list order with the enabler's schema name, the
        /// category name and the state file; DontShow from any filter ends the loop, ShowReadOnly
        /// from any filter sticks, otherwise the result is NoEffect. Example: NoEffect,
        /// ShowReadOnly, NoEffect yields ShowReadOnly; a later DontShow would still win.
        /// </summary>
        private PresentationFilterReturnValue FilterProperty(IECPropertyValue propertyValue, string categoryName)
        {
            ECFilterList filterList = FilterList;
            if (null == filterList)
                return PresentationFilterReturnValue.NoEffect;

            PresentationFilterReturnValue result = PresentationFilterReturnValue.NoEffect;
            // Stays null when the value has no instance or the instance has no enabler; filters
            // receive null then.
            string schemaName = null;
            IECInstance instance = propertyValue.Instance;
            if (null != instance)
            {
                IECNamed enabler = instance.Enabler;
                if (null != enabler)
                {
                    schemaName = enabler.Name;
                }
            }

            foreach (IECPresentationFilter filter in filterList)
            {
                PresentationFilterReturnValue retVal = filter.FilterProperty(m_requestor, "propertyGrid", schemaName, categoryName, m_stateFileName,
                                                                             propertyValue, m_instanceListSet);

                if (PresentationFilterReturnValue.DontShow == retVal)
                    return PresentationFilterReturnValue.DontShow;

                if (PresentationFilterReturnValue.ShowReadOnly == retVal)
                    result = PresentationFilterReturnValue.ShowReadOnly;
            }

            return result;
        }

        /// <summary>
        /// Menu for the grid as a whole: no category, property value or descriptor is passed, and
        /// each provider's entries are appended after those already collected, in provider order.
        /// </summary>
        public virtual void CollectMenuEntries(ContextMenuEntryArray menuItems, string controlType, bool isEditingValue, bool offGrid, object control)
        {
            ECMenuProviderList menuProviderList = MenuProviderList;
            if (null != menuProviderList)
            {
                foreach (IECContextMenuProvider provider in menuProviderList)
                {
                    IECContextMenuEntry[] entries = provider.GetMenuItems(m_requestor, controlType, isEditingValue, null, null, null, null, control, menuItems);
                    if (null != entries)
                    {
                        // Add array to the master array
                        menuItems.InsertRange(menuItems.Count, entries);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether an array gets its own expandable row. Example: 3 members always shows; 1
        /// member shows only with oneElementAsArray, otherwise the caller flattens it into a plain
        /// row; 0 members, or -1 when no instance was found, shows only with showEmptyArray.
        /// </summary>
        private bool ShowAsArray(bool oneElementAsArray, bool showEmptyArray, int memberCount)
        {
            if (memberCount > 1)    // show as an array if there are multiple members and option isn't supressed
                return true;

            if (1 == memberCount)   // show only if option indicates to show regardless of the # of members
                return oneElementAsArray;

            // didn't find any members, may want to display anyway
            return showEmptyArray;
        }

        /*----------------------------------------------------------------------------------**//**
        // Given an a container (instance of a struct), add the member properties to the specified
        // CategoryTypeAdapter. This method is called recursively to flatten out struct hierarchies.
        +---------------+---------------+---------------+---------------+---------------+------*/
        private void AddMemberProperties (IECValueContainer valueContainer, ECInstanceListSet objectSet, int instanceNumber)
        {
            // Creates one row per visible value of valueContainer and files it under its category;
            // instanceNumber says which instance of the class within each list the row's accessor
            // reads, and objectSet is the group of lists it covers. MembersIndependent structs are
            // recursed into, one-member arrays can be flattened to their element, and everything
            // else becomes an array, struct, point or primitive row.
            bool dontShowNulls = false;
            bool hasInstanceCategoryInfo = false;

            // For a struct value passed during recursion, the owning instance is taken from the
            // value so class-level settings still apply to its members.
            IECInstance instance = valueContainer as IECInstance;
            if (null == instance && 
                 (valueContainer is IECPropertyValue)) 
                 instance = ((IECPropertyValue)valueContainer).Instance;

            IECClass instanceClass = null;
            // The class is only looked up when the null setting is honoured; otherwise
            // instanceClass stays null and category information is derived without it.
            if (!m_ignoreShowNullsCustomAttribute && null != instance)
            {
                instanceClass = instance.ClassDefinition;
                if (null != instanceClass && ECPropertyPane.GetDontShowNullProperties(instanceClass))
                    dontShowNulls = true;
            }

            // See if there is instance category information from the instance
            string instanceCategoryName = string.Empty;
            int    instanceCategoryPriority = 0;
            string instanceCategoryLabel = string.Empty;
            string instanceCategoryDescription = string.Empty;
            bool   instanceCategoryDefaultExpand = false;

            // An instance-level category, when found, overrides the category of every property of
            // this container.
            if (null != instance && instance.ExtendedData.ContainsKey("InstanceCategory"))
            {
                hasInstanceCategoryInfo = ECPropertyPane.GetInstanceCategoryInformation(instance, out instanceCategoryName, out instanceCategoryLabel,
                    out instanceCategoryDescription, out instanceCategoryPriority, out instanceCategoryDefaultExpand);           
            }

            using (IEnumerator<IECPropertyValue> enumerator = valueContainer.GetEnumerator(true))
            {
                while (enumerator.MoveNext())
                {
                    IECPropertyValue propertyValue = enumerator.Current;
                    if ( null != propertyValue )
                    {
                        IECProperty property = propertyValue.Property;
                        string displayLabel = property.DisplayLabel;
                        // Read-only starts from the adapter-wide flag or the value itself; filters
                        // below can only add to it.
                        bool isReadOnly = IsReadOnly || propertyValue.IsReadOnly;
                        int categoryPriority;
                        string categoryDisplayLabel;
                        string categoryDescription;
                        bool categoryDefaultExpand;
                        // The property's priority orders rows within a category in
                        // FinishedCreating.
                        int sortPriority = ECPropertyPane.GetPropertyPriority(property);

                        string catgoryName;
                        if (hasInstanceCategoryInfo)
                        {
                            catgoryName = instanceCategoryName;
                            categoryPriority = instanceCategoryPriority;
                            categoryDisplayLabel = instanceCategoryLabel;
                            categoryDescription = instanceCategoryDescription;
                            categoryDefaultExpand = instanceCategoryDefaultExpand;
                        }
                        else
                        {
                            // There wasn't instance category info from the object
                            catgoryName = ECPropertyPane.GetCategoryInformation (out categoryDisplayLabel, out categoryDescription, out categoryPriority, 
                                                                           out categoryDefaultExpand, property, instanceClass);
                        }

                        bool isFlattenedArrayMember = false;
                        bool alwaysExpand = false;
                        bool hideMembers = false;
                        Type typeConverter = null;
                        Type uiTypeEditor = null;

                        // if we want to hide 'nulls' and this propertyValue is null, skip it...
                        if (false == dontShowNulls || false == propertyValue.IsNull)
                        {
                            // When the class does not hide nulls, null values reach this point and
                            // may be dropped later by FinishedCreating; hidden properties get no
                            // row at all.
                            if (false == CheckHideProperty(property))
                            {
                                // A filter sees each top-level value here; struct, array and point
                                // members are filtered later, when their rows are built.
                                PresentationFilterReturnValue retVal = FilterProperty(propertyValue, catgoryName);
                                if (PresentationFilterReturnValue.DontShow == retVal)
                                    continue;

                                if (PresentationFilterReturnValue.ShowReadOnly == retVal)
                                    isReadOnly = true;

                                List<Attribute> attributeList = new List<Attribute>();
                                attributeList.Add(RefreshPropertiesAttribute.Default);

                                if (null != property.Description)       // Add attribute used by property grid to show property description in the help pane
                                    attributeList.Add(new DescriptionAttribute(property.Description));

                                // Arrays are shown as a unit only when every instance of the class
                                // in the group agrees on count and fixed size; otherwise this
                                // block adds nothing and the array value goes on to the checks
                                // below unchanged.
                                if (propertyValue.IsArray)
                                {
                                    int memberCount = -1;
                                    bool countFixedSize = false;

                                    IECClass classDefinition = propertyValue.Instance.ClassDefinition;
                                    string accessString = propertyValue.AccessString;

                                    if (ArrayCountsAndFixedSizeMatch(ref memberCount, ref countFixedSize, objectSet, classDefinition, accessString))
                                    {
                                        IECArrayType arrayType = (IECArrayType) propertyValue.Type;
                                        Type memberTypeConverter;
                                        Type memberUITypeEditor;
                                        bool oneElementAsArray, showEmptyArray;
                                        bool alwaysExpandMembers, hideMembersOfArrayMembers;

                                        // Array behaviour, expand and hide flags are each split
                                        // into one value for the array row and one for its
                                        // members.
                                        ECPropertyPane.GetArrayBehavior(out oneElementAsArray, out showEmptyArray, property);
                                        alwaysExpand = CheckAlwaysExpand(out alwaysExpandMembers, property);
                                        hideMembers = CheckHideMembers(out hideMembersOfArrayMembers, property);

                                        GetTypeConverterAndEditor(out typeConverter, out uiTypeEditor, out memberTypeConverter, out memberUITypeEditor, property);

                                        CategoryTypeAdapter categoryAdapter = FindCategory(catgoryName, categoryDisplayLabel, categoryDescription,
                                                                                           categoryPriority, categoryDefaultExpand, true);

                                        if (ShowAsArray(oneElementAsArray, showEmptyArray, memberCount))
                                        {
                                            // Member rows can take their label from their string
                                            // value; see GetArrayMemberName.
                                            bool isMemberNameFromValue = ECPropertyPane.GetMemberNameFromValue(property);

                                            if (null == typeConverter)
                                            {
                                                // Without a converter the row gets a blank-text
                                                // converter: NoNameConverter when members are
                                                // hidden, so it cannot expand, or the expandable one
                                                // otherwise.
                                                typeConverter = hideMembers ? typeof (NoNameConverter) : typeof (NoNameExpandableObjectConverter);
                                            }

                                            ApplyTypeConverterAndEditor(attributeList, typeConverter, uiTypeEditor);

                                            ArrayTypeAdapter arrayTypeAdapter = new ArrayTypeAdapter(this, categoryAdapter, displayLabel, property, arrayType.ElementType, isReadOnly,
                                                                                                     alwaysExpandMembers, hideMembersOfArrayMembers, memberTypeConverter, memberUITypeEditor,
                                                                                                     memberCount, countFixedSize, showEmptyArray, m_instanceListSet.Has2DData, isMemberNameFromValue);

                                            ArrayPropertyDescriptor arrayDescriptor = new ArrayPropertyDescriptor(this, categoryAdapter, displayLabel, sortPriority,
                                                                                                                  alwaysExpand, arrayTypeAdapter, attributeList.ToArray());
                                            // The accessor records group, class, instance number
                                            // and the array's access string; member accessors are
                                            // derived from it when the row is expanded.
                                            arrayDescriptor.AddObjectSet(new ObjectSetAccessor(objectSet, classDefinition, instanceNumber, accessString));
                                            categoryAdapter.AddProperty(arrayDescriptor);

                                            continue;   // finished with this property
                                        }
                                        else if (1 != memberCount)
                                        {
                                            // Zero members, or no instance found, without
                                            // showEmptyArray: the property gets no row at all.
                                            continue;   // finished with this empty array property
                                        }
                                        else
                                        {
                                            // We only have one array member and this is just
                                            // the indication that we should flatten the array
                                            IECArrayValue arrayValue = (IECArrayValue) propertyValue;
                                            // Marks that converter and flags were already chosen
                                            // for the member, so the code below does not replace
                                            // them with the array property's own.
                                            isFlattenedArrayMember = true;
                                            uiTypeEditor = memberUITypeEditor;
                                            typeConverter = memberTypeConverter;
                                            alwaysExpand = alwaysExpandMembers;
                                            hideMembers = hideMembersOfArrayMembers;
                                            // From here on propertyValue is element 0, so the
                                            // struct or primitive code below builds the row with
                                            // the member converter, editor and flags and with the
                                            // element's access string.
                                            propertyValue = arrayValue[0];
                                        }
                                    }
                                }

                                // MembersIndependent structs get no row of their own; their
                                // members are added as separate rows, each in its own category,
                                // with the same group and instance number.
                                if (propertyValue.IsStruct)
                                {
                                    if (ECPropertyPane.GetMembersIndependent(property))
                                    {
                                        AddMemberProperties((IECValueContainer) propertyValue, objectSet, instanceNumber);
                                    }
                                    else
                                    {
                                        Type uiTypeEditorCore = null;

                                        // For a flattened array member the member converter,
                                        // editor and flags chosen above are kept.
                                        if (false == isFlattenedArrayMember)
                                        {
                                            alwaysExpand = ECPropertyPane.GetAlwaysExpand(property);
                                            hideMembers = CheckHideMembers(property);

                                            GetTypeConverterAndEditor(out typeConverter, out uiTypeEditor, property);
                                        }

                                        if (null == typeConverter)
                                        {
                                            typeConverter = hideMembers ? typeof (NoNameConverter) : typeof (NoNameExpandableObjectConverter);
                                        }

                                        // Transform the editor for read-only attribute only after we have a good chance to add custom attributes
                                        if (isReadOnly && null != uiTypeEditor)
                                        {
                                            // The real editor is handed to the descriptor as
                                            // uiTypeEditorCore, while the grid is given
                                            // ReadOnlyStructUITypeEditor.
                                            uiTypeEditorCore = uiTypeEditor;
                                            uiTypeEditor = typeof (ReadOnlyStructUITypeEditor);
                                        }

                                        ApplyTypeConverterAndEditor(attributeList, typeConverter, uiTypeEditor);

                                        CategoryTypeAdapter categoryAdapter = FindCategory(catgoryName, categoryDisplayLabel, categoryDescription,
                                                                                           categoryPriority, categoryDefaultExpand, true);

                                        // The struct adapter builds the member rows later, in
                                        // GetProperties, from the accessors added to the
                                        // descriptor.
                                        StructureTypeAdapter structTypeAdapter = new StructureTypeAdapter(this, categoryAdapter, (IECClass) propertyValue.Type, 
                                                                                                          isReadOnly, m_instanceListSet.Has2DData);

                                        StructurePropertyDescriptor structDescriptor = new StructurePropertyDescriptor(this, categoryAdapter, displayLabel,
                                                                                                                       sortPriority, isReadOnly, alwaysExpand,
                                                                                                                       (IECClass) propertyValue.Type, structTypeAdapter,
                                                                                                                       attributeList.ToArray(), uiTypeEditorCore);

                                        structDescriptor.AddObjectSet(new ObjectSetAccessor(objectSet, propertyValue.Instance.ClassDefinition, instanceNumber, propertyValue.AccessString));

                                        categoryAdapter.AddProperty(structDescriptor);
                                    }
                                }
                                else
                                {
                                    CategoryTypeAdapter categoryAdapter = FindCategory(catgoryName, categoryDisplayLabel, categoryDescription,
                                                                                        categoryPriority, categoryDefaultExpand, true);

                                    // Some primitive ECTypes are handled as special ECPropertyDescriptors
                                    categoryAdapter.FindWorkingProperty(displayLabel);

                                    IECPrimitiveType primitiveConditionType = propertyValue.Type as IECPrimitiveType;
                                    if (null != primitiveConditionType)
                                    {
                                        // Points get an expandable row whose members are the
                                        // coordinates; the converter shows two coordinates for 2D
                                        // data and three otherwise.
                                        if (primitiveConditionType.NativeCLRType == typeof (DPoint3d))
                                        {
                                            alwaysExpand = ECPropertyPane.GetAlwaysExpand(property);

                                            attributeList.Add(new TypeConverterAttribute(m_instanceListSet.Has2DData ? typeof (DPoint2dExpandableObjectConverter) : typeof (DPoint3dExpandableObjectConverter)));

                                            DPoint3dTypeAdapter pointTypeAdapter = new DPoint3dTypeAdapter(this, categoryAdapter, property, isReadOnly);
                                            DPoint3dPropertyDescriptor pointDescriptor = new DPoint3dPropertyDescriptor(this, categoryAdapter, displayLabel,
                                                                                                                        sortPriority, isReadOnly, alwaysExpand,
                                                                                                                        pointTypeAdapter, attributeList.ToArray());

                                            pointDescriptor.AddObjectSet(new ObjectSetAccessor(objectSet, propertyValue.Instance.ClassDefinition, instanceNumber, propertyValue.AccessString));

                                            categoryAdapter.AddProperty(pointDescriptor);
                                        }
                                        else
                                        {
                                            // A flattened primitive member keeps the member
                                            // converter and editor.
                                            if (false == isFlattenedArrayMember)
                                            {
                                                GetTypeConverterAndEditor(out typeConverter, out uiTypeEditor, property);
                                            }

                                            ApplyTypeConverterAndEditor(attributeList, typeConverter, uiTypeEditor);

                                            // The row's type is the CLR type of the EC primitive,
                                            // which the grid uses to pick its default editing.
                                            PrimitivePropertyDescriptor primitiveDescriptor = new PrimitivePropertyDescriptor(this, categoryAdapter, displayLabel,
                                                                            sortPriority, propertyValue.Property, primitiveConditionType, isReadOnly, attributeList.ToArray());
                                            primitiveDescriptor.AddObjectSet(new ObjectSetAccessor(objectSet, propertyValue.Instance.ClassDefinition, instanceNumber, propertyValue.AccessString));
                                            categoryAdapter.AddProperty(primitiveDescriptor);
                                        }
                                    }				
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the converter ECPropertyPane supplies for a primitive property and, for
        /// non-point types, a context wrapping a temporary descriptor over a one-instance set, so
        /// converters that find their custom attributes through context.PropertyDescriptor work
        /// outside the grid. Non-primitive types or no converter give null with a null context; for
        /// points the converter comes back with a null context.
        /// </summary>
        public static TypeConverter GetTypeConverter (IECPropertyValue propertyValue, out ITypeDescriptorContext descContext)
        {
            descContext = null;
            TypeConverter typeConverter = null;

            // The temporary set holds only the value's own instance; the accessor uses instance
            // number 0 and the value's access string.
            ECInstanceListSet objectSet = new ECInstanceListSet();
            IECProperty property = propertyValue.Property;
            PropertyDescriptor descr = null;
            ECInstanceList instanceList = new ECInstanceList();
            instanceList.Add(propertyValue.Instance);
            objectSet.Add(instanceList);

            IECPrimitiveType primitiveConditionType = propertyValue.Type as IECPrimitiveType;
            if (null != primitiveConditionType)
            {
                typeConverter = ECPropertyPane.GetTypeConverterInstance (property);
                if (null == typeConverter)
                    return null;
            }
            else
            {
                return null;
            }

            // Special case, handle points without making property descriptors
            if (primitiveConditionType.NativeCLRType != typeof (DPoint3d))
            {
                List<Attribute> attributeList = new List<Attribute>();
                Type typeConverterCore;
                Type uiTypeEditor;
                GetTypeConverterAndEditor (out typeConverterCore, out uiTypeEditor, property);
                ApplyTypeConverterAndEditor(attributeList, typeConverterCore, uiTypeEditor);

                // A null adapter and category are accepted here; the descriptor only serves to
                // reach the property and its single value.
                PrimitivePropertyDescriptor primitiveDescriptor = new PrimitivePropertyDescriptor(null, null,
                    property.Name, 0, propertyValue.Property, primitiveConditionType, false, attributeList.ToArray());
                primitiveDescriptor.AddObjectSet(new ObjectSetAccessor(objectSet, propertyValue.Instance.ClassDefinition, 0, propertyValue.AccessString));

                descr = primitiveDescriptor;
                descContext = new ECDummyContext (descr);
            }

            return typeConverter;
        }

        /// <summary>
        /// Formats one value as the grid would, without a grid: null values give an empty string,
        /// non-primitive values or values without a converter give StringValue, other primitives
        /// are converted through a temporary descriptor context, and points with a converter give
        /// an empty string.
        /// </summary>
        public static string GetDefaultDisplayString(IECPropertyValue propertyValue)
        {
            ECInstanceListSet objectSet = new ECInstanceListSet();
            IECProperty property = propertyValue.Property;
            PropertyDescriptor descr = null;
            ECInstanceList instanceList = new ECInstanceList();
            instanceList.Add(propertyValue.Instance);
            objectSet.Add(instanceList);

            // The temporary set is built before this check but only used on the converter path.
            if (propertyValue.IsNull)
            {
                return string.Empty;
            }

            IECPrimitiveType primitiveConditionType = propertyValue.Type as IECPrimitiveType;
            if (null == primitiveConditionType)
            {
                // Return the default
                return propertyValue.StringValue;
            }
            else
            {
                TypeConverter typeConverter = ECPropertyPane.GetTypeConverterInstance (property);
                if (null == typeConverter)
                {
                    return propertyValue.StringValue;   // Return the default
                }
                else
                {
                    // Special case, handle points without making property descriptors
                    if (primitiveConditionType.NativeCLRType != typeof (DPoint3d))
                    {
                        List<Attribute> attributeList = new List<Attribute>();
                        Type typeConverterCore;
                        Type uiTypeEditor;
                        GetTypeConverterAndEditor (out typeConverterCore, out uiTypeEditor, property);
                        ApplyTypeConverterAndEditor(attributeList, typeConverterCore, uiTypeEditor);

                        PrimitivePropertyDescriptor primitiveDescriptor = new PrimitivePropertyDescriptor (null, null, property.Name, 0,
                                                propertyValue.Property, primitiveConditionType, false, attributeList.ToArray());
                        primitiveDescriptor.AddObjectSet (new ObjectSetAccessor (objectSet, propertyValue.Instance.ClassDefinition, 0, propertyValue.AccessString));

                        descr = primitiveDescriptor;
                        ECDummyContext descContext = new ECDummyContext (descr);

                        return typeConverter.ConvertToString (descContext, propertyValue.NativeValue);
                    }
                }
            }

            // Return the default
            return "";
        }

        /*----------------------------------------------------------------------------------**//**
        // Given an instance list, add the member properties (skipping the dupliacted class
        // instances) to the specified CategoryTypeAdapter
        +---------------+---------------+---------------+---------------+---------------+------*/
        private void AddPropertiesInInstanceList (ECInstanceList instanceList, ECInstanceListSet objectSet, bool differingInstanceLists)
        {
            // Adds rows for each instance of one list. nPrevious counts earlier instances of the
            // same class, so in [A1, B1, A2] the instances get numbers 0, 0 and 1. When the groups
            // differ only the first instance of each class is added, with number 0; otherwise
            // every instance is added with its own number.
            foreach (IECInstance instance in instanceList)
            {
                int nPrevious = 0;
                foreach (IECInstance testInstance in instanceList)
                {
                    // The scan stops at the instance itself, so only instances before it are
                    // counted.
                    if (testInstance == instance)
                        break;
                        
                    if (instance.ClassDefinition == testInstance.ClassDefinition)
                        nPrevious++;
                }

                if (0 == nPrevious || false == differingInstanceLists)
                {
                    AddMemberProperties (instance, objectSet, nPrevious);
                }
            }
        }

        /*----------------------------------------------------------------------------------**//**
        // Group the instance lists by ClassDefinition, if there are multiple instances of the
        // same ECClass, add them to an instance list, in sorted order, consider the 'same' as
        // the same object graph
        +---------------+---------------+---------------+---------------+---------------+------*/
        private List<ECInstanceListSet> GroupInstanceLists()
        {
            // Sort the instance list
            IComparer<ECInstanceList> comparer = new InstanceListComparer();
            // After sorting, a new group starts whenever a list does not compare equal to the
            // first list of the current group; Compare(null, x) returns -1, so the first list
            // always opens a group. Example: if the sorted order is [A, B], [B, A], [A, C], the
            // first two share a group and [A, C] opens another, since C is missing from [A, B].
            m_instanceListSet.Sort (comparer);

            List<ECInstanceListSet> groupedInstanceListSets = new List<ECInstanceListSet>();
            ECInstanceList prevList = null;
            ECInstanceListSet current = null;
            foreach (ECInstanceList instanceList in m_instanceListSet)
            {
                if (0 != comparer.Compare (prevList, instanceList))
                {
                    groupedInstanceListSets.Add (current = new ECInstanceListSet());
                    prevList = instanceList;
                }
                
                current.Add (instanceList);
            }

            return groupedInstanceListSets;
        }

        /// <summary>
        /// Asks every category to drop rows that a later group cannot match and to add that group's
        /// accessors to the rows it can.
        /// </summary>
        private void EliminatePropertiesNotFound(ECInstanceList instanceList, ECInstanceListSet objectSet)
        {
            foreach (CategoryTypeAdapter categoryTypeAdapter in m_categories)
            {
                categoryTypeAdapter.EliminatePropertiesNotFound (instanceList, objectSet);
            }
        }

        /// <summary>
        /// Builds the categories once and returns the cached list afterwards; a null or empty set
        /// returns null and leaves nothing cached. The first group creates the rows and each later
        /// group only prunes them or adds its accessors, so a row survives only if every group has
        /// a matching value. Categories left without rows are dropped and the rest sorted with
        /// CategoryComparer.
        /// </summary>
        public IList GetTypeDescriptors()
        {
            if (null != m_categories)
                return m_categories;

            if (null == m_instanceListSet || 0 == m_instanceListSet.Count)
                return null;

            m_categories = new List<CategoryTypeAdapter>();

            List<ECInstanceListSet> instanceListSets = GroupInstanceLists();

            bool isFistList = true;
            // With more than one group only the first instance of each class is used, matching the
            // instance number 0 that later groups are attached with.
            bool eliminatePendingProperties = instanceListSets.Count > 1;
            foreach (ECInstanceListSet instanceListSet in instanceListSets)
            {
                // Only the first list of each group is searched; the other lists of the group are
                // reached through the group set stored in every accessor.
                ECInstanceList instanceList = instanceListSet[0];
                if (isFistList)
                {
                    AddPropertiesInInstanceList(instanceList, instanceListSet, eliminatePendingProperties);
                }
                else
                {
                    // Eliminate panes that wern't added for the first instance list
                    EliminatePropertiesNotFound(instanceList, instanceListSet);
                }
                isFistList = false;
            }

            //  appropriately bury categories that don't have non-null properties...
            List<CategoryTypeAdapter> newCategoryList = new List<CategoryTypeAdapter>();
            foreach (CategoryTypeAdapter cta in m_categories)
            {
                // FinishedCreating also fixes each category's final row collection, so it runs
                // exactly once per category here.
                if (cta.FinishedCreating(m_showNullProperties))
                {
                    newCategoryList.Add(cta);
                }
            }

            // Sort the list before returning it
            IComparer<CategoryTypeAdapter> comparer = new CategoryComparer();
            newCategoryList.Sort(comparer);
            m_categories = newCategoryList;

            return m_categories;
        }

        /// <summary>
        /// Drops the cached display values of every row so the next GetValue rereads the instances;
        /// it does nothing when no row has cached a value since the last clear.
        /// </summary>
        public void ClearCachedValues()
        {
            if (m_hasCachedValues)
            {
                foreach (CategoryTypeAdapter category in m_categories)
                    category.ClearCachedValues();
                m_hasCachedValues = false;
            }
        }

        /// <summary>
        /// Orders lists for grouping: by instance count first, then by whether every class in the
        /// first list also occurs in the second. Equal counts with shared classes compare as 0 and
        /// land in the same group.
        /// </summary>
        internal class InstanceListComparer : IComparer<ECInstanceList>
        {
            private bool ListContainsInstanceOfClass(ECInstanceList testList, IECClass classDefinition)
            {
                foreach (IECInstance testInstance in testList)
                {
                    if (testInstance.ClassDefinition == classDefinition)
                        return true;
                }

                return false;
            }

            public int Compare (ECInstanceList iList1, ECInstanceList iList2)
            {
                // A null first argument sorts first, even against another null; GroupInstanceLists
                // passes null as the previous list to open its first group.
                if (null == iList1)
                    return -1;

                if (null == iList2)
                    return 1;

                if (iList1.Count < iList2.Count)
                    return -1;

                if (iList1.Count > iList2.Count)
                    return 1;

                // Compare all the instances for the first list, if the second doesn't have the same number of instances of each class return -1
                // No need to do the opposite comparison because the counts mature the same amount so if one list contains an instance of the
                // same class as the other then each instance of the same class must be contained in the other
                foreach (IECInstance testInstance in iList1)
                {
                    // Example: [A, A, B] against [A, B, B] returns 0, since only the presence of
                    // each class is tested.
                    IECClass classDefinition = testInstance.ClassDefinition;
                    // Lists of equal size with a missing class are ordered by their hash codes, so
                    // adjacent ones fall into different groups.
                    if (false == ListContainsInstanceOfClass (iList2, classDefinition))
                        return (iList1.GetHashCode() < iList2.GetHashCode() ? -1 : 1);
                }

                return 0;
            }
        }

        /// <summary>
        /// Sorts categories by descending SortPriority, nulls first. Example: priorities 200 and
        /// 100 give 100 - 200 = -100, so the 200 category comes first.
        /// </summary>
        internal class CategoryComparer : IComparer<CategoryTypeAdapter>
        {
            public int Compare (CategoryTypeAdapter category1, CategoryTypeAdapter category2)
            {
                if (null == category1)
                    return -1;

                if (null == category2)
                    return 1;

                return category2.SortPriority - category1.SortPriority;
            }
        }
     
        /// <summary>
        /// Shared ICustomTypeDescriptor base for everything the grid expands: categories, structs,
        /// arrays and points. The grid asks it for rows through GetProperties; events, default
        /// members, converter and attributes are all empty.
        /// </summary>
        internal abstract class BaseTypeAdapter : ICustomTypeDescriptor
        {
            /// <summary>
            /// Null until a subclass builds it: struct, array and point adapters on their first
            /// GetProperties call, categories in FinishedCreating.
            /// </summary>
            protected internal PropertyDescriptorCollection m_propertyDescriptors;
            ECMultiInstancePropertyAdapter m_containingAdapter;

            public abstract PropertyDescriptorCollection GetProperties();

            internal BaseTypeAdapter (ECMultiInstancePropertyAdapter adapter)
            {
                m_containingAdapter = adapter;
            }

            /// <summary>
            /// Only rows already built are cleared; unexpanded struct and array adapters have
            /// nothing cached.
            /// </summary>
            internal void ClearCachedValues()
            {
                if (null != m_propertyDescriptors)
                {
                    foreach (BasePropertyDescriptor descriptor in m_propertyDescriptors)
                        descriptor.ClearCachedValues();
                }
            }
            
            /// <summary>
            /// Calling GetProperties here builds the member rows of struct and array adapters if
            /// they were not built yet; true as soon as one row has a non-null value.
            /// </summary>
            internal virtual bool HasNonNullValues
            {
                get
                {
                    PropertyDescriptorCollection propDescrs = GetProperties();
                    if (null != propDescrs)
                    {
                        foreach (BasePropertyDescriptor descriptor in propDescrs)
                            if (descriptor.HasNonNullValues)
                                return true;
                    }

                    return false;
                }
            }

            internal ECMultiInstancePropertyAdapter ContainingAdapter
            {
                get { return m_containingAdapter; }
            }

            internal virtual IECPropertyValue GetFirstPropertyValue()
            {
                return null;
            }

            // ICustomTypeDescriptor Members

            public AttributeCollection GetAttributes()
            {
                return new AttributeCollection(new Attribute[0]);
            }

            public string GetClassName()
            {
                return "ECObject";
            }

            public string GetComponentName()
            {
                return null;
            }

            public TypeConverter GetConverter()
            {
                return null;
            }

            public EventDescriptor GetDefaultEvent()
            {
                return null;
            }

            public PropertyDescriptor GetDefaultProperty()
            {
                return null;
            }

            public virtual object GetEditor(Type type)
            {
                return null;
            }

            public EventDescriptorCollection GetEvents()
            {
                return EventDescriptorCollection.Empty;
            }

            public EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                return EventDescriptorCollection.Empty;
            }

            /// <summary>
            /// Returning the adapter makes it the component passed to each row's GetValue and
            /// SetValue.
            /// </summary>
            public object GetPropertyOwner(PropertyDescriptor owner)
            {
                return this;
            }

            /// <summary>
            /// Attribute filters from the grid are ignored; the same collection is returned.
            /// </summary>
            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return GetProperties();
            }
        }

        /// <summary>
        /// One grid category. During building it collects rows in a working list, which pruning may
        /// leave with null slots; FinishedCreating sorts that list, applies the null rules and
        /// freezes the result into the collection the grid reads. It also orders its rows as an
        /// IComparer and supplies the category context menu.
        /// </summary>
        internal class CategoryTypeAdapter : BaseTypeAdapter, IECNamed, IComparer<BasePropertyDescriptor>, IContextMenuCollector, IDefaultExpand
        {
            private string m_name;
            private string m_displayLabel;
            private string m_description;

            private int m_sortPriority;
            private List<BasePropertyDescriptor> m_workingPropertyDescriptors;
            private bool m_defaultExpand;
            private PropertyGrid m_propertyGrid;

            internal CategoryTypeAdapter (ECMultiInstancePropertyAdapter adapter, string name, string displayLabel,
                                          string description, int sortPriority, bool defaultExpand) : base(adapter)
            {
                m_name = name;
                m_displayLabel = displayLabel;
                m_description = description;
                m_sortPriority = sortPriority;
                m_defaultExpand = defaultExpand;
            }

            public string Name
            {
                get { return m_name; }
                // Assignments are ignored; the name fixed at construction is what FindCategory and
                // the pruning pass match on.
                set { }
            }

            /// <summary>
            /// Falls back to the name when no label was given.
            /// </summary>
            public string DisplayLabel
            {
                get
                {
                    if (null != m_displayLabel)
                        return m_displayLabel;
                
                    return m_name;
                }
                set { m_displayLabel = value; }
            }

            public string Description
            {
                get { return m_description; }
                set { m_description = value; }
            }

            public bool DefaultExpand
            {
                get { return m_defaultExpand; }
            }

            public int SortPriority
            {
                get { return m_sortPriority; }
            }

            /// <summary>
            /// The working list is created with the first row, so a category that never receives a
            /// row keeps it null and FinishedCreating reports it empty.
            /// </summary>
            internal void AddProperty(BasePropertyDescriptor propertyDescriptor)
            {
                if (null == m_workingPropertyDescriptors)
                    m_workingPropertyDescriptors = new List<BasePropertyDescriptor>();

                m_workingPropertyDescriptors.Add(propertyDescriptor);
            }

            /// <summary>
            /// Requires the working list to exist, that is, at least one AddProperty since
            /// construction.
            /// </summary>
            internal void RemoveProperty(BasePropertyDescriptor propertyDescriptor)
            {
                m_workingPropertyDescriptors.Remove(propertyDescriptor);
            }

            /// <summary>
            /// Higher SortPriority comes first and null slots go last. Example: priorities 5 and 10
            /// return 10 - 5 = 5, so the row with 10 sorts ahead. List.Sort is not stable, so rows
            /// with equal priority may change order.
            /// </summary>
            public int Compare(BasePropertyDescriptor baseProp1, BasePropertyDescriptor baseProp2)
            {
                if (null == baseProp1)
                {
                    if (null == baseProp2)
                        return 0;

                    return 1;
                }

                if (null == baseProp2)
                    return -1;

                return baseProp2.SortPriority - baseProp1.SortPriority;
            }

            /// <summary>
            /// Matches each working row against one list of a later group by category name and row
            /// name. A row with no matching value, or whose value no longer fits its descriptor, is
            /// set to null in place so indices stay fixed; a match gets an accessor for the new
            /// group with instance number 0.
            /// </summary>
            internal void EliminatePropertiesNotFound(ECInstanceList instanceList, ECInstanceListSet objectSet)
            {
                string catgoryName = Name;
                List<BasePropertyDescriptor> workingList = m_workingPropertyDescriptors;
                if (null == workingList)
                    return;

                for (int ii = 0, etEn = workingList.Count; ii < etEn; ii++)
                {
                    BasePropertyDescriptor thisDescr = workingList[ii];
                    if (null != thisDescr)
                    {
                        // The row name is the display label it was created with, the same text
                        // FindPropertyInContainer compares to.
                        string propertyName = thisDescr.Name;
                        IECPropertyValue propertyValue = FindPropertyByCategoryAndName(instanceList, catgoryName, propertyName);
                        if (null == propertyValue)
                        {
                            workingList[ii] = null;
                        }
                        else
                        {
                            IECClass classDefinition = propertyValue.Instance.ClassDefinition;
                            string accessString = propertyValue.AccessString;

                            if (!thisDescr.MatchesProperty(propertyValue, objectSet, classDefinition, accessString))
                            {
                                workingList[ii] = null;
                            }
                            else
                            {
                                bool addObjectSet = true;
                                // An array value matched by a struct, point or primitive
                                // descriptor means the first group had it flattened, so the new
                                // group must also have exactly one member and is read through
                                // element [0].
                                if (propertyValue.IsArray &&
                                    (thisDescr is StructurePropertyDescriptor ||
                                     thisDescr is DPoint3dPropertyDescriptor ||
                                     thisDescr is PrimitivePropertyDescriptor))
                                {
                                    addObjectSet = CheckAndUpdateAccessStringForArrayValue(objectSet, propertyValue, ref accessString);
                                }

                                if (addObjectSet)
                                    thisDescr.AddObjectSet(new ObjectSetAccessor(objectSet, classDefinition, 0, accessString));
                                else
                                    workingList[ii] = null;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Accepts the new group only if every instance of the class there has an array with
            /// exactly one member and the same fixed-size flag, then points the access string at
            /// element 0. Example: 'Points' becomes 'Points[0]', while a string already ending in
            /// ']' is left as is.
            /// </summary>
            private static bool CheckAndUpdateAccessStringForArrayValue(ECInstanceListSet objectSet, IECPropertyValue arrayValue,
                                                                        ref string accessString)
            {
                int count = 1;
                bool isFixedSize = false;

                if (!ArrayCountsAndFixedSizeMatch(ref count, ref isFixedSize, objectSet, arrayValue.Instance.ClassDefinition, accessString))
                    return false;

                if (1 != count)
                    return false;

                if (!accessString.EndsWith ("]", StringComparison.OrdinalIgnoreCase))
                    accessString += "[0]";

                return true;
            }

            /// <summary>
            /// Freezes the category: sorts the working rows unless sorting is disabled, drops rows
            /// with any null value when the instance's class hides nulls, and keeps a row only when
            /// nulls are shown or it has a non-null value. Returns whether any row was kept; the
            /// working list is cleared, so a second call leaves the category empty.
            /// </summary>
            internal bool FinishedCreating(bool showNullProperties)
            {
                m_propertyDescriptors = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
                bool valueAdded = false;
                if (null != m_workingPropertyDescriptors)
                {
                    if (!ContainingAdapter.DisablePropertiesSorting)
                        m_workingPropertyDescriptors.Sort(this);

                    foreach (object wpd in m_workingPropertyDescriptors)
                    {
                        // Null slots left by pruning fail this cast and are skipped.
                        BasePropertyDescriptor bpd = wpd as BasePropertyDescriptor;
                        if (null != bpd)
                        {
                            IECPropertyValue iecPV = bpd.GetFirstPropertyValue();
                            IECInstance iecInstance = null;
                            if (null != iecPV)
                                iecInstance = iecPV.Instance;

                            if (null != iecInstance)
                            {
                                if (null == ContainingAdapter || false == ContainingAdapter.IgnoreShowNullsCustomAttribute)
                                {
                                    IECClass instanceClass = iecInstance.ClassDefinition;

                                    if (null != instanceClass && ECPropertyPane.GetDontShowNullProperties(instanceClass))
                                    {
                                        // if we're told NOT to show the null properties and this descriptor has null
                                        // values, skip it...
                                        if (bpd.HasNullValues)
                                            continue;
                                    }
                                }

                                // if the instance has an explicit 'ShowNullProperties' hint in the extended data, use that
                                if (!showNullProperties && iecInstance.ExtendedData.ContainsKey("ShowNullProperties"))
                                    showNullProperties = true;
                            }

                            // If the provider wants to show null properties or this descriptor has a non-null value, mark that there was at least one valid property...
                            if (showNullProperties || bpd.HasNonNullValues)
                            {
                                // Because showNullProperties is reassigned above, once one
                                // instance carries the ShowNullProperties hint every later row of
                                // this category is kept even when all its values are null.
                                m_propertyDescriptors.Add(bpd);
                                valueAdded = true;
                            }
                        }
                    }
                    m_workingPropertyDescriptors = null;
                }

                return valueAdded;
            }

            /// <summary>
            /// Null before FinishedCreating runs.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties()
            {
                return m_propertyDescriptors;
            }

            internal PropertyDescriptor FindWorkingProperty (string propertyName)
            {
                return null;
            }

            /// <summary>
            /// Category menu: off the grid no category name or adapter is passed to the providers;
            /// on the grid both are.
            /// </summary>
            public virtual void CollectMenuEntries(ContextMenuEntryArray menuItems, string controlType, bool isEditingValue, bool offGrid, object control)
            {
                ECMultiInstancePropertyAdapter adapter = ContainingAdapter;
                ECMenuProviderList menuProviderList = adapter.MenuProviderList;
                if (null != menuProviderList)
                {
                    foreach (IECContextMenuProvider provider in menuProviderList)
                    {
                        IECContextMenuEntry[] entries = provider.GetMenuItems(adapter.m_requestor, controlType, isEditingValue, offGrid ? null : Name, offGrid ? null : this, null, null, control, menuItems);
                        if (null != entries)
                        {
                            // Add array to the master array
                            menuItems.InsertRange(menuItems.Count, entries);
                        }
                    }
                }
            }

            /// <summary>
            /// Stored for the rows of this category, which report it as the grid currently editing
            /// them.
            /// </summary>
            internal PropertyGrid PropertyGrid
            {
                get { return m_propertyGrid; }
                set { m_propertyGrid = value; }
            }
		}

        /// <summary>
        /// Base of every grid row: stores category, type, read-only flag and sort priority, and
        /// defines what the building pass needs: MatchesProperty for pruning, AddObjectSet to
        /// attach groups, and the null tests used by FinishedCreating.
        /// </summary>
        internal abstract class BasePropertyDescriptor : ECEnumerablePropertyDescriptor, IContextMenuCollector
        {
            private CategoryTypeAdapter m_category;
            private Type m_type;
            private bool m_isReadOnly;
            private int m_sortPriority;
            private ECMultiInstancePropertyAdapter m_containingAdapter;

            internal abstract bool MatchesProperty(IECPropertyValue testProperty, ECInstanceListSet objectSet, IECClass classDefinition, string accessString);
            internal abstract void AddObjectSet(ObjectSetAccessor accessor);
            internal abstract void ClearCachedValues();

            internal abstract bool HasNonNullValues { get; }
            internal abstract bool HasNullValues { get; }

            /// <summary>
            /// Read-only can only be raised after construction, by UpdateReadOnlyForObjectSet.
            /// </summary>
            public BasePropertyDescriptor(ECMultiInstancePropertyAdapter containingAdapter, 
                                          CategoryTypeAdapter category, string propertyName, Attribute[] attributes, int sortPriority,
                                          Type type, bool isReadOnly) : base (propertyName, attributes)
            {
                m_containingAdapter = containingAdapter;
                m_category = category;
                m_type = type;
                m_isReadOnly = isReadOnly;
                m_sortPriority = sortPriority;

                // In selection mode all properties are shown read-only (only the name/value pair is displayed)
                if (null != containingAdapter && containingAdapter.SelectionMode)
                    m_isReadOnly = true;
            }

            internal ECMultiInstancePropertyAdapter ContainingAdapter
            {
                get { return m_containingAdapter; }
            }

            internal virtual IECPropertyValue GetFirstPropertyValue()
            {
                return null;
            }

            internal CategoryTypeAdapter CategoryAdapter
            {
                get { return m_category; }
            }

            internal int SortPriority
            {
                get { return m_sortPriority; }
            }

            public override Type ComponentType
            {
                get { return typeof(object); }
            }

            public override bool IsReadOnly
            {
                get { return m_isReadOnly; }
            }

            /// <summary>
            /// Raises read-only when the object set marks instances of the class read-only or a
            /// checked value is read-only. If the first instance's property is not
            /// ReadOnlyPerInstance, the check stops after that instance; otherwise every instance
            /// of the class is examined, whatever the accessor's instance number.
            /// </summary>
            internal void UpdateReadOnlyForObjectSet (ECInstanceListSet objectSet, IECClass classDefinition, string accessString)
            {
                if (!IsReadOnly)
                {
                    bool checkPerInstance = false;
                    if (objectSet.HasReadOnlyInstances (classDefinition))
                    {
                        m_isReadOnly = true;
                        return;
                    }

                    IECPropertyValue valAndProp;
                    foreach (ECInstanceList iList in objectSet)
                    {
                        foreach (IECInstance iInst in iList)
                        {
                            if (iInst.ClassDefinition != classDefinition)
                                continue;

                            // The indexer is used with the stored access string, so each instance
                            // of the class must yield a value for it.
                            valAndProp = iInst[accessString];
                            IECProperty ecProp = valAndProp.Property;
                            if (valAndProp.IsReadOnly)
                            {
                                m_isReadOnly = true;
                                return;
                            }
                            else if (!checkPerInstance)
                            {
                                if (!ecProp.ReadOnlyPerInstance)
                                    return;
                                else
                                    checkPerInstance = true;
                            }
                        }
                    }
                }
            }

            public override Type PropertyType
            {
                get { return m_type; }
            }

            public override bool CanResetValue(object component)
            {
                // This prohibits the pane from showing a small blue reset button to the left of the value
                return false;
            }

            /// <summary>
            /// Empty because CanResetValue always returns false.
            /// </summary>
            public override void ResetValue(object component)
            {
            }

            /// <summary>
            /// Returning true makes the grid show every value in bold, as a non-default value.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return true;
            }

            /// <summary>
            /// Passes the category name, the first instance's value and this descriptor to every
            /// provider, appending entries in provider order.
            /// </summary>
            void CollectMenuEntries(ContextMenuEntryArray menuItems, string controlType, bool isEditingValue, IECPropertyValue firstPropertyValue, ECEnumerablePropertyDescriptor propertyDescriptor, object control)
            {
                ECMultiInstancePropertyAdapter adapter = ContainingAdapter;
                ECMenuProviderList menuProviderList = adapter.MenuProviderList;
                if (null != menuProviderList)
                {
                    foreach (IECContextMenuProvider provider in menuProviderList)
                    {
                        IECContextMenuEntry[] entries = provider.GetMenuItems(adapter.m_requestor, controlType, isEditingValue, CategoryAdapter.Name, null, firstPropertyValue, propertyDescriptor, control, menuItems);
                        if (null != entries)
                        {
                            // Add array to the master array
                            menuItems.InsertRange(menuItems.Count, entries);
                        }
                    }
                }
            }

            /// <summary>
            /// Off the grid the category menu is used instead; on the grid the row's first value is
            /// looked up through the accessor list.
            /// </summary>
            public virtual void CollectMenuEntries(ContextMenuEntryArray menuItems, string controlType, bool isEditingValue, bool offGrid, object control)
            {
                if (offGrid)
                {
                    // Description, or something. This menu must be for the CategoryAdapter.
                    CategoryAdapter.CollectMenuEntries(menuItems, controlType, false, true, control);
                }
                else
                {
                    IECPropertyValue firstPropertyValue = null;
                    AccessorList accessorList = AccessorList;
                    if (null != accessorList)
                        firstPropertyValue = accessorList.GetFirstPropertyValue();
                    CollectMenuEntries(menuItems, controlType, isEditingValue, firstPropertyValue, this, control);
                }
            }

            /// <summary>
            /// The grid stored on this row's category.
            /// </summary>
            internal override PropertyGrid CurrentlyEditingPropertyGrid
            {
                get
                {
                    return CategoryAdapter.PropertyGrid;
                }
            }
        }

        /// <summary>
        /// Row whose value is a type adapter rather than an EC value: GetValue returns the adapter,
        /// the grid expands it through its converter and the adapter's ICustomTypeDescriptor, and
        /// SetValue does nothing because edits happen on the member rows.
        /// </summary>
        internal abstract class ComplexPropertyDescriptor : BasePropertyDescriptor, IExpandablePropertyDescriptor
        {
            private bool m_alwaysExpand;
            internal BaseTypeAdapter m_typeAdapter;

            public ComplexPropertyDescriptor(ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, 
                                             string propertyName, Attribute[] attributes, int sortPriority,
                                             bool readOnly, bool alwaysExpand, BaseTypeAdapter typeAdapter, 
                                             Type type) : base(adapter, category, propertyName, attributes, sortPriority, type, readOnly)
            {
                m_alwaysExpand = alwaysExpand;
                m_typeAdapter = typeAdapter;
            }

            public virtual bool AlwaysExpand
            {
                get { return m_alwaysExpand; }
            }

            public override object GetValue(object component)
            {
                return m_typeAdapter;
            }

            /// <summary>
            /// Accessors live in the type adapter so member rows can be derived from them; adapters
            /// that are not ComplexTypeAdapter give null here.
            /// </summary>
            internal override AccessorList AccessorList
            {
                get
                {
                    ComplexTypeAdapter compTypeAdapter = m_typeAdapter as ComplexTypeAdapter;
                    if (null != compTypeAdapter)
                        return compTypeAdapter.AccessorList;

                    return null;
                }

                set
                {
                    ComplexTypeAdapter compTypeAdapter = m_typeAdapter as ComplexTypeAdapter;
                    if (null != compTypeAdapter)
                        compTypeAdapter.AccessorList = value;
                }
            }

            public override void SetValue(object component, object value)
            {
                // This is a no-op.
            }

            internal override void ClearCachedValues()
            {
                m_typeAdapter.ClearCachedValues();
            }

            internal override bool HasNonNullValues
            {
                get
                {
                    return m_typeAdapter.HasNonNullValues;
                }
            }

            /// <summary>
            /// True only when no member row has a non-null value, so a struct with one null member
            /// among set ones counts as having no nulls.
            /// </summary>
            internal override bool HasNullValues
            {
                get
                {
                    return !m_typeAdapter.HasNonNullValues;
                }
            }

            internal override IECPropertyValue GetFirstPropertyValue()
            {
                return m_typeAdapter.GetFirstPropertyValue();
            }
        }

        /// <summary>
        /// Row for a struct value; the member rows come from its StructureTypeAdapter, and the real
        /// editor type is kept aside when the grid was given the read-only wrapper editor.
        /// </summary>
        internal class StructurePropertyDescriptor : ComplexPropertyDescriptor
        {
            private IECClass m_structType;
            /// <summary>
            /// Editor type received as uiTypeEditorCore; RealUITypeEditor creates it on demand.
            /// </summary>
            private Type m_realUITypeEditorType;
            private UITypeEditor m_realUITypeEditor;

            public StructurePropertyDescriptor(ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, 
                                               string propertyName,
                                               int sortPriority, bool readOnly, bool alwaysExpand, IECClass structType,
                                               StructureTypeAdapter structTypeAdapter, Attribute[] attributes,
                                               Type uiTypeEditorType)
                                              : base (adapter, category, propertyName, attributes, sortPriority, readOnly, alwaysExpand,
                                                      structTypeAdapter, structTypeAdapter.GetType())
            {
                m_structType = structType;
                m_realUITypeEditor = null;
                m_realUITypeEditorType = uiTypeEditorType;
            }

            /// <summary>
            /// Matches the same struct class by reference, or an array of that class, which is how
            /// a flattened one-member array from the first group is recognised.
            /// </summary>
            internal override bool MatchesProperty(IECPropertyValue testProperty, ECInstanceListSet objectSet, IECClass classDefinition, string accessString)
            {
                if (!testProperty.IsStruct)
                    return testProperty.IsArray && ((IECArrayType) testProperty.Type).ElementType as IECClass == m_structType;

                return (testProperty.Type as IECClass == m_structType);
            }

            internal override void AddObjectSet(ObjectSetAccessor accessor)
            {
                ((StructureTypeAdapter) m_typeAdapter).AddObjectSet(accessor);
            }

            /// <summary>
            /// Creates the editor once through its public parameterless constructor; if creation
            /// throws, the exception is caught, null is returned and the next access tries again.
            /// </summary>
            internal UITypeEditor RealUITypeEditor
            {
                get
                {
                    if (null == m_realUITypeEditor && null != m_realUITypeEditorType)
                    {
                        try
                        {
                            m_realUITypeEditor = m_realUITypeEditorType.InvokeMember (null, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public, null, null, null) as UITypeEditor;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    return m_realUITypeEditor;
                }
            }
        }

        /// <summary>
        /// Adapter that owns the accessors of a struct or array row and hands derived accessors to
        /// its member rows.
        /// </summary>
        internal abstract class ComplexTypeAdapter : BaseTypeAdapter
        {
            private CategoryTypeAdapter m_categoryTypeAdapter;
            protected AccessorList m_accessorList;

            internal ComplexTypeAdapter (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter categoryTypeAdapter) : base(adapter)
            {
                m_categoryTypeAdapter = categoryTypeAdapter;
                m_accessorList = null;
            }

            internal CategoryTypeAdapter CategoryAdapter
            {
                get { return m_categoryTypeAdapter; }
            }

            internal virtual AccessorList AccessorList
            {
                get { return m_accessorList; }
                set { m_accessorList = value; }
            }

            /// <summary>
            /// The first instance's value of this struct or array, used by menus and by the
            /// formatting converter.
            /// </summary>
            internal override IECPropertyValue GetFirstPropertyValue()
            {
                AccessorList accessorList = AccessorList;

                if (null == accessorList)
                    return null;

                return accessorList.GetFirstPropertyValue();
            }
		}

        /// <summary>
        /// Expands a struct value: member rows are built once, on the first GetProperties, from the
        /// struct class's properties and the accessors of the struct row.
        /// </summary>
        internal class StructureTypeAdapter : ComplexTypeAdapter
        {
            private IECClass m_structDefinition;
            bool m_isReadOnly;
            private bool m_has2DData;

            internal StructureTypeAdapter (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter categoryTypeAdapter,
                                           IECClass structDefinition, bool isReadOnly, bool has2DData) : base(adapter, categoryTypeAdapter)
            {
                m_structDefinition = structDefinition;
                m_propertyDescriptors = null;
                m_isReadOnly = isReadOnly;
                m_has2DData = has2DData;
            }

            /// <summary>
            /// Each parent accessor gets a member accessor, so the member row reads the same
            /// instances with the member name appended. Example: parent 'Placement' and member
            /// 'Origin' read 'Placement.Origin'.
            /// </summary>
            private void CopyAccessorsForSubmember(BasePropertyDescriptor propDescr, string propertyName)
            {
                foreach (ObjectSetAccessor accessor in m_accessorList)
                {
                    propDescr.AddObjectSet (new StructMemberObjectSetAccessor(accessor, propertyName));
                }
            }

            /// <summary>
            /// Like ArrayCountsAndFixedSizeMatch, but for an array member of this struct: the
            /// access string is the accessor's string plus the array name, and in each list only
            /// instances of the class from the accessor's instance number on are checked. Example:
            /// with instance number 1 in [A0, B, A1], A0 is skipped and A1 is checked.
            /// </summary>
            private bool AllArrayCountsAndFixedSizeMatch (out int count, out bool isFixedSize, string arrayName)
            {
                count = -1;
                isFixedSize = true;
                foreach (ObjectSetAccessor accessor in m_accessorList)
                {
                    foreach (ECInstanceList instanceList in accessor.ObjectSet)
                    {
                        int instanceNumber = 0;
                        foreach (IECInstance containerInstance in instanceList)
                        {
                            if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                            {
                                // This counter pattern, repeated in the methods below, skips the
                                // first InstanceNumber instances of the class in each list; once
                                // the counter reaches the accessor's number it stops advancing.
                                if (instanceNumber != accessor.InstanceNumber)
                                {
                                    instanceNumber++;
                                    continue;
                                }

                                string preAccessString = string.Format("{0}.{1}", accessor.AccessString, arrayName);
                                IECArrayValue arrayValue = containerInstance[preAccessString] as IECArrayValue;
                                if (null != arrayValue)
                                {
                                    if (count < 0)
                                    {
                                        count = arrayValue.Count;
                                        isFixedSize = arrayValue.IsFixedSize;
                                    }
                                    else if (count != arrayValue.Count || isFixedSize != arrayValue.IsFixedSize)
                                    {
                                        return false;
                                    }
                                }
                                else
                                    return false;
                            }
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Members are added in the struct class's property order with priority 0. Hidden
            /// members are skipped, filters see the first instance's member value, nested structs
            /// and arrays get their own adapters, and arrays whose counts differ across instances
            /// are left out. Afterwards members with only null values are dropped when nulls are
            /// not shown or the struct class hides them.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties()
            {
                if (null == m_propertyDescriptors)
                {
                    m_propertyDescriptors = new PropertyDescriptorCollection (new PropertyDescriptor[0]);

                    CategoryTypeAdapter categoryAdapter = CategoryAdapter;
                    string categoryName = categoryAdapter.Name;
                    ECMultiInstancePropertyAdapter adapter = ContainingAdapter;

                    foreach (IECProperty property in m_structDefinition)
                    {
                        string displayLabel = property.DisplayLabel;
                        List<Attribute> attributeList = new List<Attribute> ();
                        bool isReadOnly = m_isReadOnly;

                        attributeList.Add(RefreshPropertiesAttribute.Default);

                        if (ContainingAdapter.CheckHideProperty (property))
                            continue;

                        // Needs at least one accessor; when no instance of the class is found the
                        // filters are skipped for this member.
                        IECPropertyValue origPropValue = GetFirstPropertyValueForMember (property);
                        if (null != origPropValue)
                        {
                            PresentationFilterReturnValue retVal = ContainingAdapter.FilterProperty(origPropValue, categoryName);
                            if (PresentationFilterReturnValue.DontShow == retVal)
                                continue;

                            if (PresentationFilterReturnValue.ShowReadOnly == retVal)
                                isReadOnly = true;
                        }

                        if (null != property.Description)
                        {
                            attributeList.Add(new DescriptionAttribute(property.Description));
                        }

                        if (null != (property.Type as IECClass)) // if we don't have/want a native value through type converter, we need to provide our own via a TypeAdapter (and we need to register it with our container categoryTypeAdapter)...
                        {
                            Type uiTypeEditorCore = null;
                            bool alwaysExpand = ECPropertyPane.GetAlwaysExpand (property);

                            Type typeConverter;
                            Type uiTypeEditor;

                            ECMultiInstancePropertyAdapter.GetTypeConverterAndEditor(out typeConverter, out uiTypeEditor, property);
                            if (null == typeConverter)
                            {
                                typeConverter = ContainingAdapter.CheckHideMembers(property) ? typeof (NoNameConverter) : typeof (NoNameExpandableObjectConverter);
                            }

                            // Transform the editor for read-only attribute only after we have a good chance to add custom attributes
                            if (isReadOnly && null != uiTypeEditor)
                            {
                                uiTypeEditorCore = uiTypeEditor;
                                uiTypeEditor = typeof (ReadOnlyStructUITypeEditor);
                            }

                            ApplyTypeConverterAndEditor (attributeList, typeConverter, uiTypeEditor);
                            attributeList.Add(new TypeConverterAttribute(typeConverter));

                            // The nested adapter receives its accessors through the nested
                            // descriptor via CopyAccessorsForSubmember.
                            StructureTypeAdapter structTypeAdapter = new StructureTypeAdapter (adapter, categoryAdapter, (IECClass) (property.Type), isReadOnly, m_has2DData);

                            StructurePropertyDescriptor structDescriptor = new StructurePropertyDescriptor (adapter, categoryAdapter, displayLabel, 0, isReadOnly,
                                                                                                            alwaysExpand, (IECClass) property.Type, structTypeAdapter,
                                                                                                            attributeList.ToArray(), uiTypeEditorCore);
                            CopyAccessorsForSubmember(structDescriptor, property.Name);
                            AddProperty(structDescriptor);
                        }
                        else if (null != property.Type as IECArrayType)
                        {
                            int memberCount = -1;
                            bool countFixedSize = false;

                            // A member array whose instances disagree on count or fixed size gets
                            // no row.
                            if (AllArrayCountsAndFixedSizeMatch (out memberCount, out countFixedSize, property.Name))
                            {
                                bool alwaysExpandMembers;
                                bool alwaysExpand = CheckAlwaysExpand(out alwaysExpandMembers, property);
                                bool memberNameFromValue = ECPropertyPane.GetMemberNameFromValue(property);

                                Type typeConverter;
                                Type uiTypeEditor;
                                Type memberTypeConverter;
                                Type memberUITypeEditor;
                                bool oneElementAsArray, showEmptyArray;
                                bool hideMembersOfArrayMembers;

                                ECPropertyPane.GetArrayBehavior(out oneElementAsArray, out showEmptyArray, property);
                                bool hideMembers = ContainingAdapter.CheckHideMembers (out hideMembersOfArrayMembers, property);

                                ECMultiInstancePropertyAdapter.GetTypeConverterAndEditor (out typeConverter, out uiTypeEditor, 
                                                    out memberTypeConverter, out memberUITypeEditor, property);

                                if (null == typeConverter)
                                {
                                    typeConverter = hideMembers ? typeof (NoNameConverter) : typeof (NoNameExpandableObjectConverter);
                                }

                                ApplyTypeConverterAndEditor (attributeList, typeConverter, uiTypeEditor);
                                attributeList.Add(new TypeConverterAttribute(typeConverter));
						
                                ArrayTypeAdapter arrayTypeAdapter = new ArrayTypeAdapter(adapter, categoryAdapter, displayLabel, property, ((IECArrayType) property.Type).ElementType, isReadOnly,
                                                                                         alwaysExpandMembers, hideMembersOfArrayMembers, memberTypeConverter, memberUITypeEditor,
                                                                                         memberCount, countFixedSize, showEmptyArray, m_has2DData, memberNameFromValue);

                                ArrayPropertyDescriptor arrayDescriptor = new ArrayPropertyDescriptor(adapter, categoryAdapter, displayLabel, 0, alwaysExpand, arrayTypeAdapter, attributeList.ToArray());
                                CopyAccessorsForSubmember(arrayDescriptor, property.Name);
                                AddProperty(arrayDescriptor);
                            }
                        }
                        else if (null != property.Type as IECPrimitiveType)
                        {
                            // Primitive members also take the read-only flag of the member
                            // property definition.
                            isReadOnly = isReadOnly || property.IsReadOnly;
                            IECPrimitiveType primitiveConditionType = property.Type as IECPrimitiveType;
                            if (primitiveConditionType.NativeCLRType == typeof(DPoint3d))
                            {
                                bool alwaysExpand = ECPropertyPane.GetAlwaysExpand (property);

                                attributeList.Add(new TypeConverterAttribute(m_has2DData ? typeof(DPoint2dExpandableObjectConverter) : typeof(DPoint3dExpandableObjectConverter)));

                                DPoint3dTypeAdapter pointTypeAdapter = new DPoint3dTypeAdapter (adapter, categoryAdapter, property, isReadOnly);
                                DPoint3dPropertyDescriptor pointDescriptor = new DPoint3dPropertyDescriptor (adapter, categoryAdapter, displayLabel,
                                                                                                             0, isReadOnly, alwaysExpand, pointTypeAdapter,
                                                                                                             attributeList.ToArray());

                                CopyAccessorsForSubmember (pointDescriptor, property.Name);

                                AddProperty(pointDescriptor);
                            }
                            else
                            {
                                Type typeConverter;
                                Type uiTypeEditor;

                                ECMultiInstancePropertyAdapter.GetTypeConverterAndEditor (out typeConverter, out uiTypeEditor, property);

                                ApplyTypeConverterAndEditor (attributeList, typeConverter, uiTypeEditor);

                                PrimitivePropertyDescriptor primitiveDescriptor = new PrimitivePropertyDescriptor(adapter, categoryAdapter, displayLabel, 0, 
                                                                                                                  property, primitiveConditionType, isReadOnly, attributeList.ToArray());

                                CopyAccessorsForSubmember(primitiveDescriptor, property.Name);

                                AddProperty(primitiveDescriptor);
                            }
                        }
                    }

                    if (false == adapter.IgnoreShowNullsCustomAttribute) {
                        // when nulls are not to be shown, drop the members that have only null values
                        if (!adapter.ShowNullProperties || ECPropertyPane.GetDontShowNullProperties(m_structDefinition))
                        {
                            // Pruning uses HasNonNullValues, which for nested struct and array
                            // rows builds their own members first.
                            PropertyDescriptorCollection realPropertyDescriptors = new PropertyDescriptorCollection (new PropertyDescriptor[0]);
                            foreach (object pd in m_propertyDescriptors)
                            {
                                BasePropertyDescriptor bpd = pd as BasePropertyDescriptor;
                                if (null != bpd && bpd.HasNonNullValues) 
                                {
                                    realPropertyDescriptors.Add (bpd);
                                }
                            }
                            m_propertyDescriptors = realPropertyDescriptors;
                        }
                    }
                }

                return m_propertyDescriptors;
            }

            /// <summary>
            /// Each group attached by building or pruning adds one accessor; all of them are copied
            /// to member rows on the first GetProperties, so they must be added before the row is
            /// expanded.
            /// </summary>
            internal void AddObjectSet(ObjectSetAccessor accessor)
            {
                if (null == m_accessorList)
                    m_accessorList = new AccessorList();

                m_accessorList.Add(accessor);
            }

            private void AddProperty (PropertyDescriptor propertyDescriptor)
            {
                m_propertyDescriptors.Add (propertyDescriptor);
            }

            /// <summary>
            /// Reads the member from the first instance of the accessor's class in the first list
            /// of the first accessor's set, whatever the instance number. Example: accessor
            /// 'Placement' and member 'Origin' read 'Placement.Origin'.
            /// </summary>
            private IECPropertyValue GetFirstPropertyValueForMember (IECProperty property)
            {
                ObjectSetAccessor nextAccessor = m_accessorList[0];
                string memberAccessString = string.Format ("{0}.{1}", nextAccessor.AccessString, property.Name);
                foreach (IECInstance containerInstance in nextAccessor.ObjectSet[0])
                {
                    if (containerInstance.ClassDefinition == nextAccessor.ClassDefinition)
                    {
                        return containerInstance.GetPropertyValue (memberAccessString);
                    }
                }

                return null;
            }
		}

        /// <summary>
        /// Row for an array shown as a unit; it passes false for read-only, so editing rules live
        /// on the member rows.
        /// </summary>
        internal class ArrayPropertyDescriptor : ComplexPropertyDescriptor
        {
            public ArrayPropertyDescriptor (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, string propertyName,
                                            int sortPriority, bool alwaysExpand, ArrayTypeAdapter arrayTypeAdapter,
                                            Attribute[] attributes)
                                            : base (adapter, category, propertyName, attributes, sortPriority, false, alwaysExpand,
                                                    arrayTypeAdapter, arrayTypeAdapter.GetType())
            {
            }

            /// <summary>
            /// Only array values can match; the adapter then checks element type and counts for the
            /// new group.
            /// </summary>
            internal override bool MatchesProperty(IECPropertyValue testProperty, ECInstanceListSet objectSet, IECClass classDefinition, string accessString)
            {
                IECArrayValue testArray = testProperty as IECArrayValue;
                if (null == testArray)
                    return false;

                ArrayTypeAdapter arrayTypeAdapter = (ArrayTypeAdapter) m_typeAdapter;
                return arrayTypeAdapter.ArrayMatches (testArray, objectSet, classDefinition, accessString);
            }

            internal override void AddObjectSet(ObjectSetAccessor accessor)
            {
                ((ArrayTypeAdapter) m_typeAdapter).AddObjectSet(accessor);
            }
		}

        /// <summary>
        /// Expands an array: member rows are built once for indices 0 up to the member count minus
        /// one, and AddArrayMember and RemoveArrayMember change the instances and the rows
        /// together.
        /// </summary>
        internal class ArrayTypeAdapter : ComplexTypeAdapter
        {
            private IECType m_elementType;
            private string m_arrayName;
            private IECProperty m_arrayProperty;
            /// <summary>
            /// Number of member rows to build; ArrayMatches overwrites it with the count found in
            /// each new group.
            /// </summary>
            private int m_memberCount;
            private bool m_isReadOnly;
            private bool m_isFixedSize;
            private bool m_expandMembers;	// for struct types
            bool m_hideMembersOfArrayMembers;
            /// <summary>
            /// When true the row counts as non-null even with no members, so empty arrays survive
            /// null pruning.
            /// </summary>
            private bool m_showWhenNoMembers;
            Type m_memberTypeConverter;
            Type m_memberUITypeEditor;
            private bool m_has2DData;
            private bool m_memberNameFromValue;


            internal ArrayTypeAdapter (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter categoryTypeAdapter,
                                       string arrayName, IECProperty arrayProperty, IECType elementType,
                                       bool isReadOnly, bool expandMembers, bool hideMembersOfArrayMembers, 
                                       Type memberTypeConverter, Type memberUITypeEditor,
                                       int memberCount, bool isFixedSize, bool showWhenNoMembers, bool has2DData,
                                       bool memberNameExtractedFromValue) : base (adapter, categoryTypeAdapter)
            {
                m_elementType = elementType;
                m_arrayName = arrayName;
                m_expandMembers = expandMembers;
                m_hideMembersOfArrayMembers = hideMembersOfArrayMembers;
                m_memberTypeConverter = memberTypeConverter;
                m_memberUITypeEditor = memberUITypeEditor;
                m_memberCount = memberCount;
                m_isReadOnly = isReadOnly;
                m_isFixedSize = isFixedSize;
                m_showWhenNoMembers = showWhenNoMembers;
                m_arrayProperty = arrayProperty;
                m_propertyDescriptors = null;
                m_has2DData = has2DData;
                m_memberNameFromValue = memberNameExtractedFromValue;
            }

            /// <summary>
            /// Each parent accessor gets a member accessor for the index; -1, used for the
            /// whole-array label, maps to element 0.
            /// </summary>
            private void CopyAccessorsForSubmember(BasePropertyDescriptor propDescr, int arrayIndex)
            {
                foreach (ObjectSetAccessor accessor in m_accessorList)
                {
                    propDescr.AddObjectSet (new ArrayMemberObjectSetAccessor(accessor, (arrayIndex < 0 ? 0 : arrayIndex)));
                }
            }

            /// <summary>
            /// Builds the row for member iMember: the value is filtered, then a struct, point or
            /// primitive descriptor is made with the member converter and editor and given
            /// accessors for the index. Returns null when a filter hides it, for arrays of arrays,
            /// and for other element types.
            /// </summary>
            internal PropertyDescriptor GetPropertyDescriptor (IECPropertyValue propertyValue, int iMember)
            {
                CategoryTypeAdapter categoryAdapter = CategoryAdapter;
                string categoryName = categoryAdapter.Name;
                ECMultiInstancePropertyAdapter adapter = ContainingAdapter;

                // if we don't have a member name, extract it from the value...
                string displayLabel = GetArrayMemberName(propertyValue, iMember);

                bool isReadOnly = m_isReadOnly;
                List<Attribute> attributeList = new List<Attribute>();
                if (null != propertyValue)
                {
                    PresentationFilterReturnValue retVal = ContainingAdapter.FilterProperty(propertyValue, categoryName);
                    if (PresentationFilterReturnValue.DontShow == retVal)
                        return null;

                    if (PresentationFilterReturnValue.ShowReadOnly == retVal)
                        isReadOnly = true;
                }

                attributeList.Add(RefreshPropertiesAttribute.Default);

                if (null != m_memberUITypeEditor)
                    attributeList.Add(new EditorAttribute(m_memberUITypeEditor, typeof(UITypeEditor)));

                // Struct members expand through a nested StructureTypeAdapter; the array
                // property's AlwaysExpand decides the member rows' default expansion.
                if (m_elementType is IECClass)
                {
                    bool alwaysExpand = ECPropertyPane.GetAlwaysExpand (m_arrayProperty);

                    Type typeConverter = m_memberTypeConverter;
                    if (null == typeConverter)
                        typeConverter = m_hideMembersOfArrayMembers ? typeof(NoNameConverter) : typeof(NoNameExpandableObjectConverter);

                    attributeList.Add(new TypeConverterAttribute(typeConverter));

                    StructureTypeAdapter structTypeAdapter = new StructureTypeAdapter (adapter, categoryAdapter, (IECClass) m_elementType,
                                                                                       isReadOnly, m_has2DData);

                    StructurePropertyDescriptor descr = new StructurePropertyDescriptor (adapter, categoryAdapter, displayLabel, 0, isReadOnly,
                                                                                         m_expandMembers, (IECClass) m_elementType, structTypeAdapter,
                                                                                         attributeList.ToArray(), null);
                    CopyAccessorsForSubmember(descr, iMember);

                    return descr;
                }
                else if (!(m_elementType is IECArrayType))	// arrays of arrays are not supported
                {
                    IECPrimitiveType primType = m_elementType as IECPrimitiveType;
                    if (primType != null)
                    {
                        if (null != m_memberTypeConverter)
                            attributeList.Add(new TypeConverterAttribute(m_memberTypeConverter));

                        // Point members share the array property and the member expand flag.
                        if (primType.NativeCLRType == typeof(DPoint3d))
                        {
                            attributeList.Add(new TypeConverterAttribute(m_has2DData ? typeof(DPoint2dExpandableObjectConverter) : typeof(DPoint3dExpandableObjectConverter)));

                            DPoint3dTypeAdapter pointTypeAdapter = new DPoint3dTypeAdapter (adapter, categoryAdapter, m_arrayProperty, isReadOnly);
							DPoint3dPropertyDescriptor pointDescriptor = new DPoint3dPropertyDescriptor (adapter, categoryAdapter, displayLabel, 0,
                                                                                                         isReadOnly, m_expandMembers, pointTypeAdapter,
                                                                                                         attributeList.ToArray());
                            CopyAccessorsForSubmember (pointDescriptor, iMember);

                            return pointDescriptor;
                        }
                        else
                        {
                            ECMultiInstancePropertyAdapter.ApplyTypeConverterAndEditor (attributeList, m_memberTypeConverter, m_memberUITypeEditor);

                            PrimitivePropertyDescriptor descr = new PrimitivePropertyDescriptor(adapter, categoryAdapter, displayLabel, 0, m_arrayProperty,
                                                                                                primType, isReadOnly, attributeList.ToArray());
                            CopyAccessorsForSubmember(descr, iMember);

                            return descr;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Label of a member row. Example for array 'Tags': index -1 gives 'Tags'; index 3
            /// gives 'Tags[3]'; with member names from values and string members, a value
            /// 'Width:10' gives 'Width', while a value without a colon falls back to 'Tags[3]'.
            /// </summary>
            private string GetArrayMemberName (IECPropertyValue memberPropertyValue, int iMember)
            {
                if (-1 == iMember)
                {
                    return string.Format (CultureInfo.InvariantCulture, "{0}", m_arrayName);
                }
                
                if (m_memberNameFromValue)
                {
                    IECPrimitiveType memberPrimitive = m_elementType as IECPrimitiveType;
                    if (null != memberPrimitive && typeof (string) == memberPrimitive.NativeCLRType)
                    {
                        string memberString = memberPropertyValue.StringValue;
                        if (null != memberString)
                        {
                            int colon = memberString.IndexOf(':', 0);   // If we find a ':', use the first part of the string as the member name
                            if (-1 != colon)    
                                return memberString.Substring(0, colon);
                        }
                    }
                }

                return string.Format (CultureInfo.InvariantCulture, "{0}[{1}]", m_arrayName, iMember);
            }

            /// <summary>
            /// Member values come from the first list; a filtered member leaves no row, so row
            /// positions can differ from array indices.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties()
            {
                if (null == m_propertyDescriptors)
                {
                    m_propertyDescriptors = new PropertyDescriptorCollection (new PropertyDescriptor[0]);
                    for (int ii = 0; ii < m_memberCount; ii++)
                    {
                        IECPropertyValue memberPropertyValue = GetFirstPropertyValueForIndex (ii);
                        PropertyDescriptor descriptor = GetPropertyDescriptor (memberPropertyValue, ii);
                        if (null != descriptor)
                            AddProperty(descriptor);
                    }
                }

                return m_propertyDescriptors;
            }

            /// <summary>
            /// One accessor per attached group; member rows copy all of them when built.
            /// </summary>
            internal void AddObjectSet(ObjectSetAccessor accessor)
            {
                if (null == m_accessorList)
                    m_accessorList = new AccessorList();

                m_accessorList.Add(accessor);
            }

            private void AddProperty(PropertyDescriptor propertyDescriptor)
            {
                m_propertyDescriptors.Add(propertyDescriptor);
            }

            /// <summary>
            /// Element types must be the same object; counts are then checked across the new group
            /// and, as a side effect, the stored count and fixed-size flag take that group's
            /// values.
            /// </summary>
            internal bool ArrayMatches (IECArrayValue arrayValue, ECInstanceListSet objectSet, IECClass classDefinition, string accessString)
            {
                IECArrayType arrayType = (IECArrayType) arrayValue.Type;
                if (m_elementType != arrayType.ElementType)
                    return false;

                return ArrayCountsAndFixedSizeMatch(ref m_memberCount, ref m_isFixedSize, objectSet, classDefinition, accessString);
            }

            /// <summary>
            /// Otherwise true only when a built member row has a non-null value; reading this
            /// builds the member rows.
            /// </summary>
            internal override bool HasNonNullValues
            {
                get
                {
                    return m_showWhenNoMembers || base.HasNonNullValues;
                }
            }

            /// <summary>
            /// No editor for the array row itself.
            /// </summary>
            public override object GetEditor(Type type)
            {
                return null;
            }

            internal int MemberCount
            {
                get { return m_memberCount; }
            }

            internal bool IsFixedSize
            {
                get { return m_isFixedSize; }
            }

            /// <summary>
            /// Adds the element at the current count to each list's matching instance, then adds
            /// the row and raises the count once.
            /// </summary>
            internal void AddArrayMember()
            {
                // Walks each list's instance at the accessor's instance number and reads index
                // m_memberCount, one past the last shown member; only the first value obtained is
                // used to build the new row.
                IECPropertyValue memberPropertyValue = null;
                foreach (ObjectSetAccessor accessor in m_accessorList)
                {
                    foreach (ECInstanceList instanceList in accessor.ObjectSet)
                    {
                        int instanceNumber = 0;
                        foreach (IECInstance containerInstance in instanceList)
                        {
                            if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                            {
                                if (instanceNumber != accessor.InstanceNumber)
                                {
                                    instanceNumber++;
                                    continue;
                                }
                                
                                IECArrayValue arrayValue = containerInstance[accessor.GetAccessString(-1)] as IECArrayValue;
                                if (null != arrayValue)
                                {
                                    Console.WriteLine ("Adding Array Member {0}", m_memberCount);
                                    IECPropertyValue addedValue = arrayValue[m_memberCount];
                                    if (null == memberPropertyValue)
                                        memberPropertyValue = addedValue;
                                    // Stops after the matching instance of the current list and
                                    // moves on to the next list.
                                    break;
                                }
                            }
                        }
                    }
                }

                // When no list produced a value, the count and rows stay as they were.
                if (null != memberPropertyValue)
                {
                    // The new row gets index m_memberCount before the increment, so with 2 members
                    // it is labelled with index 2.
                    AddProperty (GetPropertyDescriptor (memberPropertyValue, m_memberCount));
                    m_memberCount++;
                    ClearCachedValues();
                }
            }

            /// <summary>
            /// Removes the element at index for each list's matching instance, then removes the
            /// row and lowers the count once.
            /// </summary>
            internal void RemoveArrayMember (int index)
            {
                // Removes element index from each list's matching instance; the row collection is
                // updated once, after all lists, and must already have been built by
                // GetProperties.
                bool removed = false;
                foreach (ObjectSetAccessor accessor in m_accessorList)
                {
                    foreach (ECInstanceList instanceList in accessor.ObjectSet)
                    {
                        int instanceNumber = 0;
                        foreach (IECInstance containerInstance in instanceList)
                        {
                            if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                            {
                                if (instanceNumber != accessor.InstanceNumber)
                                {
                                    instanceNumber++;
                                    continue;
                                }

                                IECArrayValue arrayValue = containerInstance[accessor.GetAccessString(-1)] as IECArrayValue;
                                if (null != arrayValue)
                                {
                                    Console.WriteLine ("Removing Array Member {0}", index);
                                    arrayValue.RemoveAt (index);
                                    removed = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (removed)
                {
                    m_propertyDescriptors.RemoveAt (index);
                    m_memberCount--;
                    ClearCachedValues();
                }
            }

            /// <summary>
            /// The access string is the accessor's string plus the index, read from the first
            /// instance of the class in the first list. Example: 'Points' and index 2 read
            /// 'Points[2]'.
            /// </summary>
            private IECPropertyValue GetFirstPropertyValueForIndex (int index)
            {
                ObjectSetAccessor nextAccessor = m_accessorList[0];
                string memberAccessString = string.Format ("{0}[{1}]", nextAccessor.AccessString, index);
                foreach (IECInstance containerInstance in nextAccessor.ObjectSet[0])
                {
                    if (containerInstance.ClassDefinition == nextAccessor.ClassDefinition)
                    {
                        return containerInstance.GetPropertyValue (memberAccessString);
                    }
                }

                return null;
            }
		}

        /// <summary>
        /// Point row: unlike struct and array rows it keeps the accessors itself, and its
        /// DPoint3dTypeAdapter builds coordinate rows that read through this descriptor's list.
        /// </summary>
        internal class DPoint3dPropertyDescriptor : ComplexPropertyDescriptor
        {
            /// <summary>
            /// Shared with the coordinate rows, which read and write it through the point adapter.
            /// </summary>
            internal AccessorList m_accessorList;

            public DPoint3dPropertyDescriptor (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, string propertyName,
                                               int sortPriority, bool readOnly, bool alwaysExpand, DPoint3dTypeAdapter typeAdapter,
                                               Attribute[] attributes)
                                               : base (adapter, category, propertyName, attributes, sortPriority, readOnly, alwaysExpand,
                                                       typeAdapter, typeAdapter.GetType())
            {
                m_typeAdapter = typeAdapter;
                // The back-link lets the adapter and its coordinate rows reach these accessors; it
                // must be in place before the adapter's GetProperties runs.
                typeAdapter.m_pointPropertyDescriptor = this;
            }

            /// <summary>
            /// Matches a DPoint3d primitive, or an array of DPoint3d, which covers a flattened
            /// one-member point array.
            /// </summary>
            internal override bool MatchesProperty(IECPropertyValue testProperty, ECInstanceListSet objectSet, IECClass classDefinition, string accessString)
            {
                if (!testProperty.IsPrimitive)
                {
                    if (testProperty.IsArray)
                    {
                        IECPrimitiveType et = ((IECArrayType) testProperty.Type).ElementType as IECPrimitiveType;
                        if (null != et && et.NativeCLRType == typeof(DPoint3d))
                            return true;

                        return false;
                    }

                    return false;
                }

                return ((IECPrimitiveType) (testProperty.Type)).NativeCLRType == typeof(DPoint3d);
            }

            internal override void AddObjectSet(ObjectSetAccessor accessor)
            {
                if (null == m_accessorList)
                    m_accessorList = new AccessorList();

                m_accessorList.Add (accessor);
                // Each new group can make the row read-only, and the coordinate rows follow this
                // flag.
                UpdateReadOnlyForObjectSet (accessor.ObjectSet, accessor.ClassDefinition, accessor.AccessString);
            }

            internal override AccessorList AccessorList
            {
                get
                {
                    return m_accessorList;
                }
            }

            internal override IECPropertyValue GetFirstPropertyValue()
            {
                AccessorList accessorList = AccessorList;

                if (null == accessorList)
                    return null;

                return accessorList.GetFirstPropertyValue();
            }
            
            internal override void ClearCachedValues()
            {
                m_typeAdapter.ClearCachedValues();
            }
		}

        /// <summary>
        /// Base for leaf rows showing a single value: it stores the accessors, reports whether the
        /// last read found differing values, and offers the value as a drag source.
        /// </summary>
        internal abstract class ValuePropertyDescriptor : BasePropertyDescriptor, IDragSourcePropertyDescriptor, IDropTargetPropertyDescriptor
        {
            private AccessorList m_accessorList;

            internal ValuePropertyDescriptor (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, string propertyName, 
                                              Attribute[] attributes, int sortPriority, Type type, bool isReadOnly)
                : base (adapter, category, propertyName, attributes, sortPriority, type, isReadOnly)
            {
                m_accessorList = null;
            }

            internal override AccessorList AccessorList
            {
                get
                {
                    return m_accessorList;
                }
                set
                {
                    m_accessorList = value;
                }
            }

            internal override IECPropertyValue GetFirstPropertyValue()
            {
                AccessorList accessorList = AccessorList;

                if (null == accessorList)
                    return null;

                return accessorList.GetFirstPropertyValue();
            }

            /// <summary>
            /// Set by GetValue; true until the first read and after any read that found differing
            /// values.
            /// </summary>
            internal abstract bool IsVaried { get; }

            /// <summary>
            /// A drag is offered only for a value that does not vary, when a moniker provider is
            /// set, the row has a first value, and the provider returns a moniker for the
            /// instance's reference object. The data object carries ECObjectsDragDropData with
            /// moniker, schema, class and access string, and the provider may add its own formats;
            /// if AddFormat throws, no drag is offered.
            /// </summary>
            public virtual bool IsDragSource(out object data, string controlType)
            {
                data = null;
                if (IsVaried)
                    return false;

                ECMultiInstancePropertyAdapter adapter = ContainingAdapter;
                IECDragDropMonikerProvider provider = adapter.DragDropMonikerProvider;
                if (null == provider)
                    return false;
                
                ECMultiInstancePropertyAdapter.AccessorList accessorList = AccessorList;
                if (null == accessorList)
                    return false;

                IECPropertyValue propertyValue = accessorList.GetFirstPropertyValue();
                if (null == propertyValue)
                    return false;

                IECInstance instance = propertyValue.Instance;

                // Get the moniker
                string moniker = provider.GetMoniker(instance.ReferenceObject);
                if (null == moniker)
                    return false;

                // Get EC3 "enabler", name of the EC3 schema
                IECNamed enabler = instance.Enabler;
                // An instance without an enabler gets an empty schema name.
                string schemaName = null == enabler ? "" : enabler.Name;

                // Get the ECClass name
                string className = instance.ClassDefinition.Name;
                
                // Get the AccessString
                string accessString = propertyValue.AccessString;

                DataObject storeData = new DataObject();
                storeData.SetData(new ECObjectsDragDropData(moniker, schemaName, className, accessString));
                try
                {
                    provider.AddFormat(storeData, instance.ReferenceObject, moniker, schemaName, className, accessString, propertyValue);
                }
                catch
                {
                    return false;
                }

                data = storeData;
                return true;
            }

            public bool DraggingOver(IDataObject dataObject)
            {
                dataObject.GetDataPresent(typeof (ECObjectsDragDropData));
                return false;
            }

            public bool Dropped(IDataObject dataObject)
            {
                if (dataObject.GetDataPresent(typeof (ECObjectsDragDropData)))
                {
                    ECObjectsDragDropData dragData = dataObject.GetData(typeof (ECObjectsDragDropData)) as ECObjectsDragDropData;
                    if (null != dragData)
                    {
                        Console.WriteLine ("Dropped valid data: {0}:{1}.{2}.{3}", dragData.Moniker, dragData.Enabler, dragData.ClassName, dragData.AccessString);
                        return true;
                    }
                }
                
                return false;
            }
        }

        /// <summary>
        /// One coordinate row of a point; componentIndex 0, 1 or 2 picks x, y or z, and every read
        /// and write goes through the accessors of the owning point descriptor.
        /// </summary>
        internal class DPoint3dComponentDescriptor : ValuePropertyDescriptor
        {
            int m_componentIndex;
            object m_cachedValue;
            DPoint3dTypeAdapter m_pointAdapter;
            bool m_varies;

            internal DPoint3dComponentDescriptor (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, DPoint3dTypeAdapter pointAdapter,
                                                  string componentName, int componentIndex, bool isReadOnly, Attribute[] attrArray)
                                                  : base (adapter, category, componentName, attrArray, 0, typeof(double), isReadOnly)
            {
                m_componentIndex = componentIndex;
                m_cachedValue = null;
                m_pointAdapter = pointAdapter;
                m_varies = true;
            }

            internal override AccessorList AccessorList
            {
                get { return m_pointAdapter.m_pointPropertyDescriptor.m_accessorList; }
                set { m_pointAdapter.m_pointPropertyDescriptor.m_accessorList = value; }
            }

			internal override bool MatchesProperty(IECPropertyValue testProperty, ECInstanceListSet objectSet, IECClass classDefinition, string accessString)
			{
				return false;
			}

            /// <summary>
            /// Two modes. When the component implements IFromArray, the value at that array index
            /// is read fresh and never cached; otherwise a cached value is returned if present.
            /// Values are compared with DoublesEqual and the first difference returns the 'Varies'
            /// text. Example without IFromArray: x values 5.0, 5.0, 6.0 across three lists cache
            /// 5.0 after the first, keep it after the second, and become 'Varies' at the third.
            /// </summary>
            public override object GetValue(object component)
            {
                ECMultiInstancePropertyAdapter.IFromArray fromArray = component as ECMultiInstancePropertyAdapter.IFromArray;
                int arrayIndex = -1;
                bool useFirstPropertyValue = false;
                object value = null;
                object firstValue = null;
                if (null != fromArray)
                {
                    useFirstPropertyValue = true;
                    arrayIndex = fromArray.ArrayIndex;
                }
                else if (null != m_cachedValue)
                {
                    return m_cachedValue;
                }

                // We'll update this later if the member varies...
                m_varies = false;

                foreach (ObjectSetAccessor accessor in m_pointAdapter.m_pointPropertyDescriptor.m_accessorList)
                {
                    foreach (ECInstanceList instanceList in accessor.ObjectSet)
                    {
                        int instanceNumber = 0;
                        foreach (IECInstance containerInstance in instanceList)
                        {
                            if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                            {
                                if (instanceNumber != accessor.InstanceNumber)
                                {
                                    instanceNumber++;
                                    continue;
                                }

                                // One value per list: the instance at the accessor's instance
                                // number, read with the array index when one was given.
                                IECPropertyValue propertyValue = containerInstance[accessor.GetAccessString(arrayIndex)];
                                if (null == propertyValue || propertyValue.IsNull)
                                {
                                    value = null;
                                }
                                else
                                {
                                    value = propertyValue.NativeValue;
                                    // A non-null value here must hold a DPoint3d; its coordinate
                                    // is boxed as a double.
                                    DPoint3d structValue = (DPoint3d) propertyValue.NativeValue;

                                    switch (m_componentIndex)
                                    {
                                    case 0:
                                        value = structValue.x;
                                        break;
                                    case 1:
                                        value = structValue.y;
                                        break;
                                    case 2:
                                        value = structValue.z;
                                        break;
                                    default:
                                        break;
                                    }
                                }

                                if (useFirstPropertyValue)
                                {
                                    // A null first value does not stick: the next list's value
                                    // takes its place. Example: null then 3.0 gives 3.0, while 1.0
                                    // then null gives 'Varies'.
                                    if (null == firstValue)
                                    {
                                        firstValue = value;
                                        break;
                                    }

                                    if (null != value && DoublesEqual((double) firstValue, (double) value))
                                        break;

                                    m_varies = true;

                                    return ContainingAdapter.m_variesString;
                                }
                                else if (null == m_cachedValue)
                                {
                                    // Caching also sets the adapter's CachedValues flag so
                                    // ClearCachedValues knows to clear this row.
                                    m_cachedValue = value;
                                    ContainingAdapter.CachedValues = true;
                                    break;
                                }
                                
                                if (null != value && DoublesEqual((double)m_cachedValue, (double)value))
                                    break;

                                // The 'Varies' text itself is cached, so later reads return it
                                // until ClearCachedValues or SetValue runs.
                                m_cachedValue = ContainingAdapter.m_variesString;
                                ContainingAdapter.CachedValues = true;
                                m_varies = true;
                                return m_cachedValue;
                            }
                        }
                    }
                }

                if (useFirstPropertyValue)
                    return firstValue;

                // All-null results leave the cache empty, so they are recomputed on the next read.
                return m_cachedValue;
            }

            /// <summary>
            /// Writes one coordinate into the point at the accessor's instance of every list,
            /// keeping the other two coordinates; a null point starts from a zero-initialised
            /// DPoint3d. value must be a boxed double. The cache is cleared first, and the before
            /// and after change events surround all the writes.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                ECMultiInstancePropertyAdapter.IFromArray fromArray = component as ECMultiInstancePropertyAdapter.IFromArray;
                int arrayIndex = -1;
                if (null != fromArray)
                {
                    arrayIndex = fromArray.ArrayIndex;
                }

                m_cachedValue = null;
                ContainingAdapter.OnMultiInstanceBeforeChange(this);
                foreach (ObjectSetAccessor accessor in m_pointAdapter.m_pointPropertyDescriptor.m_accessorList)
                {
                    foreach (ECInstanceList instanceList in accessor.ObjectSet)
                    {
                        int instanceNumber = 0;
                        foreach (IECInstance containerInstance in instanceList)
                        {
                            if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                            {
                                if (instanceNumber != accessor.InstanceNumber)
                                {
                                    instanceNumber++;
                                    continue;
                                }
                                
                                string accessString = accessor.GetAccessString(arrayIndex);
                                IECPropertyValue propertyValue = containerInstance[accessString];
                                DPoint3d structValue = new DPoint3d();
                                if (!propertyValue.IsNull)
                                {
                                    structValue = (DPoint3d) propertyValue.NativeValue;
                                }

                                switch (m_componentIndex)
                                {
                                    case 0:
                                        structValue.x = (double) value;
                                        break;
                                    case 1:
                                        structValue.y = (double) value;
                                        break;
                                    case 2:
                                        structValue.z = (double) value;
                                        break;
                                }

                                propertyValue.NativeValue = structValue;
                                break;
                            }
                        }
                    }
                }
                ContainingAdapter.OnMultiInstanceAfterChange(this);
            }

            /// <summary>
            /// Follows the owning point row, so all coordinates share its read-only state.
            /// </summary>
            public override bool IsReadOnly
            {
                get { return m_pointAdapter.m_pointPropertyDescriptor.IsReadOnly; }
            }

            internal override bool IsVaried
            {
                get { return m_varies; }
            }

            internal override void AddObjectSet(ObjectSetAccessor accessor)
            {
                // The accessors are held by the point property descriptor
            }

            internal int ComponentIndex
            {
                get { return m_componentIndex; }
            }

            internal override void ClearCachedValues()
            {
                m_cachedValue = null;
            }

            /// <summary>
            /// True when any checked instance has a non-null point; the whole point value is
            /// tested, not this coordinate.
            /// </summary>
            internal override bool HasNonNullValues
            {
                get
                {
                    foreach (ObjectSetAccessor accessor in AccessorList)
                    {
                        foreach (ECInstanceList instanceList in accessor.ObjectSet)
                        {
                            int instanceNumber = 0;
                            foreach (IECInstance containerInstance in instanceList)
                            {
                                if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                                {
                                    if (instanceNumber != accessor.InstanceNumber)
                                    {
                                        instanceNumber++;
                                        continue;
                                    }

                                    IECPropertyValue propertyValue = containerInstance[accessor.GetAccessString(-1)];
                                    if (!propertyValue.IsNull)
                                        return true;
                                }
                            }
                        }
                    }
                
                    return false;
                }
            }

            /// <summary>
            /// True when any checked instance has a null point.
            /// </summary>
            internal override bool HasNullValues
            {
                get
                {
                    foreach (ObjectSetAccessor accessor in AccessorList)
                    {
                        foreach (ECInstanceList instanceList in accessor.ObjectSet)
                        {
                            int instanceNumber = 0;
                            foreach (IECInstance containerInstance in instanceList)
                            {
                                if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                                {
                                    if (instanceNumber != accessor.InstanceNumber)
                                    {
                                        instanceNumber++;
                                        continue;
                                    }

                                    IECPropertyValue propertyValue = containerInstance[accessor.GetAccessString(-1)];
                                    if (propertyValue.IsNull)
                                        return true;
                                }
                            }
                        }
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Type adapter behind a point row; it builds the coordinate rows on first use and needs
        /// the point descriptor link set by DPoint3dPropertyDescriptor.
        /// </summary>
        internal class DPoint3dTypeAdapter : BaseTypeAdapter
        {
            internal DPoint3dPropertyDescriptor m_pointPropertyDescriptor;
            CategoryTypeAdapter m_categoryAdapter;
            IECProperty m_property;
            bool m_isReadOnly;

            internal DPoint3dTypeAdapter (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, IECProperty property, bool isReadOnly) : base(adapter)
            {
                m_categoryAdapter = category;
                m_property = property;
                m_isReadOnly = isReadOnly;
            }

            /// <summary>
            /// Builds up to three coordinate rows in the order given by PointComponentDisplayOrder,
            /// or x, y, z when it is null. Z is skipped when the property ignores Z, each
            /// coordinate can be filtered separately, and labels come from PointComponentLabels or
            /// the x, y, z names. Example: order {1, 0, 2} with IgnoreZ gives rows y then x.
            /// Without a first value it returns null, builds nothing and tries again next call.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties()
            {
                if (null == m_propertyDescriptors)
                {
                    IECPropertyValue pointPropertyValue = m_pointPropertyDescriptor.GetFirstPropertyValue();
                    if (null == pointPropertyValue)
                        return null;
                    bool ignoreZ = ECPropertyPane.GetIgnoreZ(pointPropertyValue.Property);
                    int[] componentOrder = ECPropertyPane.PointComponentDisplayOrder;
                    string[] componentLabels = ECPropertyPane.PointComponentLabels;
                    for (int ii = 0; ii < 3; ii++)
                    {
                        int jj = (null != componentOrder ? componentOrder[ii] : ii);
                        if (2 == jj && ignoreZ)
                            continue;
                        PresentationFilterReturnValue retVal = FilterSubProperty(pointPropertyValue, jj);
                        bool isReadOnly = m_isReadOnly;
                        if (PresentationFilterReturnValue.DontShow == retVal)
                            continue;

                        if (PresentationFilterReturnValue.ShowReadOnly == retVal)
                            isReadOnly = true;
                        
                        List<Attribute> attributeList = new List<Attribute>();
                        attributeList.Add(RefreshPropertiesAttribute.Default);

                        Type typeConverter;
                        Type uiTypeEditor;
                        Type memberTypeConverter;
                        Type memberUITypeEditor;
                        // For a point array the member converter is used for the coordinates; for
                        // a single point, the property's converter.
                        ECMultiInstancePropertyAdapter.GetTypeConverterAndEditor (out typeConverter, out uiTypeEditor, out memberTypeConverter, out memberUITypeEditor, m_property);
                        ECMultiInstancePropertyAdapter.ApplyTypeConverterAndEditor (attributeList, null != memberTypeConverter ? memberTypeConverter : typeConverter, memberUITypeEditor);

                        Attribute[] attrArray = attributeList.ToArray();

                        AddProperty (new DPoint3dComponentDescriptor (ContainingAdapter, m_categoryAdapter, this, null == componentLabels ? s_names[jj] : componentLabels[jj], jj, isReadOnly, attrArray));
                    }
                }

                return m_propertyDescriptors;
            }

            /// <summary>
            /// Filters one coordinate through its sub-value named x, y or z; a value that is not a
            /// primitive struct value gets NoEffect.
            /// </summary>
            private PresentationFilterReturnValue FilterSubProperty(IECPropertyValue pointPropVal, int index)
            {
                IECPrimitiveStructValue structValue = null;
                if (null == (structValue = pointPropVal as IECPrimitiveStructValue))
                    return PresentationFilterReturnValue.NoEffect;

                IECPropertyValue subPropertyValue = structValue[s_names[index]];
                return ContainingAdapter.FilterProperty (subPropertyValue, m_categoryAdapter.Name);
            }

            private void AddProperty (PropertyDescriptor propertyDescriptor)
            {
                if (null == m_propertyDescriptors)
                    m_propertyDescriptors = new PropertyDescriptorCollection (new PropertyDescriptor[0]);
                m_propertyDescriptors.Add (propertyDescriptor);
            }

            /// <summary>
            /// Sub-value names for filtering and the default coordinate labels, indexed by
            /// component number.
            /// </summary>
            private static string[] s_names = { "x", "y", "z" };
		}

        /// <summary>
        /// Row for a primitive value other than a point; it reads and writes the value at its
        /// access string in the chosen instance of every list.
        /// </summary>
        internal class PrimitivePropertyDescriptor : ValuePropertyDescriptor 
        {
            private IECProperty m_property;
            /// <summary>
            /// Last display value read without IFromArray: the common value or the 'Varies' text;
            /// null means nothing cached.
            /// </summary>
            private object m_cachedValue;
            private bool m_varies;

            public PrimitivePropertyDescriptor (ECMultiInstancePropertyAdapter adapter, CategoryTypeAdapter category, string propertyName,
                                                int sortPriority, IECProperty property, IECPrimitiveType propertyType, bool isReadOnly, Attribute[] attributes) :
                                                base (adapter, category, propertyName, attributes, sortPriority, propertyType.NativeCLRType, isReadOnly)
            {
                m_property = property;
                m_cachedValue = null;
                m_varies = true;
            }

            internal override void AddObjectSet(ObjectSetAccessor accessor)
            {
                if (null == AccessorList)
                    AccessorList = new AccessorList();

                AccessorList.Add (accessor);
                UpdateReadOnlyForObjectSet (accessor.ObjectSet, accessor.ClassDefinition, accessor.AccessString);
            }

            /// <summary>
            /// Matches the same CLR type, or an array whose element CLR type equals this row's
            /// property type, or its element type when this row's property is itself an array, as
            /// for flattened and member rows.
            /// </summary>
            internal override bool MatchesProperty(IECPropertyValue testProperty, ECInstanceListSet objectSet, IECClass classDefinition, string accessString)
            {
                if (!testProperty.IsPrimitive)
                {
                    if (testProperty.IsArray)
                    {
                        IECPrimitiveType testElementType = ((IECArrayType) testProperty.Type).ElementType as IECPrimitiveType;
                        IECPrimitiveType property = m_property.Type as IECPrimitiveType;
                        if (null == property)
                        {
                            IECArrayType ta = m_property.Type as IECArrayType;
                            if (null != ta)
                                property = ta.ElementType as IECPrimitiveType;
                        }

                        if (null != testElementType && null != property && testElementType.NativeCLRType == property.NativeCLRType)
                            return true;
                        return false;
                    }

                    return false;
                }

                return ((IECPrimitiveType) (testProperty.Type)).NativeCLRType == ((IECPrimitiveType) (m_property.Type)).NativeCLRType;
            }

            public IECProperty ECProperty
            {
                get { return m_property; }
            }

            /// <summary>
            /// Like the coordinate read, but any value type is compared with ValuesEqual and null
            /// counts as a value of its own: firstChecked remembers a null first value, so a mix of
            /// null and non-null shows 'Varies' in either order. Example: 3 and 3 give 3; 2.0 and
            /// 2.0000000000001 give 2.0; null and 5 give 'Varies'; null and null give null.
            /// </summary>
            public override object GetValue(object component)
            {
                ECMultiInstancePropertyAdapter.IFromArray fromArray = component as ECMultiInstancePropertyAdapter.IFromArray;
                int arrayIndex = -1;
                bool useFirstPropertyValue = false;
                object value = null;
                object firstValue = null;
                bool firstChecked = false;
                if (null != fromArray)
                {
                    useFirstPropertyValue = true;
                    arrayIndex = fromArray.ArrayIndex;
                }
                else if (null != m_cachedValue)
                {
                    return m_cachedValue;
                }

                // We'll update this later if the member varies...
                m_varies = false;

                foreach (ObjectSetAccessor accessor in AccessorList)
                {
                    foreach (ECInstanceList instanceList in accessor.ObjectSet)
                    {
                        int instanceNumber = 0;
                        foreach (IECInstance containerInstance in instanceList)
                        {
                            if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                            {
                                if (instanceNumber != accessor.InstanceNumber)
                                {
                                    instanceNumber++;
                                    continue;
                                }

                                // A null result is treated the same as a null value.
                                IECPropertyValue propertyValue = containerInstance.FindPropertyValue(accessor.GetAccessString(arrayIndex), false, false, false);
                                if (null == propertyValue || propertyValue.IsNull)
                                {
                                    value = null;
                                }
                                else
                                {
                                    value = propertyValue.NativeValue;
                                }

                                if (useFirstPropertyValue)
                                {
                                    if (null == firstValue && !firstChecked)
                                    {
                                        firstValue = value;
                                        firstChecked = null == firstValue;
                                        break;
                                    }

                                    if ((null != firstValue || null == value) && (null == firstValue || ValuesEqual (firstValue, value)))
                                        break;

                                    m_varies = true;

                                    return ContainingAdapter.m_variesString;
                                }
                                else if (null == m_cachedValue && !firstChecked)
                                {
                                    m_cachedValue = value;
                                    firstChecked = null == m_cachedValue;
                                    ContainingAdapter.CachedValues = true;
                                    break;
                                }
                                
                                if ((null != m_cachedValue || null == value) && (null == m_cachedValue || ValuesEqual(m_cachedValue, value)))
                                    break;

                                m_cachedValue = ContainingAdapter.m_variesString;
                                m_varies = true;
                                ContainingAdapter.CachedValues = true;
                                return m_cachedValue;
                            }
                        }
                    }
                }

                if (useFirstPropertyValue)
                    return firstValue;

                return m_cachedValue;
            }

            /// <summary>
            /// Writes the value into the accessor's instance of every list between the before and
            /// after change events, then signals the grid through OnValueChanged. String input is
            /// converted first for bool, for int with StandardValues, and for other non-string
            /// types; a null value writes nothing.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                ECMultiInstancePropertyAdapter.IFromArray fromArray = component as ECMultiInstancePropertyAdapter.IFromArray;
                int arrayIndex = -1;
                if (null != fromArray)
                {
                    arrayIndex = fromArray.ArrayIndex;
                }

                m_cachedValue = null;
                ContainingAdapter.OnMultiInstanceBeforeChange(this);
                foreach (ObjectSetAccessor accessor in AccessorList)
                {
                    foreach (ECInstanceList instanceList in accessor.ObjectSet)
                    {
                        int instanceNumber = 0;
                        foreach (IECInstance containerInstance in instanceList)
                        {
                            if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                            {
                                if (instanceNumber != accessor.InstanceNumber)
                                {
                                    instanceNumber++;
                                    continue;
                                }

                                string accessString = accessor.GetAccessString(arrayIndex);
                                // GetPropertyValue is tried first and the indexer second; a list
                                // whose instance yields neither is skipped.
                                IECPropertyValue propertyValue = containerInstance.GetPropertyValue(accessString);
                                if (null == propertyValue)
                                    propertyValue = containerInstance[accessString];
                                if (null == propertyValue)
                                    break;

                                // For string types that have an enumeration of choices, exchange the value.  This allows an IECProperty handler to be the one that
                                // sets the value, and not the CA itself
                                string strValue = value as string;
                                if (null != strValue)
                                {
                                    IECPrimitiveType primitiveType = propertyValue.Type as IECPrimitiveType;
                                    if (null != primitiveType)
                                    {
                                        // Booleans match the BooleanDisplay TrueString, or the
                                        // localized 'True' without the attribute; any other text
                                        // becomes false. Example: with TrueString 'Yes', 'Yes'
                                        // gives true and 'No' gives false.
                                        if (primitiveType.NativeCLRType == typeof(bool))
                                        {
                                            IECInstance booleanDisplay = propertyValue.Property.GetCustomAttributes("BooleanDisplay");
                                            if (null != booleanDisplay)
                                            {
                                                value = strValue.Equals(booleanDisplay["TrueString"].StringValue);
                                            }
                                            else
                                            {
                                                value = strValue.Equals(ECObjects.GetLocalizedString("True"));
                                            }
                                        }
                                        else if (primitiveType.NativeCLRType == typeof(int))
                                        {
                                            // An int with StandardValues maps the chosen display
                                            // string back to its Value entry; without a match the
                                            // value stays as entered.
                                            IECInstance standardValues = propertyValue.Property.GetCustomAttributes("StandardValues");
                                            if (null != standardValues)
                                            {
					                            IECArrayValue valueMap = standardValues["ValueMap"] as IECArrayValue;
					                            if (null != valueMap) 
					                            {
                                                    int memberCount = valueMap.Count;
						                            for (int ii = 0; ii < memberCount; ii++) 
						                            {
						                                IECStructValue valueElement = (IECStructValue)(valueMap[ii]);
						                                if (null != valueElement) 
						                                {
                                                            IECPropertyValue dispStr = valueElement["DisplayString"];
                                                            if ((null != dispStr) && dispStr.StringValue == strValue)
                                                            {
                                                                value = valueElement["Value"].IntValue;
                                                                break;
                                                            }
                                                        }
                                                    }
						                        }
                                            }
                                        }
                                        else if (primitiveType.NativeCLRType != typeof(string))
                                        {
                                            // Other non-string types go through the row's
                                            // converter when it can parse strings.
                                            if (null != this.Converter && this.Converter.CanConvertFrom(typeof(string)))
                                                value = this.Converter.ConvertFromString(strValue);
                                        }
                                    }

                                }

                                // Standard value members chosen from a list are written as their
                                // underlying value.
                                ECStandardValueMember standardMember = value as ECStandardValueMember;
                                if (null != standardMember)
                                {
                                    propertyValue.NativeValue = standardMember.Value;
                                }
                                else if (null != value)
                                {
                                        propertyValue.NativeValue = value;
                                }
                                // Only the instance at the accessor's instance number is written
                                // in each list.
                                break;
                            }
                        }
                    }
                }
                ContainingAdapter.OnMultiInstanceAfterChange(this);
                OnValueChanged(this, null);
            }

            internal override void ClearCachedValues()
            {
                m_cachedValue = null;
            }

            /// <summary>
            /// True when any instance of the class from the accessor's instance number on has a
            /// non-null value; the access string is read without an array index.
            /// </summary>
            internal override bool HasNonNullValues
            {
                get
                {
                    foreach (ObjectSetAccessor accessor in AccessorList)
                    {
                        foreach (ECInstanceList instanceList in accessor.ObjectSet)
                        {
                            int instanceNumber = 0;
                            foreach (IECInstance containerInstance in instanceList)
                            {
                                if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                                {
                                    if (instanceNumber != accessor.InstanceNumber)
                                    {
                                        instanceNumber++;
                                        continue;
                                    }

                                    IECPropertyValue propertyValue = containerInstance[accessor.GetAccessString(-1)];
                                    if (!propertyValue.IsNull)
                                        return true;
                                }
                            }
                        }
                    }
                
                    return false;
                }
            }

            /// <summary>
            /// True when any such instance has a null value; FinishedCreating uses it to drop rows
            /// when the class hides nulls.
            /// </summary>
            internal override bool HasNullValues
            {
                get
                {
                    foreach (ObjectSetAccessor accessor in AccessorList)
                    {
                        foreach (ECInstanceList instanceList in accessor.ObjectSet)
                        {
                            int instanceNumber = 0;
                            foreach (IECInstance containerInstance in instanceList)
                            {
                                if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                                {
                                    if (instanceNumber != accessor.InstanceNumber)
                                    {
                                        instanceNumber++;
                                        continue;
                                    }

                                    IECPropertyValue propertyValue = containerInstance[accessor.GetAccessString(-1)];
                                    if (propertyValue.IsNull)
                                        return true;
                                }
                            }
                        }
                    }
                
                    return false;
                }
            }

            internal override bool IsVaried
            {
                get { return m_varies; }
            }
        }

        /// <summary>
        /// Locates one value in every list of a group: the class, the position among that class's
        /// instances within each list, and the access string.
        /// </summary>
        internal class ObjectSetAccessor
        {
            private ECInstanceListSet m_objectSet;
            private IECClass m_classDefinition;
            private int m_instanceNumber; // index for multiple instances of the same class in an instance list
            private string m_accessString;

            internal ObjectSetAccessor (ECInstanceListSet objectSet, IECClass classDefinition, int instanceNumber, string accessString)
            {
                m_objectSet = objectSet;
                m_classDefinition = classDefinition;
                m_instanceNumber = instanceNumber;
                m_accessString = accessString;
            }
            
            internal virtual string AccessString
            {
                get { return m_accessString; }
            }

            internal virtual IECClass ClassDefinition
            {
                get { return m_classDefinition; }
            }

            internal virtual ECInstanceListSet ObjectSet
            {
                get { return m_objectSet; }
            }

            internal virtual int InstanceNumber
            {
                get { return m_instanceNumber; }
            }

            /// <summary>
            /// A plain accessor has no array part, so the index is ignored.
            /// </summary>
            internal virtual string GetAccessString (int arrayIndex)
            {
                return m_accessString;
            }
        }

        /// <summary>
        /// Accessor for one element of an array row, derived from the array's accessor. Example:
        /// parent 'Points' and member 2 give 'Points[2]'; GetAccessString(5) gives 'Points[5]', and
        /// a negative index keeps 2.
        /// </summary>
        internal class ArrayMemberObjectSetAccessor : ObjectSetAccessor
        {
            private ObjectSetAccessor m_parent;
            int m_memberIndex;

            /// <summary>
            /// The base fields stay null; every property is forwarded to the parent.
            /// </summary>
            internal ArrayMemberObjectSetAccessor (ObjectSetAccessor parent, int memberIndex) : base (null, null, 0, null)
            {
                m_memberIndex = memberIndex;
                m_parent = parent;
            }
            
            internal override string AccessString
            {
                get { return string.Format ("{0}[{1}]", m_parent.AccessString, m_memberIndex); }
            }

            internal override IECClass ClassDefinition
            {
                get { return m_parent.ClassDefinition; }
            }

            internal override ECInstanceListSet ObjectSet
            {
                get { return m_parent.ObjectSet; }
            }

            internal override int InstanceNumber
            {
                get { return m_parent.InstanceNumber; }
            }

            internal override string GetAccessString (int arrayIndex)
            {
                return string.Format ("{0}[{1}]", m_parent.AccessString, (arrayIndex < 0 ? m_memberIndex : arrayIndex));
            }
        }

        /// <summary>
        /// Accessor for a member of a struct row. The index is passed on to the parent, which is
        /// how an array index reaches members of struct elements. Example: element accessor
        /// 'Items[1]' and member 'Name' give 'Items[1].Name', and GetAccessString(3) gives
        /// 'Items[3].Name'.
        /// </summary>
        internal class StructMemberObjectSetAccessor : ObjectSetAccessor
        {
            private ObjectSetAccessor m_parent;
            string m_memberName;

            internal StructMemberObjectSetAccessor (ObjectSetAccessor parent, string memberName) : base (null, null, 0, null)
            {
                m_memberName = memberName;
                m_parent = parent;
            }
            
            internal override string AccessString
            {
                get { return string.Format ("{0}.{1}", m_parent.AccessString, m_memberName); }
            }

            internal override IECClass ClassDefinition
            {
                get { return m_parent.ClassDefinition; }
            }

            internal override int InstanceNumber
            {
                get { return m_parent.InstanceNumber; }
            }

            internal override ECInstanceListSet ObjectSet
            {
                get { return m_parent.ObjectSet; }
            }

            internal override string GetAccessString (int arrayIndex)
            {
                return string.Format ("{0}.{1}", m_parent.GetAccessString(arrayIndex), m_memberName);
            }
        }

        /// <summary>
        /// Shows a blank value text for an expandable row, so only its members carry values.
        /// </summary>
        internal class NoNameExpandableObjectConverter : ExpandableObjectConverter
        {
            public override
            object ConvertTo
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value,
                Type                    destinationType
            )
            {
                if (destinationType == typeof (String))
                {
                    return string.Empty;
                }
                else
                    return base.ConvertTo (context, culture, value, destinationType);
            }
		}

        /// <summary>
        /// Shows a point row as 'x,y,z' built from its coordinate rows, each formatted by its own
        /// converter.
        /// </summary>
        internal class DPoint3dExpandableObjectConverter : ExpandableObjectConverter
        {
            /// <summary>
            /// Bit pattern compared exactly by IsDisconnect.
            /// </summary>
            private const long DISCONNECTBITS = 9218868437227405311L;

            /// <summary>
            /// Reads the row's value with a null component, which takes the cached, non-array path,
            /// and compares the raw bits of a double against DISCONNECTBITS; any other value type
            /// gives false.
            /// </summary>
            internal static bool IsDisconnect (PropertyDescriptor descriptor)
            {
                object value = descriptor.GetValue (null);
                if (value is double)
                {
                    long bits = BitConverter.DoubleToInt64Bits ((double) value);
                    if (DISCONNECTBITS == bits)
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Tells a custom-format converter which coordinate it is formatting before converting
            /// the row's value to text.
            /// </summary>
            internal string GetCoordinateString (PropertyDescriptor descriptor, ITypeDescriptorContext context, CultureInfo culture, Type destinationType, int coordinateIndex)
            {
                ECCustomFormatTypeConverter customConverter = descriptor.Converter as ECCustomFormatTypeConverter;
                if (null != customConverter)
                    customConverter.SetCoordinateIndex (coordinateIndex);

                return descriptor.Converter.ConvertTo (context, culture, descriptor.GetValue (null), destinationType) as string;
            }

            public override
            object ConvertTo
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value,
                Type                    destinationType
            )
            {
                if (destinationType == typeof (String))
                {
                    DPoint3dTypeAdapter pointAdapter = value as DPoint3dTypeAdapter;
                    if (null != pointAdapter)
                    {
                        PropertyDescriptorCollection components = pointAdapter.GetProperties ();
                        // The first three coordinate rows are used in their display order; fewer
                        // than three rows, as when Z is ignored or a coordinate is filtered out,
                        // give an empty text.
                        if (components.Count > 2)
                        {
                            string x = GetCoordinateString (components[0], context, culture, destinationType, 0);
                            // When the first coordinate matches DISCONNECTBITS, only its text is
                            // shown.
                            if (IsDisconnect (components[0]))
                                return x;

                            string y = GetCoordinateString (components[1], context, culture, destinationType, 1);
                            string z = GetCoordinateString (components[2], context, culture, destinationType, 2);
                            return string.Format ("{0},{1},{2}", x, y, z);
                        }

                        return string.Empty;
                    }
                }

                return base.ConvertTo (context, culture, value, destinationType);
            }
        }
        
        /// <summary>
        /// 2D counterpart: shows 'x,y' from the first two coordinate rows.
        /// </summary>
        internal class DPoint2dExpandableObjectConverter : ExpandableObjectConverter
        {
            internal string GetCoordinateString (PropertyDescriptor descriptor, ITypeDescriptorContext context, CultureInfo culture, Type destinationType, int coordinateIndex)
            {
                ECCustomFormatTypeConverter customConverter = descriptor.Converter as ECCustomFormatTypeConverter;
                if (null != customConverter)
                    customConverter.SetCoordinateIndex (coordinateIndex);

                return descriptor.Converter.ConvertTo (context, culture, descriptor.GetValue (null), destinationType) as string;
            }

            public override
            object ConvertTo
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value,
                Type                    destinationType
            )
            {
                if (destinationType == typeof (String))
                {
                    DPoint3dTypeAdapter pointAdapter = value as DPoint3dTypeAdapter;
                    if (null != pointAdapter)
                    {
                        PropertyDescriptorCollection components = pointAdapter.GetProperties ();
                        if (components.Count > 1)
                        {
                            string x = GetCoordinateString (components[0], context, culture, destinationType, 0);
                            if (DPoint3dExpandableObjectConverter.IsDisconnect (components[0]))
                                return x;

                            string y = GetCoordinateString (components[1], context, culture, destinationType, 1);
                            return string.Format ("{0},{1}", x, y);
                        }

                        return string.Empty;
                    }
                }

                return base.ConvertTo (context, culture, value, destinationType);
            }
        }
        
        /// <summary>
        /// Blank value text without expansion, used when members are hidden.
        /// </summary>
        internal class NoNameConverter : TypeConverter
        {
            public override
            object ConvertTo
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value,
                Type                    destinationType
            )
            {
                if (destinationType == typeof (String))
                {
                    return string.Empty;
                }
                else
                    return base.ConvertTo (context, culture, value, destinationType);
            }
        }

        /// <summary>
        /// Maps values to display strings and back through the StandardValues ValueMap, an array of
        /// structs with Value and DisplayString. An ArrayList stored under 'ValueMap' in the
        /// attribute instance's extended data replaces the Value entries by array index.
        /// </summary>
        internal class ECStandardValuesTypeConverter : ECBaseStandardValuesTypeConverter
        {
            IECInstance m_standardValuesCustomAttributes;

            public ECStandardValuesTypeConverter ()
            {
                //  This is an optimization to try to not repeatedly get the 'StandardValues' custom
                //  atribute in the context passed to this type converter... It is being more strict
                //  regarding this type converter not being able to combine StandardValues attributes
                //  or start with fresh values outside of the class ctor...
                m_standardValuesCustomAttributes = null;
            }

            public override object ConvertTo
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value,
                Type                    destinationType
            )
            {
                // Example: entries (0, 'Off') and (1, 'On') turn 1 into 'On'; with an extended
                // list ['a', 'b'], 'b' turns into 'On' instead. No match falls back to the base
                // converter.
                if (destinationType == typeof(String))
                {
                    if (null == value)
                        return null;

                    IECArrayValue valueMap;
                    if (null != (valueMap = GetStandardValuesArray (context)))
                    {
                        IECInstance standardValuesInstance = valueMap.Container as IECInstance;
                        bool needValueMap = false;
                        ArrayList valueMapArray = null;

                        foreach (IECStructValue literalStructValue in valueMap)
                        {
                            object test = literalStructValue["Value"].NativeValue;
                            if (!needValueMap)
                            {
                                // The extended list is looked up once, on the first entry.
                                standardValuesInstance.ExtendedData.TryGetValueAs<ArrayList>("ValueMap", out valueMapArray);
                                needValueMap = true;
                            }

                            if (null != valueMapArray)
                            {
                                int index = literalStructValue.ArrayIndex;
                                // Entries past the end of the extended list are skipped.
                                if (index >= valueMapArray.Count || !(valueMapArray[index].Equals (value)))
                                    continue;

                                return literalStructValue["DisplayString"].StringValue;
                            }
                            else if (value.Equals(test))
                            {
                                return literalStructValue["DisplayString"].StringValue;
                            }
                        }
                    }
                }

                return base.ConvertTo (context, culture, value, destinationType);
            }

            /// <summary>
            /// Turns a display string back into the extended list entry at the same index, when
            /// that list exists and is long enough, or into the entry's Value; unknown strings go
            /// to the base converter.
            /// </summary>
            public override
            object ConvertFrom
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value
            )
            {
                if (null == value)
                    return null;

                if (value.GetType() == typeof(string))
                {
                    string stringValue = (string) value;

                    IECArrayValue valueMap;
                    if (null != (valueMap = GetStandardValuesArray (context)))
                    {
                        IECInstance standardValuesInstance = valueMap.Container as IECInstance;
                        
                        foreach (IECStructValue literalStructValue in valueMap)
                        {
                            if (stringValue.Equals(literalStructValue["DisplayString"].StringValue))
                            {
                                if (standardValuesInstance.ExtendedData.ContainsKey("ValueMap"))
                                {
                                    ArrayList valueMapArray = standardValuesInstance.ExtendedData["ValueMap"] as ArrayList;
                                    if (literalStructValue.ArrayIndex < valueMapArray.Count)
                                    {
                                        return valueMapArray[literalStructValue.ArrayIndex];
                                    }
                                }
                            
                                return literalStructValue["Value"].NativeValue;
                            }
                        }
                    }
                }

                return base.ConvertFrom(context, culture, value);
            }

            /// <summary>
            /// Display strings in ValueMap order; null when the row has no StandardValues
            /// attribute.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                IECArrayValue valueMap;
                if (null == (valueMap = GetStandardValuesArray (context)))
                    return null;	

                List<string> valueStrings = new List<string>();
                foreach (IECStructValue literalStructValue in valueMap)
                    valueStrings.Add(literalStructValue["DisplayString"].StringValue);

                return new StandardValuesCollection (valueStrings);
            }

            /// <summary>
            /// The list is exclusive when MustBeFromList is true or null, and open when it is false
            /// or the attribute is missing.
            /// </summary>
            public override
            bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                IECInstance standardValues;
                if (null != (standardValues = GetStandardValuesCustomAttributes(context)))
                {
                    IECPropertyValue valAndProp;
                    if (null != (valAndProp = standardValues["MustBeFromList"]))
                    {
                        if (valAndProp.IsNull)
                            return true;
                        else
                            return (bool) valAndProp.NativeValue;
                    }
                }

                return false;
            }

            private IECArrayValue GetStandardValuesArray(ITypeDescriptorContext context)
            {
                IECInstance standardValues;
                if (null != (standardValues = GetStandardValuesCustomAttributes(context)))
                    return standardValues["ValueMap"] as IECArrayValue;

                return null;
            }

            /// <summary>
            /// Only a PrimitivePropertyDescriptor context can supply the attribute; a found
            /// attribute is cached on this converter instance, while a miss is retried next time.
            /// </summary>
            private IECInstance GetStandardValuesCustomAttributes(ITypeDescriptorContext context)
            {
                if (null != m_standardValuesCustomAttributes)
                    return m_standardValuesCustomAttributes;

                if (null != context)
                {
                    PrimitivePropertyDescriptor descr;
                    if (null != (descr = context.PropertyDescriptor as PrimitivePropertyDescriptor))
                    {
                        IECProperty ecProp;
                        if (null != (ecProp = descr.ECProperty))
                        {
                            IECInstance standardValues;
                            if (null != (standardValues = ecProp.GetCustomAttributes ("StandardValues")))
                                return m_standardValuesCustomAttributes = standardValues;
                        }
                    }
                }
	
                return null;
            }
        }

        /// <summary>
        /// Shows values through the Format attribute's FormatString with string.Format, and parses
        /// text back for the types listed in CanConvertFrom. Example: format '{0:F2}' shows 3.14159
        /// as 3.14 in a culture with a period decimal separator.
        /// </summary>
        internal class ECFormattingTypeConverter : TypeConverter
        {
            private string m_formatString;

            public ECFormattingTypeConverter ()
            {
                m_formatString = null;
            }

            public override object ConvertTo
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value,
                Type                    destinationType
            )
            {
                if (destinationType == typeof(String))
                {
                    string formatString;
                    if (null != (formatString = GetFormatString(context)))
                    {
                        return string.Format (formatString, value);
                    }
                }

                return base.ConvertTo (context, culture, value, destinationType);
            }

            /// <summary>
            /// Text can be parsed only when the row's EC type is double, int, long, bool, DateTime
            /// or DPoint3d.
            /// </summary>
            public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    IECPropertyValue propertyValue;
                    if (null != (propertyValue = ECMultiInstancePropertyAdapter.GetPropertyValueFromContext(context)))
                    {
                        IECPrimitiveType primType;
                        if (null != (primType = propertyValue.Property.Type as IECPrimitiveType))
                        {
                            if (typeof(double) == primType.NativeCLRType ||
                                typeof(int) == primType.NativeCLRType ||
                                typeof(long) == primType.NativeCLRType ||
		                        typeof(bool) == primType.NativeCLRType ||
		                        typeof(DateTime) == primType.NativeCLRType ||
                                typeof(DPoint3d) == primType.NativeCLRType
                                )
                            return true;
                        }
                    }
                }

                return base.CanConvertFrom (context, sourceType);
            }

            /// <summary>
            /// An empty string returns the first instance's current value, which SetValue then
            /// writes to every instance; other text is parsed with the ECObjects helpers for the
            /// row's CLR type.
            /// </summary>
            public override object ConvertFrom
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value
            )
            {
                if (null == value)
                    return null;

                string stringValue;
                if (null != (stringValue = value as string))
                {
                    IECPropertyValue propertyValue;
                    if (null != (propertyValue = ECMultiInstancePropertyAdapter.GetPropertyValueFromContext(context)))
                    {
                        IECPrimitiveType primType;
                        if (null != (primType = propertyValue.Property.Type as IECPrimitiveType))
                        {
                            if (0 == stringValue.Length)
                            {
                                return propertyValue.NativeValue;
                            }
                            else if (primType.NativeCLRType == typeof(double))
                            {
                                return ECObjects.StringToDouble (stringValue);
                            }
                        
                            else if (primType.NativeCLRType == typeof(int))
                            {
                                return ECObjects.StringToInt(stringValue);
                            }
                            else if (primType.NativeCLRType == typeof(long))
                            {
                                return ECObjects.StringToInt64(stringValue);
                            }
                            else if (primType.NativeCLRType == typeof(bool))
                            {
                                return ECObjects.StringToBoolean(stringValue);
                            }
                            else if (primType.NativeCLRType == typeof(DateTime))
                            {
                                DateTime dateTimeValue;
                                ECObjects.StringToDateTime(out dateTimeValue, stringValue);
                                return dateTimeValue;
                            }
                            else if (primType.NativeCLRType == typeof(DPoint3d))
                            {
                                DPoint3d pointValue;
                                ECObjects.StringToPoint(out pointValue, stringValue);
                                return pointValue;
                            }
                        }
                    }
                }

                return base.ConvertFrom(context, culture, value);
            }

            /// <summary>
            /// The attribute is read through the row's descriptor on each call.
            /// </summary>
            private string GetFormatString(ITypeDescriptorContext context)
            {
                if (null != m_formatString)
                    return m_formatString;

                if (null != context)
                {
                    PrimitivePropertyDescriptor descr;
                    if (null != (descr = context.PropertyDescriptor as PrimitivePropertyDescriptor))
                    {
                        IECProperty ecProp;
                        if (null != (ecProp = descr.ECProperty))
                        {
                            IECInstance format;
                            if (null != (format = ecProp.GetCustomAttributes ("Format")))
                            {
                                return format["FormatString"].StringValue;
                            }
                        }
                    }
                }
	
                return null;
            }
        }

        /// <summary>
        /// Shows booleans as the BooleanDisplay strings, or the localized 'True' and 'False'
        /// without the attribute, and offers exactly those two as an exclusive drop-down, false
        /// first.
        /// </summary>
        internal class ECBooleanDisplayTypeConverter : ECBaseStandardValuesTypeConverter
        {
            IECInstance m_booleanDisplayCustomAttributes;

            public ECBooleanDisplayTypeConverter ()
            {
                //  This is an optimization to try to not repeatedly get the 'BooleanDisplay' custom
                //  atribute in the context passed to this type converter... It is being more strict
                //  regarding this type converter not being able to combine BooleanDisplay attributes
                //  or start with fresh values outside of the class ctor...
                m_booleanDisplayCustomAttributes = null;
            }

            public override
            object ConvertTo
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value,
                Type                    destinationType
            )
            {
                if ((destinationType == typeof(String)) && (value is bool))
                {
                    bool myBoolValue = (bool)value;

                    IECInstance booleanDisplayInstance;
                    if (null == (booleanDisplayInstance = GetBooleanDisplayCustomAttributes(context)))
                    {
                        if (!myBoolValue)
                            return ECObjects.GetLocalizedString("False");
                        else
                            return ECObjects.GetLocalizedString("True");
                    }

                    if (!myBoolValue)
                    return booleanDisplayInstance["FalseString"].StringValue;
                
                    return booleanDisplayInstance["TrueString"].StringValue;
                }

                return base.ConvertTo (context, culture, value, destinationType);
            }

            public override
            object ConvertFrom
            (
                ITypeDescriptorContext  context,
                CultureInfo             culture,
                object                  value
            )
            {
                // Text equal to the true string gives true; any other text gives false.
                if (value.GetType() == typeof(string))
                {
                    string stringValue = (string) value;

                    IECInstance booleanDisplayInstance;
                    if (null == (booleanDisplayInstance = GetBooleanDisplayCustomAttributes(context)))
                    {
                        return stringValue.Equals(ECObjects.GetLocalizedString("True"));
                    }

                    return stringValue.Equals(booleanDisplayInstance["TrueString"].StringValue);
                }

                return base.ConvertFrom(context, culture, value);
            }

            public
            override
            StandardValuesCollection GetStandardValues
            (
                ITypeDescriptorContext context
            )
            {
                string[] values = new string[2];
                IECInstance booleanDisplayInstance;
                if (null == (booleanDisplayInstance = GetBooleanDisplayCustomAttributes(context)))
                {
                    values[0] = ECObjects.GetLocalizedString("False");
                    values[1] = ECObjects.GetLocalizedString("True");
                }
                else
                {
                    values[0] = booleanDisplayInstance["FalseString"].StringValue;
                    values[1] = booleanDisplayInstance["TrueString"].StringValue;
                }

                return new StandardValuesCollection(values);
            }

            public
            override
            bool GetStandardValuesExclusive
            (
                ITypeDescriptorContext context

            )
            {
                return true;
            }

            /// <summary>
            /// Same lookup and caching as the standard values converter, for BooleanDisplay.
            /// </summary>
            private IECInstance GetBooleanDisplayCustomAttributes(ITypeDescriptorContext context)
            {
                if (null != m_booleanDisplayCustomAttributes)
                    return m_booleanDisplayCustomAttributes;

                if (null != context)
                {
                    PrimitivePropertyDescriptor descr;
                    if (null != (descr = context.PropertyDescriptor as PrimitivePropertyDescriptor))
                    {
                        IECProperty ecProp;
                        if (null != (ecProp = descr.ECProperty))
                        {
                            IECInstance booleanDisplay;
                            if (null != (booleanDisplay = ecProp.GetCustomAttributes ("BooleanDisplay")))
                                return m_booleanDisplayCustomAttributes = booleanDisplay;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Accessors of one row; the first entry is the one used for single-value lookups.
        /// </summary>
        internal class AccessorList : List<ObjectSetAccessor>
        {
            /// <summary>
            /// Needs at least one accessor, since the List indexer throws on an empty list. Reads
            /// the value at the accessor's plain access string from the first instance of its class
            /// in the first list, whatever the instance number.
            /// </summary>
            internal IECPropertyValue GetFirstPropertyValue()
            {
                ObjectSetAccessor accessor = this[0];

                if (null == accessor)
                    return null;

                ECInstanceList instanceList = accessor.ObjectSet[0];

                if (null == instanceList)
                    return null;

                foreach (IECInstance containerInstance in instanceList)
                {
                    if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                    {
                        return containerInstance.FindPropertyValue(accessor.AccessString, false, false, false);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Enumerates, for each accessor in turn and each list of its group, the value of the first
        /// instance of the accessor's class. MoveNext recurses to move on to the next list or
        /// accessor; a list with no instance of the class returns false and ends the enumeration
        /// there.
        /// </summary>
        internal sealed class AccessorListEnumerator : IEnumerator<IECPropertyValue>
        {
            AccessorList m_accessorList;
            IEnumerator<ObjectSetAccessor> m_objectSetAccessorEnumerator;
            IEnumerator<ECInstanceList> m_instanceListEnumerator;
            IECPropertyValue m_current;
            bool m_disposed;

            internal AccessorListEnumerator (AccessorList accessorList)
            {
                m_accessorList = accessorList;
                m_objectSetAccessorEnumerator = m_accessorList.GetEnumerator ();
                m_instanceListEnumerator = null;
                m_current = null;
                m_disposed = true;
            }

            public bool MoveNext()
            {
                m_current = null;
                if (null != m_objectSetAccessorEnumerator)
                {
                    if (null != m_instanceListEnumerator)
                    {
                        ObjectSetAccessor accessor = m_objectSetAccessorEnumerator.Current;
                        if (m_instanceListEnumerator.MoveNext())
                        {
                            ECInstanceList instanceList = m_instanceListEnumerator.Current;
                            foreach (IECInstance containerInstance in instanceList)
                            {
                                if (containerInstance.ClassDefinition == accessor.ClassDefinition)
                                {
                                    m_current = containerInstance[accessor.AccessString];
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            m_instanceListEnumerator = null;
                            return MoveNext ();
                        }
                    }
                    else
                    {
                        if (m_objectSetAccessorEnumerator.MoveNext())
                        {
                            m_instanceListEnumerator = m_objectSetAccessorEnumerator.Current.ObjectSet.GetEnumerator();
                            return MoveNext ();
                        }
                        else
                        {
                            m_objectSetAccessorEnumerator = null;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Restarts from the first accessor.
            /// </summary>
            public void Reset()
            {
                m_objectSetAccessorEnumerator = m_accessorList.GetEnumerator ();
                m_instanceListEnumerator = null;
            }

            public IECPropertyValue Current
            {
                get { return m_current; }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return m_current; }
            }

            public void Dispose()
            {
                if (!m_disposed)
                {
                    if (null != m_objectSetAccessorEnumerator)
                        m_objectSetAccessorEnumerator.Dispose ();

                    if (null != m_instanceListEnumerator)
                        m_instanceListEnumerator.Dispose ();

                    m_disposed = true;
                }
            }
        }

        /// <summary>
        /// Component type for member rows: when a row's GetValue or SetValue receives an object
        /// implementing it, ArrayIndex replaces the accessor's own index and values are not cached.
        /// </summary>
        public interface IFromArray
        {
            int ArrayIndex { get; }
        }
    }
}
