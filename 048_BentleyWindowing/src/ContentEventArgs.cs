using System;
using System.ComponentModel;
using Bentley.Windowing.Docking;

namespace Bentley.Windowing
{
	/// <summary>
	/// Names the zone that became active; null when no zone is active any more.
	/// </summary>
	public class ActiveZoneChangedEventArgs : EventArgs
	{
		private Zone _zone;

		public ActiveZoneChangedEventArgs(Zone zone)
		{
			_zone = zone;
		}

		public Zone Zone { get { return _zone; } }
	}

	/// <summary>
	/// Tells content whether its tab became the selected tab of a tabbed zone (true) or lost it.
	/// </summary>
	public class ContentTabActivationChangedEventArgs : EventArgs
	{
		private bool _activated;

		public ContentTabActivationChangedEventArgs(bool activated)
		{
			_activated = activated;
		}

		public bool Activated { get { return _activated; } }
	}

	/// <summary>
	/// Raised before window content closes. A handler may cancel the close or change what closing
	/// does to the content.
	/// </summary>
	public class ContentCloseEventArgs : CancelEventArgs
	{
		private ContentCloseAction _action;
		private bool _userAction;

		public ContentCloseEventArgs(ContentCloseAction action, bool userAction)
		{
			_action = action;
			_userAction = userAction;
		}

		public ContentCloseAction Action
		{
			get { return _action; }
			set { _action = value; }
		}

		/// <summary>True when the user closed the window, false when code did.</summary>
		public bool UserAction { get { return _userAction; } }
	}
}
