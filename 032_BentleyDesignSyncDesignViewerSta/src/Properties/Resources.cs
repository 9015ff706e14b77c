// The starter's resources (the designer-generated class is not shipped): its icon, a blank placeholder.
using System.Drawing;

namespace Bentley.DesignSync.DesignViewer.Starter.Properties
{
    internal static class Resources
    {
        internal static Icon DesignViewerIcon
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("Bentley.DesignSync.DesignViewer.Starter.DesignViewerIcon.ico")); }
        }
    }
}
