using System;
using System.Collections.Generic;
using System.Drawing;
using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// Manager for mouse activity.  Derivation of DragManager that implements
    /// docking behaviors like Visual Studio.
    /// </summary>
    public class VSDragManager : DragManager
    {
        /// <summary>
        /// Per-window drag state for the main and extra zone windows: whether the mouse is inside,
        /// the current child zone, and the symbol hosts shown.
        /// </summary>
        internal class VSDragWindowData
        {
            internal ZoneWindow _zoneWindow;
            internal bool _inZoneWindow = false;
            internal Zone _currentZone = null;
            internal bool _inFillRectangle = false;
            internal List<DockingSymbolHost> _mainWindowSymbolHosts = null;
            internal DockingSymbolHost _remainderSymbolHost = null;
            internal DockingSymbolHost _zoneSymbolHost = null;

            internal VSDragWindowData(ZoneWindow zoneWindow)
            {
                _zoneWindow = zoneWindow;
            }
        };

        #region Data members
        private List<VSDragWindowData> _dragWindows = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.  Builds the drag mouse manager.  It takes the dragContent parameter
        /// because moving that content zone causes layout recursion which can impact drag
        /// behavior, and there is need for processing of such situations.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="dragContent"></param>
        internal VSDragManager(WindowManager manager, Zone dragContent) : base (manager, dragContent)
        {
            _dragWindows = new List<VSDragWindowData>();
            if (WindowManager.MainZoneWindow != null)
                _dragWindows.Add(new VSDragWindowData(WindowManager.MainZoneWindow));
            if (WindowManager.ExtraMainZoneWindow != null)
                _dragWindows.Add(new VSDragWindowData(WindowManager.ExtraMainZoneWindow));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Updates all the drop targets based on the mouse position.
        /// This method identifies the drop targets at the mouse location,
        /// then compares previous drop targets and shows/hides targets 
        /// as needed.
        /// </summary>
        /// <param name="screenPoint"></param>
        /// <param name="zoneBeingDragged">The dragged zone, checked to determine
        /// if the mouse move causes changes to the drop targets</param>
        public override void MouseMove(Point screenPoint, Zone zoneBeingDragged)
        {
            // The manager works per window only when the drag content has a window handle and at
            // least one zone window exists; otherwise, it falls back to the base behaviour.
            if (DragContent.Handle != IntPtr.Zero && _dragWindows.Count > 0)
            {
                // The code in this for loop will execute for each dockable zone window (main or extra)
                // kept by the WindowManager
                foreach(VSDragWindowData dragWindow in _dragWindows)
                {
                    // The rectangle that marks our overall working window
                    Rectangle safeRectangle = dragWindow._zoneWindow.DockingRectangle;

                    // If mouse is still within the working window, indicate this
                    // If mouse position was just outside it, then hide any symbols and indicate that
                    if (safeRectangle.Contains(screenPoint))
                    {
                        if (!dragWindow._inZoneWindow)
                        {
						    dragWindow._inZoneWindow = true;
                            ShowZoneWindowSymbols(dragWindow);
					    }
                    }
                    else
                    {
                        if (dragWindow._inZoneWindow)
                        {
                            dragWindow._inZoneWindow = false;
                            RemoveZoneWindowSymbols(dragWindow);
                        }
                    }

                    // Enumerate the zone windows's content zones to correctly set up targets
				    ZoneCollection contentZones = dragWindow._zoneWindow.GetVisibleContentZones();
				    bool contained = false;
				    foreach (Zone withinWindow in contentZones)
				    {
					    safeRectangle = withinWindow.DockingRectangle;
					    // The first visible content zone under the mouse is used. The search then
					    // narrows to the deepest non-tabbed child below it.
					    if (withinWindow != dragWindow._zoneWindow && safeRectangle.Contains(screenPoint))
					    {
						    Zone lowestZone = DetermineLowerTarget(dragWindow, withinWindow, screenPoint);
						    if (lowestZone != zoneBeingDragged ||
							    lowestZone == withinWindow)
						    {
							    // skip a host whose only visible content is the zone being dragged
							    ZoneHost lowestHost = lowestZone as ZoneHost;
							    // This skips a host whose only visible content is the zone being
							    // dragged, because docking that zone beside itself makes no sense.
							    if (lowestHost == null || lowestHost.GetVisibleContentZones() == null ||
								    lowestHost.GetVisibleContentZones().Count != 1 ||
								    lowestHost.GetVisibleContentZones()[0] != zoneBeingDragged)
							    {
								    // finally, we compared,
								    if (lowestZone != dragWindow._currentZone)
								    {
									    if (dragWindow._currentZone != null)
									    {
										    RemoveDockingSymbols(dragWindow);
									    }
									    ShowDockingSymbols(dragWindow, withinWindow, lowestZone);
									    dragWindow._currentZone = lowestZone;
								    }
								    contained = true;
								    break;
							    }
						    }
					    }
				    }
                    // if we're no longer in any zones, but we were
				    if (!contained)
				    {
					    if (dragWindow._currentZone != null)
					    {
						    RemoveDockingSymbols(dragWindow);
					    }
					    dragWindow._currentZone = null;
				    }
				    
                    // Check the remainder symbol host
				    if (dragWindow._remainderSymbolHost != null)
				    {
					    // The remainder symbols appear only when the mouse is in the fill area and
					    // over no content zone, and there is at least one remainder symbol.
					    bool inFill = contained == false && 
                            dragWindow._remainderSymbolHost.SymbolCount > 0 &&
                            dragWindow._zoneWindow.FillRectangle.Contains(screenPoint);
					    if (inFill)
					    {
						    if (dragWindow._inFillRectangle == false)
						    {
							    dragWindow._inFillRectangle = true;
							    dragWindow._remainderSymbolHost.ShowHost();
						    }
					    }
					    else if (dragWindow._inFillRectangle)
					    {
						    dragWindow._inFillRectangle = false;
						    dragWindow._remainderSymbolHost.Hide();
					    }
				    }

                    // Order of precedence: zone symbols, then remainder symbols, then main-window
                    // symbols, then tab targets, then floating targets.
                    Target containedSymbol = null;
                    if (dragWindow._zoneSymbolHost != null)
                    {
                        containedSymbol = dragWindow._zoneSymbolHost.Contains(screenPoint);
                    }

                    if (containedSymbol == null && dragWindow._inFillRectangle &&
                        dragWindow._remainderSymbolHost != null)
                    {
                        containedSymbol = dragWindow._remainderSymbolHost.Contains(screenPoint);
                    }

				    if (containedSymbol == null && dragWindow._mainWindowSymbolHosts != null)
				    {
					    foreach (DockingSymbolHost mainHost in dragWindow._mainWindowSymbolHosts)
					    {
						    if ((containedSymbol = mainHost.Contains(screenPoint)) != null)
						    {
							    break;
						    }
					    }
				    }

				    if (containedSymbol == null)
				    {
					    Target newTarget = DockTargets.Contains(screenPoint,
						    ZoneLocationType.TabZone);
					    // Tabbing the dragged zone into itself is not allowed.
					    if (newTarget != null &&
						    newTarget.ParentZone == zoneBeingDragged)
					    {
						    newTarget = null;
					    }
					    containedSymbol = newTarget;
				    }

				    if (containedSymbol == null)
				    {
					    containedSymbol = DockTargets.Contains(screenPoint, ZoneLocationType.FloatingZone);
				    }

				    if (containedSymbol != null && containedSymbol != CurrentDockTarget)
				    {
					    if (CurrentDockTarget != null)
					    {
						    CurrentDockTarget.RemoveIndicator(screenPoint, DragIndicator);
					    }
					    CurrentDockTarget = containedSymbol;
					    if (CurrentDockTarget.ZoneType != ZoneLocationType.None)
					    {
						    CurrentDockTarget.DrawIndicator(screenPoint, DragIndicator);
					    }
				    }
				    else if (CurrentDockTarget != null && DragIndicator != null)
				    {
					    CurrentDockTarget.UpdateForMousePosition(screenPoint, OffsetPoint, DragIndicator);
				    }

                    // Once a window provides a real target, later windows are not checked, so the
                    // first zone window in the list takes priority.
                    if(CurrentDockTarget != null && CurrentDockTarget.ZoneType != ZoneLocationType.None)
                        break;
                }
            }
            else
            {
                base.MouseMove (screenPoint, zoneBeingDragged);
            }
        }

	    private Zone DetermineLowerTarget(VSDragWindowData dragWindow, Zone zone, Point screenPoint)
	    {
		    Zone thisZone = zone;

		    // The search goes no deeper into tabbed hosts, because their children overlap and the
		    // whole group is the target.
		    if (zone is ZoneHost && zone.HostType != ZoneHostType.Tabbed)
		    {
			    ZoneHost host = zone as ZoneHost;
			    ZoneCollection childZones = host.GetVisibleContentZones();
			    foreach (Zone child in childZones)
			    {
				    Rectangle safeRect = child.DockingRectangle;
				    if (child != dragWindow._zoneWindow && safeRect.Contains(screenPoint))
				    {
					    thisZone = DetermineLowerTarget(dragWindow, child, screenPoint);
					    break;
				    }
			    }
		    }
		    return thisZone;
	    }

        /// <summary>
        /// Overriden to show interest in the DragStart message.  Defers
        /// to the base drag manager.
        /// </summary>
        /// <param name="screenPoint">Screen position</param>
        /// <param name="offsetPoint">Offset point passed on to the base manager</param>
        public override void StartDragging(Point screenPoint, Point offsetPoint)
        {
            base.StartDragging (screenPoint, offsetPoint);
        }

        /// <summary>
        /// Overriden to show interest in the DragEnd message.  Performs
        /// all cleanup work for the drag
        /// </summary>
        /// <param name="screenPoint"></param>
        public override bool StopDragging(Point screenPoint)
        {
            // The base class accepts the drop first; the symbols are torn down only after that, so
            // the target is still valid when it is used.
            bool returnValue = base.StopDragging (screenPoint);

            // Any valid symbol hosts currently showing, kill them.  This is 
            // safe because the base code already performed the acceptance
            // of the current dock target should the user have completed the drop
            foreach(VSDragWindowData dragWindow in _dragWindows)
            {
                RemoveZoneWindowSymbols(dragWindow);
                RemoveDockingSymbols(dragWindow);
            }

            return returnValue;
        }

        /// <summary>
        /// Overriden to show interest in the DragAbort message.  Performs
        /// all cleanup work for the drag.
        /// </summary>
        public override void AbortDrag()
        {
            base.AbortDrag ();
            foreach (VSDragWindowData dragWindow in _dragWindows)
            {
                RemoveZoneWindowSymbols(dragWindow);
                RemoveDockingSymbols(dragWindow);
            }
        }

        /// <summary>
        /// Called to display the symbols for the top level zone windows
        /// </summary>
        /// <param name="dragWindow">Data about the window we are draggin'</param>
        private void ShowZoneWindowSymbols(VSDragWindowData dragWindow)
        {
            Zone zoneWindow = dragWindow._zoneWindow;

            // Determine what docking targets apply to the zone window
            // This is based on a symbol per zone, so hold the targets
            // in a target collection
            TargetCollection validTargets = new TargetCollection();
            foreach (Target target in DockTargets)
            {
                if (target.ParentZone == zoneWindow)
                    validTargets.Add(target);
            }

            // Build the groups of symbols based on what symbol host should manage the
            // stack. Remainder symbols are collected in the remainder host
            if (validTargets.Count > 0)
            {
                 // Each non-remainder target gets its own standalone host. All remainder targets
                 // share the one remainder host, which is shown only in the fill area.
                 dragWindow._mainWindowSymbolHosts = new List<DockingSymbolHost>();
                dragWindow._remainderSymbolHost = new DockingSymbolHost(
                    zoneWindow, DockingSymbolHostType.Remainder);
                foreach (Target target in validTargets)
                {
                    if (!target.IsRemainderType)
                    {
                        DockingSymbolHost mainHost =
                            new DockingSymbolHost(zoneWindow, DockingSymbolHostType.Standalone);
                        DockingSymbol symbol = new DockingSymbol(zoneWindow, target);
                        mainHost.AddSymbol(symbol);
                        mainHost.ShowHost();
                        dragWindow._mainWindowSymbolHosts.Add(mainHost);
                    }
                    else
                    {
                        DockingSymbol symbol = new DockingSymbol(zoneWindow, target);
                        dragWindow._remainderSymbolHost.AddSymbol(symbol);
                    }
                }
            }
        }

        /// <summary>
        /// Called to remove from display the symbols for the top level zone windows
        /// </summary>
        /// <param name="dragWindow">Data about the window we are dragging</param>
        private void RemoveZoneWindowSymbols(VSDragWindowData dragWindow)
        {
            if (dragWindow._mainWindowSymbolHosts != null)
            {
                foreach (DockingSymbolHost host in dragWindow._mainWindowSymbolHosts)
                {
                    host.TearDown();
                }
                dragWindow._mainWindowSymbolHosts.Clear();
                dragWindow._mainWindowSymbolHosts = null;
            }

            if (dragWindow._remainderSymbolHost != null)
            {
                dragWindow._remainderSymbolHost.TearDown();
                dragWindow._remainderSymbolHost = null;
                // This is reset with the host, so the next time the host is built it shows again
                // when the mouse enters the fill area.
                dragWindow._inFillRectangle = false;
            }
        }
        

        /// <summary>
        /// Called to display the symbols for the child zones
        /// </summary>
        /// <param name="dragWindow">Data about the window we are dragging</param>
        /// <param name="childZone"></param>
        /// <param name="lowestZone"></param>
        private void ShowDockingSymbols(VSDragWindowData dragWindow, Zone childZone, Zone lowestZone)
        {
            TargetCollection validTargets = new TargetCollection();
            dragWindow._zoneSymbolHost = new DockingSymbolHost(lowestZone, DockingSymbolHostType.Group);
            // Targets of the lowest zone are added before those of the enclosing child zone. Each
            // pure location appears at most once, so when both have the same side, the inner zone
            // wins.
            foreach (Target target in DockTargets)
            {
                if ( (target.IsInZone(lowestZone)) && 
                    (validTargets.ContainsPure(target.PureLocationType) == null))
                {
                    DockingSymbol symbol = new DockingSymbol(target.ParentZone, target);
                    dragWindow._zoneSymbolHost.AddSymbol(symbol);
                    validTargets.Add(target);
                }
            }

            foreach (Target target in DockTargets)
            {
                if ((target.IsInZone(childZone)) &&
                    (validTargets.ContainsPure(target.PureLocationType) == null))
                {
                    DockingSymbol symbol = new DockingSymbol(target.ParentZone, target);
                    dragWindow._zoneSymbolHost.AddSymbol(symbol);
                    validTargets.Add(target);
                }
            }

            if (validTargets.Count > 0)
            {
                dragWindow._zoneSymbolHost.ShowHost();
                dragWindow._zoneSymbolHost.BringToFront();
            }
            else
            {
                // A host with no symbols is torn down at once, so no empty group stays on screen.
                RemoveDockingSymbols(dragWindow);
            }
        }

        /// <summary>
        /// Called to remove from display the symbols for child zones
        /// </summary>
        /// <param name="dragWindow">Data about the window we are dragging</param>
        private void RemoveDockingSymbols(VSDragWindowData dragWindow)
        {
            if (dragWindow._zoneSymbolHost != null)
            {
                dragWindow._zoneSymbolHost.TearDown();
                

                dragWindow._zoneSymbolHost = null;
            }
        }
        #endregion
    }
}
