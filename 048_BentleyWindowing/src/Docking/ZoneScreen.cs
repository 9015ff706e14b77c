using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// ZoneScreen is the top-most ZoneHost on the desktop;
    /// It always covers the entire desktop and is used as
    /// a host for the bottom-most ZoneHost
    /// </summary>
    /// <remarks>
    /// For efficiency reasons, this only creates floating windows on-demand
    /// </remarks>
    public class ZoneScreen : ZoneHost
    {
        private bool _hideOnReDock;

        /// <summary>
        /// Construct a new ZoneScreen
        /// </summary>
        /// <param name="manager"></param>
        public ZoneScreen(WindowManager manager) : base(System.Guid.NewGuid(), manager, null, ZoneHostType.Floating, ZoneContentType.PanelAndToolbar)
        {
        }

        /// <summary>
        /// Generate the available DockTargets for a Panel, with respect to a ZoneScreen Host (this)
        /// Every permanent panel already docked will have two targets (two arrows), and the
        /// desktop will be shown in the 'unused' area of the desktop
        /// </summary>
        /// <param name="content">Panel that would be dragged</param>
        /// <param name="sizeInfo">ContentSize approximation of the dimensions</param>
        /// <param name="contentDimension">Size of the drag area</param>
        /// <param name="dockTargets">[InOut] collection of available dock targets</param>
        public override void GenerateDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets)
        {
            WindowContentType contentType = content.ContentType;

            // The cached size is applied only when it is non-empty, so a zone that has never
            // floated keeps the size estimate passed in.
            ZoneInfoCache zoneCache = ChildZones[content.Zone];
            if (zoneCache != null && zoneCache.LastSize != Size.Empty)
                sizeInfo.UpdateFloatingSize(zoneCache.LastSize);

            // When a panel is dragged, every visible child zone contributes its
            //  own dock targets.
            //
            // We ignore the zone that is being dragged since we don't want to
            //  re-dock this zone within its own area of the screen
            if (contentType == WindowContentType.Panel)
            {
                foreach (Zone childZone in GetVisibleContentZones())
                {
                    // The zone being dragged is skipped so it never offers targets inside its own
                    // area.
                    if (childZone.IsMoving == false)
                        childZone.GenerateDockTargets(content, sizeInfo, contentDimension, dockTargets);
                }
            }

            // Using the Virtual Area of all the monitors should work
            Rectangle screenBounds = SystemInformation.VirtualScreen;
            // The floating target is always added last, after every child target, and covers the
            // whole virtual screen across all monitors; its preview rectangle is the floating size
            // placed at the origin.
            dockTargets.Add(new Target(screenBounds, new Rectangle(new Point(0, 0), sizeInfo.Floating), this, 
                ZoneLocationType.FloatingZone));
        }

        /// <summary>
        /// Draw the approx rectangle on the ZoneScreen host
        /// </summary>
        /// <param name="contentZone"></param>
        /// <param name="approxDestination"></param>
        /// <param name="dockLocation"></param>
        public override void DockContent(ZonePanel contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // There is a child zone in this form, so use our helper method
            DockContentInHostForm(contentZone, approxDestination, dockLocation, true, MustUseBounds);
        }
        /// <summary>
        /// Draw the approx rectangle on the ZoneScreen host
        /// </summary>
        /// <param name="contentZone"></param>
        /// <param name="approxDestination"></param>
        /// <param name="dockLocation"></param>
        public override void DockContent(ZoneToolbar contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // There is a child zone in this form, so use our helper method
            DockContentInHostForm(contentZone, approxDestination, dockLocation, true, MustUseBounds);
        }
        /// <summary>
        /// Draw the approx rectangle on the ZoneScreen host
        /// </summary>
        /// <param name="contentZone"></param>
        /// <param name="approxDestination"></param>
        /// <param name="dockLocation"></param>
        public override void DockContent(ZoneHost contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
        {
            // A host already floating on this screen only has its form moved; any other host goes
            // through the base dock logic.
            if (contentZone.OwnerZone == this)
            {
                // Emulate a real Dock by moving the window directly on the screen
                Form ownerForm = contentZone.Parent as Form;
                if (ownerForm != null)
                {
                    // Only the position changes; the form keeps its current size.
                    ownerForm.Left = approxDestination.Left;
                    ownerForm.Top = approxDestination.Top;
                }
            }
            else
            {
                // There is a child zone in this form, so use our helper method
                base.DockContent(contentZone, approxDestination, dockLocation);
            }

        }

        /// <summary>
        /// Adds the zone to this screen and places it in its own floating host form
        /// </summary>
        /// <param name="contentZone">New zone to the Form</param>
        /// <param name="dockLocation">Location in reference to contentZone that this zone is being added; for ZoneScreen always FloatingZone</param>
        /// <param name="newBounds">Specifies the new size of the zone in parents coordinates</param>
        /// <returns>-1 so that autosize system determines the docking space</returns>
        protected override int InternalZoneDock(Zone contentZone, ZoneLocationType dockLocation, Rectangle newBounds)
        {
            // This allows the Zone to initialize before adding
            ChildZones.Add(contentZone);

            // The bounds are converted to screen coordinates because the floating host form is a
            // top-level window placed in screen space.
            Form form = WindowManager.GetFloatingHost(contentZone, RectangleToScreen(newBounds), true, true);
            // Set the owner of the form if a core window has been registered
            if (WindowManager.MainWindow != null)
            {
                // The main window's parent form is preferred as the owner, so the floating host
                // follows the top-level window that holds the main window.
                if (WindowManager.MainWindow.ParentForm != null)
                    form.Owner = WindowManager.MainWindow.ParentForm;
                else
                    form.Owner = WindowManager.MainWindow as Form;
            }
            // The border style is set only when it differs, so the form is not updated needlessly.
            if (form.FormBorderStyle != contentZone.FormBorderStyle)
                form.FormBorderStyle = contentZone.FormBorderStyle;

            // A hidden zone gets a host form that stays hidden until the zone is shown.
            if (contentZone.Visible)
                form.Show();

            // we didn't call AutoSize(), because its just going to
            //  use the new Bounds to determine that we set up the
            //  Hosting Form specifically

            return -1;
        }

        /// <summary>
        /// Should only be called from ReDock, which should only be called with floating children
        /// </summary>
        /// <param name="previousChild"></param>
        protected override void InternalReDock(Zone previousChild)
        {
            // May have a saved location
            Rectangle approxDestination;
            // A saved rectangle, when one exists, comes back through approxDestination;
            // Rectangle.Empty means there is nothing to restore.
            ChildZones.ReReference(previousChild, out approxDestination);

            // A saved location is treated as the host form's bounds and is always applied, so the
            // zone returns exactly where it was.
            if (approxDestination != Rectangle.Empty)
            {
                // There is a child zone in this form, so use our helper method
                DockContentInHostForm(previousChild, approxDestination, ZoneLocationType.FloatingZone, false, true);
            }
            else
            {
                // redock it using the size of its current client area
                approxDestination = previousChild.RectangleToScreen(previousChild.ClientRectangle);
                // Need to use the previous size, but need to move it to an ok
                //  point
                approxDestination.X = 300;
                // With no saved location the current size is kept and the form is placed at
                // 300,300 in screen coordinates.
                approxDestination.Y = 300;
                // This rectangle describes the content area, and a bounds found elsewhere may take
                // its place.
                DockContentInHostForm(previousChild, approxDestination, ZoneLocationType.FloatingZone, true, false);
            }
        }

        /// <summary>
        /// The newly created Floating Host can be shown or hidden based
        ///  upon the current state; This is set to true when we re-dock
        ///  a non-visible child
        /// </summary>
        public bool HideOnReDock
        {
            // The flag lasts for one re-dock only; DockContentInHostForm clears it after it hides
            // a form.
            get { return _hideOnReDock; }
            set { _hideOnReDock = value; }
        }


        /// <summary>
        /// Places the zone in a floating host form on the screen; if the zone is already
        ///  owned by this screen, its existing host form is moved instead
        /// </summary>
        ///  <param name="contentBounds">specifies whether approx is bounds of content within floatingform or bounds of floatingform</param>
        ///  <param name="mustUseBounds">If we should use the incoming bounds no matter what, if desired bounds to dock to has been found then false</param>
        private void DockContentInHostForm(Zone contentZone, Rectangle approxDestination, ZoneLocationType dockLocation, bool contentBounds, bool mustUseBounds)
        {
            // A zone not yet owned by this screen gets a new host form; one already owned only has
            // its existing form moved.
            if (contentZone.OwnerZone != this)
            {
                // Notify the content that we are repositioning it
                ZoneContent zoneContent = contentZone as ZoneContent;
                // Non-content zones, such as hosts, get no dock-change notifications.
                if (zoneContent != null)
                    zoneContent.NotifyDockChanging(this, false);

                // The owner is changed before the host form is created and before the zone is
                // added to ChildZones, so both already see this screen as its owner.
                contentZone.UpdateOwner(this);
                // A floating zone sits alone in its form and so has no resize indicator edge.
                contentZone.ResizeIndicatorDock = DockStyle.None;

                Form hostForm = WindowManager.GetFloatingHost(contentZone, approxDestination, contentBounds, mustUseBounds);
                // Set the owner of the form if a core window has been registered
                if (WindowManager.MainWindow != null)
                {
                    // The main window's parent form is preferred as the owner, as in
                    // InternalZoneDock.
                    if (WindowManager.MainWindow.ParentForm != null)
                        hostForm.Owner = WindowManager.MainWindow.ParentForm;
                    else
                        hostForm.Owner = WindowManager.MainWindow as Form;
                }

                // The flag is cleared after one use, so only the next re-dock is hidden.
                if (HideOnReDock)
                {
                    // make it hidden
                    hostForm.Hide();
                    HideOnReDock = false;
                }
                else
                    hostForm.Show();

                // The zone is added only after its form exists, and NotifyDockChanged is raised
                // only after it is added.
                ChildZones.Add(contentZone);

                if (zoneContent != null)
                    zoneContent.NotifyDockChanged(this, false);
            }
            else
            {
                // Emulate a real Dock by moving the window directly on the screen
                Form ownerForm = contentZone.Parent as Form;
                if (ownerForm != null)
                {
                    // When mustUseBounds is false an owned form keeps its position and is only
                    // shown.
                    if (mustUseBounds)
                    {
                        ownerForm.Left = approxDestination.Left;
                        ownerForm.Top = approxDestination.Top;
                    }
                }
                // Only show the host form if it is not already visible
                if (ownerForm != null && ownerForm.Visible == false)
                    ownerForm.Show();
            }
        }

        /// <summary>
        /// Not needed since ZoneScreen never Minimizes child zones
        /// </summary>
        protected override void InternalReorganizeChildren()
        {
        }


        /// <summary>
        /// If a child is floating, need to show the separate host zone form
        /// </summary>
        /// <param name="childZone"></param>
        protected override void InternalShowChild(Zone childZone)
        {
            // The base step runs first; then the separate floating host form is shown as well,
            // since showing the zone alone would leave its form hidden.
            base.InternalShowChild(childZone);
            if (childZone.Parent != null && childZone.Parent.Visible == false)
                childZone.Parent.Show();
        }

        /// <summary>
        /// If a child is floating, need to hide the separate host zone form
        /// </summary>
        /// <param name="childZone"></param>
        protected override void InternalHideChild(Zone childZone)
        {
            // The floating host form is hidden along with the zone so an empty form is not left on
            // screen.
            base.InternalHideChild(childZone);
            if (childZone.Parent != null && childZone.Parent.Visible == true)
                childZone.Parent.Hide();
        }

        /// <summary>
        /// Does not need to do anything and will not work since we don't know where the host will be located
        /// </summary>
        /// <param name="type">Requested minimum size</param>
        /// <returns>The calculated minimum size</returns>
        protected override Size CalculateMinimumSize(MinimumSizeType type)
        {
            // Floating children are placed freely, so this screen puts no minimum size on them.
            return Size.Empty;
        }

        /// <summary>
        /// Floating children of the ZoneScreen have no resize siblings
        /// </summary>
        /// <returns>An empty collection</returns>
        internal override ZoneCollection GetResizeSiblings(Zone childZone)
        {
            // A new empty collection is returned each call, so callers may change it.
            return new ZoneCollection();
        }
    }
}
