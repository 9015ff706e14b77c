using System.Collections.Generic;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Represents a Key for an ECRelationshipConstraint. Contains 0 or more KeyProperties.
    /// </summary>
    internal class ECRelationshipKey : IEnumerable<ECRelationshipKeyProperty>
        {
        /// <summary>
        /// The list keeps insertion order and accepts duplicate names. The order is the order that
        /// GetKeyProperties and Dump report.
        /// </summary>
        private List<ECRelationshipKeyProperty> m_properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECRelationshipKey" /> class.
        /// </summary>
        public ECRelationshipKey ()
            {
            m_properties = new List<ECRelationshipKeyProperty>();
            }

        /// <summary>
        /// Adds the specified key property.
        /// </summary>
        /// <param name="property">The key property.</param>
        public virtual void Add (ECRelationshipKeyProperty property)
            {
            // Null entries are refused here and in Insert, so enumeration never yields null and
            // Dump can call Dump on every item.
            if (property == null)
                { throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property"); }

            m_properties.Add(property);
            }

        /// <summary>
        /// Inserts the specified key property at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="property">The key property.</param>
        public virtual void Insert (int index, ECRelationshipKeyProperty property)
            {
            if (property == null)
                { throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property"); }

            // The index must be in the range 0 to Count. Anything outside that range makes
            // List.Insert throw ArgumentOutOfRangeException.
            m_properties.Insert(index, property);
            }

        /// <summary>
        /// Removes the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public virtual void RemoveAt (int index)
            {
            // An index outside the range 0 to Count-1 makes List.RemoveAt throw
            // ArgumentOutOfRangeException.
            m_properties.RemoveAt(index);
            }

        /// <summary>
        /// Removes the key property with the specified name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public virtual void Remove (string propertyName)
            {
            if (propertyName == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "propertyName");
                }

            // Only the first property with a matching name is removed, and the match is an
            // ordinal, case-sensitive ==. An unknown name is silently ignored.
            ECRelationshipKeyProperty classToRemove = null;
            foreach (ECRelationshipKeyProperty keyProperty in m_properties)
                {
                if (keyProperty.Name == propertyName)
                    {
                    classToRemove = keyProperty;
                    // The loop stops before the list is changed, because removing an item while
                    // enumerating it would throw.
                    break;
                    }
                }
            if (classToRemove != null)
                {
                m_properties.Remove(classToRemove);
                }
            }

        /// <summary>
        /// Removes all key properties.
        /// </summary>
        public virtual void Clear ()
            {
            m_properties.Clear();
            }

        /// <summary>
        /// Gets the number of key properties.
        /// </summary>
        /// <value>The count.</value>
        public virtual int Count
            {
            get { return m_properties.Count; }
            }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.</returns>
        public virtual IEnumerator<ECRelationshipKeyProperty> GetEnumerator ()
            {
            return m_properties.GetEnumerator();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return GetEnumerator();
            }

        /// <summary>
        /// Dumps the contents of this instance for diagnostics.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix or null if none.</param>
        public void Dump (TextWriter output, string linePrefix)
            {
            if (linePrefix == null)
                linePrefix = "";

            // Each child property is indented two spaces deeper than its "Key Property[i]" header.
            string morePrefix = linePrefix + "  ";

            int i = 0;
            foreach (ECRelationshipKeyProperty keyProperty in m_properties)
                {
                output.WriteLine("{0}Key Property[{1}]", linePrefix, i);
                keyProperty.Dump(output, morePrefix);
                i++;
                }
            }
        }
    }
