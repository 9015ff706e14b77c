/*
 * Lets a participant be told to take or drop focus.
 */
namespace Bentley.Windowing.Docking
{
	public interface IFocusListener
	{
		void SetFocus();
		void RemoveFocus();
	}
}
