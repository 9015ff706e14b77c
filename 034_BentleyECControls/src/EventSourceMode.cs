namespace Bentley.EC.Controls {
	/// <summary>
	/// Indicates whether events should be tracked through an "opt-in" method,
	/// which means the event must be defined in user settings to be tracked,
	/// or an "opt-out" method, which means all events are tracked unless
	/// otherwise turned off in user settings.
	/// </summary>
	internal enum EventSourceMode {
		/// <summary>
		/// OptIn tracks only the events listed in user settings. OptOut tracks every event except
		/// those turned off there.
		/// </summary>
		OptIn,
		OptOut
	}
}
