using Newtonsoft.Json;
namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    /// <summary>
    /// One document that failed to index, identified by Key.
    /// </summary>
    public class ItemLevelIndexingError
    {
        public ItemLevelIndexingError()
        {
            
        }
        /// <summary>
        /// Creates a new instance of the <see cref="ItemLevelIndexingError"/> class.
        /// </summary>
        /// <param name="key">The key of the document that failed to be indexed.</param>
        /// <param name="errorMessage">The error that occurred when indexing the document.</param> 
        public ItemLevelIndexingError(string key = null, string errorMessage = null)
        {
            this.Key = key;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets or sets the error message that occurred while indexing the document.
        /// </summary>
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the key of the document that failed to be indexed.
        /// </summary>
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }
    }
}
