/*
 * Classifies window content as panel or toolbar; Unknown is zero and so the default.
 */
namespace Bentley.Windowing
{
	public enum WindowContentType
	{
		Unknown,
		Panel,
		Toolbar
	}
}
