// Stands in for Telerik.WinControls.ThemeResolutionService of Telerik UI for WinForms (not served by NuGet):
// the application-wide theme name that Telerik controls are drawn with.
namespace Telerik.WinControls
{
    public static class ThemeResolutionService
    {
        private static string s_applicationThemeName = "";

        /// <summary>Name of the theme every Telerik control of the application uses; "" is the default theme.</summary>
        public static string ApplicationThemeName
        {
            get { return s_applicationThemeName; }
            set { s_applicationThemeName = value ?? ""; }
        }
    }
}
