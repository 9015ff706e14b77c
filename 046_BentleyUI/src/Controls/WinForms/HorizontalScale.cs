/*
 * Lays out, sizes and paints a horizontal scroll-bar-like control built on Scale, splitting the
 * client area left to right into an arrow, the track before the thumb, the thumb, the track after
 * it and a second arrow. No rectangle is cached: each property recomputes its bounds on every read
 * from ClientRectangle, the system scroll-bar metrics and the inherited ThumbOffset, ViewportSize
 * and ValueRange, so the layout follows resizes and value changes. Inherited state read here,
 * m_currentKeyDown and the IsMouseOver/IsMouseDown flags, decides how keys adjust the value and
 * which visual state each part is painted in. Painting comes in a themed path and a classic path,
 * and each draws a reduced three-part form when the control is disabled.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VisualStyles = System.Windows.Forms.VisualStyles;

namespace Bentley.UI.Controls.WinForms
    {
    public class HorizontalScale : Scale
        {
        /// <summary>
        /// One renderer shared by all paints. It is created on the first themed paint and then
        /// retargeted with SetParameters before each part is drawn, so every DrawBackground call
        /// must follow the SetParameters for its own element.
        /// </summary>
        protected VisualStyles.VisualStyleRenderer m_vsRenderer;
        /// <summary>
        /// Starting at MinimumSize gives room for both arrows and the smallest thumb, combined with
        /// any minimum the base reports.
        /// </summary>
        public HorizontalScale() : base ()
            {
            m_vsRenderer = null;
            Size = MinimumSize;
            }

        /// <summary>
        /// Answering true for Left and Right makes WinForms deliver these arrow keys to the control
        /// instead of using them for focus navigation; every other key is left to the base
        /// decision.
        /// </summary>
        protected override bool IsInputKey (Keys keyData)
            {
            if (Keys.Left == keyData || Keys.Right == keyData)
                return true;
            return base.IsInputKey (keyData);
            }

        /// <summary>
        /// Pixels the thumb's left edge can travel inside the track, and the upper bound
        /// HandleThumbDrag clamps ThumbOffset to; for example a 200-pixel track with a 50-pixel
        /// thumb gives 150.
        /// </summary>
        public override int DragRange
            {
            get { return TrackBarRectangle.Width - ThumbRectangle.Width; }
            }

        /// <summary>
        /// Pinned to the left edge of the client area, one system arrow width wide and the full
        /// control height.
        /// </summary>
        protected override Rectangle FirstArrowRectangle
            {
            get { return new Rectangle (ClientRectangle.Left, ClientRectangle.Top, SystemInformation.HorizontalScrollBarArrowWidth, ClientRectangle.Height); }
            }

        /// <summary>
        /// Used whole for the disabled paint and as the span DragRange measures against.
        /// </summary>
        protected override Rectangle TrackBarRectangle
            {
            // Excludes the two arrow rectangles
            get { return Rectangle.FromLTRB (FirstArrowRectangle.Right, ClientRectangle.Top, SecondArrowRectangle.Left, ClientRectangle.Bottom); }
            }

        /// <summary>
        /// Runs from the first arrow to the thumb's left edge, so it has zero width when
        /// ThumbOffset is 0.
        /// </summary>
        protected override Rectangle FirstPartOfTrackBarRectangle
            {
            get { return Rectangle.FromLTRB (FirstArrowRectangle.Right, ClientRectangle.Top, ThumbRectangle.Left, ClientRectangle.Bottom); }
            }

        /// <summary>
        /// Width scales with the visible share of the value range, then is clamped. Example:
        /// ViewportSize 50, trackLength 200, ValueRange 400 gives 50*200/400 = 25; multiplying
        /// before the integer division keeps that precision. The result is raised to the system
        /// thumb width if smaller and capped at the client width minus both arrows, which equals
        /// trackLength, so the thumb never outgrows the track.
        /// </summary>
        protected override Rectangle ThumbRectangle
            {
            get
                {
                int left = FirstArrowRectangle.Right;
                int trackLength = SecondArrowRectangle.Left - FirstArrowRectangle.Right;   // Excludes the two arrow rectangles

                // thumb width proportional to viewport size
                int desiredThumbWidth = ViewportSize * trackLength / ValueRange;

                // thumb width clamped to visually appealing limits
                int thumbWidth = ControlUtilities.Clamp (desiredThumbWidth, SystemInformation.HorizontalScrollBarThumbWidth, ClientSize.Width - 2 * SystemInformation.HorizontalScrollBarArrowWidth);
                // ThumbOffset is measured from the end of the first arrow, so an offset of 0 puts
                // the thumb flush against it; the thumb fills the full client height.
                return new Rectangle (left + ThumbOffset, ClientRectangle.Top, thumbWidth, ClientSize.Height);
                }
            }

        /// <summary>
        /// From the thumb's right edge to the second arrow; with the first part and the thumb it
        /// tiles the whole track.
        /// </summary>
        protected override Rectangle SecondPartOfTrackBarRectangle
            {
            get { return Rectangle.FromLTRB (ThumbRectangle.Right, ClientRectangle.Top, SecondArrowRectangle.Left, ClientRectangle.Bottom); }
            }

        /// <summary>
        /// Right-aligned so its right edge matches the client area's right edge, whatever the
        /// control width.
        /// </summary>
        protected override Rectangle SecondArrowRectangle
            {
            get { return new Rectangle (ClientRectangle.Right - SystemInformation.HorizontalScrollBarArrowWidth, ClientRectangle.Top, SystemInformation.HorizontalScrollBarArrowWidth, ClientRectangle.Height); }
            }

        /// <summary>
        /// The implicit minimum is two arrow widths plus the smallest thumb width by the system
        /// scroll-bar height; the getter merges it with the stored base value through
        /// ControlUtilities.UnionSizes on every read.
        /// </summary>
        public override Size MinimumSize
            {
            get
                {
                var implicitMinimumSize = new Size (2 * SystemInformation.HorizontalScrollBarArrowWidth + SystemInformation.HorizontalScrollBarThumbWidth, SystemInformation.HorizontalScrollBarHeight);
                return ControlUtilities.UnionSizes (base.MinimumSize, implicitMinimumSize);
                }
            // Stores only the caller's value; the implicit minimum is merged back in by the
            // getter, not saved here.
            set
                {
                base.MinimumSize = value;
                }
            }

        /// <summary>
        /// proposedSize is ignored: the current width is kept unless it is below the minimum width,
        /// and the height is always the system horizontal scroll-bar height.
        /// </summary>
        public override Size GetPreferredSize (Size proposedSize)
            {
            return new Size (Math.Max (Width, MinimumSize.Width), SystemInformation.HorizontalScrollBarHeight);    // 'System.Windows.Forms.ScrollBar' appears to choose height first
            }

        /// <summary>
        /// Acts on the one key currently held: Left and Right step down and up by the small change,
        /// Prior steps up and Next steps down by the large change, and any other key leaves the
        /// value unchanged.
        /// </summary>
        protected override void AdjustValueBasedOnKeys ()
            {
            if (Keys.Left == m_currentKeyDown)
                DecrementBySmallChange ();
            else if (Keys.Right == m_currentKeyDown)
                IncrementBySmallChange ();
            else if (Keys.Prior == m_currentKeyDown)
                IncrementByLargeChange ();
            else if (Keys.Next == m_currentKeyDown)
                DecrementByLargeChange ();
            }

        /// <summary>
        /// A purely vertical movement returns early and leaves ThumbOffset untouched. Otherwise the
        /// horizontal delta is added and the sum clamped to 0..DragRange; for example offset 140
        /// plus a delta of 30 with DragRange 150 gives 150.
        /// </summary>
        protected override void HandleThumbDrag (Size motionDelta)
            {
            if (0 == motionDelta.Width)
                return;
            ThumbOffset = ControlUtilities.Clamp (ThumbOffset + motionDelta.Width, 0, DragRange);
            }

        /// <summary>
        /// Themed paint. The disabled branch draws only the two arrows and the whole track, with no
        /// thumb; the enabled branch picks a state for each of the five parts, draws them in order
        /// from left to right, then adds a focus rectangle. Passing args.ClipRectangle limits each
        /// draw to the invalidated region.
        /// </summary>
        protected override void PaintVisualStylesScale (PaintEventArgs args)
            {
            if (!Enabled)
                {
                var firstArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.LeftDisabled;
                var disabledTrackElement = VisualStyles.VisualStyleElement.ScrollBar.LeftTrackHorizontal.Disabled;
                var secondArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.RightDisabled;

                // The renderer needs an element to be constructed, so the first paint creates it
                // with the first part's element and later paints retarget the existing one.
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
            // Pressed takes priority over hot; holding Left also shows the first arrow pressed so
            // keyboard stepping gets the same feedback as a click.
            if (IsMouseDownOverFirstArrow || Keys.Left == m_currentKeyDown)
                newArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.LeftPressed;
            else if (IsMouseOverFirstArrow)
                newArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.LeftHot;
            else
                newArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;

            VisualStyles.VisualStyleElement firstTrackElement;
            if (IsMouseDownOverFirstPartOfTrackBar)
                firstTrackElement = VisualStyles.VisualStyleElement.ScrollBar.LeftTrackHorizontal.Pressed;
            else if (IsMouseOverFirstPartOfTrackBar)
                firstTrackElement = VisualStyles.VisualStyleElement.ScrollBar.LeftTrackHorizontal.Hot;
            else
                firstTrackElement = VisualStyles.VisualStyleElement.ScrollBar.LeftTrackHorizontal.Normal;

            VisualStyles.VisualStyleElement thumbElement;
            if (IsMouseDownOverThumb)
                thumbElement = VisualStyles.VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Pressed;
            else if (IsMouseOverThumb)
                thumbElement = VisualStyles.VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Hot;
            else
                thumbElement = VisualStyles.VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Normal;

            VisualStyles.VisualStyleElement secondTrackElement;
            if (IsMouseDownOverSecondPartOfTrackBar)
                secondTrackElement = VisualStyles.VisualStyleElement.ScrollBar.RightTrackHorizontal.Pressed;
            else if (IsMouseOverSecondPartOfTrackBar)
                secondTrackElement = VisualStyles.VisualStyleElement.ScrollBar.RightTrackHorizontal.Hot;
            else
                secondTrackElement = VisualStyles.VisualStyleElement.ScrollBar.RightTrackHorizontal.Normal;

            VisualStyles.VisualStyleElement otherArrowElement;
            if (IsMouseDownOverSecondArrow || Keys.Right == m_currentKeyDown)
                otherArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.RightPressed;
            else if (IsMouseOverSecondArrow)
                otherArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.RightHot;
            else
                otherArrowElement = VisualStyles.VisualStyleElement.ScrollBar.ArrowButton.RightNormal;

            // Same lazy creation as the disabled branch, since either branch may run first.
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

            // Drawn after all parts so the focus cue sits on top of the themed backgrounds.
            if (Focused)
                ControlPaint.DrawFocusRectangle (args.Graphics, ClientRectangle);
            }

        /// <summary>
        /// Classic paint for when visual styles are not used: ControlPaint scroll buttons plus
        /// system-brush fills. There is no hot state here; arrows show only pushed or normal, and a
        /// track part turns ControlDark only while the mouse is pressed on it.
        /// </summary>
        protected override void PaintClassicScale (PaintEventArgs args)
            {
            if (!Enabled)
                {
                ControlPaint.DrawScrollButton (args.Graphics, FirstArrowRectangle, ScrollButton.Left, ButtonState.Inactive);

                args.Graphics.FillRectangle (SystemBrushes.ControlLight, TrackBarRectangle);

                ControlPaint.DrawScrollButton (args.Graphics, SecondArrowRectangle, ScrollButton.Right, ButtonState.Inactive);
                return;
                }

            if (IsMouseDownOverFirstArrow || Keys.Left == m_currentKeyDown)
                ControlPaint.DrawScrollButton (args.Graphics, FirstArrowRectangle, ScrollButton.Left, ButtonState.Pushed);
            else
                ControlPaint.DrawScrollButton (args.Graphics, FirstArrowRectangle, ScrollButton.Left, ButtonState.Normal);

            if (IsMouseDownOverFirstPartOfTrackBar)
                args.Graphics.FillRectangle (SystemBrushes.ControlDark, FirstPartOfTrackBarRectangle);
            else
                args.Graphics.FillRectangle (SystemBrushes.ControlLight, FirstPartOfTrackBarRectangle);

            // ThumbRectangle recomputes its bounds on each read, so it is read once for both the
            // fill and the outset border.
            var thumbRectangle = ThumbRectangle;
            args.Graphics.FillRectangle (SystemBrushes.Control, thumbRectangle);
            ControlPaint.DrawBorder (args.Graphics, thumbRectangle, SystemColors.Control, ButtonBorderStyle.Outset);

            if (IsMouseDownOverSecondPartOfTrackBar)
                args.Graphics.FillRectangle (SystemBrushes.ControlDark, SecondPartOfTrackBarRectangle);
            else
                args.Graphics.FillRectangle (SystemBrushes.ControlLight, SecondPartOfTrackBarRectangle);

            if (IsMouseDownOverSecondArrow || Keys.Right == m_currentKeyDown)
                ControlPaint.DrawScrollButton (args.Graphics, SecondArrowRectangle, ScrollButton.Right, ButtonState.Pushed);
            else
                ControlPaint.DrawScrollButton (args.Graphics, SecondArrowRectangle, ScrollButton.Right, ButtonState.Normal);

            // Like the themed path, the focus rectangle goes on last over the whole client area.
            if (Focused)
                ControlPaint.DrawFocusRectangle (args.Graphics, ClientRectangle);
            }
        }
    }
