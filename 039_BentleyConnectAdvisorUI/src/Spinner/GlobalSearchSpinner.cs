using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.Spinner
{
    /// <summary>
    /// GlobalSearch Spinner class
    /// </summary>
    public static class GlobalSearchSpinner
    {
        /// <summary>
        /// Get Spinner document
        /// </summary>
        /// <returns>Spinner document</returns>
        public static string GetSpinnerDocument()
        {
            // Uses the generic loading resource rather than a search-specific one.
            return BaseHtmlProvider.GetSpinnerDocument(ResourceProvider.FileNameLoading);
        }

    }
}
