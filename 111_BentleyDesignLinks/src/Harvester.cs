using System.Collections.Generic;

using System.Runtime.InteropServices;
#pragma warning disable 0169
#pragma warning disable 0618

namespace Bentley.DesignLinks
{
    /// <summary>
    /// Used to harvest links from a LinkTree
    /// 
    /// Harvesters take LinkTrees and provide new LinkTrees that conform to certain criteria.<br>
    /// The original LinkTree remains unaltered.<p>    
    ///  
    /// The DesignLinks UI provides an example tree structure filtering:<br>
    ///   - Harvestor 1: LinkTypeNameHarvester (select part by LinkType).<br>
    ///   - Harvestor 2: FilePathHarvester (select part by Path).<br>
    ///
    /// Harvesters can cache their results.
    /// </summary>
    public abstract partial class Harvester
    {
		/// <summary>
		/// Defaults to true, so progress is shown unless a caller turns it off.
		/// </summary>
		protected bool m_showProgress = true;

		/// <summary>
		/// Constructor
		/// </summary>
		public Harvester ()
		{
		}

		/// <summary>
		/// Perform any one-time operations that are required.
		/// </summary>
		public virtual void Prepare()
		{
			// Prepare runs Initialize, which snapshots the harvest cache; derived classes
			// overriding Initialize should call the base to keep the snapshot.
			Initialize();
		}

		#region Utility

        /// <summary>
        /// Search the cache if it finds a cachedTree then return it.
        /// </summary>
        /// <param name="harvestCacheKey">Cache key</param>
        /// <returns>Cached LinkTree</returns>
		protected ILinkTree SearchHarvestCache (string harvestCacheKey)
		{
			// Returns what the shared singleton cache holds for the key; derived classes decide
			// how a missing entry is handled.
			return HarvestCache.Get().Get (harvestCacheKey);
		}

        /// <summary>
        /// Search the cache if it finds a fileList then return it
        /// </summary>
        /// <param name="fileCacheKey"></param>
        /// <returns></returns>
		protected List<ILinkTreeLeaf> SearchFileCache(string fileCacheKey)
		{
			return FilesCache.Get().Get(fileCacheKey);
		}

		/// <summary>
		/// Get or set whether the progress dialog should be shown during Prepare()
		/// if no cacheing occurs.
		/// </summary>
		public bool ShowProgress
		{
			[return: MarshalAs (UnmanagedType.U1)]
			get { return m_showProgress; }
			[param: MarshalAs (UnmanagedType.U1)]
			set { m_showProgress = value; }
		}
		#endregion Utility

		#region Member Functions
		/// <summary>
		/// Perform the initializing steps.
		/// </summary>
		protected virtual void Initialize()
		{
			// Takes a snapshot of the shared harvest cache before harvesting begins.
			HarvestCache.Get().SnapShot();
		}

		/// <summary>
		/// After Terminate() the Harvester does nothing...
		/// </summary>
		protected virtual void Terminate()
		{
            // do nothing...
		}

        /// <summary>
        /// returns the the key. <br>Default implementation returns NULL (no use of cache).
        /// </summary>
        /// <returns></returns>
		protected virtual string CreateHarvestCacheKey()
		{
			// Null means no caching; derived classes return a key to opt in.
			return null;
		}

        /// <summary>
        /// returns the the key. <br>Default implementation returns NULL (no use of cache)
        /// </summary>
        /// <returns></returns>
		protected virtual string CreateFileCacheKey()
		{
			return null;
		}

		/// <summary>
		/// Harvesters should return NULL when no filter is applied
		/// </summary>
		/// <returns></returns>
        protected virtual ILinkTreeHarvesterFilter CreateFilter()
		{
			// Null means no filter, so the tree is harvested unfiltered.
			return null;
        }
        #endregion Member Functions

	}
}
