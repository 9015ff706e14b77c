using System;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A strongly typed wrapper around a <see cref="IECArrayValue"/> that is composed of structs
    /// </summary>
    /// <remarks>
    /// Access to this class's properties when <see cref="IsNull"/> is <c>true</c> results in 
    /// <see cref="ECObjectsException.ValueIsNull"/> being thrown.
    /// </remarks>
    [Serializable()]
    public class ECStructArrayValue : ECArrayValue, IECStructArrayValue
        {
        /// <summary>
        /// Constructs a new <see cref="IECStructArrayValue"/>
        /// </summary>
        /// <param name="property">The <see cref="IECProperty"/> associated with this array.</param>
        /// <param name="container">
        /// The <see cref="IECValueContainer"/> containing this array, typically this
        /// will be an <see cref="IECInstance"/> or an outer struct that contains the array.
        /// </param>
        public ECStructArrayValue (IECProperty property, IECValueContainer container) : base (property, container)
            {
            }


        /// <summary>
        /// Adds a new struct to this struct array.
        /// </summary>
        /// <param name="memberType">
        /// The <see cref="IECClass"/> of the struct to add.
        /// </param>
        public IECStructValue Add (IECClass memberType)
            {
            // This guard stays in place for subclasses, since IsFixedSize is always false here.
            if (IsFixedSize)
                {
                throw new ECObjectsException.ArrayFixedSize (Property.Name);
                }

            // The new struct is built at position Count so its array index matches the slot it is
            // appended into; a class that does not create a struct value yields null, which is
            // still appended.
            IECStructValue value = memberType.CreateArrayMember (this, Count) as IECStructValue;
            

            // Unlike the base Add, this path appends directly and raises exactly one count
            // notification.
            m_entriesArray.Add (value);

            IECInstance inst = Instance;
            if (inst != null)
                inst.OnECArrayCountChanged (this);

            return value;
            }

        /// <summary>
        /// Adds a new struct to this array.
        /// </summary>
        /// <param name="memberType"><para>
        /// The name of the <see cref="IECClass"/> of the struct to create.
        /// </para>
        /// </param>
        public IECStructValue Add(string memberType)
            {
            // be expensive about finding the right type here, we can check the qualified name, since we know the schema, then by className on arrayType and fall back to a search over arrayType's schema hierarchy
            IECInstance ownerInstance = Instance;
            IECSchema mySchema = null != ownerInstance ? ((IECNamedValueContainer) ownerInstance).ClassDefinition.Schema : null;

            // The lookup by name through the owning instance's schema comes first when there is an
            // owning instance; this assumes it is a named value container and throws otherwise.
            IECClass wantedClass = null != mySchema ? mySchema.GetClass (memberType, SchemaReferenceSearchType.BaseClasses) : null;
            if (null != wantedClass)
                return Add (wantedClass);

            // this isn't a total guaranteed algorithmic approach, there may be cases where disimilar array types share a common base type,
            // caller is on his own
            IECArrayType arrType = Type as IECArrayType;
            if (null != arrType)
                wantedClass = arrType.ElementType as IECClass;

            // The element type is only used when its name matches exactly and case-sensitively; if
            // nothing matches, null is returned and the array is left unchanged.
            if (wantedClass != null && String.Equals(wantedClass.Name, memberType))
                return Add (wantedClass);

            // didn't find it, don't add anything
            return null;
            }
        }
    }
