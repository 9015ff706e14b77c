// The search control's search request, written from its callers (SearchControl raises it; 130's
// CC_SearchControlViewModel navigates to the page it names): the page key and what is searched.
using System;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public static class SearchControlViewModel
    {
        public static event Action<string, object> SearchAction;

        public static void Search(string contentType, object searchInfo)
        {
            SearchAction?.Invoke(contentType, searchInfo);
        }
    }
}
