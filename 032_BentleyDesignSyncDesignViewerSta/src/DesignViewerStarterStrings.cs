// The starter's strings (the resource class is not shipped).
namespace Bentley.DesignSync.DesignViewer.Starter
{
    internal static class DesignViewerStarterStrings
    {
        internal static string DESIGNVIEWER_STRING { get { return "Design Viewer"; } }

        internal static string REPOSITORY_STRING { get { return "Repository:"; } }

        internal static string OPEN_STRING { get { return "Open"; } }

        internal static string DIFFERENCES_STRING { get { return "Differences"; } }
    }
}
