namespace Renbevia.Net
{
	/// <summary>
	/// The method that handles the RenbeviaDataAdapter.RowUpdating event.
	/// </summary>
	public delegate void RenbeviaRowUpdatingEventHandler(object sender, RenbeviaRowUpdatingEventArgs e);
}
