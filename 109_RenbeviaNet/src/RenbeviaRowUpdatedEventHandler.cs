namespace Renbevia.Net
{
	/// <summary>
	/// The method that handles the RenbeviaDataAdapter.RowUpdated event.
	/// </summary>
	public delegate void RenbeviaRowUpdatedEventHandler(object sender, RenbeviaRowUpdatedEventArgs e);
}
