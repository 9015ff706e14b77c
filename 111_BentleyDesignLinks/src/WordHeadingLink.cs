/*
 * Represents a link to a heading in a Word document. It builds on a FileLink that supplies the
 * path, moniker and file-level target ancestry, and it adds a list of WordHeadingInfo entries: the
 * target heading at index 0, followed by its enclosing headings, as SetData assembles them from a
 * parent link. The heading's children are offered as a sub-tree cached in m_subTree.
 * LoadBookmarkTree triggers UpdateSubTree on the first request, and SetBranch stores the result
 * and marks it calculated. FromECInstance and AddDataToECInstance move the file data and the
 * heading list to and from an EC instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Internal.MicroStation;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.MicroStation;
using Bentley.Interop.MicroStationDGN;
using Bentley.UI.Controls.WinForms;

namespace Bentley.DesignLinks
{
    internal partial class WordHeadingLink : IWordRegionLink, IBookmarkProvider
    {
        protected ILinkTreeLeaf m_treeNode;
        protected FileLink m_fileLink;
        /// <summary>
        /// Heading chain with the target heading first and each enclosing heading after it. It is
        /// null after the single-argument constructor until SetData or FromECInstance fills it.
        /// </summary>
        protected ArrayList m_headingInfoArray;
        protected WordRegionType m_regionType;
        /// <summary>
        /// Cached child-heading tree. Once m_subTreeCalculated is true, a null here is a stored
        /// result meaning SetBranch received no branch.
        /// </summary>
        protected ILinkTree m_subTree;
        protected bool m_subTreeCalculated;

        /// <summary>
        /// Copy constructor: it builds a new FileLink for the destination but refers to the
        /// source's heading list and cached sub-tree objects. It also copies the calculated flag,
        /// so a copy of a link whose tree was already computed returns that same tree.
        /// </summary>
        public WordHeadingLink(ILinkTreeLeaf leaf, WordHeadingLink source, ILinkTreeSpec destination)
        {
            FileLink sourceFileLink = source.m_fileLink;
            m_treeNode = leaf;
            m_fileLink = (FileLink) null;
            m_headingInfoArray = source.m_headingInfoArray;
            m_regionType = source.m_regionType;
            m_subTree = source.m_subTree;
            m_subTreeCalculated = source.m_subTreeCalculated;
            if (null != sourceFileLink)
            {
                m_fileLink = new FileLink(leaf, sourceFileLink, destination);
            }
        }

        /// <summary>
        /// Starts with the Heading region type, no heading list and no sub-tree, with the
        /// calculated flag cleared so the first LoadBookmarkTree call computes the tree.
        /// </summary>
        public WordHeadingLink(ILinkTreeLeaf leaf)
        {
            m_treeNode = leaf;
            m_fileLink = (FileLink) null;
            m_headingInfoArray = (ArrayList) null;
            m_regionType = WordRegionType.Heading;
            m_subTree = (ILinkTree) null;
            m_subTreeCalculated = false;
            m_fileLink = new FileLink(leaf);
        }

        public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec destination)
        {
            return (ILink)(new WordHeadingLink(leaf, this, destination));
        }

        public virtual ILinkTreeLeaf GetTreeNode()
        {
            return m_treeNode;
        }

        public virtual bool IsTargetFullyQualified(ref string reason)
        {
            return true;
        }

        public virtual int GetImageIndex(NamedImageList imageList, IImageHandler imageHandler)
        {
            return Module1.atk(imageList, imageHandler, "WordBookmark");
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
            string typeName = DesignLinks.GetLocalizedString("Heading");
            string targetName = (string) null;
            int index = 0;
            // Titles are joined innermost first with commas, so [Details, Chapter 1] gives
            // "Details,Chapter 1". An empty list leaves the target name null.
            if (0 < m_headingInfoArray.Count)
            {
                do
                {
                    WordHeadingInfo headingInfo = m_headingInfoArray[index] as WordHeadingInfo;
                    if ((string) null == targetName)
                    {
                        targetName = headingInfo.Title;
                    }
                    else
                    {
                        targetName = targetName + "," + headingInfo.Title;
                    }
                    index = index + 1;
                } while (index < m_headingInfoArray.Count);
            }

            return new LinkTargetSpec(targetKey, typeName, targetName, path);
        }

        /// <summary>
        /// The region key returns this link's tree leaf; every other key is answered by the
        /// FileLink.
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

        /// <summary>
        /// Always releases the target at the file level; the ancestryKey argument is not used
        /// otherwise.
        /// </summary>
        public virtual void ReleaseTargetObject(object target, string ancestryKey)
        {
            m_fileLink.ReleaseTargetObject(target, DesignLinks.TARGETKEY_File);
        }

        public virtual void ReleaseTargetObject(object target)
        {
            ReleaseTargetObject(target, DesignLinks.TARGETKEY_File);
        }

        /// <summary>
        /// This heading's spec comes first and the file link's specs follow, ordering the ancestry
        /// from the heading outward.
        /// </summary>
        public virtual ArrayList GetTargetAncestry()
        {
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
            // File data is read first; if that returns nonzero, 32768 is returned before the
            // heading array is looked at.
            if (0 != m_fileLink.FromECInstance(instance, treeSpec))
            {
                return 32768;
            }

            IECArrayValue headingArray = ((IECValueContainer)instance)["WordHeadingInfoArray"] as IECArrayValue;
            int count = ((ICollection)headingArray).Count;
            // An empty WordHeadingInfoArray leaves the current heading list unchanged.
            if (count > 0)
            {
                m_headingInfoArray = new ArrayList();
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        IECStructValue headingStruct = headingArray[index] as IECStructValue;
                        // Each struct supplies RegionName, WordHeadingStyle and
                        // WordHeadingSequenceNumber, in the constructor's order of title, style
                        // and sequence number. RegionType is not read back.
                        m_headingInfoArray.Add((object)new WordHeadingInfo(((IECValueContainer)headingStruct)["RegionName"].StringValue, ((IECValueContainer)headingStruct)["WordHeadingStyle"].StringValue, ((IECValueContainer)headingStruct)["WordHeadingSequenceNumber"].IntValue));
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
            IECArrayValue headingArray = ((IECValueContainer)ecInstance)["WordHeadingInfoArray"] as IECArrayValue;
            int index = 0;
            // Struct i receives entry i, which keeps the innermost-first order. The RegionName
            // written is the filtered title, so control characters in the original heading text do
            // not reach the instance.
            if (0 < m_headingInfoArray.Count)
            {
                do
                {
                    WordHeadingInfo headingInfo = m_headingInfoArray[index] as WordHeadingInfo;
                    IECStructValue headingStruct = headingArray[index] as IECStructValue;
                    ((IECValueContainer)headingStruct)["WordHeadingStyle"].StringValue = headingInfo.Style;
                    ((IECValueContainer)headingStruct)["RegionName"].StringValue = headingInfo.Title;
                    ((IECValueContainer)headingStruct)["RegionType"].StringValue = "Heading";
                    ((IECValueContainer)headingStruct)["WordHeadingSequenceNumber"].IntValue = headingInfo.SequenceNumber;
                    index = index + 1;
                } while (index < m_headingInfoArray.Count);
            }
        }

        public virtual IECInstance ToECInstance()
        {
            // Uses the schema's WordHeadingLink class, whose WordHeadingInfoArray structs need the
            // four members written below.
            IECInstance instance = DesignLinksSchemaHolder.GetSchema().GetClass("WordHeadingLink").CreateInstance();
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

        /// <summary>
        /// The progress flag is ignored.
        /// </summary>
        public virtual ILinkTree LoadBookmarkTree(bool showProgress)
        {
            return this.LoadBookmarkTree();
        }

        public virtual ILinkTree LoadBookmarkTree()
        {
            // After SetBranch has set the flag, later calls return the cached tree without
            // recomputing it, even when that cached tree is null.
            if (!m_subTreeCalculated)
            {
                UpdateSubTree();
            }
            return m_subTree;
        }

        /// <summary>
        /// Does nothing, so the cached sub-tree and its calculated flag stay as they are;
        /// IsBookmarkTreeCachedValueStale likewise always reports false.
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
            return "WordHeading://" + GetShortDescription();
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

        public virtual void SetData(string title, string style, int sequenceNumber, WordHeadingLink parentLink, FileLink wordFileLink)
        {
            // Builds a new chain with the given heading first and the parent's entries after it in
            // order: a parent chain [Section, Chapter] plus heading Item gives [Item, Section,
            // Chapter]. The parent's WordHeadingInfo objects are added as they are.
            m_headingInfoArray = new ArrayList();
            m_headingInfoArray.Add((object)new WordHeadingInfo(title, style, sequenceNumber));
            if (null != parentLink)
            {
                ArrayList parentHeadingInfoArray = parentLink.m_headingInfoArray;
                if (null != parentHeadingInfoArray)
                {
                    int index = 0;
                    if (0 < parentHeadingInfoArray.Count)
                    {
                        do
                        {
                            m_headingInfoArray.Add(parentLink.m_headingInfoArray[index]);
                            index = index + 1;
                        } while (index < parentLink.m_headingInfoArray.Count);
                    }
                }
            }
            // An explicit file link wins; otherwise the parent's FileLink object is reused. With
            // neither, m_fileLink is kept.
            if (null != wordFileLink)
            {
                m_fileLink = wordFileLink;
            }
            else if (null != parentLink)
            {
                m_fileLink = parentLink.m_fileLink;
            }
        }

        /// <summary>
        /// Wraps the branch in a LinkTree rooted at this link's file path and tree leaf, and a null
        /// branch caches null. The flag is set either way, so LoadBookmarkTree stops calling
        /// UpdateSubTree.
        /// </summary>
        public void SetBranch(ILinkTreeBranch branch)
        {
            if (null != branch)
            {
                m_subTree = (ILinkTree)(new LinkTree(branch, m_fileLink.GetPath(), GetTreeNode()));
            }
            else
            {
                m_subTree = (ILinkTree) null;
            }
            m_subTreeCalculated = true;
        }

        /// <summary>
        /// Always reports Heading, whatever value m_regionType holds.
        /// </summary>
        public virtual WordRegionType GetTargetType()
        {
            return WordRegionType.Heading;
        }

        /// <summary>
        /// Exposes the list object itself rather than a copy, so entries seen through it are this
        /// link's own chain.
        /// </summary>
        public ArrayList HeadingInfo
        {
            get
            {
                return m_headingInfoArray;
            }
        }

        /// <summary>
        /// Filtered title of the target heading, or null when the list is empty.
        /// </summary>
        public string Title
        {
            get
            {
                if (m_headingInfoArray.Count <= 0)
                {
                    return (string)null;
                }
                return (m_headingInfoArray[0] as WordHeadingInfo).Title;
            }
        }

        /// <summary>
        /// Same value as Title, but it returns null for a null list as well as an empty one.
        /// </summary>
        public virtual string GetTargetName()
        {
            ArrayList headingInfoArray = m_headingInfoArray;
            if (null != headingInfoArray && headingInfoArray.Count > 0)
            {
                return (m_headingInfoArray[0] as WordHeadingInfo).Title;
            }
            return (string) null;
        }

        /// <summary>
        /// Style name of the target heading, or null for a null or empty list.
        /// </summary>
        public virtual string GetStyle()
        {
            ArrayList headingInfoArray = m_headingInfoArray;
            if (null != headingInfoArray && headingInfoArray.Count > 0)
            {
                return (m_headingInfoArray[0] as WordHeadingInfo).Style;
            }
            return (string) null;
        }

        /// <summary>
        /// Sequence number of the target heading, or 0 for a null or empty list.
        /// </summary>
        public virtual int GetMatch()
        {
            ArrayList headingInfoArray = m_headingInfoArray;
            if (null != headingInfoArray && headingInfoArray.Count > 0)
            {
                return (m_headingInfoArray[0] as WordHeadingInfo).SequenceNumber;
            }

            return 0;
        }
    }
}
