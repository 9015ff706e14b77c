using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;

namespace Bentley.EC.Presentation.Navigation
{
	/// <summary>
	/// Node update status.
	/// </summary>
	public enum HierarchyUpdateStatus
	{
		/// <summary>
		/// The client has up-to-date data for the node, nothing needs to be updated.
		/// </summary>
		NothingToUpdate,

		/// <summary>
		/// Node subtree is up-to-date, but one or more ancestor paths were built incorrectly or relationships order was invalidated.
		/// </summary>
		Update,

		/// <summary>
		/// Node subtree is out-of-date, needs to be refreshed.
		/// </summary>
		RefreshAll
	}
}
