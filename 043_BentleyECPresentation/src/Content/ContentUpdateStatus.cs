namespace Bentley.EC.Presentation.Content
	{
	/// <summary>
	/// Describes how presented content has to be updated after a change.
	/// </summary>
	public enum ContentUpdateStatus
		{
		/// <summary>
		/// The content has to be updated.
		/// </summary>
		Update = 0,
		/// <summary>
		/// There is nothing to update.
		/// </summary>
		NothingToUpdate = 1,
		/// <summary>
		/// All content has to be refreshed.
		/// </summary>
		RefreshAll = 2,
		}
	}
