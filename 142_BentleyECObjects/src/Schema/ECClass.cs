using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema.Localization;
using Bentley.Collections;
using System.Runtime.Serialization;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Describes a named schema class: its own properties, base classes, flags, labels and custom
    /// attributes. Enumerating it yields its own properties plus inherited ones, one per name.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    [DebuggerDisplay("ECClass: {Name}, Schema={Schema.FullName}, IsDomainClass={IsDomainClass}, IsCustomAttribute={IsCustomAttribute}, IsStruct={IsStruct}, BaseClasses[0]={BaseClasses[0].Name}")]
    public class ECClass : ECCustomAttributeContainer, IECClass, System.Collections.Generic.IEnumerable<IECProperty>
        {
        /// <summary>
        /// Only the class name and the owning schema are data-contract members. Description, label,
        /// base classes, flags and properties are not carried by that serializer.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        protected string            m_className;
        protected string            m_description;
        protected string            m_displayLabel;

        [System.Runtime.Serialization.DataMember]
        protected IECSchema         m_schema;

        // allowing null m_baseClasses just saves a lot of memory when instantiating 100,000 classes
        protected List<IECClass>    m_baseClasses;

        // indicates true if this ECClass is a Structure
        protected bool              m_isStruct;
                
        // indicates true if this ECClass is a CustomAttribute.
        protected bool              m_isCustomAttribute;

        // indicates true if this ECClass is a DomainClass that can be instantiated.
        protected bool              m_isDomainClass = true;

        // A list of the properties defined in this ECClass.
        internal KeyedList<IECProperty>      m_properties;

        /// <summary>
        /// Stays null until a value is first set through ExtendedDataValueSetter, which passes the
        /// field by ref so that it can be allocated there.
        /// </summary>
        private Bentley.Collections.OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Construct an ECClass with a name, base classs and indication if this is a struct
        /// </summary>
        /// <param name="className"></param>
        /// <param name="baseClass"></param>
        /// <param name="isStruct"></param>
        public ECClass(string className, IECClass baseClass, bool isStruct)
            {
            // Validation runs first, so a rejected name throws before any field is set.
            ECNameValidation.Validate(className);

            m_className = className;
            // The primary custom attribute store stays null until it is first needed.
            m_primaryCustomAttributes = null;   // we don't want to allocate this guy unless we have to
            // This runs before m_properties is created, so BaseClassesChanged exits early. No
            // inherited property can be checked against local ones while the list is still
            // missing.
            AddBaseClass(baseClass);
            m_isStruct = isStruct;

            // Initialize the dictionaries for faster alloc
            m_properties = new KeyedList<IECProperty>();
            }

        /// <summary>
        /// Construct an ECClass without a base class that is not a struct
        /// </summary>
        /// <param name="className"></param>
        public ECClass(string className)
            : this(className, null, false)
            {}

        /// <summary>
        /// Construct an ECClass with a base class that is not a struct
        /// </summary>
        /// <param name="className"></param>
        /// <param name="baseClass"></param>
        public ECClass(string className, IECClass baseClass)
            : this(className, baseClass, false)
            {}

        /// <summary>
        /// Construct an ECClass with an indication if this is a struct
        /// </summary>
        /// <param name="className"></param>
        /// <param name="isStruct"></param>
        public ECClass(string className, bool isStruct)
            : this(className, null, isStruct)
            {}

        #region IECNamed Members

        /// <summary>
        /// True name of the this ECClass
        /// </summary>
        public string Name
            {
            get { return m_className; }
            set
                {
                // The schema is told about the rename while m_className still holds the old name,
                // because ClassRenamed takes the old and the new name. A name that fails
                // validation leaves both the class and the schema untouched.
                ECNameValidation.Validate(value);
                if (null != m_schema)
                    m_schema.ClassRenamed(m_className, value);
                m_className = value;
                }
            }

        /// <summary>
        /// Returns the display label for the ECClass
        /// </summary>
        public string DisplayLabel
            {
            get
                {
                string displayLabel;
                // Null and empty labels are treated alike here. IsDisplayLabelDefined checks only
                // for null, so an empty label counts as defined there but still falls back to the
                // decoded class name.
                if (string.IsNullOrEmpty(m_displayLabel))
                    {
                    displayLabel = m_className;
                    ECNameValidation.DecodeFromValidName(ref displayLabel);
                    }
                else
                    {
                    displayLabel = m_displayLabel;
                    }

                // we want to return the localized version of displaylabel if there is one, so we need to make sure the FullName key returns
                // null and not the m_description if there's not one.
                if (null != Schema)
                    {
                    string localizedDisplayLabel;
                    // The label worked out above is passed as the current value. When the hash-key
                    // option is on, a changed label gives a different resource key, and the
                    // unlocalized label is used instead.
                    if (!string.IsNullOrEmpty(localizedDisplayLabel = GetLocalizedString(SchemaResourceStringFormatter.FormatClassDisplayLabel(Schema.FullName, Name),
                                                                                         displayLabel)))
                        return (localizedDisplayLabel);
                    }

                // Reached when there is no schema, the schema has no resources, or the resource
                // string is missing or empty.
                return (displayLabel);
                }
            set
                {
                m_displayLabel = value;
                }
            }

        /// <summary>
        /// Indicates if the DisplayLabel has been set on the PropertyClass either from schema deserialization or Setting the DisplayLabel
        /// </summary>
        public bool IsDisplayLabelDefined
            {
            [DebuggerStepThrough()]
            get { return (null != m_displayLabel); }
            }

        /// <summary>
        /// Gets the description of this ECClass
        /// </summary>
        public string Description
            {
            get
                {
                // if we have a schema and a description then try to see if there is a localized description first
                if (null != this.Schema)
                    {
                    string localizedDescription;
                    // GetLocalizedString returns null, never m_description, when nothing is found,
                    // so a null or empty result falls through to the raw description.
                    if (!string.IsNullOrEmpty(localizedDescription = GetLocalizedString(SchemaResourceStringFormatter.FormatClassDescription(this.Schema.FullName, Name), m_description)))
                        return localizedDescription;
                    }
                return m_description;
                }
            set
                {
                m_description = value;
                }
            }

        /// <summary>
        /// Returns null unless the schema implements IHaveResources, has a ResourceManager, and
        /// that manager gives a non-empty string. If the option is on, the key gets ":" and a hash
        /// of currentValue appended to it.
        /// </summary>
        private string GetLocalizedString (string name, string currentValue)
            {
            var schemaWithResources = this.Schema as IHaveResources;
            if (null != schemaWithResources && null != schemaWithResources.ResourceManager)
                {
                if (CustomAttributeLocalizationHelper.UseOrignalValueHashAsPartOfKey)
                    name += ":" + CustomAttributeLocalizationHelper.ComputeHash (currentValue);
                string localizedStringValue;
                if (!string.IsNullOrEmpty(localizedStringValue = schemaWithResources.ResourceManager.GetString(name)))
                    return localizedStringValue;
                }
            return null;
            }

        /// <summary>
        /// Create an instance of this class even if this class is not instantiable through the public API (eg: a custom attribute class with IsCustomAttribute false)
        /// </summary>
        /// <remarks>
        /// Use this method to create an instance of a custom attribute class that derives from another custom attribute class and sets its IsCustomAttribute property
        /// to refuse instantiation.
        /// </remarks>
        /// <returns>An IECInstance that can be populated using the IECInstance Set methods.</returns>
        public virtual IECInstance ForceCreateInstance()
            {
            // Skips the IsDomainClass and IsCustomAttribute check that CreateInstance(int) makes.
            return (IECInstance) new ECInstance (this, 0);
            }
        
        /// <summary>
        /// traverseMethod returns true if should terminate traversal
        /// </summary>
        /// <param name="traverseMethod"></param>
        /// <param name="recursive"></param>
        /// <param name="arg"></param>
        /// <returns></returns>
        public virtual bool TraverseBaseClasses (TraverseBaseClassesDelegate traverseMethod, bool recursive, object arg)
            {
            // A class with no base classes has a null list, so traversal reports that it never
            // stopped.
            if (null == m_baseClasses)
                return false;

            foreach (IECClass baseClass in m_baseClasses)
                {
                // The search is depth-first in list order. Each base class is visited before its
                // own bases, and the first callback that returns true stops the whole walk.
                if (traverseMethod(baseClass, arg))
                    return true;

                // A shared ancestor reached through two paths is visited once for each path.
                if (recursive && baseClass.TraverseBaseClasses(traverseMethod, true, arg))
                    return true;
                }

            return false;
            }

        private static bool ClassesAreEqualByName(IECClass thisClass, IECClass thatClass)
            {
            // Classes that are not the same object still count as equal when the class name,
            // schema name and schema major and minor versions all match. Both classes need a
            // non-null Schema for this comparison.
            return
                ReferenceEquals(thisClass, thatClass)
                ||
                thisClass.Name == thatClass.Name &&
                thisClass.Schema.Name == thatClass.Schema.Name &&
                thisClass.Schema.VersionMajor == thatClass.Schema.VersionMajor &&
                thisClass.Schema.VersionMinor  == thatClass.Schema.VersionMinor
                ;
            }

        /// <summary>
        /// Determines whether an instance of this class can be used where an object
        /// of the specified class is required.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <returns></returns>
        public virtual bool Is(IECClass ecClass)
            {
            if (null == ecClass)
                return false;
            
            // A class counts as itself, so Is(this) is always true.
            if (ClassesAreEqualByName (this, ecClass))
                return true;

            // Compare all base classes.
            return TraverseBaseClasses (new TraverseBaseClassesDelegate (IsBaseClassOf), true, ecClass);
            }

        private static bool IsBaseClassOf (IECClass baseClass, object arg)
            {
            IECClass that = (IECClass)arg;
            if (ClassesAreEqualByName (baseClass, that))
                return true;
            return false;
            }

        /// <summary>
        /// Creates an instance of this ECClass.
        /// </summary>
        /// <remarks>
        /// Default behavior:
        ///     Will throw if IsDomainClass is false and IsCustomAttribute is false in an attempt to prevent instantiation of non-instantiable classes.
        /// </remarks>
        /// <returns>An IECInstance that can be populated using the IECInstance Set methods.</returns>
        public virtual IECInstance CreateInstance()
            {
            return CreateInstance (0);
            }
        
        /// <summary>
        /// Creates an instance of this ECClass.
        /// </summary>
        /// <param name="initialPropertyValueCount">Set this to the number of properties in the ECClass definition to optimize.</param>
        /// <remarks>
        /// Default behavior:
        ///     Will throw if IsDomainClass is false and IsCustomAttribute is false in an attempt to prevent instantiation of non-instantiable classes.
        /// </remarks>
        /// <returns>An IECInstance that can be populated using the IECInstance Set methods.</returns>
        public virtual IECInstance CreateInstance (int initialPropertyValueCount)
            {
            // A class that is only a struct (neither domain class nor custom attribute) is refused
            // here. ForceCreateInstance does not make this check.
            if (!IsDomainClass && !IsCustomAttribute)
                {
                throw new ECObjectsException (string.Format (ECObjects.GetLocalizedString ("InstantiationOfNonInstantiableClass"), Name));
                }
            
            return new ECInstance (this, initialPropertyValueCount);
            }

#endregion

        /// <summary>
        /// Gets the ECSchema in which the current ECClass is defined.
        /// </summary>
        public IECSchema Schema
            {
            [DebuggerStepThrough()]
            get { return m_schema; }
            }

        /// <summary>
        /// A class can be attached to only one schema. Attaching it again to the same schema does
        /// nothing, and attaching it to a different schema throws.
        /// </summary>
        internal void SetSchema (IECSchema schema)
            {
            if (null != m_schema)
                {
                if (schema == m_schema)
                    return;
                else
                    throw new ECObjectsException (string.Format (ECObjects.GetLocalizedString ("ClassBelongsToSchema"), Name, m_schema.Name));
                }

            m_schema = schema;
            }

        /// <summary>
        /// Returns the base classes if they exist, null otherwise
        /// </summary>
        public virtual IECClass[] BaseClasses
            {
            get
                {
                if (null == m_baseClasses)
                    return null;

                // Callers get a copy, so changing the array does not touch the base class list.
                // Base classes must be added or removed through AddBaseClass and RemoveBaseClass.
                IECClass[] baseClassCopy = new IECClass[m_baseClasses.Count];
                m_baseClasses.CopyTo (baseClassCopy);
                return baseClassCopy;
                }
            }

        /// <summary>
        /// Returns true if this ECClass has one or more base classes.
        /// </summary>
        public virtual bool HasBaseClasses
            {
            // The list can exist and be empty after RemoveBaseClass, so both null and a zero count
            // are checked.
            get { return (null != m_baseClasses && m_baseClasses.Count > 0); }
            }

        /// <summary>
        /// Matches by reference only. Two loaded copies of the same class are not treated as a
        /// cycle here.
        /// </summary>
        private bool CheckBaseClassCycles (IECClass baseClass, object arg)
            {
            IECClass that = (IECClass) arg;
            if (ReferenceEquals(baseClass, that))
                return true;
            return false;
            }

        /// <summary>
        /// Adds the passed in class to be a base class.
        /// </summary>
        /// <param name="baseClass"></param>
        public virtual void AddBaseClass(IECClass baseClass)
            {
            // A null base class is ignored, which lets the constructors pass null through.
            if (null == baseClass)
                return;

            // Adding a base class that is already present does nothing and does not throw.
            if (null != m_baseClasses && m_baseClasses.Contains(baseClass))
                return;

            // This walks up from the new base class. If this class turns up among its ancestors,
            // adding the link would make the hierarchy cycle, so it is refused.
            if (ReferenceEquals(baseClass, this) || baseClass.TraverseBaseClasses (new TraverseBaseClassesDelegate (CheckBaseClassCycles), true, this))
                throw new ECObjectsException.BaseClassUnacceptable (Name, baseClass.Name, "ClassIsBaseClass");

            // The new base class MUST have a superset of the properties this class has.
            // Else CreateInstance would blindly fail when asking for non-existent
            // properties.
            foreach (var baseProp in baseClass)
                {
                // The indexer also searches inherited properties, so a clash with a property
                // inherited from another base class is caught here too.
                IECProperty curProp = this[baseProp.Name];
                if (null != curProp && !curProp.Type.CanOverride (baseProp.Type))
                    {
                    string message = ECObjects.BuildLocalizedMessage ("BasePropertyDifferentType", curProp.Name, baseClass.Name, baseProp.Type.Name, curProp.Type.Name);
                    throw new ECObjectsException.BaseClassUnacceptable (message);
                    }
                }

            if (null == m_baseClasses)
                m_baseClasses = new List<IECClass>();
            // The class is added first because BaseClassesChanged reads m_baseClasses. On failure
            // the change is undone and base properties are worked out again before the exception
            // is thrown a second time.
            m_baseClasses.Add (baseClass);
            try
                {
                BaseClassesChanged();
                }
#pragma warning disable 0157
            catch (ECObjectsException.ArgumentError e)
                {
                // if this base class shows an inconsistency then throw an exception.
                m_baseClasses.Remove (baseClass);
                BaseClassesChanged ();
                Bentley.Exceptions.HandlingPolicy.Apply (e);
                throw;
                }
#pragma warning restore 0157
            }

        /// <summary>
        /// Removes this ECClass with the the specified name from current colletion.
        /// </summary>
        /// <param name="baseClass"></param>
        public virtual void RemoveBaseClass(IECClass baseClass)
            {
            if (null != m_baseClasses)
                {
                m_baseClasses.Remove(baseClass);
                BaseClassesChanged();
                }
            }

        /// <summary>
        /// BaseClassesChanged.
        /// </summary>
        public virtual void BaseClassesChanged ()
            {
            // Reached during construction, before the property list exists.
            if (null == m_properties)
                return;

            // Every local property has its BaseProperty set again from the current hierarchy. A
            // property that no base class defines any more gets a null BaseProperty.
            foreach (IECProperty property in m_properties)
                {
                IECClass baseClassOfBaseProperty;
                IECProperty baseProperty = FindPropertyInAnyBaseClass (out baseClassOfBaseProperty, property.Name);
                if (null != baseProperty)
                    {
                    // can't base class yourself!
                    if (ReferenceEquals (property, baseProperty))
                        throw new ECObjectsException.ArgumentError ("InvalidBaseProperty", property.Name);

                    // both properties must be of a type that can override each other
                    if (property.Type.CanOverride(baseProperty.Type))
                        {
                        property.BaseProperty = baseProperty;
                        }
                    else
                        {
                        throw new ECObjectsException.ArgumentError ("BasePropertyDifferentType", property.Name, baseClassOfBaseProperty.Name, baseProperty.Type.Name, property.Type.Name);
                        }
                    }
                else
                    {
                    property.BaseProperty = null;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the ECClass as to if it is a Struct.
        /// </summary>
        public bool IsStruct
            {
            get { return m_isStruct; }
            set { m_isStruct = value; }
            }

        /// <summary>
        /// Gets or sets the ECClass as to if it is a Custom Attribute.
        /// </summary>
        public bool IsCustomAttribute
            {
            get { return m_isCustomAttribute; }
            set { m_isCustomAttribute = value; }
            }

        /// <summary>
        /// Gets or sets the ECClass as to if it is a Domain Class.
        /// </summary>
        public bool IsDomainClass
            {
            get { return m_isDomainClass; }
            set { m_isDomainClass = value; }
            }

        /// <summary>
        /// Return an ECStructValue for this property being a struct.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        public virtual IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            // A value created here carries no class definition of its own, unlike the internal
            // overload below.
            return new ECStructValue (property, container, -1);
            }

        internal static IECPropertyValue CreateValue (IECProperty property, IECValueContainer container, IECClass classDefinition)
            {
            return new ECStructValue (property, container, -1, classDefinition);
            }

        /// <summary>
        /// Returns an ECStruct value that must be filled in.
        /// </summary>
        /// <param name="owningArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public virtual IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            if (null == owningArray)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");

            // If the owning array's element type is not a class, the cast gives null. Is then
            // returns false, and reading arrayElementType.Name would throw.
            IECClass arrayElementType = ((IECArrayType) owningArray.Type).ElementType as IECClass;

            // We're not concerned with the exact class that was used to get this value container.
            if (!Is (arrayElementType))
                {
                throw new ECObjectsException.NotDerivedClass ("NotDerivedClassExceptionMessage", Name, arrayElementType.Name);
                }

            // The element is bound to this class, which may be derived from the declared element
            // type.
            return new ECStructValue (owningArray.Property, owningArray, arrayIndex, this);
            }

        /// <summary>
        /// Determines whether this ECClass can override the specified ECType. 
        /// </summary>
        /// <param name="overrideType"></param>
        /// <returns></returns>
        public bool CanOverride(IECType overrideType)
            {
            // an IECClass is a reference type, so we don't need to extend the reference chain by doing a Clone.

            IECClass overrideClass = overrideType as IECClass;
            IECArrayType overrideArray;
            // An array of structs is checked against its element class, so a struct can override
            // an array of that struct.
            if (null != (overrideArray = overrideType as IECArrayType))
                {
                // Only difference between array of structs and straight struct is "[]"
                overrideClass = overrideArray.ElementType as IECClass;
                }

            if (null == overrideClass)
                {
                return false;
                }

            // Every property of this class, inherited ones included, must match a property of the
            // same name in the other class. Properties found on only one side are not compared.
            foreach (IECProperty ourProperty in this)
                {
                IECProperty overrideProperty = overrideClass [ourProperty.Name];
                if (null != overrideProperty)
                    {
                    // Two primitive types only need to allow overriding. Any other pairing must be
                    // exactly equal.
                    if (ECTypeHelper.IsPrimitive(ourProperty.Type) && ECTypeHelper.IsPrimitive(overrideProperty.Type))
                        {
                        if (!ourProperty.Type.CanOverride(overrideProperty.Type))
                            return false;
                        continue;
                        }
                    else if (!ECTypeHelper.AreEqual (ourProperty.Type, overrideProperty.Type))
                        {
                        return false;
                        }
                    }
                }
            return true;
            }

        /// <summary>
        /// Returns an array of containers which are used to look at nested container stuff
        /// </summary>
        /// <returns></returns>
        public override IECCustomAttributeContainer[] GetBaseContainers()
            {
            // these IECCustomAttributeContainer guys alias down to IECClass here
            if (null == m_baseClasses)
                return null;
            // Returns a fresh array, since List.ToArray copies the elements.
            return m_baseClasses.ToArray();
            }

        /// <summary>
        /// Adds the specified property to the collection.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Add(IECProperty property)
            {
            if (null == property)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");

            // A property belongs to one class at a time. It has to be removed, which clears
            // ClassDefinition, before it can be added somewhere else.
            if (null != property.ClassDefinition)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new Exceptions.ProgrammerException ("Attempted to add IECProperty \"" + property.Name + "\" to IECClass \"" +
                                          Name + "\", but \"" + property.Name + "\" already belongs to the IECClass \"" +
                                          property.ClassDefinition.Name));

            // Right here, we want to make sure that the property conflicts with any properties declared by our base class
            // Prevent adding a property that exists in both OurName:Foo and BaseName:Foo.
            // We can't allow this because:
            // 1. OurName:Foo would shadow BaseName:Foo. That could break base class consumer assumptions if they're passed this
            //    IECClass as an instance provider. Which is key given that an object should never lie about its class definition.
            // 2. Would break SetValue(IECInstance, bool) since we wouldn't know whether to manipulate OurName:Foo or BaseName:Foo.
            
            IECProperty currentProp = null;
            m_properties.TryGetValue (property.Name, out currentProp);
            if (null != currentProp)
                throw new ECObjectsException.ArgumentError ("PropertyExists", property.Name, this.m_className, currentProp.Type.Name, property.Type.Name);

            // We need to set base property right now since the schema may save out before BaseClassesChanged gets called.
            IECClass baseClassOfProperty;
            // The base property is bound now, because the schema may be written out before
            // BaseClassesChanged runs.
            IECProperty baseProperty = FindPropertyInAnyBaseClass (out baseClassOfProperty, property.Name);
            if (null != baseProperty)
                {
                IECType propType = baseProperty.Type;
                IECType arrayType = property.Type; // property type can be array *if* element is assignable to base
                IECArrayType arrType = baseProperty.Type as IECArrayType;
                IECArrayType arrElemType = property.Type as IECArrayType;
                // When both sides are arrays, matching levels of nesting are stripped together.
                // For example, base int[][] and new long[][] end up comparing int with long.
                if (null != arrType && null != arrElemType)
                    {
                    while (arrType.ElementType is IECArrayType && arrElemType.ElementType is IECArrayType)
                        {
                        arrType = arrType.ElementType as IECArrayType;
                        arrElemType = arrElemType.ElementType as IECArrayType;
                        }

                    propType = arrType.ElementType;
                    arrayType = arrElemType.ElementType;
                    }

                // An array is typed as an IECType everywhere, so the straw man cast here succeeds for a struct array or primitive array
                arrType = propType as IECArrayType;
                arrElemType = arrayType as IECArrayType;

                // Exactly one side is an array at this point, or the two array types are different
                // objects. Either way, this is refused unless the schema allows overriding arrays.
                if (null != arrType || null != arrElemType)
                    {
                    // one or the other is an array.
                    if (!ReferenceEquals (arrType, arrElemType))
                        {
                        // They're not both the same *type* of array, so we now check to see if the schema support arrayOverride and continue on with
                        // the remainder of the logic using the array elements which may override each other if they support being overridden.
                        if (null == Schema || !ECSchema.SchemaAllowsOverridingArrays(Schema))
                            throw new ECObjectsException.ArgumentError ("BasePropertyDifferentType", property.Name, baseClassOfProperty.Name, baseProperty.Type.Name, property.Type.Name);
                    
                        // Supports Array override, so the remainder of the logic may continue with the Array Elements.
                        if (null != arrType) // array
                            propType = arrType.ElementType; // array element

                        if (null != arrElemType) // array
                            arrayType = arrElemType.ElementType; // array element
                        }
                    }

                // Checks that the new property's type (or element type) can override the inherited
                // type (or element type).
                if (!arrayType.CanOverride(propType))
                    throw new ECObjectsException.ArgumentError ("BasePropertyDifferentType", property.Name, baseClassOfProperty.Name, baseProperty.Type.Name, property.Type.Name);

                property.BaseProperty = baseProperty;
                }

            // ClassDefinition is set only after every check has passed, so a rejected property is
            // left unowned.
            m_properties.Add (property);
            property.ClassDefinition = this;
            }
        
        /// <summary>
        /// Removes the specified property from the collection.
        /// </summary>
        /// <param name="propertyName"></param>
        public virtual void Remove(string propertyName)
            {
            if (null == propertyName)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "propertyName");
            if (String.Empty == propertyName)
                throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "propertyName");
            
            IECProperty currentProp = null;
            if (m_properties.TryGetValue (propertyName, out currentProp))
                {
                // The removed property is unlinked, so it can be added to another class.
                currentProp.ClassDefinition = null;
                m_properties.Remove (propertyName);
                }
            }

        /// <summary>
        /// Removes all properties from the collection.
        /// </summary>
        public virtual void Clear()
            {
            // The properties are not unlinked from this class, so their ClassDefinition still
            // points here and Add would refuse them on another class.
            m_properties.Clear();
            }

        /// <summary></summary>
        public override void TrimToSize()
            {
            base.TrimToSize();
            if (null != m_baseClasses)
                m_baseClasses.TrimExcess();
            }

        internal class FindArg
            {
            internal string     m_propertyName;
            internal IECProperty m_property;
            internal IECClass   m_containingClass;

            internal FindArg (string propertyName)
                {
                m_propertyName = propertyName;
                }
            }

        /// <summary>
        /// Stops the traversal at the first base class that declares the name locally. The property
        /// and that base class are written into the FindArg.
        /// </summary>
        private bool FindPropertyInBaseClass (IECClass baseClass, object arg)
            {
            FindArg findArg = (FindArg) arg;
            IECProperty property = baseClass.FindLocalProperty (findArg.m_propertyName);
            if (null != property)
                {
                findArg.m_property = property;
                findArg.m_containingClass = baseClass;
                return true;
                }
            return false;
            }

        /// <summary>
        /// Return the property at the specified name or 
        /// null if property at that name does not exist. 
        /// </summary>
        /// <param name="propertyName"></param>
    /// <returns></returns>
        public virtual IECProperty this [string propertyName]
            {
            get
                {
                if (null == propertyName)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "propertyName");
                if (String.Empty == propertyName)
                    throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "propertyName");
                
                // First look locally.
                IECProperty property;
                if (null != m_properties)
                    {
                    property = FindLocalProperty (propertyName);
                    if (null != property)
                        return property;
                    }

                // Now traverse classes if we didn't find it locally.
                IECClass baseClass;
                // Returns null when neither this class nor any ancestor defines the name.
                return FindPropertyInAnyBaseClass (out baseClass, propertyName);
                }
            }

        /// <summary>
        /// Finds the specified property in the class hierarchy.
        /// </summary>
        /// <param name="baseClass"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public virtual IECProperty FindPropertyInAnyBaseClass (out IECClass baseClass, string propertyName)
            {
            baseClass = null;
            // A class with no base classes reports a null owning class and a null property.
            if (null != m_baseClasses)
                {
                FindArg findArg = new FindArg (propertyName);
                TraverseBaseClasses (new TraverseBaseClassesDelegate (FindPropertyInBaseClass), true, findArg);
                baseClass = findArg.m_containingClass;
                return findArg.m_property;
                }

            return null;
            }

        private IList<IECProperty> GetListOfUniqueProperties ()
            {
            if (!HasBaseClasses)
                return (IList<IECProperty>) m_properties;

            List<IECProperty> baseClassProperties = new List<IECProperty> (m_properties.Count);
            // Order is built backwards and flipped at the end, so that each class's own properties
            // come after the properties it inherits. For example, local [c], base [a, b] gives [a,
            // b, c].
            baseClassProperties.InsertRange (0, m_properties);
            baseClassProperties.Reverse();
            TraverseBaseClasses (new TraverseBaseClassesDelegate (AddUniquePropertiesToList), true, baseClassProperties);
            baseClassProperties.Reverse();
            return baseClassProperties;
            }

        /// <summary>
        /// Finds the specified property in this ECClass.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public IECProperty FindLocalProperty (string propertyName)
            {
            IECProperty property = null;
            m_properties.TryGetValue (propertyName, out property);
            return property;
            }

        private bool AddUniquePropertiesToList (IECClass currentBaseClass, object arg)
            {
            List<IECProperty> uniquePropList = (List<IECProperty>) arg;
            
            // Only the base class's own properties are read. Deeper ancestors are reached through
            // the recursive traversal.
            IEnumerator<IECProperty> enumerator = currentBaseClass.GetEnumerator (false);

            // Remember the original count before we start adding to the list
            int ourLimit = uniquePropList.Count;

            while (enumerator.MoveNext())
                {
                IECProperty baseProp = enumerator.Current;
                string baseName = baseProp.Name;

                int i;
                for (i = 0; i < ourLimit; i++)
                    {
                    IECProperty curProp = uniquePropList[i];

                    if (null != curProp && curProp.Name.Equals(baseName))
                        break;
                    }

                // We found a property with the same name, so don't add this one
                if (i < ourLimit)
                    continue;

                uniquePropList.Add (baseProp);
                }

            int numAdded = uniquePropList.Count - ourLimit;
            // This class's new properties are flipped so that they end up in declared order after
            // the final reverse of the whole list.
            if (numAdded > 1)
                uniquePropList.Reverse (ourLimit, numAdded);

            // Returns false so that every base class is visited.
            return false;
            }

#region IEnumerable Members

        System.Collections.IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }

#endregion

#region IEnumerable<IECProperty> Members

        /// <summary>
        /// Returns an Enumerator that iterates through the collection.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator<IECProperty> GetEnumerator ()
            {
            IList<IECProperty> propList = GetListOfUniqueProperties();

            return propList.GetEnumerator();
            }

        /// <summary>
        /// Returns an Enumerator that iterates through the collection.
        /// </summary>
        /// <param name="includeBaseClassProperties">Specifies whether or not the current IECClass's base class properties are returned.</param>
        /// <returns></returns>
        public virtual IEnumerator<IECProperty> GetEnumerator (bool includeBaseClassProperties)
            {
            // Without base class properties, m_properties is enumerated directly and must not
            // change during the loop.
            if (includeBaseClassProperties)
                return GetEnumerator ();
            else
                return m_properties.GetEnumerator();
            }

#endregion

        /// <summary>
        /// Dump the component parts of this class to the supplied output device.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            if (output == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");
            if (linePrefix == null)
                linePrefix = "";

            output.WriteLine ("{0}IECClass.Name = <{1}>", linePrefix, Name);

            if (null != m_baseClasses)
                {
                int i = 0;
                foreach (IECClass baseClass in m_baseClasses)
                    {
                    output.WriteLine ("{0} BaseClass[{1}], {2}", linePrefix, i, baseClass.Name);
                    // Base classes are dumped in full with a "Base: " prefix, so deep hierarchies
                    // print every ancestor again at each level.
                    baseClass.Dump (output, linePrefix + "Base: ");
                    i++;
                    }
                }

            if (null != Description && String.Empty != Description)
                output.WriteLine ("{0}Description:  {1}", linePrefix, Description);

            // The text after the custom attributes covers local properties only.
            base.Dump (output, linePrefix + "  ");     // the base container will dump our custom attributes

            output.WriteLine (linePrefix + "Component Properties:");

            if (m_properties.Count == 0)
                {
                output.WriteLine (linePrefix + "NONE");
                return;
                }

            int propertyIndex = 0;
            foreach (IECProperty property in m_properties)
                {
                output.WriteLine ("{0}Property [{1}]: Name {2}, Type {3}",
                    linePrefix,
                    propertyIndex,
                    property.Name,
                    property.Type.Name);
                                    
                // Struct-typed properties also dump their struct class in full.
                if (property.Type is IECClass)
                    property.Type.Dump (output, linePrefix + "  ");

                IECInstance[] customAttributes;
                if (null != (customAttributes = property.GetCustomAttributes()))
                    {
                    int customAttributeIndex = 0;
                    string customAttributePrefix = linePrefix + "  ";
                    string customAttributeElementPrefix = customAttributePrefix + "  ";
                    foreach (IECInstance customAttribute in customAttributes)
                        {
                        output.WriteLine ("{0}CustomAttribute [{1}]", customAttributePrefix, customAttributeIndex);
                        customAttribute.Dump (output, customAttributeElementPrefix);
                        customAttributeIndex++;
                        }
                    }

                propertyIndex++;
                }
            }

        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }

        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }

        /// <summary>
        /// Removes without clearing ClassDefinition, so the renamed property can go back in through
        /// AddPropertyAfterRename.
        /// </summary>
        public bool RemovePropertyForRename (string propertyName)
            {
            return m_properties.Remove (propertyName);
            }

        public void AddPropertyAfterRename (IECProperty renamedProperty)
            {
            // Skips the ownership and base-property checks that Add makes.
            m_properties.Add (renamedProperty);
            }

    }
}  // end namespace
