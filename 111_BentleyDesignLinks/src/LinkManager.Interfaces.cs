using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.UI.Controls.WinForms;
using Bentley.Internal.MicroStation;

namespace Bentley.DesignLinks
{
	/// <summary>
	/// PreActive and PostActive bracket an active project switch, so a handler sees the change once
	/// before and once after; Invalid is zero so a default value never reads as a real change.
	/// </summary>
	public enum ProjectChangeType				{ Invalid = 0, PreActive = 1, PostActive = 2 };
	/// <summary>
	/// Invalid is -1 rather than 0 so that AnyFile can take the zero value, meaning any file may
	/// hold the active project.
	/// </summary>
	public enum ProjectLocation					{ Invalid = -1,
		AnyFile = 0, ActiveFile = 1, Library = 2,
	}

	/// <summary>
	/// Singleton object that serves as the manager of all Designlinks singleton data.
	/// </summary>
	public interface ILinkManager
	{
		#region ========== active project management ==========

		/// <summary>
		/// Returns the single active project shared by all callers; setting a new one replaces the
		/// previous one rather than adding a second.
		/// </summary>
		ILinkTreeSpec	GetActiveProject();				// get the shared active project, there can only be one
		int	SetActiveProject(ILinkTreeSpec p0);				// set the shared active project.  Only one can be active at a time.
		/// <summary>
		/// The tree comes back through the ref argument and the int is a status; create asks for a
		/// tree to be made when the active project has none.
		/// </summary>
		int ReadActiveProjectLinkTree(ref ILinkTree p0, bool create);

		#endregion

		#region ========== link tree manipulation ==========

		// Create link sets
		ILinkTreeBranch CreateLinkSet(string key);
		// Create empty link
		ILinkTreeLeaf CreateLink(string key);
		// Create link that contains a sub-tree
		ILink CreateEncapsulatedLink(string key, ILinkTreeLeaf childLeaf);
		// Create default name
		string BuildSuggestedName(ILink link, ILinkTreeBranch contextParent, bool fullContext);
		// Create a string userdata object with the given appID, subID
		IStringUserData CreateStringUserData(uint subID, string appLocId);
		// create an empty, mutable array of link tree leaf nodes
		ILinkTreeNodeArray CreateLinkNodeArray();

		#endregion

		#region ========== Project Files Management ==========

		// Find all project tree names
		ArrayList	ListLibraryProjectTrees();
		// Find project tree by name and source file
		ILinkTreeSpec	FindLibraryProjectTree(string p0);
		// launch the link
		int FollowLink(ILink link, bool showErrorMessage);
		// validate the link target
		bool ValidateLinkTarget(ILink link, bool recompute, bool updateInvalidFlag, ILogLinkValidation p3);
		// make sure all links are unique
		bool ValidateUniqueLinkNames(List<ILink>	p0, bool	fixNonUniqueNames, ILogLinkValidation p2);
		// comparator for validation
		bool HasSameTarget(ILink firstLink, ILink secondLink);
		// launch link by project
		int FollowLinkBySpec(string linkSpecStr, bool showErrorMessage);
		// create a MSDocument for the link target
		MSDocument	TargetDocumentFromLink(ILink p0, MSDocumentOpenMode p1);
		// copy a plot set file locally & substitute redirected paths for relative paths
		int	CopyOutDocument(ILink p0);
		// icon for link node
		unsafe int	GetLinkIcon(void** icon, ILink link, int size, NamedImageList imageList);
		// index in imagelist for the link node icon
		int	GetLinkIconIndex(ILink p0, NamedImageList p1);

		#endregion

		#region ========== Project Data Management ==========

		// create a new project tree spec
		ILinkTreeSpec	CreateProjectTreeSpec(string treeName, string fileName);
		// find project trees by source file
		ArrayList	ListProjectTrees(string fileName);
		// find a name not yet in use
		string	FindUniqueName(string rootName, ArrayList usedNames);
		// find project tree by name and source file
		ILinkTreeSpec	FindProjectTree(string treeName, string fileName);
		// read a link tree from persistent store
		ILinkTree	ReadLinkTree(ILinkTreeSpec p0, bool create);
		// read a link tree from annotation store
		int ReadAnnotationLinkTree(ref ILinkTree p0, IntPtr p1, bool create);
		// read a link tree from annotation store
		unsafe int ReadAnnotationLinkTree(ref ILinkTree p0, ElemHandle* p1, bool create);
		// read a link tree from annotation store
		unsafe int ReadAnnotationLinkTree(ref ILinkTree p0, IElementRef* p1, bool create);
		// build a link tree from bookmarks
		unsafe int	BuildBookmarkLinkTree(ref ILinkTree p0, DgnCache* p1);
		// having a link tree that could have a link of the specified type in it
		bool	CanModelContainLinkType(LinkTypeFilter p0);
		// write a link tree to persistent store
		int	WriteLinkTree(ILinkTree p0);
		// remove all trace of the file
		int DeleteProjectTree(ILinkTreeSpec p0);

		// handle changes in the tree.
		int AddNodeChangeHandler(INodeChangeHandler p0);
		/// <summary>
		/// Each Remove call takes the same handler object that was passed to the matching Add call.
		/// </summary>
		int RemoveNodeChangeHandler(INodeChangeHandler p0);
		int AddTreeChangeHandler(ITreeChangeHandler p0);
		int RemoveTreeChangeHandler(ITreeChangeHandler p0);
		// handle link follow events to mark broken links
		int AddLinkFollowHandler(ILinkFollowHandler p0);
		int RemoveLinkFollowHandler(ILinkFollowHandler p0);
		// handle project activation changes
		int AddProjectChangeHandler(IProjectChangeHandler p0);
		int RemoveProjectChangeHandler(IProjectChangeHandler p0);

		// interface to control document creation in document manager
		int	RegisterDocumentCreator(IDocumentCreator p0);
		/// <summary>
		/// Takes no argument, so it clears whichever document creator is registered; only one
		/// creator is held at a time.
		/// </summary>
		int DeregisterDocumentCreator();

		#endregion

		#region ========== management for command service clients ==========

		// non-persistent project editing
		unsafe int ReadLinkTreeDirect(ref ILinkTree p0, IElementRef* p1);
		/// <summary>
		/// The Direct methods work on the file or element pointer passed in, so the changes are not
		/// written to persistent store.
		/// </summary>
		unsafe int ReadProjectTreeDirect(ref ILinkTree p0, DgnFile* p1, string name, bool create);
		unsafe ArrayList ListProjectTreesDirect(DgnFile* p0);
		unsafe ILinkTreeSpec FindProjectTreeDirect(string fileName, DgnFile* p1);

		// non-persistent active file project editing
		int WriteAnnotationLinkTreeDirect(ILinkTree p0, IntPtr p1, IntPtr p2);
		/// <summary>
		/// The IntPtr overload above takes the same two arguments as raw handles for callers
		/// without unsafe code.
		/// </summary>
		unsafe int WriteAnnotationLinkTreeDirect(ILinkTree p0, IElementRef* p1, DgnCache* p2);
		/// <summary>
		/// Schedules the tree write on an element handle that is being edited, instead of writing
		/// to an existing element.
		/// </summary>
		unsafe int ScheduleAnnotationLinkTreeDirect(ILinkTree p0, EditElemHandle* p1);

		// linktree string serialisation
		int Serialize(ref string @string, ILinkTree linkTree);
		/// <summary>
		/// Takes the string produced by Serialize, which returns its text through the ref argument
		/// and a status through the int.
		/// </summary>
		ILinkTree Deserialize(string @string);

		// linktree replacement
		unsafe int ReplaceLinkTreeDirect(ILinkTree p0, IReplaceXAttribute* p1);
		#endregion

		#region ========== persistent user preferences management ==========
		// persist the user setting for active project beyond the session
		int SaveActiveProjectUserPref(ILinkTreeSpec p0, ProjectLocation p1);
		// read the persisted user settings
		int ReadActiveProjectUserPref(ref string treeFile, ref ProjectLocation p1);
		/// <summary>
		/// This overload also returns the tree name, which the two-argument overload does not give
		/// back.
		/// </summary>
		int ReadActiveProjectUserPref(ref string treeName, ref string treeFile, ref ProjectLocation p2);
		/// <summary>
		/// hybridPath is the form given by ILinkTreeNode.GetHybridPathName, and the node comes back
		/// through the ref argument.
		/// </summary>
		int ReadNodeFromActiveProjectTree(ref ILinkTreeNode p0, string hybridPath);
		#endregion 
		#region ========== handling custom node types ==========

		// Managing the available linkhandlers
		int AddLinkHandler(ILinkHandler linkHandlerIn);
		/// <summary>
		/// Each Remove call takes the same handler object that was passed to the matching Add call.
		/// </summary>
		int RemoveLinkHandler(ILinkHandler linkHandlerIn);
		// Managing the available linksethandlers
		int AddLinkSetHandler(ILinkSetHandler linkSetHandlerIn);
		int RemoveLinkSetHandler(ILinkSetHandler linkSetHandlerIn);
		// Managing the available userdatahandlers
		int	AddUserDataHandler(IUserDataHandler p0);
		int	RemoveUserDataHandler(IUserDataHandler p0);

		#endregion
		#region ========== handling custom properties on trees and nodes ==========

		// set string properties on the client's behalf
		string GetTreePropertyString(ILinkTree p0, TreePropertyID p1);
		/// <summary>
		/// TreePropertyID holds only Dummy, so tree properties have no real key yet; leaf
		/// properties have SynchProblems.
		/// </summary>
		void SetTreePropertyString(ILinkTree p0, TreePropertyID p1, string p2);
		string GetLeafPropertyString(ILinkTreeLeaf p0, LeafPropertyID p1);
		void SetLeafPropertyString(ILinkTreeLeaf p0, LeafPropertyID p1, string p2);
		#endregion

		#region ========== COM interop ==========

		/// <summary>
		/// Post-change notice gets the new XAttribute, while the pre-change notice below gets only
		/// the element and XAttribute id, because the new data does not exist yet.
		/// </summary>
		unsafe void OnPostXAttrChange (ActionType actionType, ChangeType changeType, XAttributeHandle* newXAttribute);

		unsafe void OnPreXAttrChange (ActionType actionType, ChangeType changeType, IElementRef* modifiedElementRef, uint xAttrID);

		#endregion
	}
	/// <summary>
	/// The key tells apart the three tree sources: project trees, trees built from bookmarks, and
	/// trees stored on annotation elements.
	/// </summary>
	public enum LinkTreeKey                     { Invalid = 0, Project = 1, Bookmarks = 2, Annotation = 3 };
	/// <summary>
	/// Delegate prototype for callback used to identify leaves which are to be returned
	///	from calls to FindLinkTreeLeaf for  ILinkTree instances
	/// </summary>
	public delegate bool	LinkTreeLeafTestDelegate(ILinkTreeLeaf p0);

	/// <summary>
	/// LinkNodes are all data objects which serve as the basic data component in
	/// the Designlinks system. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// These items are represented in the linktree data structure as LinkTreeNodes.
	/// </para>
	/// </remarks>
	public interface ILinkTreeBranch : ILinkTreeNode
	{
		// Get the nodes handler
		ILinkSetHandler GetHandler();
		// Get the Link Set
		ILinkSet	GetLinkSet();

		// Number of leaves/branches
		int GetChildCount();
		// Get a leaf/branch
		ILinkTreeNode		GetChild(int iChild);
		// get a subnode using "path" (returns NULL if not exist)
		ILinkTreeNode FindChildNode(string path, bool searchProxyTrees);
		// get a subnodes index (returns -1 if not exist)
		int FindChildIndex(ILinkTreeNode childP);
		/// <summary>
		/// Looks up a child by name; returns -1 when there is none, the same as the node overload.
		/// </summary>
		int FindChildIndex(string name);
		// Add a branch or leaf at a index 0 to childcount - 1
		int AddChild(ILinkTreeNode newNode, int index);
		// Drop a branch or leaf at an index and reset the index's and relationships of the other sibs
		int DropChild(int iChild);
		// ensure that the child names are unique
		string	GetUniqueChildName(	string	nameRoot);
		// create a deep copy of this node and all its links/sets
		ILinkTreeBranch DeepCopy(ILinkTreeSpec p0);
	};

	/// <summary>
	/// Leaf node of a link tree holding a single link
	/// </summary>
	public interface ILinkTreeLeaf : ILinkTreeNode
	{
		// Get the nodes handler
		ILinkHandler	GetHandler();
		// Get the link
		ILink	GetLink();
		// validity of the link
		bool	GetValidFlag();
		/// <summary>
		/// The flag is a stored result; it changes when ValidateLinkTarget is asked to update it,
		/// not on its own.
		/// </summary>
		void	SetValidFlag(bool val);
		// position among the siblings
		int		GetSequenceNumber();
		/// <summary>
		/// GetSequenceNumber gives the position among the siblings and GetSiblingCount gives how
		/// many there are.
		/// </summary>
		int		GetSiblingCount();
	};

	/// <summary>
	/// Filter used when harvesting links from a link tree
	/// </summary>
	public interface ILinkTreeHarvesterFilter
	{
		bool	IsFilterOnType(string p0);
		bool	PassesFilter(ILink p0);
		bool	DoExplore(IBookmarkProvider p0);
	};

	/// <summary>
	/// Implemented by objects which can be tested against a link type filter
	/// </summary>
	public interface ILinkTypeFilterSupport
	{
		bool	TestLinkTypeFilter(LinkTypeFilter filter);
	};

	/// <summary>
	/// Interface used to provide validation feedback to callers of interface functions that
	/// produce or propagate validation feedback other than return values.
	/// </summary>
	/// <remarks>
	/// ILinkTreeSpec and ILink objects can become invalid as a result of project data manipulation.
	/// Both of these kinds of object can also self validate, so long as the object in question
	/// has enough information to accurately retrieve the target.  The interface functions
	/// which proprogate this feedback to the users of the API which have implementations of this
	/// interface must provide ways to place data in those objects which caused feedback via this
	/// interface method.
	/// </remarks>
	public interface ILogLinkValidation
	{
		// pass back feedback and a reason for the feedback to the implementing clients.
		void LogValidationProblem(ILink p0, string p1);
	};

	/// <summary>
	/// Implemented by objects which can validate themselves
	/// </summary>
	internal interface ISelfValidator
	{
		/// <summary>
		/// updateInvalidLink says whether the object's stored valid flag is to be set from the
		/// result; the log gets each problem found.
		/// </summary>
		bool	DoSelfValidate(bool updateInvalidLink, ILogLinkValidation p1);
	};

	/// <summary>
	/// Interface for handling node change events.
	/// </summary>
	public interface INodeChangeHandler
	{
		/// <summary>
		/// preChange is the tree as it was before the action, so a handler can compare it with the
		/// current state.
		/// </summary>
		void OnNodeChange(ILinkTreeSpec p0, ILinkTree preChange, ActionType p2, INodeChangeEventArray p3);
	}
	/// <summary>
	/// Interface for handling tree change events.
	/// </summary>
	public interface ITreeChangeHandler
	{
		void OnTreeChange(ITreeChangeEvent p0);
	}
	/// <summary>Representation of link with a preferred hyperlink in its hierarchy.</summary>
	/// <remarks>Not specific to URL, but this is the most common mechanism for us to point a user to information
	/// relevant to their design.  Use of the class via the manager prssumes on the part of the manager that the user
	/// will be able to open more than just a web browser to inspect the target of the URLLink (even if the typestring
	/// reports the URL as the target reference type.</remarks>
	public interface IURLDescriptor
	{
		bool	SetAddress(string p0);
		string	GetAddress();
	};
	/// <summary>Representation of link with a moniker in its hierarchy.</summary>
	public interface IMonikerDescriptor
	{
		/// <summary>
		/// The moniker string and the path are set separately and are not assumed to stay in step.
		/// </summary>
		void	SetMonikerString(string path);
		string	GetMonikerString();
		string	GetPath();
		void	SetPath(string p0);
	};
	/// <summary>Representation of link with a preferred model in its hierarchy.</summary>
	/// <remarks>A model can be a graphical set of data in an MDL managed model node child of or derived from DgnModelBase,
	/// or a metadata container for data which a platform is somehow managing.  Either of these can be manipulated as 
	/// arbitrary BLOB data or read and written with the appropriate platform specific mechanisms.  For instance, an
	/// architectural model is meaningless as a blob but can be understood if a managed object to represent the model
	/// data is available.</remarks>
	public interface IModelDescriptor : IFileDescriptor
	{
		void	SetModelName(string p0);
		string	GetModelName();
		// get the typekey for this link descriptor
		int		GetModelType();
		// return true if the model data is not known to be referenced externally
		bool	IsEmbedded();
	};
	/// <summary>Representation of link with a preferred MDL graphical element in its hierarchy.</summary>
	/// <remarks>A element is in a model as one of several layers 0..N of graphical subdivision.</remarks>
	public interface IRegionDescriptor : IModelDescriptor
	{
		void	SetTarget(RegionType p0, string p1);
		void	SetLinkSubTypeFilter(string p0);
		string	GetLinkSubTypeFilter();
		void	SetImageName(string p0);
		RegionType	GetTargetType();
		string	GetTargetName();
	};

	/// <summary>
	/// Choice of Target types for a region descriptor
	/// </summary>
	public enum RegionType
	{
		Invalid		= 0,
		View		= 1,
		Fence		= 2,
		Reference	= 3,
		Drawing		= 4
	}

	/// <summary>Representation of link with an advised model and advised view in MDL in its hierarchy.</summary>
	/// <remarks>A standard view can be thought of as a camera perspective into 3D space whether rendering
	/// in 3D or projecting into 2D.  The view of the model remebered is an advisory, the user will be able to
	/// see the designated area and maybe not much context around it.</remarks>
	public interface IViewDescriptor
	{
		// get view metadata
		string	GetPurpose();
		string	GetDiscipline();
		// set view metadata
		void	SetPurpose(string purpose);
		void	SetDiscipline(string discipline);
	};

	/// <summary>Representation of link with a preferred PDF Region target in its hierarchy.</summary>
	/// <remarks>Unlike most other region locator interfaces, PDF interface offers no concept of track for
	/// the region the caller desires.  Since a PDF will usually totally bounce down to raster output
	/// the caller cannot actually know how to reasonable select a track (say Line versus Fill) since
	/// no such information is guaranteed.</remarks>
	public interface IPDFRegionDescriptor : IFileDescriptor
	{
		/// <summary>
		/// match holds the matching mode used to find the named target within the document.
		/// </summary>
		void	SetTarget(PDFRegionType p0, string p1, int match);
		PDFRegionType	GetTargetType();
		string	GetTargetName();
		int		GetMatch();
	};
/// <summary>Supported types of target for a PDF Regio Link</summary>
	public enum PDFRegionType
	{
		Invalid	= 0,	// what to report in the type string
		Bookmark = 1		// bookmark used by the linked PDF
	};

	/// <summary>Representation of link with a preferred Word Region target in its hierarchy.</summary>
	/// <remarks>Unlike most other region locator interfaces, the Word interface offers no concept of track for
	/// the region the caller desires.  Since a Word doc will usually bounce down to raster output
	/// the caller cannot actually know how to reasonable select a track (say Line versus Fill) since
	/// no such information is guaranteed.</remarks>
	public interface IWordRegionDescriptor : IFileDescriptor
	{
		/// <summary>
		/// Unlike the PDF version this returns bool, so a target that cannot be set is reported to
		/// the caller.
		/// </summary>
		bool			SetTarget(WordRegionType p0, string p1, int match);
		WordRegionType	GetTargetType();
		string			GetTargetName();
		// get the character style for this link descriptor
		string			GetStyle();
		// match type
		int				GetMatch();
	};
	/// <summary>Supported types of target for a Word Region Link</summary>
	public enum WordRegionType
	{
		Invalid	= 0,	// what to report in the type string
		Bookmark = 1,	// bookmark in the word document
		Heading	 = 2	// heading in the word document
	};

	/// <summary>Representation of link with a plot in its hierarchy.</summary>
	public interface IPlotDescriptor : IFileDescriptor
	{
		string	PlotSetMonikerString
		{
			get;
			set;
		}
		string	PlotName
		{
			get;
			set;
		}
		/// <summary>
		/// deselectOthers makes this plot the only one selected; call CanSelectPlot first to see
		/// whether selecting is possible.
		/// </summary>
		bool	SelectPlot(bool deselectOthers);
		bool	CanSelectPlot();
	};

	/// <summary>Link to a plot within a model.</summary>
	public interface IPlotModelLink : IModelLink, IPlotDescriptor
	{
		string	ModelName
		{
			get;
			set;
		}
	};

	/// <summary>Link to a plot set file.</summary>
	public interface IPlotSetLink : IFileLink
	{
		bool	OpenPlotSetFile();
		bool	CanOpenPlotSetFile();
	};

	/// <summary>Link to a print definition.</summary>
	public interface IPrintDefinitionLink : IModelLink
	{
		Bentley.MicroStation.Print.IPrintDefinition	PrintDefinition
		{
			get;
			set;
		}
		string	PrintSetMonikerString
		{
			get;
			set;
		}
		/// <summary>
		/// Read-only, since the GUID names the print definition and is not set by callers.
		/// </summary>
		string	GuidString
		{
			get;
		}
	};

	/// <summary>Link folder backed by a print folder.</summary>
	public interface IPrintLinkFolder : ILinkFolder
	{
		Bentley.MicroStation.Print.IFolder	PrintFolder
		{
			get;
			set;
		}
		string	PrintSetMonikerString
		{
			get;
			set;
		}
		/// <summary>
		/// Read-only, since the GUID names the print folder and is not set by callers.
		/// </summary>
		string	GuidString
		{
			get;
		}
	};

	/// <summary>Link to a print set file.</summary>
	public interface IPrintSetLink : IFileLink
	{
		Bentley.MicroStation.Print.IPrintSet	PrintSet
		{
			get;
			set;
		}
	};

	/// <summary>
	/// Interface provided by an action object to notify ILinkManager clients when project data is changing
	/// </summary>
	public interface IProjectChangeEvent
	{
		ProjectChangeType	GetChangeType();
		ILinkTreeSpec		GetOldTree();
		ILinkTreeSpec		GetNewTree();
	};

	/// <summary>
	/// Interface to be imlemented by the recipients of a project change event.
	/// </summary>
	public interface IProjectChangeHandler
	{
		/// <summary>
		/// Callback specification for the object which can respond to a project change event.
		/// </summary>
		/// <param name="p0" type="ILinkManager.IProjectChangeEvent">Input project change event object.
		///		Use this object to query type of change and before/after state of change when appropriate</param>
		void	OnProjectChange(IProjectChangeEvent p0);
	};

	/// <summary>
	/// Acts as an abstract base for all LinkTreeNodes
	/// </summary>
	public interface ILinkTreeNode
	{
		// copy this link
		ILinkTreeNode	Copy(ILinkTreeSpec p0);
		// set name property
		int		SetName(string p0);
		// get name property
		string	GetName();
		// extended name information for searching the tree for the named node
		string	GetPathName();
		string	GetHybridPathName();
		// get the handler for this node
		string	GetHandlerKey();
		// Get the owner tree
		ILinkTree GetTree();
		// Get parent of this node
		ILinkTreeBranch GetParent();
		// Node Hierarchy
		ILinkTreeNode	GetNextSibling();
		ILinkTreeNode	GetPreviousSibling();
		// user data
		void	SetDirty();
		/// <summary>
		/// The app and sub ID pointers narrow the count to matching user data; the same pair, with
		/// an index below this count, is passed to GetUserData.
		/// </summary>
		unsafe int			GetUserDataCount(uint* pAppID, uint* pSubID);
		unsafe IUserData		GetUserData(uint* pAppID, uint* pSubID, uint index);
		int					AddUserData(IUserData p0);
		int					RemoveUserData(IUserData p0);

		// Diagnostic
		void DumpDiagnostics(ILinkTreeNodeArray selected, string indent, bool verbose, bool recurse);

		// return an BBEC copy of the node
		IECInstance	ToMonikerECInstance();
	};

	/// <summary>
	/// A collection of user data manipulation object which persist userdata loadable/saveable via ILinkManager interface.
	/// </summary>
	public interface IUserData : IECInstanceAdapter
	{
		IUserData		Copy();
		uint			GetAppID();
		uint			GetSubID();
		bool			IsPersistent();
	};

	/// <summary>
	/// User data holding a single string.
	/// </summary>
	public interface IStringUserData : IUserData
	{
		void	SetString(string p0);
		string	GetString();
	};

	/// <summary>
	/// Interface type which instantiated to witness IUserData creation framework events and respond to them.
	/// </summary>
	/// <remarks>
	/// This interface provides a mechanism for instantiating and destroying managed memory objects of
	/// client provided type on behalf of the ILinkManager serialization framework.  This type is not
	/// intended to be advertised publically since this is an advanced object.  This type provides
	/// abstraction of the canonical process for specializing DynamicKeyManager instances for IStringUserData
	/// and by extenstion any other type which atypical instantiation is required.  Since the only relevant usages
	/// appear to be specilizing DynamicKeyManager instances to persist userdata objects that do not derive
	/// from IStringUserData or literally must have a custom creation technique, this type is designed to be
	/// hidden from the client.
	/// </remarks>
	public interface IUserDataHandler : IECSchemaProvider
	{
		// this item handles creation of userdata of given appid and subid types
		bool					CanHandle(uint appID, uint subID);
		IUserData				CreateUserData(uint appID, uint subID);
	};

	/// <summary>
	/// Interface describing fundamental type information for all classes which are participants in link tree data structures.
	/// Everything in a tree can be identified from this interface at a lowest-common-denominator level.
	/// </summary>
	public interface ILinkTreeSpec : IComparable, IEquatable<ILinkTreeSpec>
	{
		/// <summary>
		/// The name, file, model and element id together, along with the type key, identify a tree
		/// for comparison and equality.
		/// </summary>
		LinkTreeKey GetTypeKey();

		string GetTreeName();

		string GetFilePath();

		string	GetModelName();

		ulong GetElementID();

		};

	/// <summary>
	/// Mutable list of tree nodes; indexes run from 0 to Count - 1.
	/// </summary>
	public interface ILinkTreeNodeArray
	{
		// array interface
		int		Count
		{
			get;
		}
		ILinkTreeNode	GetEntry(int iChild);
		void	Insert(int iChild, ILinkTreeNode entry);
		void	Add(ILinkTreeNode entry);
		void RemoveAt(int iChild);
		bool Contains(ILinkTreeNode entry);
		int IndexOf(ILinkTreeNode entry);
		// legacy interface
		bool	IsEmpty();
		/// <summary>
		/// Gives the selected nodes as text for the clipboard.
		/// </summary>
		string	GetClipboardData();
	};

	/// <summary>
	/// Describes a link target through its ancestry key and through type, name and location
	/// strings.
	/// </summary>
	public interface ILinkTargetSpec
	{
		string GetAncestryKey();
		string GetTypeString();
		string GetNameString();
		string GetLocationString();
	};

	/// <summary>
	/// Interface describing event object for signalling changes in tree nodes
	/// </summary>
	public interface INodeChangeEvent
	{
		ChangeType	GetChangeType();
		string	GetLinkPath();
	};

	/// <summary>
	/// Event object for signalling changes in tree
	/// </summary>
	public interface ITreeChangeEvent
	{
		ChangeType			GetChangeType();
		ActionType			GetActionType();
		ActionProgress		GetActionProgress();
		ILinkTreeSpec		GetTreeSpec();
	};

	/// <summary>
	/// Read-only list of node change events as handed to INodeChangeHandler.OnNodeChange.
	/// </summary>
	public interface INodeChangeEventArray
	{
		int		Count
		{
			get;
		}
		INodeChangeEvent	GetEntry(int iChild);
		bool Contains(INodeChangeEvent entry);
	};

	/// <summary>
	/// Each enum keeps zero as a defined member so a default value is a valid key.
	/// </summary>
	public enum TreePropertyID			{ Dummy = 0 };
	public enum LeafPropertyID			{ SynchProblems = 0 };
}
