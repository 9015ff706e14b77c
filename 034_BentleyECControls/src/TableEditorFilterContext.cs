using System.Collections.Generic;

namespace Bentley.EC.Controls
{
    /// <summary>The filter expression a user typed for one column of a table editor.</summary>
    public class TableEditorFilterContext
    {
        public TableEditorFilterContext(object value)
        {
            Value = value;
        }

        /// <summary>The filter expression, as typed.</summary>
        public object Value { get; set; }
    }

    /// <summary>The column filters of a table editor, by column name.</summary>
    public class TableEditorFilterContextCollection : Dictionary<string, TableEditorFilterContext>
    {
    }

    /// <summary>One sort key of a table editor: a column and its direction.</summary>
    public class TableEditorSortContext
    {
        public TableEditorSortContext(ColumnDefinition column, System.ComponentModel.ListSortDirection direction)
        {
            Column = column;
            Direction = direction;
        }

        public ColumnDefinition Column { get; private set; }

        public System.ComponentModel.ListSortDirection Direction { get; private set; }
    }
}
