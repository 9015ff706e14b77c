using System;
using System.Windows;

namespace Bentley.UI.Vendor.Wpf.App
{
    /// <summary>Loads style dictionaries into the WPF application resources of a WinForms-hosted WPF control.</summary>
    public static class WpfThemeManager
    {
        /// <summary>
        /// Merges the resource dictionary at the pack URI into the application resources (creating
        /// the WPF application object when the host has none); a dictionary that cannot be found is
        /// skipped.
        /// </summary>
        public static void LoadExternalStyles(string uri)
        {
            Application application = Application.Current ?? new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            try
            {
                application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(uri, UriKind.Absolute) });
            }
            catch (System.IO.IOException)
            {
            }
        }
    }
}
