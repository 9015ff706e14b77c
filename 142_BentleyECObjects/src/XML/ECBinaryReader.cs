/*
 * Reads a token-based binary encoding of EC instances from a seekable stream and fills IECInstance
 * objects from it. A subclass first calls ReadAndVerifyHeader and then ReadStringTable. After that
 * it calls ReadAndInstantiateClass, which reads the instance's class name and attributes, resolves
 * the schema and class, creates the instance, and hands it to PopulateValueContainerFromStream.
 * That loop walks the child elements and sends each to the primitive, array or struct reader.
 * Property names and most string values are indices into the string table, so the table must be
 * read before any instance. The private token readers return exceptions instead of throwing; their
 * callers log a warning, rewind and call SkipToEndOfContentElement, so one mismatched property
 * does not stop the rest of the instance. The optional filter is consulted for the schema, the
 * class and each property.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Globalization;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Geometry;
using Bentley.Collections;

namespace Bentley.ECObjects.XML
{
    /// <summary>
    /// Defines protected methods for reading an binary encoded ECObject stream. Subclasses interface with serialization mechanisms.
    /// </summary>
    public abstract class ECBinaryReader
        {
        #region Static Exception Strings
        /// <summary>
        /// Prefix codes for the compact count encoding decoded by ReadCountContents. A count byte
        /// below s_valueTypeBoolCode (240) is the value itself, and 241 through 244 mean that 1, 2,
        /// 4 or 8 little-endian bytes follow. The value 240 is not accepted as a count prefix and
        /// is reported as a corrupt count.
        /// </summary>
        static int                      s_valueTypeBoolCode         = 240;
        static int                      s_valueTypeByteCode         = 241;
        static int                      s_valueTypeInt16Code        = 242;
        static int                      s_valueTypeInt32Code        = 243;
        static int                      s_valueTypeInt64Code        = 244;

        /// <summary>
        /// Each format is filled with m_stream.Position-1 at the moment the failure is detected,
        /// which is one byte before the current read position. When the failure comes from a nested
        /// step, that step's exception is attached as the inner exception.
        /// </summary>
        static string                   s_BoolExceptionMessageFormat                = "Expected Bool Token at position {0}";        // 0: stream.Position
        static string                   s_IntExceptionMessageFormat                 = "Expected Int Token at position {0}";         // 0: stream.Position
        static string                   s_LongExceptionMessageFormat                = "Expected Long Token at position {0}";        // 0: stream.Position
        static string                   s_DoubleExceptionMessageFormat              = "Expected Double Token at position {0}";      // 0: stream.Position
        static string                   s_DateTimeExceptionMessageFormat            = "Expected DateTime Token at position {0}";    // 0: stream.Position
        static string                   s_DPoint3dExceptionMessageFormat            = "Expected DPoint3d Token at position {0}";    // 0: stream.Position
        static string                   s_DPoint2dExceptionMessageFormat            = "Expected DPoint2d Token at position {0}";    // 0: stream.Position
        static string                   s_BinaryFormattableExceptionMessageFormat   = "Expected BinaryFormattable Token at position {0}"; // 0: stream.Position

        /// <summary>
        /// The array formats are used by the Read...ArrayToken methods in the same way as the
        /// scalar formats above. The first one covers the common CharContentCode plus ArrayCode
        /// header.
        /// </summary>
        static string                   s_VerifyArrayStartExceptionMessageFormat    = "Expected Array Start at position {0}";        // 0: stream.Position
        static string                   s_BoolArrayExceptionMessageFormat           = "Expected Bool Array Token at position {0}";   // 0: stream.Position
        static string                   s_IntArrayExceptionMessageFormat            = "Expected Int Array Token at position {0}";    // 0: stream.Position
        static string                   s_DoubleArrayExceptionMessageFormat         = "Expected Double Array Token at position {0}"; // 0: stream.Position
        static string                   s_StringRefArrayExceptionMessageFormat      = "Expected StringRef Array Token at position {0}";  // 0: stream.Position
        static string                   s_DateTimeArrayExceptionMessageFormat       = "Expected DateTime Array Token at position {0}";   // 0: stream.Position
        static string                   s_DPoin3dArrayExceptionMessageFormat        = "Expected DPoint3d Array Token at position {0}";   // 0: stream.Position
        static string                   s_DPoin2dArrayExceptionMessageFormat        = "Expected DPoint2d Array Token at position {0}";   // 0: stream.Position
        #endregion

        /// <summary>
        /// Source of every token. Each read advances Position, the recovery paths call Seek, and
        /// IsCountAvailable reads Length, so the stream has to support seeking and length.
        /// </summary>
        internal            System.IO.Stream        m_stream;
        /// <summary>
        /// Filled by ReadStringTable. It is created on the first call, with the element count as
        /// its size argument, and reused by later calls rather than replaced. GetString maps
        /// indices at or above m_maxFixedIndex into it.
        /// </summary>
        internal            StringTableForReader    m_stringTable;              // String Table to generate back
        /// <summary>
        /// Passed to ECObjects.LocateSchema as the locate context when a schema has to be found
        /// from the xmlns attribute. When it is null, the reader itself is passed instead.
        /// </summary>
        private             object                  m_schemaContext = null;
        /// <summary>
        /// Consulted by GetString for indices below m_maxFixedIndex. Neither field is assigned in
        /// this class, so with the default m_maxFixedIndex of 0 every index resolves against
        /// m_stringTable.
        /// </summary>
        internal            IStringTableAccessor    m_fixedStringTable;         // optional fixed string table to use
        internal            int                     m_maxFixedIndex;            // maximum token for fixed string table

        /// <summary>
        /// Backing field of LocateInstance. The constructor gives it a default, so relationship
        /// reading has a delegate to call unless a caller replaces it.
        /// </summary>
        private LocateInstanceDelegate              m_locateInstance;
        /// <summary>
        /// Optional filter; every use below is null-checked, and a null filter lets every schema,
        /// class and property through. When the filter also implements IECInstancePropertyCount, it
        /// supplies the size for new instances.
        /// </summary>
        private IECDeserializationFilter            m_filter;

        /// <summary>
        /// Gets or sets the value used by the <see cref="SchemaLocater"/> when locating dependent schema. 
        /// This value is not used by the ECBinaryReader but is provided to simplify consistency between Reader types.
        /// </summary>
        /// <value>The schema context.</value>
        public object   SchemaContext   
            {
            get             {return m_schemaContext;}
            set {m_schemaContext = value;}
            }

        /// <summary>
        /// Gets or sets a delegate used to locate instances used by <see cref="ECRelationshipInstance"/> for Source and Target instances.
        /// </summary>
		public LocateInstanceDelegate LocateInstance
			{
			get { return m_locateInstance; }
			set { m_locateInstance = value; }
			}

        /// <summary>
        /// Resolves a string-table index. Indices below m_maxFixedIndex come from the fixed table,
        /// and the rest are shifted down into the table read from the stream. For example, with
        /// m_maxFixedIndex 10, index 3 reads fixed entry 3 and index 12 reads m_stringTable[2]. An
        /// out-of-range index surfaces as whatever the table throws, and both ReadStringRef
        /// overloads turn that into a reader error.
        /// </summary>
        private string GetString (int index)
            {
            if (index >= m_maxFixedIndex)
                return m_stringTable[index - m_maxFixedIndex];
            return m_fixedStringTable[index];
            }

        // reading data
        private unsafe void ReadBytes (byte* destP, int count)
            {
            // Reads into a managed buffer and then copies it to the raw destination. destP must
            // point at count or more writable bytes, such as a local struct or a pinned array, as
            // every caller here arranges.
            byte[] bytes = new Byte [count];
            m_stream.Read (bytes, 0, count);
            Marshal.Copy (bytes, 0, new IntPtr (destP), count);
            }
        
        /// <summary>
        /// Reads and verifies the header.
        /// </summary>
        protected unsafe void ReadAndVerifyHeader()
            {
            // The whole header is compared with Equals against this expected value. Any mismatch
            // stops the read before the string table or any instance is parsed.
            Header requiredHeader = new Header (1);
            Header header;
            // The header bytes are copied directly over the local struct, so the stream must start
            // with exactly sizeof(Header) bytes laid out like Header.
            ReadBytes ((byte*)&header, sizeof(Header));
            if (!header.Equals (requiredHeader))
                {
                throw new ECObjectsException.BinaryReader ("Incorrect header");
                }
            }

        private unsafe string ReadString()
            {
            // The first byte selects the character width: 250 means one byte per character and 251
            // means two. Any other byte, including -1 at end of stream, reaches the default case
            // and throws.
            int byteContainer = m_stream.ReadByte();
            int numChars = 0;
            if ((byteContainer == 250) || (byteContainer == 251))
                {
                // The character count is checked against the remaining bytes, scaled by the width,
                // before any array is allocated. Example: 100 two-byte characters need 200
                // remaining bytes, otherwise the read throws.
                numChars = ExceptionThrowingReadCount();
                if (!IsCountAvailable (numChars, (byteContainer == 251) ? 2 : 1))
                    throw new ECObjectsException.BinaryReader ("Bad String length");
                }

            string returnStr;
            // numChars stays 0 for a rejected type byte, but the default case throws before it
            // could be used.
            switch (byteContainer)
                {
                case 250:
                    {
                    // Each byte is widened straight to a char, so this path can only produce
                    // characters 0–255.
                    char[] ansiChars = new char[numChars];
                    for (int iChar = 0; iChar < numChars; iChar++)
                        ansiChars[iChar] = (char)m_stream.ReadByte();

                    // The string is built from exactly numChars characters, so a zero count yields
                    // an empty string.
                    returnStr = new string(ansiChars, 0, numChars);
                    break;
                    }
                case 251:
                    {
                    char[] uniChars = new char[numChars];
                    // The char array is pinned and filled with the raw two-byte units in the
                    // machine's byte order.
                    fixed (char* fixedP = uniChars)
                        ReadBytes ((byte*)fixedP, numChars*2);
                    returnStr = new string(uniChars, 0, numChars);
                    break;
                    }
                default:
                    throw new ECObjectsException.BinaryReader("Bad String Value type");
                }
            // string.IsInterned returns the pooled instance when an equal string is already
            // interned and does not add new ones. Repeated names then share that one object;
            // otherwise the freshly built string is returned.
            string interned = string.IsInterned (returnStr);
            if (null != interned)
                return interned;
            else
                return returnStr;
            }

        private int ExceptionThrowingReadCount()
            {
            int intValue;
            // ReadCount reports failure through its return value. This wrapper throws it via
            // ThrowingPolicy.Apply instead, for callers that have no way to recover in place.
            Exception ex = this.ReadCount (out intValue);
            if (null != ex)
                {
                throw ThrowingPolicy.Apply(ex);
                }
            return intValue;
            }

        private bool IsCountAvailable (int count, int itemSize)
            {
            // The product is computed in long so that large counts cannot overflow int. Negative
            // counts fail, which includes a count of -1 produced by ReadByte at end of stream.
            // Example: 1000 eight-byte items pass only if 8000 or more bytes remain.
            return count >= 0 && (long)count * itemSize <= m_stream.Length - m_stream.Position;
            }

        private void LogExceptionAsWarning (Exception ex)
            {
            // Recoverable reader errors are written to the shared logger as warnings; nothing is
            // thrown here.
            ECObjects.Logger.warning (ex.Message);
            }

        private Exception ReadCount (out int intValue)
            {
            // Reads the prefix byte and lets ReadCountContents decode the rest of the value.
            int intCode = m_stream.ReadByte();
            return ReadCountContents (out intValue, intCode);
            }

        /// <summary>
        /// Decodes a compact integer whose first byte has already been read into countCode. It
        /// returns null on success, or an exception for an unknown prefix, in which case intValue
        /// is 0. Callers that read the type byte themselves reuse this to treat that byte as a
        /// count prefix.
        /// </summary>
        private Exception ReadCountContents (out int intValue, int countCode)
            {
            intValue = 0;
            if (countCode < s_valueTypeBoolCode)
                {
                // Small values live in the prefix byte itself; for example, 0x05 yields 5. A -1
                // from end of stream also lands here as the value -1.
                intValue = countCode;
                }
            else if (countCode == s_valueTypeByteCode)
                {
                // One extra byte follows; for example, 241 then 0xFA yields 250.
                intValue = m_stream.ReadByte();
                }
            else if (countCode == s_valueTypeInt16Code)
                {
                int byte0 = m_stream.ReadByte();
                int byte1 = m_stream.ReadByte();
                // Little-endian, and the cast to short sign-extends. Bytes 0x2C 0x01 yield 300,
                // while 0xFF 0xFF yield -1.
                intValue  = (short)(byte0 | (byte1<<8));
                }
            else if (countCode == s_valueTypeInt32Code)
                {
                int byte0 = m_stream.ReadByte();
                int byte1 = m_stream.ReadByte();
                int byte2 = m_stream.ReadByte();
                int byte3 = m_stream.ReadByte();
                // Little-endian; bytes 0x00 0x00 0x01 0x00 yield 65536. A top byte of 0x80 or more
                // makes the result negative.
                intValue  = (byte0 | (byte1<<8) | (byte2<<16) | (byte3<<24));
                }
            else if (countCode == s_valueTypeInt64Code)
                {
                // Each byte is widened to long before shifting, so shifts of 32 and more keep the
                // upper bytes in place.
                long byte0 = Convert.ToInt64(m_stream.ReadByte());
                long byte1 = Convert.ToInt64(m_stream.ReadByte());
                long byte2 = Convert.ToInt64(m_stream.ReadByte());
                long byte3 = Convert.ToInt64(m_stream.ReadByte());
                long byte4 = Convert.ToInt64(m_stream.ReadByte());
                long byte5 = Convert.ToInt64(m_stream.ReadByte());
                long byte6 = Convert.ToInt64(m_stream.ReadByte());
                long byte7 = Convert.ToInt64(m_stream.ReadByte());
                long longValue  = (byte0 | (byte1<<8) | (byte2<<16) | (byte3<<24) | (byte4<<32) | (byte5<<40) | (byte6<<48) | (byte7<<56));
                // The cast to Int32 keeps only the low 32 bits of the decoded value.
                intValue        = (Int32)longValue;
                }
            else
                {
                // Prefix 240 and every prefix above 244 end up here.
                return new BinaryReaderClassMismatchException ("Corrupt count");
                }
            return null;
            }

        /// <summary>
        /// Reads the string table.
        /// </summary>
        protected void ReadStringTable()
            {
            // Wrapper without early termination. The result is not needed, because with the check
            // disabled ReadStringTable returns true whenever it does not throw.
            bool classFilterApplied;
            ReadStringTable (false, null, out classFilterApplied);
            }

        /// <summary>
        /// Reads the string table, allowing early termination if the DeserializationFilter indicates the class is not wanted.
        /// </summary>
        protected bool ReadStringTableWithEarlyTerminationCheck (IECSchema schema, out bool classFilterApplied)
            {
            // Returns false when the filter rejects the class named by the first string in the
            // table. The remaining strings are then left unread in the stream.
            return ReadStringTable (true, schema, out classFilterApplied);
            }

        /// <summary>
        /// Shared body of both string-table readers. The table is a StringTableCode token and a
        /// compact count, followed by that many strings in the ReadString format.
        /// </summary>
        private bool ReadStringTable (bool performEarlyTerminationCheck, IECSchema schema, out bool classFilterApplied)
            {
            classFilterApplied = false;
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            if (tokenType != TokenType.StringTableCode)
                {
                // A wrong opening token means the stream is not at a string table, so this throws
                // instead of returning false.
                throw new ECObjectsException.BinaryReader ("Error in string table");
                }

            // The element count uses the same compact encoding as other counts; a bad prefix
            // throws through ThrowingPolicy.
            int numElements = ExceptionThrowingReadCount();
            // Every string occupies one or more bytes, so a count larger than the remaining length
            // is rejected as corrupt.
            if (!IsCountAvailable (numElements, 1))
                {
                throw new ECObjectsException.BinaryReader ("Error in string table");
                }
            // The table is created once, sized by the first count; a later call on the same reader
            // adds to the existing table.
            if (m_stringTable == null)
                {
                m_stringTable = new StringTableForReader ((int)numElements);
                }

            // An empty table returns success without consulting the filter, and classFilterApplied
            // stays false.
            if (numElements == 0)
                return true;

            // The first string is read before the loop because, when a schema and a filter are
            // both present, it is offered to AcceptableClass as a class name in that schema.
            string firstString = ReadString();
            if (performEarlyTerminationCheck && null != schema && null != m_filter)
                {
                classFilterApplied = true;
                if (!m_filter.AcceptableClass (schema, firstString))
                    {
                    // On rejection the first string is not added to m_stringTable, and the stream
                    // stays just after it.
                    return false;
                    }
                }

            // Strings are added in stream order, so table index n is the (n+1)-th string read.
            m_stringTable.Add (firstString);
            for (int iString = 1; iString < numElements; iString++)
                m_stringTable.Add (ReadString());

            return true;
            }

        /// <summary>
        /// Reads a string reference from the stream.
        /// </summary>
        /// <returns>The string value referenced by the current token.</returns>
        protected string ReadStringRef()
            {
            // The index uses the compact count encoding, so indices below 240 take a single byte.
            int strRefNumber = ExceptionThrowingReadCount();
            try
                {
                return GetString (strRefNumber);
                }
            catch (Exception)
                {
                // Any failure while resolving the index, such as an out-of-range value, is
                // reported as one reader error without the original exception attached.
                throw new ECObjectsException.BinaryReader ("String reference error");
                }
            }

        /// <summary>
        /// Variant used while populating properties. Errors are returned, not thrown, so
        /// ReadPrimitive can log them and skip the element.
        /// </summary>
        private Exception ReadStringRef (IECPropertyValue propValue)
            {
            int strRefNumber;
            Exception ex = ReadCount (out strRefNumber);
            if (null != ex)
                return ex;

            // We can get errors if the stream is corrupt, if the schemas don't agree on ordering
            // or if the PropertyValue doesn't match the actual (serialized) type.
            // Reporting these errors up the stack is consistent with the text reader
            try
                {
                var strVal = GetString (strRefNumber);
                // A CalculatedECStringValue receives its text through SetInternalStringValue;
                // every other value goes through the StringValue setter.
                var calcStringValue = propValue as CalculatedECStringValue;
                if (null != calcStringValue)
                    {
                    calcStringValue.SetInternalStringValue (strVal);
                    }
                else
                    {
                    propValue.StringValue = strVal;
                    }
                }
            catch (Exception)
                {
                // Failures from the lookup or from either setter are reported as the same string
                // reference error.
                return new ECObjectsException.BinaryReader ("String reference error");
                }
            return null;
            }

        /// <summary>
        /// Reads an attribute value, which must be a CharContentRefCode token followed by a string
        /// index; any other token throws with the byte's offset.
        /// </summary>
        private string ReadStringRefToken()
            {
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            if (TokenType.CharContentRefCode != tokenType)
                {
                throw new ECObjectsException.BinaryReader (String.Format (CultureInfo.CurrentCulture, "Expected CharContentRef at position {0}", m_stream.Position-1));
                }
            return ReadStringRef();
            }

        /// <summary>
        /// Fills a string-typed property. A CharContentRefCode token takes the text from the string
        /// table, while a CharContentCode token means a number was stored inline and is turned into
        /// text.
        /// </summary>
        private Exception ReadStringRefToken (IECPropertyValue propValue)
            {
            bool isStringTableReferenceAsOpposedToInlineStringValue = false;
            Exception ex = VerifyCharContentRefCode (out isStringTableReferenceAsOpposedToInlineStringValue);
            if (null != ex)
                return ex;

            // Table references are resolved by the ReadStringRef overload that writes straight
            // into propValue.
            if (isStringTableReferenceAsOpposedToInlineStringValue)
                {
                return ReadStringRef (propValue);
                }

            // For inline content the next byte is either a value-type code or the first byte of a
            // compact count.
            int firstByte = m_stream.ReadByte();
            ValueType valueType = (ValueType)firstByte;
            if (valueType == ValueType.DateTimeCode || valueType == ValueType.Int64Code)
                {
                long ticks = ReadLongValue();
                // The eight raw bytes are formatted as an invariant decimal, so both DateTimeCode
                // and Int64Code content become the numeric text of the stored value; for example,
                // 1234 becomes "1234".
                propValue.StringValue = ticks.ToString ("d", NumberFormatInfo.InvariantInfo);
                }
            else if (valueType == ValueType.DoubleCode)
                {
                // Double content is assigned through DoubleValue rather than converted to text.
                ReadDoubleValue (propValue);
                }
            else
                {
                int intValue;
                // Any other byte is decoded as a compact count, reusing the byte already read; for
                // example, a lone 0x07 becomes "7". Prefixes that are not valid counts return a
                // wrapped error.
                ex = ReadCountContents (out intValue, firstByte);
                if (null != ex)
                    {
                    return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture,
                        "Unexpected ValueType '{0}' when converting a stored value to a string at position '{1}'", valueType.ToString(), m_stream.Position - 1), ex);
                    }
                propValue.StringValue = intValue.ToString ("d", NumberFormatInfo.InvariantInfo);
                }
            return null;
            }

        /// <summary>
        /// Reads an attribute from the current element.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="attributeValue">Attribute value.</param>
        /// <returns><c>true</c> if the attribute was read, <c>false</c> if the end of the current element ("AttributeListEnd") was reached.</returns>
        /// <remarks>Since the binary format does not store qname namespaces and prefixes, the attribute name will have no namespace prefix and the attribute value is a <b>string</b></remarks>
        protected bool ReadAttribute (out string attributeName, out string attributeValue)
            {
            // We don't use an exception-throwing function since we're using invalid termination as a way to check the end of the list.
            attributeName = null;
            attributeValue = null;
            // The list is a sequence of AttributeStartCode entries, each holding a name index and
            // a CharContentRef value, and it ends with AttributeListEndCode.
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            if (TokenType.AttributeStartCode == tokenType)
                {
                attributeName = ReadStringRef();
                // The attribute value must be a string-table reference; inline content is not
                // accepted here.
                attributeValue = ReadStringRefToken();
                return true;
                }
            if (TokenType.AttributeListEndCode == tokenType)
                {
                return false;
                }
            // Any other token means the stream is out of step, so this throws instead of returning
            // false.
            throw new ECObjectsException.BinaryReader (String.Format (CultureInfo.CurrentCulture, "Expected AttributeStart or AttributeListEnd at position {0}", m_stream.Position-1));
            }


        /// <summary>
        /// Checks that the next token opens inline character content. It returns an exception
        /// rather than throwing, so the token readers can fall back to the skip path.
        /// </summary>
        private Exception VerifyCharContentCode()
            {
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            if (TokenType.CharContentCode != tokenType)
                {
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, "Expected CharContentCode at position {0}", m_stream.Position-1));
                }
            return null;
			}

        /// <summary>
        /// Accepts either form of content and reports which one was found. isStringTableReference
        /// starts true and is cleared only for CharContentCode.
        /// </summary>
        private Exception VerifyCharContentRefCode (out bool isStringTableReference)
            {
            isStringTableReference = true;
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            if (TokenType.CharContentCode == tokenType)
                {
                isStringTableReference = false;
                }
            else if (TokenType.CharContentRefCode != tokenType)
                {
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, "Expected CharContentRefCode at position {0}", m_stream.Position-1));
                }
            return null;
            }

        /// <summary>
        /// Every property element must close with ElementEndCode; a missing end token throws
        /// because the stream position can no longer be trusted. elementName is used only in the
        /// message and is empty when called from the skipper.
        /// </summary>
        private void VerifyElementEndCode (string elementName)
            {
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            if (TokenType.ElementEndCode != tokenType)
                {
                throw new ECObjectsException.BinaryReader (String.Format (CultureInfo.CurrentCulture, "Expected EndContentCode for '{0}' at position {1}", elementName, m_stream.Position-1));
                }
            }

        // *** VERIFY OR EXPECT/READ METHODS ***
        private Exception     ReadBoolToken (IECPropertyValue propValue)
            {
            // Bool element layout: CharContentCode, then one byte that must be 0 or 1.
            Exception verifyEx = VerifyCharContentCode();
            if (null != verifyEx)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BoolExceptionMessageFormat, m_stream.Position-1), verifyEx);

            int nextByte = m_stream.ReadByte();
            bool boolValue;
            verifyEx = GetBoolValue (nextByte, out boolValue);
            if (null != verifyEx)
                return verifyEx;

            // The value is stored boxed through NativeValue, not through a typed setter.
            propValue.NativeValue = boolValue;
            return null;
            }

        /// <summary>
        /// boolValue is set before the range check, so callers must test the returned exception
        /// first. For example, 1 gives true, 0 gives false, and 2 returns an error.
        /// </summary>
        private Exception GetBoolValue (int value, out bool boolValue)
            {
            boolValue = (0 != value);
            if ((0 != value) && (1 != value))
                {
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BoolExceptionMessageFormat, m_stream.Position-1));
                }
            return null;
            }

        /// <summary>
        /// An int element is CharContentCode followed by a compact count; for example, 0xF2 0xE8
        /// 0x03 decodes to 1000.
        /// </summary>
        private Exception     ReadIntToken (IECPropertyValue propValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_IntExceptionMessageFormat, m_stream.Position-1), ex);

            int intValue;
            // Both a bad content token and a bad count prefix are wrapped in the Int message, with
            // the inner exception attached.
            ex = ReadCount(out intValue);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_IntExceptionMessageFormat, m_stream.Position-1), ex);

            propValue.IntValue = intValue;
            return null;
            }
        
        /// <summary>
        /// A long element accepts either eight raw bytes after an Int64Code or DateTimeCode, or a
        /// compact count widened to long.
        /// </summary>
        private Exception ReadLongToken (IECPropertyValue propValue)
        {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_LongExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            long longValue;
            if (ValueType.Int64Code == valueType || ValueType.DateTimeCode == valueType)
            {
                longValue = ReadLongValue();
                propValue.NativeValue = longValue;
                return null;
            }
            
            int intValue;
            // The type byte is cast back to byte to serve as a count prefix; for example, 0xF1
            // 0xC8 gives 200, stored as long 200.
            ex = ReadCountContents (out intValue, (byte)valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_LongExceptionMessageFormat, m_stream.Position-1), ex);

            propValue.NativeValue = (long)intValue;
            return null;
        }

        /// <summary>
        /// Eight raw bytes in the machine's byte order, with no type byte; callers read the type
        /// code first.
        /// </summary>
        private unsafe long ReadLongValue()
            {
            Int64 longValue;
            ReadBytes ((byte*)&longValue, sizeof(Int64));
            return longValue;
            }

        /// <summary>
        /// A double element is DoubleCode followed by eight raw bytes. Any other code is decoded as
        /// a compact integer and assigned via IntValue.
        /// </summary>
        private Exception ReadDoubleToken (IECPropertyValue propValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DoubleExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.DoubleCode == valueType)
                {
                ReadDoubleValue (propValue);
                return null;
                }

            int intValue;
            ex = ReadCountContents (out intValue, (byte)valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DoubleExceptionMessageFormat, m_stream.Position-1), ex);

            // Integer fallback: the property's IntValue setter receives the decoded value; for
            // example, 0x03 stores 3.
            propValue.IntValue = intValue;
            return null;
            }

        private unsafe void ReadDoubleValue (IECPropertyValue propValue)
            {
            double doubleValue;
            ReadBytes ((byte*)&doubleValue, sizeof(double));
            propValue.DoubleValue = doubleValue;
            }

        /// <summary>
        /// Only DateTimeCode is accepted. The following eight bytes are ticks passed to the
        /// DateTime constructor, which throws for ticks outside its range.
        /// </summary>
        private Exception   ReadDateTimeToken(IECPropertyValue propValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DateTimeExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.DateTimeCode == valueType)
                {
                long ticks = ReadLongValue();
                // The DateTime is built from ticks alone, so no Kind information is read from the
                // stream.
                propValue.NativeValue = new DateTime (ticks);
                return null;
                }
            return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DateTimeExceptionMessageFormat, m_stream.Position-1));
            }

        /// <summary>
        /// Point element layout: CharContentCode, PointCode, then sizeof(DPoint3d) raw bytes copied
        /// into the struct.
        /// </summary>
        private unsafe Exception    ReadPointToken(IECPropertyValue propValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoint3dExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.PointCode == valueType)
                {
                DPoint3d point;
                ReadBytes ((byte*)&point, sizeof(DPoint3d));
                propValue.NativeValue = point;
                return null;
                }
            return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoint3dExceptionMessageFormat, m_stream.Position-1));
            }

        /// <summary>
        /// 2D point element layout: CharContentCode, Point2dCode, then sizeof(DPoint2d) raw bytes.
        /// </summary>
        private unsafe Exception    ReadPoint2dToken(IECPropertyValue propValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoint2dExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.Point2dCode == valueType)
                {
                DPoint2d point;
                ReadBytes ((byte*)&point, sizeof(DPoint2d));
                propValue.NativeValue = point;
                return null;
                }
            return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoint2dExceptionMessageFormat, m_stream.Position-1));
            }

        /// <summary>
        /// Byte-array properties are CharContentCode, BinaryCode, a compact byte count, then that
        /// many bytes. The count is checked against the remaining length before the buffer is
        /// allocated.
        /// </summary>
        private Exception ReadBinaryFormattableToken (IECPropertyValue propValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.BinaryCode == valueType)
                {
                int byteCount;
                ex = ReadCount (out byteCount);
                if (null != ex)
                    return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1), ex);

                if (!IsCountAvailable (byteCount, 1))
                    return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1));

                byte[] bytes = new byte[byteCount];
                m_stream.Read (bytes, 0, byteCount);
                // The byte[] itself becomes the NativeValue.
                propValue.NativeValue = bytes;
                return null;
                }
            return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1));
            }

        /// <summary>
        /// Same layout as the byte[] overload; the bytes are delivered through ByteArrayValue for
        /// values that format themselves.
        /// </summary>
        private Exception ReadBinaryFormattableToken (IECBinaryFormattableValue propValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.BinaryCode == valueType)
                {
                int byteCount;
                ex = ReadCount (out byteCount);
                if (null != ex)
                    return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1), ex);

                if (!IsCountAvailable (byteCount, 1))
                    return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1));

                byte[] bytes = new byte[byteCount];
                m_stream.Read (bytes, 0, byteCount);
                propValue.ByteArrayValue = bytes;
                return null;
                }
            return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1));
            }

        /// <summary>
        /// Same layout again; the bytes and the caller's serializationContext go to
        /// SetByteArrayValue together.
        /// </summary>
        private Exception ReadBinaryFormattableToken (IECBinaryFormattableValueWithContext propValue, IExtendedParameters serializationContext)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.BinaryCode == valueType)
                {
                int byteCount;
                ex = ReadCount (out byteCount);
                if (null != ex)
                    return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1), ex);

                if (!IsCountAvailable (byteCount, 1))
                    return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1));

                byte[] bytes = new byte[byteCount];
                m_stream.Read (bytes, 0, byteCount);
                
                propValue.SetByteArrayValue (bytes, serializationContext);
                return null;
                }
            return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BinaryFormattableExceptionMessageFormat, m_stream.Position-1));
            }

        /// <summary>
        /// Reads one primitive property element whose name has already been consumed. A returned
        /// error and a caught BinaryReaderClassMismatchException both lead to a warning, a rewind
        /// to startPosition and SkipToEndOfContentElement, so the element is consumed and the next
        /// property can be read. Other exception types propagate to the caller.
        /// </summary>
        private void ReadPrimitive (IECPropertyValue propValue, IExtendedParameters serializationContext)
            {
            // Precondition: the value is primitive, as the caller checks with IsPrimitive;
            // otherwise this cast yields null and the next line fails.
            IECPrimitiveType primitiveType = propValue.Type as IECPrimitiveType;
            var nativeType = primitiveType.NativeCLRType;

            // Position just after the property name. Rewinding here and skipping with
            // alreadyReadContentName true re-reads the element from its content token.
            long startPosition = m_stream.Position;
            try
                {
                Exception ex = null;
                // The CLR type is tested first and the two interface checks on propValue come
                // last. A byte[]-typed value therefore takes the NativeValue path even if it also
                // implements IECBinaryFormattableValue.
                if (nativeType == typeof(bool))
                    ex = ReadBoolToken (propValue);
                else if (nativeType == typeof(int))
                    ex = ReadIntToken (propValue);
                else if (nativeType == typeof(long))
                    ex = ReadLongToken (propValue);
                else if (nativeType == typeof(double))
                    ex = ReadDoubleToken (propValue);
                else if (nativeType == typeof(string))
                    ex = ReadStringRefToken (propValue);
                else if (nativeType == typeof(DateTime))
                    ex = ReadDateTimeToken (propValue);
                else if (nativeType == typeof(Bentley.Geometry.DPoint3d))
                    ex = ReadPointToken (propValue);
                else if (nativeType == typeof(Bentley.Geometry.DPoint2d))
                    ex = ReadPoint2dToken (propValue);
                else if (nativeType == typeof(byte[]))
                    ex = ReadBinaryFormattableToken (propValue);
                else if (null != (propValue as IECBinaryFormattableValue))
                    ex = ReadBinaryFormattableToken (propValue as IECBinaryFormattableValue);
                else if (null != (propValue as IECBinaryFormattableValueWithContext))
                    ex = ReadBinaryFormattableToken (propValue as IECBinaryFormattableValueWithContext, serializationContext);
                else
                    {
                    // An unrecognized type is thrown through ThrowingPolicy.Apply rather than
                    // returned like the other failures.
                    const string messageFormat = @"The type of Property '{0}' ({1}) is not recognized by ECBinaryReader and does not implement IECBinaryFormattableValue.";
                    string message = String.Format (messageFormat, propValue.Property.Name, nativeType.FullName);
                    ex = new BinaryReaderClassMismatchException (message);
                    throw ThrowingPolicy.Apply (ex);
                    }

                // Success still requires the closing ElementEndCode. A missing end token throws
                // ECObjectsException.BinaryReader, which this method does not catch.
                if (null == ex)
                    VerifyElementEndCode (propValue.Property.Name);
                else
                    {
                    LogExceptionAsWarning (ex);
                    // The token reader may have stopped partway through the element, so the stream
                    // returns to its content token and the skipper walks the whole element by its
                    // own rules.
                    m_stream.Seek (startPosition, System.IO.SeekOrigin.Begin);
                    SkipToEndOfContentElement(true);
                    }
                }
            catch (BinaryReaderClassMismatchException ex)
                {
                LogExceptionAsWarning (ex);
                // HandlingPolicy.Apply receives the mismatch before recovery; the rewind and skip
                // below run if it returns.
                HandlingPolicy.Apply (ex);
                m_stream.Seek (startPosition, System.IO.SeekOrigin.Begin);
                SkipToEndOfContentElement(true);
                }
            }

        /// <summary>
        /// Array header layout: CharContentCode, ArrayCode, then one byte naming the element type,
        /// returned in valueType. valueType stays ArrayCode when an error is returned.
        /// </summary>
        private Exception VerifyArrayStart (out ValueType valueType)
            {
            valueType = ValueType.ArrayCode;
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_VerifyArrayStartExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType artStart = (ValueType)m_stream.ReadByte();
            if (ValueType.ArrayCode != artStart)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_VerifyArrayStartExceptionMessageFormat, m_stream.Position-1));

            // The element-type byte is returned unchecked; each array reader compares it with the
            // codes it accepts.
            valueType = (ValueType)m_stream.ReadByte();
            return null;
            }

        /// <summary>
        /// Reads count bytes in one call. With fromStringTable each byte is a string-table index,
        /// so only indices 0–255 are reachable; otherwise each byte is stored through IntValue.
        /// Members are fetched from arrayValue by position ii.
        /// </summary>
        private void ReadByteArrayValues (IECArrayValue arrayValue, int count, bool fromStringTable)
            {
            if (0 < count)
                {
                byte[] bytes = new Byte[count];
                m_stream.Read (bytes, 0, count);
                for (int ii=0; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    if (fromStringTable)
                        arrayMember.StringValue = GetString (bytes[ii]);
                    else
                        arrayMember.IntValue = bytes[ii];
                    }
                }
            }

        /// <summary>
        /// Bulk-reads count Int16 values into a pinned array. In string mode a negative index
        /// yields string.Empty instead of a table lookup.
        /// </summary>
        private unsafe void ReadInt16ArrayValues (IECArrayValue arrayValue, int count, bool fromStringTable)
            {
            if (0 < count)
                {
                Int16[] ints = new Int16[count];
                fixed (Int16* intsP = ints)
                    ReadBytes ((byte*)intsP, count*sizeof(Int16));

                for (int ii=0; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    var val = ints[ii];
                    if (fromStringTable)
                        arrayMember.StringValue = (val < 0) ? string.Empty : GetString (val);
                    else
                        arrayMember.IntValue = val;
                    }
                }
            }

        /// <summary>
        /// Same as the Int16 version with four-byte elements; for example, an index of -1 becomes
        /// an empty string.
        /// </summary>
        private unsafe void ReadInt32ArrayValues (IECArrayValue arrayValue, int count, bool fromStringTable)
            {
            if (0 < count)
                {
                Int32[] ints = new Int32[count];
                fixed (Int32* intsP = ints)
                    ReadBytes ((byte*)intsP, count*sizeof(Int32));

                for (int ii=0; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    var val = ints[ii];
                    if (fromStringTable)
                        arrayMember.StringValue = (val < 0) ? string.Empty : GetString (val);
                    else
                        arrayMember.IntValue = val;
                    }
                }
            }

        /// <summary>
        /// Called only for long-typed arrays. Each raw eight-byte value is boxed into NativeValue.
        /// </summary>
        private unsafe void ReadInt64ArrayValues (IECArrayValue arrayValue, int count)
            {
            if (0 < count)
                {
                Int64[] ints = new Int64[count];
                fixed (Int64* intsP = ints)
                    ReadBytes ((byte*)intsP, count*sizeof(Int64));

                for (int ii=0; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    arrayMember.NativeValue = ints[ii];
                    }
                }
            }

        /// <summary>
        /// The doubles are read in one bulk copy and then assigned through DoubleValue, member by
        /// member.
        /// </summary>
        private unsafe void ReadDoubleArrayValues (IECArrayValue arrayValue, int count)
            {
            if (0 < count)
                {
                double[] doubles = new double[count];
                fixed (double* doublesP = doubles)
                    ReadBytes ((byte*)doublesP, count*sizeof(double));

                for (int ii=0; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    arrayMember.DoubleValue = doubles[ii];
                    }
                }
            }

        /// <summary>
        /// Each eight-byte element is a tick count turned into a DateTime.
        /// </summary>
        private unsafe void ReadDateTimeArrayValues (IECArrayValue arrayValue, int count)
            {
            if (0 < count)
                {
                Int64[] times = new Int64[count];
                fixed (Int64* timesP = times)
                    ReadBytes ((byte*)timesP, count*sizeof(Int64));

                for (int ii=0; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    arrayMember.NativeValue = new DateTime (times[ii]);
                    }
                }
            }

        /// <summary>
        /// Points are copied one at a time straight into a local struct, so no intermediate array
        /// is needed.
        /// </summary>
        private unsafe void ReadPointArrayValues (IECArrayValue arrayValue, int count)
            {
            if (0 < count)
                {
                DPoint3d point;
                int ii=0;
                for (; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    ReadBytes ((byte*)&point, sizeof (DPoint3d));
                    arrayMember.NativeValue = point;
                    }
                }
            }

        private unsafe void ReadPoint2dArrayValues (IECArrayValue arrayValue, int count)
            {
            if (0 < count)
                {
                DPoint2d point;
                int ii=0;
                for (; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    ReadBytes ((byte*)&point, sizeof (DPoint2d));
                    arrayMember.NativeValue = point;
                    }
                }
            }

        private unsafe void ReadStringRefArrayValues (IECArrayValue arrayValue, int count)
            {
            if (0 < count)
                {
                double[] doubles = new double[count];
                fixed (double* doublesP = doubles)
                    ReadBytes ((byte*)doublesP, count*sizeof(double));

                for (int ii=0; ii<count; ii++)
                    {
                    IECPropertyValue arrayMember = arrayValue[ii];
                    arrayMember.DoubleValue = doubles[ii];
                    }
                }
            }

        /// <summary>
        /// Bool arrays must declare BoolCode. Each element is a single byte stored via IntValue,
        /// without the 0/1 check used for single bool properties.
        /// </summary>
        private Exception ReadBoolArrayToken (IECArrayValue arrayValue)
            {
            ValueType valueType;
            Exception ex = VerifyArrayStart (out valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BoolArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            if (ValueType.BoolCode != valueType)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BoolArrayExceptionMessageFormat, m_stream.Position-1));

            int count;
            ex = ReadCount (out count);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BoolArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            // One byte per element, so count bytes must remain.
            if (!IsCountAvailable (count, 1))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_BoolArrayExceptionMessageFormat, m_stream.Position-1));

            ReadByteArrayValues (arrayValue, count, false);
            return null;
            }

        /// <summary>
        /// Int and long arrays share one layout, and the element width comes from the declared
        /// code. allowInt64 is true only for long members, so an Int64Code array for an int
        /// property is rejected.
        /// </summary>
        private Exception ReadIntArrayToken (IECArrayValue arrayValue, bool allowInt64)
            {
            ValueType valueType;
            Exception ex = VerifyArrayStart (out valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_IntArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            if (ValueType.ByteCode != valueType && ValueType.Int16Code != valueType && ValueType.Int32Code != valueType && (!allowInt64 || valueType != ValueType.Int64Code))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_IntArrayExceptionMessageFormat, m_stream.Position-1));

            int count;
            ex = ReadCount (out count);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_IntArrayExceptionMessageFormat, m_stream.Position-1), ex);

            // Width by code: Byte 1, Int16 2, Int32 4, otherwise 8. Example: Int16Code with a
            // count of 10 needs 20 remaining bytes.
            int intItemSize = (ValueType.ByteCode == valueType) ? 1 : (ValueType.Int16Code == valueType) ? 2 : (ValueType.Int32Code == valueType) ? 4 : 8;
            if (!IsCountAvailable (count, intItemSize))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_IntArrayExceptionMessageFormat, m_stream.Position-1));

            // The element type was validated above, so exactly one of these branches runs.
            if (ValueType.ByteCode == valueType)
                ReadByteArrayValues (arrayValue, count, false);
            else if (ValueType.Int16Code == valueType)
                ReadInt16ArrayValues (arrayValue, count, false);
            else if (ValueType.Int32Code == valueType)
                ReadInt32ArrayValues (arrayValue, count, false);
            else if (allowInt64 && ValueType.Int64Code == valueType)
                ReadInt64ArrayValues (arrayValue, count);

            return null;
            }

        /// <summary>
        /// Double arrays are DoubleCode, a count, then that many raw doubles; 5 elements need 40
        /// bytes.
        /// </summary>
        private Exception ReadDoubleArrayToken (IECArrayValue arrayValue)
            {
            ValueType valueType;
            Exception ex = VerifyArrayStart (out valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DoubleArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            if (ValueType.DoubleCode != valueType)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DoubleArrayExceptionMessageFormat, m_stream.Position-1));

            int count;
            ex = ReadCount (out count);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DoubleArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            if (!IsCountAvailable (count, sizeof(double)))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DoubleArrayExceptionMessageFormat, m_stream.Position-1));

            ReadDoubleArrayValues (arrayValue, count);
            return null;
            }

        /// <summary>
        /// String arrays carry no ArrayCode. They are StringArrayCode, an index-width byte and a
        /// count, followed by that many string-table indices of that width.
        /// </summary>
        private Exception ReadStringRefArrayToken (IECArrayValue arrayValue)
            {
            Exception ex = VerifyCharContentCode();
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_StringRefArrayExceptionMessageFormat, m_stream.Position-1), ex);

            ValueType valueType = (ValueType)m_stream.ReadByte();
            if (ValueType.StringArrayCode != valueType)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_StringRefArrayExceptionMessageFormat, m_stream.Position-1));

            ValueType itemSize = (ValueType)m_stream.ReadByte();
            // Index widths of 1, 2 and 4 bytes are the only ones accepted.
            if (ValueType.ByteCode != itemSize && ValueType.Int16Code != itemSize && ValueType.Int32Code != itemSize)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_StringRefArrayExceptionMessageFormat, m_stream.Position-1));

            int count;
            ex = ReadCount (out count);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_StringRefArrayExceptionMessageFormat, m_stream.Position-1), ex);
                
            // Example: the Int16Code width with a count of 3 means six bytes of indices.
            int refItemSize = (ValueType.ByteCode == itemSize) ? 1 : (ValueType.Int16Code == itemSize) ? 2 : 4;
            if (!IsCountAvailable (count, refItemSize))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_StringRefArrayExceptionMessageFormat, m_stream.Position-1));

            if (ValueType.ByteCode == itemSize)
                ReadByteArrayValues (arrayValue, count, true);
            else if (ValueType.Int16Code == itemSize)
                ReadInt16ArrayValues (arrayValue, count, true);
            else if (ValueType.Int32Code == itemSize)
                ReadInt32ArrayValues (arrayValue, count, true);

            return null;
            }

        /// <summary>
        /// DateTime arrays are DateTimeCode, a count, then eight-byte tick values.
        /// </summary>
        private Exception ReadDateTimeArrayToken (IECArrayValue arrayValue)
            {
            ValueType valueType;
            Exception ex = VerifyArrayStart (out valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DateTimeArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            if (ValueType.DateTimeCode != valueType)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DateTimeArrayExceptionMessageFormat, m_stream.Position-1));

            int count;
            ex = ReadCount (out count);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DateTimeArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            // Eight bytes per element; 3 elements need 24 remaining bytes.
            if (!IsCountAvailable (count, sizeof(long)))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DateTimeArrayExceptionMessageFormat, m_stream.Position-1));

            ReadDateTimeArrayValues (arrayValue, count);
            return null;
            }

        private Exception ReadPointArrayToken (IECArrayValue arrayValue)
            {
            ValueType valueType;
            Exception ex = VerifyArrayStart (out valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin3dArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            if (ValueType.PointCode != valueType)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin3dArrayExceptionMessageFormat, m_stream.Position-1));

            int count;
            ex = ReadCount (out count);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin3dArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            // Each point is checked as three doubles, 24 bytes, so 4 points need 96 remaining
            // bytes.
            if (!IsCountAvailable (count, 3 * sizeof(double)))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin3dArrayExceptionMessageFormat, m_stream.Position-1));

            ReadPointArrayValues (arrayValue, count);
            return null;
            }

        private Exception ReadPoint2dArrayToken (IECArrayValue arrayValue)
            {
            ValueType valueType;
            Exception ex = VerifyArrayStart (out valueType);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin2dArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            if (ValueType.Point2dCode != valueType)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin2dArrayExceptionMessageFormat, m_stream.Position-1));

            int count;
            ex = ReadCount (out count);
            if (null != ex)
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin2dArrayExceptionMessageFormat, m_stream.Position-1), ex);
                        
            // Two doubles per point, 16 bytes each; 5 points need 80 remaining bytes.
            if (!IsCountAvailable (count, 2 * sizeof(double)))
                return new BinaryReaderClassMismatchException (String.Format (CultureInfo.CurrentCulture, s_DPoin2dArrayExceptionMessageFormat, m_stream.Position-1));

            ReadPoint2dArrayValues (arrayValue, count);
            return null;
            }

        /// <summary>
        /// Array counterpart of ReadPrimitive, with the same recovery: a returned error or a caught
        /// mismatch is logged, the stream rewinds to startPosition, and the element is skipped.
        /// </summary>
        private void ReadPrimitiveArray (IECArrayValue arrayValue)
            {
            IECArrayType arrayType = (IECArrayType)(arrayValue.Type);
            IECPrimitiveType arrayElement = arrayType.ElementType as IECPrimitiveType;
            Type arrayMemberType = arrayElement.NativeCLRType;

            long startPosition = m_stream.Position;
            try
                {
                Exception ex = null;
                // int and long share one reader; whether the member type is long decides if
                // Int64Code data is allowed.
                if (arrayMemberType == typeof(bool))
                    ex = ReadBoolArrayToken (arrayValue);
                else if (arrayMemberType == typeof(int) || arrayMemberType == typeof(long))
                    ex = ReadIntArrayToken (arrayValue, arrayMemberType == typeof(long));
                else if (arrayMemberType == typeof(double))
                    ex = ReadDoubleArrayToken (arrayValue);
                else if (arrayMemberType == typeof (string) || ECGeometryType.TypeInheritsFromIGeometry (arrayMemberType) )
                    ex = ReadStringRefArrayToken (arrayValue);
                else if (arrayMemberType == typeof(System.DateTime))
                    ex = ReadDateTimeArrayToken (arrayValue);
                else if (arrayMemberType == typeof(Bentley.Geometry.DPoint3d))
                    ex = ReadPointArrayToken (arrayValue);
                else if (arrayMemberType == typeof(Bentley.Geometry.DPoint2d))
                    ex = ReadPoint2dArrayToken (arrayValue);
                else
                    {
                    // Member types without a reader are thrown via ThrowingPolicy rather than
                    // recovered.
                    throw ThrowingPolicy.Apply (new BinaryReaderClassMismatchException (String.Format ("Unserialized member type for array property '{0}'", arrayValue.Property.Name)));
                    }

                // As with scalars, a successful read still has to be followed by ElementEndCode.
                if (null == ex)
                    VerifyElementEndCode (arrayValue.Property.Name);
                else
                    {
                    LogExceptionAsWarning (ex);
                    m_stream.Seek (startPosition, System.IO.SeekOrigin.Begin);
                    SkipToEndOfContentElement(true);
                    }
                }
            catch (BinaryReaderClassMismatchException ex)
                {
                LogExceptionAsWarning (ex);
                HandlingPolicy.Apply (ex);
                m_stream.Seek (startPosition, System.IO.SeekOrigin.Begin);
                SkipToEndOfContentElement(true);
                }
            }

        /// <summary>
        /// A struct array is a run of child elements, each a ContentElementCode and the member's
        /// class name, ended by ElementEndCode. Members that Add does not produce are skipped one
        /// by one, and a mismatch skips the whole array element.
        /// </summary>
        private void ReadStructArray (IECStructArrayValue arrayValue, IExtendedParameters serializationContext)
            {
            IECArrayType arrayType = (IECArrayType)(arrayValue.Type);
            IECClass arrayElement = arrayType.ElementType as IECClass;
            // The element type must be a class. This throw happens before the try block, so it
            // propagates to the caller.
            if (null == arrayElement)
                {
                throw new BinaryReaderClassMismatchException ("Bad structure array definition");
                }

            long startPosition = m_stream.Position;
            try
                {
                int arrayMemberCount = 0;
                while (true)
                    {
                    // The loop ends only on ElementEndCode; any token other than
                    // ContentElementCode throws a mismatch, which the outer catch turns into a
                    // skip of the array.
                    TokenType tokenType = (TokenType)m_stream.ReadByte();
                    if (TokenType.ElementEndCode == tokenType)
                        {
                        break;
                        }
                    else if (TokenType.ContentElementCode != tokenType)
                        {
                        throw new BinaryReaderClassMismatchException (String.Format ("Got unexpected token '{0}' at position {1}, expected '{2}' or '{3}'", tokenType, m_stream.Position-1, TokenType.ContentElementCode, TokenType.ElementEndCode));
                        }
                    // The class name read here is passed to Add, which creates the member value
                    // for it.
                    string structTypeName = ReadStringRef();
                    try
                        {
                        IECStructValue structValue = arrayValue.Add (structTypeName);
                        if (null != structValue)
                            {
                            // Member fields are read against the array's element class, not
                            // against the class named in the stream.
                            PopulateValueContainerFromStream (structValue, arrayElement, serializationContext);
                            arrayMemberCount++;
                            }
                        else
                            {
                            // A null result from Add or a NotDerivedClass skips only this member.
                            // Its name has already been read, so the skip starts with
                            // alreadyReadContentName true.
                            SkipToEndOfContentElement(true);
                            }
                        }
                    catch (ECObjectsException.NotDerivedClass)
                        {
                        SkipToEndOfContentElement(true);
                        }
                    }
                }
            catch (BinaryReaderClassMismatchException)
                {
                // A mismatch anywhere rewinds to the array's first member and skips the whole
                // element; members already added stay in arrayValue.
                m_stream.Seek (startPosition, System.IO.SeekOrigin.Begin);
                SkipToEndOfContentElement(true);
                }
            }

        private void ReadStruct (IECStructValue structValue, IExtendedParameters serializationContext)
            {
            // A null value, for example a property whose value is not an IECStructValue, is
            // skipped so the stream stays aligned.
            if (null == structValue)
                {
                SkipToEndOfContentElement(true);
                return;
                }
            long startPosition = m_stream.Position;
            try
                {
                // Struct fields are nested property elements, read by the same loop as instance
                // properties.
                PopulateValueContainerFromStream (structValue, structValue.ClassDefinition, serializationContext);
                }
            catch (BinaryReaderClassMismatchException)
                {
                // As in ReadStructArray, only a mismatch is recovered here; the rewind returns to
                // the first field token.
                m_stream.Seek (startPosition, System.IO.SeekOrigin.Begin);
                SkipToEndOfContentElement(true);
                }
            }

        /// <summary>
        /// Consumes the rest of one element without interpreting it, leaving the stream just past
        /// its ElementEndCode. alreadyReadContentName says whether the element's name index has
        /// already been read; the recursive calls for nested elements pass false.
        /// </summary>
        private unsafe void SkipToEndOfContentElement (bool alreadyReadContentName)
            {
            if (!alreadyReadContentName)
                ReadStringRef();
            // The first token after the name decides the element's shape: empty, nested elements,
            // a string reference, or inline content.
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            if (TokenType.ElementEndCode == tokenType)
                {
                return;
                }
            else if (TokenType.ContentElementCode == tokenType)
                {
                // It's a struct ... skip the struct typename that follows
                SkipToEndOfContentElement(false);
                // After the first nested element, siblings follow until the parent's
                // ElementEndCode, and each must start with ContentElementCode.
                while (true)
                    {
                    tokenType = (TokenType)m_stream.ReadByte();
                    if (TokenType.ElementEndCode == tokenType)
                        {
                        return;
                        }
                    if (TokenType.ContentElementCode != tokenType)
                        {
                        throw new ECObjectsException.BinaryReader (String.Format ("Expected ContentElementCode at position {0}", m_stream.Position-1));
                        }
                    SkipToEndOfContentElement(false);
                    }
                }
            else if (TokenType.CharContentRefCode == tokenType)
                {
                // A table reference is a single compact index followed by the end token.
                ReadStringRef();
                VerifyElementEndCode (string.Empty);
                return;
                }
            else if (TokenType.CharContentCode == tokenType)
                {
                // It's a charContent.
                ValueType valueType = (ValueType)m_stream.ReadByte();
                // A byte below 240 is itself a small count value with no payload, matching the
                // compact count encoding.
                if ((int)valueType < 240)
                    {
                    VerifyElementEndCode (string.Empty);
                    return;
                    }
                switch (valueType)
                    {
                    case ValueType.ByteCode:
                    case ValueType.Int16Code:
                    case ValueType.Int32Code:
                    case ValueType.Int64Code:
                    case ValueType.StringRefCode:
                        // These codes are handed to ReadCountContents as count prefixes; a prefix
                        // it does not accept is thrown via ThrowingPolicy.
                        if (null == ReadCountContents (out int countValue, (byte)valueType))
                            {
                            VerifyElementEndCode (string.Empty);
                            return;
                            }
                        throw ThrowingPolicy.Apply (new BinaryReaderClassMismatchException ("Unable to SkipToEndOfContentElement. Unexpected ValueType code encountered."));

                    case ValueType.BinaryCode:
                        // Binary content is a compact byte count followed by the bytes, which are
                        // skipped by seeking.
                        int nBytes = ExceptionThrowingReadCount();
                        m_stream.Seek (nBytes, System.IO.SeekOrigin.Current);
                        VerifyElementEndCode (string.Empty);
                        return;
                    case ValueType.DoubleCode:
                        // Fixed-size scalars skip their exact byte size: 8 for a double or ticks,
                        // and sizeof of the point struct.
                        m_stream.Seek (sizeof(double), System.IO.SeekOrigin.Current);
                        VerifyElementEndCode (string.Empty);
                        return;
                    case ValueType.DateTimeCode:
                        m_stream.Seek (sizeof(long), System.IO.SeekOrigin.Current);
                        VerifyElementEndCode (string.Empty);
                        return;
                    case ValueType.PointCode:
                        m_stream.Seek (sizeof(DPoint3d), System.IO.SeekOrigin.Current);
                        VerifyElementEndCode (string.Empty);
                        return;
                    case ValueType.Point2dCode:
                        m_stream.Seek (sizeof(DPoint2d), System.IO.SeekOrigin.Current);
                        VerifyElementEndCode (string.Empty);
                        return;
                    case ValueType.String8Code:
                        // One-byte characters, so the count is the number of bytes to skip.
                        var nBytesToSkip = ExceptionThrowingReadCount();
                        m_stream.Seek (nBytesToSkip, System.IO.SeekOrigin.Current);
                        VerifyElementEndCode (string.Empty);
                        return;
                    case ValueType.String16Code:
                        nBytesToSkip = ExceptionThrowingReadCount();
                        // Two-byte characters, so the count doubles; 5 characters skip 10 bytes.
                        m_stream.Seek (nBytesToSkip * 2, System.IO.SeekOrigin.Current);
                        VerifyElementEndCode (string.Empty);
                        return;
                    case ValueType.ArrayCode:
                    case ValueType.StringArrayCode:
                        // For arrays, the byte after the code is the element type, or the index
                        // width for string arrays, followed by a count. The payload is skipped as
                        // count times element size; for example, 3 Int32 elements skip 12 bytes.
                        ValueType itemSize = (ValueType)m_stream.ReadByte();
                        var countElements = ExceptionThrowingReadCount();
                        switch (itemSize)
                            {
                            case ValueType.BoolCode:
                            case ValueType.ByteCode:
                                m_stream.Seek (countElements, System.IO.SeekOrigin.Current);
                                break;
                            case ValueType.Int16Code:
                                m_stream.Seek (countElements * 2, System.IO.SeekOrigin.Current);
                                break;
                            case ValueType.Int32Code:
                                m_stream.Seek (countElements * 4, System.IO.SeekOrigin.Current);
                                break;
                            case ValueType.Int64Code:
                            case ValueType.DateTimeCode:
                                m_stream.Seek (countElements * 8, System.IO.SeekOrigin.Current);
                                break;
                            case ValueType.DoubleCode:
                                m_stream.Seek (countElements * 8, System.IO.SeekOrigin.Current);
                                break;
                            case ValueType.PointCode:
                                m_stream.Seek (countElements * sizeof(DPoint3d), System.IO.SeekOrigin.Current);
                                break;
                            case ValueType.Point2dCode:
                                m_stream.Seek (countElements * sizeof(DPoint2d), System.IO.SeekOrigin.Current);
                                break;
                            }
                        break;
                    }
                // Reached after an array skip, and also for value codes not listed above, for
                // which nothing is skipped before the end check.
                VerifyElementEndCode (string.Empty);
                return;
                }
            // Any other token after the name is rejected.
            throw new ECObjectsException.BinaryReader (String.Format ("Expected CharContentCode at position {0}", m_stream.Position-1));
            }

        /// <summary>
        /// Reads property elements into container until ElementEndCode. Each child is a
        /// ContentElementCode, a property-name index and its content. Properties that are filtered
        /// out, not found or of an unhandled kind are skipped, so the loop keeps its place in the
        /// stream.
        /// </summary>
        private void PopulateValueContainerFromStream (IECNamedValueContainer container, IECClass classDefinition, IExtendedParameters serializationContext)
            {
            while (true)
                {
                TokenType tokenType = (TokenType)m_stream.ReadByte();
                if (TokenType.ElementEndCode == tokenType)
                    {
                    // End of class
                    return;
                    }

                if (TokenType.ContentElementCode != tokenType)
                    {
                    // Anything other than a child element or the end token means the stream is out
                    // of step, so this throws.
                    throw new ECObjectsException.BinaryReader (String.Format ("Expected ContentElementCode at position {0}", m_stream.Position-1));
                    }

                string propertyName = ReadStringRef();
                // A filter rejection skips the element before any property lookup.
                if (null != m_filter && !m_filter.AcceptableProperty (container, propertyName))
                    {
                    SkipToEndOfContentElement(true);
                    continue;
                    }

                IECPropertyValue propValue;
                try
                    {
                    // A lookup failure of any kind becomes null, which falls through to a skip
                    // below.
                    propValue = container.FindPropertyValue (propertyName, true, true, true);
                    }
                catch (System.Exception)
                    {
                    propValue = null;
                    }

                if (null != propValue)
                    {
                    // Primitive values go to ReadPrimitive; arrays and structs are told apart by
                    // their value interfaces.
                    if (propValue.IsPrimitive)
                        {
                        ReadPrimitive (propValue, serializationContext);
                        }
                    else
                        {
                        IECArrayValue arrayValue = propValue as IECArrayValue;
                        if (null != arrayValue)
                            {
                            IECArrayType arrayType = (IECArrayType)(arrayValue.Type);
                            IECType memberType = arrayType.ElementType;
                            // Arrays with primitive element types use the typed array readers, and
                            // arrays whose element type is a class are read as struct arrays.
                            if (memberType is IECPrimitiveType)
                                {
                                ReadPrimitiveArray (arrayValue);
                                }
                            else if (memberType is IECClass)
                                {
                                ReadStructArray ((IECStructArrayValue)arrayValue, serializationContext);
                                }
                            }
                        else if (propValue.IsStruct)
                            {
                            ReadStruct (propValue as IECStructValue, serializationContext);
                            }
                        else
                            {
                            // Values that are neither primitive, array nor struct are skipped.
                            SkipToEndOfContentElement(true);
                            }
                        }
                    }
                else
                    {
                    SkipToEndOfContentElement(true);
                    }
                }
            }

        /// <summary>
        /// Reads the instance wrapper (&lt;ECInstance...&gt;), locate, and populate an <see cref="IECInstance">.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="stopOnClassNotFound">if set to <c>true</c> throw exception if class not found, otherwise <c>false</c> to skip the instance.</param>
        /// <param name="createInstanceDelegate">The instance creation delegate.</param>
        /// <returns>A new instance or null.</returns>
        protected IECInstance ReadAndInstantiateClass (IECSchema schema, bool stopOnClassNotFound, CreateInstanceDelegate createInstanceDelegate)
            {
            // Passes a null context, so IECBinaryFormattableValueWithContext values receive null.
            return this.ReadAndInstantiateClass (schema, stopOnClassNotFound, createInstanceDelegate, /* serializationContext */ (IExtendedParameters) null);
            }

        /// <summary>
        /// Reads the instance wrapper (&lt;ECInstance...&gt;), locate, and populate an <see cref="IECInstance">.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="stopOnClassNotFound">if set to <c>true</c> throw exception if class not found, otherwise <c>false</c> to skip the instance.</param>
        /// <param name="createInstanceDelegate">The instance creation delegate.</param>
        /// <param name="serializationContext">A free-form context to pass to serialize/deserialize routines in IECBinaryFormattableValueWithContext interface.</param>
        /// <returns>A new instance or null.</returns>
        protected IECInstance ReadAndInstantiateClass (IECSchema schema, bool stopOnClassNotFound, CreateInstanceDelegate createInstanceDelegate, IExtendedParameters serializationContext)
            {
            // Keeps the filter's AcceptableClass check turned on.
            return this.ReadAndInstantiateClass (schema, stopOnClassNotFound, skipAcceptableClassCheck: false, createInstanceDelegate:createInstanceDelegate, serializationContext:serializationContext);
            }

        /// <summary>
        /// Reads the instance wrapper (&lt;ECInstance...&gt;), locate, and populate an <see cref="IECInstance">.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="stopOnClassNotFound">if set to <c>true</c> throw exception if class not found, otherwise <c>false</c> to skip the instance.</param>
        /// <param name="createInstanceDelegate">The instance creation delegate.</param>
        /// <param name="serializationContext">A free-form context to pass to serialize/deserialize routines in IECBinaryFormattableValueWithContext interface.</param>
        /// <param name="skipAcceptableClassCheck">if set to <c>true</c> the Filters AcceptableClass method is not invoked - the caller has already determined that it is expected.</param>
        /// <returns>A new instance or null.</returns>
        protected IECInstance ReadAndInstantiateClass (IECSchema schema, bool stopOnClassNotFound, bool skipAcceptableClassCheck, CreateInstanceDelegate createInstanceDelegate, IExtendedParameters serializationContext)
            {
            // We're ready to read our first instance in the stream. It should identify the class, schema namespace and schema location.
            TokenType tokenType = (TokenType)m_stream.ReadByte();
            // An instance starts with ContentElementWithAttrCode and the class-name index,
            // followed by an attribute list.
            if (TokenType.ContentElementWithAttrCode != tokenType)
                {
                throw new ECObjectsException.BinaryReader (String.Format ("First Element is not the class identifier at position {0}", m_stream.Position-1));
                }
            string className = ReadStringRef();

            // Check for optional attributes ... and save.
            string instanceIdString = null;
            string schemaNamespace = null;
            string sourceClassName = null;
            string sourceInstanceId = null;
            string targetClassName = null;
            string targetInstanceId = null;
            string attrName, attrValue;
            while (ReadAttribute (out attrName, out attrValue))
                {
                // Unknown attribute names are ignored, and a repeated name keeps its last value.
                switch (attrName)
                    {
                    case "instanceId": instanceIdString = attrValue; break;
                    case "xmlns": schemaNamespace = attrValue; break;
                    case "sourceClass": sourceClassName = attrValue; break;
                    case "sourceInstanceID": sourceInstanceId = attrValue; break;
                    case "targetClass": targetClassName = attrValue; break;
                    case "targetInstanceID": targetInstanceId = attrValue; break;
                    }
                }

            // Make sure we have a schema.
            if (null == schema)
                {
                // Without a schema, we can still calculate what reference we have. If we don't have an schema namespace, we're stuck.
                if (null == schemaNamespace)
                    {
                    // We need to provide some name to report to user.
                    if (null == className)
                        className = "<was not found>";
                    // With neither a schema nor an xmlns attribute the class cannot be resolved.
                    // Unless stopOnClassNotFound is set, the instance's content is skipped and
                    // null is returned.
                    if (stopOnClassNotFound)
                        {
                        throw ThrowingPolicy.Apply (new EnvironmentalException ("While deserializing binary ECInstance, no IECSchema was supplied, and no schemaName was found. ECClass.Name=\"" + className + "\"."));
                        }
                    SkipToEndOfContentElement(true);
                    return null;
                    }
                // Locate schema based on reference we've accumulated. Don't throw, we might to "continue" and try to read another
                // instance.
                schema = ECObjects.LocateSchema (schemaNamespace, SchemaMatchType.LatestCompatible, null, (null == m_schemaContext) ? this : m_schemaContext);
                if (null == schema)
                    {
                    if (stopOnClassNotFound)
                        {
                        throw new ECObjectsException.SchemaNotFound (schemaNamespace);
                        }

                    // The end of ContentElement has already been consumed, and we have located the schema. Read to the end of the instance identifier content element (consume) and continue.
                    SkipToEndOfContentElement(true);
                    return null;
                    }
                // The schema filter applies only when the schema was located from the stream; a
                // schema supplied by the caller is not checked.
                if (null != m_filter && !m_filter.AcceptableSchema (schema))
                    {
                    SkipToEndOfContentElement(true);
                    return null;
                    }
                }

            // Now we have our schema. At this point, the cursor is interior to the instance identifier class.
            if (null != m_filter && !skipAcceptableClassCheck && !m_filter.AcceptableClass (schema, className))
                {
                // A rejected class still has its content consumed, so the caller can read the next
                // instance.
                SkipToEndOfContentElement(true);
                return null;
                }

            // The class name is looked up as given. When it is missing, stopOnClassNotFound
            // decides between throwing and skipping the content.
            IECClass foundClass = schema.GetClass (className);
            if (null == foundClass)
                {
                if (stopOnClassNotFound)
                    {
                    throw new ECObjectsException.BinaryReader (String.Format ("Schema '{0}' doesn't include class '{1}'.", schema.FullName, className));
                    }
                // Read to the end of the instance identifier class, so client can try to re-synchronize with the stream.
                SkipToEndOfContentElement (true);
                return null;
                }

            IECInstance retInstance = null;
            // If the client provided an instance creation delegate, ask it to create the instance
            if (null != createInstanceDelegate)
                retInstance = createInstanceDelegate (foundClass);
            else
                {
                // Without a creation delegate, a filter that implements IECInstancePropertyCount
                // supplies the count passed to CreateInstance for this class.
                IECInstancePropertyCount needsPropertyCount = this.m_filter as IECInstancePropertyCount;
                if (null != needsPropertyCount)
                    {
                    retInstance = foundClass.CreateInstance (needsPropertyCount.PropertyCount (foundClass));
                    }
                else
                    {
                    retInstance = foundClass.CreateInstance();
                    }
                }
            // A null instance from either route throws; there is no skip path at this point.
            if (null == retInstance)
                {
                throw new ECObjectsException.BinaryReader (String.Format ("Unable to create instance of {0}", className));
                }

            string instanceId;
            // An empty instanceId attribute is treated as absent, so the instance keeps the id it
            // was created with.
            if (null == instanceIdString || 0 == instanceIdString.Length)
                instanceId = null;
            else
                instanceId = instanceIdString;

            if (null != instanceId)
                retInstance.InstanceId = instanceId;

             // Properties follow directly inside the same element, ending with its ElementEndCode.
             PopulateValueContainerFromStream (retInstance, retInstance.ClassDefinition, serializationContext);

            // Instances that support trimming are trimmed after all properties are set.
            IECTrimToSize trimable = retInstance as IECTrimToSize;
            if (null != trimable)
                trimable.TrimToSize();

            // Do we need to handle a relationship instance ending? We are nested inside the element, so we make our calls before moving to the parent.
            IECRelationshipInstance relationshipInstance = retInstance as IECRelationshipInstance;
            if (null != relationshipInstance)
                {
                // The LocateInstance delegate is asked first for each end. If it returns null, an
                // empty related instance is built from the class-name and id attributes using
                // SchemaContext; attributes absent from the stream are passed as null.
                IECInstance relationshipSource = LocateInstance (schema, sourceClassName, sourceInstanceId, createInstanceDelegate);
                if (null == relationshipSource)
                    relationshipSource = ECRelationshipUtility.CreateEmptyRelatedInstance (schema, sourceClassName, sourceInstanceId, SchemaContext, createInstanceDelegate);
                relationshipInstance.Source = relationshipSource;
                IECInstance relationshipTarget = LocateInstance (schema, targetClassName, targetInstanceId, createInstanceDelegate);
                if (null == relationshipTarget)
                    relationshipTarget = ECRelationshipUtility.CreateEmptyRelatedInstance (schema, targetClassName, targetInstanceId, SchemaContext, createInstanceDelegate);
                relationshipInstance.Target = relationshipTarget;
                }

            return retInstance;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECBinaryReader"/> class.
        /// </summary>
        /// <param name="filter">The filter to apply when getting instances from the stream.</param>
        public ECBinaryReader (IECDeserializationFilter filter)
            {
            // filter may be null, which turns off all filtering.
            m_filter = filter;
            // Default locator, so relationship instances have a delegate for Source and Target
            // unless a caller replaces it.
            LocateInstance = ECRelationshipUtility.CreateEmptyRelatedInstance;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECBinaryReader"/> class.
        /// </summary>
        public ECBinaryReader() : this (null)
            {
            }

        /// <summary>
        /// The recoverable error type. Token readers return or throw it, and ReadPrimitive,
        /// ReadPrimitiveArray, ReadStructArray and ReadStruct catch it to skip the element.
        /// ECObjectsException.BinaryReader errors are not caught by those handlers.
        /// </summary>
        [Serializable()]
        internal class BinaryReaderClassMismatchException : ProgrammerException
            {
            internal BinaryReaderClassMismatchException (string message) : base (message)
                {
                }
            internal BinaryReaderClassMismatchException (string message, Exception innerException) : base (message, innerException)
                {
                }
            /// <summary>
            /// Serialization constructor that the [Serializable] exception needs in order to be
            /// deserialized.
            /// </summary>
            protected BinaryReaderClassMismatchException (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
                : base (serializationInfo, streamingContext)
                {
                }

            }
        }

    }
