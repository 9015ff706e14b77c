/*
 * Provides the application icon from the project's embedded resources through the shared image
 * service interface, holding no state.
 */
using Bentley.DesignSync.DesignViewer.Starter.Properties;
using System.Drawing;

namespace Bentley.DesignSync.DesignViewer.Starter
{
    class DesignViewerImageService : Bentley.DesignSync.Interfaces.IImageService
    {
        public DesignViewerImageService()
        {
        }

        #region IImageService Members
        public Icon ApplicationIcon
        {
            get { return Resources.DesignViewerIcon; }
        }
        #endregion
    }
}
