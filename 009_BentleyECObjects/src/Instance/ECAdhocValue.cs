using System;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// An ECPrimitiveValue which handles maintaining a pair of property values (name and value) in an underlying struct instance.
    /// </summary>
    [Serializable]
    internal class ECAdhocValue : ECPrimitiveValue, IECAdhocValue
        {
        /// <summary>
        /// The name and value members are cached once at construction; every later read or write of
        /// the value goes to m_valueValue in the struct.
        /// </summary>
        private IECPropertyValue m_nameValue;
        private IECPropertyValue m_valueValue;
        private IECStructValue m_actualData;
        /// <summary>
        /// Set only from the struct's read-only member; IsReadOnly also honours the backing
        /// struct's own read-only flag.
        /// </summary>
        private bool m_readOnly;

        /// <summary>
        /// Construct an instance of an ECAdhocValue
        /// </summary>
        /// <param name="container">The ECValueContainer in which this primitive value is found</param>
        /// <param name="adhocDefinition">Definition of pairs of values in struct value</param>
        /// <param name="actualData">The underlying struct instance</param>
        public ECAdhocValue (IECValueContainer container, AdhocPropertyContainerDefinition adhocDefinition, IECStructValue actualData)
            : base (null, container, -1)
            {
            m_nameValue = actualData[adhocDefinition.NameProperty];
            m_valueValue = actualData[adhocDefinition.ValueProperty];
            m_actualData = actualData;

            // Defaults to string when there is no type member, or it is null; all values are
            // stored as strings anyway.
            IECType type = ECObjects.StringType;
            if (null != adhocDefinition.TypeProperty)
                {
                IECPropertyValue v;
                v = actualData.FindPropertyValue (adhocDefinition.TypeProperty, false, false, false);
                if (null != v && !v.IsNull)
                    type = ECAdhocProperties.GetKnownTypeForCode (v.IntValue);
                }

            // for now we'll redefine the value property using the name and type from the adhoc container
            IECProperty prop = new ECProperty (m_nameValue.StringValue, type);
            if (null != adhocDefinition.DisplayLabelProperty)
                {
                IECPropertyValue v;
                v = actualData.FindPropertyValue (adhocDefinition.DisplayLabelProperty, false, false, false);
                if (null != v && !v.IsNull)
                    prop.DisplayLabel = v.StringValue;
                }

            // The class definition must be set before ChangeProperty so the new property is
            // attached to the owning instance's class.
            prop.ClassDefinition = actualData.Instance.ClassDefinition;
            // Later custom attributes are added to prop after this call, so they still reach the
            // installed property.
            ChangeProperty (prop);
            // now do any extra customizations

            if (null != adhocDefinition.UnitProperty)
                {
                IECPropertyValue v;
                v = actualData.FindPropertyValue (adhocDefinition.UnitProperty, false, false, false);
                if (null != v && !v.IsNull)
                    {
                    // An unknown unit name gives null, and then no unit attribute is added.
                    Unit unit = LibraryUnits.Current.GetUnit (v.StringValue);
                    if (null != unit)
                        {
                        IECSchema unitAttributesSchema = UnitsSchemaCreator.UnitAttributesSchema;
                        IECClass unitSpecClass = unitAttributesSchema[UnitsConstants.UnitSpecification];
                        IECInstance unitSpec = unitSpecClass.CreateInstance ();
                        unitSpec[UnitsConstants.UnitName].StringValue = unit.Name;
                        prop.SetCustomAttribute (unitSpec);
                        }
                    }
                }

            if (null != adhocDefinition.ReadOnlyProperty)
                {
                IECPropertyValue v;
                v = actualData.FindPropertyValue (adhocDefinition.ReadOnlyProperty, false, false, false);
                if (null != v && !v.IsNull)
                    m_readOnly = (bool)v.NativeValue;
                }

            if (null != adhocDefinition.HiddenProperty)
                {
                IECPropertyValue v;
                v = actualData.FindPropertyValue (adhocDefinition.HiddenProperty, false, false, false);
                // A hidden flag that is false or null adds no attribute, so the property stays
                // visible.
                if (null != v && !v.IsNull && (bool)v.NativeValue)
                    {
                    // add a std hide property ca
                    // Hard-coded v1 of EditorCustomAttributes schema!
                    IECSchema schema = ECObjects.LocateSchema ("EditorCustomAttributes", 1, 0, SchemaMatchType.Latest, null, null);
                    IECClass hidePropertyClass = schema["HideProperty"];
                    IECInstance hidePropertyInstance = hidePropertyClass.CreateInstance ();
                    // The attribute hides the property in both 2D and 3D.
                    hidePropertyInstance["If2D"].NativeValue = true;
                    hidePropertyInstance["If3D"].NativeValue = true;
                    prop.SetCustomAttribute (hidePropertyInstance);
                    }
                }

            if (null != adhocDefinition.ExtendedTypeProperty)
                {
                IECPropertyValue v;
                v = actualData.FindPropertyValue (adhocDefinition.ExtendedTypeProperty, false, false, false);
                if (null != v && !v.IsNull)
                    {
                    // add an extendedtype custom attribute
                    // Hardcode v1 of EditorCustomAttributes schema!
                    IECSchema schema = ECObjects.LocateSchema("EditorCustomAttributes", 1, 0, SchemaMatchType.Latest, null, null);
                    IECClass extendedTypeClass = schema["ExtendType"];
                    IECInstance extendedTypeInstance = extendedTypeClass.CreateInstance();
                    extendedTypeInstance["Name"].StringValue = v.StringValue;
                    prop.SetCustomAttribute(extendedTypeInstance);
                    }
                }

            // find the ECCategory ca on the &Value member and copy it to the individual property
            IECInstance ca = actualData.Property.GetCustomAttributes ("Category");
            if (null != ca)
                prop.SetCustomAttribute (ca);

            IECArrayValue baseArrayValue = actualData.Container as IECArrayValue;
            if (null != baseArrayValue)
                {
                // For adhocs in an array of adhocs, we'll bump up the priority so they sort in order
                int propPriority = ECPropertyPane.GetPropertyPriority (baseArrayValue.Property);
                // Later array elements get a lower priority. For example, base 0 with 3 elements
                // gives 300000, 299999 and 299998 for indexes 0, 1 and 2, so the original order is
                // kept.
                int sortPriority = propPriority + ((baseArrayValue.Count * 100000) - actualData.ArrayIndex);
                ECPropertyPane.SetPriority (prop, sortPriority);
                }
            }

        /// <summary>
        /// The struct instance which contains the name and value properties.
        /// </summary>
        public IECStructValue BackingValue { get { return m_actualData; } }

        /// <summary>
        /// Gets a boolean value indicating whether this IECPropertyValue is readonly.
        /// </summary>
        public override bool IsReadOnly { get { return m_readOnly || BackingValue.IsReadOnly; } }

        /// <summary>
        /// Gets a boolean value indicating whether the value is NULL.
        /// </summary>
        public override bool IsNull { get { return m_valueValue.IsNull; } }

        /// <summary>
        /// Sets this IECPropertyValue to NULL.
        /// </summary>
        public override void SetToNull ()
            {
            // only value is nullable, not name
            m_valueValue.SetToNull ();
            }
        /// <summary>
        /// This writes straight to the struct without checking the type; callers that take outside
        /// input use StringValue, which validates.
        /// </summary>
        private string StringValueNoTypeCheck { get { return m_valueValue.StringValue; } set { m_valueValue.StringValue = value; } }
        /// <summary>
        /// Gets or sets this IECPrimitiveValue as a string.
        /// </summary>
        public override string StringValue
            {
            get { return StringValueNoTypeCheck; }
            set
                {
                // Validate this value based on our type
                if (ECObjects.IntegerType == Property.Type)
                    ECObjects.StringToInt (value);
                else if (ECObjects.LongType == Property.Type)
                    ECObjects.StringToInt64 (value);
                else if (ECObjects.DoubleType == Property.Type)
                    ECObjects.StringToDouble (value);
                else if (ECObjects.BooleanType == Property.Type)
                    ECObjects.StringToBoolean (value);
                else if (ECObjects.DateTimeType == Property.Type)
                    { long ticks = ECObjects.StringToInt64 (value); DateTime dt = new DateTime (ticks); }
                else if (ECObjects.PointType == Property.Type)
                    { Bentley.Geometry.DPoint3d pt; ECObjects.StringToPoint (out pt, value); }
                else if (ECObjects.Point2dType == Property.Type)
                    { Bentley.Geometry.DPoint2d pt2d; ECObjects.StringToDPoint2d (out pt2d, value); }
                else if (ECObjects.BinaryType == Property.Type)
                    { try { byte[] buff = Convert.FromBase64String (value); } catch { throw new ECObjectsException.CantConvert ("string", "binary"); } }
                // else no validation on this primitive type

                StringValueNoTypeCheck = value;
                }
            }

        /// <summary>
        /// Gets this IECPrimitiveValue as a String if possible.  If not possible, it returns false and provides a result of null.
        /// </summary>
        public override bool TryGetStringValue (out string stringValue)
            {
            stringValue = StringValueNoTypeCheck;
            return true;
            }

        /// <summary>
        /// Gets or sets this IECPrimitiveValue as a Int.
        /// </summary>
        public override int IntValue
            {
            get
                {
                int returnVal = 0;
                // Double and string properties are accepted here too; whether the text parses as
                // an int is decided by StringToInt, which can throw.
                if (ECObjects.IntegerType == Property.Type || ECObjects.LongType == Property.Type || ECObjects.DoubleType == Property.Type ||
                    ECObjects.StringType == Property.Type)
                    {
                    returnVal = ECObjects.StringToInt (StringValueNoTypeCheck);
                    }
                else
                    throw new ECObjectsException.CantConvert (Property.Type.Name, "Int");
                return returnVal;
                }
            set
                {
                if (ECObjects.IntegerType == Property.Type || ECObjects.LongType == Property.Type || ECObjects.DoubleType == Property.Type ||
                    ECObjects.StringType == Property.Type)
                    {
                    // The invariant culture keeps the stored text the same on every machine.
                    StringValueNoTypeCheck = value.ToString ("d", System.Globalization.NumberFormatInfo.InvariantInfo);
                    return;
                    }
                else
                    throw new ECObjectsException.CantConvert ("Int", Property.Type.Name);
                }
            }

        /// <summary>
        /// Gets this IECPrimitiveValue as a Int if possible.  If not possible, it returns false and provides a result of 0.
        /// </summary>
        public override bool TryGetIntValue (out int intValue)
            {
            bool haveValue = false;
            try
                {
                intValue = IntValue;
                haveValue = true;
                }
            catch
                {
                intValue = 0;
                haveValue = false;
                }
            return haveValue;
            }

        /// <summary>
        /// Gets or sets this IECPrimitiveValue as a Double.
        /// </summary>
        public override double DoubleValue
            {
            get
                {
                double returnVal = 0L;

                if (ECObjects.IntegerType == Property.Type || ECObjects.LongType == Property.Type || ECObjects.DoubleType == Property.Type ||
                    ECObjects.StringType == Property.Type)
                    returnVal = ECObjects.StringToDouble (StringValueNoTypeCheck);
                else
                    throw new ECObjectsException.CantConvert (Property.Type.Name, "Double");
                return returnVal;
                }
            set
                {
                // Integer and long properties take the value only inside their range, truncated by
                // the cast to long. Out-of-range values fall through and throw unless the type is
                // double or string.
                if ((ECObjects.IntegerType == Property.Type && value <= System.Int32.MaxValue && value >= System.Int32.MinValue) ||
                    (ECObjects.LongType == Property.Type && value <= System.Int64.MaxValue && value >= System.Int64.MinValue))
                    StringValueNoTypeCheck = ((long)value).ToString ("d", System.Globalization.NumberFormatInfo.InvariantInfo);
                else if (ECObjects.DoubleType == Property.Type || ECObjects.StringType == Property.Type)
                    StringValueNoTypeCheck = value.ToString ("g", System.Globalization.NumberFormatInfo.InvariantInfo);
                else
                    throw new ECObjectsException.CantConvert ("Double", Property.Type.Name);
                }
            }
        /// <summary>
        /// Gets this IECPrimitiveValue as a Double if possible.  If not possible, it returns false and provides a result of 0.
        /// </summary>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            bool haveValue = false;
            try
                {
                doubleValue = DoubleValue;
                haveValue = true;
                }
            catch
                {
                doubleValue = 0.0;
                haveValue = false;
                }
            return haveValue;
            }

        /// <summary>
        /// Gets or sets the value of this IECPrimitiveValue as the appropriate .NET value based on the value's type.
        /// </summary>
        public override object NativeValue
            {
            get
                {
                // The null check comes first so a null value never reaches the parsers.
                if (IsNull)
                    return null;
                Object returnVal = null;
                if (ECObjects.IntegerType == Property.Type)
                    returnVal = (Int32)ECObjects.StringToInt (StringValueNoTypeCheck);
                else if (ECObjects.LongType == Property.Type)
                    returnVal = ECObjects.StringToInt64 (StringValueNoTypeCheck);
                else if (ECObjects.DoubleType == Property.Type)
                    returnVal = (double)ECObjects.StringToDouble (StringValueNoTypeCheck);
                else if (ECObjects.BooleanType == Property.Type)
                    returnVal = ECObjects.StringToBoolean (StringValueNoTypeCheck);
                else if (ECObjects.DateTimeType == Property.Type)
                    { DateTime val = new DateTime (ECObjects.StringToInt64 (StringValueNoTypeCheck)); returnVal = val; }
                else if (ECObjects.PointType == Property.Type)
                    { Bentley.Geometry.DPoint3d point; ECObjects.StringToPoint (out point, StringValueNoTypeCheck); returnVal = point; }
                else if (ECObjects.Point2dType == Property.Type)
                    { Bentley.Geometry.DPoint2d point2d; ECObjects.StringToDPoint2d (out point2d, StringValueNoTypeCheck); returnVal = point2d; }
                else if (ECObjects.BinaryType == Property.Type)
                    { try { returnVal = Convert.FromBase64String (StringValueNoTypeCheck); } catch { throw new ECObjectsException.CantConvert ("string", "binary"); } }
                else
                    returnVal = StringValueNoTypeCheck;
                return returnVal;
                }
            set
                {
                // Setting null clears only the value member; the name member is never nulled.
                if (null == value)
                    {
                    SetToNull ();
                    return;
                    }

                if (ECObjects.IntegerType == Property.Type)
                    {
                    // Unboxing casts need the exact boxed type, so a boxed long passed to an
                    // integer property throws InvalidCastException.
                    int val = (int)value;
                    StringValueNoTypeCheck = val.ToString ("d", System.Globalization.NumberFormatInfo.InvariantInfo);
                    return;
                    }
                else if (ECObjects.LongType == Property.Type)
                    {
                    long val = (long)value;
                    StringValueNoTypeCheck = val.ToString ("d", System.Globalization.NumberFormatInfo.InvariantInfo);
                    return;
                    }
                else if (ECObjects.DoubleType == Property.Type)
                    {
                    double val = (double)value;
                    StringValueNoTypeCheck = val.ToString ("g", System.Globalization.NumberFormatInfo.InvariantInfo);
                    return;
                    }
                else if (ECObjects.BooleanType == Property.Type)
                    {
                    bool val = (bool)value;
                    StringValueNoTypeCheck = val.ToString (System.Globalization.NumberFormatInfo.InvariantInfo);
                    return;
                    }
                else if (ECObjects.DateTimeType == Property.Type)
                    { DateTime val = (DateTime)value; StringValueNoTypeCheck = String.Format (System.Globalization.CultureInfo.InvariantCulture, "{0:g}", val.Ticks); return; }
                else if (ECObjects.PointType == Property.Type)
                    { Bentley.Geometry.DPoint3d val = (Bentley.Geometry.DPoint3d)value; StringValueNoTypeCheck = ECObjects.PointToString (val); return; }
                else if (ECObjects.Point2dType == Property.Type)
                    { Bentley.Geometry.DPoint2d val = (Bentley.Geometry.DPoint2d)value; StringValueNoTypeCheck = ECObjects.Point2dToString (val); return; }
                else if (ECObjects.BinaryType == Property.Type)
                    { byte[] val = (byte[])value; StringValueNoTypeCheck = System.Convert.ToBase64String (val); return; }
                else
                    { StringValueNoTypeCheck = (string)value; return; }
                }
            }

        /// <summary>
        /// Attempts to get the value of this IECPrimitiveValue as the appropriate .NET value based on the value's type.  If not possible, it returns false and provides a result of null.
        /// </summary>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            bool haveValue = false;
            try
                {
                nativeValue = NativeValue;
                haveValue = true;
                }
            catch
                {
                nativeValue = null;
                haveValue = false;
                }
            return haveValue;
            }

        /// <summary>
        /// Prints a debug display of this IECPropertyValue to the given StreamWriter.
        /// </summary>
        /// <param name="output">The StreamWriter where the information about this IECPropertyValue will be displayed.</param>
        /// <param name="linePrefix">A prefix for each line of the display.</param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            if (null == linePrefix)
                linePrefix = "";

            output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
            }

        #region IECValue (not supplied by the corresponding PrimitiveValue)

        /// <summary>
        /// Returns a clone of this IECPropertyValue contained in the specified container
        /// </summary>
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            // Cloning always throws; a clone would have no backing struct of its own.
            throw new ECObjectsException.UnsupportedOperation ("AdhocCantBeCloned");
            }
        #endregion
        }
    }
