using System;
using Bentley.Windowing.Docking;

namespace Bentley.Windowing
{
	/// <summary>
	/// Where a window content's zone was last placed: the zone id, its docked, floating and auto-hide
	/// owners and its state. A content created again with the same id is put back there.
	/// </summary>
	public class WindowContentZoneInfo
	{
		/// <summary>Returned when no placement is known for a content id.</summary>
		public static readonly WindowContentZoneInfo Empty = new WindowContentZoneInfo(Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, ZoneState.Orphaned);

		private Guid _id;
		private Guid _dockedOwnerId;
		private Guid _floatingOwnerId;
		private Guid _autoHideOwnerId;
		private ZoneState _state;

		public WindowContentZoneInfo(Guid id, Guid dockedOwnerId, Guid floatingOwnerId, Guid autoHideOwnerId, ZoneState state)
		{
			_id = id;
			_dockedOwnerId = dockedOwnerId;
			_floatingOwnerId = floatingOwnerId;
			_autoHideOwnerId = autoHideOwnerId;
			_state = state;
		}

		public Guid Id { get { return _id; } }
		public Guid DockedOwnerId { get { return _dockedOwnerId; } }
		public Guid FloatingOwnerId { get { return _floatingOwnerId; } }
		public Guid AutoHideOwnerId { get { return _autoHideOwnerId; } }
		public ZoneState State { get { return _state; } }
	}
}
