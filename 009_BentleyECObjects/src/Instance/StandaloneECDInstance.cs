using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Computes, for one array property, the byte layout of its fixed section before and after
    /// adding elements, so the caller can tell how much the buffer must grow.
    /// </summary>
    internal class ArrayResizer
        {
        PropertyLayout m_propertyLayout;
        ECDMemoryBuffer m_buffer;

        uint m_arrayOffset;
        uint m_resizeIndex;
        uint m_resizeElementCount;
        uint m_resizeFixedSectionByteCount;

        PrimitiveType m_elementType;
        bool m_elementTypeIsFixedSize;
        uint m_elementSizeInFixedSection;

        uint m_preAllocatedArrayCount;
        uint m_preNullFlagBitmasksCount;
        uint m_preHeaderByteCount;
        uint m_preFixedSectionByteCount;
        uint m_preArrayByteCount;

        uint m_postAllocatedArrayCount;
        uint m_postNullFlagBitmasksCount;
        uint m_postHeaderByteCount;
        uint m_postFixedSectionByteCount;
        uint m_postSecondaryOffsetOfResizeIndex;
        unsafe byte* m_pResizeIndexPreShift;
        unsafe byte* m_pResizeIndexPostShift;
        unsafe byte* m_data;

        internal ArrayResizer (PropertyLayout propertyLayout, ECDMemoryBuffer ecdBuffer, uint resizeIndex, uint resizeElementCount)
            {
            m_propertyLayout = propertyLayout;
            m_buffer = ecdBuffer;
            m_resizeIndex = resizeIndex;
            m_resizeElementCount = resizeElementCount;

            m_preAllocatedArrayCount = m_buffer.GetAllocatedArrayCount (propertyLayout);

            ECTypeDescriptor type = propertyLayout.m_typeDescriptor;

            if (type.IsPrimitiveArray())
                m_elementType = type.GetPrimitiveType();

            else if (type.IsStructArray())
                m_elementType = PrimitiveType.Integer; 
            
            else
                m_elementType = PrimitiveType.Binary;
            
            // Bit 3 of the type flags marks the element type as fixed size; struct arrays always
            // count as fixed size because each element is treated as a 4-byte Integer entry.
            m_elementTypeIsFixedSize = ((propertyLayout.m_typeFlags >> 3) & 0x01) != 0 || type.IsStructArray();

            if (m_elementTypeIsFixedSize)
                {
                // Fixed-size elements are stored inline at these byte widths; any other primitive
                // type falls through with a width of 0.
                switch (m_elementType)
                    {
                    case PrimitiveType.Boolean: 

                        m_elementSizeInFixedSection = 1; 
                        break;

                    case PrimitiveType.DateTime: 

                        m_elementSizeInFixedSection = 8; 
                        break;
 
                    case PrimitiveType.Double: 

                        m_elementSizeInFixedSection = 8; 
                        break;

                    case PrimitiveType.Integer:
 
                        m_elementSizeInFixedSection = 4; 
                        break;
 
                    case PrimitiveType.Long:
 
                        m_elementSizeInFixedSection = 8; 
                        break;
 
                    case PrimitiveType.Point2D: 

                        m_elementSizeInFixedSection = 16; 
                        break;
 
                    case PrimitiveType.Point3D: 

                        m_elementSizeInFixedSection = 24;
                        break;

                    default:

                        m_elementSizeInFixedSection = 0;
                        break;
                    }
                }
            else
                {
                // Variable-size elements keep only a 4-byte entry each in the fixed section, with
                // the data itself stored elsewhere.
                m_elementSizeInFixedSection = 4;
                }

            // This calculation is based off of the padding data calculations that are done.  For arrays, we are using 4 byte alignment
            // for padding data sizes.

            m_preNullFlagBitmasksCount = m_preAllocatedArrayCount / 32;

            // Rounds up to whole 32-bit bitmasks, one null flag per element; for example, 33
            // elements need 2 bitmasks.
            if ((m_preAllocatedArrayCount % 32) > 0)
                {
                m_preNullFlagBitmasksCount++;
                }

            // The header is one 4-byte count plus one 4-byte word per bitmask; for example, 33
            // elements give (1 + 2) * 4 = 24 bytes. An array with nothing allocated has no header
            // at all.
            m_preHeaderByteCount = (m_preAllocatedArrayCount == 0 ? 0 : (1 + m_preNullFlagBitmasksCount) * 4);
            m_preFixedSectionByteCount = (m_elementSizeInFixedSection * m_preAllocatedArrayCount) + m_preHeaderByteCount;
            m_preArrayByteCount = ecdBuffer.GetPropertyValueSize (propertyLayout);

            // The resize only ever adds elements, so the post counts can only be equal to or
            // larger than the pre counts.
            m_postAllocatedArrayCount = m_preAllocatedArrayCount + m_resizeElementCount;

            m_postNullFlagBitmasksCount = m_postAllocatedArrayCount / 32;

            if ((m_postAllocatedArrayCount % 32) > 0)
                {
                m_postNullFlagBitmasksCount++;
                }

            // Unlike the pre header, this is never 0, because the header is always written once
            // the array is resized.
            m_postHeaderByteCount = (uint) ((1 + m_postNullFlagBitmasksCount) * 4);

            m_postFixedSectionByteCount = m_elementSizeInFixedSection * m_postAllocatedArrayCount + m_postHeaderByteCount;


            // The value we are returning here is an estimate, but a close one.  It could vary slightly from atual resize required.

            m_resizeFixedSectionByteCount = m_postFixedSectionByteCount - m_preFixedSectionByteCount;
            
            }

        }

    /// <summary>
    /// An efficient instance that contains its own in-memory buffer to hold the instance's property data.  Optimized for memory usage and direct loading of structured data.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    [DefaultMember ("Item")]
    [SuppressMessage ("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public partial class StandaloneECDInstance : ECDInstance, IMemoryBasedECDInstance
        {
        ECDMemoryBuffer m_buffer;

        /// <summary>
        /// Gets the property value container.
        /// </summary>
        protected internal override IECDValueContainer ECDValueContainer //ECDInstance
            {
            get { return m_buffer; }
            }

        /// <summary>
        /// Clears the property values in the instance and
        /// also clears all of the flags which hold the state 
        /// of each property value. Note that this does not
        /// clear property values from primitive array properties.
        /// </summary>
        public void ClearValues() //ECDInstance
            {
            // The buffer is cleared first, and then the flags are cleared so that no value is
            // still marked as set or changed for data that is gone.
            m_buffer.ClearData();
            PerPropertyFlags.ClearAllFlags();
            }

        /// <summary>
        /// Returns a new ECDInstance that is a clone of this ECDynamic.
        /// object.
        /// <para>The value of the new instance property <see cref="ECDInstance.InstanceId"/> will be same as 
        /// the value of this instance property <see cref="InstanceId"/>.</para>
        /// </summary>
        /// <returns>A new ECDInstance clone.</returns>
        //IECInstance
        public override object Clone()
            {
            // CreateClone copies the buffer data but does not set the id, so the id is assigned
            // here to match the source.
            ECDInstance clonedInstance = StandaloneECDInstance.CreateClone (this);
            clonedInstance.InstanceId = this.InstanceId;

            return clonedInstance;
            }

        #region IMemoryBasedECDInstance members

        /// <summary>
        /// Gets the memory buffer.
        /// </summary>
        public virtual ECDMemoryBuffer MemoryBuffer
            {
            get { return m_buffer; }
            }

        /// <summary>
        /// Gets the instance. This allows a client code to not have to cast their
        /// IMemoryBasedECDInstance to IECInstance in order to pass it into
        /// methods which operate on IECInstances.
        /// </summary>
        public virtual ECDInstance Instance
            {
            get { return this as ECDInstance; }
            }

        /// <summary>
        /// Performs a deep copy on the specified object.
        /// </summary>
        /// <param name="memoryInstance">The IMemoryBasedECDInstance to be cloned</param>
        /// <returns>
        /// An new StandaloneECDInstance that is a copy of the
        /// specified IMemoryBasedECDInstance.
        /// </returns>
        public static ECDInstance CreateClone(IMemoryBasedECDInstance memoryInstance)
            {
            ECClass classDefinition = memoryInstance.Instance.ClassDefinition;
            // The clone gets a new, separate buffer for the same class, and the instance data is
            // then copied into it.
            StandaloneECDInstance clonedInstance = new StandaloneECDInstance (classDefinition);
            IMemoryBasedECDInstance.CopyInstanceData (clonedInstance, memoryInstance);

            return clonedInstance;
            }
        #endregion
        }
    }
