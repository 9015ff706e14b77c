/*
 * Holds one shared instance with three events for boundary groups being added, deleted or
 * modified. Wrapper code raises them through either the protected raise_ methods or the internal
 * Raise methods. Both sets check for subscribers and then invoke the event with their arguments
 * unchanged. GetManager builds the instance on its first call and returns it afterwards, so
 * subscribers and raisers meet on the same object.
 */
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
	/// <summary>
	/// Manages C# events for NamedBoundaryGroup
	/// </summary>
	public class NamedBoundaryGroupEventManager
    {
	    #region event declarations

        /// <summary>
        /// Receives the group that was added.
        /// </summary>
        public delegate void NamedBoundaryGroupAddedEventHandler (NamedBoundaryGroup addedNamedBoundaryGroup);
        public delegate void NamedBoundaryGroupDeletedEventHandler (NamedBoundaryGroup deletedNamedBoundaryGroup);
        /// <summary>
        /// Receives the group before the change first and the group after it second.
        /// </summary>
        public delegate void NamedBoundaryGroupModifiedEventHandler (NamedBoundaryGroup oldNamedBoundaryGroup, NamedBoundaryGroup newNamedBoundaryGroup);

        /// <summary>
        /// Null until the first subscription; raising with no subscribers does nothing.
        /// </summary>
        public event NamedBoundaryGroupAddedEventHandler   OnNamedBoundaryGroupAdded;
        public event NamedBoundaryGroupDeletedEventHandler   OnNamedBoundaryGroupDeleted;
        public event NamedBoundaryGroupModifiedEventHandler   OnNamedBoundaryGroupModified;
	    #endregion

	    #region event raising methods
	    // !!All these methods should NEVER be used by anyone outside of the managed wrapper !!  
		protected void raise_OnNamedBoundaryGroupAdded (NamedBoundaryGroup value0) { if (this.OnNamedBoundaryGroupAdded != null) this.OnNamedBoundaryGroupAdded (value0); }
		/// <summary>
		/// If a subscriber throws, later handlers in the multicast delegate are skipped and the
		/// exception reaches the caller.
		/// </summary>
		protected void raise_OnNamedBoundaryGroupDeleted (NamedBoundaryGroup value0) { if (this.OnNamedBoundaryGroupDeleted != null) this.OnNamedBoundaryGroupDeleted (value0); }
		/// <summary>
		/// Arguments are forwarded in old-then-new order.
		/// </summary>
		protected void raise_OnNamedBoundaryGroupModified (NamedBoundaryGroup value0, NamedBoundaryGroup value1) { if (this.OnNamedBoundaryGroupModified != null) this.OnNamedBoundaryGroupModified (value0, value1); }
	    #endregion
		// Alternative access to raise methods for Managed callers
		internal void RaiseNamedBoundaryGroupAddedEvent (NamedBoundaryGroup namedRegionGroup) { if (this.OnNamedBoundaryGroupAdded != null) this.OnNamedBoundaryGroupAdded (namedRegionGroup); }
		/// <summary>
		/// Behaves exactly like raise_OnNamedBoundaryGroupDeleted but is reachable from within the
		/// assembly.
		/// </summary>
		internal void RaiseNamedBoundaryGroupDeletedEvent (NamedBoundaryGroup namedRegionGroup) { if (this.OnNamedBoundaryGroupDeleted != null) this.OnNamedBoundaryGroupDeleted (namedRegionGroup); }
		/// <summary>
		/// With no subscribers nothing happens and no status is reported.
		/// </summary>
		internal void RaiseNamedBoundaryGroupModifiedEvent (NamedBoundaryGroup oldNamedBoundaryGroup, NamedBoundaryGroup newNamedBoundaryGroup) { if (this.OnNamedBoundaryGroupModified != null) this.OnNamedBoundaryGroupModified (oldNamedBoundaryGroup, newNamedBoundaryGroup); }

		/// <summary>
		/// Stays null until GetManager first runs.
		/// </summary>
		private static NamedBoundaryGroupEventManager s_Instance = null;
		/// <summary>
		/// Gets the one and only managed NamedBoundaryGroupEventManager object.
		/// </summary>
		public static NamedBoundaryGroupEventManager GetManager () { if (null == s_Instance) s_Instance = new NamedBoundaryGroupEventManager (); return s_Instance; }
		}
	} // namespace Bentley.DgnPlatformNET
