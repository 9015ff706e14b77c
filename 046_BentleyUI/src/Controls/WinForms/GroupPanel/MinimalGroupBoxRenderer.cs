using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;


using Bentley.General;
using Bentley.UI.Drawing;


namespace Bentley.UI.Controls.WinForms.GroupPanel
    {
    /// <summary>
    /// Provides a renderer that mimics Microsoft GroupBox by drawing a border around a
    /// horizontal bar item containing an optional icon and the group's title, and drawing the
    /// content panel with the same border.
    /// </summary>
    public sealed class MinimalGroupBoxRenderer : IGroupPanelRenderer
        {
        private const int HBAR_ITEM_SPACING = 4;
        private const int HBAR_LEADING_BAR_WIDTH = 10;

        private static MinimalGroupBoxRenderer s_sharedInstance = null;

        /// <summary>
        /// Scales a 96-DPI value by the vertical DPI of the first control passed in. That factor is
        /// cached for the process and applies to every later control.
        /// </summary>
        private static double Scale(double val, Control ctrl)
            {
            if (0.0 == s_dpiHeightFactor)
                {
                // Set before measuring so the factor is no longer 0.0 even if CreateGraphics
                // throws. In that case the measurement is not retried and 1.0 is used.
                s_dpiHeightFactor = 1.0;
                using (Graphics gfx = ctrl.CreateGraphics())
                    s_dpiHeightFactor = gfx.DpiY / 96.0;
                }
            // Example: a header height of 14.5 at 144 DPI gives 21.75, which the caller's int cast
            // truncates to 21. At 96 DPI it gives 14.
            return val * s_dpiHeightFactor;
            }
        private static double s_dpiHeightFactor = 0.0;

        /// <summary>
        /// Gets an instance of MinimalGroupBoxRenderer.
        /// </summary>
        public static MinimalGroupBoxRenderer SharedInstance
            {
            get
                {
                if (null == s_sharedInstance)
                    s_sharedInstance = new MinimalGroupBoxRenderer();
                return s_sharedInstance;
                }
            }

        /// <summary>
        /// Gets the size of the header's indicator icon.
        /// </summary>
        public Size HeaderIconSize
            {
            get
                {
                // This renderer draws no header icon, so none takes space.
                return new Size(0, 0);
                }
            }

        /// <summary>
        /// Gets the size of the content panel open/close indicator icon.
        /// </summary>
        public Size HeaderIndicatorSize
            {
            get
                {
                return new Size(12, 12);
                }
            }

        /// <summary>
        /// Gets the content panel fill color.
        /// </summary>
        /// <param name="groupPanel">The group panel.</param>
        public Color GetContentPanelFillColor(GroupPanel groupPanel)
            {
            return Control.DefaultBackColor;
            }

        /// <summary>
        /// Computes the minimum size of the header.
        /// </summary>
        /// <param name="header">The header.</param>
        public Size ComputeMinimumHeaderSize(GroupHeader header)
            {
            // 22 px of margin plus the 12 px indicator, giving 34 px.
            return new Size(22 + HeaderIndicatorSize.Width, ComputePreferredHeaderHeight(header));
            }

        /// <summary>
        /// Computes the minimum size of the content panel.
        /// </summary>
        /// <param name="contentPanel">The content panel.</param>
        public Size ComputeMinimumContentPanelSize(GroupContentPanel contentPanel)
            {
            Padding contentPadding = ComputeContentPadding(contentPanel);
            int contentWidth = contentPadding.Left + contentPadding.Right;
            int contentHeight = contentPadding.Top + contentPadding.Bottom;
            return new Size(contentWidth, contentHeight);
            }

        /// <summary>
        /// Computes the preferred height of the header.
        /// </summary>
        /// <param name="header">The header.</param>
        public int ComputePreferredHeaderHeight(GroupHeader header)
            {
            // hide header if open no header requested...
            if (GroupDisplayState.OpenNoHeader == header.DisplayState)
                return 0;
            // non-open no header
            return (int) Scale(14.5, header);
            }

        /// <summary>
        /// Computes the content panel's padding.
        /// </summary>
        /// <param name="contentPanel">The content panel.</param>
        public Padding ComputeContentPadding(GroupContentPanel contentPanel)
            {
            // Keeps children 6 px from the side borders and 2 px from the bottom border.
            return new Padding(6, 0, 6, 2);
            }

        /// <summary>
        /// Computes the header's open indicator rectangle.
        /// </summary>
        /// <param name="header">The header.</param>
        private Rectangle ComputeHeaderOpenIndicatorRectangle(GroupHeader header)
            {
            Size indicatorSize = HeaderIndicatorSize;
            // The x of 14 is the 10 px leading bar plus the 4 px item spacing. The position is
            // fixed whatever the header size.
            return new Rectangle(14, 0, indicatorSize.Width, indicatorSize.Height);
            }

        /// <summary>
        /// Determines whether the mouse is over the header's open indicator.
        /// </summary>
        /// <param name="header">The header.</param>
        public bool IsMouseOverHeaderOpenIndicator(GroupHeader header)
            {
            // Reads the live cursor position rather than event coordinates, so it also works
            // outside mouse handlers.
            return header.IsMouseOver && ComputeHeaderOpenIndicatorRectangle(header).Contains(header.PointToClient(NativeMethods.GetCursorPos()));
            }

        /// <summary>
        /// Creates the header's title text font.
        /// </summary>
        /// <param name="header">The header.</param>
        private Font CreateHeaderTitleTextFont(GroupHeader header)
            {
            // One point smaller than the default control font. Each call creates a new Font, which
            // the caller must dispose.
            return new Font(ControlDefaults.Font.Name, ControlDefaults.Font.SizeInPoints - 1.0f);
            }

        /// <summary>
        /// Computes the header's title text rectangle.
        /// </summary>
        /// <param name="header">The header.</param>
        private HeaderTitleTextMeasurement ComputeHeaderTitleTextRectangle(GroupHeader header)
            {
            if (String.IsNullOrEmpty(header.Title))
                return new HeaderTitleTextMeasurement(Rectangle.Empty, false);  // nothing to draw...
            int titleWidth, maxTitleWidth;
            bool isTruncated;
            Size elementSize;
            using (Font titleTextFont = CreateHeaderTitleTextFont(header))
                elementSize = TextRenderer.MeasureText(header.Title, titleTextFont);
            titleWidth = elementSize.Width;
            // The title may use the header width less the indicator and 32 px of margin. Example:
            // a 200 px header allows 200 - 12 - 20 - 12 = 156 px. Below 44 px the limit goes
            // negative, and the 20 px minimum in PaintHeaderForeground then skips the text.
            maxTitleWidth = header.ClientRectangle.Width - HeaderIndicatorSize.Width - 20 - 12;
            isTruncated = (titleWidth > maxTitleWidth);
            titleWidth = isTruncated ? maxTitleWidth : titleWidth;
            // The title starts after the 14 px indent, the 12 px indicator and 4 px of spacing, at
            // x 30. Its height is the header height, so it is 0 for OpenNoHeader.
            return new HeaderTitleTextMeasurement(new Rectangle(14 + HeaderIndicatorSize.Width + HBAR_ITEM_SPACING, 0, titleWidth, ComputePreferredHeaderHeight(header)), isTruncated);
            }

        /// <summary>
        /// Determines whether the mouse is over the header's title text.
        /// </summary>
        /// <param name="header">The header.</param>
        public bool IsMouseOverHeaderTitleText(GroupHeader header)
            {
            return header.IsMouseOver && ComputeHeaderTitleTextRectangle(header).m_rectangle.Contains(header.PointToClient(NativeMethods.GetCursorPos()));
            }

        /// <summary>
        /// Determines whether the mouse is over the header's active part (ie. open indicator)
        /// or title.
        /// </summary>
        /// <param name="header">The header.</param>
        public bool IsMouseOverActivePartOfHeader(GroupHeader header)
            {
            return header.IsMouseOver && Rectangle.Union(ComputeHeaderOpenIndicatorRectangle(header), ComputeHeaderTitleTextRectangle(header).m_rectangle).Contains(header.PointToClient(NativeMethods.GetCursorPos()));
            }

        /// <summary>
        /// Determines whether the header's title would be truncated.
        /// </summary>
        /// <param name="header">The header.</param>
        public bool DoesHeaderTextOverflow(GroupHeader header)
            {
            return ComputeHeaderTitleTextRectangle(header).m_overflows;
            }

        /// <summary>
        /// Reformats the header and content panel to accomodate changes like display state.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="contentPanel">The content panel.</param>
        public void ReformatHeaderAndContentPanel(GroupHeader header, GroupContentPanel contentPanel)
            {
            // Call after a display-state change. The height drops to 0 for OpenNoHeader.
            header.Height = ComputePreferredHeaderHeight(header);
            contentPanel.Padding = ComputeContentPadding(contentPanel);
            }

        /// <summary>
        /// Paints the header's background.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="args">The <see cref="PaintEventArgs"/> that contains the event data.</param>
        public void PaintHeaderBackground(GroupHeader header, PaintEventArgs args)
            {
            // Only Open and Closed headers are painted. Other states, such as OpenNoHeader, leave
            // the header unpainted.
            if (GroupDisplayState.Open != header.DisplayState && GroupDisplayState.Closed != header.DisplayState)
                return;  // nothing to draw
            using (SolidBrush bgBrush = new SolidBrush(Control.DefaultBackColor))
                args.Graphics.FillRectangle(bgBrush, header.ClientRectangle);
            }

        /// <summary>
        /// Creates the header's string format.
        /// </summary>
        /// <param name="header">The header.</param>
        private StringFormat CreateHeaderStringFormat(GroupHeader header)
            {
            // NoWrap with EllipsisCharacter keeps a truncated title on one line, ending in an
            // ellipsis within the measured width. The caller disposes it.
            return new StringFormat()
                {
                LineAlignment = StringAlignment.Near,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
                };
            }

        /// <summary>
        /// Computes the minimum width to draw the title text.
        /// </summary>
        /// <param name="header">The header.</param>
        private int ComputeMinimumTextWidthToDraw(GroupHeader header)
            {
            return 20;
            }

        /// <summary>
        /// Draws the group box.
        /// </summary>
        /// <param name="g">The graphics object to use for drawing</param>
        /// <param name="area">The area where the control should draw itself</param>
        /// <param name="clipArea">The area of the control outside of which no drawing should occur</param>
        private static void DrawGroupBox(Graphics g, Rectangle area, Rectangle clipArea)
            {
            // Themed drawing is used when visual styles are available, otherwise an etched 3D
            // border. Only the themed call takes the clip rectangle.
            if (VisualStyleRenderer.IsSupported)
                {
                VisualStyleRenderer renderer = new VisualStyleRenderer(VisualStyleElement.Button.GroupBox.Normal);
                renderer.DrawBackground(g, area, clipArea);
                }
            else
                {
                ControlPaint.DrawBorder3D(g, area, Border3DStyle.Etched);
                }
            }

        /// <summary>
        /// Paints the header's foreground.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="args">The <see cref="PaintEventArgs"/> that contains the event data.</param>
        public void PaintHeaderForeground(GroupHeader header, PaintEventArgs args)
            {
            if (GroupDisplayState.Open != header.DisplayState && GroupDisplayState.Closed != header.DisplayState)
                return;  // nothing to draw
            // Antialiasing is switched on for this paint and restored at the end, because the
            // Graphics belongs to the paint event and later painting uses it too.
            SmoothingMode oldSmoothingMode = args.Graphics.SmoothingMode;
            SmoothingMode requestedSmoothingMode = SmoothingMode.AntiAlias;
            args.Graphics.SmoothingMode = requestedSmoothingMode;

            Rectangle cr = header.ClientRectangle;
            // Shrinking by one pixel keeps the right and bottom outline pixels inside the client
            // area.
            cr.Width -= 1;
            cr.Height -= 1;

            Rectangle openIndicatorRect = ComputeHeaderOpenIndicatorRectangle(header);
            Rectangle titleTextRect = ComputeHeaderTitleTextRectangle(header).m_rectangle;

            // The frame's top edge runs through the vertical middle of the header. Example: a 14
            // px header gives cr.Height 13 and midRow 6.
            int midRow = cr.Y + (int) (0.5 * cr.Height);
            int itemLeft = cr.Left;

            if (GroupDisplayState.Closed == header.DisplayState)
                {
                // A closed panel shows only a horizontal rule. This box starts 5 px left of the
                // client area, ends 5 px past its right edge and reaches 10 px below the bottom,
                // so its side and bottom edges are clipped away and only the top edge at midRow
                // remains.
                Rectangle closeBorderRect = new Rectangle(cr.Left - (HBAR_LEADING_BAR_WIDTH / 2), midRow, cr.Width + HBAR_LEADING_BAR_WIDTH, cr.Height + HBAR_LEADING_BAR_WIDTH);
                DrawGroupBox(args.Graphics, closeBorderRect, args.ClipRectangle);
                }
            else
                {
                // The open box keeps its side edges inside the header and runs 10 px past the
                // bottom, which clips its bottom edge. PaintContentForeground shifts its own box
                // up by the same 10 px, so the side edges join into one frame.
                Rectangle openBorderRect = new Rectangle(cr.Left, midRow, cr.Width + 1, cr.Height + HBAR_LEADING_BAR_WIDTH);
                DrawGroupBox(args.Graphics, openBorderRect, args.ClipRectangle);
                }

            // Erases the frame line behind the indicator and title, like the gap in a GroupBox
            // frame. It uses the measured title rectangle, so it must run before titleTextRect.X
            // is reassigned. Example: title X 30 and width 60 give Right 90, so the width is 90 -
            // 14 + 8 = 84, covering x 10 to 94.
            Rectangle bgEraseRect = new Rectangle(HBAR_LEADING_BAR_WIDTH, 0, titleTextRect.Right - openIndicatorRect.Left + (2 * HBAR_ITEM_SPACING), cr.Height);
            using (Brush bgBrush = new SolidBrush(Control.DefaultBackColor))
                args.Graphics.FillRectangle(bgBrush, bgEraseRect);

            itemLeft += 14;
            if (header.ShouldDrawOpenIndicator)
                {
                using (Pen pen = new Pen(Control.DefaultForeColor, 1.0f))
                    {
                    // The highlight appears whether the cursor is over the indicator or the title,
                    // matching the area tested by IsMouseOverActivePartOfHeader.
                    if (IsMouseOverActivePartOfHeader(header))
                        {
                        using (Brush hoverBrush = new SolidBrush(ColorUtilities.MutateBrighter(Control.DefaultBackColor, 0.1)))
                            args.Graphics.FillRectangle(hoverBrush, openIndicatorRect);
                        }
                    // The frame is 2 px larger than the 12 px indicator, so its border sits around
                    // the glyph.
                    Rectangle bgBoxRect = new Rectangle(openIndicatorRect.Location, new Size(openIndicatorRect.Width + 2, openIndicatorRect.Height + 2));
                    DrawGroupBox(args.Graphics, bgBoxRect, args.ClipRectangle);
                    int midIndicator = openIndicatorRect.Top + (int) (0.5 * openIndicatorRect.Height);
                    // A minus sign inset 3 px from each side. The Closed branch below adds a
                    // vertical stroke to make a plus.
                    args.Graphics.DrawLine(pen, openIndicatorRect.Left + 3, midIndicator, openIndicatorRect.Right - 3, midIndicator);
                    if (GroupDisplayState.Closed == header.DisplayState)
                        {
                        int midIndicator2 = openIndicatorRect.Left + (int) (0.5 * openIndicatorRect.Width);
                        args.Graphics.DrawLine(pen, midIndicator2, openIndicatorRect.Top + 3, midIndicator2, openIndicatorRect.Bottom - 3);
                        }
                    }
                itemLeft += openIndicatorRect.Width + HBAR_ITEM_SPACING;
                }

            // Without an open indicator the title moves left to x 14 but keeps its measured width.
            // The erase strip above still used the measured position.
            titleTextRect.X = itemLeft;
            // A title squeezed below 20 px is not drawn at all.
            if (titleTextRect.Width >= ComputeMinimumTextWidthToDraw(header) && !String.IsNullOrEmpty(header.Title))
                {
                using (StringFormat strFmt = CreateHeaderStringFormat(header))
                using (Font titleTextFont = CreateHeaderTitleTextFont(header))
                using (Brush textBrush = new SolidBrush(Control.DefaultForeColor))
                    args.Graphics.DrawString(header.Title, titleTextFont, textBrush, titleTextRect, strFmt);
                itemLeft += titleTextRect.Width;
                }

            args.Graphics.SmoothingMode = oldSmoothingMode;
            }

        /// <summary>
        /// Paints the content panel's background.
        /// </summary>
        /// <param name="contentPanel">The content panel.</param>
        /// <param name="args">The <see cref="PaintEventArgs"/> that contains the event data.</param>
        public void PaintContentBackground(GroupContentPanel contentPanel, PaintEventArgs args)
            {
            // The content area is painted only when open, with or without a header.
            if (GroupDisplayState.Open != contentPanel.DisplayState && GroupDisplayState.OpenNoHeader != contentPanel.DisplayState)
                return;  // nothing to draw
            using (SolidBrush bgBrush = new SolidBrush(Control.DefaultBackColor))
                args.Graphics.FillRectangle(bgBrush, contentPanel.ClientRectangle);
            }

        /// <summary>
        /// Paints the content panel's foreground.
        /// </summary>
        /// <param name="contentPanel">The content panel.</param>
        /// <param name="args">The <see cref="PaintEventArgs"/> that contains the event data.</param>
        public void PaintContentForeground(GroupContentPanel contentPanel, PaintEventArgs args)
            {
            if (GroupDisplayState.Open != contentPanel.DisplayState && GroupDisplayState.OpenNoHeader != contentPanel.DisplayState)
                return;  // nothing to draw
            SmoothingMode oldSmoothingMode = args.Graphics.SmoothingMode;
            SmoothingMode requestedSmoothingMode = SmoothingMode.AntiAlias;
            args.Graphics.SmoothingMode = requestedSmoothingMode;

            // draw content panel border connecting to header's content panel's border
            Rectangle contentPanelRect = contentPanel.ClientRectangle;
            if (GroupDisplayState.Open == contentPanel.DisplayState)
                {
                // Moving the top edge 10 px above the client area clips it off, so the sides
                // continue the header's frame. In OpenNoHeader the full box is drawn, top edge
                // included.
                contentPanelRect.Y -= HBAR_LEADING_BAR_WIDTH;
                contentPanelRect.Height += HBAR_LEADING_BAR_WIDTH;
                }
            DrawGroupBox(args.Graphics, contentPanelRect, args.ClipRectangle);

            args.Graphics.SmoothingMode = oldSmoothingMode;
            }

        /// <summary>
        /// The title rectangle, plus whether the title was cut to fit the header.
        /// </summary>
        private struct HeaderTitleTextMeasurement
            {
            public Rectangle m_rectangle;
            public bool m_overflows;
            public HeaderTitleTextMeasurement(Rectangle rectangle, bool overflows)
                {
                m_rectangle = rectangle;
                m_overflows = overflows;
                }
            }
        }
    }
