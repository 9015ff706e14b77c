using System.Collections.Generic;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// Performs a specialized action on the DataRow, e.g. Un-Pivot a column
    /// </summary>
    public interface IDataRowTransform
        {
        /// <summary>
        /// Will this transform perform its operation (other than the default transform)
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Returns the rows and, through pivotHeader, the header that matches them.
        /// </summary>
        IEnumerable<DataRowAsList> Transform(IEnumerable<DataRowAsList> source, List<string> header, out List<string> pivotHeader);

        /// <summary>
        /// Header that Transform is expected to produce for headerIn, without reading rows.
        /// </summary>
        List<string> GetExpectedHeaderResults(List<string> headerIn);
        }
    }
