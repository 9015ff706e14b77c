using System;
using System.IO;

namespace Bentley.ECObjects.Instance
    {
    public partial class PerPropertyFlagsHolder
        {
        /// <summary>
        /// Flags are packed property after property, m_numBitsPerProperty bits each, PropertyFlagIndex
        /// giving the bit within a property; bit n lies in byte n / 8.
        /// </summary>
        private bool GetBitPosition (PropertyFlagIndex bitIndex, uint propertyIndex, out int bitPosition)
            {
            bitPosition = (int)(propertyIndex * m_numBitsPerProperty) + (int)bitIndex;
            return null != m_perPropertyFlags && (int)bitIndex >= 0 && (int)bitIndex < m_numBitsPerProperty && propertyIndex < (uint)m_numProperties;
            }

        /// <summary>True when the flag is set for the property; an index out of range gives false.</summary>
        public bool IsPerPropertyBitSet (PropertyFlagIndex bitIndex, uint propertyIndex)
            {
            int bit;
            return GetBitPosition (bitIndex, propertyIndex, out bit) && 0 != (m_perPropertyFlags[bit >> 3] & (1 << (bit & 7)));
            }

        /// <summary>Sets or clears the flag of one property.</summary>
        public ECOStatus SetPerPropertyBit (PropertyFlagIndex bitIndex, uint propertyIndex, bool setBit)
            {
            int bit;
            if (!GetBitPosition (bitIndex, propertyIndex, out bit))
                return ECOStatus.InvalidIndexForPerPropertyFlag;

            if (setBit)
                m_perPropertyFlags[bit >> 3] |= (byte)(1 << (bit & 7));
            else
                m_perPropertyFlags[bit >> 3] &= (byte)~(1 << (bit & 7));
            return ECOStatus.Success;
            }

        /// <summary>True when the flag is set for any property.</summary>
        public bool IsAnyPerPropertyBitSet (PropertyFlagIndex bitIndex)
            {
            for (uint index = 0; index < (uint)m_numProperties; index++)
                if (IsPerPropertyBitSet (bitIndex, index))
                    return true;
            return false;
            }

        /// <summary>Clears every flag of every property.</summary>
        public void ClearAllFlags ()
            {
            if (null != m_perPropertyFlags)
                Array.Clear (m_perPropertyFlags, 0, m_perPropertyFlags.Length);
            }

        /// <summary>Writes one line per property listing its flags.</summary>
        public void Dump (TextWriter output, string linePrefix)
            {
            for (uint index = 0; index < (uint)m_numProperties; index++)
                {
                string flags = string.Empty;
                for (int bit = 0; bit < m_numBitsPerProperty; bit++)
                    flags += IsPerPropertyBitSet ((PropertyFlagIndex)bit, index) ? ((PropertyFlagIndex)bit).ToString () + " " : string.Empty;
                output.WriteLine ("{0}Property {1}: {2}", linePrefix, index, flags.Trim ());
                }
            }
        }
    }
