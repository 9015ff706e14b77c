/*
 * Names the context menu commands of the content grid, covering sorting, columns, search, cell
 * editing, grid save and revert, filtering and export, as fixed strings that code can compare
 * against.
 */
namespace Bentley.EC.Controls
{
    public class ContextMenuNames
    {
        /// <summary>
        /// Each value is a const, so it is compiled into any assembly that references it, and a
        /// changed value takes effect there only after a rebuild.
        /// </summary>
        public const string SORT_ASCENDING = "SortAscending";
        public const string SORT_DESCENDING = "SortDescending";
        public const string SORT_MULTICOLUMN = "SortMultiColumn";
        public const string COLUMN_RENAME = "ColumnRename";
        public const string COLUMN_SHOW = "ColumnShow";
        public const string SEARCH_MODIFY = "ModifySearch";
        public const string CELL_EDIT = "CellEdit";
        public const string CELL_FIND = "CellFind";
        public const string CELL_REPLACE = "CellReplace";
        public const string CELL_COPY = "CellCopy";
        public const string CELL_PASTE = "CellPaste";
        /// <summary>
        /// Matching is done on the value string exactly as written here, which does not follow the
        /// spelling of the constant name.
        /// </summary>
        public const string CELL_PASTESPECIAL = "CellPasteSpeical";
        public const string CELL_PROPERTIES = "CellProperties";
        public const string GRID_SAVE = "GridSave";
        public const string GRID_REVERT = "GridRevert";
        public const string FILTER_CLASS = "FilterClass";
        public const string FILTER_SHOW = "FilterShow";
        public const string FILTER_CLEAR_COLUMN = "FilterClearColumn";
        public const string FILTER_CLEAR = "FilterClear";
        public const string COLUMN_FREEZE = "ColumnFreeze";
        public const string COLUMN_UNFREEZEALL = "ColumnUnfreezeAll";
        public const string COLUMN_ALIGNMENT = "ColumnAlignment";
        public const string CELL_EXPORT = "CellExport";
    }
}
