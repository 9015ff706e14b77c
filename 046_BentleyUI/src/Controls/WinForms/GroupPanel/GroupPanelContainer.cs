using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using Bentley.UI.Drawing;
using Bentley.UI.Properties;
using Bentley.General;

namespace Bentley.UI.Controls.WinForms.GroupPanel
{
    // Container control that displays one or more GroupPanel controls (children GroupPanel controls
    // are the only ones that can be added to this control).
    // This control handles the per-group "expand" and "collapse" logic.  It can also handle the
    // allowing/disallowing of multiple open/expanded groups.
    // This control automatically adds scrollbars when child GroupPanels 'overflow' this container's
    // ClientSize.
    public class GroupPanelContainer : ContainerControl
    {
        #region Constants

        private const int            MOUSE_WHEEL_SCROLL_INCREMENT    = 30;
        private const int            DRAG_AUTO_SCROLL_INCREMENT        = 2;
        private const int            DRAG_AUTO_SCROLL_THRESHOLD        = 10;
        private const int            DEFAULT_INTER_GROUP_PADDING        = 4;

        #endregion Constants

        #region Member Fields

        private bool                            m_allowMultipleOpenGroups;
        private GroupAutoOpenOptions            m_autoOpenOptions;
        private GroupLayoutPreset                m_layoutPreset;
        private bool                            m_allowGroupPanelReordering;
        private bool                            m_allowGroupHeaderContextMenuManagement;
        private bool                            m_allowGroupPanelShowHide;
        protected VScrollBar                    m_vscroll;
        protected HScrollBar                    m_hscroll;
        internal GroupPanelLayoutEngine         m_layoutEngine;        
        protected GroupPanel                    m_activeDragGroupPanel;
        private GroupPanel                        m_lastDragOverGroupPanel;
        private int                                m_lastDragOverGroupPanelIndex;
        private int?                            m_minimumColumnWidthOverride;        // If non-null indicates that min-width specified by client code as opposed to being calculated based on children GroupPanel sizes
        private int                                m_interGroupPadding;
        private string                            m_persistentSettingsKey;
        private System.ComponentModel.Container            m_componentContainer;
        private Dictionary<ContextMenuStrip, GroupPanel>    m_groupHeaderContextMenus;
        protected Dictionary<GroupPanel, GroupDisplayStateChangingDelegate>        m_groupDisplayStateChangingDelegates;
        protected Dictionary<GroupPanel, GroupDisplayStateChangedDelegate>        m_groupDisplayStateChangedDelegates;
        protected Dictionary<GroupPanel, EventHandler>                            m_groupDragStartDelegates;

        #endregion Member Fields

        #region Events

        public event GroupDisplayStateChangingDelegate        GroupPanelDisplayStateChanging;
        public event GroupDisplayStateChangedDelegate        GroupPanelDisplayStateChanged;
        public event GroupHeaderContextMenuOpeningDelegate GroupHeaderContextMenuOpening;

        #endregion Events

        #region Public & Protected Properties

        // When true the user can expand multiple GroupPanels.  When false the
        //  container will only allow one GroupPanel child to be expanded at any given time.
        public virtual bool                    AllowMultipleOpenGroups
        {
            get
            {
                return (m_allowMultipleOpenGroups);
            }
            set
            {
                if (value == m_allowMultipleOpenGroups)
                    return;

                m_allowMultipleOpenGroups = value;
                
                // If we've disallowed multiple open groups then close all but the first open
                //  group we find
                if (!m_allowMultipleOpenGroups)
                {
                    bool foundOpenGroup = false;

                    foreach (GroupPanel gp in GroupPanels)
                    {
                        // Keeps the first open group in child order and closes every other one,
                        // with no change events offered to cancel.
                        if (GroupDisplayState.Open == gp.DisplayState && false == foundOpenGroup)
                            foundOpenGroup = true;
                        else
                            gp.DisplayState = GroupDisplayState.Closed;
                    }
                }
            }
        }

        // What conditions cause a GroupPanel to automatically open.  GroupPanelContainer sets
        //  this for all its children, so changing it can affect all children.
        public virtual GroupAutoOpenOptions        AutoOpenOptions
        {
            get
            {
                return (m_autoOpenOptions);
            }
            set
            {
                if (value == m_autoOpenOptions)
                    return;

                m_autoOpenOptions = value;
                // Set children value
                foreach (GroupPanel gp in GroupPanels)
                    gp.AutoOpenOptions = value;
            }
        }

        // A group container has one of several different "layout presets" which act
        //  as a shortcut to specify the layout parameters for all the GroupPanel children
        //  that are added to the container.
        public virtual GroupLayoutPreset            LayoutPreset
        {
            get
            {
                return (m_layoutPreset);
            }
            set
            {
                // The switch throws for an unknown preset only after m_layoutPreset has already
                // been set.
                if (value == LayoutPreset)
                    return;

                m_layoutPreset = value;

                // When we change the layout preset we need to update the LayoutEngine to reflect the new preset
                switch (value)
                {
                    case GroupLayoutPreset.StrictTopDown:
                        m_layoutEngine = new TopDownLayoutEngine();
                        break;

                    case GroupLayoutPreset.StrictLeftRight:
                        m_layoutEngine = new LeftRightLayoutEngine();
                        break;

                    case GroupLayoutPreset.LeftRightWrap :
                        m_layoutEngine = new FlowLayoutEngine();
                        break;

                    case GroupLayoutPreset.StrictTopDownFitted:
                        m_layoutEngine = new TopDownFittedLayoutEngine();
                        break;

                    case GroupLayoutPreset.TopDownWrap:
                        m_layoutEngine = new TopDownFlowLayoutEngine();
                        break;

                    default:
                        throw new InvalidOperationException(
                            "Cannot determine layout engine for layout preset.");    
                }

                // Will cause a layout of the children GroupPanels now that the layout engine
                //  has changed
                PerformLayout();
            }
        }

        // Controls whether the GroupPanel children of this GroupPanelContainer
        //  can be reorderd with drag & drop
        public virtual bool                    AllowGroupPanelReordering
        {
            get
            {
                return (m_allowGroupPanelReordering);
            }
            set
            {
                if (value == m_allowGroupPanelReordering)
                    return;

                m_allowGroupPanelReordering = value;
            }
        }


        // Controls whether 'Show/Hide' context menus are supported on GroupHeaders for
        //  GroupPanel children of this GroupPanelContainer
        public virtual bool AllowGroupHeaderContextMenuManagement
        {
            get
            {
                return (m_allowGroupHeaderContextMenuManagement);
            }
            set
            {
                if (value == m_allowGroupHeaderContextMenuManagement)
                    return;

                m_allowGroupHeaderContextMenuManagement = value;

                // Update display if we're removing context menu management but still allowing
                //  the user to show/hide groups
                if (!AllowGroupHeaderContextMenuManagement &&  AllowGroupPanelShowHide)
                    AllowGroupPanelShowHide = false;

                if (AllowGroupHeaderContextMenuManagement)
                {
                    if (null == m_groupHeaderContextMenus)
                        m_groupHeaderContextMenus = new Dictionary<ContextMenuStrip, GroupPanel>();

                    foreach (GroupPanel gp in GroupPanels)
                    {
                        ContextMenuStrip cms = CreateContextMenuStripForGroupHeader();
                        gp.ContextMenuStrip = cms;
                        m_groupHeaderContextMenus[cms] = gp;
                    }
                }
                else
                {
                    // The keys are copied because the dictionary is modified inside the loop.
                    List<ContextMenuStrip> strips = new List<ContextMenuStrip>(m_groupHeaderContextMenus.Keys);
                    foreach (ContextMenuStrip cms in strips)
                    {
                        m_groupHeaderContextMenus[cms].ContextMenuStrip = null;
                        m_groupHeaderContextMenus.Remove(cms);
                        cms.Dispose();
                    }
                }
            }
        }


        // Controls whether the user can hide entire groupings.
        public virtual bool AllowGroupPanelShowHide
        {
            get
            {
                return (m_allowGroupPanelShowHide);
            }
            set
            {
                if (value == m_allowGroupPanelShowHide)
                    return;

                // Show/hide cannot be turned on without header context menus, so the request is
                // ignored silently.
                if (!AllowGroupHeaderContextMenuManagement && value)
                    return;

                m_allowGroupPanelShowHide = value;
            }
        }

        // Allows client code to override the computed minimum column width
        public int?            MinimumColumnWidthOverride
        {
            get
            {
                return (m_minimumColumnWidthOverride);
            }
            set
            {
                m_minimumColumnWidthOverride = value;
            }
        }

        // Padding between adjacent GroupPanel children
        public int                InterGroupPadding
        {
            get
            {
                return (m_interGroupPadding);
            }
            set
            {
                if (value == m_interGroupPadding)
                    return;
                
                m_interGroupPadding = value;
                PerformLayout();
            }
        }

        // If set, allows for automatic saving/reapplication of state data through the
        //  PersistentSettingsManager.
        // If string is set to null/empty, automatic saving/reapplication of state data
        //    no longer occurs.
        public string                PersistentSettingsKey
        {
            get
            {
                return (m_persistentSettingsKey);
            }
            set
            {
                if (value == m_persistentSettingsKey)
                    return;

                // If there's already persistent settings for us that need saving do so now
                if (PersistentSettingsManager.SettingsExist && !String.IsNullOrEmpty(PersistentSettingsKey))
                    PersistentSettingsManager.Instance.CreateOrUpdateSettingsForGroupPanelContainer(this);

                m_persistentSettingsKey = value;
                ReapplyState();
            }
        }

        // Returns the MinimumColumnWidth override if it is non-null otherwise
        //  returns the computed minimum column width based on children GroupPanel min widths.
        public virtual int MinimumColumnWidth
        {
            get
            {
                if (m_minimumColumnWidthOverride.HasValue)
                    return (m_minimumColumnWidthOverride.Value);
                return (ComputeMinimumWidth());
            }
        }

        // Ideal "single column" size for the group panel container
        // If there are no children group panels this just computes padding around
        //  minimum column width.  Otherwise it takes into account the minimum, maximum, and 
        //  preferred widths/heights of all children.
        public virtual Size IdealSingleColumnSize
        {
            get
            {
                return (GetIdealSingleColumnSize(0));
            }
        }

        // Access to this container's GroupPanel children
        public virtual GroupPanelEnumerable                GroupPanels
        {
            get
            {
                return (new GroupPanelEnumerable(Controls));
            }
        }

        #endregion Public & Protected Properties

        #region Private Properties

        protected virtual bool                    IsParentResizable
        {
            get
            {
                return (Parent is IResizableParent && ((IResizableParent)Parent).AllowParentResize);
            }
        }

        public new GroupPanelContainerControlCollection Controls
        {
            get
            {
                return ((GroupPanelContainerControlCollection)base.Controls);
            }
        }

        public override LayoutEngine LayoutEngine
        {
            get
            {
                return m_layoutEngine;
            }
        }


        // We override this to make sure the minimum size we pick is never smaller than the width of
        //  our children GroupPanels plus padding and the vertical scrollbar.
        public override Size MinimumSize
        {
            get 
            {
                Size minSize = base.MinimumSize;
                // The vertical scrollbar width is reserved even when the bar is hidden, so showing
                // the bar never forces children below their minimum.
                int desiredMinWidth = ComputeMinimumWidth() + Padding.Horizontal + SystemInformation.VerticalScrollBarWidth;
                if (minSize.Width < desiredMinWidth)
                    minSize.Width = desiredMinWidth;
                return (minSize); 
            }
            set { base.MinimumSize = value; }
        }

        #endregion Private Properties

        #region Constructor & Destructors

        public GroupPanelContainer() : this(null)
        {
        }

        // If non-null will store data for each GroupPanel into the PersistentSettingsManager
        //  with that key.  GroupPanel children added to this container will attempt to reload
        //  previously-saved settings for each GroupPanel.
        public GroupPanelContainer(string persistentSettingsKey)
        {
            // Set default layout preset
            m_layoutPreset            = GroupLayoutPreset.StrictTopDown;
            m_layoutEngine            = new TopDownLayoutEngine();
            

            // Control setup
            SetStyle(ControlStyles.ContainerControl, true);
            AllowDrop = true;

            // Default group container settings
            Margin     = new Padding(0);
            Padding    = new Padding(2);

            Text = "GroupPanelContainer";        // debugging

            // Default values
            m_allowMultipleOpenGroups                        = true;
            m_autoOpenOptions                                = GroupAutoOpenOptions.Always;
            m_allowGroupPanelReordering                        = false;
            m_allowGroupHeaderContextMenuManagement            = false;
            m_allowGroupPanelShowHide                        = false;
            m_activeDragGroupPanel                        = null;
            m_lastDragOverGroupPanel                        = null;
            m_lastDragOverGroupPanelIndex                    = -1;
            m_groupDisplayStateChangingDelegates            = new Dictionary<GroupPanel, GroupDisplayStateChangingDelegate>();
            m_groupDisplayStateChangedDelegates                = new Dictionary<GroupPanel, GroupDisplayStateChangedDelegate>();
            m_groupDragStartDelegates                        = new Dictionary<GroupPanel, EventHandler>();
            m_minimumColumnWidthOverride                    = null;
            m_interGroupPadding                             = DEFAULT_INTER_GROUP_PADDING;
            m_persistentSettingsKey                            = persistentSettingsKey;

            // Create our own component container to manage the lifetimes of our GroupHeader manipulation
            //  context menu strips
            m_componentContainer = new System.ComponentModel.Container();
            m_groupHeaderContextMenus = null;

            // Build the children scrollbars that we'll need later (this GroupPanelContainer will automagically
            //  show/hide them based on the size/state of its children)
            m_vscroll = new VScrollBar();
            m_hscroll = new HScrollBar();

            // The scrollbars start hidden with an empty range; OnLayout sizes and shows them.
            m_vscroll.Visible = m_hscroll.Visible = false;
            m_vscroll.Minimum = m_hscroll.Minimum = 0;
            m_vscroll.Maximum = m_hscroll.Maximum = 0;
            m_vscroll.Value   = m_hscroll.Value   = 0;
            m_vscroll.Scroll        += this.ScrollValueChanged;
            m_vscroll.ValueChanged  += this.ScrollValueChanged;
            m_hscroll.Scroll        += this.ScrollValueChanged;
            m_hscroll.ValueChanged  += this.ScrollValueChanged;

            // Add children to our collection
            Controls.IgnoreInvalidControls = true;
            Controls.Add(m_vscroll);
            Controls.Add(m_hscroll);
            Controls.IgnoreInvalidControls = false;
        }

        // Clean up any resources being used.
        protected override void Dispose(Boolean alsoDisposeManagedResources)
        {
            if (!IsDisposed)
            {
                // If caller is Finalizer do not further dispose the object, just release
                //    unmanaged resources
                if (alsoDisposeManagedResources)
                {                                        
                    // Last chance to save settings
                    if (PersistentSettingsManager.SettingsExist)
                    {
                        // Each panel saves its state before the container snapshot is written.
                        foreach (GroupPanel gp in GroupPanels)
                            gp.InvokeOnLastSaveSettingsChance();

                        PersistentSettingsManager.Instance.CreateOrUpdateSettingsForGroupPanelContainer(this);
                    }

                    // Dispose the component container if it exists
                    if (null != m_componentContainer)
                        m_componentContainer.Dispose();
                }
            }
            
            base.Dispose(alsoDisposeManagedResources);
        }
        #endregion Constructors & Destructors

        #region Overridden Base Class Event Handling Methods

        // Use our own control collection type so that only GroupPanels (and our own
        //  scrollbars) are accepted as children
        protected override ControlCollection CreateControlsInstance()
        {
            return (new GroupPanelContainerControlCollection(this));
        }

        // Our preferred size is our ideal single column size.
        public override Size GetPreferredSize(Size proposedSize)
        {
            return (IdealSingleColumnSize);
        }

        // Glue for saving/reapplying data
        protected override void OnVisibleChanged(EventArgs args)
        {
            base.OnVisibleChanged(args);

            if (PersistentSettingsManager.SettingsExist && Visible)
            {
                GroupPanelContainerSettings gpcs = PersistentSettingsManager.Instance.GetSettingsForGroupPanelContainer(this);
                if (null != gpcs)
                {
                    foreach (GroupPanel gp in GroupPanels)
                    {
                        GroupPanelSettings gps = gpcs.GetSettingsForGroupPanel(gp);
                        if (null != gps)
                            gp.Visible = gps.IsVisible;
                    }
                }
            }                
        }

        // Hooks up each GroupPanel child as it is added: applies our settings and any persisted
        //  state, and subscribes to its display state and drag notifications
        protected override void OnControlAdded(ControlEventArgs args)
        {
            base.OnControlAdded(args);

            GroupPanel gp = args.Control as GroupPanel;
            if (null == gp)
                return;

            gp.AutoOpenOptions = AutoOpenOptions;
            GroupPanelManager.Instance.RegisterGroupPanelOwner(gp.ID, this);

            // Reapply any persisted state for this GroupPanel
            if (PersistentSettingsManager.SettingsExist)
            {
                GroupPanelContainerSettings gpcs = PersistentSettingsManager.Instance.GetSettingsForGroupPanelContainer(this);
                if (null != gpcs)
                {
                    GroupPanelSettings gps = gpcs.GetSettingsForGroupPanel(gp);
                    if (null != gps)
                    {
                        gp.DisplayState = gps.DisplayState;
                        // Visibility is applied only when shown; otherwise OnVisibleChanged
                        // applies it later.
                        if (IsHandleCreated && Visible)
                            gp.Visible = gps.IsVisible;

                        // The panel is placed next to its saved neighbours so the stored order
                        // survives adding panels one by one.
                        int insertIndex = DetermineBestInsertIndex(gp, gpcs.GroupPanels);
                        Controls.SetChildIndex(gp, insertIndex);
                    }
                }
            }

            if (AllowGroupHeaderContextMenuManagement)
            {
                ContextMenuStrip cms = CreateContextMenuStripForGroupHeader();
                gp.ContextMenuStrip = cms;
                m_groupHeaderContextMenus[cms] = gp;
            }

            // If only one open group is allowed and another one is already open, close the new one
            if (!AllowMultipleOpenGroups && GroupDisplayState.Closed != gp.DisplayState)
            {
                bool otherGroupOpen = false;
                foreach (GroupPanel other in GroupPanels)
                {
                    if (other != gp && GroupDisplayState.Closed != other.DisplayState)
                    {
                        otherGroupOpen = true;
                        break;
                    }
                }

                if (otherGroupOpen)
                    gp.DisplayState = GroupDisplayState.Closed;
            }

            // The handlers are stored per panel so that OnControlRemoved can unsubscribe the same
            // delegate instances.
            GroupDisplayStateChangingDelegate changingHandler = new GroupDisplayStateChangingDelegate(ChildGroupPanelDisplayStateChanging);
            m_groupDisplayStateChangingDelegates[gp] = changingHandler;
            gp.GroupDisplayStateChanging += changingHandler;

            GroupDisplayStateChangedDelegate changedHandler = new GroupDisplayStateChangedDelegate(ChildGroupPanelDisplayStateChanged);
            m_groupDisplayStateChangedDelegates[gp] = changedHandler;
            gp.GroupDisplayStateChanged += changedHandler;

            EventHandler dragStartHandler = new EventHandler(ChildGroupPanelDragStart);
            m_groupDragStartDelegates[gp] = dragStartHandler;
            gp.DragStart += dragStartHandler;

            if (PersistentSettingsManager.SettingsExist)
                gp.InvokeOnNewSettingsAvailable();
        }

        // Saves the state of a GroupPanel child being removed and unhooks everything
        //  OnControlAdded hooked up
        protected override void OnControlRemoved(ControlEventArgs args)
        {
            GroupPanel gp = args.Control as GroupPanel;
            // Disposed panels are skipped and keep their handlers and menu entries.
            if (null != gp && !gp.IsDisposed)
            {
                if (PersistentSettingsManager.SettingsExist)
                {
                    gp.InvokeOnLastSaveSettingsChance();
                    PersistentSettingsManager.Instance.CreateOrUpdateSettingsForGroupPanelContainer(this);
                }

                if (AllowGroupHeaderContextMenuManagement)
                {
                    ContextMenuStrip gpStrip = null;
                    foreach (ContextMenuStrip cms in m_groupHeaderContextMenus.Keys)
                    {
                        if (m_groupHeaderContextMenus[cms] == gp)
                        {
                            gpStrip = cms;
                            break;
                        }
                    }

                    if (null != gpStrip)
                    {
                        gp.ContextMenuStrip = null;
                        m_groupHeaderContextMenus.Remove(gpStrip);
                        gpStrip.Dispose();
                    }
                }

                // Each subscription made in OnControlAdded is removed here, so the container keeps
                // no reference to the panel.
                gp.GroupDisplayStateChanging -= m_groupDisplayStateChangingDelegates[gp];
                m_groupDisplayStateChangingDelegates.Remove(gp);
                gp.GroupDisplayStateChanged -= m_groupDisplayStateChangedDelegates[gp];
                m_groupDisplayStateChangedDelegates.Remove(gp);
                gp.DragStart -= m_groupDragStartDelegates[gp];
                m_groupDragStartDelegates.Remove(gp);

                GroupPanelManager.Instance.UnregisterGroupPanelOwner(gp.ID);
            }

            base.OnControlRemoved(args);
        }


        // This is where most of the action is: this is our re-layout method.  Since all our children
        //  GroupPanels have been added we scan through the child width/heights and determine the actual size required
        //  for layout.  We then use this to decide whether scrollbars are needed etc.        
        // Note: this method may re-enter itself through its (potential) manipulation of m_vscroll and m_hscroll!
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // A zero-sized client area, for example while minimized, gives no meaningful layout,
            // so nothing is changed.
            if (ClientSize.Width <= 0 || ClientSize.Height <= 0)
                return;

            GroupPanelLayoutEngine layoutEngine = LayoutEngine as GroupPanelLayoutEngine;

            // Clear any previous restriction we imposed on our LayoutEngine about how it should
            //  view the size of this control when calculating its layout size
            layoutEngine.OverrideLayoutSize = null;
            Size requiredSize = layoutEngine.ComputeRequiredLayoutSize(this);
            // With nothing to lay out, both scrollbars are hidden and base layout is skipped.
            if (requiredSize.Width <= 0 || requiredSize.Height <= 0)
            {
                if (m_vscroll.Visible)
                    m_vscroll.Visible = false;
                if (m_hscroll.Visible)
                    m_hscroll.Visible = false;
                return;
            }

            // The default "size" parameter to LayoutCore is our ClientSize.  Modify this to be
            //  the maximum possible height we can attain (based on: our top, the maximum size
            //  of a resizable parent, our MaximumSize and the size of the working area
            //  of the display)
            Size size = ClientSize;
            if (IsParentResizable || AutoSize)
            {
                // First try to figure out how far down we can go based on the position of our top
                //  and the size of the display
                int desiredBottom = Top + requiredSize.Height;
                // Limits growth to the screen working area, keeping the non-client border below
                // the client area on screen.
                if (desiredBottom > SystemInformation.WorkingArea.Height)
                    desiredBottom = SystemInformation.WorkingArea.Height - (Bottom - ClientRectangle.Bottom);

                // Now we've got the maximum size we can be... but
                //   if we have a parent that imposes a maximum size we need to use that instead
                // Otherwise just set our height to the maximum height we could be
                if (IsParentResizable)
                    size = ControlUtilities.IntersectSizes(ControlUtilities.MutateSize(ClientSize,
                                                                                        null, 
                                                                                        desiredBottom - Top), 
                                                            ((IResizableParent)Parent).MaximumPossibleSize,
                                                            true);
                else
                    size = ControlUtilities.MutateSize(ClientSize, null, desiredBottom - Top);

                // If we have a maximum size we can't violate this either!
                if (MaximumSize.Height > 0)
                {
                    if (size.Height > MaximumSize.Height)
                        size.Height = MaximumSize.Height;
                }
                if (MaximumSize.Width > 0)
                {
                    if (size.Width > MaximumSize.Width)
                        size.Width = MaximumSize.Width;
                }
            }

            // Determine if scrollbars are necessary
            bool needVScroll = requiredSize.Height > size.Height;
            bool needHScroll = requiredSize.Width > size.Width;
            Size override_size = size;

            // If we need scrollbars we now override our layout engine size to make sure it does
            //  not think it has as much space for layout as our raw width/height.
            if (needVScroll)
                override_size.Width = override_size.Width - (SystemInformation.VerticalScrollBarWidth + Padding.Right);
            if (needHScroll)
                override_size.Height = override_size.Height - (SystemInformation.HorizontalScrollBarHeight + Padding.Bottom);

            (LayoutEngine as GroupPanelLayoutEngine).OverrideLayoutSize = override_size;
                                
            // Recompute the required size with knowledge of required scrollbars.
            requiredSize = layoutEngine.ComputeRequiredLayoutSize(this);

            // Set our scroll offset value
            if (needVScroll)
            {
                // The scroll value is clamped to the overflow amount, so content never scrolls
                // past its end after the required size shrinks.
                int maxLayoutHeight = requiredSize.Height - ClientSize.Height;                
                layoutEngine.VScrollOffset = -Math.Min(m_vscroll.Value, maxLayoutHeight);
            }
            else
                layoutEngine.VScrollOffset = 0;

            if (needHScroll)
            {
                int maxLayoutWidth = requiredSize.Width - ClientSize.Width;
                layoutEngine.HScrollOffset = -Math.Min(m_hscroll.Value, maxLayoutWidth);
            }
            else
                layoutEngine.HScrollOffset = 0;

            base.OnLayout(levent);

            // DoLayout done -- now we need to show/hide children scrollbars
            if (needVScroll)
            {
                // VERTICAL
                int SmallChange = size.Height / 5;
                int LargeChange = size.Height;
                int Minimum = 0;
                // Adding LargeChange makes Maximum - LargeChange + 1 the highest reachable value,
                // so the thumb can reach the overflow amount. For example, 500 required over a 300
                // client height with LargeChange 300 gives Maximum 500.
                int Maximum = Math.Max(m_vscroll.Minimum, requiredSize.Height - ClientSize.Height) + LargeChange;

                int Left = ClientRectangle.Right - SystemInformation.VerticalScrollBarWidth - Padding.Right;
                int Top = ClientRectangle.Top + Padding.Top;
                int Height = size.Height - Padding.Vertical - (needHScroll ? SystemInformation.HorizontalScrollBarHeight : 0);

                // Each property is written only when it differs, because writes can raise
                // ValueChanged and so re-enter OnLayout through ScrollValueChanged.
                if (!m_vscroll.Visible)
                    m_vscroll.Visible = true;
                if (m_vscroll.SmallChange != SmallChange)
                    m_vscroll.SmallChange = SmallChange;
                if (m_vscroll.LargeChange != LargeChange)
                    m_vscroll.LargeChange = LargeChange;
                if (m_vscroll.Minimum != Minimum)
                    m_vscroll.Minimum = Minimum;
                if (m_vscroll.Maximum != Maximum)
                    m_vscroll.Maximum = Maximum;
                if (m_vscroll.Left != Left)
                    m_vscroll.Left = Left;
                if (m_vscroll.Top != Top)
                    m_vscroll.Top = Top;
                if (m_vscroll.Height != Height)
                    m_vscroll.Height = Height;
            }
            else
            {
                // Resetting Value to 0 keeps a stale offset from coming back when the scrollbar is
                // needed again.
                m_vscroll.Minimum = m_vscroll.Maximum = m_vscroll.Value = 0;
                m_vscroll.Visible = false;
            }

            if (needHScroll)
            {
                // HORIZONTAL
                int SmallChange = size.Width / 5;
                int LargeChange = size.Width;
                int Minimum = 0;
                int Maximum = Math.Max(m_hscroll.Minimum, requiredSize.Width - ClientSize.Width) + LargeChange;

                int Top = ClientRectangle.Bottom - SystemInformation.HorizontalScrollBarHeight - Padding.Bottom;
                int Left = ClientRectangle.Left + Padding.Left;
                int Width = size.Width - Padding.Horizontal - (needVScroll ? SystemInformation.VerticalScrollBarWidth : 0);

                if (!m_hscroll.Visible)
                    m_hscroll.Visible = true;
                if (m_hscroll.SmallChange != SmallChange)
                    m_hscroll.SmallChange = SmallChange;
                if (m_hscroll.LargeChange != LargeChange)
                    m_hscroll.LargeChange = LargeChange;
                if (m_hscroll.Minimum != Minimum)
                    m_hscroll.Minimum = Minimum;
                if (m_hscroll.Maximum != Maximum)
                    m_hscroll.Maximum = Maximum;
                if (m_hscroll.Top != Top)
                    m_hscroll.Top = Top;
                if (m_hscroll.Left != Left)
                    m_hscroll.Left = Left;
                if (m_hscroll.Width != Width)
                    m_hscroll.Width = Width;
            }
            else
            {
                m_hscroll.Minimum = m_hscroll.Maximum = m_hscroll.Value = 0;
                m_hscroll.Visible = false;
            }

            // Lets a resizable parent follow the height chosen above.
            if (IsParentResizable)
                ((IResizableParent)Parent).OnParentResizeRequested(size);
        }

        // These are glue for reorder functionality
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);

            if (!AllowGroupPanelReordering)
                return;

            if (!drgevent.Data.GetDataPresent(GroupHeaderDragArgs.DataFormatName))
                return;            

            GroupHeaderDragArgs ghda = (GroupHeaderDragArgs)drgevent.Data.GetData(GroupHeaderDragArgs.DataFormatName);
            // Only drags of panels owned by this container are accepted, so a header from another
            // container cannot be reordered in here.
            if (this != GroupPanelManager.Instance.GetGroupPanelOwner(ghda.AffectedGroupPanelKey))
                return;

            m_activeDragGroupPanel                = GroupPanelManager.Instance.GetGroupPanel(ghda.AffectedGroupPanelKey);
            m_lastDragOverGroupPanel            = null;
            m_lastDragOverGroupPanelIndex        = -1;
            // Need the next line to have the drag cursor changed for us
            drgevent.Effect                        = DragDropEffects.Move;
        }

        // Extremely important: handles case of auto scroll and also GroupPanel drag & drop reordering
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            if (!AllowGroupPanelReordering)
                return;

            // Null when the drag did not start in a reorderable panel of this container; nothing
            // is done then.
            if (null == m_activeDragGroupPanel)
                return;

            // Handle the auto-scrolling case of GroupPanel reordering
            if (m_vscroll.Visible || m_hscroll.Visible)
            {
                Rectangle screenRect = RectangleToScreen(ClientRectangle);
                bool       didScroll = false;

                if (m_vscroll.Visible)
                {
                    // GetCursorPos is in screen coordinates, so the edges are compared against the
                    // client rectangle converted to screen coordinates.
                    if (Math.Abs(NativeMethods.GetCursorPos().Y - screenRect.Top) <= DRAG_AUTO_SCROLL_THRESHOLD)
                    {
                        // The value is clamped because writing a Value outside Minimum..Maximum
                        // throws.
                        m_vscroll.Value = ControlUtilities.Clamp<int>(m_vscroll.Value - DRAG_AUTO_SCROLL_INCREMENT, 
                            m_vscroll.Minimum, 
                            m_vscroll.Maximum);

                        didScroll = true;
                    }

                    if (Math.Abs(NativeMethods.GetCursorPos().Y - screenRect.Bottom) <= DRAG_AUTO_SCROLL_THRESHOLD)
                    {
                        m_vscroll.Value = ControlUtilities.Clamp<int>(m_vscroll.Value + DRAG_AUTO_SCROLL_INCREMENT,
                            m_vscroll.Minimum,
                            m_vscroll.Maximum);

                        didScroll = true;
                    }
                }

                if (m_hscroll.Visible)
                {
                    if (Math.Abs(NativeMethods.GetCursorPos().X - screenRect.Left) <= DRAG_AUTO_SCROLL_THRESHOLD)
                    {
                        m_hscroll.Value = ControlUtilities.Clamp<int>(m_hscroll.Value - DRAG_AUTO_SCROLL_INCREMENT,
                            m_hscroll.Minimum,
                            m_hscroll.Maximum);

                        didScroll = true;
                    }

                    if (Math.Abs(NativeMethods.GetCursorPos().X - screenRect.Right) <= DRAG_AUTO_SCROLL_THRESHOLD)
                    {
                        m_hscroll.Value = ControlUtilities.Clamp<int>(m_hscroll.Value + DRAG_AUTO_SCROLL_INCREMENT,
                            m_hscroll.Minimum,
                            m_hscroll.Maximum);

                        didScroll = true;
                    }
                }

                // We're done if we're in a scroll area (we don't mess with re-ordering of GroupPanels)
                if (didScroll)
                {
                    Invalidate();
                    Update();
                    return;
                }
            }

            // Handle the "re-order GroupPanels" case of GroupPanel reordering
            int overControlIndex = ComputeIndexOfGroupPanelAtPoint(new Point(drgevent.X, drgevent.Y));
            if (-1 == overControlIndex)
                return;
            GroupPanel overGroupPanel = (GroupPanel)Controls[overControlIndex];

            // If we've moved outside the area of the last GroupPanel we were over, and we're unexpectedly
            //  back on that group panel -- don't let the swap happen or it will just bounce around
            if (m_lastDragOverGroupPanel == overGroupPanel && m_lastDragOverGroupPanelIndex != overControlIndex)
                return;

            m_lastDragOverGroupPanel = overGroupPanel;
            m_lastDragOverGroupPanelIndex = overControlIndex;

            // If we're over another the active drag GroupPanel, order the GroupPanel we're over before the active
            //  drag GroupPanel
            int activeDragGroupPanelIndex = Controls.IndexOf(m_activeDragGroupPanel);
            if (overControlIndex != activeDragGroupPanelIndex)
            {
                // Suspend layout while we manipulate the child ordering (minimize redraw/auto relayout of
                //  children)
                SuspendLayout();

                // Manipulate child ordering so that we're in the new location
                int originalOverGroupPanelIndex = Controls.IndexOf(m_activeDragGroupPanel);
                GroupPanel formerOverGroupPanel = Controls[overControlIndex] as GroupPanel;

                // The two SetChildIndex calls swap the dragged panel and the panel under the
                // cursor.
                Controls.SetChildIndex(m_activeDragGroupPanel, overControlIndex);
                Controls.SetChildIndex(formerOverGroupPanel, originalOverGroupPanelIndex);

                // Now need to force a redraw in case the open/closed state has changed between
                //  the two
                formerOverGroupPanel.Renderer.ReformatHeaderAndContentPanel(
                    formerOverGroupPanel.Header, 
                    formerOverGroupPanel.ContentPanel
                    );
                
                m_activeDragGroupPanel.Renderer.ReformatHeaderAndContentPanel(
                    m_activeDragGroupPanel.Header, 
                    m_activeDragGroupPanel.ContentPanel
                    );

                // Resume layout (this will re-layout the children after we've messed with them)
                ResumeLayout(true);
            }
        }

        protected override void OnDragDrop(DragEventArgs args)
        {
	        base.OnDragDrop(args);

            // Drag & drop is done
	        m_activeDragGroupPanel = null;
            m_lastDragOverGroupPanel = null;
            m_lastDragOverGroupPanelIndex = -1;
        }

        // Handles our mouse wheel case of scrolling the "Down" content
        protected override void OnMouseWheel(MouseEventArgs args)
        {
	        if (!m_vscroll.Enabled)
		        return;

	        // The highest reachable Value of a WinForms scrollbar is Maximum - LargeChange + 1.
	        int maximum = m_vscroll.Maximum - m_vscroll.LargeChange + 1;
	        int scrollIncrement = MOUSE_WHEEL_SCROLL_INCREMENT;
    		
	        // A positive wheel delta means scrolling up, so the offset decreases.
	        if(args.Delta > 0)
		        scrollIncrement = -scrollIncrement;

	        // Clamps to the scrollbar range so that setting Value cannot throw
	        // ArgumentOutOfRangeException.
	        if (m_vscroll.Value + scrollIncrement < m_vscroll.Minimum)
		        scrollIncrement = m_vscroll.Minimum - m_vscroll.Value;
	        else if(m_vscroll.Value + scrollIncrement > maximum)
		        scrollIncrement = maximum - m_vscroll.Value;

	        if (scrollIncrement != 0)
		        m_vscroll.Value += scrollIncrement;
        }

        #endregion Overriden Base Class Event Handling Methods
        
        #region Other Protected Methods

        protected void SetCustomPersistentData(string customPersistentData)
        {
	        if(!PersistentSettingsManager.SettingsExist)
		        return;

	        GroupPanelContainerSettings gpcss = PersistentSettingsManager.Instance.GetSettingsForGroupPanelContainer(this);
	        if(null == gpcss)
	        {
		        gpcss = PersistentSettingsManager.Instance.CreateOrUpdateSettingsForGroupPanelContainer(this);
		        if(null == gpcss)
			        return;
	        }

	        gpcss.CustomPersistentData = customPersistentData;
        }

        protected string GetCustomPersistentData()
        {
	        if(!PersistentSettingsManager.SettingsExist)
		        return (null);

	        GroupPanelContainerSettings gpcss = PersistentSettingsManager.Instance.GetSettingsForGroupPanelContainer(this);
	        if(null == gpcss)
		        return (null);
	        else
		        return (gpcss.CustomPersistentData);
        }

        #endregion Other Protected Methods

        #region Private Methods

        // Compute the index of the GroupPanel child in our collection (specified in SCREEN COORDINATES!)
        private int            ComputeIndexOfGroupPanelAtPoint(Point pt)
        {
	        for (int i = 0; i < Controls.Count; ++i)
	        {
		        GroupPanel gp_ = (Controls[i] as GroupPanel);
		        if (null != gp_)
		        {
			        // The screen point is converted into each panel's own coordinates before the
			        // hit test.
			        if (gp_.ClientRectangle.Contains(gp_.PointToClient(pt)))
				        return (i);
		        }
	        }

	        return (-1);
        }

        // Used to implement the various modes of AllowMultipleOpenGroups.
        // Alt+click on a group opens that group and closes all others (all of them are asked
        //   first and any of them may cancel).  Otherwise, when multiple open groups are not
        //   allowed, opening a group first closes all the others.
        private void            ChildGroupPanelDisplayStateChanging(GroupPanel sender, GroupDisplayStateChangingEventArgs args)
        {
	        // Check the case of Alt+Click:  we shunt the Open/Close state around!
            if (Keys.Alt == Control.ModifierKeys)
	        {
                // Send off to all children a notification that _they_ are closing -- if any of them
                //  cancels we cancel the whole operation.
                foreach (GroupPanel gp in GroupPanels)
		        {
                    // Every open sibling is asked first; one veto cancels the whole request before
                    // any state changes.
                    if (sender != gp && GroupDisplayState.Closed != gp.DisplayState)
                    {
                        GroupDisplayStateChangingEventArgs foArgs = 
                            new GroupDisplayStateChangingEventArgs(gp.DisplayState, 
                                        GroupDisplayState.Closed, 
                                        GroupDisplayStateChangeReason.AnotherGroupOpening);
                        OnGroupPanelDisplayStateChanging(gp, foArgs);
                        if (true == foArgs.Cancel)
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
		        }

		        // Now tell the requesting GroupPanel to Open
		        if (GroupDisplayState.Closed == args.OldDisplayState)
		        {
			        GroupDisplayStateChangingEventArgs foArgs = 
				        new GroupDisplayStateChangingEventArgs(sender.DisplayState, 
							        GroupDisplayState.Open, 
							        GroupDisplayStateChangeReason.UserRequest);
			        OnGroupPanelDisplayStateChanging(sender, foArgs);
			        if (true == foArgs.Cancel)
                    {
                        args.Cancel = true;
                        return;
                    }
		        }

		        // This is the only panel we should be opening!
		        if (GroupDisplayState.Closed != args.OldDisplayState)
			        args.Cancel = true;
		        else
		        {
			        GroupDisplayStateChangedEventArgs foArgs = 
				        new GroupDisplayStateChangedEventArgs(sender.DisplayState, 
							        GroupDisplayState.Open,
							        GroupDisplayStateChangeReason.UserRequest);
			        // The sender is opened here and the original request is cancelled below, only
			        // in the open case, by returning normally with Cancel left false.
			        sender.DisplayState = GroupDisplayState.Open;
			        OnGroupPanelDisplayStateChanged(sender, foArgs);
		        }

		        // Now close everyone else without giving them a chance to cancel
		        foreach (GroupPanel gp in GroupPanels)
		        {
			        if (sender != gp && GroupDisplayState.Closed != gp.DisplayState)
			        {
				        GroupDisplayStateChangedEventArgs foArgs = 
					        new GroupDisplayStateChangedEventArgs(gp.DisplayState,
								        GroupDisplayState.Closed,
								        GroupDisplayStateChangeReason.AnotherGroupOpening);
				        gp.DisplayState = GroupDisplayState.Closed;
				        OnGroupPanelDisplayStateChanged(gp, foArgs);
			        }
		        }
	        }
            else
            {
                // MULTI-OPEN: If we intend to open something then we need to see if we allow for
                //  multiple opening, and, if we don't, first close all the other child panels BEFORE
                //  we open this one --
                if (GroupDisplayState.Open == args.NewDisplayState && false == AllowMultipleOpenGroups)
                {
                    // Send closing notification: wait for all children to accept this though to
                    //  decide if we're really going to open up
                    foreach (GroupPanel gp in GroupPanels)
                    {
                        if (sender != gp && GroupDisplayState.Closed != gp.DisplayState)
                        {
                            GroupDisplayStateChangingEventArgs foArgs =
                                new GroupDisplayStateChangingEventArgs(gp.DisplayState,
                                            GroupDisplayState.Closed,
                                            GroupDisplayStateChangeReason.AnotherGroupOpening);
                            OnGroupPanelDisplayStateChanging(gp, foArgs);
                            if (true == foArgs.Cancel)
                            {
                                args.Cancel = true;
                                return;
                            }
                        }
                    }

                    // Ask whether the requesting GroupPanel may open
                    if (GroupDisplayState.Closed == args.OldDisplayState)
                    {
                        GroupDisplayStateChangingEventArgs foArgs =
                            new GroupDisplayStateChangingEventArgs(sender.DisplayState,
                                GroupDisplayState.Open,
                                GroupDisplayStateChangeReason.UserRequest);
                        OnGroupPanelDisplayStateChanging(sender, foArgs);
                        if (true == foArgs.Cancel)
                        {
                            args.Cancel = true;
                            return;
                        }
                    }

                    // Now close the others forcibly without giving them a chance to
                    //  "cancel"
                    foreach (GroupPanel gp in GroupPanels)
                    {
                        if (sender != gp && GroupDisplayState.Closed != gp.DisplayState)
                        {
                            GroupDisplayStateChangedEventArgs foArgs =
                                new GroupDisplayStateChangedEventArgs(gp.DisplayState,
                                            GroupDisplayState.Closed,
                                            GroupDisplayStateChangeReason.AnotherGroupOpening);
                            gp.DisplayState = GroupDisplayState.Closed;
                            OnGroupPanelDisplayStateChanged(gp, foArgs);
                        }
                    }
                }
            }
        }

        private void            ChildGroupPanelDisplayStateChanged(GroupPanel sender, GroupDisplayStateChangedEventArgs args)
        {
            OnGroupPanelDisplayStateChanged(sender, args);
	        // A changed child state changes its height, so the container must lay out again.
	        PerformLayout();
        }

        // when a DragStart message goes to us we just decide whether to DoDragDrop or not
        protected void ChildGroupPanelDragStart(object sender, EventArgs args)
        {
            GroupPanel gp = (sender as GroupPanel);
            if (null == gp)
	            return;

            if (!AllowGroupPanelReordering)
                return;

	        DataObject dataObject = new DataObject(GroupHeaderDragArgs.DataFormatName,
                new GroupHeaderDragArgs(gp));

	        // DoDragDrop blocks until the drop finishes; OnDragEnter and OnDragOver run during
	        // this call.
	        DoDragDrop(dataObject, DragDropEffects.Move);
        }

        protected virtual void OnGroupPanelDisplayStateChanging(GroupPanel sender, GroupDisplayStateChangingEventArgs args)
        {
            if (null != GroupPanelDisplayStateChanging)
                GroupPanelDisplayStateChanging(sender, args);
        }

        protected virtual void OnGroupPanelDisplayStateChanged(GroupPanel sender, GroupDisplayStateChangedEventArgs args)
        {
            if (null != GroupPanelDisplayStateChanged)
                GroupPanelDisplayStateChanged(sender, args);
        }

        protected virtual void OnGroupHeaderContextMenuOpening(GroupHeaderContextMenuOpeningEventArgs args)
        {
            if (null != GroupHeaderContextMenuOpening)
                GroupHeaderContextMenuOpening(this, args);
        }

        protected virtual void ScrollValueChanged(object sender, EventArgs args)
        {
	        PerformLayout();
        }

        #endregion Other Protected Methods

        #region Public Methods

        // Activate the specified GroupPanel child (forces it open).  Ignores if the GroupPanel
        //  is already open!
        public virtual void ActivateGroup(int index)
        {
            // The index counts GroupPanels only, not the scrollbars.
            ActivateGroup(GroupPanels[index]);
        }

        public virtual void ActivateGroup(GroupPanel groupToActivate)
        {
	        if (null == groupToActivate)
		        return;

	        // If it's already open don't bother!
	        if (GroupDisplayState.Closed != groupToActivate.DisplayState)
		        return;

            // Let the group know it's requested to open up and ask for delegate consideration.
            GroupDisplayStateChangingEventArgs foArgs =
		        new GroupDisplayStateChangingEventArgs(groupToActivate.DisplayState, 
					        GroupDisplayState.Open,
					        GroupDisplayStateChangeReason.UserRequest);

            // If user does not cancel this operation we open up the group (closing all others
	        //  if only one open group is allowed)
	        OnGroupPanelDisplayStateChanging(groupToActivate, foArgs);
	        // A cancel from the activating group itself stops the request before any sibling is
	        // asked.
	        if (true == foArgs.Cancel)
		        return;

            if (!AllowMultipleOpenGroups)
            {
				// Ask all other open groups whether they may be closed; any of them may cancel
				foreach (GroupPanel gp in GroupPanels)
				{
					if (groupToActivate != gp && GroupDisplayState.Closed != gp.DisplayState)
					{
						GroupDisplayStateChangingEventArgs moFargs =
							new GroupDisplayStateChangingEventArgs(gp.DisplayState,
										GroupDisplayState.Closed,
										GroupDisplayStateChangeReason.AnotherGroupOpening);
						OnGroupPanelDisplayStateChanging(gp, moFargs);
						// A veto from any sibling leaves every group unchanged, because closing
						// happens only in the next loop.
						if (true == moFargs.Cancel)
							return;
					}
				}

				// Tell all other groups we're forcing them closed
				foreach (GroupPanel gp in GroupPanels)
				{
					if (groupToActivate != gp && GroupDisplayState.Closed != gp.DisplayState)
					{
						GroupDisplayStateChangedEventArgs moFargs =
							new GroupDisplayStateChangedEventArgs(gp.DisplayState,
										GroupDisplayState.Closed,
										GroupDisplayStateChangeReason.AnotherGroupOpening);
						gp.DisplayState = GroupDisplayState.Closed;
						OnGroupPanelDisplayStateChanged(gp, moFargs);
					}
				}
			}

	        // NOW WE CAN OPEN GROUP
            {
		        GroupDisplayStateChangedEventArgs fArgs =
			        new GroupDisplayStateChangedEventArgs(groupToActivate.DisplayState,
						        GroupDisplayState.Open,
						        GroupDisplayStateChangeReason.UserRequest);
		        groupToActivate.DisplayState = GroupDisplayState.Open;
		        OnGroupPanelDisplayStateChanged(groupToActivate, fArgs);

		        // Explicit layout force since we know that what we just did requires action!
		        PerformLayout();
            }
        }

        // Deactivates the speicified GroupPanel child (forces it closed).  Ignores if
        //  the GroupPanel is already closed!
        public virtual void DeactivateGroup(int index)
        {
            // The index counts GroupPanels only, not the scrollbars.
            DeactivateGroup(GroupPanels[index]);
        }

        public virtual void DeactivateGroup(GroupPanel groupToDeactivate)
        {
	        // If it's already closed don't bother!
	        if (GroupDisplayState.Closed == groupToDeactivate.DisplayState)
		        return;

            // Let the group know it's requested to close and ask for delegate consideration.
            GroupDisplayStateChangingEventArgs foArgs = new 
                    GroupDisplayStateChangingEventArgs(groupToDeactivate.DisplayState, 
                                GroupDisplayState.Closed, 
                                GroupDisplayStateChangeReason.UserRequest);

            // If the request is cancelled the group stays open
            OnGroupPanelDisplayStateChanging(groupToDeactivate, foArgs);
            if (true == foArgs.Cancel)
		        return;

	        // Now have the group close
	        {
                GroupDisplayStateChangedEventArgs fArgs = new
                    GroupDisplayStateChangedEventArgs(groupToDeactivate.DisplayState, 
                        GroupDisplayState.Closed, 
                        GroupDisplayStateChangeReason.UserRequest);
                groupToDeactivate.DisplayState = GroupDisplayState.Closed;
                OnGroupPanelDisplayStateChanged(groupToDeactivate, fArgs);
            }

            PerformLayout();
        }


        // Removes all GroupPanel children (and disposes them by default)
        public virtual void RemoveAllGroups()
        {
	        RemoveAllGroups(true);
        }

        public virtual void RemoveAllGroups(bool alsoDispose)
        {
	        Control[] children = new Control[Controls.Count];
	        // The children are copied before Clear, so the removed panels can still be disposed
	        // afterwards.
	        Controls.CopyTo(children, 0);

	        SuspendLayout();
	        Controls.Clear();
	
	        // Add built-in children
	        Controls.IgnoreInvalidControls = true;
	        Controls.AddRange(new Control[] { m_vscroll, m_hscroll });
	        Controls.IgnoreInvalidControls = false;
    	
	        ResumeLayout();
	
	        if (true == alsoDispose)
	        {
		         // Only GroupPanels should be removed
		        foreach (Control c in children)
		        {
			        if (c is GroupPanel)
				        c.Dispose();
		        }
	        }
        }

        // Allows mouse wheel events to be forwarded to this container
        public void                    InvokeMouseWheelEventHandler(MouseEventArgs args)
        {
	        OnMouseWheel(args);
        }
        #endregion Public Methods

        #region Public Helper & Utility Methods

        // Helper method that computes our MinimumColumnWidth
        private int                    ComputeMinimumWidth()
        {
	        int minWidth = 0;
	        foreach (GroupPanel gp in GroupPanels)
	        {
		        // The widest child minimum wins; with no groups the result is 0.
		        if (gp.MinimumSize.Width > minWidth)
			        minWidth = gp.MinimumSize.Width;
	        }

	        return (minWidth);
        }

        /// <summary>
        /// Ideal "single column" size for the group panel container
        /// If there are no children group panels this just computes padding around
        ///  minimum column width.  Otherwise it takes into account the minimum, maximum, and 
        ///  preferred widths/heights of all children.  
        /// </summary>
        public virtual Size              GetIdealSingleColumnSize(int proposedWidth)
        {
            // Allocate the greater of our usable width (proposedWidth - padding) and
            //  our computed minimal column width.  This allows proposed (i.e. desired)
            //  column widths to override our computation.
            int usableWidth = Math.Max(Padding.Horizontal + MinimumColumnWidth, proposedWidth);
            // N groups have N-1 gaps. With no groups this subtracts one InterGroupPadding from the
            // padding.
            int usableHeight = Padding.Vertical +
                ((GroupPanels.Count - 1) * InterGroupPadding);

            // Column height is simply the vertical padding plus the prerequisite height of
            //  each child panel:  this takes into account all constraints (minimum, maximum,
            //  preferred heights in prediction of what we'll do to respond to this size
            //  request when re-layout occurs.
            foreach (GroupPanel gp in GroupPanels)
                usableHeight += gp.GetPreferredSize(new Size(usableWidth - Padding.Horizontal, 0)).Height;

            return (new Size(usableWidth, usableHeight));
        }

        internal int            DetermineBestInsertIndex(GroupPanel groupPanelToInsert, List<GroupPanelSettings> groupPanelSettings)
        {
            // FindIndex returns -1 when this panel has no saved entry. The first loop then does
            // nothing and the second loop scans the whole list from the start.
            int index = groupPanelSettings.FindIndex(gps => 
            { 
                return (gps.PersistentSettingsKey == groupPanelToInsert.PersistentSettingsKey); 
            });
	
            List<GroupPanel> children = new List<GroupPanel>(GroupPanels);
            GroupPanel gp;

            // Places the panel directly after the nearest earlier group in the saved order that is
            // already a child. For example, with saved order A,B,C and only A present, inserting C
            // returns A's index + 1.
            for (int i = index - 1; i >= 0; i--)
            {
                gp = children.Find(gp_ =>
                {
                    return (gp_.PersistentSettingsKey == groupPanelSettings[i].PersistentSettingsKey);
                });

                if (null != gp)
                    return (Controls.IndexOf(gp) + 1);
            }

            // If no earlier saved group is present, place the panel before the nearest later saved
            // group that is already a child.
            for (int i = index + 1; i < groupPanelSettings.Count; i++)
            {
                gp = children.Find(gp_ =>
                {
                    return (gp_.PersistentSettingsKey == groupPanelSettings[i].PersistentSettingsKey);
                });

                if (null != gp)
                    return (Controls.IndexOf(gp));
            }

            // Fallback when no saved neighbour is present: the last slot of the control
            // collection.
            return (Controls.Count - 1);
        }

        #endregion Public Helper & Utility Methods

        #region Helper Methods & Class Support

        // Fills the GroupHeader context menu just before it opens.  The AutoPopManager is
        //  pinned while the menu is open and unpinned again once it closes.
        private void            OnGroupHeaderContextMenuStripOpening(object sender, CancelEventArgs args)
        {
	        ContextMenuStrip contextMenu = sender as ContextMenuStrip;
	        if (null == contextMenu)
	        {
		        // We only handle context menu strips
		        args.Cancel = true;
		        return;
	        }

	        // Find the positional context at which we were called
	        GroupPanel ctxGroupPanel = m_groupHeaderContextMenus[contextMenu];
	        if (null == ctxGroupPanel)
	        {
		        // We only handle context menu strips registered to our GroupPanel children
		        args.Cancel = true;
		        return;
	        }

	        args.Cancel = false;

	        // Pin the context menu in
	        AutoPopManager.Instance.Pinned = true;
	
	        // Fire off the event notification and handle updates to the ContextMenuStrip before
	        //    it pops up
	        GroupHeaderContextMenuOpeningEventArgs fArgs =
		        new GroupHeaderContextMenuOpeningEventArgs(ctxGroupPanel);

	        // First the GroupPanelContainer
	        OnGroupHeaderContextMenuOpening(fArgs);

	        // Now the GroupPanel
	        ctxGroupPanel.EmitGroupHeaderContextMenuOpeningEvent(fArgs);

	        // Update the ContextMenuStrip that the user will see to match whatever the
	        //   user has requested.
	        contextMenu.Items.Clear();

	        if (false == fArgs.HaveMenuItemsBeenAdded)
	        {
		        // Build the default context menu
		        FillShowHideMenu(contextMenu.Items);
	        }
	        else
	        {
		        // Always the container items
		        if (0 < fArgs.FromContainerMenuItems.Count)
		        {
			        foreach (ToolStripItem tsi in fArgs.FromContainerMenuItems)
				        contextMenu.Items.Add(tsi);
			        contextMenu.Items.Add(new ToolStripSeparator());
		        }

		        // Then Group-specific items if any
		        if (0 < fArgs.FromGroupMenuItems.Count)
		        {
			        foreach (ToolStripItem tsi in fArgs.FromGroupMenuItems)
				        contextMenu.Items.Add(tsi);
			        contextMenu.Items.Add(new ToolStripSeparator());
		        }

		        // Then Other items if any
		        if (0 < fArgs.FromOtherMenuItems.Count)
		        {
			        foreach (ToolStripItem tsi in fArgs.FromOtherMenuItems)
				        contextMenu.Items.Add(tsi);
			        contextMenu.Items.Add(new ToolStripSeparator());
		        }

		        // Add show/hide submenu
		        ToolStripMenuItem showHideGroups = new ToolStripMenuItem(Bentley.UI.Properties.Resources.MENUITEM_ShowHideGroup);
		        FillShowHideMenu(showHideGroups.DropDownItems);
		        contextMenu.Items.Add(showHideGroups);
	        }
        }

        private void            FillShowHideMenu(ToolStripItemCollection parentCollection)
        {
	        // Check/Uncheck items.
	        // Also, require that we don't check off the last item because of how this is implemented!
	        int visibleCount = 0;
	        foreach (GroupPanel gp in GroupPanels)
	        {
		        if (gp.Visible)
			        visibleCount++;
	        }

	        // The actual menu items
	        foreach (GroupPanel gp in GroupPanels)
	        {
		        ToolStripMenuItem gpMenuItem = new ToolStripMenuItem(gp.Title);
		        gpMenuItem.Checked = gp.Visible;
                // The last visible group cannot be unchecked, so at least one group always stays
                // visible.
                gpMenuItem.Enabled = !gpMenuItem.Checked || visibleCount > 1;
		        gpMenuItem.Tag = gp;
                if (gpMenuItem.Enabled)
                {
                    gpMenuItem.Click += (sender, args) =>
                    {			
			            // Reverse visibility of our group panel
			            ToolStripMenuItem thisMenu = sender as ToolStripMenuItem;
			            if (null == thisMenu)
				            return;

                        GroupPanel curGroupPanel = thisMenu.Tag as GroupPanel;
                        if (null == curGroupPanel)
				            return;

			            curGroupPanel.Visible = !curGroupPanel.Visible;
		            };
                }

		        parentCollection.Add(gpMenuItem);
	        }

	        // Add Restore All option at the bottom of the list
	        parentCollection.Add(new ToolStripSeparator());
	        ToolStripMenuItem miRestoreAll = new ToolStripMenuItem(Bentley.UI.Properties.Resources.MENUITEM_ShowAllGroups);
            // Restore All is enabled only when at least one group is hidden.
            miRestoreAll.Enabled = !(visibleCount == GroupPanels.Count);
            if (miRestoreAll.Enabled)
            {
                miRestoreAll.Click += (sender, args) =>
                {
                    ToolStripMenuItem rAll = sender as ToolStripMenuItem;
                    if (null == rAll)
                        return;

                    SuspendLayout();
                    foreach (GroupPanel gp in GroupPanels)
                        gp.Visible = true;
                    ResumeLayout(true);
                };
            }

	        parentCollection.Add(miRestoreAll);
        }

        private ContextMenuStrip    CreateContextMenuStripForGroupHeader()
        {
	        // Created on m_componentContainer so Dispose releases every strip with it.
	        ContextMenuStrip cms = new ContextMenuStrip(m_componentContainer);
	        cms.Renderer = Bentley.UI.Drawing.BentleyToolStripProfessionalRenderer.SharedInstance;

	        // Need to dynamically update this based on the associated control
	        cms.Opening += this.OnGroupHeaderContextMenuStripOpening;

	        // Also need to unpin once the context menu closes
	        cms.Closed += this.OnGroupHeaderContextMenuStripClosed;

	        return (cms);
        }

        private void            OnGroupHeaderContextMenuStripClosed(object sender, ToolStripDropDownClosedEventArgs args)
        {
	        // Make sure the AutoPopManager is UNPINNED once the context menu has closed
	        AutoPopManager.Instance.Pinned = false;
        }

        #region Stuff For GroupPanel State Persistent/Auto-Reapplication

	    private GroupPanel            FindGroupPanelByPersistentSettingsID(string id)
	    {
		    foreach (GroupPanel gp in GroupPanels)
		    {
                if (gp.PersistentSettingsKey == id)
			        return (gp);
		    }

		    return (null);
	    }

        // Reapplies the persisted order of the GroupPanel children.
        private void            ReapplyState()
        {
	        // Easy case first:  we haven't accepted any GroupPanel children yet so we don't
	        //  have any work to do
	        if (0 == GroupPanels.Count)
		        return;

	        // If no state available nothing to load
	        if (!PersistentSettingsManager.SettingsExist)
		        return;

	        GroupPanelContainerSettings gpcs = PersistentSettingsManager.Instance.GetSettingsForGroupPanelContainer(this);
	        if (null == gpcs)
		        return;

	        // OK: go to work
	        // First we suspend layout while we pull each GroupPanel child out and then in the
	        //  order we found them in the settings
	        SuspendLayout();

	        // One by one remove children and re-add them...
	        List<GroupPanel> controlList = new List<GroupPanel>();

	        // Panels are removed and re-added in saved order, so they end up in that order after
	        // the scrollbars. Panels with no saved entry stay where they were, before the re-added
	        // ones.
	        foreach (GroupPanelSettings child in gpcs.GroupPanels)
	        {
		        GroupPanel gp = FindGroupPanelByPersistentSettingsID(child.PersistentSettingsKey);
		        if (null != gp)
		        {
			        controlList.Add(gp);
			        Controls.Remove(gp);
		        }
	        }

	        // ... and then back in their stored order
	        foreach (GroupPanel gp in controlList)
		        Controls.Add(gp);

	
	        // Done!
	        ResumeLayout();
        }

        // Explicitly trigger a save operation for this container's state
        public void                                    SavePersistentSettings()
        {
	        if (PersistentSettingsManager.SettingsExist)
		        PersistentSettingsManager.Instance.CreateOrUpdateSettingsForGroupPanelContainer(this);
        }
        #endregion Stuff For GroupPanel State Persistent/Auto-Reapplication

        #endregion Helper Methods & Class Support
        
        #region Supporting Declarations

        // Iterator support
        public sealed class                            GroupPanelEnumerable : IEnumerable<GroupPanel>
        {
	        private GroupPanelContainerControlCollection m_controls;

	        public GroupPanelEnumerable(GroupPanelContainerControlCollection cc)
	        {
		        m_controls = cc;
	        }

	        IEnumerator<GroupPanel> IEnumerable<GroupPanel>.GetEnumerator()
	        {
		        return new GroupPanelControlEnumerator(m_controls);
	        }

	        System.Collections.IEnumerator IEnumerable.GetEnumerator()
	        {
		        return new GroupPanelControlEnumerator(m_controls);
	        }

	        public int                Count
	        {
		        get
		        {
			        int iCnt = 0;

			        foreach (Control c in m_controls)
			        {
				        if (c is GroupPanel)
					        ++iCnt;
			        }

			        return (iCnt);
		        }
	        }

	        public GroupPanel First
	        {
		        get
		        {
			        if (0 == Count)
				        return null;
			        return (this[0]);
		        }
	        }

	        public GroupPanel Last
	        {
		        get
		        {
			        int iCount = Count;
			        if (0 == iCount)
				        return null;
			        return (this[iCount - 1]);
		        }
	        }

	        public GroupPanel        this[int index]
	        {
		        get
		        {
			        // Only the upper bound is checked; a negative index is not rejected here.
			        if (index >= Count)
				        throw (new IndexOutOfRangeException("Argument 'index' out of range."));

			        int realIndex = 0;
			        int foundCount = -1;

			        for (realIndex = 0; (realIndex < m_controls.Count && foundCount != index); ++realIndex)
			        {
				        if (m_controls[realIndex] is GroupPanel)
					        ++foundCount;
			        }

			        // The loop increments realIndex once more after the match is counted, so the
			        // matching control sits at realIndex - 1.
			        return ((GroupPanel)m_controls[realIndex - 1]);
		        }
	        }

	        public int                IndexOf(GroupPanel groupPanel)
	        {
		        int raw_index = 0;
		        int cooked_index = 0;

		        // cooked_index counts only GroupPanels before the match, so it is the position
		        // among groups, not among all controls. For example, with controls [vscroll,
		        // hscroll, A, B], B gives 1.
		        for (raw_index = 0; (raw_index < m_controls.Count && m_controls[raw_index] != groupPanel); ++raw_index)
		        {
			        if (m_controls[raw_index] is GroupPanel)
				        ++cooked_index;
		        }

		        // Distinguishes finding the panel from running off the end of the collection,
		        // which gives -1.
		        if (raw_index < m_controls.Count && m_controls[raw_index] == groupPanel)
			        return (cooked_index);

		        return (-1);
	        }

	        #region Supporting Declarations

	        public sealed class                        GroupPanelControlEnumerator : IEnumerator<GroupPanel>
	        {
		        private GroupPanelContainerControlCollection m_controls;
		        private int m_currIndex;

                #region Implementation of IEnumerator<T>

		        void                    System.Collections.IEnumerator.Reset()
		        {
			        m_currIndex = -1;
		        }

		        GroupPanel            IEnumerator<GroupPanel>.Current
		        {
			        get
			        {
				        return (m_controls[m_currIndex] as GroupPanel);
			        }
		        }

		        Object                IEnumerator.Current
		        {
			        get
			         {
				        return (m_controls[m_currIndex]);
			        }
		        }

		        // Nothing to release
		        public void                    Dispose()
		        {
		        }

		        Boolean                IEnumerator.MoveNext()
		        {
			        // Skips the scrollbars and any other non-GroupPanel children, so Current is
			        // always a GroupPanel while MoveNext returns true.
			        while (++m_currIndex < m_controls.Count && !(m_controls[m_currIndex] is GroupPanel))
				        ;

			        return (m_currIndex < m_controls.Count);
		        }

                #endregion Implementation of IEnumerator<T>

                #region Public Constructors & Destructors

		        public GroupPanelControlEnumerator(GroupPanelContainerControlCollection cc)
		        {
			        m_controls = cc;
			        ((System.Collections.IEnumerator)this).Reset();
		        }

                #endregion Public Constructor & Destructors
	        }

	        #endregion Supporting Declarations
        }
        #endregion Supporting Declarations
    }
}
