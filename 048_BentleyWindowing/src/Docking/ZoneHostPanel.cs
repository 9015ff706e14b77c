using System;
using System.Drawing; 
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml;

using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// The ZonePanel is a zone that displays child zones
    /// in a arrangement determined by the host zone type.
    /// </summary>
    /// <remarks>
    /// The panels can be arranged vertical or horizontal 
    /// i.e. alows us to have multiple child zones in each column
    /// and also to have a tabbed docking area of multiple child zones.
    /// </remarks>
public class ZoneHostPanel : ZoneHostPanelBase
{
    private Bentley.Windowing.Docking.Controls.TabStrip _tabStrip = null;
    private Bentley.Windowing.Docking.Controls.CaptionBase _caption = null;
    private bool _reorganizing = false;
    private bool _previouslyExpanded = false;
    private ZoneCollection _hiddenChildZones = new ZoneCollection();
    string _savedSelectedZoneId = null; // pre-read value.

    #region Construction and basic behavior

    /// <summary>
    /// Base contructor that sets up the zone and adds the base controls
    /// The Owner Property must be set before the ZoneContent is displayed
    /// </summary>
    public ZoneHostPanel( System.Guid zoneId, WindowManager manager, ZoneHost owner, ZoneHostType zoneHostType )
        : base( zoneId, manager, owner, zoneHostType, ZoneContentType.Panel )
    {
        if ( zoneHostType == ZoneHostType.Tabbed )
        {
            _tabStrip = new TabStrip();
            _tabStrip.TabDragStart += new MouseEventHandler( OnTabDragStart );
            _tabStrip.TabDragMove += new MouseEventHandler( OnTabDragMove );
            _tabStrip.TabDragEnd += new MouseEventHandler( OnTabDragEnd );
            _tabStrip.TabDragAbort += new MouseEventHandler( OnTabDragAbort );
            _tabStrip.SelectionChanged += new TabSelectionChangedEventHandler( OnTabChanged );
            _tabStrip.TabGotFocus += new EventHandler( OnTabGotFocus );
            _tabStrip.TabDoubleClick += new TabDoubleClickEventHandler( OnTabDblClick );
            _tabStrip.Dock = DockStyle.Bottom;
            _tabStrip.ParentZone = this;
            _tabStrip.BackColor = GetColorSchemeBackColor();
            Controls.Add( _tabStrip );

            _caption = new Bentley.Windowing.Docking.Controls.CaptionPanel();

            _caption.Dock = DockStyle.Top;
            _caption.Pinned = ( Unpinned == false );

            Controls.Add( _caption );

            ( _caption as Controls.CaptionFrameBase ).CloseClick += new EventHandler( Caption_CloseClick );
            ( _caption as Controls.CaptionFrameBase ).PinClick += new EventHandler( Caption_PinClick );
            ( _caption as Controls.CaptionFrameBase ).UndockClick += new EventHandler( Caption_UndockClick );
            ( _caption as Controls.CaptionFrameBase ).AutoHideClick += new EventHandler( Caption_AutoHideClick );
            ( _caption as Controls.CaptionFrameBase ).AutoHideGroupClick += new EventHandler( Caption_AutoHideGroupClick );
        }

        if (owner != null)
        {
            State = owner.State;
        }
        else
        {
            State = ZoneState.Docked;
        }

        _savedSelectedZoneId = null;
    }

    public ZoneHostPanel( WindowManager manager, ZoneHost owner, ZoneHostType zoneHostType )
        : this( System.Guid.NewGuid(), manager, owner, zoneHostType )
    {
    }

    public override void Refresh()
    {
        if ( _tabStrip != null )
            _tabStrip.BackColor = GetColorSchemeBackColor();

        base.Refresh();
    }


    protected override void Dispose( bool disposing )
    {
        if ( disposing )
        {
            if ( _caption != null )
            {
                _caption.Dispose();
                _caption = null;
            }
        }

        base.Dispose( disposing );
    }

    public override void HideCaption()
    {
        if ( _caption != null )
            _caption.Hide();
    }

    public override void ShowCaption()
    {
        if ( _caption != null )
            _caption.Show();
    }

    public override void UpdateCaption()
    {
        if ( _caption != null && _caption.Visible == true )
            _caption.Refresh();
    }

    #endregion

    public override bool IsActiveZone
    {
        get
        {
            bool isActive = false;

            if ( _tabStrip != null && _tabStrip.SelectedTab != null && _tabStrip.SelectedTab.Control != null )
                isActive = ( ( _tabStrip.SelectedTab.Control is Zone ) && ( _tabStrip.SelectedTab.Control as Zone ).IsActiveZone );

            return isActive;
        }
    }

    /// <summary>
    /// returns the current active content zone if there is one.
    /// </summary>
    public override Zone ActiveContentZone
    {
        get
        {
            if ( _tabStrip != null && _tabStrip.SelectedTab != null )
                return _tabStrip.SelectedTab.Control as Zone;
            return null;
        }
    }

    public override ZoneState State
    {
        set
        {
            base.State = value;

            if ( _caption != null )
            {
                _caption.Pinned = ( Unpinned == false );
            }
        }
    }

    public override void SetStateOfChildren( ZoneState state )
    {
        ZoneCollection list = GetAllContentZones();
        foreach ( Zone zone in list )
        {
            zone.State = state;
            if ( zone is ZoneHost )
                ( zone as ZoneHost ).SetStateOfChildren( state );
        }
    }

    private bool AutoHideGroupOk( ZoneHostPanel hostPanel )
    {
        bool retVal = false;
        if ( hostPanel == null || hostPanel.HostType == ZoneHostType.Tabbed || hostPanel.CanAutoHide == false )
            return false;

        ZoneCollection list = hostPanel.GetVisibleContentZones();
        if ( list != null )
        {
            retVal = ( list.Count > 1 );
            if ( retVal == false && list.Count > 0 )
                retVal = AutoHideGroupOk( list[ 0 ] as ZoneHostPanel );
        }

        return retVal;
    }

    internal override bool CanAutoHideGroup
    {
        get
        {
            if ( TopZoneHostPanel != null )
            {
                return ( TopZoneHostPanel.CanAutoHide && TopZoneHostPanel.CanAutoHideGroup );
            }
            return AutoHideGroupOk( this );
        }
    }

    internal override bool Undockable
    {
        get
        {
            // You cannot undock a group of auto-hidden windows.
            if ( State == ZoneState.AutoHideGroup )
                return false;

            Zone zone = ActiveContentZone;
            return ( zone == null || zone.Undockable == true );
        }
    }

    internal override bool Closeable
    {
        get
        {
            Zone zone = ActiveContentZone;

            // You cannot close a group of auto-hidden windows.
            if ( State == ZoneState.AutoHideGroup )
                return false;

            return ( zone == null || zone.Closeable == true );
        }
    }


    public override void DockContent( ZoneHost contentZone, Rectangle approxDestination, ZoneLocationType dockLocation )
    {
        if ( dockLocation == ZoneLocationType.TabZone )
        {
            if ( HostType != ZoneHostType.Tabbed )
            {
                ZoneHost zone = OwnerZone.SubstituteZone( this, dockLocation, approxDestination.Size );
                zone.DockContent( contentZone, approxDestination, dockLocation );
            }
            else
            {
                // this must be our own and we are a tab zone
                foreach ( Zone child in contentZone.GetAllContentZones() )
                {
                    DockContent( child, approxDestination, dockLocation );
                }
            }
        }
        else
        {
            base.DockContent( contentZone, approxDestination, dockLocation );
        }
    }

    public override void DockContent( ZoneToolbar contentZone, Rectangle approxDestination, ZoneLocationType dockLocation )
    {
        // Toolbars are not docked in a host panel.
    }

    public override void DockContent( ZonePanel contentZone, Rectangle approxDestination, ZoneLocationType dockLocation )
    {
        contentZone.NotifyDockChanging( this, true );

        if ( HostType != ZoneHostType.Tabbed )
        {
            base.DockContent( contentZone, approxDestination, dockLocation );
        }
        else
        {
            // the only valid location for this is the tab
            // and we don't worry about validation
            if ( dockLocation == ZoneLocationType.TabZone )
            {
                try
                {
                    SuspendLayout();
                    DockTabbedContent( contentZone, approxDestination, dockLocation );
                }
                finally
                {
                    ResumeLayout();
                }
            }
            else
            {
                ZoneHost zone = OwnerZone.SubstituteZone( this, dockLocation, approxDestination.Size );
                zone.DockContent( contentZone, approxDestination, dockLocation );
            }
        }

        contentZone.NotifyDockChanged( this, true );
    }

    private void DockTabbedContent( ZonePanel contentZone, Rectangle approxDestination, ZoneLocationType dockLocation )
    {
        // The previous flag is restored afterwards rather than cleared, so a nested call does not
        // end an outer reorganization early; InternalReorganizeChildren runs only after the flag
        // is restored.
        bool wasReorganizing = _reorganizing;
        bool needsToAddTab = true;
        if ( _reorganizing == false )
            _reorganizing = true;

        // If Zone is hidden, move it to the end of the tab order.
        int content = GetAllContentZones().IndexOf( contentZone );
        if ( content >= 0 )
        {
            // Moves the zone's cache entry behind the last child, so a hidden zone that is docked
            // again gets the last tab position.
            ChildZones.MoveAfter( ChildZones[ ChildZones.Count - 1 ].Zone, contentZone );

            content = _tabStrip.Tabs.IndexOf( contentZone );
            // A zone that is already a content zone but has no tab still has to be added; one that
            // already has a tab needs nothing more here.
            if ( content < 0 )
                needsToAddTab = false;
        }
        else
        {
            // A zone that is not yet a content zone is always added as a new tab.
            needsToAddTab = false;
        }

        if ( needsToAddTab == false )
        {
            contentZone.UpdateOwner( this );
            contentZone.HideCaption();
            contentZone.Dock = DockStyle.Fill;
            Controls.Add( contentZone );

            ChildZones.Add( contentZone, DockStyle.Fill );

            // Index 0 puts the new zone at the front of the Z-order so that, with Fill dock, it
            // lays out after the docked caption and tab strip and fills the space they leave.
            Controls.SetChildIndex( contentZone, 0 );
            ActiveControl = contentZone;

            Controls.Tab tab = new Controls.Tab( contentZone.Text, contentZone, contentZone.Icon );
            _tabStrip.Tabs.Add( tab );
            _tabStrip.SelectedTab = tab;
        }

        _reorganizing = wasReorganizing;
        // Runs with ChildAdded even when no tab was added, so the tab or single-window layout is
        // always recomputed.
        InternalReorganizeChildren( -1, Rectangle.Empty, ZoneHost.ChildReorganizationType.ChildAdded );
    }

    private void UpdateExpandTab()
    {
        if ( ExpandTab != null )
            ExpandTab.Caption = Text;

        // The AutoHideGroup check keeps the Expand Tab from displaying an incorrect window name 
        // if an AutoHideGroup is docked inside of an AutoHidden AutoHideGroup.
        if ( TopZoneHostPanel != null && TopZoneHostPanel.ExpandTab != null && TopZoneHostPanel.AutoHideGroup )
            TopZoneHostPanel.ExpandTab.Caption = TopZoneHostPanel.Text;
    }

    protected override void InternalReDock( Zone previousChild )
    {
        if ( ChildZones == null )
            return;

        // notify the contentZone that we are about to dock it
        // this only happens for contentZones and NOT for hostPanels

        if ( previousChild is ZoneContent )
            ( previousChild as ZoneContent ).NotifyDockChanging( this, true );

        if ( HostType == ZoneHostType.Tabbed )
        {
            previousChild.UpdateOwner( this );

            // The child is looked up again after adding it so that the tab is only built once the
            // child is known to be in ChildZones.
            int childIndex = ChildZones.IndexOf( previousChild );

            if ( childIndex == -1 )
                ChildZones.Add( previousChild, DockStyle.Fill );

            childIndex = ChildZones.IndexOf( previousChild );
            if ( childIndex != -1 )
            {
                ChildZones.ReReference( previousChild );

                // find the content zone index that corresponds with this child zone.
                int contentIndex = this.GetAllContentZones().IndexOf( previousChild );
                previousChild.Dock = DockStyle.Fill;

                Tab tab = new Tab( previousChild.Text, previousChild, previousChild.Icon );
                _tabStrip.Tabs.Insert( contentIndex, tab );
                _tabStrip.SelectedTab = tab;

                this.Controls.Add( previousChild );

                InternalReorganizeChildren( contentIndex, previousChild.Bounds, ZoneHost.ChildReorganizationType.ChildAdded );

                ActiveControl = previousChild;

                // Shows the panel only when it is docked and pinned, so redocking into an
                // auto-hidden panel keeps it hidden.
                if ( Visible == false && Unpinned == false && ZoneHost.PreventShowChild == false )
                    this.Show();
            }
        }
        else
        {
            base.InternalReDock( previousChild );
        }

        // now un-notify the contentZone that it was just docked on a new host.
        // this only happens for contentZones and NOT for hostPanels

        if ( previousChild is ZoneContent )
            ( previousChild as ZoneContent ).NotifyDockChanged( this, true );

        // A redocked child always takes over this panel's state, so a child docked into an
        // auto-hide group becomes part of that group.
        previousChild.State = State;

        if ( State == ZoneState.AutoHideGroup )
        {
            // While the panel is an auto-hide group, the child's text changes refresh the expand
            // tab caption; this handler is removed again in InternalRemoveChild and
            // InternalPinGroup.
            previousChild.TextChanged += new EventHandler( ZoneTextChanged );
            previousChild.NotifyAutoHideStateChanged( AutoHideState.UnpinnedCollapsed );

            // If this panel has no expand tab of its own, the tab is added either for this panel
            // or, when nested, for the top host panel so only one tab stands for the whole group.
            if ( ExpandTab == null && AutoHideStrip != null )
                AutoHideStrip.AddTab( this );
            else if ( TopZoneHostPanel != null && TopZoneHostPanel.ExpandTab == null && TopZoneHostPanel.AutoHideStrip != null )
                TopZoneHostPanel.AutoHideStrip.AddTab( TopZoneHostPanel );

            UpdateExpandTab();
        }
    }

    protected override void InternalRemoveChild( Zone childZone, ZoneState newState, Rectangle formBounds )
    {
        // While the window manager is removing from CAD, children are not removed, and the
        // auto-hide group bookkeeping below is skipped too.
        if ( WindowManager == null || WindowManager.RemovingFromCad )
            return;

        bool wasReorganizing = false;

        if ( HostType == ZoneHostType.Tabbed )
        {
            wasReorganizing = _reorganizing;
            if ( _reorganizing == false )
                _reorganizing = true;

            int tabIndex = _tabStrip.Tabs.IndexOf( childZone );
            if ( tabIndex != -1 )
            {
                Tab tab = _tabStrip.Tabs[ tabIndex ];
                _tabStrip.Tabs.Remove( tab );
                // The child was hidden while another tab was selected, so it is shown again before
                // it leaves the tabbed panel.
                childZone.Show();
            }

            _reorganizing = wasReorganizing;
        }

        base.InternalRemoveChild( childZone, newState, formBounds );

        if ( State == ZoneState.AutoHideGroup )
        {
            // An auto-hide group whose last visible child is gone removes its own tab from the
            // strip, or, with no strip, removes itself from its owner.
            ZoneCollection zones = GetVisibleContentZones();
            if ( zones != null && zones.Count > 0 )
            {
                UpdateExpandTab();
            }
            else if ( AutoHideStrip != null )
            {
                AutoHideStrip.RemoveTab( this );
            }
            else if ( OwnerZone != null )
            {
                OwnerZone.RemoveChild( this, newState, formBounds );
            }

            // Removing a handler that was never added is harmless, so this runs for every child of
            // an auto-hide group.
            childZone.TextChanged -= new EventHandler( ZoneTextChanged );
        }
    }

    public override void GenerateDockTargets( WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets )
    {
        if ( IsMoving == false )
        {
            WindowContentType contentType = content.ContentType;

            Rectangle dockingRect = DockingRectangle;

            if ( HostType == ZoneHostType.Tabbed )
            {
                GenerateTabbedDockTarget( dockingRect, dockTargets, contentDimension );
                GenerateVerticalDockTargets( dockingRect, contentType, contentDimension, dockTargets );
                GenerateHorizontalDockTargets( dockingRect, contentType, contentDimension, dockTargets );
            }
            else
            {
                base.GenerateDockTargets( content, sizeInfo, contentDimension, dockTargets );
            }
        }
    }

    private void GenerateTabbedDockTarget( Rectangle rect, TargetCollection dockTargets, DragDimension contentDimension )
    {
        if ( State != ZoneState.Docked && State != ZoneState.AutoHide && State != ZoneState.AutoHideGroup )
            return;

        // Shrinks the docking rectangle by 4 pixels on each side and 17 at top and bottom, then
        // shifts it up 13, leaving the preview rectangle clear of the caption and tab strip; e.g.
        // a 200x300 rect at (0,0) becomes 192x266 at (4,4).
        rect.Inflate( -4, -17 );
        rect.Offset( 0, -13 );

        Rectangle fullArea;

        // First lets try the top.
        fullArea = new Rectangle( rect.X, rect.Y, rect.Width, 30 );
        TargetTabbed targetTabbed = new TargetTabbed( fullArea, rect, this, ZoneLocationType.TabZone );
        // The top target covers only the first 30 pixels of the inset rectangle, so dropping near
        // the top edge tabs the window in rather than splitting it.
        dockTargets.Add( targetTabbed );

        // Now lets give the tab-bar at the bottom a chance to be the target.

        fullArea = RectangleToScreen( _tabStrip.Bounds );
        // Trims 4 pixels off the bottom of the tab strip target so a drop right at the panel's
        // lower edge falls through to the targets behind it.
        fullArea.Height -= 4;
        targetTabbed = new TargetTabbed( fullArea, rect, this, ZoneLocationType.TabZone );
        dockTargets.Add( targetTabbed );
    }

    protected override void InternalReorganizeChildren( int newChildIndex,
                                                        Rectangle childRectangle,
                                                        ZoneHost.ChildReorganizationType reoganizationType )
    {
        // A tabbed panel in the AutoHide state never rearranges its children here.
        if ( State == ZoneState.AutoHide && HostType == ZoneHostType.Tabbed )
            return;

        // A tabbed zone with content arranges its children as tabs
        // once it has more than one child or a child was just added.
        if ( HostType == ZoneHostType.Tabbed && HasContent == true )
        {
            // Only a tabbed panel with more than one child, or one that just gained a child, is
            // laid out as tabs; a single child that was removed falls through to the base layout.
            if ( ChildZones.Count > 1 || reoganizationType == ZoneHost.ChildReorganizationType.ChildAdded )
            {
                // The flag guards against re-entry, since showing the panel or its children can
                // call back into this method while tabs are being rebuilt.
                if ( _reorganizing == false )
                {
                    _reorganizing = true;
                    if ( Visible == false && OwnerZone != null && ZoneHost.PreventShowChild == false )
                        OwnerZone.ShowChild( this );

                    ReorganizeTabbedChildren( newChildIndex, childRectangle, reoganizationType == ZoneHost.ChildReorganizationType.ChildAdded );
                    _reorganizing = false;
                }
                // Returns even when a reorganization is already running, so the base layout never
                // runs for a tabbed panel with several children.
                return;
            }
        }

        // While tabs are being rebuilt the base layout is skipped, so it cannot undo the Fill
        // docking set on each tab's zone.
        if ( _reorganizing == false )
        {
            base.InternalReorganizeChildren( newChildIndex,
                                         childRectangle,
                                         reoganizationType );
        }
    }

    /// <summary>
    /// With one content zone the tab strip and panel caption are hidden and that zone shows its own
    /// caption; with more, the panel caption and tab strip are shown and only the selected tab's
    /// zone is visible.
    /// </summary>
    private void ReorganizeTabbedChildren( int newChildIndex, Rectangle childRect, bool contentAdded )
    {
        // are we converting to single hostPanel ?
        if ( GetAllContentZones().Count == 1 )
        {
            // remove caption and tabbed area
            HideCaption();
            _tabStrip.Hide();

            // retrieve only content zone
            // Make this visible and set it to fill this
            Zone zone = GetAllContentZones()[ 0 ];
            if ( zone.Visible == false && ZoneHost.PreventShowChild == false )
                zone.Show();
            zone.ResizeIndicatorDock = DockStyle.None;

            // The single remaining zone shows its own caption unless we are floating.
            if (!(this.Parent is IFloatingHost))
                zone.ShowCaption();
        }
        else
        {
            // make sure caption is shown if user did not undock.
            if ( !( this.Parent is IFloatingHost ) )
                ShowCaption();

            _tabStrip.Show();

            ZoneCollection zones = GetAllContentZones();

            foreach ( Zone zone in zones )
            {
                zone.Dock = DockStyle.Fill;
                zone.ResizeIndicatorDock = DockStyle.None;
                zone.HideCaption();

                // Only the zone of the selected tab is shown.
                if (zone == _tabStrip.SelectedTab.Control)
                {
                    if ( ZoneHost.PreventShowChild == false )
                        zone.Show();
                }
                else
                {
                    zone.Hide();
                }
            }

            // Caption must come after the Tab-Strip and Zones
            // in the Z-order.
            Controls.SetChildIndex( _caption, Controls.Count - 1 );

            // tabstrip goes after the Zones in the Z
            Controls.SetChildIndex( _tabStrip, Controls.Count - 1 );

            // reapply the resize indicator dock
            if ( HasResizeIndicator )
                ResizeIndicatorDock = ResizeIndicatorDock;
        }
    }

    protected override void InternalHideChild( Zone childZone )
    {
        if ( HostType == ZoneHostType.Tabbed )
        {
            // A hidden child stays in ChildZones but is dereferenced, so it can be restored to its
            // place by InternalShowChild.
            _hiddenChildZones.Add( childZone );
            ChildZones.DeReference( childZone );

            int tabIndex = _tabStrip.Tabs.IndexOf( childZone );
            if ( tabIndex != -1 )
            {
                Tab tab = _tabStrip.Tabs[ tabIndex ];

                // remove it from the TabStrop but not from ths ChildZones
                _tabStrip.Tabs.Remove( tab );
            }

            base.InternalHideChild( childZone );
            ReorganizeTabbedChildren( -1, Rectangle.Empty, false );
        }
        else
        {
            base.InternalHideChild( childZone );
        }
    }

    protected override void InternalShowChild( Zone childZone )
    {
        if ( HostType == ZoneHostType.Tabbed )
        {
            // remove it from the hidden zone collection
            _hiddenChildZones.Remove( childZone );
            ChildZones.ReReference( childZone );

            // get the index of this object in the get all content zones
            int childIndex = GetAllContentZones().IndexOf( childZone );

            // set it up so it fills the display area
            childZone.Dock = DockStyle.Fill;

            base.InternalShowChild( childZone );
            // The index passed is not used by ReorganizeTabbedChildren; it only rebuilds the tab
            // or single-window layout.
            ReorganizeTabbedChildren( -9999, Rectangle.Empty, false );

            // reposition the tab behind this zone
            // d3465 - _tabStrip.Tabs.[int] will throw an exception when not present.
            Tab tab = null;

            // attempt to find an existing tab with our zone in it.
            int tabIndex = _tabStrip.Tabs.IndexOf( childZone );
            if ( tabIndex == -1 )
            {
                // if not found, create a new tab with our zone.
                tab = new Tab( childZone.Text, childZone, childZone.Icon );

                // try to insert it at a known child / tab index.
                if ( ( 0 <= childIndex ) && ( childIndex < _tabStrip.Tabs.Count ) )
                    _tabStrip.Tabs.Insert( childIndex, tab );
                else
                    _tabStrip.Tabs.Add( tab );
            }
            else
            {
                tab = _tabStrip.Tabs[ tabIndex ];
            }

            _tabStrip.SelectedTab = tab;

            ActiveControl = childZone;
        }
        else
        {
            base.InternalShowChild( childZone );
        }
    }

    /// <summary>
    /// Returns the currently selected tab or the base class if none.
    /// </summary>
    public override string Text
    {
        get
        {
            // An explicit text always wins; an auto-hide group otherwise joins its visible
            // children's texts, e.g. children "Output" and "Tasks" give "Output / Tasks".
            if ( base.Text.Length > 0 )
                return base.Text;
            else
            {
                if ( AutoHideGroup )
                {
                    ZoneCollection zoneCollection = GetVisibleContentZones();

                    string text = "";
                    foreach ( Zone zone in zoneCollection )
                    {
                        if ( text.Length == 0 )
                            text = zone.Text;
                        else
                            text = String.Format( "{0} / {1}", text, zone.Text );
                    }

                    if ( text.Length > 0 )
                        return text;
                    else
                        return base.Text;
                }
                else if ( _tabStrip != null && _tabStrip.SelectedTab != null )
                    return _tabStrip.SelectedTab.Control.Text;
            }

            return base.Text;
        }
        set
        {
            base.Text = value;
        }
    }

    protected override void OnTextChanged( EventArgs e )
    {
        base.OnTextChanged( e );

        if ( _caption != null && _caption.Visible )
            _caption.Invalidate(); // just redraw whole caption area.

        // Update the autohide expand tab with the new Text
        UpdateExpandTab();
    }


    private void OnTabDragStart( object sender, MouseEventArgs e )
    {
        ZoneContent content = _tabStrip.SelectedTab.Control as ZoneContent;

        if ( content != null && content.Undockable == true )
        {
            // Both the zone and its window content must permit undocking before a drag can float
            // the tab.
            if ( content.WindowContent.Undockable == false )
                return;  // the WC does not permit undocking, so do nothing

            Point screenPt = _tabStrip.PointToScreen( new Point( e.X, e.Y ) );
            Point offsetPT = content.Caption.PointToClient( screenPt );
            // The vertical grab offset is the floating height rather than the mouse position
            // within the caption.
            offsetPT.Y = content.WindowContent.SizeInfo.Floating.Height;

            // start the floating process, using the content caption
            //  window
            content.Caption.DragActionStart( screenPt, offsetPT ); // offset for floating window
        }
    }

    private void OnTabDragMove( object sender, MouseEventArgs e )
    {
        ZoneContent content = _tabStrip.SelectedTab.Control as ZoneContent;

        if ( content != null && content.Undockable == true )
        {
            Point screenPt = _tabStrip.PointToScreen( new Point( e.X, e.Y ) );
            content.Caption.DragActionUpdate( screenPt );
        }
    }

    private void OnTabDragEnd( object sender, MouseEventArgs e )
    {
        ZoneContent content = _tabStrip.SelectedTab.Control as ZoneContent;

        if ( content != null && content.Undockable == true )
        {
            Point screenPt = _tabStrip.PointToScreen( new Point( e.X, e.Y ) );
            content.Caption.DragActionComplete( screenPt );
        }
    }

    private void OnTabDragAbort( object sender, MouseEventArgs e )
    {
        ZoneContent content = _tabStrip.SelectedTab.Control as ZoneContent;

        if ( content != null && content.Undockable == true )
        {
            content.Caption.DragActionAbort();
        }
    }

    internal override void InvalidateCaption()
    {
        if ( _caption != null && _caption.Visible == true )
            _caption.Invalidate(); // just redraw whole caption area.
    }

    protected override void InternalSetActiveStatus( bool newStatus )
    {
        if ( _tabStrip != null && _tabStrip.SelectedTab != null &&
             _tabStrip.SelectedTab.Control is Zone &&
             ( false == ( _tabStrip.SelectedTab.Control as Zone ).IsActiveZone ) )
        {
            // The selected is not currently the active zone.
            // lets make it so for this content zone.
            ( _tabStrip.SelectedTab.Control as Zone ).SetActiveStatus( true );
        }

        if ( _caption != null && _caption.Visible == true )
            _caption.Invalidate(); // just redraw whole caption area.
    }

    public override void SetFocus()
    {
        if ( _tabStrip != null && _tabStrip.SelectedTab != null && _tabStrip.SelectedTab.Control is Zone )
            ( _tabStrip.SelectedTab.Control as Zone ).SetFocus();
    }

    private void OnTabChanged( object sender, TabSelectionChangedEventArgs e )
    {
        // Selecting a tab makes its zone active and refreshes the panel text, because Text follows
        // the selected tab.
        InternalSetActiveStatus( true );
        OnTextChanged( e );

        if ( Parent is IFloatingHost && ( Parent as IFloatingHost ).GetCaption() != null )
        {
            ( Parent as IFloatingHost ).GetCaption().Invalidate(); // just redraw whole caption area because text will need updating.
        }

        // The previously active tab is told it lost activation before the new one is told it
        // gained it.
        if ( e.PreviousActiveTab != null && e.PreviousActiveTab.Control is ZoneContent )
        {
            ( e.PreviousActiveTab.Control as ZoneContent ).WindowContent.OnContentTabActivationChanged( false );
        }

        if ( e.ActiveTab != null && e.ActiveTab.Control is ZoneContent )
        {
            ( e.ActiveTab.Control as ZoneContent ).WindowContent.OnContentTabActivationChanged( true );
        }
    }

    private void OnTabGotFocus( object sender, EventArgs e )
    {
        InternalSetActiveStatus( true );
        OnTextChanged( e );

        if ( Parent is IFloatingHost && ( Parent as IFloatingHost ).GetCaption() != null )
        {
            ( Parent as IFloatingHost ).GetCaption().Invalidate(); // just redraw whole caption area because text will need updating.
        }
    }

    private void OnTabDblClick( object sender, TabDoubleClickEventArgs e )
    {
        ZoneContent zoneContent = e.Tab.Control as ZoneContent;
        zoneContent.FlipDocking();
    }

    protected override void InternalWriteAttributesToXml( XmlTextWriter xmlOut )
    {
        if ( HostType == ZoneHostType.Tabbed )
        {
            // save the "active" or selected tab as an attribute, so if the
            // zones are restored, we can set that one as the active one for the
            // tab strip.

            Zone activeZone = ActiveContentZone;

            if ( activeZone != null )
                xmlOut.WriteAttributeString( "selected-zone", activeZone.Id.ToString() );
        }

        base.InternalWriteAttributesToXml( xmlOut );
    }

    protected override void InternalReadElementAttributes( XmlTextReader xmlIn )
    {
        // Read here but applied only in ReselectTab, once the child zones exist; an absent
        // attribute leaves the value null and no tab is reselected.
        _savedSelectedZoneId = xmlIn.GetAttribute( "selected-zone" );

        base.InternalReadElementAttributes( xmlIn );
    }

    protected override void ReselectTab()
    {
        if ( _savedSelectedZoneId != null )
        {
            // if we have a saved selected zone, that save is from when we were
            // written out to Xml.

            System.Guid guid = new Guid( _savedSelectedZoneId );
            Zone zoneContent = Zone.GetZone( guid );

            if ( ( zoneContent != null ) &&
                 ( zoneContent is ZoneContent ) )
            {
                DisplaySelectedZone( zoneContent as ZoneContent );
            }
        }

        base.ReselectTab();
    }

    public override void DisplaySelectedZone( ZoneContent zoneContent )
    {
        if ( _tabStrip != null && HostType == ZoneHostType.Tabbed )
        {
            // make sure the respective tab is selected ( d3465 )
            int tabIndex = _tabStrip.Tabs.IndexOf( zoneContent );

            if ( tabIndex >= 0 )
                _tabStrip.SelectedTab = _tabStrip.Tabs[ tabIndex ];
        }
    }

    public override void SetTextForZone( Zone zone, string text )
    {
        if ( _tabStrip != null && HostType == ZoneHostType.Tabbed )
        {
            // If text hasn't changed then we don't need to do it
            int index = _tabStrip.Tabs.IndexOf( zone );
            if ( index >= 0 )
            {
                // Looks the index up again instead of reusing the value just checked.
                Tab tab = _tabStrip.Tabs[ _tabStrip.Tabs.IndexOf( zone ) ];
                // OnTextChanged is raised only when the caption really changes, so expand tab and
                // caption redraws are not repeated.
                if ( tab.Caption != text )
                {
                    tab.Caption = text;

                    // Notify our parent that the text has changed.
                    OnTextChanged( EventArgs.Empty );
                }
            }
        }
    }

    public override void SetIconForZone( Zone zone, System.Drawing.Icon icon )
    {
        if ( _tabStrip != null && HostType == ZoneHostType.Tabbed )
        {
            // If icon hasn't changed then we don't need to set it
            int index = _tabStrip.Tabs.IndexOf( zone );
            if ( index >= 0 )
            {
                Tab tab = _tabStrip.Tabs[ _tabStrip.Tabs.IndexOf( zone ) ];
                if ( tab.Icon != icon )
                    tab.Icon = icon;
            }
        }
    }

    private void Caption_CloseClick( object sender, EventArgs e )
    {
        if ( _tabStrip != null && _tabStrip.SelectedTab != null )
        {
            Zone zone = _tabStrip.SelectedTab.Control as Zone;
            zone.CloseZone( true );
        }
    }

    protected override void InternalUnpin()
    {
        // Each pinned, non-floating child is unpinned inside one suspended layout of the main zone
        // window, so the window lays out once afterwards.
        ZoneCacheCollection caches = ChildZones;

        if ( caches != null )
        {
            // Suspend with the main zone window
            ZoneWindow zoneWindow = RootParentZone as ZoneWindow;

            if ( zoneWindow == null )
                zoneWindow = RootOwnerZone as ZoneWindow;

            if ( zoneWindow != null )
                zoneWindow.SuspendLayout();

            foreach ( ZoneInfoCache childInfo in caches )
            {
                Zone zone = GetZone( childInfo.ZoneId );
                if ( zone != null && zone.Unpinned == false &&
                     zone.State != ZoneState.Floating )
                {
                    zone.Unpin();
                }
            }

            // Resume layout
            if ( zoneWindow != null )
                zoneWindow.ResumeLayout();
        }

        Visible = false;
    }

    protected override void InternalUnpinGroup()
    {
        // A group that is already unpinned is left as it is.
        if ( Unpinned )
            return;

        // Notify all of the children that we are about to unpin all of them,
        // so they can update their UI accordingly.
        foreach ( System.Windows.Forms.Control control in Controls )
        {
            if ( control is Zone )
            {
                Zone zone = control as Zone;
                zone.NotifyAutoHideStateChanging( AutoHideState.UnpinnedCollapsed );
                zone.TextChanged += new EventHandler( ZoneTextChanged );
            }
        }

        // Always notify our docked owner that we are about to unpin, in case it
        // has any processing to perform while we're still there.
        _dockedOwner = ParentZone;
        if ( _dockedOwner != null )
            _dockedOwner.NotifyChildDocking( this, true );

        // Just in case we don't make it to a tabbed host
        ResizeIndicatorDock = DockStyle.None;

        {
            ZoneWindow zoneWindow = RootParentZone as ZoneWindow;
            {
                // Look for a host strip that is more primary.  This is
                // defined as the first host strip on the closest side
                // that would be encountered when enumerating each side
                // and each corner of the window, in that order.
                AutoHideStrip autoHideStrip = null;
                if ( zoneWindow != null )
                {
                    autoHideStrip = zoneWindow.DetermineAutoHideStrip( this );

                    if ( autoHideStrip == null && _dockedOwner != null )
                        autoHideStrip = zoneWindow.DetermineAutoHideStrip( _dockedOwner );

                    if ( autoHideStrip != null )
                        _autoHideOwner = autoHideStrip;
                }
                else if ( _autoHideOwner != null && _autoHideOwner.Parent is ZoneWindow )
                {
                    zoneWindow = _autoHideOwner.Parent as ZoneWindow;
                }

                if ( zoneWindow != null )
                    zoneWindow.SuspendLayout();

                if ( _autoHideOwner != null && _dockedOwner != null )
                {
                    // A zero width or height means the panel was never sized, so the docked owner
                    // supplies a default before the strip takes the size.
                    if ( Size.Width == 0 || Size.Height == 0 )
                    {
                        // We've never been sized before.  Ask our owner what our
                        // default size is.
                        Size = _dockedOwner.GetChildSize( this );
                    }

                    // The strip changes the panel's size while unpinning; resizes during that call
                    // are ignored so they are not saved as the panel's size.
                    IgnoreOnResize = true;
                    _autoHideOwner.UnpinZone( this );
                    IgnoreOnResize = false;

                    // The state is only changed when both an auto-hide strip and a docked owner
                    // were found; otherwise the panel stays docked.
                    State = ZoneState.AutoHideGroup;
                    Visible = false;
                }

                if ( zoneWindow != null )
                    zoneWindow.ResumeLayout();

                // Set the state on all child zones to auto-hide group.
                foreach ( System.Windows.Forms.Control control in Controls )
                {
                    if ( control is Zone )
                    {
                        Zone zone = control as Zone;
                        zone.NotifyAutoHideStateChanged( AutoHideState.UnpinnedCollapsed );
                        zone.State = ZoneState.AutoHideGroup;

                        if ( zone is ZoneHost )
                            ( zone as ZoneHost ).SetStateOfChildren( ZoneState.AutoHideGroup );
                    }
                }

                UpdateExpandTab();
                // Cleared so the next expand treats the group as shown for the first time.
                _previouslyExpanded = false;
            }
        }
    }

    protected override void InternalPin()
    {
        // Set the state required of a stack in a group
        State = ZoneState.Docked;

        ZoneCacheCollection caches = ChildZones;

        if ( caches != null )
        {
            // Suspend with the main zone window
            ZoneWindow mainZoneWindow = RootParentZone as ZoneWindow;
            // A panel outside any zone window is redocked into its owner first so the layout
            // suspend below has a window to act on.
            if ( mainZoneWindow == null && OwnerZone != null )
            {
                OwnerZone.ReDock( this );
                mainZoneWindow = RootParentZone as ZoneWindow;
            }

            if ( mainZoneWindow != null )
                mainZoneWindow.SuspendLayout();

            foreach ( ZoneInfoCache childInfo in caches )
            {
                Zone zone = GetZone( childInfo.ZoneId );
                if ( zone != null && zone.Unpinned )
                {
                    zone.Pin();
                }
            }

            // Resume layout
            if ( mainZoneWindow != null )
                mainZoneWindow.ResumeLayout();
        }

        // Always show the child zone.
        Visible = true;
    }

    protected override void InternalPinGroup()
    {
        if ( !Unpinned )
            return;

        // Had there been no AutoHide strip on the floating tool windows, this strip
        // would be null.
        if ( _autoHideOwner != null )
        {
            if ( _dockedOwner == null )
            {
                // This zone was the root zone before it was auto-hidden, so it has no
                // docked owner.  The pin operation has to put it back in the main
                // ZoneWindow.
                _dockedOwner = _autoHideOwner.RootParentZone as ZoneWindow;

                if ( _dockedOwner == null )
                {
                    // It is not safe to pin this zone, since its auto-hide owner has
                    // no main zone window.
                    return;
                }
            }

            // Layout is suspended on the docked owner across PinZone, ReDock and the state change
            // so the group is laid out once.
            _dockedOwner.SuspendLayout();

            // Notify all of the children that we are about to pin all of them,
            // so they can update their UI accordingly.
            foreach ( System.Windows.Forms.Control control in Controls )
            {
                if ( control is Zone )
                {
                    Zone zone = control as Zone;
                    zone.NotifyAutoHideStateChanging( AutoHideState.Pinned );
                    // Matches the handler added in InternalUnpinGroup, so pinned children no
                    // longer update the expand tab.
                    zone.TextChanged -= new EventHandler( ZoneTextChanged );
                }
            }

            // Always notify our docked owner that we are about to pin, in case it
            // has any processing to perform while we're still there.
            _dockedOwner.NotifyChildDocking( this, true );

            IgnoreOnResize = true;

            // Pin the group on its specific auto-hide strip.
            _autoHideOwner.PinZone( this );
            Visible = true;

            _dockedOwner.ReDock( this );

            State = ZoneState.Docked;
            IgnoreOnResize = false;

            _dockedOwner.ResumeLayout();


            // Set the state on all child zones to docked.
            foreach ( System.Windows.Forms.Control control in Controls )
            {
                if ( control is Zone )
                {
                    Zone zone = control as Zone;
                    zone.NotifyAutoHideStateChanged( AutoHideState.Pinned );
                    zone.State = ZoneState.Docked;

                    if ( zone is ZoneHost )
                        ( zone as ZoneHost ).SetStateOfChildren( ZoneState.Docked );
                }
            }

            // Reorganize with ResortExisting so the resize indicator dock is
            // recomputed from the child arrays the host was originally docked in.
            base.InternalReorganizeChildren( -1, Rectangle.Empty, ZoneHost.ChildReorganizationType.ResortExisting );
        }
    }

    internal override void NotifyAutoHideStateChanging( AutoHideState autoHideState )
    {
        // Call the base to update this zone
        base.NotifyAutoHideStateChanging( autoHideState );

        // Update any child zones
        ZoneCollection list = GetAllContentZones();
        foreach ( Zone zone in list )
        {
            zone.NotifyAutoHideStateChanging( autoHideState );
        }
    }

    internal override void NotifyAutoHideStateChanged( AutoHideState autoHideState )
    {
        // Call the base to update this zone
        base.NotifyAutoHideStateChanged( autoHideState );

        // Update any child zones
        ZoneCollection list = GetAllContentZones();
        foreach ( Zone zone in list )
        {
            zone.NotifyAutoHideStateChanged( autoHideState );
        }
    }

    /// <summary>
    /// Will be registered only when this hostPanel is the owner of an 
    /// auto-hide group.  Called when a zone's caption text has changed.
    /// </summary>
    private void ZoneTextChanged( object sender, EventArgs e )
    {
        // Update the autohide expand tab caption
        UpdateExpandTab();
    }

    protected override void InternalUnpinZone( Zone contentZone )
    {
        if ( HostType == ZoneHostType.Tabbed )
        {
            // A tabbed panel unpins as a whole, taking all its tabs with it.
            InternalUnpin();
        }
        else
        {
            // record this size before you unpin
            int index = ChildZones.IndexOf( contentZone );
            if ( index != -1 )
            {
                // Save the size
                ZoneCacheCollection child = ChildZones;
                ZoneInfoCache infoCache = child[ contentZone ];

                // Stores the child's current size before hiding it, so the size is there when it
                // is pinned again.
                infoCache.LastSize = contentZone.Size;
            }

            // hide the child for this hostPanel now store location and bounds.
            base.InternalHideChild( contentZone );

            // get the main zone window for the unpin zone window operation.
            ZoneWindow mainWindow = RootParentZone as ZoneWindow;
            if ( mainWindow == null )
                mainWindow = WindowManager.MainZoneWindow;

            mainWindow.UnpinZone( contentZone );
        }
    }

    protected override void InternalPinZone( Zone contentZone )
    {
        if ( HostType == ZoneHostType.Tabbed )
        {
            InternalPin();
        }
        else
        {
            // get the main zone window for the pin zone window operation.
            ZoneWindow mainWindow = RootParentZone as ZoneWindow;
            if ( mainWindow == null )
                mainWindow = WindowManager.MainZoneWindow;

            mainWindow.PinZone( contentZone );
        }
    }

    // Event handlers

    private void Caption_PinClick( object sender, EventArgs e )
    {
        if ( _caption != null )
        {
            bool pinned = ( _caption as Controls.CaptionFrameBase ).Pinned;

            if ( pinned == true )
            {
                // When the top host panel is an auto-hide group, this caption stands for the whole
                // group, so the whole group is pinned.
                if ( TopZoneHostPanel != null && TopZoneHostPanel.AutoHideGroup == true )
                {
                    // this caption is representing the auto-hide group, so we do the pin of the entire group.
                    TopZoneHostPanel.PinGroup();
                }
                else
                    Pin();
            }
            else
                Unpin();
        }
    }

    private void Caption_UndockClick( object sender, EventArgs e )
    {
        FlipDocking();
    }

    private void Caption_AutoHideClick( object sender, EventArgs e )
    {
        Unpin();
    }

    private void Caption_AutoHideGroupClick( object sender, EventArgs e )
    {
        if ( TopZoneHostPanel != null && TopZoneHostPanel.CanAutoHideGroup == true )
        {
            TopZoneHostPanel.UnpinGroup();
        }
    }

    protected override Size CalculateMinimumSize( MinimumSizeType type )
    {
        Size minSize = base.CalculateMinimumSize( type );

        // The tab strip height is only added when the base reports a nonzero minimum height.
        if ( _tabStrip != null && _tabStrip.Visible == true && minSize.Height > 0 )
            minSize.Height += _tabStrip.Height;

        return minSize;
    }


    public override void NotifyChildDocking( Zone childZone, bool docking )
    {
        if ( ParentZone != null )
            ParentZone.NotifyChildDocking( childZone, docking );
        else if ( OwnerZone != null )
            OwnerZone.NotifyChildDocking( childZone, docking );
    }

    public override void NotifyChildDocked( Zone childZone, bool docked )
    {
        if ( ParentZone != null )
            ParentZone.NotifyChildDocked( childZone, docked );
        else if ( OwnerZone != null )
            OwnerZone.NotifyChildDocked( childZone, docked );
    }

    public override bool IsAllowedToExpand()
    {
        if ( WindowManager.RemovingFromCad )
            return false;

        // If this is an AutoHideGroup, make sure that each Visible child
        // will allow its containing group to Auto-Hide
        if ( AutoHideGroup )
        {
            ZoneCollection list = GetAllContentZones();
            foreach ( Zone zone in list )
            {
                // Find the first child that will not allow this expansion
                if ( false == zone.IsAllowedToExpand() )
                    return false;
            }
        }

        return IsAutoHideAllowedToExpand();
    }

    public override bool IsAutoHideAllowedToExpand()
    {
        // Check our parent zones to determine
        // if we are allowed to expand regardless of our IsAllowedToExpand
        // setting.  We can do this because we always descend to child
        // zones from our parent, so all of the zones that control whether
        // or not we're allowed to expand will have executed this method
        // at least once by the time this method is called
        if ( TopZoneHostPanel != null )
            if ( false == TopZoneHostPanel.IsAutoHideAllowedToExpand() )
                return false;

        if ( ParentZone != null )
            if ( false == ParentZone.IsAutoHideAllowedToExpand() )
                return false;

        if ( OwnerZone != null )
            if ( false == OwnerZone.IsAutoHideAllowedToExpand() )
                return false;

        return true;
    }

    public override bool IsAllowedToCollapse()
    {
        if ( WindowManager.RemovingFromCad )
            return false;

        // If this is an AutoHideGroup, make sure that each Visible child
        // will allow its containing group to Auto-Hide
        if ( AutoHideGroup )
        {
            ZoneCollection list = GetAllContentZones();
            foreach ( Zone zone in list )
            {
                // Find the first child that will not allow this collapse
                if ( false == zone.IsAllowedToCollapse() )
                    return false;
            }
        }

        if ( ParentZone != null )
            if ( false == ParentZone.IsAutoHideAllowedToCollapse() )
                return false;

        if ( OwnerZone != null )
            if ( false == OwnerZone.IsAutoHideAllowedToCollapse() )
                return false;

        return true;
    }

    protected override void InternalExpand( bool fade )
    {
        // Get the ExpandedHost that contains this group
        AutoHideExpandedHost expandedHost = AutoHideExpandedHost;
        // Does nothing if there is no expanded host, if it is already showing, or if any child or
        // ancestor refuses.
        if ( null == expandedHost || expandedHost.Visible || false == IsAllowedToExpand() )
            return;

        // Update the Controls in case they need to do something
        // to prepare for display
        foreach ( System.Windows.Forms.Control control in Controls )
        {
            if ( control is Zone )
            {
                Zone zone = control as Zone;
                zone.NotifyAutoHideStateChanging( AutoHideState.UnpinnedExpanded );
            }
        }

        // Only use the floating size when no expand size was saved yet;
        // actual resizes are what save off the size.
        if ( Size.Empty == ExpandSize )
            ExpandSize = FloatingSize;

        // Detemine the location
        {
            Rectangle r = AutoHideStrip.DetermineAutoHideRectangle( ExpandSize );
            r = expandedHost.UpdateRectangleForCaptionAndResizer( r );

            // We need to pretend this expanded host isn't a popup, so that it
            // will be set to the front of the Zone Window Z-Order when displayed
            expandedHost.Popup = false;

            // Make sure that we are hidden during the interim
            Visible = false;

            // Show the expanded host
            expandedHost.Bounds = r;
            AutoHideStrip.ShowExpandedHost( expandedHost, fade );

            // The _previouslyExpanded flag is for efficiency, 
            // since we wish to use the ShowVisibleChildren( bool ) version
            // when the auto-hide group is being shown for the first
            // time, so that the individual zones will not get OnShow
            // notification.
            if ( false == _previouslyExpanded )
            {
                // Passes false on the first expand so individual zones do not receive an OnShow
                // notification.
                ShowVisibleChildren( _previouslyExpanded );
                base.InternalReorganizeChildren();
                _previouslyExpanded = true;
            }

            Visible = true;

            // Set the state of the windows
            foreach ( System.Windows.Forms.Control control in Controls )
            {
                if ( control is Zone )
                {
                    Zone zone = control as Zone;
                    zone.NotifyAutoHideStateChanged( AutoHideState.UnpinnedExpanded );
                }
            }
        }
    }

    ///
    /// Generic function to collapse an open hostPanel
    /// Note: This does not validate if a dock is in process.
    /// That validataion is done by the ExpandedAutoHideHost.
    ///
    protected override void InternalCollapse( bool fade )
    {
        // Get the ExpandedHost that contains this group
        AutoHideExpandedHost expandedHost = AutoHideExpandedHost;
        if ( null == expandedHost || false == expandedHost.Visible )
            return;

        // Update the Controls in case they need to do something
        // to prepare for display
        foreach ( System.Windows.Forms.Control control in Controls )
        {
            if ( control is Zone )
            {
                Zone zone = control as Zone;
                zone.NotifyAutoHideStateChanging( AutoHideState.UnpinnedCollapsed );
            }
        }

        // Hide the ExpandedHost
        AutoHideStrip.HideExpandedHost( expandedHost, fade );
        // The panel is hidden after the expanded host so that both disappear before children are
        // told they are collapsed.
        Visible = false;

        // Remove the highlight from the host strip that conceptually owns
        // this panel.
        AutoHideStrip.ClearExpandedTab( this );

        // Set the state of the windows
        foreach ( System.Windows.Forms.Control control in Controls )
        {
            if ( control is Zone )
            {
                Zone zone = control as Zone;
                zone.NotifyAutoHideStateChanged( AutoHideState.UnpinnedCollapsed );
            }
        }
    }

    // Supports a top-level form added as the "Owner" of an auto-hidden
    // WindowsForms tool window.  This causes the tool window to remain on
    // top of the main form window even when the window is unpinned
    public override bool SetTopFormAsOwner( Form hostForm )
    {
        // Set the top form as the owner recursively, since 
        // this group that is being unpinned may have toolbars underneath.
        // The first zone we encounter having a non-null parent or owner
        // zone is a normal zone, so we need only retrieve its RootParent
        // or RootOwner
        if ( ParentZone != null )
            return ParentZone.SetTopFormAsOwner( hostForm );
        else if ( OwnerZone != null )
            return OwnerZone.SetTopFormAsOwner( hostForm );

        return false;
    }
}
}
