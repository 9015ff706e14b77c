using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Bentley.UI.Controls.WinForms.HistoryTab
{
    /// <summary>Scratch storage for calculated geometry used to draw history entries in the history tab control</summary>
    internal sealed class HistoryEntryDrawData: IDisposable
    {
        /// <summary>
        /// Set once by Dispose, so a second Dispose call, or the finalizer after an explicit
        /// Dispose, does nothing.
        /// </summary>
        bool m_disposed;

        /// <summary>Bounding rect of the face of the tab</summary>
        Rectangle m_tabFaceBounds;
        /// <summary>Bounding rect into which tab face icon will be drawn, if any</summary>
        Rectangle m_tabFaceIconBounds;
        /// <summary>Bounding rect into which the popup indicator will be drawn, if any</summary>
        Rectangle m_popupIndicatorBounds;
        /// <summary>Bounding rect into which the text label will be drawn</summary>
        Rectangle m_tabFaceTextBounds;
        /// <summary>The tab face stroke</summary>
        private GraphicsPath m_strokePath;
        /// <summary>The tab face fill</summary>
        private GraphicsPath m_fillPath;
        /// <summary>The path of the popup menu indicator</summary>
        private GraphicsPath m_popupMenuIndicatorFillPath;
        /// <summary>The StringFormat used to center the text label horizontally</summary>
        private StringFormat m_tabFaceStringFormat;

        /// <summary>Bounding rect of the face of the tab</summary>
        public Rectangle TabFaceBounds { get { return m_tabFaceBounds; } set { m_tabFaceBounds = value; } }
        /// <summary>Bounding rect into which tab face icon will be drawn, if any</summary>
        public Rectangle TabFaceIconBounds { get { return m_tabFaceIconBounds; } set { m_tabFaceIconBounds = value; } }
        /// <summary>Bounding rect into which the popup indicator will be drawn, if any</summary>
        public Rectangle PopupIndicatorBounds { get { return m_popupIndicatorBounds; } set { m_popupIndicatorBounds = value; } }
        /// <summary>Bounding rect into which the text label will be drawn</summary>
        public Rectangle TabFaceTextBounds { get { return m_tabFaceTextBounds; } set { m_tabFaceTextBounds = value; } }
        /// <summary>The tab face stroke</summary>
        public GraphicsPath StrokePath
        {
            get { return m_strokePath; }
            set
            {
                // Assigning the instance already held is a no-op; without this check the setter
                // would dispose the object it is about to keep.
                if (value == m_strokePath)
                    return;
                
                // This object owns each assigned path and disposes the previous one when it is
                // replaced. Callers must not dispose a path after assigning it, or keep using one
                // read from the getter after it is replaced. Assigning null releases the current
                // path.
                if (null != m_strokePath)
                    m_strokePath.Dispose();
                m_strokePath = value;
            }
        }
        /// <summary>The tab face fill</summary>
        public GraphicsPath FillPath
        {
            get { return m_fillPath; }
            set
            {
                if (value == m_fillPath)
                    return;
                
                if (null != m_fillPath)
                    m_fillPath.Dispose();
                m_fillPath = value;
            }
        }
        /// <summary>The path of the popup menu indicator</summary>
        public GraphicsPath PopupMenuIndicatorFillPath
        {
            get { return m_popupMenuIndicatorFillPath; }
            set
            {
                if (value == m_popupMenuIndicatorFillPath)
                    return;
                
                if (null != m_popupMenuIndicatorFillPath)
                    m_popupMenuIndicatorFillPath.Dispose();
                m_popupMenuIndicatorFillPath = value;
            }
        }
        /// <summary>The StringFormat used to center the text label horizontally</summary>
        public StringFormat TabFaceStringFormat
        {
            get { return m_tabFaceStringFormat; }
            set
            {
                if (value == m_tabFaceStringFormat)
                    return;
                
                // The StringFormat follows the same rule, so one shared with other code would be
                // disposed here when replaced.
                if (null != m_tabFaceStringFormat)
                    m_tabFaceStringFormat.Dispose();
                m_tabFaceStringFormat = value;
            }
        }

        /// <summary>
        /// Everything starts empty or null; the setters and Dispose treat null as nothing to
        /// release.
        /// </summary>
        public HistoryEntryDrawData()
        {
            m_disposed = false;
            m_tabFaceBounds = Rectangle.Empty;
            m_tabFaceIconBounds = Rectangle.Empty;
            m_popupIndicatorBounds = Rectangle.Empty;
            m_tabFaceTextBounds = Rectangle.Empty;
            m_strokePath = null;
            m_fillPath = null;
            m_popupMenuIndicatorFillPath = null;
            m_tabFaceStringFormat = null;
        }

        /// <summary>
        /// Runs only when Dispose was never called, and releases nothing, because managed objects
        /// may already have been finalized.
        /// </summary>
        ~HistoryEntryDrawData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool alsoDisposeManagedResources)
        {
            if (m_disposed)
                return;

            // The paths and string format are released only on an explicit Dispose; during
            // finalization they are left to the garbage collector.
            if (alsoDisposeManagedResources)
            {
                if (null != m_strokePath)
                    m_strokePath.Dispose();
                if (null != m_fillPath)
                    m_fillPath.Dispose();
                if (null != m_popupMenuIndicatorFillPath)
                    m_popupMenuIndicatorFillPath.Dispose();
                if (null != m_tabFaceStringFormat)
                    m_tabFaceStringFormat.Dispose();
            }

            m_disposed = true;
        }
    }
}
