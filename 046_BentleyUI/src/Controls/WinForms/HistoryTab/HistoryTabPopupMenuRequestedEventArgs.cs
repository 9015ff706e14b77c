using System;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms.HistoryTab
{
    /// <summary>Event Arguments for HistoryTabPopupMenuRequested event</summary>
    /// <typeparam name="HistoryEntryType">Type of items in HistoryTabControl</typeparam>
    public class HistoryTabPopupMenuRequestedEventArgs<HistoryEntryType> : HistoryTabClickedEventArgs<HistoryEntryType>
        where HistoryEntryType : HistoryEntry
    {
        /// <summary>
        /// Only WillBeNotifiedOnClose can change after construction; the handler sets it while the
        /// event is being raised.
        /// </summary>
        private bool m_willBeNotifiedOnClose;
        private EventHandler m_onPopupClosedHandler;
        /// <summary>
        /// Rectangle is a value type, so both bounds are snapshots taken when the event was created
        /// and do not follow later layout changes.
        /// </summary>
        private Rectangle m_tabFaceBounds;
        private Rectangle m_popupIndicatorBounds;

        /// <summary>The Event Handler calls this property's set accessor to signal the history tab control that it will be notified when the popup menu has been closed</summary>
        /// <remarks><para>If the event handler does not set this property to true, the history tab control sets its own internal variable controlling whether it shows a popup menu indicator arrow.</para><para>If set to true, the history tab control will notify the event handler when the popup menu has been closed, via the EventHandler given by the OnPopupClosedHandler property.</para></remarks>
        public bool WillBeNotifiedOnClose { get { return m_willBeNotifiedOnClose; } set { m_willBeNotifiedOnClose = value; } }
        /// <summary>Return the `onPopupClosedHandler` given to the constructor of this event arguments object</summary>
        public EventHandler OnPopupClosedHandler { get { return m_onPopupClosedHandler; } }
        /// <summary>The bounding rect of the clicked tab</summary>
        /// <remarks>Useful in drawing a popup notch or other callout for a popup menu</remarks>
        public Rectangle TabFaceBounds { get { return m_tabFaceBounds; } }
        /// <summary>The bounding rect of the popup menu indicator drawn next to tabs that have one</summary>
        /// <remarks>Useful in drawing a popup notch or other callout for a popup menu</remarks>
        public Rectangle PopupIndicatorBounds { get { return m_popupIndicatorBounds; } }

        /// <summary>Constructor for the event class</summary>
        /// <param name="historyEntryIndex">Zero-based index of the clicked-on history tab</param>
        /// <param name="historyEntry">History entry object that was clicked on</param>
        /// <param name="mouseButtons">Mouse buttons that were depressed when the history tab was clicked on, as of the time the event was generated</param>
        /// <param name="onPopupClosedHandler">An event handler with a signature typical of EventHandlers will be passed to this constructor to be stored internally and accessed by the OnPopupClosedHandler property after the event handler for this event returns.</param>
        /// <param name="tabFaceBounds">The bounding rect of the clicked-on tab's face</param>
        /// <param name="popupIndicatorBounds">The bounding rect of the popup menu indicator drawn next to history tabs that have them, if any</param>
        public HistoryTabPopupMenuRequestedEventArgs(int historyEntryIndex, HistoryEntryType historyEntry, MouseButtons mouseButtons, EventHandler onPopupClosedHandler, Rectangle tabFaceBounds, Rectangle popupIndicatorBounds) : base(historyEntryIndex, historyEntry, mouseButtons)
        {
            // Starts false, so a handler that never touches the property leaves it false.
            m_willBeNotifiedOnClose = false;
            // Stored as given with no null check, and read back through OnPopupClosedHandler after
            // the event handler returns.
            m_onPopupClosedHandler = onPopupClosedHandler;
            m_tabFaceBounds = tabFaceBounds;
            m_popupIndicatorBounds = popupIndicatorBounds;
        }
    }
}
