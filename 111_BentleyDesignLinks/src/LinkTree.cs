/*
 * Represents a link tree: a root branch plus a LinkTreeSpec that records the tree's type key,
 * name, owning file, model and element ID. Every constructor goes through Init, and the file-based
 * ones then store the owning file in the spec. Path lookups and leaf searches start from the root
 * branch. SetProjectTreeSpecInternal turns the tree into a project tree, renames or relocates it,
 * rebases file monikers and can clear the attribute IDs of the whole tree. DumpDiagnostics prints
 * the spec followed by the root's own dump.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Bentley.Internal.MicroStation.Elements;
using System.IO;

namespace Bentley.DesignLinks
	{
    /// <summary>
    /// Status code returned as an int by the tree methods; AddChild and DropChild return Success
    /// (0) when they succeed.
    /// </summary>
    enum StatusHexInt
        {
        Success = 0x0
        };


	// LinkTree /////////////////////////////////////////////////////////////////////////
	internal partial class LinkTree : ILinkTree
		{
		// Private data
		LinkTreeBranch m_root; // Tree's real root; don't forget it's special.
		/// <summary>
		/// Identity of the tree; every Get accessor below reads from it, and
		/// SetProjectTreeSpecInternal rewrites it.
		/// </summary>
		LinkTreeSpec m_spec;
		/// <summary>
		/// Set by the file-and-provider constructor or by SetBookmarkProviderNode; this class only
		/// stores and returns it.
		/// </summary>
		ILinkTreeLeaf m_bookmarkProvider;
		/// <summary>
		/// Only stored and returned by the two accessors in this file.
		/// </summary>
		Boolean m_deferUniqueNameChecking;

		// Constructors
		public unsafe LinkTree (DgnCache* dgnCache)
			{
			// ulong.MaxValue is the element ID used wherever there is no owning element reference.
			Init (null, dgnCache, LinkTreeKey.Bookmarks, ulong.MaxValue);
			}
		public unsafe LinkTree (ILinkTreeBranch treeParent, IElementRef* elemRef, LinkTreeKey key)
			{
			// A null element reference gives element ID ulong.MaxValue instead of querying the
			// reference.
			ulong elemID = (null != elemRef) ? DesignLinks.elementRef_getElemID (elemRef) : (ulong.MaxValue);
			Init (treeParent, DesignLinks.elementRef_getCache (elemRef), key, elemID);
			}
        public unsafe LinkTree(ILinkTreeBranch parent, String owningFile, ILinkTreeLeaf bookmarkProvider)
            {
            // A file path offers no cache, so a null cache pointer is passed and the path is
            // stored in the spec afterwards.
            Init(parent, (DgnCache*)(0), LinkTreeKey.Bookmarks, ulong.MaxValue);
            m_spec.SetFilePath(owningFile);
            m_bookmarkProvider = bookmarkProvider;
            }
        public unsafe LinkTree(ILinkTreeBranch parent, String owningFile, LinkTreeKey key)
            {
            Init(parent, (DgnCache*)(0), key, ulong.MaxValue);
            m_spec.SetFilePath(owningFile);
            }

		// ILinkTree methods
		public virtual string GetName ()
			{
			return m_spec.GetTreeName ();
			}
		public virtual LinkTreeKey GetTypeKey ()
			{
			return m_spec.GetTypeKey ();
			}
		public virtual string GetOwningFile ()
			{
			return m_spec.GetFilePath ();
			}
		public virtual string GetOwningModel ()
			{
			return m_spec.GetModelName ();
			}
		public virtual ulong GetOwningElement ()
			{
			return m_spec.GetElementID ();
			}
		public virtual ILinkTreeSpec GetTreeSpec ()
			{
			return m_spec;
			}
		public virtual ILinkTreeLeaf GetBookmarkProviderNode ()
			{
			return m_bookmarkProvider;
			}

		// New accessor method
		public void SetBookmarkProviderNode (ILinkTreeLeaf node)
			{
			m_bookmarkProvider = node;
			}

        public virtual void SetProjectTreeSpec(string name, string fileName)
			{
			SetProjectTreeSpecInternal (name, fileName, true);
			}
		public void SetProjectTreeSpecInternal (String name, String fileName, [MarshalAs (UnmanagedType.U1)] bool stripIDs)
			{
			bool changedSomething = false;
			ILinkManager linkManager = DesignLinks.GetManager ();

			// Converting to a project tree clears the model name and element ID; ToString prints
			// neither of them for project trees.
			if (LinkTreeKey.Project != GetTypeKey ())
				{
				m_spec.SetTypeKey (LinkTreeKey.Project);
				m_spec.SetModelName (null);
				m_spec.SetElementID (ulong.MaxValue);
				// With no name given, picks a unique variant of the localized Untitled text among
				// the project trees already listed at fileName, or at the current file path when
				// fileName is null. This only happens during conversion, so an existing project
				// tree keeps its name when name is null.
				if (null == name)
					{
					string pathToTrees;
					pathToTrees = fileName;
					if (null == fileName)
						{
						pathToTrees = m_spec.GetFilePath ();
						}
					ArrayList namesList = linkManager.ListProjectTrees (pathToTrees);
					name = linkManager.FindUniqueName (DesignLinks.GetLocalizedString ("TXT_LINKSET_Untitled"), namesList);
					}
				}

			// The tree name comparison is case-sensitive, while the file path comparison below
			// ignores case; a null name or fileName leaves that part unchanged.
			if (null != name && (0 != String.Compare (name, m_spec.GetTreeName (), false)))
				{
				m_spec.SetTreeName (name);
				changedSomething = true;
				}
			if (null != fileName && (0 != String.Compare (fileName, m_spec.GetFilePath (), true)))
				{
				// Example: fileName C:\proj\a.dgn gives C:\proj\ as the base passed to
				// TransformToNewBasePath before the new path is stored.
				string pathToBeStripped = Path.GetDirectoryName (fileName) + @"\";
				TransformToNewBasePath (pathToBeStripped);
				m_spec.SetFilePath (fileName);
				changedSomething = true;
				}

			// Attribute IDs are reset only when the name or file actually changed and the caller
			// asked for it; SetProjectTreeSpec always asks.
			if (changedSomething && stripIDs)
				{
				StripAttrIDs ();
				}
			}

		public virtual void DumpDiagnostics (ILinkTreeNodeArray selectedNodes, [MarshalAs (UnmanagedType.U1)] bool verbose)
			{
			ILinkTreeSpec treeSpec = GetTreeSpec ();
			Console.WriteLine ("*********************************");
			Console.WriteLine (treeSpec.ToString ());
			Console.WriteLine ("*********************************");
			GetRoot ().DumpDiagnostics (selectedNodes, String.Empty, verbose, true);
			Console.WriteLine ();
			}

		// ...Search methods
		public virtual ILinkTreeBranch GetRoot ()
			{
			return m_root;
			}
        public virtual ILinkTreeNode FindNode(string path, [MarshalAs(UnmanagedType.U1)] bool searchProxyTrees)
            {
            ILinkTreeNode result;
            if (null == m_root)
                {
                return null;
                }
            // An empty path, or a path that is a single backslash, addresses the root. Only one
            // leading backslash is removed, so "\A\B" is searched as "A\B".
            if (0 == path.Length)
                {
                return m_root;
                }
            if ('\\' == path[0])
                {
                path = path.Substring(1, path.Length - 1);
                }
            if (0 == path.Length)
                {
                return m_root;
                }
            result = m_root.FindChildNode(path, searchProxyTrees);
            return result;
            }
		public virtual unsafe int FindLinkTreeLeaf (ref ILinkTreeBranch treeParent, ref ILinkTreeLeaf treeLeaf, int* linkIndex, LinkTreeLeafTestDelegate testFunc)
            {
            // The search starts at the root; the helper's result code and its ref and pointer
            // outputs are passed straight through.
            return DesignLinks.FindLinkTreeLeafHelper(ref treeParent, ref treeLeaf, linkIndex, m_root, testFunc);
			}

		public virtual void SetDeferUniqueNameChecking ([MarshalAs (UnmanagedType.U1)] bool defer)
			{
			m_deferUniqueNameChecking = defer;
			}
		[return: MarshalAs (UnmanagedType.U1)]
		public virtual bool GetDeferUniqueNameChecking ()
			{
			return m_deferUniqueNameChecking;
			}
		public void StripAttrIDs ()
			{
			m_root.StripAttrIDs ();
			}
		}

	} // End namespace DesignLinks
