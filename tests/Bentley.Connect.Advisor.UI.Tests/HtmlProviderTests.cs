using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Xunit;

namespace Bentley.Connect.Advisor.UI.Tests
{
    /// <summary>
    /// What the advisor's pages list and in which order: the feed reader's newest-first list, the content presenters'
    /// sort by the items' sort order, and the knowledge map page built from the map's tree.
    /// </summary>
    public class HtmlProviderTests
    {
        private static RSSItem Item(string title, int day, string sortOrder = null)
        {
            return new RSSItem { Title = title, Date = new DateTime(2020, 1, day), SortOrder = sortOrder, Categories = new List<string>() };
        }

        [Fact]
        public void FeedReaderKeepsItemsNewestFirstWhenOneFallsBetweenOthers()
        {
            var reader = new CAFeedReader();

            reader.LoadCommonUrlDirectly(new List<CommonItem> { Item("d10", 10), Item("d1", 1), Item("d9", 9), Item("d2", 2), Item("d3", 3) }, reader.CommonItemList);

            Assert.Equal(new[] { "d10", "d9", "d3", "d2", "d1" }, reader.CommonItemList.Select(i => i.Title));
        }

        [Fact]
        public void SortBySortOrderKeepsItemsWhoseOrderIsNoNumber()
        {
            var items = new List<CommonItem> { Item("second", 1, "2"), Item("first", 2, "1"), Item("level", 3, "Beginner"), Item("plain", 4) };

            Assert.Equal(new[] { "level", "plain", "first", "second" }, Sorting.Sort(SortType.SortOrderAsc, items).Select(i => i.Title));
            Assert.Equal(new[] { "plain", "level", "second", "first" }, Sorting.Sort(SortType.SortOrderDesc, items).Select(i => i.Title));
        }

        [Fact]
        public void KnowledgeMapShowsAGroupThatHoldsNoCourse()
        {
            Assert.True(ResourceProvider.Initialize());
            var folder = new KnowledgeMapItem { Title = "Empty folder" };
            UserBasedSuggestion.KnowledgeMapItems.Add(new KnowledgeMapItem { Id = "bridges", Title = "Bridge design", children = new List<KnowledgeMapItem> { folder } });

            Assert.Contains("Empty folder", KnowledgeMapHtmlProvider.Instance.GenerateKnowledgeMapHtml("bridges"));
        }
    }
}
