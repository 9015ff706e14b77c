namespace Bentley.Connect.Advisor.UI
{
    /// <summary>Written from Utilities.PostSearchString: the body it posts to the search service, as JSON.</summary>
    public class SearchRequestAPI
    {
        public string productID { get; set; }

        public string searchString { get; set; }

        public string source { get; set; }
    }
}
