/*
 * Holds one shared instance with three events for boundaries being added, deleted or modified. The
 * protected raise_ methods and the internal Raise methods do the same thing: each checks for
 * subscribers and invokes the event. GetManager creates the instance on its first call and returns
 * that same object afterwards.
 */
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
	/// <summary>
	/// Manages C# events for NamedBoundary
	/// </summary>
	public class NamedBoundaryEventManager
    {
	    #region event declarations

        public delegate void NamedBoundaryAddedEventHandler (NamedBoundary addedNamedBoundary);
        public delegate void NamedBoundaryDeletedEventHandler (NamedBoundary deletedNamedBoundary);
        /// <summary>
        /// The handler receives the boundary before the change first, then the boundary after it.
        /// </summary>
        public delegate void NamedBoundaryModifiedEventHandler (NamedBoundary oldNamedBoundary, NamedBoundary newNamedBoundary);

        /// <summary>
        /// Each event stays null until something subscribes, which is why every raise method checks
        /// for null first.
        /// </summary>
        public event NamedBoundaryAddedEventHandler   OnNamedBoundaryAdded;
        public event NamedBoundaryDeletedEventHandler   OnNamedBoundaryDeleted;
        public event NamedBoundaryModifiedEventHandler   OnNamedBoundaryModified;
	    #endregion

	    #region event raising methods
	    // !!All these methods should NEVER be used by anyone outside of the managed wrapper !!  
		protected void raise_OnNamedBoundaryAdded (NamedBoundary value0) { if (this.OnNamedBoundaryAdded != null) this.OnNamedBoundaryAdded (value0); }
		/// <summary>
		/// If one subscriber throws, the remaining handlers in the multicast delegate do not run.
		/// </summary>
		protected void raise_OnNamedBoundaryDeleted (NamedBoundary value0) { if (this.OnNamedBoundaryDeleted != null) this.OnNamedBoundaryDeleted (value0); }
		/// <summary>
		/// The arguments are passed through unchanged, in old-then-new order.
		/// </summary>
		protected void raise_OnNamedBoundaryModified (NamedBoundary value0, NamedBoundary value1) { if (this.OnNamedBoundaryModified != null) this.OnNamedBoundaryModified (value0, value1); }
	    #endregion
		// Alternative access to raise methods for Managed callers
		internal void RaiseNamedBoundaryAddedEvent (NamedBoundary newNamedBoundary) { if (this.OnNamedBoundaryAdded != null) this.OnNamedBoundaryAdded (newNamedBoundary); }
		/// <summary>
		/// Same behaviour as raise_OnNamedBoundaryDeleted, but callable from elsewhere in the
		/// assembly.
		/// </summary>
		internal void RaiseNamedBoundaryDeletedEvent (NamedBoundary deletedNamedBoundary) { if (this.OnNamedBoundaryDeleted != null) this.OnNamedBoundaryDeleted (deletedNamedBoundary); }
		/// <summary>
		/// Raising with no subscribers does nothing and reports nothing.
		/// </summary>
		internal void RaiseNamedBoundaryModifiedEvent (NamedBoundary oldNamedBoundary, NamedBoundary newNamedBoundary) { if (this.OnNamedBoundaryModified != null) this.OnNamedBoundaryModified (oldNamedBoundary, newNamedBoundary); }

		/// <summary>
		/// Stays null until GetManager first runs.
		/// </summary>
		private static NamedBoundaryEventManager s_Instance = null;
		/// <summary>
		/// Gets the one and only managed NamedBoundaryEventManager object.
		/// </summary>
		public static NamedBoundaryEventManager GetManager () { if (null == s_Instance) s_Instance = new NamedBoundaryEventManager (); return s_Instance; }
		}
	} // namespace Bentley.DgnPlatformNET
