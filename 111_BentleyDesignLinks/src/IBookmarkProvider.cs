using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Bentley.DesignLinks
{
    /// <summary>
    /// Implemented by a particular bookmark tree.
    /// </summary>
    public interface IBookmarkProvider
    {
        // Loads its bookmark tree.
        ILinkTree LoadBookmarkTree([MarshalAs(UnmanagedType.U1)] bool showProgress);

        /// <summary>
        /// The overload without the progress argument; LinkTreeVirtualBranchAdapter uses it when a
        /// folder is expanded.
        /// </summary>
        ILinkTree LoadBookmarkTree();

        // Called by the busy-cursor emitting process in the managed dll.
        string GetBookmarkTreeIdentifier();

        // Queries the database for the corresponding type criteria.
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanBookmarkTreeContainLinkTypeFilter(LinkTypeFilter p0);

        // Discards cached bookmark-tree-related values from the database 
        // in the event something's changed in the case of a mounting/unmounting file, which is not currently being watched
        // by Designlinks.
        void DiscardBookmarkTreeCachedValue();

        // Returns if the cached bookmark tree-related values from the database 
        // need to be re-queried again from the database.
        // This happens automatically if the project changes, or if the file owning the bookmark is unmounted.
        // This method is here in case a other place observes other events not watched by Designlinks (i.e. customer's masterfile changes)
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsBookmarkTreeCachedValueStale();

        /// <summary>
        /// Whether or not the tree that the bookmark provider provides is interpreted to be a "Visible Folder".
        /// Visible Folders are intended so that nodes that would otherwise be interpreted as a link, could in fact be interpreted as a branch (folder).
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsBookmarkTreeVisibleFolder();

        /// <summary>
        /// Whether or not the bookmark tree provided by the implementer supports the concept of harvesting contributing Bookmark Trees.
        /// Harvestable trees are surfaced as Visible Folders, a concept defined in detail by this method.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsBookmarkTreeHarvested();
    };
}
