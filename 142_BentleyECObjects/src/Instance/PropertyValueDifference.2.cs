using System.Runtime.Serialization;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Denotes a difference where <see cref="IECValueContainer"/>s have different values.
    /// </summary>
    [DataContract (Namespace = "http://Bentley.ECObjects.Instance")]
    public struct PropertyValueDifference
        {
        private string m_accessString;
        private string m_beforeState;
        private string m_afterState;

        /// <summary>
        /// The Access String of the <see cref="IECValueContainer"/> that has differing values.
        /// </summary>
        [DataMember]
        public string AccessString
            {
            get { return m_accessString; }
            set { m_accessString = value; }
            }

        /// <summary>
        /// State of <see cref="IECValueContainer"/> before changes were made.
        /// </summary>
        [DataMember]
        public string Before
            {
            get { return m_beforeState; }
            set { m_beforeState = value; }
            }

        /// <summary>
        /// State of <see cref="IECValueContainer"/> after changes were made.
        /// </summary>
        [DataMember]
        public string After
            {
            get { return m_afterState; }
            set { m_afterState = value; }
            }

        /// <summary>
        /// Returns true if the specified <see cref="PropertyValueDifference"/>s are identical, false otherwise.
        /// </summary>
        /// <param name="firstDifferenceRecord">First record to check.</param>
        /// <param name="secondDifferenceRecord">Second record to check.</param>
        /// <returns>
        /// True if <paramref name="firstDifferenceRecord"/> and <paramref name="secondDifferenceRecord"/> are identical, false otherwise.
        /// </returns>
        public static bool operator == (PropertyValueDifference firstDifferenceRecord, PropertyValueDifference secondDifferenceRecord)
            {
            // Ordinal comparison is case-sensitive and culture-independent. Two null strings
            // compare equal, so two default instances are equal.
            if (string.CompareOrdinal (firstDifferenceRecord.AccessString, secondDifferenceRecord.AccessString) != 0)
                return false;

            if (string.CompareOrdinal (firstDifferenceRecord.Before, secondDifferenceRecord.Before) != 0)
                return false;

            if (string.CompareOrdinal (firstDifferenceRecord.After, secondDifferenceRecord.After) != 0)
                return false;

            return true;
            }

        /// <summary>
        /// Returns true if the specified <see cref="PropertyValueDifference"/>s are different, false otherwise.
        /// </summary>
        /// <param name="firstDifferenceRecord">First record to check.</param>
        /// <param name="secondDifferenceRecord">Second record to check.</param>
        /// <returns>
        /// True if <paramref name="firstDifferenceRecord"/> and <paramref name="secondDifferenceRecord"/> are different, false otherwise.
        /// </returns>
        public static bool operator != (PropertyValueDifference firstDifferenceRecord, PropertyValueDifference secondDifferenceRecord)
            {
            return !(firstDifferenceRecord == secondDifferenceRecord);
            }
        
        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
            {
            // Only a boxed PropertyValueDifference can match. A null or any other type gives
            // false.
            if (obj is PropertyValueDifference)
                return (this == (PropertyValueDifference)obj);

            return false;
            }

        /// <summary>
        /// Returns the store hash code for current value.
        /// </summary>
        public override int GetHashCode ()
            {
            // Null members count as 0 so that equal records, including default ones, hash alike.
            // Because XOR ignores order, Before "a" with After "b" and Before "b" with After "a"
            // share a hash while comparing unequal.
            return (this.AccessString == null ? 0 : this.AccessString.GetHashCode()) ^
                   (this.Before == null ? 0 : this.Before.GetHashCode()) ^
                   (this.After == null ? 0 : this.After.GetHashCode());
            }
        }
    }
