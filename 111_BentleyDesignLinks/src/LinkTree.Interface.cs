using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley.DesignLinks
{
	/// <summary>
	/// Link tree node handler interface implementation of object representing link tree
	/// </summary>
	public interface ILinkTree
	{
		// information methods
		string		GetName();
		/// <summary>
		/// The owning file, model and element together show where the tree is stored; the element
		/// is 0-valued type ulong as held by the spec.
		/// </summary>
		LinkTreeKey	GetTypeKey();
		string		GetOwningFile();
		string		GetOwningModel();
		ulong		GetOwningElement();
		// Tree mutation
		void	SetProjectTreeSpec(string name, string fileName);
		// retarget the entire tree
		void	TransformToNewBasePath(string destPath);
		ILinkTreeSpec	GetTreeSpec();
		// Hierarchy methods
		ILinkTreeBranch	GetRoot();
		ILinkTreeNode	FindNode(string path, bool searchProxyTrees );
		// Bookmark management
		ILinkTreeLeaf	GetBookmarkProviderNode();
		// Special functions
		unsafe int FindLinkTreeLeaf(ref ILinkTreeBranch p0, ref ILinkTreeLeaf p1, int* p2, LinkTreeLeafTestDelegate p3);
		/// <summary>
		/// While deferral is on, name checks on new children are put off so a batch of changes can
		/// be made before names are made unique.
		/// </summary>
		void	SetDeferUniqueNameChecking(bool p0);
		bool	GetDeferUniqueNameChecking();
		void	DumpDiagnostics(ILinkTreeNodeArray selectedNodes, bool verbose);
	};// ILinkTree

	/// <summary>
	/// Carries the file, cache, element and replacer pointers together with the read-only and
	/// written state through one tree read or write.
	/// </summary>
	internal unsafe struct TreeAccessContext
	{
		public bool					readOnly;
		public FileStatus			fileStatus;
		public DgnFile*				dgnFile;
		public DgnCache*			dgnCache;
		public IElementRef*			elemRef;
		public EditElemHandle*		elemHandle;
		public IReplaceXAttribute*	xAttrReplacer;
		/// <summary>
		/// Records that a library file was opened read-only, kept apart from readOnly for this
		/// access.
		/// </summary>
		public bool					wasReadOnlyLibraryFile;
		public bool					treeWritten;
		public ChangeType			changeType;
	}
}
