/*
 * Wraps one piece of window content in a dockable zone and moves it between docked, floating and
 * auto-hide hosts. The constructor builds an optional caption and puts the content in a bordered
 * fill panel. It then resolves up to three owner hosts from their ids and re-docks into the one
 * that matches the requested state, falling back to a new floating window. The fields
 * _dockedOwner, _floatingOwner, _autoHideOwner and m_state are shared by every method here:
 * OwnerZone picks one owner by state, and InternalUpdateOwner, FlipDocking, InternalPin and
 * InternalUnpin switch between owners. Dock and auto-hide changes are wrapped in paired "changing"
 * and "changed" notifications, which walk the content's control tree depth-first and call each
 * IDockChangeListener or IAutoHideListener found there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Bentley.Windowing.Docking.Controls;
using Bentley.Windowing.Win32;
using Bentley.UI.Drawing;
using Bentley.UI.Controls.WinForms;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// Base class for all Zones containing content, (ie, a Caption Zone, or a View Zone)
    /// </summary>
    public abstract class ZoneContent : Zone
    {
        #region Attributes
        /// <summary>
        /// The associated wrapper for the window content associated with this zone
        /// </summary>
        private WindowContent m_windowContent;

        /// <summary>
        /// The caption associated with this zone.  Contains the Close and Pin buttons.
        /// </summary>
        private CaptionBase m_caption;

        /// <summary>
        /// The state of this zone
        /// </summary>
        private ZoneState m_state;

        /// <summary>
        /// Special panel to group the caption and full panel in, uses the borders
        /// of the content
        /// </summary>
        private BorderedPanel m_borderPanel;

        /// <summary>
        /// The form that hosts this content in floating mode:
        /// </summary>
        private Form m_floatingHostForm;

        /// <summary>
        /// special rectangle used if we are self-hosted, and need to tell the zone
        /// where to popup
        /// </summary>
        private Rectangle m_popupExpandRect = Rectangle.Empty;
        /// <summary>
        /// Determines whether this content has any visibile child controls.
        /// </summary>
        private bool m_hasVisibleContent = true;

        /// <summary>
        /// Starts true. AttachContent sets it to true only for the Sizable or SizableToolWindow
        /// border styles: for form content always, and for other content only when the zone's own
        /// border style is not None.
        /// </summary>
        private bool m_resizable = true;
        #endregion

        #region Constructors
        /// <summary>
        /// GenerateCaption is a virtual call made during base construction, so an override runs
        /// before the derived constructor body has set any of its own fields. Owner ids equal to
        /// Guid.Empty mean "no owner of that kind".
        /// </summary>
        protected ZoneContent(Guid zoneId, WindowManager manager, ZoneContentType zoneContentType,
            WindowContent windowContent, Guid dockedOwnerID, Guid floatingOwnerID,
            Guid autoHideOwnerID, ZoneState state)
            : base(zoneId, manager, ZoneType.ContentZone, ZoneHostType.None, zoneContentType)
        {
            // The caption is added before the content panel. AttachContent later moves that panel
            // to child index 0 so that the caption keeps its docked edge.
            m_caption = GenerateCaption();
            if (null != m_caption)
            {
                Controls.Add(m_caption);
            }
            OriginalName = windowContent.Caption;
            // A content border style of None keeps the zone's current style. If the content is a
            // Form, AttachContent replaces this value again with the form's own style.
            if (FormBorderStyle.None != windowContent.FormBorderStyle)
                FormBorderStyle = windowContent.FormBorderStyle;
            AttachContent(windowContent);

            if (Guid.Empty != dockedOwnerID)
            {
                // The "as ZoneHost" cast yields null if GetZone finds nothing or finds a zone that
                // is not a host, and that null later counts as a missing owner.
                _dockedOwner = Zone.GetZone(dockedOwnerID) as ZoneHost;
            }
            if (Guid.Empty != floatingOwnerID)
            {
                _floatingOwner = Zone.GetZone(floatingOwnerID) as ZoneHost;
            }
            if (Guid.Empty != autoHideOwnerID)
            {
                _autoHideOwner = Zone.GetZone(autoHideOwnerID) as ZoneHost;
            }

            // Stays true only if some owner accepted the zone. Any path that sets it false sends
            // the zone to the floating fallback at the end of the constructor.
            bool dockOwnerFound = true;
            // For the docked state the docked owner is preferred, and the floating owner is the
            // second choice. The floating branch below is the mirror image.
            if (ZoneState.Docked == state)
            {
                if (null != _dockedOwner)
                {
                    _dockedOwner.ReDock(this, true);
                }
                else if (null != _floatingOwner)
                {
                    _floatingOwner.ReDock(this);
                }
                else
                {
                    dockOwnerFound = false;
                }
            }
            else if (ZoneState.Floating == state)
            {
                if (null != _floatingOwner)
                {
                    _floatingOwner.ReDock(this);
                }
                else if (null != _dockedOwner)
                {
                    _dockedOwner.ReDock(this, true);
                }
                else
                {
                    dockOwnerFound = false;
                }
            }
            else if (ZoneState.AutoHide == state)
            {
                // Auto-hide needs both owners, because InternalUnpin only moves the zone when a
                // strip and a docked owner are present. With only one of them, the zone floats
                // instead.
                if ((null != _autoHideOwner) && (null != _dockedOwner))
                {
                    // Zone will be sent to the appropriate place using UnPin()
                    Unpin();
                }
                else
                {
                    dockOwnerFound = false;
                }
            }
            else if (ZoneState.AutoHideGroup == state)
            {
                if (null != _dockedOwner)
                {
                    ZoneHostPanel topZoneHostPanel = _dockedOwner.TopZoneHostPanel;
                    // A top panel whose state differs from the docked owner's state counts as
                    // inconsistent. The docked owner is then pulled out of its own owner as
                    // Orphaned and forgotten, so the zone takes the floating fallback.
                    if ((null != topZoneHostPanel) && (_dockedOwner.State != topZoneHostPanel.State))
                    {
                        // discrepancy, remove from zone host
                        ZoneHost ownerZone = _dockedOwner.OwnerZone as ZoneHost;
                        if (null != ownerZone)
                        {
                            ownerZone.RemoveChild(_dockedOwner, ZoneState.Orphaned);
                        }
                        _dockedOwner = null;
                        dockOwnerFound = false;
                    }
                    else
                    {
                        // PreventShowChild is static and shared by all hosts, so it is set only
                        // around this one ReDock call and cleared right after it.
                        ZoneHost.PreventShowChild = true;
                        _dockedOwner.ReDock(this, true);
                        ZoneHost.PreventShowChild = false;
                    }
                }
                else
                {
                    dockOwnerFound = false;
                }
            }
            else
            {
                dockOwnerFound = false;
            }

            if (!dockOwnerFound)
            {
                // Fallback position is the fixed point (300,300) with the content's floating size.
                // For example, a floating size of 400x250 gives a rectangle that spans 300..700
                // horizontally and 300..550 vertically.
                Rectangle floatingBounds = new Rectangle(new Point(300, 300), windowContent.SizeInfo.Floating);
                WindowManager.FloatingZone.DockContent(this, floatingBounds, ZoneLocationType.FloatingZone);
            }
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Unhooks the minimum-size handler that AttachContent subscribed. Before closing a
        /// remembered floating form, it clears that form's zone reference when the form is an
        /// IFloatingHost.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != m_windowContent)
                    m_windowContent.MinimumSizeChanged -= WindowContentMinimumSizeChanged;
                m_windowContent = null;
                if (null != m_floatingHostForm)
                {
                    if (m_floatingHostForm is IFloatingHost)
                        (m_floatingHostForm as IFloatingHost).SetZone(null);
                    m_floatingHostForm.Close();
                    m_floatingHostForm = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Public Properties
        public CaptionBase Caption
        {
            get
            {
                return m_caption;
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Each owner-id property returns Guid.Empty when there is no owner, which is the same
        /// value the constructor treats as "no owner". The ids can therefore be passed back into
        /// the constructor unchanged.
        /// </summary>
        internal Guid DockedOwnerId
        {
            get
            {
                if (null != _dockedOwner)
                    return _dockedOwner.Id;
                return Guid.Empty;
            }
        }

        internal Guid FloatingOwnerId
        {
            get
            {
                if (null != _floatingOwner)
                    return _floatingOwner.Id;
                return Guid.Empty;
            }
        }

        internal Guid AutoHideOwnerId
        {
            get
            {
                if (null != _autoHideOwner)
                    return _autoHideOwner.Id;
                return Guid.Empty;
            }
        }

        /// <summary>
        /// InternalUpdateOwner stores the last Form parent here when the zone leaves it, except an
        /// AutoHideExpandedHost. Dispose closes whatever form is held.
        /// </summary>
        internal Form FloatingHostForm
        {
            get
            {
                return m_floatingHostForm;
            }
            set
            {
                m_floatingHostForm = value;
            }
        }
        #endregion

        #region Overrides
        public override Size FloatingSize
        {
            get
            {
                // Uses the content's floating size when content is attached, and otherwise the
                // base zone size.
                if (null != m_windowContent)
                    return m_windowContent.SizeInfo.Floating;
                else
                    return base.FloatingSize;
            }
        }
        /// <summary>
        /// Determines whether this objects contains any content
        /// </summary>
        public override bool HasContent
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Determines whether this zone has any visible content.
        /// </summary>
        public override bool HasVisibleContent
        {
            get
            {
                // Reflects the last value passed to SetVisibleCore, not the actual visibility of
                // child controls.
                return m_hasVisibleContent;
            }
        }

        /// <summary>
        /// Generates a caption for this zone.  All subclasses should override this to return
        /// a type of caption that is being used
        /// </summary>
        protected virtual CaptionBase GenerateCaption()
        {
            return null;
        }

        /// <summary>
        /// Docked and AutoHideGroup share the docked owner. Any state not listed, such as Orphaned,
        /// falls back to ParentZone.
        /// </summary>
        public override ZoneHost OwnerZone
        {
            get
            {
                if ((State == ZoneState.Docked) || (State == ZoneState.AutoHideGroup))
                    return _dockedOwner;
                if (State == ZoneState.Floating)
                    return _floatingOwner;
                if (State == ZoneState.AutoHide)
                    return _autoHideOwner;
                return ParentZone;
            }
        }
        /// <summary>
        /// Gets/Sets the state of this zone
        /// </summary>
        public override ZoneState State
        {
            get
            {
                return m_state;
            }
            // Keeps the caption's pin button in step with the state: the caption shows pinned
            // unless the new state is AutoHide or AutoHideGroup.
            set
            {
                m_state = value;
                if (null != Caption)
                    Caption.Pinned = !Unpinned;
            }
        }

        public override bool CanAutoHide
        {
            // Without attached content, the zone cannot auto-hide.
            get { return WindowContent != null && WindowContent.CanAutoHide; }
        }

        internal override bool CanAutoHideGroup
        {
            get
            {
                // Group auto-hide also needs a parent zone that allows it, so a zone without a
                // parent returns false.
                return CanAutoHide && ParentZone != null && ParentZone.CanAutoHideGroup;
            }
        }

        internal override bool Undockable
        {
            get
            {
                // A member of an auto-hide group cannot be undocked on its own. Without content
                // the answer is true, and otherwise the content decides.
                if (State == ZoneState.AutoHideGroup)
                    return false;

                return WindowContent == null || WindowContent.Undockable;
            }
        }

        internal override bool Closeable
        {
            get
            {
                // Same rule as Undockable: a zone in an auto-hide group cannot be closed on its
                // own, and a zone with no content can be closed.
                if (State == ZoneState.AutoHideGroup)
                    return false;

                return WindowContent == null || WindowContent.Closeable;
            }
        }

        public override bool UseWindowPosButton
        {
            get
            {
                // The window-position button is offered only while docked, not while floating or
                // auto-hidden.
                return m_state == ZoneState.Docked;
            }
        }

        public override bool Unpinned
        {
            get
            {
                // InternalPin and InternalUnpin use this as their guard, so both auto-hide states
                // count as unpinned.
                return (m_state == ZoneState.AutoHide) ||
                    (m_state == ZoneState.AutoHideGroup);
            }
        }
        #endregion

        #region Public Properties
        public bool Resizable
        {
            get
            {
                return m_resizable;
            }
            set
            {
                m_resizable = value;
            }
        }
        #endregion

        #region Public Member Variables
        public ZoneHost FloatingOwner
        {
            get { return _floatingOwner; }
        }

        public ZoneHost AutoHideOwner
        {
            get { return _autoHideOwner; }
        }
        #endregion

        #region InternalUpdateOwner
        /// <summary>
        /// Moves the zone to a new owner, or to none when newOwner is null. First it warns
        /// auto-hide listeners when the zone is leaving for a floating, orphaned or missing owner.
        /// Then it detaches the zone from its current parent control. Finally it removes the zone
        /// from old owners, records the new owner by its state, and copies that state.
        /// </summary>
        protected override void InternalUpdateOwner(ZoneHost newOwner)
        {
            // if we are not docked, and we are not going to docked state, then
            // we are being undocked from the CAD panel, so we should hide the autohide strip
            // buttons and stuff (either floating, or closed):
            if (WindowManager.AutoHideSupported)
            {
                if (null == newOwner ||
                    ZoneState.Floating == newOwner.State ||
                    ZoneState.Orphaned == newOwner.State)
                    NotifyAutoHideStateChanging(AutoHideState.None);
            }
            Rectangle bounds = Rectangle.Empty;
            if (null != Parent)
            {
                // Detaching is skipped only when the zone already sits in a floating host and is
                // going to the floating zone, so the host form stays in use.
                if (!(Parent is IFloatingHost) || newOwner != WindowManager.FloatingZone)
                {
                    if (Parent != newOwner)
                    {
                        Form parentForm = Parent as Form;
                        if (null != parentForm)
                        {
                            // remember the bounds of the form (used when closing floating windows)
                            bounds = parentForm.Bounds;

                            // remember the floating host form so that we can reuse it.  We won't
                            // reuse it if we are auto-hiding the zone (ie, we currently have an expanded host).
                            if (!(Parent is AutoHideExpandedHost))
                            {
                                // An expanded auto-hide host is not kept for reuse as a floating
                                // window.
                                m_floatingHostForm = parentForm;
                            }

                            // Remove our self as a parent (so that the parent form will not get disposed)
                            Parent = null;
                            // hide so that the deactivate event does not trigger autohide to collapse us
                            parentForm.Hide();
                        }
                        // Also detaches parents that are not forms. For a form parent this repeats
                        // the assignment above.
                        Parent = null;
                    }
                }
            }

            // A null owner means the zone is closing out entirely. It is removed as Orphaned from
            // every owner, and all three references are cleared.
            if (null == newOwner)
            {
                if (null != _dockedOwner)
                {
                    _dockedOwner.RemoveChild(this, ZoneState.Orphaned);
                    _dockedOwner = null;
                }

                if (null != _floatingOwner)
                {
                    _floatingOwner.RemoveChild(this, ZoneState.Orphaned, bounds);
                    _floatingOwner = null;
                }

                if (null != _autoHideOwner)
                {
                    _autoHideOwner.RemoveChild(this, ZoneState.Orphaned);
                    _autoHideOwner = null;
                }
            }
            else
            {
                // With a real new owner, the old owners are told to remove the zone using the new
                // owner's state, but their references are kept so FlipDocking can return to them.
                // The exception is a docked owner in AutoHideGroup state, which is dropped. For
                // example, going from Docked to Floating keeps _dockedOwner, sets _floatingOwner
                // to newOwner, and sets State to Floating.
                if ((newOwner != _dockedOwner) && (null != _dockedOwner))
                {
                    _dockedOwner.RemoveChild(this, newOwner.State);
                    if (ZoneState.AutoHideGroup == _dockedOwner.State)
                    {
                        _dockedOwner = null;
                    }
                }

                if ((newOwner != _floatingOwner) && (null != _floatingOwner))
                {
                    _floatingOwner.RemoveChild(this, newOwner.State, bounds);
                }

                if ((newOwner != _autoHideOwner) && (null != _autoHideOwner))
                {
                    _autoHideOwner.RemoveChild(this, newOwner.State);
                }

                // An Orphaned owner is recorded as the floating owner, the same way FlipDocking
                // treats Orphaned like Floating.
                if ((ZoneState.Docked == newOwner.State) || (ZoneState.AutoHideGroup == newOwner.State))
                {
                    _dockedOwner = newOwner;
                }
                else if ((ZoneState.Floating == newOwner.State)
                    || (ZoneState.Orphaned == newOwner.State))
                {
                    _floatingOwner = newOwner;
                }
                else if (ZoneState.AutoHide == newOwner.State)
                {
                    _autoHideOwner = newOwner;
                }

                State = newOwner.State;
            }
        }
        #endregion

        #region InternalReReferenceOwner
        /// <summary>
        /// Only repoints a reference when the zone's state differs from the new owner's state, and
        /// unlike InternalUpdateOwner it calls no RemoveChild. The final else branch catches
        /// Floating, Orphaned and any other state.
        /// </summary>
        protected override void InternalReReferenceOwner(ZoneHost newOwner)
        {
            if (State != newOwner.State)
            {
                if ((ZoneState.Docked == newOwner.State) || (ZoneState.AutoHideGroup == newOwner.State))
                {
                    _dockedOwner = newOwner;
                }
                else if (ZoneState.AutoHide == newOwner.State)
                {
                    _autoHideOwner = newOwner;
                }
                else // Floating
                {
                    _floatingOwner = newOwner;
                }
            }
        }
        #endregion

        #region FlipDocking
        /// <summary>
        /// Toggles between docked and floating using the remembered owners, and does nothing when
        /// the needed owner is missing.
        /// </summary>
        public override void FlipDocking()
        {
            if ((ZoneState.Floating == m_state) || (ZoneState.Orphaned == m_state))
            {
                if (null != _dockedOwner)
                {
                    // With a Dock style of None, the zone is not re-docked. It is removed from the
                    // docked owner, which is then forgotten, so a later flip cannot go back to it.
                    if (DockStyle.None != Dock)
                    {
                        _dockedOwner.ReDock(this);
                    }
                    else
                    {
                        _dockedOwner.RemoveChild(this, ZoneState.Orphaned);
                        _dockedOwner = null;
                    }
                }
                else if ((null != _floatingOwner) && (ZoneState.Orphaned == m_state))
                {
                    _floatingOwner.ReDock(this);
                }
            }
            else if ((ZoneState.Docked == m_state) ||
                (ZoneState.AutoHideGroup == m_state))
            {
                // Without a floating owner, a new floating window is made at (300,300) with the
                // zone's current client size. For example, a 200x150 client area gives the
                // rectangle (300,300,200,150), because only X and Y of the screen rectangle are
                // overwritten.
                if (null != _floatingOwner)
                {
                    _floatingOwner.ReDock(this);
                }
                else
                {
                    System.Drawing.Rectangle rect = RectangleToScreen(ClientRectangle);
                    rect.X = 300;
                    rect.Y = 300;
                    WindowManager.FloatingZone.DockContent(this, rect, ZoneLocationType.FloatingZone);
                }
            }
            else if ((ZoneState.AutoHide == m_state) && (null != _dockedOwner))
            {
                // An auto-hidden zone flips straight back to its docked owner.
                _dockedOwner.ReDock(this);
            }
        }
        #endregion

        #region Caption manipulation
        public override void HideCaption()
        {
            if (null != m_caption)
                m_caption.Hide();
        }
        public override void ShowCaption()
        {
            if (null != m_caption)
                m_caption.Show();
        }
        /// <summary>
        /// A hidden caption is not invalidated. A tabbed parent is asked to repaint its caption
        /// too.
        /// </summary>
        internal override void InvalidateCaption()
        {
            if (null != m_caption)
            {
                if (m_caption.Visible)
                    m_caption.Invalidate();
            }
            if ((null != ParentZone) && (ZoneHostType.Tabbed == ParentZone.HostType))
            {
                ParentZone.InvalidateCaption();
            }
        }
        #endregion

        #region Window Content
        public WindowContent WindowContent
        {
            get
            {
                return m_windowContent;
            }
        }

        /// <summary>
        /// Takes ownership of the content's control. A Form is turned into a non-top-level child,
        /// its border moves to the zone and its own border is removed, and resizability follows
        /// that border style. The content is then filled into a new bordered panel.
        /// </summary>
        protected void AttachContent(WindowContent newContent)
        {
            m_windowContent = newContent;
            this.Text = m_windowContent.Caption;
            if (null != newContent)
            {
                // this solves the problem of showing a non-MDI child form in
                // our content pane: This becomes necessary since we are embedding 
                // a form (that we did not create) inside a control (and form.TopLevel = false is
                // necessary for SetParent() to work):
                if (null != (WindowContent.Content as Form))
                {
                    Form windowForm = (Form)WindowContent.Content;
                    windowForm.TopLevel = false;
                    // The zone takes the form's border style, and the form's own border is set to
                    // None so that only the zone draws one.
                    FormBorderStyle = windowForm.FormBorderStyle;
                    windowForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    // save for resizing properly
                    Resizable = FormBorderStyle.Sizable == FormBorderStyle || FormBorderStyle.SizableToolWindow == FormBorderStyle;
                    if (!windowForm.Visible)
                    {
                        windowForm.Visible = true;
                    }
                }
                else
                {
                    // Support for non-form controls that should be sizable without border
                    if (FormBorderStyle.None != FormBorderStyle)
                        Resizable = FormBorderStyle.Sizable == FormBorderStyle || FormBorderStyle.SizableToolWindow == FormBorderStyle;
                }
                // Dispose unsubscribes this handler, so each subscribe here has a matching
                // unsubscribe.
                WindowContent.MinimumSizeChanged += WindowContentMinimumSizeChanged;
                WindowContent.Content.Show();
                WindowContent.Content.Dock = DockStyle.Fill;

                m_borderPanel = new BorderedPanel();
                m_borderPanel.Dock = DockStyle.Fill;

                m_borderPanel.BorderColor = ColorUtilities.MutateBrighter(SystemColors.ControlDark, 0.1);  // a slightly lighter
                // color than the standard control color, this way we have some depth, but still uniformity
                // with other visible panels.

                m_borderPanel.Controls.Add(WindowContent.Content);
                Controls.Add(m_borderPanel);
                // WinForms docks children in reverse z-order, so the fill panel at index 0 is laid
                // out last. The caption, at a higher index, keeps its edge, and the content takes
                // the rest of the space.
                Controls.SetChildIndex(m_borderPanel, 0);
                // Inside a floating host form the caption is hidden; otherwise it is shown.
                if (Parent is IFloatingHost)
                {
                    HideCaption();
                }
                else
                {
                    ShowCaption();
                }
            }
        }

        public override void RemoveContent()
        {
            // Only the content control is removed. The bordered panel stays, so this relies on
            // AttachContent having created it.
            m_borderPanel.Controls.Remove(WindowContent.Content);
        }
        #endregion

        /// <summary>
        /// Records the value for HasVisibleContent before applying it. The owner re-lays out its
        /// children except in auto-hide states, where expand and collapse toggle Visible
        /// themselves.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            m_hasVisibleContent = value;
            base.SetVisibleCore(value);
            if (null != OwnerZone)
            {
                if ((State != ZoneState.AutoHide) && (State != ZoneState.AutoHideGroup))
                {
                    OwnerZone.ReorganizeChildren();
                }
            }
        }

        #region Content Focus
        /// <summary>
        /// Empty hook for subclasses. ContentEnter forwards sender and args to it unchanged, and
        /// OnContentLeave works the same way for leaving.
        /// </summary>
        protected virtual void OnContentEnter(object sender, EventArgs e)
        {
        }

        private void ContentEnter(object sender, EventArgs e)
        {
            OnContentEnter(sender, e);
        }

        protected virtual void OnContentLeave(object sender, EventArgs e)
        {
        }

        private void ContentLeave(object sender, EventArgs e)
        {
            OnContentLeave(sender, e);
        }
        #endregion

        public override bool IsActiveZone
        {
            get
            {
                return (WindowManager.ActiveZone == this);
            }
        }

        /// <summary>
        /// The whole control tree is notified first, and then the content is asked to close. Both
        /// receive the same CancelEventArgs instance, so a listener that sets Cancel is visible to
        /// CloseContent.
        /// </summary>
        protected override void InternalCloseZone(System.ComponentModel.CancelEventArgs e, bool userAction)
        {
            // In user close action, we need to ask all the NotifyDockChangeListener to close themselves.
            // It will bubble up to the final attached object to close itself.
            NotifyClosing(this, e);

            // Pass to WindowContent
            if (null != m_windowContent)
            {
                m_windowContent.CloseContent(e, userAction);
            }
        }

        /// <summary>
        /// Propagate the Closing event from down up
        /// </summary>
        public static void NotifyClosing(Control inControl, CancelEventArgs e)
        {
            // Depth-first, pre-order walk. It does not stop when a listener sets Cancel, so every
            // control in the tree is still notified.
            IDockChangeListener changeEvent = inControl as IDockChangeListener;
            if (null != changeEvent)
                changeEvent.OnParentClosing(e);

            // recursively notify the children
            foreach (Control child in inControl.Controls)
            {
                NotifyClosing(child, e);
            }
        }

        #region Xml
        protected override void InternalWriteAttributesToXml(XmlTextWriter xmlOut)
        {
            // Owner attributes are written only for owners that exist. The content-id attribute is
            // written unconditionally, which relies on m_windowContent being set.
            if (null != _dockedOwner)
                xmlOut.WriteAttributeString("docked-owner-id", _dockedOwner.Id.ToString());

            if (null != _floatingOwner)
                xmlOut.WriteAttributeString("floating-owner-id", _floatingOwner.Id.ToString());

            if (null != _autoHideOwner)
                xmlOut.WriteAttributeString("autoHide-owner-id", _autoHideOwner.Id.ToString());

            xmlOut.WriteAttributeString("content-id", m_windowContent.Id.ToString());
        }

        /// <summary>
        /// Reads nothing at this level.
        /// </summary>
        protected override void InternalReadAttributesFromXml(XmlTextReader xmlIn)
        {
        }
        #endregion

        protected override void OnParentChanged(EventArgs e)
        {
            // A docked zone draws a one-pixel border on the left, right and bottom, with no top
            // border, plus one pixel of padding. All other states have no border and no padding.
            if (ZoneState.Docked == m_state)
            {
                // a border on all sides will be provided by this control, not the children control
                m_borderPanel.BorderWidth = 1;
                m_borderPanel.BorderTopWidth = 0;
                m_borderPanel.Padding = new Padding(1);
            }
            else
            {
                m_borderPanel.BorderWidth = 0;
                m_borderPanel.Padding = new Padding(0);
            }
            if (WindowManager.AutoHideSupported)
            {
                // Completes the None notification that InternalUpdateOwner started with
                // NotifyAutoHideStateChanging when leaving for floating or orphaned.
                if ((ZoneState.Floating == m_state) ||
                    (ZoneState.Orphaned == m_state))
                    NotifyAutoHideStateChanged(AutoHideState.None);
            }

            base.OnParentChanged(e);
        }


        #region Propagating Docking state changes
        /// <summary>
        /// Notifies this object that its about to dock/undock
        /// </summary>
        /// <param name="zoneHost">The Zone that is going to contain this object when it gets docked;
        /// null if undocking</param>
        /// <param name="docking">true: docking, false: un-docking</param>
        public void NotifyDockChanging(ZoneHost zoneHost, bool docking)
        {
            // Picks the window to inform first: the docked owner, then the root parent zone if it
            // is a ZoneWindow, then the main zone window. The content tree is notified afterwards,
            // using a dock style from DetermineDockStyle.
            ZoneHost zw = _dockedOwner;
            if (null == zw)
            {
                zw = RootParentZone as ZoneWindow;
                if (null == zw)
                {
                    zw = WindowManager.MainZoneWindow;
                }
            }
            if (null != zw)
            {
                zw.NotifyChildDocking(this, docking);
            }
            if (docking)
            {
                DockStyle ds = DetermineDockStyle();
                NotifyDocking(this, zoneHost, ds);
            }
            else
            {
                NotifyUndocking(this, zoneHost);
            }
        }

        /// <summary>
        /// Notify docking prior to the docking state change.
        /// </summary>
        private void NotifyDocking(Control inControl, ZoneHost zoneHost, DockStyle dockStyle)
        {
            // then notify the zone that has the control that got docked/undocked
            IDockChangeListener changeEvent = inControl as IDockChangeListener;
            // Pre-order walk: a control's listener is called before those of its children.
            if (null != changeEvent)
                changeEvent.OnDocking(zoneHost, dockStyle);

            // recursively notify the children
            foreach (Control child in inControl.Controls)
            {
                NotifyDocking(child, zoneHost, dockStyle);
            }
        }

        private void NotifyUndocking(Control inControl, ZoneHost zoneHost)
        {
            // then notify the zone that has the control that got docked/undocked
            IDockChangeListener changeEvent = inControl as IDockChangeListener;
            if (null != changeEvent)
                changeEvent.OnUndocking(zoneHost);

            // recursively notify the children
            foreach (Control child in inControl.Controls)
            {
                NotifyUndocking(child, zoneHost);
            }
        }

        /// <summary>
        /// Notifies this object that it just changed states, and that its in its final and 
        /// stable resting place.
        /// </summary>
        /// <param name="zoneHost">The Zone containing this object if its docked; null if undocking.</param>
        /// <param name="docked">true we are docking false we are undocking</param>
        public void NotifyDockChanged(ZoneHost zoneHost, bool docked)
        {
            // Mirror of NotifyDockChanging, sent once the zone has reached its final place, using
            // the "docked" calls instead of the "docking" ones.
            ZoneHost zw = _dockedOwner;
            if (null == zw)
            {
                zw = RootParentZone as ZoneWindow;
                if (null == zw)
                {
                    zw = WindowManager.MainZoneWindow;
                }
            }
            if (null != zw)
            {
                zw.NotifyChildDocked(this, docked);
            }
            if (docked)
            {
                DockStyle ds = DetermineDockStyle();
                NotifyDocked(this, zoneHost, ds);
            }
            else
            {
                NotifyUndocked(this, zoneHost);
            }
        }

        /// <summary>
        /// Notify docked after the docking state change, when all is in its final state.
        /// </summary>
        private void NotifyDocked(Control inControl, ZoneHost zoneHost, DockStyle dockStyle)
        {
            // then notify the zone that has the control that got docked/undocked
            IDockChangeListener changeEvent = inControl as IDockChangeListener;
            if (null != changeEvent)
                changeEvent.OnDocked(zoneHost, dockStyle);

            // recursively notify the children
            foreach (Control child in inControl.Controls)
            {
                NotifyDocked(child, zoneHost, dockStyle);
            }
        }

        private void NotifyUndocked(Control inControl, ZoneHost zoneHost)
        {
            // then notify the zone that has the control that got docked/undocked
            IDockChangeListener changeEvent = inControl as IDockChangeListener;
            if (null != changeEvent)
                changeEvent.OnUndocked(zoneHost);

            // recursively notify the children
            foreach (Control child in inControl.Controls)
            {
                NotifyUndocked(child, zoneHost);
            }

            // Redraw the background on the new position
            inControl.Invalidate();
        }

        #endregion // Propagating Docking state changes

        #region Propagating AutoHide state changes
        internal override void NotifyAutoHideStateChanged(AutoHideState autoHideState)
        {
            // The base notification runs first, and then the content tree is walked. The zone
            // control itself is not passed to the static walk, only its content.
            base.NotifyAutoHideStateChanged(autoHideState);

            // Only at this level to hide the argument
            if (WindowContent != null && WindowContent.Content != null)
                NotifyAutoHideStateChanged(WindowContent.Content, autoHideState);
        }

        /// <summary>
        /// Propagate to the content the Autohide changed notification
        /// </summary>
        private static void NotifyAutoHideStateChanged(Control control, AutoHideState autoHideState)
        {
            IAutoHideListener changeEvent = control as IAutoHideListener;
            if (null != changeEvent)
                changeEvent.OnAutoHideChanged(autoHideState);

            // recursively notify the children
            foreach (Control child in control.Controls)
            {
                NotifyAutoHideStateChanged(child, autoHideState);
            }
        }

        internal override void NotifyAutoHideStateChanging(AutoHideState autoHideState)
        {
            // Unlike the "changed" version, there is no base call here. Without content, nothing
            // is notified.
            if (WindowContent == null || WindowContent.Content == null)
                return;

            NotifyAutoHideStateChanging(WindowContent.Content, autoHideState);
        }

        /// <summary>
        /// Propagate to the content the Autohide changing notification
        /// </summary>
        private static void NotifyAutoHideStateChanging(Control control, AutoHideState autoHideState)
        {
            IAutoHideListener changeEvent = control as IAutoHideListener;
            if (null != changeEvent)
                changeEvent.OnAutoHideChanging(autoHideState);

            // recursively notify the children
            foreach (Control child in control.Controls)
            {
                NotifyAutoHideStateChanging(child, autoHideState);
            }
        }

        public override bool IsAllowedToExpand()
        {
            // Vetoes are checked in order: the removing-from-CAD flag, then the docked owner, then
            // every listener in the content tree. With no content, expansion is allowed.
            if (WindowManager.RemovingFromCad)
                return false;
            if (null != _dockedOwner && !_dockedOwner.IsAutoHideAllowedToExpand())
                return false;
            if (WindowContent == null || WindowContent.Content == null)
                return true;

            return IsAllowedToExpand(WindowContent.Content);
        }

        private static bool IsAllowedToExpand(Control control)
        {
            // Logical AND over the control tree that stops at the first false. A listener
            // returning false also skips its own children. For example, a true parent whose first
            // child returns false yields false without visiting the second child.
            bool allowed = true;
            IAutoHideListener changeEvent = control as IAutoHideListener;
            if (null != changeEvent)
                allowed = changeEvent.IsAutoHideAllowedToExpand();

            if (allowed)
            {
                // recursively notify the children
                foreach (Control child in control.Controls)
                {
                    allowed = IsAllowedToExpand(child);
                    if (!allowed)
                        break;
                }
            }
            return allowed;
        }

        public override bool IsAllowedToCollapse()
        {
            // Same order of vetoes as IsAllowedToExpand, applied to collapsing.
            if (WindowManager.RemovingFromCad)
                return false;
            if (null != _dockedOwner && !_dockedOwner.IsAutoHideAllowedToCollapse())
                return false;
            if (WindowContent == null || WindowContent.Content == null)
                return true;

            return IsAllowedToCollapse(WindowContent.Content);
        }

        private static bool IsAllowedToCollapse(Control control)
        {
            // Same short-circuit AND over the tree as IsAllowedToExpand, using the collapse query.
            bool allowed = true;
            IAutoHideListener changeEvent = control as IAutoHideListener;
            if (null != changeEvent)
                allowed = changeEvent.IsAutoHideAllowedToCollapse();

            if (allowed)
            {
                // recursively notify the children
                foreach (Control child in control.Controls)
                {
                    allowed = IsAllowedToCollapse(child);
                    if (!allowed)
                        break;
                }
            }
            return allowed;
        }

        #endregion // Propagating AutoHide state changes

        #region Focus detection
        /// <summary>
        /// Locate ZoneContent that control is part of.  See if any container control of
        /// this control is able to return a ZoneContent.
        /// </summary>
        /// <param name="control">Control to find the ZoneContent within</param>
        /// <returns>ZoneContent (or null if control is not part of a ZoneContent)</returns>
        public static ZoneContent FindZoneContent(Control control)
        {
            // The search starts at the parent, so the control itself is never returned even if it
            // is a ZoneContent. The result is null when no ancestor is a ZoneContent.
            Control control2 = control.Parent;
            ZoneContent zoneContent = control2 as ZoneContent;
            while ((null == zoneContent) && (null != control2))
            {
                control2 = control2.Parent;
                if (null != control2)
                {
                    zoneContent = control2 as ZoneContent;
                }
            }
            return zoneContent;
        }

        private void OnContentGotFocus(object sender, EventArgs e)
        {
        }

        private void OnContentLostFocus(object sender, EventArgs e)
        {
        }

        #endregion // Focus detection

        #region Unpin/Pin/Open/Close

        /// <summary>
        /// Does nothing if the zone is already unpinned. It looks for an auto-hide strip for this
        /// zone, then for its docked owner, and makes that strip the auto-hide owner. The zone only
        /// moves when both a strip and a docked owner exist. The "changed" notification is sent
        /// even when no move happened.
        /// </summary>
        protected override void InternalUnpin()
        {
            if (Unpinned)
                return;
            NotifyAutoHideStateChanging(AutoHideState.UnpinnedCollapsed);
            // local variables are used for readability sake
            ZoneHost dockedOwner = _dockedOwner;
            ZoneHost autoHideOwner = _autoHideOwner;

            // notify changes
            if (null != dockedOwner)
            {
                dockedOwner.NotifyChildDocking(this, true);
            }
            ResizeIndicatorDock = DockStyle.None;
            ZoneWindow rootParent = RootParentZone as ZoneWindow;

            if (null != rootParent)
            {
                AutoHideStrip autoHideStrip = rootParent.DetermineAutoHideStrip(this);
                if (null == autoHideStrip && null != dockedOwner)
                    autoHideStrip = rootParent.DetermineAutoHideStrip(dockedOwner);
                if (null != autoHideStrip)
                {
                    _autoHideOwner = autoHideStrip;
                }
            }
            else if (null != autoHideOwner && autoHideOwner.Parent is ZoneWindow)
            {
                // With no root parent, the existing auto-hide owner's window is used only to
                // suspend and resume layout around the move.
                rootParent = autoHideOwner.Parent as ZoneWindow;
            }
            if (null != rootParent)
            {
                // Layout is suspended so that unpinning, resizing and hiding cause a single layout
                // pass at ResumeLayout.
                rootParent.SuspendLayout();
            }

            if (null != _autoHideOwner && null != dockedOwner)
            {
                // initialize the size
                if (Size.Width == 0 || Size.Height == 0)
                    Size = dockedOwner.GetChildSize(this);
                _autoHideOwner.UnpinZone(this);
                State = ZoneState.AutoHide;
                Visible = false;
            }

            if (null != rootParent)
            {
                rootParent.ResumeLayout();
            }
            // Focus is released after the zone is hidden in the strip.
            RemoveFocus();
            NotifyAutoHideStateChanged(AutoHideState.UnpinnedCollapsed);
        }

        /// <summary>
        /// Does nothing, and sends no notifications, unless the zone is unpinned and both owners
        /// exist. The strip gives up the zone before it is made visible and re-docked, and the
        /// state becomes Docked last, which also updates the caption's pin.
        /// </summary>
        protected override void InternalPin()
        {
            if (!Unpinned)
                return;
            if (null != _autoHideOwner && null != _dockedOwner)
            {
                ZoneWindow rootParent = _autoHideOwner.Parent as ZoneWindow;
                if (null != rootParent)
                {
                    rootParent.SuspendLayout();
                }
                NotifyAutoHideStateChanging(AutoHideState.Pinned);
                _dockedOwner.NotifyChildDocking(this, true);
                _autoHideOwner.PinZone(this);
                Visible = true;
                _dockedOwner.ReDock(this);
                State = ZoneState.Docked;
                if (null != rootParent)
                {
                    rootParent.ResumeLayout();
                }
                NotifyAutoHideStateChanged(AutoHideState.Pinned);
            }
        }

        /// <summary>
        /// special method so that we could pop up the child anywhere on screen:
        /// </summary>
        /// <param name="rect"></param>
        public void Expand(Rectangle rect)
        {
            // The rectangle stays set until InternalCollapse clears it. If the expand returns
            // early, for example because the host is already visible, the rectangle remains for
            // the next expand.
            m_popupExpandRect = rect;
            InternalExpand(true);
        }

        protected override void InternalExpand(bool fade)
        {
            // A member of an auto-hide group expands the whole group through its top panel instead
            // of expanding on its own.
            if (AutoHideGroup && null != TopZoneHostPanel)
            {
                TopZoneHostPanel.Expand(fade);
                return;
            }

            AutoHideExpandedHost expandHost = AutoHideExpandedHost;

            // Stops if there is no expanded host, if the host is already showing, or if any
            // listener vetoes.
            if (null == expandHost || expandHost.Visible || !IsAllowedToExpand())
                return;

            NotifyAutoHideStateChanging(AutoHideState.UnpinnedExpanded);

            Rectangle rect;
            if (Rectangle.Empty != m_popupExpandRect)
            {
                // A popup rectangle is used exactly as given, and fading is turned off.
                rect = m_popupExpandRect;
                expandHost.Popup = true;
                fade = false;
            }
            else
            {
                // The first expansion defaults ExpandSize to FloatingSize. The strip places the
                // rectangle, and the host then adjusts it for its caption and resizer.
                if (Size.Empty == ExpandSize)
                    ExpandSize = FloatingSize;
                rect = AutoHideStrip.DetermineAutoHideRectangle(ExpandSize);
                rect = expandHost.UpdateRectangleForCaptionAndResizer(rect);
                expandHost.Popup = false;
            }

            // The zone is hidden while the host is moved and shown, then made visible, activated
            // and focused inside it.
            Visible = false;
            expandHost.Bounds = rect;

            AutoHideStrip.ShowExpandedHost(expandHost, fade);

            Visible = true;
            SetActiveStatus(true);
            SetFocus();
            NotifyAutoHideStateChanged(AutoHideState.UnpinnedExpanded);
        }

        protected override void InternalCollapse(bool fade)
        {
            AutoHideExpandedHost expandHost = AutoHideExpandedHost;

            if (null == expandHost || !expandHost.Visible)
                return;

            NotifyAutoHideStateChanging(AutoHideState.UnpinnedCollapsed);

            // Hides the host, hides the zone, and clears the strip's expanded tab, then forgets
            // any popup rectangle so the next expand uses the strip again.
            AutoHideStrip.HideExpandedHost(expandHost, fade);
            Visible = false;
            AutoHideStrip.ClearExpandedTab(this);
            NotifyAutoHideStateChanged(AutoHideState.UnpinnedCollapsed);
            m_popupExpandRect = Rectangle.Empty;
        }
        #endregion

        #region Focus
        public override void SetFocus()
        {
            // A content IFocusListener handles focus itself. Otherwise the control is focused only
            // if it can take focus and does not already have it. WindowContent must be set.
            Control control = WindowContent.Content;
            IFocusListener focusControl = control as IFocusListener;
            if (null != focusControl)
            {
                focusControl.SetFocus();
            }
            else if ((null != control) && (!control.Focused) && control.CanFocus)
            {
                control.Focus();
            }
        }
        #endregion

        #region RemoveFocus
        public void RemoveFocus()
        {
            // A content IFocusListener releases focus itself. Otherwise the root ZoneWindow, or
            // failing that the main zone window, is asked to remove focus from this zone.
            Control control = WindowContent.Content;
            IFocusListener focusControl = control as IFocusListener;
            if (null != focusControl)
            {
                focusControl.RemoveFocus();
            }
            else
            {
                ZoneWindow zoneWindow = RootParentZone as ZoneWindow;
                if (null == zoneWindow)
                {
                    zoneWindow = WindowManager.MainZoneWindow as ZoneWindow;
                }
                if (null != zoneWindow)
                {
                    zoneWindow.RemoveFocus(this);
                }
            }
        }

        #endregion

        #region MinimumSizeChanged
        /// <summary>
        /// Only grows the bounds, and never shrinks them, checking width and height independently.
        /// For example, bounds of 150x80 with a minimum of 200x60 become 200x80 and trigger a
        /// resize.
        /// </summary>
        private void WindowContentMinimumSizeChanged(object sender, EventArgs e)
        {
            bool resize = false;
            Rectangle bounds = Bounds;
            if (bounds.Width < WindowContent.MinimumSize.Width)
            {
                bounds.Width = WindowContent.MinimumSize.Width;
                resize = true;
            }
            if (bounds.Height < WindowContent.MinimumSize.Height)
            {
                bounds.Height = WindowContent.MinimumSize.Height;
                resize = true;
            }
            if (resize)
            {
                // Layout of the non-zone children is suspended around UpdateBounds so that they
                // re-lay out once at the new size.
                Zone.SuspendNonZoneChildrenLayout(this);
                UpdateBounds(bounds);
                Zone.ResumeNonZoneChildrenLayout(this);
            }
        }
        #endregion
    }
}
