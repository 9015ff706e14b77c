using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.VisualStyles;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// A <see cref="GroupBox"/>-derived element that collaspes down to it's title.
    /// </summary>
    [ToolboxBitmap(typeof(CollapsibleGroupBox))]
    public class CollapsibleGroupBox : GroupBox
        {
        private bool m_collapsed;
        /// <summary>
        /// Holds an IsCollapsed value assigned before the control is created. OnCreateControl
        /// applies it later, and IsCollapsed keeps returning the old state until then.
        /// </summary>
        private bool m_initializeAsCollapsed;
        /// <summary>
        /// Height while collapsed, 20 pixels, which is taller than the 15-pixel toggle rectangle.
        /// </summary>
        private const int m_collapsedHeight = 20;
        /// <summary>
        /// Toggle icon bounds in client coordinates at the top-left corner. The same rectangle is
        /// used for drawing and for hit testing, so changing it moves the click target too.
        /// </summary>
        private Rectangle m_toggleRect = new Rectangle (0, 0, 15, 15);
        private Image m_imagePlus;
        private Image m_imageMinus;
        /// <summary>
        /// Last size seen while expanded, restored on expand. It stays Size.Empty until the first
        /// size change, so FullHeight reads 0 before then.
        /// </summary>
        private Size m_FullSize = Size.Empty;
        private IContainer components;

        /// <summary>
        /// Raised when the collapse box icon gets clicked
        /// </summary>
        public event EventHandler<EventArgs> CollapseBoxClickedEvent;

        /// <summary>
        /// Collapsible GroupBox ctor
        /// </summary>
        public CollapsibleGroupBox ()
            {
            // The whole face is custom drawn in OnPaint, so double buffering keeps the frame, text
            // and icon from flickering on repaint.
            InitializeComponent ();
            this.DoubleBuffered = true;
            }
        /// <summary>
        /// Gets the full height of this control.
        /// The control's current height is not accessible because
        /// when it is collapsed it is not really fully sized.
        /// </summary>
        [Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public int FullHeight
            {
            get { return m_FullSize.Height; }
            }

        /// <summary>
        /// Gets or sets whether the <see cref="CollapsibleGroupBox"/> control is displaying
        /// its collapsed form or displays its child controls
        /// </summary>
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), DefaultValue (false), Browsable (false)]
        public bool IsCollapsed
            {
            get
                {
                return m_collapsed;
                }
            set
                {
                // Before creation the value is only recorded; no resize or child visibility change
                // happens yet.
                if (!Created)
                    {
                    m_initializeAsCollapsed = value;
                    return;
                    }

                // Assigning the current value does nothing. The flag must change before the resize
                // below, because OnSizeChanged records m_FullSize only while not collapsed.
                // Setting the flag first keeps the 20-pixel collapsed height from overwriting the
                // stored full size.
                if (value != m_collapsed)
                    {
                    // Set the flag.
                    m_collapsed = value;

                    // Expand
                    if (!value)
                        {
                        // Restore the old sizes of the control.
                        this.Size = m_FullSize;
                        }
                    // Collapse
                    else
                        {
                        // Don't restore the sizes of the control. Instead, set the height of the
                        // control to ensure that you can see the header region.
                        this.Height = m_collapsedHeight;
                        }

                    // Iterate through all the controls that are a direct child of this level of
                    // the control. These should be the sub controls. Show the controls
                    // when expanded, hide when collapsed.
                    foreach (Control con in this.Controls)
                        con.Visible = !value;

                    // Repaint so the header switches between the framed and collapsed drawing and
                    // the plus/minus icon.
                    Invalidate ();
                    }
                }
            }

        /// <summary>
        /// Gets the height for the control when it is collapsed
        /// </summary>
        [Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public int CollapsedHeight
            {
            get { return m_collapsedHeight; }
            }

        /// <summary>
        /// Get or set the Image that is used to denote a collapsed control box
        /// </summary>
        public Image PlusImage
            {
            get
                {
                // Loaded from this class's resources on first use. Assigning null makes the next
                // get reload the resource image.
                if (null == m_imagePlus)
                    {
                    ComponentResourceManager resources = new ComponentResourceManager (typeof (CollapsibleGroupBox));

#pragma warning disable 618
                    m_imagePlus = (Image)resources.GetObject ("Plus.Image");
#pragma warning restore 618
                    }
                return m_imagePlus;
                }
            set
                {
                m_imagePlus = value;
                }
            }

        /// <summary>
        /// Get or set the Image that is used to denote an expanded control box
        /// </summary>
        public Image MinusImage
            {
            get
                {
                // Loaded from this class's resources on first use. Assigning null makes the next
                // get reload the resource image.
                if (null == m_imageMinus)
                    {
                    ComponentResourceManager resources = new ComponentResourceManager (typeof (CollapsibleGroupBox));

#pragma warning disable 618
                    m_imageMinus = (Image)resources.GetObject ("Minus.Image");
#pragma warning restore 618
                    }
                return m_imageMinus;
                }
            set
                {
                m_imageMinus = value;
                }
            }

        /// <summary>
        /// Gets notified when the control changes size. This is used to
        /// dynamically store the size of the control as it normally is
        /// when fully opened.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/></param>
        protected override void OnSizeChanged (EventArgs e)
            {
            // Only expanded sizes are remembered, so resizes made while collapsed are lost on the
            // next expand.
            if (!IsCollapsed)
                m_FullSize = this.Size;

            base.OnSizeChanged (e);
            }
        /// <summary>
        /// Gets notified when the mouse button is released. This allows you to
        /// open and close the control by detecting the presence of the mouse
        /// over the small box icon.
        /// </summary>
        /// <param name="e"><see cref="MouseEventArgs"/></param>
        protected override void OnMouseUp (MouseEventArgs e)
            {
            // A release over the icon or the header text toggles the state and is consumed.
            // base.OnMouseUp, and with it the MouseUp event, is skipped for that release.
            if (IsToggling (e.Location))
                {
                ToggleCollapsed ();
                return;
                }
            base.OnMouseUp (e);
            }
        /// <summary>
        /// Paints the whole <see cref="CollapsibleGroupBox"/>: the frame and header text,
        /// then the toggle button icon over it.
        /// </summary>
        /// <param name="e"><see cref="PaintEventArgs"/></param>
        protected override void OnPaint (PaintEventArgs e)
            {
            // The icon must be drawn after the frame: the header-clearing lines start at x = 0 and
            // would otherwise paint over it.
            DrawGroupBox (e.Graphics);
            DrawToggleButton (e.Graphics);
            }
        /// <summary>
        /// Called after the control is first created, this is usually done to set the initial state of the toggle button.
        /// </summary>
        protected override void OnCreateControl ()
            {
            base.OnCreateControl ();

            // This is required because calling IsCollapsed=true when there is no control
            // does nothing.
            if (m_initializeAsCollapsed)
                {
                // The size at creation is taken as the full size, so a later expand restores it.
                m_FullSize = this.Size;
                // Goes through ToggleCollapsed, so CollapseBoxClickedEvent is raised here as well,
                // not only on clicks.
                ToggleCollapsed ();
                }
            }
        /// <summary>
        /// Obtains the bounds for the drawn text area
        /// </summary>
        private Rectangle TextBounds
            {
            get
                {
                // Uses the same geometry as DrawGroupBox so the clickable area matches the drawn
                // text. The text starts at 1 + 15 + 2 = 18 pixels from the client left edge.
                Rectangle newRect = this.ClientRectangle;
                Rectangle boundsRect = new Rectangle (newRect.X, this.ClientRectangle.Y + 6,
                    this.ClientRectangle.Width, this.ClientRectangle.Height - 6);

                // Get the X position where the text should start
                int x = boundsRect.X + 1 + m_toggleRect.Width + 2;

                // Perform measure. Using the graphics object probably isn't the best way to go about
                // this, but it seems like overkill to create a System.Drawing.Font object too.
                Graphics g = this.CreateGraphics ();
                SizeF sz;

                using (g)
                    sz = g.MeasureString (this.Text, this.Font);

                // Truncated to whole pixels and clamped to at least 1, so an empty title still
                // yields a non-empty rectangle.
                int iWidth = (int)sz.Width;

                // Make sure the width is at least 1 pixel wide
                if (iWidth < 1)
                    iWidth = 1;

                // Top is the client top, not the frame's +6, because the text is drawn from y = 0.
                return (new Rectangle (x, this.ClientRectangle.Y, iWidth, (int)sz.Height));
                }
            }

        /// <summary>
        /// Called to draw the outer group box
        /// </summary>
        /// <param name="g"></param>
        private void DrawGroupBox (Graphics g)
            {
            // The frame top sits 6 pixels below the client top, and the header text drawn from y =
            // 0 crosses that edge.
            Rectangle newRect = this.ClientRectangle;
            Rectangle boundsRect = new Rectangle (newRect.X, this.ClientRectangle.Y + 6,
                this.ClientRectangle.Width, this.ClientRectangle.Height - 6);

            // Format text
            StringFormat format = new StringFormat ();

            // Get the X position where the text should start
            int x = boundsRect.X + 1 + m_toggleRect.Width + 2;

            // Perform measure
            int iWidth = (int)g.MeasureString (this.Text, this.Font).Width;

            // Make sure the width is at least 1 pixel wide
            if (iWidth < 1)
                iWidth = 1;

            // Figure out where to display the weird horizontal line in the header
            // so that it is only drawn in the blank header space after the text.
            int iHeaderWidth = x + iWidth + 1;

            // Draw collaspsed
            if (IsCollapsed)
                {
                // Collapsed: no frame, only the title and a 2-pixel sunken line at y = 6. The line
                // starts 3 pixels after the text.
                using (SolidBrush b = new SolidBrush (Color.FromArgb (0, 70, 213)))
                    g.DrawString (this.Text, this.Font, b, x, 0);

                ControlPaint.DrawBorder3D (g, x + iWidth + 3, boundsRect.Y, boundsRect.Width, 2, Border3DStyle.SunkenOuter);
                }
            else
                {
                // Draw open frame
                GroupBoxRenderer.DrawGroupBox (g, boundsRect, Enabled ? GroupBoxState.Normal : GroupBoxState.Disabled);

                // Cover the ugly parts of the frame behind the header text
                using (Pen p = new Pen (this.BackColor))
                    {
                    // Erase frame rows y = 6 and 7 from the left edge to just past the text. For a
                    // 40-pixel title this reaches 18 + 40 + 1 = 59.
                    g.DrawLine (p, 0, boundsRect.Y, iHeaderWidth, boundsRect.Y);
                    g.DrawLine (p, 0, boundsRect.Y + 1, iHeaderWidth, boundsRect.Y + 1);
                    }

                // Draw the header text over the cleared part of the frame.
                using (SolidBrush b2 = new SolidBrush (Color.FromArgb (0, 70, 213)))
                    g.DrawString (this.Text, this.Font, b2, x, 0);
                }
            }

        /// <summary>
        /// Draws the toggle button status icon
        /// </summary>
        private void DrawToggleButton (Graphics g)
            {
            // Draw the image
            if (IsCollapsed)
                {
                g.DrawImage (PlusImage, m_toggleRect);
                }
            else
                {
                g.DrawImage (MinusImage, m_toggleRect);
                }
            }


        /// <summary>
        /// Toggles the collapsed state of the control
        /// </summary>
        private void ToggleCollapsed ()
            {
            // The event fires after the state change, so handlers read the new IsCollapsed value.
            this.IsCollapsed = !this.IsCollapsed;

            // Notify anyone registered for notifications
            if (null != CollapseBoxClickedEvent)
                CollapseBoxClickedEvent (this, EventArgs.Empty);
            }
        /// <summary>
        /// Sees if the user clicked in the toggle box or the text block underneath.
        /// </summary>
        private bool IsToggling (Point location)
            {
            // Both rectangles and the mouse location are in client coordinates.
            if (m_toggleRect.Contains (location))
                return true;


            if (TextBounds.Contains (location))
                return true;

            return false;
            }


        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            if (disposing)
                {
                if (null != components)
                    {
                    components.Dispose ();
                    }
                }
            base.Dispose (disposing);
            }

        private void InitializeComponent ()
            {
            ComponentResourceManager resources = new ComponentResourceManager (typeof (CollapsibleGroupBox));
            SuspendLayout ();
            // 
            // CollapsibleGroupBox
            // 
            Name = "CollapsibleGroupBox";
            ResumeLayout (false);
            }
        }
    }
