using System.Xml;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Encapsulates a set of elements.
    /// </summary>
    public sealed class ElementSet
    {
        /// <summary>
        /// Creates an empty <see cref="ElementSet"/>.
        /// </summary>
        public ElementSet()
        {
            m_Criteria = new CriteriaList();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public ElementSet(ElementSet elementSet)
        {
            // The copied list is new, but the Criteria objects inside it are shared with the
            // source.
            m_Criteria = new CriteriaList(elementSet.m_Criteria);
        }

        /// <summary>
        /// Gets criteria list.
        /// </summary>
        public CriteriaList Criteria
        {
            get { return m_Criteria; }
        }

        /// <summary>
        /// Creates an <see cref="ElementSet"/> using the specified <see cref="CriteriaList"/>.
        /// </summary>
        /// <param name="criteria">Criteria to be matched by elements in this <see cref="ElementSet"/>.</param>
        public ElementSet(CriteriaList criteria)
        {
            // The given list is kept, not copied, so later changes by the caller show up in this
            // set and the reverse.
            m_Criteria = criteria;
        }

        /// <summary>
        /// Write the <see cref="ElementSet"/> to the specified location.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            m_Criteria.WriteXml(writer);
        }

        /// <summary>
        /// Read an <see cref="ElementSet"/> from the specified location.
        /// </summary>
        public bool ReadXml(XmlReader reader)
        {
            // A false return can leave the set emptied or partly filled, since the list clears
            // itself before reading.
            return m_Criteria.ReadXml(reader);
        }

        public void Clear()
        {
            // Only the criteria are cleared; the list instance itself stays the same and keeps
            // being shared.
            m_Criteria.Clear();
        }

        /// <summary>
        /// Adds the specified level to the <see cref="ElementSet"/>.
        /// </summary>
        /// <param name="level">Name of level.</param>
        public void AddLevel(string level)
        {
            m_Criteria.AddLevel(level);
        }

        /// <summary>
        /// Removes the specified level to the <see cref="ElementSet"/>.
        /// </summary>
        /// <param name="level">Name of level.</param>
        public void RemoveLevel(string level)
        {
            m_Criteria.RemoveLevel(level);
        }

        /// <summary>
        /// Adds the specified reference to the <see cref="ElementSet"/>.
        /// </summary>
        /// <param name="reference">Name of reference.</param>
        public void AddReference(string reference)
        {
            m_Criteria.AddReference(reference);
        }

        /// <summary>
        /// Removes the specified reference to the <see cref="ElementSet"/>.
        /// </summary>
        /// <param name="reference">Name of reference.</param>
        public void RemoveReference(string reference)
        {
            m_Criteria.RemoveReference(reference);
        }

        /// <summary>
        /// Adds the specified group to the <see cref="ElementSet"/>.
        /// </summary>
        /// <param name="group">Name of group.</param>
        public void AddNamedGroup(string group)
        {
            m_Criteria.AddNamedGroup(group);
        }

        /// <summary>
        /// Removes the specified group to the <see cref="ElementSet"/>.
        /// </summary>
        /// <param name="group">Name of group.</param>
        public void RemoveNamedGroup(string group)
        {
            m_Criteria.RemoveNamedGroup(group);
        }

        CriteriaList m_Criteria;
    } // class ElementSet
} // namespace Bentley.ClashDetection
