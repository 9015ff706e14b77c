using System;
using Bentley.Geometry;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;
using System.ComponentModel;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.UI;

namespace Bentley.ECObjects.Lightweight
{
	#region Point 2D
	/// <summary>
	/// This class contains the supporting data and code to implement a 2D point ECType.
	/// This is a two double X,Y pair... as most lightweight primitive types are, this
	/// class can be supplied with delegates that get, try get, and set the underlying 
	/// data or the user can inherit from this class and provide overrides.
	/// </summary>
	public class LightweightDPoint2dType : LightweightPrimitiveType
	{
		private ValueDelegate m_valueDelegate;
		private SetDelegate m_setDelegate;
		private TryValueDelegate m_tryValueDelegate;

		/// <summary>
		/// LightwightDPoint2dType constructor simply takes two delegates and initializes this instance.
		/// </summary>
		/// <param name="valueDelegate">Required, must not be null.</param>
		/// <param name="setDelegate">Optional, if left null, type will be read-only.</param>
		public LightweightDPoint2dType(ValueDelegate valueDelegate, SetDelegate setDelegate)
			:
			base("point2d")
		{
			// The try delegate stays null in this overload, so every Try* method falls back to the
			// base IsNull check.
			m_valueDelegate = valueDelegate;
			m_setDelegate = setDelegate;
		}

		/// <summary>
		/// LightwightDPoint2dType constructor simply takes two delegates and initializes this instance.
		/// </summary>
		/// <param name="valueDelegate">Required, must not be null.</param>
		/// <param name="setDelegate">Optional, if left null, type will be read-only.</param>
		/// <param name="tryValueDelegate">Optional, if left null, then all values will be assumed to be non-null.</param>
		public LightweightDPoint2dType(ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate)
			:
			base("point2d")
		{
			m_valueDelegate = valueDelegate;
			m_setDelegate = setDelegate;
			// A null try delegate is allowed and behaves like the two-argument constructor.
			m_tryValueDelegate = tryValueDelegate;
		}

		/// <summary>
		/// Creates the lightweight property value in the property's container.
		/// </summary>
		/// <param name="property">Contstraining property</param>
		/// <param name="container">Owning container</param>
		/// <returns>New IECPropertyValue</returns>
		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			// The value -1 marks a plain, non-array value. The casts require the container and
			// property to be the lightweight implementations, and any other implementation throws
			// InvalidCastException.
			return new LightweightDPoint2dValue((IECLightweightContainer)container, (LightweightProperty)property, -1);
		}

		/// <summary>
		/// Creates the lightweight array member in the owning array.
		/// </summary>
		/// <param name="owningArray">Owning array</param>
		/// <param name="arrayIndex">Index of array element</param>
		/// <returns>New IECPropertyValue</returns>
		public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
		{
			// The owning array doubles as the lightweight container for its members. The element's
			// property is the array's own property, and arrayIndex selects the slot.
			return new LightweightDPoint2dValue((IECLightweightContainer)owningArray, (LightweightProperty)owningArray.Property, arrayIndex);
		}

		/// <summary>
		/// Returns DPoint2d
		/// </summary>
		public override System.Type NativeCLRType
		{
			get
			{
				// The native value of this type is the DPoint2d struct, boxed when returned as
				// object.
				return typeof(Bentley.Geometry.DPoint2d);
			}
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return formatted string value of DPoint2d.
		/// Formatted meaning in the form of 'X,Y'.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>String value of DPoint2d.</returns>
		public override string GetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			DPoint2d value;
			// The value delegate is required. If it is null, the call throws
			// NullReferenceException, because the constructors do not check it.
			m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
			// This is the display form, which uses default double formatting and can drop trailing
			// digits. Do not use this text where the value has to round-trip. GetXmlStringValue
			// exists for that.
			return string.Format("{0},{1}", value.x, value.y);
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return formatted XML string value of DPoint2d\n
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>XML string value of DPoint2d.</returns>
		public override string GetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			DPoint2d value;
			m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
			// The "r" round-trip format writes enough digits for the text to parse back to exactly
			// the same double. With default formatting, 0.1 + 0.2 is written as "0.3" and reads
			// back as a different value. With "r" it is written as "0.30000000000000004". Keep
			// this format for persisted XML so that a save followed by a load does not move
			// points.
			return String.Format("{0:r},{1:r}", value.x, value.y);
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return DPoint2d as an object value.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>DPoint2d.</returns>
		public override object GetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			// the DPoint2d ValueDelegate always returns non-null
			DPoint2d value;
			// No nullness check is made here. The value delegate is always called and its point is
			// returned boxed, even for a slot that IsNull would report as null.
			m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
			return value;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get formatted string value of DPoint2d (has format of 'X,Y').\n
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get formatted string value of DPoint2d (has format of 'X,Y').
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="stringValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public override bool TryGetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
		{
			// When a try delegate is supplied, it alone decides nullness. If it returns false, the
			// else-if branch is skipped, so IsNull is never consulted and the result is
			// null/false.
			if (m_tryValueDelegate != null)
			{
				DPoint2d value;
				if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
				{
					stringValue = string.Format("{0},{1}", value.x, value.y);
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				DPoint2d value;
				m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
				stringValue = string.Format("{0},{1}", value.x, value.y);
				return true;
			}
			// This is reached when either source reports null. The out string is set to null so
			// the caller never sees a partial value.
			stringValue = null;
			return false;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get formatted XML string value of DPoint2d (has format of 'X,Y').\n
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get formatted XML string value of DPoint2d (has format of 'X,Y').
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="stringValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public override bool TryGetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
		{
			// The same selection rule applies as in TryGetStringValue. Only the number format
			// differs, using round-trip "r" so the output can be parsed back exactly.
			if (m_tryValueDelegate != null)
			{
				DPoint2d value;
				if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
				{
					stringValue = string.Format("{0:r},{1:r}", value.x, value.y);
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				DPoint2d value;
				m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
				stringValue = string.Format("{0:r},{1:r}", value.x, value.y);
				return true;
			}
			stringValue = null;
			return false;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get DPoint2d (as object) which is produced by the TryValueDelegate.
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get DPoint2d (as object) which is produced by the ValueDelegate.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="objectValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public override bool TryGetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
		{
			// The point is boxed into objectValue. A false return always leaves objectValue null,
			// never a default (0,0) point.
			if (m_tryValueDelegate != null)
			{
				DPoint2d value;
				if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
				{
					objectValue = value;
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				DPoint2d value;
				m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
				objectValue = value;
				return true;
			}
			objectValue = null;
			return false;
		}

		/// <summary>
		/// Calls the SetDelegate passed into constructor and sets the data that the intance property value points to if SetDelegate was given.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">String formatted value of DPoint2d to be set (has format of 'X,Y').</param>
		public override void SetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
		{
			// The read-only check comes before parsing. A property without a setter therefore
			// reports ReadOnly even when the text is malformed, rather than a parse error.
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			DPoint2d dPoint;
			// The text is expected in the 'X,Y' form that GetStringValue and GetXmlStringValue
			// produce. Parsing fails inside StringToDPoint2d before any validation or storage
			// happens.
			ECObjects.StringToDPoint2d(out dPoint, value);
			// Validation runs on the parsed point before the setter is called. A value the
			// property rejects therefore never reaches the underlying data.
			propVal.Validate(dPoint);
			// The point is passed by ref, so the set delegate receives the same local that was
			// validated.
			m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref dPoint);
		}

		/// <summary>
		/// This method will throw an exception
		/// Can't use this method to set the data that the intance property value points to.
		/// </summary>
		/// <param name="instanceData">System object (or null) corresponding to the owning container/provider.</param>
		/// <param name="propertyData">System object (or null) corresponding to the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Integer value</param>
		public override void SetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
		{
			// The read-only check is repeated here so that a property without a setter reports
			// ReadOnly instead of CantConvert. Keep this order consistent with the other setters.
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			// A single integer cannot describe an X,Y pair, so this conversion is always refused
			// for a writable property.
			throw new ECObjectsException.CantConvert("int", "point2d");
		}

		/// <summary>
		/// This method will throw an exception
		/// Can't use this method to set the data that the intance property value points to.
		/// </summary>
		/// <param name="instanceData">System object (or null) corresponding to the owning container/provider.</param>
		/// <param name="propertyData">System object (or null) corresponding to the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Double value</param>
		public override void SetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			throw new ECObjectsException.CantConvert("double", "point2d");
		}

		/// <summary>
		/// Calls the SetDelegate passed into constructor and sets the data that the intance property value points to if SetDelegate was given.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of DPoint2d to be set.</param>
		public override void SetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			// Validate sees the boxed object before the cast. Any rejection by the property is
			// therefore raised before an unboxing error could occur.
			propVal.Validate(value);
			// Unboxing requires the boxed value to be exactly DPoint2d. A null, a DPoint3d or any
			// other type throws InvalidCastException or NullReferenceException here.
			DPoint2d mmDPoint2d = (DPoint2d)value;
			m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref mmDPoint2d);
		}

		/// <summary>
		/// Gets DPoint2d.
		/// </summary>
		/// <param name="point">DPoint2d that will be set out param</param>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		public delegate void ValueDelegate
		(
			out DPoint2d point,
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal
		);

		/// <summary>
		/// Delegate for setting DPoint2d
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of DPoint2d to be set.</param>
		public delegate void SetDelegate
		(
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal,
			ref DPoint2d value
		);

		/// <summary>
		/// Returns a bool to specify if value is null.
		/// </summary>
		/// <param name="actualValue">Value of DPoint2d</param>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public delegate bool TryValueDelegate
		(
			out DPoint2d actualValue,
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal
		);
	}
	#endregion
	
	#region Point 3D
	/// <summary>
	/// This class contains the supporting data and code to implement a 3D point ECType.
	/// This is a three double X,Y,Z triple... as most lightweight primitive types are, this
	/// class can be supplied with delegates that get, try get, and set the underlying 
	/// data or the user can inherit from this class and provide overrides.
	/// </summary>
	public class LightweightDPoint3dType : LightweightPrimitiveType
	{
		private ValueDelegate m_valueDelegate;
		private SetDelegate m_setDelegate;
		private TryValueDelegate m_tryValueDelegate;

		/// <summary>
		/// LightwightDPoint3dType constructor simply takes two delegates and initializes this instance.
		/// </summary>
		/// <param name="valueDelegate">Required, must not be null.</param>
		/// <param name="setDelegate">Optional, if left null, type will be read-only.</param>
		public LightweightDPoint3dType(ValueDelegate valueDelegate, SetDelegate setDelegate)
			:
			base("point3d")
		{
			m_valueDelegate = valueDelegate;
			m_setDelegate = setDelegate;
		}

		/// <summary>
		/// LightwightDPoint3dType constructor simply takes two delegates and initializes this instance.
		/// </summary>
		/// <param name="valueDelegate">Required, must not be null.</param>
		/// <param name="setDelegate">Optional, if left null, type will be read-only.</param>
		/// <param name="tryValueDelegate">Optional, if left null, then all values will be assumed to be non-null.</param>
		public LightweightDPoint3dType(ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate)
			:
			base("point3d")
		{
			m_valueDelegate = valueDelegate;
			m_setDelegate = setDelegate;
			m_tryValueDelegate = tryValueDelegate;
		}

		/// <summary>
		/// Creates the lightweight property value in the property's container.
		/// </summary>
		/// <param name="property">Contstraining property</param>
		/// <param name="container">Owning container</param>
		/// <returns>New IECPropertyValue</returns>
		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			// The value -1 marks a non-array value, and both casts require the lightweight
			// container and property types.
			return new LightweightDPoint3dValue((IECLightweightContainer)container, (LightweightProperty)property, -1);
		}

		/// <summary>
		/// Creates the lightweight array member in the owning array.
		/// </summary>
		/// <param name="owningArray">Owning array</param>
		/// <param name="arrayIndex">Index of array element</param>
		/// <returns>New IECPropertyValue</returns>
		public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
		{
			// The array itself acts as the member's container, and the member uses the array's
			// property with its own index.
			return new LightweightDPoint3dValue((IECLightweightContainer)owningArray, (LightweightProperty)owningArray.Property, arrayIndex);
		}

		/// <summary>
		/// Returns DPoint3d
		/// </summary>
		public override System.Type NativeCLRType
		{
			get
			{
				return typeof(Bentley.Geometry.DPoint3d);
			}
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return formatted string value of DPoint3d.
		/// Formatted meaning in the form of 'X,Y,Z'.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>String value of DPoint3d.</returns>
		public override string GetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			DPoint3d value;
			m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
			// The display form is 'X,Y,Z' with default double formatting, and digits beyond the
			// default precision may be dropped.
			return string.Format("{0},{1},{2}", value.x, value.y, value.z);
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return formatted XML string value of DPoint3d\n
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>XML string value of DPoint3d.</returns>
		public override string GetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			DPoint3d value;
			m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
			// Round-trip "r" formatting keeps all three coordinates bit-exact when the XML is read
			// back.
			return String.Format("{0:r},{1:r},{2:r}", value.x, value.y, value.z);
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return DPoint3d as an object value.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>DPoint3d.</returns>
		public override object GetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			// the DPoint3d ValueDelegate always returns non-null
			DPoint3d value;
			m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
			return value;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get formatted string value of DPoint3d (has format of 'X,Y,Z').\n
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get formatted string value of DPoint3d (has format of 'X,Y,Z').
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="stringValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public override bool TryGetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
		{
			// A try delegate that returns false yields null/false directly. The IsNull fallback
			// below runs only when no try delegate was given.
			if (m_tryValueDelegate != null)
			{
				DPoint3d value;
				if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
				{
					stringValue = string.Format("{0},{1},{2}", value.x, value.y, value.z);
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				DPoint3d value;
				m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
				stringValue = string.Format("{0},{1},{2}", value.x, value.y, value.z);
				return true;
			}
			stringValue = null;
			return false;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get formatted XML string value of DPoint3d (has format of 'X,Y,Z').\n
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get formatted XML string value of DPoint3d (has format of 'X,Y,Z').
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="stringValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public override bool TryGetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
		{
			if (m_tryValueDelegate != null)
			{
				DPoint3d value;
				if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
				{
					stringValue = string.Format("{0:r},{1:r},{2:r}", value.x, value.y, value.z);
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				DPoint3d value;
				m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
				stringValue = string.Format("{0:r},{1:r},{2:r}", value.x, value.y, value.z);
				return true;
			}
			stringValue = null;
			return false;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get DPoint3d (as object) which is produced by the TryValueDelegate.
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get DPoint3d (as object) which is produced by the ValueDelegate.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="objectValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public override bool TryGetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
		{
			// On success the DPoint3d is boxed. On failure objectValue is always null, not an
			// origin point.
			if (m_tryValueDelegate != null)
			{
				DPoint3d value;
				if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
				{
					objectValue = value;
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				DPoint3d value;
				m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
				objectValue = value;
				return true;
			}
			objectValue = null;
			return false;
		}

		/// <summary>
		/// Calls the SetDelegate passed into constructor and sets the data that the intance property value points to if SetDelegate was given.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">String formatted value of DPoint3d to be set (has format of 'X,Y,Z').</param>
		public override void SetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
		{
			// The read-only check comes first, so that a property without a setter reports
			// ReadOnly before the text is parsed.
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			DPoint3d dPoint;
			// StringToPoint parses the 'X,Y,Z' text. A parse failure throws before Validate or the
			// setter runs.
			ECObjects.StringToPoint(out dPoint, value);
			// The parsed point is validated before the setter is called, so a rejected value never
			// reaches storage.
			propVal.Validate(dPoint);
			m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref dPoint);
		}

		/// <summary>
		/// This method will throw an exception
		/// Can't use this method to set the data that the intance property value points to.
		/// </summary>
		/// <param name="instanceData">System object (or null) corresponding to the owning container/provider.</param>
		/// <param name="propertyData">System object (or null) corresponding to the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Integer value</param>
		public override void SetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
		{
			// A writable property is still refused here, because an integer cannot form an X,Y,Z
			// triple. A read-only one reports ReadOnly first.
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			throw new ECObjectsException.CantConvert("int", "point");
		}

		/// <summary>
		/// This method will throw an exception
		/// Can't use this method to set the data that the intance property value points to.
		/// </summary>
		/// <param name="instanceData">System object (or null) corresponding to the owning container/provider.</param>
		/// <param name="propertyData">System object (or null) corresponding to the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Double value</param>
		public override void SetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			throw new ECObjectsException.CantConvert("double", "point");
		}

		/// <summary>
		/// Calls the SetDelegate passed into constructor and sets the data that the intance property value points to if SetDelegate was given.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of DPoint3d to be set.</param>
		public override void SetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			// Validation happens on the boxed object ahead of the unboxing cast.
			propVal.Validate(value);
			// Unboxing requires exactly DPoint3d. A boxed DPoint2d or a null throws here, after
			// Validate has already accepted it.
			DPoint3d mmDPoint3d = (DPoint3d)value;
			m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref mmDPoint3d);
		}

		/// <summary>
		/// Gets DPoint3d.
		/// </summary>
		/// <param name="point">DPoint3d that will be set out param</param>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		public delegate void ValueDelegate
		(
			out DPoint3d point,
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal
		);

		/// <summary>
		/// Delegate for setting DPoint3d
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of DPoint3d to be set.</param>
		public delegate void SetDelegate
		(
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal,
			ref DPoint3d value
		);

		/// <summary>
		/// Returns a bool to specify if value is null.
		/// </summary>
		/// <param name="actualValue">Value of DPoint3d</param>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public delegate bool TryValueDelegate
		(
			out DPoint3d actualValue,
			object instanceData, 
			object propertyData, 
			int arrayIndex, 
			IECPropertyValue propVal
		);
	}
	#endregion
	
	#region Geometry
	/// <summary>
	/// This class contains the supporting data and code to implement a Geometry ECType.
	/// As most lightweight primitive types are, this class can be supplied with delegates 
	/// that get, try get, and set the underlying data or the user can inherit from this class 
	/// and provide overrides.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(Bentley.ECObjects.UI.ReadOnlyStringValueConverter))]
	public class LightweightGeometryType : LightweightPrimitiveType
	{
		private ValueDelegate m_valueDelegate;
		private TryValueDelegate m_tryValueDelegate;
		private SetDelegate m_setDelegate;

		/// <summary>
		/// LightwightGeometryType constructor simply takes two delegates and initializes this instance.
		/// </summary>
		/// <param name="valueDelegate">Required, must not be null.</param>
		/// <param name="setDelegate">Optional, if left null, type will be read-only.</param>
		public LightweightGeometryType(ValueDelegate valueDelegate, SetDelegate setDelegate)
			:
			base(typeof(IGeometry).FullName)
		{
			// No try delegate is stored, so nullness is decided by the base IsNull check.
			m_valueDelegate = valueDelegate;
			m_setDelegate = setDelegate;
		}

		/// <summary>
		/// LightwightGeometryType constructor simply takes two delegates and initializes this instance.
		/// </summary>
		/// <param name="valueDelegate">Required, must not be null.</param>
		/// <param name="setDelegate">Optional, if left null, type will be read-only.</param>
		/// <param name="tryValueDelegate">Optional, if left null, then all values will be assumed to be non-null.</param>
		public LightweightGeometryType(ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate)
			:
			base(typeof(IGeometry).FullName)
		
		{
			m_valueDelegate = valueDelegate;
			m_setDelegate = setDelegate;
			m_tryValueDelegate = tryValueDelegate;
		}

		/// <summary>
		/// Returns IGeometry
		/// </summary>
		public override System.Type NativeCLRType
		{
			get
			{
				// NativeCLRType names the IGeometry interface, not a concrete geometry class.
				return typeof(Bentley.Geometry.Common.IGeometry);
			}
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return formatted XmlString value of IGeometry object.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>Formatted XmlString value of IGeometry object.</returns>
		override public string GetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			// The plain string form of geometry is its XML serialization, so GetStringValue and
			// the XML form produce the same text.
			IGeometry geometryValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
			return CGXmlSerializationHelper.SerializeGeometry(geometryValue);
		}

		/// <summary>
		/// Calls the ValueDelegate passed into constructor and return the native geometry of the IGeometry object.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>Native geometry object.</returns>
		override public object GetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			// This returns the wrapped native geometry, not the IGeometry itself. The value
			// delegate's result is dereferenced, so it must return a non-null geometry here.
			return m_valueDelegate(instanceData, propertyData, arrayIndex, propVal).NativeGeometry;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get formatted XmlString value of IGeometry object.\n
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get formatted XmlString value of IGeometry object.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="stringValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		override public bool TryGetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
		{
			// A try delegate that returns false yields null/false directly. IsNull is only
			// consulted when no try delegate exists.
			if (m_tryValueDelegate != null)
			{
				IGeometry geometryValue;
				if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out geometryValue))
				{
					// The geometry from the try delegate is serialized to XML, as in
					// GetStringValue.
					stringValue = CGXmlSerializationHelper.SerializeGeometry(geometryValue);
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				IGeometry geometryValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
				stringValue = CGXmlSerializationHelper.SerializeGeometry(geometryValue);
				return true;
			}
			stringValue = null;
			return false;
		}

		/// <summary>
		/// Checks if TryValueDelegate was passed into constructor.
		///   If TryValueDelegate not null, call TryValueDelegate passed into constructor and if returns true get IGeometry (as object) which is produced by the TryValueDelegate.
		///   If TryValueDelegate is null, call ValueDelegate passed into constructor and get IGeometry (as object) which is produced by the ValueDelegate.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="objectValue">out, set only if value not null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		override public bool TryGetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
		{
			// Unlike GetNativeValue, this returns the IGeometry object rather than its
			// NativeGeometry.
			if (m_tryValueDelegate != null)
			{
				IGeometry geometryValue;
				if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out geometryValue))
				{
					objectValue = geometryValue;
					return true;
				}
			}
			else if (!IsNull(instanceData, propertyData, arrayIndex, propVal))
			{
				// The IGeometry from the value delegate is returned as is, again not unwrapped to
				// its native geometry.
				objectValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
				return true;
			}
			objectValue = null;
			return false;
		}

		/// <summary>
		/// Calls the SetDelegate passed into constructor and sets the data that the intance property value points to if SetDelegate was given.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of IGeometry to be set.</param>
		override public void SetGeometryValue
		(
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal,
			IGeometry value
		)
		{
			// ok to set null, throws if setter null or if non-nullable type
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			// Null is passed to Validate as well. Whether null is accepted is decided by the
			// property, not here.
			propVal.Validate(value);
			m_setDelegate(instanceData, propertyData, arrayIndex, propVal, value);
		}

		/// <summary>
		/// Calls the SetDelegate passed into constructor and sets the data that the intance property value points to if SetDelegate was given.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of IGeometry to be set.</param>
		override public void SetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			// The XML is deserialized before validation, so malformed text throws before the
			// property or storage is touched.
			IGeometry geometryValue = CGXmlSerializationHelper.DeserializeGeometry(value);
			propVal.Validate(geometryValue);
			// The geometry object is handed to the setter by reference, with no copy made here.
			m_setDelegate(instanceData, propertyData, arrayIndex, propVal, geometryValue);
		}

		/// <summary>
		/// This method will throw an exception
		/// Can't use this method to set the data that the intance property value points to.
		/// </summary>
		/// <param name="instanceData">System object (or null) corresponding to the owning container/provider.</param>
		/// <param name="propertyData">System object (or null) corresponding to the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Integer value</param>
		override public void SetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			// An integer cannot describe geometry, so a writable property always refuses this
			// conversion.
			throw new ECObjectsException.CantConvert("int", typeof(IGeometry).FullName);
		}

		/// <summary>
		/// This method will throw an exception
		/// Can't use this method to set the data that the intance property value points to.
		/// </summary>
		/// <param name="instanceData">System object (or null) corresponding to the owning container/provider.</param>
		/// <param name="propertyData">System object (or null) corresponding to the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Double value</param>
		override public void SetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			throw new ECObjectsException.CantConvert("double", typeof(IGeometry).FullName);
		}

		/// <summary>
		/// Calls the SetDelegate passed into constructor and sets the data that the intance property value points to if SetDelegate was given.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of IGeometry to be set.</param>
		override public void SetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
		{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly(propVal);
			// Validate sees the raw object first. A null then passes through the cast below
			// unchanged.
			propVal.Validate(value);
			// A reference cast lets null through as null. Any object that does not implement
			// IGeometry throws InvalidCastException.
			IGeometry geometryValue = (IGeometry)value;
			m_setDelegate(instanceData, propertyData, arrayIndex, propVal, geometryValue);
		}

		/// <summary>
		/// Delegate for return IGeometry.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <returns>IGeometry object.</returns>
		public delegate IGeometry ValueDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

		/// <summary>
		/// Delegate for return IGeometry. Returns node only if specific condition is met.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="geometryValue">If condition specified is met, geometryValue will not be null, otherwise it is null.</param>
		/// <returns>True if the value is non-null, false if the value is null.</returns>
		public delegate bool TryValueDelegate
		(
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal,
			out IGeometry geometryValue
		);

		/// <summary>
		/// Delegate for setting IGeometry node.
		/// </summary>
		/// <param name="instanceData">An opaque object or system object specific to the container/provider that was used to create the value.</param>
		/// <param name="propertyData">An opaque object or system object specific to the container/provider that was used to create the property.</param>
		/// <param name="arrayIndex">-1 for non-array values, otherwise, 0 based array index.</param>
		/// <param name="propVal">Corresponding property value. Never null.</param>
		/// <param name="value">Value of IGeometry to be set.</param>
		public delegate void SetDelegate
		(
			object instanceData,
			object propertyData,
			int arrayIndex,
			IECPropertyValue propVal,
			IGeometry value
		);
	}
	#endregion
}
