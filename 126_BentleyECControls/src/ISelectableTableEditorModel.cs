/*
 * Contract for a table model that can sort and filter. SortContext holds an array of sort settings
 * and FilterContext a read-only filter collection. ApplySortFilter applies them, and its overload
 * takes a query element and returns an int. BeforeSortAndFilter and AfterSortAndFilter bracket the
 * work, and IsSelectable reports per field.
 */
using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ISelectableTableEditorModel
    {
        /// <summary></summary>
        TableEditorSortContext[]        SortContext
        {
            get; set;
        }

        /// <summary></summary>
        TableEditorFilterContextCollection FilterContext
        {
            get;
        }

        /// <summary></summary>
        void ApplySortFilter();

        /// <summary></summary>
        int ApplySortFilter(object queryElement);

        /// <summary></summary>
        bool IsSelectable(IFieldDefinition fieldDefinition);
        /// <summary></summary>
        event EventHandler BeforeSortAndFilter;

        /// <summary></summary>
        event EventHandler AfterSortAndFilter;
   
        /// <summary></summary>
        void OnAfterGlobalEdit(IFieldDefinition dfd);

        /// <summary></summary>
        void OnFilterChanged(string columnName, string filterExpression);

    }
}
