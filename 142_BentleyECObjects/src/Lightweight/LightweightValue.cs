using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;
using ECObjectsException=Bentley.ECObjects.ECObjectsException;

namespace Bentley.ECObjects.Lightweight
{
	/// <summary>
	/// Value implementation for most primitive types.  Exceptions include Points, Arrays, and Objects.
	///   However, arrays of any kind are support via a secondary loop which uses this class.
	/// </summary>
	public class LightweightValue : IECPropertyValue, IECDump
	{
		#region IECPropertyValue Fields
		/// <summary>
		/// Retyped through the Property setter, so m_type must be reset whenever this changes;
		/// enumerators reuse one value across properties this way.
		/// </summary>
		private LightweightProperty		m_property;
		internal LightweightType		m_type;
		internal LightweightInstance	m_instance;	// Set to null when in an array
		/// <summary>
		/// Source of the instance data; the enumerator reassigns it together with m_instance so
		/// both always point at the same owner.
		/// </summary>
		internal IECLightweightContainer	m_container;
		internal int					m_arrayIndex; // -1 until set in array
		#endregion

		#region IECPropertyValue Constructors
		/// <summary>
		/// Instantiate a lightweight value for the given property.
		/// </summary>
		public LightweightValue (
			IECLightweightContainer			container,
			LightweightProperty	property,
			int							arrayIndex)
		{
			// Property and container are read before any type check, so a null property or
			// container fails here rather than on first access.
			m_property = property;
			m_container = container;
			m_instance = container.LWInstance;
			if (arrayIndex < 0)
				m_arrayIndex = container.ArrayIndex;		// -1 if not in an array
			else
				m_arrayIndex = arrayIndex;
			
			// Optimization (this object is created often) to avoid casting to IECArrayType when not in an array:
			if (m_property.Type is IECArrayType)
				m_type = (LightweightType) ((LightweightArrayType)property.Type).ElementType;
			else
				m_type = (LightweightType) m_property.Type;
		}
		#endregion

		#region IECPropertyValue
		/// <summary>
		/// Get the type of this value (the element type when in an array).
		/// </summary>
		public virtual IECType Type	{ get { return m_type; } }

		/// <summary>
		/// The setter recomputes m_type because it caches the element type for arrays; assigning
		/// m_property alone would leave reads using the old type.
		/// </summary>
		public virtual IECProperty Property
		{
			get { return m_property; }
			set {
				m_property = (LightweightProperty) value;
				if (m_property.Type is IECArrayType)
					m_type = (LightweightType) ((LightweightArrayType)m_property.Type).ElementType;
				else
					m_type = (LightweightType) m_property.Type;
			}
		}

		/// <summary>
		/// Get an object that contains a collection of PropertyValues containing this one.
		///   i.e value.Obj.StringValue for a PropertyValue wrapping a structure returns the string member.
		///   So you can call value.Container.Instance to get the containing instance.
		///   The Container may taken an accessor string describing the path, examples:
		///		x.y[4].z
		///		x[4].y.z
		///		x[4].y.z[7]
		///   The primitive PropertyValues contain strings.
		/// </summary>
		public virtual IECValueContainer Container	{ get { return m_container; } }

		/// <summary>
		/// Lets one value object walk the members of an array without reallocation; the caller must
		/// keep the index within the array's count.
		/// </summary>
		public void SetArrayIndex (int arrayIndex)
		{
			m_arrayIndex = arrayIndex;		// Used by the optimal caller who doesn't want to delete / recreate objects.
		}
	
		// Primitive implementation

		/// <summary>Always NULL for primitive types</summary>
		public virtual IECValueContainer ContainedValues	{ get { return null; } }

		/// <summary>Get the instance which owns this containment hierarchy of PropertyValues.</summary>
		public virtual IECInstance Instance				{ get { return m_instance; } }

		/// <summary> true if the wrapped native type is a Int, Double, Float, Char or Bool -- not a String.</summary>
		public virtual bool IsPrimitive		{ get { return m_type is IECPrimitiveType; } }

		/// <summary> true if the wrapped native type is a structure, and you'd better give it an ECClass -- i.e. not string.</summary>
		public virtual bool IsStruct			{ get { return m_type is IECClass; } } // Not primitive and not an Array

		/// <summary>true if the wrapped native type is an array.</summary>
		public virtual bool IsArray			{ get { return m_type is IECArrayType; } }

		/// <summary> True if this proeprty contains a NULL value.  This is important because you can't call GetValue(),
		///		GetXXX() on a NULL value, you must call SetXXX() first.  Structs are never NULL.  Arrays are NULL when they
		///		are empty i.e. not been allocated yet.
		/// </summary>  
		public virtual bool IsNull			{ get {
			// Every accessor passes the same four things (instance data, property data, index,
			// this) so the type can locate the slot; index -1 means a non-array slot.
			return m_type.IsNull (m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
		} }

		/// <summary> True if this property's value is always NULL and cannot be set.</summary>  
		public virtual bool IsAlwaysNull	{ get {
			return m_type.IsAlwaysNull (m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
		} }

		/// <summary>Sets the ECPropertyValue to a NULL state.</summary>  
		public void SetToNull()
		{
			m_type.SetToNull (m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
		}

		/// <summary>
		/// True if this Value cannot be changed, either by choice/contract or by document protection, immutable data etc.
		///   An example of a read only value is an Array Value COUNT.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get
			{ 
				// Checks go from coarsest to finest: a read-only instance or property wins before
				// the type is asked about this particular slot.
				if (this.Instance.IsReadOnly)
					return true;

				if (Property.IsReadOnly)
					return true;

				return m_type.IsReadOnly (m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
			}
		}
			
		/// <summary> Optimization - throw an exception in advance, before trying to set.</summary>  
		protected virtual void CheckWriteable()
		{
			// Read-only is tested before always-null, so a value that is both reports ReadOnly.
			if (this.IsReadOnly)
				throw new ECObjectsException.ReadOnly (this);

			if (IsAlwaysNull)
				throw new ECObjectsException.AlwaysNull (this);
		}

        /// <summary>
		/// Set/Get the value as an XML friendly string.
		/// </summary>  
		public virtual string XmlStringValue					
		{		
			get {
				// Getters throw on null instead of returning a default; use the TryGet forms when
				// null is expected.
				if (this.IsNull)
					throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(this.Instance, this.Property));
				return m_type.GetXmlStringValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
			}
			
			set {
				// Each setter checks, writes, then raises the change notification, so listeners
				// only hear about writes that succeeded.
				CheckWriteable();
				m_type.SetXmlStringValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, value);
				m_instance.OnECPropertyValueChanged (this);
			}
		}

		/// <summary> Get/Set the value as a string.</summary>
		public virtual string StringValue
		{		
			get {
				string strValue;
				// Unlike the other getters this has no separate IsNull test; a false result from
				// TryGetStringValue is taken to mean null.
				if (TryGetStringValue (out strValue))
					return strValue;
				throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(this.Instance, this.Property));
			}
			set {
				CheckWriteable();
				m_type.SetStringValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, value);
				m_instance.OnECPropertyValueChanged (this);
			}
		}

		/// <summary> Attempt to Get the ECPropertyValue as a string.  Returns false if the value is NULL.
		/// </summary>
		public virtual bool TryGetStringValue (out string stringValue)
		{
				return m_type.TryGetStringValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, out stringValue);
		}

		/// <summary>Get/Set the value as an int.</summary>  
		public virtual int IntValue					
		{		
			get {
				if (this.IsNull)
					throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(this.Instance, this.Property));
				return m_type.GetIntValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
			}
			
			set {
				CheckWriteable();
				m_type.SetIntValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, value);
				m_instance.OnECPropertyValueChanged (this);
			}
		}
		/// <summary> Attempt to Get the ECPropertyValue as a Int.  Returns false if the value is NULL.
		/// </summary>
		public virtual bool TryGetIntValue (out int intValue)
		{
				return m_type.TryGetIntValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, out intValue);
		}

		/// <summary>Get/Set the value as a double.</summary>
		public virtual double DoubleValue				
		{		
			get {
				if (this.IsNull)
					throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(this.Instance, this.Property));
				return m_type.GetDoubleValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
			}
			
			set {
				CheckWriteable();
				m_type.SetDoubleValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, value);
				m_instance.OnECPropertyValueChanged (this);
			}
		}
		/// <summary> Attempt to Get the ECPropertyValue as a Double.  Returns false if the value is NULL.
		/// </summary>
		public virtual bool TryGetDoubleValue (out double doubleValue)
		{
				return m_type.TryGetDoubleValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, out doubleValue);
		}

		/// <summary>The natural type in String, Int or Double types</summary>
		public virtual object NativeValue				
		{		
			get {
				if (this.IsNull)
					throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(this.Instance, this.Property));
				object v = m_type.GetNativeValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
				return v;
			}
			
			set {
				CheckWriteable();
				m_type.SetNativeValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, value);
				m_instance.OnECPropertyValueChanged (this);
			}
		}
		/// <summary> Attempt to Get the ECPropertyValue as a native type.  Returns false if the value is NULL.
		/// </summary>
		public virtual bool TryGetNativeValue (out object nativeValue)
		{
				return m_type.TryGetNativeValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, out nativeValue);
		}

		/// <summary>Get/Set the value as a geometry object.</summary>
		public virtual IGeometry GeometryValue				
		{		
			get {
				if (this.IsNull)
					throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(this.Property.Name));
				return m_type.GetGeometryValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
			}
			
			set {
				CheckWriteable();
				m_type.SetGeometryValue (
					m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, value);
				m_instance.OnECPropertyValueChanged (this);
			}
		}
		#endregion

		/// <summary>
		/// Wraps the AccessString from an ECStructValue or ECArrayValue with the member name.
		/// </summary>
		public string AccessString
		{
			get
			{
				// The contained name may be an accessor string, e.g. ECPropertyValues[7] or "property.structMember".  This call
				//		adds the dot and this property's name to it.
				IECPropertyValue	parentPropertyValue = m_container as IECPropertyValue;
				string	accessString;
				// Tested before the null check because an array value is also a parent value;
				// array members get "[i]" while struct members get ".name".
				if (m_container is LightweightArrayValue)
					accessString = string.Format ("{0}[{1}]", parentPropertyValue.AccessString, ArrayIndex);
				else
				if (parentPropertyValue != null)
					accessString = string.Format ("{0}.{1}", parentPropertyValue.AccessString, Property.Name);
				else
					accessString = Property.Name;

				return accessString;
			}
		}

		public int ArrayIndex {	get {return m_arrayIndex; }	}
    
		/// <summary>Validates a value based on the IECProperty's MinimumValue, MaximumValue, and Validator.  
		/// If Validator is set then MinValue and MaxValue are ignored.  
		/// Validator replaces MinValue and MaxValue and should not be combined with them</summary>
		/// <param name="value">Value to validate against the IECProperty's MinimumValue, MaximumValue, and Validator.</param>  
        public virtual void Validate(object value)
        {
            IECProperty     prop = this.Property;
            if (prop != null)
            {
                // A validator replaces the range check entirely; MinimumValue and MaximumValue are
                // not consulted when one is set.
                IECValidatorDelegate Validator = this.Property.Validator;
                if (Validator != null)
                {
                    Validator (this, value);
                    return;
                }

                IComparable    comparable = value as IComparable;
                // Values that are not IComparable, including null, pass without a range check.
                if (comparable == null)
                    return;

                IComparable    min = Property.MinimumValue as IComparable;
                // Bounds are inclusive: a value equal to the minimum or maximum passes.
                if (min != null && comparable.CompareTo (min) < 0)
                    throw new ECObjectsException.Validation ("MinimumValue", value, min);

                IComparable  max = Property.MaximumValue as IComparable;
                if (max != null && comparable.CompareTo (max) > 0)
                    throw new ECObjectsException.Validation ("MaximumValue", value, max);
            }
        }

		#region IDump
		virtual public void Dump (TextWriter output, string linePrefix)
		{
			// A null prefix is treated as empty so the format calls never print a null.
			if (linePrefix == null)
				linePrefix = "";
			// Checked first because StringValue would throw on a null value.
			if (IsNull)
				output.WriteLine ("{0}[\"{1}\"] is Null", linePrefix, this.AccessString);
			else
				output.WriteLine ("{0}[\"{1}\"]= <{2}>", linePrefix, this.AccessString, this.StringValue);
		}
		#endregion
		#region ICloneable
		/// <summary>
		/// Clone this object.  Makes a shallow copy since ECPropertyValues don't point to anything, i.e. their
		///		values are implicit (the parent instance's memory).
		/// </summary>
		public IECPropertyValue Clone(IECValueContainer container)
		{
			// MemberwiseClone copies the instance, property, type and index; only the container is
			// replaced, and it becomes null if the new one is not a lightweight container.
			LightweightValue vNew = (LightweightValue) this.MemberwiseClone();
			vNew.m_container = container as IECLightweightContainer;
            return vNew;
		}
		#endregion
	}

	/// <summary>
	/// Simple struct type which contains two primitives.  X, and Y are implied
	///		by this type of struct.  Use the low level accessors, or DGnPoint2D ones.
	/// </summary>
	internal class LightweightDPoint2dValue : LightweightValue, IECPrimitiveStructValue
	{
		/// <summary>
		/// Instantiate a lightweight value for the given property.
		/// </summary>
		internal LightweightDPoint2dValue (
			IECLightweightContainer			container,
			LightweightProperty	property,
			int							arrayIndex)
			: base (container, property, arrayIndex)
		{
		}

		public IECPropertyValue this[string accessString]
		{
			get
			{
				// Matching is case-sensitive apart from the listed upper and lower forms; any
				// other name returns null rather than throwing.
				switch (accessString)
				{
				case "X":
				case "x":
					// Components are numbered from 1: X=1, Y=2.
					return new ECDPoint2dComponentValue (this, 1); //X
				case "Y":
				case "y":
					return new ECDPoint2dComponentValue (this, 2);
				}
				return null;
			}
		}
	}

	/// <summary>
	/// Simple struct type which contains three primitives.  X, Y, and Z are implied
	///		by this type of struct.  Use the low level accessors, or DGnPoint3D ones.
	/// </summary>
	internal class LightweightDPoint3dValue : LightweightValue, IECPrimitiveStructValue
	{
		/// <summary>
		/// Instantiate a lightweight value for the given property.
		/// </summary>
		internal LightweightDPoint3dValue (
			IECLightweightContainer			container,
			LightweightProperty	property,
			int							arrayIndex)
			: base (container, property, arrayIndex)
		{
		}

		public IECPropertyValue this[string accessString]
		{
			get
			{
				switch (accessString)
				{
				case "X":
				case "x":
					// Components are numbered from 1: X=1, Y=2, Z=3.
					return new ECDPoint3dComponentValue (this, 1); //X
				case "Y":
				case "y":
					return new ECDPoint3dComponentValue (this, 2);
				case "Z":
				case "z":
					return new ECDPoint3dComponentValue (this, 3);
				}
				return null;
			}
		}
	}

	/// <summary>
	/// An enumerator for enuemerating properties in the lightweight object.  This must also attempt to provide all of the properties of the
	///   class definition, where values haven't been set yet.  It must also take classes which are the same as in the interface.
	/// </summary>
	internal sealed class LightweightEnumerator : IEnumerator<IECPropertyValue>
	{
		private IECClass		      		m_classDefinition;
		private IECLightweightNamedContainer m_container;
		private bool						m_includeAll;
		private IEnumerator<IECProperty>	m_classEnumerator;
		private IECPropertyValue			m_currentPropertyValue;
		private	LightweightValue			m_lightweightValue;
		private	int							m_arrayIndex;
		private bool						m_disposed = false;

		internal LightweightEnumerator (IECLightweightNamedContainer container, IECClass classDefinition, bool includeAll, int arrayIndex)
		{
			m_container = container;
			m_classDefinition = classDefinition;
			m_includeAll = includeAll;
			m_arrayIndex = arrayIndex;
			m_classEnumerator = ((IEnumerable<IECProperty>)m_classDefinition).GetEnumerator();
			m_currentPropertyValue = null;
			m_lightweightValue = null;
			return;
		}

		public IECPropertyValue Current
		{
			get
			{
				if (m_currentPropertyValue == null)
					throw new InvalidOperationException();	// we haven't enumerated anything

				return m_currentPropertyValue;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				if (m_currentPropertyValue == null)
					throw new InvalidOperationException();	// we haven't enumerated anything

				return m_currentPropertyValue;
			}
		}

		public bool MoveNext()
		{
			// Cleared first so that running out of properties returns false and leaves Current
			// throwing.
			m_currentPropertyValue = null;

			// Loops until one property yields a value; properties that produce none are skipped.
			while (m_currentPropertyValue == null && m_classEnumerator.MoveNext())
			{
				IECProperty ecProperty = m_classEnumerator.Current;
				// A null property ends the walk as if the class had no more properties.
				if (ecProperty == null)
					break;

				// set value, from container - optimization
				LightweightProperty	lecProperty = ecProperty as LightweightProperty;
				// A value already present in the container takes priority over any synthesized
				// one.
				if (null != (m_currentPropertyValue = m_container.GetPropertyValue (ecProperty.Name)))
				{
					// A property value was found on the instance
				}
				else
				if (lecProperty != null)
				{
					// Primitive properties share one reused value object, so Current is only valid
					// until the next MoveNext; callers that keep it must Clone it.
					if (lecProperty.Type is IECPrimitiveType)
					{
						// Fake it, optimization
						if (m_lightweightValue == null)
							m_lightweightValue = new LightweightValue(m_container, lecProperty, m_arrayIndex);
						else
						{
							// The Property setter also recomputes the cached type; container and
							// instance are reassigned together so they stay consistent.
							m_lightweightValue.Property = lecProperty;
							m_lightweightValue.m_container = m_container;
							m_lightweightValue.m_instance = m_container.LWInstance;
						}
						m_currentPropertyValue = m_lightweightValue;
					}
					else
						// A property value was not found above, so we wrap a lightweight struct or array value around it.
						m_currentPropertyValue = m_container [ecProperty.Name];
				}
				else
				if (m_includeAll)
				{
                    // A new null value for each step; unlike the reused primitive value, it is
                    // not overwritten on the next step.
                    NullPropertyValue npv = new NullPropertyValue (null, null, -1);
                    npv.SetForProperty(ecProperty, m_container.LWInstance);
                    m_currentPropertyValue = npv;
				}
			}

			return (null != m_currentPropertyValue);
		}

		public void Reset()
		{
			m_currentPropertyValue = null;
			// Resetting the class enumerator restarts the walk; the reused value object is kept.
			m_classEnumerator.Reset();
			return;
		}

		public void Dispose ()
		{
			if (!m_disposed)
			{
				if (m_classEnumerator != null)
					m_classEnumerator.Dispose ();

				m_disposed = true;
			}
		}
	}

	/// <summary>
	/// An enumerator for enumerating the members of a lightweight array value.
	/// </summary>
	internal sealed class LightweightArrayEnumerator : IEnumerator<IECPropertyValue>
	{
		LightweightArrayValue				m_array;
		LightweightValue					m_lightweightValue;
		IECPropertyValue					m_currentPropertyValue;
		int                     			m_currentIndex = -1;

		internal LightweightArrayEnumerator (LightweightArrayValue array)
		{
			m_array = array;
			m_lightweightValue = null;
			m_currentPropertyValue = null;
			m_currentIndex = -1;
		}

		public IECPropertyValue Current
		{
			get
			{
				if (m_currentPropertyValue == null)
					throw new InvalidOperationException();	// we haven't enumerated anything

				return m_currentPropertyValue;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				if (m_currentPropertyValue == null)
					throw new InvalidOperationException();	// we haven't enumerated anything

				return m_currentPropertyValue;
			}
		}

		public bool MoveNext()
		{
			// Index starts at -1, so the first call moves to 0; Count is read again on every step,
			// so the walk follows any change in size.
			if (++m_currentIndex >= m_array.Count)
				return false;					// end of the array
			// Primitive elements share one value object whose index is moved; Current is
			// overwritten on each MoveNext.
			if (((IECArrayType)m_array.Type).ElementType is IECPrimitiveType)
			{
				// optimization, create once and return over and over:
				if (m_lightweightValue == null)
					m_lightweightValue = new LightweightValue(m_array, (LightweightProperty)m_array.Property, m_currentIndex);
				else
					m_lightweightValue.m_arrayIndex = m_currentIndex;
				m_currentPropertyValue = m_lightweightValue;
			}
			else
				m_currentPropertyValue = m_array[m_currentIndex];

			return (null != m_currentPropertyValue);
		}

		public void Reset()
		{
			m_currentPropertyValue = null;
			m_currentIndex = -1;
			return;
		}

		public void Dispose ()
		{
		}
	}

	/// <summary>
	/// Driver for an array of structures whether specified in the ECSchema or a primitive
	///		array in the ECContainer
	/// </summary>
	internal class LightweightArrayValue : ECArrayValue, IECLightweightContainer, IECStructArrayValue
	{
		public LightweightArrayValue (LightweightProperty property, IECLightweightContainer instance) : base (property, instance)
		{
		}

		#region IECArray
		public override bool IsFixedSize {
			get { return ((LightweightArrayType)Property.Type).IsFixedSize (((LightweightInstance)this.Instance).m_instanceData, ((LightweightProperty)Property).m_propertyData, this); }
		}
		
		protected override IECPropertyValue GetArrayMember(int index, bool createPropertyIfNotFound, bool createStructIfNotFound)
		{
			// Indexes at or past the backing count go to the list and follow the caller's create
			// flags.
			if (index >= BackingCount)
				return base.GetArrayMember (index, createPropertyIfNotFound, createStructIfNotFound);

			// Members within the backing count always exist, so they are always created.
			return base.GetArrayMember (index, true, true);
		}

		/// <summary> Return the number of items in the array.  Use with Put to copy an array value.
		/// </summary>
		public override int Count				{ get {
			// Stored items and list entries may differ in number; with 3 stored and 5 listed,
			// Count is 5.
			int							backingCount = BackingCount;		// Unmanaged Count
			int							listCount = base.Count;
			return Math.Max (backingCount, listCount);
		} }

		internal int BackingCount		
		{
			get
			{	
				return ((LightweightArrayType)Property.Type).GetCount (((LightweightInstance)this.Instance).m_instanceData, ((LightweightProperty)Property).m_propertyData, this);
			}
		}

		public override void Clear ()
		{
			if (IsFixedSize)
				throw new ECObjectsException.ArrayFixedSize (base.Property.Name);

			((LightweightArrayType)Property.Type).Clear (((LightweightInstance)this.Instance).m_instanceData, ((LightweightProperty)Property).m_propertyData, this);
			// The backing store is cleared first, then the managed list, so both end up empty.
			base.Clear ();
		}
		public override void RemoveAt(int index)
		{
			if (IsFixedSize)
				throw new ECObjectsException.ArrayFixedSize (base.Property.Name);
			// Bounds are checked against Count, the larger of the stored and listed sizes.
			if (index < 0 || index >= Count)
				throw new ECObjectsException.OutOfBounds(index, base.Property.Name);

			((LightweightArrayType)Property.Type).RemoveAt (((LightweightInstance)this.Instance).m_instanceData, ((LightweightProperty)Property).m_propertyData, index, this);

			// The list may not be the same size as the backing store
			if (index < base.Count)
				base.RemoveAt (index);
		}
		#endregion

		#region IECLightweightContainer
		public LightweightInstance LWInstance {
			get { return (LightweightInstance)this.Instance; }
		}
		#endregion

		#region IEnumerable
		/// <summary>
		/// Get an enumerator for the contained value objects.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator()
		{
			return new LightweightArrayEnumerator (this);
		}

		/// <summary>
		/// Get an enumerator for the contained value objects. 
		/// </summary>
		public override System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
		{
			return new LightweightArrayEnumerator (this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion

		#region IECStructArrayValue
		/// <summary> Add a new member and return it, of the specified ECClass</summary>
		public IECStructValue Add(IECClass memberType)
		{
			if (IsFixedSize)
				throw new ECObjectsException.ArrayFixedSize (base.Property.Name);

			// We need to create even if null, because the "IECStructValue" we are casting to could expect it to
			//		have any amount of values in it.
			IECStructValue newValue = memberType.CreateArrayMember (this, this.Count) as IECStructValue;

			// Intentionally set the base, because we call BackingCount.  Cannot create here, that way users can still
			//		remove them if they don't like the way they got initialized.
			m_entriesArray.Add (newValue);
			// Array-count listeners are notified only when an instance is present.
			if (Instance != null)
				Instance.OnECArrayCountChanged (this);

			return newValue;
		}
		/// <summary> add a new member and return it, of the specified ECClass whose name is in the ECSchema in which this ECInstance is defined.</summary>
		public IECStructValue Add(string memberType)
		{
			IECSchema schema = ((IECInstance)Instance).ClassDefinition.Schema;

			IECClass    newClass;
			// The class is looked up in the instance's schema and its base classes; an unknown
			// name returns null and adds nothing.
			if (null != (newClass = schema.GetClass(memberType, SchemaReferenceSearchType.BaseClasses)))
				return this.Add(newClass);

			return null;
		}
		#endregion
	}
}
