using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using System.Diagnostics;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// A meta-data definition for a structure of <see cref="ECPropertyDefinition"/>s.  These are components of an <see cref="IECInstance"/>.
    /// </summary>
    [Serializable, DebuggerDisplay("ECClass: {Name}, Schema={Schema.FullName}, IsDomainClass={IsDomainClass}, IsCustomAttribute={IsCustomAttribute}, IsStruct={IsStruct}, BaseClasses[0]={BaseClasses[0].Name}")]
    [DataContract]
    public class ECClass : ECCustomAttributeContainer, IECClass, IECPropertyRenamed
        {
        // Private Member Variables

        [DataMember]
        protected string      m_className;
        protected string      m_description;
        protected string      m_displayLabel;

        [DataMember]
        protected IECSchema m_schema;
        protected List<IECClass>     m_baseClasses;
        protected bool m_isDomainClass = true;
        protected bool m_isStruct;
        protected bool m_isCustomAttribute = false;


        // internal is so that IECSchema can access it.  CachingSchemaLocater requires it.
        internal KeyedList<IECProperty>     m_properties;

        Bentley.Collections.OptimizedDictionary<object> m_extendedData;
        [NonSerialized]
        IECInstanceFactory m_instanceFactory;

        // Constructors

        /// <summary>
        /// Creates a new ECClass.
        /// </summary>
        /// <param name="className"></param>
        /// <param name="baseClass"></param>
        /// <param name="isStruct"></param>
        public ECClass( string className, IECClass baseClass, bool isStruct )
            {
            // The name is validated before any state is set, so an invalid name throws without
            // leaving a partly built class.
            ECNameValidation.Validate (className);
            m_className=className;
            m_primaryCustomAttributes= null;// Only Classes that are treated as custom attributes can define PrimaryCustomAttributeProperties
            // Base class is added before m_properties exists; BaseClassesChanged returns early on
            // null m_properties, so no override linking happens here. A null baseClass leaves
            // m_baseClasses null.
            AddBaseClass (baseClass);
            m_isStruct=isStruct;
            // Created last, after AddBaseClass, so inherited properties are only linked when local
            // properties are later added through Add.
            m_properties = new KeyedList<IECProperty>();
            }


        /// <summary>
        /// Creates a new ECClass.
        /// </summary>
        /// <param name="className"></param>
        public ECClass( string className )
            : this (className, null, false) { }

        /// <summary>
        /// Creates a new ECClass.
        /// </summary>
        /// <param name="className"></param>
        /// <param name="baseClass"></param>
        public ECClass( string className, IECClass baseClass )
            : this (className, baseClass, false) { }


        /// <summary>
        /// Creates a new ECClass.
        /// </summary>
        /// <param name="className"></param>
        /// <param name="isStruct"></param>
        public ECClass( string className, bool isStruct )
            : this( className, null, isStruct ) { }


        /// <summary>
        /// Gets/sets the name of this <see cref="ECClass"/>.
        /// </summary>
        public string Name
            {
            get
                {
                return m_className;
                }
            set
                {
                // Validation runs first so an invalid name neither notifies the schema nor changes
                // the stored name.
                ECNameValidation.Validate (value);

                if (m_schema != null)
                    {
                    // The schema is told the old and new names before the field changes, so it can
                    // still find the entry under the old name.
                    m_schema.ClassRenamed(m_className, value);
                    }

                m_className = value;
                }
            }

        /// <summary>
        /// Gets/sets the DisplayLabel of this <see cref="ECClass"/>.  If the value has not been set but the name has, 
        /// the value set for the name will be used (decoding it first).  If neither the DisplayLabel nor the name have been set
        /// the value returned will be null.
        /// </summary>
        /// <remarks>
        /// A user friendly, but not localized string describing the class.
        /// </remarks>
        public string DisplayLabel
            {
            get
                {
                // we localize description and displayLabel basing on its schema name and class name.
                if (null != this.Schema)
                    {
                    // Localized text wins over an explicitly set label; the key is built from the
                    // schema's full name and the class name, so renaming the class changes which
                    // resource is looked up.
                    string displayLabelKey = SchemaResourceStringFormater.FormatClassDisplayLabel(this.Schema.FullName, this.Name);
                    string localizedString = localizedSchemaString(displayLabelKey);
                    if (!String.IsNullOrEmpty(localizedString))
                        return localizedString;
                    }
                // An empty label set explicitly is treated as unset here, while
                // IsDisplayLabelDefined still reports it as defined.
                if (!String.IsNullOrEmpty(m_displayLabel))
                    return m_displayLabel;

                // default to name if not localized or set.  Use decoded version of name
                string customDisplayLabel = m_className;
                // The name is decoded from its valid-identifier form before being shown.
                ECNameValidation.DecodeFromValidName(ref customDisplayLabel);
                return customDisplayLabel;
                }
            set
                {
                m_displayLabel = value;
                }
            }

        /// <summary>
        /// Gets whether the DisplayLabel property has been explicitly defined or not.
        /// </summary>
        public bool IsDisplayLabelDefined
            {
            [DebuggerStepThrough]
            get
                {
                // True for an empty string too, because only null counts as undefined.
                return null != m_displayLabel;
                }
            }

        /// <summary>
        /// Gets/sets the Description of this <see cref="ECClass"/>.
        /// </summary>
        public string Description
            {
            get
                {
                // we localize description and displayLabel basing on its schema name and class name.
                if (null != this.Schema)
                    {
                    // As with DisplayLabel, a localized resource takes priority over the stored
                    // description; unlike DisplayLabel there is no fallback to the name, so this
                    // can return null.
                    string descriptionKey = SchemaResourceStringFormater.FormatClassDescription(this.Schema.FullName, this.Name);
                    string localizedString = localizedSchemaString(descriptionKey);
                    if (!String.IsNullOrEmpty(localizedString))
                        return localizedString;
                    }
                return m_description;
                }
            set
                {
                m_description = value;
                }
            }

        private string localizedSchemaString(string name)
            {
            // Only schemas implementing IHaveResources can supply localized strings; for any other
            // schema this returns null.
            IHaveResources schemaResources = this.Schema as IHaveResources;
            if (null != schemaResources && null != schemaResources.ResourceManager)
                {
                string localizedString = schemaResources.ResourceManager.GetString(name);
                // An empty resource string is treated the same as a missing one, so the caller
                // falls back to the stored value.
                if (!String.IsNullOrEmpty(localizedString))
                    {
                    return localizedString;
                    }
                // If no resource was found for our ECClass, it probably means that the schema was not 
                // localized against this culture; but there are also system resources that could be used.
                // However, the parent schema's ResourceManager will still look at the system.Resources as a 
                // fallback if no specific string with that name was found. So, we can simply ignore this 
                // else-case here and return null.
                }
            return null;
            }

        /// <summary>
        /// Forces the creation of an instance of this <see cref="ECClass"/> even if the <see cref="ECClass"/> is not InstantiableClass or a CustomAttributeClass.
        /// </summary>
        public virtual IECInstance ForceCreateInstance()
            {
            // Skips the IsDomainClass and IsCustomAttribute check that CreateInstance applies.
            return new ECInstance(this, 0);
            }

        /// <summary>
        /// Traverses the Base ECClass's looking for a match.
        /// </summary>
        public virtual bool TraverseBaseClasses(TraverseBaseClassesDelegate traverseMethod, bool recursive, object arg )
            {
            // A class with no base classes reports no match without calling the delegate.
            if (null == m_baseClasses)
                return false;

            // Each direct base is tested before descending into its own bases, so the search is
            // depth-first and stops at the first delegate returning true.
            foreach (IECClass baseClass in m_baseClasses)
                {
                if (traverseMethod (baseClass, arg))
                    return true;

                // The delegate's true result ends the whole traversal, across every level of
                // recursion.
                if (recursive && baseClass.TraverseBaseClasses(traverseMethod, true, arg))
                    return true;
                }

            return false;
            }

        private static bool ClassesAreEqualByName(IECClass thisClass, IECClass thatClass)
            {
            // Reference equality short-circuits, which also lets identical classes match when
            // Schema is null.
            if (thisClass == thatClass)
                return true;

            // Don't include VersionCheckMode in comparison. It doesn't affect the class
            // and its serialization confuses the check by only being output sometimes.
            // Don't include UseExactVersionMatch either.
            return
                thisClass.Name                                                              == thatClass.Name &&
                thisClass.Schema.Name                                                       == thatClass.Schema.Name &&
                thisClass.Schema.VersionMajor                                               == thatClass.Schema.VersionMajor &&
                thisClass.Schema.VersionMinor                                               == thatClass.Schema.VersionMinor;
            }

        /// <summary>
        /// Checks whether this <see cref="ECClass"/> is (derived from) a specified base class.
        /// </summary>
        /// <param name="ecClass">The <see cref="ECClass"/> that we want to compare ourselves against.</param>
        /// <returns></returns>
        /// <remarks>
        /// This implementation does not account for versions of the 'common' schema. We would want to be able to
        /// query the instance's actual schema version when inspecting a certain kind of derived ecClass.
        /// </remarks>
        public virtual bool Is(IECClass ecClass)
            {
            // A null class is never matched, so callers get false rather than an exception.
            if (null == ecClass)
                return false;

            if (ClassesAreEqualByName(this, ecClass))
                return true;

            // Walks every ancestor, so an indirect base also satisfies Is.
            return TraverseBaseClasses(IsBaseClassOf, true, ecClass);
            }

        static private bool IsBaseClassOf(IECClass baseClass, object arg)
            {
            IECClass ecClass = (IECClass) arg;
            if (ClassesAreEqualByName(baseClass, ecClass))
                return true;

            return false;
            }

        /// <summary>
        /// Create an instance of an ECInstance initialized with all of the properties of this <see cref="ECClass"/>.
        /// The new ECInstance has no InstanceId.
        /// </summary>
        /// <returns></returns>
        public virtual IECInstance CreateInstance()
            {
            return CreateInstance(0);
            }

        /// <summary>
        /// Create an instance of an ECInstance with a specified initial property value count.
        /// </summary>
        /// <param name="initialPropertyValueCount">The initial number of IECPropertyValues that will be created for the <see cref="IECInstance"/>.</param>
        public virtual IECInstance CreateInstance( int initialPropertyValueCount )
            {
            // Only domain or custom attribute classes can be instantiated here;
            // ForceCreateInstance bypasses this.
            if (!IsDomainClass && !IsCustomAttribute)
                throw new ECObjectsException(string.Format(
                        ECObjects.GetLocalizedString("InstantiationOfNonInstantiableClass"), Name));

            // A factory set on this class wins over the default factory of ECObjects; without either a plain
            // ECInstance is created.
            IECInstanceFactory factory = m_instanceFactory ?? ECObjects.DefaultInstanceFactory;
            if (null != factory)
                return factory.CreateInstance(this, initialPropertyValueCount);

            return new ECInstance(this, initialPropertyValueCount);
            }

        /// <summary>
        /// Sets the factory that <see cref="CreateInstance(int)"/> uses for this class; null goes back to the default.
        /// </summary>
        public void SetInstanceFactory(IECInstanceFactory instanceFactory)
            {
            m_instanceFactory = instanceFactory;
            }
        /// <summary>
        /// Gets the <see cref="IECSchema"/> that owns this <see cref="IECClass"/>.
        /// </summary>
        public IECSchema Schema
            {
            [DebuggerStepThrough]
            get { return m_schema; }
            }

        /// <summary>
        /// Sets the <see cref="IECSchema"/>.  For internal use only.
        /// </summary>
        /// <remarks>
        /// This method is used by <see cref="ECSchema.CreateClass"/> to set the <see cref="IECSchema"/>.
        /// </remarks>
        internal void SetSchema(IECSchema schema)
            {
            // A class can belong to only one schema; assigning the same schema again is a no-op.
            if (m_schema != null)
                {
                if (schema == m_schema)
                    return; // this can happen with multi-threaded tests, but only if the schemas are the same.

                // Reassigning to a different schema throws and leaves the original owner in place.
                throw new ECObjectsException(string.Format(
                                    ECObjects.GetLocalizedString("ClassBelongsToSchema"), Name, m_schema.Name));
                }

            m_schema = schema;
            }


        #region IECClass Base Class properties and methods

        /// <summary>
        /// Gets/sets the <see cref="IECClass"/> from which this class is derived.  Non-derived classes should return null.  If multiple class is not supported this will return null or yield to all but the first added class.
        /// </summary>
        public virtual IECClass[] BaseClasses
            {
            get
                {
                // Returns null rather than an empty array when no base was ever added; after all
                // bases are removed it returns an empty array.
                if (null == m_baseClasses)
                    return null;

                // A copy is returned, so changing the array does not change the base list.
                return m_baseClasses.ToArray ();
                }
            }

        /// <summary>
        /// Gets a value indicating if this class has base classes.
        /// </summary>
        public virtual bool HasBaseClasses
            {
            get { return null != m_baseClasses && 0 < m_baseClasses.Count; }
            }

        bool CheckBaseClassCycles(IECClass baseClass, object arg)
            {
            IECClass newBaseClass = (IECClass) arg;
            // Reference comparison only, unlike Is, which compares by name and version.
            if (baseClass == newBaseClass)
                return true;

            return false;
            }

        /// <summary>
        /// Add <paramref name="baseClass"/> as a base class for this class.
        /// </summary>
        /// <param name="baseClass">The base class to add.</param>
        /// <exception cref="ECObjectsException.BaseClassUnacceptable">If this <see cref="ECClass"/> is not allowed to derive from <paramref name="baseClass"/> for some reason.</exception>
        /// <remarks>
        /// To remove a base class, use <see cref="RemoveBaseClass"/> to remove with the same instance that was considered a base class of <see cref="ECClass"/>.  The reason this assumption is made is because some derived classes will modify the <see cref="ECDerivedPropertyBag"/> on base classes, making it complicated to assume that a remove on a base class is in fact the same instance which should be removed.
        /// </remarks>
        public virtual void AddBaseClass(IECClass baseClass)
            {
            // A null base is ignored, which lets the constructors pass null for no base.
            if (null == baseClass)
                return;

            if (null != m_baseClasses)
                {
                // Adding the same instance twice is a no-op.
                if (m_baseClasses.Contains(baseClass))
                    return;
                }

            // Rejects this class as its own base, and any base that already has this class among
            // its ancestors, which would create a cycle. Example: if B derives from A,
            // A.AddBaseClass(B) throws.
            if (this == baseClass || baseClass.TraverseBaseClasses(CheckBaseClassCycles, true, this))
                {
                throw new ECObjectsException.BaseClassUnacceptable ( Name, baseClass.Name, "ClassIsBaseClass");
                }
            //Do check for existing properties with the same name as existing properties in the new base class to make sure
            //that they are compatible types (i.e. base property type in baseClass is superclass of type for this Class)
            //if incompatible, Exception
            //if compatible, when this class gets newBaseClass's properties, for each one check to see if this class has a property with
            //the same name, and if so, create an override
            foreach (IECProperty basePropertyToBeInherited in baseClass)
                {
                // The indexer also searches existing bases, so a clash with an already inherited
                // property is checked too.
                IECProperty thisProp = this[basePropertyToBeInherited.Name];
                if (null != thisProp
                        && !thisProp.Type.CanOverride (basePropertyToBeInherited.Type))
                    {
                    throw new ECObjectsException.BaseClassUnacceptable ( thisProp.Name, baseClass.Name, "BasePropertyDifferentType");
                    }
                }

            if (null == m_baseClasses)
                m_baseClasses = new List<IECClass>();

            // The base is added before relinking so FindPropertyInAnyBaseClass can see it.
            m_baseClasses.Add (baseClass);

            try
                {
                BaseClassesChanged ();
                }
            catch (ECObjectsException.ArgumentError e)
                {
                // On failure the base is removed and the links recomputed, so the class returns to
                // its state before the call before the error is rethrown.
                m_baseClasses.Remove (baseClass);
                BaseClassesChanged();
                HandlingPolicy.Apply(e);
                throw;
                }
            }

        /// <summary>
        /// Removes the <paramref name="baseClass"/>, which must be an instance exactly equal to the instance added by AddBaseClass.
        /// </summary>
        /// <param name="baseClass">The <see cref="IECClass"/> to remove.</param>
        /// <remarks>
        /// To remove a base class, use <see cref="RemoveBaseClass"/> to remove with the same instance that was considered a base class of <see cref="ECClass"/>.  The reason this assumption is made is because some derived classes will modify the <see cref="ECDerivedPropertyBag"/> on base classes, making it complicated to assume that a remove on a base class is in fact the same instance which should be removed.
        /// </remarks>
        public virtual void RemoveBaseClass(IECClass baseClass)
            {
            if (null != m_baseClasses)
                {
                // Removal is by reference; a different instance with the same name is not removed.
                m_baseClasses.Remove (baseClass);

                BaseClassesChanged ();
                }
            }

        /// <summary>
        /// Should be called to notify this ECClass that some aspect of its Base <see cref="ECClass"/> has changed and all cached information should be flushed.
        /// </summary>
        public virtual void BaseClassesChanged()
            {
            // Null only while the constructor's AddBaseClass call runs, before m_properties is
            // created.
            if (null == m_properties)
                return;

            foreach (IECProperty thisProp in m_properties)
                {
                IECClass containingClass;
                // The first match in the depth-first traversal becomes the base property, so with
                // several bases the earlier-added base wins.
                IECProperty basePropInAncestor = FindPropertyInAnyBaseClass (out containingClass, thisProp.Name);

                if (null != basePropInAncestor)
                    {
                    // A property that is its own base would make the override chain loop back on
                    // itself.
                    if (thisProp == basePropInAncestor)
                        throw new ECObjectsException.ArgumentError ("InvalidBaseProperty", thisProp.Name);
                    if (thisProp.Type.CanOverride (basePropInAncestor.Type))
                        {
                        thisProp.BaseProperty = basePropInAncestor;
                        }
                    else
                        {
                        throw new ECObjectsException.ArgumentError ("BasePropertyDifferentType",
                                                     thisProp.Name, containingClass.Name);
                        }
                    }
                else
                    {
                    // Clears a stale link when the base that supplied the property was removed.
                    thisProp.BaseProperty = null;
                    }
                }
            }

        #endregion

        /// <summary>
        /// Returns whether this class is a structure.
        /// </summary>
        public bool IsStruct
            {
            set { m_isStruct = value; }
            get { return m_isStruct; }
            }


        /// <summary>
        /// Gets/sets whether this class has been identified as a custom attribute using <see cref="ECSchema.MarkAsCustomAttributeClass"/>.
        /// </summary>
        public bool IsCustomAttribute
            {
            set { m_isCustomAttribute = value; }
            get { return m_isCustomAttribute; }
            }

        /// <summary>
        /// Gets/sets if this class is applicable to any <see cref="IECInstance"/>
        /// </summary>
        public bool IsDomainClass
            {
            set { m_isDomainClass = value; }
            get { return m_isDomainClass; }
            }


        #region IECValueContainer members
        /// <summary>
        /// Creates a new <see cref="IECPropertyValue"/> based on the specified <see cref="IECProperty"/> in the <see cref="IECValueContainer"/>.
        /// </summary>
        /// <param name="property">The property definition for the requested value.</param>
        /// <param name="container">The <see cref="IECValueContainer"/> that will hold this property.</param>
        public virtual IECPropertyValue CreateValue( IECProperty property, IECValueContainer container )
            {
            // ECClass is instantiable, so it knows how to create the appropriate value.
            return new ECStructValue(property, container, -1);
            }

        /// <summary>
        /// Helper method called by ECProperty to create the appropriate value object for LightweightProperty.
        /// </summary>
        /// <param name="property">The property that is requesting a new value.</param>
        /// <param name="container">The container that will own the new value.</param>
        /// <param name="classDefinition">The class that will be returned by the value's Type property.</param>
        /// <returns></returns>
        internal static IECPropertyValue CreateValue(IECProperty property, IECValueContainer container, IECClass classDefinition)
            {
            // Same as the instance method, but the value reports classDefinition as its type.
            return new ECStructValue(property, container, -1, classDefinition);
            }
        #endregion

         /// <summary>
        /// Creates a new array member value for the specified array.
        /// </summary>
        /// <param name="owningArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public virtual IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            // Unlike the lightweight override, this rejects a null array up front.
            if (null == owningArray)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "owningArray");

            // registering a struct type with a schema doesn't mean that the schema will
            // include a reference to that struct in the xml, so we need to search for it
            // when deserializing
            IECClass ecClassOfArrayElements = ((IECArrayType)owningArray.Type).ElementType as IECClass;

            // This class must be the array's element class or derive from it; otherwise
            // ecClassOfArrayElements.Name is read for the message.
            if (false == this.Is(ecClassOfArrayElements))
                throw new ECObjectsException.NotDerivedClass("NotDerivedClassExceptionMessage", Name, ecClassOfArrayElements.Name);

            return new ECStructValue(owningArray.Property, owningArray, arrayIndex, this);
            }


        /// <summary>
        /// Checks to see if an IECType can override this class.
        /// </summary>
        /// <param name="overrideType"></param>
        /// <returns></returns>
        public bool CanOverride(IECType overrideType)
            {
            IECClass overrideClass;
            IECArrayType overrideArray;
            IECType offeredType = overrideType;
            // An array offered as an override is judged by its element type, so a struct array can
            // override this struct.
            if (null != (overrideArray = overrideType as IECArrayType))
                {
                offeredType = overrideArray.ElementType;
                }

            if (null == (overrideClass = offeredType as IECClass))
                return false;

            foreach (IECProperty thisProp in this)
                {
                // Properties missing from the overriding class are allowed; only shared names are
                // checked.
                IECProperty overrideProp = overrideClass[thisProp.Name];
                // only check PRIMITIVE only check primitioves
                if (null != overrideProp)
                    {
                    // Primitive pairs may differ if the type allows overriding; any other pairing
                    // must match exactly.
                    if (ECTypeHelper.IsPrimitive(thisProp.Type) && ECTypeHelper.IsPrimitive(overrideProp.Type))
                        {
                        if (!thisProp.Type.CanOverride(overrideProp.Type))
                            return false;
                        }
                    else if (!ECTypeHelper.AreEqual(thisProp.Type, overrideProp.Type))
                        {
                        return false;
                        }
                    }
                }
            return true;
            }

        /// <summary>
        /// Gets the custom attributes of the baseline <see cref="IECClass"/> so that the inherited <see cref="IECPropertyDefinition"/> instances of this class have access to the parent's inherited custom attributes.
        /// </summary>
        public override IECCustomAttributeContainer[] GetBaseContainers()
            {
            if (null == m_baseClasses)
                return null;

            // The array is a List<IECClass> copy; as a cast between array types it gives null if
            // the runtime array is not an IECCustomAttributeContainer[].
            return m_baseClasses.ToArray () as IECCustomAttributeContainer[];
            }

        /// <summary>
        /// Adds an IECProperty to the Collection.
        /// </summary>
        /// <param name="property">The property to be added</param>
        public virtual void Add(IECProperty property)
                {
                if (null == property)
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property");

                // If we ever made it possible to add an IECProperty to more than one ECClass, this exception would be thrown anyway.
                if (null != property.ClassDefinition)
                    throw ThrowingPolicy.Apply( new ProgrammerException("Attempted to add IECProperty \"" + property.Name + "\" to IECClass \"" + Name + "\", but \""
                        + property.Name + "\" already belongs to the IECClass \"" + property.ClassDefinition.Name) );

                //this will fail on insertion if item is already in list
                if (m_properties.Contains(property.Name))
                    throw new ECObjectsException.ArgumentError("PropertyExists", property.Name, m_className);


                IECClass containingClass;
                IECProperty baseProperty = FindPropertyInAnyBaseClass (out containingClass, property.Name);

                if (null != baseProperty)
                    {
                        IECType propType1 = baseProperty.Type;
                        IECType propType2 = property.Type;
                        IECArrayType baseArray, thisArray;
                        //if the property we're adding was overridden from a base class, check that the
                        //types are compatible
                        if (null != (baseArray = baseProperty.Type as IECArrayType))
                            {
                            if (null != (thisArray = property.Type as IECArrayType))
                                {
                                // Nested array types are unwrapped at the same rate on both sides
                                // until one side is no longer an array, so the inner types are
                                // compared. Example: int[][] against long[][] compares int with
                                // long.
                                while ((baseArray.ElementType is IECArrayType) && (thisArray.ElementType is IECArrayType))
                                    {   // proceed to determine the inner property type of multi-dimensional arrays
                                    baseArray = baseArray.ElementType as IECArrayType;
                                    thisArray = thisArray.ElementType as IECArrayType;
                                    }
                                propType1 = baseArray.ElementType;
                                propType2 = thisArray.ElementType;
                                }
                            }
                        baseArray = propType1 as IECArrayType;
                        thisArray = propType2 as IECArrayType;
                        // Reaching here with exactly one array type means array and non-array are
                        // mixed; both null or both arrays skip this block.
                        if (null != baseArray || null != thisArray)
                            {
                            if (baseArray != thisArray)
                                {
                                // if we got here, only one of our types is an array, in the xml we allow:
                                //           NON-ARRAY DIFFERENT TYPES
                                //  <ECProperty propertyName="P2" typeName="P1" />
                                //                 ( array )
                                //  <ECArrayProperty propertyName="P4" typeName="string" />
                                // we need to determine whether both still derive from a common supertype

                                if ((null == Schema) || !ECSchema.SchemaAllowsOverridingArrays(Schema))
                                    {
                                    throw new ECObjectsException.ArgumentError("BasePropertyDifferentType", property.Name, containingClass.Name);
                                    }
                                if (null != baseArray)
                                    propType1 = baseArray.ElementType;
                                if ((null != thisArray))
                                    propType2 = thisArray.ElementType;
                                }
                            }
                        // The new property's type must be able to override the base type, after
                        // any array unwrapping above.
                        if (!propType2.CanOverride(propType1))
                            throw new ECObjectsException.ArgumentError("BasePropertyDifferentType", property.Name, containingClass.Name);

                        property.BaseProperty = baseProperty;
                        }


                // The property is stored before ClassDefinition is set; a failed check above
                // leaves neither changed.
                m_properties.Add(property);
                property.ClassDefinition = this;
                }

        /// <summary>
        /// Removes an IECProperty from the Collection. This method does not remove the property from the <see cref="IECClass"/> from which it originated.
        /// </summary>
        /// <param name="propertyName">The property to be removed</param>
        public virtual void Remove(string propertyName)
                {
                if (null == propertyName)
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "propertyName");

                if (string.Empty == propertyName)
                    throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "propertyName");

                IECProperty property = null;
                if (m_properties.TryGetValue( propertyName, out property ))
                    {
                    // Detaching allows the property to be added to another class afterwards.
                    property.ClassDefinition = null;
                    m_properties.Remove(propertyName);
                    }
                }

        /// <summary>
        /// Clears the property collection of all member properties.  Remove methods on each IECProperty in the collection will be called.
        /// </summary>
        public virtual void Clear()
            {
            // Properties are not detached here, so their ClassDefinition still points at this
            // class.
            m_properties.Clear ();
            }

        public override void TrimToSize()
            {
            base.TrimToSize();
            // Trims spare capacity in the base list too, after the base class's own trimming.
            if (m_baseClasses != null)
                m_baseClasses.TrimExcess();
            }

        internal class FindArg
            {
            internal string m_propertyName; // input property name nto look for
            internal IECProperty m_property;    // property, if found
            internal IECClass m_containingClass;    // class where property was found

            internal FindArg(string propertyName)
                {
                m_propertyName = propertyName;
                }
            }

  
        bool FindPropertyInBaseClass(IECClass baseClass, object arg)
            {
            // Carries the name in and the found property and its class out, since the traversal
            // delegate can return only a bool.
            FindArg findArg = (FindArg) arg;

            // Only local properties are checked, because the traversal itself moves on to deeper
            // bases.
            IECProperty foundProperty = baseClass.FindLocalProperty(findArg.m_propertyName);
            if (null != foundProperty)
                {
                findArg.m_property = foundProperty;
                findArg.m_containingClass = baseClass;
                // Stops the traversal at the first base that defines the name.
                return true;
                }

            return false;
            }

        /// <summary>
        /// Indexes the ECPropertyCollection to access a particular property based on its name.
        /// </summary>
        /// <param name="propertyName">The name of the <see cref="IECProperty"/> to retrieve.</param>
        /// <returns>The specified <see cref="IECProperty"/> or <c>null</c>.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public virtual IECProperty this[string propertyName]
                {
                get
                    {
                    // Null and empty names throw instead of returning null.
                    if (null == propertyName)
                        throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "propertyName");

                    if ( string.Empty == propertyName )
                        throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "propertyName");

                    // First check to see if it's in the local ECClass
                    if (null != m_properties)
                        {
                        // Local properties shadow inherited ones of the same name.
                        IECProperty property = FindLocalProperty(propertyName);
                        if (null != property)
                            return property;
                        }

                    // If not, check to see if it's in a base class.
                    IECClass containingClass;

                    return FindPropertyInAnyBaseClass(out containingClass, propertyName);
                    }
                }

        /// <summary>
        /// Attempts to locate the specified property in the base classes.
        /// </summary>
        /// <param name="baseClass"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public virtual IECProperty FindPropertyInAnyBaseClass(out IECClass baseClass, string propertyName)
            {
            // Both outputs are null when nothing matches.
            baseClass = null;

            if (null != m_baseClasses)
                {
                FindArg findArg = new FindArg(propertyName);

                TraverseBaseClasses(FindPropertyInBaseClass, true, findArg);

                baseClass = findArg.m_containingClass;
                return findArg.m_property;
                }

            return null;
            }

        IList<IECProperty> GetListOfUniqueProperties()
            {
            // Without bases the live local list is returned rather than a copy.
            if (false == HasBaseClasses)
                return m_properties;

            // this is the trickiest of all... we require the entire derivation list of an ECClass so that we know which properties in base classes are overriden
            List<IECProperty> propertyList = new List<IECProperty>(m_properties.Count);
            propertyList.InsertRange(0, m_properties);

            // Reverse the list to do a breadth-first search
            propertyList.Reverse();

            // Use a recursive function that fills its own list
            // once each class is turned down to one list of unique properties
            // the same list is resorted
            TraverseBaseClasses(AddUniquePropertiesToList, true, propertyList);

            // reverse the entire list to put it back into the desired order
            propertyList.Reverse();

            return propertyList;
            }

        /// <summary>
        /// Attempts to locate the specified property with the <see cref="ECClass"/> itself, without checking the base class.
        /// </summary>
        /// <param name="propertyName"></param>
        public IECProperty FindLocalProperty(string propertyName)
            {
            IECProperty property = null;
            m_properties.TryGetValue(propertyName, out property);
            return property;
            }

        bool AddUniquePropertiesToList(IECClass currentBaseClass, object arg)
            {
            List<IECProperty> propertyList = (List<IECProperty>) arg;

            IEnumerator<IECProperty> enumerator = currentBaseClass.GetEnumerator(false);
            // Only names present before this base was processed are checked, so a duplicate within
            // one base's local list is added each time.
            int originalCount = propertyList.Count;
            while (enumerator.MoveNext())
                {
                IECProperty property = enumerator.Current;
                string name = property.Name;
                // if we already have one, skip
                int i = 0;
                for (; i < originalCount; i++)
                    {
                    IECProperty existingProperty = propertyList[i];
                    // The first class seen in the traversal to define a name wins; later ones with
                    // the same name are skipped, so overrides hide base definitions.
                    if (null != existingProperty && existingProperty.Name.Equals(name))
                        break;

                    }

                if (i >= originalCount)
                    {
                    // this is a pretty convoluted sort...  this is the desired order in the case of multiple inheritance...
                    propertyList.Add(property);
                    }
                }

            int newlyAddedProperties = propertyList.Count - originalCount;

            // This base's additions are reversed so the final reversal restores their declared
            // order.
            if (newlyAddedProperties > 1)
                propertyList.Reverse(originalCount, newlyAddedProperties);

            // Returning false keeps the traversal visiting every ancestor.
            return false;
            }

        #region IEnumerable IEnumerable<IECProperty> members

        IEnumerator IEnumerable.GetEnumerator()
            {
            return GetEnumerator();
            }

        /// <summary>
        /// Enumerate all properties of this ECClass including base class properties.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator<IECProperty> GetEnumerator()
            {
            IList<IECProperty> listWithOnlyUniqueProperties = GetListOfUniqueProperties();
            // The list is rebuilt on every call, so enumeration reflects current bases; the cost
            // grows with the depth of the hierarchy.
            return (listWithOnlyUniqueProperties.GetEnumerator());
            }

        /// <summary>
        /// Gets an enumerator that optionally enumerates the base classes after the local properties.
        /// </summary>
        /// <param name="includeBaseClassProperties">If <c>false</c>, only the properties contained locally are returned.</param>
        /// <returns></returns>
        public virtual IEnumerator<IECProperty> GetEnumerator( bool includeBaseClassProperties )
            {
            if(includeBaseClassProperties)
                return GetEnumerator();

            //We've kept our own array of properties in this ECClass so just return that
            return m_properties.GetEnumerator();
                
            }



        #endregion

        /// <summary>
        /// Dumps the contents of this <see cref="ECClass"/> to the specified output stream.
        /// </summary>
        /// <param name="output">The text writer object representing the output stream.</param>
        /// <param name="linePrefix">The prefix string to prepend to each line of output, generally used to indent.</param>
        public override void Dump(System.IO.TextWriter output, string linePrefix)
            {
            if (null == output)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "output");
                }

            if (null == linePrefix)
                {
                // A null prefix is treated as no indentation.
                linePrefix = "";
                }

            output.WriteLine("{0}IECClass.Name = <{1}>", linePrefix, Name);

            if (null != m_baseClasses)
                {
                int i = 0;
                foreach (IECClass baseClass in m_baseClasses)
                    {
                    output.WriteLine("{0} BaseClass[{1}], {2}", linePrefix, i, baseClass.Name);
                    // Each base is dumped in full, recursively, under a "Base: " prefix.
                    baseClass.Dump(output, linePrefix + "Base: ");
                    i++;
                    }
                }
            // Description is read twice and may return a localized value.
            if (null != Description && string.Empty != Description)
                {
                output.WriteLine("{0}Description:  {1}", linePrefix, Description);
                }

            // Dump the handler info
            base.Dump(output, linePrefix + "  ");

            // Now for the contents of our bag.
            output.WriteLine(linePrefix + "Component Properties:");

            if (0 == m_properties.Count)
                {
                output.WriteLine(linePrefix + "NONE");
                }
            else
                {
                int i = 0;
                // Only local properties are listed; inherited ones appear under the base dumps.
                foreach (IECProperty property in m_properties)
                    {
                    // Name...
                    output.WriteLine("{0}Property [{1}]: Name {2}, Type {3}",
                        linePrefix, i, property.Name, property.Type.Name);

                    // Struct-typed properties have their class dumped inline.
                    if (property.Type is IECClass)
                        property.Type.Dump(output, linePrefix + "  ");

                    Bentley.ECObjects.Instance.IECInstance[] customAttributes = property.GetCustomAttributes();

                    if (null != customAttributes)
                        {
                        int n = 0;
                        string custAttrLinePrefix = linePrefix + "  ";
                        string custAttrPropLinePrefix = custAttrLinePrefix + "  ";
                        foreach (Bentley.ECObjects.Instance.IECInstance customAttribute in customAttributes)
                            {
                            output.WriteLine("{0}CustomAttribute [{1}]", custAttrLinePrefix, n);
                            customAttribute.Dump(output, custAttrPropLinePrefix);
                            n++;
                            }
                        }
                    i++;
                    }
                }
            }

        #region extended data members

        /// <summary>
        /// Public interface to add or set values.
        /// <seealso cref="ExtendedData"/>
        /// </summary>
        /// <remarks>
        /// Extended data contains extra information about this object that is not part of the ECSchema xml.
        /// </remarks>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                // The dictionary is passed by ref so the setter can create it on first use;
                // reading alone does not create it.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
                }
            }

        /// <summary>
        /// Public interface used to query about the existence of values, get values and remove values.
        /// </summary>
        /// <remarks>
        /// Extended data contains extra information about this object that is not part of the ECSchema xml.
        /// </remarks>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
                }
            }
        #endregion

        #region IECPropertyRenamed Members

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="propertyName"></param>
        public bool RemovePropertyForRename(string propertyName)
            {
            // Detaches only from the name index without clearing ClassDefinition, so
            // AddPropertyAfterRename can re-add it under the new name without the checks in Add.
            return m_properties.Remove(propertyName);
            }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="renamedProperty"></param>
        public void AddPropertyAfterRename(IECProperty renamedProperty)
            {
            // Skips Add's override and duplicate checks; the caller must supply a property already
            // owned by this class.
            m_properties.Add(renamedProperty);
            }

        #endregion

        }
    }
