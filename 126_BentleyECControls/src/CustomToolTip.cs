using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;

namespace Bentley.EC.Controls
    {
#pragma warning disable 56506
    /// <summary>
    /// Lays out and paints a small HTML-like markup (a, b, font, i, img, s, u) as a series of text
    /// and link regions, and reports clicks on links by their id.
    /// </summary>
    internal class CustomToolTipControl : UserControl
        {
        /// <summary>
        /// One measured run of text. Links carry the id of their anchor, and Bounds is used both
        /// for painting and for hit testing.
        /// </summary>
        private class LinkRegion
            {
            private RectangleF mBounds;
            private string     mId;
            private string     mText;
            private bool       mIsLink;
            private int        mStartingPosition;

            public LinkRegion()
                {
                mBounds = RectangleF.Empty;
                mId     = string.Empty;
                }

            public RectangleF Bounds
                {
                get { return (mBounds); }
                set { mBounds = value; }
                }

            public int StartingPosition
                {
                get { return (mStartingPosition); }
                set { mStartingPosition = value; }
                }

            public string Id
                {
                get { return (mId); }
                set { mId = value; }
                }

            public bool IsLink
                {
                get { return (mIsLink); }
                set { mIsLink = value; }
                }

            public string Text
                {
                get { return (mText); }
                set { mText = value; }
                }

            public LinkRegion Clone()
                {
                LinkRegion linkRegion = new LinkRegion();
                linkRegion.Bounds = new RectangleF(this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height);
                // MemberwiseClone replaces the object built above, so the copy shares nothing
                // mutable; RectangleF and the strings are value-like.
                linkRegion = (LinkRegion)this.MemberwiseClone();
                return (linkRegion);
                }

            public bool Contains(int x, int y)
                {
                PointF point = new Point(x, y);
                return (Bounds.Contains(point));
                }
            }

        [AttributeUsage(AttributeTargets.Field)]
        internal sealed class TagAttribute : Attribute
        {
        private string mTag;

        public TagAttribute(
            string tag)
            {
            mTag = tag;
            }

        public string Tag
            {
            get { return (mTag); }
            }
        }

        internal enum ElementType
            {
            Other  = 0, 
            /// <summary>
            /// The TagAttribute value is the tag name that ParseElement matches against, ignoring
            /// case. Untagged names map to Other.
            /// </summary>
            [TagAttribute("a")] Anchor     = 1,
            [TagAttribute("b")] Bold      = 2,
            [TagAttribute("font")] Font     = 3,
            [TagAttribute("i")] Italic     = 4,
            [TagAttribute("img")] Image     = 5,
            [TagAttribute("s")] Strikeout = 6,
            [TagAttribute("u")] Underline = 7
            }

        private string m_toolTipText = string.Empty;
        private Color m_textColor = SystemColors.InfoText;
        private Color m_linkColor = SystemColors.HotTrack;
        /// <summary>
        /// Built lazily by HtmlNameTable and handed to the XmlTextReader so that element and
        /// attribute names are atomized.
        /// </summary>
        private NameTable m_htmlNameTable;
        private Font m_linkFont;
        private List<LinkRegion> m_regions;
        private VisualStyleRenderer m_renderer;
        private Cursor m_cursor;

        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

        /// <summary>
        /// The constructor
        /// </summary>
        public CustomToolTipControl()
            {
            if (Application.RenderWithVisualStyles &&
                VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Standard.Normal))
                {
                m_renderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Standard.Normal);
                m_textColor = m_renderer.GetColor(ColorProperty.TextColor);
                }
            else
                {
                m_textColor = SystemColors.InfoText;
                }
            // UserPaint together with OptimizedDoubleBuffer lets all drawing happen in OnPaint and
            // OnPaintBackground without flicker; ResizeRedraw repaints whenever the size changes.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | 
                          ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
            // Links are drawn in the control font with an underline. The font is created after
            // InitializeComponent has set Font, and it is disposed in Dispose.
            m_linkFont = new Font(Font, FontStyle.Underline);
            // Remembers the cursor so that OnMouseLeave can restore it after links have switched
            // it to a hand.
            m_cursor = Cursor.Current;
            }

        /// <summary>
        /// HTML Text to display in the tool tip.
        /// </summary>
        public string ToolTipText
            {
            get { return (m_toolTipText); }
            set
                {
                // '&' does not get rendered correctly without this
                StringBuilder buffer = new StringBuilder(value);
                // Every '&' is escaped, including ones that are already entities, so the text
                // stays well-formed XML when GetRegions parses it. A null value throws here.
                buffer.Replace("&", "&amp;");

                m_toolTipText = buffer.ToString();
                this.Invalidate();
                }
            }

        /// <summary>
        /// Event raised when a link is clicked.
        /// </summary>
        public event ToolTipLinkClickedEventHandler LinkClicked;

        /// <summary>
        /// Retrieves the name table that stores all the valid elements that can be used in the markup text
        /// </summary>
        private NameTable HtmlNameTable
            {
            get
                {
                if (null == m_htmlNameTable)
                    {
                    m_htmlNameTable = new NameTable();
                    m_htmlNameTable.Add("a");
                    m_htmlNameTable.Add("b");
                    m_htmlNameTable.Add("brush");
                    m_htmlNameTable.Add("color");
                    m_htmlNameTable.Add("face");
                    m_htmlNameTable.Add("font");
                    m_htmlNameTable.Add("html");
                    m_htmlNameTable.Add("id");
                    }

                return (m_htmlNameTable);
                }
            }
            
        public void PerformClick(int x, int y)
            {
            LinkRegion region = HitTest(x, y);
            if (null != region)
                {
                // Only link regions are hit, so a click on plain text raises nothing.
                OnLinkClicked(new LinkClickedEventArgs(region.Id));
                }
            }

        /// <summary>
        /// Fire the custom event
        /// </summary>
        /// <param name="e">The event arguments to be passed to the subscribers</param>
        protected void OnLinkClicked(LinkClickedEventArgs e)
            {
            if (null != LinkClicked)
                {
                LinkClicked(this, e);
                }
            }

        protected override void OnMouseDown(MouseEventArgs e)
            {
            PerformClick(e.X, e.Y);
            base.OnMouseDown(e);
            }

        protected override void OnMouseMove(MouseEventArgs e)
            {
            if (null != HitTest(e.X, e.Y))
                {
                // The hand cursor is only set, never reset, while over links; the cursor is
                // restored on mouse leave.
                Cursor.Current = Cursors.Hand;
                }
            base.OnMouseMove(e);
            }

        protected override void OnMouseEnter(EventArgs e)
            {
            m_cursor = Cursor.Current;
            base.OnMouseEnter(e);
            }

        protected override void OnMouseLeave(EventArgs e)
            {
            Cursor.Current = m_cursor;
            base.OnMouseLeave(e);
            }

        protected override void OnSizeChanged(EventArgs e)
            {
            base.OnSizeChanged(e);
            SetClipRegion();
            }

        protected override void OnPaintBackground(PaintEventArgs e)
            {
            base.OnPaintBackground(e);

            if (null != m_renderer)
                {
                // With visual styles the themed tooltip background is drawn; otherwise an
                // Info-coloured fill with a one-pixel frame is used.
                m_renderer.DrawBackground(e.Graphics, ClientRectangle);
                }
            else
                {
                e.Graphics.FillRectangle(SystemBrushes.Info, ClientRectangle);
                e.Graphics.DrawRectangle(SystemPens.WindowFrame, new Rectangle(Location, new Size(Width - 1, Height - 1)));
                }
            }

        protected override void OnPaint(PaintEventArgs e)
            {
            // Painting only draws the regions ComputeRegions has already laid out, so it stays
            // cheap on repeated repaints.
            foreach (LinkRegion region in Regions)
                {
                Color color = region.IsLink ? m_linkColor : m_textColor;
                Font font = region.IsLink ? m_linkFont : Font;

                using (Brush brush = new SolidBrush(color))
                    {
                    e.Graphics.DrawString(region.Text, font, brush, region.StartingPosition, region.Bounds.Top);
                    }
                }
            }

        // Compute the regions to be displayed. NOTE: This can's be done in OnPaint because when the mouse gets moved over 
        // the tool tip window OnPaint is called 
        private void ComputeRegions(int clientWidth)
            {
            // Rebuilds the layout from scratch for the given usable width. x is the current pen
            // position and y the current line top.
            Regions.Clear();
            using (Graphics g = CreateGraphics())
                {
                int y = Padding.Top;
                float x = Padding.Left;
                Font font = Font;
                List<LinkRegion> regions = GetRegions(ToolTipText);

                foreach (LinkRegion region in regions)
                    {
                    bool eol = false;

                    if (region.IsLink)
                        {
                        // make sure the entire link will fit, if not move it to the next line
                        Rectangle clientRect = ClientRectangle;
                        // A link is measured as a whole and wraps to a new line if it does not
                        // fit, so a link is never split across lines.
                        Rectangle bounds = new Rectangle(clientRect.Left + (int)x, y, clientWidth, font.Height);
                        RectangleF linkBounds = GetRegionBounds(region.Text, g, m_linkFont, bounds);

                        if (x + linkBounds.Width > clientWidth)
                            {
                            x = Padding.Left;
                            y += font.Height;

                            Rectangle rect = ClientRectangle;
                            bounds = new Rectangle(rect.Left + (int)x, y, clientWidth, font.Height);
                            linkBounds = GetRegionBounds(region.Text, g, m_linkFont, bounds);
                            }

                        region.Bounds = linkBounds;
                        region.StartingPosition = (int)x;

                        Regions.Add(region);
                        x += region.Bounds.Width;
                        }
                    else
                        {
                        StringBuilder buffer = new StringBuilder(region.Text);
                        int begin = 0;

                        while (buffer.Length > 0)
                            {
                            string line;
                            // This searches the whole remaining buffer for a newline. A newline at
                            // index 0 ends an empty line.
                            int cr = buffer.ToString().IndexOf('\n');
                            int end;

                            if (cr >= 0)
                                {
                                line = buffer.ToString(begin, cr - begin);
                                end = cr + 1;
                                eol = true;
                                }
                            else
                                {
                                cr   = buffer.Length;
                                end  = cr;
                                line = buffer.ToString();
                                eol  = false;
                                }

                            SizeF size = new Size(clientWidth, font.Height);
                            int chars;
                            int lines;
                            StringFormat format = new StringFormat();
                            format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
                            format.Trimming = StringTrimming.None;

                            // chars is how many characters fit in one line of clientWidth. When it
                            // is less than cr, the line is cut at the last space or, failing that,
                            // at chars.
                            g.MeasureString(line, font, size, format, out chars, out lines);

                            // do we need to split the line?
                            if (chars < cr)
                                {
                                // look for white space to break on
                                int space = line.LastIndexOf(' ', chars - 1, chars);
                                if (space != -1)
                                    {
                                    end = space + 1;
                                    }
                                else
                                    {
                                    end = chars;
                                    }

                                line = buffer.ToString(begin, end - begin);
                                eol = true;
                                }

                            Rectangle tmpBounds = new Rectangle(ClientRectangle.Left + (int)x, y, clientWidth, font.Height);
                            LinkRegion tmpRegion = new LinkRegion();
                            tmpRegion.Text = line;
                            tmpRegion.Bounds = line.Length > 0 ? GetRegionBounds(tmpRegion.Text, g, region.IsLink ? m_linkFont : font, tmpBounds) : new RectangleF(tmpBounds.X, tmpBounds.Y, 0, font.Height);
                            tmpRegion.StartingPosition = (int)x;

                            Regions.Add(tmpRegion);

                            if (eol)
                                {
                                // we are going to another line anyway, just reset to the beginning so the x calculation
                                // below isn't wrong
                                x = Padding.Left;
                                // After a break, y advances by the number of lines the measurement
                                // reported, at least one; for example, 2 lines at a font height of 15
                                // move y down by 30.
                                y += Math.Max(lines, 1) * font.Height;
                                }
                            else
                                {
                                // if the bounds are outside us, move down a line
                                if (tmpRegion.Bounds.Right > clientWidth)
                                    {
                                    x  = Padding.Left;
                                    y += font.Height;
                                    }
                                else
                                    {
                                    x += tmpRegion.Bounds.Width;
                                    }
                                }

                            // remove the section we are rendering
                            buffer = buffer.Remove(begin, end);
                            }
                        }
                    }
                }
            }

        // Pre-parse the text to make sure its valid and to compute the LinkRegions. This method checks
        // the XML while building up the regions. We also use the XmlTextReader to render the 
        // individual HTML markup tags. This could be done by the tool tip itself, but the XmlTextReader
        // makes it easier since it can do all the element checking.
        private List<LinkRegion> GetRegions(string html)
            {
            // Text runs become regions in document order. The stack holds the formatting state,
            // and its top decides the link id and whether a run is a link.
            StringBuilder output = new StringBuilder(html.Length);
            LinkRegion region = null;
            List<LinkRegion> regions = new List<LinkRegion>();
            Stack stack = new Stack();
            LinkRegion linkRegion = new LinkRegion();

            stack.Push(linkRegion);
            XmlTextReader reader = null;
            XmlTextWriter writer = null;
            try
                {
                // make sure there is a root element. Also, the reader doesn't handle white space correctly
                // unless a root element is defined. Don't use madn:html because XmlTextWriter escapes the ':'
                reader = new XmlTextReader(new StringReader("<html>" + html + "</html>"), HtmlNameTable);
                reader.WhitespaceHandling = WhitespaceHandling.All;
                writer = new XmlTextWriter(new StringWriter(output, CultureInfo.InvariantCulture));

                while (reader.Read())
                    {
                    switch (reader.NodeType)
                        {
                        case XmlNodeType.Element:
                            region = new LinkRegion();
                            region.Id = ((LinkRegion)stack.Peek()).Id;
                            RenderElement(reader, writer, stack);
                            break;

                        case XmlNodeType.Whitespace:
                        case XmlNodeType.Text:
                            // A run inside a link reuses the region created for its element until
                            // that region has been added to the list.
                            if (!((LinkRegion)stack.Peek()).IsLink || regions.Contains(region))
                                {
                                region = new LinkRegion();
                                }

                            region.Id = ((LinkRegion)stack.Peek()).Id;
                            linkRegion = ((LinkRegion)stack.Peek()).Clone();
                            linkRegion.Text = reader.Value;

                            if (linkRegion.IsLink)
                                {
                                writer.WriteString(reader.Value);
                                }

                            region.Text = linkRegion.Text;
                            region.IsLink = linkRegion.IsLink;
                            regions.Add(region);
                            break;

                            case XmlNodeType.EndElement:        
                            RenderEndElement(reader, writer, stack);        
                            break;

                        case XmlNodeType.Attribute:
                            // nothing todo
                            break;
                        case XmlNodeType.SignificantWhitespace:
                            // nothing todo
                            break;
                        }
                    }
                }
            catch (XmlException)
                {
                }
            finally
                {
                reader.Close();
                }

            return (regions);
            }

        // given a max width, compute the preferred height and return it. called from CustomToolTip
        public Size GetPreferredSize(int maxWidth)
            {
            // One pixel plus the horizontal padding is removed so the measured content and its
            // frame fit inside maxWidth.
            ComputeRegions(maxWidth - Padding.Horizontal - 1);

            int width  = 0;
            int height = 0;

            foreach (LinkRegion region in Regions)
                {
                if (region.Bounds.Right > width)
                    {
                    width = (int)Math.Ceiling(region.Bounds.Right);
                    }

                if (region.Bounds.Bottom > height)
                    {
                    height = (int)Math.Ceiling(region.Bounds.Bottom);
                    }
                }

#pragma warning disable 56506
            // Size is the furthest right and bottom edge of any region plus the right and bottom
            // padding and the frame pixel. For example, right 200.3, bottom 45.1 and padding 3
            // give 207 by 49.
            return new Size(width + Padding.Right + 1, height + Padding.Bottom + 1);
            }

        private static RectangleF GetRegionBounds(string text, Graphics graphics, Font font, Rectangle bounds)
            {
            // MeasureTrailingSpaces makes a run that ends in a space advance x by that space, so
            // the next run does not touch it.
            StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            CharacterRange[] ranges = new CharacterRange[] { new CharacterRange(0, text.Length) };
            format.SetMeasurableCharacterRanges(ranges);

            Region[] regions = graphics.MeasureCharacterRanges(text, font, bounds, format);

            return (regions[0].GetBounds(graphics));
            }

        private static ElementType ParseElement(string name)
            {
            ElementType element = ElementType.Other;
            // Scans every enum value through reflection on each call. Unknown tags return Other.
            foreach (ElementType val in Enum.GetValues(typeof(ElementType)))
                {
                FieldInfo fieldInfo = val.GetType().GetField(val.ToString());
                TagAttribute[] attribArray = (TagAttribute[])fieldInfo.GetCustomAttributes(typeof(TagAttribute), false);
                if ((attribArray.Length > 0) && (String.Compare(attribArray[0].Tag, name, StringComparison.OrdinalIgnoreCase) == 0))
                    {
                    element = val;
                    }
                }

            return (element);
            }

        // Render an individual HTML markup tag (e.g. <b>)
        private static ElementType RenderElement(XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack stack)
            {
            bool isEmpty = xmlReader.IsEmptyElement;
            LinkRegion linkRegion = ((LinkRegion)stack.Peek()).Clone();
            ElementType element = ParseElement(xmlReader.Name);

            switch (element)
                {
                case ElementType.Anchor:
                    if (linkRegion.IsLink)
                        {
                        xmlWriter.WriteStartElement(xmlReader.Name);
                        }
                    RenderElementAnchor(xmlReader, stack, linkRegion);
                    break;

                default:
                    if (linkRegion.IsLink)
                        {
                        xmlWriter.WriteStartElement(xmlReader.Name);

                        // write all the attributes
                        if (xmlReader.HasAttributes)
                            {
                            if (xmlReader.MoveToFirstAttribute())
                                {
                                do
                                    {
                                    xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                    } while (xmlReader.MoveToNextAttribute());
                                }
                            }
                        }
                    break;
                }

            // formatting elements get their own stack entry, removed again by RenderEndElement
            if (!isEmpty && element != ElementType.Anchor && element != ElementType.Other && element != ElementType.Image)
                {
                stack.Push(linkRegion);
                }

            if (linkRegion.IsLink)
                {
                if (isEmpty)
                    {
                    xmlWriter.WriteEndElement();
                    }
                }

            return (element);
            }

        // Special handling for the anchor tag to look for the ID, which serves
        // as the href attribute for other controls
        private static void RenderElementAnchor(XmlTextReader xmlReader, Stack stack, LinkRegion linkRegion)
            {
            // Nested anchors keep the outer link and push a copy of it, which the closing tag of
            // the inner anchor pops in RenderEndElement.
            LinkRegion region = (LinkRegion)stack.Peek();
            if (region.IsLink)
                {
                stack.Push(linkRegion);
                return;
                }

            if (xmlReader.HasAttributes)
                {
                if (xmlReader.MoveToFirstAttribute())
                    {
                    do
                        {
                        switch (xmlReader.Name.ToUpperInvariant())
                            {
                            case "ID":
                                if (xmlReader.ReadAttributeValue())
                                    {
                                    if (xmlReader.NodeType == XmlNodeType.Text)
                                        {
                                        linkRegion.Id = xmlReader.Value;
                                        linkRegion.IsLink = true;
                                        }
                                    }
                                break;
                            }
                        } while (xmlReader.MoveToNextAttribute());
                    }
                }

            // The anchor's own entry is pushed, and becomes a link only if it has a text id
            // attribute.
            stack.Push(linkRegion);
            }

        // process the end element tags
        private static ElementType RenderEndElement(XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack stack)
            {
            ElementType element = ParseElement(xmlReader.Name);

            switch (element)
                {
                case ElementType.Anchor:
                case ElementType.Bold:
                case ElementType.Font:
                case ElementType.Italic:
                case ElementType.Strikeout:
                case ElementType.Underline:
                    // These pops pair with the pushes made for open tags. Img, unknown tags and
                    // empty elements push nothing, so they must not pop.
                    stack.Pop();
                    break;
                }

            if (((LinkRegion)stack.Peek()).IsLink)
                {
                xmlWriter.WriteEndElement();
                }

            return element;
            }

        // Render the XP style window background
        private void SetClipRegion()
            {
            // A non-rectangular window region is used only with a themed renderer; otherwise the
            // control keeps its rectangular shape.
            if (!Application.RenderWithVisualStyles)
                {
                return;
                }

            if (m_renderer == null)
                {
                return;
                }

            using (Graphics g = CreateGraphics())
                {
                Region = m_renderer.GetBackgroundRegion(g, ClientRectangle);
                }
            }

        private LinkRegion HitTest(int x, int y)
            {
            foreach (LinkRegion region in Regions)
                {
                if (region.IsLink)
                    {
                    if (region.Contains(x, y))
                        {
                        return (region);
                        }
                    }
                }

            return (null);
            }

        private List<LinkRegion> Regions
            {
            get
                {
                if (null == m_regions)
                    {
                    m_regions = new List<LinkRegion>();
                    }

                return (m_regions);
                }
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                if (null != m_linkFont)
                    {
                    m_linkFont.Dispose();
                    }
                if (components != null)
                    {
                    components.Dispose();
                    }
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            this.SuspendLayout();
            // 
            // CustomToolTip
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Font = new System.Drawing.Font("Segoe UI Symbol", 9F);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CustomToolTip";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(790, 68);
            this.ResumeLayout(false);

            }
        }
#pragma warning restore 56506

    /// <summary>
    /// CustomToolTip with HTML formatted tool tip capabilities
    /// </summary>
    public class CustomToolTip : Popup
        {
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomToolTip() : base(new CustomToolTipControl())
            {
            AutoClose       = false;
            FocusOnOpen     = false;

            PopupAnimations animations = PopupAnimations.Blend;
            ShowingAnimation = animations;
            HidingAnimation  = animations;
            ToolTipControl.LinkClicked += Link_Click;
            }

        /// <summary>
        /// Display a marked up tool tip
        /// </summary>
        /// <param name="toolTip">The marked up text to display</param>
        /// <param name="owner">The owner of the tool tip</param>
        /// <param name="rectangle">The rectangle on the owner to anchor the tool tip.</param>
        public void Show(string toolTip, Control owner, Rectangle rectangle)
            {
            ToolTipControl.ToolTipText = toolTip;

            // tooltipLocation is the owner's screen rectangle. It decides which side has room,
            // while the anchor points come from rectangle.
            Rectangle tooltipLocation = owner.Parent.RectangleToScreen(owner.Bounds);

            // get the screen bounds we're using so we can make sure the tooltip doesn't get cut off
            Rectangle screenBounds = Screen.FromControl(owner).WorkingArea;

            // try to figure out the best possible size we can use. This is limited to the screen size on either side
            Size size = ToolTipControl.GetPreferredSize(screenBounds.Width);

            // default at show at right corner
            ToolStripDropDownDirection direction = System.Windows.Forms.ToolStripDropDownDirection.Right;
            Point locationOnScreen = new Point(rectangle.Right, rectangle.Top);

            // check to see if we're going to run off the screen
            if (tooltipLocation.Right + size.Width > screenBounds.Right)
                {
                // is there room on the left side?
                if (tooltipLocation.Left - size.Width >= screenBounds.Left)
                    {
                    locationOnScreen = new Point(rectangle.Left, rectangle.Top);
                    direction = System.Windows.Forms.ToolStripDropDownDirection.Left;
                    }
                // see if we can at least fit right with a smaller size
                else if (tooltipLocation.Right + 100 < screenBounds.Right)
                    {
                    size = ToolTipControl.GetPreferredSize(screenBounds.Right - tooltipLocation.Right);
                    }
                // try the left
                else if (tooltipLocation.Left - 100 > screenBounds.Left) // try at least to reduce the size of the tool tip
                    {
                    locationOnScreen = new Point(rectangle.Left, rectangle.Top);
                    size = ToolTipControl.GetPreferredSize(tooltipLocation.Left - screenBounds.Left);
                    direction = System.Windows.Forms.ToolStripDropDownDirection.Left;
                    }
                else // default back on the right
                    {
                    // With no room on either side, the tooltip drops below the anchor and uses the
                    // width from the owner's left edge to the screen's right edge.
                    locationOnScreen = new Point(rectangle.Left, rectangle.Bottom);
                    size = ToolTipControl.GetPreferredSize(screenBounds.Right - tooltipLocation.Left);
                    }
                }

            this.Size = size;
            base.Show(owner, locationOnScreen, direction);
            }

        /// <summary>
        /// close the tool tip window
        /// </summary>
        public void HideToolTip()
            {
            Close();
            }

        protected override void WndProc(ref Message m)
            {
            // hack to make hyperlinks work - links only work after the form has focus
            const int WM_MOUSEACTIVATE   = 0x0021;
            // The popup is never activated. The click is handled directly and the activating mouse
            // message is eaten, so focus stays in the owner window.
            const int MA_NOACTIVATEANDEAT = 0x4;

            switch (m.Msg)
                {
                case WM_MOUSEACTIVATE:
                    // let's not actually activate - the user may really want to use the help explorer instead
                    Point point = ToolTipControl.PointToClient(Cursor.Position);
                    ToolTipControl.PerformClick(point.X, point.Y);

                    m.Result = (IntPtr)MA_NOACTIVATEANDEAT;
                    return;

                default:
                    break;
                }

            base.WndProc(ref m);
            }

        /// <summary>
        /// Fire the LinkClicked event
        /// </summary>
        /// <param name="e">The arguments to pass to the event subscribers</param>
        protected void OnLinkClicked(LinkClickedEventArgs e)
            {
            if (null != LinkClicked)
                {
                LinkClicked(this, e);
                }
            }

        /// <summary>
        /// Re-raises the content control's link event with this popup as the sender.
        /// </summary>
        private void Link_Click(object sender, LinkClickedEventArgs e)
            {
            OnLinkClicked(e);
            }

        private CustomToolTipControl ToolTipControl
            {
            get { return (Content as CustomToolTipControl); }
            }

        /// <summary>
        /// User clicked a tool tip link event
        /// </summary>
        public event ToolTipLinkClickedEventHandler LinkClicked;
        }

    /// <summary>
    /// Link clicked event handler
    /// </summary>
    public delegate void ToolTipLinkClickedEventHandler(object sender, LinkClickedEventArgs e);

    /// <summary>
    /// Link clicked event args
    /// </summary>
    public class LinkClickedEventArgs : EventArgs
        {
        private readonly string mId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Href of the link clicked</param>
        public LinkClickedEventArgs(string id)
            {
            // The id is the value of the anchor's id attribute and may be empty.
            mId = id;
            }

        /// <summary>
        /// Href of link clicked
        /// </summary>
        public string Id
            {
            get { return (mId); }
            }
        }
    }
