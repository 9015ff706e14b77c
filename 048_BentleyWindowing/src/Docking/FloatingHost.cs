/*
 * Hosts one docking zone in a borderless, taskbar-less form, with a caption bar docked on top that
 * shows the zone's text and closes the zone. A static timer shared by every host polls the mouse
 * every 300 ms. When the cursor leaves, the window turns half transparent and, if the content
 * allows it and the caption isn't pinned, rolls up to caption height. It restores when the cursor
 * returns. Because the form has no border, WndProc supplies resize hit-test codes along a 3-pixel
 * edge and tracks the sizing loop so that polling pauses during a user resize. Resizes update the
 * content's stored floating size, and closing is cancelled while a host zone still shows content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// Summary description for HostForm.
    /// </summary>
    public class FloatingHost : Form, IFloatingHost
    {
        private System.ComponentModel.Container components = null;

        private Zone _zone = null;
        /// <summary>
        /// Shared by all instances: each host adds its own Tick handler in the constructor and
        /// removes it in Dispose, and this class never stops the timer.
        /// </summary>
        private static Timer             _mousePosCheck = new Timer();
        private CaptionHostForm _caption = null;

        private bool    _bRolledUp = false;
        /// <summary>
        /// Last full size before rolling up; stays 0x0 until the first roll-up stores a taller
        /// size.
        /// </summary>
        private Size    _restoreSize = new Size(0, 0);
        /// <summary>
        /// Set only at the end of the constructor, so the Bounds assignment made during
        /// construction doesn't write a floating size from OnResize.
        /// </summary>
        private bool    _bIsCreated = false;
        private bool    _bSizing = false;
        /// <summary>
        /// Starts false, so the first tick with the cursor inside sets full opacity; afterwards it
        /// keeps Opacity and Refresh from running on every tick.
        /// </summary>
        private bool    _isSolid = false;

        public FloatingHost()
        {
            _mousePosCheck.Interval = 300;
            InitializeComponent();
        }

        public FloatingHost(Zone contentZone, Rectangle approxBounds, bool contentBounds) : this()
        {
            _caption = new CaptionHostForm();

            // add on the window manager content
            if (contentZone != null)
            {
                _zone = contentZone;
                _zone.Dock = DockStyle.Fill;
                // The Fill zone is added before the Top caption, so the caption claims its strip
                // first and the zone fills the rest.
                Controls.Add(_zone);
                _zone.HideCaption();
                _caption.Text = _zone.Text;
                _zone.BackColor = SystemColors.Control;
                _zone.TextChanged += new EventHandler(ZoneTextChanged);
            }

            _caption.Dock = DockStyle.Top;
            Controls.Add(_caption);
            _caption.CloseClick += new EventHandler(Caption_CloseClick);

            // The bounds give content size only, so frame space is added. With DockPadding.All =
            // 2, content of 200x150 becomes 204 wide and 154 plus the caption height tall.
            if (contentBounds == true)
            {
                // this bounding rectangle describes the content dimensions
                // add on the required dimensions for the caption and shadow 
                approxBounds.Height += _caption.Height + DockPadding.Top + DockPadding.Bottom;
                approxBounds.Width += DockPadding.Left + DockPadding.Right;
            }

            Bounds = approxBounds;
            // Every new host shares one timer, so it is started only if no earlier host started
            // it.
            if (!_mousePosCheck.Enabled)
            {
                _mousePosCheck.Start();
            }
            _mousePosCheck.Tick+= new EventHandler(MonitorMousePosition);
            _bIsCreated = true;
        }

        internal Zone Zone
        {
            get { return _zone; }
            set { _zone = value; }
        }

        public Zone GetZone()
        {
            return Zone;
        }

        public void SetZone(Zone zone)
        {
            Zone = zone;
        }

        internal CaptionHostForm Caption
        {
            get { return _caption; }
        }

        public CaptionHostForm GetCaption()
        {
            return Caption;
        }
        #region Change transparency

        /// <summary>
        /// called on each tick of the shared mouse position timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MonitorMousePosition(object sender, System.EventArgs e)
        {
            // No opacity or roll-up changes happen while the zone is being dragged or the user is
            // sizing the form, so polling doesn't fight the move.
            if (!_zone.IsMoving && !_bSizing)
            {
                Rectangle clientRect = ClientRectangle;
                // The client area of a borderless form is the whole window; growing it by 3 keeps
                // the cursor counted as inside when it is just past the edge.
                clientRect.Inflate(3, 3);
                if (clientRect.Contains(PointToClient(MousePosition)))
                {
                    // set solid, set opaque
                    if (!_isSolid)
                    {
                        // Any exception from setting Opacity is swallowed, and the form is still
                        // refreshed and marked solid.
                        try { Opacity = 1.0; }
                        catch { }
                        Refresh();
                        _isSolid = true;
                    }

                    // restore window
                    if (_bRolledUp && !_caption.Pinned)
                    {
                        // did we ever resize it
                        if (_restoreSize.Height > Height)
                        {
                            _bRolledUp = false;
                            Size = _restoreSize;
                        }
                    }
                }
                else
                {
                    // transparent
                    if (_isSolid && 
                        (_zone as ZoneContent) != null &&
                        (_zone as ZoneContent).WindowContent.EnableTransparency)
                    {
                            // Only ZoneContent with EnableTransparency turns half transparent.
                            Opacity = 0.5;
                            Refresh();
                            _isSolid = false;
                    }

                    // roll up window
                    if (!_caption.Pinned && 
                        (_zone as ZoneContent) != null &&
                        (_zone as ZoneContent).WindowContent.CanRollUpFloating)
                    {
                        _bRolledUp = true;

                        // store our last floating size
                        Size minZone = new Size(_caption.MinimumWidth + DockPadding.Left + DockPadding.Right, 
                                                 _caption.Height + DockPadding.Top + DockPadding.Bottom);
                        // This runs on every tick while the cursor is outside. The size is stored
                        // only while the form is taller than the caption strip, so a rolled-up
                        // size never overwrites the stored one. Example: a caption 20 high gives
                        // minZone height 24, and a 300-high window saves 300.
                        if (Size.Height > minZone.Height)
                            _restoreSize = Size;
                        Size = minZone;
                    }
                }
            }
        }

        #endregion

        protected override void OnActivated(EventArgs e)
        {
            // The background shows through the 2-pixel dock padding as a border, so its colour
            // marks active versus inactive.
            BackColor = SystemColors.ActiveCaption;
            ZonePanel activePanel = ZonePanel.FindContainersActiveContainerZonePanel(this);
            if (null != activePanel)
                activePanel.SetActiveStatus(true);
            _caption.Invalidate();
            base.OnActivated (e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            BackColor = SystemColors.InactiveCaption;
            ZonePanel activePanel = ZonePanel.FindContainersActiveContainerZonePanel(this);
            if (null != activePanel)
                activePanel.SetActiveStatus(false);
            _caption.Invalidate();
            base.OnDeactivate (e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);
            // Records the zone's size rather than the form's. It is skipped while rolled up, so
            // the caption-only height is never saved as the floating size.
            if (!_bRolledUp && _bIsCreated &&
                (_zone as ZoneContent) != null &&
                (_zone as ZoneContent).WindowContent != null)
            {
                (_zone as ZoneContent).WindowContent.SizeInfo.UpdateFloatingSize(_zone.Size);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                // Detaches from the static timer; otherwise the timer would keep calling into a
                // disposed form.
                _mousePosCheck.Tick-= new EventHandler(MonitorMousePosition);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

	    #region Windows Form Designer generated code
        [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The base call runs first so its default hit-test result can be overwritten below for
            // edge points.
            base.WndProc(ref m);
            if (m.Msg == 0x214/*WM_ENTERSIZEMOVE*/)
            {
                _bSizing = true;
            }
            else if (m.Msg == 0x232/*WM_EXITSIZEMOVE*/)
            {
                _bSizing = false;
            }
            else if (m.Msg == 0x84/*WM_NCHITTEST*/)
            {
                // don't do resizing for a toolbar
                if (!(_zone is ZoneToolbar))
                {
                    // LParam carries screen x in the low 16 bits and y in the high 16, each
                    // sign-extended so that negative monitor coordinates work.
                    Point point = new Point((int)(short)((int)(IntPtr)m.LParam & 0xffff), (int)(short)(((int)(IntPtr)m.LParam & -0x10000) >> 0x10));
                    Rectangle rect = RectangleToScreen(ClientRectangle);
                    // Three-pixel bands inside the window's screen rectangle. A point in both the
                    // top and left bands counts as a corner.
                    Rectangle topEdge = new Rectangle(rect.X, rect.Y, rect.Width, 3);
                    Rectangle leftEdge = new Rectangle(rect.X, rect.Y, 3, rect.Height);
                    Rectangle rightEdge = Rectangle.FromLTRB(rect.Right-3, rect.Top, rect.Right, rect.Bottom);
                    Rectangle bottomEdge = Rectangle.FromLTRB(rect.Left, rect.Bottom - 3, rect.Right, rect.Bottom);

                    if (topEdge.Contains(point))
                    {
                        if (leftEdge.Contains(point))
                            m.Result = (IntPtr)13;//HTTOPLEFT
                        else if(rightEdge.Contains(point))
                            m.Result = (IntPtr)14;//HTTOPRIGHT
                        else
                            m.Result = (IntPtr)12;//HTTOP
                    }
                    else if (bottomEdge.Contains(point))
                    {
                        if (leftEdge.Contains(point))
                            m.Result = (IntPtr)16;//HTBOTTOMLEFT
                        else if (rightEdge.Contains(point))
                            m.Result = (IntPtr)17;//HTBOTTOMRIGHT
                        else
                            m.Result = (IntPtr)15;//HTBOTTOM
                    }
                    else
                    {
                        // Points on no edge keep the base result.
                        if (leftEdge.Contains(point))
                            m.Result = (IntPtr)10;//HTLEFT
                        else if( rightEdge.Contains(point))
                            m.Result = (IntPtr)11;//HTRIGHT
                    }
                }
            }
        }

        private void InitializeComponent()
        {
            // 
            // Form1
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(168, 246);
            ControlBox = false;
            DockPadding.All = 2;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HostForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        private void Caption_CloseClick(object sender, EventArgs e)
        {
            // The close button asks the zone to close itself rather than closing the form
            // directly.
            _zone.CloseZone();
        }

        private void ZoneTextChanged(object sender, EventArgs e)
        {
            _caption.Text = _zone.Text;
            _caption.Invalidate();
        }

        protected override void OnClosing (CancelEventArgs e)
        {
            // The base runs first, so a cancel set by other handlers is respected. The close is
            // then also cancelled while a host zone has visible content.
            base.OnClosing (e);
            
            // only abort closing when we have visible content docked
            if (!e.Cancel &&
                (_zone as ZoneHost) != null &&
                (_zone as ZoneHost).HasVisibleContent)
            {
                e.Cancel = true;
            }
        }

        #endregion
    }
}
