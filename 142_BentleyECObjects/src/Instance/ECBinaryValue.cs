using System;
using System.IO;

using Bentley.Exceptions;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
/*__PUBLISH_SECTION_START__*/
/**********************************************************************************************************//**
 * @namespace   Bentley.ECObjects.Instance
 *
 * @brief Base class for ECPrimitiveValue's that can be stored as binary.
 **************************************************************************************************************/
    /**********************************************************************************************************//**
     * @class   ECBinaryValue
     *
     * @brief   Base object for a value that can be stored as binary.
     *
     * @date    1/2008
     **************************************************************************************************************/

    [Serializable]
    public class ECBinaryValue : ECPrimitiveValue
        {
        /// <summary>
        /// Holds the raw bytes; null is the only marker of a null value, so IsNull needs no
        /// separate flag here.
        /// </summary>
        byte [] m_binaryValue;

        /**********************************************************************************************************//**
         * @fn  public ECBinaryValue ( IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
         *
         * @brief   Constructor
         *
         * @date    1/2008
         *
         * @param   property    The IECProperty for the value
         * @param   container   The container that owns the value
         * @param   arrayIndex  The index in an array if the value is part of an array.  This can be -1 if the
         * 						value is not part of an array. 
         **************************************************************************************************************/
        public ECBinaryValue (IECProperty property, IECValueContainer container, int arrayIndex)
                : base (property, container, arrayIndex)
            {
            // Starts null so a new value reports IsNull until bytes are assigned.
            m_binaryValue = null;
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
                // Checked first so a null value raises NullValue instead of passing null to
                // Convert.ToBase64String.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                // must be there if not null so no need to test for null return
                return Convert.ToBase64String (m_binaryValue);
                }
            set
                {
                // A null string is ignored: the stored bytes stay as they were and the value is
                // not set to null.
                if (null != value)
                    {
                    byte[] bytes = null;
                    // Any decode failure, such as a length that is not a multiple of four or a
                    // character outside the Base64 alphabet, is reported as CantConvert instead of
                    // a FormatException.
                    try
                        {
                        bytes = Convert.FromBase64String (value);
                        }
                    catch
                        {
                        throw new ECObjectsException.CantConvert ("string", "binary");
                        }
                    // Goes through BinaryValue so read-only checks, validation and change
                    // notification apply to text input too. For example "AQID" decodes to three
                    // bytes 1, 2, 3.
                    BinaryValue = bytes;
                    }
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

            // Encodes four characters for every three bytes, so three bytes give "AQID" and an
            // empty array gives an empty string, which still counts as not null.
            stringValue = Convert.ToBase64String (m_binaryValue);
            return true;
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
         * @date    2/2008
         **************************************************************************************************************/
        public override int IntValue
            {
            get
                {
                // A null value reports NullValue before the conversion error, so callers can tell
                // the two cases apart.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                // Binary never converts to an integer, so a non-null value always ends here.
                throw new ECObjectsException.CantConvert ("Binary", "Int");
                }
            set
                {
                // Setting is refused whether or not the value is null.
                throw new ECObjectsException.CantConvert ("Int", "Binary");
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
         * @date    2/2008
         **************************************************************************************************************/
        public override bool TryGetIntValue (out int intValue)
            {
            // Always fails; the out value is zero only to satisfy the out contract.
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
         * @date    2/2008
         **************************************************************************************************************/
        public override double DoubleValue
            {
            get
                {
                // Same order as IntValue: null is reported before the conversion error.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                throw new ECObjectsException.CantConvert ("Binary", "Double");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Double", "Binary");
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
         * @date    2/2008
         **************************************************************************************************************/
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // Always fails, for both null and non-null values.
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
         * @date    2/2008
         **************************************************************************************************************/
        public override object NativeValue
            {
            get
                {
                // Goes through BinaryValue, so a null value throws NullValue here rather than
                // returning null.
                return BinaryValue;
                }
            set
                {
                // A value that is not a byte array throws InvalidCastException from the cast; a
                // null reference casts to null and is passed on.
                BinaryValue = (byte []) value;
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
         * @date    2/2008
         **************************************************************************************************************/
        public override bool TryGetNativeValue (out object nativeValue)
            {
            byte[] binaryValue;
            // Reuses TryGetBinaryValue so null gives a null native value and false.
            bool result = TryGetBinaryValue (out binaryValue);
            nativeValue = binaryValue;
            return result;
            }

        /**********************************************************************************************************//**
         * @property    public virtual byte[] BinaryValue
         *          
         * @brief   Property that sets or gets the native value
         *          
         * @exception ECObjectsException.NullValue is thrown if the value is null.  NullValue is
         *          a specialized exception dervived from NotSupportedException
         *
         * @date    2/2008
         **************************************************************************************************************/
        public virtual byte[] BinaryValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                // Returns the stored array itself, so a caller that changes its elements changes
                // this value without read-only checks or notification.
                return m_binaryValue;
                }
            set
                {
                // The read-only check comes before the equality test, so a read-only value throws
                // even when the new bytes match.
                CheckReadOnly ();
                // Compares content, not reference: an equal array returns early without validating
                // or raising a change event.
                if (Equals (value))
                    return;
                // Validation runs before the field is assigned, so a failing value leaves the old
                // bytes in place.
                Validate (value);

                // Keeps the caller's array reference; later edits to that array show up in this
                // value.
                m_binaryValue = value;

                // Notifies only when the value belongs to an instance.
                this.Instance?.OnECPropertyValueChanged (this);
                }
            }
        /// <summary>
        /// Content equality: two nulls are equal, null against non-null is not, otherwise equal
        /// length and every byte equal. For example {1,2} equals {1,2} but not {1,2,3}.
        /// </summary>
        private bool Equals (byte[] value)
            {
            if (m_binaryValue == null && value == null)
                return true;
            if (m_binaryValue == null || value == null)
                return false;
            if (m_binaryValue.Length != value.Length)
                return false;
            for (int i = 0; i < m_binaryValue.Length; i++)
                {
                if (m_binaryValue[i] != value[i])
                    return false;
                }
            return true;
            }
        /**********************************************************************************************************//**
         * @fn  public virtual bool TryGetBinaryValue (out byte[] binaryValue)
         *
         * @brief   Tries to get the native value.  This function does not throw exceptions, and thus is not as
         * 			efficient as getting NativeValue
         * 	
         * @param   binaryValue [out] Contains the native value if the value is not NULL, null if the value is NULL.
         *      
         * @return  true if it succeeds, otherwise it returns false
         *
         * @date    2/2008
         **************************************************************************************************************/
        public virtual bool TryGetBinaryValue (out byte[] binaryValue)
            {
            if (IsNull)
                {
                binaryValue = null;
                return false;
                }

            // Returns the stored reference, as the BinaryValue getter does.
            binaryValue = m_binaryValue;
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
                // A zero-length array is not null; only a null reference is.
                return (null == m_binaryValue);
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
        public override void SetToNull ()
            {
            // Writes the field directly, so it skips CheckReadOnly and raises a change event even
            // when the value was already null.
            m_binaryValue = null;

            this.Instance?.OnECPropertyValueChanged (this);
            }

        /*__PUBLISH_SECTION_END__*/

        
        /**********************************************************************************************************//**
         * @fn  public override void ECBinaryValue.Dump (TextWriter output, string linePrefix)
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

            // A null prefix is treated as an empty one so the concatenation below does not print a
            // placeholder.
            if (null == linePrefix)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
                return;
                }

                // StringValue is safe to call here because the null case has already returned.
                output.WriteLine ("{0}StringValue = <{1}>", linePrefix, StringValue);
                // Array.ToString prints the type name, not the bytes; the Base64 line above
                // carries the content.
                output.WriteLine ("{0}BinaryValue = <{1}>", linePrefix, m_binaryValue.ToString());
            }

        /**********************************************************************************************************//**
         * @fn  public override IECPropertyValue ECBinaryValue.Clone (IECValueContainer container)
         *
         * @brief   Clones the given container.
         *
         * @date    2/2008
         *
         * @param   container   The container.
         *
         * @return  An ECBinaryValue.
         **************************************************************************************************************/
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            ECBinaryValue clonedValue = new ECBinaryValue (Property, container, ArrayIndex);
            // A null source leaves the clone null, because assigning null would fail the IsNull
            // check in BinaryValue.
            if (!IsNull)
                {
                // The clone gets the same array reference as the source, so both share one byte
                // buffer.
                clonedValue.BinaryValue = this.BinaryValue;
                }
            return clonedValue;
            }
        }


/*__PUBLISH_SECTION_START__*/
    /// @}

    }    //  namespace Bentley.ECObjects.Instance
/*__PUBLISH_SECTION_END__*/
