using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Transformation.Denormalization
{
    /// <summary>
    /// Contains information which annotates a <see cref="DataTable"/>.
    /// </summary>
    public class TableMetaData
    {
        /// <summary>
        /// Columns are keyed by reference, so a column that is equal in name but a different
        /// DataColumn object gets no metadata.
        /// </summary>
        private Dictionary<DataColumn, IECProperty> m_columnMetadata = new Dictionary<DataColumn, IECProperty>();
        /// <summary>
        /// Keyed by row index rather than row object; an index with nothing recorded yields null
        /// from GetBackingInstancesForRow, not an empty list.
        /// </summary>
        private Dictionary<int, List<IECInstance>> m_metadata = new Dictionary<int, List<IECInstance>>();

        /// <summary> Instantiates empty metadata. </summary>
        public TableMetaData() { }

        /// <summary>
        /// Sets <see cref="IECProperty"/> meta-data for a particular column.
        /// </summary>
        /// <param name="column">Column for which to store meta data.</param>
        /// <param name="metaData">Metadata to encode.</param>
        public void SetColumnMetaData(DataColumn column, IECProperty metaData)
        {
            if (m_columnMetadata.ContainsKey(column))
                m_columnMetadata[column] = metaData;
            else
                m_columnMetadata.Add(column, metaData);
        }

        /// <summary>
        /// Gets the <see cref="IECProperty"/> value for a particular column.
        /// </summary>
        /// <param name="column">Column from which to retrive meta data.</param>
        /// <returns><see cref="IECProperty"/> entry corresponding to the specified column.</returns>
        public IECProperty GetColumnMetaData(DataColumn column)
        {
            if (m_columnMetadata.ContainsKey(column))
                return m_columnMetadata[column];
            else
                return null;
        }

        /// <summary>
        /// Replaces whatever was recorded for the row, so calling it twice keeps only the second
        /// set. The sequence is enumerated once, after the old entries are cleared.
        /// </summary>
        public void AddBackingInstancesForRow(int rowIndex, IEnumerable<IECInstance> backingInstances)
        {
            // Negative indexes are rejected here, yet GetBackingInstancesForRow accepts them and
            // just returns null.
            if (rowIndex < 0) throw new ArgumentException("rowIndex");
            List<IECInstance> instances = null;
            if  (m_metadata.ContainsKey(rowIndex))
                instances = m_metadata[rowIndex];
            else
            {
                instances = new List<IECInstance>();
                m_metadata.Add(rowIndex, instances);
            }
            // Clearing in place rather than storing a new list keeps a list already handed out by
            // GetBackingInstancesForRow in step with the new contents.
            instances.Clear();
            instances.AddRange(backingInstances);
        }
        /// <summary>
        /// Appends without checking for duplicates, so adding the same instance twice lists it
        /// twice.
        /// </summary>
        public void AddToBackingInstancesForRow(int rowIndex, IECInstance backingInstance)
        {
            if (rowIndex < 0) throw new ArgumentException("rowIndex");
            List<IECInstance> instances = null;
            if (m_metadata.ContainsKey(rowIndex))
                instances = m_metadata[rowIndex];
            else
            {
                instances = new List<IECInstance>();
                m_metadata.Add(rowIndex, instances);
            }
            instances.Add(backingInstance);
        }

        /// <summary>
        /// Gets all instances backing a particular row.
        /// </summary>
        /// <param name="rowIndex">Row for which to retrieve backing instances.</param>
        /// <returns>List of all <see cref="IECInstance"/> which were encoded as
        /// backing the specified row.</returns>
        public List<IECInstance> GetBackingInstancesForRow(int rowIndex)
        {
            if (!m_metadata.ContainsKey(rowIndex))
                return null;
            // The live list is returned, so changes made by the caller alter the stored metadata.
            return m_metadata[rowIndex];
        }

        /// <summary>
        /// Gets a list of all unique <see cref="IECClass"/> entries which are encoded
        /// as backing instances in this set of meta data.
        /// </summary>
        /// <returns>List of all unique ECClasses represented in this set of meta data.</returns>
        public List<IECClass> GetBackingECClasses()
        {
            // Contains makes this quadratic in the number of distinct classes, and the result
            // keeps the order in which each class is first met across rows.
            List<IECClass> classes = new List<IECClass>();
            foreach (KeyValuePair<int, List<IECInstance>> pair in m_metadata)
            {
                foreach (IECInstance instance in pair.Value)
                {
                    if (!classes.Contains(instance.ClassDefinition))
                        classes.Add(instance.ClassDefinition);
                }
            }
            return classes;
        }
    }
}
