/*
 * Lets a participant react to auto-hide state changes and report whether expanding or collapsing
 * is allowed.
 */
namespace Bentley.Windowing.Docking
{
	public interface IAutoHideListener
	{
		void OnAutoHideChanging(AutoHideState autoHideState);
		void OnAutoHideChanged(AutoHideState autoHideState);
		bool IsAutoHideAllowedToExpand();
		bool IsAutoHideAllowedToCollapse();
	}
}
