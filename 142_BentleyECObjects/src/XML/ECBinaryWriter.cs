/*
 * Serializes EC instances into a compact binary token stream shaped like an XML element tree:
 * elements, attributes, character content and an end marker for each element. Serialization runs
 * the same traversal twice. The first pass, with gatherStringsOnly true, collects every element
 * name, attribute and string value into m_stringTable. The second pass, with it false, emits
 * tokens that refer to those strings by table index. WriteHeader and WriteStringTable emit the
 * header and the gathered table, and the table has to be complete before the write pass, because a
 * string that was never gathered has no index. Counts and integers take the narrowest encoding
 * that holds them, and multi-byte data is copied straight from memory in the machine's native byte
 * order.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Geometry;




namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Abstract base that holds the stream, the string tables and all token encoders. Derived code
    /// drives it through the protected members such as SerializeInstanceBody, WriteAttribute and
    /// WriteEndAttributeList.
    /// </summary>
    public abstract class ECBinaryWriter
        {
        #region Fields

        /// <summary>
        /// Destination of every token, written both directly and through WriteBytes.
        /// </summary>
        internal Stream             m_stream;
        /// <summary>
        /// Optional table that IndexOfString checks before m_stringTable. Its indices are returned
        /// unchanged, and its strings are not emitted by WriteStringTable.
        /// </summary>
        internal IStringTableAccessor    m_fixedStringTable;
        /// <summary>
        /// Strings collected in the gather pass. It starts null and must be assigned before
        /// AddString or IndexOfString runs. The order of its entries decides the indices written in
        /// the write pass.
        /// </summary>
        internal StringTableForWriter    m_stringTable = null;
        /// <summary>
        /// Offset added to every index found in m_stringTable, so those indices are numbered after
        /// the fixed table's range.
        /// </summary>
        internal int                m_maxFixedIndex;

        /// <summary>
        /// Compared by PushNameSpace with the namespace it is given; only on a match is
        /// m_defaultNameSpaceAlias used as an element name prefix.
        /// </summary>
        string                      m_defaultNameSpace = null;
        string                      m_defaultNameSpaceAlias = null;

        #endregion
        #region String Table Operations

        /// <summary>
        /// Adds a string once. Null is stored as the empty string, which matches how WriteAttribute
        /// and WriteStringRefToken look up null in the write pass. A string already in either table
        /// is not added again, so duplicates never grow the table.
        /// </summary>
        private void AddString (string value)
            {
            if (value == null)
                value = string.Empty;

            if ( -1 == IndexOfString (value))
                m_stringTable.Add(value);
            }

        /// <summary>
        /// Resolves a string to the index written in tokens, checking the fixed table first. It
        /// returns -1 when neither table holds the string, and InsertCount throws
        /// ArgumentOutOfRangeException on that -1. So every string written must have gone through
        /// AddString in the gather pass or be in the fixed table.
        /// </summary>
        private int IndexOfString (string value)
            {
            int index;

            if (null != m_fixedStringTable)
                {
                index = m_fixedStringTable.IndexOf (value);
                if (-1 != index)
                    return index;
                }

            // With m_maxFixedIndex at 50, the string at position 2 of m_stringTable yields 52. A
            // miss stays -1, because the offset is only added to found indices.
            index = m_stringTable.IndexOf (value);
            if (index >= 0)     // if found, add the number of fixed tables.
                index += m_maxFixedIndex;

            return index;
            }

        #endregion

        #region Low Level Output

        /// <summary>
        /// Copies count bytes from unmanaged memory into a new managed array, because Stream.Write
        /// takes an array. The pointer must stay valid during the call, so callers pass stack
        /// locals or arrays pinned with fixed.
        /// </summary>
        private unsafe void WriteBytes (byte *sourceP, int count)
            {
            byte[] bytes = new byte[count];
            Marshal.Copy ((IntPtr) sourceP, bytes, 0, count);
            m_stream.Write (bytes, 0, count);
            }

        internal unsafe void WriteHeader ()
            {
            // The Header struct goes out as its raw in-memory bytes, so exactly sizeof(Header)
            // bytes are emitted.
            Header header = new Header(1);
            WriteBytes ((byte*) &header, sizeof (Header));
            }

        /// <summary>
        /// Encodes a non-negative count into a Count field and returns how many bytes it used.
        /// Callers write only the token's leading type byte or bytes plus this length, so unused
        /// space in the token struct is never emitted. Below 240 takes one byte with no type code.
        /// 240 to 255 takes a ByteCode byte plus the value. Up to 32767 takes Int16Code plus two
        /// bytes, and anything larger takes Int32Code plus four. Example: 17 gives 1, 250 gives 2,
        /// 1000 gives 3 and 100000 gives 5.
        /// </summary>
        private unsafe int InsertCount (Count* countP, int countValue)
            {
            int length;

            // A negative count stops here, including the -1 that IndexOfString returns for a
            // string missing from both tables. Zero is accepted and encodes as a single byte.
            if (countValue < 0)
                throw new ArgumentOutOfRangeException ("countValue", countValue, "Must be greater than 0");

            if (countValue < 240)
                {
                countP->smallCount.value = (byte) countValue;
                length = 1;
                }
            else if (countValue <= 255)
                {
                countP->byteCount.typeCode  = ValueType.ByteCode;
                countP->byteCount.value     = (byte) countValue;
                length = 2;
                }
            else if (countValue <= short.MaxValue)
                {
                countP->int16Count.typeCode  = ValueType.Int16Code;
                countP->int16Count.value     = (short) countValue;
                length = 3;
                }
            else
                {
                countP->int32Count.typeCode  = ValueType.Int32Code;
                countP->int32Count.value     = countValue;
                length = 5;
                }
            return length;
            }

        /// <summary>
        /// Chooses the string encoding. A single char above 255 forces 16-bit, while text made only
        /// of chars up to 255 fits one byte per char. An empty string returns false.
        /// </summary>
        private bool NeedString16 (string value)
            {
            foreach (char ch in value)
                {
                if (ch > 255)
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Writes String16Code, then the char count (not the byte count) through InsertCount, then
        /// two bytes per UTF-16 code unit in native order. Example: a 3-char string writes count 3
        /// followed by 6 payload bytes.
        /// </summary>
        private unsafe void WriteString16 (string value)
            {
            String16Value string16;
            int stringLength = value.Length;
            
            string16.typeCode = ValueType.String16Code;
            int length = 1 + InsertCount (&string16.byteCount, stringLength);
            WriteBytes ((byte*) &string16, length);

            // For an empty string only the type code and a zero count are written.
            if (stringLength > 0)
                {
                char[] chars = new char[stringLength];
                value.CopyTo (0, chars, 0, stringLength);
                fixed (char* charP = chars)
                    {
                    WriteBytes ((byte*) charP, stringLength * sizeof (char));
                    }
                }
            }
        
        /// <summary>
        /// Writes String8Code, the char count, then one byte per char by truncating each char. The
        /// text survives only because WriteStringTable calls this after NeedString16 has ruled out
        /// chars above 255. Example: "abc" writes count 3, then 3 bytes.
        /// </summary>
        private unsafe void WriteString8 (string value)
            {
            String8Value string8;
            int stringLength = value.Length;
            
            string8.typeCode = ValueType.String8Code;
            int length = 1 + InsertCount (&string8.byteCount, stringLength);
            WriteBytes ((byte*) &string8, length);

            byte[] bytes = new byte[stringLength];
            int index = 0;
            foreach (char ch in value)
                bytes[index++] = (byte) ch;
            m_stream.Write (bytes, 0, stringLength);
            }
            
        /// <summary>
        /// Emits the dynamic string table as StringTableCode, the string count, then each string
        /// with an 8- or 16-bit encoding chosen per string. Strings go out in list order, which is
        /// the order IndexOfString used when it computed indices. With an empty table nothing is
        /// written, not even the token.
        /// </summary>
        internal unsafe void WriteStringTable ()
            {
            StringTableToken stringTableToken;
            if (m_stringTable.m_strings.Count > 0)
                {
                stringTableToken.type   = TokenType.StringTableCode;
                int length              = 1 + InsertCount (&stringTableToken.stringCount, m_stringTable.m_strings.Count);
                WriteBytes ((byte*) &stringTableToken, length);
                
                foreach (string s in m_stringTable.m_strings)
                    {
                    if (NeedString16 (s))
                        WriteString16 (s);
                    else
                        WriteString8 (s);
                    }
                }
            }

        #endregion
        #region Token Writing Methods

        /// <summary>
        /// Smallest content token: the type byte plus one SmallValue, used for values 0 to 239 with
        /// no type code of their own. Bools and small integers end up here.
        /// </summary>
        private unsafe void WriteSmallValueToken (byte value)
            {
            CharContentToken charToken;
            charToken.type              = TokenType.CharContentCode;
            charToken.value.smallValue.value   = value;
            WriteBytes ((byte*) &charToken, 1 + sizeof (SmallValue));
            }

        private void WriteBoolToken (bool value)
            {
            // True is written as small value 1 and false as 0, so a bool token has the same shape
            // as a small integer.
            WriteSmallValueToken ((byte) (value ? 1 : 0));
            }
            
        /// <summary>
        /// The integer widening chain ends here. Values 0 to 239 take the small form, and 240 to
        /// 255 get a ByteCode prefix.
        /// </summary>
        private unsafe void WriteByteToken (byte value)
            {
            if (value >= 0 && value < 240)
                {
                WriteSmallValueToken (value);
                return;
                }

            CharContentToken charToken;
            charToken.type                  = TokenType.CharContentCode;
            charToken.value.byteValue.typeCode  = ValueType.ByteCode;
            charToken.value.byteValue.value     = value;

            WriteBytes ((byte*) &charToken, 1 + sizeof (ByteValue));
            }

        /// <summary>
        /// Values 0 to 255 are handed to WriteByteToken, and everything else uses Int16Code with
        /// two bytes. Example: -5 fails the byte test and is written as Int16, while 200 becomes a
        /// small value.
        /// </summary>
        private unsafe void WriteInt16Token (short value)
            {
            if (value >= byte.MinValue && value <= byte.MaxValue)
                {
                WriteByteToken ((byte) value);
                return;
                }

            CharContentToken charToken;
            charToken.type                  = TokenType.CharContentCode;
            charToken.value.int16Value.typeCode = ValueType.Int16Code;
            charToken.value.int16Value.value    = value;

            WriteBytes ((byte*) &charToken, 1 + sizeof (Int16Value));
            }
                    
        /// <summary>
        /// Anything in short range is delegated, so the chain always picks the narrowest form.
        /// Example: 40000 is written as Int32, 300 as Int16 and 7 as a small value.
        /// </summary>
        private unsafe void WriteInt32Token (int value)
            {
            if (value >= short.MinValue && value <= short.MaxValue)
                {
                WriteInt16Token ((short) value);
                return;
                }

            CharContentToken charToken;
            charToken.type                      = TokenType.CharContentCode;
            charToken.value.int32Value.typeCode = ValueType.Int32Code;
            charToken.value.int32Value.value    = value;

            WriteBytes ((byte*) &charToken, 1 + sizeof (Int32Value));
            }

        /// <summary>
        /// Top of the widening chain: only values outside int range are written with Int64Code and
        /// eight bytes.
        /// </summary>
        private unsafe void WriteInt64Token (long value)
            {
            if (value >= int.MinValue && value <= int.MaxValue)
                {
                WriteInt32Token ((int) value);
                return;
                }

            CharContentToken charToken;
            charToken.type                      = TokenType.CharContentCode;
            charToken.value.int64Value.typeCode = ValueType.Int64Code;
            charToken.value.int64Value.value    = value;

            WriteBytes ((byte*) &charToken, 1 + sizeof (Int64Value));
            }
                    
        /// <summary>
        /// Doubles always take the full DoubleCode form; no narrowing is attempted for them.
        /// </summary>
        private unsafe void WriteDoubleToken (double value)
            {
            CharContentToken charToken;
            charToken.type                      = TokenType.CharContentCode;
            charToken.value.doubleValue.typeCode= ValueType.DoubleCode;
            charToken.value.doubleValue.value   = value;

            WriteBytes ((byte*) &charToken, 1 + sizeof (DoubleValue));
            }
            
        /// <summary>
        /// Writes a reference to a string table entry instead of the characters. Null is looked up
        /// as the empty string, the same way AddString stored it. The index is variable-length
        /// coded, so indices below 240 take one byte.
        /// </summary>
        private unsafe void WriteStringRefToken (string value)
            {
            CharContentRefToken charToken;
            charToken.type  = TokenType.CharContentRefCode;

            if (value == null)
                value = string.Empty;

            int index       = IndexOfString (value);
            int length      = 1 + InsertCount (&charToken.stringIndex, index);
            WriteBytes ((byte*) &charToken, length);
            }

        private unsafe void WriteDateTimeToken (DateTime value)
            {
            CharContentToken charToken;
            charToken.type                      = TokenType.CharContentCode;
            charToken.value.dateTimeValue.typeCode = ValueType.DateTimeCode;
            // Only the Ticks count is stored, as a long.
            charToken.value.dateTimeValue.value   = value.Ticks;

            WriteBytes ((byte*) &charToken, 1 + sizeof (DateTimeValue));
            }

        private unsafe void WritePointToken (DPoint3d value)
            {
            CharContentToken charToken;
            charToken.type                  = TokenType.CharContentCode;
            charToken.value.pointValue.typeCode = ValueType.PointCode;
            // The point is copied as its raw DPoint3d bytes after PointCode; the 2d variant below
            // does the same with DPoint2d.
            charToken.value.pointValue.value    = value;

            WriteBytes ((byte*) &charToken, 1 + sizeof (PointValue));
            }

        private unsafe void WritePoint2dToken (DPoint2d value)
            {
            CharContentToken charToken;
            charToken.type                  = TokenType.CharContentCode;
            charToken.value.point2dValue.typeCode   = ValueType.Point2dCode;
            charToken.value.point2dValue.value      = value;

            WriteBytes ((byte*) &charToken, 1 + sizeof (Point2dValue));
            }

        /// <summary>
        /// Gets the payload from the value's ByteArrayValue and writes it through the byte-array
        /// overload.
        /// </summary>
        private void WriteBinaryFormattableToken (IECBinaryFormattableValue value)
            {
            WriteBinaryFormattableToken (value.ByteArrayValue);
            }
        /// <summary>
        /// Same as the overload above, but passes serializationContext to GetByteArrayValue so the
        /// value can produce context-dependent bytes.
        /// </summary>
        private void WriteBinaryFormattableToken (IECBinaryFormattableValueWithContext value, IExtendedParameters serializationContext)
            {
            WriteBinaryFormattableToken (value.GetByteArrayValue (serializationContext));
            }
        /// <summary>
        /// Writes BinaryCode, the byte length, then the bytes unchanged. The 2 covers the token
        /// type and the binary type code set above. An empty array writes only this header.
        /// </summary>
        private unsafe void WriteBinaryFormattableToken (byte[] valueArray)
            {
            CharContentToken charToken;
            charToken.type                              = TokenType.CharContentCode;
            charToken.value.binaryValue.typeCode        = ValueType.BinaryCode;
            int valueLength = valueArray.Length;

            int length = 2 + InsertCount (&charToken.value.binaryValue.byteCount, valueLength);
            WriteBytes ((byte*) &charToken, length);

            if (valueLength > 0)
                m_stream.Write (valueArray, 0, valueLength);
            }

        /// <summary>
        /// Writes ArrayCode, BoolCode and an element count, then one byte per non-null element.
        /// Null elements are dropped, so the count is the non-null count and later elements move
        /// forward.
        /// </summary>
        private unsafe void WriteBoolArrayToken (IECArrayValue arrayValue)
            {
            CharContentToken charToken;
            charToken.type                                  = TokenType.CharContentCode;
            charToken.value.arrayValue.typeCode             = ValueType.ArrayCode;
            charToken.value.arrayValue.elementTypeCode      = ValueType.BoolCode;

            int count = arrayValue.Count;
            
            byte[] valueArray = new byte[count];
            int index   = 0;

            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    valueArray[index++] = (byte) value.IntValue;
                }

            // The 3 covers the token type, the array type code and the element type code. Here
            // index equals the number of non-null elements.
            int length = 3 + InsertCount (&charToken.value.arrayValue.elementCount, index);
            WriteBytes ((byte*) &charToken, length);

            if (index > 0)
                m_stream.Write (valueArray, 0, index);
            }

        /// <summary>
        /// Helper for WriteIntArrayToken. It enumerates the array again, skips nulls and writes
        /// exactly nonNullCount values of the width the caller chose. This relies on the caller's
        /// count matching the non-null elements.
        /// </summary>
        private void WriteByteArray (IECArrayValue arrayValue, int nonNullCount)
            {
            byte[] valueArray = new byte[nonNullCount];
            int index   = 0;

            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    valueArray[index++] = (byte) value.IntValue;
                }

            m_stream.Write (valueArray, 0, nonNullCount);
            }
            
        /// <summary>
        /// Int16 width for WriteIntArrayToken, written as two native-order bytes per element from a
        /// pinned buffer.
        /// </summary>
        private unsafe void WriteInt16Array (IECArrayValue arrayValue, int nonNullCount)
            {
            short[] valueArray = new short[nonNullCount];
            int index = 0;

            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    valueArray[index++] = (short) value.IntValue;
                }

            fixed (short *arrayP = valueArray)
                {
                WriteBytes ((byte*) arrayP, nonNullCount * sizeof (short));
                }
            }

        /// <summary>
        /// Int32 width for WriteIntArrayToken, written as four bytes per element from a pinned
        /// buffer.
        /// </summary>
        private unsafe void WriteInt32Array (IECArrayValue arrayValue, int nonNullCount)
            {
            int[] valueArray = new int[nonNullCount];

            int index = 0;
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    valueArray[index++] = value.IntValue;
                }

            fixed (int *arrayP = valueArray)
                {
                WriteBytes ((byte*) arrayP, nonNullCount * sizeof (int));
                }
            }

        /// <summary>
        /// Int64 width for WriteIntArrayToken; it converts through Convert.ToInt64 because values
        /// in this range may not fit IntValue.
        /// </summary>
        private unsafe void WriteInt64Array (IECArrayValue arrayValue, int nonNullCount)
            {
            long[] valueArray = new long[nonNullCount];

            int index = 0;
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    valueArray[index++] = Convert.ToInt64 (value.NativeValue);
                }

            fixed (long *arrayP = valueArray)
                {
                WriteBytes ((byte*) arrayP, nonNullCount * sizeof (long));
                }
            }

        /// <summary>
        /// Works in two passes. The first finds the minimum, the maximum and the count of the
        /// non-null elements as longs, and the narrowest element type covering that range is
        /// chosen. Examples: {3, 200, 17} gives ByteCode, {-1, 5} gives Int16Code because the byte
        /// form needs non-negative values, {70000} gives Int32Code, and any value beyond int range
        /// gives Int64Code. An empty or all-null array keeps Int32Code with count 0 and no payload.
        /// </summary>
        private unsafe void WriteIntArrayToken (IECArrayValue arrayValue)
            {
            CharContentToken charToken;
            charToken.type              = TokenType.CharContentCode;
            charToken.value.arrayValue.typeCode = ValueType.ArrayCode;

            long minimumValue = long.MaxValue;
            long maximumValue = long.MinValue;
            int count   = 0;
                
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    {
                    long longValue  = Convert.ToInt64 (value.NativeValue);
                    if (longValue < minimumValue)
                        minimumValue    = longValue;
                    if (longValue > maximumValue)
                        maximumValue    = longValue;
                    count++;
                    }
                }

            ValueType minimalType   = ValueType.Int32Code;
            if (count > 0)
                {
                if (minimumValue >= 0 && maximumValue <= 255)
                    minimalType     = ValueType.ByteCode;
                else if (minimumValue >= short.MinValue && maximumValue <= short.MaxValue)
                    minimalType     = ValueType.Int16Code;
                else if (minimumValue >= int.MinValue && maximumValue <= int.MaxValue)
                    minimalType     = ValueType.Int32Code;
                else
                    minimalType     = ValueType.Int64Code;
                }
                            
            charToken.value.arrayValue.elementTypeCode = minimalType;
            int length = 3 + InsertCount (&charToken.value.arrayValue.elementCount, count);
            WriteBytes ((byte*) &charToken, length);

            // The header is already written, so exactly count values of the chosen width follow.
            if (count > 0)
                {
                if (ValueType.ByteCode == minimalType)
                    WriteByteArray (arrayValue, count);
                else if (ValueType.Int16Code == minimalType)
                    WriteInt16Array (arrayValue, count);
                else if (ValueType.Int32Code == minimalType)
                    WriteInt32Array (arrayValue, count);
                else
                    WriteInt64Array (arrayValue, count);
                }
            }
            
        /// <summary>
        /// Writes every non-null element as eight raw bytes. The buffer is sized to the whole
        /// array, but only its first index entries are written.
        /// </summary>
        private unsafe void WriteDoubleArrayToken (IECArrayValue arrayValue)
            {
            CharContentToken charToken;
            charToken.type              = TokenType.CharContentCode;
            charToken.value.arrayValue.typeCode = ValueType.ArrayCode;
            charToken.value.arrayValue.elementTypeCode = ValueType.DoubleCode;
            
            double[] valueArray = new double[arrayValue.Count];
            int index   = 0;

            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    valueArray [index++] = value.DoubleValue;
                }

            int length = 3 + InsertCount (&charToken.value.arrayValue.elementCount, index);
            WriteBytes ((byte*) &charToken, length);

            fixed (double *arrayP = valueArray)
                {
                WriteBytes ((byte*) arrayP, index * sizeof (double));
                }
            }
            
        /// <summary>
        /// String arrays are written as string table indices. A null or empty string gets -1
        /// instead of an index, which matches the gather pass never adding empty strings, and that
        /// -1 forces at least Int16 width. Example: indices {2, -1, 7} have a minimum of -1 and
        /// give Int16Code, whereas {2, 7} would fit ByteCode. Elements whose IsNull is true are
        /// dropped entirely, unlike empty strings, which keep a -1 slot.
        /// </summary>
        private unsafe void WriteStringRefArrayToken (IECArrayValue arrayValue)
            {
            CharContentToken charToken;
            charToken.type              = TokenType.CharContentCode;
            charToken.value.stringArrayValue.typeCode = ValueType.StringArrayCode;

            int[] valueArray    = new int [arrayValue.Count];
            int index           = 0;
            int minimumValue    = int.MaxValue;
            int maximumValue    = int.MinValue;
                
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    {
                    string s        = value.StringValue;
                    int stringIndex = (s != null && 0 < s.Length) ? IndexOfString (s) : -1;

                    if (stringIndex < minimumValue)
                        minimumValue    = stringIndex;
                    if (stringIndex > maximumValue)
                        maximumValue    = stringIndex;

                    valueArray [index++]    = stringIndex;
                    }
                }

            // There is no Int64 case because string indices are ints; anything outside short range
            // stays Int32Code.
            ValueType minimalType   = ValueType.Int32Code;
            if (index > 0)
                {
                if (minimumValue >= 0 && maximumValue <= 255)
                    minimalType     = ValueType.ByteCode;
                else if (minimumValue >= short.MinValue && maximumValue <= short.MaxValue)
                    minimalType     = ValueType.Int16Code;
                else
                    minimalType     = ValueType.Int32Code;
                }
                                
            charToken.value.stringArrayValue.elementTypeCode = minimalType;
            int length = 3 + InsertCount (&charToken.value.stringArrayValue.elementCount, index);
            WriteBytes ((byte*) &charToken, length);

            // The int indices are narrowed into a byte or short buffer before writing, and for
            // Int32Code the int buffer is written as is.
            if (index > 0)
                {
                if (ValueType.ByteCode == minimalType)
                    {
                    byte[] byteValueArray = new byte[index];
                    for (int i=0; i<index; i++)
                        byteValueArray[i] = (byte) valueArray[i];

                    m_stream.Write (byteValueArray, 0, index);
                    }
                else if (ValueType.Int16Code == minimalType)
                    {
                    short[] shortValueArray = new short[index];
                    for (int i=0; i<index; i++)
                        shortValueArray[i] = (short) valueArray[i];
                        
                    fixed (short *arrayP = shortValueArray)
                        {
                        WriteBytes ((byte*) arrayP, index * sizeof (short));
                        }
                    }
                else
                    {
                    fixed (int *arrayP = valueArray)
                        {
                        WriteBytes ((byte*) arrayP, index * sizeof (int));
                        }
                    }
                }
            }

        /// <summary>
        /// Writes each non-null element's Ticks as a long after the header. Header and payload are
        /// both written inside the fixed block that pins the buffer.
        /// </summary>
        private unsafe void WriteDateTimeArrayToken (IECArrayValue arrayValue)
            {
            CharContentToken charToken;
            charToken.type                      = TokenType.CharContentCode;
            charToken.value.arrayValue.typeCode         = ValueType.ArrayCode;
            charToken.value.arrayValue.elementTypeCode  = ValueType.DateTimeCode;
            
            long[] valueArray   = new long[arrayValue.Count];
            int index   = 0;

            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    {
                    valueArray [index++] = ((DateTime) value.NativeValue).Ticks;
                    }
                }

            int length = 3 + InsertCount (&charToken.value.arrayValue.elementCount, index);
            fixed (long* arrayP = valueArray)
                {
                WriteBytes ((byte*) &charToken, length);
                WriteBytes ((byte*) arrayP, index * sizeof (long));
                }
            }

        /// <summary>
        /// Counts the non-null elements first, because the count must precede the data. It then
        /// enumerates again and writes each DPoint3d's raw bytes.
        /// </summary>
        private unsafe void WritePointArrayToken (IECArrayValue arrayValue)
            {
            CharContentToken charToken;
            charToken.type              = TokenType.CharContentCode;
            charToken.value.arrayValue.typeCode         = ValueType.ArrayCode;
            charToken.value.arrayValue.elementTypeCode  = ValueType.PointCode;

            int count = 0;
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    {
                    count++;
                    }
                }

            int length = 3 + InsertCount (&charToken.value.arrayValue.elementCount, count);
            WriteBytes ((byte*) &charToken, length);

            DPoint3d p;
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    {
                    p = (DPoint3d) value.NativeValue;
                    WriteBytes ((byte*) &p, sizeof (DPoint3d));
                    }
                }
            }
            
        /// <summary>
        /// Same two-pass layout as WritePointArrayToken, writing DPoint2d values after Point2dCode.
        /// </summary>
        private unsafe void WritePoint2dArrayToken (IECArrayValue arrayValue)
            {
            CharContentToken charToken;
            charToken.type              = TokenType.CharContentCode;
            charToken.value.arrayValue.typeCode         = ValueType.ArrayCode;
            charToken.value.arrayValue.elementTypeCode  = ValueType.Point2dCode;

            int count = 0;
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    {
                    count++;
                    }
                }

            int length = 3 + InsertCount (&charToken.value.arrayValue.elementCount, count);
            WriteBytes ((byte*) &charToken, length);

            DPoint2d p;
            foreach (IECPropertyValue value in arrayValue)
                {
                if (!value.IsNull)
                    {
                    p = (DPoint2d) value.NativeValue;
                    WriteBytes ((byte*) &p, sizeof (DPoint2d));
                    }
                }
            }
            
        /// <summary>
        /// In the gather pass it adds the element name, prefixed as alias:name when PushNameSpace
        /// returns an alias. In the write pass it emits ContentElementCode with the index of
        /// elementName. The element stays open until the matching ElementEnd.
        /// </summary>
        private unsafe void StartContentElement (string elementName, string nameSpace, string nameSpaceAlias, bool gatherStringsOnly)
            {
            string alias = PushNameSpace (nameSpace, nameSpaceAlias);

            string working = (alias != null) ?
                    string.Format ("{0}:{1}", alias, elementName) : elementName;

            if (gatherStringsOnly)
                AddString (working);
            else
                {
                ContentElementToken elementToken;
                elementToken.type       = TokenType.ContentElementCode;
                int index               = IndexOfString (elementName);
                int length              = 1 + InsertCount (&elementToken.stringTableIndex, index);
                WriteBytes ((byte *) &elementToken, length);
                }
            }

        /// <summary>
        /// An attribute is two tokens: AttributeStartCode with the name's index, then a string
        /// reference with the value's index. A null value is treated as the empty string in both
        /// passes. When endAttributeList is false, more attributes may follow, and the caller must
        /// close the list with WriteEndAttributeList.
        /// </summary>
        protected unsafe void WriteAttribute (string attributeName, string attributeValue, bool gatherStringsOnly, bool endAttributeList)
            {
            if (gatherStringsOnly)
                {
                AddString (attributeName);
                AddString (attributeValue);
                }
            else
                {
                int length, index;
        
                AttributeStartToken attributeStartToken;
                attributeStartToken.type    = TokenType.AttributeStartCode;
                index = IndexOfString (attributeName);
                length = 1 + InsertCount (&attributeStartToken.attrIndex, index);
                WriteBytes ((byte*) &attributeStartToken, length);

                CharContentRefToken contentToken;
                contentToken.type   = TokenType.CharContentRefCode;
                index               = IndexOfString (attributeValue ?? string.Empty);
                length              = 1 + InsertCount (&contentToken.stringIndex, index);
                WriteBytes ((byte *) &contentToken, length);

                if (endAttributeList)
                    WriteEndAttributeList ();
                }
            }
        
        /// <summary>
        /// Single-token marker that ends an attribute list opened by
        /// StartContentElementWithAttributes.
        /// </summary>
        protected unsafe void WriteEndAttributeList ()
            {
            AttributeListEndToken   endOfListToken;
            endOfListToken.type     = TokenType.AttributeListEndCode;
            WriteBytes ((byte*) &endOfListToken, sizeof (AttributeListEndToken));
            }
            
        /// <summary>
        /// Opens an element that carries attributes (ContentElementWithAttrCode) and writes its
        /// first attribute. With endAttributeList false, further WriteAttribute calls can follow
        /// before WriteEndAttributeList. The gather pass adds the same three strings that the write
        /// pass looks up.
        /// </summary>
        protected unsafe void StartContentElementWithAttributes
            (
            string elementName, 
            string nameSpace, 
            string nameSpaceAlias, 
            string attributeName, 
            string attributeValue,
            bool endAttributeList,
            bool gatherStringsOnly
            )
            {
            string alias = PushNameSpace (nameSpace, nameSpaceAlias);

            string working = (alias != null) ? 
                    string.Format ("{0}:{1}", alias, elementName) : elementName;

            if (gatherStringsOnly)
                {
                AddString (working);
                AddString (attributeName);
                AddString (attributeValue);
                return;
                }
            else
                {
                ContentElementWithAttributesToken elementToken;
                elementToken.type           = TokenType.ContentElementWithAttrCode;
                int index                   = IndexOfString (elementName);
                int length                  = 1 + InsertCount (&elementToken.stringTableIndex, index);
                WriteBytes ((byte*) &elementToken, length);
                
                WriteAttribute (attributeName, attributeValue, false, endAttributeList);
                }
            }
            
        /// <summary>
        /// Closes the innermost open element. It does nothing in the gather pass, so the shared
        /// traversal can call it unconditionally.
        /// </summary>
        private unsafe void ElementEnd (bool gatherStringsOnly)
            {
            if (!gatherStringsOnly)
                {
                ElementEndToken elementEndToken;
                elementEndToken.type = TokenType.ElementEndCode;
                WriteBytes ((byte*) &elementEndToken, sizeof (ElementEndToken));
                }
            }
        
        #endregion

        #region Serialization Methods

        /// <summary>
        /// A null value produces no element. Only values whose type is an IECPrimitiveType are
        /// handled, and others emit nothing. The gather pass adds only string values, because other
        /// types are written inline. In the write pass the CLR type selects the encoder. Unlisted
        /// types fall back to the binary formattable interfaces, or else raise
        /// BinaryWriterUnrecognizedTypeException, which can only happen in the write pass since the
        /// gather pass never checks the type.
        /// </summary>
        private void SerializePrimitive (IECPropertyValue propValue, bool gatherStringTableOnly, IExtendedParameters serializationContext)
            {
            if (propValue.IsNull) return;

            IECPrimitiveType primtiveType = propValue.Type as IECPrimitiveType;

            if (null != primtiveType)
                {
                Type nativeType = primtiveType.NativeCLRType;

                StartContentElement (propValue.Property.Name, null, null, gatherStringTableOnly);

                if (gatherStringTableOnly)
                    {
                    if (nativeType == typeof (string))
                        AddString (propValue.StringValue);
                    }
                else
                    {
                    if (nativeType == typeof (bool))
                        WriteBoolToken ((bool) propValue.NativeValue);
                    else if (nativeType == typeof (int))
                        WriteInt32Token (propValue.IntValue);
                    else if (nativeType == typeof (long))
                        WriteInt64Token ((long) propValue.NativeValue);
                    else if (nativeType == typeof (double))
                        WriteDoubleToken (propValue.DoubleValue);
                    else if (nativeType == typeof (string))
                        WriteStringRefToken (propValue.StringValue);
                    else if (nativeType == typeof (DateTime))
                        WriteDateTimeToken ((DateTime)propValue.NativeValue);
                    else if (nativeType == typeof (DPoint3d))
                        WritePointToken ((DPoint3d) propValue.NativeValue);
                    else if (nativeType == typeof (DPoint2d))
                        WritePoint2dToken ((DPoint2d) propValue.NativeValue);
                    else if (nativeType == typeof (byte[]))
                        WriteBinaryFormattableToken ((byte[]) propValue.NativeValue);
                    else
                        {
                        // Fallback order: plain IECBinaryFormattableValue is tried first, then the
                        // variant that takes serializationContext.
                        IECBinaryFormattableValue fmttableValue = propValue as IECBinaryFormattableValue;
                        if (null != fmttableValue)
                            WriteBinaryFormattableToken (fmttableValue);
                        else
                            {
                            IECBinaryFormattableValueWithContext fmttableValueWithContext = propValue as IECBinaryFormattableValueWithContext;
                            if (null != fmttableValueWithContext)
                                WriteBinaryFormattableToken (fmttableValueWithContext, serializationContext);
                            else
                                throw ThrowingPolicy.Apply (new BinaryWriterUnrecognizedTypeException ("The type of Property \"" + propValue.Property.Name + "\" (" + nativeType.FullName + ") is not recognized by ECBinaryWriter and does not implement IECBinaryFormattableValue.") );
                            }
                        }
                    }
                // Closes the property's element whichever encoder ran.
                ElementEnd (gatherStringTableOnly);
                }
            }

        /// <summary>
        /// The gather pass collects the non-empty strings of string and geometry element arrays,
        /// the only element types written as string references. The write pass dispatches on the
        /// element's CLR type, and int and long share the range-narrowing encoder. An unlisted
        /// element type writes no content, leaving the enclosing element empty.
        /// </summary>
        private void SerializePrimitiveArray (IECArrayValue arrayValue, bool gatherStringTableOnly)
            {
            IECArrayType arrayType = (IECArrayType) arrayValue.Type;
            
            IECPrimitiveType typeInfo = arrayType.ElementType as IECPrimitiveType;
            if (null != typeInfo)
                {
                Type nativeType = typeInfo.NativeCLRType;
                if (gatherStringTableOnly)
                    {
                    if (nativeType == typeof (string) || ECGeometryType.TypeInheritsFromIGeometry (nativeType))
                        {
                        string value;

                        foreach (IECPropertyValue arrayElement in arrayValue)
                            {
                            if (!arrayElement.IsNull)
                                {
                                value = arrayElement.StringValue;
                                if (null != value && 0 < value.Length)
                                    AddString (value);
                                }
                            }
                        }
                    }
                else
                    {
                    if (nativeType == typeof (bool))
                        WriteBoolArrayToken (arrayValue);
                    else if (nativeType == typeof (int) || nativeType == typeof (long))
                        WriteIntArrayToken (arrayValue);
                    else if (nativeType == typeof (double))
                        WriteDoubleArrayToken (arrayValue);
                    else if (nativeType == typeof (string) || ECGeometryType.TypeInheritsFromIGeometry (nativeType))
                        WriteStringRefArrayToken (arrayValue);
                    else if (nativeType == typeof (DateTime))
                        WriteDateTimeArrayToken (arrayValue);
                    else if (nativeType == typeof (DPoint3d))
                        WritePointArrayToken (arrayValue);
                    else if (nativeType == typeof (DPoint2d))
                        WritePoint2dArrayToken (arrayValue);
                    }
                }
            }
            
        /// <summary>
        /// Searches depth-first and stops at the first non-null primitive. A struct or array whose
        /// leaves are all null counts as empty. A value that is neither primitive nor a container
        /// also counts as empty.
        /// </summary>
        private bool HasNonNullContent (IECPropertyValue propertyValue)
            {
            // a primitive has content when it is not null.
            if (propertyValue.IsPrimitive)
                return !propertyValue.IsNull;

            // if its a container we need to check each sub-member.
            IECValueContainer container = propertyValue as IECValueContainer;
            if (null != container)
                {
                foreach (IECPropertyValue child in container)
                    {
                    if (HasNonNullContent (child))
                        return true;
                    }
                }

            return false;
            }
                
        /// <summary>
        /// Walks every property value in order, skipping those without content so no empty element
        /// is written. A primitive becomes one element. A struct becomes an element named by the
        /// property that wraps a recursive call. An array becomes an element named by the property,
        /// holding either one primitive array token or one element per struct named by that
        /// struct's type name. Both passes take this same path, which keeps the gathered strings in
        /// step with the write-pass lookups.
        /// </summary>
        private void SerializeValueContainer (IECValueContainer valueContainer, bool gatherStringTableOnly, IExtendedParameters serializationContext)
            {
            // A null container throws ArgumentError rather than writing nothing.
            if (valueContainer == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "valueContainer");

            // enumerate over every Property; Properties without content are skipped.
            foreach (IECPropertyValue propertyValue in valueContainer)
                {
                if (!HasNonNullContent (propertyValue))
                    continue;

                if (propertyValue.IsPrimitive)
                    SerializePrimitive (propertyValue, gatherStringTableOnly, serializationContext);
                else if (propertyValue.IsStruct)
                    {
                    StartContentElement (propertyValue.Property.Name, null, null, gatherStringTableOnly);
                    SerializeValueContainer (propertyValue.ContainedValues, gatherStringTableOnly, serializationContext);
                    ElementEnd (gatherStringTableOnly);
                    }
                else if (propertyValue is IECArrayValue)
                    {
                    StartContentElement (propertyValue.Property.Name, null, null, gatherStringTableOnly);
                    IECValueContainer array = propertyValue.ContainedValues;

                    IECArrayType arrayTypeInfo  = (IECArrayType)((IECArrayValue)propertyValue).Type;
                    // Element types that are neither primitive nor class leave the array's element
                    // empty.
                    if (arrayTypeInfo.ElementType is IECPrimitiveType)
                        {
                        // instance of array that has primitive types
                        SerializePrimitiveArray ((IECArrayValue)propertyValue, gatherStringTableOnly);
                        }
                    else if (arrayTypeInfo.ElementType is IECClass)
                        {
                        // instance of array that has struct types.
                        
                        foreach (IECPropertyValue structValue in array)
                            {
                            StartContentElement (structValue.Type.Name, null, null, gatherStringTableOnly);
                            SerializeValueContainer (structValue.ContainedValues, gatherStringTableOnly, serializationContext);
                            ElementEnd (gatherStringTableOnly);
                            }
                        }
                    ElementEnd (gatherStringTableOnly);
                    }
                }
            }

        /// <summary>
        /// Returns m_defaultNameSpaceAlias only when nameSpace equals m_defaultNameSpace. A null or
        /// different namespace returns null, so the element name stays unprefixed.
        /// </summary>
        private string PushNameSpace (string nameSpace, string nameSpaceAlias)
            {
            if (nameSpace != null && nameSpace.Equals (m_defaultNameSpace))
                return m_defaultNameSpaceAlias;

            return null;
            }
            
        /// <summary>
        /// Writes one instance as an element named by its class. Its attributes are instanceId and
        /// xmlns (the schema's full name), plus source and target class and id for relationship
        /// instances. The attribute list is closed once after all attributes, then the properties
        /// follow, then the element end. Derived code calls this once per pass with the same
        /// instance.
        /// </summary>
        protected void SerializeInstanceBody (IECInstance instance, bool gatherStringsOnly, IExtendedParameters serializationContext)
            {
            IECClass ecClass = instance.ClassDefinition;
            IECSchema schema = ecClass.Schema;

            StartContentElementWithAttributes (ecClass.Name, schema.Name, null, "instanceId", instance.InstanceId, false, gatherStringsOnly);
            WriteAttribute ("xmlns", schema.FullName, gatherStringsOnly, false);
            
            IECRelationshipInstance relInstance = instance as IECRelationshipInstance;
            if (null != relInstance)
                {
                // These checks run in the gather pass as well as the write pass, so a relationship
                // missing either end's InstanceId throws in whichever pass runs first.
                if (null == relInstance.Source.InstanceId || 0 == relInstance.Source.InstanceId.Length)
                    throw new ECObjectsException (ECObjects.GetLocalizedString ("FailedRelInstanceSerializationNoSourceConstraintID"));

                if (null == relInstance.Target.InstanceId || 0 == relInstance.Target.InstanceId.Length)
                    throw new ECObjectsException (ECObjects.GetLocalizedString ("FailedRelInstanceSerializationNoTargetConstraintID"));
                    
                // The class name is bare when the end's class shares the relationship's schema.
                // Otherwise it is prefixed with the formatted full schema name and a colon.
                string className = relInstance.Source.ClassDefinition.Name;
                if (relInstance.Source.ClassDefinition.Schema != relInstance.ClassDefinition.Schema)
                    className = ECObjects.FormatFullSchemaName (relInstance.Source.ClassDefinition.Schema) + ":" + className;
                
                WriteAttribute ("sourceClass", className, gatherStringsOnly, false);
                WriteAttribute ("sourceInstanceID", relInstance.Source.InstanceId, gatherStringsOnly, false);

                className = relInstance.Target.ClassDefinition.Name;
                if (relInstance.Target.ClassDefinition.Schema != relInstance.ClassDefinition.Schema)
                    className = ECObjects.FormatFullSchemaName (relInstance.Target.ClassDefinition.Schema) + ":" + className;
                
                WriteAttribute ("targetClass", className, gatherStringsOnly, false);
                WriteAttribute ("targetInstanceID", relInstance.Target.InstanceId, gatherStringsOnly, false);
                }
                
            // Closes the attribute list that StartContentElementWithAttributes left open by
            // passing endAttributeList false.
            if (!gatherStringsOnly)
                WriteEndAttributeList ();
                
            // The instance itself serves as the container of its property values.
            SerializeValueContainer (instance, gatherStringsOnly, serializationContext);
            ElementEnd (gatherStringsOnly);
            }
        #endregion
        
        /// <summary>
        /// Assigns nothing, so m_stream and m_stringTable stay null until derived code sets them,
        /// and any write or string lookup before that fails.
        /// </summary>
        public ECBinaryWriter ()
            { }
        }
    }
