using System;

namespace Bentley.ClashDetection
{
    public enum CriteriaType
    {
        /// <summary>
        /// The numeric values fix the type order used when a list is sorted, so changing them
        /// reorders saved and sorted lists.
        /// </summary>
        Level = 0,
        Reference = 1,
        NamedGroup = 2
    }

    /// <summary>
    /// Encapsulates a single criteria, which is a set of <see cref="CriteriaType"/> and identifier pair.
    /// </summary>
    public partial class Criteria : IEquatable<Criteria>, IComparable<Criteria>
    {
        /// <summary>
        /// Gets level, named group or reference identifier.
        /// </summary>
        public string Identifier
        {
            get { return m_Identifier; }
        }

        /// <summary>
        /// Gets criteria type to which <see cref="Identifier"/> applies.
        /// </summary>
        public CriteriaType Type
        {
            get { return m_Type; }
        }

        public Criteria(CriteriaType type, string identifier)
        {
            this.m_Identifier = identifier;
            this.m_Type = type;
        }

        /// <summary>
        /// Determines whether this <see cref="Criteria"/> matches the specified parameters.
        /// </summary>
        /// <param name="type"> Criteria type.</param>
        /// <param name="identifier">Level name, reference file/logmodel name or named group name.</param>
        public virtual bool Equals(CriteriaType type, string identifier)
        {
            // Comparison is ordinal and case-sensitive; a null identifier stored here throws
            // NullReferenceException.
            return (m_Type == type && m_Identifier.Equals(identifier));
        }

        #region IEquatable<Criteria> Members

        public virtual bool Equals(Criteria other)
        {
            // Passing null for other throws rather than returning false, and a null identifier on
            // this side also throws.
            return (m_Type == other.m_Type && m_Identifier.Equals(other.m_Identifier));
        }

        #endregion

        private string m_Identifier;
        private CriteriaType m_Type;

    } // class Criteria
}
