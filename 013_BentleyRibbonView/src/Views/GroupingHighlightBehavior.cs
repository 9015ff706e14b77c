/*
 * Chooses which row of a grouped search list gets highlighted. Only the row at index 1, after the
 * heading at index 0, is chosen, and only when its Label contains the search text ignoring case;
 * -1 means nothing is highlighted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using System.Collections;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView.Views
{
    public class GroupingHighlightBehavior : HighlightBehavior
    {
        public override int FindHighlightedIndex(string searchText, IList filteredItems, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            if (filteredItems != null && filteredItems.Count > 1)
            {
                RibbonSearchItem item = (RibbonSearchItem)filteredItems[1];
                if (item != null)
                {
                    // Example: search "line" and label "Place Line" match once both are
                    // lowercased, giving 1.
                    if ((!string.IsNullOrWhiteSpace(searchText)) && (item.Label.ToLower().Contains(searchText.ToLower())))
                    {
                        return 1; //only highlighting the first item in the group, skipping the heading item
                    }
                }
            }

            return -1; //nothing to highlight, move on
        }
    }
}
