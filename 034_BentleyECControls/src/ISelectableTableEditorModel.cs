/*
 * Adds sorting and filtering to a table model: settable sort contexts, a filter context
 * collection, two ApplySortFilter overloads, and events before and after sorting and filtering.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface ISelectableTableEditorModel {
        #region Properties
        TableEditorSortContext[] SortContext { get; set; }
        TableEditorFilterContextCollection FilterContext { get; }
        #endregion // Properties

        #region Methods
        void ApplySortFilter();
        int ApplySortFilter(object queryElement);
        bool IsSelectable(IFieldDefinition fieldDefinition);
        event EventHandler BeforeSortAndFilter;
        event EventHandler AfterSortAndFilter;
        /// <summary>
        /// These two methods notify the model of an edit to one field, or of a column's new filter
        /// expression.
        /// </summary>
        void OnAfterGlobalEdit(IFieldDefinition dfd);
        void OnFilterChanged(string columnName, string filterExpression);
        #endregion // Methods
    }
}
