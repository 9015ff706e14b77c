#define CODE_ANALYSIS

namespace Bentley.ECObjects.Instance
{
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.UI;

/// <summary>
/// This structure is the ECDMemoryBuffer and is the memory structure containing the instance values.
/// </summary>
/// <remarks>
/// This struct must not be moved or elements reordered!
/// The structure must be 1-byte aligned (no padding) to simplify alignment with manged code
///
/// The basic memory layout of and instance value data is as follows:
///
///      [0] Size of section up to FIXED property offsets in bytes - range 4 .. 2^32
///      [4] Bit fields reserved for performance flags - currently only indicates that property names (and ECClass::Name) are wide (2-byte) characters
///
///      // property offsets for fixed size values (primitive types) preceded by null indicator offset
///      [v_prop_off]            offsetToNullIndicator [ present only if bit 31 is != 0 ] (absolute offset to data as >0)
///      [v_prop_off]+4          offsetToValue [ if bit 31 of nullIndicator is zero ] OR primitive value if bit 31 of nullIndicator is non-zero (absolute offset to data as >0)
///
///      // value area
///      Unpadded (except combining of null indicator with offset as described above)
///
///      [n]     Size of value area in bytes - total allocated size for ECInstance  range 4 .. 2^32
///      [n+4]   Reserved
///
/// </remarks>
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public partial class ECDMemoryBuffer : IECDValueContainer
    {
    private byte[]                                  m_data; // points to beginning of ECDMemoryBuffer structure
    private Dictionary<uint, StandaloneECDInstance> m_supportingInstances;
    private uint                                    m_structValueId; // used to create unique id for array member instances when serialized
    private ECDInstance                             m_owningInstance;    // reference to owning ECDInstance


    bool UsesUtf8() {
      // Bit 0 of the flags byte at offset 4 selects the name encoding. The other bits are not read
      // here.
      return ( 0 != (m_data[4] & 1));
        }

    uint GetOffsetToPropertyData() {

      // The whole 32-bit size of the fixed section, written at [0] by InitializeMemory.
      return ReadUInt (m_data, 0);
        }

    /// <summary>
    /// Initializes a new instance of the <see cref="ECDMemoryBuffer" /> class.
    /// </summary>
    /// <param name="ecdInstance">The ECD instance.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public ECDMemoryBuffer(ECDInstance ecdInstance)
        {
        m_owningInstance    = ecdInstance;

        // The 5 extra bytes give room past the fixed section before InitializeMemory lays out the
        // header. Because the sum is unsigned it is always at least 5, so the size check always
        // passes.
        uint size = m_owningInstance.GetClassLayout().GetSizeOfFixedSection() + 5; // 5 is offset to value area
        if (size > 0)
            m_data = new byte[size];

        InitializeMemory(m_owningInstance.GetClassLayout(), ref m_data, ecdInstance.ClassDefinition);
        }

    /// <summary>
    /// Returns the integer value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual int GetIntegerValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        // A negative ArrayIndex selects the non-array path. The cast to uint is then irrelevant
        // because the index is unused.
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return (int)valObj;
        }

      // A non-primitive property or a failed read gives 0, which cannot be told apart from a
      // stored 0. IsNullProperty distinguishes the two cases.
      return 0;
    }

    /// <summary>
    /// Returns the long value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual long GetLongValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return (long)valObj;
        }

      return 0;
    }


    /// <summary>
    /// Returns the double value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual double GetDoubleValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return (double)valObj;
        }

      return 0;
    }

    /// <summary>
    /// Returns the string value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual string GetStringValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return valObj as string;
        }
      return null;
    }


    /// <summary>
    /// Returns the boolean value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual bool GetBooleanValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return (bool)valObj;
        }

      return false;
    }

    /// <summary>
    /// Returns the point2d value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual Bentley.GeometryNET.DPoint2d GetPoint2DValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return (Bentley.GeometryNET.DPoint2d)valObj;
        }

        return new Bentley.GeometryNET.DPoint2d (0.0, 0.0);
    }

    /// <summary>
    /// Returns the point3d value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual Bentley.GeometryNET.DPoint3d GetPoint3DValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return (Bentley.GeometryNET.DPoint3d)valObj;
        }

      return new Bentley.GeometryNET.DPoint3d (0.0, 0.0, 0.0);
    }

    /// <summary>
    /// Returns the datetime value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual DateTime GetDateTimeValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return (DateTime)valObj;
        }

      // On failure the current time is returned, so the result changes from one call to the next.
      return DateTime.Now;
    }

    /// <summary>
    /// Returns the binary value for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual byte[] GetBinaryValue (ECDValue propertyValue)
    {
      if (propertyValue.IsPrimitive)
        {
        object valObj = null;
        if (ECOStatus.Success == this.GetPrimitiveValueFromMemory(out valObj, propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex))
          return valObj as Byte[];
        }
        return null;
    }

    internal int GetArraySize (string accessor)
      {
      ClassLayout classLayout = m_owningInstance.GetClassLayout();
      PropertyLayout propertyLayout = null;
      uint arraySize;
      if (ECOStatus.Success == classLayout.GetPropertyLayout(ref propertyLayout, accessor))
        arraySize = GetReservedArrayCount(propertyLayout);
      else
        arraySize = 0;
      return (int)arraySize;
      }

    /// <summary>
    /// Returns the array size for the given <paramref name="propertyValue"/>.
    /// </summary>
    public virtual int GetArraySize (ECDValue propertyValue)
    {
      if (!propertyValue.IsArray)
        return 0;

      return ((int)GetReservedArrayCount(propertyValue.Layout));
    }

    /// <summary>
    /// Sets the string value for a native instance.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public unsafe ECOStatus SetStringValue (string propertyName, int arrayIndex, IntPtr valuePtr)
    {
      ECOStatus ecoStatus;
      PropertyLayout propertyLayout = null;
      if (ECOStatus.Success != (ecoStatus = m_owningInstance.GetClassLayout().GetPropertyLayout(ref propertyLayout, propertyName)))
        return ecoStatus;

      if (PrimitiveType.String != propertyLayout.m_typeDescriptor.GetPrimitiveType())
        return ECOStatus.DataTypeNotSupported;

      char* lastBytePtr = (char*) valuePtr;
      char* firstBytePtr = (char*) valuePtr;
      // valuePtr must point to a null-terminated UTF-16 string. Without a terminator the scan
      // never stops.
      while (0 != *lastBytePtr)
        lastBytePtr++;

      // The loop scans 2-byte chars up to the terminator. The byte distance is halved and then
      // doubled, and 2 more bytes are added, so the terminating null is included. For example,
      // "ab" spans 4 bytes and gives a size of 6.
      uint dataSize = (uint)((((byte*) lastBytePtr - (byte*) firstBytePtr) >> 1) * 2 + 2);
      if (ECOStatus.Success == (ecoStatus = SetPrimitiveValueToMemory((byte*) firstBytePtr, dataSize, propertyLayout, (arrayIndex >= 0), (uint)arrayIndex)))
        this.SetIsLoadedFlag(propertyLayout);

      return ecoStatus;
    }

    /// <summary>
    /// Sets the Binary value.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public unsafe ECOStatus SetBinaryValue (string propertyName, int arrayIndex, IntPtr valuePtr, uint sizeInBytes)
    {
      ECOStatus ecoStatus;
      PropertyLayout propertyLayout = null;
      if (ECOStatus.Success != (ecoStatus = m_owningInstance.GetClassLayout().GetPropertyLayout(ref propertyLayout, propertyName)))
        return ecoStatus;

      if ((PrimitiveType.Binary != propertyLayout.m_typeDescriptor.GetPrimitiveType()) && (PrimitiveType.IGeometry != propertyLayout.m_typeDescriptor.GetPrimitiveType()))
        return ECOStatus.DataTypeNotSupported;

      byte*   pData = (byte*) valuePtr;

      if (ECOStatus.Success == (ecoStatus = SetPrimitiveValueToMemory(pData, sizeInBytes, propertyLayout, (arrayIndex >= 0), (uint)arrayIndex)))
        this.SetIsLoadedFlag(propertyLayout);

      return ecoStatus;
    }


    /// <summary>
    /// Returns as ECDValue for a Primitive Array entry. If the entry was not already assigned a value, and the array is not fixed size,
    /// a value will be assigned. Callers will normally call <see cref="Bentley.ECObjects.Instance.ECDArrayValue.IsNullValue()" />
    /// to determine if the entry is assigned a value
    ///</summary>
    /// <param name="arrayProp">The array property</param>
    /// <param name="index">The index of an element</param>
    /// <param name="createPropertyIfNotFound">Create the property value as a null value and</param>
    public virtual ECDValue GetPrimitiveArrayEntry (ECDArrayValue arrayProp, int index, [MarshalAs (UnmanagedType.U1)] bool createPropertyIfNotFound)
      {
      int curSize = GetArraySize(arrayProp);
      if (curSize > index)
        return ECDValue.CreatePropertyValue(m_owningInstance, arrayProp.Layout, index, arrayProp, null);

      if (arrayProp.IsFixedSize)
        {
        ECObjects.Logger.error("Unable to add to fixed size array - access string \"" + arrayProp.AccessString + "\"");
        return null;
        }

      if (!createPropertyIfNotFound)
        return null;


      if (m_owningInstance.IsReadOnly)
        return null;

      // This works the same as for struct arrays: with curSize 2 and index 2, one element is
      // appended at position 2.
      int count = index - curSize + 1;

      if (count < 1)
        return null;

      if (ECOStatus.Success != this.InsertNullArrayElementsAt(arrayProp.Layout, (uint)curSize, (uint)count))
        {
        ECObjects.Logger.error("Unable to add array element(s) to native instance - access string \"" + arrayProp.AccessString + "\"");
        return null;
        }
      // Only the primitive path marks the array loaded here. On the struct path the flag is set by
      // SetStructArrayEntry, and only after the member is stored.
      this.SetIsLoadedFlag(arrayProp.Layout);
      return ECDValue.CreatePropertyValue(m_owningInstance, arrayProp.Layout, index, arrayProp, null);
      }

    /// <summary>
    /// Returns an ECDValue for the given array entry. If the  entry was not already assigned a value and the array is not fixed-size, a new value will be assigned and returned.
    /// </summary>
    /// <param name="arrayProp">The array property.</param>
    /// <param name="index">The index.</param>
    /// <param name="createPropertyIfNotFound">Indicates whether to create a value if one does not exist.</param>
    /// <param name="entryType">An optional parameter specifying the struct type to create if an existing entry was not found</param>
    /// <returns>The requested value or null if it does not exist.</returns>
    /// <remarks>
    ///  Callers will normally call <see cref="Bentley.ECObjects.Instance.ECDStructArrayEntryValue.IsNullValue()" />
    ///  to determine if the entry has been assigned a value.
    ///
    /// The type is useful when the array is defined as an array of a base class, and the caller wants the entry value to be an instance of a specific derived type.
    /// If the entry already contains an instance of a struct, the type is not validated against this optional parameter.
    /// </remarks>
    public virtual ECDStructArrayEntryValue GetStructArrayEntry (ECDStructArrayValue arrayProp, int index, [MarshalAs (UnmanagedType.U1)] bool createPropertyIfNotFound, IECClass entryType)
      {
      int curSize = GetArraySize(arrayProp);
      // The index lies within the existing entries, so an empty slot at that index gets a new
      // member instance even when createPropertyIfNotFound is false.
      if (curSize > index)
        {
        ECDStructArrayEntryValue arrayEntryProp = ECDValue.CreatePropertyValue(m_owningInstance, arrayProp.Layout, index, arrayProp, entryType) as ECDStructArrayEntryValue;
        object obj = null;
        if (ECOStatus.Success == this.GetStructArrayValueFromMemory(out obj, arrayEntryProp.Layout, (uint)index) && null != obj)
          return arrayEntryProp;

        return this.SetStructArrayEntry(arrayProp, index, entryType);
        }

      if (arrayProp.IsFixedSize)
        {
        ECObjects.Logger.error("Unable to add to fixed size array - access string \"" + arrayProp.AccessString + "\"");
        return null;
        }

      if (!createPropertyIfNotFound)
        return null;


      if (m_owningInstance.IsReadOnly)
        return null;

      // Enough null entries are appended at the end to make index the last valid position. For
      // example, with curSize 3 and index 5, 3 entries are inserted at 3. A negative index gives a
      // count below 1 and is rejected.
      int count = index - curSize + 1;

      if (count < 1)
        return null;

      if (ECOStatus.Success != this.InsertNullArrayElementsAt(arrayProp.Layout, (uint)curSize, (uint)count))
        {
        ECObjects.Logger.error("Unable to add array element(s) to native instance - access string \"" + arrayProp.AccessString + "\"");
        return null;
        }

      return this.SetStructArrayEntry(arrayProp, index, entryType);
      }

    /// <summary>
    /// Returns the value of struct array entry as an ECDInstance, null if the struct array entry's instance value is null
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead BaseECDStructArrayEntryValue.StructInstance</para>
    /// </summary>
    public virtual ECDInstance GetStructArrayValue (ECDStructArrayValue arrayProp, int index)
      {
        object obj = null;
        if (ECOStatus.Success == this.GetStructArrayValueFromMemory(out obj, arrayProp.Layout, (uint)index))
          return obj as ECDInstance;
        return null;
      }

    /// <summary>
    /// Clears all the entries for the native instances, leaving a zero size instance.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    public virtual ECOStatus ClearArray (ECDValue arrayProp)
      {
      // All reserved entries from index 0 are removed. The loaded bit is then cleared, so the
      // property reads as never loaded rather than as loaded but empty.
      ECOStatus ecoStatus = this.RemoveArrayElements(arrayProp.Layout, 0, (uint) this.GetArraySize(arrayProp));
      if (ECOStatus.Success == ecoStatus)
        {
        uint propertyIndex = arrayProp.Layout.m_propertyIndex;
        m_owningInstance.PerPropertyFlags.SetPerPropertyBit (PropertyFlagIndex.IsLoaded, propertyIndex, false);
        }

      return ecoStatus;
      }

    /// <summary>
    /// Removes the array element at index, without changing number of entries or memory allocated.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    public virtual ECOStatus RemoveArrayElement (ECDValue arrayProp, int index)
      {
      return this.RemoveArrayElements(arrayProp.Layout, (uint) index, 1);
      }

    /// <summary>
    /// Adds a NULL entry at index, changes the count of array entries, but does not change the memory allocated.
    /// This function is only supported for arrays of type PRIMITIVE_ARRAY or STRUCT_ARRAY.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    public virtual ECOStatus InsertArrayElement (ECDValue arrayProp, int index)
      {
      return this.InsertNullArrayElementsAt(arrayProp.Layout, (uint) index, 1);
      }

    /// <summary>
    /// Returns a bool to indicate if a primitive type or array is defined as NULL (not yet assigned by application or user)
    /// hasValue = !IsNull().
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>.
    /// </summary>
    public virtual bool IsNullProperty (ECDValue propertyValue)
      {
      return IsPropertyValueNull(propertyValue.Layout, (propertyValue.ArrayIndex >= 0), (uint)propertyValue.ArrayIndex);
      }

    /// <summary>
    /// Returns true if the property was marked as ReadOnly in its system schema.
    /// </summary>
    public virtual bool IsPropertyReadOnly (ECDValue propertyValue) {
      uint propertyIndex = propertyValue.Layout.m_propertyIndex;
      return m_owningInstance.PerPropertyFlags.IsPerPropertyBitSet (PropertyFlagIndex.IsReadOnly, propertyIndex);
        }

    /// <summary>
    /// Sets primitive type to NULL (value is not yet assigned).
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>.
    /// <para>Cannot be called for STRUCT_ARRAY as NULL arrays of structs are not permitted or defined.</para>
    /// </summary>
    public ECOStatus SetPropertyToNull (string propertyName, int arrayIndex)
    {
      // Only exactly -1 means "not an array element". Any other negative index is cast to a large
      // uint and treated as an index.
      bool useIndex = (-1 != arrayIndex);
      // When no index is used it is passed as 0 and ignored.
      uint index = (uint) ((useIndex) ? arrayIndex : 0);

      return this.SetPropertyValueNull(propertyName, useIndex, index, true);
    }

  /// <summary>
  /// Sets primitive type to NULL (value is not yet assigned).
  /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>.
  /// <para>Cannot be called for STRUCT_ARRAY as NULL arrays of structs are not permitted or defined.</para>
  /// </summary>
  public virtual ECOStatus SetPropertyToNull (ECDValue propertyValue)
    {
    bool useIndex = (propertyValue.ArrayIndex >= 0) ? true : false;

    // The status from SetPropertyValueNull is ignored, so this overload always reports Success.
    this.SetPropertyValueNull(propertyValue.Layout, useIndex, (uint)propertyValue.ArrayIndex, true);
    return ECOStatus.Success;
    }

    /// <summary>
    /// Sets the struct instance data.
    /// </summary>
    public ECOStatus SetStructInstanceData (uint structValueId, StandaloneECDInstance supportingInstance)
      {
      // Ids must be unique in the map. A duplicate id is rejected, and the existing instance is
      // left in place.
      if (this.SupportingInstances.ContainsKey (structValueId))
        return ECOStatus.UnableToAddStructArrayMember;

        this.SupportingInstances.Add (structValueId, supportingInstance);
      // The highest id seen is tracked, presumably so that later members can be given ids above
      // every id already loaded.
      if (m_structValueId < structValueId)
        m_structValueId = structValueId;

      return ECOStatus.Success;
      }


  /// <summary>
  /// Initializes the memory structure.
  /// </summary>
  public void ClearData()
    {

    if (null != m_supportingInstances)
      m_supportingInstances.Clear();


    // zero out memory
    uint length = m_owningInstance.GetClassLayout().GetSizeOfFixedSection() + 133;
    m_data = new byte[length];

    // The id counter is reset together with the map, so that new struct members can reuse ids from
    // 0 without colliding with stale entries.
    m_structValueId = 0;
    this.InitializeMemory(m_owningInstance.GetClassLayout(), ref m_data, m_owningInstance.ClassDefinition);
    }

    public byte[] GetDataBuffer ()
      {
      return m_data;
      }

    /// <summary>
    /// Gets the offset of the property value from the start of the ECDMemoryBuffer structure.
    /// </summary>
    public uint GetOffsetOfPropertyValue (PropertyLayout propertyLayout)
      {
      return GetOffsetOfPropertyValue (propertyLayout, false, 0);
      }

  /// <summary>
  /// Gets the offset for the given array index. Assumes that index is in range for the given array (no range check is performed).
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow")]
  public uint GetOffsetOfArrayIndex (uint arrayOffset, PropertyLayout propertyLayout, uint index)
    {
    // The offset to arrayIndex will depend on whether array has fixed size or not
    uint returnVal;
    // Variable-size arrays store a 4-byte count ahead of their entries. Fixed-size arrays take
    // their count from the layout's modifier data, so they have no such field.
    if ((propertyLayout.m_typeFlags & PropertyLayout.PropertyLayoutTypeFlags.IS_FIXED_SIZE_ARRAY) != 0)
      returnVal = arrayOffset;
    else
      returnVal = arrayOffset + 4;

    // Assume and old array has 5 members that have been resized (smaller allocated memory)
    // Then the member array contains 5 entries and the Allocated bitfield (32 bits each) will contain 1 (rounding up)
    uint allocatedCount = GetAllocatedArrayCount (propertyLayout);
    // This is the number of 32-bit words needed for one bit per allocated entry, rounded up. For
    // example, 5 entries give 0 whole words plus a remainder of 5, so 1 word (4 bytes). 33 entries
    // give 1 word plus a remainder of 1, so 2 words (8 bytes).
    uint numReservedEntriesOffset = allocatedCount >> 5;
    if ((allocatedCount & 0x1F) > 0)
      numReservedEntriesOffset++;

    // The bitfield words are skipped, 4 bytes each, to reach the first entry.
    returnVal += (numReservedEntriesOffset << 2);

    // if the array is of primitives we want to expand the index as a multiple of the size of the use
    if ((propertyLayout.m_typeFlags & PropertyLayout.PropertyLayoutTypeFlags.IS_PRIMITIVE_ARRAY) != 0)
      {
      PrimitiveType origPrimType = propertyLayout.m_typeDescriptor.GetPrimitiveType();
      uint sizeOfType = 0;
      switch ((ushort)origPrimType) // convert primitive types to byte offsets
        {
        case (ushort)PrimitiveType.Integer:
          sizeOfType = 4;
          break;
        case (ushort)PrimitiveType.DateTime:
        case (ushort)PrimitiveType.Double:
        case (ushort)PrimitiveType.Long:
          sizeOfType = 8;
          break;
        case (ushort)PrimitiveType.Boolean:
          sizeOfType = 1;
          break;
        case (ushort)PrimitiveType.Point2D:
          sizeOfType = 16;
          break;
        case (ushort)PrimitiveType.Point3D:
          sizeOfType = 24;
          break;
        }

      // Binary, String and any type not listed get a size of 0 here, so every index resolves to
      // the same offset as index 0.
      returnVal += (index * sizeOfType);
      }
    else if (propertyLayout.m_typeDescriptor.IsStructArray())
      returnVal += (index * 4);
    else
      returnVal += (index * 4);

    return returnVal;
    }

    #region fields and properties

    public Dictionary<uint, StandaloneECDInstance> SupportingInstances
      {
      get
        {
        if (null == m_supportingInstances)
          m_supportingInstances = new Dictionary<uint, StandaloneECDInstance>();

        return m_supportingInstances;
        }
      }

    #endregion

    /// <summary>
    /// Sets the struct array value to memory.
    /// </summary>
    public ECOStatus SetStructArrayValueToMemory (StandaloneECDInstance memberInstance, string accessor, uint index)
      {
      ECOStatus ecoStatus;

      PropertyLayout propertyLayout = null;
      if (ECOStatus.Success == (ecoStatus = this.m_owningInstance.GetClassLayout().GetPropertyLayout(ref propertyLayout, accessor)))
        ecoStatus = this.SetStructArrayValueToMemory(memberInstance, propertyLayout, index);

      return ecoStatus;
      }

    /// <summary>
    /// Add the given number of NULL array elements at the end of the given property.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public ECOStatus AddNullArrayElements (string propertyAccessString, uint count)
      {
      return this.AddNullArrayElementsAt(propertyAccessString, count);
      }


    /// <summary>
    /// Pointer to zero byte just before start of ECProperty values (after last fixed-size property offset).
    /// </summary>
    public unsafe byte* GetPropertyData (byte* baseData)
      {
      return baseData + this.GetOffsetToPropertyData();
      }


    // The following are considered an internal functions - should not be called from outside ECObjects (from
    // 'outside' use ECDValue::ClearArray(), ECDValue::ResizeArray(), ECDValue::RemoveArrayElement(), etc.

    /// <summary>
    /// Removes the given entries from the array but does not shrink the memory used by the array (does not change the number of entries possible).
    /// For primitive and fixed size arrays, the max array index goes down and the allocated memory does not change.
    /// For regular struct arrays, the unallocated struct instance data is also removed (so GetNumberOfMembers() will always return 0).
    /// </summary>
    internal ECOStatus RemoveStructArrayElementsFromMemory (PropertyLayout propertyLayout, uint removeIndex, uint removeCount)
      {
      uint counter;
      ECOStatus ecoStatus;
      object valObj = null;
      int instancePointer;
      // Every entry's id is dropped from SupportingInstances before the slots are removed.
      // Otherwise the member instances would stay in the map with no entry referring to them.
      for (counter = 0; counter < removeCount; counter++)
        {
        ecoStatus = GetPrimitiveValueFromMemory(out valObj, propertyLayout, true, counter + removeIndex);
        if (ECOStatus.Success != ecoStatus)
          return ecoStatus;

        // An entry with no assigned struct yields a null or 0 id, and there is then nothing to
        // remove from the map.
        if (null != valObj)
          {
          // Get structure pointer from memory - can be null if the member array does not yet contain this member
          instancePointer = (int) valObj;
          // Remove pointer to structure from map - if not a regular array member, the instance pointers will not be in the map
          if (0 != instancePointer)
            SupportingInstances.Remove ((uint)instancePointer);
          }
        }

      return RemoveArrayElementsFromMemory(propertyLayout, removeIndex, removeCount);
      }

    /// <summary>
    /// Returns the given struct array entry, creating it if it was not already created.
    /// </summary>
    /// <param name="arrayProp">The array property.</param>
    /// <param name="index">The index.</param>
    /// <returns>The ECDStructArrayEntryValue</returns>
    internal ECDStructArrayEntryValue SetStructArrayEntry (ECDStructArrayValue arrayProp, int index, IECClass entryType)
      {
      IECClass arrayType = (arrayProp.Property.Type as IECArrayType).ElementType as IECClass;
      if (null != entryType)
        {
        // An explicit entry type must be the array's element class or derive from it. Otherwise no
        // entry is created.
        if (!entryType.Is(arrayType))
          {
          ECObjects.Logger.error("Invalid class defined for struct array \"" + entryType.Name + "\"");
          return null;
          }
        }
      else
        entryType = arrayType;

      ECDStructArrayEntryValue rtVal = ECDValue.CreatePropertyValue(m_owningInstance, arrayProp.Layout, index, arrayProp, entryType) as ECDStructArrayEntryValue;
      if (null != rtVal)
        {
        StandaloneECDInstance instance = new StandaloneECDInstance(entryType);

        // A storage failure is logged, yet rtVal is still returned, so callers get a value whose
        // slot may hold no instance.
        if (ECOStatus.Success != this.SetStructArrayValueToMemory(instance, rtVal.Layout, (uint)index))
          ECObjects.Logger.error("Unable to add struct array member of type \"" + entryType.Name + "\"");
        else
          this.SetIsLoadedFlag(arrayProp.Layout);
        }
      return rtVal;
      }

    /// <summary>
    /// Gets the value from a native instance.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    internal ECOStatus GetValueFromMemory (out object valObj, string propertyAccessString, [MarshalAs (UnmanagedType.U1)] bool useIndex, uint index)
      {
      PropertyLayout propertyAccessor = null;
      valObj = null;

      if (String.IsNullOrEmpty(propertyAccessString))
        return ECOStatus.PreconditionViolated;

      propertyAccessor = null;

      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      if ((ECOStatus.Success == layout.GetPropertyLayout(ref propertyAccessor, propertyAccessString)) && (null != propertyAccessor))
        {
        if (useIndex)
          return this.GetValueFromMemory(out valObj, propertyAccessor, index);
        return this.GetValueFromMemory(out valObj, propertyAccessor);
        }
      else
        return ECOStatus.PropertyNotFound;
      }

    /// <summary>
    /// Gets the value from a native instance.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    internal ECOStatus GetValueFromMemory (out object valObj, UInt32 propertyIndex, [MarshalAs (UnmanagedType.U1)] bool useArrayIndex, UInt32 arrayIndex)
      {
      PropertyLayout propertyAccessor = null;
      valObj = null;

      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      if ((ECOStatus.Success == layout.GetPropertyLayoutByIndex(ref propertyAccessor, propertyIndex)) && (null != propertyAccessor))
        {
        if (useArrayIndex)
          return this.GetValueFromMemory(out valObj, propertyAccessor, arrayIndex);
        return this.GetValueFromMemory(out valObj, propertyAccessor);
        }
      else
        return ECOStatus.PropertyNotFound;
      }

    /// <summary>
    /// Gets the value from memory.
    /// </summary>
    internal ECOStatus GetValueFromMemory (out object valObj, PropertyLayout propertyLayout, uint index)
      {
      valObj = null;
      ECTypeDescriptor typeDescriptor = propertyLayout.m_typeDescriptor;
      if (ValueKind.Array == typeDescriptor.GetTypeKind())
        {
        // Indexes are checked against the reserved count, which for fixed-size arrays is the
        // declared size and not the allocated count.
        if (index >= GetReservedArrayCount(propertyLayout))
          return ECOStatus.IndexOutOfRange;

        if (typeDescriptor.IsPrimitiveArray())
          return this.GetPrimitiveValueFromMemory(out valObj, propertyLayout, true, index);

        else if (typeDescriptor.IsStructArray())
          return this.GetStructArrayValueFromMemory(out valObj, propertyLayout, index);

        return ECOStatus.DataTypeNotSupported;
        }
      return ECOStatus.PreconditionViolated;
      }

    /// <summary>
    /// Gets the value from memory.
    /// </summary>
    internal ECOStatus GetValueFromMemory (out object valObj, PropertyLayout propertyLayout)
      {
      ECTypeDescriptor typeDescriptor = propertyLayout.m_typeDescriptor;
      if (ValueKind.Primitive == typeDescriptor.GetTypeKind())
        return this.GetPrimitiveValueFromMemory(out valObj, propertyLayout, false, 0);
      else if (ValueKind.Struct == typeDescriptor.GetTypeKind())
        {
        valObj = null;
        return ECOStatus.Success;
        }
      valObj = null;
      return ECOStatus.DataTypeNotSupported;
      }


    /// <summary>
    /// Sets the value in a native instance.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    internal ECOStatus SetValueToMemory (string propertyAccessString, object valObj, [MarshalAs (UnmanagedType.U1)] bool useIndex, uint index)
    {
      PropertyLayout propertyAccessor = null;

      if (String.IsNullOrEmpty(propertyAccessString))
        return ECOStatus.PreconditionViolated;

      propertyAccessor = null;
      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      if ((ECOStatus.Success == layout.GetPropertyLayout (ref propertyAccessor, propertyAccessString)) && (null != propertyAccessor))
        {
        if (useIndex)
          return this.SetValueToMemory(valObj, propertyAccessor, index);
        return this.SetValueToMemory(valObj, propertyAccessor);
        }
      else
        return ECOStatus.PropertyNotFound;
    }

    /// <summary>
    /// Sets the value to memory.
    /// </summary>
    internal ECOStatus SetValueToMemory (Object valObj, PropertyLayout propertyLayout, uint index)
    {
      ECTypeDescriptor typeDescriptor = propertyLayout.m_typeDescriptor;
      if (ValueKind.Array == typeDescriptor.GetTypeKind())
        {
        // This is the same bound as on the read path: index must be below the reserved count.
        if (index >= GetReservedArrayCount (propertyLayout))
          return ECOStatus.IndexOutOfRange;

        if (PropertyLayout.PropertyLayoutTypeFlags.IS_PRIMITIVE_ARRAY == (propertyLayout.m_typeFlags & PropertyLayout.PropertyLayoutTypeFlags.IS_PRIMITIVE_ARRAY))
          return this.SetPrimitiveValueToMemory(valObj, propertyLayout, true, index);

        else if (typeDescriptor.IsStructArray())
          {
          // we need the owned instance, null not allowed
          StandaloneECDInstance instance = valObj as StandaloneECDInstance;
          if (null == instance)
            return ECOStatus.DataTypeMismatch;

          return this.SetStructArrayValueToMemory (instance, propertyLayout, index);
          }

        return ECOStatus.DataTypeNotSupported;
		}
      return ECOStatus.PreconditionViolated;
	}

    /// <summary>
    /// Sets the value to memory.
    /// </summary>
    /// <param name="valObj">The value to write to the memory</param>
    /// <param name="propertyLayout">The layout of the property accessed</param>
    /// <returns>ECOStatus</returns>
    internal ECOStatus SetValueToMemory (Object valObj, PropertyLayout propertyLayout)
    {
      if (ValueKind.Primitive == propertyLayout.m_typeDescriptor.GetTypeKind())
        return this.SetPrimitiveValueToMemory(valObj, propertyLayout, false, 0);

      return ECOStatus.DataTypeNotSupported;
    }

    /// <summary>
    /// Sets the value to NULL.
    /// <para>This method is internal and should not be called directly. Use ECDValue methods instead.</para>
    /// </summary>
    internal ECOStatus SetPropertyValueNull (string accessString, [MarshalAs (UnmanagedType.U1)] bool useIndex, uint index, [MarshalAs (UnmanagedType.U1)] bool isNull)
    {
      ECOStatus ecoStatus;
      PropertyLayout propertyLayout = null;
      if (ECOStatus.Success == (ecoStatus = this.m_owningInstance.GetClassLayout().GetPropertyLayout(ref propertyLayout, accessString)))
        this.SetPropertyValueNull(propertyLayout, useIndex, index, isNull);

      return ecoStatus;
    }

    /// <summary>
    /// Gets the value of struct array member as an ECDInstance from memory. return value can be null if the member array does not yet
    /// contain this member. This function will not create an instance object to store at this index.
    /// </summary>
    internal ECOStatus GetStructArrayValueFromMemory (out object valObj, PropertyLayout propertyLayout, uint index)
    {
        ECOStatus ecoStatus;
        int instancePointer;
        object retVal;
        StandaloneECDInstance existingInstance = null;
        retVal = null;
        valObj = null;

        ecoStatus = this.GetPrimitiveValueFromMemory(out retVal, propertyLayout, true, index);
        if (ECOStatus.Success != ecoStatus)
            return ecoStatus;

        // Null or 0 means that no member instance has been assigned. This is reported as Success
        // with a null value, not as an error.
        if (!(null == retVal || 0 == (int) retVal))
          {
        instancePointer = (int) retVal;

        // otherwise do a native lookup of the supporting instance
        existingInstance = null;
        // A non-zero id that is missing from the map means that the buffer and the map disagree,
        // and this is reported as a distinct failure status.
        if (SupportingInstances.TryGetValue ((uint) instancePointer, out existingInstance))
        {
          valObj = existingInstance;
		      return ECOStatus.Success;
          }
          else
            return ECOStatus.UnableToGetStructArrayMemberInstance;
        }

      valObj = null;
        return ECOStatus.Success;
    }

    /// <summary>
    /// Removes the given entries from the array.
    /// For primitive and fixed size arrays, the max array index goes down and the allocated memory does not change.
    /// For regular struct arrays, the unallocated struct instance data is also removed (so GetNumberOfMembers() will always return 0).
    /// </summary>
    /// <param name="propertyLayout">layout of the property being removed</param>
    /// <param name="removeIndex">index to remove</param>
    /// <param name="removeCount">number to remove</param>
    /// <returns>ECOStatus</returns>
    internal ECOStatus  RemoveArrayElements (PropertyLayout propertyLayout, uint removeIndex, uint removeCount)
    {
      ECTypeDescriptor  typeDescriptor    = propertyLayout.m_typeDescriptor;
      if (ValueKind.Array == typeDescriptor.GetTypeKind())
      {
        // Only the start index is checked here. Whether removeIndex + removeCount fits is left to
        // the removal routine.
        if (removeIndex >= GetReservedArrayCount (propertyLayout))
          return ECOStatus.IndexOutOfRange;

        if (typeDescriptor.IsPrimitiveArray())
          return this.RemoveArrayElementsFromMemory(propertyLayout, removeIndex, removeCount);

        else if (typeDescriptor.IsStructArray())
          // for struct arrays we have to remove the references to the members
          return this.RemoveStructArrayElementsFromMemory(propertyLayout, removeIndex, removeCount);

        return ECOStatus.DataTypeNotSupported;
      }
      return ECOStatus.PreconditionViolated;
    }

    /// <summary>
    /// Removes elements at a specified index
    /// </summary>
    /// <param name="propertyAccessString">the full access path to the array property to be modified</param>
    /// <param name="removeIndex">zero based index</param>
    /// <param name="removeCount">the number of elements to remove starting at removeIndex.</param>
    /// <returns>ECOStatus</returns>
    internal ECOStatus  RemoveArrayElementsAt (string propertyAccessString, uint removeIndex, uint removeCount)
    {
      PropertyLayout propertyAccessor = null;
      if (String.IsNullOrEmpty (propertyAccessString))
        return ECOStatus.PreconditionViolated;

      propertyAccessor = null;
      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      if ((ECOStatus.Success == layout.GetPropertyLayout (ref propertyAccessor, propertyAccessString)) && (null != propertyAccessor))
        return this.RemoveArrayElements(propertyAccessor, removeIndex, removeCount);
      else
        return ECOStatus.PropertyNotFound;

    }

    /// <summary>
    /// Inserts a number of NULL elements into an array starting at a specified index
    /// </summary>
    /// <param name="propertyAccessString">the full access path to the array property</param>
    /// <param name="insertIndex">zero based index</param>
    /// <param name="insertCount">number of elements to be inserted</param>
    /// <returns>ECOStatus</returns>
    internal ECOStatus InsertNullArrayElementsAt (string  propertyAccessString,  uint insertIndex, uint insertCount)
    {
      if (String.IsNullOrEmpty(propertyAccessString))
        return ECOStatus.PreconditionViolated;

      PropertyLayout  propertyAccessor      = null;
      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      if ((ECOStatus.Success == layout.GetPropertyLayout (ref propertyAccessor, propertyAccessString))
                && (null != propertyAccessor))
        return this.InsertNullArrayElementsAt(propertyAccessor, insertIndex, insertCount);

      return ECOStatus.PropertyNotFound;
    }


    /// <summary>
    /// Inserts NULL entries into the array at a specified index up to the allocated size,
    /// or reallocates memory as required if the array is not of fixed size
    /// </summary>
    /// <param name="propertyLayout">layout of the property</param>
    /// <param name="insertIndex">zero based index to insert at</param>
    /// <param name="insertCount">number of entries to insert</param>
    /// <returns>ECOStatus</returns>
    internal ECOStatus InsertNullArrayElementsAt (PropertyLayout propertyLayout, uint insertIndex, uint insertCount)
      {
      if (null == propertyLayout)
        return ECOStatus.PreconditionViolated;

      // Growth applies only to variable-size arrays. Fixed-size arrays and non-array properties
      // return PreconditionViolated.
      if (((PropertyLayout.PropertyLayoutTypeFlags.IS_FIXED_SIZE_ARRAY != (propertyLayout.m_typeFlags & PropertyLayout.PropertyLayoutTypeFlags.IS_FIXED_SIZE_ARRAY))) && (ValueKind.Array == propertyLayout.m_typeDescriptor.GetTypeKind()))
        {
        // insertCount is unsigned, so this check only rejects 0.
        if (insertCount <= 0)
          return ECOStatus.IndexOutOfRange;

        return ArrayResizer.CreateNullArrayElementsAt(propertyLayout, this, insertIndex, insertCount);
        }

      return ECOStatus.PreconditionViolated;
      }

    internal ECOStatus AddNullArrayElementsAt (string propertyAccessString, uint count)
    {
      if (String.IsNullOrEmpty (propertyAccessString))
        return ECOStatus.PreconditionViolated;

      PropertyLayout  propertyAccessor    = null;
      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      if ((ECOStatus.Success == layout.GetPropertyLayout (ref propertyAccessor, propertyAccessString)) && (null != propertyAccessor))
      {
        ECOStatus   ecoStatus;
        // New elements go after the last allocated entry, which makes this an append.
        if (ECOStatus.Success == (ecoStatus = this.InsertNullArrayElementsAt (propertyAccessor, GetAllocatedArrayCount (propertyAccessor), count)))
          this.SetIsLoadedFlag(propertyAccessor);

        return ecoStatus;
      }

      return ECOStatus.PropertyNotFound;

    }

    /// <summary>
    /// Shift all variable size data attributable to a single property's value(s).
    /// </summary>
    /// <param name="shiftBy">shift in bytes (can be positive or negative) - Use Module1.memmove
    /// due to overlap</param>
    /// <param name="propertyLayout">layout of the Property being inserted</param>
    /// <param name="data">allocated memory</param>
    /// <param name="bytesAllocated">number of bytes in memory</param>
    /// <returns>ECOStatus</returns>
    unsafe internal ECOStatus ShiftValueData (byte* data, uint bytesAllocated, PropertyLayout propertyLayout, Int32 shiftBy)
    {
      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      uint sizeOfFixedSection  = layout.GetSizeOfFixedSection();

    // The last uint of the fixed section holds the end offset of all value data, so (end - this
    // property's value offset) is the number of bytes from this property's values onward that must
    // move.
    uint*   lastAddressSize    = (uint*) (data + sizeOfFixedSection - 4);
    // The property's offset slot sits 4 bytes past m_offset, in the area that starts after the
    // size and flags fields at the head of the buffer.
    uint*   currOffset      = (uint*) (data + 4 + propertyLayout.m_offset);

    uint  currentOffsetValue  = *currOffset;
    uint totalDataSize       = *lastAddressSize - currentOffsetValue;

    // When the property's data starts exactly at the end of the value area there is nothing to
    // move, and only the offsets and the end value are adjusted below.
    if (totalDataSize > 0)
      {
      // Data moves from the property's current start to (start + shiftBy). A negative shiftBy
      // moves it down, which shrinks the gap before the following values.
      byte*              destination    = data + currentOffsetValue;
	  byte*              source         = (byte*) (destination + shiftBy);

      // The moved block must still fit inside the allocated buffer. On failure nothing has been
      // moved or rewritten, so the buffer stays consistent.
      if ((source + totalDataSize) > ((byte*)data + bytesAllocated))
        return ECOStatus.IndexOutOfRange;

	  // external (C++) function equivalent to memmove, which is not allowed in C# .NET framework
      MoveBytes(source, destination, totalDataSize);
      }

    // adjust offsets up to the next PropOffset value if data is non-zero
    uint* ptr = currOffset;
    // This offset and every later one, up to but not including the end slot, are moved by shiftBy.
    // A zero slot stops the walk, so offsets are adjusted only until the first zero entry.
    if (ptr < lastAddressSize)
      {
      uint oldOffset;
      do
        {
        oldOffset = *(uint*)ptr;
        if (0 == oldOffset)
          break;

        *(uint*)ptr = oldOffset + (uint) shiftBy;
        // Offsets are 4-byte slots, so advancing a uint pointer by one reaches the next property's
        // offset.
        ptr = ptr + 1;
        } while (ptr < lastAddressSize);
      }

    *lastAddressSize = *lastAddressSize + (uint) shiftBy;
    return ECOStatus.Success;
    }

    /// <summary>
    /// Returns the reserved array count. On creation, the reserved array count may be less than the allocated array count,
    /// as the allocated count can be padded up to allow for further resizing without reallocating memory.
    /// </summary>
    /// <param name="propertyLayout">The layout</param>
    /// <returns>the reserverd array count</returns>
    internal uint GetReservedArrayCount(PropertyLayout  propertyLayout)
      {
      // A fixed-size array reports its declared size. Other arrays report their allocated count.
      if ((propertyLayout.m_typeFlags & PropertyLayout.PropertyLayoutTypeFlags.IS_FIXED_SIZE_ARRAY) ==
          PropertyLayout.PropertyLayoutTypeFlags.IS_FIXED_SIZE_ARRAY)
        return propertyLayout.m_modifierData;

      return GetAllocatedArrayCount(propertyLayout);
      }

    // This is not intended as a public method. Instances exceeding 2 gig are not supported by this code base.
    internal ECOStatus AllocateArray(string accessString, uint size)
    {
      ECOStatus ecoStatus;

      PropertyLayout  propertyAccessor    = null;
      ClassLayout layout = this.m_owningInstance.GetClassLayout();
      // An array is allocated only when it has no entries yet. For a non-empty array, Success from
      // the lookup is returned without any change.
      if ((ECOStatus.Success == (ecoStatus = layout.GetPropertyLayout (ref propertyAccessor, accessString))) && (0 == GetAllocatedArrayCount(propertyAccessor)))
        ecoStatus = this.InsertNullArrayElementsAt (propertyAccessor, 0, size);

      return ecoStatus;
    }

    void SetIsLoadedFlag (PropertyLayout propertyLayout)
      {
        uint propertyIndex = propertyLayout.m_propertyIndex;
      m_owningInstance.PerPropertyFlags.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyIndex, true);

      // If this property was a member of a struct array, we also mark the struct array as loaded
      uint parentStructIndex = propertyLayout.m_parentStructIndex;
      // Index 0 means that there is no parent struct. The recursion walks up through the nesting
      // levels and marks each enclosing property as loaded.
      if (parentStructIndex > 0)
        {
        PropertyLayout propertyLayoutParent = null;
        ClassLayout layout = this.m_owningInstance.GetClassLayout();
        if (ECOStatus.Success == layout.GetPropertyLayoutByIndex(ref propertyLayoutParent, parentStructIndex))
          SetIsLoadedFlag (propertyLayoutParent);  // only modify the value if the parent was actually in the class and accessible as a struct array
        }
      }

    ECOStatus SetPerPropertyBit (PropertyFlagIndex bitIndex, uint propertyIndex, [MarshalAs (UnmanagedType.U1)] bool setBit)
      {
      return m_owningInstance.PerPropertyFlags.SetPerPropertyBit (bitIndex, propertyIndex, setBit);
      }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    ClassLayout GetClassLayout ()
      {
      return m_owningInstance.GetClassLayout();
      }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms")]
    PerPropertyFlagsHolder PerPropertyFlags
      {
      get
        {
        return m_owningInstance.PerPropertyFlags;
        }
      }

    [return: MarshalAs (UnmanagedType.U1)]
    static bool ValueIsOfType (object obj, PrimitiveType primitiveType)
      {
      // obj must not be null, because GetType is called on it directly.
      Type objType = obj.GetType ();

      switch ((ushort) primitiveType)
        {
        case (ushort) PrimitiveType.Binary:
          return (objType == typeof(Byte[]));
        case (ushort) PrimitiveType.Boolean:
          return (objType == typeof(Boolean));
        case (ushort) PrimitiveType.DateTime:
          return (objType == typeof(DateTime));
        case (ushort) PrimitiveType.Double:
          return (objType == typeof(Double));
        case (ushort) PrimitiveType.Integer:
          // Both signed and unsigned 32-bit values are accepted for Integer, and both 64-bit forms
          // for Long. Only exact runtime types match, so no widening is done.
          return ((objType == typeof(int)) || (objType == typeof(UInt32)));
        case (ushort) PrimitiveType.Long:
          return ((objType == typeof(Int64)) || (objType == typeof(UInt64)));
        case (ushort) PrimitiveType.Point2D:
          return (objType == typeof(Bentley.GeometryNET.DPoint2d));
        case (ushort) PrimitiveType.Point3D:
          return (objType == typeof(Bentley.GeometryNET.DPoint3d));
        case (ushort) PrimitiveType.String:
          return (objType == typeof(String));
        }

      return false;
        }
  }
}
