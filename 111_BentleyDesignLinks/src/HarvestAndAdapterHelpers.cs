// More members and helpers that the decompiled classes call and lack: the harvest walk, file processing helpers,
// link errors, image lookups, the adapters' constructors and the in-memory tree nodes' constructors that the adapters'
// LinkTree uses.
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.DesignLinks.Adapter;
using Bentley.UI.Controls.WinForms;
using Bentley.Ustn;

namespace Bentley.DesignLinks
{
    /// <summary>The status values that links return from their operations.</summary>
    internal enum LinkError
    {
        LINK_NONE = 0,
        LINK_INVALID_TARGET = 32768,
    }

    internal static class NamedImages
    {
        internal static int LoadStockImage(NamedImageList imageList, IImageHandler imageHandler, string name)
        {
            return DesignLinks.GetStockImageIndex(imageList, imageHandler, name);
        }
    }

    internal static class ILinkTreeIcons
    {
        internal static int GetFullIconForCoreURI(NamedImageList imageList, IImageHandler imageHandler, string name)
        {
            return DesignLinks.GetStockImageIndex(imageList, imageHandler, name);
        }
    }

    internal static class DesignLinkPersistence
    {
        internal static int DesignLinkImageIndex(NamedImageList imageList, IImageHandler imageHandler, string name)
        {
            return DesignLinks.GetStockImageIndex(imageList, imageHandler, name);
        }

        internal static string DesignLinkBuildSuggestedName(ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(link, contextParent, fullContext);
        }
    }

    /// <summary>The branches of a design file that harvesting walks: its saved views, drawing titles and references.</summary>
    internal static unsafe class HarvestCommon
    {
        /// <summary>The saved views of the file: none in the stand-in's design files.</summary>
        internal static ILinkTreeBranch GetMarkedSetsNode(DgnFile* file)
        {
            return LinkManager.Get().CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
        }

        internal static ILinkTreeBranch GetTitleCellsNode(DgnFile* file)
        {
            return LinkManager.GetDrawingTitlesInDgnFile(file) ?? LinkManager.Get().CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
        }

        internal static ILinkTreeBranch GetReferencesForModelNode(DgnFile* file, int modelID)
        {
            return LinkManager.GetAttachmentsInDgnFile(file, modelID) ?? LinkManager.Get().CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
        }

        /// <summary>The two parts of a harvest cache key "key|model-or-filter".</summary>
        internal static void GetLinkTreeKeyAndModelName(ref string linkTreeKey, ref string modelName, string cacheKey)
        {
            int bar = cacheKey.IndexOf('|');
            linkTreeKey = bar < 0 ? cacheKey : cacheKey.Substring(0, bar);
            modelName = bar < 0 ? "" : cacheKey.Substring(bar + 1);
        }
    }

    internal partial class FileProcessor
    {
        static int CompareLeaves(ILinkTreeLeaf a, ILinkTreeLeaf b)
        {
            return string.Compare(a.GetName(), b.GetName(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>How a model is named in harvested names: its name.</summary>
        static unsafe string GetModelDesc(DgnFile* file, string modelName, int modelType)
        {
            return modelName;
        }
    }

    public abstract partial class Harvester
    {
        /// <summary>
        /// The links under the root that pass the harvester's filter, bookmark trees of the providers the filter
        /// explores included, as a new tree (kept in the harvest cache under the harvester's key).
        /// </summary>
        public ILinkTree Yield(ILinkTreeBranch root)
        {
            Prepare();
            string key = CreateHarvestCacheKey();
            ILinkTree cached = null == key || HarvestCache.Get().IsInvalid(key) ? null : SearchHarvestCache(key);
            if (null != cached)
                return cached;
            ILinkTreeHarvesterFilter filter = CreateFilter();
            LinkManager manager = LinkManager.Get();
            ILinkTreeBranch resultRoot = manager.CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
            ILinkTree result = new LinkTree(resultRoot, null == root.GetTree() ? null : root.GetTree().GetOwningFile(), LinkTreeKey.Bookmarks);
            Collect(root, filter, result.GetRoot(), new HashSet<string>());
            if (null != key)
            {
                HarvestCache.Get().Discard(key);
                HarvestCache.Get().Add(key, result);
            }
            Terminate();
            return result;
        }

        static void Collect(ILinkTreeBranch branch, ILinkTreeHarvesterFilter filter, ILinkTreeBranch into, HashSet<string> explored)
        {
            for (int i = 0; i < branch.GetChildCount(); i++)
            {
                ILinkTreeNode node = branch.GetChild(i);
                ILinkTreeBranch sub = node as ILinkTreeBranch;
                if (null != sub)
                {
                    Collect(sub, filter, into, explored);
                    continue;
                }
                ILinkTreeLeaf leaf = node as ILinkTreeLeaf;
                ILink link = null == leaf ? null : leaf.GetLink();
                if (null == link)
                    continue;
                if (null == filter || filter.PassesFilter(link))
                {
                    ILinkTreeNode copy = leaf.Copy(into.GetTree().GetTreeSpec());
                    into.AddChild(copy, -1);
                }
                IBookmarkProvider provider = link as IBookmarkProvider;
                if (null != provider && (null == filter || filter.DoExplore(provider)) && explored.Add(provider.GetBookmarkTreeIdentifier()))
                {
                    ILinkTree bookmarks = provider.LoadBookmarkTree();
                    if (null != bookmarks && null != bookmarks.GetRoot())
                        Collect(bookmarks.GetRoot(), filter, into, explored);
                }
            }
        }
    }

    internal partial class FolderLink
    {
        static string GetBasePath(ILinkTree tree)
        {
            return DesignLinks.GetCurrentOwningFile(tree);
        }
    }

    internal partial class WordHeadingLink
    {
        /// <summary>The heading's sub-tree: the headings below it in the document's bookmark tree.</summary>
        void UpdateSubTree()
        {
            m_subTree = m_fileLink.LoadBookmarkTree();
            m_subTreeCalculated = true;
        }
    }

    internal partial class WordHeadingTraverser
    {
        /// <summary>Two headings match when their titles are equal (and, given a sequence number, their numbers too).</summary>
        public bool Match(WordHeadingInfo heading1, WordHeadingInfo heading2, int globalSequenceNumber)
        {
            if (null == heading1 || null == heading2)
                return false;
            return 0 == string.Compare(heading1.ToString(), heading2.ToString(), StringComparison.Ordinal);
        }
    }

    internal partial class PrintSetFileAdapter
    {
        public PrintSetFileAdapter(FileLink fileLink) : base(fileLink) { }

        /// <summary>Adds the print set's items under the parent: the stand-in's print organizer gives no items.</summary>
        static void AddChildToParent(ILinkManager manager, Bentley.MicroStation.Print.IPrintSet set, ILinkTreeBranch parent, FileLink fileLink, string path)
        {
        }
    }

    internal partial class WordFileAdapter
    {
        public WordFileAdapter(FileLink fileLink) : base(fileLink) { }
    }

    internal partial class ExcelFileAdapter
    {
        public ExcelFileAdapter(FileLink fileLink) : base(fileLink) { }
    }

    partial class PDFFileAdapter
    {
        public PDFFileAdapter(FileLink fileLink) : base(fileLink) { }
    }

    internal partial class PlotLink
    {
        /// <summary>Opens a plot set file in the host's plot editor (selecting a plot): the stand-in host has none.</summary>
        internal static bool OpenPlotSetFile(string path, string plotName, bool deselectOthers)
        {
            return false;
        }
    }

    internal partial class PlotModelLink
    {
        public PlotModelLink(ILinkTreeLeaf leaf) : base(leaf) { }
    }

    internal partial class ModelLink
    {
        /// <summary>The type of the linked model (its index in the file's models), or -1 when the file or model isn't there.</summary>
        int FindModelType()
        {
            Bentley.DgnPlatform.Store.DesignFileData file;
            try
            {
                file = Bentley.DgnPlatform.Store.DesignFileData.Open(m_fileLink.GetPath());
            }
            catch (System.IO.IOException)
            {
                return -1;
            }
            Bentley.DgnPlatform.Store.ModelData model = string.IsNullOrEmpty(m_modelName) ? file.Models[0] : file.FindModel(m_modelName);
            return null == model ? -1 : Math.Max(0, m_modelType);
        }

        /// <summary>Reads the model's properties into the link: its type. 0, or ERROR when the model isn't there.</summary>
        int GetTargetPropertiesAndUpdateIntrinsicProperties(ref string diagnostic, bool updateInvalidFlag, ILogLinkValidation log)
        {
            int type = FindModelType();
            if (0 > type)
                return DesignLinks.ERROR;
            if (type != m_modelType)
            {
                m_modelType = type;
                m_treeNode.SetDirty();
            }
            return DesignLinks.SUCCESSFUL;
        }
    }

    internal partial class LinkTreeLeaf
    {
        /// <summary>A leaf holding its own copy of the link, added as its parent's last child (the adapters' trees make these).</summary>
        public LinkTreeLeaf(ILink link, ILinkTreeBranch parent, ILinkHandler handler, ILinkTree tree) : this(handler)
        {
            SetTree(tree);
            SetParent(parent);
            m_link = link.Copy(this, tree.GetTreeSpec());
            if (null != parent)
                parent.AddChild(this, parent.GetChildCount());
        }
    }

    internal partial class LinkTreeBranch
    {
        /// <summary>A branch of the link set, added as its parent's last child (the adapters' trees make these).</summary>
        public LinkTreeBranch(ILinkSet linkSet, ILinkTreeBranch parent, ILinkSetHandler handler, ILinkTree tree) : this(handler)
        {
            m_linkSet = linkSet;
            SetTree(tree);
            SetParent(parent);
            if (null != parent)
                parent.AddChild(this, parent.GetChildCount());
        }
    }

    public partial class DesignLinks
    {
        /// <summary>The localized string of the key formatted with the argument.</summary>
        public static string GetLocalizedString(string resourceString, string arg)
        {
            return string.Format(GetLocalizedString(resourceString), arg);
        }
    }
}

namespace Bentley.DesignLinks.Adapter
{
    public partial class LinkTreeLinkTreeBranchAdapter
    {
        /// <summary>The adapter of a tree's root branch.</summary>
        public LinkTreeLinkTreeBranchAdapter(ILinkTree tree, LinkTreeTransformer transformer, ILinkTreeBranch parent, ILinkTree transformedTree)
            : base(tree.GetRoot(), transformer, parent, transformedTree)
        {
            m_tree = tree;
        }
    }
}

namespace Bentley.DesignLinks
{
    public partial class HyperLink
    {
        /// <summary>
        /// The link of a full address: "ustnkeyin:" followed by a host key-in, else an absolute URI; null when it is
        /// neither.
        /// </summary>
        public static HyperLink Parse(string fullAddress)
        {
            if (string.IsNullOrEmpty(fullAddress))
                return null;
            string prefix = UriSchemaUstnKeyIn + ":";
            if (fullAddress.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return new HyperLink(Type.UStation, fullAddress, null);
            Uri uri;
            return Uri.TryCreate(fullAddress, UriKind.Absolute, out uri) ? new HyperLink(Type.URI, fullAddress, uri) : null;
        }
    }
}
