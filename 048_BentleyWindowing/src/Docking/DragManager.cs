using System;
using System.Drawing;

namespace Bentley.Windowing.Docking
{
	/// <summary>
	/// Drags a zone to a drop location. Starting a drag collects the dock targets that every zone of
	/// the WindowManager offers for the dragged content; moving the mouse shows the indicator of the
	/// target under it, and releasing the mouse docks the zone to that target.
	/// </summary>
	public class DragManager
	{
		private WindowManager _manager;
		private Zone _dragContent;
		private TargetCollection _dockTargets = new TargetCollection();
		private Target _currentDockTarget;
		private DragIndicator _dragIndicator;
		private Point _offsetPoint;
		private bool _dropped;

		public DragManager(WindowManager manager, Zone dragContent)
		{
			_manager = manager;
			_dragContent = dragContent;
		}

		protected WindowManager WindowManager { get { return _manager; } }
		protected Zone DragContent { get { return _dragContent; } }
		protected TargetCollection DockTargets { get { return _dockTargets; } }
		protected DragIndicator DragIndicator { get { return _dragIndicator; } }
		/// <summary>Where the mouse grabbed the dragged window, relative to its top left corner.</summary>
		protected Point OffsetPoint { get { return _offsetPoint; } }

		protected Target CurrentDockTarget
		{
			get { return _currentDockTarget; }
			set { _currentDockTarget = value; }
		}

		/// <summary>
		/// The targets are generated once here. The dimension offered to edge targets is the dragged
		/// zone's smaller side, raised by the targets to the content's minimum size.
		/// </summary>
		public virtual void StartDragging(Point screenPoint, Point offsetPoint)
		{
			_offsetPoint = offsetPoint;
			_manager.Dragging = true;
			_dragIndicator = new DragIndicator(false, _dragContent);
			WindowContent content = ContentOf(_dragContent);
			if (content != null)
			{
				DragDimension dimension = new DragDimension();
				dimension.MinSize = _dragContent.GetMinimumSize(MinimumSizeType.ForDrag);
				dimension.Dimension = Math.Min(_dragContent.Width, _dragContent.Height);
				foreach (Zone zone in _manager.Zones)
					zone.GenerateDockTargets(content, content.SizeInfo, dimension, _dockTargets);
			}
			MouseMove(screenPoint, _dragContent);
		}

		/// <summary>
		/// The first target holding the point wins. A floating target follows the mouse.
		/// </summary>
		public virtual void MouseMove(Point screenPoint, Zone zoneBeingDragged)
		{
			Target target = _dockTargets.Contains(screenPoint);
			if (target != _currentDockTarget)
			{
				if (_currentDockTarget != null)
					_currentDockTarget.RemoveIndicator(screenPoint, _dragIndicator);
				_currentDockTarget = target;
				if (target != null && target.ZoneType == ZoneLocationType.FloatingZone)
					target.UpdateForMousePosition(screenPoint, _offsetPoint, _dragIndicator);
				else if (target != null)
					target.DrawIndicator(screenPoint, _dragIndicator);
			}
			else if (target != null)
			{
				target.UpdateForMousePosition(screenPoint, _offsetPoint, _dragIndicator);
			}
		}

		/// <summary>
		/// Docks the dragged zone to the current target. The drag no longer counts as running then,
		/// so the hosts may show the zone in its new place.
		/// </summary>
		public virtual void MouseUp(Point screenPoint)
		{
			Target target = _currentDockTarget;
			if (target == null)
				return;
			target.RemoveIndicator(screenPoint, _dragIndicator);
			_currentDockTarget = null;
			_manager.Dragging = false;
			target.DockThis(_dragContent);
			_dropped = true;
		}

		/// <summary>Ends the drag; true when MouseUp docked the zone.</summary>
		public virtual bool StopDragging(Point screenPoint)
		{
			EndDrag(screenPoint);
			return _dropped;
		}

		/// <summary>Ends the drag without docking; the zone stays where it was.</summary>
		public virtual void AbortDrag()
		{
			EndDrag(Point.Empty);
			_dragContent.MoveEnded();
		}

		private void EndDrag(Point screenPoint)
		{
			if (_currentDockTarget != null)
			{
				_currentDockTarget.RemoveIndicator(screenPoint, _dragIndicator);
				_currentDockTarget = null;
			}
			if (_dragIndicator != null)
			{
				_dragIndicator.Stop();
				_dragIndicator = null;
			}
			_dockTargets.Clear();
			_manager.Dragging = false;
		}

		/// <summary>The content of a content zone, or of the first content inside a host.</summary>
		private static WindowContent ContentOf(Zone zone)
		{
			ZoneContent contentZone = zone as ZoneContent;
			if (contentZone != null)
				return contentZone.WindowContent;
			ZoneHost host = zone as ZoneHost;
			ZoneCollection children = host == null ? null : host.GetAllContentZones();
			return children == null || children.Count == 0 ? null : ContentOf(children[0]);
		}
	}
}
