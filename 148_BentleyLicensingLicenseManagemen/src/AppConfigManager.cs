/*
 * Exposes three boolean application settings as static read-only properties, each read afresh from
 * ApplicationSettings on every access.
 */
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Licensing.LicenseManagement
{
	public static class AppConfigManager
	{
		public static bool AtpMode => ApplicationSettings.GetBoolSetting("ATPMode");

		public static bool ATPDialogSelection => ApplicationSettings.GetBoolSetting("ATPDialogSelection");

		public static bool UseMockServices => ApplicationSettings.GetBoolSetting("UseMockServices");
	}
}
