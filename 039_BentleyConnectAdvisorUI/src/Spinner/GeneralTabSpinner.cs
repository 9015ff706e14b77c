using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.Spinner
{
    /// <summary>
    /// GeneralTab Spinner class
    /// </summary>
    public static class GeneralTabSpinner
    {
        /// <summary>
        /// Get Spinner document
        /// </summary>
        /// <returns>Spinner document</returns>
        public static string GetSpinnerDocument()
        {
            // Builds the loading page for the general tab from its own loading resource.
            return BaseHtmlProvider.GetSpinnerDocument(ResourceProvider.FileNameGeneralTabLoading);
        }

    }
}
