/*
 * Lays out and paints a collapsible group panel made of a header strip and a content panel beneath
 * it, for the display states Open, Closed and OpenNoHeader. The header and content controls call
 * in through IGroupPanelRenderer: ReformatHeaderAndContentPanel sets header height and content
 * padding, the Compute*Rectangle helpers derive icon, title and open-indicator boxes from the
 * header's client rectangle, and the Paint* methods fill and stroke rounded GraphicsPaths built
 * from those boxes. Hover and press state is read from the cursor position and
 * Control.MouseButtons on each call rather than stored. Most header sizes are scaled once by a
 * screen DPI factor, and two title fonts are cached statically and cloned for each use.
 */
namespace Bentley.UI.Controls.WinForms.GroupPanel
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Bentley.General;
    using Bentley.UI.Drawing;

    /// <summary>
    /// Every layout and drawing choice goes through a protected virtual hook, so a subclass can
    /// change one color, padding or path by overriding a single method; the public interface
    /// methods only combine these hooks. The class keeps no per-instance state, which lets one
    /// SharedInstance serve every panel.
    /// </summary>
    public class StandardGroupPanelRenderer : IGroupPanelRenderer
    {
        #region Constants
        /// <summary>
        /// Computed once when the type is initialized, from the horizontal DPI of a screen
        /// Graphics; a DPI change after that is not picked up. At 120 dpi it is 1.25, at 144 dpi
        /// 1.5.
        /// </summary>
        private static readonly double s_dpiFactor = System.Drawing.Graphics.FromHwnd(IntPtr.Zero).DpiX / 96; // 1 = 96dpi
        /// <summary>
        /// The int casts truncate: at a factor of 1.25 this margin becomes (5, 2, 5, 0), because 2
        /// * 1.25 = 2.5 drops to 2. Left and right separate the title from the icon and from the
        /// open indicator in ComputeHeaderTextRectangle.
        /// </summary>
        protected static readonly Padding           HEADER_TEXT_MARGIN = new Padding((int)(4 * s_dpiFactor), (int)(2 * s_dpiFactor), (int)(4 * s_dpiFactor), 0);
        /// <summary>
        /// Inset of the icon, title and indicator boxes inside the header drawing rectangle; its
        /// Horizontal of 11 at 96 dpi also counts toward ComputeMinimumHeaderSize.
        /// </summary>
        protected static readonly Padding           HEADER_CONTENT_PADDING = new Padding((int)(5 * s_dpiFactor), (int)(3 * s_dpiFactor), (int)(6 * s_dpiFactor), 0);
        /// <summary>
        /// Pulls the right and bottom edges in by one scaled pixel, so an outline drawn at the
        /// drawing rectangle's Right and Bottom, which lie one past the last pixel of a Rectangle,
        /// still lands inside the client area.
        /// </summary>
        protected static readonly Padding           HEADER_DRAW_RECTANGLE_PADDING = new Padding(0, 0, (int)s_dpiFactor, (int)s_dpiFactor);
        /// <summary>
        /// The title rectangle reserves this width even when the header has no icon.
        /// </summary>
        protected static readonly Size              HEADER_ICON_SIZE = new Size((int)(16 * s_dpiFactor), (int)(16 * s_dpiFactor));
        protected static readonly Size              HEADER_INDICATOR_SIZE = new Size((int)(16 * s_dpiFactor), (int)(16 * s_dpiFactor));
        /// <summary>
        /// Unlike the header values these paddings are not DPI-scaled. Top is 0 because a header
        /// sits directly above the content whenever one is shown.
        /// </summary>
        protected static readonly Padding           CONTENT_PANEL_PADDING = new Padding(6, 0, 6, 4);
        /// <summary>
        /// Used only for OpenNoHeader, where the content outline is a full rounded rectangle and
        /// needs room at the top as well.
        /// </summary>
        protected static readonly Padding           CONTENT_PANEL_PADDING_NOHEADER = new Padding(6, 4, 6, 4);
        /// <summary>
        /// Same reason as the header draw padding: keeps the right and bottom strokes of the
        /// content outline inside the client area, here as a fixed single pixel.
        /// </summary>
        protected static readonly Padding           CONTENT_PANEL_DRAW_RECTANGLE_PADDING = new Padding(0, 0, 1, 1);
        /// <summary>
        /// GetArcRadius scales it, so at 96 dpi corners use a radius of 4, drawn as arcs in an 8 x
        /// 8 bounding square.
        /// </summary>
        protected const int                         ARC_RADIUS = 4; // size of arc corner roundings -- all other related shape dimensions are derived from this
        protected const float                       GROUP_STROKE_WIDTH = 1;
        protected const string                      HEADER_FONT_NAME = "Verdana";
        /// <summary>
        /// A size in points, which the font already converts through the device DPI, so it is not
        /// multiplied by s_dpiFactor.
        /// </summary>
        protected const int                         HEADER_FONT_SIZE = 8;
        /// <summary>
        /// The open header is two pixels taller than the closed one; GetHeaderHeightOpen and
        /// GetHeaderHeightClosed apply the DPI factor.
        /// </summary>
        protected const int                         HEADER_HEIGHT_OPEN = 26;
        protected const int                         HEADER_HEIGHT_CLOSED = 24;
        /// <summary>
        /// The chevron's width, height and baseline inside the 16 x 16 indicator box are all
        /// derived from this inset in PaintHeaderForeground.
        /// </summary>
        protected const int                         HEADER_OPEN_INDICATOR_PADDING = 4;
        protected const float                       HEADER_OPEN_INDICATOR_OUTLINE_STROKE_WIDTH = 1;
        protected const float                       HEADER_OPEN_INDICATOR_STROKE_WIDTH = 2;
        /// <summary>
        /// Unscaled pixels; the title is skipped entirely when its rectangle is narrower than this.
        /// </summary>
        protected const int                         MINIMUM_TEXT_WIDTH_TO_DRAW = 20;
        #endregion Constants
        #region Fields
        /// <summary>
        /// Shared by every renderer instance and created on first demand; callers receive clones,
        /// so disposing a returned font leaves these cached ones usable.
        /// </summary>
        private static Font                         s_headerFontOpen = null;
        private static Font                         s_headerFontClosed = null;
        private static StandardGroupPanelRenderer   s_sharedInstance = null;
        #endregion Fields
        #region Properties
        /// <summary>
        /// Lazily creates one plain StandardGroupPanelRenderer on first access and returns it from
        /// then on; a subclass is never produced here.
        /// </summary>
        public static StandardGroupPanelRenderer    SharedInstance
        {
            get
            {
                if (null == s_sharedInstance)
                    s_sharedInstance = new StandardGroupPanelRenderer();
                return s_sharedInstance;
            }
        }

        /// <summary>
        /// Virtual so a subclass can resize the boxes; the minimum header size and the icon,
        /// indicator and title rectangles all read these properties rather than the constants.
        /// </summary>
        public virtual Size        HeaderIconSize      { get { return HEADER_ICON_SIZE; } }
        public virtual Size        HeaderIndicatorSize { get { return HEADER_INDICATOR_SIZE; } }
        #endregion Properties
        #region Class Methods
        #endregion Class Methods
        #region IGroupPanelRenderer Methods
        /// <summary>
        /// Ignores its argument and brightens the default control back color by 0.1. The open
        /// header's footer strip is filled with the same call, so the area under the header's lower
        /// corners matches the content panel.
        /// </summary>
        public virtual Color GetContentPanelFillColor(GroupPanel groupPanel)
        {
            return ColorUtilities.MutateBrighter(Control.DefaultBackColor, 0.1);
        }

        /// <summary>
        /// At 96 dpi: 2 * 4 + 16 + 16 + 1 + 11 = 52 pixels wide, with a height of 26 when open, 24
        /// when closed and 0 for OpenNoHeader.
        /// </summary>
        public virtual Size ComputeMinimumHeaderSize(GroupHeader header)
        {
            var headerWidth = 2 * ComputeHeaderArcRadius(header) + HeaderIconSize.Width + HeaderIndicatorSize.Width +
                              GetHeaderDrawRectanglePadding(header).Horizontal + GetHeaderContentPadding(header).Horizontal;
            return new Size(headerWidth, ComputePreferredHeaderHeight(header));
        }

        /// <summary>
        /// At 96 dpi this gives 8 + 1 + 12 = 21 wide and 8 + 1 + 4 = 13 high. It always uses the
        /// with-header padding, so the extra top padding of an OpenNoHeader panel is not counted.
        /// </summary>
        public virtual Size ComputeMinimumContentPanelSize(GroupContentPanel contentPanel)
        {
            Padding drawRectanglePadding = GetContentPanelDrawRectanglePadding(contentPanel);
            Padding contentPadding = GetContentPanelPadding(contentPanel);
            return new Size(2 * ComputeContentPanelArcRadius(contentPanel) + drawRectanglePadding.Horizontal + contentPadding.Horizontal,
                            2 * ComputeContentPanelArcRadius(contentPanel) + drawRectanglePadding.Vertical + contentPadding.Vertical);
        }
 
        /// <summary>
        /// A height of 0 for OpenNoHeader is what collapses the header when
        /// ReformatHeaderAndContentPanel applies it; any other unlisted state throws instead of
        /// guessing a height.
        /// </summary>
        public virtual int ComputePreferredHeaderHeight(GroupHeader header)
        {
            switch (header.DisplayState)
            {
                case GroupDisplayState.Open:
                    return GetHeaderHeightOpen(header);
                case GroupDisplayState.Closed:
                    return GetHeaderHeightClosed(header);
                case GroupDisplayState.OpenNoHeader:
                    return 0;
                default:
                    throw new InvalidOperationException("Could not compute preferred header height based on GroupDisplayState.");
            }
        }

        /// <summary>
        /// Open and Closed share the padding with no top inset; only OpenNoHeader gets a top inset
        /// of 4.
        /// </summary>
        public virtual Padding ComputeContentPadding(GroupContentPanel contentPanel)
        {
            switch (contentPanel.DisplayState)
            {
                case GroupDisplayState.Open:
                case GroupDisplayState.Closed:
                    return GetContentPanelPadding(contentPanel);
                case GroupDisplayState.OpenNoHeader:
                    return GetContentPanelPaddingNoheader(contentPanel);
                default:
                    throw new InvalidOperationException("Could not compute content padding based on GroupDisplayState.");
            }
        }

        /// <summary>
        /// The cursor is read in screen coordinates and mapped into the header's client space.
        /// IsMouseOver is tested first, so the indicator geometry is only computed while the header
        /// reports hover.
        /// </summary>
        public virtual bool IsMouseOverHeaderOpenIndicator(GroupHeader header)
        {
            return header.IsMouseOver &&
                   ComputeHeaderOpenIndicatorRectangle(header).Contains(header.PointToClient(NativeMethods.GetCursorPos()));
        }

        /// <summary>
        /// For an empty title the text rectangle is Rectangle.Empty, which contains no point, so
        /// this returns false.
        /// </summary>
        public virtual bool IsMouseOverHeaderTitleText(GroupHeader header)
        {
            return header.IsMouseOver &&
                   ComputeHeaderTextRectangle(header).Contains(header.PointToClient(NativeMethods.GetCursorPos()));
        }

        /// <summary>
        /// Hit-tests against the same rounded path used to paint the header, so a cursor in the
        /// cut-away corners does not count. OpenNoHeader has no header path and throws.
        /// </summary>
        public virtual bool IsMouseOverActivePartOfHeader(GroupHeader header)
        {
            switch (header.DisplayState)
            {
                case GroupDisplayState.Open:
                    return header.IsMouseOver &&
                           CreateHeaderPath_Open(header).IsVisible(header.PointToClient(NativeMethods.GetCursorPos()));
                case GroupDisplayState.Closed:
                    return header.IsMouseOver &&
                           CreateHeaderPath_Closed(header).IsVisible(header.PointToClient(NativeMethods.GetCursorPos()));
                default:
                    throw new InvalidOperationException("Invalid DisplayState for IsMouseOverActivePartOfHeader.");
            }
        }

        /// <summary>
        /// Measures the title with the font the painter would choose for the current state, rounds
        /// to whole pixels and compares with the text rectangle width. An open header uses the bold
        /// font and a closed one the regular font, so the answer can change when the state toggles.
        /// </summary>
        public virtual bool DoesHeaderTextOverflow(GroupHeader header)
        {
            using (var graphics = header.CreateGraphics())
            using (var font = CreateHeaderTitleFont(header))
            {
                var textRectangle = ComputeHeaderTextRectangle(header);
                var textWidth = (int)Math.Round(graphics.MeasureString(header.Title, font).Width);
                return (textWidth > textRectangle.Width);
            }
        }
        
        /// <summary>
        /// Call after any DisplayState change: both the header height and the content padding
        /// depend only on that state.
        /// </summary>
        public virtual void ReformatHeaderAndContentPanel(GroupHeader header, GroupContentPanel contentPanel)
        {
            header.Height = ComputePreferredHeaderHeight(header);
            contentPanel.Padding = ComputeContentPadding(contentPanel);
        }

        /// <summary>
        /// The caller's smoothing mode is saved and restored at the end, because the steps below
        /// switch between None for fills and HighQuality for outlines.
        /// </summary>
        public virtual void PaintHeaderBackground(GroupHeader header, PaintEventArgs args)
        {
            var oldSmoothingMode = args.Graphics.SmoothingMode;
            var newSmoothingMode = SmoothingMode.HighQuality;
            args.Graphics.SmoothingMode = newSmoothingMode;
            switch (header.DisplayState)
            {
                case GroupDisplayState.Open:
                    /*------------------------------------+
                    |   FILL THE REGION UNDER THE HEADER  |
                    +------------------------------------*/
                    var headerPath = CreateHeaderPath_Open(header);
                    // Fills are drawn without smoothing so their edges are hard and leave no
                    // antialiased seam where the footer strip and header fill meet; the
                    // antialiased outline drawn afterwards covers the edge.
                    args.Graphics.SmoothingMode = SmoothingMode.None;
                    // The footer strip paints the area beneath the open header's concave lower
                    // corners in the content fill color before the header fill goes on top.
                    using (var brush = new SolidBrush(GetContentPanelFillColor(header.ParentGroupPanel)))
                        args.Graphics.FillPath(brush, CreateHeaderFooterFillPath_Open(header));
                    using (var brush = CreateHeaderFillBrush(header))
                        args.Graphics.FillPath(brush, headerPath);
                    args.Graphics.SmoothingMode = newSmoothingMode;
                    using (var pen = new Pen(ComputeHeaderStrokeColor(header), GetGroupStrokeWidth(header.ParentGroupPanel)))
                        args.Graphics.DrawPath(pen, headerPath);
                    if (null != header.Icon)
                    {
                        args.Graphics.SmoothingMode = SmoothingMode.None;
                        Rectangle iconRectangle = ComputeHeaderIconRectangle(header);
                        // Grown by one pixel on each side, 18 x 18 at 96 dpi, so a one-pixel
                        // highlight frame remains visible around the icon that
                        // PaintHeaderForeground later draws over it.
                        iconRectangle.Inflate(1, 1);
                        using (var brush = BentleyProfessionalColorTableBrushFactory.CreateTabIconHighlightFillBrush(iconRectangle))
                            args.Graphics.FillRectangle(brush, iconRectangle);
                        args.Graphics.SmoothingMode = newSmoothingMode;
                    }
                    if (ShouldDrawHeaderOpenIndicator(header))
                    {
                        System.Drawing.Color indicatorColor = ComputeHeaderOpenIndicatorFillColor(header);
                        Rectangle indicatorRectangle = ComputeHeaderOpenIndicatorRectangle(header);
                        // The fill color is Color.Empty unless the indicator is hovered with hot
                        // tracking on and the left button up, so the circle is only filled in that
                        // case.
                        if (Color.Empty != indicatorColor)
                            using (var brush = new SolidBrush(indicatorColor))
                                args.Graphics.FillEllipse(brush, indicatorRectangle);
                        // The ring is drawn on hover even while the left button is down, when the
                        // fill above is suppressed, so a pressed indicator shows only its outline.
                        if (IsMouseOverHeaderOpenIndicator(header) && header.OpenIndicatorHotTracking)
                        {
                            using (var pen = new Pen(ComputeHeaderIndicatorStrokeColor(header), GetHeaderOpenIndicatorOutlineStrokeWidth(header)))
                                args.Graphics.DrawEllipse(pen, indicatorRectangle);
                        }
                    }
                    break;
                // The same steps as Open without the footer strip or the icon highlight, because
                // the closed path is a plain rounded rectangle.
                case GroupDisplayState.Closed:
                    // DRAW -- always; either "hot" or inactive
                    var path = CreateHeaderPath_Closed(header);
                    using (var brush = CreateHeaderFillBrush(header))
                        args.Graphics.FillPath(brush, path);
                    using (var outlinePen = new Pen(ComputeHeaderStrokeColor(header), GetGroupStrokeWidth(header.ParentGroupPanel)))
                        args.Graphics.DrawPath(outlinePen, path);
                    // DRAW OPEN-TOGGLE -- if enabled in general and as parent display state dictates
                    if (ShouldDrawHeaderOpenIndicator(header))
                    {
                        System.Drawing.Color indicatorColor = ComputeHeaderOpenIndicatorFillColor(header);
                        Rectangle indicatorRectangle = ComputeHeaderOpenIndicatorRectangle(header);
                        if (Color.Empty != indicatorColor)
                            using (var brush = new SolidBrush(indicatorColor))
                                args.Graphics.FillEllipse(brush, indicatorRectangle);
                        if (IsMouseOverHeaderOpenIndicator(header) && header.OpenIndicatorHotTracking)
                            using (var pen = new Pen(ComputeHeaderIndicatorStrokeColor(header), GetHeaderOpenIndicatorOutlineStrokeWidth(header)))
                                args.Graphics.DrawEllipse(pen, indicatorRectangle);
                    }
                    break;
                default:
                    // OpenNoHeader falls here and throws, as it has no header shape to paint.
                    throw new InvalidOperationException("Could not draw based on GroupDisplayState");
            }
            args.Graphics.SmoothingMode = oldSmoothingMode;
        }

        /// <summary>
        /// Draws icon, title and indicator in that order, each skipped when its box misses the clip
        /// rectangle, so a partial invalidation repaints only what it touches.
        /// </summary>
        public virtual void PaintHeaderForeground(GroupHeader header, PaintEventArgs args)
        {
            SmoothingMode oldSmoothingMode = args.Graphics.SmoothingMode;
            var newSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            args.Graphics.SmoothingMode = newSmoothingMode;
            args.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

            /*------------------------------------+
            |   DRAW THE HEADER STUFF             |
            +------------------------------------*/
            // DRAW ICON
            var iconRectangle = ComputeHeaderIconRectangle(header);
            if (null != header.Icon && args.ClipRectangle.IntersectsWith(iconRectangle))
            {
                // Only the presence of Icon gates drawing; a disabled header then draws
                // DisabledIcon in the same box instead.
                if(header.Enabled)
                {
                    args.Graphics.DrawImage(header.Icon, iconRectangle);
                }
                else
                {
                    args.Graphics.DrawImage(header.DisabledIcon, iconRectangle);
                }
            }

            // DRAW TEXT
            Rectangle textRectangle = ComputeHeaderTextRectangle(header);
            // The title needs a rectangle at least GetMinimumTextWidthToDraw wide, a non-empty
            // Title and an overlap with the clip; font, format and brush are created per paint and
            // disposed by the using blocks.
            if (textRectangle.Width >= GetMinimumTextWidthToDraw(header) && !String.IsNullOrEmpty(header.Title) &&
                args.ClipRectangle.IntersectsWith(textRectangle))
                using (var format = CreateHeaderStringFormat(header))
                using (var font = CreateHeaderTitleFont(header))
                using (var brush = new SolidBrush(ComputeHeaderTextColor(header)))
                    args.Graphics.DrawString(header.Title, font, brush, textRectangle, format);

            // DRAW OPEN TOGGLE
            if (ShouldDrawHeaderOpenIndicator(header))
            {
                Rectangle indicatorRectangle = ComputeHeaderOpenIndicatorRectangle(header);
                // Nothing is drawn for an indicator box of zero width or height.
                if (args.ClipRectangle.IntersectsWith(indicatorRectangle) && indicatorRectangle.Width > 0 && indicatorRectangle.Height > 0)
                {
                    // Antialiasing smooths the diagonal chevron strokes; the caller's mode is
                    // restored after the switch.
                    args.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    switch (header.DisplayState)
                    {
                        case GroupDisplayState.Closed:
                        {
                            // draw up arrow
                            int padding = GetHeaderOpenIndicatorPadding(header);
                            float strokeWidth = GetHeaderOpenIndicatorStrokeWidth(header);
                            // compute geometry
                            int x = indicatorRectangle.Left + padding;
                            // For a box at (177, 3, 16, 16) at 96 dpi: padding 4, x = 181,
                            // arrowWidth 8, arrowHeight 16 - 12 = 4, yBottom = 19 - 6 = 13.
                            int arrowWidth = indicatorRectangle.Width - 2 * padding;
                            int arrowHeight = indicatorRectangle.Height - 3 * padding;
                            int yBottom = indicatorRectangle.Bottom - (int)(1.5 * padding);
                            // With those numbers the points are (181, 9), (185, 13) and (189, 9):
                            // the middle point has the largest y, so on screen it is the lowest
                            // point of the chevron.
                            int x1 = x, y1 = yBottom - arrowHeight;
                            int x2 = x + arrowWidth / 2, y2 = yBottom;
                            int x3 = x + arrowWidth, y3 = yBottom - arrowHeight;
                            // path includes lines from point to point
                            using (GraphicsPath shadowArrowPath = new GraphicsPath())
                            {
                                // The shadow runs through the same points with its ends pushed
                                // half a pixel outward and at twice the stroke width, and it is
                                // drawn first so the main stroke sits on top of it.
                                shadowArrowPath.AddLine(x1 - 0.5f, y1 - 0.5f, x2, y2);
                                shadowArrowPath.AddLine(x2, y2, x3 + 0.5f, y3 - 0.5f);
                                using (Pen pen = new Pen(ComputeHeaderIndicatorShadowColor(header), strokeWidth * 2))
                                    args.Graphics.DrawPath(pen, shadowArrowPath);
                            }
                            using (GraphicsPath arrowPath = new GraphicsPath())
                            {
                                arrowPath.AddLine(x1, y1, x2, y2);
                                arrowPath.AddLine(x2, y2, x3, y3);
                                using (Pen pen = new Pen(ComputeHeaderIndicatorStrokeColor(header), strokeWidth))
                                    args.Graphics.DrawPath(pen, arrowPath);
                            }
                            break;
                        }
                        case GroupDisplayState.Open:
                        {
                            // draw down arrow
                            int padding = GetHeaderOpenIndicatorPadding(header);
                            float strokeWidth = GetHeaderOpenIndicatorStrokeWidth(header);
                            // compute geometry
                            int x = indicatorRectangle.Left + padding;
                            int arrowWidth = indicatorRectangle.Width - 2 * padding;
                            int arrowHeight = indicatorRectangle.Height - 3 * padding;
                            // The same box gives y1 = y3 = 13 and y2 = 13 - 4 = 9, so here the
                            // middle point is the highest and the chevron is the closed one
                            // mirrored vertically; yTop holds the outer ends.
                            int yTop = indicatorRectangle.Bottom - (int)(1.5 * padding);
                            int x1 = x, y1 = yTop;
                            int x2 = x + arrowWidth / 2, y2 = yTop - arrowHeight;
                            int x3 = x + arrowWidth, y3 = yTop;
                            // path includes lines from point to point
                            using (GraphicsPath shadowArrowPath = new GraphicsPath())
                            {
                                // Half-pixel outward offsets as in the closed case, but moved
                                // down, away from the apex.
                                shadowArrowPath.AddLine(x1 - 0.5f, y1 + 0.5f, x2, y2); 
                                shadowArrowPath.AddLine(x2, y2, x3 + 0.5f, y3 + 0.5f);
                                using (Pen pen = new Pen(ComputeHeaderIndicatorShadowColor(header), strokeWidth * 2))
                                    args.Graphics.DrawPath(pen, shadowArrowPath);
                            }
                            using (GraphicsPath arrowPath = new GraphicsPath())
                            {
                                arrowPath.AddLine(x1, y1, x2, y2);
                                arrowPath.AddLine(x2, y2, x3, y3);
                                using (Pen pen = new Pen(ComputeHeaderIndicatorStrokeColor(header), strokeWidth))
                                    args.Graphics.DrawPath(pen, arrowPath);
                            }
                            break;
                        }
                        default:
                            // OpenNoHeader throws here; ShouldDrawHeaderOpenIndicator alone does
                            // not exclude it.
                            throw new InvalidOperationException("Could not draw open indicator based on GroupDisplayState.");
                    }
                }
            }
            args.Graphics.SmoothingMode = oldSmoothingMode;
        }

        /// <summary>
        /// The fill path is the stroke path closed into a figure, so fill and outline share the
        /// same corners; the fill goes first without smoothing, then the antialiased outline.
        /// </summary>
        public virtual void PaintContentBackground(GroupContentPanel contentPanel, PaintEventArgs args)
        {
            var oldSmoothingMode = args.Graphics.SmoothingMode;
            /*------------------------------------+
            |   DRAW THE BACKGROUND STUFF         |
            +------------------------------------*/
            // DRAW FILL
            args.Graphics.SmoothingMode = SmoothingMode.None;
            using (var brush = new SolidBrush(GetContentPanelFillColor(contentPanel.ParentGroupPanel)))
                args.Graphics.FillPath(brush, CreateContentPanelFillPath(contentPanel));
            args.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            /*------------------------------------+
            |   DRAW THE FOREGROUND STUFF         |
            +------------------------------------*/
            // DRAW OUTLINE
            using (var pen = new Pen(ComputeContentPanelStrokeColor(contentPanel), GetGroupStrokeWidth(contentPanel.ParentGroupPanel)))
                args.Graphics.DrawPath(pen, CreateContentPanelStrokePath(contentPanel));
            
            args.Graphics.SmoothingMode = oldSmoothingMode;
        }

        /// <summary>
        /// Left empty; a subclass can override it to draw over the content.
        /// </summary>
        public virtual void PaintContentForeground(GroupContentPanel contentPanel, PaintEventArgs args)
        {
            // nothing here
        }
        #endregion IGroupPanelRenderer Methods
        #region Helper Methods and Properties
        /// <summary>
        /// At 144 dpi 4 * 1.5 = 6; at 120 dpi 4 * 1.25 = 5. Header and content corners both come
        /// from here, so they match unless ComputeHeaderArcRadius or ComputeContentPanelArcRadius
        /// is overridden.
        /// </summary>
        protected virtual int GetArcRadius(GroupPanel groupPanel)
        {
            return (int)(ARC_RADIUS * s_dpiFactor);
        }

        protected virtual Color GetGroupStrokeColor(GroupPanel groupPanel)
        {
            return BentleyProfessionalColorTable.SharedInstance.ActiveTabGradientMiddle;
        }

        protected virtual Color GetGroupStrokeColorDisabled(GroupPanel groupPanel)
        {
            return SystemColors.ControlDark;
        }

        /// <summary>
        /// Returned as a float with no truncation, so at 120 dpi the pen is 1.25 pixels wide.
        /// </summary>
        protected virtual float GetGroupStrokeWidth(GroupPanel groupPanel)
        {
            return  (float)(GROUP_STROKE_WIDTH * s_dpiFactor);
        }

        protected virtual string GetHeaderFontName(GroupHeader header)
        {
            return HEADER_FONT_NAME;
        }

        protected virtual int GetHeaderFontSize(GroupHeader header)
        {
            return HEADER_FONT_SIZE;
        }

        /// <summary>
        /// At 120 dpi 26 * 1.25 = 32.5 truncates to 32; the closed height of 24 becomes 30.
        /// </summary>
        protected virtual int GetHeaderHeightOpen(GroupHeader header)
        {
            return (int)(HEADER_HEIGHT_OPEN * s_dpiFactor);
        }

        protected virtual int GetHeaderHeightClosed(GroupHeader header)
        {
            return (int)(HEADER_HEIGHT_CLOSED * s_dpiFactor);
        }

        protected virtual int GetHeaderOpenIndicatorPadding(GroupHeader header)
        {
            return (int)(HEADER_OPEN_INDICATOR_PADDING * s_dpiFactor);
        }

        /// <summary>
        /// Neither indicator stroke width is DPI-scaled.
        /// </summary>
        protected virtual float GetHeaderOpenIndicatorOutlineStrokeWidth(GroupHeader header)
        {
            return HEADER_OPEN_INDICATOR_OUTLINE_STROKE_WIDTH;
        }

        /// <summary>
        /// The chevron's shadow is drawn at twice this width.
        /// </summary>
        protected virtual float GetHeaderOpenIndicatorStrokeWidth(GroupHeader header)
        {
            return HEADER_OPEN_INDICATOR_STROKE_WIDTH;
        }

        /// <summary>
        /// Note: even if you position a small NumericUpDown against the left edge and it overlaps, it will override even *negative* margins,
        /// so KEEP IT POSITIVE in all times for safety!
        /// </summary>
        protected virtual Padding GetHeaderTextMargin(GroupHeader header)
        {
            return HEADER_TEXT_MARGIN;
        }

        protected virtual Padding GetHeaderContentPadding(GroupHeader header)
        {
            return HEADER_CONTENT_PADDING;
        }

        protected virtual Padding GetHeaderDrawRectanglePadding(GroupHeader header)
        {
            return HEADER_DRAW_RECTANGLE_PADDING;
        }

        /// <summary>
        /// Taken from the same group stroke color as the content panel outline, so an open header
        /// and its content share one border color.
        /// </summary>
        protected virtual Color GetHeaderStrokeColorOpen(GroupHeader header)
        {
            return GetGroupStrokeColor(header.ParentGroupPanel);
        }

        protected virtual Color GetHeaderStrokeColorClosed(GroupHeader header)
        {
            // Derived from the inactive tab middle color with an amount of -0.25, independent of
            // the group stroke color.
            return ColorUtilities.MutateBrighter(BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientMiddle, -0.25);
        }

        protected virtual Color GetHeaderStrokeColorDisabled(GroupHeader header)
        {
            return GetGroupStrokeColorDisabled(header.ParentGroupPanel);
        }

        /// <summary>
        /// The painting code picks between this and the closed variant through
        /// ComputeHeaderIndicatorHoveredFillColor, by the header's state.
        /// </summary>
        protected virtual Color GetHeaderIndicatorFillHoveredOpen(GroupHeader header)
        {
            return ColorUtilities.MutateBrighter(BentleyProfessionalColorTable.SharedInstance.ActiveTabGradientMiddle, 0.2);
        }

        protected virtual Color GetHeaderIndicatorFillHoveredClosed(GroupHeader header)
        {
            return ColorUtilities.MutateBrighter(BentleyProfessionalColorTable.SharedInstance.HoveredTabGradientMiddle, 0.2);
        }

        protected virtual Color GetHeaderIndicatorFillActivated(GroupHeader header)
        {
            return ColorUtilities.MutateBrighter(BentleyProfessionalColorTable.SharedInstance.ActiveTabGradientMiddle, 0.33);
        }

        /// <summary>
        /// Also the base of the chevron stroke color, which ComputeHeaderIndicatorStrokeColor
        /// brightens by 0.2 for both states.
        /// </summary>
        protected virtual Color GetHeaderFontColorActive(GroupHeader header)
        {
            return Color.FromKnownColor(KnownColor.ActiveCaptionText);
        }

        protected virtual Color GetHeaderFontColorInactive(GroupHeader header)
        {
            // Chosen by contrast against the inactive tab middle color rather than taken from a
            // system color.
            return ColorUtilities.GetBestContrastColor(BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientMiddle);
        }

        protected virtual Color GetHeaderFontColorDisabled(GroupHeader header)
        {
            return Color.FromKnownColor(KnownColor.GrayText);
        }

        protected virtual Padding GetContentPanelPadding(GroupContentPanel contentPanel)
        {
            return CONTENT_PANEL_PADDING;
        }

        protected virtual Padding GetContentPanelPaddingNoheader(GroupContentPanel contentPanel)
        {
            return CONTENT_PANEL_PADDING_NOHEADER;
        }

        protected virtual Padding GetContentPanelDrawRectanglePadding(GroupContentPanel contentPanel)
        {
            return CONTENT_PANEL_DRAW_RECTANGLE_PADDING;
        }

        protected virtual int GetMinimumTextWidthToDraw(GroupHeader header)
        {
            return MINIMUM_TEXT_WIDTH_TO_DRAW;
        }

        /// <summary>
        /// Separate hooks from GetArcRadius so header and content corners can be changed
        /// independently.
        /// </summary>
        protected virtual int ComputeHeaderArcRadius(GroupHeader header)
        {
            return GetArcRadius(header.ParentGroupPanel);
        }

        protected virtual int ComputeContentPanelArcRadius(GroupContentPanel contentPanel)
        {
            return GetArcRadius(contentPanel.ParentGroupPanel);
        }

        protected virtual bool IsMouseOverHeader(GroupHeader header)
        {
            return header.IsMouseOver;
        }

        /// <summary>
        /// Any pressed button counts, not only the left one, and only while the header reports
        /// hover.
        /// </summary>
        protected virtual bool IsMouseDownInHeader(GroupHeader header)
        {
            return (IsMouseOverHeader(header) && MouseButtons.None != Control.MouseButtons);
        }

        /// <summary>
        /// Outer box of the header's outline path; icon, title and indicator are laid out inside
        /// the further inset ComputeHeaderContentRectangle.
        /// </summary>
        protected virtual Rectangle ComputeHeaderDrawingRectangle(GroupHeader header)
        {
            return DrawingUtilities.ShrinkRectangleByPadding(header.ClientRectangle, GetHeaderDrawRectanglePadding(header));
        }

        protected virtual Rectangle ComputeHeaderContentRectangle(GroupHeader header)
        {
            // The two paddings are added before shrinking; at 96 dpi the combined inset is (5, 3,
            // 7, 1).
            return DrawingUtilities.ShrinkRectangleByPadding(header.ClientRectangle, GetHeaderDrawRectanglePadding(header) + GetHeaderContentPadding(header));
        }

        protected virtual Rectangle ComputeHeaderIconRectangle(GroupHeader header)
        {
            // The icon sits at the top-left of the content rectangle and is not centred
            // vertically.
            return new Rectangle(ComputeHeaderContentRectangle(header).Location,
                                 HeaderIconSize);
        }

        protected virtual Rectangle ComputeHeaderOpenIndicatorRectangle(GroupHeader header)
        {
            Rectangle headerContentRectangle = ComputeHeaderContentRectangle(header);
            Size indicatorSize = HeaderIndicatorSize;
            // Right-aligned and top-aligned in the content rectangle, with a fixed size that does
            // not follow the header height.
            return new Rectangle(headerContentRectangle.Right - indicatorSize.Width,
                                 headerContentRectangle.Top,
                                 indicatorSize.Width,
                                 indicatorSize.Height);
        }

        /// <summary>
        /// For a content rectangle of (5, 3, 188, 22) at 96 dpi: the icon ends at 21, so X = 25, Y
        /// = 5, Width = 188 - (16 + 16 + 8) = 148, Height = 22; the text therefore runs from just
        /// after the icon to just before the indicator at 177.
        /// </summary>
        protected virtual Rectangle ComputeHeaderTextRectangle(GroupHeader header)
        {
            if (String.IsNullOrEmpty(header.Title))
                return Rectangle.Empty;
            Rectangle contentRectangle = ComputeHeaderContentRectangle(header);
            Rectangle iconRectangle = ComputeHeaderIconRectangle(header);
            Rectangle indicatorRectangle = ComputeHeaderOpenIndicatorRectangle(header);
            Padding margin = GetHeaderTextMargin(header);
            return new Rectangle(iconRectangle.Right + margin.Left,
                                 contentRectangle.Top + margin.Top,
                                 contentRectangle.Width - (iconRectangle.Width + indicatorRectangle.Width + margin.Horizontal),
                                 contentRectangle.Height);
        }

        /// <summary>
        /// Rounded top corners with concave lower corners: the side lines run down past the bottom,
        /// and the bottom edge is raised by one arc radius and joined to the sides by
        /// inward-curving quarter arcs.
        /// </summary>
        protected virtual GraphicsPath CreateHeaderPath_Open(GroupHeader header)
        {
            var drawingRectangle = ComputeHeaderDrawingRectangle(header);
            GraphicsPath    path = new GraphicsPath();
            int     left    =   drawingRectangle.Left;
            int     top     =   drawingRectangle.Top;
            int     right   =   drawingRectangle.Right;
            int     bottom  =   drawingRectangle.Bottom + 1;    // draw below actual bottom by about one arc radius
            int     diameter=   ComputeHeaderArcRadius(header) * 2;
            // The sides extend to bottom + 2, below the drawing rectangle, so the left and right
            // strokes run through the lower edge of the header.
            path.AddLine(left, bottom + 2, left, top + diameter);
            path.AddArc(left, top, diameter, diameter, 180, 90);
            path.AddLine(left + diameter, top, right - diameter, top);
            path.AddArc(right - diameter, top, diameter, diameter, 270, 90);
            path.AddLine(right, top + diameter, right, bottom + 2);
            // A negative sweep from 0 to 270 degrees in a square centred on (right - radius,
            // bottom) curves from the right side up to the raised bottom edge; the left arc
            // mirrors this from 270 to 180.
            path.AddArc(right - diameter, bottom - diameter / 2, diameter, diameter, 0, -90);
            path.AddLine(left + diameter, bottom - diameter / 2, right - diameter, bottom - diameter / 2);
            path.AddArc(left, bottom - diameter / 2, diameter, diameter, 270, -90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// A plain rounded rectangle with four convex corners of one arc radius, all inside the
        /// drawing rectangle.
        /// </summary>
        protected virtual GraphicsPath CreateHeaderPath_Closed(GroupHeader header)
        {
            var drawingRectangle = ComputeHeaderDrawingRectangle(header);
            GraphicsPath    path = new GraphicsPath();
            int     left    =   drawingRectangle.Left;
            int     top     =   drawingRectangle.Top;
            int     right   =   drawingRectangle.Right;
            int     bottom  =   drawingRectangle.Bottom;
            int     diameter=   ComputeHeaderArcRadius(header) * 2;
            path.AddLine(left, bottom - diameter, left, top + diameter);
            path.AddArc(left, top, diameter, diameter, 180, 90);
            path.AddLine(left + diameter, top, right - diameter, top);
            path.AddArc(right - diameter, top, diameter, diameter, 270, 90);
            path.AddLine(right, top + diameter, right, bottom - diameter);
            path.AddArc(right - diameter, bottom - diameter, diameter, diameter, 0, 90);
            path.AddLine(left + diameter, bottom, right - diameter, bottom);
            path.AddArc(left, bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Covers the area between the open header path's concave lower corners and bottom + 2 so
        /// it can be filled in the content color before the header itself.
        /// </summary>
        protected virtual GraphicsPath CreateHeaderFooterFillPath_Open(GroupHeader header)
        {
            var drawingRectangle = ComputeHeaderDrawingRectangle(header);
            GraphicsPath path = new GraphicsPath();
            int left = drawingRectangle.Left;
// ReSharper disable UnusedVariable
            int top = drawingRectangle.Top;
// ReSharper restore UnusedVariable
            int right = drawingRectangle.Right;
            int bottom = drawingRectangle.Bottom + 2;
            int diameter = ComputeHeaderArcRadius(header) * 2;
            // The arcs and the raised edge are moved one pixel inward and up relative to the
            // header path, so the strip overlaps the header outline slightly instead of leaving a
            // gap.
            path.AddArc(right - diameter - 1, bottom - diameter / 2 - 1, diameter, diameter, 0, -90);
            path.AddLine(left + diameter + 1, bottom - diameter / 2 - 1, right - diameter - 1, bottom - diameter / 2 - 1);
            path.AddArc(left + 1, bottom - diameter / 2 - 1, diameter, diameter, 270, -90);
            path.AddLine(left, bottom, right, bottom);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Disabled wins over every other case and always gets the inactive fill; OpenNoHeader
        /// throws.
        /// </summary>
        protected virtual Brush CreateHeaderFillBrush(GroupHeader header)
        {
            if (!(header.Enabled))
                return BentleyProfessionalColorTableBrushFactory.CreateInactiveTabFillBrush(ComputeHeaderDrawingRectangle(header));
            switch (header.DisplayState)
            {
                case GroupDisplayState.Closed:
                    if (!(header.HeaderHotTracking))
                        return BentleyProfessionalColorTableBrushFactory.CreateInactiveTabFillBrush(ComputeHeaderDrawingRectangle(header));
                    // The press test comes before the hover test because a press in the header
                    // also counts as hover; a press on the indicator falls through to the hover
                    // brush so only the indicator reacts to it.
                    if (IsMouseDownInHeader(header) && !(IsMouseOverHeaderOpenIndicator(header)))
                        return BentleyProfessionalColorTableBrushFactory.CreateMouseDownInactiveTabFillBrush(ComputeHeaderDrawingRectangle(header));
                    if (IsMouseOverHeader(header))
                        return BentleyProfessionalColorTableBrushFactory.CreateHoveredTabFillBrush(ComputeHeaderDrawingRectangle(header));
                    return BentleyProfessionalColorTableBrushFactory.CreateInactiveTabFillBrush(ComputeHeaderDrawingRectangle(header));
                case GroupDisplayState.Open:
                    if (!(header.HeaderHotTracking))
                        return BentleyProfessionalColorTableBrushFactory.CreateActiveTabFillBrush(ComputeHeaderDrawingRectangle(header));
                    if (IsMouseDownInHeader(header) && !(IsMouseOverHeaderOpenIndicator(header)))
                        return BentleyProfessionalColorTableBrushFactory.CreateMouseDownActiveTabFillBrush(ComputeHeaderDrawingRectangle(header));
                    if (IsMouseOverHeader(header))
                        return BentleyProfessionalColorTableBrushFactory.CreateRehoveredTabFillBrush(ComputeHeaderDrawingRectangle(header));
                    return BentleyProfessionalColorTableBrushFactory.CreateActiveTabFillBrush(ComputeHeaderDrawingRectangle(header));
                default:
                    throw new InvalidOperationException("Could not compute header fill blend based on GroupDisplayState.");
            }
        }

        /// <summary>
        /// Empty unless the indicator is hovered, the left button is up and indicator hot tracking
        /// is on; callers skip the fill on Color.Empty.
        /// </summary>
        protected virtual Color ComputeHeaderOpenIndicatorFillColor(GroupHeader header)
        {
            if (IsMouseOverHeaderOpenIndicator(header) && (MouseButtons.Left != Control.MouseButtons) && header.OpenIndicatorHotTracking)
                return ComputeHeaderIndicatorHoveredFillColor(header);
            return Color.Empty;
        }

        protected virtual Color ComputeHeaderIndicatorHoveredFillColor(GroupHeader header)
        {
            // Only Open and Closed have an indicator color; OpenNoHeader throws.
            switch (header.DisplayState)
            {
                case GroupDisplayState.Open:
                    return GetHeaderIndicatorFillHoveredOpen(header); // _simplified_ color blend (for performance)
                case GroupDisplayState.Closed:
                    return GetHeaderIndicatorFillHoveredClosed(header); // _simplified_ color blend (for performance)
                default:
                    throw new InvalidOperationException("Could not compute header indicator hovered fill color based on GroupDisplayState.");
            }
        }

        protected virtual Color ComputeHeaderIndicatorActivatedFillColor(GroupHeader header)
        {
            return GetHeaderIndicatorFillActivated(header);
        }

        protected virtual Color ComputeHeaderIndicatorStrokeColor(GroupHeader header)
        {
            return ColorUtilities.MutateBrighter(GetHeaderFontColorActive(header), 0.2);
        }

        protected virtual Color ComputeHeaderIndicatorShadowColor(GroupHeader header)
        {
            Color baseColor = ((GroupDisplayState.Open == header.DisplayState) ? BentleyProfessionalColorTable.SharedInstance.ActiveTabGradientMiddle : BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientMiddle);
            double baseBrightness = ColorUtilities.BrightnessOf(baseColor);
            // The brightness change is half the base brightness, negated: a base of brightness 0.6
            // is passed with -0.3, so the amount grows with the base's brightness.
            return ColorUtilities.MutateBrighter(baseColor, -baseBrightness / 2);
        }

        protected virtual Color ComputeHeaderIndicatorOutlineColor(GroupHeader header)
        {
            Color baseColor = ((GroupDisplayState.Open == header.DisplayState) ? BentleyProfessionalColorTable.SharedInstance.ActiveTabGradientMiddle : BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientMiddle);
            // Dark bases move the other way: brightness 0.3 is passed with +0.5, brightness 0.7
            // with -0.15.
            if (ColorUtilities.BrightnessOf(baseColor) < 0.5)
                return ColorUtilities.MutateBrighter(baseColor, 0.5);
            else
                return ColorUtilities.MutateBrighter(baseColor, -0.15);
        }

        protected virtual Color ComputeHeaderStrokeColor(GroupHeader header)
        {
            // Disabled takes precedence over state, giving the disabled group stroke color.
            if (!(header.Enabled))
                return GetHeaderStrokeColorDisabled(header);
            switch (header.DisplayState)
            {
                case GroupDisplayState.Open:
                    return GetHeaderStrokeColorOpen(header);
                case GroupDisplayState.Closed:
                    return GetHeaderStrokeColorClosed(header);
                default:
                    throw new InvalidOperationException("Could not compute header stroke color based on GroupDisplayState.");
            }
        }

        protected virtual Color ComputeHeaderTextColor(GroupHeader header)
        {
            // Disabled headers use the system gray text color in any state.
            if (!(header.Enabled))
                return GetHeaderFontColorDisabled(header);
            switch (header.DisplayState)
            {
                case GroupDisplayState.Open:
                    return GetHeaderFontColorActive(header);
                case GroupDisplayState.Closed:
                    return GetHeaderFontColorInactive(header);
                default:
                    throw new InvalidOperationException("Could not compute header text color based on GroupDisplayState.");
            }
        }

        /// <summary>
        /// Created once on first request, using the requesting header's font name and size, and
        /// reused for every later header, so per-header overrides of those hooks only affect that
        /// first creation.
        /// </summary>
        protected virtual Font CreateHeaderTitleFont_Open(GroupHeader header)
        {
            if (null == s_headerFontOpen)
            {
                // create static font to be used when needed
                try
                {
                    s_headerFontOpen = new Font(GetHeaderFontName(header), (float)GetHeaderFontSize(header), FontStyle.Bold);
                }
                catch
                {
                    // If creating the font with the configured name throws, the default control
                    // font's name is used with the same size and style.
                    s_headerFontOpen = new Font(ControlDefaults.Font.Name, (float)GetHeaderFontSize(header), FontStyle.Bold);
                }
            }
            // return clone of static font for consumer's safe use
            return new Font(s_headerFontOpen, s_headerFontOpen.Style);
        }

        protected virtual Font CreateHeaderTitleFont_Closed(GroupHeader header)
        {
            if (null == s_headerFontClosed)
            {
                // create static font to be used when needed
                try
                {
                    // The closed title uses the regular style, the open one bold; the overflow
                    // test relies on the same pick.
                    s_headerFontClosed = new Font(GetHeaderFontName(header), (float)GetHeaderFontSize(header));
                }
                catch
                {
                    s_headerFontClosed = new Font(ControlDefaults.Font.Name, (float)GetHeaderFontSize(header));
                }
            }
            // return clone of static font for consumer's safe use
            return new Font(s_headerFontClosed, s_headerFontClosed.Style);
        }

        /// <summary>
        /// Both fonts are returned as new clones, so every caller must dispose what it gets, as the
        /// using blocks in this file do.
        /// </summary>
        protected virtual Font CreateHeaderTitleFont(GroupHeader header)
        {
            switch (header.DisplayState)
            {
                case GroupDisplayState.Open:
                    return CreateHeaderTitleFont_Open(header);
                case GroupDisplayState.Closed:
                    return CreateHeaderTitleFont_Closed(header);
                default:
                    throw new InvalidOperationException("Could not create header title font based on GroupDisplayState.");
            }
        }

        protected virtual StringFormat CreateHeaderStringFormat(GroupHeader header)
        {
            // A single top-aligned line that is cut with an ellipsis when it does not fit the text
            // rectangle.
            return new StringFormat()
                {
                    LineAlignment = StringAlignment.Near,
                    Trimming = StringTrimming.EllipsisCharacter,
                    FormatFlags = StringFormatFlags.NoWrap
                };
        }

        protected virtual bool ShouldDrawHeaderOpenIndicator(GroupHeader header)
        {
            // A disabled header never shows the indicator in either paint pass, whatever the
            // header's own flag says.
            return (header.Enabled && header.ShouldDrawOpenIndicator);
        }

        protected virtual Rectangle ComputeContentPanelDrawingRectangle(GroupContentPanel contentPanel)
        {
            return DrawingUtilities.ShrinkRectangleByPadding(contentPanel.ClientRectangle, GetContentPanelDrawRectanglePadding(contentPanel));
        }

        /// <summary>
        /// For Open and Closed the outline is a U with rounded bottom corners and no top edge,
        /// since the header closes the shape above; OpenNoHeader gets a full rounded rectangle.
        /// </summary>
        protected virtual GraphicsPath CreateContentPanelStrokePath(GroupContentPanel contentPanel)
        {
            switch (contentPanel.DisplayState)
            {
                case GroupDisplayState.Open:
                case GroupDisplayState.Closed:
                {
                    var drawingRectangle = ComputeContentPanelDrawingRectangle(contentPanel);
                    GraphicsPath    path = new GraphicsPath();
                    int     left    =   drawingRectangle.Left;
                    // Starting two pixels above the drawing rectangle makes the side strokes run
                    // through the panel's top edge so they join the header above.
                    int     top     =   drawingRectangle.Top - 2;
                    int     right   =   drawingRectangle.Right;
                    int     bottom  =   drawingRectangle.Bottom;
                    int     diameter =  ComputeContentPanelArcRadius(contentPanel) * 2;
                    path.AddLine(right, top, right, bottom - ComputeContentPanelArcRadius(contentPanel));
                    path.AddArc(right - diameter, bottom - diameter, diameter, diameter, 0, 90);
                    path.AddLine(right - ComputeContentPanelArcRadius(contentPanel), bottom, left + ComputeContentPanelArcRadius(contentPanel), bottom);
                    path.AddArc(left, bottom - diameter, diameter, diameter, 90, 90);
                    path.AddLine(left, bottom - ComputeContentPanelArcRadius(contentPanel), left, top);
                    return path;
                }
                // All four corners are rounded here; the figure is left open, and
                // CreateContentPanelFillPath closes it for filling.
                case GroupDisplayState.OpenNoHeader:
                {
                    var drawingRectangle = ComputeContentPanelDrawingRectangle(contentPanel);
                    GraphicsPath    path = new GraphicsPath();
                    int     left    =   drawingRectangle.Left;
                    int     top     =   drawingRectangle.Top;
                    int     right   =   drawingRectangle.Right;
                    int     bottom  =   drawingRectangle.Bottom;
                    int     diameter =  ComputeContentPanelArcRadius(contentPanel) * 2;
                    path.AddLine(right, top + ComputeContentPanelArcRadius(contentPanel), right, bottom - ComputeContentPanelArcRadius(contentPanel));
                    path.AddArc(right - diameter, bottom - diameter, diameter, diameter, 0, 90);
                    path.AddLine(right - ComputeContentPanelArcRadius(contentPanel), bottom, left + ComputeContentPanelArcRadius(contentPanel), bottom);
                    path.AddArc(left, bottom - diameter, diameter, diameter, 90, 90);
                    path.AddLine(left, bottom - ComputeContentPanelArcRadius(contentPanel), left, top + ComputeContentPanelArcRadius(contentPanel));
                    path.AddArc(left, top, diameter, diameter, 180, 90);
                    path.AddLine(left + ComputeContentPanelArcRadius(contentPanel), top, right - ComputeContentPanelArcRadius(contentPanel), top);
                    path.AddArc(right - diameter, top, diameter, diameter, 270, 90);
                    return path;
                }
                default:
                    throw new InvalidOperationException("Could not determine content panel stroke path for display state.");
            }
        }

        protected virtual GraphicsPath CreateContentPanelFillPath(GroupContentPanel contentPanel)
        {
            // Closing the U-shaped stroke path adds the straight top edge needed for a fillable
            // region.
            var path = CreateContentPanelStrokePath(contentPanel);
            path.CloseFigure();
            return path;
        }

        protected virtual Color ComputeContentPanelStrokeColor(GroupContentPanel contentPanel)
        {
            // Disabled panels use the disabled group stroke color; otherwise the same color as an
            // open header's outline.
            if (!(contentPanel.Enabled))
                return GetGroupStrokeColorDisabled(contentPanel.ParentGroupPanel);
            return GetGroupStrokeColor(contentPanel.ParentGroupPanel);
        }
        #endregion Helper Methods and Properties
    }
}
