/*
 * Holds one fallback setting: its key, on/off flag, expiry date text, refresh interval and on/off
 * messages.
 */
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement
{
	public class CFSSetting
	{
		public string Key { get; set; }
		public bool CFSMode { get; set; }
		public string ExpiryDate { get; set; }
		public int RefreshInterval { get; set; }
		public string CFSOnMessage { get; set; }
		public string CFSOffMessage { get; set; }
	}
}
