using System;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>Which image an ImageButton shows.</summary>
    public enum ImageBtnState
        {
        Normal,
        MouseOver,
        Pushed,
        Inactive
        }

    /// <summary>
    /// How a MultiColumnListBoxColumn gets its width: a share of the free width by its WidthBias
    /// (Proportional, the same as Variable) or a FixedWidth in pixels.
    /// </summary>
    public enum MultiColumnListBoxColumnSizeType
        {
        Variable,
        Proportional = Variable,
        Fixed
        }

    public delegate void MultiColumnListBoxItemSelectedDelegate<ItemDataType>(object sender, MultiColumnListBoxItemSelectedEventArgs<ItemDataType> args);
    public delegate void MultiSelectTreeFocusEventHandler(object sender, EventArgs args);
    public delegate void MultiSelectTreeViewEventHandler(object sender, MultiSelectTreeViewEventArgs args);
    public delegate void ObservableListSingleItemChangedDelegate<DataType>(ObservableList<DataType> sender, ObservableListSingleItemChangedEventArgs<DataType> args);
    public delegate void ObservableListDoubleItemChangedDelegate<DataType>(ObservableList<DataType> sender, ObservableListDoubleItemChangedEventArgs<DataType> args);
    }

namespace Bentley.UI.Controls.WinForms.HistoryTab
    {
    public delegate void HistoryTabClickedDelegate<HistoryEntryType>(object sender, HistoryTabClickedEventArgs<HistoryEntryType> args) where HistoryEntryType : HistoryEntry;
    public delegate void HistoryTabPopupMenuRequestedDelegate<HistoryEntryType>(object sender, HistoryTabPopupMenuRequestedEventArgs<HistoryEntryType> args) where HistoryEntryType : HistoryEntry;
    }
