using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.Spinner
{
    /// <summary>
    /// LearnPersonalTab Spinner class
    /// </summary>
    public static class LearnPersonalTabSpinner
    {
        /// <summary>
        /// Get Spinner document
        /// </summary>
        /// <returns>Scinner document</returns>
        public static string GetSpinnerDocument()
        {
            // Builds the loading page for the learn personal tab from its own loading resource.
            return BaseHtmlProvider.GetSpinnerDocument(ResourceProvider.FileNameLearnPersonalTabLoading);
        }

    }
}
