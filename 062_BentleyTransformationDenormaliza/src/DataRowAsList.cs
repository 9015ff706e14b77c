using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Bentley.ECObjects.Instance;

namespace Bentley.Transformation.Denormalization
{
    /// <summary>
    /// Represents a list as a single row in a data table.
    /// </summary>
    /// 
    /// <remarks>
    /// NOTE: This, along with <see cref="TableMetaData"/>, was designed with the intention of
    /// being able to back a <see cref="System.Data.DataTable"/> in a way that can also
    /// preserve extra information, such as what <see cref="IECClass"/>es a tabular
    /// source is derived from.  However, this is a generic class, which just uses a
    /// List to represent a single row, and can be safely treated as if it were such a list.
    /// </remarks>
    public class DataRowAsList : List<object>
    {
        /// <summary>
        /// The list of backing instances is created once per row and never replaced, so callers
        /// that hold the reference from BackingInstances keep seeing later changes to it.
        /// </summary>
        private List<IECInstance> m_instances = new List<IECInstance>();

        /// <summary>
        /// Instantiates an empty row.
        /// </summary>
        public DataRowAsList() : base() { }

        /// <summary>
        /// Instantiates a row with the specified number of entries.
        /// </summary>
        /// <param name="count">Number of entries in the row.</param>
        public DataRowAsList(int count) : base(count) { }

        /// <summary>
        /// Instantiates a row from a list of objects.
        /// </summary>
        /// <param name="listOfObjects">List of objects to use for row entries.</param>
        public DataRowAsList(IEnumerable<object> listOfObjects) : base(listOfObjects) { }

        /// <summary>
        /// Gets a reference to a list representing all instances which are backing this row.
        /// </summary>
        /// <remarks>
        /// The size of this list might not be the same as the number of entries in the row.  Transformations might
        /// alter the number of columns independentely of the number of entries in the table, or visa-versa.
        /// </remarks>
        public List<IECInstance> BackingInstances { get { return m_instances; } }
    }
}
