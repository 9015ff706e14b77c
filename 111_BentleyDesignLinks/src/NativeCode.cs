// The design links' native half that the managed classes call (NativeCode, NativeApis) and the helper classes their
// calls name (Utilities, Labeller, ILinkTreeAddHelpers, DesignLinksLinkNameUtilities, DesignLinksUtil,
// BookmarkTreeQuery, IndexTreeBuilder), written from their callers and the module functions of Module1.cs (left out).
// The host functions they reach are the host stand-in's (UstnNativeModule).
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.UI.Controls.WinForms;
using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley.DesignLinks
{
    internal unsafe partial class NativeCode : UstnNativeModule
    {
        protected NativeCode() { }

        internal static void designLinks_registerLinkHandlers()
        {
            FileLinkHandler.RegisterHandler();
            FolderLinkHandler.RegisterHandler();
            ModelLinkHandler.RegisterHandler();
            RegionLinkHandler.RegisterHandler();
            URLLinkHandler.RegisterHandler();
            WordRegionLinkHandler.RegisterHandler();
            WordHeadingLinkHandler.RegisterHandler();
            ExcelSheetLinkHandler.RegisterHandler();
            PDFRegionLinkHandler.RegisterHandler();
            PrintSetLinkHandler.RegisterHandler();
            PrintDefinitionLinkHandler.RegisterHandler();
            PlotSetLinkHandler.RegisterHandler();
            PlotFileLinkHandler.RegisterHandler();
            PlotModelLinkHandler.RegisterHandler();
            LinkLinkSetHandler.RegisterHandler();
            ConfigurationVariableLinkHandler.RegisterHandler();
        }

        internal static void designLinks_registerLinkSetHandlers()
        {
            LinkFolderHandler.RegisterHandler();
            PrintLinkFolderHandler.RegisterHandler();
        }

        internal static void designLinks_registerUserDataHandlers()
        {
            StringUserDataHandler.RegisterHandler();
        }

        /// <summary>The key of the tree an element holds (its root node's handler minor id); false when it holds none.</summary>
        internal static bool GetLinkTreeKey(ref LinkTreeKey key, IElementRef* elemRef)
        {
            foreach (LinkTreeKey k in new[] { LinkTreeKey.Project, LinkTreeKey.Annotation, LinkTreeKey.Bookmarks })
                if (null != elemRef && new PersistentLinkHolder(elemRef, k).HoldsTree)
                {
                    key = k;
                    return true;
                }
            return false;
        }

        internal static uint GetXAttributeId(XAttributeHandle* xAttribute)
        {
            return xAttr_getId(xAttribute);
        }

        /// <summary>A node's property string: the string user data of that id (its sub-id) on the node, or null.</summary>
        internal static string GetNodePropertyString(ILinkTreeNode node, uint id)
        {
            uint appID = DesignLinks.APP_UIDEX_StringUserData, subID = id;
            if (null == node || 0 == node.GetUserDataCount(&appID, &subID))
                return null;
            IStringUserData data = node.GetUserData(&appID, &subID, 0) as IStringUserData;
            return null == data ? null : data.GetString();
        }

        /// <summary>Sets a node's property string as string user data of that id (replacing one there).</summary>
        internal static void SetNodePropertyString(ILinkTreeNode node, uint id, string value, ILinkManager manager)
        {
            uint appID = DesignLinks.APP_UIDEX_StringUserData, subID = id;
            if (null == node)
                return;
            if (0 != node.GetUserDataCount(&appID, &subID))
                node.RemoveUserData(node.GetUserData(&appID, &subID, 0));
            if (null != value)
                node.AddUserData(manager.CreateStringUserData(id, value));
        }

        internal static string BuildSuggestedLinkName(ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(link, contextParent, fullContext);
        }
    }

    /// <summary>The same native half under the name DgnFileAdapter calls it by.</summary>
    internal unsafe class NativeApis : NativeCode
    {
    }

    internal static unsafe class Utilities
    {
        /// <summary>
        /// A text for the link with brief context (ancestor names are added until the name is unique in the parent) or
        /// full context (all ancestor names), "outer, inner".
        /// </summary>
        internal static string BuildLinkName(ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
            string linkName = null;
            if (!fullContext)
            {
                if (null == contextParent)
                    return link.GetTargetSpec().GetNameString();
                foreach (object spec in link.GetTargetAncestry())
                {
                    string name = ((ILinkTargetSpec)spec).GetNameString();
                    if (string.IsNullOrEmpty(name))
                        continue;
                    linkName = null == linkName ? name : name + ", " + linkName;
                    if (0 > contextParent.FindChildIndex(linkName))
                        break;
                }
                return linkName;
            }
            foreach (object spec in link.GetTargetAncestry())
            {
                string name = ((ILinkTargetSpec)spec).GetNameString();
                linkName = null == linkName ? name : name + ", " + linkName;
            }
            return linkName;
        }

        /// <summary>The host keeps model refs of references itself: nothing to free in the stand-in.</summary>
        internal static void FreeModelRef(DgnModelRef* modelRef) { }

        internal static DgnModelRef* mdlModelRef_getParent(DgnModelRef* modelRef) { return modelRef; }

        /// <summary>The filter type of a region type.</summary>
        internal static string GetLinkTypeFilter(RegionType rt)
        {
            switch (rt)
            {
                case RegionType.View: return DesignLinks.LINK_FILTERTYPE_Region_View;
                case RegionType.Fence: return DesignLinks.LINK_FILTERTYPE_Region_Fence;
                case RegionType.Reference: return DesignLinks.LINK_FILTERTYPE_Region_Reference;
                case RegionType.Drawing: return DesignLinks.LINK_FILTERTYPE_Region_Drawing;
                default: return null;
            }
        }

        /// <summary>Whether the target filter is specific enough in that argument for the source filter.</summary>
        internal static bool TestFilterArgument(LinkTypeFilter source, LinkTypeFilter target, string arg)
        {
            if (string.IsNullOrEmpty(arg) || !source.Arguments.ContainsKey(arg))
                return true;
            if (!target.Arguments.ContainsKey(arg))
                return false;
            string sourceValue = source.Arguments[arg];
            if (string.IsNullOrEmpty(sourceValue))
                return true;
            string targetValue = target.Arguments[arg];
            return !string.IsNullOrEmpty(targetValue) && 0 == string.CompareOrdinal(sourceValue, targetValue);
        }
    }

    internal static class Labeller
    {
        internal static string GetContextPath(ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(link, contextParent, fullContext);
        }
    }

    internal static class ILinkTreeAddHelpers
    {
        internal static string FullLinkSuggestedName(ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(link, contextParent, fullContext);
        }
    }

    internal static class DesignLinksLinkNameUtilities
    {
        internal static string Build_SuggestedUrlLinkName(ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(link, contextParent, fullContext);
        }
    }

    internal static class DesignLinksUtil
    {
        /// <summary>The file filter sub-type of a design file format.</summary>
        internal static string DgnFileFormatTypeToString(DgnFileFormatType format)
        {
            switch (format)
            {
                case DgnFileFormatType.Dgn_File: return DesignLinks.LINK_FILTERTYPE_File_DGN;
                case DgnFileFormatType.DWG_File:
                case DgnFileFormatType.DXF_File: return DesignLinks.LINK_FILTERTYPE_File_DWG;
                default: return DesignLinks.LINK_FILTERTYPE_File_Other;
            }
        }
    }

    internal static class BookmarkTreeQuery
    {
        /// <summary>The links of the tree that pass the filter, harvested as the configuration-variable harvester does.</summary>
        internal static ILinkTree QueryLinkTree(ILinkTree sourceTree, string configVarString, string filterString, bool showProgress)
        {
            ConfigVarLinkHarvester harvester = new ConfigVarLinkHarvester();
            harvester.ConfigVarString = configVarString;
            harvester.FilterString = filterString;
            harvester.ShowProgress = showProgress;
            return harvester.Yield(sourceTree.GetRoot());
        }
    }

    internal static class IndexTreeBuilder
    {
        /// <summary>
        /// The trees of a configuration variable's files from the host's indexer server. The stand-in host runs no
        /// indexer server: both trees stay null and the link's bookmark tree is empty.
        /// </summary>
        internal static void GetMonikerListFromIndexerServer(ref ILinkTree extraTree, ref ILinkTree indexedTree, string configVar, string filter, ILinkTreeLeaf leaf)
        {
        }
    }

    public partial class DesignLinks
    {
        public const int SUCCESSFUL = 0;
        public const int ERROR = 32768;

        /// <summary>The index of the named image in the list, added through the handler when missing; -1 when neither.</summary>
        internal static int GetStockImageIndex(NamedImageList imageList, IImageHandler imageHandler, string name)
        {
            if (null == imageList)
                return -1;
            int index = imageList.GetNamedImage(name);
            if (-1 != index || null == imageHandler)
                return index;
            return imageHandler.AddNamedImage(imageList, name);
        }

        internal static int GetCommonImageIndex(NamedImageList imageList, IImageHandler imageHandler, string name)
        {
            return GetStockImageIndex(imageList, imageHandler, name);
        }

        /// <summary>The file that owns the tree now (monikers resolve against it).</summary>
        internal static string GetCurrentOwningFile(ILinkTree tree)
        {
            return null == tree ? null : tree.GetOwningFile();
        }

        internal static unsafe int FindLinkTreeLeafHelper(ref ILinkTreeBranch owningBranch, ref ILinkTreeLeaf leafFound, int* leafIndex, ILinkTreeBranch root, LinkTreeLeafTestDelegate test)
        {
            for (int index = 0; index < root.GetChildCount(); ++index)
            {
                ILinkTreeNode child = root.GetChild(index);
                ILinkTreeLeaf leaf = child as ILinkTreeLeaf;
                leafFound = leaf;
                if (null != leaf)
                {
                    if (test(leaf))
                    {
                        owningBranch = root;
                        *leafIndex = index;
                        return 0;
                    }
                }
                else
                {
                    ILinkTreeBranch branch = child as ILinkTreeBranch;
                    if (null != branch && 0 == FindLinkTreeLeafHelper(ref owningBranch, ref leafFound, leafIndex, branch, test))
                        return 0;
                }
            }
            return -160;
        }

        internal static unsafe ulong elementRef_getElemID(IElementRef* elemRef) { return NativeCode.elementRef_getElemID(elemRef); }
        internal static unsafe DgnCache* elementRef_getCache(IElementRef* elemRef) { return null == elemRef ? null : NativeCode.elementRef_getCache(elemRef); }
    }
}

namespace Bentley.DesignLinks
{
    /// <summary>The formats the host reads design files in (its native enum, as DgnFileAdapter keeps it).</summary>
    internal enum DgnFileFormatType { Other_File = 0, Dgn_File = 1, DWG_File = 2, DXF_File = 3 }

    /// <summary>The status values that the holders return as int.</summary>
    internal static class BentleyStatus
    {
        public const int SUCCESS = 0;
        public const int ERROR = 32768;
    }
}

namespace Bentley.DesignLinks
{
    public partial class DesignLinks
    {
        public const int FAILURE = 32768;
        /// <summary>The index a lookup gives for a missing image or child.</summary>
        public const int NOT_FOUND = -1;
        /// <summary>The child index that appends a child.</summary>
        public const int NULL_CHILD_INDEX = -1;
        /// <summary>The user data id of string user data.</summary>
        public const uint APP_UIDEX_StringUserData = 0x4E535374;

        internal static string BuildLinkSuggestedName(ILink link, ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(link, contextParent, fullContext);
        }

        internal static int GetImageIndexFromModelType(Bentley.UI.Controls.WinForms.NamedImageList imageList, Bentley.UI.Controls.WinForms.IImageHandler imageHandler, string iconName)
        {
            return GetStockImageIndex(imageList, imageHandler, iconName);
        }

        internal static bool LinkTypeFilterArgumentTester(LinkTypeFilter source, LinkTypeFilter target, string arg)
        {
            return Utilities.TestFilterArgument(source, target, arg);
        }

        /// <summary>"Name-2" for "Name-1" (the number after the last '-' increased); null when the name has no such number.</summary>
        internal static string IncrementNameSuffix(string name)
        {
            int dash = null == name ? -1 : name.LastIndexOf('-');
            int n;
            if (dash < 0 || !int.TryParse(name.Substring(dash + 1), out n))
                return null;
            return name.Substring(0, dash + 1) + (n + 1);
        }

        /// <summary>Runs a key-in in the host.</summary>
        internal static void ExecuteKeyin(string keyin)
        {
            Bentley.MicroStation.Session.Instance.Keyin(keyin);
        }

        /// <summary>The harvest cache key of a configuration variable and filter: "configvar|filter" (the filter normalized), or null.</summary>
        static string CacheKey(string configVarString, string filterString)
        {
            if (null == configVarString || null == filterString)
                return null;
            return configVarString + "|" + new LinkTypeFilter(filterString).Format();
        }

        internal static void DiscardLinkSetCacheItem(string configVarString, string filterString)
        {
            string key = CacheKey(configVarString, filterString);
            if (null == key)
                return;
            HarvestCache.Get().Discard(key);
            FilesCache.Get().Discard(configVarString);
        }

        internal static bool IsLinkSetCacheStale(string configVarString, string filterString)
        {
            string key = CacheKey(configVarString, filterString);
            return null != key && (HarvestCache.Get().IsInvalid(key) || FilesCache.Get().IsInvalid(configVarString));
        }

        internal static void InvalidateLinkSetCacheItem(string configVarString, string filterString)
        {
            string key = CacheKey(configVarString, filterString);
            if (null == key)
            {
                HarvestCache.CallICacheInvalidationAsynch();
                return;
            }
            HarvestCache.Get().Invalidate(key);
            FilesCache.Get().Invalidate(configVarString);
        }

        /// <summary>The model types of model links and their filter sub-types.</summary>
        internal static class LINK_MODEL_TYPE
        {
            /// <summary>Sheet for a sheet model (type 1), Markup for a markup one, Drawing for type 3, else Design.</summary>
            internal static string FormatFilterTypeString(int modelType, int isMarkup)
            {
                if (1 == isMarkup)
                    return LINK_FILTERTYPE_Model_Markup;
                switch (modelType)
                {
                    case 1: return LINK_FILTERTYPE_Model_Sheet;
                    case 3: return LINK_FILTERTYPE_Model_Drawing;
                    default: return LINK_FILTERTYPE_Model_Design;
                }
            }
        }
    }

    internal partial class HarvestCache
    {
        Dictionary<string, ILinkTree> m_snapShot;

        /// <summary>Keeps the trees as they are before a harvest.</summary>
        public void SnapShot()
        {
            m_snapShot = new Dictionary<string, ILinkTree>(m_trees);
        }
    }

    internal partial class ConfigurationVariableLink
    {
        /// <summary>Sets the variable's name ("$(NAME)" or an expression of several); invalidating its cached tree when asked.</summary>
        public void SetConfigurationVariableName(string name, bool invalidate)
        {
            if (0 == string.Compare(name, m_cfgVar, StringComparison.Ordinal))
                return;
            if (invalidate && null != m_cfgVar)
                DesignLinks.InvalidateLinkSetCacheItem(ExpandedValue, FilterString);
            m_isExpression = null != name && name.Contains("$(");
            m_cfgVar = name;
            m_treeNode.SetDirty();
        }
    }

    public class LinkTreeAdapterNoPermissionException : System.Exception
    {
        public override string Message
        {
            get { return "The node does not permit this operation through the adapter."; }
        }
    }
}
