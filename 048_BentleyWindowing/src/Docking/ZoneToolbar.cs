using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// ZoneToolbar is a ZoneContent that contains a ToolbarBoxContent as its content
    /// (which would traditionally be a ToolbarBoxContent).  As you can expect,
    /// the ZoneToolbar handles the docking/undocking that could
    /// happen to a toolbar box.
    /// </summary>
    public class ZoneToolbar : ZoneContent
    {
        /// <summary>
        /// Construct a new ZoneToolbar from an old Zone; 
        /// DockedOwnerID is the ZoneHost it was last docked into,
        /// FloatingOwnerID is the ZoneScreen within which this panel can float
        /// </summary>
        public ZoneToolbar(Guid zoneId, WindowManager manager, WindowContent windowContent, Guid dockedOwnerID, Guid floatingOwnerID, ZoneState state)
            : base(zoneId, manager, ZoneContentType.Toolbar, windowContent, dockedOwnerID, floatingOwnerID, Guid.Empty, state)
        {
        }



        /// <summary>
        /// Construct a new orphaned panel into the system - this should be so that we
        ///  can apply our own formatting and dimensions to the panel
        /// </summary>
        public ZoneToolbar(WindowManager manager, WindowContent windowContent)
            : this(Guid.NewGuid(), manager, windowContent, Guid.Empty, Guid.Empty, ZoneState.Orphaned)
        {
        }


        /// <summary>
        /// Create a CaptionToolbar for this ZoneToolbar
        /// </summary>
        /// <returns></returns>
        protected override CaptionBase GenerateCaption()
        {
            // The caption starts docked on the left as a vertical grip; ThisDockingChanged turns
            // it whenever the dock or parent changes.
            var caption = new CaptionToolbar();
            caption.Dock = DockStyle.Left;
            return caption;
        }


        /// <summary>
        /// Toolbar Zones should be treated differently, because DockContent
        ///  should check our parents to see where we can really dock
        /// </summary>
        /// <param name="contentZone">New zone to the Form</param>
        /// <param name="approxDestination">Approximate resulting location of contentZone after the dock is applied</param>
        /// <param name="dockLocation">Location in reference to contentZone that this zone is being added</param>
        public override void DockContent(ZoneToolbar contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // First step is to build the new Horizontal or Vertically horizontalHost
            //  that will acept both contentZone and this
            ZoneHost newHost = OwnerZone.SubstituteZone(this, dockLocation, approxDestination.Size);

            // The dock is sent to the new host, which now holds this zone, and not to this zone
            // itself.
            newHost.DockContent(contentZone, approxDestination, dockLocation);
        }


        /// <summary>
        /// Toolbar's can only be 'docked' against other toolbar zones
        /// </summary>
        /// <param name="contentZone">New zone to the Form</param>
        /// <param name="approxDestination">Approximate resulting location of contentZone after the dock is applied</param>
        /// <param name="dockLocation">Location in reference to contentZone that this zone is being added</param>
        public override void DockContent(ZonePanel contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // Do Nothing
        }


        /// <summary>
        /// Toolbar's can only be 'docked' against other toolbar zones
        /// </summary>
        /// <param name="contentZone">New zone to the Form</param>
        /// <param name="approxDestination">Approximate resulting location of contentZone after the dock is applied</param>
        /// <param name="dockLocation">Location in reference to contentZone that this zone is being added; for zone screen always FloatingZone</param>
        public override void DockContent(ZoneHost contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // Do Nothing
        }

        /// <summary>
        /// Create a set of available dock spaces based on
        ///  our OwnerZone (ZoneHostToolbar)
        /// </summary>
        /// <param name="content">Content that would be docked</param>
        /// <param name="sizeInfo">Preferred size for the docking spaces</param>
        /// <param name="contentDimension">Size of the content being docked in</param>
        /// <param name="dockTargets">Destination of available docking slots</param>
        public override void GenerateDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets)
        {
            // The type is not used in deciding the targets below.
            WindowContentType type = content.ContentType;

            // Only toolbars inside a permanent toolbar host offer targets
            if ((OwnerZone as ZoneHostToolbar) != null && (OwnerZone as ZoneHostToolbar).IsPermanent)
            {
                // A vertical host lines toolbars up using their horizontal size
                Size verticalSize = sizeInfo.Horizontal;

                // Each target has a narrow 30-pixel margin where it is hit and a larger rectangle
                // that is previewed. No targets are offered unless the owner is a permanent
                // ZoneHostToolbar.
                Rectangle marginSize = Rectangle.Empty;
                Rectangle targetSize = Rectangle.Empty;
                // In a vertical host the targets sit on the left and right edges; in other hosts
                // they sit on the top and bottom.
                if (OwnerZone.HostType == ZoneHostType.Vertical)
                {
                    // left
                    Point dest = Location;
                    targetSize = new Rectangle(dest, verticalSize);
                    marginSize = targetSize;
                    // Example: a zone at X=10 with Width=120 gets a left margin from 10 to 40.
                    marginSize.Width = 30;

                    // Location is in the parent's coordinates, so both rectangles go through
                    // Parent to reach screen space.
                    targetSize = Parent.RectangleToScreen(targetSize);  // convert for Target
                    marginSize = Parent.RectangleToScreen(marginSize);  // convert for Target
                    dockTargets.Add(new Target(marginSize, targetSize, this, ZoneLocationType.Other));

                    // right
                    dest.X += Width;
                    targetSize = new Rectangle(dest, verticalSize);
                    marginSize = targetSize;
                    marginSize.Width = 30;
                    // Example: the same zone's right margin runs from 100 to 130, inside its own
                    // right edge at X=130.
                    marginSize.X -= 30; // because its on the right edge

                    targetSize = Parent.RectangleToScreen(targetSize);  // convert for Target
                    marginSize = Parent.RectangleToScreen(marginSize);  // convert for Target
                    dockTargets.Add(new Target(marginSize, targetSize, this, ZoneLocationType.Other));
                }
                else
                {
                    // top
                    Point dest = Location;
                    // Horizontal hosts use the vertical size from sizeInfo, just as vertical hosts
                    // use the horizontal one.
                    targetSize = new Rectangle(dest, sizeInfo.Vertical);
                    marginSize = targetSize;
                    marginSize.Height = 30;

                    targetSize = Parent.RectangleToScreen(targetSize);  // convert for Target
                    marginSize = Parent.RectangleToScreen(marginSize);  // convert for Target
                    dockTargets.Add(new Target(marginSize, targetSize, this, ZoneLocationType.Other));

                    // bottom
                    dest.Y += Height;
                    targetSize = new Rectangle(dest, sizeInfo.Vertical);
                    marginSize = targetSize;
                    marginSize.Height = 30;
                    // The margin is moved up 30 pixels so it sits inside the bottom edge of the
                    // zone.
                    marginSize.Y -= 30; // because its on the bottom edge

                    targetSize = Parent.RectangleToScreen(targetSize);  // convert for Target
                    marginSize = Parent.RectangleToScreen(marginSize);  // convert for Target
                    dockTargets.Add(new Target(marginSize, targetSize, this, ZoneLocationType.Other));
                }
            }
        }

        /// <summary>
        /// Flip the docking type for the caption when the dock value has changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            // The caption's side is worked out again whenever this zone's Dock changes.
            ThisDockingChanged();
        }

        /// <summary>
        /// Flip the docking type for the caption when the parent value has changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // A new parent can change OwnerZone and its HostType, so the caption's side is worked
            // out again here too.
            ThisDockingChanged();
        }

        /// <summary>
        /// Updates the caption's dock to match the docking of this zone
        /// </summary>
        private void ThisDockingChanged()
        {
            switch (Dock)
            {
                // Left or right docking makes a tall narrow zone, so the grip goes across the top.
                case DockStyle.Left:
                case DockStyle.Right:
                    Caption.Dock = DockStyle.Top;
                    break;
                // Top or bottom docking makes a wide zone, so the grip goes down the left.
                case DockStyle.Top:
                case DockStyle.Bottom:
                    Caption.Dock = DockStyle.Left;
                    break;
                default:
                    ZoneHostToolbar host = OwnerZone as ZoneHostToolbar;
                    if (host != null)
                    {
                        // Permanent hosts use the opposite side from non-permanent hosts for the
                        // same HostType.
                        if (host.IsPermanent)
                        {
                            // Permanents need the LocationType of modified
                            //  grippies for containers rather than the actual
                            //  border size; target reversed for a reason
                            if (OwnerZone.HostType == ZoneHostType.Vertical)
                                Caption.Dock = DockStyle.Left;
                            else
                                Caption.Dock = DockStyle.Top;
                        }
                        else
                        {
                            if (OwnerZone.HostType == ZoneHostType.Vertical)
                                Caption.Dock = DockStyle.Top;
                            else
                                Caption.Dock = DockStyle.Left;
                        }
                    }

                    // if none of the above conditions are met, there is no change
                    //  - nothing else that should happen
                    break;
            }
            // The caption is repainted even when its dock has not changed.
            Caption.Invalidate();
        }

        /// <summary>
        /// Returns Size.Empty, since this zone can't calculate the size for more than one dimension
        /// </summary>
        /// <param name="type">Requested minimum size</param>
        /// <returns>The calculated minimum size</returns>
        protected override Size CalculateMinimumSize(MinimumSizeType type)
        {
            return Size.Empty;
        }



    }
}
