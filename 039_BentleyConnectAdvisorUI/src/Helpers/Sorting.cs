/*
 * Orders lists of CommonItem for display according to a SortType. The SortType overload turns the
 * date, title and course-level cases into a key selector and a direction for the generic overload.
 * It handles the two sort-order cases itself by splitting the items into a digit-only group and a
 * non-numeric group. Every path returns a new list rather than reordering the one passed in, and
 * null input ends in an empty list.
 */
namespace Bentley.Connect.Advisor.UI.Helpers
{
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.Entity.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// Defines the <see cref="Sorting" />
    /// </summary>
    public static class Sorting
    {
        /// <summary>
        /// Sorts the by.
        /// </summary>
        /// <param name="sortBy">Specifies the SortBy<see cref="SortType"/></param>
        /// <param name="commonItems">Specifies the commonItems<see cref="List{CommonItem}"/></param>
        /// <returns>Returns the List{CommonItem}</returns>
        public static List<CommonItem> Sort(SortType sortBy, List<CommonItem> commonItems)
        {
            List<CommonItem> tempList = new List<CommonItem>();
            List<CommonItem> orderedList = new List<CommonItem>();
            try
            {
                // Each case returns directly, and a SortType value not listed falls to default,
                // which yields an empty list rather than the input unchanged.
                switch (sortBy)
                {
                    case SortType.DateAsc:
                        return Sort(isAscending: true, commonItems, function: item => item.Date);

                    case SortType.DateDesc:
                        return Sort(isAscending: false, commonItems, function: item => item.Date);

                    case SortType.TitleAsc:
                        return Sort(isAscending: true, commonItems, function: item => item.Title);

                    case SortType.TitleDesc:
                        return Sort(isAscending: false, commonItems, function: item => item.Title);

                    case SortType.LevelLowToHigh:
                        return Sort(isAscending: true, commonItems, function: item => item.CourseLevelInt);

                    case SortType.LevelHighToLow:
                        return Sort(isAscending: false, commonItems, function: item => item.CourseLevelInt);

                    // SortOrder values are compared as numbers, not text. With items "10", "2", ""
                    // and "x", the result is "" and "x" by date, followed by "2" and then "10".
                    // Items sharing a number go oldest first.
                    case SortType.SortOrderAsc:
                        //sorting data for sort order property in ascending method
                        tempList = (from x in commonItems
                                    where !string.IsNullOrEmpty(x.SortOrder) && x.SortOrder.All(char.IsDigit)
                                    orderby Convert.ToDouble(x.SortOrder)
                                    select x).ThenBy(item => item.Date).ToList();
                        // Items with no numeric sort order, such as "1a" or "-1", come first by
                        // date ascending.
                        orderedList = (from x in commonItems
                                       where string.IsNullOrEmpty(x.SortOrder) || !x.SortOrder.All(char.IsDigit)
                                       orderby x.Date
                                       select x).ToList();
                        // Appending the numeric group after the non-numeric one is what puts
                        // unnumbered items at the head of the list.
                        orderedList.AddRange(tempList);
                        return orderedList;

                    // This mirrors the ascending case. Non-numeric items still come first, now
                    // newest first, followed by the numeric items from highest to lowest, with
                    // ties broken newest first.
                    case SortType.SortOrderDesc:
                        //sorting data for sort order property in Descending method
                        tempList = (from x in commonItems
                                    where !string.IsNullOrEmpty(x.SortOrder) && x.SortOrder.All(char.IsDigit)
                                    orderby Convert.ToDouble(x.SortOrder) descending
                                    select x).ThenByDescending(item => item.Date).ToList();
                        orderedList = (from x in commonItems
                                       where string.IsNullOrEmpty(x.SortOrder) || !x.SortOrder.All(char.IsDigit)
                                       orderby x.Date descending
                                       select x).ToList();
                        orderedList.AddRange(tempList);
                        return orderedList;

                    default:
                        return new List<CommonItem>();
                }
            }
            catch (Exception ex)
            {
                // Any exception while sorting is reported as an empty list, including the
                // ArgumentNullException that LINQ raises when commonItems is null in the
                // sort-order cases.
                return new List<CommonItem>();
            }
        }

        /// <summary>
        /// Sorts the by.
        /// </summary>
        /// <param name="isAscending">Specifies the isAscending<see cref="bool"/></param>
        /// <param name="commonItems">Specifies the commonItems<see cref="List{CommonItem}"/></param>
        /// <param name="function">Specifies the function<see cref="Func{CommonItem, object}"/></param>
        /// <returns>Returns the List{CommonItem}</returns>
        public static List<CommonItem> Sort(bool isAscending, List<CommonItem> commonItems, Func<CommonItem, object> function)
        {
            // Null and empty input both give a fresh empty list, so the result is never null.
            if (commonItems == null || commonItems.Count == 0)
            {
                return new List<CommonItem>();
            }

            //depending on isAscending flag sorting data
            if (isAscending)
            {
                // The key is typed as object, so OrderBy uses the default comparer and the keys
                // must be comparable with each other. Ties are broken by date newest first in both
                // directions, and the stable sort keeps the input order for items equal on both.
                commonItems = commonItems.OrderBy(function).ThenByDescending(item => item.Date).ToList();
            }
            else
            {
                commonItems = commonItems.OrderByDescending(function).ThenByDescending(item => item.Date).ToList();
            }

            // The result comes from ToList, so the caller's list keeps its original order.
            return commonItems;
        }
    }
}
