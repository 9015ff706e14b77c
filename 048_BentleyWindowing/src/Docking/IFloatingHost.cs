/*
 * Lets a floating host expose and replace its zone and expose its caption form.
 */
using System.Windows.Forms;

using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
	public interface IFloatingHost
	{
		Zone GetZone();
		void SetZone(Zone zone);
		CaptionHostForm GetCaption();
	}
}
