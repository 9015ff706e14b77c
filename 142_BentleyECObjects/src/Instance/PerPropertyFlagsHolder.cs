using System;
using Bentley.ECObjects.ECInstance;
using Bentley.ECObjects.Utils;
using Bentley.ECObjects.Collections;
using Bentley.ECObjects.ECP;
using Bentley.ECObjects.ECP.Internal;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.ECObjects.SchemaNamespace;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// Provides per property flags allocation for the primitive/struct values and NULL or nonNULL flags
    /// for the value of each property in the class layout. These property flags are used to manage the memory
    /// allocation of the values buffer.
    /// </summary>
    /// <remarks>
    /// This class provides per property flags, which are allocated in contiguous manner in the
    /// internal buffer whose size is calculated based on the number of bits per property and
    /// number of properties.</remarks>    
    partial class PerPropertyFlagsHolder
    {
        #region Private data members

        /// <summary>
        /// Size of the bitmask int
        /// </summary>
        public static readonly uint BITS_PER_FLAGSBITMASK = sizeof(int) * 8;

        private static bool s_numBitsForValueMembersLoaded;     //!< whether the number of flags has been loaded.
        private static byte s_numBitsForValueMembers;           //!< number of flags per property value.

        private int m_numProperties;                        //!< number of properties in the ECClass.
        private byte m_numBitsPerProperty;                  //!< bits allocated per property.
        private uint m_numPerPropertyFlagsEntries;          //!< number of per property flags entries.
        private byte[] m_perPropertyFlags;                  //!< per property flags.

        #endregion

        /// <summary>
        /// Initializes the per property flags.
        /// </summary>
        private void InitializePerPropertyFlags (ClassLayout classLayout)
        {
            //!< if per property flags are not loaded, load the number of flags.
            if (!s_numBitsForValueMembersLoaded)
            {
                // The per property bit count is the number of PropertyFlagIndex values. It is
                // cached in statics and shared by all holders.
                s_numBitsForValueMembers = (byte) Enum.GetValues (typeof (PropertyFlagIndex)).Length;
                s_numBitsForValueMembersLoaded = true;
            }

            // A property gets at most 16 flag bits, however many PropertyFlagIndex values exist.
            byte numBitsPerProperty = s_numBitsForValueMembers > 16 ? (byte) 16 : (byte) s_numBitsForValueMembers;
            uint numProperties    = classLayout.GetPropertyCount ();

            m_numBitsPerProperty = numBitsPerProperty;
            m_numProperties = (int) numProperties;

            // The property count is checked as an int, so a count above int.MaxValue reads as
            // negative and gets no buffer.
            if (numBitsPerProperty > 0 && (int) numProperties > 0)
            {
                // using the following formula, calculate the number of Int32s required to hold all of the
                // flags for this class.
                // Number of Required Int32s : BitmaskSize = ( uRemainder + ( BitsPerProperty * BitmaskSize ) ) / BitmaskSize
                uint i32RequiredForAllPerPropertyFlags =
                    ((BITS_PER_FLAGSBITMASK + (numBitsPerProperty * numProperties)) / BITS_PER_FLAGSBITMASK);

                // The formula adds a full Int32 before dividing, so it rounds up and adds one
                // spare entry when the bits fill whole Int32s exactly. With 3 bits and 10
                // properties, (32 + 30) / 32 gives 1 entry. With 4 bits and 8 properties, (32 +
                // 32) / 32 gives 2 entries, though 32 bits would fit in one.
                m_numPerPropertyFlagsEntries = i32RequiredForAllPerPropertyFlags;
                // Shifting left by 2 multiplies by 4, the byte size of an Int32, so 2 entries give
                // an 8 byte buffer.
                int bufferSize = (int) (i32RequiredForAllPerPropertyFlags << 2);
                m_perPropertyFlags = new byte[bufferSize];
            }
            else
            {
                // A layout with no properties, or no flag bits, keeps a null buffer and zero
                // entries. BufferSize then reports 0.
                m_numPerPropertyFlagsEntries = 0;
                m_perPropertyFlags = null;
            }
        }

        #region Implicitly Public member functions

        /// <summary>
        /// Sets the specified bit for all the properties.
        /// </summary>
        /// <param name="bitIndex">Index of the bit should be specified while setting the bit for all properties. Use 
        /// <see cref="Bentley.ECObjects.Instance.PropertyFlagIndex"/> for specifying bit index.</param>
        /// <param name="setBit">if set to <c>true</c> set the specified bit on.</param>
        /// <returns>SUCCESS if the bit is set or reset else error code.</returns>
        /// <remarks>
        /// Use this function for specifying NULL or nonNULL as well as moving the data back and forth</remarks>
        internal ECOStatus SetBitForAllProperties (PropertyFlagIndex bitIndex, [MarshalAs (UnmanagedType.U1)] bool setBit)
        {
            for (uint nPropertyIndex = 0; nPropertyIndex < (uint) m_numProperties; nPropertyIndex++)
            {
                // The loop stops at the first failure and returns its status. Properties before it
                // have already been changed.
                ECOStatus status = SetPerPropertyBit (bitIndex, nPropertyIndex, setBit);
                if (ECOStatus.Success != status)
                    return status;
            }

            return ECOStatus.Success;
        }
        #endregion


        #region Internal properties

        internal int BufferSize
        {
            get 
            {
                // The field is read once into a local, so the null check and the Length read use
                // the same array.
                var perPropertyFlags = m_perPropertyFlags;
                if (null == perPropertyFlags) 
                {
                    return 0;
                }
                return perPropertyFlags.Length;
            }
        }
        internal int NumBitsPerProperty 
        {
            get { return m_numBitsPerProperty; }
        }
        internal byte[] DataBuffer 
        {
            get { return m_perPropertyFlags; }
        }
        internal Int32 NumEntries 
        {
            get { return (Int32)m_numPerPropertyFlagsEntries; }
        }
                
        #endregion

        public PerPropertyFlagsHolder(ClassLayout numPerPropertyFlagsEntries)
        {
            // The buffer is sized from the property count of the given layout.
            InitializePerPropertyFlags(numPerPropertyFlagsEntries);
        }
    }
}
