namespace Bentley.ClashDetection
{
    public partial class Criteria
    {
        /// <summary>
        /// Orders criteria by type (the numeric order of <see cref="CriteriaType"/>), then by identifier (ordinal).
        /// </summary>
        public virtual int CompareTo(Criteria other)
        {
            if (m_Type != other.m_Type)
                return ((int)m_Type).CompareTo((int)other.m_Type);
            return string.CompareOrdinal(m_Identifier, other.m_Identifier);
        }
    }
}
