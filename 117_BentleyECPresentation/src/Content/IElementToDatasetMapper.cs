using System.Linq;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation.View;

namespace Bentley.EC.Presentation.Content
{
	/// <summary>
	/// Maps takes a given element and translate it to the dataset.
	/// </summary>
    public interface IElementToDatasetMapper
    {
        /// <summary>
        /// Maps a given element to dataset.
        /// </summary>
        /// <param name="connection">Connection to repository.</param>
        /// <param name="contentGroup">Content group.</param>
        /// <param name="element">Element object. To map element this is usually a list of items. But in some cases where this is a single element - whose list of bound items would be obtained from the content group definition - this would be a single value.</param>
        /// <param name="dataSet">Dataset to be filled.</param>
        void AddElementToDataset(RepositoryConnection connection, ContentGroup contentGroup, object element, System.Data.DataSet dataSet);
    }
}
