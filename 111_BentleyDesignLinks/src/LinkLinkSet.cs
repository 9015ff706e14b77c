/*
 * Represents a link whose target is a link set stored inside another link tree. A file link gives
 * the tree's file, the link-set name names the tree, and a backslash-separated path locates the
 * branch within it. Most file-level members delegate to the embedded FileLink. Each access to the
 * target builds a new tree spec and asks the link manager for the tree, so validity checks,
 * following and bookmark loading resolve it afresh. Persistence goes through ToECInstance and
 * FromECInstance, using LinkSetName and LinkPath alongside the file link's own properties.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Internal.MicroStation;
using Bentley.UI.Controls.WinForms;
using System.Collections;
using System.IO;
using System.Diagnostics;

namespace Bentley.DesignLinks
{
    class LinkLinkSet : ILinkLinkSet
    {
        /// <summary>
        /// Defaults to a single backslash, which GetShortDescription treats as having no folder
        /// name of its own.
        /// </summary>
        private string m_linkSetPath=null;
        private string m_linkSetName=null;
        /// <summary>
        /// Identifies the file that holds the target tree; TreeSpec and most delegating members
        /// dereference it, so it must be set before they are used.
        /// </summary>
        private FileLink m_linkTreeFileLink=null;
        private ILinkTreeLeaf m_treeNode;

        /// <summary>
        /// copyData's path and name may be null; they are copied as null then.
        /// </summary>
        public LinkLinkSet(ILinkTreeLeaf leaf, LinkLinkSet copyData, ILinkTreeSpec dest)
        {
            m_treeNode = leaf;
            m_linkSetPath = (null == copyData.m_linkSetPath) ? null : (string)copyData.m_linkSetPath.Clone();
            m_linkSetName = (null == copyData.m_linkSetName) ? null : (string)copyData.m_linkSetName.Clone();
            // The file link is copied through its own copy constructor with the destination spec,
            // so copyData must be non-null and must hold a file link.
            m_linkTreeFileLink = new FileLink(leaf, copyData.m_linkTreeFileLink, dest);
        }

        public LinkLinkSet(ILinkTreeLeaf leaf)
        {
            m_linkSetPath = "\\";
            // Starts at the backslash path with no link-set name; FromECInstance or the setters
            // fill in the rest.
            m_linkTreeFileLink = new FileLink(leaf);
            m_treeNode = leaf;
        }

        private LinkLinkSet()
        {
            m_linkSetPath = "\\";
            m_treeNode = null;
        }

        /// <summary>
        /// Builds a new Project-keyed spec from the file link's path and the link-set name on every
        /// access; Follow passes it to the manager as the active project, and LinkSet uses it to
        /// read the tree.
        /// </summary>
        private ILinkTreeSpec TreeSpec
        {
            get
            {
                LinkTreeSpec treeSpec = new LinkTreeSpec(LinkTreeKey.Project, m_linkTreeFileLink.GetPath(), null, ulong.MaxValue);
                treeSpec.SetTreeName(m_linkSetName);
                return treeSpec;
            }
        }

        // Retrieve this link's target link set
        // Returns NULL if not currently valid
        private ILinkSet LinkSet
        {
            get
            {
                ILinkTreeBranch treeBranch;
                ILinkTreeNode   treeNode;

                // Resolution runs in three steps (read the tree, find the node by path, cast it to
                // a branch), and any failed step returns null instead of throwing, which
                // IsTargetValid and LoadBookmarkTree rely on.
                ILinkTree treeTarget = DesignLinks.GetManager().ReadLinkTree(TreeSpec, false);
                if(null == treeTarget)
                {
                    return null;
                }
            
                //  Find the LinkSet.
                treeNode = treeTarget.FindNode(m_linkSetPath, false);

                if(null == treeNode)
                {
                    return null;
                }
                // A node found at the path that is a leaf rather than a branch carries no link
                // set, so it counts as unresolved.
                treeBranch = treeNode as ILinkTreeBranch;
                
                if(null == treeBranch)
                {
                    return null;
                }
                return treeBranch.GetLinkSet();
            }
        }

        // Helper to add our data to an ECInstance
        private void AddDataToECInstance(IECInstance dataInstance)
        {
            bool foundMyDisplayName = false;

            m_linkTreeFileLink.AddDataToECInstance (ref foundMyDisplayName, dataInstance);
            // These property names must match the ones LinkLinkSetHandler adds to the LinkLinkSet
            // class and the ones FromECInstance reads back.
            dataInstance.SetAsString("LinkSetName", m_linkSetName);
            dataInstance.SetAsString("LinkPath", m_linkSetPath);
        }

        public virtual MSDocumentMoniker CreateMonikerObject()
        {
            return m_linkTreeFileLink.CreateMonikerObject();
        }

        public virtual void SetMonikerString(string monikerString)
        {
            m_linkTreeFileLink.SetMonikerString(monikerString);
        }

        public virtual string GetMonikerString()
        {
            return m_linkTreeFileLink.GetMonikerString();
        }

        public virtual string GetPath()
        {
            return m_linkTreeFileLink.GetPath();
        }

        public virtual void SetPath(string path)
        {
            m_linkTreeFileLink.SetPath(path);
        }

        public virtual string LinkSetPath
        {
            get
            {
                return m_linkSetPath;
            }

            set
            {
                // Null or empty values are normalised to the single backslash, so the getter never
                // returns empty right after a set.
                if (string.IsNullOrEmpty(value))
                {
                    m_linkSetPath = "\\";
                }
                else
                {
                    m_linkSetPath = value;
                }
            }
        }

        public virtual string LinkSetName
        {
            get
            {
                return m_linkSetName;
            }

            set
            {
                m_linkSetName = value;
            }
        }

        public virtual int FromECInstance(IECInstance dataInstance, ILinkTreeSpec destSpec)
        {
            Debug.Assert (null != dataInstance && null != destSpec);

            // The file link is restored first; if that fails, 32768 is returned and the name and
            // path are left unchanged.
            if(0 != m_linkTreeFileLink.FromECInstance(dataInstance, destSpec))
            {
                  return 32768;
            }

            string linkSetName = dataInstance.GetPropertyValue("LinkSetName").StringValue;
            // The name is stored before it is checked, so an empty name is kept on the object even
            // though the call returns 32768.
            m_linkSetName = linkSetName;
            if (string.IsNullOrEmpty(linkSetName))
            {
                return 32768;
            }

            // Assigned directly rather than through LinkSetPath, so a null or empty LinkPath is
            // stored as read, without the backslash default.
            m_linkSetPath = dataInstance.GetPropertyValue("LinkPath").StringValue;
            
            return 0;
        }

        public virtual IECInstance ToECInstance()
        {
            // The class is looked up by name, which must match the name
            // LinkLinkSetHandler.CreateECClass gives it.
            IECClass regionClass = DesignLinksSchemaHolder.GetSchema().GetClass("LinkLinkSet");
         
            IECInstance dataInstance = regionClass.CreateInstance();

            AddDataToECInstance(dataInstance);

            return dataInstance;
        }

        /// <summary>
        /// Create a copy of a link object.
        /// </summary>
        public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new LinkLinkSet(leaf, this, dest);
        }

        /// <summary>
        /// Valid only when the whole chain from file to branch resolves; each call goes through
        /// LinkSet again.
        /// </summary>
        public virtual bool IsTargetValid()
        {
            //  See if the link itself is valid.
            if (LinkSet == null)
                return false;
            
            return true;
        }

        /// <summary>
        /// Check to see if a link is fully qualified.
        /// </summary>
        public virtual bool IsTargetFullyQualified(ref string problemDescription)
        {
           // problemDescription is never written, so callers get back whatever they passed in.
           return true;  // always fully qualified.
        }

        public virtual int Follow(ILinkFollowLog followLog)
        {
            // Validation resolves the target, then TreeSpec is rebuilt for SetActiveProject; on an
            // unresolved target, 32768 is returned and the active project is not changed.
            if(!IsTargetValid())
            {
                return 32768;
            }

            DesignLinks.GetManager().SetActiveProject(TreeSpec);
            
            return 0;
        }

        public virtual ILinkTreeLeaf GetTreeNode()
        {
            return m_treeNode;
        }

        public virtual int GetImageIndex(NamedImageList il, IImageHandler imageHandler)
        {
            return NamedImages.LoadStockImage(il, imageHandler, "LinksetFolderLink");
        }


        public virtual string GetShortDescription()
        {
            string linkSetName = m_linkSetName;

            // Example: the path "\\Design\\Levels" gives "Levels" from Path.GetFileName, so the
            // result is the file description plus "; Levels". With the backslash path or an empty
            // path, the link-set name is used instead.
            if(!string.IsNullOrEmpty(m_linkSetPath) && string.Compare(m_linkSetPath, "\\") != 0)
            {
                linkSetName = Path.GetFileName(m_linkSetPath);
            }

            return m_linkTreeFileLink.GetShortDescription() + "; " + linkSetName;
        }

        public virtual ILinkTargetSpec GetTargetSpec()
        {
            string ak = DesignLinks.TARGETKEY_Link;
            string targetType = DesignLinks.GetLocalizedString("TXT_LINKTYPE_LinkLinkSet");
            string targetName = LinkSetName;
            string targetContainer = m_linkTreeFileLink.GetPath();

            return new LinkTargetSpec(ak, targetType, targetName, targetContainer);
        }

        public virtual object GetTargetObject(string ancestryKey)
        {
            // Case-sensitive comparison: only the exact Link key returns the tree leaf that holds
            // this link; any other key, including a differently cased one, returns a fresh
            // TreeSpec.
            if(0 != string.Compare (ancestryKey, DesignLinks.TARGETKEY_Link))
            {
                return TreeSpec;
            }
            else
            {
                return m_treeNode;
            }
        }

        public virtual object GetTargetObject()
        {
            return this.GetTargetObject(DesignLinks.TARGETKEY_Link);
        }

        public virtual void ReleaseTargetObject(object target, string ancestryKey)
        {
        }
        public virtual void ReleaseTargetObject(object target)
        {
        }

        /// <summary>
        /// Get an ordered sequence of built-in smart objects that identify
        /// specific parts of the link target.
        /// </summary>
        public virtual ArrayList GetTargetAncestry()
        {
            // Ordered from this link outward: the link-set spec comes first, followed by whatever
            // specs the file link appends.
            ArrayList ancestry = new ArrayList();

            ILinkTargetSpec targetSpec = GetTargetSpec();

            ancestry.Add(targetSpec);

            m_linkTreeFileLink.AddAllTargetSpecs(ancestry);

            return ancestry;
        }

        public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(this, contextParent, fullContext);
        }

        /// <summary>
        /// Returns bookmark-tree-related link type filter used when creating this
        /// link; null if not relevant.
        /// </summary>
        public virtual LinkTypeFilter GetLinkTypeFilter()
        {
            return null;
        }



        /// <summary>
        /// Retrieves the bookmark tree associated with this link.
        /// Returns NULL if the target link set cannot be found.
        /// </summary>
        public virtual ILinkTree LoadBookmarkTree(bool showProgress)
        {
            // Forwards to the parameterless overload; the progress flag has no effect here.
            return LoadBookmarkTree();
        }

        public virtual ILinkTree LoadBookmarkTree()
        {
            // Resolves the target once through LinkSet; null means the tree, path or branch could
            // not be resolved.
            ILinkSet fileLinkSet = LinkSet;
            if(null == fileLinkSet)
            {
                return null;
            }
     
            // A new folder link set becomes the root of a separate tree tied to this link's file
            // path and tree leaf, and the source link set's nodes are then attached beneath it.
            ILinkTreeBranch treeRoot = DesignLinks.GetManager().CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);

            ILinkSet newLinkSet = treeRoot.GetLinkSet();
            ILinkTree treeTarget = new LinkTree(treeRoot, m_linkTreeFileLink.GetPath(), m_treeNode);
            ILinkTreeNode nodeRoot = fileLinkSet.GetTreeNode();
            ILinkTreeLeaf leafNode = nodeRoot as ILinkTreeLeaf;
            ILinkTreeBranch branchNode = nodeRoot as ILinkTreeBranch;
            
            
            // A leaf root is attached as the only child at index 0. For a branch root, each child
            // is attached at its own index, so 3 children land at 0, 1 and 2 in their original
            // order. If the node is neither, the assertion fires in debug builds and a tree with
            // an empty root is returned.
            if(null != leafNode)
            {
                treeRoot.AddChild(leafNode, 0);
            }
            else if(null != branchNode)
            {
                int childCount = branchNode.GetChildCount();
                for(int i=0; i<childCount; ++i)
                {
                    treeRoot.AddChild(branchNode.GetChild(i), i);
                }
            }
            else
            {
                Debug.Assert(false);
            }
            
            return treeTarget;
        }

        public virtual string GetBookmarkTreeIdentifier()
        {
            return ("LinkLinkSet://{" + m_linkTreeFileLink.GetBookmarkTreeIdentifier()) + "}:" + m_linkSetName;
        }

        /// <summary>
        /// No cached tree is kept, so there is nothing to discard and
        /// IsBookmarkTreeCachedValueStale always reports false.
        /// </summary>
        public virtual void DiscardBookmarkTreeCachedValue()
        {
        }

        public virtual bool IsBookmarkTreeCachedValueStale()
        {
            return false;
        }

        public virtual bool IsBookmarkTreeVisibleFolder()
        {
            return true;
        }

        public virtual bool IsBookmarkTreeHarvested()
        {
            return false;
        }

        public virtual bool CanBookmarkTreeContainLinkTypeFilter(LinkTypeFilter filter)
        {
            return true;
        }
    }
}
