/*
 * Shows tooltip text written in a small HTML-like markup and raises LinkClicked when an anchor
 * with an id is clicked. GetRegions wraps the text in an html root, reads it with XmlTextReader
 * and keeps a stack of LinkRegion states, so each text run records whether it sits inside a link
 * and which id it has. ComputeRegions measures those runs, wraps them to the given width and
 * stores the positioned pieces in the shared Regions list, which OnPaint draws and HitTest
 * searches. GetPreferredSize is the only caller of ComputeRegions, so it must run after
 * ToolTipText is set and before painting or clicks; setting the text only invalidates the control.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Windows.Forms.VisualStyles;
using System.IO;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
    {
    internal class CustomToolTipControl : UserControl
        {
        /// <summary>
        /// Filled on first use by HtmlNameTable and handed to every XmlTextReader that GetRegions
        /// creates, so element names from each parse go into the same table.
        /// </summary>
        private NameTable m_htmlNameTable;
        /// <summary>
        /// Underlined copy of the control font, used to measure and draw link runs; it is released
        /// in Dispose.
        /// </summary>
        private Font m_linkFont;
        /// <summary>
        /// Laid-out runs from the last ComputeRegions call, in reading order; OnPaint and HitTest
        /// only ever see this list.
        /// </summary>
        private List<LinkRegion> m_regions;
        private IContainer components = new Container();
        /// <summary>
        /// Cursor saved when the mouse enters, put back when it leaves, since OnMouseMove may
        /// switch to the hand cursor.
        /// </summary>
        private Cursor m_cursor;
        /// <summary>
        /// Stays null when visual styles are off or the tooltip element is not defined; null
        /// selects the plain fill-and-frame path in OnPaintBackground and makes SetClipRegion do
        /// nothing.
        /// </summary>
        private VisualStyleRenderer m_renderer;
        private string m_toolTipText = String.Empty;
        private Color m_textColor = SystemColors.InfoText;
        private Color m_linkColor = SystemColors.HotTrack;

        public CustomToolTipControl ()
            {
            if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsElementDefined
                (VisualStyleElement.ToolTip.Standard.Normal))
                {
                m_renderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Standard.Normal);
                m_textColor = m_renderer.GetColor(ColorProperty.TextColor);
                }
            else
                {
                m_textColor = SystemColors.InfoText;
                }
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer draws background and
            // text in one buffered pass, and ResizeRedraw repaints the whole control after a
            // resize.
            this.SetStyle(ControlStyles.UserPaint | 
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint | 
                ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Created after InitializeComponent so the underline copy derives from the 9-point
            // font set there and not from the inherited font.
            m_linkFont = new Font(this.Font, FontStyle.Underline);
            m_cursor = Cursor.Current;
            }

        public string ToolTipText
            {
            get
                {
                return m_toolTipText;
                }
            set
                {
                // The text is later wrapped in an XML root and parsed, so a bare '&' would raise
                // an XmlException and drop everything after it. For example, "A & B" becomes "A
                // &amp; B". '<' is left alone so tags such as <a id="x"> still work.
                StringBuilder builder = new StringBuilder(value);
                builder.Replace("&", "&amp;");
                m_toolTipText = builder.ToString();
                this.Invalidate();
                }
            }
        /// <summary>
        /// Public so clicks received elsewhere can be forwarded in this control's client
        /// coordinates; HitTest only matches link regions, so clicks on plain text raise nothing.
        /// </summary>
        public void PerformClick (int x, int y)
            {
            LinkRegion region = HitTest(x, y);
            if (region != null)
                {
                OnLinkClicked(new LinkClickedEventArgs(region.Id));
                }
            }
        protected override void OnMouseDown (MouseEventArgs e)
            {
            PerformClick(e.X, e.Y);
            base.OnMouseDown(e);
            }
        protected override void OnMouseMove (MouseEventArgs e)
            {
            if (HitTest(e.X, e.Y) != null)
                {
                // The cursor is set only while over a link; the saved cursor is restored in
                // OnMouseLeave.
                Cursor.Current = Cursors.Hand;
                }
            base.OnMouseMove(e);
            }
        protected override void OnMouseEnter (EventArgs e)
            {
            m_cursor = Cursor.Current;
            base.OnMouseEnter(e);
            }
        protected override void OnMouseLeave (EventArgs e)
            {
            Cursor.Current = m_cursor;
            base.OnMouseLeave(e);
            }
        protected override void OnSizeChanged (EventArgs e)
            {
            base.OnSizeChanged(e);
            // The clip region follows the themed background shape, so it has to be rebuilt for the
            // new client size.
            SetClipRegion();
            }
        protected override void OnPaintBackground (PaintEventArgs e)
            {
            base.OnPaintBackground(e);
            if (m_renderer != null)
                {
                m_renderer.DrawBackground(e.Graphics, this.ClientRectangle);
                }
            else
                {
                e.Graphics.FillRectangle(SystemBrushes.Info, this.ClientRectangle);
                e.Graphics.DrawRectangle(SystemPens.WindowFrame,
                    new Rectangle(Location, new System.Drawing.Size(Width - 1, Height - 1)));
                }
            }
        protected override void OnPaint (PaintEventArgs e)
            {
            // Each run is drawn at its StartingPosition and the top of its Bounds; if
            // ComputeRegions has not run, the list is empty and only the background shows.
            foreach (LinkRegion region in Regions)
                {
                Color Color = region.IsLink ? m_linkColor : m_textColor;
                Font font = region.IsLink ? m_linkFont : this.Font;
                using (Brush brush = new SolidBrush(Color))
                    {
                    e.Graphics.DrawString(region.Text, font, brush, region.StartingPosition, region.Bounds.Top);
                    }
                }
            }
        protected void OnLinkClicked (LinkClickedEventArgs e)
            {
            if (LinkClicked != null)
                {
                LinkClicked(this, e);
                }
            }
        /// <summary>
        /// clientWidth is the width available for text; GetPreferredSize passes its maximum width
        /// minus the horizontal padding minus 1. x and y form a pen position that starts at the
        /// top-left padding. Link runs are kept whole and moved to the next line when they would
        /// pass clientWidth. Plain runs are cut at newlines and at the last space that fits, and
        /// each piece becomes its own region.
        /// </summary>
        private void ComputeRegions (int clientWidth)
            {
            Regions.Clear();
            using (Graphics graphics = this.CreateGraphics())
                {
                int y = Padding.Top;
                float x = Padding.Left;
                Font drawingFont = this.Font;
                List<LinkRegion> htmlRegions = GetRegions(ToolTipText);
                foreach (LinkRegion LinkRegion in htmlRegions)
                    {
                    bool NewlineInserted = false;
                    if (LinkRegion.IsLink)
                        {
                        // The layout rectangle starts at the current pen position and is one font
                        // line high, so the measured bounds come back already placed.
                        Rectangle client = new Rectangle(this.ClientRectangle.Left + (int) x, y,
                            clientWidth, drawingFont.Height);
                        RectangleF bounds =
                            GetRegionBounds(LinkRegion.Text, graphics, m_linkFont, client);
                        // After moving to a new line the link is measured again at the left
                        // padding; a link wider than a whole line is still placed there and runs
                        // past the edge.
                        if (x + bounds.Width > clientWidth)
                            {
                            x = Padding.Left;
                            y = y + drawingFont.Height;
                            client = new Rectangle(this.ClientRectangle.Left + (int) x, y,
                                clientWidth, drawingFont.Height);
                            bounds = GetRegionBounds(LinkRegion.Text, graphics, m_linkFont, client);
                            }
                        // The run object from GetRegions itself goes into Regions, so its Id and
                        // IsLink carry over unchanged.
                        LinkRegion.Bounds = bounds;
                        LinkRegion.StartingPosition = (int) x;
                        Regions.Add(LinkRegion);
                        x += LinkRegion.Bounds.Width;
                        }
                    else
                        {
                        // The builder is consumed from the front; each pass removes the piece just
                        // laid out until nothing is left.
                        StringBuilder TextBuilder = new StringBuilder(LinkRegion.Text);
                        int start = 0;
                        while (TextBuilder.Length > 0)
                            {
                            int Length;
                            int NextStart;
                            int index;
                            // A newline ends the current piece, which is empty when the newline comes
                            // first; the text after it is handled on the next loop.
                            if ((index = TextBuilder.ToString().IndexOf('\n')) >= 0)
                                {
                                // start is never changed from 0, so Length equals the newline's
                                // index.
                                Length = index - start;
                                NextStart = index + 1;
                                NewlineInserted = true;
                                }
                            else
                                {
                                // With no newline the whole remainder is tried as one piece.
                                index = TextBuilder.Length;
                                NextStart = index;
                                Length = index;
                                NewlineInserted = false;
                                }
                            string text = TextBuilder.ToString(start, Length);
                            Size s = new Size(clientWidth, drawingFont.Height);
                            StringFormat format = new StringFormat();
                            // LineLimit with a layout area one line high lets MeasureString report
                            // only what fits on a single line.
                            format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
                            format.Trimming = StringTrimming.None;
                            int linesFilled;
                            int charsFitted;
                            // The first out value from this overload is the number of characters
                            // that fit, stored in linesFilled; the second is the number of lines,
                            // stored in charsFitted.
                            graphics.MeasureString(text, drawingFont, s, format, out linesFilled, out charsFitted);
                            // Fewer characters fit than the piece holds, so the piece is cut back
                            // to the last space within the fitted part. For "hello world again"
                            // with 12 characters fitting, the search runs back from index 11,
                            // finds the space there, NextStart becomes 12 and the piece is "hello
                            // world ". With no space, the cut falls right after the fitted
                            // characters.
                            if (linesFilled < index)
                                {
                                int n = text.LastIndexOf(' ', linesFilled - 1, linesFilled);
                                if (n != -1)
                                    {
                                    NextStart = n + 1;
                                    }
                                else
                                    {
                                    NextStart = linesFilled;
                                    }
                                text = TextBuilder.ToString(start, NextStart - start);
                                // Setting the flag makes the next piece start at the left padding
                                // on a new line.
                                NewlineInserted = true;
                                }
                            Rectangle bounds =
                                new Rectangle(this.ClientRectangle.Left + (int) x, y,
                                    clientWidth,
                                    drawingFont.Height);
                            LinkRegion newLinkRegion = new LinkRegion();
                            newLinkRegion.Text = text;
                            // An empty piece, such as one made by two newlines in a row, gets a
                            // zero-width box one line high, so it still adds to the preferred
                            // height.
                            newLinkRegion.Bounds = text.Length > 0
                                ? GetRegionBounds(newLinkRegion.Text, graphics, LinkRegion.IsLink
                                    ? m_linkFont
                                    : drawingFont, bounds)
                                : new RectangleF(bounds.X, bounds.Y, 0, drawingFont.Height);
                            newLinkRegion.StartingPosition = (int) x;
                            Regions.Add(newLinkRegion);
                            if (NewlineInserted)
                                {
                                x = Padding.Left;
                                // charsFitted holds the line count from MeasureString, so y moves
                                // down by that many font lines and by at least one.
                                y = y + (Math.Max(charsFitted, 1)*drawingFont.Height);
                                }
                            else
                                {
                                // Without a forced break the next piece goes on a new line only
                                // when this one already reaches past clientWidth; otherwise it
                                // continues on the same line just after this piece.
                                if (newLinkRegion.Bounds.Right > clientWidth)
                                    {
                                    x = Padding.Left;
                                    y = y + drawingFont.Height;
                                    }
                                else
                                    {
                                    x = x + newLinkRegion.Bounds.Width;
                                    }
                                }
                            // This removes the laid-out piece and the newline after it from the
                            // front, so the next pass starts on the remaining text.
                            TextBuilder = TextBuilder.Remove(start, NextStart);
                            }
                        }
                    }
                }
            }
        /// <summary>
        /// Each text or whitespace node becomes one run that takes its Id and IsLink from the top
        /// of the state stack. The bottom of the stack is a plain, non-link state with an empty id.
        /// A malformed document, such as one with an unclosed or mismatched tag, stops the loop at
        /// the XmlException, and the runs read up to that point are returned.
        /// </summary>
        private List<LinkRegion> GetRegions (string html)
            {
            StringBuilder builder = new StringBuilder(html.Length);
            LinkRegion newLinkRegion = null;
            List<LinkRegion> Regions = new List<LinkRegion>();
            Stack Regions2 = new Stack();
            LinkRegion currentLinkRegion = new LinkRegion();
            Regions2.Push(currentLinkRegion);
            XmlTextReader reader = null;
            XmlTextWriter writer = null;
            try
                {
                // The html root makes text with several top-level tags or bare text a single
                // well-formed document.
                reader = new XmlTextReader(new StringReader("<html>" + html + "</html>"), HtmlNameTable);
                // WhitespaceHandling.All keeps spaces and newlines between tags as nodes, so they
                // become runs and the newlines reach the line breaking in ComputeRegions.
                reader.WhitespaceHandling = WhitespaceHandling.All;
                writer = new XmlTextWriter(new StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture));
                while (reader.Read())
                    {
                    switch (reader.NodeType)
                        {
                        case XmlNodeType.Element:
                            newLinkRegion = new LinkRegion();
                            // The id is taken before RenderElement pushes the element's own state,
                            // so it comes from the enclosing state.
                            newLinkRegion.Id = ((LinkRegion)Regions2.Peek()).Id;
                            RenderElement(reader, writer, Regions2);
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.Whitespace:
                            // A run inside a link reuses the region created for its element until
                            // that region has been added to the list.
                            if (!((LinkRegion)Regions2.Peek()).IsLink || Regions.Contains(newLinkRegion))
                                {
                                newLinkRegion = new LinkRegion();
                                }
                            newLinkRegion.Id = ((LinkRegion)Regions2.Peek()).Id;
                            // A clone of the top state is used so that setting Text changes the
                            // run and leaves the stack entry as it was.
                            currentLinkRegion = ((LinkRegion)Regions2.Peek()).Clone();
                            currentLinkRegion.Text = reader.Value;
                            if (currentLinkRegion.IsLink)
                                {
                                writer.WriteString(reader.Value);
                                }
                            newLinkRegion.Text = currentLinkRegion.Text;
                            newLinkRegion.IsLink = currentLinkRegion.IsLink;
                            Regions.Add(newLinkRegion);
                            break;
                        case XmlNodeType.EndElement:
                            RenderEndElement(reader, writer, Regions2);
                            break;
                        }
                    }
                }
            catch (XmlException)
                {
                }
            finally
                {
                // The reader is closed even when parsing stopped on an XmlException.
                reader.Close();
                }
            return Regions;
            }
        /// <summary>
        /// Lays out the runs for the given width, then takes the farthest right and bottom edges
        /// among them, rounded up, and adds the right and bottom padding plus 1. With maxWidth 200
        /// and padding 3, text gets 193 pixels; a largest right edge of 150.2 gives a width of 151
        /// + 3 + 1 = 155. The regions computed here stay in place for painting and hit testing.
        /// </summary>
        public Size GetPreferredSize (int maxWidth)
            {
            ComputeRegions(maxWidth - Padding.Horizontal - 1);
            int maxRight = 0;
            int maxBottom = 0;
            foreach (LinkRegion region in Regions)
                {
                if (region.Bounds.Right > maxRight)
                    {
                    maxRight = (int) Math.Ceiling(region.Bounds.Right);
                    }
                if (region.Bounds.Bottom > maxBottom)
                    {
                    maxBottom = (int) Math.Ceiling(region.Bounds.Bottom);
                    }
                }
            return new System.Drawing.Size(maxRight + Padding.Right + 1,
                maxBottom + Padding.Bottom + 1);
            }
        /// <summary>
        /// MeasureCharacterRanges with one range covering the whole string gives the box the text
        /// occupies inside the layout rectangle, so regions[0] is the run's bounds in the graphics'
        /// coordinates. MeasureTrailingSpaces counts a trailing space in the width, so the next run
        /// on the line starts after that space.
        /// </summary>
        private static RectangleF GetRegionBounds (string text, Graphics graphics, Font font,
            Rectangle bounds)
            {
            StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            CharacterRange[] Ranges = { new CharacterRange(0, text.Length) };
            format.SetMeasurableCharacterRanges(Ranges);
            Region[] regions = graphics.MeasureCharacterRanges(text, font, bounds, format);
            return regions[0].GetBounds(graphics);
            }
        public event ToolTipLinkClickedEventHandler LinkClicked;

        /// <summary>
        /// Created once and kept for the life of the control, seeded with the names the markup
        /// uses.
        /// </summary>
        private NameTable HtmlNameTable
            {
            get
                {
                if (m_htmlNameTable == null)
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
                return m_htmlNameTable;
                }
            }


        /// <summary>
        /// Start and end tags are mapped to these values through their Tag attribute; a name with
        /// no match becomes Other.
        /// </summary>
        internal enum ElementType
            {
            Other,
            [Tag("a")]
            Anchor,
            [Tag("b")]
            Bold,
            [Tag("font")]
            Font,
            [Tag("i")]
            Italic,
            [Tag("img")]
            Image,
            [Tag("s")]
            Strikeout,
            [Tag("u")]
            Underline
            };
        /// <summary>
        /// Holds the markup tag name for one ElementType field; ParseElement reads it by
        /// reflection.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        internal sealed class TagAttribute : Attribute
            {
            private string mTag;

            public TagAttribute (String tag)
                {
                this.mTag = tag;
                }
            public string Tag
                {
                get
                    {
                    return mTag;
                    }
                }
            }
        /// <summary>
        /// Checks every enum field's TagAttribute against the name, ignoring case, so "B" and "b"
        /// both give Bold and "span" gives Other; Other has no attribute and is never matched. The
        /// reflection lookup runs again on each call.
        /// </summary>
        private static ElementType ParseElement (String name)
            {
            ElementType type = ElementType.Other;
            foreach (ElementType candidateType in Enum.GetValues(typeof (ElementType)))
                {
                System.Reflection.FieldInfo field = candidateType.GetType().GetField(candidateType.ToString());
                TagAttribute[] tags =
                    (TagAttribute[]) field.GetCustomAttributes(typeof (TagAttribute), false);
                if (tags.Length > 0 && String.Compare(tags[0].Tag, name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                    type = candidateType;
                    }
                }
            return type;
            }

        /// <summary>
        /// An anchor, or a non-empty bold, font, italic, strikeout or underline tag, changes the
        /// stack here. Inside a link, other start tags are echoed to the writer with their attributes.
        /// </summary>
        private static ElementType
            RenderElement (XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack Regions)
            {
            // An empty element such as <b/> produces no EndElement node, so it must not push;
            // otherwise the stack would no longer match the end tags.
            Boolean EmptyElement = xmlReader.IsEmptyElement;
            // The pushed state is a copy of the enclosing one with the same Id and IsLink, so
            // these tags only keep the stack in step with their end tags and do not change how
            // text is drawn.
            LinkRegion newLinkRegion = ((LinkRegion)Regions.Peek()).Clone();
            ElementType elementType = ParseElement(xmlReader.Name);
            switch (elementType)
                {
                case ElementType.Anchor:
                    if (newLinkRegion.IsLink)
                        {
                        xmlWriter.WriteStartElement(xmlReader.Name);
                        }
                    RenderElementAnchor(xmlReader, Regions, newLinkRegion);
                    break;
                case ElementType.Bold:
                case ElementType.Font:
                case ElementType.Italic:
                case ElementType.Strikeout:
                case ElementType.Underline:
                    if (!EmptyElement)
                        {
                        Regions.Push(newLinkRegion.Clone());
                        }
                    // Falls through so that, inside a link, these tags are echoed to the writer
                    // with their attributes just like unknown tags.
                    goto default;
                default:
                    if (newLinkRegion.IsLink)
                        {
                        xmlWriter.WriteStartElement(xmlReader.Name);
                        if (xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
                            {
                            do
                                {
                                xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
                                }
                            while (xmlReader.MoveToNextAttribute());
                            }
                        }
                    break;
                }
            if (newLinkRegion.IsLink)
                {
                // An empty element inside a link has no end tag to close it, so the writer closes
                // it at once.
                if (EmptyElement)
                    {
                    xmlWriter.WriteEndElement();
                    }
                }
            return elementType;
            }

        /// <summary>
        /// An anchor inside a link keeps the outer link and pushes a copy of it, which the inner
        /// anchor's closing tag pops. An anchor outside a link pushes a copy of the enclosing
        /// state. The copy becomes a link only if it has a text id attribute; an anchor without
        /// an id stays plain text.
        /// </summary>
        private static void
            RenderElementAnchor (XmlTextReader xmlReader, Stack stack, LinkRegion LinkRegion)
            {
            // Inside a link, the anchor's attributes are not read, so a nested id never replaces
            // the outer link's id.
            if (((LinkRegion)stack.Peek()).IsLink)
                {
                stack.Push(LinkRegion);
                return;
                }
            if (xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
                {
                do
                    {
                    // The attribute name is compared in upper case, so "id", "ID" and "Id" all set
                    // the link id.
                    switch (xmlReader.Name.ToUpperInvariant())
                        {
                        case "ID":
                            // Only an attribute whose value is plain text sets the id and makes
                            // the run a link.
                            if (xmlReader.ReadAttributeValue() && xmlReader.NodeType == XmlNodeType.Text)
                                {
                                LinkRegion.Id = xmlReader.Value;
                                LinkRegion.IsLink = true;
                                }
                            break;
                        }
                    }
                while (xmlReader.MoveToNextAttribute());
                }
            stack.Push(LinkRegion);
            }

        /// <summary>
        /// Pops one state for each of the six tag kinds that RenderElement pushes for, leaving the
        /// enclosing state on top. Unknown tags and the html root do not pop, so the bottom state
        /// stays for the whole parse. If the state now on top is a link, the end tag is also
        /// written to the writer.
        /// </summary>
        private static ElementType
            RenderEndElement (XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack stack)
            {
            ElementType elementType = ParseElement(xmlReader.Name);
            switch (elementType)
                {
                case ElementType.Anchor:
                case ElementType.Bold:
                case ElementType.Font:
                case ElementType.Italic:
                case ElementType.Strikeout:
                case ElementType.Underline:
                    stack.Pop();
                    break;
                }
            if (((LinkRegion) stack.Peek()).IsLink)
                {
                xmlWriter.WriteEndElement();
                }
            return elementType;
            }
        /// <summary>
        /// Gives the control the shape of the themed tooltip background, so pixels outside that
        /// shape are neither drawn nor clickable; without visual styles the control stays
        /// rectangular.
        /// </summary>
        private void SetClipRegion ()
            {
            if (!Application.RenderWithVisualStyles) return;
            if (m_renderer == null) return;
            using (Graphics graphics = this.CreateGraphics())
                {
                this.Region = m_renderer.GetBackgroundRegion(graphics, this.ClientRectangle);
                }
            }
        /// <summary>
        /// Returns the first link region in layout order whose bounds contain the point, or null
        /// when the point is over plain text or empty space.
        /// </summary>
        private LinkRegion HitTest (int x, int y)
            {
            foreach (LinkRegion Region in Regions)
                {
                if (Region.IsLink && Region.Contains(x, y))
                    {
                    return Region;
                    }
                }
            return null;
            }
        private List<LinkRegion> Regions
            {
            get
                {
                if (m_regions == null)
                    {
                    m_regions = new List<LinkRegion>();
                    }
                return m_regions;
                }
            }
        /// <summary>
        /// One run of text. The parser sets Text, Id and IsLink, and layout adds the measured
        /// Bounds and the x position where drawing starts.
        /// </summary>
        private class LinkRegion
            {
            #region Private Member Variables
            private RectangleF mBounds;
            private String mId;
            private String mText;
            private Boolean mIsLink;
            private Int32 mStartingPosition;
            #endregion
            #region Constructors
            public LinkRegion ()
                {
                this.mBounds = RectangleF.Empty;
                this.mId = String.Empty;
                }
            #endregion
            #region Public Properties
            public RectangleF Bounds
                {
                get
                    {
                    return mBounds;
                    }
                set
                    {
                    this.mBounds = value;
                    }
                }
            public Int32 StartingPosition
                {
                get
                    {
                    return mStartingPosition;
                    }
                set
                    {
                    mStartingPosition = value;
                    }
                }
            public String Id
                {
                get
                    {
                    return mId;
                    }
                set
                    {
                    mId = value;
                    }
                }
            public Boolean IsLink
                {
                get
                    {
                    return mIsLink;
                    }
                set
                    {
                    mIsLink = value;
                    }
                }
            public String Text
                {
                get
                    {
                    return mText;
                    }
                set
                    {
                    mText = value;
                    }
                }
            #endregion
            #region Public Methods
            /// <summary>
            /// The result is a memberwise copy; since every field is a RectangleF, string, bool or
            /// int, changing the copy's properties leaves the original unchanged.
            /// </summary>
            public LinkRegion Clone ()
                {
                LinkRegion lr = new LinkRegion();
                lr.Bounds = new RectangleF(this.Bounds.X, this.Bounds.Y, this.Bounds.Width,
                    this.Bounds.Height);
                CustomToolTipControl.LinkRegion lr2 = lr;
                lr2 = (LinkRegion) MemberwiseClone();
                return lr2;
                }
            /// <summary>
            /// The integer point is widened to a PointF; RectangleF.Contains counts the left and
            /// top edges as inside and the right and bottom edges as outside.
            /// </summary>
            public Boolean Contains (Int32 x, Int32 y)
                {
                PointF point = new Point(x, y);
                return this.Bounds.Contains(point);
                }
            #endregion
            }
        /// <summary>
        /// Releases the underline link font created in the constructor together with the component
        /// container.
        /// </summary>
        protected override void Dispose (Boolean disposing)
            {
            if (disposing)
                {
                if (m_linkFont != null)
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
        private void InitializeComponent ()
            {
            SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Control.DefaultBackColor;
            // The control font is 9 points in the family from ControlDefaults, and the link font
            // is derived from it.
            this.Font = new Font(ControlDefaults.Font.FontFamily, 9, FontStyle.Regular);
            this.ForeColor = Color.FromArgb(76, 76, 76);
            this.Margin = new Padding(0);
            this.Name = "CustomToolTip";
            // This 3-pixel padding sets the text's starting offset in ComputeRegions and the extra
            // size in GetPreferredSize.
            this.Padding = new Padding(3);
            this.Size = new Size(790, 68);
            ResumeLayout(false);
            }
        }
    }
#pragma warning restore 1591
