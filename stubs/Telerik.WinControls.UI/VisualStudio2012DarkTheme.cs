// Stands in for Telerik.WinControls.Themes.VisualStudio2012DarkTheme of the Telerik WinForms themes assembly
// (not served by NuGet): a theme component known by its name.
namespace Telerik.WinControls.Themes
{
    public class VisualStudio2012DarkTheme : System.ComponentModel.Component
    {
        /// <summary>The name under which this theme is registered.</summary>
        public string ThemeName
        {
            get { return "VisualStudio2012Dark"; }
        }
    }
}
