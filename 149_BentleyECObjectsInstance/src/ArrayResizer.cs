/*
 * Grows an array property held in an ECDMemoryBuffer by inserting m_resizeElementCount slots at
 * m_resizeIndex, rewriting the array's bytes in place. The constructor measures the array layout
 * before and after the insert: a 4-byte count, one 32-bit null-flag word per started group of 32
 * elements, then a fixed section of per-element slots, and for variable-size elements secondary
 * data that the slots point into as offsets. ShiftDataFollowingResizeIndex must run first, because
 * it records the pointers that ShiftDataPreceedingResizeIndex reads. WriteArrayHeader then writes
 * the new count and moves the flag bits. Every move writes past the old end, so the buffer must
 * already have room for the larger array.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.GeometryNET;
using Bentley.Logging;
using Bentley.UI.Attributes;

namespace Bentley.ECObjects.Instance
    {
    internal unsafe partial class ArrayResizer
        {
        private PropertyLayout      m_propertyLayout;
        private ECDMemoryBuffer     m_buffer;
        /// <summary>
        /// m_data plus m_arrayOffset is the address of the array's count word, and every pointer
        /// built below starts from this sum.
        /// </summary>
        private uint                m_arrayOffset;

        /// <summary>
        /// Insert position and number of new elements; existing elements at or after m_resizeIndex
        /// end up m_resizeElementCount slots higher.
        /// </summary>
        private uint                m_resizeIndex;
        private uint                m_resizeElementCount;

        /// <summary>
        /// Total bytes by which the count, flag words and slots grow; every byte from the resize
        /// slot onward, and every secondary offset, moves by this amount.
        /// </summary>
        private uint                m_resizeFixedSectionByteCount;

        private PrimitiveType       m_elementType;
        private bool                m_elementTypeIsFixedSize;
        /// <summary>
        /// Width of one slot in the fixed section: the value itself for fixed-size elements,
        /// otherwise a 4-byte offset into the secondary data.
        /// </summary>
        private uint                m_elementSizeInFixedSection;

        /// <summary>
        /// Layout before the insert, taken from what the buffer reports for this property.
        /// </summary>
        private uint                m_preAllocatedArrayCount;
        private uint                m_preNullFlagBitmasksCount;
        private uint                m_preHeaderByteCount;
        private uint                m_preFixedSectionByteCount;
        private uint                m_preArrayByteCount;

        /// <summary>
        /// Layout after the insert, computed for preAllocated + m_resizeElementCount elements.
        /// </summary>
        private uint                m_postAllocatedArrayCount;
        private uint                m_postNullFlagBitmasksCount;
        private uint                m_postHeaderByteCount;
        private uint                m_postFixedSectionByteCount;

        /// <summary>
        /// Offset written into every new slot of a variable-size array.
        /// </summary>
        private uint                m_postSecondaryOffsetOfResizeIndex;

        /// <summary>
        /// Where slot m_resizeIndex starts before and after the trailing shift; set by
        /// ShiftDataFollowingResizeIndex and read by the later steps.
        /// </summary>
        private byte*               m_pResizeIndexPreShift;
        private byte*               m_pResizeIndexPostShift;

        private byte*               m_data;

        /// <summary>
        /// Only computes sizes; no array bytes are moved until the shift methods run.
        /// </summary>
        internal ArrayResizer (PropertyLayout propertyLayout, ECDMemoryBuffer ecdBuffer, uint resizeIndex, uint resizeElementCount)
            {
            m_propertyLayout            = propertyLayout;
            m_buffer                    = ecdBuffer;

            m_resizeIndex               = resizeIndex;
            m_resizeElementCount        = resizeElementCount;

            m_preAllocatedArrayCount    = m_buffer.GetAllocatedArrayCount (propertyLayout);

            ECTypeDescriptor typeDescriptor = propertyLayout.m_typeDescriptor;

            // Struct arrays are laid out as Integer elements, which gives them 4-byte slots; any
            // other non-primitive array falls back to Binary.
            if (typeDescriptor.IsPrimitiveArray ())
                m_elementType           = typeDescriptor.GetPrimitiveType ();
            else if (typeDescriptor.IsStructArray ())
                m_elementType           = PrimitiveType.Integer;
            else
                m_elementType           = PrimitiveType.Binary;

            // Bit 3 of m_typeFlags, or being a struct array, makes the slots hold values;
            // otherwise each slot holds an offset.
            byte isElementTypeBinary    = (byte)((((uint)propertyLayout.m_typeFlags >> 3) & 0x1));
            byte isHeterogeneousArray   = (byte) (typeDescriptor.IsStructArray () ? 1 : 0);

            m_elementTypeIsFixedSize    = (isElementTypeBinary|isHeterogeneousArray) != 0;

            if (m_elementTypeIsFixedSize)
                switch (m_elementType)
                    {
                    case PrimitiveType.Boolean:     m_elementSizeInFixedSection = 1; break;
                    case PrimitiveType.Integer:     m_elementSizeInFixedSection = 4; break;
                    case PrimitiveType.Long:        m_elementSizeInFixedSection = 8; break;
                    case PrimitiveType.Double:      m_elementSizeInFixedSection = 8; break;
                    case PrimitiveType.Point2D:     m_elementSizeInFixedSection = 16; break;
                    case PrimitiveType.Point3D:     m_elementSizeInFixedSection = 24; break;
                    case PrimitiveType.DateTime:    m_elementSizeInFixedSection = 8; break;
                    default:                        m_elementSizeInFixedSection = 0; break;
                    }
            else
                m_elementSizeInFixedSection = 4; // 4-byte element is offset to secondary portion

            // count nullflag bitmasks
            uint headerBytes    = 0;
            uint nullflags      = 0;
            uint count          = m_preAllocatedArrayCount;

            // One flag word per started group of 32 elements: 40 elements give (40>>5)+1 = 2
            // words, and exactly 32 give 1.
            if (0 != count)
                nullflags       = (count >> 5) + ((count & 0x1f)>0 ? 1u : 0u) ;

            m_preNullFlagBitmasksCount  = nullflags;

            // set nullflags and header bytes
            if (0 != count)
                headerBytes     = 4*nullflags + 4;

            // An empty array has no header; otherwise the header is the count word plus the flag
            // words, e.g. 4*2+4 = 12 bytes for 40 elements.
            m_preHeaderByteCount        = headerBytes;
            m_preFixedSectionByteCount  = m_elementSizeInFixedSection * count  + headerBytes;
            // Full current size of the property, secondary data included, which marks the end of
            // the region to shift.
            m_preArrayByteCount         = ecdBuffer.GetPropertyValueSize (propertyLayout);

            // set array values
            uint             totalCount = m_resizeElementCount + m_preAllocatedArrayCount;
            m_postAllocatedArrayCount   = totalCount;

            // count nullflag bitmasks
            uint postNullflags      = 0;
            uint postHeaderBytes    = 0;
            uint postCount          = totalCount;

            if (0 != postCount)
                postNullflags   = (postCount >> 5) + ((postCount & 0x1f)>0 ? 1u : 0u) ;

            m_postNullFlagBitmasksCount = postNullflags;

            // set nullflags and header bytes
            postHeaderBytes             = 4*postNullflags + 4;
            m_postHeaderByteCount       = postHeaderBytes;
            m_postFixedSectionByteCount = postHeaderBytes + m_elementSizeInFixedSection * totalCount;

            // Example: 40 Integer elements plus 5 gives pre = 4*40+12 = 172 and post = 4*45+12 =
            // 192, so everything from the resize slot on moves up 20 bytes.
            m_resizeFixedSectionByteCount = m_postFixedSectionByteCount - m_preFixedSectionByteCount;
            }

        internal ECOStatus ShiftDataFollowingResizeIndex ()
            {
            // Byte offset of slot m_resizeIndex in the old layout; inserting at index 10 in the
            // example gives 4*10+12 = 52.
            uint            offsetToResize      = m_elementSizeInFixedSection * m_resizeIndex + m_preHeaderByteCount;
            byte*           pResizeIndexPreShift= m_pResizeIndexPreShift = m_data + m_arrayOffset + offsetToResize;
            byte*           pResizeIndexPostShift;
            pResizeIndexPostShift               = m_pResizeIndexPostShift = pResizeIndexPreShift + m_resizeFixedSectionByteCount;
            
            uint            bytesToMove         = m_preArrayByteCount;

            // Everything from that slot to the end of the property moves up by the growth in one
            // overlapping move, e.g. 172-52 = 120 bytes from offset 52 to 72; inserting at or past
            // the end moves nothing.
            if (bytesToMove > offsetToResize)
                memmove (pResizeIndexPostShift, pResizeIndexPreShift, bytesToMove - offsetToResize);

            // Offsets are rebased only after the move, because that step reads the moved slot at
            // m_pResizeIndexPostShift.
            return SetSecondaryOffsetsFollowingResizeIndex();
            }

        internal ECOStatus SetSecondaryOffsetsFollowingResizeIndex()
            {
            // Fixed-size slots hold values, not offsets, so nothing needs rebasing.
            if (m_elementTypeIsFixedSize)
                return ECOStatus.Success;

            // For each secondary element AFTER the resize, increment the offset by the requested size increase
            uint                preResizeIndexArrayCount        = m_preAllocatedArrayCount;
            uint                resizeIndex                     = m_resizeIndex;

            // how many (from the run of trailing) secondary offsets after the run to shift
            uint byteCountToSet                                 = (preResizeIndexArrayCount <= resizeIndex ? 0 : preResizeIndexArrayCount - resizeIndex);

            // When appending, the new elements take the property's current value size as their
            // offset. Otherwise they take the old offset of the element now following them, plus
            // the growth, so they start where that element's data now starts and hold no bytes.
            if (0 == byteCountToSet)
                m_postSecondaryOffsetOfResizeIndex              = m_buffer.GetPropertyValueSize (m_propertyLayout);
            else
                m_postSecondaryOffsetOfResizeIndex              = (*((UInt32*)m_pResizeIndexPostShift)) + m_resizeFixedSectionByteCount;

            // The new slots lie directly below the moved slot at m_pResizeIndexPostShift.
            UInt32*             pNewSecondaryOffset             = (UInt32*) (m_pResizeIndexPostShift - m_elementSizeInFixedSection * m_resizeElementCount);

            for (uint offsetIndex = 0; offsetIndex < m_resizeElementCount; offsetIndex++)
                *(pNewSecondaryOffset + offsetIndex)            = m_postSecondaryOffsetOfResizeIndex;

            uint                postResizeIndex;
             
            // The moved elements' secondary data was pushed up by the growth together with the
            // fixed section, so their offsets rise by the same amount. This loop runs after the
            // read above, so that slot's growth is not added twice.
            for (postResizeIndex = m_resizeElementCount; postResizeIndex < m_resizeElementCount+byteCountToSet; postResizeIndex++)
                *(pNewSecondaryOffset + postResizeIndex)         = *(pNewSecondaryOffset + postResizeIndex) + m_resizeFixedSectionByteCount;

            return ECOStatus.Success;
            }

        internal ECOStatus ShiftDataPreceedingResizeIndex ()
            {
            // Inserting at index 0 leaves no earlier slots to move or rebase.
            if (m_resizeIndex == 0)
                return ECOStatus.Success;

            // preceeding resize index, shift start of array to expansion point or before
            uint            arrayOffset     = m_arrayOffset;

            byte* pData                    = m_data;
            byte* pPreStartOfArray         = pData + m_preHeaderByteCount + arrayOffset;
            byte* pPostStartOfArray        = pData + m_postHeaderByteCount + arrayOffset;

            // Bytes of the slots before the insert point, elemSize*resizeIndex, e.g. 4*10 = 40.
            // They move up only by the header growth, and this must follow the trailing shift, or
            // the move could overwrite slot bytes not yet shifted.
            uint  bytesToMove               = (uint)(m_pResizeIndexPreShift - pPreStartOfArray);

            // When the number of flag words is unchanged the slots stay in place, but their
            // offsets are still rebased below.
            if (pPostStartOfArray != pPreStartOfArray)
                memmove ((void *)pPostStartOfArray, (void *)pPreStartOfArray, bytesToMove);

            return SetSecondaryOffsetsPreceedingResizeIndex((UInt32*)pPostStartOfArray, bytesToMove);
            }

        internal ECOStatus SetSecondaryOffsetsPreceedingResizeIndex (UInt32 * pSecondaryOffset, UInt32 byteCountToSet)
            {
            if (m_elementTypeIsFixedSize)
                return ECOStatus.Success;

            // All secondary data lay inside the region that ShiftDataFollowingResizeIndex moved,
            // so the offsets of the earlier elements also rise by the full growth.
            for (uint offsetIndex = 0; offsetIndex < m_resizeIndex; offsetIndex++)
                *(pSecondaryOffset + offsetIndex) = *(pSecondaryOffset + offsetIndex) + (UInt32) m_resizeFixedSectionByteCount;

            return ECOStatus.Success;
            }

        internal ECOStatus WriteArrayHeader ()
            {
            // The count word comes first, followed by the null-flag words at offset 4.
            byte*   pCurrent        = m_data + m_arrayOffset;
            UInt32* pArrayCount     = (UInt32 *) pCurrent;
            *pArrayCount            = m_postAllocatedArrayCount;

            UInt32* pNullFlags      = (UInt32 *) (pCurrent+4);
            UInt32  previousNullflags   = m_preNullFlagBitmasksCount;
            UInt32  postNullflags       = m_postNullFlagBitmasksCount;

            // Flag words added by the resize are filled with every bit set before any bits are
            // moved into them.
            if (postNullflags > previousNullflags)
                {
                // set all the new nullflag bits
                UInt32* pNewFlag = (pNullFlags + previousNullflags);
                uint byteCountToSet = postNullflags - previousNullflags;

                for (uint offsetIndex = 0; offsetIndex < byteCountToSet; offsetIndex++)
                    *(pNewFlag + offsetIndex) = 0xffffffffu;
                }

            // copy nullflags values
            uint previousCount = m_preAllocatedArrayCount;
            uint resizeIndex = m_resizeIndex;
            // Flag bits of the elements from m_resizeIndex to the old end move to indices
            // m_resizeElementCount higher.
            uint byteCountToCopy = (previousCount > resizeIndex ? previousCount - resizeIndex : 0);


            // Loop bwd (move top half up, starting from the top)
            for(uint i = 1; i <=  byteCountToCopy; ++i)
                {
                // Walking down from the top keeps source bits intact, since each target index is
                // higher than its source. Example: inserting 5 at 10 into 40 copies 30 bits,
                // starting with old 39 (word 1, bit 7) to new 44 (word 1, bit 12).
                uint lowArrayIndex            = (previousCount - i);
                // C# masks an int shift count to its low 5 bits, so 1 << index selects bit index %
                // 32 of the word chosen by index >> 5.
                bool lowBitIsSet              = (0 != (1 << (int)lowArrayIndex  & *(pNullFlags + (lowArrayIndex >> 5))));
                uint highArrayIndex           = (m_postAllocatedArrayCount - i);
                UInt32* pHighFlags            = pNullFlags + (highArrayIndex >> 5);
                UInt32  mask                  = (UInt32) (1u << (int)highArrayIndex);

                // The target bit is set or cleared only where it differs from the source bit.
                if (lowBitIsSet)
                    {
                    UInt32 buffer = (UInt32)(*pHighFlags);
                    if (0 == (buffer & mask))
                        *pHighFlags = (buffer | mask);
                    }
                else
                    {
                    UInt32 buffer = (UInt32)(*pHighFlags);
                    if (mask == (buffer & mask))
                        *pHighFlags = (buffer ^ mask);
                    }
                }

            // OR into nullflags 
            for (uint resizeoffset = 0; resizeoffset < m_resizeElementCount; resizeoffset++)
                {
                // Every inserted element gets its flag bit set, matching the state of the freshly
                // filled words.
                uint arrayIndex                 = resizeoffset + m_resizeIndex;
                UInt32* pFlags                  = pNullFlags + (arrayIndex >> 5);
                UInt32  mask                    = (UInt32) (1u << (int)(arrayIndex));

                UInt32 buffer                   = (UInt32)(*pFlags);
                if (0 == (buffer & mask))
                    *pFlags                     = (buffer | mask);
                }

            return ECOStatus.Success;
            }

        private static void memmove (void* destination, void* source, uint byteCount)
            {
            // Both shifts rely on overlapping ranges being handled, which Buffer.MemoryCopy does not do under Mono.
            ECDMemoryBuffer.MoveBytes ((byte*)destination, (byte*)source, byteCount);
            }
        }
    }
