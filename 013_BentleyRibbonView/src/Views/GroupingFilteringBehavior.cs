/*
 * A Telerik FilteringBehavior that builds the search box drop-down list. FindMatchingItems ignores
 * the default text-search settings and hands the items to ExpandControls. ExpandControls flattens
 * each RibbonSearchGroup into a group header followed by its matching items. An item matches when
 * every space- or tab-separated piece of the lowercased search text appears in its lowercased
 * label, or in its description when IsDescriptionFilteringEnabled is set. CurrentCategory is set
 * from outside. When it is null, every group is cut off at its MaxRows and a RibbonSearchShowAll
 * marker is added. When it is set, only that category is listed, with no row limit.
 */
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Telerik.Windows.Controls;

namespace Bentley.RibbonView.Views
{
    public class GroupingFilteringBehavior : FilteringBehavior
    {
        public bool IsDescriptionFilteringEnabled { get; set; }
        public RibbonSearchCategory? CurrentCategory { get; set; }

        public override IEnumerable<object> FindMatchingItems(string searchText, System.Collections.IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            return ExpandControls(items, searchText);
        }

        /// <summary>
        /// Consecutive or leading blanks split into empty pieces, and IndexOf of an empty string
        /// returns 0, so empty pieces always match.
        /// </summary>
        internal static char[] s_delimiterArray = new char[] { ' ', '\t' };

        private static bool MatchesFuzzy(string textToSearch, string[] subTags)
        {
            // The pieces arrive already lowercased from the callers, so matching ignores case.
            // Order does not matter: "line place" matches "Place Line".
            var upper = textToSearch.ToLower();
            foreach (var subTag in subTags)
            {
                if (-1 == upper.IndexOf(subTag))
                    return false;
            }

            return true;
        }

        private IList<RibbonSearchItem> GetMatchesUsingFuzzyMatch(ObservableCollection<RibbonSearchItem> itemsToSearch, string searchString, bool isDescriptionFilteringEnabled)
        {
            var items = new List<RibbonSearchItem>();
            var subTags = searchString.Split(s_delimiterArray);

            foreach (var item in itemsToSearch)
            {
                // Items whose hide view model exists and is not Visible are skipped.
                if (item.HideItemVm == null || item.HideItemVm.Visibility == System.Windows.Visibility.Visible)
                {
                    // Add if the label fuzzy matches.
                    if (MatchesFuzzy(item.Label, subTags))
                    {
                        items.Add(item);
                        continue;
                    }

                    // The description is checked only when the label fails, so each item is added
                    // at most once.
                    if (isDescriptionFilteringEnabled && MatchesFuzzy(item.Description, subTags))
                    {
                        items.Add(item);
                        continue;
                    }
                }
            }

            return items;
        }

        private IEnumerable<object> ExpandControls(IList groups, string searchText)
        {
            var newList = new List<object>();
            
            foreach (var group in groups.OfType<RibbonSearchGroup>())
            {
                // With no search text, only Tools groups that have items are shown, with all their
                // items and no row cap. Other categories are left out entirely.
                if (string.IsNullOrWhiteSpace(searchText))
                {
                    // Show only tool groups when there is no search string typed.
                    if (group.Category == RibbonSearchCategory.Tools && group.DuplicateItems.Count > 0)
                    {
                        group.ResultCount = group.DuplicateItems.Count;

                        newList.Add(group);
                        newList.AddRange(group.DuplicateItems);
                    }

                    continue;
                }

                // Display matching items of all groups, or only of the current category when Show All is clicked.
                if (CurrentCategory == null || CurrentCategory == group.Category)
                {
                    // Method to verify items and add/hide.
                    var matches = GetMatchesUsingFuzzyMatch(group.DuplicateItems, searchText.ToLower(), IsDescriptionFilteringEnabled);

                    // If Search string has matching items, add them to the list.
                    if (matches.Any())
                    {
                        var count = 0;
                        // ResultCount holds the full match count even when fewer rows are listed
                        // below.
                        group.ResultCount = matches.Count();
                        newList.Add(group);

                        foreach (var item in matches)
                        {
                            // For example, with MaxRows 5 and 8 matches, the list gets the header,
                            // 5 items and a Show All marker, and ResultCount is 8.
                            if (CurrentCategory == null && count >= group.MaxRows)
                            {
                                newList.Add(new RibbonSearchShowAll(group.Category));

                                break;
                            }

                            newList.Add(item);
                            count++;
                        }
                    }
                }
            }

            // The group headers left in the list show how many groups produced results.
            var toolGroups = newList.OfType<RibbonSearchGroup>().ToList();
            
            // When only one group is listed, show all of its matches.
            if (toolGroups.Count == 1)
            {
                // With a single group, matching runs again and the list is rebuilt as that header
                // plus every match, which drops any row cap and Show All marker.
                var matches = GetMatchesUsingFuzzyMatch(toolGroups[0].DuplicateItems, searchText.ToLower(), IsDescriptionFilteringEnabled);
                newList.Clear();
                newList.Add(toolGroups[0]);
                newList.AddRange(matches);
            }

            // NoResults appears only for typed text, so an empty search with no Tools groups
            // returns an empty list.
            if (!string.IsNullOrWhiteSpace(searchText) && newList.Count == 0)
            {
                var controlNotFound = new NoResults();
                newList.Add(controlNotFound);
            }

            return newList;
        }
    }
}
