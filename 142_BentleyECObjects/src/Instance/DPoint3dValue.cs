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
     * @class   ECDPoint3dValue
     *
     * @brief   A Point Value holder
     *
     * @date    1/2008
     **************************************************************************************************************/

    [Serializable]
    public class ECDPoint3dValue : ECPrimitiveValue, IECPrimitiveStructValue
        {
        /// <summary>
        /// Read and written only through InternalValue so a derived class can store the point
        /// elsewhere.
        /// </summary>
        DPoint3d m_point;
        /// <summary>
        /// Tracks nullness apart from the struct, so (0,0,0) is a real value distinct from null.
        /// </summary>
        bool m_isNull;

        /**********************************************************************************************************//**
         * @fn  public ECDPoint3dValue ( IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
         *
         * @brief   Constructor.  Our object model design is that all ECValues have 3 components:
         * 
         * 1) The IECProperty associated with the ECValue.  It's the Property description.  It has the name of the
         *      value and the type.
         * 2) A parent container.  This container has no information about the value, it only provides a mechanism
         *      to navigate up the hierarchy of containers to find the containing ECInstance.
         * 3) An ArrayIndex.  If the value is in an array, the array index is the index in the array.  If the value
         *      is not in an array, the array index is -1.
         *
         * @date    1/2008
         *
         * @param   property    The IECProperty for the value
         * @param   container   The container that owns the value
         * @param   arrayIndex  The index in an array if the value is part of an array.  This can be -1 if the
         *                      value is not part of an array. 
         **************************************************************************************************************/
        public ECDPoint3dValue (IECProperty property, IECValueContainer container, int arrayIndex)
                : base (property, container, arrayIndex)
            {
            // A new value is null until a point or coordinate is assigned.
            m_isNull = true;
            }
        /**********************************************************************************************************//**
         * @property    protected virtual DPoint3d InternalValue
         *
         * @brief   This property is used internally by the instance to set or get the value.  This is available so that
         *          classes that inherit may be able to store the information in a "Native" form.  The Point
         *          values may not be able to be retrieved by this value if the InternalValue is in a native form.
         *          
         * @date    1/2008
         **************************************************************************************************************/
        protected virtual DPoint3d InternalValue
            {
            get
                {
                // Derived classes that override this change where every other member reads the
                // point.
                return m_point;
                }
            set
                {
                m_point = value;
                }
            }

        private string FormatAsStringValue ()
            {
            DPoint3d point = DPoint3dValue;
            // Invariant culture keeps '.' as the decimal mark so the comma separators stay
            // unambiguous. For example (1, 2.5, -3) gives "1,2.5,-3".
            return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1},{2}", point.x, point.y, point.z);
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
                DPoint3d pt;
                // Parsing is left to ECObjects.StringToPoint; the result then goes through
                // DPoint3dValue for the read-only check, validation and notification.
                ECObjects.StringToPoint (out pt, value);
                DPoint3dValue = pt;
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

                DPoint3d pt = DPoint3dValue;
                // The "r" round-trip format writes enough digits for each coordinate to read back
                // unchanged. There is no setter here.
                return string.Format (NumberFormatInfo.InvariantInfo, "{0:r},{1:r},{2:r}", pt.x, pt.y, pt.z);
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
                throw new ECObjectsException.CantConvert ("DPoint3d", "Int");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Int", "DPoint3d");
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
                throw new ECObjectsException.CantConvert ("DPoint3d", "Double");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Double", "DPoint3d");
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
                // A null value throws NullValue through DPoint3dValue.
                return DPoint3dValue;
                }
            set
                {
                // Unboxes, so only a boxed DPoint3d is accepted; any other object or null throws.
                DPoint3dValue = (DPoint3d) value;
                }
            }
        /**********************************************************************************************************//**
         * @fn  public override bool TryGetNativeValue (out Object nativeValue)
         *
         * @brief   Tries to get the native value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting NativeValue
         * 	
         * @param   nativeValue (IN-OUT) Contains the native value if the value is not NULL, a default point if the
         *                      value is NULL.
         *      
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override bool TryGetNativeValue (out object nativeValue)
            {
            DPoint3d dpoint3dValue;
            bool result = TryGetDPoint3dValue (out dpoint3dValue);
            // Unlike the 2D version, a null value gives a boxed zero point rather than null, so
            // callers must use the result flag.
            nativeValue = dpoint3dValue;
            return result;
            }
        /**********************************************************************************************************//**
         * @property    public override IGeometry GeometryValue
         *          
         * @brief   Gets or sets the geometry value.  This may throw an exception if the native value
         *          cannot be converted to an {@code IGeometry}.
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
                if (IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (Property.Name));

                // A new Coordinate is made from the stored point on every read.
                Coordinate coord = new Coordinate (InternalValue);

                return coord;
                }
            set
                {
                // Read-only is checked before validation and conversion.
                CheckReadOnly ();
                // Validate gets the geometry object itself, not the extracted point.
                Validate (value);

                Coordinate coord = value as Coordinate;
                // Only a Coordinate is accepted; a null value reaches value.GetType() and throws
                // NullReferenceException before CantConvert is built.
                if (null == coord)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.CantConvert (value.GetType ().Name, Property.Type.Name));

                DPoint3d point;
                coord.GetCoordinate (out point);

                // Unlike DPoint3dValue there is no equality short-circuit, so assigning the same
                // coordinate still raises a change event.
                InternalValue = point;
                m_isNull = false;

                this.Instance?.OnECPropertyValueChanged (this);
                }
            }
        /**********************************************************************************************************//**
         * @fn  public override bool TryGetGeometryValue (out IGeometry geometryValue)
         *
         * @brief   Tries to get the geometric value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting GeometryValue
         * 	
         * @param   geometryValue [out] The geometry value if the value is not NULL, null if the value is NULL.
         *      
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    1/2008
         **************************************************************************************************************/
        public override bool TryGetGeometryValue (out IGeometry geometryValue)
            {
            if (IsNull)
                {
                geometryValue = null;
                return false;
                }

            // Same conversion as the getter, but a null value gives false and null.
            Coordinate coord = new Coordinate (InternalValue);
            geometryValue = coord;
            return true;
            }

        /**********************************************************************************************************//**
         * @property    public virtual DPoint3d DPoint3dValue
         *          
         * @brief   Property that sets or gets the dpoint3d value
         *          
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is
         *          a specialized exception dervived from NotSupportedException
         *
         * @date    2/2008
         **************************************************************************************************************/
        public virtual DPoint3d DPoint3dValue
            {
            get
                {
                if (IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));
                return InternalValue;
                }
            set
                {
                CheckReadOnly ();
                // Equality only short-circuits when not null; otherwise assigning (0,0,0) to a
                // null value would be skipped and it would stay null.
                if (!IsNull && value.Equals (InternalValue))
                    return;

                // Validation runs before any state change, so a rejected point leaves the value
                // and the null flag alone.
                Validate (value);
                InternalValue = value;
                // Clears the null flag only after the point is stored.
                m_isNull = false;

                this.Instance?.OnECPropertyValueChanged (this);
                }
            }
        /**********************************************************************************************************//**
         * @fn  public virtual bool TryGetDPoint3dValue (out DPoint3d dPoint3dValue)
         *
         * @brief   Tries to get the dpoint3d value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting DPoint3dValue
         * 	
         * @param   dPoint3dValue [out] Contains the dpoint3d value if the value is not NULL,
         *                      DPoint3d.Zero if the value is NULL.
         *      
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    2/2008
         **************************************************************************************************************/
        public virtual bool TryGetDPoint3dValue (out DPoint3d dPoint3dValue)
            {
            if (IsNull)
                {
                // A null value gives a default (0,0,0) point with false.
                dPoint3dValue = new DPoint3d ();
                return false;
                }

            dPoint3dValue = InternalValue;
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
         * @brief   
         *          Sets the value to null.
         *      
         * @date    2/2008
         **************************************************************************************************************/
        public override void SetToNull()
            {
            // Resets through InternalValue so an overriding store is cleared as well.
            InternalValue = DPoint3d.Zero;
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
                // One-based so that zero can mean an unrecognised access string.
                const int componentX = 1;
                const int componentY = 2;
                const int componentZ = 3;

                int index = 0;
                // Matches only single upper or lower case letters; anything else, such as "Xy",
                // returns null.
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

                    case "Z":
                    case "z":
                        {
                        index = componentZ;
                        break;
                        }
                    }

                if (index == 0)
                    return null;

                // A new view is made on each call; it reads and writes through this value.
                return new ECDPoint3dComponentValue (this, index);
                }
            }


        /*__PUBLISH_SECTION_END__*/
        
        /**********************************************************************************************************//**
         * @fn  public override void ECDPoint3dValue.Dump (TextWriter output, string linePrefix)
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
         * @fn  public override IECPropertyValue ECDPoint3dValue.Clone (IECValueContainer container)
         *
         * @brief   Clones the given container.
         *
         * @date    2/2008
         *
         * @param   container   The container.
         *
         * @return  An ECDPoint3dValue.
         **************************************************************************************************************/
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            ECDPoint3dValue clonedValue = new ECDPoint3dValue (Property, container, ArrayIndex);
            // A null source leaves the clone null, since assigning through NativeValue would throw
            // on null.
            if (!IsNull)
                {
                // Copies through NativeValue, so the clone gets the point read through
                // InternalValue and stores it the same way.
                clonedValue.NativeValue = this.NativeValue;
                }
            return clonedValue;
            }
        }


    /**********************************************************************************************************//**
     * @class   ECDPoint3dComponentValue
     *
     * @brief   A single coordinate of a DPoint3d value.
     **************************************************************************************************************/
    [Serializable]
    internal class ECDPoint3dComponentValue : IECPropertyValue, IECDump
        {
        /// <summary>
        /// One-based: 1 is x, 2 is y, 3 is z. Other values read as 0 and leave the point unchanged
        /// on write.
        /// </summary>
        int m_componentIndex;
        /// <summary>
        /// The parent point value; every read and write goes through it.
        /// </summary>
        IECPropertyValue m_pointValue;

        /**********************************************************************************************************//**
         * @fn  internal ECDPoint3dComponentValue.ECDPoint3dComponentValue (IECPropertyValue pointValue, int componentIndex)
         *
         * @brief   Constructor.
         *
         * @date    4/2008
         *
         * @param   pointValue     The point value.
         * @param   componentIndex One-based index of the component.
         **************************************************************************************************************/
        internal ECDPoint3dComponentValue (IECPropertyValue pointValue, int componentIndex)
            {
            // Only a property whose native CLR type is DPoint3d is accepted, so the DPoint3d casts
            // below can succeed.
            IECPrimitiveType ecPrimitveTypeObject = pointValue.Type as IECPrimitiveType;
            if (null == ecPrimitveTypeObject || ecPrimitveTypeObject.NativeCLRType != typeof (DPoint3d))
                throw new ECObjectsException.UnsupportedOperation ("MustBePoint");

            m_pointValue = pointValue;
            m_componentIndex = componentIndex;
            }

        /*---------------------------------------------------------------------------------**//**
        * @return The type returned by this {@link IECPropertyValue}
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IECType Type
            {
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
            // The container always comes from the parent, so assignment is ignored.
            set { }
            }

        public void SetArrayIndex (int arrayIndex)
            {}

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
                // Unboxes the parent's point; a null parent throws from its NativeValue.
                DPoint3d point = (DPoint3d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1:
                        return point.x;
                    case 2:
                        return point.y;
                    case 3:
                        return point.z;
                    }
                // An index outside 1 to 3 reads as 0.
                return 0;
                }
            set
                {
                // A struct copy; it must be written back below or the change is lost.
                DPoint3d point = (DPoint3d) m_pointValue.NativeValue;

                switch (m_componentIndex)
                    {
                    case 1:
                        point.x = value;
                        break;
                    case 2:
                        point.y = value;
                        break;
                    case 3:
                        point.z = value;
                        break;
                    }

                // Writing the whole point back applies the parent's read-only check, validation
                // and change event.
                m_pointValue.NativeValue = point;
                }
            }
        public Object NativeValue
            {
            get
                {
                return DoubleValue;
                }
            set
                {
                // Only a boxed double is accepted; a boxed int throws InvalidCastException.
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
        public virtual IGeometry GeometryValue
            {
            get
                {
                // A single coordinate has no geometry form.
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new NotSupportedException ("ECDpoint3dComponentValue.GeometryValue.get"));
                }
            set
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new NotSupportedException ("ECDpoint3dComponentValue.GeometryValue.set"));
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
                    case 3:
                        localAccessString = "Z";
                        break;
                    }

                if (null != localAccessString)
                    return string.Format ("{0}.{1}", m_pointValue.AccessString, localAccessString);

                return m_pointValue.AccessString;
                }
            }

        public int ArrayIndex
            {
            get
                {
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
            // Validates the whole point the set would produce, so the parent's rules see all three
            // coordinates.
            DPoint3d pt = (DPoint3d) m_pointValue.NativeValue;
            switch (m_componentIndex)
                {
                case 1:
                    pt.x = (double) value;
                    break;
                case 2:
                    pt.y = (double) value;
                    break;
                case 3:
                    pt.z = (double) value;
                    break;
                }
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
            ECDPoint3dComponentValue clonedValue = MemberwiseClone() as ECDPoint3dComponentValue;
            clonedValue.Container = container;
            // Clones the parent so the copy edits its own point rather than the source's.
            clonedValue.m_pointValue = m_pointValue.Clone (container);
            return clonedValue;
            }
        }
    }
