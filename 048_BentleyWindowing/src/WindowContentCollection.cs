using System.Collections;
using System.Windows.Forms;

namespace Bentley.Windowing
{
	/// <summary>
	/// The window contents of a WindowManager, keyed by content id. Adding content with an id that is
	/// already present replaces the older entry.
	/// </summary>
	public class WindowContentCollection : DictionaryBase
	{
		public void Add(WindowContent windowContent)
		{
			Dictionary[windowContent.Id] = windowContent;
		}

		/// <summary>
		/// Removes the entry only when it is this very content, so a newer content with the same id
		/// stays.
		/// </summary>
		public void Remove(WindowContent windowContent)
		{
			if (Dictionary[windowContent.Id] == windowContent)
				Dictionary.Remove(windowContent.Id);
		}

		public WindowContent this[object id]
		{
			get { return Dictionary[id] as WindowContent; }
		}

		/// <summary>
		/// The content whose control is the given control or one of its ancestors, or null.
		/// </summary>
		public WindowContent FindWindowContentFromControl(Control control)
		{
			foreach (WindowContent windowContent in Dictionary.Values)
			{
				Control content = windowContent.Content;
				if (content != null && (content == control || content.Contains(control)))
					return windowContent;
			}
			return null;
		}

		/// <summary>
		/// Redraws the zone of every content that is on screen.
		/// </summary>
		public void RedrawVisible()
		{
			foreach (WindowContent windowContent in Dictionary.Values)
			{
				Control zone = windowContent.Zone;
				if (zone != null && zone.Visible)
					zone.Refresh();
			}
		}
	}
}
