using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms; 

using Bentley.Windowing.Docking.Controls;
namespace Bentley.Windowing.Docking
{
	/// <summary>
	/// Window that shows the content of an auto-hidden zone while it is expanded.
	/// </summary>
    public class AutoHideExpandedHost : System.Windows.Forms.Form, IFloatingHost
	{
		private System.ComponentModel.Container	components;
		private Zone							_zone;
		private CaptionHostForm					_caption;
		private ResizeIndicator					_resizeIndicator;
		private DockStyle						_dockStyle;
		private System.Windows.Forms.Timer		_mousePosCheck;
		private int								_mousePosOutsideCount;
		private bool							_popup;
		private bool							_ignoreActivated;

		/// <summary>
		/// Creates an instance of AutoHideExpandedHost.
		/// </summary>
		internal AutoHideExpandedHost()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Creates an instance of the ExpandedHost.
		/// </summary>
		/// <param name="contentZone" type="Bentley.Windowing.Docking.Zone">
		///     <para>
		///     Zone that is going to represent the Content.
		///     </para>
		/// </param>
		/// <param name="approxBounds" type="System.Drawing.Rectangle">
		///     <para>
		///     Approximate location of the ExpandedHost.
		///     </para>
		/// </param>
		/// <param name="contentBounds" type="bool">
		///     <para>
		///     Tells whether the specified bounds is that of ExpandedHost or the content itself indicated by
		///     contentZone.
		///     </para>
		/// </param>
		/// <param name="dockStyle" type="DockStyle">
		///     <para>
		///     The edge to which the ExpandedHost is docked to.
		///     </para>
		/// </param>
		internal AutoHideExpandedHost( Zone contentZone, 
                                       Rectangle approxBounds, 
                                       bool contentBounds,
                                       DockStyle dockStyle): this()
		{
            Rectangle rect = approxBounds;
            Size newSize = Size.Empty;
            
            //Initialize the captionHost.
            _caption = new AutoHideCaption();
            
            if (contentZone != null)
            {
                // add the zone 
                _zone = contentZone;
                _zone.Dock = DockStyle.Fill;
                this.Controls.Add(_zone);
                // The zone's own caption is hidden because this window draws its own caption above
                // it.
                _zone.HideCaption();
                
                _caption.Text = _zone.Text;
                _zone.BackColor = SystemColors.Control;
                _zone.TextChanged += new System.EventHandler(ZoneTextChanged);

                // feature #22196
                if (_zone is ZoneContent)
                {
                    ZoneContent zoneContent = _zone as ZoneContent;
                    
                    // Only a ZoneContent passes its minimum on to this window; later changes
                    // arrive through WindowContentMinimumSizeChanged.
                    this.MinimumSize = zoneContent.MinimumSize;

                    if (zoneContent.WindowContent != null)
                    {
                        WindowContent window = zoneContent.WindowContent;
                        window.MinimumSizeChanged += new EventHandler(WindowContentMinimumSizeChanged);
                    }
                }
            }
            
            
			//Now add the caption host to this Expanded Host.
			_caption.Dock = DockStyle.Top;
            _caption.CloseClick += new EventHandler(Caption_CloseClick);
            _caption.PinClick += new EventHandler(Caption_PinClick);
			_caption.Pinned = false;
            
            // A ZoneHostPanel gets no caption of its own, though the caption is still created and
            // wired so Caption is never null after this constructor.
            if (!(contentZone is ZoneHostPanel))
            {
                this.Controls.Add(_caption);
            }
			
			//Initialize resizeIndicator.
			_resizeIndicator = new ResizeIndicator(contentZone);
            _resizeIndicator.ResizeNow += new ResizeEventHandler(OnResizeIndicatorResizeNow);
            _resizeIndicator.FixResizeDimension += new FixResizeDimensionEventHandler(ResizeIndicatorFixResizeDimension);

			_dockStyle = dockStyle;
			// The resize handle sits on the edge facing away from the docking edge, so dragging it
			// moves the free side; a DockStyle outside these four leaves its Dock unchanged.
			switch(dockStyle)
			{
				case DockStyle.Top:
					_resizeIndicator.Dock = DockStyle.Bottom;
					break;
				case DockStyle.Bottom:
					_resizeIndicator.Dock = DockStyle.Top;
					break;
				case DockStyle.Left:
					_resizeIndicator.Dock = DockStyle.Right;
					break;
				case DockStyle.Right:
					_resizeIndicator.Dock = DockStyle.Left;
					break;
			}

            this.Controls.Add(_resizeIndicator);
                     
            if (contentBounds)
			{				
                // OK...we have to layout a few things that we haven't done above. We need to
                // give space for the resizeIndicator and the caption.
                // Compute the height/width that is needed to accommodate the caption,
                // resizeIndicator along with the content and add that to the rect passed in.
                rect = UpdateRectangleForCaptionAndResizer(rect);				               
			}
			
			this.Bounds = rect;

            _mousePosCheck = new System.Windows.Forms.Timer();
            // Polls every 250 ms; it runs only while the window is visible, see OnVisibleChanged.
            _mousePosCheck.Interval = 250;
            _mousePosCheck.Tick += new System.EventHandler(MonitorMousePosition);
            _mousePosOutsideCount = 0;
            _ignoreActivated = false;
		}
		
		/// <summary>
		/// Gets / Sets Zone
		/// </summary>
		internal Zone Zone
		{
			get { return _zone; }
			set { _zone = value; }
		}


        internal bool IgnoreActivated
        {
            get { return _ignoreActivated; }
            set { _ignoreActivated = value; }
        }

        /// <summary>
        /// Gets the zone contained in this expanded host.
        /// </summary>
        /// <returns>Zone contained in this expanded host.</returns>
        public Zone GetZone()
        {
            return this.Zone;
        }

        /// <summary>
        /// Sets the zone. Should only be called when expanded host contains some content which has been 
        /// moved to another window.
        /// </summary>
        /// <param name="zone">New zone that will be contained by this expanded host.</param>
        public void SetZone(Zone zone)
        {
            this.Zone = zone;
        }

        /// <summary>
        /// Gets the caption hosting this expanded host..
        /// </summary>
		internal CaptionHostForm Caption
		{
			get { return _caption;}
		}

        /// <summary>
        /// Gets the caption hosting this expanded host..
        /// </summary>
        public CaptionHostForm GetCaption()
        {
            return Caption;
        }

        /// <summary>
        /// Gets the resize handle on this expanded host.
        /// </summary>
		internal ResizeIndicator ResizeIndicator
		{
			get { return _resizeIndicator;}
		}

        /// <summary>
        /// Not only refreshes itself, also refreshes any of the child controls.
        /// </summary>
		public override void Refresh()
		{
			if (_caption != null)
			{
				_caption.Refresh();
			}
			
			if (_resizeIndicator != null)
			{
				_resizeIndicator.Refresh();
			}
			
			base.Refresh();
		}

		/// <summary>
		/// Updates the given rect to accommodate the height of the caption and resizeIndicator.
		/// </summary>
		/// <param name="rect">Given Rectangle</param>
		/// <returns>Modified Rectangle</returns>
        internal Rectangle UpdateRectangleForCaptionAndResizer(Rectangle rect)
		{
			Rectangle	newRect		= rect;
			Size		newSize		= Size.Empty;
            
            // Compute the height/width that is needed to accommodate the caption,
			// resizeIndicator along with the content and add that to the rect passed in.
			newSize.Height	+= this.DockPadding.Top			+	this.DockPadding.Bottom;
			newSize.Width	+= this.DockPadding.Left		+	this.DockPadding.Right;
			
			switch(_dockStyle)
			{
				case DockStyle.Top:
					newSize.Height	+= _caption.Height;
					newSize.Height	+= _resizeIndicator.Height;
					break;

				case DockStyle.Bottom:
					newSize.Height	+= _caption.Height;
					newSize.Height	+= _resizeIndicator.Height;
					break;

				// Side edges get no caption height here, even though the caption is docked to the
				// top whenever it is added.
				case DockStyle.Left:
					newSize.Width	+= _resizeIndicator.Width;
					break;

				case DockStyle.Right:
				default:
					newSize.Width	+= _resizeIndicator.Width;
					break;
			}

            // feature #22196 - expandedHost in windowing now respects the minimumSize of the content, if specified
            if (newRect.Width < this.MinimumSize.Width)
            {
                // Only the shortfall is added: a 150 wide rect with a 200 minimum gets 50 more, on
                // top of the caption and resizer space.
                newSize.Width += (MinimumSize.Width - newRect.Width);
            }

            if (newRect.Height < this.MinimumSize.Height)
            {
                newSize.Height += (MinimumSize.Height - newRect.Height);
            }

            newRect.Width		+= newSize.Width;
            newRect.Height		+= newSize.Height;

			// if the DockStyle is bottom or right, then the location changes since the size changes
			if ( DockStyle.Bottom == _dockStyle )
			{
				// The window grows by newSize, so for a bottom edge its top moves up by the same
				// amount to keep the bottom edge fixed; e.g. growing by 40 moves Y from 500 to
				// 460.
				newRect.Offset(0, -(newSize.Height));
			}
			else if ( DockStyle.Right == _dockStyle )
			{
				// For a right edge the left side moves by the added width so the right edge stays
				// where it was.
				newRect.Offset(-(newSize.Width), 0);
			}

			return newRect;
		}
		
		/// <summary>
		/// Returns if the Mouse is within this Rectangle.
		/// </summary>
		/// <returns>Returns true if mouse is within</returns>
		internal bool IsMouseWithin()
		{
			return IsMouseWithin(false, 0);
		}

		/// <summary>
		/// Returns true if the mouse in within this AutoHideExpandedHost, optionally will inflate the box if specified
		/// by the given amount.
		/// </summary>
		/// <param name="inflate">Whether to inflate the bounding rect int all directions or not</param>
		/// <param name="howMuch">how much to inflate by, 0 for no inflate</param>
		/// <returns>Returns true if mouse is within, takes into account inflation</returns>
		internal bool IsMouseWithin(bool inflate, int howMuch)
		{
			bool isMouseWithIn = false;
			Rectangle expandedHostRect = this.ClientRectangle;
			
			if (inflate)
			{				
				// inflate the box 
				expandedHostRect.Inflate(howMuch, howMuch);
			}

			Point pt = PointToClient(Control.MousePosition);			
			if (expandedHostRect.Contains(pt))
			{
				isMouseWithIn = true;
			}

			return isMouseWithIn;
		}

		/// <summary>
		/// This function checks the mouse position for "this.Visible", using this Rectangle.
		/// As soon as mouse goes out of the bounding rect, this function is called and process follows.
		/// </summary>
		private void MonitorMousePosition(object sender, EventArgs e)
		{
            // Taken before the checks because it is only used after Collapse, to move focus away
            // from the panel.
            ZonePanel panel = _zone as ZonePanel;

			// First pass: if the flag is clear but the mouse is inside the 3 pixel margin or on
			// the hot tab, the flag is set so the next pass can count misses.
			if (this.Visible && !_zone.MouseEntered) // we know that we were created due to a mouse entry into the autohide zone, so no need to check for that
			{
				// inflate the box to make it seem like mouse is still inside
				// also check if the mouse position is inside the auto hide tab at the edge
				if (IsMouseWithin(true, 3) || (_zone.ExpandTab != null && _zone.ExpandTab.Hot))
				{
					// we're still in....
					_zone.MouseEntered = true;
					_mousePosOutsideCount = 0;
				}
			}

			// Misses are counted only while the flag is set and the user is not dragging the
			// resize handle, so a drag never collapses the window.
			if (this.Visible && !(_resizeIndicator.Sizing) && _zone.MouseEntered)
			{
				// only when the mouse actually went outside the bounding, we remove it.
				// feature #24132 - remove delayed hide and also ignore mouse position if the user is sizing

				// inflate the box to make it seem like mouse is still inside
				// also check if the mouse position is inside the auto hide tab at the edge
				if (IsMouseWithin(true, 3) || (_zone.ExpandTab != null && _zone.ExpandTab.Hot))
				{
					// we're still in....
					_mousePosOutsideCount = 0;
				}
				else
				{
					_mousePosOutsideCount++;
				}
			}

			// optimization: checking every 2 tries to make sure we're really outside
			if (_mousePosOutsideCount == 2)
			{
				// reset the tracking state
				_zone.MouseEntered = false;
				_mousePosOutsideCount = 0;
                
                // The flag and the count are reset even when collapsing is not allowed, so
                // counting starts over.
                if(_zone.IsAllowedToCollapse())
                {
                    _zone.Collapse();

                    if(panel != null)
                    {
                        panel.RemoveFocus();
                    }
                }
			}
		}

        /// <summary>
        /// If we are ignoring this activiating this expanded host, then just ignore. Otherwise, we need to change the 
        /// look of the caption to reflect an active state
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            // Skips changing the caption look and the panel's active state, but the base handler
            // still runs so Activated is raised.
            if (_ignoreActivated)
            {
                base.OnActivated(e);
                return;
            }

            // we need to change the look of the caption to reflect an active state
            _caption.BackColor = SystemColors.ActiveCaption;

            ZonePanel panel = _zone as ZonePanel;

            if (panel != null)
                panel.SetActiveStatus(true);

            _caption.Invalidate();

            base.OnActivated(e);
        }

		/// <summary>
		/// Overridden from Form.
		/// We remove this guy when he de-activates.
		/// But only if the zone is allowed to collapse and the mouse is not over it or its tab.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
            ZonePanel panel = _zone as ZonePanel;

			// Keeps the window open while the mouse is over it or its edge tab, even though focus
			// has left.
			if (!IsMouseWithin() && _zone != null)
            { 
                if (_zone.Visible && _zone.IsAllowedToCollapse())
                {
                    if (!(_zone.ExpandTab != null && _zone.ExpandTab.Hot))
                    {
                        _zone.MouseEntered = false;

                        if (panel != null)
                            panel.SetActiveStatus(false);

                        // The panel is made inactive before the zone collapses.
                        _zone.Collapse(false);
                    }
                }
            }

            base.OnDeactivate(e);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (_mousePosCheck != null)
                {
                    // The handler is removed and the timer stopped before the fields are cleared,
                    // so a queued tick cannot reach a released zone.
                    _mousePosCheck.Tick -=new System.EventHandler(MonitorMousePosition);
                    _mousePosCheck.Stop();
                    _mousePosCheck = null;
                    _mousePosOutsideCount = 0;
                }

				if (components != null) 
				{
					components.Dispose();
                }

                if (_caption != null)
                {
                    _caption.Dispose();
                    _caption = null;
                }

                if (_resizeIndicator != null)
                {
                    // The handlers are removed only after Dispose, so every field is cleared here
                    // in the same pass.
                    _resizeIndicator.Dispose();                
                    _resizeIndicator.ResizeNow -= new ResizeEventHandler(OnResizeIndicatorResizeNow);
                    _resizeIndicator.FixResizeDimension -= new FixResizeDimensionEventHandler(ResizeIndicatorFixResizeDimension);
                    _resizeIndicator = null;
                }

                if (_zone != null)
                {
                    // feature #22196 - expandedHost in windowing now respects the minimumSize of the content, if specified
                    if (_zone is ZoneContent)
                    {
                        ZoneContent zoneContent = _zone as ZoneContent;

                        if (zoneContent.WindowContent != null)
                        {
                            WindowContent window = zoneContent.WindowContent;
                            // Matches the subscription made in the constructor, so the content's
                            // window no longer refers to this host.
                            window.MinimumSizeChanged -= new EventHandler(WindowContentMinimumSizeChanged);
                        }
                    }

                    _zone.TextChanged -= new System.EventHandler(ZoneTextChanged);
                    _zone = null;
                }
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(168, 246);
			this.ControlBox = false;
			this.DockPadding.All = 0;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoHideExpandedHost";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.AllowTransparency = true;
			this.Opacity = 1.0;
		}
		#endregion
		
		/// <summary>
		/// Returns / sets a value, indicating whether this expanded window is for intermittent popup or seen
		/// for a longer duration like a sliding window.
		/// </summary>
		internal bool Popup
		{
			get
			{
				return _popup;
			}
			set
			{
				_popup = value;
				// A popup shows no caption or resize handle and gets a 1 pixel dark frame made by
				// padding over the darker back color; the other branch restores both.
				if (value)
				{
					if (Caption != null)
					{
						Caption.Visible = false;
					}
					ResizeIndicator.Visible = false;
					this.DockPadding.All = 1;
					this.BackColor = SystemColors.ControlDarkDark;
				}
				else
				{
					if (Caption != null)
					{
						Caption.Visible = true;
					}
					ResizeIndicator.Visible = true;
					this.DockPadding.All = 0;
					this.BackColor = SystemColors.Control;
				}
			}
		}

        /// <summary>
        /// Event Handler for clicking on the Close button in the Caption.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs associated with the click event on the close button in the caption.</param>
        private void Caption_CloseClick(object sender, EventArgs e)
        {
            _zone.CloseZone();
        }

        /// <summary>
        /// Event Handler for clicking on the pin in the caption. The DockZone gets to decide the appropriate
        /// actions to be taken.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs associated with the click event on the pin in the caption.</param>
        private void Caption_PinClick(object sender, EventArgs e)
        {
            ZoneContent zoneContent = _zone as ZoneContent;

            // For a zone inside a tabbed ZoneHostPanel the whole group is pinned, then this zone
            // is reselected so it stays shown.
            if (zoneContent != null && zoneContent.DockedOwner is ZoneHostPanel && zoneContent.DockedOwner.HostType == ZoneHostType.Tabbed)
            {
                // feature #27586: Autohiding a tabbed host of floating zones should pin the entire tab group. 
                // Unpin the host and then ensure that the zone is still visible
                zoneContent.DockedOwner.Pin();
                zoneContent.DockedOwner.DisplaySelectedZone(zoneContent);
            }
            else
                _zone.Pin();

            // After pinning, focus and the active look go back to the content.
            if (zoneContent != null)
            {
                zoneContent.SetActiveStatus(true);
                zoneContent.SetFocus();
            }
        }

        private void ZoneTextChanged(object sender, EventArgs e)
        {
            if (_caption != null)
            {
                _caption.Text = _zone.Text;
                _caption.Invalidate();
            }
        }

        /// <summary>
        /// Prevents an AutoHideExpandedHost with visible content from being closed by user interaction. We manually
        /// dispose of this window when the zone is closed
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Only acts if no earlier handler cancelled; a host with visible content is kept, and
            // this window is disposed when the zone closes.
            if (!e.Cancel)
            {
                if (_zone is ZoneHost)
                {
                    if ((_zone as ZoneHost).HasVisibleContent)
                        e.Cancel = true;
                }
            }
        }


        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                if (_mousePosCheck != null)
                {
                    _mousePosCheck.Start();
                    _mousePosOutsideCount = 0;
                }

                // we need to change the look of the caption to reflect an active state
                _caption.BackColor = SystemColors.ActiveCaption;
                _caption.Invalidate();
            }
            else
            {
                // Clearing the flag on hide means the next showing starts tracking from the first
                // pass of MonitorMousePosition.
                _zone.MouseEntered = false;

                if (_mousePosCheck != null)
                    _mousePosCheck.Stop();
            }
        }

        protected virtual void OnResizeIndicatorResizeNow(object sender, ResizeEventArgs e)
        {
            Rectangle rect = this.Bounds;
            if (e.ResizeDimension == ResizeDimension.ResizeHeight)
            {
                rect.Height = e.NewDimension;
                // For a bottom edge the top moves by the height change so the bottom edge stays
                // put; e.g. 300 to 350 moves Y up by 50.
                if (DockStyle.Bottom == _dockStyle)
                {
                    // top changes as height changes
                    rect.Offset(0, this.Bounds.Height - rect.Height);
                }
            }
            else
            {
                rect.Width = e.NewDimension;
                if (DockStyle.Right == _dockStyle)
                {
                    // left changes as width changes
                    Rectangle oldRect = this.Bounds;
                    rect.Offset(oldRect.Width - rect.Width, 0);
                }
            }

            this.Bounds = rect;

            // also make sure we save our state...
            _zone.ExpandSize = ClientRectangle.Size;
        }

        private void ResizeIndicatorFixResizeDimension(object sender, FixResizeDimensionEventArgs e)
        {
            if (e.ResizeDimension == ResizeDimension.ResizeHeight)
            {
                Size min = this.MinimumSize;
                // Clamps the requested size up to the minimum before the resize is applied; only
                // the dimension being dragged is checked.
                if(min.Height > e.NewDimension)
                {
                    // Do not size below the minimum height
                    e.NewDimension = this.MinimumSize.Height;
                }
            }

            if (e.ResizeDimension == ResizeDimension.ResizeWidth)
            {
                Size min = this.MinimumSize;
                if (min.Width > e.NewDimension)
                {
                    // Do not size below the minimum width
                    e.NewDimension = this.MinimumSize.Width;
                }
            }
        }

        private void WindowContentMinimumSizeChanged(object sender, EventArgs e)
        {
            WindowContent window = sender as WindowContent;
            if (window != null)
            {
                bool adjustSize = false;
                Rectangle rect = this.Bounds;
                
                // The window grows only when it is smaller than the new minimum; the minimum
                // itself is always updated below, even if no growth was needed.
                if (rect.Width < window.MinimumSize.Width)
                {
                    rect.Width = window.MinimumSize.Width;
                    if (DockStyle.Right == _dockStyle)
                    {
                        // left changes as width changes
                        Rectangle oldRect = this.Bounds;
                        // For a right edge the left side moves so the right edge stays fixed as
                        // the window widens.
                        rect.Offset(oldRect.Width - rect.Width, 0);
                    }
                    adjustSize = true;
                }

                if (rect.Height < window.MinimumSize.Height)
                {
                    rect.Height = window.MinimumSize.Height;
                    if (DockStyle.Bottom == _dockStyle)
                    {
                        // top changes as height changes
                        rect.Offset(0, this.Bounds.Height - rect.Height);
                    }
                    adjustSize = true;
                }
                if (adjustSize)
                {
                    this.Bounds = rect;
                    _zone.ExpandSize = ClientRectangle.Size;
                }

                // Set after Bounds so the bounds change is not clamped against the old minimum
                // first.
                this.MinimumSize = window.MinimumSize;
            }
        }
    }
}
