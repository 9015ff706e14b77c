using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
    public abstract class CaptionBase : UserControl
    {
        DragManager _dragManager;
        Point _lastPoint;
        /// <summary>
        /// Method to paint the caption
        /// </summary>
        /// <param name="e"></param>
        protected abstract void CaptionPaint(PaintEventArgs e);

        protected CaptionBase()
        {
        }

        /// <summary>
        /// close down, and release any resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // A drag still in progress is cancelled when the caption is disposed.
            if (disposing && _dragManager != null)
            {
                _dragManager.AbortDrag();
                _dragManager = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The zone that owns this caption
        /// </summary>
        internal Zone ParentZone
        {
            get
            {
                return GetParentZone();
            }
        }

        bool _pinned = true;
        /// <summary>
        /// True if this content should 'pin' itself by default when asked
        /// </summary>
        public virtual bool Pinned
        {
            get
            {
                return _pinned;
            }
            set
            {
                _pinned = value;
            }
        }


        bool _dragSupported = true;
        /// <summary>
        /// Should only be false when constructing a window manually, such as when
        ///  constructing a WindowContentProxy for external windows.
        /// </summary>
        internal bool DragSupported
        {
            get
            {
                return _dragSupported;
            }
            set
            {
                _dragSupported = value;
            }
        }

        /// <summary>
        /// Find the parent zone, overridden by the ClientArea
        /// </summary>
        /// <returns></returns>
        protected virtual Zone GetParentZone()
        {
            return Parent as Zone;
        }

        /// <summary>
        /// We don't start the actual drag until the mouse moves - a single press should not do it
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!this.IsDisposed)
            {
                // Only do default drag if its the left mouse button, and not the RIGHT!
                if (e.Button == MouseButtons.Left && _dragSupported && GetParentZone().Undockable)
                {
                    // Remove the last DragManager
                    if (_dragManager != null)
                    {
                        _dragManager.AbortDrag();
                        _dragManager = null;
                    }
                    // Only the press point is saved here; a drag starts when the mouse moves
                    // outside the caption's bounds.
                    _lastPoint = PointToScreen(new Point(e.X, e.Y));
                }

                // Force a focus onto this Caption if its not already
                Focus();
            }
            // Calling focus does not seem to notifiy the content manager that
            //  we would like to be the current tab selected, if its not already
            GetParentZone().SetActiveStatus(true);
            // GetParentZone is called without a null check here, so a caption with no parent zone
            // throws.
            GetParentZone().SetFocus();
        }

        internal void DragActionStart(Point screenPoint, Point offsetPoint)
        {
            if (_dragSupported)
            {
                // Trigger the Zone to format the Zone; If the window is part of a ZoneToolbar,
                //  we must do this in anticipation of the window moving outside of the parent rect
                //  because if the zone layout has to change, it can't be forced during MouseMove,
                //  since we won't have called this code yet because we're not sure its moving yet
                //  until we get into MouseMove section of this code
                ParentZone.MoveStarted();

                // ParentZone is read again each time because it is looked up through Parent on
                // every access; MoveStarted above runs before this null check.
                if (ParentZone != null)
                {
                    _dragManager = ParentZone.WindowManager.GetDragManager(ParentZone);

                    // Apply the first unqiue move event NOW
                    _dragManager.StartDragging(screenPoint, offsetPoint);
                }
            }
        }


        /// <summary>
        /// Start the drag after we have an active Move;
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!this.IsDisposed)
            {
                Point screenPoint = PointToScreen(new Point(e.X, e.Y));
                if (ParentZone != null)
                {
                    // A drag needs a saved press point, which is left-button only, and an actual
                    // move to a different point.
                    if (_dragSupported && Point.Empty != _lastPoint && _lastPoint != screenPoint)
                    {
                        if (_dragManager == null)
                        {
                            // A drag starts only after the pointer leaves the caption, so a short
                            // move inside it stays a click.
                            if (!RectangleToScreen(Bounds).Contains(screenPoint))
                            {
                                // The offset is the press point's position inside the caption, so the
                                // dragged window keeps the same grab point.
                                Point offsetLocation = PointToClient(_lastPoint);
                                DragActionStart(screenPoint, offsetLocation);
                            }
                        }
                        else
                        {
                            DragActionUpdate(screenPoint);
                            // The last point is updated only while a drag is running.
                            _lastPoint = screenPoint;
                        }
                    }
                }
            }
        }

        internal void DragActionUpdate(Point screenPoint)
        {
            if (_dragManager != null)
            {
                _dragManager.MouseMove(screenPoint, ParentZone);
            }
        }

        internal void DragActionAbort()
        {
            if (_dragManager != null)
            {
                _dragManager.AbortDrag();
                _dragManager = null;
            }
        }

        /// <summary>
        /// End the drag if it has started
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!this.IsDisposed && ParentZone != null)
            {
                if (_dragSupported)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        Zone parentZone = ParentZone;
                        Point screenPoint = PointToScreen(new Point(e.X, e.Y));

                        // DragActionComplete does nothing if no drag started, so a plain click
                        // only activates the zone.
                        DragActionComplete(screenPoint);

                        parentZone.SetActiveStatus(true);
                        parentZone.SetFocus();
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        // right click is used to cancel a drag
                        DragActionAbort();
                    }

                }
            }
            // The saved point is always cleared so the next drag needs a new press.
            _lastPoint = Point.Empty;
        }

        internal void DragActionComplete(Point screenPoint)
        {
            if (_dragManager != null)
            {
                // Let the Zone know that this zone is not being moved by the system,
                //  needs to be done before the dock occurs, incase the caption is the
                //  only thing showing - we need this zone to be dockable to the target
                //  we're passing into dragManager.MouseUp
                ParentZone.MoveEnded();

                _dragManager.MouseUp(screenPoint);
                // MouseUp applies the drop before StopDragging ends the drag.
                _dragManager.StopDragging(screenPoint);

                // Have to release the DragManager or a subsequent caption.MouseMove
                // may be ruined because the DragManager is not updated with the current
                // mouse location

                _dragManager = null;

                // Clearing the point stops the release from starting a new drag.
                _lastPoint = Point.Empty;
            }
        }

        /// <summary>
        /// Allow the zone layout to Reorganize itself after the zone has been moved - swap docking with the caption click and the Panel or Toolbar
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (!this.IsDisposed)
            {
                DoubleClickAction();
            }
        }

        internal void DoubleClickAction()
        {
            if (ParentZone != null && ParentZone.Undockable)
            {
                if (_dragManager != null)
                {
                    // A drag started by the first click of the double-click is cancelled before
                    // the dock is flipped.
                    _dragManager.AbortDrag();
                    _dragManager = null;
                    _lastPoint = Point.Empty;
                }
                // It is highly likely we have started a move, which in turn is
                //  an OnMouseDown, and Toolbars will format themselves if
                //  its in a toolbar, anticipating a Move, since we don't know
                //  if it has moved outside of the toolbar bounds yet, have to
                //  take care of it now
                ParentZone.MoveEnded();
                // MoveEnded runs first so a toolbar's layout from the press is undone before the
                // flip.
                ParentZone.FlipDocking();
            }
        }



        /// <summary>
        /// Paint the caption
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            CaptionPaint(e);
        }

        /// <summary>
        /// Invalidate the layout;  Used if the caption on the panel is changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The caption is repainted so new text shows at once.
            Invalidate();
        }
    }
}
