using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;

namespace Bentley.DesignSync.DesignViewer.Support
{
    /// <summary>
    /// Interface for opening a design file from the differencing dialog.
    /// </summary>
    public interface IDgnNavigatorControlInteraction
    {
        /// <summary>
        /// Called when the DgnNavigatorControl needs to open a new design file.
        /// </summary>
        /// <param name="filePath">The path of the design file to open.</param>
        void OpenDesignFile(string filePath);

        /// <summary>
        /// Gets the open ChangeSet if one exists.
        /// </summary>
        /// <returns>A ChangeSet object of the currently open ChangeSet, or null if there is none open.</returns>
        ChangeSet GetChangeSet();
    }
}
