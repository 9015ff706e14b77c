using System.Collections;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using MsPrint = Bentley.MicroStation.Print;
using Bentley.UI.Controls.WinForms;
#pragma warning disable 0618
namespace Bentley.DesignLinks
{
	/// <summary>
	/// Not meant to be directly instanciated, but contains shared code between
	/// the FileLink and PlotLink types to make a Unified SelectionSet Linktype.
	/// Aka - Selection Sets.
	/// 
	/// Designed to have minimal replication of code between FileLink and Plot 
	/// clasess.
	/// </summary>
	internal partial class PlotLink : IPlotSetLink, IBookmarkProvider
	{
        /// <summary>
        /// Create a copy of a PlotLink.
        /// </summary>
        /// <param name="leaf">the new parent LinkTreeLeaf</param>
        /// <param name="source">source plotlink</param>
        /// <param name="dest">destination of where the link will reside</param>
        public PlotLink(ILinkTreeLeaf leaf, PlotLink source, ILinkTreeSpec dest)
		{
			// Copy constructor: the wrapped FileLink is copied under the new leaf, so the two
			// links do not share file state.
			m_treeNode = leaf;
			m_fileLink = source.m_fileLink.Copy (leaf, dest) as IFileLink;
		}

        /// <summary>
        /// Create a new PlotLink for a new linktree entry.
        /// </summary>
        /// <param name="leaf"></param>
        public PlotLink(ILinkTreeLeaf leaf)
		{
			m_treeNode = leaf;
			// A new link starts with an empty FileLink that supplies the file-related behaviour;
			// state is filled in later by FromECInstance or the setters.
			m_fileLink = new FileLink (leaf);
		}

		virtual public ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec dest)
		{
			return new PlotLink (leaf, this, dest);
		}

		virtual public ILinkTreeLeaf GetTreeNode()
		{
			return m_treeNode; 
		}

		virtual public int GetImageIndex (NamedImageList imageList, IImageHandler imageHandler)
		{
			// Image, description and storage are all delegated to the wrapped FileLink, so a
			// PlotLink is saved using the FileLink's own class.
			return m_fileLink.GetImageIndex(imageList, imageHandler);	// Use the FileLink's method...
		}

		virtual public string GetShortDescription ()
		{
			return m_fileLink.GetShortDescription();
		}

		virtual public IECInstance ToECInstance()
		{
			return m_fileLink.ToECInstance ();
		}

		virtual public int FromECInstance(IECInstance dataInstance, ILinkTreeSpec unused)
		{
			return m_fileLink.FromECInstance (dataInstance, unused);		
		}

		[return: MarshalAs (UnmanagedType.U1)]
		virtual public bool IsTargetValid()
		{
			// Always valid, because no file is needed until the link is followed.
			return true;		// No file is required...  Unless we `follow` the file.
		}

		[return: MarshalAs (UnmanagedType.U1)]
		virtual public bool IsTargetFullyQualified(ref string reason)
		{
			return true;
		}

        /// <summary>
        /// Perform the OpenPlotSetFile() action.
        /// </summary>
        /// <param name="log"></param>
        /// <returns>0 on success, 1 if the target could not be opened</returns>
		virtual public int Follow (ILinkFollowLog log)
		{
			// A boolean open result is mapped to a status: 0 for success, 1 for failure.
			return OpenPlotSetFile () == true ? 0 : 1;
		}

		virtual public ILinkTargetSpec GetTargetSpec()
		{
			return m_fileLink.GetTargetSpec();		
		}

		virtual public object GetTargetObject(string ancestryKey)
		{
			return ((ILink)m_fileLink).GetTargetObject (ancestryKey);			
		}

		virtual public object GetTargetObject()
		{
			return ((ILink)m_fileLink).GetTargetObject();
		}
		
		virtual public void ReleaseTargetObject (object target, string ancestryKey)
		{
			((ILink)m_fileLink).ReleaseTargetObject (target, ancestryKey);
		}

		virtual public void ReleaseTargetObject (object target)
		{
			((ILink)m_fileLink).ReleaseTargetObject (target);
		}

		virtual public ArrayList GetTargetAncestry()
		{
			return m_fileLink.GetTargetAncestry();
		}

        virtual public string BuildSuggestedName(ILinkTreeBranch contextParent, [MarshalAs(UnmanagedType.U1)] bool fullContext)
		{
            return (DesignLinkPersistence.DesignLinkBuildSuggestedName(this, contextParent, fullContext));
        }

		virtual public LinkTypeFilter GetLinkTypeFilter()
		{
			return null;
		}

	    // IFileLink Implementation
		virtual public void SetMonikerString(string str)
		{
			m_fileLink.SetMonikerString (str);
		}

		virtual public string GetMonikerString()
		{
			return m_fileLink.GetMonikerString();
		}

		virtual public void SetPath(string path)
		{
			m_fileLink.SetPath(path);
		}

		virtual public string GetPath()
		{
			return m_fileLink.GetPath();
		}

		virtual public Bentley.Internal.MicroStation.MSDocumentMoniker CreateMonikerObject()
		{
			return m_fileLink.CreateMonikerObject ();
		}

		// IBookmarkProvider
		virtual public ILinkTree LoadBookmarkTree ([MarshalAs(UnmanagedType.U1)] bool showProgress)
		{
			return LoadBookmarkTree ();
		}

		virtual public void DiscardBookmarkTreeCachedValue()
		{
			// do nothing....
		}

		[return: MarshalAs(UnmanagedType.U1)]
        virtual public bool IsBookmarkTreeCachedValueStale()
		{
			return false;
		}

		virtual public string GetBookmarkTreeIdentifier ()
		{
			// Prefix keeps plot set cache keys apart from other link types that share the same
			// description.
			return "PlotSet://" + GetShortDescription();
		}

		[return: MarshalAs(UnmanagedType.U1)]
        virtual public bool IsBookmarkTreeVisibleFolder ()
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
        virtual public bool IsBookmarkTreeHarvested ()
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
        virtual public bool CanBookmarkTreeContainLinkTypeFilter (LinkTypeFilter linkTypeFilter)
		{
			return false;
		}

		#region LinkTreeLeaf
		/// <summary>
		/// Adds nothing; GetTargetAncestry goes through the FileLink instead of this method.
		/// </summary>
		public void AddAllTargetSpecs (ArrayList linkTree)
		{

		}
		#endregion


		private ILinkTreeLeaf m_treeNode;

		/// <summary>
		/// Protected so that derived plot links can store and restore the file moniker directly.
		/// </summary>
		protected IFileLink m_fileLink;
        /// <summary>
        /// Open the plot set file of the linked file.
        /// </summary>
        /// <returns>BOOL success</returns> 
        [return: MarshalAs(UnmanagedType.U1)]
        virtual public bool OpenPlotSetFile ()
		{			
			// Passing a null plot name opens the set file without selecting a plot; deselectOthers
			// is false.
			return OpenPlotSetFile (m_fileLink.GetPath(), null, false);	// don't deselect others -- this goes to the PlotEditor
		}
		
	}
}
