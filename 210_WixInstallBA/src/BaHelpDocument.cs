using System.Diagnostics;

namespace WixInstallBA
{
    /// <summary>
    /// The setup's help document: the file or web page that the bundle variable BeHelpDocument names; its pages
    /// are reached by the page ids the bundle gives (as PackageCacheHtmlHelpPageGuid).
    /// </summary>
    public static class BaHelpDocument
    {
        private static string Document
        {
            get { return WixInstallBA.SetupModel.SafeStringVariable("BeHelpDocument"); }
        }

        public static bool IsHelpDocument()
        {
            return !string.IsNullOrEmpty(Document);
        }

        public static void Launch()
        {
            if (IsHelpDocument())
                Process.Start(Document);
        }

        /// <summary>Opens the help page about the package cache.</summary>
        public static void LaunchPackageCacheHelpPageChild()
        {
            if (IsHelpDocument())
                Process.Start(Document + "#" + WixInstallBA.SetupModel.SafeStringVariable("PackageCacheHtmlHelpPageGuid"));
        }
    }
}
