using System;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.HistoryTab
{
    /// <summary>Event arguments for HistoryTabClicked events</summary>
    /// <typeparam name="HistoryEntryType">Type used to describe history entries in the HistoryTabControl</typeparam>
    public class HistoryTabClickedEventArgs<HistoryEntryType> : EventArgs
        where HistoryEntryType: HistoryEntry
    {
        /// <summary>
        /// These fields are assigned only in the constructor and exposed through getters only, so
        /// the arguments cannot change once the event is raised.
        /// </summary>
        private int m_historyEntryIndex;
        private HistoryEntryType m_historyEntry;
        private MouseButtons m_mouseButtons;

        /// <summary>Get the zero-based index of the clicked history entry</summary>
        public int HistoryEntryIndex { get { return m_historyEntryIndex; } }
        /// <summary>Get the clicked history entry</summary>
        public HistoryEntryType HistoryEntry { get { return m_historyEntry; } }
        /// <summary>Get which mouse buttons were extant at the time of the click event</summary>
        public MouseButtons MouseButtons { get { return m_mouseButtons; } }

        /// <summary>Constructor for HistoryTabClickedEventArgs</summary>
        /// <param name="historyEntryIndex">The zero-based index of the clicked history entry</param>
        /// <param name="historyEntry">The clicked history entry</param>
        /// <param name="mouseButtons">The mouse buttons that were depressed when the click occurred</param>
        public HistoryTabClickedEventArgs(int historyEntryIndex, HistoryEntryType historyEntry, MouseButtons mouseButtons)
        {
            // Values are stored as given; the index is not checked against the entry or against
            // any range.
            m_historyEntryIndex = historyEntryIndex;
            m_historyEntry = historyEntry;
            m_mouseButtons = mouseButtons;
        }
    }
}
