/*
 * Lays out, sizes and paints a vertical scroll-bar-like control built on Scale, stacking top to
 * bottom an arrow, the track above the thumb, the thumb, the track below it and a second arrow.
 * Each rectangle property derives its bounds afresh on every read from ClientRectangle, the system
 * vertical scroll-bar metrics and the inherited ThumbOffset, ViewportSize and ValueRange, so
 * nothing goes stale after a resize or value change. The inherited m_currentKeyDown and
 * IsMouseOver/IsMouseDown flags choose the key action and the visual state of each part. A themed
 * path and a classic path do the painting, each falling back to a three-part form while disabled.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VisualStyles = System.Windows.Forms.VisualStyles;

namespace Bentley.UI.Controls.WinForms
    {
    public class VerticalScale : Scale
        {
        /// <summary>
        /// Single renderer reused across paints; created on the first themed paint, then pointed at
        /// each part's element with SetParameters, so each draw must come right after its own
        /// SetParameters.
        /// </summary>
        protected VisualStyles.VisualStyleRenderer m_vsRenderer;
        /// <summary>
        /// Sizing to MinimumSize makes the control start tall enough for both arrows and the
        /// smallest thumb, and as wide as the system scroll bar.
        /// </summary>
        public VerticalScale() : base ()
            {
            m_vsRenderer = null;
            Size = MinimumSize;
            }

        /// <summary>
        /// Returning true for Up and Down keeps WinForms from consuming these keys for focus
        /// navigation, so the control receives them; other keys use the base answer.
        /// </summary>
        protected override bool IsInputKey (Keys keyData)
            {
            if (Keys.Up == keyData || Keys.Down == keyData)
                return true;
            return base.IsInputKey (keyData);
            }

        /// <summary>
        /// How far, in pixels, the thumb's top edge may move within the track; HandleThumbDrag
        /// clamps ThumbOffset to 0..this value. A 300-pixel track with an 80-pixel thumb gives 220.
        /// </summary>
        public override int DragRange
            {
            get { return TrackBarRectangle.Height - ThumbRectangle.Height; }
            }

        /// <summary>
        /// Pinned to the top of the client area, full width and one system arrow height tall.
        /// </summary>
        protected override Rectangle FirstArrowRectangle
            {
            get { return new Rectangle (ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, SystemInformation.VerticalScrollBarArrowHeight); }
            }

        /// <summary>
        /// Taken whole for the disabled paint and used by DragRange as the thumb's travel span.
        /// </summary>
        protected override Rectangle TrackBarRectangle
            {
            // Excludes the two arrow rectangles
            get { return Rectangle.FromLTRB (ClientRectangle.Left, FirstArrowRectangle.Bottom, ClientRectangle.Right, SecondArrowRectangle.Top); }
            }

        /// <summary>
        /// Spans from the first arrow down to the thumb's top edge; its height is zero when
        /// ThumbOffset is 0.
        /// </summary>
        protected override Rectangle FirstPartOfTrackBarRectangle
            {
            get { return Rectangle.FromLTRB (ClientRectangle.Left, FirstArrowRectangle.Bottom, ClientRectangle.Right, ThumbRectangle.Top); }
            }

        /// <summary>
        /// Height follows the visible share of the range. Example: ViewportSize 30, trackLength
        /// 300, ValueRange 600 gives 30*300/600 = 15, multiplied before the integer division to
        /// avoid truncating early. It is then raised to the system minimum thumb height if smaller
        /// and capped at the client height minus both arrows, which equals trackLength.
        /// </summary>
        protected override Rectangle ThumbRectangle
            {
            get
                {
                int top = FirstArrowRectangle.Bottom;
                int trackLength = SecondArrowRectangle.Top - FirstArrowRectangle.Bottom;   // Excludes the two arrow rectangles

                // thumb height proportional to viewport size
                int desiredThumbHeight = ViewportSize * trackLength / ValueRange;

                // thumb height clamped to visually appealing limits
                int thumbHeight = ControlUtilities.Clamp(desiredThumbHeight, SystemInformation.VerticalScrollBarThumbHeight, ClientSize.Height - 2 * SystemInformation.VerticalScrollBarArrowHeight);
                // ThumbOffset counts from the bottom of the first arrow, so 0 puts the thumb
                // directly under it; the thumb spans the full client width.
                return new Rectangle (ClientRectangle.Left, top + ThumbOffset, ClientRectangle.Width, thumbHeight);
                }
            }

        /// <summary>
        /// From the thumb's bottom edge to the second arrow; together with the first part and the
        /// thumb it covers the track exactly.
        /// </summary>
        protected override Rectangle SecondPartOfTrackBarRectangle
            {
            get { return Rectangle.FromLTRB (ClientRectangle.Left, ThumbRectangle.Bottom, ClientRectangle.Right, SecondArrowRectangle.Top); }
            }

        /// <summary>
        /// Bottom-aligned so it ends at the client area's bottom edge, whatever the control height.
        /// </summary>
        protected override Rectangle SecondArrowRectangle
            {
            get { return new Rectangle (ClientRectangle.Left, ClientRectangle.Bottom - SystemInformation.VerticalScrollBarArrowHeight, ClientRectangle.Width, SystemInformation.VerticalScrollBarArrowHeight); }
            }

        /// <summary>
        /// The implicit minimum is the system scroll-bar width by two arrow heights plus the
        /// smallest thumb height, merged with the stored base minimum through
        /// ControlUtilities.UnionSizes on every read.
        /// </summary>
        public override Size MinimumSize
            {
            get
                {
                var implicitMinimumSize = new Size (SystemInformation.VerticalScrollBarWidth, 2 * SystemInformation.VerticalScrollBarArrowHeight + SystemInformation.VerticalScrollBarThumbHeight);
                return ControlUtilities.UnionSizes (base.MinimumSize, implicitMinimumSize);
                }
            // Saves only the caller's value on the base; the getter adds the implicit minimum back
            // when read.
            set
                {
                base.MinimumSize = value;
                }
            }

        /// <summary>
        /// Ignores proposedSize: width is always the system vertical scroll-bar width, and the
        /// current height is kept unless it falls below the minimum height.
        /// </summary>
        public override Size GetPreferredSize (Size proposedSize)
            {
            return new Size (SystemInformation.VerticalScrollBarWidth, Math.Max (Height, MinimumSize.Height));
            }

        /// <summary>
        /// Acts on the held key: Up and Down step down and up by the small change, Prior steps down
        /// and Next steps up by the large change; other keys change nothing.
        /// </summary>
        protected override void AdjustValueBasedOnKeys ()
            {
            if (Keys.Up == m_currentKeyDown)
                DecrementBySmallChange ();
            else if (Keys.Down == m_currentKeyDown)
                IncrementBySmallChange ();
            else if (Keys.Prior == m_currentKeyDown)
                DecrementByLargeChange ();
            else if (Keys.Next == m_currentKeyDown)
                IncrementByLargeChange ();
            }

        /// <summary>
        /// Horizontal-only motion returns early without touching ThumbOffset. Otherwise the
        /// vertical delta is added and clamped to 0..DragRange; for example offset 10 with a delta
        /// of -25 clamps to 0.
        /// </summary>
        protected override void HandleThumbDrag (Size motionDelta)
            {
            if (0 == motionDelta.Height)
                return;
            ThumbOffset = ControlUtilities.Clamp (ThumbOffset + motionDelta.Height, 0, DragRange);
            }

        /// <summary>
        /// Themed paint. When disabled it draws just the two arrows and the full track, with no
        /// thumb; when enabled it chooses each part's state, draws the five parts top to bottom and
        /// finishes with the focus rectangle if focused. args.ClipRectangle limits drawing to the
        /// invalidated area.
        /// </summary>
        protected override void PaintVisualStylesScale (PaintEventArgs args)
            {
            if (!Enabled)
                {
                var firstArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.UpDisabled;
                var disabledTrackElement = VisualStyles.VisualStyleElement.ScrollBar.UpperTrackVertical.Disabled;
                var secondArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.DownDisabled;

                // The renderer is constructed from an element, so the first paint builds it from
                // the first part's element and later paints retarget it.
                if (m_vsRenderer == null)
                    m_vsRenderer = new VisualStyles.VisualStyleRenderer (firstArrowElement);
                else
                    m_vsRenderer.SetParameters (firstArrowElement);
                m_vsRenderer.DrawBackground (args.Graphics, FirstArrowRectangle, args.ClipRectangle);

                m_vsRenderer.SetParameters (disabledTrackElement);
                m_vsRenderer.DrawBackground (args.Graphics, TrackBarRectangle, args.ClipRectangle);

                m_vsRenderer.SetParameters (secondArrowElement);
                m_vsRenderer.DrawBackground (args.Graphics, SecondArrowRectangle, args.ClipRectangle);
                return;
                }

            VisualStyles.VisualStyleElement newArrowElement;
            // Pressed beats hot; holding Up also shows the first arrow pressed, mirroring a mouse
            // press during keyboard stepping.
            if (IsMouseDownOverFirstArrow || Keys.Up == m_currentKeyDown)
                newArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.UpPressed;
            else if (IsMouseOverFirstArrow)
                newArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.UpHot;
            else
                newArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.UpNormal;

            VisualStyles.VisualStyleElement firstTrackElement;
            if (IsMouseDownOverFirstPartOfTrackBar)
                firstTrackElement = VisualStyles.VisualStyleElement.ScrollBar.UpperTrackVertical.Pressed;
            else if (IsMouseOverFirstPartOfTrackBar)
                firstTrackElement = VisualStyles.VisualStyleElement.ScrollBar.UpperTrackVertical.Hot;
            else
                firstTrackElement = VisualStyles.VisualStyleElement.ScrollBar.UpperTrackVertical.Normal;

            VisualStyles.VisualStyleElement thumbElement;
            if (IsMouseDownOverThumb)
                thumbElement = VisualStyles.VisualStyleElement.ScrollBar.ThumbButtonVertical.Pressed;
            else if (IsMouseOverThumb)
                thumbElement = VisualStyles.VisualStyleElement.ScrollBar.ThumbButtonVertical.Hot;
            else
                thumbElement = VisualStyles.VisualStyleElement.ScrollBar.ThumbButtonVertical.Normal;

            VisualStyles.VisualStyleElement secondTrackElement;
            if (IsMouseDownOverSecondPartOfTrackBar)
                secondTrackElement = VisualStyles.VisualStyleElement.ScrollBar.LowerTrackVertical.Pressed;
            else if (IsMouseOverSecondPartOfTrackBar)
                secondTrackElement = VisualStyles.VisualStyleElement.ScrollBar.LowerTrackVertical.Hot;
            else
                secondTrackElement = VisualStyles.VisualStyleElement.ScrollBar.LowerTrackVertical.Normal;

            VisualStyles.VisualStyleElement otherArrowElement;
            if (IsMouseDownOverSecondArrow || Keys.Down == m_currentKeyDown)
                otherArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.DownPressed;
            else if (IsMouseOverSecondArrow)
                otherArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.DownHot;
            else
                otherArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.DownNormal;

            // Same lazy creation as in the disabled branch, since either branch may paint first.
            if (m_vsRenderer == null)
                m_vsRenderer = new VisualStyles.VisualStyleRenderer (newArrowElement);
            else
                m_vsRenderer.SetParameters (newArrowElement);
            m_vsRenderer.DrawBackground (args.Graphics, FirstArrowRectangle, args.ClipRectangle);

            m_vsRenderer.SetParameters (firstTrackElement);
            m_vsRenderer.DrawBackground (args.Graphics, FirstPartOfTrackBarRectangle, args.ClipRectangle);

            m_vsRenderer.SetParameters (thumbElement);
            m_vsRenderer.DrawBackground (args.Graphics, ThumbRectangle, args.ClipRectangle);

            m_vsRenderer.SetParameters (secondTrackElement);
            m_vsRenderer.DrawBackground (args.Graphics, SecondPartOfTrackBarRectangle, args.ClipRectangle);

            m_vsRenderer.SetParameters (otherArrowElement);
            m_vsRenderer.DrawBackground (args.Graphics, SecondArrowRectangle, args.ClipRectangle);

            // Drawn last so the focus cue is not covered by any themed part.
            if (Focused)
                ControlPaint.DrawFocusRectangle (args.Graphics, ClientRectangle);
            }

        /// <summary>
        /// Classic paint without visual styles, using ControlPaint scroll buttons and system-brush
        /// fills. Arrows have only pushed and normal states, and a track part is filled ControlDark
        /// only while the mouse is pressed on it.
        /// </summary>
        protected override void PaintClassicScale (PaintEventArgs args)
            {
            if (!Enabled)
                {
                ControlPaint.DrawScrollButton (args.Graphics, FirstArrowRectangle, ScrollButton.Up, ButtonState.Inactive);

                args.Graphics.FillRectangle (SystemBrushes.ControlLight, TrackBarRectangle);

                ControlPaint.DrawScrollButton (args.Graphics, SecondArrowRectangle, ScrollButton.Down, ButtonState.Inactive);
                return;
                }

            if (IsMouseDownOverFirstArrow || Keys.Up == m_currentKeyDown)
                ControlPaint.DrawScrollButton (args.Graphics, FirstArrowRectangle, ScrollButton.Up, ButtonState.Pushed);
            else
                ControlPaint.DrawScrollButton (args.Graphics, FirstArrowRectangle, ScrollButton.Up, ButtonState.Normal);

            if (IsMouseDownOverFirstPartOfTrackBar)
                args.Graphics.FillRectangle (SystemBrushes.ControlDark, FirstPartOfTrackBarRectangle);
            else
                args.Graphics.FillRectangle (SystemBrushes.ControlLight, FirstPartOfTrackBarRectangle);

            // Read once because ThumbRectangle recomputes its layout on each access, and both the
            // fill and the outset border need it.
            var thumbRectangle = ThumbRectangle;
            args.Graphics.FillRectangle (SystemBrushes.Control, thumbRectangle);
            ControlPaint.DrawBorder (args.Graphics, thumbRectangle, SystemColors.Control, ButtonBorderStyle.Outset);

            if (IsMouseDownOverSecondPartOfTrackBar)
                args.Graphics.FillRectangle (SystemBrushes.ControlDark, SecondPartOfTrackBarRectangle);
            else
                args.Graphics.FillRectangle (SystemBrushes.ControlLight, SecondPartOfTrackBarRectangle);

            if (IsMouseDownOverSecondArrow || Keys.Down == m_currentKeyDown)
                ControlPaint.DrawScrollButton (args.Graphics, SecondArrowRectangle, ScrollButton.Down, ButtonState.Pushed);
            else
                ControlPaint.DrawScrollButton (args.Graphics, SecondArrowRectangle, ScrollButton.Down, ButtonState.Normal);

            // The focus rectangle goes on top of the finished control, as in the themed path.
            if (Focused)
                ControlPaint.DrawFocusRectangle (args.Graphics, ClientRectangle);
            }
        }
    }
