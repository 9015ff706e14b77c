namespace Renbevia.Net
{
	/// <summary>
	/// A warning event handler.
	/// </summary>
	public delegate void RenbeviaWarningEventHandler(object sender, RenbeviaWarningEventArgs e);
}
