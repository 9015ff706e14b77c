/*
 * Keeps an instance's property values in one byte array laid out by its ClassLayout, and reads,
 * writes, nulls and resizes them in place. Reads find a value's offset and size with
 * GetValueLocation, then Decode it. Writes Encode the value, then copy it over a fixed-size slot
 * or Splice it into the variable data, which resizes the buffer when needed and calls
 * ShiftValueData with the byte shift. A variable-size array element is changed by reading every
 * element with ReadArrayElements, replacing one and writing the whole array again with BuildArray.
 * Struct array entries hold integer ids that key member instances in SupportingInstances.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Bentley.ECObjects.Schema;
using Bentley.GeometryNET;

namespace Bentley.ECObjects.Instance
    {
    // Buffer layout (offsets as the ClassLayout gives them):
    //   [0] size of the fixed section, [4] flags (bit 0: strings are UTF-8, else UTF-16),
    //   [8..] null-flag words, one bit per property (a set bit means null),
    //   then the fixed-size values inline, then one 4-byte slot per variable-size property holding
    //   the offset of its data, and a last slot holding the end of the variable data.
    // A variable-size value runs from its slot's offset to the next slot's offset. An array holds
    // [count (not for fixed-count arrays)][null-flag words][elements: inline when fixed-size, else
    // 4-byte offsets from the array start][the variable-size element data].
    public partial class ECDMemoryBuffer
        {
        /// <summary>
        /// Builds a fresh buffer in which every non-struct property is null: fixed-size values are
        /// zero bytes with their null bit set, and each variable-size property gets an empty range
        /// or, for a fixed-count array, a prebuilt array of null elements.
        /// </summary>
        private void InitializeMemory (ClassLayout classLayout, ref byte[] data, IECClass ecClass)
            {
            uint fixedSize = classLayout.GetSizeOfFixedSection ();
            byte[] fixedSection = new byte[fixedSize];
            List<byte> variableData = new List<byte> ();
            // The size word goes at offset 0 only when the fixed section has room for it.
            if (fixedSize >= 4)
                WriteUInt (fixedSection, 0, fixedSize);

            for (uint index = 0; index < classLayout.GetPropertyCount (); index++)
                {
                PropertyLayout layout = null;
                classLayout.GetPropertyLayoutByIndex (ref layout, index);
                // Struct properties get no null bit and no data here.
                if (layout.m_typeDescriptor.IsStruct ())
                    continue;

                // Sets the property's single null bit, located as in GetNullFlagLocation.
                fixedSection[layout.m_nullflagsOffset + BitByte (layout.m_nullflagsBitmask)] |= BitMask (layout.m_nullflagsBitmask);
                if (layout.IsFixedSized)
                    {
                    // a fixed-count array kept inline starts with its element null flags, all null
                    if (layout.IsArray)
                        for (uint word = 0; word < SizeCalculator.GetNullflagBitmapSizeInElements (layout.m_modifierData); word++)
                            WriteUInt (fixedSection, layout.m_offset + 4 * word, 0xffffffff);
                    // Fixed-size values stay zero and need no variable data.
                    continue;
                    }

                // Start of this property's data: the fixed section size plus the variable bytes
                // built so far, e.g. 40 + 0 = 40 for the first one.
                WriteUInt (fixedSection, layout.m_offset, fixedSize + (uint)variableData.Count);
                // A fixed-count array kept in the variable section is built with m_modifierData
                // null entries, so BuildArray sets a null bit for each element.
                if (layout.IsArray && !HasCountField (layout))
                    variableData.AddRange (BuildArray (layout, new byte[layout.m_modifierData][]));
                // The end of this property's data, which is also the start offset in the next
                // property's slot; the next iteration writes the same value there.
                WriteUInt (fixedSection, layout.m_offset + 4, fixedSize + (uint)variableData.Count);
                }

            // 128 spare bytes follow the used data, so Splice can grow values without reallocating
            // until that room is used up.
            data = new byte[fixedSize + variableData.Count + 128];
            Array.Copy (fixedSection, data, fixedSize);
            variableData.CopyTo (data, (int)fixedSize);
            }

        #region values

        /// <summary>
        /// A null value returns Success with valObj null; an index past the array's count returns
        /// IndexOutOfRange, also with valObj null.
        /// </summary>
        internal ECOStatus GetPrimitiveValueFromMemory (out object valObj, PropertyLayout propertyLayout, bool useIndex, uint index)
            {
            valObj = null;
            uint offset, size;
            ECOStatus status = GetValueLocation (propertyLayout, useIndex, index, out offset, out size);
            if (ECOStatus.Success != status || IsPropertyValueNull (propertyLayout, useIndex, index))
                return status;

            // Struct array entries decode as the Integer id of their member instance.
            valObj = Decode (GetStoredType (propertyLayout), offset, size);
            return ECOStatus.Success;
            }

        /// <summary>
        /// A null object sets the value null; for a variable-size non-array value that also drops
        /// its bytes.
        /// </summary>
        internal unsafe ECOStatus SetPrimitiveValueToMemory (object valObj, PropertyLayout propertyLayout, bool useIndex, uint index)
            {
            if (null == valObj)
                return SetPropertyValueNull (propertyLayout, useIndex, index, true);

            PrimitiveType type = GetStoredType (propertyLayout);
            // IGeometry values are checked as byte arrays, since Encode stores them through its
            // byte-array branch.
            if (!ValueIsOfType (valObj, PrimitiveType.IGeometry == type ? PrimitiveType.Binary : type))
                return ECOStatus.DataTypeMismatch;

            // Encode always writes strings as UTF-16 with a two-byte terminator.
            byte[] bytes = Encode (type, valObj);
            fixed (byte* pBytes = bytes)
                return SetPrimitiveValueToMemory (pBytes, (uint)bytes.Length, propertyLayout, useIndex, index);
            }

        /// <summary>
        /// Copies the size bytes from data into a managed array, which the Array.Copy and Splice
        /// calls below take.
        /// </summary>
        internal unsafe ECOStatus SetPrimitiveValueToMemory (byte* data, uint size, PropertyLayout propertyLayout, bool useIndex, uint index)
            {
            byte[] bytes = new byte[size];
            for (uint i = 0; i < size; i++)
                bytes[i] = data[i];

            uint offset, oldSize;
            ECOStatus status = GetValueLocation (propertyLayout, useIndex, index, out offset, out oldSize);
            if (ECOStatus.Success != status)
                return status;

            // A fixed-size slot only accepts exactly its size, e.g. 4 bytes for an 8-byte Long
            // slot fail with DataTypeMismatch; a whole variable-size value is replaced by Splice
            // over its old range.
            if (IsFixedSizeValue (propertyLayout, useIndex))
                {
                if (size != oldSize)
                    return ECOStatus.DataTypeMismatch;
                Array.Copy (bytes, 0, m_data, offset, size);
                }
            else if (!useIndex)
                Splice (propertyLayout, 0, oldSize, bytes);
            else
                {
                // a variable-size array element: the array is written again with the new element
                byte[][] elements = ReadArrayElements (propertyLayout);
                // GetValueLocation already rejected an index past the count, so this entry exists.
                elements[index] = bytes;
                // Replaces all of the array's data with the rebuilt array.
                Splice (propertyLayout, 0, GetPropertyValueSize (propertyLayout), BuildArray (propertyLayout, elements));
                }
            // Only runs after a successful store; for a whole array SetNullFlag changes nothing.
            return SetNullFlag (propertyLayout, useIndex, index, false);
            }

        /// <summary>
        /// A whole array counts as null only when it has no entries, so a fixed-count array with
        /// m_modifierData above zero is never null; an element index past the count is reported
        /// null.
        /// </summary>
        internal bool IsPropertyValueNull (PropertyLayout propertyLayout, bool useIndex, uint index)
            {
            if (propertyLayout.IsArray && !useIndex)
                return 0 == GetAllocatedArrayCount (propertyLayout);

            uint byteOffset;
            byte mask;
            if (!GetNullFlagLocation (propertyLayout, useIndex, index, out byteOffset, out mask))
                return true;
            return 0 != (m_data[byteOffset] & mask);
            }

        /// <summary>
        /// Only a variable-size, non-array value loses its bytes when nulled; fixed-size values and
        /// arrays keep theirs and only the flag changes.
        /// </summary>
        internal ECOStatus SetPropertyValueNull (PropertyLayout propertyLayout, bool useIndex, uint index, bool isNull)
            {
            if (isNull && !useIndex && !propertyLayout.IsFixedSized && !propertyLayout.IsArray)
                Splice (propertyLayout, 0, GetPropertyValueSize (propertyLayout), new byte[0]);
            return SetNullFlag (propertyLayout, useIndex, index, isNull);
            }

        /// <summary>
        /// Offset of the value from the start of the buffer.
        /// </summary>
        internal uint GetOffsetOfPropertyValue (PropertyLayout propertyLayout, bool useIndex, uint index)
            {
            // The status is not checked, so an element index past the count gives offset 0.
            uint offset, size;
            GetValueLocation (propertyLayout, useIndex, index, out offset, out size);
            return offset;
            }

        /// <summary>
        /// Number of bytes the property's value takes (for an array, all of its data).
        /// </summary>
        internal uint GetPropertyValueSize (PropertyLayout propertyLayout)
            {
            // A fixed-size property takes its fixed-section size.
            if (propertyLayout.IsFixedSized)
                return propertyLayout.GetSizeInFixedSection ();
            // A variable-size property's size is its next slot's offset minus its own, e.g. 86 -
            // 60 = 26 bytes.
            return ReadUInt (m_data, propertyLayout.m_offset + 4) - ReadUInt (m_data, propertyLayout.m_offset);
            }

        /// <summary>
        /// Number of entries of the array property (for a fixed-count array, that count).
        /// </summary>
        internal uint GetAllocatedArrayCount (PropertyLayout propertyLayout)
            {
            // Fixed-count arrays store no count word; the count is m_modifierData.
            if (!HasCountField (propertyLayout))
                return propertyLayout.m_modifierData;
            // An empty data range means no entries; otherwise the count is the first word of the
            // array data.
            return 0 == GetPropertyValueSize (propertyLayout) ? 0 : ReadUInt (m_data, GetArrayOffset (propertyLayout));
            }

        #endregion

        #region IECDValueContainer setters

        /// <summary>
        /// Every typed setter goes through SetValue; a negative ArrayIndex means a value that is
        /// not an array element.
        /// </summary>
        public virtual ECOStatus SetIntegerValue (ECDValue propertyValue, int value)             { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetLongValue (ECDValue propertyValue, long value)               { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetDoubleValue (ECDValue propertyValue, double value)           { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetBooleanValue (ECDValue propertyValue, bool value)            { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetDateTimeValue (ECDValue propertyValue, DateTime value)       { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetPoint2DValue (ECDValue propertyValue, DPoint2d value)        { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetPoint3DValue (ECDValue propertyValue, DPoint3d value)        { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetStringValue (ECDValue propertyValue, string value)           { return SetValue (propertyValue, value); }
        public virtual ECOStatus SetBinaryValue (ECDValue propertyValue, byte[] value)           { return SetValue (propertyValue, value); }

        private ECOStatus SetValue (ECDValue propertyValue, object value)
            {
            // For a negative ArrayIndex the cast to uint gives a large number, but useIndex is
            // false so it is never read.
            ECOStatus status = SetPrimitiveValueToMemory (value, propertyValue.Layout, propertyValue.ArrayIndex >= 0, (uint)propertyValue.ArrayIndex);
            // The loaded flag is only set when the store succeeded.
            if (ECOStatus.Success == status)
                SetIsLoadedFlag (propertyValue.Layout);
            return status;
            }

        #endregion

        #region arrays

        /// <summary>
        /// Stores the member instance under a new id in the struct array entry.
        /// </summary>
        internal ECOStatus SetStructArrayValueToMemory (StandaloneECDInstance memberInstance, PropertyLayout propertyLayout, uint index)
            {
            // A previous member id in this entry is dropped from SupportingInstances before the
            // entry is replaced.
            object oldId;
            if (ECOStatus.Success == GetPrimitiveValueFromMemory (out oldId, propertyLayout, true, index) && null != oldId)
                SupportingInstances.Remove ((uint)(int)oldId);
            // A null member leaves the entry null after the old member has been dropped.
            if (null == memberInstance)
                return SetPropertyValueNull (propertyLayout, true, index, true);

            // Ids come from an incrementing counter and are not reused within this buffer, e.g.
            // after id 5 the next member gets 6.
            uint id = ++m_structValueId;
            SupportingInstances[id] = memberInstance;
            // The id is stored as Integer, which GetStoredType gives struct arrays, so Encode
            // writes the 4 bytes each element slot holds.
            return SetPrimitiveValueToMemory ((int)id, propertyLayout, true, index);
            }

        /// <summary>
        /// Takes the entries out of the array; the entries after them move down.
        /// </summary>
        internal ECOStatus RemoveArrayElementsFromMemory (PropertyLayout propertyLayout, uint removeIndex, uint removeCount)
            {
            // The count is read before the check below, but is only used for counted arrays.
            uint count = GetAllocatedArrayCount (propertyLayout);
            // Fixed-count arrays have no count word and cannot shrink.
            if (!HasCountField (propertyLayout))
                return ECOStatus.UnableToResizeFixedSizedArray;
            // e.g. with 5 entries, removing 3 from index 3 needs 6 > 5 and fails with
            // IndexOutOfRange.
            if (removeIndex + removeCount > count)
                return ECOStatus.IndexOutOfRange;

            // The array is read, shortened and rebuilt; removing every entry gives zero bytes,
            // which reads back as count 0.
            byte[][] elements = ReadArrayElements (propertyLayout);
            List<byte[]> kept = new List<byte[]> (elements);
            kept.RemoveRange ((int)removeIndex, (int)removeCount);
            Splice (propertyLayout, 0, GetPropertyValueSize (propertyLayout), BuildArray (propertyLayout, kept.ToArray ()));
            return ECOStatus.Success;
            }

        /// <summary>Offset of the array's data from the start of the buffer.</summary>
        internal uint GetArrayOffset (PropertyLayout propertyLayout)
            {
            // An inline array starts at its own m_offset in the fixed section; otherwise its slot
            // holds the start.
            return propertyLayout.IsFixedSized ? propertyLayout.m_offset : ReadUInt (m_data, propertyLayout.m_offset);
            }

        /// <summary>Adds zero bytes at the end of the property's data, moving the data of the properties after it.</summary>
        internal void GrowPropertyData (PropertyLayout propertyLayout, uint byteCount)
            {
            // Inserting at the current size with nothing removed appends byteCount zero bytes.
            Splice (propertyLayout, GetPropertyValueSize (propertyLayout), 0, new byte[byteCount]);
            }

        private static bool HasCountField (PropertyLayout propertyLayout)
            {
            // Arrays flagged IS_FIXED_SIZE_ARRAY store no count word.
            return 0 == (propertyLayout.m_typeFlags & PropertyLayout.PropertyLayoutTypeFlags.IS_FIXED_SIZE_ARRAY);
            }

        private static bool HasFixedSizeElements (PropertyLayout propertyLayout)
            {
            // Struct array elements are 4-byte ids; primitive types that SizeCalculator sizes as 0
            // are variable-size.
            return propertyLayout.m_typeDescriptor.IsStructArray () || IsFixedSizeType (propertyLayout.m_typeDescriptor.GetPrimitiveType ());
            }

        /// <summary>Each element's bytes, null for a null element.</summary>
        private byte[][] ReadArrayElements (PropertyLayout propertyLayout)
            {
            // Entries left null here are null elements.
            byte[][] elements = new byte[GetAllocatedArrayCount (propertyLayout)][];
            for (uint i = 0; i < elements.Length; i++)
                {
                uint offset, size;
                // Null elements and elements whose location fails stay null.
                if (!IsPropertyValueNull (propertyLayout, true, i) && ECOStatus.Success == GetValueLocation (propertyLayout, true, i, out offset, out size))
                    {
                    elements[i] = new byte[size];
                    Array.Copy (m_data, offset, elements[i], 0, size);
                    }
                }
            return elements;
            }

        /// <summary>The array's data for the given elements (a null entry is a null element).</summary>
        private static byte[] BuildArray (PropertyLayout propertyLayout, byte[][] elements)
            {
            // An empty counted array is zero bytes, which GetAllocatedArrayCount reads as count 0.
            uint count = (uint)elements.Length;
            if (0 == count && HasCountField (propertyLayout))
                return new byte[0];

            bool fixedSize = HasFixedSizeElements (propertyLayout);
            uint elementSize = propertyLayout.m_typeDescriptor.IsStructArray () ? 4 : SizeCalculator.GetPrimitiveDataTypeSizeInBytes (propertyLayout.m_typeDescriptor.GetPrimitiveType ());
            // Header: the count word when the array is counted, then the null-flag words for count
            // entries.
            uint header = (HasCountField (propertyLayout) ? 4u : 0u) + 4 * SizeCalculator.GetNullflagBitmapSizeInElements (count);
            // The header and element slots are zero-filled up front; variable element data is
            // appended after them.
            List<byte> data = new List<byte> (new byte[header + count * (fixedSize ? elementSize : 4)]);
            if (HasCountField (propertyLayout))
                WriteUInt (data, 0, count);

            // Null-flag words follow the count word directly.
            uint flagsOffset = HasCountField (propertyLayout) ? 4u : 0u;
            for (uint i = 0; i < count; i++)
                {
                if (null == elements[i])
                    data[(int)(flagsOffset + (i >> 3))] |= (byte)(1 << (int)(i & 7));
                // Where element i's value or offset entry goes.
                uint slot = header + i * (fixedSize ? elementSize : 4);
                if (fixedSize)
                    {
                    // A null fixed-size element keeps zero bytes in its slot.
                    if (null != elements[i])
                        for (int b = 0; b < elementSize; b++)
                            data[(int)slot + b] = elements[i][b];
                    }
                else
                    {
                    // Each offset is from the array start and equals the bytes built so far; a
                    // null element adds no bytes, so its size, the gap to the next offset, is 0.
                    WriteUInt (data, slot, (uint)data.Count);
                    if (null != elements[i])
                        data.AddRange (elements[i]);
                    }
                }
            // e.g. a counted array of 3 strings whose null flags take one word has an 8-byte
            // header and a 12-byte offset table, so its first string starts at 20.
            return data.ToArray ();
            }

        #endregion

        #region helpers

        /// <summary>
        /// Where the value (or array element) is and how many bytes it takes.
        /// </summary>
        private ECOStatus GetValueLocation (PropertyLayout propertyLayout, bool useIndex, uint index, out uint offset, out uint size)
            {
            // A value that is not an array element lies at m_offset when fixed-size, else where
            // its slot points, with the matching size.
            offset = size = 0;
            if (!useIndex || !propertyLayout.IsArray)
                {
                offset = propertyLayout.IsFixedSized ? propertyLayout.m_offset : ReadUInt (m_data, propertyLayout.m_offset);
                size = propertyLayout.IsFixedSized ? SizeCalculator.GetPrimitiveDataTypeSizeInBytes (propertyLayout.m_typeDescriptor.GetPrimitiveType ()) : GetPropertyValueSize (propertyLayout);
                return ECOStatus.Success;
                }

            // Any element index at or past the count fails.
            uint count = GetAllocatedArrayCount (propertyLayout);
            if (index >= count)
                return ECOStatus.IndexOutOfRange;

            uint arrayOffset = GetArrayOffset (propertyLayout);
            if (HasFixedSizeElements (propertyLayout))
                {
                // Fixed-size elements sit in equal slots placed by GetOffsetOfArrayIndex.
                offset = GetOffsetOfArrayIndex (arrayOffset, propertyLayout, index);
                size = propertyLayout.m_typeDescriptor.IsStructArray () ? 4 : SizeCalculator.GetPrimitiveDataTypeSizeInBytes (propertyLayout.m_typeDescriptor.GetPrimitiveType ());
                return ECOStatus.Success;
                }

            // variable-size elements: a table of offsets from the array start, after the header
            uint table = arrayOffset + (HasCountField (propertyLayout) ? 4u : 0u) + 4 * SizeCalculator.GetNullflagBitmapSizeInElements (count);
            // Each element's start is an offset from the array start.
            uint start = ReadUInt (m_data, table + 4 * index);
            // The last element runs to the end of the property's data, e.g. table offsets 16 and
            // 22 with 30 bytes of data give sizes 6 and 8.
            uint end = index + 1 < count ? ReadUInt (m_data, table + 4 * (index + 1)) : GetPropertyValueSize (propertyLayout);
            offset = arrayOffset + start;
            size = end - start;
            return ECOStatus.Success;
            }

        private bool IsFixedSizeValue (PropertyLayout propertyLayout, bool useIndex)
            {
            // An array element's fixedness comes from its element type, anything else from the
            // property.
            return useIndex && propertyLayout.IsArray ? HasFixedSizeElements (propertyLayout) : propertyLayout.IsFixedSized;
            }

        private bool GetNullFlagLocation (PropertyLayout propertyLayout, bool useIndex, uint index, out uint byteOffset, out byte mask)
            {
            if (!useIndex || !propertyLayout.IsArray)
                {
                // The property's single bit in the null-flag words, e.g. bitmask 0x400 gives byte
                // 1, mask 0x04.
                byteOffset = propertyLayout.m_nullflagsOffset + BitByte (propertyLayout.m_nullflagsBitmask);
                mask = BitMask (propertyLayout.m_nullflagsBitmask);
                return true;
                }

            // Element null bits follow the count word in the array header, as BuildArray writes
            // them.
            byteOffset = GetArrayOffset (propertyLayout) + (HasCountField (propertyLayout) ? 4u : 0u) + (index >> 3);
            mask = (byte)(1 << (int)(index & 7));
            // The location is computed even past the count, but reported as invalid there.
            return index < GetAllocatedArrayCount (propertyLayout);
            }

        private ECOStatus SetNullFlag (PropertyLayout propertyLayout, bool useIndex, uint index, bool isNull)
            {
            // A whole array has no null bit of its own.
            if (propertyLayout.IsArray && !useIndex)
                return ECOStatus.Success;

            uint byteOffset;
            byte mask;
            if (!GetNullFlagLocation (propertyLayout, useIndex, index, out byteOffset, out mask))
                return ECOStatus.IndexOutOfRange;
            if (isNull)
                m_data[byteOffset] |= mask;
            else
                m_data[byteOffset] &= (byte)~mask;
            return ECOStatus.Success;
            }

        /// <summary>
        /// Replaces removeCount bytes at position in the data of a variable-size property by the given
        /// bytes, moving the rest of its data and the data of the properties after it.
        /// </summary>
        private unsafe void Splice (PropertyLayout propertyLayout, uint position, uint removeCount, byte[] insert)
            {
            // Start of this property's data, read from its slot.
            uint start = ReadUInt (m_data, propertyLayout.m_offset);
            // First byte after the removed range.
            uint tail = start + position + removeCount;
            // Bytes of this property after the removed range, which move with the insert.
            uint tailLength = start + GetPropertyValueSize (propertyLayout) - tail;
            // Positive when the property grows, negative when it shrinks.
            int shiftBy = insert.Length - (int)removeCount;

            if (shiftBy > 0)
                {
                // The fixed section's last slot holds the end of all variable data.
                uint used = ReadUInt (m_data, m_owningInstance.GetClassLayout ().GetSizeOfFixedSection () - 4);
                // The buffer grows with 128 spare bytes only when the used data plus the growth
                // exceed its length.
                if (used + shiftBy > m_data.Length)
                    Array.Resize (ref m_data, (int)used + shiftBy + 128);
                // When growing, ShiftValueData is called before this property's tail moves into
                // the room after it; when shrinking, after the tail has moved back.
                fixed (byte* data = m_data)
                    ShiftValueData (data, (uint)m_data.Length, propertyLayout, shiftBy);
                }

            // Array.Copy handles overlapping ranges within one array as if through a temporary
            // copy.
            Array.Copy (m_data, tail, m_data, tail + shiftBy, tailLength);
            Array.Copy (insert, 0, m_data, start + position, insert.Length);

            if (shiftBy < 0)
                fixed (byte* data = m_data)
                    ShiftValueData (data, (uint)m_data.Length, propertyLayout, shiftBy);
            }

        /// <summary>The kind of value stored: struct array entries hold the integer id of their member instance.</summary>
        private static PrimitiveType GetStoredType (PropertyLayout propertyLayout)
            {
            // Struct array entries are stored as Integer ids.
            return propertyLayout.m_typeDescriptor.IsStructArray () ? PrimitiveType.Integer : propertyLayout.m_typeDescriptor.GetPrimitiveType ();
            }

        private static bool IsFixedSizeType (PrimitiveType type)
            {
            // A size of 0 from SizeCalculator marks a variable-size type.
            return 0 != SizeCalculator.GetPrimitiveDataTypeSizeInBytes (type);
            }

        private object Decode (PrimitiveType type, uint offset, uint size)
            {
            switch (type)
                {
                // Numbers are read in BitConverter's platform byte order, as Encode writes them.
                case PrimitiveType.Integer:  return BitConverter.ToInt32 (m_data, (int)offset);
                case PrimitiveType.Long:     return BitConverter.ToInt64 (m_data, (int)offset);
                case PrimitiveType.Double:   return BitConverter.ToDouble (m_data, (int)offset);
                case PrimitiveType.Boolean:  return 0 != m_data[offset];
                case PrimitiveType.DateTime: return DateTime.FromBinary (BitConverter.ToInt64 (m_data, (int)offset));
                // Points are consecutive 8-byte doubles: X, Y and, for 3D, Z.
                case PrimitiveType.Point2D:  return new DPoint2d (BitConverter.ToDouble (m_data, (int)offset), BitConverter.ToDouble (m_data, (int)offset + 8));
                case PrimitiveType.Point3D:  return new DPoint3d (BitConverter.ToDouble (m_data, (int)offset), BitConverter.ToDouble (m_data, (int)offset + 8), BitConverter.ToDouble (m_data, (int)offset + 16));
                case PrimitiveType.String:
                    // stored with its terminating null character
                    if (UsesUtf8 ())
                        return Encoding.UTF8.GetString (m_data, (int)offset, Math.Max (0, (int)size - 1));
                    return Encoding.Unicode.GetString (m_data, (int)offset, Math.Max (0, (int)size - 2));
                }
            // Binary, IGeometry and any other type come back as a copy of the raw bytes.
            byte[] bytes = new byte[size];
            Array.Copy (m_data, offset, bytes, 0, size);
            return bytes;
            }

        private static byte[] Encode (PrimitiveType type, object value)
            {
            switch (type)
                {
                // Convert accepts any convertible number, e.g. a short becomes 4 bytes.
                case PrimitiveType.Integer:  return BitConverter.GetBytes (Convert.ToInt32 (value));
                case PrimitiveType.Long:     return BitConverter.GetBytes (Convert.ToInt64 (value));
                case PrimitiveType.Double:   return BitConverter.GetBytes ((double)value);
                case PrimitiveType.Boolean:  return new byte[] { (byte)((bool)value ? 1 : 0) };
                case PrimitiveType.DateTime: return BitConverter.GetBytes (((DateTime)value).ToBinary ());
                // The terminator adds one UTF-16 character, so "ab" becomes 6 bytes.
                case PrimitiveType.String:   return Encoding.Unicode.GetBytes ((string)value + "\0");
                case PrimitiveType.Point2D:
                    {
                    DPoint2d point = (DPoint2d)value;
                    return Concat (BitConverter.GetBytes (point.X), BitConverter.GetBytes (point.Y));
                    }
                case PrimitiveType.Point3D:
                    {
                    DPoint3d point = (DPoint3d)value;
                    return Concat (BitConverter.GetBytes (point.X), BitConverter.GetBytes (point.Y), BitConverter.GetBytes (point.Z));
                    }
                }
            // The caller's array is cloned, so later changes to it don't reach the buffer.
            return (byte[])((byte[])value).Clone ();
            }

        private static byte[] Concat (params byte[][] parts)
            {
            List<byte> bytes = new List<byte> ();
            foreach (byte[] part in parts)
                bytes.AddRange (part);
            return bytes.ToArray ();
            }

        /// <summary>Byte and bit of a 32-bit little-endian null-flag word's single-bit mask.</summary>
        private static uint BitByte (uint bitmask)
            {
            // Counts the position of the highest set bit, e.g. 0x400 is bit 10, and returns its
            // byte, 10 / 8 = 1.
            uint bit = 0;
            while (bitmask > 1) { bitmask >>= 1; bit++; }
            return bit >> 3;
            }

        private static byte BitMask (uint bitmask)
            {
            // The same bit position inside its byte, e.g. 1 << (10 % 8) = 0x04.
            uint bit = 0;
            while (bitmask > 1) { bitmask >>= 1; bit++; }
            return (byte)(1 << (int)(bit & 7));
            }

        /// <summary>
        /// memmove: copies byteCount bytes, the ranges may overlap (Buffer.MemoryCopy does not allow
        /// for that under Mono).
        /// </summary>
        internal static unsafe void MoveBytes (byte* destination, byte* source, uint byteCount)
            {
            // When the destination lies after the source, copying from the end keeps overlapping
            // source bytes from being overwritten before they are read.
            if (destination > source)
                for (uint i = byteCount; i > 0; i--)
                    destination[i - 1] = source[i - 1];
            else
                for (uint i = 0; i < byteCount; i++)
                    destination[i] = source[i];
            }

        private static uint ReadUInt (byte[] data, uint offset)
            {
            // Reads in BitConverter's platform byte order.
            return BitConverter.ToUInt32 (data, (int)offset);
            }

        private static void WriteUInt (byte[] data, uint offset, uint value)
            {
            BitConverter.GetBytes (value).CopyTo (data, (int)offset);
            }

        private static void WriteUInt (List<byte> data, uint offset, uint value)
            {
            // Overwrites four existing list entries, so offset + 4 must be within the list's
            // Count.
            byte[] bytes = BitConverter.GetBytes (value);
            for (int i = 0; i < 4; i++)
                data[(int)offset + i] = bytes[i];
            }

        /// <summary>
        /// Copies the values and struct array members of another buffer of the same class.
        /// </summary>
        internal void CopyFrom (ECDMemoryBuffer source)
            {
            // The byte array is cloned so the two buffers don't share it.
            m_data = (byte[])source.m_data.Clone ();
            // The copied counter keeps new ids from clashing with those now in the copied bytes.
            m_structValueId = source.m_structValueId;
            SupportingInstances.Clear ();
            // Each member is cloned under its same id, so the ids stored in the copied bytes still
            // find their members.
            foreach (KeyValuePair<uint, StandaloneECDInstance> member in source.SupportingInstances)
                SupportingInstances[member.Key] = (StandaloneECDInstance)StandaloneECDInstance.CreateClone (member.Value);
            }

        #endregion
        }

    internal unsafe partial class ArrayResizer
        {
        /// <summary>
        /// Inserts insertCount null entries at insertIndex: the property's data grows by the growth
        /// of the array's fixed part, then the entries are moved apart and the header rewritten.
        /// </summary>
        internal static ECOStatus CreateNullArrayElementsAt (PropertyLayout propertyLayout, ECDMemoryBuffer ecdBuffer, uint insertIndex, uint insertCount)
            {
            // An insertIndex equal to the count is accepted and appends entries.
            if (insertIndex > ecdBuffer.GetAllocatedArrayCount (propertyLayout))
                return ECOStatus.IndexOutOfRange;

            // The resizer works out how many bytes the array's fixed part grows by.
            ArrayResizer resizer = new ArrayResizer (propertyLayout, ecdBuffer, insertIndex, insertCount);
            // The data grows before the buffer is pinned, since Splice may replace the byte array
            // through Array.Resize.
            ecdBuffer.GrowPropertyData (propertyLayout, resizer.m_resizeFixedSectionByteCount);

            // The buffer is fetched and pinned after the growth, so the pointer covers the current
            // array.
            fixed (byte* data = ecdBuffer.GetDataBuffer ())
                {
                resizer.m_data = data;
                // The array offset is read after the growth.
                resizer.m_arrayOffset = ecdBuffer.GetArrayOffset (propertyLayout);
                // The steps run in this order and stop at the first failure.
                ECOStatus status = resizer.ShiftDataFollowingResizeIndex ();
                if (ECOStatus.Success == status)
                    status = resizer.ShiftDataPreceedingResizeIndex ();
                if (ECOStatus.Success == status)
                    status = resizer.WriteArrayHeader ();
                // The pointer is cleared because the pin ends with the fixed block.
                resizer.m_data = null;
                return status;
                }
            }
        }
    }
