// The error messages' string table, not shipped with the part: written from the names ErrorMessageToUI reads.
namespace Bentley.Connect.Project.UI.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("Bentley.Connect.Project.UI.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string REQUEST_TIMEOUT => ResourceManager.GetString("REQUEST_TIMEOUT", Culture);
        internal static string NETWORK_ERROR => ResourceManager.GetString("NETWORK_ERROR", Culture);
        internal static string LOGIN_ERROR => ResourceManager.GetString("LOGIN_ERROR", Culture);
        internal static string CLIENT_NOT_RUNNING_ERROR => ResourceManager.GetString("CLIENT_NOT_RUNNING_ERROR", Culture);
        internal static string EULA_NOT_SIGNED_ERROR => ResourceManager.GetString("EULA_NOT_SIGNED_ERROR", Culture);
        internal static string UNHANDLED_EXCEPTION_ERROR => ResourceManager.GetString("UNHANDLED_EXCEPTION_ERROR", Culture);
        internal static string SERVICE_UNAVAILABLE => ResourceManager.GetString("SERVICE_UNAVAILABLE", Culture);
        internal static string OTHER_ERROR => ResourceManager.GetString("OTHER_ERROR", Culture);
    }
}
