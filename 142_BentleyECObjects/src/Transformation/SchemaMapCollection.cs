using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// A collection of SchemaMaps
    /// </summary>
    public partial class SchemaMapCollection : IList<IECSchemaMap>
    {
        #region Private member fields
        private List<IECSchemaMap> m_schemaMapList;

        #endregion
        #region Constructors
        #endregion
        #region Public methods
        #endregion

        #region IList Methods and Properties
        /// <summary>
        /// Gets the index of the supplied item.
        /// </summary>
        /// <param name="item">An IECSchemaMap to look for.</param>
        /// <returns>The index of the item.  If the item is not in the collection, the method always returns -1.</returns>
        public int IndexOf(IECSchemaMap item)
        {
            return m_schemaMapList.IndexOf(item);
        }

        /// <summary>
        /// Inserts an IECSchemaMap into the SchemaMapCollection at the given index.
        /// </summary>
        /// <param name="index">The index to place the IECSchemaMap</param>
        /// <param name="item">The IECSchemaMap to place into the collection.</param>
        public void Insert(int index, IECSchemaMap item)
        {
            m_schemaMapList.Insert(index, item);
        }

        /// <summary>
        /// Removes the IECSchemaMap object at the index.
        /// </summary>
        /// <param name="index">The index of the IECSchemaMap to be removed.</param>
        public void RemoveAt(int index)
        {
            m_schemaMapList.RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets the IECSchemaMap in the collection by index.
        /// </summary>
        /// <param name="index">The index to a IECSchemaMap in the collection by index.</param>
        /// <returns>An IECSchemaMap at the specified index.</returns>
        public IECSchemaMap this[int index]
        {
            get
            {
                return m_schemaMapList[index];
            }
            set
            {
                m_schemaMapList[index] = value;
            }
        }

        /// <summary>
        /// An indexer to get a SchemaMap by its source schema's full name
        /// </summary>
        /// <param name="sourceSchemaFullName">The full name of the IECSchema that is in the source schema of the SchemaMap that will be returned.</param>
        /// <returns>The SchemaMap with the specified source schema name.</returns>
        public IECSchemaMap this[string sourceSchemaFullName]
        {
            get
            {
                IECSchemaMap returnValue;
                if (TryGetMapWithSourceSchemaName(sourceSchemaFullName, out returnValue))
                {
                    return returnValue;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns true if the SchemaMapCollection contains the item. Uses object equality.
        /// </summary>
        /// <param name="item">An IECSchemaMap to look for.</param>
        /// <returns>A boolean; true if the SchemaMapCollection contains the item, false otherwise.</returns>
        public bool Contains(IECSchemaMap item)
        {
            return m_schemaMapList.Contains(item);
        }

        /// <summary>
        /// Copies the contents of the SchemaMapCollection to an Array.
        /// </summary>
        /// <param name="array">The Array to copy the contents of the collection to.</param>
        /// <param name="arrayIndex">The IECSchemaMaps in the SchemaMapCollection will start inserting at this index.</param>
        public void CopyTo(IECSchemaMap[] array, int arrayIndex)
        {
            m_schemaMapList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The number of IECSchemaMaps contained in this SchemaMapCollection.
        /// </summary>
        public int Count
        {
            get
            {
                return m_schemaMapList.Count;
            }
        }

        /// <summary>
        /// Returns true if this SchemaMapCollection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // The value reflects the wrapped List, so it is always false.
                return ((ICollection<IECSchemaMap>)m_schemaMapList).IsReadOnly;
            }
        }

        /// <summary>
        /// Removes an IECSchemaMap from the SchemaMapCollection.
        /// </summary>
        /// <param name="item">The IECSchemaMap that will be removed.</param>
        /// <returns>A boolean; true if the item was removed, false otherwise.</returns>
        public bool Remove(IECSchemaMap item)
        {
            return m_schemaMapList.Remove(item);
        }
        #endregion
    }
}
