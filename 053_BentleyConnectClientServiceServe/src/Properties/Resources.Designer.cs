namespace Bentley.Connect.Client.Service.Server.Properties
{
    /// <summary>The service's strings (Resources.resx; texts from their key names and the shortcut's file name).</summary>
    internal class Resources
    {
        static System.Resources.ResourceManager s_resourceManager;

        internal static System.Resources.ResourceManager ResourceManager =>
            s_resourceManager ?? (s_resourceManager = new System.Resources.ResourceManager("Bentley.Connect.Client.Service.Server.Properties.Resources", typeof(Resources).Assembly));

        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static string Error_FolderAccess => ResourceManager.GetString("Error_FolderAccess", Culture);

        internal static string ProjectShareWindowsExplorerName => ResourceManager.GetString("ProjectShareWindowsExplorerName", Culture);
    }
}
