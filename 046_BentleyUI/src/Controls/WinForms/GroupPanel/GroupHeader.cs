using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.UI.Drawing;

namespace Bentley.UI.Controls.WinForms.GroupPanel
{
    /// <summary>
    /// Represents a WinForms control that can be used as an expanding/collapsing group header.
    /// </summary>
    public class GroupHeader : Panel
    {
        #region GroupHeader.

        #region Construction and Disposal.

        /// <summary>
        /// Creates a new GroupHeader with the specified title and icon.
        /// </summary>
        /// <param name="parentGroupPanel">The parent GroupPanel that will contain this header.</param>
        /// <param name="title">The title to display in this header.</param>
        /// <param name="icon">The icon to display in this header.</param>
        public GroupHeader(GroupPanel parentGroupPanel, string title, Bitmap icon)
        {
            // set the styles that control rendering and look
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Not selectable, so the header never takes keyboard focus. Interaction is by mouse
            // only.
            this.SetStyle(ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, false);
            UpdateStyles();

            // create the instance.
            m_parentGroupPanel = parentGroupPanel;
            m_title = title;
            m_icon = icon;
            m_disabledIcon = null;
            m_doubleClickFilteringEnabled = false;
            m_doubleClickFirstClickEvent = null;
            m_isMouseOver = false;
            m_isMouseDown = false;
            m_headerHotTrackingOverride = null;
            m_openIndicatorHotTrackingOverride = null;
            m_shouldDrawOpenIndicatorOverride = null;
            this.Text = @"GroupHeader";

            // create sub-controls.
            m_doubleClickTimer = new Timer();
            m_doubleClickTimer.Interval = DOUBLE_CLICK_TIMEOUT;
            m_doubleClickTimer.Tick += new EventHandler(DoubleClickTimer_Tick);
            m_toolTip = new ToolTip();
            // ShowAlways makes the tooltip appear even when the form is not active.
            m_toolTip.ShowAlways = true;
        }

        /// <summary>
        /// Clean up all resources, and clean up an unmanaged resources.
        /// </summary>
        protected override void Dispose(bool alsoDisposeManagedResources)
        {
            if (alsoDisposeManagedResources)
            {
                if (null != m_icon)
                    m_icon.Dispose();

                if (null != m_doubleClickTimer)
                    m_doubleClickTimer.Dispose();

                if (null != m_toolTip)
                    m_toolTip.Dispose();
            }

            base.Dispose(alsoDisposeManagedResources);
        }

        /// <summary>
        /// Called to invoke OnParentChanged.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The parent panel is re-read whenever the parent changes, so it follows re-parenting
            // and becomes null when the header is detached or hosted by a non-GroupPanel. Renderer
            // and DisplayState then throw.
            this.m_parentGroupPanel = this.Parent as GroupPanel;
        }

        /// <summary>
        /// Called to invoke CreateControlsInstance.
        /// </summary>
        /// <returns>The new instance of the Control Collection.</returns>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            // This collection rejects Add, so the header can never host child controls. All of its
            // content is painted by the renderer.
            return new GroupHeaderControlCollection(this);
        }

        #endregion // Construction and Disposal.

        #region Properties

        /// <summary>
        /// Gets the parent group panel.
        /// </summary>
        public GroupPanel ParentGroupPanel
        {
            get
            {
                return this.m_parentGroupPanel;
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public virtual string Title
        {
            get
            {
                return this.m_title;
            }
            set
            {
                // An unchanged title skips the synchronous repaint.
                if (value == this.m_title)
                    return;

                m_title = value;
                this.Invalidate();
                // Update paints immediately instead of waiting for the message queue, so the new
                // title shows at once.
                this.Update();
            }
        }

        /// <summary>
        /// Gets or sets the optional tooltip.
        /// </summary>
        public virtual string ToolTip
        {
            get
            {
                return this.m_toolTipString;
            }
            set
            {
                this.m_toolTipString = value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the tooltip should be shown
        /// </summary>
        /// <remarks>
        /// NOTE: This does not affect whether or not the Title tooltip should be shown.
        /// </remarks>
        public bool ShowToolTip
        {
            get
            {
                return this.m_showToolTip;
            }
            set
            {
                this.m_showToolTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public virtual Bitmap Icon
        {
            get
            {
                return this.m_icon;
            }
            set
            {
                // Reference equality is used here, so setting the same bitmap instance does
                // nothing. Setting a different instance with the same image still clones it and
                // repaints.
                if (value == m_icon) // also works for the case when both are null.
                    return;

                if (null != m_icon)
                    m_icon.Dispose();

                // The cached disabled icon was derived from the old icon, so it is dropped here
                // and regenerated on the next read of DisabledIcon.
                if (null != m_disabledIcon)
                {
                    m_disabledIcon.Dispose();
                    m_disabledIcon = null;
                }

                // The header keeps its own clone of the icon and disposes it when the icon is
                // replaced or in Dispose. A caller may dispose the bitmap it passed in right after
                // setting it.
                if (null == value)
                    m_icon = null;
                else
                {
                    // save our own copy of this icon - we don't want the caller to dispose of it without it being cloned and saved elsewhere.
                    m_icon = (value.Clone() as Bitmap);
                }

                this.Invalidate();
                this.Update();
            }
        }

        /// <summary>
        /// Gets the disabled icon.
        /// </summary>
        public virtual Bitmap DisabledIcon
        {
            get
            {
                // check if we need to generate an automatic disabled icon based on the normal icon.
                if (null == this.m_disabledIcon)
                    this.m_disabledIcon = DrawingUtilities.GenerateDisabledBitmap(this.m_icon, this.BackColor);

                return this.m_disabledIcon;
            }
        }

        /// <summary>
        /// Gets or sets whether or not double click filtering is enabled.
        /// </summary>
        public virtual bool DoubleClickFilteringEnabled
        {
            get
            {
                return this.m_doubleClickFilteringEnabled;
            }
            set
            {
                // Turning filtering off stops a pending timer, so a first click that is waiting is
                // discarded and never raised. Turning it on has no effect until the next click.
                lock (m_doubleClickTimer)
                {
                    if (value == this.m_doubleClickFilteringEnabled)
                        return;

                    this.m_doubleClickFilteringEnabled = value;
                    if (false == value && this.m_doubleClickTimer.Enabled)
                        this.m_doubleClickTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Gets whether the mouse is currently over this control or not.  WinForms does not give us something like this normally.
        /// </summary>
        public virtual bool IsMouseOver
        {
            get
            {
                return this.m_isMouseOver;
            }
        }

        /// <summary>
        /// Gets whether the left mouse button is currently down over this instance or not.
        /// </summary>
        public virtual bool IsMouseDown
        {
            get
            {
                return this.m_isMouseDown;
            }
        }        

        /// <summary>
        /// Gets whether or not mouse hot-tracking should be activated for this header (s.t. getting hot will initiate an Auto-Open).
        /// </summary>
        public virtual bool HeaderHotTracking
        {
            get
            {
                if (null == this.m_headerHotTrackingOverride)
                    return (GroupAutoOpenOptions.Always == this.ParentGroupPanel.AutoOpenOptions);
                else
                    return (bool)this.m_headerHotTrackingOverride;
            }
        }

        /// <summary>
        /// Gets or sets whether or not hot tracking is enabled.  Pass null to return to default behavior, (based on our parent GroupPanel).
        /// </summary>
        public virtual bool? HeaderHotTrackingOverride
        {
            get
            {
                return this.m_headerHotTrackingOverride;
            }
            set
            {
                this.m_headerHotTrackingOverride = value;
            }
        }

        /// <summary>
        /// Gets whether or not mouse hot-tracking should be activated for the open indicator (s.t. getting hot will initiate an Auto-Open).
        /// </summary>
        public virtual bool OpenIndicatorHotTracking
        {
            get
            {
                if (null == this.m_openIndicatorHotTrackingOverride)
                    return (GroupAutoOpenOptions.Never != this.ParentGroupPanel.AutoOpenOptions);
                else
                    return (bool)this.m_openIndicatorHotTrackingOverride;
            }
        }

        /// <summary>
        /// Gets or sets whether or not Open Indicator hot tracking is enabled.  Pass null to return to default behavior, (based on our parent GroupPanel).
        /// </summary>
        public virtual bool? OpenIndicatorHotTrackingOverride
        {
            get
            {
                return this.m_openIndicatorHotTrackingOverride;
            }
            set
            {
                this.m_openIndicatorHotTrackingOverride = value;
            }
        }

        /// <summary>
        /// Gets whether or not the Open Indicator should be drawn.
        /// </summary>
        public virtual bool ShouldDrawOpenIndicator
        {
            get
            {
                if (null == this.m_shouldDrawOpenIndicatorOverride)
                    return (GroupAutoOpenOptions.Never != this.ParentGroupPanel.AutoOpenOptions);
                else
                    return (bool)this.m_shouldDrawOpenIndicatorOverride;
            }
        }

        /// <summary>
        /// Gets or sets whether or not shouldDrawOpenIndicator is enabled.  Pass null to return to default behavior, (based on our parent GroupPanel).
        /// </summary>
        public virtual bool? ShouldDrawOpenIndicatorOverride
        {
            get
            {
                return this.m_shouldDrawOpenIndicatorOverride;
            }
            set
            {
                this.m_shouldDrawOpenIndicatorOverride = value;
            }
        }

        /// <summary>
        /// Gets the current renderer.
        /// </summary>
        public IGroupPanelRenderer Renderer
        {
            get
            {
                if (null == this.m_parentGroupPanel)
                    throw new InvalidOperationException(@"Cannot get Renderer when ParentGroupPanel is null.");

                return this.m_parentGroupPanel.Renderer;
            }
        }

        /// <summary>
        /// Gets the current display state.
        /// </summary>
        public GroupDisplayState DisplayState
        {
            get
            {
                if (null == this.m_parentGroupPanel)
                    throw new InvalidOperationException(@"Cannot get DisplayState when ParentGroupPanel is null.");

                return this.m_parentGroupPanel.DisplayState;
            }
        }

        /// <summary>
        /// Gets the text to display in the tooltip.
        /// </summary>
        protected virtual string ToolTipText
        {
            get
            {
                // In OpenNoHeader the header is not shown, so no tooltip is offered and the
                // renderer hit tests below are skipped.
                if (GroupDisplayState.OpenNoHeader == this.DisplayState)
                {
                    // there's no header at all in this case.
                    return null;
                }
                else if (this.Renderer.IsMouseOverHeaderOpenIndicator(this))
                {
                    switch (this.DisplayState)
                    {
                        case GroupDisplayState.Open:
                            return global::Bentley.UI.Properties.Resources.TOOLTIP_CollapseGroup;
                        case GroupDisplayState.Closed:
                            return global::Bentley.UI.Properties.Resources.TOOLTIP_ExpandGroup;
                        default:
                            // Any display state other than Open or Closed while the pointer is
                            // over the indicator throws, so new states must be handled here.
                            throw new InvalidOperationException("Could not determine open indicator tooltip text based on GroupDisplayState.");
                    }
                }
                else if (this.Renderer.IsMouseOverHeaderTitleText(this))
                {
                    // A clipped title takes precedence over the custom tooltip. The custom text is
                    // shown only over a title that fits and only when ShowToolTip is true.
                    if (this.Renderer.DoesHeaderTextOverflow(this))
                    {
                        // there's a tooltip for the title text only if the title has been clipped from displaying.
                        return this.Title;
                    }
                    else if(this.m_showToolTip)
                    {
                        return this.m_toolTipString;
                    }
                }

                // otherwise, return no tooltip text.
                return null;
            }
        }

        /// <summary>
        /// Override Control.MinimumSize - the size is computed by the renderer; setting it is ignored.
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                // The renderer decides the minimum size and assigned values are discarded, so
                // layout cannot shrink the header below what it draws.
                return this.Renderer.ComputeMinimumHeaderSize(this);
            }
            set
            {
                // ignore this.
            }
        }

        /// <summary>
        /// Override Control.MaximumSize - we only care about the height, not the width, s.t. we implement this by setting the Width to 0 forcefully.
        /// </summary>
        public override Size MaximumSize
        {
            get
            {
                // In WinForms a zero dimension in MaximumSize means no limit, so the width is
                // unbounded and only the height is capped at the renderer's preferred height.
                return new Size(0, this.Renderer.ComputePreferredHeaderHeight(this));
            }
            set
            {
                // ignore this.
            }
        }

        #endregion // Properties.

        #region Events.

        /// <summary>
        /// Occurs when a click occurs in this group header.
        /// </summary>
        public event HeaderClickDelegate GroupHeaderClick;

        /// <summary>
        /// Called to raise GroupHeaderClick event.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected virtual void OnGroupHeaderClick(HeaderClickEventArgs args)
        {
            // The null check and the call read the field twice, so the event is raised only if a
            // handler is attached at the time of the check.
            if (null != GroupHeaderClick)
                GroupHeaderClick(this, args);
        }

        #endregion // Events.

        #region Event Handlers.

        /// <summary>
        /// Called when the mouse enters the client area of this control.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnMouseEnter(EventArgs args)
        {
            this.m_isMouseOver = true;
            base.OnMouseEnter(args);
            // Update forces the hover look to paint synchronously before any further mouse
            // processing.
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// Called when the mouse leaves the client area of this control.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnMouseLeave(EventArgs args)
        {
            this.m_isMouseOver = false;
            base.OnMouseLeave(args);
            this.Invalidate();
            this.Update();

            // always remove the tooltip.
            this.m_toolTip.RemoveAll();
        }

        /// <summary>
        /// Called on mouse down.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnMouseDown(MouseEventArgs args)
        {
            this.m_isMouseDown = true;
            base.OnMouseDown(args);
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// Called on mouse up.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs args)
        {
            base.OnMouseUp(args);
            this.Invalidate();
            this.Update();

            // A mouse up with no matching mouse down over this header, such as a drag that started
            // elsewhere, is ignored. The repaint above still runs so the pressed look clears.
            if (false == this.IsMouseDown)
                return;
            
            // The pressed state is cleared before the hover check, so releasing outside the header
            // cancels the click and still resets the state.
            this.m_isMouseDown = false;
            if (false == this.IsMouseOver)
                return;

            // check whether we're actually over something clickable or not first; we don't want dead space to count as fake clicks.
            if (GroupDisplayState.OpenNoHeader == this.DisplayState || false == this.Renderer.IsMouseOverActivePartOfHeader(this))
                return;

            // always filter mouse up events properly, though - otherwise mouse up events can be spurious.
            int clickCount = 1;
            // The WinForms Timer raises Tick on the UI thread, the same thread as mouse events, so
            // this lock and the one in the tick handler guard against re-entry on that thread
            // rather than parallel access. The first-click state and the timer state must change
            // together inside it.
            lock (this.m_doubleClickTimer)
            {
                if (this.DoubleClickFilteringEnabled)
                {
                    if (this.m_doubleClickTimer.Enabled)
                    {
                        // second click.  if the second click is close enough in terms of location and time...
                        if (Math.Abs(args.Location.X - this.m_doubleClickFirstClickEvent.Location.X) <= SystemInformation.DoubleClickSize.Width)
                        {
                            if (Math.Abs(args.Location.Y - this.m_doubleClickFirstClickEvent.Location.Y) <= SystemInformation.DoubleClickSize.Height)
                            {
                                // generate the double-click event.
                                this.m_doubleClickTimer.Stop();

                                // The timer is stopped and the stored first click is never
                                // delivered, so a double click raises exactly one event, with a
                                // count of 2, and no separate single-click event.
                                clickCount = 2;
                            }
                            else
                            {
                                // we're too far away spatially vertically.  this is a separate click and a possible new one.
                                HeaderClickEventArgs headerClickEventArgs = new HeaderClickEventArgs(args);
                                headerClickEventArgs.ClickTarget = (this.Renderer.IsMouseOverHeaderOpenIndicator(this) ? HeaderClickTarget.OpenIndicator : HeaderClickTarget.HeaderNonOpenIndicator);
                                this.m_doubleClickFirstClickEvent = headerClickEventArgs;
                                this.m_doubleClickTimer.Stop();
                                // Calling Stop before Start restarts the interval from now. Start
                                // alone on a running timer would keep the old deadline and fire
                                // too early for this new click.
                                this.m_doubleClickTimer.Start();
                                return;
                            }
                        }
                        else
                        {
                            // we're too far away spatially horizontally.  this is a separate click and a possible new one.
                            HeaderClickEventArgs headerClickEventArgs = new HeaderClickEventArgs(args);
                            headerClickEventArgs.ClickTarget = (this.Renderer.IsMouseOverHeaderOpenIndicator(this) ? HeaderClickTarget.OpenIndicator : HeaderClickTarget.HeaderNonOpenIndicator);
                            this.m_doubleClickFirstClickEvent = headerClickEventArgs;
                            this.m_doubleClickTimer.Stop();
                            this.m_doubleClickTimer.Start();
                            return;
                        }
                    }
                    else
                    {
                        // this is the first click.
                        HeaderClickEventArgs headerClickEventArgs = new HeaderClickEventArgs(args);
                        headerClickEventArgs.ClickTarget = (this.Renderer.IsMouseOverHeaderOpenIndicator(this) ? HeaderClickTarget.OpenIndicator : HeaderClickTarget.HeaderNonOpenIndicator);
                        this.m_doubleClickFirstClickEvent = headerClickEventArgs;
                        this.m_doubleClickTimer.Start();
                        return;
                    }
                }
            }

            // otherwise, if we got this far, just fire the event.
            HeaderClickEventArgs finalHeaderClickEventArgs = new HeaderClickEventArgs(args, clickCount);
            finalHeaderClickEventArgs.ClickTarget = (this.Renderer.IsMouseOverHeaderOpenIndicator(this) ? HeaderClickTarget.OpenIndicator : HeaderClickTarget.HeaderNonOpenIndicator);
            this.OnGroupHeaderClick(finalHeaderClickEventArgs);
        }

        /// <summary>
        /// Called when the mouse moves.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected override void OnMouseMove(MouseEventArgs args)
        {
            base.OnMouseMove(args);
            this.Invalidate();
            this.Update();

            // The tooltip text depends on which part of the header is under the pointer, so it is
            // recomputed on every move.
            ConfigureToolTip();
        }

        /// <summary>
        /// Called when the background for this header is to be painted.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnPaintBackground(PaintEventArgs args)
        {
            base.OnPaintBackground(args);

            // only paint header when the state is fully open or closed.
            if (GroupDisplayState.Open == this.DisplayState || GroupDisplayState.Closed == this.DisplayState)
                this.Renderer.PaintHeaderBackground(this, args);
        }

        /// <summary>
        /// Called when the foreground of the header is to be painted.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);

            // only paint header when the state is fully open or closed.
            if (GroupDisplayState.Open == this.DisplayState || GroupDisplayState.Closed == this.DisplayState)
                this.Renderer.PaintHeaderForeground(this, args);
        }

        /// <summary>
        /// Called to configure the tool tips for this header.
        /// </summary>
        protected virtual void ConfigureToolTip()
        {
            string currentToolTipText = ToolTipText;
            // SetToolTip is called only when the text changes, because resetting it on every move
            // would restart the tooltip's show delay and make it flicker.
            if (this.m_toolTip.GetToolTip(this) != currentToolTipText)
                this.m_toolTip.SetToolTip(this, currentToolTipText);
        }

        /// <summary>
        /// Called when the double-click timer ticks.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Event arguments.</param>
        protected virtual void DoubleClickTimer_Tick(object sender, EventArgs args)
        {
            lock (this.m_doubleClickTimer)
            {
                this.m_doubleClickTimer.Stop();
                // The timer expired with no second click in range, so the stored first click is
                // raised as a single click. Stopping first keeps the tick from repeating.
                this.OnGroupHeaderClick(this.m_doubleClickFirstClickEvent);

                // don't hold on to the event arguments longer than necessary.
                this.m_doubleClickFirstClickEvent = null;
            }
        }

        #endregion // Event Handlers.

        #region Private Variables.

            private GroupPanel m_parentGroupPanel;
            private string m_title;
            private Bitmap m_icon;
            private Bitmap m_disabledIcon;
            private bool m_doubleClickFilteringEnabled;
            private ToolTip m_toolTip;
            private bool m_isMouseOver;
            private bool m_isMouseDown;
            private bool? m_headerHotTrackingOverride;
            private bool? m_openIndicatorHotTrackingOverride;
            private bool? m_shouldDrawOpenIndicatorOverride;
            private string m_toolTipString;
            private bool m_showToolTip;

        #endregion // Private Variables.

        #region Protected Variables.

            /// <summary>
            /// Specifies the amount of time in milliseconds before a valid double click expires.
            /// </summary>
            protected readonly int DOUBLE_CLICK_TIMEOUT = SystemInformation.DoubleClickTime / 2;

            /// <summary>
            /// Used for double click filtering.
            /// </summary>
            protected Timer m_doubleClickTimer;

            /// <summary>
            /// Used for storing the event arguments from the initial click of the double click.
            /// </summary>
            protected HeaderClickEventArgs m_doubleClickFirstClickEvent;

        #endregion // Protected Variables.

        #region Control Collections.

        /// <summary>
        /// Represents a collection of controls that can be added to this control's controls as children.
        /// </summary>
        protected class GroupHeaderControlCollection : Control.ControlCollection
        {
            /// <summary>
            /// Creates a new GroupHeaderControlCollection with the given owner control.
            /// </summary>
            /// <param name="owner">The owner control.</param>
            public GroupHeaderControlCollection(Control owner)
                : base(owner)
            {
            }

            /// <summary>
            /// Throws an InvalidOperationException.
            /// </summary>
            /// <param name="value">The control value.</param>
            public override void Add(Control value)
            {
                throw new InvalidOperationException("Cannot add controls to this control collection.");
            }
        }

        #endregion // Control Collections.
    }

    #region Event Argument and Delegate Classes.

        /// <summary>
        /// Represents class storing information for the GroupDisplayStateChanged event.
        /// </summary>
        public class GroupDisplayStateChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Gets or sets the old display state.
            /// </summary>
            public virtual GroupDisplayState OldDisplayState
            {
                get
                {
                    return m_oldDisplayState;
                }
                set
                {
                    m_oldDisplayState = value;
                }
            }

            /// <summary>
            /// Gets or sets the new display state.
            /// </summary>
            public virtual GroupDisplayState NewDisplayState
            {
                get
                {
                    return m_newDisplayState;
                }
                set
                {
                    m_newDisplayState = value;
                }
            }

            /// <summary>
            /// Gets or sets the reason for the display state change.
            /// </summary>
            public virtual GroupDisplayStateChangeReason Reason
            {
                get
                {
                    return m_reason;
                }
                set
                {
                    m_reason = value;
                }
            }

            /// <summary>
            /// Creates a new instance of GroupDisplayStateChangedEventArgs.
            /// </summary>
            /// <param name="oldDisplayState">The old display state.</param>
            /// <param name="newDisplayState">The new display state.</param>
            /// <param name="reason">The reason for the state change.</param>
            public GroupDisplayStateChangedEventArgs(GroupDisplayState oldDisplayState, GroupDisplayState newDisplayState, GroupDisplayStateChangeReason reason)
            {
                m_oldDisplayState   = oldDisplayState;
                m_newDisplayState   = newDisplayState;
                m_reason            = reason;
            }

            #region Private Variables.

            private GroupDisplayState m_oldDisplayState;
            private GroupDisplayState m_newDisplayState;
            private GroupDisplayStateChangeReason m_reason;

            #endregion // Private Variables.
        }

        /// <summary>
        /// Represents class storing information for the GroupDisplayStateChanging event.
        /// </summary>
        public class GroupDisplayStateChangingEventArgs : GroupDisplayStateChangedEventArgs
        {
            /// <summary>
            /// Gets or sets whether or not the state change is to be cancelled.
            /// </summary>
            public virtual bool Cancel
            {
                get
                {
                    return m_cancel;
                }
                set
                {
                    m_cancel = value;
                }
            }
            
            /// <summary>
            /// Creates a new instance of GroupDisplayStateChangingEventArgs.
            /// </summary>
            /// <param name="oldDisplayState">The old display state.</param>
            /// <param name="newDisplayState">The new display state.</param>
            /// <param name="reason">The reason for the state change.</param>
            public GroupDisplayStateChangingEventArgs(GroupDisplayState oldDisplayState, GroupDisplayState newDisplayState, GroupDisplayStateChangeReason reason)
                : base(oldDisplayState, newDisplayState, reason)
            {
                // A changing event is not cancelled unless a handler sets Cancel to true.
                m_cancel = false;
            }

            #region Private Variables.

            private bool m_cancel;

            #endregion // Private Variables.
        }

    #endregion // Event Argument and Delegate Classes.

    #endregion // GroupHeader.
}
