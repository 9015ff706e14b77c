using System;
using System.IO;
using System.Globalization;

using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;


namespace Bentley.ECObjects.Instance
  {
/*__PUBLISH_SECTION_START__*/
/**********************************************************************************************************//**
 * @namespace   Bentley.ECObjects.Instance
 *
 * @brief Base class for ECPrimitiveValue's.
 **************************************************************************************************************/

    /**********************************************************************************************************//**
     * @class   ECDPoint2dValue
     *
     * @brief   A DPoint2D Value holder
     *
     * @date    1/2008
     **************************************************************************************************************/

    [Serializable]
    public class ECDPoint2dValue : ECPrimitiveValue, IECPrimitiveStructValue
        {
        /// <summary>
        /// The coordinate is kept apart from the null flag because a DPoint2d cannot itself be
        /// null.
        /// </summary>
        DPoint2d m_point;
        /// <summary>
        /// Tracks nullness on its own, so (0,0) is a real value different from null.
        /// </summary>
        bool m_isNull;

        /**********************************************************************************************************//**
         * @fn  public ECDPoint2dValue ( IECProperty property, IECValueContainer container, int arrayIndex) 
         *
         * @brief   Constructor
         *
         * @date    2/2008
         *
         * @param   property    The IECProperty for the value
         * @param   container   The container that owns the value
         * @param   arrayIndex  The index in an array if the value is part of an array.  This can be -1 if
         *                      the value is not part of an array.
         **************************************************************************************************************/
        public ECDPoint2dValue (IECProperty property, IECValueContainer container, int arrayIndex)
                : base (property, container, arrayIndex)
            {
            // A new value is null until a point is assigned.
            m_isNull = true;
            }

        private string FormatAsStringValue ()
            {
            DPoint2d pt = DPoint2dValue;
            // Uses the invariant culture so the decimal separator is always '.' and the comma
            // between x and y stays unambiguous. For example (1.5, 2) gives "1.5,2".
            return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1}", pt.x, pt.y);
            }

        /**********************************************************************************************************//**
         * @property    public override string StringValue
         *          
         * @brief   Property that serializes or sets a string value into or out of the value.
         *          This is most likely a serialized value so is suitable when persisting the contained value.
         *          
         * @note    The string form used when setting or getting a string value must be compatible, in other words,
         *          StringValue set followed by get must return an idenitical string value, but it may not return the
         *          same string value.
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is a specialized exception
         *          derived from NotSupportedException. 
         * @exception ECObjectsException.CantConvert is thrown if the ECBinaryValue cannot successfully convert into the 
         *          StringValue or in reverse
         *
         * @date    2/2008
         **************************************************************************************************************/
        public override string StringValue
            {
            get
                {
                if (IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return FormatAsStringValue ();
                }
            set
                {
                DPoint2d pt;
                // Parsing is left to ECObjects.StringToDPoint2d; the parsed point then goes
                // through DPoint2dValue for the read-only check, validation and notification.
                ECObjects.StringToDPoint2d (out pt, value);
                DPoint2dValue = pt;
                }
            }
        /**********************************************************************************************************//**
         * @fn  public override bool TryGetStringValue (out string stringValue)
         *
         * @brief   Tries to get the string value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting StringValue.
         * 			
         * @note	The string form is defined as the string value set and retrieved with the StringValue property.
         *          It is not suitable as the only serialized string form because it is only suitable when used 
         *			in the process that created the StringValue.  XmlStringValue is a generalized serialized form.
         *
         * @param   stringValue   [out] Contains the string value if the value is not NULL
         *
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    2/2008
         **************************************************************************************************************/
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            // Produces the same text as the StringValue getter.
            stringValue = FormatAsStringValue ();
            return true;
            }

        /**********************************************************************************************************//**
         * @property    public override string XmlStringValue
         *          
         * @brief   Property that serializes or sets an invariant Culture-neutral string value into or out of
         *          the value.  This is most likely a serialized value so is suitable when persisting the contained
         *          value in XML.
         *          
         * @note    For performance reasons, no parameter validation is done, assumes values are in correct format.
         *          If the format of the value to convert to is invalid, an exception may be raised FormatException
         *          will occur.
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is a specialized exception
         *          derived from NotSupportedException. 
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override string XmlStringValue
            {
            get
                {
                if (IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                DPoint2d pt = DPoint2dValue;
                // The "r" round-trip format writes enough digits to read back the same double, for
                // example 0.1 stays "0.1" and 1/3 gives its full digits. There is no setter here.
                return string.Format (NumberFormatInfo.InvariantInfo, "{0:r},{1:r}", pt.x, pt.y);
                }
            }

        /**********************************************************************************************************//**
         * @property    public override int IntValue
         *          
         * @brief   Property that sets or gets the integer value.  It is valid to use IntValue when the constructed
         *          value is a long and the value fits into a 32-bit number.
         *          
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is
         *          a specialized exception dervived from NotSupportedException
         * @exception ECObjectsException.CantConvert is thrown if the ECPrimitiveValue cannot successfully convert 
         *          into an integer or in reverse
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override int IntValue
            {
            get
                {
                if (IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                // A point never converts to an integer; null is reported first.
                throw new ECObjectsException.CantConvert ("DPoint2d", "Int");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Int", "DPoint2d");
                }
            }
        /**********************************************************************************************************//**
         * @fn  public override bool TryGetIntValue (out int intValue)
         *
         * @brief   Tries to get the integer value. This function does not throw exceptions, and thus is not as
         *          efficient as getting IntValue
         *          
         * @param   intValue    [out] The int value that gets filled out in the function if the conversion is successful.
         *
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override bool TryGetIntValue (out int intValue)
            {
            // Always fails, null or not.
            intValue = 0;
            return false;
            }

        /**********************************************************************************************************//**
         * @property    public override double DoubleValue
         *          
         * @brief   Property that sets or gets the double value
         *          
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is
         *          a specialized exception dervived from NotSupportedException
         * @exception ECObjectsException.CantConvert is thrown if the ECPrimitiveValue cannot successfully 
         *          convert into an double or in reverse
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override double DoubleValue
            {
            get
                {
                if (IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                // A point never converts to a double.
                throw new ECObjectsException.CantConvert ("DPoint2d", "Double");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Double", "DPoint2d");
                }
            }
        /**********************************************************************************************************//**
         * @fn  public override bool TryGetDoubleValue (out double doubleValue)
         *
         * @brief   Tries to get the double value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting DoubleValue
         *          
         * @param   doubleValue ([out] The double value that gets filled out in the function if the
         *                      conversion is successful
         *      
         * @return  {@link false} if the value was null, {@link true} if it is not
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // Always fails, null or not.
            doubleValue = 0.0;
            return false;
            }

        /**********************************************************************************************************//**
         * @property    public override Object NativeValue
         *
         * @brief   Property that sets or gets the native value.  If the NativeValue type is not valid for the
         *          primitive type, NativeValue is coerced to the proper type if possible.
         *          
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is
         *          a specialized exception dervived from NotSupportedException
         * @exception ECObjectsException.CantConvert is thrown if the ECPrimitiveValue cannot successfully 
         *          convert into a native type or in reverse
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override object NativeValue
            {
            get
                {
                // A null value throws NullValue through DPoint2dValue.
                return DPoint2dValue;
                }
            set
                {
                // Unboxes, so anything that is not a boxed DPoint2d, null included, throws instead
                // of being coerced.
                DPoint2dValue = (DPoint2d) value;
                }
            }
        /**********************************************************************************************************//**
         * @fn  public override bool TryGetNativeValue (out Object nativeValue)
         *
         * @brief   Tries to get the native value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting NativeValue
         * 	
         * @param   nativeValue (IN-OUT) Contains the native value if the value is not NULL, null if the
         *                      value is NULL.
         *      
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override bool TryGetNativeValue (out object nativeValue)
            {
            DPoint2d dpoint2dValue;
            bool result = TryGetDPoint2dValueValue (out dpoint2dValue);
            // Gives null on failure rather than a boxed zero point, so callers can test the
            // reference.
            nativeValue = result ? (object) dpoint2dValue : null;
            return result;
            }

        /**********************************************************************************************************//**
         * @property    public override IGeometry GeometryValue
         *          
         * @brief   Property that sets or gets the native value.  This may throw an exception if the native value
         *          cannot be converted to an IGeometry.
         *          
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is
         *          a specialized exception dervived from NotSupportedException
         * @exception ECObjectsException.CantConvert is thrown if the ECPrimitiveValue cannot successfully convert 
         *          into an integer or in reverse
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override IGeometry GeometryValue
            {
            get
                {
                // 2D points are not offered as geometry, even when not null.
                throw new ECObjectsException.CantConvert ("DPoint2d", "IGeometry");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("IGeometry", "DPoint2d");
                }
            }

        /**********************************************************************************************************//**
         * @property    public virtual DPoint2d DPoint2dValue
         *          
         * @brief   Property that sets or gets the dpoint2d value
         *          
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is
         *          a specialized exception dervived from NotSupportedException
         *
         * @date    2/2008
         **************************************************************************************************************/
        public virtual DPoint2d DPoint2dValue
            {
            get
                {
                if (IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));
                return m_point;
                }
            set
                {
                CheckReadOnly ();
                // Equality only short-circuits when not null; otherwise a (0,0) assignment to a
                // null value would be skipped and the value would stay null.
                if (!IsNull && value.Equals (m_point))
                    return;

                // Validation runs before any state change, so a rejected point leaves value and
                // null flag untouched.
                Validate (value);
                m_point = value;
                // Clears the null flag only after the point is stored.
                m_isNull = false;

                this.Instance?.OnECPropertyValueChanged (this);
                }
            }
        /**********************************************************************************************************//**
         * @fn  public virtual bool TryGetDPoint2dValueValue (out DPoint2d dpoint2dValue)
         *
         * @brief   Tries to get the dpoint2d value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting DPoint2dValue
         * 	
         * @param   dpoint2dValue [out] Contains the dpoint2d value if the value is not NULL,
         *                      DPoint2d.Zero if the value is NULL.
         *      
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    2/2008
         **************************************************************************************************************/
        public virtual bool TryGetDPoint2dValueValue (out DPoint2d dpoint2dValue)
            {
            if (IsNull)
                {
                // A null value gives a default (0,0) point with false.
                dpoint2dValue = new DPoint2d ();
                return false;
                }

            dpoint2dValue = m_point;
            return true;
            }

        /**********************************************************************************************************//**
         * @property    public virtual bool IsNull
         *
         * @brief   {@link true} if the value is NULL.
         *  
         *          This test is a value test not a "new" test.
         *      
         * @date    2/2008
         **************************************************************************************************************/
        public override bool IsNull
            {
            get
                {
                return m_isNull;
                }
            }

        /**********************************************************************************************************//**
         * @fn  public virtual void SetToNull ()
         *
         * @brief   Sets the value to null.
         *
         * @date    2/2008
         **************************************************************************************************************/
        public override void SetToNull ()
            {
            // The point is reset to zero so a later TryGet on a null value cannot expose the old
            // coordinates.
            m_point = DPoint2d.Zero;
            m_isNull = true;

            // Skips CheckReadOnly and notifies even when the value was already null.
            this.Instance?.OnECPropertyValueChanged (this);
            }

        /**********************************************************************************************************//**
         * @property    public IECPropertyValue this [string accessString]
         *          
         * @brief   Property to return subvalues based on the property access string.
         *          
         * @date    8/2008
         *
         * @param   accessString    property accessor string
         *                          
         * @return The addressed IECPropertyValue or null if the property does not exist in {@link container}
         *
         * @see     Bentley::ECObjects::Instance::IECPropertyValue::AccessString
         *
         * @see     @ref ECObjectsRootPage::AccessingInstanceValues
         **************************************************************************************************************/
        public IECPropertyValue this [string accessString]
            {
            get
                {
                // One-based so that zero can mean an unknown access string.
                const int componentX = 1;
                const int componentY = 2;

                int index = 0;
                // Only "X", "x", "Y" and "y" are matched; other case mixes and "Z" return null.
                switch (accessString)
                    {
                    case "X":
                    case "x":
                        {
                        index = componentX;
                        break;
                        }
                    case "Y":
                    case "y":
                        {
                        index = componentY;
                        break;
                        }
                    }

                // An unrecognised access string gives null rather than an exception.
                if (index == 0)
                    return null;

                // A new component view is made on each call; it reads and writes through this
                // value and stores nothing of its own.
                return new ECDPoint2dComponentValue (this, index);
                }
            }


        /*__PUBLISH_SECTION_END__*/
        
        /**********************************************************************************************************//**
         * @fn  public override void ECDPoint2dValue.Dump (TextWriter output, string linePrefix)
         *
         * @brief   Dumps the given line prefix.
         *
         * @date    2/2008
         *
         * @param   output      The output.
         * @param   linePrefix  The line prefix.
         **************************************************************************************************************/
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            if (null == linePrefix)
                linePrefix = "";

            // Checked first because the StringValue getter throws on null.
            if (IsNull)
                {
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
                return;
                }

            output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
            }

        /**********************************************************************************************************//**
         * @fn  public override IECPropertyValue ECDPoint2dValue.Clone (IECValueContainer container)
         *
         * @brief   Clones the given container.
         *
         * @date    2/2008
         *
         * @param   container   The container.
         *
         * @return  An ECDPoint2dValue.
         **************************************************************************************************************/
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            ECDPoint2dValue clonedValue = new ECDPoint2dValue (Property, container, ArrayIndex);
            // A null source leaves the clone null, since assigning through NativeValue would throw
            // on null.
            if (!IsNull)
                {
                // The point is a struct, so the clone gets its own copy through the boxed native
                // value.
                clonedValue.NativeValue = this.NativeValue;
                }
            return clonedValue;
            }

        }


    /**********************************************************************************************************//**
     * @class   ECDPoint2dComponentValue
     *
     * @brief   A single coordinate of a DPoint2d value.
     **************************************************************************************************************/
    [Serializable]
    internal class ECDPoint2dComponentValue : IECPropertyValue, IECDump
        {
        /// <summary>
        /// One-based: 1 is x and 2 is y. Other values read as 0 and leave the point unchanged on
        /// write.
        /// </summary>
        int m_componentIndex;
        /// <summary>
        /// The parent point value; every read and write goes through it, so this object holds no
        /// coordinate of its own.
        /// </summary>
        IECPropertyValue m_pointValue;

        /**********************************************************************************************************//**
         * @fn  internal ECDPoint2dComponentValue.ECDPoint2dComponentValue (IECPropertyValue pointValue, int componentIndex)
         *
         * @brief   Constructor.
         *
         * @date    4/2008
         *
         * @param   pointValue     The point value.
         * @param   componentIndex One-based index of the component.
         **************************************************************************************************************/
        internal ECDPoint2dComponentValue (IECPropertyValue pointValue, int componentIndex)
            {
            // Only a property whose native CLR type is DPoint2d is accepted, so the casts to
            // DPoint2d below can succeed.
            IECPrimitiveType ecPrimitveTypeObject = pointValue.Type as IECPrimitiveType;
            if (null == ecPrimitveTypeObject || ecPrimitveTypeObject.NativeCLRType != typeof (DPoint2d))
                throw new ECObjectsException.UnsupportedOperation ("MustBePoint");

            m_pointValue = pointValue;
            m_componentIndex = componentIndex;
            }

        /*---------------------------------------------------------------------------------**//**
        * @return The type returned by this {@link IECPropertyValue}
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IECType Type
            {
            // Reports double, since one coordinate is exposed, not a point.
            get { return ECObjects.DoubleType; }
            }
        /*---------------------------------------------------------------------------------**//**
        * @return The property description for this {@link IECPropertyValue}
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IECProperty Property
            {
            get { return m_pointValue.Property; }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return The parent {@link IECValueContainer aka IECInstance or ECArrayValue} 
        *          for this {@link IECPropertyValue}
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IECValueContainer Container
            {
            get { return m_pointValue.Container; }
            // The container always comes from the parent point, so assignment is ignored; Clone
            // relies on this and sets the parent separately.
            set { }
            }

        /// <summary>
        /// A component has no array index of its own, so this does nothing.
        /// </summary>
        public void SetArrayIndex (int arrayIndex)
            {
            }

        /*---------------------------------------------------------------------------------**//**
        * @return The {@link IECInstance} or null.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IECInstance Instance
            {
            get { return m_pointValue.Instance; }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return The value container if this IECPropertyValue is IsStruct and IsArray false,
        *           otherwise null.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IECValueContainer ContainedValues
            {
            get { return null; }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return True if the value is a primitive value.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public bool IsPrimitive
            {
            get { return true; }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return True if the value is a structure.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public bool IsStruct
            {
            get { return false; }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return True if the value is an IECArrayValue.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual bool IsArray
            {
            get { return false; }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return True if this value came from an IECReadOnlyInstance or IECReadOnlyValue and is
        *           therefore read only.  Set operations will throw exceptions.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public bool IsReadOnly
            {
            // Follows the parent; writes are checked again by the parent setter.
            get { return m_pointValue.IsReadOnly; }
            }

        public virtual string XmlStringValue
            {
            get
                {
                // Round-trip invariant format, the same as StringValue.
                return DoubleValue.ToString ("r", CultureInfo.InvariantCulture);
                }
            set
                {
                // Parsed through StringValue, so the XML text goes through
                // ECObjects.StringToDouble.
                StringValue = value;
                }
            }

        public string StringValue
            {
            get
                {
                // Round-trip invariant format, so the text reads back as the same double.
                return DoubleValue.ToString ("r", CultureInfo.InvariantCulture);
                }
            set
                {
                double dVal = ECObjects.StringToDouble (value);
                DoubleValue = dVal;
                }
            }
        public bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = DoubleValue.ToString ("r", CultureInfo.InvariantCulture);
            return true;
            }

        public int IntValue
            {
            get
                {
                double dVal = DoubleValue;
                // Refuses values that CanConvertToInt rejects; an accepted value is then truncated
                // toward zero by the cast.
                if (!ECDoubleValue.CanConvertToInt (dVal))
                    throw new ECObjectsException.CantConvert ("Double", "Int");

                return (int) dVal;
                }
            set
                {
                // The int widens to double without loss.
                DoubleValue = value;
                }
            }
        public bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            double dVal = DoubleValue;
            if (!ECDoubleValue.CanConvertToInt (dVal))
                {
                intValue = 0;
                return false;
                }

            intValue = (int) dVal;
            return true;
            }

        public double DoubleValue
            {
            get
                {
                // Unboxes the parent's point; on a null parent NativeValue throws, so callers
                // check IsNull first.
                DPoint2d point = (DPoint2d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1:
                        return point.x;
                    case 2:
                        return point.y;
                    }
                // An index outside 1 and 2 reads as 0.
                return 0;
                }
            set
                {
                // DPoint2d is a struct, so this is a copy; it must be written back below or the
                // change is lost.
                DPoint2d point = (DPoint2d) m_pointValue.NativeValue;

                switch (m_componentIndex)
                    {
                    case 1:
                        point.x = value;
                        break;
                    case 2:
                        point.y = value;
                        break;
                    }

                // Writing the whole point back applies the parent's read-only check, validation
                // and change event.
                m_pointValue.NativeValue = point;
                }
            }
        public bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = DoubleValue;
            return true;
            }
        public Object NativeValue
            {
            get
                {
                return DoubleValue;
                }
            set
                {
                // Unboxes, so an int or float boxed as object throws InvalidCastException; only a
                // boxed double is accepted.
                DoubleValue = (double) value;
                }
            }
        public bool TryGetNativeValue (out Object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = DoubleValue;
            return true;
            }
        public virtual IGeometry GeometryValue
            {
            get
                {
                // A single coordinate has no geometry form.
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new NotSupportedException ("ECDpoint2dComponentValue.GeometryValue.get"));
                }
            set
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new NotSupportedException ("ECDpoint2dComponentValue.GeometryValue.set"));
                }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return true if the value is null.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public bool IsNull
            {
            get
                {
                // A coordinate is null exactly when its parent point is null.
                return m_pointValue.IsNull;
                }
            }

        /*---------------------------------------------------------------------------------**//**
        * @return true if the value must be always null.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public bool IsAlwaysNull
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Does nothing, because nulling one coordinate would null the whole point.
        /// </summary>
        public void SetToNull()
            {
            }


        public string AccessString
            {
            get
                {
                String localAccessString = null;

                switch (m_componentIndex)
                    {
                    case 1:
                        localAccessString = "X";
                        break;
                    case 2:
                        localAccessString = "Y";
                        break;
                    }

                if (null != localAccessString)
                    return string.Format ("{0}.{1}", m_pointValue.AccessString, localAccessString);

                // An unknown index falls back to the parent's access string.
                return m_pointValue.AccessString;
                }
            }

        public int ArrayIndex
            {
            get
                {
                // Components are never array members themselves.
                return -1;
                }
            }

        /*---------------------------------------------------------------------------------**//**
        * Tests the givens values to insure that they are possible values for this instance.
        * If they are not, an exception is thrown.  Typically used to insure that the given primitive
        * value is a valid value before its actually set on thi value.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public virtual void Validate (Object value)
            {
            // Builds the point the set would produce and validates that, so the rules apply to the
            // whole point, not the bare double.
            DPoint2d pt = (DPoint2d) m_pointValue.NativeValue;
            switch (m_componentIndex)
                {
                case 1:
                    pt.x = (double) value;
                    break;
                case 2:
                    pt.y = (double) value;
                    break;
                }
            // Throws from the parent when the combined point is rejected.
            m_pointValue.Validate (pt);
            }

        /// <summary>
        /// Prints nothing.
        /// </summary>
        public void Dump (TextWriter output, string linePrefix)
            {
            }
        public IECPropertyValue Clone (IECValueContainer container)
            {
            ECDPoint2dComponentValue clonedValue = MemberwiseClone () as ECDPoint2dComponentValue;
            // Ignored by the empty setter; the container comes from the cloned parent on the next
            // line.
            clonedValue.Container = container;
            // Clones the parent so the copy edits its own point rather than the source's.
            clonedValue.m_pointValue = m_pointValue.Clone (container);
            return clonedValue;
            }
        }
    }
