/*
 * Represents a link to a folder, stored as a folder moniker string plus an optional wildcard
 * filter. Path, validity, descriptions and target specs each build a temporary folder moniker with
 * CreateMonikerObject, read one value and dispose it. LoadBookmarkTree lists the folder's contents
 * through the filter, puts subfolders ahead of files, and wraps the resulting tree under this
 * link's leaf. Copying rebases the moniker onto the destination tree's file and carries the filter
 * over. ToECInstance and FromECInstance persist both values.
 */
namespace Bentley.DesignLinks
    {
    using System;
    using System.Collections;
    using Bentley.Internal.MicroStation;
    using Bentley.UI.Controls.WinForms;
    using Bentley.ECObjects.Instance;
    using System.Runtime.InteropServices;

    internal partial class FolderLink : IFolderLink
    {
        /// <summary>
        /// Leaf that owns this link; it supplies the tree used to resolve the moniker and is marked
        /// dirty on moniker changes.
        /// </summary>
        protected ILinkTreeLeaf m_treeNode = null;
        /// <summary>
        /// Nothing derives this when it is null; it stays null until it is set or loaded.
        /// </summary>
        protected string m_monikerString = null;
        /// <summary>
        /// Null or empty means the Filter property reports "*".
        /// </summary>
        protected string m_filter = null;

        /// <summary>
        /// Copy constructor. It rebases the source moniker from the source tree's file path to the
        /// destination spec's path, passing null as the source path when the source leaf has no
        /// tree. A non-empty filter is copied over.
        /// </summary>
        public FolderLink (ILinkTreeLeaf leaf, FolderLink link, ILinkTreeSpec dest)
        {
            // Assigned first because SetMonikerString below marks this leaf dirty.
            m_treeNode = leaf;
            m_monikerString = null;
            m_filter = null;

            // Compute the new path to use in this tree
            string srcMonikerString = link.GetMonikerString();
            ILinkTree tree = link.GetTreeNode().GetTree();
            string sourcePath = (null != tree) ? tree.GetTreeSpec().GetFilePath() : null;
            string destPath = dest.GetFilePath();

            string newMonikerString = MSDocumentManager.GetInstance().FolderMonikerToNewBasePath(srcMonikerString, sourcePath, destPath);

            SetMonikerString(newMonikerString);

            if (!String.IsNullOrEmpty(link.m_filter))
                {
                m_filter = String.Copy(link.m_filter);
                }
        }

        public FolderLink (ILinkTreeLeaf leaf)
        {
            m_treeNode = leaf;
            m_monikerString = null;
            m_filter = null;
        }

        protected FolderLink ()
        {
            m_treeNode = null;
            m_monikerString = null;
            m_filter = null;
        }

        /// <summary>
        /// Stores the value as the moniker string and marks the leaf dirty.
        /// </summary>
        public virtual void SetMonikerString (string path)
        {
            m_monikerString = path;
            m_treeNode.SetDirty();
        }

        public virtual string GetMonikerString ()
        {
            return m_monikerString;
        }

        public virtual string GetPath ()
        {
            MSFolderMoniker moniker = CreateMonikerObject();

            string folderName = moniker.GetFolderName();

            if (null != moniker)
                {
                moniker.Dispose();
                }

            return folderName;
        }

        /// <summary>
        /// Converts a folder path to a moniker relative to the owning tree's file with MS_RFDIR,
        /// and stores it through SetMonikerString.
        /// </summary>
        public virtual void SetPath (string path)
        {
            MSDocumentManager manager = MSDocumentManager.GetInstance();
            MSFolderMoniker moniker;

            string refPath = GetTreeNode().GetTree().GetOwningFile();
            moniker = manager.MonikerFromFolderName(path, refPath,"MS_RFDIR");
            SetMonikerString(moniker.GetMonikerString());

            if (null != moniker)
                {
                moniker.Dispose();
                };

        }

        /// <summary>
        /// When FolderMoniker is null, returns 0x8000 and leaves the link unchanged; after loading
        /// it returns 0. A missing Filter keeps the current filter.
        /// </summary>
        public virtual int FromECInstance (IECInstance instance, ILinkTreeSpec owningSpec)
        {
            if (instance["FolderMoniker"].IsNull)
                {
                return 0x8000;
                }

            m_monikerString = instance["FolderMoniker"].StringValue;

            if (!instance["Filter"].IsNull)
                {
                m_filter =  instance["Filter"].StringValue;
                }

            return 0;
        }

        public virtual IECInstance ToECInstance ()
        {

            IECInstance linkInstance = DesignLinksSchemaHolder.GetSchema().GetClass("FolderLink").CreateInstance();
            linkInstance.SetAsString("FolderMoniker", this.GetMonikerString());

            // The filter is written only when set, so a link using the default "*" round-trips
            // with no Filter property.
            if (!String.IsNullOrEmpty(m_filter))
                {
                linkInstance.SetAsString("Filter", this.m_filter);
                }

            return linkInstance;
        }

        public virtual ILink Copy (ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new FolderLink(leaf, this, dest);
        }

        public virtual ILinkTreeLeaf GetTreeNode ()
        {
            return m_treeNode;
        }

        /// <summary>
        /// The target counts as valid whenever the moniker yields a location display name; this
        /// method does not check whether the folder exists.
        /// </summary>
        public virtual bool IsTargetValid ()
        {
            MSFolderMoniker moniker = CreateMonikerObject();

            string locationDisplay = moniker.GetLocationDisplayName();

            if (null != moniker)
                {
                moniker.Dispose();
                }

            return (null != locationDisplay);
        }

        public virtual bool IsTargetFullyQualified (ref string pReasonMessage)
        {
            return true;
        }

        public virtual int GetImageIndex (NamedImageList imageList, IImageHandler imageHandler)
        {
            return ILinkTreeIcons.GetFullIconForCoreURI (imageList, imageHandler, "ExternalFolderLink");
        }

        public virtual string GetShortDescription ()
        {
            MSFolderMoniker moniker = CreateMonikerObject();
            string shortDescription = moniker.GetShortDisplayName();

            if ( null != moniker)
                {
                moniker.Dispose();
                }

            return shortDescription;
        }

        public virtual ILinkTargetSpec GetTargetSpec ()
        {
            MSFolderMoniker moniker = CreateMonikerObject();

            string ancestryKey = DesignLinks.TARGETKEY_Folder;     // Link target category
            string ancestryCategoryLabel = DesignLinks.GetLocalizedString("TXT_LINKTYPE_Folder");  // Link target category display label
            string targetNameString = moniker.GetPortableName();  // Link target display name
            string targetPathString = moniker.GetLocationDisplayName();   // Link target address

            if (null != moniker)
                {
                moniker.Dispose();
                }

            return new LinkTargetSpec (ancestryKey,ancestryCategoryLabel,targetNameString,targetPathString);
        }

        /// <summary>
        /// Only the folder ancestry key yields a target, which is this link's own leaf; any other
        /// key gives null.
        /// </summary>
        public virtual object GetTargetObject (string ancestryKey)
        {
            if (!ancestryKey.Equals (DesignLinks.TARGETKEY_Folder))
            {
                return null;
            }

            return (GetTargetObject());
        }

        public virtual object GetTargetObject ()
        {
            return m_treeNode;
        }

        /// <summary>
        /// No key releases anything: the folder key only forwards to the empty one-argument
        /// overload.
        /// </summary>
        public virtual void ReleaseTargetObject (object target, string ancestryKey)
        {
            if (!String.IsNullOrEmpty(ancestryKey) && ancestryKey.Equals(DesignLinks.TARGETKEY_Folder))
                {
                ReleaseTargetObject(target);
                }
        }

        public virtual void ReleaseTargetObject (object target)
        {
        }

        public virtual ArrayList GetTargetAncestry ()
        {
            ILinkTargetSpec spec;

            ArrayList ancestry = new ArrayList();
            spec = GetTargetSpec();
            if (null != spec)
            {
                ancestry.Add (spec);
            }
            return (ancestry);
        }

        public virtual string BuildSuggestedName (ILinkTreeBranch contextParent, bool fullContext)
        {
            return ILinkTreeAddHelpers.FullLinkSuggestedName(this, contextParent, fullContext);
        }

        /// <summary>
        /// Folder links report no link-type filter.
        /// </summary>
        public virtual LinkTypeFilter GetLinkTypeFilter()
            {
            return null;
            }

        public virtual ILinkTree LoadBookmarkTree(bool showProgress)
            {
            return LoadBookmarkTree();
            }
        /// <summary>
        /// Builds a bookmark tree of the folder's contents. It returns null when the folder or its
        /// contents cannot be obtained, or when no tree is built. The filtered entries are split
        /// into subfolders and files, and the files are then appended after the subfolders. A
        /// listing of a.dgn, Sub, b.dgn therefore becomes Sub, a.dgn, b.dgn, with each group kept
        /// in listing order.
        /// </summary>
        public virtual ILinkTree LoadBookmarkTree()
            {
            MSFolderMoniker moniker = null;
            MSFolder folder = null;
            MSBaseMonikerList list = null;
            MSBaseMonikerList listFolderFirst = null;
            MSBaseMonikerList listFiles = null;
            ILinkTree treeImp = null;

            try
                {
                moniker = CreateMonikerObject();

                MSDocumentManager manager = MSDocumentManager.GetInstance();
                folder = manager.FolderFromMoniker(moniker);
                if (null == folder)
                    {
                    return null;
                    }

                list = folder.GetContents(this.Filter);
                if (null == list)
                    {
                    return null;
                    }

                listFolderFirst = manager.CreateMSBaseMonikerList();
                listFiles = manager.CreateMSBaseMonikerList();

                int iRaw = 0;
                while (iRaw < list.GetCount())
                {
                    MSBaseMoniker entry = list.GetEntry(iRaw);
                    // Entries that are folder monikers go to the first list; every other entry is
                    // treated as a file.
                    if (null != (entry as MSFolderMoniker))
                    {
                        listFolderFirst.Add(entry);
                    }
                    else
                    {
                        listFiles.Add(entry);
                    }
                    IDisposable disposableEntry = entry as IDisposable;
                    if (null != disposableEntry)
                    {
                        disposableEntry.Dispose();
                    }
                    iRaw++;
                }

                int i = 0;
                while (i < listFiles.GetCount())
                {
                    MSBaseMoniker entry = listFiles.GetEntry(i);

                    listFolderFirst.Add(entry);

                    IDisposable disposableEntry = entry as IDisposable;
                    if (null != disposableEntry)
                    {
                        disposableEntry.Dispose();
                    }
                    i++;
                }

                treeImp = DesignLinks.CreateLinkTreeFromMonikers(listFolderFirst);

                if (null != list)
                    {
                    list.Dispose();
                    }

                if (null == treeImp)
                {
                    return null;
                }

                // Wraps the root with this folder's path and leaf, so the tree is tied to this
                // link.
                LinkTree treeMgd = new LinkTree(treeImp.GetRoot(), GetPath(), GetTreeNode());
                return treeMgd;
                }
            finally
                {
                // The finally block disposes each non-null object created above on every exit
                // path, including the intermediate tree once its root has been wrapped.
                if (null != moniker)
                    {
                    moniker.Dispose();
                    }

                if (null != list)
                    {
                    list.Dispose();
                    }

                if (null != listFolderFirst)
                {
                    listFolderFirst.Dispose();
                }

                if (null != listFiles)
                {
                    listFiles.Dispose();
                }

                IDisposable disposable = treeImp as IDisposable;
                if (null != disposable)
                    {
                    disposable.Dispose();
                    }

                if (null != folder)
                    {
                    folder.Dispose();
                    }
                }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanBookmarkTreeContainLinkTypeFilter(LinkTypeFilter filter)
            {
            // Any link-type filter may match inside a folder's contents.
            return true;
            }

        public virtual string GetBookmarkTreeIdentifier()
            {
            return "Folder://" + GetPath();
            }

        public virtual void DiscardBookmarkTreeCachedValue()
            {
            // Nothing to do, since we don't cache anything.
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
            return true;
            }

        /// <summary>
        /// The moniker is resolved against the string GetBasePath returns for the leaf's tree, with
        /// MS_RFDIR; the caller disposes the result.
        /// </summary>
        public virtual MSFolderMoniker CreateMonikerObject()
            {
            string monikerString = GetMonikerString();
            ILinkTree tree = GetTreeNode().GetTree();

            string accessString = GetBasePath(tree);

            return MSDocumentManager.GetInstance().CreateFolderMoniker(monikerString, accessString, "MS_RFDIR", false);
            }

        /// <summary>
        /// Wildcard used when listing the folder. A null or empty value reads as "*", so setting
        /// null or empty restores that default.
        /// </summary>
        public virtual string Filter
            {
            get
                {
                if (string.IsNullOrEmpty(m_filter))
                    {
                    return "*";
                    }
                return m_filter;
                }
            set
                {
                m_filter = value;
                }
            }
        }
}
