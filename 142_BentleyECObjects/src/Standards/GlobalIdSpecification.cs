using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Diagnostics;
using Bentley.Exceptions;


namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// An ECCustomAttribute that defines an <see cref="IECClass"/> or <see cref="IECInstance"/> has a Global Id.
    /// </summary>
    public partial class GlobalIdSpecification : EncapsulatedECCustomAttribute<IECClass, GlobalIdSpecification>, ISinglePropertyBasedSpecification
        {
        /// <summary>
        /// Holds the value of PropertyName. It is set by the public constructor, or by
        /// PopulateFromECCustomAttribute when the attribute is read from a class.
        /// </summary>
        private string m_propertyName;
        /// <summary>
        /// The name of the ECProperty on the custom attribute instance that stores the chosen
        /// property name.
        /// </summary>
        private static string PropertyName_PropertyName = "PropertyName";


        /// <summary>
        /// Constructor used to set this class's <see cref="PropertyName"/> property.
        /// </summary>
        /// <param name="propertyName">Name of an <see cref="IECProperty"/> in implemented <see cref="IECClass"/>.</param>
        /// <exception cref="Exceptions.ProgrammerException">
        /// When <paramref name="propertyName"/> is null or empty.
        /// </exception>
        public GlobalIdSpecification (string propertyName)
            {
            // A null name is rejected first so that it gets its own message. The empty check that
            // follows then reports only empty strings.
            if (null == propertyName)
                throw ThrowingPolicy.Apply (new ProgrammerException (this.GetType ().Name + " must have a non-null value for PropertyName"));

            if (string.IsNullOrEmpty (propertyName))
                throw ThrowingPolicy.Apply (new ProgrammerException (this.GetType ().Name + " cannot have an empty PropertyName"));

            // The property's existence on a class is checked later, when the attribute is set on
            // or read from an IECClass.
            m_propertyName = propertyName;
            }

        /// <summary>
        /// Constructor required by <see cref="EncapsulatedECCustomAttribute{TClass, T}"/> in order to construct
        /// this instance so it can set the necessary properties based on the contents of the <see cref="IECInstance"/>
        /// created from this class.
        /// </summary>
        public GlobalIdSpecification ()
            {
            }

        /// <summary>
        /// Takes an existing ECCustomAttribute instance that will be added to another object
        /// (provided by the caller) and sets its properties and values.
        /// <para>
        /// <seealso cref="EncapsulatedECCustomAttribute{TClass, T}.SetECCustomAttributeIn" qualifyHint="false"/>
        /// </para>
        /// </summary>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // Assumes the custom attribute class defines a PropertyName ECProperty, since the
            // indexer result is dereferenced directly.
            customAttributeInstance[PropertyName_PropertyName].StringValue = this.PropertyName;
            }

        /// <summary>
        /// Creates an instance of this ECCustomAttribute, initializes it, and adds it to customAttributeHolder.
        /// Calls <see cref="SetValueOfECCustomAttribute(IECInstance)"/> to set its properties and values.
        /// <para>
        /// <seealso cref="EncapsulatedECCustomAttribute{TClassAssignableFrom, T}.SetECCustomAttributeIn" qualifyHint="false"/>
        /// </para>
        /// </summary>
        protected override void SetValueOfECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            // Validation happens before anything is written. This class does not refresh any
            // cached strategy here. InstanceGlobalId keeps its cached strategy until
            // RefreshCachedStrategy is called for the class.
            ValidatePropertyName (customAttributeHolder, this.PropertyName);
            SetValueOfECCustomAttribute (customAttributeInstance);
            }

        /// <summary>
        /// Called from <see cref = "EncapsulatedECCustomAttribute{TClassAssignableFrom, T}.GetCustomAttributeHolder" qualifyHint = "false" />
        /// which means this method should populate the entire object from the IECInstance.
        /// No "state" should already exist.
        /// </summary>
        protected override void PopulateFromECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            // A missing or null PropertyName value makes the stored attribute invalid, and that is
            // reported as an InvalidCustomAttribute error.
            IECPropertyValue propertyValue = customAttributeInstance.GetPropertyValue (PropertyName_PropertyName);
            if ((null == propertyValue) || propertyValue.IsNull)
                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidCustomAttribute ("The " + NameOfECCustomAttributeClass + " ECCustomAttribute must have a non-null value for its " + PropertyName_PropertyName + " property."));

            string propertyName = propertyValue.StringValue;
            // The property is validated before the field is assigned, so a failed read leaves
            // m_propertyName unset.
            ValidatePropertyName (customAttributeHolder, propertyName);
            m_propertyName = propertyName;
            }

        ///<summary>
        ///Indicates the ECProperty to use to create global keys.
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
        /// Throws a <see cref ="ProgrammerException" /> if the propertyName does not exist on the IECClass.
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
