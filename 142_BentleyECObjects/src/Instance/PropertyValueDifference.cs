namespace Bentley.ECObjects.Instance
    {
    using System.Runtime.Serialization;

    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Globalization;


    /// <summary>
    /// Describes differences in property values
    /// </summary>
    [DataContract(Namespace="http://Bentley.ECObjects.Instance")]
    public struct PropertyValueDifference
        {
        /// <summary>
        /// A default value has all three strings null. Equality and hashing use the same three
        /// fields, so values can serve as dictionary or set keys.
        /// </summary>
        string m_accessString;
        string m_beforeState;
        string m_afterState;

        /// <summary>
        /// The property accessString
        /// </summary>
        [DataMember]
        public string AccessString { get { return m_accessString; } set { m_accessString = value; } }

        /// <summary>
        /// The value before
        /// </summary>
        [DataMember]
        public string Before { get { return m_beforeState; } set { m_beforeState = value; } }

        /// <summary>
        /// The value after
        /// </summary>
        [DataMember]
        public string After { get { return m_afterState; } set { m_afterState = value; } }
        
        /// <summary>
        /// The comparison operator
        /// </summary>
        /// <param name="firstDifferenceRecord"></param>
        /// <param name="secondDifferenceRecord"></param>
        /// <returns></returns>
        public static bool operator == (PropertyValueDifference firstDifferenceRecord, PropertyValueDifference secondDifferenceRecord)
            {
            // The comparison is ordinal: case-sensitive and culture-independent. Two nulls compare
            // equal, while null never equals a non-null string.
            if (0 != string.CompareOrdinal (firstDifferenceRecord.AccessString, secondDifferenceRecord.AccessString))
                return false;
            if (0 != string.CompareOrdinal (firstDifferenceRecord.Before, secondDifferenceRecord.Before))
                return false;
            if (0 != string.CompareOrdinal (firstDifferenceRecord.After, secondDifferenceRecord.After))
                return false;
            return true;
            }

        /// <summary>
        /// The not equal operator
        /// </summary>
        /// <param name="firstDifferenceRecord"></param>
        /// <param name="secondDifferenceRecord"></param>
        /// <returns></returns>
        public static bool operator != (PropertyValueDifference firstDifferenceRecord, PropertyValueDifference secondDifferenceRecord)
            {
            return (!(firstDifferenceRecord == secondDifferenceRecord));
            }

        /// <summary>
        /// Overrides Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals (object obj)
            {
            // A boxed value of another type, or null, is never equal.
            return obj is PropertyValueDifference && this == (PropertyValueDifference) obj;
            }

        /// <summary>
        /// Overrides GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode ()
            {
            // Null strings hash to 0. XOR ignores order, so swapping Before and After keeps the
            // hash: ("p", "1", "2") and ("p", "2", "1") hash alike but are not equal.
            return (null == AccessString ? 0 : AccessString.GetHashCode ()) ^ (null == Before ? 0 : Before.GetHashCode ()) ^ (null == After ? 0 : After.GetHashCode ());
            }
        }
    }
