namespace Bentley.Windowing.Docking.Controls
{
	/// <summary>
	/// Caption of a docked panel or tabbed panel: the frame caption with the panel as its zone.
	/// </summary>
	public class CaptionPanel : CaptionFrameBase
	{
	}
}
