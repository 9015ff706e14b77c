/*
 * Carries a finished search's results, both as plain strings and as Doc objects for recommending.
 */
using Bentley.Connect.Advisor.Entity.RecommendToOthersModel;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Business.EventArguments
{
    public class SearchCompletedEventArgs : EventArgs
    {
        public List<string> SearchItems { get; set; }

        public List<Doc> SearchItemsForRecommend { get; set; }
    }
}
