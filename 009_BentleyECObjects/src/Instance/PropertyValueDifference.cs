using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// Represents the difference in a property value
    /// </summary>
    [DataContract(Namespace = "http://Bentley.ECObjects.Instance")]
    public struct PropertyValueDifference
        {
        /// <summary>
        /// All three strings may be null. A default struct has all three null.
        /// </summary>
        private string m_accessString;
        private string m_beforeState;
        private string m_afterState;

        /// <summary>
        /// Gets or sets the access string of the changing property.
        /// </summary>
        [DataMember]
        public string AccessString
            {
            get { return m_accessString; }
            set { m_accessString = value; }
            }

        /// <summary>
        /// Gets or sets the value of the property before it changed.
        /// </summary>
        [DataMember]
        public string Before
            {
            get { return m_beforeState; }
            set { m_beforeState = value; }
            }

        /// <summary>
        /// Gets or sets the value of the property after it changed.
        /// </summary>
        [DataMember]
        public string After
            {
            get { return m_afterState; }
            set { m_afterState = value; }
            }

        /// <summary>
        /// Overrides the standard equality operator.
        /// </summary>
        public static bool operator ==(PropertyValueDifference firstDifferenceRecord, PropertyValueDifference secondDifferenceRecord)
            {
            // CompareOrdinal is case-sensitive, treats two nulls as equal, and treats null as
            // different from "".
            if (0 != String.CompareOrdinal(firstDifferenceRecord.AccessString, secondDifferenceRecord.AccessString))
                return false;
                
            if (0 != String.CompareOrdinal(firstDifferenceRecord.Before, secondDifferenceRecord.Before))
                return false;

            if (0 != String.CompareOrdinal(firstDifferenceRecord.After, secondDifferenceRecord.After))
                return false;

            return true;
            }

        /// <summary>
        /// Overrides the standard inequality operator.
        /// </summary>
        public static bool operator !=(PropertyValueDifference firstDifferenceRecord, PropertyValueDifference secondDifferenceRecord)
            {
            return !(firstDifferenceRecord == secondDifferenceRecord);
            }

        /// <summary>
        /// Overrides the standard equals implementation.
        /// </summary>
        public override bool Equals(Object obj)
            {
            // Null or any other type, boxed or not, is never equal.
            return (obj is PropertyValueDifference) && (this == (PropertyValueDifference) obj);
            }

        /// <summary>
        /// Overrides the standard get hash implementation.
        /// </summary>
        public override int GetHashCode()
            {
            // A null member contributes 0. XOR keeps equal records hashing equally, but records
            // with Before and After swapped also share a hash.
            return (this.AccessString == null ? 0 : this.AccessString.GetHashCode())
                ^ (this.Before == null ? 0 : this.Before.GetHashCode())
                ^ (this.After == null ? 0 : this.After.GetHashCode());
            }
        }
}
