/*
 * Exposes an EC instance's property values to the .NET component model, so that a property grid
 * can show and edit them, by implementing ICustomTypeDescriptor. GetProperties walks a value
 * container and builds one InstancePropertyDescriptor row per member. Struct and array members
 * either become nested adapters shown as expandable rows, or are flattened into the current level
 * when they carry the MembersIndependent attribute. DPoint3d members are wrapped in
 * DPoint3dAdapter, whose x, y and z rows edit the point one component at a time. Every descriptor
 * reads and writes through the shared IECInstance by access string, and custom attributes on the
 * EC property add category, description and standard-value behaviour.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.ECObjects.Schema;



namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Wraps one value container of an instance. The outer adapter is given the instance's
    /// container, and AddMemberProperties creates nested adapters for struct or array values that
    /// pass the same instance with a narrower container.
    /// </summary>
    public class ECInstancePropertyAdapter : ICustomTypeDescriptor
        {
        private IECInstance m_instance;     // The class is not very comprehensive and we don't need to worry about multiple instances
        /// <summary>
        /// Supplies the values that become this adapter's rows. For nested adapters it is the
        /// struct or array value, while m_instance stays the owning instance used for every read
        /// and write.
        /// </summary>
        private IECValueContainer m_valueContainer;

        public ECInstancePropertyAdapter (IECInstance instance, IECValueContainer valueContainer)
            {
            m_instance = instance;
            m_valueContainer = valueContainer;
            }

        // -----------------------------------------------------
        // ICustomTypeDescriptor methods
        // -----------------------------------------------------
        public AttributeCollection GetAttributes ()
            {
            // No class-level attributes are reported, so the grid applies none to the object as a
            // whole.
            return new AttributeCollection (new Attribute [0]);
            }

        public string GetClassName ()
            {
            // Nested adapters share m_instance, so they report the owning instance's class name,
            // not the struct's.
            return m_instance.ClassDefinition.Name;
            }

        public string GetComponentName ()
            {
            return null;
            }

        /// <summary>
        /// Returning null here and in the neighbouring methods means the adapter supplies no
        /// converter, editor, component name or defaults of its own.
        /// </summary>
        public TypeConverter GetConverter ()
            {
            return null;
            }

        public EventDescriptor GetDefaultEvent ()
            {
            return null;
            }

        public PropertyDescriptor GetDefaultProperty ()
            {
            return null;
            }

        public object GetEditor (Type type)
            {
            return null;
            }

        public EventDescriptorCollection GetEvents ()
            {
            return EventDescriptorCollection.Empty;
            }

        public EventDescriptorCollection GetEvents (Attribute[] attributes)
            {
            return EventDescriptorCollection.Empty;
            }

        /// <summary>
        /// Adds a CategoryAttribute built from the category custom attribute. A non-null Name wins
        /// over Standard, and Standard is an integer mapped through ECPropertyPane.GetCategoryName.
        /// If the attribute is absent, or both fields are null, nothing is added and the row falls
        /// into the grid's default category.
        /// </summary>
        private void CheckForCategory (List<Attribute> attrList, IECProperty property)
            {
            // Assume no category if we don't see one
            string category = null;

            // First try to get the category custom attribute
            IECInstance attr = property.GetCustomAttributes (ECPropertyPane.CategoryClass);
            if (null != attr)
                {
                if (!attr ["Name"].IsNull)
                    {
                    category = attr ["Name"].StringValue;
                    }
                else if (!attr ["Standard"].IsNull)
                    {
                    // The stored integer is cast to PropertyCategory before lookup, so it must
                    // match a value of that enum.
                    category = ECPropertyPane.GetCategoryName ((ECPropertyPane.PropertyCategory)attr ["Standard"].IntValue);
                    }
                }

            // Then add the category if we have one
            if (null != category)
                {
                attrList.Add (new CategoryAttribute (category));
                }
            }

        /// <summary>
        /// Only the presence of the standard-values attribute is checked here. The list itself is
        /// read later by StandardValuesTypeConverter through the descriptor's ECProperty.
        /// </summary>
        private void CheckForStandardValues (List<Attribute> attrList, IECProperty property)
            {
            IECInstance attr = property.GetCustomAttributes (ECPropertyPane.StandardValuesClass);
            if (null != attr)
                {
                attrList.Add (new TypeConverterAttribute (typeof (StandardValuesTypeConverter)));
                }
            }

        public PropertyDescriptorCollection GetProperties ()
            {
            // Starting from an empty array gives a collection that accepts Add, which
            // AddMemberProperties relies on. A fresh collection is built on every call, so it
            // reflects the container's current members.
            PropertyDescriptor [] descriptors = new PropertyDescriptor [0];
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection (descriptors);
            // Null start attributes mark the top level, where no attributes are inherited from a
            // flattened parent.
            AddMemberProperties (m_valueContainer, properties, null);
            return properties;
            }

        /// <summary>
        /// Appends one descriptor per member of valueContainer to pds, recursing for flattened
        /// structs and arrays. startAttrList holds attributes inherited from a flattened parent and
        /// is copied into each member's own list, never modified.
        /// </summary>
        private void AddMemberProperties (IECValueContainer valueContainer, PropertyDescriptorCollection pds, List<Attribute> startAttrList)
            {
            foreach (IECPropertyValue propertyValue in valueContainer)
                {
                IECProperty ecProperty = propertyValue.Property;

                string displayLabel = ecProperty.DisplayLabel;
                object alternateObject = null;
                IECPropertyValue objectPropertyValue = null;
                // An index of -1 marks a value that is not an array element. It is used below to
                // decide whether to add a subscript to the label.
                int arrayIndex = propertyValue.ArrayIndex;
                bool isReadOnly = false;

                List<Attribute> attrList = new List<Attribute> ();

                if (null != startAttrList)
                    {
                    // Inherited attributes go first, so the member's own category and description
                    // follow them in the list handed to the descriptor.
                    attrList.InsertRange (0, startAttrList);
                    }

                CheckForCategory (attrList, ecProperty);

                if (null != ecProperty.Description)
                    {
                    attrList.Add (new DescriptionAttribute (ecProperty.Description));
                    }

                // Recursively decompose structs and arrays. If the property carries the MembersIndependent attribute,
                // its members are added directly at this level; otherwise they are shown as an expandable sub-object
                // through NoNameExpandableObjectConverter.
                if (propertyValue.IsStruct || propertyValue.IsArray)
                    {
                    // Flattening passes this member's collected attributes, including its category
                    // and description, down to its children. An empty list is passed as null. The
                    // continue skips adding a row for the container itself.
                    if (null != ecProperty.GetCustomAttributes (ECPropertyPane.MembersIndependentClass))
                        {
                        AddMemberProperties ((IECValueContainer)propertyValue, pds, (attrList.Count == 0) ? null : attrList);
                        continue;
                        }

                    // Create the instance adapter
                    objectPropertyValue = null;
                    // The nested adapter shares the owning instance but lists only this struct or
                    // array's members. It becomes the row's value, so the grid expands it through
                    // its own GetProperties.
                    alternateObject = new ECInstancePropertyAdapter (m_instance, (IECValueContainer)propertyValue);
                    attrList.Add (new TypeConverterAttribute (typeof (NoNameExpandableObjectConverter)));
                    }
                else
                    {
                    // Property Type is primitive
                    IECPrimitiveType ecPrimitiveType = propertyValue.Type as IECPrimitiveType;
                    // A non-primitive type leaves ecPrimitiveType null, and the value then takes
                    // the default branch.
                    if (null != ecPrimitiveType && ecPrimitiveType.NativeCLRType == typeof (DPoint3d))
                        {
                        // The adapter keeps the access string rather than the point, so its x, y
                        // and z rows always see the stored value.
                        alternateObject = new DPoint3dAdapter (m_instance, propertyValue);
                        attrList.Add (new TypeConverterAttribute (typeof (NoNameExpandableObjectConverter)));
                        }
                    else
                        {
                        // The default case is that we just return the property value as an Object value
                        objectPropertyValue = propertyValue;
                        // Only plain rows take their read-only flag from the value. DPoint3d rows
                        // stay writable at the row level, and DPoint3dAdapter applies the flag to
                        // each component instead.
                        isReadOnly = propertyValue.IsReadOnly;
                        CheckForStandardValues (attrList, ecProperty);
                        }
                    }

                if (null != objectPropertyValue || null != alternateObject)
                    {
                    // Falls back to the property's name when no display label is set.
                    if (null == displayLabel)
                        displayLabel = ecProperty.Name;

                    // Add the array index onto the name for array elements
                    if (-1 != arrayIndex && propertyValue.Container is IECArrayValue)
                        {
                        // For example, element 2 of an array labelled Points is shown as
                        // Points[2].
                        displayLabel = string.Format ("{0}[{1}]", displayLabel, arrayIndex);
                        }

                    // Adapter rows pass a null property value, so the descriptor takes its type
                    // from the adapter object and has no access string.
                    InstancePropertyDescriptor pd = new InstancePropertyDescriptor (displayLabel, objectPropertyValue, m_instance, isReadOnly, alternateObject, attrList.ToArray ());
                    pds.Add (pd);
                    }
                }
            }

        public PropertyDescriptorCollection GetProperties (Attribute[] attributes)
            {
            // The attribute filter is ignored; every row is returned.
            return GetProperties ();
            }

        public object GetPropertyOwner (PropertyDescriptor owner)
            {
            // This adapter is reported as the owner of every descriptor it produced.
            return this;
            }

        // -----------------------------------------------------
        // InstancePropertyDescriptor class
        // -----------------------------------------------------
        public class InstancePropertyDescriptor : PropertyDescriptor
            {
            /// <summary>
            /// A descriptor works in one of two modes. Plain rows hold an access string into
            /// m_instance and the primitive's CLR type. Adapter rows hold a fixed alternate object
            /// and use its runtime type.
            /// </summary>
            private Type m_type;
            private string m_accessString = null;
            private object m_object;
            private IECInstance m_instance;
            private bool m_isReadOnly;
            private IECProperty m_property;

            /// <summary>
            /// When propertyValue is null, alternateObject must be non-null, because its type
            /// becomes the property type.
            /// </summary>
            public InstancePropertyDescriptor (string propertyName, IECPropertyValue propertyValue, IECInstance instance, bool isReadOnly, object alternateObject, Attribute [] attributes)
                : base (propertyName, attributes)
                {
                m_type = null;

                if (null != propertyValue)
                    {
                    m_accessString = propertyValue.AccessString;

                    // Get the CLR type from the primitive type
                    m_type = ((IECPrimitiveType)propertyValue.Type).NativeCLRType;

                    m_property = propertyValue.Property;
                    }
                else
                    {
                    m_type = alternateObject.GetType ();
                    }

                m_object = alternateObject;
                m_instance = instance;
                m_isReadOnly = isReadOnly;
                }

            public override Type ComponentType
                {
                // The component argument is not used by this descriptor. Values come from the
                // stored instance or alternate object.
                get { return typeof(object); }
                }

            public override bool IsReadOnly
                {
                get { return m_isReadOnly; }
                }

            public override Type PropertyType
                {
                get { return m_type; }
                }

            public override bool CanResetValue (object component)
                {
                // Reset is not offered, and ResetValue does nothing.
                return false;
                }


            // This function allows us to return either an IECInstance that is used for a sub-property (struct), or return either the value from an
            // alternate object that is not an IECInstance, or to otherwise compute the value, or is just a simple property of an IECInstance.
            // This is basically an excuse to decompose types that are too complicated for the primitive property editors, or potentially to catch
            // exceptions in the getters. The ECProperty must be an immediate sub-property of the property in question, i.e., IECInstance.GetValue (ecProperty.Name).
            public override object GetValue (object component)
                {
                if (null != m_object)
                    return m_object;

                // The value is looked up again by access string on every read, so changes written
                // through other descriptors or code are seen.
                IECPropertyValue pValueSafe = m_instance [m_accessString];
                IECPropertyValue pValue = pValueSafe;
                if (null != pValueSafe && false == pValue.IsNull)
                    {
                    return pValue.NativeValue;
                    }

                // A missing or null value is shown as the text "null" rather than as an empty
                // cell.
                return "null";
                }

            public override void ResetValue (object component)
                {
                }

            public override void SetValue (object component, object value)
                {
                // Adapter rows have no access string, so setting them does nothing, and their
                // edits happen through their own child rows.
                if (null != m_accessString)
                    {
                    m_instance [m_accessString].NativeValue = value;
                    }
                }

            public override bool ShouldSerializeValue (object component)
                {
                return true;
                }

            /// <summary>
            /// Null for adapter rows. StandardValuesTypeConverter reads it to find the
            /// standard-values attribute of the row being edited.
            /// </summary>
            public IECProperty ECProperty
                {
                get { return m_property; }
                }
            }

        // -----------------------------------------------------
        // DPoint3dAdapter
        // -----------------------------------------------------
        internal class DPoint3dAdapter : ICustomTypeDescriptor
            {
            private IECInstance m_instance;     // The class is not very comprehensive and we don't need to worry about multiple instances
            /// <summary>
            /// Only the location of the point is kept, so each component descriptor reads the
            /// current stored point.
            /// </summary>
            private string m_accessString;
            private IECProperty m_property;
            private bool m_isReadOnly;

            public DPoint3dAdapter (IECInstance instance, IECPropertyValue propertyValue)
                {
                m_instance = instance;
                m_accessString = propertyValue.AccessString;
                m_property = propertyValue.Property;
                // The value's read-only flag is copied into all three component rows.
                m_isReadOnly = propertyValue.IsReadOnly;
                }

            // -----------------------------------------------------
            // ICustomTypeDescriptor methods
            // -----------------------------------------------------
            public AttributeCollection GetAttributes ()
                {
                return new AttributeCollection (new Attribute [0]);
                }

            public string GetClassName ()
                {
                // The EC property's name serves as the class name of the point object.
                return m_property.Name;
                }

            public string GetComponentName ()
                {
                return null;
                }

            public TypeConverter GetConverter ()
                {
                return null;
                }

            public EventDescriptor GetDefaultEvent ()
                {
                return null;
                }

            public PropertyDescriptor GetDefaultProperty ()
                {
                return null;
                }

            public object GetEditor (Type type)
                {
                return null;
                }

            public EventDescriptorCollection GetEvents ()
                {
                return EventDescriptorCollection.Empty;
                }

            public EventDescriptorCollection GetEvents (Attribute[] attributes)
                {
                return EventDescriptorCollection.Empty;
                }

            public PropertyDescriptorCollection GetProperties ()
                {
                PropertyDescriptor [] descriptors = new PropertyDescriptor [0];
                // Indices 0, 1 and 2 select x, y and z in PointComponentDescriptor. The collection
                // initializer adds them to the array-backed collection in that order.
                return new PropertyDescriptorCollection (descriptors) {
                    new PointComponentDescriptor ("x", 0, m_instance, m_accessString, m_isReadOnly),
                    new PointComponentDescriptor ("y", 1, m_instance, m_accessString, m_isReadOnly),
                    new PointComponentDescriptor ("z", 2, m_instance, m_accessString, m_isReadOnly)
                    };
                }

            public PropertyDescriptorCollection GetProperties (Attribute[] attributes)
                {
                return GetProperties ();
                }

            public object GetPropertyOwner (PropertyDescriptor owner)
                {
                return this;
                }
            }


        // -----------------------------------------------------
        // PointComponentDescriptor class
        // -----------------------------------------------------
        internal class PointComponentDescriptor : PropertyDescriptor
            {
            private string m_componentName;
            private int m_componentIndex;
            private string m_accessString = null;
            private IECInstance m_instance;
            private bool m_isReadOnly;

            /// <summary>
            /// No attributes are given, so component rows have no category or description.
            /// </summary>
            public PointComponentDescriptor (string componentName, int componentIndex, IECInstance instance, string accessString, bool isReadOnly)
                : base (componentName, null)
                {
                m_componentName = componentName;
                m_componentIndex = componentIndex;

                m_accessString = accessString;
                m_instance = instance;
                m_isReadOnly = isReadOnly;
                }

            public override Type ComponentType
                {
                get { return typeof(object); }
                }

            public override bool IsReadOnly
                {
                get { return m_isReadOnly; }
                }

            public override Type PropertyType
                {
                get { return typeof(double); }
                }

            public override bool CanResetValue (object component)
                {
                return false;
                }

            public override object GetValue (object component)
                {
                // The as-cast yields null when the stored value is null or not a DPoint3d, and a
                // default point is then used. For example, a stored point (1, 2, 3) with index 1
                // returns 2.0.
                DPoint3d point = (m_instance [m_accessString].NativeValue as DPoint3d?) ?? new DPoint3d ();
                switch (m_componentIndex)
                    {
                    case 0: return point.x;
                    case 1: return point.y;
                    case 2: return point.z;
                    }
                // Reached only for an index outside 0–2, which GetProperties never creates.
                return 0.0;
                }

            public override void ResetValue (object component)
                {
                }

            public override void SetValue (object component, object value)
                {
                // DPoint3d is a value type, so the local copy is changed and the whole point is
                // written back below. Without that write the edit would be lost. For example,
                // setting y to 5 on (1, 2, 3) stores (1, 5, 3).
                DPoint3d point = (m_instance [m_accessString].NativeValue as DPoint3d?) ?? new DPoint3d ();
                switch (m_componentIndex)
                    {
                    // Unboxing requires value to be a boxed double; any other boxed type throws
                    // InvalidCastException.
                    case 0: point.x = (double)value; break;
                    case 1: point.y = (double)value; break;
                    case 2: point.z = (double)value; break;
                    }
                m_instance [m_accessString].NativeValue = point;
                }

            public override bool ShouldSerializeValue (object component)
                {
                return true;
                }
            }

        /// <summary>
        /// Makes expandable rows show empty text when collapsed, instead of the object's type name.
        /// Every other conversion goes to ExpandableObjectConverter.
        /// </summary>
        internal class NoNameExpandableObjectConverter : ExpandableObjectConverter
            {
            public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
                {
                if (typeof (String) == destinationType)
                    {
                    return String.Empty;
                    }
                return base.ConvertTo (context, culture, value, destinationType);
                }
            }

        /// <summary>
        /// Attached by CheckForStandardValues. Supplies the drop-down list for a row from the
        /// Values array of the property's standard-values attribute.
        /// </summary>
        internal class StandardValuesTypeConverter : TypeConverter
            {
            public override bool GetStandardValuesSupported (ITypeDescriptorContext context)
                {
                return true;
                }

            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
                {
                // Get the ECProperty from the context - quite hidden
                InstancePropertyDescriptor pd = context.PropertyDescriptor as InstancePropertyDescriptor;
                if (null != pd)
                    {
                    IECProperty property = pd.ECProperty;
                    if (null != property)
                        {
                        IECInstance attr = property.GetCustomAttributes (ECPropertyPane.StandardValuesClass);
                        if (null != attr)
                            {
                            // Values must be an array value, which is treated as an ICollection of
                            // its entries. Otherwise the method falls through to null.
                            IECArrayValue arr = attr ["Values"] as IECArrayValue;
                            if (null != arr)
                                return new StandardValuesCollection ((ICollection)arr);
                            }
                        }
                    }

                // A null result means no list is offered, which happens whenever any lookup above
                // fails.
                return null;
                }
            public override bool GetStandardValuesExclusive (ITypeDescriptorContext context)
                {
                // Get the ECProperty from the context - quite hidden
                InstancePropertyDescriptor pd = context.PropertyDescriptor as InstancePropertyDescriptor;
                if (null != pd)
                    {
                    IECProperty property = pd.ECProperty;
                    if (null != property)
                        {
                        IECInstance attr = property.GetCustomAttributes (ECPropertyPane.StandardValuesClass);
                        if (null != attr)
                            {
                            // A missing MustBeFromList field falls through to false, and a null
                            // field makes the list exclusive. Otherwise the stored boolean decides
                            // whether free text is allowed.
                            IECPropertyValue mustBeFromList = attr ["MustBeFromList"];
                            if (null != mustBeFromList)
                                {
                                if (mustBeFromList.IsNull)
                                    return true;
                                return (bool)mustBeFromList.NativeValue;
                                }
                            }
                        }
                    }

                return false;
                }
            }
        }
    }
