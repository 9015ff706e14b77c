/*
 * Keeps an ordered list of schema maps together with one merged set of value maps gathered from
 * them. Each map added through a constructor or Add is told which collection owns it, and its
 * value maps, if it has any, are merged into the shared set. Lookups by source or target schema
 * full name scan the list in order and return the first match. Clear empties both the list and the
 * merged value maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.ECObjects.Transformation
    {
    public partial class SchemaMapCollection : IList<IECSchemaMap>
        {

        #region Member Variables
        /// <summary>
        /// This holds the value maps contributed by schema maps as they are added, and Clear
        /// empties it along with the list.
        /// </summary>
        TransformationValueMaps m_valueMapCollection;

        #endregion

        #region Constructors

        public SchemaMapCollection ()
            {
            m_schemaMapList = new List<IECSchemaMap>();
            m_valueMapCollection = new TransformationValueMaps();
            }

        /// <summary>
        /// The sequence is copied first, then each map is linked to this collection and its value
        /// maps are merged. A null sequence throws in the List constructor.
        /// </summary>
        public SchemaMapCollection (IEnumerable<IECSchemaMap> schemaMaps)
            {
            m_schemaMapList = new List<IECSchemaMap>(schemaMaps);
            m_valueMapCollection = new TransformationValueMaps();

            foreach (IECSchemaMap schemaMap in m_schemaMapList)
                {
                schemaMap.SetSchemaMapCollection (this);

                if (schemaMap.ValueMapCollection != null)
                    m_valueMapCollection.AddValueMaps(schemaMap.ValueMapCollection);
                }
            }

        /// <summary>
        /// Casting the array to IEnumerable makes this constructor chain to the sequence
        /// constructor rather than to itself.
        /// </summary>
        public SchemaMapCollection (params IECSchemaMap[] schemaMaps) : this ((IEnumerable<IECSchemaMap>)schemaMaps)
            {
            }

        #endregion

        #region Properties

        public TransformationValueMaps ValueMapCollection
            {
            get { return m_valueMapCollection;}
            }

        #endregion

        #region Methods

        /// <summary>
        /// string.Equals compares ordinally and is case-sensitive. With duplicate source names the
        /// earliest-added map wins, and when nothing matches the out value is null.
        /// </summary>
        public bool TryGetMapWithSourceSchemaName (string schemaFullName, out IECSchemaMap schemaMap)
            {
            foreach (IECSchemaMap sourceSchemaMap in this)
                {
                if (string.Equals (schemaFullName, sourceSchemaMap.SourceSchemaFullName))
                    {
                    schemaMap = sourceSchemaMap;
                    return true;
                    }
                }

            schemaMap = null;
            return false;
            }

        /// <summary>
        /// This does the same first-match scan as the source lookup, but compares against
        /// TargetSchemaFullName.
        /// </summary>
        public bool TryGetMapWithTargetSchemaName (string schemaFullName, out IECSchemaMap schemaMap)
            {
            foreach (IECSchemaMap targetSchemaMap in this)
                {
                if (string.Equals (schemaFullName, targetSchemaMap.TargetSchemaFullName))
                    {
                    schemaMap = targetSchemaMap;
                    return true;
                    }
                }

            schemaMap = null;
            return false;
            }

        #endregion
        #region IList<IECSchemaMap> members

        #endregion

        #region ICollection<IECSchemaMap> Members

        /// <summary>
        /// A map without value maps is still appended and linked; it simply contributes nothing to
        /// the merged set.
        /// </summary>
        public void Add (IECSchemaMap item)
            {
            m_schemaMapList.Add (item);
            item.SetSchemaMapCollection (this);
            if (item.ValueMapCollection != null)
                m_valueMapCollection.AddValueMaps (item.ValueMapCollection);
            }

        public void Clear ()
            {
            m_schemaMapList.Clear ();
            m_valueMapCollection.Clear ();
            }

        #endregion

        #region IEnumerable<IECSchemaMap> Members

        /// <summary>
        /// Both enumerators come from the underlying list, so changing the collection during
        /// enumeration throws, as it does for List&lt;T&gt;.
        /// </summary>
        public System.Collections.Generic.IEnumerator<IECSchemaMap> GetEnumerator ()
            {
            return ((IList<IECSchemaMap>)m_schemaMapList).GetEnumerator ();
            }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return ((IList<IECSchemaMap>)m_schemaMapList).GetEnumerator ();
            }

        #endregion
        }
    }
