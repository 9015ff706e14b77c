using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.Spinner
{
    /// <summary>
    /// FavoritesTab Spinner class
    /// </summary>
    public static class FavoritesTabSpinner
    {
        /// <summary>
        /// Get Spinner document
        /// </summary>
        /// <returns>Scinner document</returns>
        public static string GetSpinnerDocument()
        {
            // Builds the loading page for the favorites tab from its own loading resource.
            return BaseHtmlProvider.GetSpinnerDocument(ResourceProvider.FileNameFavoritesTabLoading);
        }

    }
}
