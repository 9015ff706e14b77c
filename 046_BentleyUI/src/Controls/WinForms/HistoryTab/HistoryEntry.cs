using System;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms.HistoryTab
{
    /// <summary>Defines the attributes of a history tab in the HistoryTabControl class</summary>
    public class HistoryEntry: IDisposable
    {
        bool m_disposed;

        /// <summary>The text of the history tab label</summary>
        private string m_displayLabel;
        /// <summary>The icon for the history tab label, or null</summary>
        /// <remarks>to edit it, use *this.Icon as Bitmap etc.</remarks>
        private Image m_icon;
        /// <summary>If true, reserve space for a popup-menu indicator arrow</summary>
        private bool m_showPopupIndicator;
        /// <summary>The width into which the display text fits</summary>
        int m_textWidth;

        /// <summary>Text of the history tab label</summary>
        public virtual string DisplayLabel
        {
            get { return m_displayLabel; }
            set
            {
                m_displayLabel = value;
                // Recomputed on every assignment, and this is the only place the width is set, so
                // TextWidth always matches the current label.
                m_textWidth = HistoryTabControl<HistoryEntry>.ComputeWidthOfTabFaceText(m_displayLabel);
            }
        }
        /// <summary>The icon for the history tab label, or null</summary>
        /// <remarks>to edit it, use *this.Icon as Bitmap etc.</remarks>
        public virtual Image Icon
        {
            get { return m_icon; }
            set
            {
                // Passing back the image read from Icon is a no-op, so the dispose below never
                // destroys the image being kept.
                if (value == m_icon)
                    return;

                if (null != m_icon)
                    m_icon.Dispose();

                if (null == value)
                    m_icon = null;
                else
                    m_icon = value.Clone() as Image;
            }
        }
        /// <summary>If true, reserve space for a popup-menu indicator arrow</summary>
        public virtual bool ShowPopupIndicator { get { return m_showPopupIndicator; } set { m_showPopupIndicator = value; } }
        /// <summary>The width required to lay out the display text</summary>
        internal int TextWidth { get { return m_textWidth; } }

        public HistoryEntry(string displayLabel, Image icon, bool showPopupMenuIndicator)
        {
            m_disposed = false;
            // The constructor goes through the virtual setters, so overrides in a derived class
            // run before that class's constructor body.
            DisplayLabel = displayLabel;
            Icon = icon;
            ShowPopupIndicator = showPopupMenuIndicator;
        }

        public HistoryEntry(string displayLabel) : this(displayLabel, null, false) { }

        ~HistoryEntry()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool alsoDisposeManagedResources)
        {
            if (m_disposed)
                return;

            if (alsoDisposeManagedResources)
            {
                if (null != m_icon)
                    m_icon.Dispose();
            }

            m_disposed = true;
        }
    }
}
