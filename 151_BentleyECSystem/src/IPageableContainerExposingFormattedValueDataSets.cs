using System;
using System.Data;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Interface exposing data sets containing formatted string values calculated by the caching pageable container.
    /// </summary>
    public interface IPageableContainerExposingFormattedValueDataSets : IDisposable
        {
        /// <summary>
        /// Gets the formatted values of all of the supplier items as a DataSet (contains one DataTable).
        /// </summary>
        /// <returns>DataSet consisting of all values.</returns>
        DataSet GetAllAsFormattedValuesDataSet ();

        /// <summary>
        /// Gets the formatted values of a supplier page as a DataSet (contains one DataTable).
        /// </summary>
        /// <returns>DataSet consisting of the formatted page values.</returns>
        DataSet GetPageAsFormattedValuesDataSet ();
        }
    }
