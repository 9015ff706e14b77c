/*
 * Implements a lightweight primitive property type whose reads and writes are done by delegates
 * the caller supplies, not by stored data. Each typed getter calls the value delegate and converts
 * the returned object to the requested type. Each Try getter calls the try delegate and converts
 * only when it reports success. Each setter passes its value, boxed as object, to the set
 * delegate. A null set delegate makes the type read-only: each setter then throws
 * ECObjectsException.ReadOnly before anything is written. NativeCLRType reports whatever CLR type
 * the constructor was given.
 */
using System;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.ECObjects.Lightweight;

namespace Bentley.EC.Presentation.Content
    {
	internal class LightweightCustomPrimitiveType : LightweightPrimitiveType
		{
		/// <summary>
		/// Produces the raw value for one property slot from the four arguments every getter
		/// receives and passes on unchanged.
		/// </summary>
		public delegate object ValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

		/// <summary>
		/// Returning false means no value is available; actualValue is read only after it returns
		/// true.
		/// </summary>
		public delegate bool TryValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object actualValue);

		/// <summary>
		/// Receives every setter's value boxed as object, so one delegate must cope with strings,
		/// ints, doubles, geometry and arbitrary objects.
		/// </summary>
		public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value);

		private ValueDelegate		m_valueDelegate;
		private SetDelegate			m_setDelegate;
		private TryValueDelegate	m_tryValueDelegate;
		private Type				m_clrType;

		/// <summary>
		/// Only the set delegate is tested for null, and only by the setters; the getters invoke
		/// the value and try delegates unconditionally.
		/// </summary>
		public LightweightCustomPrimitiveType (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate, 
			string typeName, Type nativeCLRType) : base (typeName)
			{
			m_valueDelegate		= valueDelegate;
			m_setDelegate		= setDelegate;
			m_tryValueDelegate	= tryValueDelegate;
			m_clrType			= nativeCLRType;
			}

		public override System.Type NativeCLRType { get { return m_clrType; } }

		public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString();
			}

		public override int GetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			// Convert.ToInt32 rounds a double half to even, so 2.5 becomes 2 and 3.5 becomes 4.
			return Convert.ToInt32 (m_valueDelegate (instanceData, propertyData, arrayIndex, propVal), System.Globalization.CultureInfo.InvariantCulture);
			}

		public override double GetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			// With the invariant culture a string "1.5" converts to 1.5 whatever the current
			// thread culture is.
			return Convert.ToDouble (m_valueDelegate (instanceData, propertyData, arrayIndex, propVal), System.Globalization.CultureInfo.InvariantCulture);
			}

		public override object GetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
			}

		public override IGeometry GetGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
			{
			// The as cast turns a value that is not an IGeometry into null instead of throwing.
			return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal) as IGeometry;
			}

		public override bool TryGetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
			{
			object actualValue;
			// Conversion happens only after the try delegate succeeds; on failure the out value is
			// set to null and false is returned.
			if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out actualValue))
				{
				stringValue = actualValue.ToString();
				return true;
				}
			stringValue = null;
			return false;
			}

		public override bool TryGetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
			{
			object actualValue;
			if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out actualValue))
				{
				intValue = Convert.ToInt32 (actualValue, System.Globalization.CultureInfo.InvariantCulture);
				return true;
				}
			// On failure the out value is zero, matching the default the other Try getters use.
			intValue = 0;
			return false;
			}

		public override bool TryGetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
			{
			object actualValue;
			if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out actualValue))
				{
				doubleValue = Convert.ToDouble (actualValue, System.Globalization.CultureInfo.InvariantCulture);
				return true;
				}
			doubleValue = 0.0;
			return false;
			}

		public override bool TryGetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
			{
			if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out objectValue))
				return true;

			// Resets objectValue to null on failure, overriding anything the delegate wrote into
			// it.
			objectValue = null;
			return false;
			}

		public override bool TryGetGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryValue)
			{
			object actualValue;
			if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out actualValue))
				{
				// Unlike GetGeometryValue, this direct cast throws InvalidCastException if the
				// delegate succeeds with a non-geometry value.
				geometryValue = (IGeometry) actualValue;
				return true;
				}

			geometryValue = null;
			return false;
			}

		public override void SetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
			{
			// A missing set delegate marks the property read-only; the same guard opens every
			// setter.
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly (propVal);

			m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
			}

		public override void SetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
			{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly (propVal);

			m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
			}

		public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
			{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly (propVal);

			m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
			}

		public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
			{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly (propVal);

			m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
			}

		public override void SetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value)
			{
			if (null == m_setDelegate)
				throw new ECObjectsException.ReadOnly (propVal);

			m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
			}

		}
	}
