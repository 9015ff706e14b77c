using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// A base class for the zones that can host other zones.
    /// </summary>
    public abstract class ZoneHost : Zone
    {
        #region private fields
        /// <summary>
        /// The current host; while auto-hidden, OwnerZone may answer with the docked or auto-hide
        /// owner instead.
        /// </summary>
        private ZoneHost _owner;
        /// <summary>
        /// Set in the constructor only when no owner is given; a zone created with an owner keeps
        /// the default state until State is assigned.
        /// </summary>
        private ZoneState _state;
        private ZoneCacheCollection _innerZones;
        private bool _reorganizing;
        private bool _childProportionalSizing = false;
        private bool _hostProportionalSizing = false;
        private bool _mustUseBounds = true;
        /// <summary>
        /// Static, so setting it suppresses InternalShowChild for every host in the process, not
        /// just this one.
        /// </summary>
        private static bool _preventShowChild = false;
        /// <summary>
        /// Static like PreventShowChild, so it is shared by all hosts.
        /// </summary>
        private static bool _updateLastSize = false;
        #endregion

        #region protected enums
        /// <summary>
        /// The kind of change that causes the children to be reorganized.
        /// </summary>
        protected enum ChildReorganizationType
        {
            ChildAdded = 1,
            ChildRemoved = 2,
            ResortExisting = 3,
        }
        #endregion

        #region public methods
        /// <summary>
        /// Get the visible content zones.
        /// </summary>
        public Docking.ZoneCollection GetVisibleContentZones()
        {
            if (_innerZones == null)
                return null;
            return _innerZones.GetVisibleContentZones();
        }

        public Docking.ZoneCollection GetVisibleContentZones(System.Windows.Forms.DockStyle filter)
        {
            if (_innerZones == null)
                return null;
            return _innerZones.GetVisibleContentZones(filter);
        }

        /// <summary>
        /// Get all the content zones
        /// </summary>
        public Docking.ZoneCollection GetAllContentZones()
        {
            if (_innerZones == null)
                return null;
            return _innerZones.GetAllContentZones();
        }


        #endregion

        #region public properties
        /// <summary>
        /// Get the child zones for this zone.
        /// </summary>
        /// <remarks>
        /// This property is intentionally protected, so that derived
        /// classes can access it without worrying about anyone else modifying
        /// them.
        /// </remarks>
        protected ZoneCacheCollection ChildZones
        {
            get
            {
                return _innerZones;
            }
        }

        /// <summary>
        /// Returns true if the zone has visible content that can be docked to the side and has size.
        /// </summary>
        public bool HasVisibleSizableContent
        {
            get
            {
                if (_innerZones == null)
                    return false;
                return _innerZones.HasVisibleSizableContent;
            }
        }

        /// <summary>
        /// Returns true if the zone has visible content.
        /// </summary>
        public override bool HasVisibleContent
        {
            get
            {
                if (_innerZones == null)
                    return false;
                return _innerZones.HasVisibleContent;
            }
        }
        /// <summary>
        /// Returns true if the zone has content.
        /// </summary>
        public override bool HasContent
        {
            get
            {
                if (_innerZones == null)
                    return false;
                return _innerZones.HasContent;
            }
        }
        /// <summary>
        /// True if the contained zones can be auto hidden.
        /// </summary>
        public override bool CanAutoHide
        {
            get
            {
                if (_innerZones == null)
                    return false;
                return _innerZones.CanAutoHide;
            }
        }
        /// <summary>
        /// Returns true if docking windows in a zone group can be auto hidden.
        /// </summary>
        internal override bool CanAutoHideGroup
        {
            get
            {
                return false;
            }
        }

        internal override bool Undockable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// True if the zone can be closed.
        /// </summary>
        internal override bool Closeable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Returns true if the pushpin (auto hide) button may be used.
        /// </summary>
        public override bool UseWindowPosButton
        {
            get
            {
                if (_innerZones == null)
                    return false;
                return (_state == ZoneState.Docked);
            }
        }

        /// <summary>
        /// Returns true if the window is unpinned.
        /// </summary>
        public override bool Unpinned
        {
            get
            {
                return (_state == ZoneState.AutoHide || _state == ZoneState.AutoHideGroup);
            }
        }

        /// <summary>
        /// Returns the parent zone host.
        /// </summary>
        public override ZoneHost OwnerZone
        {
            get
            {
                // An auto-hidden zone reports the owner it had before unpinning: the docked owner
                // if that is also auto-hidden, else the auto-hide owner, else the current owner.
                if (State == ZoneState.AutoHide)
                {
                    if (_dockedOwner != null && _dockedOwner.State == ZoneState.AutoHide)
                    {
                        return _dockedOwner;
                    }
                    if (_autoHideOwner != null)
                    {
                        return _autoHideOwner;
                    }
                    return _owner;
                }
                else
                {
                    return _owner;
                }
            }
        }

        /// <summary>
        /// Gets and sets whether or not the zone must use its bounds.
        /// </summary>
        public bool MustUseBounds
        {
            get
            {
                return _mustUseBounds;
            }
            set
            {
                _mustUseBounds = value;
            }
        }

        /// <summary>
        /// Gets and sets whether or not the internal zones need to be sized in proportion to the available space.
        /// </summary>
        public bool ChildProportionalSizing
        {
            get
            {
                return _childProportionalSizing;
            }
            set
            {
                _childProportionalSizing = value;
            }
        }

        /// <summary>
        /// Gets and sets whether or not the internal zones need to be sized in proportion to the available space.
        /// </summary>
        public bool HostProportionalSizing
        {
            get
            {
                return _hostProportionalSizing;
            }
            set
            {
                _hostProportionalSizing = value;
            }
        }
        /// <summary>
        /// Gets and sets whether or not child zones are prevented from being shown.
        /// </summary>
        internal static bool PreventShowChild
        {
            get
            {
                return _preventShowChild;
            }
            set
            {
                _preventShowChild = value;
            }
        }

        /// <summary>
        /// Gets and sets whether or not the last size is updated.
        /// </summary>
        internal static bool UpdateLastSize
        {
            get
            {
                return _updateLastSize;
            }
            set
            {
                _updateLastSize = value;
            }
        }
        #endregion

        #region public override methods

        /// <summary>
        /// Refreshes all the content zones and then the zone itself.
        /// </summary>
        public override void Refresh()
        {
            // The collection is null once the host is disposed, so the loop is skipped and only
            // the base refresh runs.
            ZoneCollection contentZones = GetAllContentZones();
            if (contentZones != null)
            {
                foreach (Zone childZone in contentZones)
                {
                    childZone.Refresh();
                }
            }
            base.Refresh();
        }

        /// <summary>
        /// Recurses through nested hosts depth first; each host reselects its own tab before its
        /// children do.
        /// </summary>
        internal void ReselectTabsFromLastSession()
        {
            ZoneCollection contentZones = GetAllContentZones();
            if (contentZones != null)
            {

                foreach (Zone childZone in contentZones)
                {
                    if (childZone is ZoneHost)
                    {
                        ZoneHost host = childZone as ZoneHost;
                        host.ReselectTab();
                        host.ReselectTabsFromLastSession();
                    }
                }
            }
        }

        /// <summary>
        /// Allows derived zone host's to reselect the active tab from the last session.
        /// </summary>
        protected virtual void ReselectTab()
        {
        }
        #endregion

        #region public constructors (ZoneHost)

        /// <summary>
        /// Initializes a new zone host with the specified zone id, window manager, owner, zone host type and zone content type.
        /// </summary>
        /// <param name="zoneId">The zone id.</param>
        /// <param name="manager">The WindowManager.</param>
        /// <param name="owner">The zone host's owner.</param>
        /// <param name="zoneHostType">The zone host type.</param>
        /// <param name="zoneContentType">The zone content type.</param>
        protected ZoneHost(Guid zoneId, WindowManager manager, ZoneHost owner, ZoneHostType zoneHostType, ZoneContentType zoneContentType)
            : base(zoneId, manager, ZoneType.HostZone, zoneHostType, zoneContentType)
        {
            _owner = owner;

            // Only an ownerless host gets its state from its host type; any other host type than
            // Floating or AutoHide counts as Docked.
            if (owner == null)
            {
                if (zoneHostType == ZoneHostType.Floating)
                {
                    _state = ZoneState.Floating;
                }
                else if (zoneHostType == ZoneHostType.AutoHide)
                {
                    _state = ZoneState.AutoHide;
                }
                else
                {
                    _state = ZoneState.Docked;
                }
            }
            // Created last so the getters that test for null see a collection from construction
            // until Dispose clears it.
            _innerZones = new ZoneCacheCollection();
        }
        #endregion

        #region public override methods (ZoneHost)
        /// <summary>
        /// Sets the owner of the zone.
        /// </summary>
        /// <param name="newOwner">The owner of the zone.</param>
        protected override void InternalUpdateOwner(ZoneHost newOwner)
        {
            Rectangle floatingBounds = Rectangle.Empty;

            // Detaches from the current parent unless the zone stays in a floating host while
            // moving to the floating zone.
            if (Parent != null)
            {
                if (!(Parent is IFloatingHost) || newOwner != WindowManager.FloatingZone)
                {
                    if (Parent != newOwner)
                    {
                        // A form parent only existed to host this zone, so it is hidden and
                        // disposed; its bounds are passed on to RemoveChild.
                        Form hostForm = Parent as Form;
                        if (hostForm != null)
                        {
                            floatingBounds = hostForm.Bounds;
                            // The parent is cleared before the form is disposed so that disposing
                            // the form does not dispose this zone with it.
                            Parent = null;
                            hostForm.Hide();
                            hostForm.Dispose();
                        }
                        Parent = null;
                    }
                }
            }

            // The old owner removes this child using the new owner's state; with no new owner it
            // keeps its own state, so the child is removed outright rather than dereferenced.
            if ((newOwner != _owner) && _owner != null)
            {
                if (newOwner != null)
                {
                    _owner.RemoveChild(this, newOwner.State, floatingBounds);
                }
                else
                {
                    _owner.RemoveChild(this, _owner.State);
                }
            }

            // The owner for each state is kept so OwnerZone can return to it later; an owner in
            // the default state counts as floating.
            if (newOwner != null)
            {
                if (newOwner.State == ZoneState.Docked)
                {
                    _dockedOwner = newOwner;
                }
                else if (newOwner.State == ZoneState.Floating || newOwner.State == default(ZoneState))
                {
                    _floatingOwner = newOwner;
                }
                else if (newOwner.State == ZoneState.AutoHide)
                {
                    _autoHideOwner = newOwner;
                }
            }

            _owner = newOwner;
        }

        protected override void InternalReReferenceOwner(ZoneHost newOwner)
        {
            this.UpdateOwner(newOwner);
        }


        internal void UpdateChildBounds(Zone childZone, System.Drawing.Rectangle newBounds)
        {
            InternalUpdateChildBounds(childZone, newBounds);
        }

        protected virtual void InternalUpdateChildBounds(Zone childZone, System.Drawing.Rectangle newBounds)
        {
            // LastSize follows the new bounds so a later layout pass restores this size.
            childZone.Bounds = newBounds;
            childZone.LastSize = newBounds.Size;
        }

        /// <summary>
        /// Gets and sets the zone's state.
        /// </summary>
        public override ZoneState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public virtual void SetStateOfChildren(ZoneState state)
        {
        }

        /// <summary>
        /// Flips orientation of the child windows from horizontal to vertical and vice versa.
        /// </summary>
        public override void FlipDocking()
        {
            // No-op once disposed.
            if (_innerZones == null) return;

            Docking.ZoneCollection al = null;
            // A tabbed host flips every child, including hidden tabs; other hosts flip only
            // visible children.
            if (HostType == ZoneHostType.Tabbed)
            {
                al = _innerZones.GetAllContentZones();
            }
            else
            {
                al = _innerZones.GetVisibleContentZones();
            }

            foreach (Zone zone in al)
            {
                zone.FlipDocking();
            }
        }

        /// <summary>
        /// Registers that another zone is trying to dock.
        /// </summary>
        /// <param name="contentZone">The zone trying to dock.</param>
        /// <param name="approxDestination">The approximate destination.</param>
        /// <param name="dockLocation">The type of docking.</param>
        public override void DockContent(ZoneHost contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // The destination arrives in screen coordinates and is kept in client coordinates for
            // the docking calls below.
            Rectangle clientdest = RectangleToClient(approxDestination);

            // Zones in different states are not moved directly: each child of the incoming panel
            // is docked into a new panel owned by this host.
            if (State != contentZone.State)
            {
                if (contentZone is ZoneHostPanel)
                {
                    // Layout on the source is suspended while its children are pulled out one by
                    // one, and resumed even if docking throws.
                    contentZone.SuspendLayout();
                    try
                    {
                        ZoneHostPanel zp = new ZoneHostPanel(this.WindowManager, this, contentZone.HostType);

                        // The new panel is docked first; its index is needed for the reorganize
                        // call after the children are added.
                        int newChildIndex = InternalZoneDock(zp, dockLocation, clientdest);

                        Docking.ZoneCollection localmemebers = null;
                        if (contentZone.HostType == ZoneHostType.Tabbed)
                        {
                            localmemebers = contentZone.GetAllContentZones();
                        }
                        else
                        {
                            localmemebers = contentZone.GetVisibleContentZones();
                        }

                        // Walks backwards because each docked child leaves the source collection.
                        for (int i = localmemebers.Count - 1; i >= 0; i--)
                        {
                            Zone dockZone = localmemebers[i];
                            ZoneLocationType newLocType = ZoneLocationType.Other;

                            // The old Dock value decides where each child goes: Top and Left
                            // become remainder zones, and Fill becomes the bottom or right zone
                            // depending on the orientation. Right and Bottom stay Other.
                            if (contentZone.HostType != ZoneHostType.Tabbed)
                            {
                                switch (dockZone.Dock)
                                {
                                    case DockStyle.Top:
                                        newLocType = ZoneLocationType.TopZone | ZoneLocationType.RemainderZone;
                                        break;
                                    case DockStyle.Left:
                                        newLocType = ZoneLocationType.LeftZone | ZoneLocationType.RemainderZone;
                                        break;
                                    case DockStyle.Fill:
                                        if (contentZone.HostType == ZoneHostType.Vertical)
                                            newLocType = ZoneLocationType.BottomZone;
                                        else
                                            newLocType = ZoneLocationType.RightZone;
                                        break;
                                }
                            }
                            else
                            {
                                newLocType = ZoneLocationType.TabZone;
                            }

                            // The child's client rectangle is taken in the new panel's screen
                            // coordinates, matching what DockContent expects.
                            Rectangle moreClientDest = zp.RectangleToScreen(dockZone.ClientRectangle);
                            ((Zone)zp).DockContent(dockZone, moreClientDest, newLocType);
                        }
                        // need to call after child added
                        InternalReorganizeChildren(newChildIndex, clientdest, ChildReorganizationType.ChildAdded);
                    }
                    finally
                    {
                        contentZone.ResumeLayout();
                    }
                }
            }
            else
            {
                // Moving a zone inside the same host removes it first so it is not stored twice.
                if (this == contentZone.OwnerZone)
                {
                    RemoveChild(contentZone, this.State);
                }
                contentZone.UpdateOwner(this);
                int newChildIndex = InternalZoneDock(contentZone, dockLocation, clientdest);
                InternalReorganizeChildren(newChildIndex, clientdest, ChildReorganizationType.ChildAdded);
                // The incoming zone lays out its own children after it has been placed.
                contentZone.ReorganizeChildren();
            }
        }

        internal void DockInnerZoneFromXML(Zone newZone, Rectangle newBounds)
        {
            ZoneLocationType dockLocation = ZoneLocationType.Other;
            // Only the four edge styles map to a location; Fill and None dock as Other.
            switch (newZone.Dock)
            {
                case DockStyle.Left:
                    dockLocation = ZoneLocationType.LeftZone;
                    break;
                case DockStyle.Right:
                    dockLocation = ZoneLocationType.RightZone;
                    break;
                case DockStyle.Top:
                    dockLocation = ZoneLocationType.TopZone;
                    break;
                case DockStyle.Bottom:
                    dockLocation = ZoneLocationType.BottomZone;
                    break;
                default:
                    break;
            }

            InternalZoneDock(newZone, dockLocation, newBounds);
        }

        /// <summary>
        /// Docks the child zone.
        /// </summary>
        /// <param name="contentZone">The zone to dock.</param>
        /// <param name="dockLocation">The type of docking.</param>
        /// <param name="newBounds">The new bounds of the zone.</param>
        /// <returns>The index of the new child, or -1.</returns>
        protected virtual int InternalZoneDock(Zone contentZone, ZoneLocationType dockLocation, Rectangle newBounds)
        {
            // Hosts that do not override this accept no children and return -1.
            return -1;
        }

        protected virtual void InternalReorganizeChildren(int newChildIndex, Rectangle childRectangle, ChildReorganizationType reorganizationType)
        {
        }



        /// <summary>
        /// Removes the child zone from the ChildStore.
        /// </summary>
        /// <param name="childZone">The zone to remove.</param>
        /// <param name="newState">Determines whether the child is going to be saved as a floating child.</param>
        internal void RemoveChild(Zone childZone, ZoneState newState)
        {
            RemoveChild(childZone, newState, Rectangle.Empty);
        }

        /// <summary>
        /// Removes the child zone from the ChildStore.
        /// </summary>
        /// <param name="childZone">The zone to remove.</param>
        /// <param name="newState">Determines whether the child is going to be saved as a floating child.</param>
        internal void RemoveChild(Zone childZone, ZoneState newState, Rectangle formBounds)
        {
            InternalRemoveChild(childZone, newState, formBounds);
        }

        /// <summary>
        /// Removes the child zone from the ChildStore.
        /// </summary>
        /// <param name="childZone">The zone to remove.</param>
        /// <param name="newState">Determines whether the child is going to be saved as a floating child.</param>
        /// <param name="formBounds">The bounds of the host form.</param>
        protected virtual void InternalRemoveChild(Zone childZone, ZoneState newState, Rectangle formBounds)
        {
            // Added to prevent the removal of child zones when the SollaVex Cad Frame is hidden from the workspace.
            if (this.WindowManager == null || this.WindowManager.RemovingFromCad || _innerZones == null)
            {
                return;
            }

            bool result = false;
            Rectangle childBounds = Rectangle.Empty;

            // The old bounds are only kept when this host still owns the child, so the freed space
            // can be given back in the reorganize.
            if (childZone.OwnerZone == this)
                childBounds = childZone.Bounds;

            // A child moving to this host's state is removed outright; a move to another state
            // keeps a dereferenced entry with its form bounds so it can come back.
            if (this.State == newState)
            {
                result = _innerZones.Remove(childZone);
            }
            else
            {
                result = _innerZones.DeReference(childZone, formBounds, newState);
            }

            if (result)
            {
                // ZoneCadBase hosts are reorganized without the freed rectangle.
                if (this is ZoneCadBase)
                {
                    InternalReorganizeChildren(-1, Rectangle.Empty, ChildReorganizationType.ChildRemoved);
                }
                else
                {
                    InternalReorganizeChildren(-1, childBounds, ChildReorganizationType.ChildRemoved);
                }
            }
        }

        internal ZoneHost SubstituteZone(Zone zoneToReplace, ZoneLocationType dockLocation, Size expandSize)
        {
            return (InternalSubstituteZone(zoneToReplace, dockLocation, expandSize));
        }

        protected virtual ZoneHost InternalSubstituteZone(Zone zoneToReplace, ZoneLocationType dockLocation, Size expandSize)
        {
            ZoneLocationType newDockLocation = dockLocation;
            // Drops the expansion flag so the orientation checks below see a plain location; e.g.
            // LeftZone|ExpansionZone becomes LeftZone.
            if ((dockLocation & ZoneLocationType.ExpansionZone) == ZoneLocationType.ExpansionZone)
            {
                newDockLocation = dockLocation ^ ZoneLocationType.ExpansionZone;
            }

            // Only panels are wrapped in a new host panel. Other zones, and locations other than
            // edge or tab, return null.
            if ((zoneToReplace is ZonePanel) || (zoneToReplace is ZoneHostPanel))
            {
                ZoneHostPanel zp = null;
                if (newDockLocation == ZoneLocationType.LeftZone || newDockLocation == ZoneLocationType.RightZone)
                {
                    zp = new ZoneHostPanel(this.WindowManager, this, ZoneHostType.Horizontal);
                }
                else if (newDockLocation == ZoneLocationType.TopZone || newDockLocation == ZoneLocationType.BottomZone)
                {
                    zp = new ZoneHostPanel(this.WindowManager, this, ZoneHostType.Vertical);
                }
                else if (newDockLocation == ZoneLocationType.TabZone)
                {
                    zp = new ZoneHostPanel(this.WindowManager, this, ZoneHostType.Tabbed);
                }

                if (zp != null)
                {
                    // added this to prevent certain machines from showing gray backgrounds instead of the
                    // background color of the panel
                    zp.BackColor = SystemColors.Control;

                    // The original flag, not the stripped one, decides whether the panel grows to
                    // expandSize.
                    if ((dockLocation & ZoneLocationType.ExpansionZone) == ZoneLocationType.ExpansionZone)
                    {
                        InternalSubstituteZone(zoneToReplace, zp, expandSize);
                    }
                    else
                    {
                        InternalSubstituteZone(zoneToReplace, zp, Size.Empty);
                    }

                    // The replaced zone goes inside the new panel, filling it or as its first tab.
                    if (newDockLocation == ZoneLocationType.TabZone)
                    {
                        ((Zone)zp).DockContent(zoneToReplace, new Rectangle(0, 0, 0, 0), ZoneLocationType.TabZone);
                    }
                    else
                    {
                        ((Zone)zp).DockContent(zoneToReplace, new Rectangle(0, 0, 0, 0), ZoneLocationType.FillZone);
                    }
                }
                return zp;
            }
            return null;
        }

        internal void SubstituteZone(Zone zoneToReplace, Zone replacementZone)
        {
            // The replacement takes the slot, parent position and bounds first; then the owners
            // are swapped and the old zone is disposed.
            InternalSubstituteZone(zoneToReplace, replacementZone, Size.Empty);
            replacementZone.UpdateOwner(this);
            zoneToReplace.UpdateOwner(null);
            zoneToReplace.Dispose();
        }

        internal void SubstituteZone(Zone zoneToReplace, Guid replacementZoneID)
        {
            // The replacement is inserted at the old index by id, so ordering survives.
            int oldindex = ChildZones.IndexOf(zoneToReplace);
            if (oldindex != -1)
            {
                Size preferredSize = Size.Empty;
                DockStyle dock = zoneToReplace.Dock;
                if (zoneToReplace is ZoneHostPanel)
                {
                    preferredSize = (zoneToReplace as ZoneHostPanel).LastSize;
                }
                ChildZones.Insert(oldindex, replacementZoneID);
                // Fills in size and dock only where the new cache entry has none; a preferred size
                // is only taken from a ZoneHostPanel.
                if (Size.Empty == ChildZones[oldindex].LastSize)
                {
                    ChildZones[oldindex].LastSize = preferredSize;
                }
                if (ChildZones[oldindex].Filter == DockStyle.None)
                {
                    ChildZones[oldindex].Filter = dock;
                }
            }

            // Runs even when the zone was not found, so the old zone is still detached and
            // disposed.
            ChildZones.Remove(zoneToReplace);

            if (zoneToReplace.Parent == this)
                this.Controls.Remove(zoneToReplace);

            // The replacement may not exist yet; in that case only its cache entry is stored.
            Zone newOwnerManagedZone = Zone.GetZone(replacementZoneID);
            if (newOwnerManagedZone != null)
                newOwnerManagedZone.ReReferenceOwner(this);

            zoneToReplace.UpdateOwner(null);

            zoneToReplace.Dispose();
        }

        protected void InternalSubstituteZone(Zone zoneToReplace, Zone replacementZone, Size expandSize)
        {
            if (ChildZones == null) return;

            int oldindex = ChildZones.IndexOf(zoneToReplace);
            if (oldindex != -1)
            {
                // The replacement inherits the old entry's dock filter and floating bounds.
                ChildZones.Insert(oldindex, replacementZone, (ChildZones[oldindex]).Filter, (ChildZones[oldindex]).FloatingBounds);
            }

            ChildZones.Remove(zoneToReplace);

            // remove the zone outright.
            Control parent = zoneToReplace.Parent;

            if (parent != null)
            {
                int index = parent.Controls.GetChildIndex(zoneToReplace);
                Rectangle oldBounds = zoneToReplace.Bounds;
                // Bounds only grow towards expandSize and never shrink; e.g. 200x100 with an
                // expandSize of 0x300 becomes 200x300.
                if (oldBounds.Height < expandSize.Height)
                {
                    oldBounds.Height = expandSize.Height;
                }
                if (oldBounds.Width < expandSize.Width)
                {
                    oldBounds.Width = expandSize.Width;
                }

                // Remove and Add happen with layout suspended so the parent does not lay out
                // between them, and ResumeLayout runs even after an exception.
                parent.SuspendLayout();
                try
                {
                    parent.Controls.Remove(zoneToReplace);

                    if (parent is IFloatingHost)
                    {
                        (parent as IFloatingHost).SetZone(replacementZone);
                        if (replacementZone is ZoneContent)
                        {
                            (replacementZone as ZoneContent).HideCaption();
                        }
                    }
                    replacementZone.Dock = zoneToReplace.Dock;
                    replacementZone.ResizeIndicatorDock = zoneToReplace.ResizeIndicatorDock;

                    parent.Controls.Add(replacementZone);
                    // Restores the z-order, which decides the order docked controls are laid out
                    // in.
                    parent.Controls.SetChildIndex(replacementZone, index);
                    // A toolbar keeps its own size and only takes the old position.
                    if (replacementZone is ZoneToolbar)
                    {
                        replacementZone.Location = oldBounds.Location;
                    }
                    else
                    {
                        replacementZone.Bounds = oldBounds;
                    }
                }
                finally
                {
                    parent.ResumeLayout();
                }
            }
        }

        internal void ReorganizeChildren()
        {
            // Guards against reentry when a reorganize causes another reorganize. The flag is not
            // reset if the call throws, which would block later calls.
            if (!_reorganizing)
            {
                _reorganizing = true;
                InternalReorganizeChildren();
                _reorganizing = false;
            }
        }

        internal virtual void RefreshAfterXmlLoad()
        {
        }

        internal void ShowChild(Zone childZone)
        {
            InternalShowChild(childZone);
        }

        protected virtual void InternalShowChild(Zone childZone)
        {
            // Children are not shown while a drag is running or while showing is globally
            // suppressed.
            if (ZoneHost.PreventShowChild || this.WindowManager.Dragging)
            {
                return;
            }

            if (!childZone.Visible)
            {
                childZone.Show();
            }
            else
            {
                
                childZone.Refresh();
            }
        }

        internal void HideChild(Zone childZone)
        {
            InternalHideChild(childZone);
        }

        protected virtual void ShowVisibleChildren(bool expanded)
        {
            if (!HasVisibleContent)
                return;

            int i = 0;
            // Walks backwards through the visible sizable children, recursing into nested hosts
            // and showing any hidden one.
            ZoneCollection content = this.ChildZones.GetVisibleSizableContentZones();

            for (i = content.Count - 1; i >= 0; i--)
            {
                Zone childZone = content[i];
                if (childZone is ZoneHost)
                {
                    ZoneHost zoneHost = childZone as ZoneHost;
                    zoneHost.ShowVisibleChildren(expanded);
                    // A collapsed nested host is laid out again right after its children are
                    // shown.
                    if (!expanded)
                    {
                        zoneHost.InternalReorganizeChildren();
                    }
                }

                if (!childZone.Visible)
                {
                    childZone.Show();
                }
            }
        }

        protected virtual void InternalHideChild(Zone childZone)
        {
            if (childZone.Visible)
            {
                childZone.Hide();
            }
        }

        /// <summary>
        /// Redocks the zone.
        /// </summary>
        internal void ReDock(Zone previousChild)
        {
            InternalReDock(previousChild);
        }

        /// <summary>
        /// Redocks the zone.
        /// </summary>
        internal void ReDock(Zone previousChild, bool childProportionalSizing)
        {
            // Proportional sizing holds only for this one redock and is then reset to false,
            // whatever it was before.
            _childProportionalSizing = childProportionalSizing;
            InternalReDock(previousChild);
            _childProportionalSizing = false;
        }

        internal abstract ZoneCollection GetResizeSiblings(Zone childZone);
        protected abstract void InternalReDock(Zone previousChild);
        protected abstract void InternalReorganizeChildren();

        protected override void InternalSetActiveStatus(bool newStatus)
        {
            // Only the first visible sizable child gets the active status. This throws if the host
            // is disposed.
            ZoneCollection visibleContents = _innerZones.GetVisibleSizableContentZones();
            if (visibleContents.Count > 0)
            {
                visibleContents[0].SetActiveStatus(newStatus);
            }
        }

        protected override void InternalCloseZone(CancelEventArgs e, bool userAction)
        {
            ZoneCollection al = GetAllContentZones();
            if (al != null)
            {
                foreach (Zone ch in al)
                {
                    ch.CloseZone(e, userAction);
                }
            }

            // A floating host left with nothing visible lets go of this zone.
            if ((this.Parent is IFloatingHost) && (!this.HasVisibleContent))
            {
                this.Parent = null;
            }

        }

        protected override void InternalUnpin()
        {
            ZoneCollection al = GetAllContentZones();
            if (al != null)
            {
                foreach (Zone ch in al)
                {
                    ch.Unpin();
                }
            }
        }

        protected override void InternalPin()
        {
            ZoneCollection al = GetAllContentZones();
            if (al != null)
            {
                foreach (Zone ch in al)
                {
                    ch.Pin();
                }
            }
        }

        internal void UnpinGroup()
        {
            InternalUnpinGroup();
        }

        protected virtual void InternalUnpinGroup()
        {
        }

        internal void PinGroup()
        {
            InternalPinGroup();
        }

        protected virtual void InternalPinGroup()
        {
        }

        internal void UnpinZone(Zone childZone)
        {
            InternalUnpinZone(childZone);
        }

        protected virtual void InternalUnpinZone(Zone childZone)
        {
        }

        internal void PinZone(Zone childZone)
        {
            InternalPinZone(childZone);
        }

        protected virtual void InternalPinZone(Zone childZone)
        {
        }

        internal void ExpandZone(Zone childZone)
        {
            InternalExpandZone(childZone);
        }

        protected virtual void InternalExpandZone(Zone childZone)
        {
        }

        internal void CollapseZone(Zone childZone)
        {
            InternalCollapseZone(childZone);
        }

        protected virtual void InternalCollapseZone(Zone childZone)
        {
        }


        protected override void InternalWriteAttributesToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("InnerZones");
            // The count is written first so reading knows how many entries follow.
            xmlOut.WriteAttributeString("count", _innerZones.Count.ToString());
            foreach (ZoneInfoCache cache in _innerZones)
            {
                cache.WriteAttributesToXml(xmlOut);
            }
            xmlOut.WriteEndElement();
        }

        protected override void InternalReadAttributesFromXml(XmlTextReader xmlIn)
        {
            // A missing count reads as 0, so nothing is read and the existing children stay.
            int count = Convert.ToInt32(xmlIn.GetAttribute("count"));
            xmlIn.ReadStartElement("InnerZones");
            if (count > 0)
            {
                // Loaded entries replace the existing ones and are not merged with them.
                if (_innerZones.Count > 0)
                {
                    _innerZones.Clear();
                }

                for (int i = 0; i < count; i++)
                {
                    ZoneInfoCache cache = new ZoneInfoCache(this.WindowManager, this, xmlIn);
                    _innerZones.Add(cache);
                }
                // The end element is only read when there were entries.
                xmlIn.ReadEndElement();
            }
        }
        #endregion

        #region public virtual methods
        /// <summary>
        /// Displays a certain zooncontent that is part of this host.
        /// </summary>
        /// <param name="zoneContent">The zone content.</param>
        public virtual void DisplaySelectedZone(ZoneContent zoneContent)
        {
        }

        /// <summary>
        /// Sets the text based on a zone.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <param name="text">The text.</param>
        /// <remarks>The point of doing this at the host level is that the parent window can change the text properties.</remarks>
        public virtual void SetTextForZone(Zone zone, string text)
        {
        }

        public virtual void SetIconForZone(Zone zone, Icon icon)
        {
        }
        #endregion

        #region public virtual properties
        public virtual Docking.Zone ActiveContentZone
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region public virtual methods

        /// <summary>
        /// Gets the preferred size of the child zone.
        /// </summary>
        /// <param name="zone">The child zone.</param>
        /// <returns>The preferred size of the zone.</returns>
        public virtual Size GetChildSize(Zone zone)
        {
            Size preferredSize = Size.Empty;
            // Returns Size.Empty for a zone this host does not track.
            ZoneInfoCache cache = ChildZones[zone];
            if (cache != null)
            {
                preferredSize = cache.LastSize;
            }
            return preferredSize;
        }
        #endregion

        #region protected event handlers
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }
        #endregion

        #region public properties (non virtual)
        /// <summary>
        /// Returns the remaining space of the object in terms of size.
        /// </summary>
        public Size RemainingSpace
        {
            get
            {
                // Can be negative if the zone is smaller than its MinimumSize.
                return (this.Size - this.MinimumSize);
            }
        }
        #endregion

        #region public virtual methods (FloatingHost)
        /// <summary>
        /// Gets the size a control should be if it is a floating child.
        /// </summary>
        /// <param name="childZone">The zone whose floating size we're interested in.</param>
        /// <returns>The floating size.</returns>
        public virtual Size GetFloatingSizeForZone(Zone childZone)
        {
            Size floatingSize = Size.Empty;
            // Returns Size.Empty for an untracked zone.
            ZoneInfoCache cache = ChildZones[childZone];
            if (cache != null)
            {
                floatingSize = cache.FloatingBounds.Size;
            }
            return floatingSize;
        }
        #endregion

        internal int CacheIndexOf(Docking.Zone childZone)
        {
            return (ChildZones.IndexOf(childZone));
        }

        #region public Virtual Methods

        /// <summary>
        /// Notifies parents that the zone is going to start or stop dragging.
        /// </summary>
        /// <param name="childZone">The zone being dragged.</param>
        /// <param name="docking">Whether or not it's going to start or stop docking.</param>
        public virtual void NotifyChildDocking(Zone childZone, bool docking)
        {
        }

        /// <summary>
        /// Notifies parents that the zone is docked or undocked.
        /// </summary>
        /// <param name="childZone">The zone being docked.</param>
        /// <param name="docked">Whether or not it's going to start or stop docking.</param>
        public virtual void NotifyChildDocked(Zone childZone, bool docked)
        {
        }

        /// <summary>
        /// True if the auto hide zone is allowed to expand.
        /// </summary>
        public virtual bool IsAutoHideAllowedToExpand()
        {
            return true;
        }

        /// <summary>
        /// True if the auto hide zone is allowed to collapse.
        /// </summary>
        public virtual bool IsAutoHideAllowedToCollapse()
        {
            return true;
        }
        public virtual bool SetTopFormAsOwner(Form hostForm)
        {
            return false;
        }

        public virtual bool UnsetTopFormAsOwner(Form hostForm)
        {
            return false;
        }

        public virtual bool RemoveFocus(Zone contentZone)
        {
            return false;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if ( _innerZones != null )
            {
                // Disposing the collection and nulling it makes later calls take their empty
                // paths.
                _innerZones.Dispose();
                _innerZones = null;
            }
            base.Dispose(disposing);
        }
    }
}
