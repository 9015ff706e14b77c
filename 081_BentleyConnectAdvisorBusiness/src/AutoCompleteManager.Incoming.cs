using Bentley.Connect.Advisor.Business.EventArguments;
using Bentley.Connect.Advisor.Business.Helpers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Written from the advisor UI's view models (039): each new search text is handed to HandleIncomingString, the
    /// suggestions come back through SearchCompleted, and a newer text cancels the request before it, so only the
    /// latest text's suggestions are raised.
    /// </summary>
    public partial class AutoCompleteManager
    {
        private static CancellationTokenSource s_requestCancellation;
        private static readonly object s_requestLock = new object();

        public static event EventHandler<SearchCompletedEventArgs> SearchCompleted;

        public static void HandleIncomingString(string searchStr, int threshold)
        {
            CancellationToken token = AutoCompleteRequest.Renew(ref s_requestCancellation, s_requestLock);
            Task.Run(() =>
            {
                List<string> results = SuggestStrings(searchStr, threshold);
                if (!token.IsCancellationRequested)
                {
                    SearchCompleted?.Invoke(null, new SearchCompletedEventArgs { SearchItems = results });
                }
            }, token);
        }

        public static void CancelCurrentSearchAutoCompleteRequest()
        {
            AutoCompleteRequest.Cancel(ref s_requestCancellation, s_requestLock);
        }
    }

    /// <summary>
    /// Written from the recommend-to-others view model and UIController (039): user suggestions for a search text, and
    /// the user's organization id, looked up once and kept until the session is cleared.
    /// </summary>
    public partial class AutoCompleteManagerForRecommend
    {
        private static CancellationTokenSource s_requestCancellation;
        private static readonly object s_requestLock = new object();

        public static event EventHandler<SearchCompletedEventArgs> SearchCompleted;

        /// <summary>The user's organization id; empty until GetOrganizationId has found it.</summary>
        public static string OrganizationId { get; set; } = string.Empty;

        public static string GetOrganizationId()
        {
            if (string.IsNullOrEmpty(OrganizationId))
            {
                OrganizationId = OrganizationIdProvider.GetOrganizationId() ?? string.Empty;
            }
            return OrganizationId;
        }

        public static void HandleIncomingString(string searchStr, int threshold)
        {
            CancellationToken token = AutoCompleteRequest.Renew(ref s_requestCancellation, s_requestLock);
            Task.Run(() =>
            {
                var results = SuggestUsers(searchStr, threshold);
                if (!token.IsCancellationRequested)
                {
                    SearchCompleted?.Invoke(null, new SearchCompletedEventArgs { SearchItemsForRecommend = results });
                }
            }, token);
        }
    }

    internal static class AutoCompleteRequest
    {
        /// <summary>Cancels the request before and returns the token of a new one.</summary>
        internal static CancellationToken Renew(ref CancellationTokenSource current, object requestLock)
        {
            lock (requestLock)
            {
                current?.Cancel();
                current = new CancellationTokenSource();
                return current.Token;
            }
        }

        internal static void Cancel(ref CancellationTokenSource current, object requestLock)
        {
            lock (requestLock)
            {
                current?.Cancel();
                current = null;
            }
        }
    }
}
