// Bentley.UI pieces that the DgnNavigator control (114/162) names and 046 lacks, written from its callers: the
// caption panel and splitter of the panel framework, the tab control that holds sub-panels, and the sub-panel
// interface.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.PanelFramework
    {
    public enum PanelStyle { Default, Office2007 }

    public enum CaptionBarClickStyle { None, Expand }

    /// <summary>A splitter that resizes the panel docked beside it.</summary>
    public class Splitter : System.Windows.Forms.Splitter
        {
        public Splitter ()
            {
            SetStyle (ControlStyles.SupportsTransparentBackColor, true);
            }
        }

    /// <summary>
    /// A panel with a caption bar (image and text) above its content; the expand icon collapses it to its caption and
    /// back, raising ExpandClick.
    /// </summary>
    public class Panel : System.Windows.Forms.Panel
        {
        private bool m_expand = true;
        private int m_captionHeight = 27;
        private Rectangle m_restoreBounds;

        public Panel ()
            {
            SetStyle (ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            CaptionFont = SystemFonts.DialogFont;
            }

        public event EventHandler<EventArgs> ExpandClick;

        public Splitter AssociatedSplitter { get; set; }
        public CaptionBarClickStyle CaptionBarClickStyle { get; set; }
        public Font CaptionFont { get; set; }
        public Image Image { get; set; }
        public LinearGradientMode LinearGradientMode { get; set; }
        public PanelStyle PanelStyle { get; set; }
        public bool ShowExpandIcon { get; set; }
        public bool ShowCloseIcon { get; set; }
        public bool ShowTransparentBackground { get; set; }
        public string ToolTipTextCloseIcon { get; set; }
        public string ToolTipTextExpandIconPanelCollapsed { get; set; }
        public string ToolTipTextExpandIconPanelExpanded { get; set; }

        public int CaptionHeight
            {
            get { return m_captionHeight; }
            set { m_captionHeight = value; PerformLayout (); Invalidate (); }
            }

        /// <summary>The bounds the panel had before it was collapsed (its own bounds while expanded).</summary>
        public Rectangle RestoreBounds
            {
            get { return m_expand ? Bounds : m_restoreBounds; }
            }

        /// <summary>False collapses the panel to its caption bar (and hides its splitter); true restores it.</summary>
        public bool Expand
            {
            get { return m_expand; }
            set
                {
                if (m_expand == value)
                    return;
                m_expand = value;
                if (!value)
                    {
                    m_restoreBounds = Bounds;
                    if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                        Width = m_captionHeight;
                    else
                        Height = m_captionHeight;
                    }
                else if (!m_restoreBounds.IsEmpty)
                    {
                    if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                        Width = m_restoreBounds.Width;
                    else
                        Height = m_restoreBounds.Height;
                    }
                if (null != AssociatedSplitter)
                    AssociatedSplitter.Enabled = value;
                foreach (Control child in Controls)
                    child.Visible = value;
                Invalidate ();
                }
            }

        public override Rectangle DisplayRectangle
            {
            get
                {
                Rectangle r = base.DisplayRectangle;
                return new Rectangle (r.Left, r.Top + m_captionHeight, r.Width, Math.Max (0, r.Height - m_captionHeight));
                }
            }

        private Rectangle ExpandIconBounds
            {
            get { return new Rectangle (ClientSize.Width - m_captionHeight, 0, m_captionHeight, m_captionHeight); }
            }

        protected override void OnPaint (PaintEventArgs e)
            {
            base.OnPaint (e);
            Rectangle caption = new Rectangle (0, 0, ClientSize.Width, m_captionHeight);
            if (caption.Width <= 0 || caption.Height <= 0)
                return;
            Color light = PanelStyle == PanelStyle.Office2007 ? Color.FromArgb (227, 239, 255) : SystemColors.ControlLightLight;
            using (LinearGradientBrush brush = new LinearGradientBrush (caption, light, SystemColors.ControlDark, LinearGradientMode))
                e.Graphics.FillRectangle (brush, caption);
            int x = 4;
            if (null != Image)
                {
                e.Graphics.DrawImage (Image, x, (m_captionHeight - 16) / 2, 16, 16);
                x += 20;
                }
            TextRenderer.DrawText (e.Graphics, Text, CaptionFont ?? Font, new Rectangle (x, 0, caption.Width - x - m_captionHeight, m_captionHeight), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (ShowExpandIcon)
                TextRenderer.DrawText (e.Graphics, m_expand ? "\u25B2" : "\u25BC", Font, ExpandIconBounds, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }

        protected override void OnMouseClick (MouseEventArgs e)
            {
            base.OnMouseClick (e);
            if (ShowExpandIcon && ExpandIconBounds.Contains (e.Location))
                {
                Expand = !Expand;
                ExpandClick?.Invoke (this, EventArgs.Empty);
                }
            }

        protected override void OnTextChanged (EventArgs e)
            {
            base.OnTextChanged (e);
            Invalidate ();
            }
        }
    }

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>A panel shown as one tab of a <see cref="TabControlEx"/>.</summary>
    public interface ISubPanel
        {
        string Name { get; }
        string DisplayLabel { get; }
        Image Image { get; }
        System.Windows.Forms.Panel Panel { get; }
        int Priority { get; }
        }

    /// <summary>A tab control whose tabs are sub-panels: each tab page is named after its sub-panel and holds its panel.</summary>
    public class TabControlEx : TabControl
        {
        public TabControlEx (bool showImages)
            {
            if (showImages)
                ImageList = new ImageList ();
            }

        public void AddSubPanel (ISubPanel subPanel)
            {
            if (Contains (subPanel))
                return;
            TabPage page = new TabPage (subPanel.DisplayLabel) { Name = subPanel.Name, Tag = subPanel };
            if (null != ImageList && null != subPanel.Image)
                {
                ImageList.Images.Add (subPanel.Name, subPanel.Image);
                page.ImageKey = subPanel.Name;
                }
            subPanel.Panel.Dock = DockStyle.Fill;
            page.Controls.Add (subPanel.Panel);
            // Lower priorities come first.
            int index = 0;
            while (index < TabPages.Count && ((ISubPanel) TabPages[index].Tag).Priority <= subPanel.Priority)
                index++;
            TabPages.Insert (index, page);
            }

        public void RemoveSubPanel (ISubPanel subPanel)
            {
            TabPage page = FindPage (subPanel);
            if (null == page)
                return;
            page.Controls.Remove (subPanel.Panel);
            TabPages.Remove (page);
            page.Dispose ();
            }

        public bool Contains (ISubPanel subPanel)
            {
            return null != FindPage (subPanel);
            }

        private TabPage FindPage (ISubPanel subPanel)
            {
            foreach (TabPage page in TabPages)
                if (page.Tag == subPanel)
                    return page;
            return null;
            }
        }
    }

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>The tool strip renderer of the Office 2007 look (blue gradients).</summary>
    public class Office2007RendererExtended : ToolStripProfessionalRenderer
        {
        public Office2007RendererExtended () : base (new Office2007ColorTable ())
            {
            RoundedEdges = true;
            }

        private class Office2007ColorTable : ProfessionalColorTable
            {
            public override Color ToolStripGradientBegin { get { return Color.FromArgb (227, 239, 255); } }
            public override Color ToolStripGradientMiddle { get { return Color.FromArgb (218, 234, 255); } }
            public override Color ToolStripGradientEnd { get { return Color.FromArgb (177, 211, 255); } }
            public override Color MenuStripGradientBegin { get { return Color.FromArgb (191, 219, 255); } }
            public override Color MenuStripGradientEnd { get { return Color.FromArgb (191, 219, 255); } }
            }
        }
    }
