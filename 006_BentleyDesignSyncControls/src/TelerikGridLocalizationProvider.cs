/*
 * Supplies the text that a Telerik RadGridView shows for its filter functions and operators, the
 * custom filter dialog, the filter menu, context menus, the search row, the column chooser, and
 * the grouping and paging panels. It does this by overriding the provider's single lookup method.
 * Each known RadGridStringId is matched in one switch and answered from a resource class, mostly
 * TelerikGridResources and, for one button, DiffResources. Any id the switch does not list gets an
 * empty string.
 */
using Telerik.WinControls.UI.Localization;
using Telerik.WinControls.UI;
using Bentley.DesignSync.Controls.Differencing;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// Has no access modifier, so it is internal to this assembly. It has no fields, so each answer
    /// depends only on the id passed in, and repeated calls with the same id give the same resource
    /// property.
    /// </summary>
    class TelerikGridLocalizationProvider : RadGridLocalizationProvider
    {
        /// <summary>
        /// The RadGridStringId members are string constants, so the switch compares id against them
        /// as plain strings. Each label may appear only once, because C# rejects duplicate case
        /// labels; to change the text for an id, edit its existing case rather than adding another.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            switch (id)
            {
                // FilterFunction ids serve the list of filter functions, and the FilterOperator
                // ids below serve the operators. Both lists cover much the same comparisons but
                // are separate ids. Some pairs share a resource, such as Between, Contains and
                // EndsWith; others use different ones, so editing one list's resource may leave
                // the other list's text unchanged.
                case RadGridStringId.FilterFunctionsBetween:                             return TelerikGridResources.Between;
                case RadGridStringId.FilterFunctionContains:                             return TelerikGridResources.Contains;
                // This pair differs: FilterFunctionDoesNotContain returns DoesNotContain, but
                // FilterOperatorDoesNotContain returns NotContains. Likewise GreaterThanOrEqualTo
                // is paired with GreaterThanOrEquals, and IsNotEmpty with NotEmpty.
                case RadGridStringId.FilterFunctionDoesNotContain:                       return TelerikGridResources.DoesNotContain;
                case RadGridStringId.FilterFunctionEndsWith:                             return TelerikGridResources.EndsWith;
                case RadGridStringId.FilterFunctionEqualTo:                              return TelerikGridResources.Equals_STRING;
                case RadGridStringId.FilterFunctionGreaterThan:                          return TelerikGridResources.GreaterThan;
                case RadGridStringId.FilterFunctionGreaterThanOrEqualTo:                 return TelerikGridResources.GreaterThanOrEqualTo;
                case RadGridStringId.FilterFunctionIsEmpty:                              return TelerikGridResources.IsEmpty;
                case RadGridStringId.FilterFunctionIsNull:                               return TelerikGridResources.IsNull;
                case RadGridStringId.FilterFunctionLessThan:                             return TelerikGridResources.LessThan;
                case RadGridStringId.FilterFunctionLessThanOrEqualTo:                    return TelerikGridResources.LessThanOrEqualTo;
                case RadGridStringId.FilterFunctionNoFilter:                             return TelerikGridResources.NoFilter;
                case RadGridStringId.FilterFunctionNotBetween:                           return TelerikGridResources.NotBetween;
                case RadGridStringId.FilterFunctionNotEqualTo:                           return TelerikGridResources.NotEqualTo;
                case RadGridStringId.FilterFunctionNotIsEmpty:                           return TelerikGridResources.IsNotEmpty;
                case RadGridStringId.FilterFunctionNotIsNull:                            return TelerikGridResources.IsNotNull;
                case RadGridStringId.FilterFunctionStartsWith:                           return TelerikGridResources.StartsWith;
                // FilterFunctionsCustom, FilterOperatorCustom and CustomFilterMenuItem all return
                // Custom, so changing that one resource changes the text in all three places.
                case RadGridStringId.FilterFunctionsCustom:                              return TelerikGridResources.Custom;
                case RadGridStringId.FilterOperatorBetween:                              return TelerikGridResources.Between;
                case RadGridStringId.FilterOperatorContains:                             return TelerikGridResources.Contains;
                case RadGridStringId.FilterOperatorDoesNotContain:                       return TelerikGridResources.NotContains;
                case RadGridStringId.FilterOperatorEndsWith:                             return TelerikGridResources.EndsWith;
                case RadGridStringId.FilterOperatorEqualTo:                              return TelerikGridResources.Equals_STRING;
                case RadGridStringId.FilterOperatorGreaterThan:                          return TelerikGridResources.GreaterThan;
                case RadGridStringId.FilterOperatorGreaterThanOrEqualTo:                 return TelerikGridResources.GreaterThanOrEquals;
                case RadGridStringId.FilterOperatorIsEmpty:                              return TelerikGridResources.IsEmpty;
                case RadGridStringId.FilterOperatorIsNull:                               return TelerikGridResources.IsNull;
                case RadGridStringId.FilterOperatorLessThan:                             return TelerikGridResources.LessThan;
                case RadGridStringId.FilterOperatorLessThanOrEqualTo:                    return TelerikGridResources.LessThanOrEquals;
                case RadGridStringId.FilterOperatorNoFilter:                             return TelerikGridResources.NoFilter;
                case RadGridStringId.FilterOperatorNotBetween:                           return TelerikGridResources.NotBetween;
                case RadGridStringId.FilterOperatorNotEqualTo:                           return TelerikGridResources.NotEquals;
                case RadGridStringId.FilterOperatorNotIsEmpty:                           return TelerikGridResources.NotEmpty;
                case RadGridStringId.FilterOperatorNotIsNull:                            return TelerikGridResources.NotNull;
                case RadGridStringId.FilterOperatorStartsWith:                           return TelerikGridResources.StartsWith;
                // The Like and ContainedIn operators, and their negations, have operator cases
                // only; no FilterFunction id is mapped to them here.
                case RadGridStringId.FilterOperatorIsLike:                               return TelerikGridResources.Like;
                case RadGridStringId.FilterOperatorNotIsLike:                            return TelerikGridResources.NotLike;
                case RadGridStringId.FilterOperatorIsContainedIn:                        return TelerikGridResources.ContainedIn;
                case RadGridStringId.FilterOperatorNotIsContainedIn:                     return TelerikGridResources.NotContainedIn;
                case RadGridStringId.FilterOperatorCustom:                               return TelerikGridResources.Custom;
                case RadGridStringId.CustomFilterMenuItem:                               return TelerikGridResources.Custom;
                // Strings for the custom filter dialog: its caption, the label above the
                // conditions, the And/Or radio buttons, the OK and Cancel buttons, the Not check
                // box, and the true/false values.
                case RadGridStringId.CustomFilterDialogCaption:                          return TelerikGridResources.ObjectsGridFilterDialog0;
                case RadGridStringId.CustomFilterDialogLabel:                            return TelerikGridResources.ShowRowsWhere;
                case RadGridStringId.CustomFilterDialogRbAnd:                            return TelerikGridResources.And;
                case RadGridStringId.CustomFilterDialogRbOr:                             return TelerikGridResources.Or;
                // The dialog's OK button reads DiffResources.OK_STRING, while the filter menu's OK
                // button further down reads TelerikGridResources.OK_STRING. The two buttons can
                // therefore show different text if the resources differ. Both Cancel buttons use
                // the same resource.
                case RadGridStringId.CustomFilterDialogBtnOk:                            return DiffResources.OK_STRING;
                case RadGridStringId.CustomFilterDialogBtnCancel:                        return TelerikGridResources.Cancel;
                case RadGridStringId.CustomFilterDialogCheckBoxNot:                      return TelerikGridResources.Not;
                case RadGridStringId.CustomFilterDialogTrue:                             return TelerikGridResources.True;
                case RadGridStringId.CustomFilterDialogFalse:                            return TelerikGridResources.False;
                // Strings for the filter menu: the heading above the available filters, the search
                // box hint, the clear command, the OK and Cancel buttons, and the selection
                // entries for all items, all search results, null and not null.
                case RadGridStringId.FilterMenuAvailableFilters:                         return TelerikGridResources.AvailableFilters;
                case RadGridStringId.FilterMenuSearchBoxText:                            return TelerikGridResources.Search;
                case RadGridStringId.FilterMenuClearFilters:                             return TelerikGridResources.ClearFilter;
                case RadGridStringId.FilterMenuButtonOK:                                 return TelerikGridResources.OK_STRING;
                case RadGridStringId.FilterMenuButtonCancel:                             return TelerikGridResources.Cancel;
                case RadGridStringId.FilterMenuSelectionAll:                             return TelerikGridResources.All;
                case RadGridStringId.FilterMenuSelectionAllSearched:                     return TelerikGridResources.AllSearchResult;
                case RadGridStringId.FilterMenuSelectionNull:                            return TelerikGridResources.Null;
                case RadGridStringId.FilterMenuSelectionNotNull:                         return TelerikGridResources.NotNull;
                // This case matches a literal text instead of a RadGridStringId constant. It is
                // reached only when the grid passes exactly this string as the id, with the same
                // letter case and the trailing colon.
                case "Filter by specific dates:":                                        return TelerikGridResources.FilterBySpecificDates;
                // Date shortcuts in the filter, followed by the logical operator words. And, Or
                // and Not here read the upper-case-named resources, which are kept apart from the
                // And, Or and Not resources used by the custom filter dialog.
                case RadGridStringId.FilterFunctionToday:                                return TelerikGridResources.Today;
                case RadGridStringId.FilterFunctionYesterday:                            return TelerikGridResources.Yesterday;
                case RadGridStringId.FilterFunctionDuringLast7days:                      return TelerikGridResources.DuringLast7Days;
                case RadGridStringId.FilterLogicalOperatorAnd:                           return TelerikGridResources.AND_STRING;
                case RadGridStringId.FilterLogicalOperatorOr:                            return TelerikGridResources.OR_STRING;
                case RadGridStringId.FilterCompositeNotOperator:                         return TelerikGridResources.NOT_STRING;
                // Context menu items for rows and column headers. PinMenuItem reads the
                // PinnedState resource, and HideMenuItem reads HideColumn.
                case RadGridStringId.DeleteRowMenuItem:                                  return TelerikGridResources.DeleteRow;
                case RadGridStringId.SortAscendingMenuItem:                              return TelerikGridResources.SortAscending;
                case RadGridStringId.SortDescendingMenuItem:                             return TelerikGridResources.SortDescending;
                case RadGridStringId.ClearSortingMenuItem:                               return TelerikGridResources.ClearSorting;
                case RadGridStringId.ConditionalFormattingMenuItem:                      return TelerikGridResources.ConditionalFormatting;
                case RadGridStringId.GroupByThisColumnMenuItem:                          return TelerikGridResources.GroupByThisColumn;
                case RadGridStringId.UngroupThisColumn:                                  return TelerikGridResources.UngroupThisColumn;
                case RadGridStringId.ColumnChooserMenuItem:                              return TelerikGridResources.ColumnChooser;
                case RadGridStringId.HideMenuItem:                                       return TelerikGridResources.HideColumn;
                case RadGridStringId.HideGroupMenuItem:                                  return TelerikGridResources.HideGroup;
                case RadGridStringId.PinMenuItem:                                        return TelerikGridResources.PinnedState;
                case RadGridStringId.BestFitMenuItem:                                    return TelerikGridResources.BestFit;
                case RadGridStringId.PasteMenuItem:                                      return TelerikGridResources.Paste;
                case RadGridStringId.EditMenuItem:                                       return TelerikGridResources.Edit;
                case RadGridStringId.ClearValueMenuItem:                                 return TelerikGridResources.ClearValue;
                case RadGridStringId.CopyMenuItem:                                       return TelerikGridResources.Copy;
                case RadGridStringId.CutMenuItem:                                        return TelerikGridResources.Cut;
                // The placeholder text in the row for adding new rows, followed by the labels of
                // the search row.
                case RadGridStringId.AddNewRowString:                                    return TelerikGridResources.ClickHereToAddANewRow;
                // SearchRowResultsOfLabel and PagingPanelOfPagesLabel both return Of, so one
                // resource serves both the search results label and the paging panel label.
                case RadGridStringId.SearchRowResultsOfLabel:                            return TelerikGridResources.Of;
                case RadGridStringId.SearchRowMatchCase:                                 return TelerikGridResources.MatchCase;
                // The column chooser form's caption reads the same ColumnChooser resource as its
                // menu item, and its message tells the user to drag headers into the form.
                case RadGridStringId.ColumnChooserFormCaption:                           return TelerikGridResources.ColumnChooser;
                case RadGridStringId.ColumnChooserFormMessage:                           return TelerikGridResources.DragAColumnHeaderFromTheGridHereToRemoveItFromTheCurrentView;
                // The grouping panel's placeholder message and its header text.
                case RadGridStringId.GroupingPanelDefaultMessage:                        return TelerikGridResources.DragAColumnHereToGroupByThisColumn;
                case RadGridStringId.GroupingPanelHeader:                                return TelerikGridResources.GroupBy;
                case RadGridStringId.PagingPanelPagesLabel:                              return TelerikGridResources.Page;
                case RadGridStringId.PagingPanelOfPagesLabel:                            return TelerikGridResources.Of;
                // Text shown in the grid when it has no rows to display.
                case RadGridStringId.NoDataText:                                         return TelerikGridResources.NoDataToDisplay;
                // Caption and message used when a composite filter descriptor is not valid.
                case RadGridStringId.CompositeFilterFormErrorCaption:                    return TelerikGridResources.FilterError;
                case RadGridStringId.CompositeFilterFormInvalidFilter:                   return TelerikGridResources.TheCompositeFilterDescriptorIsNotValid;
            }
            // Reached for any id that has no case, and also for a null id, because a null string
            // matches none of the case labels. The base method is never called, so such ids show
            // empty text rather than the grid's built-in wording.
            return string.Empty;
        }
    }
}
