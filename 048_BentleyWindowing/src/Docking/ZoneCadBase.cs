/*
 * Implements a docking zone that sits on one edge or in the centre of the CAD area. It holds an
 * optional toolbar strip plus sizable panels, and grows or shrinks along its docking axis as
 * children are docked, shown, redocked, removed or resized. The constructor creates a hidden,
 * zero-sized toolbar child for edge locations. Docking, showing, redocking and reorganizing each
 * compute a new size and pass it to UpdateSize, which calls the subclass's InternalUpdateSize when
 * a dimension changed. The shared _reorganizing flag brackets these programmatic size changes so
 * OnResize only records LastSize and InternalReorganizeChildren does not re-enter. _inXmlLoad and
 * _isSubstituting hold back some resizing while attributes are read from XML or a zone is being
 * substituted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Bentley.UI;

using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// Abstract base. Subclasses supply InternalUpdateSize, the follow-up to a size change, and
    /// MinimumDimension, the height or width used along the docking axis when no content is
    /// visible.
    /// </summary>
    public abstract class ZoneCadBase : ZoneHostPanelBase
    {
        /// <summary>
        /// Fallback size in pixels along the docking axis, used by InternalShowChild when the
        /// accommodated size is zero or negative. It is applied to height for Top and Bottom and to
        /// width for Left and Right.
        /// </summary>
        protected const int MIN_CAD_WIDTH = 250;
        /// <summary>
        /// Only stored by the constructor and returned by CadZoneExtraName; nothing else in this
        /// class reads it.
        /// </summary>
        private string _cadZoneExtraName = "";

        /// <summary>
        /// Called by UpdateSize only when a dimension actually changed. It is also called
        /// unconditionally after a toolbar bounds change, and after a child removal unless a
        /// substitution is in progress.
        /// </summary>
        protected abstract void InternalUpdateSize();

        /// <summary>
        /// Read by InternalReorganizeChildren as the height (Top/Bottom) or width (Left/Right) when
        /// the zone has no visible content.
        /// </summary>
        protected abstract int MinimumDimension
        {
            get;
        }

        #region Constructor / destructor
        /// <summary>
        /// The zone's host type comes from the location: Vertical for Top and Bottom, Horizontal
        /// otherwise. Each edge location's toolbar is created with the same orientation as the
        /// zone. Center and any other value create no toolbar, so _toolBars stays null for them.
        /// </summary>
        protected ZoneCadBase(WindowManager manager, string cadZoneExtraName, CadZoneLocation dockLocation)
          : base(Guid.NewGuid(), manager, null, CadZoneLocationToZoneHostType(dockLocation), ZoneContentType.PanelAndToolbar, true)
        {
            _cadZoneExtraName = cadZoneExtraName;
            _dockLocation = dockLocation;
            switch (_dockLocation)
            {
                case CadZoneLocation.Top:
                    _toolBars = new ZoneHostToolbar(manager, this, ZoneHostType.Vertical);
                    _toolBars.Dock = DockStyle.Top;
                    // The zone starts at zero size along its docking axis. It only gains room when
                    // AccomodateChildSize or InternalZoneDock grows it.
                    this.Height = 0;
                    break;
                case CadZoneLocation.Left:
                    _toolBars = new ZoneHostToolbar(manager, this, ZoneHostType.Horizontal);
                    _toolBars.Dock = DockStyle.Left;
                    this.Width = 0;
                    break;
                case CadZoneLocation.Right:
                    _toolBars = new ZoneHostToolbar(manager, this, ZoneHostType.Horizontal);
                    _toolBars.Dock = DockStyle.Right;
                    this.Width = 0;
                    break;
                case CadZoneLocation.Bottom:
                    _toolBars = new ZoneHostToolbar(manager, this, ZoneHostType.Vertical);
                    _toolBars.Dock = DockStyle.Bottom;
                    this.Height = 0;
                    break;
            }

            // The toolbar is registered both as a child zone and as a WinForms control, but
            // zero-sized and hidden, so it takes no room until it gets content.
            if (_toolBars != null)
            {
                _toolBars.Height = 0;
                _toolBars.Width = 0;
                // can't Zone.DockTo here, b/c we're in the constructor, so no 'this'
                ChildZones.Add(_toolBars, true);
                Controls.Add(_toolBars);
                // While the toolbar is hidden, OnResize keeps stretching it to the zone's full
                // length along the edge.
                _toolBars.Hide();
            }
        }
        #endregion

        #region public/internal properties
        internal string CadZoneExtraName
        {
            get
            {
                return _cadZoneExtraName;
            }
        }
        /// <summary>
        /// Applies newSize and calls InternalUpdateSize only if something changed. Height is
        /// compared only when the width already matches, so when both differ only the width is
        /// applied in this call. Example: from 300x0 to 300x250, the height becomes 250 and
        /// InternalUpdateSize runs. From 300x0 to 320x250, only the width becomes 320.
        /// </summary>
        private void UpdateSize(Size newSize)
        {
            bool bNeedUpdate = false;

            if (this.Width != newSize.Width)
            {
                this.Width = newSize.Width;
                bNeedUpdate = true;
            }
            else if (this.Height != newSize.Height)
            {
                this.Height = newSize.Height;
                bNeedUpdate = true;
            }

            if (bNeedUpdate)
            {
                InternalUpdateSize();
            }
        }

        /// <summary>
        /// Left and Right map to Horizontal, Top and Bottom to Vertical, and Center or any unlisted
        /// value falls back to Horizontal.
        /// </summary>
        private static ZoneHostType CadZoneLocationToZoneHostType(CadZoneLocation cadZoneLocation)
        {
            ZoneHostType type;
            if (cadZoneLocation == CadZoneLocation.Left || cadZoneLocation == CadZoneLocation.Right)
                type = ZoneHostType.Horizontal;
            else if (cadZoneLocation == CadZoneLocation.Top || cadZoneLocation == CadZoneLocation.Bottom)
                type = ZoneHostType.Vertical;
            else
                type = ZoneHostType.Horizontal;
            return type;
        }

        public CadZoneLocation DockLocation
        {
            get
            {
                return _dockLocation;
            }
        }

        /// <summary>
        /// Translates the fixed CAD location into a WinForms DockStyle. Center fills the parent and
        /// an unlisted value gives None.
        /// </summary>
        public DockStyle DockStyle
        {
            get
            {
                DockStyle style;
                switch (_dockLocation)
                {
                    case CadZoneLocation.Left:
                        style = DockStyle.Left;
                        break;
                    case CadZoneLocation.Right:
                        style = DockStyle.Right;
                        break;
                    case CadZoneLocation.Top:
                        style = DockStyle.Top;
                        break;
                    case CadZoneLocation.Bottom:
                        style = DockStyle.Bottom;
                        break;
                    case CadZoneLocation.Center:
                        style = DockStyle.Fill;
                        break;
                    default:
                        style = DockStyle.None;
                        break;
                }
                return style;
            }
        }
        #endregion

        #region public methods overrides
        /// <summary>
        /// Adds at most one target of its own to dockTargets. Content qualifies only if its
        /// capability matches the location: horizontal docking for Top/Bottom, vertical for
        /// Left/Right, centre docking for Center. Otherwise nothing is added. Toolbar content is
        /// handed entirely to the toolbar child and the method returns early, adding nothing when
        /// there is no toolbar.
        /// </summary>
        public override void GenerateDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets)
        {
            // make sure we support the needed type
            if (((_dockLocation == CadZoneLocation.Top || _dockLocation == CadZoneLocation.Bottom) && content.CanDockHorizontally) ||
                ((_dockLocation == CadZoneLocation.Left || _dockLocation == CadZoneLocation.Right) && content.CanDockVertically) ||
                ((_dockLocation == CadZoneLocation.Center) && content.CanDockInCenter))
            {
                // for toolbars, always give them the bar
                WindowContentType type = content.ContentType;
                if (type == WindowContentType.Toolbar)
                {
                    if (_toolBars != null)
                        _toolBars.GenerateDockTargets(content, sizeInfo, contentDimension, dockTargets);
                    return;
                }

                // When sizable content is visible, the base adds its own targets first; the edge
                // target built below is added in addition to them.
                if (this.HasVisibleSizableContent)
                {
                    base.GenerateDockTargets(content, sizeInfo, contentDimension, dockTargets);
                }

                // in the case of the Center zone (the main cad zone), we only return the
                // target if the zone is empty.  This is to allow the cad to be resizeable

                Rectangle insertRect;
                Rectangle showRect;
                // Screen coordinates of the client area. Each edge target is a 30-pixel insertion
                // strip on the side facing the CAD area, while showRect previews the content at
                // its dragged dimension.
                Rectangle clientArea = this.RectangleToScreen(this.ClientRectangle);
                Target target = null;
                switch (_dockLocation)
                {
                    case CadZoneLocation.Top:
                        // Moves the area down by the zone's height so the strip starts at its
                        // bottom edge. Example: a zone at screen Y 100 with height 50 gives a
                        // strip from Y 150 to 180.
                        clientArea.Offset(0, this.Height);

                        insertRect = new Rectangle(clientArea.X, clientArea.Y, clientArea.Width, 30);
                        showRect = new Rectangle(clientArea.X, clientArea.Y, clientArea.Width, contentDimension.Dimension);
                        target = new Target(insertRect, showRect, this, ZoneLocationType.BottomZone | ZoneLocationType.ExpansionZone);
                        break;
                    case CadZoneLocation.Left:
                        // Moves the area right by the zone's width so the strip starts at its
                        // right edge.
                        clientArea.Offset(this.Width, 0);

                        insertRect = new Rectangle(clientArea.X, clientArea.Y, 30, clientArea.Height);
                        showRect = new Rectangle(clientArea.X, clientArea.Y, contentDimension.Dimension, clientArea.Height);
                        target = new Target(insertRect, showRect, this, ZoneLocationType.RightZone | ZoneLocationType.ExpansionZone);
                        break;
                    case CadZoneLocation.Right:
                        // The strip is the 30 pixels left of the zone's left edge, and the preview
                        // extends leftward by the dragged dimension. Example: X 800 gives a strip
                        // from 770 to 800.
                        insertRect = new Rectangle(clientArea.X - 30, clientArea.Y, 30, clientArea.Height);
                        showRect = new Rectangle(clientArea.X - contentDimension.Dimension, clientArea.Y, contentDimension.Dimension, clientArea.Height);
                        target = new Target(insertRect, showRect, this, ZoneLocationType.LeftZone | ZoneLocationType.ExpansionZone);
                        break;
                    case CadZoneLocation.Bottom:
                        // The strip and preview lie above the zone's top edge, mirroring the Right
                        // case vertically.
                        insertRect = new Rectangle(clientArea.X, clientArea.Y - 30, clientArea.Width, 30);
                        showRect = new Rectangle(clientArea.X, clientArea.Y - contentDimension.Dimension, clientArea.Width, contentDimension.Dimension);
                        target = new Target(insertRect, showRect, this, ZoneLocationType.TopZone | ZoneLocationType.ExpansionZone);
                        break;
                    case CadZoneLocation.Center:
                        // The insert and show rectangles are both the whole client area, tagged
                        // FillZone.
                        if (!HasContent)
                        {
                            insertRect = new Rectangle(clientArea.X, clientArea.Y, clientArea.Width, clientArea.Height);
                            showRect = new Rectangle(clientArea.X, clientArea.Y, clientArea.Width, clientArea.Height);
                            target = new Target(insertRect, showRect, this, ZoneLocationType.FillZone);
                        }
                        else
                        {
                            return;
                        }
                        break;
                    default:
                        // Unlisted locations are treated like Left.
                        clientArea.Offset(this.Width, 0);

                        insertRect = new Rectangle(clientArea.X, clientArea.Y, 30, clientArea.Height);
                        showRect = new Rectangle(clientArea.X, clientArea.Y, contentDimension.Dimension, clientArea.Height);
                        target = new Target(insertRect, showRect, this, ZoneLocationType.RightZone | ZoneLocationType.ExpansionZone);
                        break;
                }

                // target is non-null here because every switch branch either assigns it or
                // returns.
                dockTargets.Add(target);
            }
        }

        // dock a content zone directly to this zone
        public override void DockContent(ZoneToolbar contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // All ZoneToolbar docking is forwarded to the toolbar child, which does the actual
            // placement.
            _toolBars.DockContent(contentZone, approxDestination, dockLocation);
        }
        #endregion

        #region private methods for reorganizing sizes
        /// given a CAD panel that we are about to add to ourselves, increase our size to accomodate it
        ///  so that if all of our other children are put into TopMost windows, we can 'suck up' the newly added
        ///  child's size.
        /// 
        /// We give it our child's LastSize if it is set, otherwise we just use the child's regular size.
        /// This way, we can reopen a reinsert a panel without having to Show it to restore its size.
        private Size AccomodateChildSize(Zone childZone)
        {
            // Grows only along the docking axis. A current size of 5 or less counts as collapsed
            // and is replaced rather than added to. Another 5 pixels is added when the zone has no
            // content or is at zero size. Example: Top at height 0 with a 200-high child gives
            // 200, then +5, so 205. At height 120 with content it gives 320. Center returns the
            // size unchanged.
            Size childSize;
            Size panelSize;
            panelSize = Size;
            // A LastSize of Size.Empty means none was recorded, so the child's docking rectangle
            // size is used instead.
            childSize = ChildZones[childZone].LastSize;
            if (childSize == Size.Empty)
            {
                childSize = childZone.DockingRectangle.Size;
            }

            switch (_dockLocation)
            {
                case CadZoneLocation.Top:
                case CadZoneLocation.Bottom:
                    if (panelSize.Height > 5)
                        panelSize.Height += childSize.Height;
                    else
                        panelSize.Height = childSize.Height;
                    if (!HasContent || this.Height == 0)
                    {
                        panelSize.Height += 5;
                    }
                    break;
                case CadZoneLocation.Left:
                case CadZoneLocation.Right:
                    if (panelSize.Width > 5)
                        panelSize.Width += childSize.Width;
                    else
                        panelSize.Width = childSize.Width + (childZone is ZoneHostPanel ? 5 : 0);
                    if (!HasContent || this.Width == 0)
                    {
                        panelSize.Width += 5;
                    }
                    break;
            }
            return panelSize;
        }
        #endregion

        #region overrides for internal methods
        /// <summary>
        /// Grows to fit the returning child before the base redocks it. _reorganizing around
        /// UpdateSize makes the resulting OnResize only record LastSize.
        /// </summary>
        protected override void InternalReDock(Zone previousChild)
        {
            _reorganizing = true;
            Size newSize = AccomodateChildSize(previousChild);
            UpdateSize(newSize);
            _reorganizing = false;

            base.InternalReDock(previousChild);
        }

        protected override int InternalZoneDock(Zone contentZone, ZoneLocationType dockLocation, Rectangle newBounds)
        {
            // check if we are docking the contentZone as our toolbar
            ZoneHostToolbar hostToolbar = contentZone as ZoneHostToolbar;
            // A ZoneHostToolbar docked while there are no child zones replaces the current
            // toolbar, and the current one is disposed first.
            if (hostToolbar != null && ChildZones.Count == 0)
            {
                if (_toolBars != null)
                    _toolBars.Dispose();
                _toolBars = null;
                _toolBars = hostToolbar;
            }

            // if the content fits entirely within our client area, we are done
            if (!ClientRectangle.Contains(newBounds))
            {
                // if we don't fit, we should expand
                Size newSize = Size;

                // Expansion happens only when newBounds is not fully inside ClientRectangle. It
                // uses the same 5-pixel collapsed rule as AccomodateChildSize but adds no margin.
                // Example: Left at width 0 and bounds 240 wide gives width 240.
                _reorganizing = true;

                // we need to adjust our size in the appropriate dimension
                switch (_dockLocation)
                {
                    case CadZoneLocation.Top:
                    case CadZoneLocation.Bottom:
                        if (newSize.Height > 5)
                            newSize.Height += newBounds.Height;
                        else
                            newSize.Height = newBounds.Height;

                        // Negative coordinates are clamped to 0 before the base places the child.
                        if (newBounds.Y < 0)
                            newBounds.Y = 0; // wait till reorganization is done so we have updated coordinates
                        break;
                    case CadZoneLocation.Left:
                    case CadZoneLocation.Right:
                        if (newSize.Width > 5)
                            newSize.Width += newBounds.Width;
                        else
                            newSize.Width = newBounds.Width;

                        if (newBounds.X < 0)
                            newBounds.X = 0; // wait till reorganization is done so we have updated coordinates
                        break;
                }

                // During XML attribute loading, the new size is applied only when one of its
                // dimensions is zero.
                if (!_inXmlLoad || newSize.Width == 0 || newSize.Height == 0)
                    UpdateSize(newSize);

                _reorganizing = false;
            }

            // dock it
            return base.InternalZoneDock(contentZone, dockLocation, newBounds);
        }

        /// <summary>
        /// Computes the accommodated size, then puts the resize indicator on the side facing the
        /// CAD area. If the result along the axis is zero or less, it falls back to MIN_CAD_WIDTH,
        /// all inside a _reorganizing bracket before the base shows the child.
        /// </summary>
        protected override void InternalShowChild(Zone childZone)
        {
            _reorganizing = true;

            // if this is the first one, restore our saved size or use the zone's natural size
            Size newSize = AccomodateChildSize(childZone);

            // we may need to expand ourself to show this child
            switch (_dockLocation)
            {
                case CadZoneLocation.Top:
                    ResizeIndicatorDock = DockStyle.Bottom;
                    if (newSize.Height <= 0)
                    {
                        newSize.Height = MIN_CAD_WIDTH;
                    }
                    break;
                case CadZoneLocation.Left:
                    ResizeIndicatorDock = DockStyle.Right;
                    if (newSize.Width <= 0)
                    {
                        newSize.Width = MIN_CAD_WIDTH;
                    }
                    break;
                case CadZoneLocation.Right:
                    ResizeIndicatorDock = DockStyle.Left;
                    if (newSize.Width <= 0)
                    {
                        newSize.Width = MIN_CAD_WIDTH;
                    }
                    break;
                case CadZoneLocation.Bottom:
                    ResizeIndicatorDock = DockStyle.Top;
                    if (newSize.Height <= 0)
                    {
                        newSize.Height = MIN_CAD_WIDTH;
                    }
                    break;
                case CadZoneLocation.Center:
                    // Center gets no resize indicator and no fallback size.
                    ResizeIndicatorDock = DockStyle.None;
                    break;
            }

            UpdateSize(newSize);
            _reorganizing = false;

            base.InternalShowChild(childZone);
        }

        public override Rectangle DockingRectangle
        {
            get
            {
                // Excludes the toolbar strip from the docking area. For Top and Left the origin
                // moves past the toolbar, while for Right and Bottom only the extent shrinks.
                // Example: Top, base height 300 and toolbar height 28 give Y+28 and height 272.
                // Center is unchanged.
                Rectangle dockingRect = base.DockingRectangle;
                switch (_dockLocation)
                {
                    case CadZoneLocation.Top:
                        dockingRect.Y += _toolBars.Height;
                        dockingRect.Height -= _toolBars.Height;
                        break;
                    case CadZoneLocation.Left:
                        dockingRect.X += _toolBars.Width;
                        dockingRect.Width -= _toolBars.Width;
                        break;
                    case CadZoneLocation.Right:
                        dockingRect.Width -= _toolBars.Width;
                        break;
                    case CadZoneLocation.Bottom:
                        dockingRect.Height -= _toolBars.Height;
                        break;
                }
                return dockingRect;
            }
        }

        // when zones change in our base class, currently we only support zone host toolbars, so if the new size is smaller
        //  than the toolbars, make use the toolbar size
        protected override void InternalUpdateChildBounds(Zone childZone, Rectangle newBounds)
        {
            // When the toolbar's bounds change, the zone grows or shrinks by the same delta in
            // each dimension. Example: toolbar height 0 to 28 adds 28 to the zone's height. The
            // delta is computed before the new bounds are assigned. The base reorganization is
            // called directly, bypassing this class's override, and then InternalUpdateSize runs.
            if (childZone == _toolBars)
            {
                _reorganizing = true;
                this.Width += (newBounds.Width - _toolBars.Width);
                this.Height += (newBounds.Height - _toolBars.Height);
                _toolBars.Bounds = newBounds;
                base.InternalReorganizeChildren(-1, Rectangle.Empty, ZoneHost.ChildReorganizationType.ResortExisting);
                InternalUpdateSize();
                _reorganizing = false;
            }
            else
            {
                // Any child other than the toolbar is handled entirely by the base.
                base.InternalUpdateChildBounds(childZone, newBounds);
            }
        }

        protected override void InternalRemoveChild(Zone childZone, ZoneState newState, Rectangle formBounds)
        {
            // While the window manager reports RemovingFromCad, nothing is done and the base
            // removal is not called.
            if (WindowManager.RemovingFromCad)
            {
                return;
            }

            // sanity check
            // check if data corrupted by SetDockedToDefault
            if (ChildZones[childZone] != null && ChildZones[childZone].Zone != null)
            {
                // Subtracts the child's current height or width along the docking axis, undoing
                // the growth added when it was docked or shown.
                _reorganizing = true;

                // collapse the summed child sizes from our size
                switch (_dockLocation)
                {
                    case CadZoneLocation.Top:
                    case CadZoneLocation.Bottom:
                        Height -= childZone.Height;
                        break;
                    case CadZoneLocation.Left:
                    case CadZoneLocation.Right:

                        Width -= childZone.Width;
                        break;
                }

                _reorganizing = false;
            }

            base.InternalRemoveChild(childZone, newState, formBounds);

            // base.InternalRemoveChild can set children's new contentsize and adjust their current position, and alter the cado size
            // InternalUpdateSize() may restore cad size to the original size in some cases, break the layout logic
            if (!_isSubstituting)
                InternalUpdateSize();
        }

        // if we are substituting ourself for a child zone, make sure our children get the same size as the zone to be replaced
        bool _isSubstituting = false;
        /// <summary>
        /// The flag is true only for the duration of the base call, so an InternalRemoveChild that
        /// runs during it skips InternalUpdateSize.
        /// </summary>
        protected override ZoneHost InternalSubstituteZone(Zone zoneToReplace, ZoneLocationType dockLocation, Size expandSize)
        {
            _isSubstituting = true;
            ZoneHost refZone = base.InternalSubstituteZone(zoneToReplace, dockLocation, expandSize);
            _isSubstituting = false;
            return refZone;
        }

        /// <summary>
        /// The body runs only when no reorganization is in progress. Calls made during another
        /// bracketed size change, or re-entrant ones from the base, do nothing.
        /// </summary>
        protected override void InternalReorganizeChildren(int newChildIndex, Rectangle childRect, ChildReorganizationType reoganisationType)
        {
            if (!_reorganizing)
            {
                _reorganizing = true;

                // toolbars will be kept after cad content
                if (_toolBars != null)
                {
                    // In WinForms, controls with a higher index are docked first, so the toolbar
                    // at the last index claims its edge before the other docked controls.
                    Controls.SetChildIndex(_toolBars, Controls.Count - 1);
                }

                // Symmetrically handle ResizeIndicator
                ZoneCollection contentZones = GetVisibleContentZones();
                if (_toolBars != null)
                    contentZones.Remove(_toolBars);

                if (contentZones.Count > 0)
                {
                    switch (_dockLocation)
                    {
                        case CadZoneLocation.Top:
                            ResizeIndicatorDock = DockStyle.Bottom;
                            break;
                        case CadZoneLocation.Left:
                            ResizeIndicatorDock = DockStyle.Right;
                            break;
                        case CadZoneLocation.Right:
                            ResizeIndicatorDock = DockStyle.Left;
                            break;
                        case CadZoneLocation.Bottom:
                            ResizeIndicatorDock = DockStyle.Top;
                            break;
                        default:
                            ResizeIndicatorDock = DockStyle.None;
                            break;
                    }
                }
                else
                {
                    ResizeIndicatorDock = DockStyle.None;
                }

                base.InternalReorganizeChildren(newChildIndex, childRect, reoganisationType);

                // After base layout, the size along the axis is recomputed. It is MinimumDimension
                // when nothing is visible, otherwise the sum of the visible zones' sizes plus 5
                // when a resize indicator is shown. Example: Left with visible zones 200 and 150
                // wide and an indicator gives 355.
                Size newSize = Size;
                if (!HasVisibleContent)
                {
                    switch (_dockLocation)
                    {
                        case CadZoneLocation.Top:
                        case CadZoneLocation.Bottom:
                            newSize.Height = MinimumDimension;
                            break;
                        case CadZoneLocation.Left:
                        case CadZoneLocation.Right:
                            newSize.Width = MinimumDimension;
                            break;
                    }
                    ResizeIndicatorDock = DockStyle.None;
                }
                else
                {
                    // This list is fetched fresh and the toolbar is not removed from it.
                    ZoneCollection visibleContentZones = GetVisibleContentZones();

                    int maxDimension = 0;
                    // get our current dimension in the appropriate direction
                    foreach (Zone zone in visibleContentZones)
                    {
                        switch (_dockLocation)
                        {
                            case CadZoneLocation.Top:
                            case CadZoneLocation.Bottom:
                                maxDimension += zone.Height;
                                break;
                            case CadZoneLocation.Left:
                            case CadZoneLocation.Right:
                                maxDimension += zone.Width;
                                break;
                        }
                    }

                    // if the resize handle is displayed, make room for it
                    if (HasResizeIndicator)
                    {
                        maxDimension += 5;
                    }

                    // resize it appropriately
                    switch (_dockLocation)
                    {
                        case CadZoneLocation.Top:
                        case CadZoneLocation.Bottom:
                            newSize.Height = maxDimension;
                            break;
                        case CadZoneLocation.Left:
                        case CadZoneLocation.Right:
                            newSize.Width = maxDimension;
                            break;
                    }
                }
                // Applied while _reorganizing is still set, so OnResize only records LastSize.
                UpdateSize(newSize);
                _reorganizing = false;
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Sets the width or height to the dragged e.NewDimension. The flag is cleared before
        /// UpdateSize, so the resulting OnResize goes through base handling.
        /// </summary>
        protected override void OnResizeIndicatorResizeNow(object sender, ResizeEventArgs e)
        {
            _reorganizing = true;

            Size newSize = Size;
            if (e.ResizeDimension == ResizeDimension.ResizeWidth)
                newSize.Width = e.NewDimension;
            else
                newSize.Height = e.NewDimension;

            _reorganizing = false;
            UpdateSize(newSize);
        }

        /// <summary>
        /// While the toolbar is hidden, a zero-length toolbar is stretched to the zone's full
        /// length along the edge. For Bottom and Right it is placed just past the far edge, at Top
        /// = Height or Left = Width.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (_toolBars != null && !_toolBars.Visible)
            {
                // if the toolbar dimension is 0, take the full dimension
                switch (_dockLocation)
                {
                    case CadZoneLocation.Top:
                    case CadZoneLocation.Bottom:
                        if (_toolBars.Width == 0)
                            _toolBars.Width = Width;

                        if (_dockLocation == CadZoneLocation.Bottom)
                            _toolBars.Top = Height;
                        break;
                    case CadZoneLocation.Left:
                    case CadZoneLocation.Right:
                        if (_toolBars.Height == 0)
                            _toolBars.Height = Height;

                        if (_dockLocation == CadZoneLocation.Right)
                            _toolBars.Left = Width;
                        break;
                }
            }

            if (_reorganizing)
            {
                // During programmatic resizing, only the new size is recorded as LastSize and base
                // resize handling is skipped.
                LastSize = Size;
                return;
            }
            base.OnResize(e);
        }

        protected override void InternalReadAttributesFromXml(XmlTextReader xmlIn)
        {
            // _inXmlLoad is true only while the base reads attributes, and InternalZoneDock checks
            // it to limit resizing.
            _inXmlLoad = true;
            base.InternalReadAttributesFromXml(xmlIn);
            _inXmlLoad = false;
        }
        #endregion

        #region member fields
        /// <summary>
        /// Fixed at construction, and it selects the branch in every location switch in this class.
        /// </summary>
        private CadZoneLocation _dockLocation;

        // the toolbars on our zone
        private ZoneHostToolbar _toolBars;

        /// <summary>
        /// Set around programmatic size changes. While true, OnResize skips base handling and
        /// InternalReorganizeChildren does nothing.
        /// </summary>
        private bool _reorganizing;
        private bool _inXmlLoad = false;
        #endregion
    }
}
