using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Bentley.UI;
using Bentley.UI.Controls.WinForms;
using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation.WinForms;

namespace Bentley.DesignLinks
	{
	/// <summary>
	/// The LinkManager is the nerve center of DesignLinks. It is a singleton that is the central
	/// registry of handlers and is intermediary between LinkHolder and similarly caretaker
	/// objects and the handlers and objects that consume their services.
	/// </summary>
	internal unsafe partial class LinkManager : ILinkManager, IImageHandler
	{
	const int STATUS_SUCCESS = 0;
	const int STATUS_ERROR = 32768;
	const uint APPID_SYNC_PROBLEM = 0x4E53796E;
	const dgnModelTypeExtended TITLED_MODEL_TYPE = (dgnModelTypeExtended) 1;

	static LinkManager s_linkManager = null;

	string m_projInitCheckString;
	ILinkTreeSpec m_activeProject = null;

	NodeChangeEventCaller m_pendingEventCaller = null;


	List<ILinkHandler>			m_linkHandlerArray = null;
	List<ILinkSetHandler> 		m_linkSetHandlerArray = null;
	List<IProjectChangeHandler>	m_projectChangeHandlerArray = null;
	List<ITreeChangeHandler>	m_treeChangeHandlerArray = null;
	List<INodeChangeHandler>	m_nodeChangeHandlerArray = null;
	List<ILinkFollowHandler>	m_linkFollowHandlerArray = null;
	List<IUserDataHandler>		m_userDataHandlerArray = null;
	IDocumentCreator			m_documentCreator = null;


	private LinkManager()
		{
		}


	/// <summary>
	/// Performs a search for name in all project trees in the given cache.
	/// </summary>
	/// <param name="DgnCache">
	/// The cache to search.
	/// </param>
	/// <param name="treeName">
	/// name of the tree to find. Case insensitive; null matches any tree name.
	/// </param>
	/// <param name="key">
	/// Tree type in the file to be searched
	/// </param>
	/// <returns>
	/// If found, a PersistentLinkHolder for the tree. Null if not found.
	/// </returns>
	private PersistentLinkHolder FindHolder (DgnCache * DgnCache, string treeName, LinkTreeKey key)
		{
		PersistentLinkHolder holder;
		LinkHolderIterator	iter = new LinkHolderIterator (DgnCache, key);
		for (holder = iter.GetNext(); null != holder; holder = iter.GetNext())
			{
			ILinkTreeSpec spec = holder.GetTreeSpec();
			if (null == spec)
				continue;
			// A null treeName matches the first holder that has a spec. Names are compared case
			// insensitively.
			if ((null != treeName) && (0 != string.Compare(treeName, spec.GetTreeName(), true)))
				continue;
			break;
			}
		// The iterator is disposed before returning. The holder it yielded is returned and used
		// after disposal.
		if (null != iter)
			iter.Dispose();
		return holder;
		}


/// <summary>
/// Obtains a reference to the singleton LinkManager of DesignLinks
/// </summary>
/// <returns>
/// The singleton LinkManager
/// </returns>
public static LinkManager Get()
	{
	// The singleton is created lazily and is not synchronized. The native register calls run only
	// on first creation, after s_linkManager is set, so any reentrant Get during registration
	// returns this same instance.
	if (null == s_linkManager)
		{
		s_linkManager = new LinkManager();
		NativeCode.designLinks_registerLinkHandlers();
		NativeCode.designLinks_registerLinkSetHandlers();
		NativeCode.designLinks_registerUserDataHandlers();
		}

	return s_linkManager;
	}


/// <summary>
/// Creates a new holder object of the supplied type on the supplied element.
/// </summary>
/// <param name="elemRef">
/// The element that retains the data.
/// </param>
/// <param name="key">
/// The holder type identifier.
/// </param>
/// <returns>
/// If successful, the new LinkHolder is returned. If unsuccessful, null is returned.
/// </returns>
public PersistentLinkHolder CreateHolder (IElementRef * elemRef, LinkTreeKey key)
	{
	return new PersistentLinkHolder (elemRef, key);
	}


/// <summary>
/// Prepares to create a new holder object of the supplied type on the supplied cache.
/// </summary>
/// <param name="DgnCache">
/// The cache that will retain the data.
/// </param>
/// <param name="key">
/// The holder type identifier.
/// </param>
/// <returns>
/// If successful, the new LinkHolder is returned. If unsuccessful (e.g. the cache supplied NULL), null is returned.
/// </returns>
private PersistentLinkHolder CreateHolder (DgnCache * DgnCache, LinkTreeKey key)
	{
	return new PersistentLinkHolder (DgnCache, key);
	}


/// <summary>
/// Writes a link tree in a file. This method must not be called if the
/// current operation is within a handler for notification of a relevant element event.
/// The system can call too many handlers recursively.
/// </summary>
/// <param name="tree">
/// The tree to write
/// </param>
/// <param name="ctxt">
/// The access context that identifies where the tree goes
/// </param>
/// <returns>
/// 0 if successful.
/// A status code if unsuccessful.
/// </returns>
private int WriteLinkTreeInternal (ILinkTree tree, ref TreeAccessContext ctxt)
	{
	LinkHolder holder;
	LinkTreeKey key = tree.GetTypeKey();
	ChangeType newTreeChangeType = ChangeType.Modify;

	// The order of checks sets the destination: element ref first, then element handle, then
	// xattribute replacer. Only when none of these is set is the cache searched for a tree of this
	// name.
	if (null != ctxt.elemRef)
		holder = new PersistentLinkHolder (ctxt.elemRef, key);
	else if (null != ctxt.elemHandle)
		holder = new SchedulerLinkHolder (ctxt.elemHandle, key);
	else if (null != ctxt.xAttrReplacer)
		{
		ILinkTreeSpec spec = tree.GetTreeSpec();
		holder = new ReplacerLinkHolder (ctxt.xAttrReplacer, spec);
		}
	else
		{
		holder = FindHolder (ctxt.dgnCache, tree.GetName(), key);
		if (null == holder)
			{
			// A new holder in the cache means a new tree. The change type is then Add rather than
			// Modify, and it is reported only if UpdateBranch succeeds.
			holder = new PersistentLinkHolder (ctxt.dgnCache, key);
			newTreeChangeType = ChangeType.Add;
			}
		}

	if (null == holder)
		return STATUS_ERROR;

	// Only a concrete LinkTreeBranch root can be written. A root of any other ILinkTreeBranch type
	// gives STATUS_ERROR.
	LinkTreeBranch thisRootBranch = tree.GetRoot() as LinkTreeBranch;
	if (null == thisRootBranch)
		return STATUS_ERROR;

	int status = holder.UpdateBranch (thisRootBranch);
	if (STATUS_SUCCESS == status)
		{
		ctxt.treeWritten = true;
		ctxt.changeType = newTreeChangeType;
		}

	return status;
	}


/// <summary>
/// Find a tree spec by name in a list of tree specs.
/// </summary>
/// <param name="specs">
/// The list
/// </param>
/// <param name="name">
/// The name
/// </param>
/// <returns>
/// The index of the element whose tree spec has the supplied name,
/// or -1 if not found.
/// </returns>
/// <remarks>
/// This function performs a case-insensitive search.
/// </remarks>
int FindNameInSpecList (ArrayList specs, string name)
	{
	if (null != specs)
		{
		int cnt = specs.Count;
		if (0 < cnt)
			{
			for (int i = 0 ; i < cnt; i++)
				{
				ILinkTreeSpec spec = specs[i] as ILinkTreeSpec;
				if ((null != spec) && (0 == string.Compare (name, spec.GetTreeName(), true /* ignoreCase */)))
					return i;
				}
			}
		}
	return -1;
	}


/// <summary>
/// Gets the project link trees inside a file.
/// </summary>
/// <param name="specs">
/// The trees
/// </param>
/// <param name="DgnFile">
/// The file
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
int GetProjectTreesFromFile (ref ArrayList specs, DgnFile * DgnFile)
	{
	NativeCode.dgnFileObj_fillNonModelSection (DgnFile);
	LinkHolder holder;
	LinkHolderIterator iter = new LinkHolderIterator (NativeCode.dgnFileObj_getNonModelCache (DgnFile), LinkTreeKey.Project);
	for (holder = iter.GetNext(); null != holder; holder = iter.GetNext())
		{
		ILinkTreeSpec spec = holder.GetTreeSpec();
		if (null != spec)
			{
			if (null == specs)
				specs = new ArrayList();
			// Specs whose names differ only in case are stored once. The first one met is kept.
			if (-1 == FindNameInSpecList (specs, spec.GetTreeName()))
				specs.Add (spec);
			}
		}
	if (null != iter)
		iter.Dispose();
	return STATUS_SUCCESS;
	}


/// <summary>
/// To be called by any LinkManager or DesignLinks method that opens a file
/// and calls OpenFileForTreeAccess. After calling this, the caller must not
/// reference the dgnfile in ctxt or other pointers or references obtained
/// from it.
/// </summary>
/// <param name="ctxt">
/// The status of the unit of work. If the status is readWrite, this also
/// indicates whether it involves a write operation that must be undertaken.
/// The input value indicates the specific kind of I/O operation to do.
/// </param>
/// <returns>
/// 0 if successful, or a status code.
/// </returns>
private int CompleteTreeAccess (ref TreeAccessContext ctxt)
	{
	int status = STATUS_SUCCESS;

	if (!ctxt.readOnly)
		{
		// An opened file is saved only if a tree was actually written to it. A library file
		// instead has its read-only flag put back to the state it had before access.
		if (FileStatus.Opened == ctxt.fileStatus)
			{
			if (ctxt.treeWritten)
				status = NativeCode.msDgnFile_saveChanges (ctxt.dgnFile);
			}
		else if (FileStatus.Library == ctxt.fileStatus)
			{
			int readOnlyFlag = ctxt.wasReadOnlyLibraryFile ? 1 : 0;
			status = NativeCode.mdlDgnLib_makeLibraryReadOnly (ctxt.dgnFile, readOnlyFlag);
			}
		}

	// The file is released before node change events are sent, so handlers that read the tree open
	// it afresh. Callers must not touch ctxt.dgnFile after this point.
	NativeCode.dgnFileObj_releaseFile (ctxt.dgnFile);

	// Deliver the node change events that the write has left pending.
	if (!ctxt.readOnly && (null != m_pendingEventCaller))
		NotifyNodeChangeHandlers();

	return status;
	}


/// <summary>
/// Calls registered OnLinkFollow handlers
/// </summary>
/// <param name="followState">
/// Indicates begin phase or end phase of link following
/// </param>
/// <param name="link">
/// The link being followed
/// </param>
void NotifyLinkFollowHandlers (FollowState followState, ILink link)
	{
	if (null != m_linkFollowHandlerArray)
		{
		LinkFollowEvent evt = new LinkFollowEvent (followState, link);
		int cnt = m_linkFollowHandlerArray.Count;
		for (int i = 0; i < cnt; i++)
			m_linkFollowHandlerArray[i].OnLinkFollow (evt);
		}
	}


/// <summary>
/// Tests whether the project has been initialized (i.e., whether the current configuration
/// would produce the same result as the last call to GetActiveProject).
/// </summary>
/// <returns>
/// True if the project has been initialized, or false.
/// </returns>
bool GetActiveProjectInitialized()
	{
	// With no check string stored yet, the project always counts as uninitialized.
	if (null == m_projInitCheckString)
		return false;

	// Check to see if a change in preferences has affected initialization
	string prefcmp = GetProjectInitializedCheckString();
	// The comparison is case sensitive. Any change to the preference-derived check string forces
	// GetActiveProject to read the preferences again.
	return (0 == string.Compare (prefcmp, m_projInitCheckString)) ? true : false;
	}


/// <summary>
/// Sets the project initialized flag to the current state.
/// </summary>
/// <returns>
/// Void
/// </returns>
void SetActiveProjectInitialized()
	{
	m_projInitCheckString = GetProjectInitializedCheckString();
	}

/// <summary>
/// Function to create link with treeleaf. Calls the link handler's CreateLink
/// method. If the CreateLink method returns null, no link is made.
/// </summary>
/// <param name="handler">
/// The link handler
/// </param>
/// <param name="treeLeaf">
/// The tree leaf
/// </param>
/// <returns>
/// The link if successful.
/// Otherwise, if unsuccessful, null.
/// </returns>
ILink CreateLinkWithLeaf (ILinkHandler handler, ILinkTreeLeaf treeLeaf)
	{
	ILink link = handler.CreateLink (treeLeaf);
	if (null == link)
		return null;

	return link;
	}


/// <summary>
/// Collects the drawing titles of the titled models in a file into a new link folder.
/// </summary>
/// <param name="file">
/// The file to search.
/// </param>
/// <returns>
/// The folder holding the drawing titles, or null if unsuccessful.
/// </returns>
public static ILinkTreeBranch GetDrawingTitlesInDgnFile (DgnFile * file)
	{
	LinkManager manager = DesignLinks.GetManager() as LinkManager;
	if (null == manager)
		return null;

	// The branch is null if no "LinkFolder" handler is registered, and the fill step below and
	// AddChild would then receive null.
	ILinkTreeBranch branch = manager.CreateLinkSet ("LinkFolder");
	DgnIndexIterator * iter = NativeCode.mdlModelIterator_create (file);
	// Returning here leaves the branch unattached to any tree.
	if (null == iter)
		return null;

	for (DgnIndexItem * item = NativeCode.mdlModelIterator_getNext (iter); null != item; item = NativeCode.mdlModelIterator_getNext (iter))
		{
		int modelID = NativeCode.mdlModelItem_getModelID (item);
		if (TITLED_MODEL_TYPE == NativeCode.mdlModelItem_getExtendedModelType (item))
			{
			// The drawing titles of every titled model in the file are gathered into this one
			// folder.
			DgnCache * cache = NativeCode.dgnFileObj_getModelCache (file, modelID, 1);
			if (null != cache)
				FillDrawingTitlesUnderBranch (branch, cache, false);
			}
		}

	// The folder is attached to a new tree over the file's non-model cache, which gives it an
	// owning tree.
	ILinkTree tree = new LinkTree (NativeCode.dgnFileObj_getNonModelCache (file));
	tree.GetRoot().AddChild (branch, -1);
	return branch;
	}


/// <summary>
/// Collects the attachments of a model into a new link folder.
/// </summary>
/// <param name="file">
/// The file that holds the model.
/// </param>
/// <param name="modelID">
/// The model whose attachments are collected.
/// </param>
/// <returns>
/// The folder holding the attachments, or null if unsuccessful.
/// </returns>
public static ILinkTreeBranch GetAttachmentsInDgnFile (DgnFile * file, int modelID)
	{
	LinkManager manager = DesignLinks.GetManager() as LinkManager;
	if ((null == manager) || (null == file))
		return null;

	ILinkTree tree = new LinkTree (NativeCode.dgnFileObj_getNonModelCache (file));
	ILinkTreeBranch branch = manager.CreateLinkSet ("LinkFolder");
	tree.GetRoot().AddChild (branch, -1);

	DgnCache * cache = NativeCode.dgnFileObj_getModelCache (file, modelID, 1);
	// The folder is already attached to the tree when an unloaded model makes this return null.
	if (null == cache)
		return null;

	manager.FillAttachmentsUnderBranch (branch, cache);
	return branch;
	}


/// <summary>
/// Finds a name, based on rootName, that is not in the list of used names.
/// </summary>
/// <param name="rootName">
/// The preferred name.
/// </param>
/// <param name="usedNames">
/// The names already in use.
/// </param>
/// <returns>
/// rootName if it is not in use; otherwise rootName with a number appended or its
/// trailing number incremented.
/// </returns>
public virtual string FindUniqueName (string rootName, ArrayList usedNames)
	{
	if ((null != usedNames) && usedNames.Contains (rootName))
		{
		int length = rootName.Length;
		int pos = length - 1;
		int counter = 1;
		bool addSeparator = true;
		string baseName = rootName;

		// Trailing digits are stripped to find the base name, and their value plus one starts the
		// counter. Example: "Link7" in use tries "Link8", "Link9" and so on. "Link" in use tries
		// "Link-1", "Link-2" and so on.
		while ((0 <= pos) && char.IsDigit (rootName, pos))
			pos--;

		// A name made only of digits leaves pos at -1, so baseName becomes empty and the
		// candidates are plain numbers.
		if (pos != length - 1)
			{
			// Parsing a long run of trailing digits can overflow int and throw.
			counter = int.Parse (rootName.Substring (pos + 1)) + 1;
			baseName = rootName.Substring (0, pos + 1);
			addSeparator = false;
			}

		string candidate;
		do
			{
			if (addSeparator)
				candidate = baseName + "-" + counter.ToString();
			else
				candidate = baseName + counter.ToString();
			counter++;
			}
		while (usedNames.Contains (candidate));

		return candidate;
		}
	// When rootName is free, or usedNames is null, a new copy of it is returned unchanged.
	return string.Copy (rootName);
	}


/// <summary>
/// Tests whether the target of a link is valid.
/// </summary>
/// <param name="link">
/// The link to test.
/// </param>
/// <param name="recompute">
/// If false, the stored valid flag of the link's leaf is returned.
/// </param>
/// <param name="updateInvalidFlag">
/// If true, the valid flag of the link's leaf is updated with the result.
/// </param>
/// <param name="log">
/// Receives validation messages from self-validating links.
/// </param>
/// <returns>
/// True if the target is valid; otherwise false.
/// </returns>
public virtual bool ValidateLinkTarget (ILink link, bool recompute, bool updateInvalidFlag, ILogLinkValidation log)
	{
	ILinkTreeLeaf leaf = link.GetTreeNode();
	if (null == leaf)
		return false;

	// Without recompute, the stored flag is returned and the target is never touched.
	if (!recompute)
		return leaf.GetValidFlag();

	// File targets are fetched before validation. If the fetch fails, the link is invalid without
	// asking the link itself.
	if (STATUS_SUCCESS != CopyOutDocument (link))
		{
		if (updateInvalidFlag)
			leaf.SetValidFlag (false);
		return false;
		}

	bool valid;
	ISelfValidator validator = link as ISelfValidator;
	// A self-validating link decides for itself and also receives the update flag and the log.
	// Other links only answer IsTargetValid.
	if (null != validator)
		valid = validator.DoSelfValidate (updateInvalidFlag, log);
	else
		valid = link.IsTargetValid();

	if (updateInvalidFlag)
		leaf.SetValidFlag (valid);
	return valid;
	}


/// <summary>
/// Tests whether two links point at the same target.
/// </summary>
/// <param name="firstLink">
/// The first link.
/// </param>
/// <param name="secondLink">
/// The second link.
/// </param>
/// <returns>
/// True if the ancestry key, type, name and location of both targets match (case insensitively).
/// </returns>
public virtual bool HasSameTarget (ILink firstLink, ILink secondLink)
	{
	if ((null == firstLink) || (null == secondLink))
		return false;
	// The same instance always matches, even when its spec strings would not compare.
	if (ReferenceEquals (firstLink, secondLink))
		return true;

	ILinkTargetSpec firstSpec = firstLink.GetTargetSpec();
	ILinkTargetSpec secondSpec = secondLink.GetTargetSpec();
	return (0 == string.Compare (firstSpec.GetAncestryKey(), secondSpec.GetAncestryKey(), true, CultureInfo.InvariantCulture))
		&& (0 == string.Compare (firstSpec.GetTypeString(), secondSpec.GetTypeString(), true, CultureInfo.InvariantCulture))
		&& (0 == string.Compare (firstSpec.GetNameString(), secondSpec.GetNameString(), true, CultureInfo.InvariantCulture))
		&& (0 == string.Compare (firstSpec.GetLocationString(), secondSpec.GetLocationString(), true, CultureInfo.InvariantCulture));
	}


/// <summary>
/// Fetches the target document of a link that refers to a file.
/// </summary>
/// <param name="link">
/// The link.
/// </param>
/// <returns>
/// 0 if successful or if the link does not refer to a file. Otherwise, a status code.
/// </returns>
public virtual int CopyOutDocument (ILink link)
	{
	// Links that are not file descriptors need no fetch and count as success.
	if (!(link is IFileDescriptor))
		return STATUS_SUCCESS;

	MSDocument document = TargetDocumentFromLink (link, default(MSDocumentOpenMode));
	if (null == document)
		return STATUS_ERROR;

	// The fetch options value is passed through unchanged to FetchByOptions. The document is
	// disposed straight after the fetch.
	document.FetchByOptions ((MSDocumentFetchOptions) 0x32);
	document.Dispose();
	return STATUS_SUCCESS;
	}


/// <summary>
/// Creates a holder that writes through an xattribute replacer.
/// </summary>
public ReplacerLinkHolder CreateReplacerHolder (IReplaceXAttribute * replacer, ILinkTreeSpec spec)
	{
	return new ReplacerLinkHolder (replacer, spec);
	}


/// <summary>
/// Creates a holder that schedules its changes on an editable element handle.
/// </summary>
public SchedulerLinkHolder CreateSchedulerHolder (EditElemHandle * elemHandle, LinkTreeKey key)
	{
	return new SchedulerLinkHolder (elemHandle, key);
	}


/// <summary>
/// Creates a holder that reads from an element handle.
/// </summary>
public SchedulerLinkHolder CreateSchedulerHolder (ElemHandle * elemHandle, LinkTreeKey key)
	{
	return new SchedulerLinkHolder (elemHandle, key);
	}


/// <summary>
/// Sets the active project and notifies the project change handlers before and after the change.
/// </summary>
/// <param name="spec">
/// The spec of the new active project tree, or null to clear it.
/// </param>
/// <returns>
/// 0 if successful. Otherwise, a status code.
/// </returns>
public virtual int SetActiveProject (ILinkTreeSpec spec)
	{
	// Only Project trees can become active. A null spec clears the active project.
	if ((null != spec) && (LinkTreeKey.Project != spec.GetTypeKey()))
		return STATUS_ERROR;

	ILinkTreeSpec oldProject = m_activeProject;
	// Clearing an already empty project sends no events.
	if ((null == oldProject) && (null == spec))
		return STATUS_SUCCESS;

	// Pre handlers still see the old project in m_activeProject. The check string is refreshed
	// before the Post event, so GetActiveProject called from a Post handler returns the new spec
	// instead of reading the preferences again.
	NotifyProjectHandlers (new ProjectChangeEvent (ProjectChangeType.PreActive, oldProject, spec));
	m_activeProject = spec;
	SetActiveProjectInitialized();
	NotifyProjectHandlers (new ProjectChangeEvent (ProjectChangeType.PostActive, oldProject, m_activeProject));
	return STATUS_SUCCESS;
	}


/// <summary>
/// Gets the current active project.
/// </summary>
/// <returns>
/// If the active project was computed successfully, a reference to its spec. Otherwise, null.
/// </returns>
public virtual ILinkTreeSpec GetActiveProject()
	{
	ProjectLocation loc = default(ProjectLocation);
	string projectName;
	string projectFile = null;
	projectName = null;

	if (!GetActiveProjectInitialized())
		{
		int sts = ReadActiveProjectUserPref (ref projectName, ref projectFile, ref loc);
		// If the preferences cannot be read, the lookup falls back to the library with no tree
		// name, which takes the first project tree found there.
		if (STATUS_SUCCESS != sts)
			{
			loc = ProjectLocation.Library;
			projectName = null;
			projectFile = null;
			}

		switch (loc)
			{
			case ProjectLocation.ActiveFile:
				{
				// If there is no master file, m_activeProject keeps its previous value, yet it is
				// still marked initialized below.
				DgnFile * mfile = NativeCode.mdlDgnFileObj_getMasterFile();
				if (null != mfile)
					{
					char * nm = NativeCode.dgnFileObj_wGetName (mfile);
					m_activeProject = FindProjectTree (projectName, new string (nm));
					}
				break;
				}
			case ProjectLocation.Library:
				m_activeProject = FindLibraryProjectTree (projectName);
				break;
			default:
				m_activeProject = FindProjectTree (projectName, projectFile);
				break;
			}
		// Marking initialized even when the lookup returns null stops repeated file searches until
		// the preferences change.
		SetActiveProjectInitialized();
		}

	return m_activeProject;
	}


/// <summary>
/// Gets the active project user preferences, including path to the active project link library file
/// and flag whether link tree is in active file or library.
/// </summary>
/// <param name="fileName">
/// Name of active project file
/// </param>
/// <param name="loc">
/// Is the active project in the active file or in a library?
/// </param>
/// <returns>
/// 0 if the user preferences have been read; otherwise, a status code.
/// </returns>
public virtual int ReadActiveProjectUserPref (ref string fileName, ref ProjectLocation loc)
	{
	string not_used = null;
	return ReadActiveProjectUserPref (ref not_used, ref fileName, ref loc);
	}

    /// <summary>
    /// Create a project LinkTreeSpec
    /// </summary>
    /// <param name="treeName">
    /// The name of the tree
    /// </param>
    /// <param name="fileName">
    /// The file that holds the tree
    /// </param>
    /// <returns>
    /// The new tree spec
    /// </returns>
    public virtual ILinkTreeSpec CreateProjectTreeSpec(string treeName, string fileName)
    {
    // ulong.MaxValue is passed as the final constructor value for every project spec built here. A
    // null tree name makes lookups match any tree.
    LinkTreeSpec spec = new LinkTreeSpec (LinkTreeKey.Project, fileName, null, ulong.MaxValue);
			spec.SetTreeName (treeName);
			return spec;
    }

/// <summary>
/// Reads the link tree of the active project.
/// </summary>
/// <param name="tree">
/// The tree (out)
/// </param>
/// <param name="create">
/// Not used; the tree is never created here
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
public virtual int ReadActiveProjectLinkTree (ref ILinkTree tree, bool create)
		{
		ILinkTreeSpec spec = GetActiveProject();
		if (null == spec)
			return STATUS_ERROR;
		tree = ReadLinkTree (spec, false);
		return (null != tree ? STATUS_SUCCESS : STATUS_ERROR);
		}


/// <summary>
/// Reads a node from the link tree of the active project.
/// </summary>
/// <param name="node">
/// The node (out)
/// </param>
/// <param name="hybridPath">
/// The identifier for the node of the tree to read
/// </param>
/// <returns>
/// Status. 0 if successful
/// </returns>
public virtual int ReadNodeFromActiveProjectTree (ref ILinkTreeNode node, string hybridPath)
		{
		ILinkTree lt = null;
		node = null;
		if (STATUS_SUCCESS != ReadActiveProjectLinkTree (ref lt, false))
			return STATUS_ERROR;
		ILinkTreeNode found = lt.FindNode (hybridPath, true);
		if (null == found)
			return STATUS_ERROR;
		node = found;
		return STATUS_SUCCESS;
		}


/// <summary>
/// Reads the link tree stored on an element.
/// </summary>
/// <param name="tree">
/// The resulting tree
/// </param>
/// <param name="elemRef">
/// The element that holds the tree
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
public virtual int ReadLinkTreeDirect (ref ILinkTree tree, IElementRef* elemRef)
	{
	LinkTreeBranch lt;

    LinkTreeKey key = default(LinkTreeKey);
	// Elements without a readable key default to Annotation.
	if (!NativeCode.GetLinkTreeKey (ref key, elemRef))
		 key = LinkTreeKey.Annotation;

	LinkHolder holder = new PersistentLinkHolder (elemRef, key);
	if (null == holder)
		return STATUS_ERROR;
	lt = holder.ExtractRoot();
	if (null != lt)
		{
		LinkTree lk = new LinkTree (lt, elemRef, key);
		if (LinkTreeKey.Project == key)
			{
			// A project tree's stored root name is turned into the tree name. The root name is
			// then blanked and its dirty flag cleared, so this rename does not count as an edit.
			string treeName = TreeNameFromStoredName (lt.GetName(), lk.GetOwningFile());
			lt.SetName ("");
			lt.ClearDirtyFlag();
			lk.SetProjectTreeSpecInternal (treeName, null, false);
			}
		tree = lk;
		}
	else
		tree = null;
	return (null != tree ? STATUS_SUCCESS : STATUS_ERROR);
	}


/// <summary>
/// Returns the project link tree by file and by tree name.
/// </summary>
/// <param name="tree">
/// The tree (out)
/// </param>
/// <param name="file">
/// The file where tree resides
/// </param>
/// <param name="name">
/// Named tree to read
/// </param>
/// <param name="create">
/// If true, create new tree if called tree does not exist
/// </param>
/// <returns>
/// Status. 0 if successful
/// </returns>
public virtual int ReadProjectTreeDirect (ref ILinkTree tree, DgnFile * file, string name, bool create)
	{
	LinkTreeBranch lt;
	LinkTree lk;
	LinkHolder holder;
	DgnCache * cache = NativeCode.dgnFileObj_getNonModelCache (file);

	lt = null;
	// FindHolder with a null name takes the first project tree in the file.
	holder = FindHolder (cache, name, LinkTreeKey.Project);
	if (null == holder)
		{
		if (create)
			lt = CreateLinkSet("LinkFolder") as LinkTreeBranch;
		}
	else
		{
		lt = holder.ExtractRoot();
		if (null != lt)
			{
			// The stored root name replaces the requested name before conversion, because the
			// lookup was case insensitive or may have matched any tree.
			name = lt.GetName();
			lt.SetName ("");
			lt.ClearDirtyFlag();
			}
		}

	if (null != lt)
		{
		lk = new LinkTree (lt, new string (NativeCode.dgnFileObj_wGetName (file)), LinkTreeKey.Project);
		name = TreeNameFromStoredName (name, lk.GetOwningFile());
		lk.SetProjectTreeSpecInternal (name, null, false);
		tree = lk;
		}
	else
		tree = null;
	return (null != tree ? STATUS_SUCCESS : STATUS_ERROR);
	}


/// <summary>
/// Gets the link tree There is exactly one Annotation link tree that may be had direct from an element.
/// </summary>
/// <param name="tree">
/// The resulting tree
/// </param>
/// <param name="elemHandle">
/// The element with its Data link
/// </param>
/// <param name="create">
/// If the data link doesn't exist, true means create from scratch; otherwise, return NULL.
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
public virtual int ReadAnnotationLinkTree (ref ILinkTree tree, ElemHandle * elemHandle, bool create)
	{
	LinkHolder holder = new SchedulerLinkHolder (elemHandle, LinkTreeKey.Annotation);
	if (null == holder)
		return STATUS_ERROR;
	ILinkTreeBranch lt = holder.ExtractRoot();
    if (null == lt)
        {
        if (create)
            lt = CreateLinkSet ("LinkFolder");
        }
	if (null != lt)
		tree = new LinkTree (lt, elemHandle, LinkTreeKey.Annotation);
	else
		tree = null;
	return (null != tree ? STATUS_SUCCESS : STATUS_ERROR);
	}

/// <summary>
/// Gets the link tree There is exactly one Annotation link tree that may be had direct from an element.
/// </summary>
/// <param name="tree">
/// The resulting tree
/// </param>
/// <param name="elemRefPtr">
/// The element with its Data link
/// </param>
/// <param name="create">
/// If the data link doesn't exist, true means create from scratch; otherwise, return NULL.
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
public virtual int ReadAnnotationLinkTree (ref ILinkTree tree, System.IntPtr elemRefPtr, bool create)
	{
    IElementRef* elemRef = (IElementRef*) elemRefPtr.ToPointer ();
    return ReadAnnotationLinkTree (ref tree, elemRef, create);
	}


/// <summary>
/// Writes an Annotation link tree directly to an Element. Note that Annotation link trees, unlike
/// other project trees, MUST be stored directly on the element for which they are annotations.
/// </summary>
/// <param name="tree">
/// The tree to write
/// </param>
/// <param name="elemRefPtr">
/// The element object
/// </param>
/// <param name="cachePtr">
/// The element's host (dgn) cache.
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
/// <remarks>
/// This function is intended for use ONLY in creating the elements corresponding to a hit
/// holder under control of a FILTERTYPE_Schedule_& filter. Do not call directly.
/// </remarks>
public virtual int WriteAnnotationLinkTreeDirect (ILinkTree tree, System.IntPtr elemRefPtr, System.IntPtr cachePtr)
	{
    IElementRef* elemRef = (IElementRef*)elemRefPtr.ToPointer();
    DgnCache * dgnc = (DgnCache *) cachePtr.ToPointer();
    return WriteAnnotationLinkTreeDirect (tree, elemRef, dgnc);
	}

/// <summary>
/// Writes an Annotation link tree directly to an Element. Note that Annotation link trees, unlike
/// other project trees, MUST be stored directly on the element for which they are annotations.
/// </summary>
/// <param name="tree">
/// The tree to write
/// </param>
/// <param name="elemRef">
/// The element object
/// </param>
/// <param name="dgnCache">
/// The element's host (dgn) cache.
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
/// <remarks>
/// This function is intended for use ONLY in creating the elements corresponding to a hit
/// holder under control of a FILTERTYPE_Schedule_& filter. Do not call directly.
/// </remarks>
public virtual int WriteAnnotationLinkTreeDirect (ILinkTree tree, IElementRef* elemRef, DgnCache * dgnCache)
	{
	TreeAccessContext ctxt = new TreeAccessContext();
	ctxt.readOnly = false;
	ctxt.elemRef = elemRef;
	return WriteLinkTreeInternal (tree, ref ctxt);
	}


/// <summary>
/// Writes a link tree through an xattribute replacer.
/// </summary>
/// <param name="tree">
/// The tree to write.
/// </param>
/// <param name="replacer">
/// The xattribute replacer that receives the new xattribute.
/// </param>
/// <returns>
/// Standard error code
/// </returns>
public virtual int ReplaceLinkTreeDirect (ILinkTree tree, IReplaceXAttribute * replacer)
	{
	TreeAccessContext ctxt = new TreeAccessContext();
	ctxt.readOnly = false;
	ctxt.xAttrReplacer = replacer;
	return WriteLinkTreeInternal (tree, ref ctxt);
	}


/// <summary>
/// Schedules the writing of a link tree directly on an editable element handle.
/// </summary>
/// <param name="tree">
/// The link tree to schedule.
/// </param>
/// <param name="elemHandle">
/// The element with its Data link.
/// </param>
/// <returns>
/// Status. 0 if successful.
/// </returns>
public virtual int ScheduleAnnotationLinkTreeDirect (ILinkTree tree, EditElemHandle * elemHandle)
	{
	TreeAccessContext ctxt = new TreeAccessContext();
	ctxt.readOnly = false;
	ctxt.elemHandle = elemHandle;
	return WriteLinkTreeInternal (tree, ref ctxt);
	}

/// <summary>
/// De-serializes a link tree.
/// </summary>
/// <param name="string">
/// The serialized tree.
/// </param>
/// <returns>
/// If successful, the link tree, which may be queried or cast to LinkTree.
/// If unsuccessful, null.
/// </returns>
public virtual ILinkTree Deserialize (string @string)
	{
	Serializer ser = new Serializer (@string);
	LinkTreeBranch root = ser.ExtractRoot();
	if (null == root)
		return null;
	// Attribute IDs from the serialized source are stripped, so writing the tree does not reuse
	// xattributes from another file.
	root.StripAttrIDs();
	LinkTree tree = new LinkTree (root, ser.GetTreeSpec().GetFilePath(), ser.GetTreeSpec().GetTypeKey());
	tree.SetProjectTreeSpecInternal (ser.GetTreeSpec().GetTreeName(), null, false);
	return tree;
	}


/// <summary>
/// Reads the link tree identified by a tree spec. This method opens the file
/// and reads the tree read-only.
/// </summary>
/// <param name="spec">The spec of the tree</param>
/// <param name="create">If true and the tree does not exist, create it</param>
/// <returns>If found, the tree. Otherwise, null.</returns>
public virtual ILinkTree ReadLinkTree (ILinkTreeSpec spec, bool create)
	{
	ILinkTree result = null;
	TreeAccessContext ctxt = new TreeAccessContext();

	bool wantReadOnly = true;
	// The file is opened read-only, so CompleteTreeAccess never saves it and never delivers
	// pending events here.
	if (0 != OpenFileForTreeAccess (ref ctxt, spec, wantReadOnly))
		return null;
	LinkTreeKey key = spec.GetTypeKey();
	result = null;
	if (LinkTreeKey.Project == key)
		ReadProjectTreeDirect (ref result, ctxt.dgnFile, spec.GetTreeName(), create);
	else if (LinkTreeKey.Annotation == key)
		ReadAnnotationLinkTree (ref result, ctxt.elemRef, create);

	CompleteTreeAccess (ref ctxt);
	return result;
	}


/// <summary>
/// Performs a search for all project link trees in a file. Only trees in the non-model section
/// of a file are searched, and they are returned as an array of specifications that may be had
/// for each tree.
/// </summary>
/// <param name="fileName">The name of the file to perform the search</param>
/// <returns>If successful, the list of all ILinkTreeSpecs in the supplied file. Otherwise, null.</returns>
public virtual ArrayList ListProjectTrees (System.String fileName)
	{
	int ret;
	ArrayList result;

	TreeAccessContext ctxt = new TreeAccessContext();
	ILinkTreeSpec spec = CreateProjectTreeSpec (null, fileName);
	bool wantReadOnly = true;
	if (0 != OpenFileForTreeAccess (ref ctxt, spec, wantReadOnly))
		return null;

	result = null;
	// The list stays null when the file holds no project tree with a spec. That null is returned
	// even on success.
	ret = GetProjectTreesFromFile (ref result, ctxt.dgnFile);

	CompleteTreeAccess (ref ctxt);
	return ((STATUS_SUCCESS == ret) ? result : null);
	}


/// <summary>
/// Performs a search for a tree of a given name.
/// </summary>
/// <param name="treeName">The name of the tree</param>
/// <param name="fileName">The name of the file</param>
/// <returns>If found, a reference to the tree spec. Otherwise, null.</returns>
public virtual ILinkTreeSpec FindProjectTree (string treeName, string fileName)
	{
	ILinkTreeSpec result;

	result = null;
	TreeAccessContext ctxt = new TreeAccessContext();
	ILinkTreeSpec spec = CreateProjectTreeSpec (treeName, fileName);
	bool wantReadOnly = true;
	if (0 != OpenFileForTreeAccess (ref ctxt, spec, wantReadOnly))
		return null;
	// This is the same search as FindHolder, except the spec is returned instead of the holder, so
	// it stays valid after the file is released.
	LinkHolderIterator iter = new LinkHolderIterator (ctxt.dgnCache, LinkTreeKey.Project);
	ILinkTreeSpec spec1;
	result = null;
	for (LinkHolder holder = iter.GetNext(); null != holder; holder = iter.GetNext())
		{
		spec1 = holder.GetTreeSpec();
		if (null == spec1)
			continue;
		if ((null != treeName) && (0 != string.Compare (treeName, spec1.GetTreeName(), true)))
			continue;
		result = spec1;
		break;
		}
	if (null != iter)
		iter.Dispose();

	CompleteTreeAccess (ref ctxt);
	return result;
	}

	/// <summary>
	/// Builds am editable bookmark link tree from a live dgn cache, with branches
	/// for saved views, drawings, and attachment.
	/// </summary>
	/// <param name="tree">
	/// The tree
	/// </param>
	/// <param name="cache">
	/// The cache
	/// </param>
	/// <returns>
	/// Status. 0 if successful.
	/// </returns>
    public virtual int BuildBookmarkLinkTree (ref ILinkTree tree, DgnCache * cache)
        {
        // A null cache counts as success and leaves tree unchanged.
        if (null == cache)
            return STATUS_SUCCESS;
        // tree is assigned before the branches are built, so an early STATUS_ERROR still hands
        // back the partly built tree.
        LinkTree newTree = new LinkTree (cache);
        tree = newTree;
        ILinkTreeBranch parent = ((ILinkTree) newTree).GetRoot();

        // Create saved views branch
        ILinkTreeBranch svbranch = CreateLinkSet ("LinkFolder");
        if (null == svbranch)
            return STATUS_ERROR;
        svbranch.SetName (DesignLinks.GetLocalizedString ("SavedViewsBranch"));
        FillSavedViewsUnderBranch (svbranch, cache);
        // Empty branches are left out, so the bookmark tree holds only the categories that have
        // entries.
        if (0 < svbranch.GetChildCount())
            parent.AddChild (svbranch, -1);

		// Create attachments branch
		ILinkTreeBranch atbranch = CreateLinkSet ("LinkFolder");
		if (null == atbranch)
			return STATUS_ERROR;
		atbranch.SetName (DesignLinks.GetLocalizedString ("AttachmentsBranch"));
		FillAttachmentsUnderBranch (atbranch, cache);
		if (0 < atbranch.GetChildCount())
			parent.AddChild (atbranch, -1);

		// Create drawing branch
		ILinkTreeBranch dzbranch = CreateLinkSet ("LinkFolder");
		if (null == dzbranch)
			return STATUS_ERROR;
		dzbranch.SetName (DesignLinks.GetLocalizedString ("DrawingsBranch"));
		FillDrawingTitlesUnderBranch (dzbranch, cache, true);
		if (0 < dzbranch.GetChildCount())
			parent.AddChild (dzbranch, -1);

		return (null != tree ? STATUS_SUCCESS : STATUS_ERROR);
        }


	/// <summary>
	/// Write a link tree to its file. The link tree must have been read from DesignLinks
	/// or LinkManager in order to identify its location.
	/// </summary>
	/// <param name="tree">
	/// The tree to write
	/// </param>
	/// <returns>
	/// 0 if successful.
	/// A status code if unsuccessful.
	/// </returns>
	/// <remarks>
	/// You may not call this method directly. Instead, after modifying an ILinkTree,
	/// call its Save method, like so: tree.Save();
	/// </remarks>
	public virtual int WriteLinkTree (ILinkTree tree)
		{
		int status;
		TreeAccessContext ctxt = new TreeAccessContext();
		status = OpenFileForTreeAccess (ref ctxt, tree.GetTreeSpec(), false /* write */);
		if (0 != status)
			return status;

		status = WriteLinkTreeInternal (tree, ref ctxt);

		// Completion runs whether or not the write succeeded, so the file is always released and
		// any library read-only flag is restored. Its own status is returned when the write
		// itself succeeded.
		int completeStatus = CompleteTreeAccess (ref ctxt);	// even if failure occurs.
		if (STATUS_SUCCESS == status)
			status = completeStatus;

		return status;
		}


/// <summary>
/// Finds a project tree by name in a DgnFile.
/// </summary>
/// <param name="treeName">
/// The name of the tree to find. Tree names are case insensitive for this purpose.
/// </param>
/// <param name="DgnFile">
/// The file to search.
/// </param>
/// <returns>
/// If successful, the ILinkTreeSpec of the tree. If unsuccessful, null.
/// </returns>
/// <remarks>
/// This function is provided to accommodate the situation, perhaps in a callback, where
/// the caller must handle opening and caching of the file himself.
/// </remarks>
public virtual ILinkTreeSpec FindProjectTreeDirect (string treeName, DgnFile * DgnFile)
	{
	ILinkTreeSpec result;

	result = null;
	LinkHolderIterator iter = new LinkHolderIterator (NativeCode.dgnFileObj_getNonModelCache (DgnFile), LinkTreeKey.Project);
	ILinkTreeSpec spec1;
	result = null;
	for (LinkHolder holder = iter.GetNext(); null != holder; holder = iter.GetNext())
		{
		spec1 = holder.GetTreeSpec();
		if (null == spec1)
			continue;
		// Unlike FindProjectTree, a null treeName here only matches a tree whose name is also
		// null.
		if (0 != string.Compare (treeName, spec1.GetTreeName(), true))
			continue;
		result = spec1;
		break;
		}
	if (null != iter)
		iter.Dispose();
	return result;
	}


/// <summary>
/// Performs a search for all project link trees in a file. Only trees in the non-model section
/// of a file are searched, and they are returned as an array of specifications that may be had
/// for each tree.
/// </summary>
/// <param name="file">The file to perform the search</param>
/// <returns>If successful, the list of trees in the supplied file. Otherwise, null.</returns>
/// <remarks>
/// This function is provided to accommodate the situation, perhaps in a callback, where
/// the caller must handle opening and caching of the file himself.
/// </remarks>
public virtual ArrayList ListProjectTreesDirect (DgnFile * file)
	{
	ArrayList result = null;
	int ret = GetProjectTreesFromFile (ref result, file);
	return ((STATUS_SUCCESS == ret) ? result : null);
	}



/// <summary>
/// Adds an INodeChangeHandler to the active list of node change handlers. Handlers are
/// called in the reverse of the order in which they are added (last added=first called.)
/// </summary>
/// <param name="handler">
/// The handler to add
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int AddNodeChangeHandler (INodeChangeHandler handler)
	{
	if (null == handler)
		return STATUS_ERROR;
	if (null == m_nodeChangeHandlerArray)
		m_nodeChangeHandlerArray = new List<INodeChangeHandler>();
	// Inserting at index 0 makes dispatch run last-added first, because every notify loop walks
	// the list from index 0 upward.
	m_nodeChangeHandlerArray.Insert(0, handler);
	return STATUS_SUCCESS;
	}


/// <summary>
/// Removes an INodeChangeHandler from the active list of node change handlers.
/// </summary>
/// <param name="handler">
/// The handler to remove
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int RemoveNodeChangeHandler (INodeChangeHandler handler)
	{
	if ((null != handler) && (null != m_nodeChangeHandlerArray))
		{
		int i = m_nodeChangeHandlerArray.IndexOf (handler);
		if (0 > i)
			return STATUS_ERROR;
		m_nodeChangeHandlerArray.RemoveAt (i);
		// An empty list is set back to null, which the notify and xattribute hooks read as having
		// no listeners. With no node handlers, no pending events are recorded at all.
		if (0 >= m_nodeChangeHandlerArray.Count)
			m_nodeChangeHandlerArray = null;
		return STATUS_SUCCESS;
		}
	return STATUS_ERROR;
	}


/// <summary>
/// Adds an ITreeChangeHandler to the active list of tree change handlers.
/// </summary>
/// <param name="handler">
/// The handler to add
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int AddTreeChangeHandler (ITreeChangeHandler handler)
	{
	if (null == handler)
		return STATUS_ERROR;
	if (null == m_treeChangeHandlerArray)
		m_treeChangeHandlerArray = new List<ITreeChangeHandler>();
	m_treeChangeHandlerArray.Insert(0, handler);
	return STATUS_SUCCESS;
	}


/// <summary>
/// Removes an ITreeChangeHandler from the active list of tree change handlers.
/// </summary>
/// <param name="handler">
/// The handler to remove
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int RemoveTreeChangeHandler (ITreeChangeHandler handler)
	{
	if ((null != handler) && (null != m_treeChangeHandlerArray))
		{
		int i = m_treeChangeHandlerArray.IndexOf (handler);
		if (0 > i)
			return STATUS_ERROR;
		m_treeChangeHandlerArray.RemoveAt (i);
		if (0 >= m_treeChangeHandlerArray.Count)
			m_treeChangeHandlerArray = null;
		return STATUS_SUCCESS;
		}
	return STATUS_ERROR;
	}


/// <summary>
/// Adds an IProjectChangeHandler to the active list of project change handlers.
/// </summary>
/// <param name="handler">
/// The handler to add
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int AddProjectChangeHandler (IProjectChangeHandler handler)
	{
	if (null == handler)
		return STATUS_ERROR;
	if (null == m_projectChangeHandlerArray)
		m_projectChangeHandlerArray = new List<IProjectChangeHandler>();
	m_projectChangeHandlerArray.Insert(0, handler);
	return STATUS_SUCCESS;
	}


/// <summary>
/// Removes an IProjectChangeHandler from the active list of project change handlers.
/// </summary>
/// <param name="handler">
/// The handler to remove
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int RemoveProjectChangeHandler (IProjectChangeHandler handler)
	{
	if ((null != handler) && (null != m_projectChangeHandlerArray))
		{
		int i = m_projectChangeHandlerArray.IndexOf (handler);
		if (0 > i)
			return STATUS_ERROR;
		m_projectChangeHandlerArray.RemoveAt (i);
		if (0 >= m_projectChangeHandlerArray.Count)
			m_projectChangeHandlerArray = null;
		return STATUS_SUCCESS;
		}
	return STATUS_ERROR;
	}


/// <summary>
/// Adds an ILinkFollowHandler to the active list of link follow handlers.
/// </summary>
/// <param name="handler">
/// The handler to add
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int AddLinkFollowHandler (ILinkFollowHandler handler)
	{
	if (null == handler)
		return STATUS_ERROR;
	if (null == m_linkFollowHandlerArray)
		m_linkFollowHandlerArray = new List<ILinkFollowHandler>();
	m_linkFollowHandlerArray.Insert (0, handler);
	return STATUS_SUCCESS;
	}


/// <summary>
/// Removes an ILinkFollowHandler from the active list of link follow handlers.
/// </summary>
/// <param name="handler">
/// The handler to remove
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
public virtual int RemoveLinkFollowHandler (ILinkFollowHandler handler)
	{
	if ((null != handler) && (null != m_linkFollowHandlerArray))
		{
		int i = m_linkFollowHandlerArray.IndexOf (handler);
		if (0 > i)
			return STATUS_ERROR;
		m_linkFollowHandlerArray.RemoveAt (i);
		if (0 >= m_linkFollowHandlerArray.Count)
			m_linkFollowHandlerArray = null;
		return STATUS_SUCCESS;
		}
	return STATUS_ERROR;
	}


/// <summary>
/// Registers an IDocumentCreator to be the only active IDocumentCreator.
/// </summary>
/// <param name="creator">
/// The handler to install
/// </param>
/// <returns>
/// 0 if successful.
/// If not successful, returns a status code.
/// </returns>
/// <remarks>
/// Only one handler may exist at any given time. The handler should call
/// DeregisterDocumentCreator when unloading itself.
/// </remarks>
public virtual int RegisterDocumentCreator (IDocumentCreator creator)
	{
	if (null == creator)
		return STATUS_ERROR;
	// Only one creator may be registered. A second registration fails until the first is
	// deregistered.
	if (null != m_documentCreator)
		return STATUS_ERROR; // document creator already registered.
	m_documentCreator = creator;
	return STATUS_SUCCESS;
	}


/// <summary>
/// Deregisters the active IDocumentCreator, if one is registered.
/// </summary>
/// <returns>
/// 0 if successful. Otherwise, an error status.
/// </returns>
public virtual int DeregisterDocumentCreator ()
	{
	if (null == m_documentCreator)
		return STATUS_ERROR;
	m_documentCreator = null;
	return STATUS_SUCCESS;
	}


/// <summary>
/// Finds a user data handler that can handle an AppID and SubID.
/// </summary>
/// <param name="appID">
/// The application ID.
/// </param>
/// <param name="subID">
/// The subidentifier.
/// </param>
/// <returns>
/// If found, the user data handler that can handle the AppID and SubID. Otherwise, null.
/// </returns>
public IUserDataHandler GetUserDataHandler (uint appID, uint subID)
	{
	if (null == m_userDataHandlerArray)
		return null;
	int cnt = m_userDataHandlerArray.Count;
	int i;
	for (i = 0; i < cnt; i++)
		{
		IUserDataHandler handler = m_userDataHandlerArray[i];
		if ((null != handler) && (handler.CanHandle (appID, subID)))
			break;
		}
	// The first handler that can handle the IDs wins. Handlers added later are checked first.
	return (i < cnt) ? (m_userDataHandlerArray[i]) : null;
	}


/// <summary>
/// Adds an IUserDataHandler to the list of active user data handlers.
/// </summary>
/// <param name="handler">
/// The handler to add.
/// </param>
/// <returns>
/// 0 if successful. Otherwise, a status code.
/// </returns>
public virtual int AddUserDataHandler (IUserDataHandler handler)
	{
	if (null == handler)
		return STATUS_ERROR;
	if (null == m_userDataHandlerArray)
		m_userDataHandlerArray = new List<IUserDataHandler>();
	m_userDataHandlerArray.Insert(0, handler);
	return STATUS_SUCCESS;
	}


/// <summary>
/// Removes an IUserDataHandler from the list of active user data handlers.
/// </summary>
/// <param name="handler">
/// The handler to remove.
/// </param>
/// <returns>
/// If successful, 0. Otherwise, a status code.
/// </returns>
public virtual int RemoveUserDataHandler (IUserDataHandler handler)
	{
	if ((null != handler) && (null != m_userDataHandlerArray))
		{
		int i = m_userDataHandlerArray.IndexOf (handler);
		if (0 > i)
			return STATUS_ERROR;
		m_userDataHandlerArray.RemoveAt (i);
		return STATUS_SUCCESS;
		}
	return STATUS_ERROR;
	}


/// <summary>
/// Finds a link type handler by key if it has been registered
/// </summary>
/// <param name="key">
/// The key to find.
/// </param>
/// <returns>
/// If found, returns the link handler identified by 'key'. Otherwise null.
/// </returns>
public ILinkHandler GetLinkHandler (string key)
	{
	if (null == m_linkHandlerArray)
		return null;
	int cnt = m_linkHandlerArray.Count;
	int i;
	for (i = 0; i < cnt; i++)
		{
		ILinkHandler handler = m_linkHandlerArray[i];
		if ((null != handler) && (handler.CanHandleKey (key)))
			break;
		}
	// The first handler that accepts the key wins. The latest registration is checked first, so it
	// takes over earlier handlers for the same key.
	return (i < cnt) ? (m_linkHandlerArray[i]) : null;
	}


/// <summary>
/// Creates a new tree leaf holding a new link of the type identified by a key
/// </summary>
/// <param name="key">
/// The handler key. If no handler can handle this key null is returned.
/// </param>
/// <returns>
/// If successful, the new tree leaf. Otherwise, null.
/// </returns>
public virtual ILinkTreeLeaf CreateLink (string key)
	{
	ILinkHandler handler = GetLinkHandler (key);
	if (null != handler)
		return CreateLink (handler);
	return null;
	}


/// <summary>
/// Creates a new link whose handler and type corresponds to a handler class.
/// </summary>
/// <param name="handler">
/// The handler
/// </param>
/// <returns>
/// If successful, the new tree leaf. Otherwise, null.
/// </returns>
public ILinkTreeLeaf CreateLink (ILinkHandler handler)
	{
	LinkTreeLeaf result = new LinkTreeLeaf (handler);
	if (null == result)
		return null;

	// The leaf is returned even when the handler creates no link, in which case it holds a null
	// link.
	result.SetLink (CreateLinkWithLeaf (handler, result));
	return result;
	}


/// <summary>
/// Creates a new link whose handler and type corresponds to a key string, for an existing leaf.
/// </summary>
/// <param name="key">
/// The key. If no handler can handle this type key null is returned.
/// </param>
/// <param name="childLeaf">
/// The leaf that will hold the link.
/// </param>
/// <returns>
/// If successful, the ILink. Otherwise, null.
/// </returns>
public virtual ILink CreateEncapsulatedLink (string key, ILinkTreeLeaf childLeaf)
	{
	ILinkHandler handler = GetLinkHandler (key);
	if (null != handler)
		return CreateLinkWithLeaf (handler, childLeaf);
	return null;
	}

/// <summary>
/// Builds a suggested name for a new link based on its context.
/// </summary>
/// <param name="link">
/// The link whose suggested name must be computed
/// </param>
/// <param name="contextParent">
/// The closest parent of the link in the tree structure to be
/// referenced for the suggested name
/// </param>
/// <param name="fullContext">
/// Specifies whether to use the entire tree path or just a single node
/// </param>
/// <returns>
/// If successful, a suggested name for the link, potentially empty.
/// If null, indicates an error occurred.
/// </returns>
public virtual string BuildSuggestedName (ILink link, ILinkTreeBranch contextParent, bool fullContext)
	{
	return NativeCode.BuildSuggestedLinkName (link, contextParent, fullContext);
	}

/// <summary>
/// Adds a link type handler. Handlers are added to an ordered list and
/// called last added-first called.
/// </summary>
/// <param name="handler">
/// Link handler to register
/// </param>
/// <returns>
/// 0 on success.
/// Otherwise, a status code.
/// </returns>
public virtual int AddLinkHandler (ILinkHandler handler)
	{
	if (null == handler)
		return STATUS_ERROR;
	if (null == m_linkHandlerArray)
		m_linkHandlerArray = new List<ILinkHandler>();
	m_linkHandlerArray.Insert (0, handler);
	return STATUS_SUCCESS;
	}


/// <summary>
/// Deletes a link type handler
/// </summary>
/// <param name="handler">
/// Link handler to be removed.
/// </param>
/// <returns>
/// 0 if successful, otherwise a status code.
/// </returns>
public virtual int RemoveLinkHandler (ILinkHandler handler)
	{
	if ((null != handler) && (null != m_linkHandlerArray))
		{
		int i = m_linkHandlerArray.IndexOf (handler);
		if (0 > i)
			return STATUS_ERROR;
		m_linkHandlerArray.RemoveAt (i);
		return STATUS_SUCCESS;
		}
	return STATUS_ERROR;
	}

/// <summary>
/// Finds a link set type handler by key if it has been registered
/// </summary>
/// <param name="key">
/// The key to find.
/// </param>
/// <returns>
/// If found, returns the link set handler identified by 'key'. Otherwise null.
/// </returns>
/// <remarks>
/// Because LinkSets are branches, which may contain LinkTreeLeaf objects, some of whose
/// links implement ISet, you can think of link set handlers as handlers for
/// ILinkTreeBranch objects whose links implement ISet.
/// </remarks>
public ILinkSetHandler GetLinkSetHandler (string key)
	{
	if (null == m_linkSetHandlerArray)
		return null;
	int cnt = m_linkSetHandlerArray.Count;
	int i;
	for (i = 0; i < cnt; i++)
		{
		ILinkSetHandler handler = m_linkSetHandlerArray[i];
		if ((null != handler) && (handler.CanHandleKey (key)))
			break;
		}
	return (i < cnt) ? (m_linkSetHandlerArray[i]) : null;
	}


/// <summary>
/// Creates a new link set from a handler
/// </summary>
/// <param name="key">
/// The link set type key corresponding to a handler. If no handler handles this key,
/// null is returned.
/// </param>
/// <returns>
/// If successful, the new branch. Otherwise, null.
/// </returns>
public virtual ILinkTreeBranch CreateLinkSet (string key)
	{
	ILinkSetHandler handler = GetLinkSetHandler (key);
	if (null != handler)
		return CreateLinkSet (handler);
	return null;
	}


/// <summary>
/// Creates a new link set whose handler corresponds to a handler class.
/// </summary>
/// <param name="handler">
/// A link set handler. If the handler does not create a link set, null is returned.
/// </param>
/// <returns>
/// If successful, the new branch. Otherwise, null.
/// </returns>
public ILinkTreeBranch CreateLinkSet (ILinkSetHandler handler)
	{
	LinkTreeBranch branch = new LinkTreeBranch (handler);
	ILinkSet result = handler.CreateLinkSet (branch);
	// If the handler declines, the branch is dropped and null is returned. Callers that pass
	// "LinkFolder" need a folder handler to be registered.
	if (null == result)
		return null;
	branch.SetLinkSet (result);
	return branch;
	}

/// <summary>
/// Adds a link set type handler. Handlers are added to an ordered list and
/// called last added-first called.
/// </summary>
/// <param name="handler">
/// Link set handler to register
/// </param>
/// <returns>
/// 0 on success.
/// Otherwise, a status code.
/// </returns>
public virtual int AddLinkSetHandler (ILinkSetHandler handler)
	{
	if (null == handler)
		return STATUS_ERROR;
	if (null == m_linkSetHandlerArray)
		m_linkSetHandlerArray = new List<ILinkSetHandler>();
	m_linkSetHandlerArray.Insert (0, handler);
	return STATUS_SUCCESS;
	}


/// <summary>
/// Deletes a link set type handler.
/// </summary>
/// <param name="handler">
/// Link set handler to be removed.
/// </param>
/// <returns>
/// 0 if successful, otherwise a status code.
/// </returns>
public virtual int RemoveLinkSetHandler (ILinkSetHandler handler)
	{
	if ((null != handler) && (null != m_linkSetHandlerArray))
		{
		int i = m_linkSetHandlerArray.IndexOf (handler);
		if (0 > i)
			return STATUS_ERROR;
		m_linkSetHandlerArray.RemoveAt (i);
		return STATUS_SUCCESS;
		}
	return STATUS_ERROR;
	}


/// <summary>
/// Creates a new empty, sparse array for LinkTreeNodes.
/// </summary>
/// <returns>
/// If successful, a properly initialized, empty LinkTreeNodeArray. Otherwise, null.
/// </returns>
public virtual ILinkTreeNodeArray CreateLinkNodeArray()
	{
	return new LinkNodeArray();
	}


/// <summary>
/// Creates a new StringUserData data item.
/// </summary>
/// <param name="subID">
/// The sub identifier for the string user data.
/// </param>
/// <param name="text">
/// The string.
/// </param>
/// <returns>
/// If successful, the IStringUserData. Otherwise, null.
/// </returns>
public virtual IStringUserData CreateStringUserData (uint subID, string text)
	{
	return new StringUserData (subID, text);
	}


/// <summary>
/// Calls ITreeChangeHandlers.
/// Each TreeChangeHandler is called with the same event, in list order.
/// </summary>
/// <param name="evt">
/// The tree change event that was generated.
/// </param>
/// <returns>
/// void
/// </returns>
public void NotifyTreeChangeHandlers (ITreeChangeEvent evt)
	{
	if (null != m_treeChangeHandlerArray)
		{
		int cnt = m_treeChangeHandlerArray.Count;
		for (int i = 0; i < cnt; i++)
			m_treeChangeHandlerArray[i].OnTreeChange (evt);
		}
	}


/// <summary>
/// Calls IProjectChangeHandlers.
/// Each ProjectChangeHandler is called with the same event, in list order.
/// </summary>
/// <param name="evt">
/// The project change event that was generated.
/// </param>
/// <returns>
/// void
/// </returns>
public void NotifyProjectHandlers (IProjectChangeEvent evt)
	{
	if (null != m_projectChangeHandlerArray)
		{
		int cnt = m_projectChangeHandlerArray.Count;
		for (int i = 0; i < cnt; i++)
			m_projectChangeHandlerArray[i].OnProjectChange (evt);
		}
	}


/// <summary>
/// Calls INodeChangeHandlers with the pending events of each tree.
/// Each NodeChangeHandler is called with the same events, in list order.
/// </summary>
/// <returns>
/// void
/// </returns>
public void NotifyNodeChangeHandlers()
	{
	NodeChangeEventCaller caller = m_pendingEventCaller;
	if (null == caller)
		return;
	// With no node handlers, the events are dropped, so handlers added later never see them.
	if (null == m_nodeChangeHandlerArray)	// No one to notify.
		{
		ClearPendingEvents();
		return;
		}

	// The pending events are copied and the caller cleared before any handler runs. A handler that
	// writes a tree then starts a fresh caller instead of changing the dictionary this loop is
	// reading.
	Dictionary<ILinkTreeSpec, NodeChangeEventEntry> pendingEvents = new Dictionary<ILinkTreeSpec, NodeChangeEventEntry> (caller.GetPendingEvents());
	// The action type is read before ClearPendingEvents, which disposes the caller and nulls the
	// field.
	ActionType actionType = m_pendingEventCaller.GetActionType();
	ClearPendingEvents();

	foreach (KeyValuePair<ILinkTreeSpec, NodeChangeEventEntry> entry in pendingEvents)
		{
		ILinkTreeSpec spec = entry.Key;
		NodeChangeEventEntry eventEntry = entry.Value;
		NodeChangeEventArray evts = eventEntry.m_eventArray;
		if ((null == evts) || evts.IsEmpty())
			continue;
		ILinkTree preChangeTree = eventEntry.m_preChangeTree;

		// Call node event handlers
		int cnt = m_nodeChangeHandlerArray.Count;
		for (int j = 0; j < cnt; j++)
			m_nodeChangeHandlerArray[j].OnNodeChange (spec, preChangeTree, actionType, evts);

		// Call tree ChangeType handlers
		ChangeType treeChgType = eventEntry.m_treeChangeType;
		// Only entries whose tree change type was recorded as something other than Invalid raise a
		// PostChange tree event. This comes after all node handlers have been called for that
		// tree.
		if (ChangeType.Invalid != treeChgType)
			Get().NotifyTreeChangeHandlers (new TreeChangeEvent (treeChgType, spec, actionType, ActionProgress.PostChange));
		}
	}


/// <summary>
/// Clears all pending events in the LinkManager's notification handler.
/// </summary>
/// <returns>
/// void
/// </returns>
public void ClearPendingEvents()
	{
	NodeChangeEventCaller caller = m_pendingEventCaller;
	if (null != caller)
		{
		caller.Dispose();
		m_pendingEventCaller = null;
		}

	}


/// <summary>
/// Handles the AFTER event of an XAttribute event.
/// </summary>
/// <param name="action">
/// The kind of action that caused the change
/// </param>
/// <param name="change">
/// Whether the xattribute is being added, deleted or modified
/// </param>
/// <param name="xAttribute">
/// The xattribute handle of the object whose tree changed...
/// </param>
/// <returns>
/// void
/// </returns>
public virtual void OnPostXAttrChange (ActionType action, ChangeType change, XAttributeHandle * xAttribute)
	{
	// Events are recorded only while a caller exists. OnPreXAttrChange creates one, so a post
	// change with no matching pre change is ignored.
	if ((null != m_nodeChangeHandlerArray) && (null != m_pendingEventCaller))
		{
		ILinkTreeSpec treespec = null;
		NodeChangeEvent evt = NodeChangeEvent.CreateFromXAttr (ref treespec, change, xAttribute);
		if (null != treespec)
			{
			// Record the added tree when its root xattribute is added.
			if ((LinkTreeKey.Project == treespec.GetTypeKey()) && (1 == NativeCode.GetXAttributeId (xAttribute))
				&& (ChangeType.Add == change))
				m_pendingEventCaller.AddPreChangeTree (action, ChangeType.Add, treespec, null, true);
			m_pendingEventCaller.AddPendingEvent (action, treespec, evt);
			}
		}
	}


/// <summary>
/// Makes sure PreChangeTrees have been recorded.
/// </summary>
/// <param name="action">
/// The kind of action that causes the change
/// </param>
/// <param name="change">
/// Whether the xattribute is being added, deleted or modified
/// </param>
/// <param name="elemRef">
/// The element that represents the tree.
/// </param>
/// <param name="xAttrID">
/// The ID of the XAttr that has changed.
/// </param>
/// <returns>
/// void
/// </returns>
public virtual void OnPreXAttrChange (ActionType action, ChangeType change, IElementRef * elemRef, uint xAttrID)
	{
	if (null != m_nodeChangeHandlerArray)
		{
		// The first pre change after the last delivery creates the caller, and it keeps that first
		// action type. Later changes add to the same caller until NotifyNodeChangeHandlers or
		// ClearPendingEvents runs.
		if (null == m_pendingEventCaller)
			m_pendingEventCaller = new NodeChangeEventCaller (action);

		LinkTreeKey treetype = default(LinkTreeKey);
		// If the element carries no readable tree key, it is treated as an Annotation tree, the
		// same fallback used by ReadLinkTreeDirect.
		if (!NativeCode.GetLinkTreeKey (ref treetype, elemRef))
			treetype = LinkTreeKey.Annotation;

		ILinkTreeSpec spec = new PersistentLinkHolder (elemRef, treetype).GetTreeSpec();
		// An xAttrID of 1 is the root xattribute, and only that ID is flagged as a root change.
		bool isRootId = (1 == xAttrID) ? true : false;
        if (spec != null)
    		m_pendingEventCaller.AddPreChangeTree (action, change, spec, elemRef, isRootId);
		}
	}

/// <summary>
/// Follows a link that's identified by a string which specifies the data file, tree, and pathway.
/// </summary>
/// <param name="linkSpecStr">
/// The string "file;tree;path" that identifies the link to follow.
/// </param>
/// <param name="showErrorMessage">
/// If true, the function displays a notification upon failure.
/// </param>
/// <returns>
/// If the link is successfully identified and followed successfully, 0 is returned.
/// If the link cannot be found, or some inconsistency or other errors occur in the link's handling,
/// the status returned will never be "success."
/// </returns>
public virtual int FollowLinkBySpec (string linkSpecStr, bool showErrorMessage)
	{
	// The spec must split into exactly three parts, file;tree;path, so a semicolon inside any part
	// makes it fail.
	string[] s = linkSpecStr.Split (";".ToCharArray());
	if (3 != s.Length)
		return STATUS_ERROR;

	string dataFile = s[0].Trim();
    string dataTree = s[1].Trim();
	string pathWay = s[2].Trim();

	ILinkTreeSpec spec = CreateProjectTreeSpec (dataTree, dataFile);
	// Following a link by spec changes the active project as a side effect, and the project change
	// handlers are notified. The project stays changed even if the follow fails.
	SetActiveProject (spec);

    ILinkTreeNode node = null;
    if (STATUS_SUCCESS != ReadNodeFromActiveProjectTree (ref node, pathWay))
        return STATUS_ERROR;

    // Only leaves can be followed. A path that resolves to a branch fails.
    ILinkTreeLeaf leaf = node as ILinkTreeLeaf;
    if (null != leaf)
		{
		ILink link = leaf.GetLink();
		if (null != link)
			return FollowLink (link, showErrorMessage);
		}
	return STATUS_ERROR;
	}


/// <summary>
/// Gets the target document of a link that refers to a file.
/// </summary>
/// <param name="link">
/// The link being followed.
/// </param>
/// <param name="openMode">
/// The read vs. edit option.
/// </param>
/// <returns>
/// If a document was obtained based on the supplied target, returns
/// a reference to the MSDocument. Otherwise, null. This does NOT tell whether
/// the document's file actually exists.
/// </returns>
/// <remarks>
/// It calls IFileDescriptor.CreateMonikerObject() to produce a moniker that is
/// passed to the MSDocumentManager object.
/// </remarks>
public virtual MSDocument TargetDocumentFromLink (ILink link, MSDocumentOpenMode openMode)
	{
    IFileDescriptor desc = link as IFileDescriptor;
    if (null == desc)
        return null;

	MSDocumentManager manager = MSDocumentManager.GetInstance();
	MSDocumentMoniker moniker = desc.CreateMonikerObject();
	// The moniker is disposed once the document is obtained, and the document does not depend on
	// it. A null moniker is passed on as it is.
	MSDocument result = manager.DocumentFromMoniker (moniker, -278, openMode);
	if (null != moniker)
		moniker.Dispose();

	return result;
	}


/// <summary>
/// Gets a property string for a tree.
/// </summary>
/// <param name="tree">
/// The tree
/// </param>
/// <param name="propertyID">
/// The property to get
/// </param>
/// <returns>
/// The property value, as a string.
/// </returns>
public virtual string GetTreePropertyString (ILinkTree tree, TreePropertyID propertyID)
	{
	// propertyID is not used. Every tree property reads the same uint.MaxValue slot.
	return NativeCode.GetNodePropertyString (tree.GetRoot(), uint.MaxValue);
	}


/// <summary>
/// Sets a property string for a tree.
/// </summary>
/// <param name="tree">
/// The tree
/// </param>
/// <param name="propertyID">
/// The property to set
/// </param>
/// <param name="value">
/// The property value, as a string.
/// </param>
/// <returns>
/// void
/// </returns>
public virtual void SetTreePropertyString (ILinkTree tree, TreePropertyID propertyID, string value)
	{
	NativeCode.SetNodePropertyString (tree.GetRoot(), uint.MaxValue, value, this);
	}


/// <summary>
/// Gets a property string for a leaf.
/// </summary>
/// <param name="leaf">
/// The leaf
/// </param>
/// <param name="propertyID">
/// The property to get
/// </param>
/// <returns>
/// The property value, as a string.
/// </returns>
public virtual string GetLeafPropertyString (ILinkTreeLeaf leaf, LeafPropertyID propertyID)
	{
    // Only SynchProblems maps to its own ID. Every other leaf property shares uint.MaxValue.
    uint id = (propertyID == LeafPropertyID.SynchProblems) ? APPID_SYNC_PROBLEM : uint.MaxValue;
    return NativeCode.GetNodePropertyString (leaf, id);
	}


/// <summary>
/// Sets a property string for a leaf.
/// </summary>
/// <param name="leaf">
/// The leaf
/// </param>
/// <param name="propertyID">
/// The property to set
/// </param>
/// <param name="value">
/// The property value, as a string.
/// </param>
/// <returns>
/// void
/// </returns>
public virtual void SetLeafPropertyString (ILinkTreeLeaf leaf, LeafPropertyID propertyID, string value)
	{
    uint id = (propertyID == LeafPropertyID.SynchProblems) ? APPID_SYNC_PROBLEM : uint.MaxValue;
	NativeCode.SetNodePropertyString (leaf, id, value, this);
	}

    /// <summary>
    /// Only region filter types for view, reference, fence and drawing links can occur inside a
    /// model. The comparison is exact and case sensitive.
    /// </summary>
    public virtual bool CanModelContainLinkType(LinkTypeFilter linkTypeFilter)
    {
        System.String linkType = linkTypeFilter.GetTypeKey();
        return ((linkType.Equals(DesignLinks.LINK_FILTERTYPE_Region_View) ||
                 linkType.Equals(DesignLinks.LINK_FILTERTYPE_Region_Reference) ||
                 linkType.Equals(DesignLinks.LINK_FILTERTYPE_Region_Fence) ||
                 linkType.Equals(DesignLinks.LINK_FILTERTYPE_Region_Drawing)) ? true : false);
    }

	/// <summary>
	/// Retrieves an icon handle for a link
	/// </summary>
	/// <param name="icon">
	/// Output handle for the icon.
	/// </param>
	/// <param name="link">
	/// The link
	/// </param>
	/// <param name="size">
	/// The size of the image to return (width=height=size)
	/// </param>
	/// <param name="imageList">
	/// The image list to use; if null, a new one is created.
	/// </param>
	/// <returns>
	/// 0 on success. Otherwise, a status code.
	/// </returns>
	public virtual int GetLinkIcon (void ** icon, ILink link, int size, NamedImageList imageList)
		{
		NamedImageList namedImageList;

		Bitmap bitmap = null;
		if (null == imageList)
			namedImageList = new NamedImageList();
		else
			namedImageList = imageList;

		// Resizing the image list changes the shared list that the caller passed in.
		namedImageList.ImageList.ImageSize = new Size (size, size);
		int imageIndex = link.GetImageIndex (namedImageList, this);
		if (0 > imageIndex)
			return STATUS_ERROR;

		Bitmap inputBitmap = new Bitmap (namedImageList.ImageList.Images[imageIndex]);
		bool iconCreated = false;
		try
			{
			bitmap = inputBitmap;
			// GetHicon creates an unmanaged icon handle that is not destroyed here. Ownership
			// passes to the caller through icon, and only the low 32 bits of the handle are
			// stored.
			IntPtr h = bitmap.GetHicon();
			*((int *) icon) = h.ToInt32();
			iconCreated = true;
			}
		finally
			{
			if (!iconCreated)
				bitmap.Dispose();
			}

		// The bitmap is disposed after a successful icon copy, since the handle no longer needs
		// it.
		bitmap.Dispose();

		return STATUS_SUCCESS;
		}

		/// <summary>
		/// Gets the index of the link icon in a supplied NamedImageList.
		/// </summary>
		/// <param name="link">
		/// The link
		/// </param>
		/// <param name="imageList">
		/// The image list to fill in
		/// </param>
		/// <returns>
		/// Returns the index of the icon if successful;
		/// otherwise returns -1.
		/// </returns>
		public virtual int GetLinkIconIndex (ILink link, NamedImageList imageList)
			{
			return link.GetImageIndex (imageList, this);
			}

	/// <summary>
	/// Adds a named image to a NamedImageList.
	/// </summary>
	/// <param name="imageListIO">
	/// The image list to be updated. Not checked for null.
	/// Changes to the list are made in place.
	/// </param>
	/// <param name="nameIn">
	/// The name of the icon to look up in the resources.
	/// </param>
	/// <returns>
	/// The index of the image if successful, otherwise (-1).
	/// </returns>
	/// <remarks>
	/// The icon is looked up first as an icon of the image list's size, then as a bitmap.
	/// </remarks>
	public virtual int AddNamedImage (NamedImageList imageListIO, string nameIn)
		{
		Bentley.MicroStation.WinForms.Icon icon;

		Size sz = imageListIO.ImageList.ImageSize;
		// The icon is first looked up at the list's image size. The type tag is passed unchanged.
		icon = new Bentley.MicroStation.WinForms.Icon (nameIn, (IconType) 0x5749636E, default(IconStyle), (ColorIndex) (-1), ref sz);
		if (null != icon)
			{
			System.Drawing.Icon i = icon.GetIcon();
			icon.Dispose();
			icon = null;
			if (null != i)
				return imageListIO.AddNamedIcon (nameIn, i);
			}

		// The fallback lookup is a bitmap without a size, added through AddNamedImage.
		icon = new Bentley.MicroStation.WinForms.Icon (nameIn, default(IconStyle));

		if (null != icon)
			{
			Image b = icon.GetBitmap();
			icon.Dispose();
			icon = null;
			if (null != b)
				return imageListIO.AddNamedImage (nameIn, b);
			}
		return (-1);
		}
	}
}
