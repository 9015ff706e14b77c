// The content pages' reload request, written from its callers (130's account and common-content view models,
// which ask for the page of a content type to be loaded again with a new search text): raised as an event for
// the page that shows that content.
using System;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    public static class PageReloadHelper
    {
        /// <summary>Content type, search text, content name (may be null).</summary>
        public static event Action<string, string, string> ReloadRequested;

        public static void ReloadSamePage(string contentType, string searchString, string contentName = null)
        {
            ReloadRequested?.Invoke(contentType, searchString, contentName);
        }
    }
}
