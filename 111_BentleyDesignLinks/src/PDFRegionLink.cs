/*
 * Represents a link to a bookmark inside a PDF. It builds on a FileLink that supplies the path,
 * moniker, file adapter and file-level target ancestry, and it adds a list of PDFRegionInfo
 * entries that name the bookmark and its ancestors. Index 0 of that list is the target bookmark
 * and each later entry is the next enclosing bookmark. SetData builds the list in this order, and
 * GetBookmark relies on it to resolve the chain from the outermost entry inward. Follow,
 * IsTargetValid and LoadBookmarkTree open the document through the adapter, resolve the bookmark
 * and then dispose the document, while FromECInstance and AddDataToECInstance move the file data
 * and the region list to and from an EC instance.
 */
using System;
using Bentley.PDFLibInterface;
using System.Collections;
using Bentley.MicroStation;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Internal.MicroStation;
using Bentley.UI.Controls.WinForms;

namespace Bentley.DesignLinks
{
    internal class PDFRegionLink : IPDFRegionLink, IBookmarkProvider
    {
        /// <summary>
        /// Leaf in the link tree that owns this link; it is handed back as the region-level target
        /// object and used as the root leaf of any tree built by LoadBookmarkTree.
        /// </summary>
        protected ILinkTreeLeaf m_treeNode;
        protected FileLink m_fileLink;
        /// <summary>
        /// Region chain with the innermost bookmark first. It is null after the single-argument
        /// constructor until SetData, SetTarget or FromECInstance fills it.
        /// </summary>
        protected ArrayList m_regionInfoArray;

        /// <summary>
        /// Copy constructor: the new link gets its own FileLink built from the source's one for the
        /// destination, but it refers to the same region list object as the source. The methods
        /// here replace that list rather than editing it, so neither link changes the other's
        /// chain.
        /// </summary>
        public PDFRegionLink(ILinkTreeLeaf leaf, PDFRegionLink source, ILinkTreeSpec destination)
        {
            FileLink sourceFileLink = source.m_fileLink;
            m_treeNode = leaf;
            m_fileLink = (FileLink) null;
            m_regionInfoArray = source.m_regionInfoArray;
            if (null != sourceFileLink)
            {
                m_fileLink = new FileLink(leaf, sourceFileLink, destination);
            }
        }

        /// <summary>
        /// Starts with no region list and a fresh FileLink for the leaf. A region list has to be
        /// set before Title, GetTargetSpec, GetMatch or AddDataToECInstance is used, since they
        /// read its Count.
        /// </summary>
        public PDFRegionLink(ILinkTreeLeaf leaf)
        {
            m_treeNode = leaf;
            m_fileLink = (FileLink) null;
            m_regionInfoArray = (ArrayList) null;
            m_fileLink = new FileLink(leaf);
        }

        public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec destination)
        {
            return (ILink)(new PDFRegionLink(leaf, this, destination));
        }

        public virtual ILinkTreeLeaf GetTreeNode()
        {
            return m_treeNode;
        }

        /// <summary>
        /// True only when a PDF adapter is available, it yields a document and the stored chain
        /// resolves to a bookmark, counting GetBookmark's fallback lookup.
        /// </summary>
        public virtual bool IsTargetValid()
        {

            FileLink fileLink = m_fileLink;
            if (null == fileLink)
            {

                return false;
            }
            PDFFileAdapter fileAdapter = fileLink.GetFileAdapter() as PDFFileAdapter;
            if (null == fileAdapter)
            {

                return false;
            }
            IDocument document = fileAdapter.GetDocument();
            if (null == document)
            {

                return false;
            }
            bool isValid = false;
            if (null == GetBookmark(document))
            {
                isValid = false;
            }
            else
            {
                isValid = true;
            }
            // The document is disposed whether or not the bookmark was found; the earlier returns
            // happen before any document exists or when none was returned.
            document.Dispose();
            return isValid;
        }

        public virtual bool IsTargetFullyQualified(ref string reason)
        {
            return true;
        }

        /// <summary>
        /// Returns 0 after showing the bookmark in the reader, or 32768 after logging through
        /// Module1.atm when the file or the bookmark cannot be reached.
        /// </summary>
        public virtual int Follow(ILinkFollowLog followLog)
        {

            PDFFileAdapter fileAdapter = m_fileLink.GetFileAdapter() as PDFFileAdapter;
            if (null == fileAdapter)
            {
                Module1.atm(followLog, "ERROR_FileNotFound", m_fileLink.GetShortDescription(), 32768);
                return 32768;
            }
            IDocument document = fileAdapter.GetDocument();
            if (null == document)
            {
                Module1.atm(followLog, "ERROR_FileNotFound", m_fileLink.GetShortDescription(), 32768);
                return 32768;
            }
            IBookmark bookmark = GetBookmark(document);
            if (null == bookmark)
            {
                // When the bookmark cannot be resolved, the document itself is still shown in the
                // reader before the error is logged, the document disposed and 32768 returned.
                Reader.Show((IDocument)document);
                Module1.atm(followLog, "ERROR_PdfBookmarkNotFound", (string)null, 32768);
                document.Dispose();
                return 32768;
            }
            Reader.Show((IBookmark)bookmark);
            document.Dispose();
            return 0;
        }

        public virtual int GetImageIndex(NamedImageList imageList, IImageHandler imageHandler)
        {
            return Module1.atk(imageList, imageHandler, "PDFBookmarkLink");
        }

        public virtual string GetShortDescription()
        {
            string fileDescription = m_fileLink.GetShortDescription();
            string title = Title;
            return fileDescription + "; " + title;
        }

        public virtual ILinkTargetSpec GetTargetSpec()
        {
            string path = GetPath();
            string targetKey = DesignLinks.TARGETKEY_Region;
            string typeName = DesignLinks.GetLocalizedString("Bookmark");
            string targetName = (string) null;
            int index = 0;
            // Titles are joined innermost first with commas, so the chain [Detail, Section 2]
            // gives "Detail,Section 2". An empty list leaves the target name null.
            if (0 < m_regionInfoArray.Count)
            {
                do
                {
                    PDFRegionInfo regionInfo = m_regionInfoArray[index] as PDFRegionInfo;
                    if ((string) null == targetName)
                    {
                        targetName = regionInfo.Title;
                    }
                    else
                    {
                        targetName = targetName + "," + regionInfo.Title;
                    }
                    index = index + 1;
                } while (index < m_regionInfoArray.Count);
            }

            return new LinkTargetSpec(targetKey, typeName, targetName, path);
        }

        /// <summary>
        /// The region key resolves to this link's own tree leaf; every other key is passed on to
        /// the FileLink, which answers for the file-level targets.
        /// </summary>
        public virtual object GetTargetObject(string ancestryKey)
        {
            if (!ancestryKey.Equals(DesignLinks.TARGETKEY_Region))
            {
                return (object)m_fileLink.GetTargetObject(ancestryKey);
            }
            return (object)m_treeNode;
        }

        public virtual object GetTargetObject()
        {
            return GetTargetObject(DesignLinks.TARGETKEY_Region);
        }

        public virtual void ReleaseTargetObject(object target, string ancestryKey)
        {
            // Nothing is released for the region key, because GetTargetObject only handed back the
            // tree leaf for it.
            if (!ancestryKey.Equals(DesignLinks.TARGETKEY_Region))
            {
                m_fileLink.ReleaseTargetObject(target, ancestryKey);
            }
        }

        public virtual void ReleaseTargetObject(object target)
        {
            ReleaseTargetObject(target, DesignLinks.TARGETKEY_Region);
        }

        public virtual System.Collections.ArrayList GetTargetAncestry()
        {
            // The region spec goes first and the file link appends its specs after it, so the
            // ancestry runs from the bookmark outward to the file.
            ArrayList ancestry = new ArrayList();
            ancestry.Add((object)GetTargetSpec());
            m_fileLink.AddAllTargetSpecs(ancestry);
            return ancestry;
        }

        public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext)
        {
            return Module1.atl(this, contextParent, fullContext);
        }

        public virtual LinkTypeFilter GetLinkTypeFilter()
        {
            return null;
        }

        public virtual int FromECInstance(IECInstance instance, ILinkTreeSpec treeSpec)
        {
            // File data is read first; if that returns nonzero, 32768 is returned and the region
            // list is left untouched.
            if (0 != m_fileLink.FromECInstance(instance, treeSpec))
            {
                return 32768;
            }

            IECArrayValue regionArray = ((IECValueContainer)instance)["PDFRegionInfoArray"] as IECArrayValue;
            int count = ((ICollection)regionArray).Count;
            // An empty PDFRegionInfoArray leaves m_regionInfoArray as it was, which is null for a
            // link made by the single-argument constructor.
            if (count > 0)
            {
                m_regionInfoArray = new ArrayList();
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        IECStructValue regionStruct = regionArray[index] as IECStructValue;
                        // Only RegionName and PDFRegionSequenceNumber are read back; the
                        // RegionType that AddDataToECInstance writes is not consulted, and every
                        // entry becomes a bookmark entry.
                        m_regionInfoArray.Add((object)new PDFRegionInfo(((IECValueContainer)regionStruct)["RegionName"].StringValue, ((IECValueContainer)regionStruct)["PDFRegionSequenceNumber"].IntValue));
                        index = index + 1;
                    } while (index < count);
                }
            }
            return 0;
        }

        public void AddDataToECInstance(IECInstance ecInstance)
        {
            bool includeFileData = false;
            m_fileLink.AddDataToECInstance(ref includeFileData, ecInstance);
            IECArrayValue regionArray = ((IECValueContainer)ecInstance)["PDFRegionInfoArray"] as IECArrayValue;
            int index = 0;
            // Entry i of the list is written into struct i of PDFRegionInfoArray in the same
            // innermost-first order, so FromECInstance rebuilds an identical chain. RegionType is
            // always written as "Bookmark".
            if (0 < m_regionInfoArray.Count)
            {
                do
                {
                    PDFRegionInfo regionInfo = m_regionInfoArray[index] as PDFRegionInfo;
                    IECStructValue regionStruct = regionArray[index] as IECStructValue;
                    ((IECValueContainer)regionStruct)["RegionType"].StringValue = "Bookmark";
                    ((IECValueContainer)regionStruct)["RegionName"].StringValue = regionInfo.Title;
                    ((IECValueContainer)regionStruct)["PDFRegionSequenceNumber"].IntValue = regionInfo.SequenceNumber;
                    index = index + 1;
                } while (index < m_regionInfoArray.Count);
            }
        }

        public virtual IECInstance ToECInstance()
        {
            // Creates an empty instance of the schema's PDFRegionLink class and fills it through
            // AddDataToECInstance. That class therefore needs a PDFRegionInfoArray whose structs
            // have RegionType, RegionName and PDFRegionSequenceNumber.
            IECInstance instance = DesignLinksSchemaHolder.GetSchema().GetClass("PDFRegionLink").CreateInstance();
            AddDataToECInstance(instance);
            return instance;
        }

        public virtual void SetMonikerString(string monikerString)
        {
            m_fileLink.SetMonikerString(monikerString);
        }

        public virtual string GetMonikerString()
        {
            return m_fileLink.GetMonikerString();
        }

        public virtual void SetPath(string path)
        {
            m_fileLink.SetPath(path);
        }

        public virtual string GetPath()
        {
            return m_fileLink.GetPath();
        }

        public virtual MSDocumentMoniker CreateMonikerObject()
        {
            return m_fileLink.CreateMonikerObject();
        }

        public virtual ILinkTree LoadBookmarkTree(bool showProgress)
        {
            // The progress flag is ignored; the tree is built the same way either way.
            return this.LoadBookmarkTree();
        }

        /// <summary>
        /// Builds a new tree on every call, with nothing cached. It returns null when there is no
        /// PDF adapter or when the stored chain does not resolve to a bookmark.
        /// </summary>
        public virtual ILinkTree LoadBookmarkTree()
        {
            PDFFileAdapter fileAdapter = m_fileLink.GetFileAdapter() as PDFFileAdapter;
            if (null != fileAdapter)
            {
                IDocument document = fileAdapter.GetDocument();
                IBookmark bookmark = GetBookmark(document);
                if (null != bookmark)
                {
                    ILinkManager manager = DesignLinks.GetManager();
                    ILinkTreeBranch branch = manager.CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
                    ILinkTree tree = new LinkTree(branch, GetPath(), GetTreeNode());
                    // Only direct children of the resolved bookmark become leaves, and only those
                    // whose action is GoTo; other sub-bookmarks are skipped.
                    IEnumerator enumerator = bookmark.SubBookmarks.GetEnumerator();
                    enumerator.Reset();
                    int childIndex = 0;
                    if (enumerator.MoveNext())
                    {
                        do
                        {
                            IBookmark subBookmark = enumerator.Current as IBookmark;
                            if (IAction.Type.GoTo == subBookmark.Action.ActionType)
                            {
                                ILinkTreeLeaf leaf = manager.CreateLink(DesignLinks.LINK_TYPEKEY_PDFRegion);
                                PDFRegionLink regionLink = leaf.GetLink() as PDFRegionLink;
                                leaf.SetName(subBookmark.Title);
                                // childIndex advances only when AddChild returns 0, so a rejected
                                // child leaves no gap in the positions given to later children.
                                if (0 == branch.AddChild(leaf, childIndex))
                                {
                                    childIndex = childIndex + 1;
                                }
                                // With this link as parent and a null file link, the child's chain
                                // becomes [sub-bookmark, then this chain], and the child shares
                                // this link's FileLink object.
                                regionLink.SetData(subBookmark, this, (FileLink)null);
                            }
                        } while (enumerator.MoveNext());
                    }
                    if (null != document)
                    {
                        document.Dispose();
                    }

                    return tree;
                }
                if (null != document)
                {
                    document.Dispose();
                }
            }

            return null;
        }

        /// <summary>
        /// Empty because LoadBookmarkTree keeps no cached tree to throw away, which is also why
        /// IsBookmarkTreeCachedValueStale returns false.
        /// </summary>
        public virtual void DiscardBookmarkTreeCachedValue()
        {
        }

        public virtual bool IsBookmarkTreeCachedValueStale()
        {
            return false;
        }

        public virtual string GetBookmarkTreeIdentifier()
        {
            return "PDFRegion://" + GetShortDescription();
        }

        public virtual bool IsBookmarkTreeVisibleFolder()
        {
            return false;
        }

        public virtual bool IsBookmarkTreeHarvested()
        {
            return false;
        }

        public virtual bool CanBookmarkTreeContainLinkTypeFilter(LinkTypeFilter filter)
        {
            return false;
        }

        /// <summary>
        /// Builds a new chain with bookmarkIn first and the parent link's entries after it in their
        /// existing order: for a parent chain [B, A] and bookmark C, the result is [C, B, A]. The
        /// parent's PDFRegionInfo objects are added as they are, not copied.
        /// </summary>
        public virtual void SetData(IBookmark bookmarkIn, PDFRegionLink pdfRegionLink, FileLink pdfFileLink)
        {
            m_regionInfoArray = new ArrayList();
            m_regionInfoArray.Add((object)new PDFRegionInfo(bookmarkIn.Title, bookmarkIn.SequenceNumber));
            if (null != pdfRegionLink)
            {
                ArrayList parentRegionInfoArray = pdfRegionLink.m_regionInfoArray;
                if (null != parentRegionInfoArray)
                {
                    int index = 0;
                    if (0 < parentRegionInfoArray.Count)
                    {
                        do
                        {
                            m_regionInfoArray.Add(pdfRegionLink.m_regionInfoArray[index]);
                            index = index + 1;
                        } while (index < pdfRegionLink.m_regionInfoArray.Count);
                    }
                }
            }
            // An explicit file link wins; otherwise the parent's FileLink object is reused. With
            // neither one given, m_fileLink keeps its current value.
            if (null != pdfFileLink)
            {
                m_fileLink = pdfFileLink;
            }
            else if (null != pdfRegionLink)
            {
                m_fileLink = pdfRegionLink.m_fileLink;
            }
        }

        /// <summary>
        /// Only the Bookmark type is handled; for any other type the call changes nothing. The
        /// chain becomes this single entry, with match stored as its sequence number.
        /// </summary>
        public virtual void SetTarget(PDFRegionType regionType, string regionName, int match)
        {
            if (regionType == PDFRegionType.Bookmark)
            {
                m_regionInfoArray = new ArrayList();
                m_regionInfoArray.Add((object)new PDFRegionInfo(regionName, match));
            }
        }

        public virtual PDFRegionType GetTargetType()
        {
            return PDFRegionType.Bookmark;
        }

        public virtual string GetTargetName()
        {
            return Title;
        }

        /// <summary>
        /// Returns the innermost entry's sequence number, or 0 when the list is empty.
        /// </summary>
        public virtual int GetMatch()
        {
            if (m_regionInfoArray.Count <= 0)
            {
                return 0;
            }
            return (m_regionInfoArray[0] as PDFRegionInfo).SequenceNumber;
        }

        /// <summary>
        /// Walks the chain from its last, outermost entry: that entry is looked up in the document,
        /// and each earlier entry is looked up under the bookmark just found. For [C, B, A] it
        /// finds A in the document, then B under A, then C under B. A null document or a null list
        /// gives null.
        /// </summary>
        public IBookmark GetBookmark(IDocument pdfDocumentIn)
        {
            if (null != pdfDocumentIn)
            {
                ArrayList regionInfoArray = m_regionInfoArray;
                if (null != regionInfoArray)
                {
                    int count = regionInfoArray.Count;
                    IBookmark bookmark = (IBookmark)null;
                    int index = count - 1;
                    if (index >= 0)
                    {
                        do
                        {
                            PDFRegionInfo regionInfo = m_regionInfoArray[index] as PDFRegionInfo;
                            if (index == count - 1)
                            {
                                bookmark = pdfDocumentIn.FindBookmark(regionInfo.Title, regionInfo.SequenceNumber, false);
                            }
                            else
                            {
                                bookmark = bookmark.FindBookmark(regionInfo.Title, regionInfo.SequenceNumber, false);
                            }
                            // Stopping here leaves bookmark null, which sends control to the
                            // fallback lookup below.
                            if (null == bookmark)
                            {
                                break;
                            }
                            index = index - 1;
                        } while (index >= 0);
                    }
                    // Fallback: the document is asked for the innermost entry alone by title and
                    // sequence number, with true instead of false as the last argument.
                    if (null == bookmark && count > 0)
                    {
                        PDFRegionInfo firstRegionInfo = m_regionInfoArray[0] as PDFRegionInfo;
                        bookmark = pdfDocumentIn.FindBookmark(firstRegionInfo.Title, firstRegionInfo.SequenceNumber, true);
                    }
                    return bookmark;
                }
            }

            return null;
        }

        /// <summary>
        /// Title of the innermost bookmark, or null when the list is empty.
        /// </summary>
        public string Title
        {
            get
            {
                if (m_regionInfoArray.Count <= 0)
                {
                    return (string)null;
                }
                return (m_regionInfoArray[0] as PDFRegionInfo).Title;
            }
        }

    }
}
