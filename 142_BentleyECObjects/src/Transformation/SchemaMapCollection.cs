using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// A collection of SchemaMaps
    /// </summary>
    public class SchemaMapCollection : IList<IECSchemaMap>
    {
        #region Private member fields
        private List<IECSchemaMap> m_schemaMapList;
        #endregion

        #region Constructors
        /// <summary>
        /// Empty ctor.
        /// </summary>
        public SchemaMapCollection()
        {
            m_schemaMapList = new List<IECSchemaMap>();
        }

        /// <summary>
        /// A constructor that takes an IEnumerable of IECSchemaMap
        /// </summary>
        /// <param name="schemaMaps">A collection of IECSchemaMap objects to add to the SchemaMapCollection.</param>
        public SchemaMapCollection(IEnumerable<IECSchemaMap> schemaMaps)
        {
            m_schemaMapList = new List<IECSchemaMap>(schemaMaps);
        }

        /// <summary>
        /// A constructor that takes a params array of IECSchemaMap objects.
        /// </summary>
        /// <param name="schemaMaps">The IECSchemaMaps that will be contained in the SchemaMapCollection.</param>
        public SchemaMapCollection(params IECSchemaMap[] schemaMaps)
        {
            // Only this params constructor rejects null. The IEnumerable constructor passes null
            // on to List, which throws its own ArgumentNullException.
            if (schemaMaps == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaMaps"));
            }
            m_schemaMapList = new List<IECSchemaMap>();
            foreach (IECSchemaMap schemaMap in schemaMaps)
            {
                m_schemaMapList.Add(schemaMap);
            }
        }        
        #endregion

        #region Public methods
        /// <summary>
        /// Tries to get an IECSchemaMap by its source schema's full name
        /// </summary>
        /// <param name="schemaFullName">The full name of the source schema in the IECSchemaMap.</param>
        /// <param name="schemaMap">An out parameter for the schema map that the full name maps to.  If a match is not found, this is null.</param>
        /// <returns>true if a match is found, false if a match isn't found.</returns>
        public bool TryGetMapWithSourceSchemaName(string schemaFullName, out IECSchemaMap schemaMap)
        {
            // A linear scan that returns the first map whose source full name matches exactly with
            // an ordinal comparison. Maps for added schemas have no source name and never match a
            // non-null name.
            foreach (IECSchemaMap map in this)
            {
                if (string.Equals(schemaFullName, map.SourceSchemaFullName))
                {
                    schemaMap = map;
                    return true;
                }
            }

            schemaMap = null;
            return false;
        }

        /// <summary>
        /// Tries to get an IECSchemaMap by thetarget schema's full name
        /// </summary>
        /// <param name="schemaFullName">The full name of the target schema in the IECSchemaMap.</param>
        /// <param name="schemaMap">An out parameter for the schema map that the full name maps to.  If a match is not found, this is null.</param>
        /// <returns>true if a match is found, false if a match isn't found.</returns>
        public bool TryGetMapWithTargetSchemaName(string schemaFullName, out IECSchemaMap schemaMap)
        {
            // Returns the first match only; if several maps share a target name, the later ones
            // cannot be reached through this method.
            foreach (IECSchemaMap map in this)
            {
                if (string.Equals(schemaFullName, map.TargetSchemaFullName))
                {
                    schemaMap = map;
                    return true;
                }
            }

            schemaMap = null;
            return false;
        }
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
        /// Adds an IECSchemaMap to the SchemaMapCollection.
        /// </summary>
        /// <param name="item">An IECSchemaMap that will be added to the SchemaMapCollection.</param>
        public void Add(IECSchemaMap item)
        {
            m_schemaMapList.Add(item);
        }

        /// <summary>
        /// Clears all the IECSchemaMaps in the collection.
        /// </summary>
        public void Clear()
        {
            m_schemaMapList.Clear();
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

        /// <summary>
        /// Gets the IEnumerator for this SchemaMapCollection.
        /// </summary>
        /// <returns>An IEnumerator of IECSchemaMap types contained in this SchemaMapCollection.</returns>
        public IEnumerator<IECSchemaMap> GetEnumerator()
        {
            return m_schemaMapList.GetEnumerator();
        }

        /// <summary>
        /// Gets the non-generic IEnumerator for this SchemaMapCollection.
        /// </summary>
        /// <returns>An IEnumerator of objects contained in this SchemaMapCollection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_schemaMapList.GetEnumerator();
        }
        #endregion
    }
}
