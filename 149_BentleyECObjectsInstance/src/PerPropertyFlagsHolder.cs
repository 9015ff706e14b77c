/*
 * Keeps an instance's per-property flag bits in a byte array initialized from a class layout at
 * construction. It exposes the buffer, its length, the bits per property and the entry count to
 * ECDInstance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Bentley.ECObjects.Instance
    {
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms")]
    public partial class PerPropertyFlagsHolder
        {
        internal static readonly uint BITS_PER_FLAGSBITMASK = 32u;
        
        /// <summary>
        /// Sets how many property indices, starting at 0, SetBitForAllProperties walks.
        /// </summary>
        private int m_numProperties;

        private byte m_numBitsPerProperty;
        private uint m_numPerPropertyFlagsEntries;
        private byte[] m_perPropertyFlags;
        /// <summary>
        /// Returns zero when no buffer exists, otherwise the length in bytes.
        /// </summary>
        internal int BufferSize
            {
            get
                {
                byte[] perPropertyFlags = m_perPropertyFlags;
                if (null == perPropertyFlags)
                    {
                    return 0;
                    }

                return perPropertyFlags.Length;
                }
            }

        internal int NumBitsPerProperty
            {
            get
                {
                return m_numBitsPerProperty;
                }
            }

        /// <summary>
        /// Returns the array itself rather than a copy; ECDInstance.GetPerPropertyFlagsDataBuffer
        /// passes it on unchanged.
        /// </summary>
        internal byte[] DataBuffer
            {
            get
                {
                return m_perPropertyFlags;
                }
            }
        internal int NumEntries
            {
            get
                {
                return (int) m_numPerPropertyFlagsEntries;
                }
            }

        [SuppressMessage ("Microsoft.Naming", "CA1726:UsePreferredTerms")]
        [SuppressMessage ("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public PerPropertyFlagsHolder(ClassLayout numPerPropertyFlagsEntries)
            {
            InitializePerPropertyFlags(numPerPropertyFlagsEntries);
            }

        /// <summary>
        /// Applies the bit to indices 0 through m_numProperties - 1 in order and returns the first
        /// failing status; bits set before that failure stay set.
        /// </summary>
        public ECOStatus SetBitForAllProperties(PropertyFlagIndex bitIndex, [MarshalAs (UnmanagedType.U1)] bool setBit)
            {
            for (uint ii = 0; ii < (uint) m_numProperties; ++ii)
                {
                ECOStatus status = SetPerPropertyBit(bitIndex, ii, setBit);

                if (ECOStatus.Success != status)
                    {
                    return status;
                    }
                }

            return ECOStatus.Success;
            }
        }
    }
