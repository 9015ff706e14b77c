/*
 * Describes an array-valued property whose storage lives outside the object model. Element count,
 * fixed-size state, removal and clearing are answered by caller-supplied delegates, which receive
 * the instance data and the property data. The short constructor needs only the count delegate.
 * When an optional delegate is absent, the array reports itself as fixed size, and removal and
 * clearing do nothing. CreateValue checks that both the property and the container are lightweight
 * before wrapping them in an array value. The scalar accessors refuse, by throwing or by returning
 * false, because the array as a whole has no scalar value.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Lightweight
{
	#region LightweightArrayType

	public class LightweightArrayType : ECArrayType, IECLightweightType
		{
		/// <summary>
		/// The delegate shapes mirror the element accessors; where no index applies, the integer
		/// slot is passed as 0.
		/// </summary>
		public delegate int			CountDelegate (object instanceData, object propertyData, int unused, IECPropertyValue propVal);
		public delegate bool		IsFixedSizeDelegate (object instanceData, object propertyData, int unused, IECPropertyValue propVal);
		public delegate void		RemoveAtDelegate (object instanceData, object propertyData, int index, IECPropertyValue propVal);
		public delegate void		ClearDelegate (object instanceData, object propertyData, int unused, IECPropertyValue propVal);


		internal CountDelegate m_countDelegate;
		internal IsFixedSizeDelegate m_isFixedSizeDelegate;
		internal RemoveAtDelegate m_removeAtDelegate;
		internal ClearDelegate m_clearDelegate;

		/// <summary>
		/// With only a count supplied, the array reports fixed size and ignores RemoveAt and Clear.
		/// </summary>
		public LightweightArrayType (IECLightweightType elementType, CountDelegate countDelegate) : this (elementType, countDelegate, null, null, null)
			{
			}

		public LightweightArrayType (IECLightweightType elementType, CountDelegate countDelegate, 
						IsFixedSizeDelegate isFixedSizeDelegate, RemoveAtDelegate removeAtDelegate, ClearDelegate clearDelegate) : base (elementType)
			{
			m_countDelegate			= countDelegate;
			m_isFixedSizeDelegate	= isFixedSizeDelegate;
			m_removeAtDelegate		= removeAtDelegate;
			m_clearDelegate			= clearDelegate;
			}

		public int GetCount (object instanceData, object propertyData, IECPropertyValue propVal)
			{
			// ECArrayType doesn't know how to determine its size.  This isn't a CA abstract array.
			return m_countDelegate (instanceData, propertyData, 0, propVal);
			}

		public bool IsFixedSize (object instanceData, object propertyData, IECPropertyValue propVal)
			{
			// With no delegate, the array cannot grow or shrink, so it is treated as fixed size.
			if (null == m_isFixedSizeDelegate)
				return true;
			return m_isFixedSizeDelegate (instanceData, propertyData, 0, propVal);
			}

		public void RemoveAt (object instanceData, object propertyData, int index, IECPropertyValue propVal)
			{
			// Without a removal delegate the call silently does nothing; the index is not
			// range-checked here and is passed to the delegate as given.
			if (null == m_removeAtDelegate)
				return;
			m_removeAtDelegate (instanceData, propertyData, index, propVal);
			}

		public void Clear (object instanceData, object propertyData, IECPropertyValue propVal)
			{
			if (null == m_clearDelegate)
				return;
			m_clearDelegate (instanceData, propertyData, 0, propVal);
			}

		/// <summary>
		/// The checks run in a set order: null property, a property whose type is not this exact
		/// object, a container that is not lightweight, and a property that is not a
		/// LightweightProperty. Each raises its own exception before any value is built.
		/// </summary>
		public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
			{
			if (null == property)
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");

			if (this != property.Type)
				throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "IECArrayType");

			IECLightweightContainer lwContainer;
			if (null == (lwContainer = container as IECLightweightContainer))
				throw new ECObjectsException.CantConvert ("Instance", "LightweightInstance");

			LightweightProperty lightweightProperty;
			if (null == (lightweightProperty = property as LightweightProperty))
				throw new ECObjectsException.CantConvert ("Property", "LightweightProperty");

			return new LightweightArrayValue (lightweightProperty, lwContainer);
			}


		#region accessors

		/// <summary>
		/// Scalar reads of the whole array throw, while the Try forms report failure with null or
		/// zero instead; derived types may override either kind.
		/// </summary>
		public virtual string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			throw new ECObjectsException.CantConvert ("Array", "String");
			}
			
		public virtual bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
			{
			stringValue = null;
			return false;
			}

		public virtual int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			throw new ECObjectsException.CantConvert ("Array", "Int");
			}

		public virtual bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
			{
			intValue = 0;
			return false;
			}

		public virtual double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			throw new ECObjectsException.CantConvert ("Array", "Double");
			}

		public virtual bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
			{
			doubleValue = 0;
			return false;
			}
			
		/// <summary>
		/// Unlike its neighbours this getter is not virtual, so derived types cannot override it.
		/// </summary>
		public string GetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			throw new ECObjectsException.CantConvert ("Array", "XmlString");
			}
			
		public virtual bool TryGetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
			{
			stringValue = null;
			return false;
			}

		public virtual object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			throw new ECObjectsException.CantConvert ("Array", "Native");
			}

		public virtual bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object nativeValue)
			{
			nativeValue = null;
			return false;
			}

		public virtual IGeometry GetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			// Unlike the other accessors, the geometry conversions pass the exception through
			// ThrowingPolicy.Apply before throwing it.
			throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert ("Array", "geometry"));
			}
			
		public virtual bool TryGetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryValue)
			{
			geometryValue = null;
			return false;
			}

	
		/// <summary>
		/// Each setter refuses to assign a scalar to the array and names the source type first in
		/// the exception.
		/// </summary>
		public virtual void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
			{
			throw new ECObjectsException.CantConvert ("String", "Array");
			}
			
		public virtual void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
			{
			throw new ECObjectsException.CantConvert ("Int", "Array");
			}

		public virtual void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
			{
			throw new ECObjectsException.CantConvert ("Double", "Array");
			}

		public virtual void SetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
			{
			throw new ECObjectsException.CantConvert ("XmlString", "Array");
			}
			
		public virtual void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
			{
			throw new ECObjectsException.CantConvert ("Native", "Array");
			}
			
		public virtual void SetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value)
			{
			throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert ("geometry", "Array"));
			}

		#endregion


		/// <summary>
		/// This is always null, so a LightweightProperty of array type never reports
		/// ReadOnlyPerInstance.
		/// </summary>
		public ReadOnlyDelegate IsReadOnlyDelegate
			{
			get { return null; }
			}
		}

	#endregion

}
