/*
 * Notifies a participant before and after docking into or undocking from a parent, and passes it
 * cancelable arguments when its parent closes.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
	public interface IDockChangeListener
	{
		void OnDocking(Control newParent, DockStyle where);
		void OnDocked(Control newParent, DockStyle where);
		void OnUndocking(Control newParent);
		void OnUndocked(Control newParent);
		void OnParentClosing(CancelEventArgs e);
	}
}
