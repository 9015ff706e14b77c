/*
 * Holds the shared state of a scroll-bar-like control and keeps its value and thumb position in
 * step. Setting Value clamps it and recomputes ThumbOffset; setting ThumbOffset recomputes Value.
 * Both end in SetValue, which repaints and raises ValueChanged only when the value changes. A
 * mouse press picks a part by the rectangles the subclass supplies and steps the value; a press on
 * the thumb instead sends later mouse moves to HandleThumbDrag. A key press stores the key and
 * lets the subclass act on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VisualStyles = System.Windows.Forms.VisualStyles;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Base of HorizontalScale and VerticalScale: a scroll-bar-like control made of two arrows, a track and a
    /// thumb whose size shows ViewportSize against the value range. The subclasses give the geometry, the key
    /// mapping and the painting; this class keeps the value, the thumb offset and the mouse and key state.
    /// </summary>
    public abstract class Scale : Control
        {
        protected Keys m_currentKeyDown;
        /// <summary>
        /// With these defaults the value runs from 0 to 90, because the highest value is Maximum
        /// less ViewportSize.
        /// </summary>
        private int m_minimum, m_maximum = 100, m_value, m_viewportSize = 10, m_smallChange = 1, m_largeChange = 10;
        private int m_thumbOffset;
        private Point m_lastMouse;
        /// <summary>
        /// This is compared by value with the part's current rectangle, so the pressed look ends if
        /// that rectangle moves or resizes.
        /// </summary>
        private Rectangle m_mouseDownPart = Rectangle.Empty;
        private bool m_mouseDownOnThumb;

        public event EventHandler ValueChanged;

        protected Scale ()
            {
            SetStyle (ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            }

        /// <summary>
        /// Assigning Value to itself re-clamps it into the new range and recomputes the thumb
        /// offset. For example, lowering Maximum to 50 with ViewportSize 10 turns a value of 80
        /// into 40.
        /// </summary>
        public int Minimum { get { return m_minimum; } set { m_minimum = value; Value = Value; } }
        public int Maximum { get { return m_maximum; } set { m_maximum = value; Value = Value; } }
        public int SmallChange { get { return m_smallChange; } set { m_smallChange = value; } }
        public int LargeChange { get { return m_largeChange; } set { m_largeChange = value; } }

        /// <summary>Part of the value range visible at once; it sets the thumb's share of the track.</summary>
        public int ViewportSize { get { return m_viewportSize; } set { m_viewportSize = Math.Max (0, value); Value = Value; } }

        /// <summary>Maximum less Minimum, at least 1.</summary>
        public int ValueRange { get { return Math.Max (1, m_maximum - m_minimum); } }

        /// <summary>Highest reachable value: the thumb's far edge then meets the end of the range.</summary>
        private int MaximumValue { get { return Math.Max (m_minimum, m_maximum - m_viewportSize); } }

        public int Value
            {
            get { return m_value; }
            set
                {
                int v = ControlUtilities.Clamp (value, m_minimum, MaximumValue);
                int range = MaximumValue - m_minimum;
                // Maps the value linearly onto the drag range. With a range of 0 to 100,
                // ViewportSize 10 and DragRange 180, a value of 45 gives an offset of 45*180/90 =
                // 90. The long product avoids int overflow, and an empty range or drag range puts
                // the thumb at the start.
                m_thumbOffset = (range <= 0 || DragRange <= 0) ? 0 : (int) ((long) (v - m_minimum) * DragRange / range);
                SetValue (v);
                }
            }

        /// <summary>Pixels from the track start to the thumb; setting it moves the value proportionally.</summary>
        public int ThumbOffset
            {
            get { return m_thumbOffset; }
            set
                {
                m_thumbOffset = value;
                int drag = DragRange;
                // This is the inverse mapping, rounded: an offset of 90 with DragRange 180 and
                // values 0 to 90 gives 45.
                SetValue (drag <= 0 ? m_minimum : m_minimum + (int) Math.Round ((double) value * (MaximumValue - m_minimum) / drag));
                }
            }

        private void SetValue (int v)
            {
            // Repaints even when the value stays the same, because a ThumbOffset change can move
            // the thumb without changing the value.
            Invalidate ();
            if (v == m_value)
                return;
            m_value = v;
            if (null != ValueChanged)
                ValueChanged (this, EventArgs.Empty);
            }

        public abstract int DragRange { get; }
        protected abstract Rectangle FirstArrowRectangle { get; }
        protected abstract Rectangle TrackBarRectangle { get; }
        protected abstract Rectangle FirstPartOfTrackBarRectangle { get; }
        protected abstract Rectangle ThumbRectangle { get; }
        protected abstract Rectangle SecondPartOfTrackBarRectangle { get; }
        protected abstract Rectangle SecondArrowRectangle { get; }
        protected abstract void AdjustValueBasedOnKeys ();
        protected abstract void HandleThumbDrag (Size motionDelta);
        protected abstract void PaintVisualStylesScale (PaintEventArgs args);
        protected abstract void PaintClassicScale (PaintEventArgs args);

        /// <summary>
        /// Each step goes through Value, so the result is clamped and the thumb moves with it.
        /// </summary>
        public void IncrementBySmallChange () { Value = m_value + m_smallChange; }
        public void DecrementBySmallChange () { Value = m_value - m_smallChange; }
        public void IncrementByLargeChange () { Value = m_value + m_largeChange; }
        public void DecrementByLargeChange () { Value = m_value - m_largeChange; }

        private bool IsMouseOver (Rectangle part) { return part.Contains (PointToClient (Control.MousePosition)); }
        /// <summary>
        /// A part counts as pressed only while the mouse is captured, the press began on that part
        /// and the pointer is still over it. Moving off an arrow therefore removes its pressed look
        /// until the pointer returns.
        /// </summary>
        private bool IsMouseDownOver (Rectangle part) { return Capture && part == m_mouseDownPart && IsMouseOver (part); }

        protected bool IsMouseOverFirstArrow { get { return IsMouseOver (FirstArrowRectangle); } }
        protected bool IsMouseOverFirstPartOfTrackBar { get { return IsMouseOver (FirstPartOfTrackBarRectangle); } }
        protected bool IsMouseOverThumb { get { return IsMouseOver (ThumbRectangle); } }
        protected bool IsMouseOverSecondPartOfTrackBar { get { return IsMouseOver (SecondPartOfTrackBarRectangle); } }
        protected bool IsMouseOverSecondArrow { get { return IsMouseOver (SecondArrowRectangle); } }
        protected bool IsMouseDownOverFirstArrow { get { return IsMouseDownOver (FirstArrowRectangle); } }
        protected bool IsMouseDownOverFirstPartOfTrackBar { get { return IsMouseDownOver (FirstPartOfTrackBarRectangle); } }
        /// <summary>
        /// Uses the flag instead of the rectangle, because the thumb moves during a drag.
        /// </summary>
        protected bool IsMouseDownOverThumb { get { return Capture && m_mouseDownOnThumb; } }
        protected bool IsMouseDownOverSecondPartOfTrackBar { get { return IsMouseDownOver (SecondPartOfTrackBarRectangle); } }
        protected bool IsMouseDownOverSecondArrow { get { return IsMouseDownOver (SecondArrowRectangle); } }

        protected override void OnMouseDown (MouseEventArgs e)
            {
            base.OnMouseDown (e);
            if (MouseButtons.Left != e.Button)
                return;
            Focus ();
            // Capture keeps mouse moves and the release coming to this control after the pointer
            // leaves it.
            Capture = true;
            m_lastMouse = e.Location;
            // The thumb is tested first because it lies on the track. A press on no part changes
            // nothing, but it still captures the mouse.
            m_mouseDownOnThumb = ThumbRectangle.Contains (e.Location);
            if (m_mouseDownOnThumb)
                m_mouseDownPart = Rectangle.Empty;
            else if (FirstArrowRectangle.Contains (e.Location))
                { m_mouseDownPart = FirstArrowRectangle; DecrementBySmallChange (); }
            else if (SecondArrowRectangle.Contains (e.Location))
                { m_mouseDownPart = SecondArrowRectangle; IncrementBySmallChange (); }
            else if (FirstPartOfTrackBarRectangle.Contains (e.Location))
                { m_mouseDownPart = FirstPartOfTrackBarRectangle; DecrementByLargeChange (); }
            else if (SecondPartOfTrackBarRectangle.Contains (e.Location))
                { m_mouseDownPart = SecondPartOfTrackBarRectangle; IncrementByLargeChange (); }
            Invalidate ();
            }

        protected override void OnMouseMove (MouseEventArgs e)
            {
            base.OnMouseMove (e);
            if (Capture && m_mouseDownOnThumb)
                HandleThumbDrag (new Size (e.X - m_lastMouse.X, e.Y - m_lastMouse.Y));
            // Stored after every move, so each drag delta is relative to the previous move.
            m_lastMouse = e.Location;
            Invalidate ();
            }

        protected override void OnMouseUp (MouseEventArgs e)
            {
            base.OnMouseUp (e);
            // Releasing any button ends capture and the pressed state.
            Capture = false;
            m_mouseDownOnThumb = false;
            m_mouseDownPart = Rectangle.Empty;
            Invalidate ();
            }

        protected override void OnMouseLeave (EventArgs e)
            {
            base.OnMouseLeave (e);
            Invalidate ();
            }

        protected override void OnKeyDown (KeyEventArgs e)
            {
            base.OnKeyDown (e);
            // Stored before AdjustValueBasedOnKeys runs, so the subclass can read the key through
            // m_currentKeyDown.
            m_currentKeyDown = e.KeyCode;
            AdjustValueBasedOnKeys ();
            Invalidate ();
            }

        protected override void OnKeyUp (KeyEventArgs e)
            {
            base.OnKeyUp (e);
            m_currentKeyDown = Keys.None;
            Invalidate ();
            }

        protected override void OnPaint (PaintEventArgs e)
            {
            base.OnPaint (e);
            // Visual-style painting needs both the application setting and system support;
            // otherwise the classic look is drawn.
            if (Application.RenderWithVisualStyles && VisualStyles.VisualStyleRenderer.IsSupported)
                PaintVisualStylesScale (e);
            else
                PaintClassicScale (e);
            }
        }
    }
