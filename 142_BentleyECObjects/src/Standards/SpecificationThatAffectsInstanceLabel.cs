using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Diagnostics;
using Bentley.Exceptions;


namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Base class for <see cref="BusinessKeySpecification"/> and <see cref="InstanceLabelSpecification"/>.
    /// </summary>
    public abstract partial class SpecificationThatAffectsInstanceLabel<T> : Bentley.ECObjects.Standards.EncapsulatedECCustomAttribute<IECClass, T>, ISinglePropertyBasedSpecification where T : EncapsulatedECCustomAttribute<IECClass, T>, new()
        {
        /// <summary>
        /// Holds the value of PropertyName. A constructor sets it, or PopulateFromECCustomAttribute
        /// sets it when the attribute is read from a class.
        /// </summary>
        private string m_propertyName;
        /// <summary>
        /// The name of the ECProperty on the custom attribute instance that stores the chosen
        /// property name. It is used both when reading and when writing the attribute.
        /// </summary>
        private static string PropertyName_PropertyName = "PropertyName";

        /// <summary>
        /// This constructor is protected because this class is a base class for use by the ECObjects API and its
        /// derived classes should be public as they represent public ECCustomAttributes.
        /// </summary>
        /// <exception cref="Exceptions.ProgrammerException">
        /// When <paramref name="propertyName"/> is null or empty.
        /// </exception>
        protected SpecificationThatAffectsInstanceLabel (string propertyName)
            {
            // A null name is rejected first so that it gets its own message. The empty check that
            // follows then reports only empty strings.
            if (null == propertyName)
                throw ThrowingPolicy.Apply (new ProgrammerException (this.GetType ().Name + " must have a non-null value for PropertyName"));

            if (string.IsNullOrEmpty (propertyName))
                throw ThrowingPolicy.Apply (new ProgrammerException (this.GetType ().Name + " cannot have an empty PropertyName"));

            // This constructor does not check that the property exists, because no class is known
            // yet. That check happens when the attribute is set on or read from an IECClass.
            m_propertyName = propertyName;
            }

        /// <summary>
        /// This is the constructor required by <see cref="EncapsulatedECCustomAttribute{TClassAssignableFrom, T}"/>.
        /// </summary>
        protected SpecificationThatAffectsInstanceLabel ()
            {
            }

        /// <summary>
        /// Each closed generic type runs this static constructor once. So business-key
        /// specifications and label specifications each register their own handler for their own
        /// Removed event.
        /// </summary>
        static SpecificationThatAffectsInstanceLabel ()
            {
            // When either specification is removed from a class, the cached label strategy for
            // that class must be dropped. Otherwise InstanceLabel would keep reading the property
            // that the removed attribute named.
            EncapsulatedECCustomAttribute<IECClass, T>.Removed += new RemovedHandler(RefreshInstanceLabel);
            }

        /// <summary>
        /// The spec argument is not needed, because only the class's cached strategy depends on the
        /// change.
        /// </summary>
        private static void RefreshInstanceLabel (IECClass ecClass, T spec)
            {
            InstanceLabel.RefreshCachedStrategy (ecClass);
            }

        /// <summary>
        /// Called from <see cref="EncapsulatedECCustomAttribute{TClassAssignableFrom, T}.GetCustomAttributeHolder"/>
        /// which means this method should populate the entire object from the IECInstance.
        /// No "state" should already exist.
        /// </summary>
        protected override void PopulateFromECCustomAttribute (IECClass ecClass, IECInstance calculatedECPropertySpecification)
            {
            // A missing or null PropertyName value makes the custom attribute invalid. This is
            // reported as an InvalidCustomAttribute error rather than a programmer error, since
            // the data came from the stored attribute.
            IECPropertyValue propertyValue = calculatedECPropertySpecification.GetPropertyValue (PropertyName_PropertyName);
            if ((null == propertyValue) || propertyValue.IsNull)
                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidCustomAttribute ("The " + NameOfECCustomAttributeClass + " ECCustomAttribute must have a non-null value for its " + PropertyName_PropertyName + " property."));

            string propertyName = propertyValue.StringValue;
            // The property is validated before the field is assigned, so a failed read leaves
            // m_propertyName unset instead of naming a property the class lacks.
            ValidatePropertyName (ecClass, propertyName);
            m_propertyName = propertyName;
            }

        /// <summary>
        /// Creates an instance of this ECCustomAttribute, initializes it, and adds it to customAttributeHolder.
        /// Calls <see cref="SetValueOfECCustomAttribute(IECInstance)"/> to set its properties and values.
        /// <para>
        /// <seealso cref="EncapsulatedECCustomAttribute{TClassAssignableFrom, T}.SetECCustomAttributeIn"/>
        /// </para>
        /// </summary>
        protected override void SetValueOfECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            // Validation happens before anything is written, so an attribute that names a missing
            // property never reaches the instance.
            ValidatePropertyName (customAttributeHolder, this.PropertyName);
            this.SetValueOfECCustomAttribute (customAttributeInstance);
            // The label strategy is refreshed after the value is written. Otherwise a strategy
            // cached earlier, for example one using Name, would hide the new specification.
            InstanceLabel.RefreshCachedStrategy (customAttributeHolder);
            }

        /// <summary>
        /// Takes an existing ECCustomAttribute instance (provided by the caller) and sets its properties and values.
        /// <para>
        /// <seealso cref="EncapsulatedECCustomAttribute{TClassAssignableFrom, T}.SetECCustomAttributeIn"/>
        /// </para>
        /// </summary>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // Assumes the custom attribute class defines a PropertyName ECProperty, since the
            // indexer result is dereferenced directly.
            customAttributeInstance[PropertyName_PropertyName].StringValue = this.PropertyName;
            }

        ///<summary>
        ///Indicates the ECProperty to use to create business keys.
        ///</summary>
        public string PropertyName
            {
            [DebuggerStepThrough]
            get
                {
                return m_propertyName;
                }
            }

        /// <summary>
        /// Throws a <see cref="ProgrammerException" /> if the propertyName does not exist on the IECClass.
        /// </summary>
        /// <param name="ecClass">The <see cref="IECClass"/> on which the custom attribute is being set.</param>
        /// <param name="propertyName">The name of a property on ecClass whose existence has to be validated.</param>
        private static void ValidatePropertyName (IECClass ecClass, string propertyName)
            {
            // Existence is tested by a null result from the class indexer. Only the name is
            // checked, not the property's type.
            if (null == ecClass[propertyName])
                throw ThrowingPolicy.Apply (new ProgrammerException ("The " + NameOfECCustomAttributeClass + "'s " + PropertyName_PropertyName + " of \"" + propertyName + "\" does not exist on the ECClass \"" + ecClass.Name + "\"."));
            }
        }
    }
