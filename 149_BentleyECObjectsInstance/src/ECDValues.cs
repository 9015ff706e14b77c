/*
 * Implements point and binary property values on top of ECDValueContainer storage. Point values
 * read and write whole points through the container. A write checks read-only, validates, stores,
 * and raises OnECPropertyValueChanged on the owning instance only when the store reports Success.
 * The component classes expose a single coordinate as a double property value: they read the whole
 * point from the parent's NativeValue, change one coordinate, and write the point back, so every
 * parent rule still applies. The calculated Point2d value runs its evaluator before reads, guarded
 * against re-entry, and the binary value stores byte arrays and formats them as Base64.
 */
using System;
using System.IO;
using Bentley.GeometryNET;
using Bentley.ECObjects.Schema;
namespace Bentley.ECObjects.Instance
{
	#region Point3d

	/// <summary>
	/// Holds no value of its own. Every read and write goes to the parent ECDDPoint3dValue, and
	/// null and read-only state come from the parent too.
	/// </summary>
	internal class ECDDPoint3dComponentValue : IECPropertyValue
		{
		/// <summary>
		/// The indexer sets 0 for X, 1 for Y and 2 for Z. Any other index falls through every
		/// switch: DoubleValue reads 0.0, writes store the point unchanged, and AccessString is the
		/// parent's.
		/// </summary>
		private int m_componentIndex;
		private ECDDPoint3dValue m_pointValue;

		internal ECDDPoint3dComponentValue (ECDDPoint3dValue pointValue, int componentIndex)
			{
			m_pointValue = pointValue;
			m_componentIndex = componentIndex;
			}

/*****************************************************************************
* IECPropertyValue methods
*****************************************************************************/

		public virtual IECPropertyValue Clone (IECValueContainer container)
			{
			return null;
			}

/// <summary>
/// Gets the expected native value of this IECValue.
/// </summary>
	/// <remarks>
	/// If IsNull is true, or the native value cannot be retrieved, this method will return
	/// false and nativeValue will be null.  Non-primitive values will generally return true
	/// with nativeValue set to null.  Primitive values will be converted to their equivalent
	/// native value and returned, but the extra native values (IECPrimitiveValue.BinaryValue,
	/// Point2DVals, and Point3DVals) cannot be retrieved via this method.
	/// </remarks>
		public virtual bool TryGetNativeValue (out object nativeValue)
			{
			// A non-null component yields its coordinate as a boxed double, not the whole point.
			if (IsNull)
				{
				nativeValue = null;
				return false;
				}
			nativeValue = DoubleValue;
			return true;
			}

		public virtual void Dump (TextWriter output, string linePrefix)
			{
			}

		public virtual void SetArrayIndex (int arrayIndex)
			{
			}

		public virtual void SetToNull ()
			{
			}

		public virtual bool TryGetDoubleValue (out double doubleValue)
			{
			if (IsNull)
				{
				doubleValue = 0.0;
				return false;
				}
			doubleValue = DoubleValue;
			return true;
			}

		public virtual bool TryGetIntValue (out int intValue)
			{
			if (IsNull)
				{
				intValue = 0;
				return false;
				}

			double d = DoubleValue;

			// The range test keeps the cast defined. For 3e9 the method returns false with 0, and
			// for -2.7 it returns -2 because the cast truncates toward zero. NaN fails both
			// comparisons and also returns false.
			if ((d <= Int32.MaxValue) && (d >= Int32.MinValue))
				intValue = (int)d;
			else
				{
				intValue = 0;
				return false;
				}

			return true;
			}

		public virtual bool TryGetStringValue (out string stringValue)
			{
			if (!IsNull)
				{
				// "f" uses the current culture and its default number of decimals, so digits can
				// be lost: 1.2345 becomes "1.23" in a culture with two decimals. XmlStringValue
				// keeps full precision instead.
				stringValue = DoubleValue.ToString ("f");
				return true;
				}
			stringValue = null;
			return false;
			}


		public virtual void Validate (object value)
			{
			// Builds a candidate point from the parent's current value with only this coordinate
			// replaced, then hands the whole point to the parent's Validate, so point-level rules
			// also apply to single-coordinate edits. The value must be a boxed double, because the
			// unboxing cast rejects a boxed int.
			DPoint3d point = (DPoint3d)m_pointValue.NativeValue;

			switch (m_componentIndex)
				{
				case 0: point.X = (double)value;break;
				case 1: point.Y = (double)value;break;
				case 2: point.Z = (double)value;break;
				}
			m_pointValue.Validate (point);
			}

		public virtual string AccessString
			{
			get
				{
				// For a parent with access string "Origin" and index 1 the result is "Origin.Y".
				// The invariant culture keeps the separator fixed.
				String point = null;
				switch (m_componentIndex)
					{
					case 0: point = "X"; break;
					case 1: point = "Y"; break;
					case 2: point = "Z"; break;
					}

				if (point != null)
					return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", m_pointValue.AccessString, point);

				return m_pointValue.AccessString;
				}
			}

		public virtual int ArrayIndex
			{
			get
				{
				return -1;
				}
			}

		public virtual IECValueContainer ContainedValues
			{
			get
				{
				return null;
				}
			}

		public virtual IECValueContainer Container
			{
			get
				{
				// The container is always the parent's. The setter ignores its argument.
				return m_pointValue.Container;
				}
			set
				{
				}
			}

		public virtual double DoubleValue
			{
			get
				{
				// Reads through the parent's NativeValue, which goes through DPoint3dValue, so a
				// calculated parent is evaluated before the coordinate is taken.
				DPoint3d point = (DPoint3d)m_pointValue.NativeValue;
				switch (m_componentIndex)
					{
					case 0:	return point.X;
					case 1:	return point.Y;
					case 2:	return point.Z;
					}
				return 0.0;
				}
			set
				{
				// Writes the whole point back through the parent's NativeValue. This routes the
				// change through the parent's read-only check, validation and change notification
				// rather than touching storage directly.
				DPoint3d point = (DPoint3d)m_pointValue.NativeValue;
				switch (m_componentIndex)
					{
					case 0: point.X = value;break;
					case 1: point.Y = value; break;
					case 2: point.Z = value; break;
					}
				m_pointValue.NativeValue = point;
				}
			}

		public virtual int IntValue
			{
			get
				{
				double d = DoubleValue;

				if ((d <= Int32.MaxValue) && (d >= Int32.MinValue))
					return (int)d;

				// Unlike TryGetIntValue, which returns false, an out-of-range coordinate throws
				// CantConvert here.
				throw new ECObjectsException.CantConvert ("Double", "Int");
				}
			set
				{
				// The int widens to double and then follows the same read-modify-write path as
				// DoubleValue.
				DoubleValue = value;
				}
			}

		public virtual object NativeValue
			{
			get
				{
				return DoubleValue;
				}

			set
				{
				// Only a boxed double is accepted; the unboxing cast rejects any other boxed type.
				DoubleValue = (double)value;
				}
			}
			
			
		public virtual GeometryNET.Common.IGeometry GeometryValue
			{
			get
				{
				ECObjectsException.CantConvert e = new ECObjectsException.CantConvert (Property.Type.Name, typeof (GeometryNET.Common.IGeometry).Name); 
				// A single coordinate never converts to geometry. Both accessors always raise
				// CantConvert through ThrowingPolicy.
				throw Bentley.Exceptions.ThrowingPolicy.Apply(e);
				}
			set
				{
				ECObjectsException.CantConvert e = new ECObjectsException.CantConvert (value.GetType().Name, Property.Type.Name); 
				throw Bentley.Exceptions.ThrowingPolicy.Apply(e);
				}
			}
			
		public virtual string StringValue
			{
			get
				{
				return DoubleValue.ToString ("f");
				}
			set
				{
				// Parses with ECObjects.StringToDouble, then stores through DoubleValue, so the
				// parent's checks still run.
				double doubleValue = ECObjects.StringToDouble (value);
				DoubleValue = doubleValue;
				}
			}

		public virtual string XmlStringValue
			{
			get
				{
				// "r" with the invariant culture round-trips the double exactly, where
				// StringValue's "f" would round it. The setter parses through StringValue.
				return DoubleValue.ToString ("r", System.Globalization.NumberFormatInfo.InvariantInfo);
				}

			set
				{
				StringValue = value;
				}
			}

		public virtual Schema.IECType Type
			{
			get
				{
				// Reports double even though the owning property is a point, because this wrapper
				// carries one coordinate.
				return ECObjects.DoubleType;
				}
			}

		public virtual Schema.IECProperty Property
			{
			get
				{
				return m_pointValue.Property;
				}
			}

		public virtual IECInstance Instance
			{
			get
				{
				return m_pointValue.Instance;
				}
			}

		public virtual bool IsAlwaysNull
			{
			get
				{
				return false;
				}
			}

		public virtual bool IsPrimitive
			{
			get
				{
				return true;
				}
			}

		public virtual bool IsStruct
			{
			get
				{
				return false;
				}
			}

		public virtual bool IsArray
			{
			get
				{
				return false;
				}
			}
		public virtual bool IsReadOnly
			{
			get
				{
				return m_pointValue.IsReadOnly;
				}
			}
		public virtual bool IsNull
			{
			get
				{
				// A coordinate cannot be null on its own; it is null exactly when the parent point
				// is null.
				return m_pointValue.IsNull;
				}
			}
		}

	internal partial class ECDDPoint3dValue : ECDPrimitiveValue, IECPrimitiveStructValue
		{
		/// <summary>
		/// Joins the coordinates with commas in the invariant culture, so (1.5, -2, 0) becomes
		/// "1.5,-2,0". It reads through DPoint3dValue, so an overriding subclass can calculate
		/// first.
		/// </summary>
		private string FormatAsStringValue ()
			{
			DPoint3d ptVal = DPoint3dValue;
			return String.Format (System.Globalization.NumberFormatInfo.InvariantInfo,
				"{0},{1},{2}", ptVal.X, ptVal.Y, ptVal.Z);
			}

		/// <summary>
		/// This is the overridable entry point: the calculated subclass overrides it to evaluate
		/// before reading and to take its own write path. The base simply forwards to
		/// InternalValue.
		/// </summary>
		public virtual DPoint3d DPoint3dValue
			{
			get
				{
				return InternalValue;
				}

			set
				{
				InternalValue = value;
				}
			}
		public virtual DPoint3d InternalValue
			{
			get
				{
				// Reads storage directly with no null check and no calculation.
				return ECDValueContainer.GetPoint3DValue (this);
				}

			set
				{
				// The read-only check runs here; the internal InternalValueNoReadOnlyCheck setter
				// skips it.
				CheckReadOnly();
				InternalValueNoReadOnlyCheck = value;
				}
			}

		public override object NativeValue
			{
			get
				{
				return DPoint3dValue;
				}

			set
				{
				// A value that is not a DPoint3d fails the cast before any store.
				DPoint3dValue= (DPoint3d)value;
				}
			}

		public override string StringValue
			{
			get
				{
				// A null point raises NullValue through ThrowingPolicy here, while
				// TryGetStringValue returns false instead.
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				return FormatAsStringValue ();
				}

			set
				{
				DPoint3d ptVal;
				// Parses the text into a point, then assigns through DPoint3dValue so read-only,
				// validation and notification apply.
				ECObjects.StringToDPoint3d (out ptVal, value);
				DPoint3dValue = ptVal;
				}
			}

		public override string XmlStringValue
			{
			get
				{
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				DPoint3d ptVal = DPoint3dValue;
				// Each coordinate uses "r" so the text round-trips exactly, unlike the default
				// formatting in StringValue.
				return String.Format (System.Globalization.NumberFormatInfo.InvariantInfo,
					"{0:r},{1:r},{2:r}", ptVal.X, ptVal.Y, ptVal.Z);
				}
			}

		public override double DoubleValue
			{
			get
				{
				// The null test comes first, so a null point reports NullValue rather than a
				// conversion error. A non-null point never converts to double.
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				throw new ECObjectsException.CantConvert ("DPoint3d", "Double");
				}
			set
				{
				// Assigning a double is always rejected.
				throw new ECObjectsException.CantConvert ("Double", "DPoint3d");
				}
			}

		public override int IntValue
			{
			get
				{
				// As with DoubleValue, null is reported before the conversion error.
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				throw new ECObjectsException.CantConvert ("DPoint3d", "Int");
				}
			set
				{
				throw new ECObjectsException.CantConvert ("Int", "DPoint3d");
				}
			}

		public virtual IECPropertyValue this [string accessString]
			{
			get
				{
				// Null or empty text yields null instead of throwing.
				if (string.IsNullOrEmpty (accessString))
					return null;

				int componentIndex;
				// Only the first character is checked, ignoring case, so "X", "x" and "xyz" all
				// select X. A fresh wrapper is built on every call and shares this value.
				switch (accessString [0])
					{
					case 'X':
					case 'x':	componentIndex = 0;		break;
					case 'Y':
					case 'y':	componentIndex = 1;		break;
					case 'Z':
					case 'z':	componentIndex = 2;		break;

					default:
						return null;
					}

				return new ECDDPoint3dComponentValue (this, componentIndex);
				}
			}

		public override Schema.IECType Type
			{
			get
				{
				return ECObjects.Point3dType;
				}
			}

		public override void Dump (TextWriter output, string linePrefix)
			{
			base.Dump (output, linePrefix);

			// A null prefix is treated as empty so the concatenation below still works.
			if (linePrefix == null)
				linePrefix = "";

			// The null test keeps StringValue, which throws on null, from being read.
			if (IsNull)
				output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
			else
				output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
			}
		/// <summary>
		/// Always false with 0.0, even for a non-null point, matching DoubleValue's refusal to
		/// convert.
		/// </summary>
		public override bool TryGetDoubleValue (out double doubleValue)
			{
			doubleValue = 0.0;
			return false;
			}
		public virtual bool TryGetDPoint3dValue (out DPoint3d dPoint3dValue)
			{
			if (IsNull)
				{
				// A null point yields a newly constructed DPoint3d and false.
				dPoint3dValue = new DPoint3d ();
				return false;
				}
			DPoint3d value = DPoint3dValue;
			dPoint3dValue = value;
			return true;
			}
		public override bool TryGetGeometryValue (out GeometryNET.Common.IGeometry geometryValue)
			{
			if (IsNull)
				{
				geometryValue = null;
				return false;
				}

			DPoint3d value = DPoint3dValue;
			// Wraps the point in a GeometryNET Coordinate.
			geometryValue = new GeometryNET.Common.Coordinate (value);
			return true;
			}

		public override bool TryGetIntValue (out int intValue)
			{
			intValue = 0;
			return false;
			}

		public override bool TryGetStringValue (out string stringValue)
			{
			if (!IsNull)
				{
				stringValue = FormatAsStringValue ();
				return true;
				}
			stringValue = null;
			return false;
			}
		internal DPoint3d InternalValueNoReadOnlyCheck
			{
			set
				{
				// Validation runs before the store. Notification fires only when the container
				// returns Success and the value belongs to an instance, so a store that returns
				// any other status raises no change event.
				Validate (value);
				if (ECOStatus.Success == ECDValueContainer.SetPoint3DValue (this, value))
					{
					IECInstance instance = Instance;
					if (null != instance)
						instance.OnECPropertyValueChanged (this);
					}
				}
			}
		}
	#endregion

	#region Point2d
	/// <summary>
	/// Same pattern as the Point3d wrapper, but here index 1 is X and 2 is Y. Index 0 therefore
	/// falls through every switch.
	/// </summary>
	internal class ECDDPoint2dComponentValue : IECPropertyValue
		{
		private int m_componentIndex;
		private ECDDPoint2dValue m_pointValue;

		internal ECDDPoint2dComponentValue (ECDDPoint2dValue pointValue, int componentIndex)
			{
			m_pointValue = pointValue;
			m_componentIndex = componentIndex;
			}

/*****************************************************************************
* IECPropertyValue methods
*****************************************************************************/

		public virtual IECPropertyValue Clone (IECValueContainer container)
			{
			return null;
			}

/// <summary>
/// Gets the expected native value of this IECValue.
/// </summary>
	/// <remarks>
	/// If IsNull is true, or the native value cannot be retrieved, this method will return
	/// false and nativeValue will be null.  Non-primitive values will generally return true
	/// with nativeValue set to null.  Primitive values will be converted to their equivalent
	/// native value and returned, but the extra native values (IECPrimitiveValue.BinaryValue,
	/// Point2DVals, and Point3DVals) cannot be retrieved via this method.
	/// </remarks>
		public virtual bool TryGetNativeValue (out object nativeValue)
			{
			if (IsNull)
				{
				nativeValue = null;
				return false;
				}
			nativeValue = DoubleValue;
			return true;
			}

		public virtual void Dump (TextWriter output, string linePrefix)
			{
			}

		public virtual void SetArrayIndex (int arrayIndex)
			{
			}

		public virtual void SetToNull ()
			{
			}

		public virtual bool TryGetDoubleValue (out double doubleValue)
			{
			if (IsNull)
				{
				doubleValue = 0.0;
				return false;
				}
			doubleValue = DoubleValue;
			return true;
			}

		public virtual bool TryGetIntValue (out int intValue)
			{
			if (IsNull)
				{
				intValue = 0;
				return false;
				}

			double d = DoubleValue;

			if ((d <= Int32.MaxValue) && (d >= Int32.MinValue))
				intValue = (int)d;
			else
				{
				intValue = 0;
				return false;
				}

			return true;
			}

		public virtual bool TryGetStringValue (out string stringValue)
			{
			if (!IsNull)
				{
				stringValue = DoubleValue.ToString ("f");
				return true;
				}
			stringValue = null;
			return false;
			}


		public virtual void Validate (object value)
			{
			// Builds a candidate point with only this coordinate replaced, then validates the
			// whole point through the parent.
			DPoint2d point = (DPoint2d)m_pointValue.NativeValue;

			switch (m_componentIndex)
				{
				case 1: point.X = (double)value;break;
				case 2: point.Y = (double)value;break;
				}
			m_pointValue.Validate (point);
			}

		public virtual string AccessString
			{
			get
				{
				String point = null;
				switch (m_componentIndex)
					{
					case 1: point = "X"; break;
					case 2: point = "Y"; break;
					}

				if (point != null)
					return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", m_pointValue.AccessString, point);

				return m_pointValue.AccessString;
				}
			}

		public virtual int ArrayIndex
			{
			get
				{
				return -1;
				}
			}

		public virtual IECValueContainer ContainedValues
			{
			get
				{
				return null;
				}
			}

		public virtual IECValueContainer Container
			{
			get
				{
				return m_pointValue.Container;
				}
			set
				{
				}
			}

		public virtual double DoubleValue
			{
			get
				{
				// Reads through the parent's NativeValue. Index 0 or any index other than 1 or 2
				// reads 0.0.
				DPoint2d point = (DPoint2d)m_pointValue.NativeValue;
				switch (m_componentIndex)
					{
					case 1:	return point.X;
					case 2:	return point.Y;
					}
				return 0.0;
				}
			set
				{
				// Writes the whole point back through the parent so its checks and notification
				// run.
				DPoint2d point = (DPoint2d)m_pointValue.NativeValue;
				switch (m_componentIndex)
					{
					case 1: point.X = value;break;
					case 2: point.Y = value; break;
					}
				m_pointValue.NativeValue = point;
				}
			}

		public virtual int IntValue
			{
			get
				{
				double d = DoubleValue;

				if ((d <= Int32.MaxValue) && (d >= Int32.MinValue))
					return (int)d;

				throw new ECObjectsException.CantConvert ("Double", "Int");
				}
			set
				{
				DoubleValue = value;
				}
			}

		public virtual object NativeValue
			{
			get
				{
				return DoubleValue;
				}

			set
				{
				DoubleValue = (double)value;
				}
			}
			
			
		public virtual GeometryNET.Common.IGeometry GeometryValue
			{
			get
				{
				ECObjectsException.CantConvert e = new ECObjectsException.CantConvert (Property.Type.Name, typeof (GeometryNET.Common.IGeometry).Name); 
				throw Bentley.Exceptions.ThrowingPolicy.Apply(e);
				}
			set
				{
				ECObjectsException.CantConvert e = new ECObjectsException.CantConvert (value.GetType().Name, Property.Type.Name); 
				throw Bentley.Exceptions.ThrowingPolicy.Apply(e);
				}
			}
			
		public virtual string StringValue
			{
			get
				{
				return DoubleValue.ToString ("f");
				}
			set
				{
				double doubleValue = ECObjects.StringToDouble (value);
				DoubleValue = doubleValue;
				}
			}

		public virtual string XmlStringValue
			{
			get
				{
				return DoubleValue.ToString ("r", System.Globalization.NumberFormatInfo.InvariantInfo);
				}

			set
				{
				StringValue = value;
				}
			}

		public virtual Schema.IECType Type
			{
			get
				{
				return ECObjects.DoubleType;
				}
			}

		public virtual Schema.IECProperty Property
			{
			get
				{
				return m_pointValue.Property;
				}
			}

		public virtual IECInstance Instance
			{
			get
				{
				return m_pointValue.Instance;
				}
			}

		public virtual bool IsAlwaysNull
			{
			get
				{
				return false;
				}
			}

		public virtual bool IsPrimitive
			{
			get
				{
				return true;
				}
			}

		public virtual bool IsStruct
			{
			get
				{
				return false;
				}
			}

		public virtual bool IsArray
			{
			get
				{
				return false;
				}
			}
		public virtual bool IsReadOnly
			{
			get
				{
				return m_pointValue.IsReadOnly;
				}
			}
		public virtual bool IsNull
			{
			get
				{
				return m_pointValue.IsNull;
				}
			}
		}

	/// <summary>
	/// Stores a two-coordinate point through ECDValueContainer. Reads, writes, validation and
	/// notification work as in ECDDPoint3dValue.
	/// </summary>
	internal class ECDDPoint2dValue : ECDPrimitiveValue, IECPrimitiveStructValue
		{
		private string FormatAsStringValue ()
			{
			// Gives "x,y" in the invariant culture, for example "3,-0.5".
			DPoint2d ptVal = DPoint2dValue;
			return String.Format (System.Globalization.NumberFormatInfo.InvariantInfo,
				"{0},{1}", ptVal.X, ptVal.Y);
			}
		public virtual DPoint2d DPoint2dValue
			{
			get
				{
				return InternalValue;
				}

			set
				{
				InternalValue = value;
				}
			}
		public virtual DPoint2d InternalValue
			{
			get
				{
				return ECDValueContainer.GetPoint2DValue (this);
				}

			set
				{
				CheckReadOnly();
				InternalValueNoReadOnlyCheck = value;
				}
			}

		public override object NativeValue
			{
			get
				{
				return DPoint2dValue;
				}

			set
				{
				DPoint2dValue= (DPoint2d)value;
				}
			}

		public override string StringValue
			{
			get
				{
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				// Null raises NullValue through ThrowingPolicy, while TryGetStringValue returns
				// false.
				return FormatAsStringValue ();
				}

			set
				{
				DPoint2d ptVal = new DPoint2d();
				// Assigns through DPoint2dValue so read-only, validation and notification apply.
				ECObjects.StringToDPoint2d (out ptVal, value);
				DPoint2dValue = ptVal;
				}
			}

		public override string XmlStringValue
			{
			get
				{
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				DPoint2d ptVal = DPoint2dValue;
				// "r" makes each coordinate round-trip exactly.
				return String.Format (System.Globalization.NumberFormatInfo.InvariantInfo,
					"{0:r},{1:r}", ptVal.X, ptVal.Y);
				}
			}

		public override double DoubleValue
			{
			get
				{
				// Null is reported before the conversion error, and non-null points never convert.
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				throw new ECObjectsException.CantConvert ("DPoint2d", "Double");
				}
			set
				{
				throw new ECObjectsException.CantConvert ("Double", "DPoint2d");
				}
			}

		public override int IntValue
			{
			get
				{
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				throw new ECObjectsException.CantConvert ("DPoint2d", "Int");
				}
			set
				{
				throw new ECObjectsException.CantConvert ("Int", "DPoint2d");
				}
			}

		public virtual IECPropertyValue this [string accessString]
			{
			get
				{
				if (string.IsNullOrEmpty (accessString))
					return null;

				int componentIndex;
				// Unlike the Point3d indexer, the whole string must match, so "x" selects X but
				// "xy" returns null. The indices start at 1 to match ECDDPoint2dComponentValue.
				switch (accessString)
					{
					case "X":
					case "x":	componentIndex = 1;		break;
					case "Y":
					case "y":	componentIndex = 2;		break;

					default:
						return null;
					}

				return new ECDDPoint2dComponentValue (this, componentIndex);
				}
			}

		public override Schema.IECType Type
			{
			get
				{
				return ECObjects.Point2dType;
				}
			}

		public override void Dump (TextWriter output, string linePrefix)
			{
			base.Dump (output, linePrefix);

			if (linePrefix == null)
				linePrefix = "";

			// The null test keeps StringValue, which throws on null, from being read.
			if (IsNull)
				output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
			else
				output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
			}
		/// <summary>
		/// Always false, even for a non-null point.
		/// </summary>
		public override bool TryGetDoubleValue (out double doubleValue)
			{
			doubleValue = 0.0;
			return false;
			}
		public virtual bool TryGetDPoint2dValue (out DPoint2d dPoint2dValue)
			{
			if (IsNull)
				{
				dPoint2dValue = new DPoint2d ();
				return false;
				}
			DPoint2d value = DPoint2dValue;
			dPoint2dValue = value;
			return true;
			}
		public override bool TryGetGeometryValue (out GeometryNET.Common.IGeometry geometryValue)
			{
			if (IsNull)
				{
				geometryValue = null;
				return false;
				}

			DPoint2d value = DPoint2dValue;
			// Uses GeometryNET's explicit DPoint2d to DPoint3d conversion, because Coordinate is
			// built from a DPoint3d.
			DPoint3d pt = (DPoint3d)value;

			geometryValue = new GeometryNET.Common.Coordinate (pt);
			return true;
			}

		public override bool TryGetIntValue (out int intValue)
			{
			intValue = 0;
			return false;
			}

		public override bool TryGetStringValue (out string stringValue)
			{
			if (!IsNull)
				{
				stringValue = FormatAsStringValue ();
				return true;
				}
			stringValue = null;
			return false;
			}
		internal DPoint2d InternalValueNoReadOnlyCheck
			{
			set
				{
				// Validation runs before the store. The change event fires only after a Success
				// status and only when an owning instance exists.
				Validate (value);
				if (ECOStatus.Success == ECDValueContainer.SetPoint2DValue (this, value))
					{
					IECInstance instance = Instance;
					if (null != instance)
						instance.OnECPropertyValueChanged (this);
					}
				}
			}
		}
	#endregion

	#region Calculated Point3d
	/// <summary>
	/// Implementation of an IECValue for a Calculated Property whose property (type) is Point3d
	/// </summary>
	[System.Reflection.DefaultMember ("Item")]
	internal partial class ECDCalculatedPoint3dValue : ECDDPoint3dValue, IECCalculatedPropertyValue
		{
		#region private data
		/// <summary>
		/// Looked up from the property on every access, with nothing cached.
		/// </summary>
		protected CalculatedECPropertyEvaluator Evaluator
			{
			get { return CalculatedECPropertyEvaluator.GetFromProperty (this.Property); }
			}
		private CalculatedPropertyState m_state;
		/// <summary>
		/// True only while Calculate runs. EnsureCalculated then returns at once, so reads the
		/// evaluator makes on this value do not recurse.
		/// </summary>
		private bool m_calculating;
		#endregion private data
		}
	#endregion 	//	Calculated Point3d

	#region Calculated Point2d
		/// <summary>
	/// Implementation of an IECValue for a Calculated Property whose property (type) is Point2d
		/// </summary>
		[System.Reflection.DefaultMember ("Item")]
	internal class ECDCalculatedPoint2dValue : ECDDPoint2dValue, IECCalculatedPropertyValue
		{
		#region private data
		/// <summary>
		/// Looked up from the property on every access, with nothing cached.
		/// </summary>
		protected CalculatedECPropertyEvaluator Evaluator
			{
			get { return CalculatedECPropertyEvaluator.GetFromProperty (this.Property); }
			}
		private CalculatedPropertyState m_state;
		/// <summary>
		/// Set for the duration of Calculate so reads made during evaluation skip EnsureCalculated.
		/// </summary>
		private bool m_calculating;
		#endregion private data

		/// <summary>
		/// Calculates on demand. It skips while already calculating, when State is Calculated, or
		/// when the specification is default-value-only and State has left UnCalculated, so a
		/// default-only value is computed at most once. A non-default-only value in KeepState
		/// recalculates on every read.
		/// </summary>
		protected void EnsureCalculated ()
			{
			if (m_calculating)
				return;
			if (CalculatedPropertyState.Calculated == State)
				return;

			CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty (Property);
			if (CalculatedPropertyState.UnCalculated != State && evaluator.Specification.IsDefaultValueOnly)
				return;

			m_calculating = true;
			// The finally block clears the flag even if evaluation throws, so later reads can
			// calculate again.
			try { Calculate (evaluator); }
			finally { m_calculating = false; }
			}

/// <summary>
/// Gets/Sets the state of whether or not this property has been calculated or not.
/// </summary>
		public virtual CalculatedPropertyState State
			{
			get
				{
				// A default-value-only property that already holds a non-null value moves from
				// UnCalculated to KeepState, so its stored value is kept and never evaluated.
				// IsNullProperty reads storage directly, which avoids calling IsNull and
				// recursing.
				bool keepState = CalculatedPropertyState.UnCalculated == m_state
					&& CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsDefaultValueOnly
					&& !ECDValueContainer.IsNullProperty (this);
				if (keepState)
					m_state = CalculatedPropertyState.KeepState;
				return m_state;
				}
			set
				{
				m_state = value;
				}
			}

/// <summary>
/// This property is only read only if its a readonly property or it resides in a readonly instance.
/// </summary>
		public override bool IsReadOnly
			{
			get
				{
				// Read-only when the base reports it or the calculated specification marks it
				// read-only.
				return base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsReadOnly;
				}
			}

		public override bool IsNull
			{
			get
				{
				//	must ensure that we are calculated before we return whether we are null.
				EnsureCalculated ();
				// By now any pending calculation has run, so a value an evaluation just set to
				// null reports as null.
				return base.IsNull;
				}
			}

		public override DPoint2d DPoint2dValue
			{
			get
				{
				EnsureCalculated ();
				// Reads storage once EnsureCalculated has run, bypassing the base getter that
				// would read InternalValue anyway.
				return InternalValue;
				}
			set
				{
				// Equal writes are skipped only when a value is already stored. Writing to a null
				// property always goes through, even if the point matches what InternalValue
				// reads.
				bool unchanged = !ECDValueContainer.IsNullProperty (this) && InternalValue == value;
				if (unchanged)
					return;
				CheckReadOnly ();
				Validate (value);
				// Passes true, the same flag Calculate passes after a successful evaluation.
				SetCalculatedValue (value, true);
				}
			}

		public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
			{
			DPoint2d? calculated = null;
			// The evaluator fills calculated by reference and may leave it null, whether or not it
			// succeeds.
			bool calculatedOk = evaluator.TryCalculateExpressionValue (this, ref calculated);

			// A failed evaluation is still applied when UseLastValidValueOnFailure is off or the
			// stored value is null. For example, with (1,2) stored and the flag on, a failure
			// keeps (1,2). With the flag off and no result, the value is set to null.
			bool applyResult = calculatedOk
				|| !evaluator.Specification.UseLastValidValueOnFailure
				|| ECDValueContainer.IsNullProperty (this);
			if (applyResult)
				{
				if (calculated.HasValue)
					SetCalculatedValue (calculated.Value, calculatedOk);
				else
					SetToNull ();
				}
			// Reports the evaluator's success even when the result was not applied.
			return calculatedOk;
			}
		}
		#endregion 	//	Calculated Point2d
	#region BinaryValue

	/// <summary>
	/// Stores a byte array through ECDValueContainer and exposes it as Base64 text. Numeric
	/// conversions are refused.
	/// </summary>
	internal class ECDBinaryValue : ECDPrimitiveValue
		{
		/// <summary>
		/// Compares the stored array with value element by element. Two nulls are equal, one null
		/// is unequal, and arrays of different length are unequal. For example {1,2} equals {1,2}
		/// but not {1,2,0}.
		/// </summary>
		protected bool Equals (byte[] value)
			{
			byte[] current = BinaryValue;
			if (current == null && value == null)
				return true;
			if (current == null || value == null)
				return false;
			if (current.Length != value.Length)
				return false;

			for (int index = 0; index < current.Length; index++)
				{
				if (current [index] != value [index])
					return false;
				}
			return true;
			}

		public virtual byte[] BinaryValue
			{
			get
				{
				return ECDValueContainer.GetBinaryValue (this);
				}
			set
				{
				// Read-only check and validation run before the store. Unlike the point setters,
				// the change event fires without checking a store status.
				CheckReadOnly ();
				Validate (value);
				ECDValueContainer.SetBinaryValue (this, value);
				IECInstance instance = Instance;
				if (null != instance)
					instance.OnECPropertyValueChanged (this);
				}
			}

		public override object NativeValue
			{
			get
				{
				return BinaryValue;
				}

			set
				{
				// A null reference passes the cast and reaches the setter as null.
				BinaryValue = (byte[])value;
				}
			}

		public override string StringValue
			{
			get
				{
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				// Encodes the stored bytes as Base64, so {1,2,3} becomes "AQID". This class has no
				// setter that parses the text back.
				return Convert.ToBase64String (BinaryValue);
				}
			}

		public override double DoubleValue
			{
			get
				{
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				throw new ECObjectsException.CantConvert ("Binary", "Double");
				}
			set
				{
				throw new ECObjectsException.CantConvert ("Double", "Binary");
				}
			}

		public override int IntValue
			{
			get
				{
				if (IsNull)
					throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.NullValue (Instance, Property));

				throw new ECObjectsException.CantConvert ("Binary", "Int");
				}
			set
				{
				throw new ECObjectsException.CantConvert ("Int", "Binary");
				}
			}

		public override Schema.IECType Type
			{
			get
				{
				return ECObjects.BinaryType;
				}
			}

		public override void Dump (TextWriter output, string linePrefix)
			{
			base.Dump (output, linePrefix);

			if (linePrefix == null)
				linePrefix = "";

			if (IsNull)
				{
				output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
				return;
				}

			output.WriteLine ("{0}StringValue = <{1}>", linePrefix, StringValue);
			// ToString on a byte array prints the array type name, not its bytes.
			output.WriteLine ("{0}BinaryValue = <{1}>", linePrefix, NativeValue.ToString ());
			}

		/// <summary>
		/// Binary data never converts to a number, so both numeric Try methods always return false.
		/// </summary>
		public override bool TryGetDoubleValue (out double doubleValue)
			{
			doubleValue = 0.0;
			return false;
			}

		public override bool TryGetIntValue (out int intValue)
			{
			intValue = 0;
			return false;
			}

		public override bool TryGetNativeValue (out object nativeValue)
			{
			byte[] binaryValue;
			// Delegates to TryGetBinaryValue, so a null value yields false with null.
			if (!TryGetBinaryValue (out binaryValue))
				{
				nativeValue = null;
				return false;
				}
			nativeValue = binaryValue;
			return true;
			}

		public override bool TryGetStringValue (out string stringValue)
			{
			if (!IsNull)
				{
				stringValue = Convert.ToBase64String (BinaryValue);
				return true;
				}
			stringValue = null;
			return false;
			}

		public virtual bool TryGetBinaryValue (out byte[] value)
			{
			if (IsNull)
				{
				value = null;
				return false;
				}
			value = BinaryValue;
			return true;
			}
		}

	#endregion
	}
