/*
 * Static helpers for a Telerik RadGridView. They collect bound data items from a grouped or
 * hierarchical row tree, test whether a row is hidden by the active filter, and set expansion on
 * every row of a template and its nested templates. Each walk recurses through group rows, child
 * rows or child templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.WinControls.UI;

namespace Bentley.DesignSync.Controls
{
    internal static class UtilitiesTelerik
    {
        // Travers all group rows to get to non-group rows;  for each of those 
        // rows get the underlying data row and add it to the list.
        public static void IterateUnfilteredGridDataItems<T>(IEnumerable<GridViewRowInfo> rowsCollection,
                                                    IList<T> unfilteredDataItems) where T : class
        {
            foreach (GridViewRowInfo rowGeneric in rowsCollection)
            {
                // Group rows carry no data item, so only their children are collected and the
                // data-row handling is skipped.
                GridViewGroupRowInfo groupRow = rowGeneric as GridViewGroupRowInfo;
                if (groupRow != null)
                {
                    IterateUnfilteredGridDataItems(groupRow.ChildRows, unfilteredDataItems);
                    continue;
                }

                GridViewDataRowInfo dataRow = rowGeneric as GridViewDataRowInfo;
                if (dataRow != null)
                {
                    // Rows whose bound item is null or not a T add nothing, but their child rows
                    // are still visited.
                    T newRow = dataRow.DataBoundItem as T;
                    if (newRow != null)
                    {
                        unfilteredDataItems.Add(newRow);
                    }

                    if (dataRow.HasChildRows())
                    {
                        IterateUnfilteredGridDataItems(rowGeneric.ChildRows, unfilteredDataItems);
                    }
                }
            }
        }

        public static bool IsRowFiltered(RadGridView radGrid, GridViewDataRowInfo selectGridRow)
        {
            if (radGrid.FilterDescriptors.Count == 0)    // no filtering 
                return false;

            GridViewChildRowCollection rows = radGrid.ChildRows;
            if (selectGridRow.Parent != null)
                rows = selectGridRow.Parent.ChildRows;

            // A row missing from its parent's child rows is taken as filtered out; a row with no
            // parent is looked up in the grid's top-level child rows instead.
            if (rows.Contains(selectGridRow))
                return false;
            else
                return true;
        }

        public static void ExpandAllRows(GridViewTemplate template, bool expanded)
        {
            foreach (GridViewRowInfo row in template.Rows)
            {
                row.IsExpanded = expanded;
            }

            if (template.Templates.Count > 0)
            {
                foreach (GridViewTemplate relation in template.Templates)
                {
                    ExpandAllRows(relation, expanded);
                }
            }
        }
    }

}
