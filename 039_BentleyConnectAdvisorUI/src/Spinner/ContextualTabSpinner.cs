using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.Spinner
{
    /// <summary>
    /// ContextualTab Spinner class
    /// </summary>
    public static class ContextualTabSpinner
    {
        /// <summary>
        /// Get Spinner document
        /// </summary>
        /// <returns>Scinner document</returns>
        public static string GetSpinnerDocument()
        {
            // Builds the loading page for the contextual tab from its own loading resource.
            return BaseHtmlProvider.GetSpinnerDocument(ResourceProvider.FileNameContextualTabLoading);
        }

    }
}
