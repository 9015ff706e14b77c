using Bentley.EC.Presentation.Image;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// The image keys of the file system repository: its repository image and the project node
    /// images, named by their monikers.
    /// </summary>
    internal static class FSImageProvider
        {
        public static readonly ImageKey IMAGE_REPOSITORYDEFAULT = new ImageKey ("FsrEmbeddedImage", "Repository.ico");
        public static readonly ImageKey IMAGE_PROJECT_EXPANDED = new ImageKey ("FsrEmbeddedImage", "ProjectExpanded.ico");
        public static readonly ImageKey IMAGE_PROJECT_COLLAPSED = new ImageKey ("FsrEmbeddedImage", "ProjectCollapsed.ico");
        }
    }
