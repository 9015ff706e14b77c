/*
 * FileLink represents a link whose target is a file, held as a document moniker string that
 * MSDocumentManager creates and interprets. The string is read from an EC instance, either its
 * Moniker property or, for older data, its RelativePath and FullPath values. When the string is
 * empty it is derived from the owning tree, and it is written back to EC instances unless the link
 * points at its own owning file. Most queries build a temporary MSDocumentMoniker through
 * CreateMonikerObject, read one value and dispose it. Target validity, bookmark loading and filter
 * subtypes go first to the FileLinkAdapter from GetFileAdapter, with file-existence checks and
 * fixed answers as fallbacks.
 */
namespace Bentley.DesignLinks
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Runtime.InteropServices;
    using Bentley.Internal.MicroStation;
    using Bentley.ECObjects.Instance;
    using Bentley.UI.Controls.WinForms;

    internal partial class FileLink : IFileLink, IBookmarkProvider
        {

        /// <summary>
        /// Owning tree leaf: SetMonikerString marks it dirty and every tree lookup goes through it,
        /// so it must be set before those calls (the protected constructor leaves it null).
        /// </summary>
        protected ILinkTreeLeaf m_treeNode = null;
        /// <summary>
        /// Null or empty means GetMonikerString derives the moniker from the owning tree on the
        /// next call.
        /// </summary>
        protected string m_monikerString;

        protected bool m_adapterInitialized = false;
        protected FileLinkAdapter m_adapter = null;

        protected static string NewLine = System.Environment.NewLine;

        //  Constructors
        public FileLink(ILinkTreeLeaf treeNode, FileLink src, ILinkTreeSpec dest)
            {
            // The leaf is assigned first because SetMonikerString at the end marks it dirty.
            m_treeNode = treeNode;

            // Compute the new path to use in this tree
            string srcMonikerString = src.GetMonikerString();
            ILinkTree tree = src.GetTreeNode().GetTree();
            // A source leaf with no tree passes a null base path to the rebasing call.
            string sourcePath = (null != tree) ? tree.GetTreeSpec().GetFilePath() : null;
            string destPath = dest.GetFilePath();

            // Rebasing the source moniker from the source tree's file to the destination file
            // keeps a relative reference pointing at the same target from its new location.
            string newMonikerString = MSDocumentManager.GetInstance().MonikerToNewBasePath(srcMonikerString, sourcePath, destPath);

            SetMonikerString(newMonikerString);
            }

        public FileLink(ILinkTreeLeaf leaf)
            {
            m_treeNode = leaf;
            // An empty string defers the moniker to GetMonikerString, which links to the owning
            // file or a bookmark provider.
            m_monikerString = string.Empty;
            }

        protected FileLink()
            {
            }

        /// <summary>
        /// Builds a moniker string from link data that has RelativePath and/or FullPath instead of
        /// Moniker, returning null when both are null or no moniker results. For example, with only
        /// FullPath "C:\a\b.dgn" the file name is "b.dgn" and the synthetic path is "C:\a\b.dgn";
        /// with only RelativePath, the owning spec's file path serves as the synthetic path.
        /// </summary>
        protected string MonikerFromBetaLink(IECInstance link, ILinkTreeSpec owningSpec)
            {
            if (link["RelativePath"].IsNull && link["FullPath"].IsNull)
                {
                return null;
                }
            string fileName;
            string syntheticPath;
            if (!link["RelativePath"].IsNull)
                {
                fileName = link["RelativePath"].StringValue;
                }
            else
                {
                // With no RelativePath, the file name taken from FullPath stands in for it.
                fileName = Path.GetFileName(link["FullPath"].StringValue);
                }
            if (!link["FullPath"].IsNull)
                {
                syntheticPath = link["FullPath"].StringValue;
                }
            else
                {
                syntheticPath = owningSpec.GetFilePath();
                }
            // The owning spec's file path is also passed as the reference base. The moniker is
            // disposed once its string has been read.
            MSDocumentMoniker moniker = MSDocumentManager.GetInstance().MonikerFromRawData(fileName,
                syntheticPath, owningSpec.GetFilePath(), null, false);
            if (null == moniker)
                {
                return null;
                }
            string s = moniker.GetMonikerString();
            moniker.Dispose();

            return s;
            }

        /// <summary>
        /// The copy's moniker is rebased onto dest's file path by the copying constructor.
        /// </summary>
        public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec dest)
            {
            return new FileLink(leaf, this, dest);
            }

        public virtual ILinkTreeLeaf GetTreeNode()
            {
            return m_treeNode;
            }

        /// <summary>
        /// Always returns 0. m_monikerString can end up null when the older fields are both
        /// missing, and GetMonikerString then treats it as empty.
        /// </summary>
        public virtual int FromECInstance(IECInstance link, ILinkTreeSpec owningSpec)
            {
            if (!link["Moniker"].IsNull)
                {
                m_monikerString = link["Moniker"].StringValue;
                }
            else
                {
                // Check to see if this is a BetaVer link
                m_monikerString = this.MonikerFromBetaLink(link, owningSpec);
                }
            return 0;
            }

        public virtual string GetShortDescription()
            {
            MSDocumentMoniker moniker = CreateMonikerObject();
            string shortName = moniker.GetShortDisplayName();
            if (null != moniker)
                {
                moniker.Dispose();
                }

            return shortName;
            }

        public virtual IECInstance ToECInstance()
            {
            // A local link gets no Moniker value because AddDataToECInstance skips it; the local
            // flag is discarded here.
            IECInstance linkInstance = DesignLinksSchemaHolder.GetSchema().GetClass("FileLink").CreateInstance();
            bool isLocal = false;
            AddDataToECInstance(ref isLocal, linkInstance);
            return linkInstance;
            }

        /// <summary>
        /// An adapter that handles target objects decides validity; otherwise the link is valid
        /// when a file exists at the path resolved from the moniker.
        /// </summary>
        public virtual bool IsTargetValid()
            {
            bool isValid;

            FileLinkAdapter adapter = this.GetFileAdapter();
            if (null != adapter && adapter.HandlesTargetObject())
                {
                isValid = adapter.IsTargetValid();
                }
            else
                {
                isValid = File.Exists(this.GetPath());
                }
            return isValid;
            }

        /// <summary>
        /// Always reports a fully qualified target and leaves the message unchanged.
        /// </summary>
        public virtual bool IsTargetFullyQualified(ref string pReasonMessage)
            {
            return true;
            }

        /// <summary>
        /// The spec combines the file category key, its localized label, the moniker's short
        /// display name and its location display name, read from one temporary moniker.
        /// </summary>
        public virtual ILinkTargetSpec GetTargetSpec()
            {
            MSDocumentMoniker moniker = CreateMonikerObject();

            string ancestryKey = DesignLinks.TARGETKEY_File;     // Link target category
            string ancestryCategoryLabel = DesignLinks.GetLocalizedString("TXT_LINKTYPE_File");  // Link target category display label
            string targetNameString = moniker.GetShortDisplayName();  // Link target display name
            string targetPathString = moniker.GetLocationDisplayName();   // Link target address

            if (null != moniker)
                {
                moniker.Dispose();
                }

            return new LinkTargetSpec(ancestryKey, ancestryCategoryLabel, targetNameString, targetPathString);
            }

        public virtual object GetTargetObject()
            {
            return this.GetTargetObject(DesignLinks.TARGETKEY_File);
            }

        public virtual void ReleaseTargetObject(object target, string ancestryKey)
            {
            // Only file-category targets that are not tree leaves are passed on, and only to an
            // adapter that handles target objects; anything else is a no-op.
            if (ancestryKey.Equals(DesignLinks.TARGETKEY_File) && !(target is ILinkTreeLeaf))
                {
                FileLinkAdapter adapter = this.GetFileAdapter();
                if (null != adapter && adapter.HandlesTargetObject())
                    {
                    adapter.ReleaseTargetObject(target);
                    }
                }
            }

        public virtual void ReleaseTargetObject(object target)
            {
            ReleaseTargetObject(target, DesignLinks.TARGETKEY_File);
            }

        /// <summary>
        /// The list holds at most one entry, the spec from GetTargetSpec.
        /// </summary>
        public virtual ArrayList GetTargetAncestry()
            {
            ArrayList ancestry = new ArrayList();
            this.AddAllTargetSpecs(ancestry);
            return ancestry;
            }


        public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext)
            {
            return ILinkTreeAddHelpers.FullLinkSuggestedName(this, contextParent, fullContext);
            }

        public virtual LinkTypeFilter GetLinkTypeFilter()
            {
            FileLinkAdapter adapter = this.GetFileAdapter();
            if (adapter == null)
                {
                // With no adapter the subtype falls back to the generic "other file" value.
                return new LinkTypeFilter(DesignLinks.LINK_FILTERTYPE_File, DesignLinks.LINK_FILTERTYPE_File_Other);
                }
            else
                {
                return new LinkTypeFilter(DesignLinks.LINK_FILTERTYPE_File, adapter.GetFileFilterSubType());
                }
            }

        public virtual void SetMonikerString(string monikerString)
            {
            m_monikerString = monikerString;
            // Marking the owning leaf dirty records that the tree changed; this requires
            // m_treeNode to be set.
            m_treeNode.SetDirty();
            }

        /// <summary>
        /// When the stored string is empty it is derived and cached, without marking the leaf
        /// dirty. A leaf with no tree returns the empty value unchanged. In a Bookmarks tree the
        /// bookmark provider's file moniker is rebased from the provider tree's owning file to this
        /// tree's owning file. If that gives nothing, the link targets the owning file itself.
        /// </summary>
        public virtual string GetMonikerString()
            {
            if ((null == m_monikerString) || (0 >= m_monikerString.Length))
                {
                ILinkTree parentTree = GetTreeNode().GetTree();
                if (null == parentTree)
                    {
                    return m_monikerString;
                    }

                if (LinkTreeKey.Bookmarks == parentTree.GetTypeKey())
                    {
                    ILinkTreeLeaf bookmarkProviderNode = parentTree.GetBookmarkProviderNode();
                    if (null != bookmarkProviderNode)
                        {
                        ILink treeLink = bookmarkProviderNode.GetLink();
                        if (null != treeLink)
                            {
                            IFileDescriptor bookmarkFileDescriptor = treeLink as IFileDescriptor;
                            if (null != bookmarkFileDescriptor)
                                {
                                string bookmarkPath = bookmarkFileDescriptor.GetMonikerString();
                                string bookmarkTreePath = bookmarkProviderNode.GetTree().GetOwningFile();
                                string ownerTreePath = parentTree.GetOwningFile();
                                MSDocumentManager docManager = MSDocumentManager.GetInstance();
                                m_monikerString = docManager.MonikerToNewBasePath(bookmarkPath, bookmarkTreePath, ownerTreePath);
                                }
                            }
                        }
                    }
                // Also reached after the Bookmarks branch when it left the string empty.
                if ((null == m_monikerString) || (0 >= m_monikerString.Length))
                    {
                    string path = parentTree.GetOwningFile();
                    // Anything from the first '<' onward is dropped. For example
                    // "C:\d\x.dgn<extra>" becomes "C:\d\x.dgn", and its short name is "x.dgn".
                    int colon = path.IndexOf('<');   // exclude accession header
                    if (0 <= colon)
                        {
                        path = path.Substring(0, colon);
                        }
                    string shortname = System.IO.Path.GetFileName(path);
                    // Uses the same "MS_RFDIR" argument as SetPath and CreateMonikerObject, with
                    // the full owning path as the reference base.
                    MSDocumentMoniker moniker = MSDocumentManager.GetInstance().MonikerFromFileName(shortname, path, "MS_RFDIR");
                    m_monikerString = moniker.GetMonikerString();
                    if (null != moniker)
                        {
                        moniker.Dispose();
                        }
                    }
                }

            return m_monikerString;
            }

        /// <summary>
        /// The path is resolved against the owning tree's file, so the leaf must already belong to
        /// a tree.
        /// </summary>
        public virtual void SetPath(string path)
            {
            MSDocumentManager manager = MSDocumentManager.GetInstance();
            MSDocumentMoniker moniker;
            string refPath = GetTreeNode().GetTree().GetOwningFile();
            moniker = manager.MonikerFromFileName(path, refPath, "MS_RFDIR");
            SetMonikerString(moniker.GetMonikerString());
            if (null != moniker)
                {
                moniker.Dispose();
                };
            }

        /// <summary>
        /// The file name resolved from the moniker; IsTargetValid, GetBookmarkTreeIdentifier and
        /// IsLinkToLocalFile all rely on it.
        /// </summary>
        public virtual string GetPath()
            {
            MSDocumentMoniker moniker = CreateMonikerObject();
            string s = moniker.GetFileName();
            if (null != moniker)
                {
                moniker.Dispose();
                }
            return s;
            }



        public virtual ILinkTree LoadBookmarkTree(bool showProgress)
            {
            // The progress flag has no effect on this path.
            return LoadBookmarkTree();
            }

        public virtual ILinkTree LoadBookmarkTree()
            {
            // An invalid leaf yields no bookmark tree; otherwise only an adapter that handles
            // bookmark loading can supply one, and null is returned in every other case.
            if (!m_treeNode.GetValidFlag())
                {
                return null;
                }

            FileLinkAdapter adapter = this.GetFileAdapter();
            if (null != adapter && adapter.HandlesLoadBookmarks())
                {
                return adapter.LoadBookmarkTree();
                }
            return null;
            }

        public virtual bool CanBookmarkTreeContainLinkTypeFilter(LinkTypeFilter filter)
            {
            // Without an adapter no filter can be contained.
            FileLinkAdapter adapter = this.GetFileAdapter();
            if (adapter == null)
                {
                return false;
                }
            else
                {
                return adapter.CanContainLinkTypeFilter(filter);
                }
            }

        public virtual string GetBookmarkTreeIdentifier()
            {
            string uniqueFileIdentifier;
            string path = GetPath();
            if (path != null)
                {   // if we manage to find a full path
                uniqueFileIdentifier = path;
                }
            else
                {                   // otherwise, use the moniker string
                uniqueFileIdentifier = this.GetMonikerString();
                }

            return "File://" + uniqueFileIdentifier;
            }

        public virtual void DiscardBookmarkTreeCachedValue()
            {
            // Nothing to do, because we don't cache our LinkTree.
            }

        public virtual bool IsBookmarkTreeCachedValueStale()
            {
            // We don't cache our LinkTree at all.
            return false;
            }

        /// <summary>
        /// Always true: the bookmark tree is shown as a folder.
        /// </summary>
        public virtual bool IsBookmarkTreeVisibleFolder()
            {
            return true;
            }

        public virtual bool IsBookmarkTreeHarvested()
            {
            // Always true for file links.
            return true;
            }

        public override string ToString()
            {
            return "Moniker: " + "<" + this.GetMonikerString() + ">";
            }

        /// <summary>
        /// rIsLocal receives the local flag so callers can tell why Moniker was not written; only
        /// non-local links get a Moniker value.
        /// </summary>
        public void AddDataToECInstance(ref bool rIsLocal, IECInstance pECInstance)
            {
            bool isLocal = IsLinkToLocalFile();
            rIsLocal = isLocal;
            // No need to force-write the link as local links do not have a moniker string.   
            if (!isLocal)
                {
                pECInstance.SetAsString("Moniker", this.GetMonikerString());
                }
            }

        /// <summary>
        /// The bool is marshalled as a single byte for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsLinkToLocalFile()
            {
            // An embedded target is never treated as local, whatever its path.
            if (IsEmbedded())
                {
                return false;
                }

            string path = this.GetPath();
            ILinkTree owningTree = m_treeNode.GetTree();
            string owningFile = owningTree.GetOwningFile();
            // Local means the resolved path and the owning tree's file compare equal under
            // string.Compare.
            bool bLocal = (0 == string.Compare(path, owningFile));
            return bLocal;
            }


        /// <summary>
        /// Adds at most one spec and skips a null spec.
        /// </summary>
        public void AddAllTargetSpecs(ArrayList specs)
            {
            ILinkTargetSpec spec = GetTargetSpec();
            if (null != spec)
                {
                specs.Add(spec);
                }
            }

        public bool IsEmbedded()
            {
            MSDocumentMoniker moniker = this.CreateMonikerObject();
            bool bEmbedded = moniker.IsEmbedded();
            if (null != moniker)
                {
                moniker.Dispose();
                }

            return bEmbedded;
            }

        /// <summary>
        /// The moniker is resolved against the tree's current owning file. The caller owns the
        /// returned moniker and must dispose it, as every caller in this class does.
        /// </summary>
        public virtual MSDocumentMoniker CreateMonikerObject()
            {
            string monikerString = GetMonikerString();
            string accessString = DesignLinks.GetCurrentOwningFile(GetTreeNode().GetTree());
            return MSDocumentManager.GetInstance().CreateDocumentMoniker(monikerString, accessString, "MS_RFDIR", false);
            }

        }
}
