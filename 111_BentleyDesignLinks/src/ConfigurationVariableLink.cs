/*
 * Represents a link whose target is a configuration variable, optionally narrowed by a link-type
 * filter string. The link's state is a variable name, a filter string and an expression flag, and
 * it belongs to a tree leaf that is marked dirty when the filter changes. Value yields either the
 * raw name or the name wrapped as "$(name)". The same name, filter and expression flag drive
 * display text, EC round-tripping and bookmark-tree loading. LoadBookmarkTree asks the indexer
 * server for up to two trees, filters the first when a filter is set, and merges the second into
 * the result. ExpandedValue and the filter string together key the link-set cache that the cache
 * methods discard, invalidate or test.
 */
using System;
using System.Collections;
using Bentley.MicroStation;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignLinks
{
    /// <summary>
    /// Implements the ILink interface for a ConfigurationVariable link.
    /// </summary>
    internal partial class ConfigurationVariableLink : IConfigurationVariableLink
    {
        //---------------------------------------------------------------
        // C++ constructors and factory methods

        public ConfigurationVariableLink(ILinkTreeLeaf leaf, ConfigurationVariableLink link, ILinkTreeSpec dest)
        {
            // The copy keeps the source's expression flag and any non-empty name or filter, and
            // attaches to the new leaf. Empty source strings stay null, so emptiness is held as
            // null throughout.
            m_treeNode = leaf;
            m_cfgVar = null;
            m_filterString = null;
            m_isExpression = link.m_isExpression;
            if (!String.IsNullOrEmpty(link.m_cfgVar))
                m_cfgVar = string.Copy(link.m_cfgVar);
            if (!String.IsNullOrEmpty(link.m_filterString))
                m_filterString = string.Copy(link.m_filterString);
        }

        /// <summary>
        /// A new link starts as a plain variable reference with no name and no filter, owned by the
        /// given leaf.
        /// </summary>
        public ConfigurationVariableLink(ILinkTreeLeaf leaf)
        {
            m_treeNode = leaf;
            m_cfgVar = null;
            m_filterString = null;
            m_isExpression = false;
        }

        protected ConfigurationVariableLink()
        {
            // No tree node is attached here, so SetFilterString, which calls SetDirty, needs
            // m_treeNode to be assigned first.
            m_treeNode = null;
            m_cfgVar = null;
            m_filterString = null;
            m_isExpression = false;
        }

        // ILink methods
        public virtual int FromECInstance(IECInstance dataInstance, ILinkTreeSpec spec)
        {
            // The variable name is required; without it the method fails before changing any
            // state.
            if (dataInstance["ConfigurationVariableName"].IsNull)
                return DesignLinks.FAILURE;
            SetConfigurationVariableName(dataInstance["ConfigurationVariableName"].StringValue, false);

            IECPropertyValue v;
            v = dataInstance["ConfigurationVariableFilterString"];
            // The filter is stored directly, without the parsing check and dirty marking that
            // SetFilterString performs.
            if (!v.IsNull)
                m_filterString = v.StringValue;

            v = dataInstance["ConfigurationVariableExpressionFlag"];
            // Any nonzero integer turns the expression flag on; a missing or zero value leaves the
            // flag as it already was.
            if (!v.IsNull && (v.IntValue != 0))
                m_isExpression = true;

            return DesignLinks.SUCCESSFUL;
        }

        public virtual IECInstance ToECInstance()
        {
            ECSchema schema = (ECSchema)DesignLinksSchemaHolder.GetSchema();
            IECClass eclass = schema.GetClass("ConfigurationVariableLink");
            IECInstance retVal = eclass.CreateInstance();

            retVal.SetAsString("ConfigurationVariableName", Name);
            retVal.SetAsString("ConfigurationVariableFilterString", FilterString);

            bool boolArg = m_isExpression;
            // The flag property is written only when the link is an expression, so a plain link
            // leaves it unset, which FromECInstance reads as not an expression.
            if (boolArg)
                retVal["ConfigurationVariableExpressionFlag"].IntValue = boolArg ? 1 : 0;

            return retVal;
        }

        // ILink methods
        public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new ConfigurationVariableLink(leaf, this, dest);
        }

        // ILink methods
        public virtual ILinkTreeLeaf GetTreeNode()
        {
            return m_treeNode;
        }

        // ILink methods
        public virtual bool IsTargetFullyQualified(ref string pReasonMessage)
        {
            return true;
        }

        // ILink methods
        public virtual int Follow(ILinkFollowLog log)
        {
            // Following this link does nothing and always reports success.
            return DesignLinks.SUCCESSFUL;
        }

        // ILink methods
        public virtual int GetImageIndex(NamedImageList imageList, IImageHandler imageHandler)
        {
            int retVal;
            String imageName = "ConfigVarFolderLink";
            // A filtered link first tries a filter-specific image, for example
            // "ConfigVarFolderLink_" plus the filter's short format joined by '_', and falls back
            // to the base "ConfigVarFolderLink" image when that name is NOT_FOUND.
            if (null != FilterString)
            {
                LinkTypeFilter filter = new LinkTypeFilter (FilterString);
                String imageName2 = imageName + "_" + filter.ShortFormat ('_');
                retVal = DesignLinks.GetCommonImageIndex(imageList, imageHandler, imageName2);
                if (DesignLinks.NOT_FOUND != retVal)
                    return retVal;
            }
            return DesignLinks.GetCommonImageIndex(imageList, imageHandler, imageName);
        }

        // ILink methods
        public virtual String GetShortDescription()
        {
            // Examples: name "MS_DEF" with filter "F" gives "{F}MS_DEF"; with no filter it gives
            // "MS_DEF"; with no name it gives an empty string whatever the filter.
            if (String.IsNullOrEmpty(m_cfgVar))
                return String.Empty;

            if (!String.IsNullOrEmpty(m_filterString))
                return "{" + m_filterString + "}" + m_cfgVar;

            return m_cfgVar;
        }

        // ILink methods
        public virtual ILinkTargetSpec GetTargetSpec()
        {
            String targetTag = DesignLinks.TARGETKEY_System;
            String path = DesignLinks.GetLocalizedString("TXT_LINKTYPE_ConfigurationVariable");
            String target = GetShortDescription();
            // The suffix is the resolved reference form from Value, not the raw name.
            String suffix = Value;

            return new LinkTargetSpec(targetTag, path, target, suffix);
        }

        // ILink methods
        public virtual object GetTargetObject(String ancestryKey)
        {
            // Only the system ancestry key yields a target; null, empty or any other key returns
            // null.
            if ((null == ancestryKey) || (0 == ancestryKey.Length))
                return null;
            if (!ancestryKey.Equals(DesignLinks.TARGETKEY_System))
                return null;
            return Value;
        }

        // ILink methods
        public virtual object GetTargetObject()
        {
            return GetTargetObject(DesignLinks.TARGETKEY_System);
        }

        // ILink methods
        public virtual void ReleaseTargetObject(object target, String ancestryKey)
        {
        }

        // ILink methods
        public virtual void ReleaseTargetObject(object target)
        {
        }

        // ILink methods
        public virtual ArrayList GetTargetAncestry()
        {
            // The ancestry holds exactly one spec, because this link has no parent file or model.
            ArrayList retVal = new ArrayList();
            ILinkTargetSpec spec = GetTargetSpec();
            retVal.Add(spec);

            return retVal;
        }

        // ILink methods
        public virtual String BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext)
        {
            return DesignLinks.BuildLinkSuggestedName(this, contextParent, fullContext);
        }

        // ILink methods
        public virtual LinkTypeFilter GetLinkTypeFilter()
        {
            return null;
        }

        // IConfigurationVariableLink methods
        public virtual void Initialize(String configVar, String filter)
        {
            // Both setters are called with invalidate set to false, so initialization never
            // touches the link-set cache, unlike the Name and FilterString property setters.
            SetConfigurationVariableName(configVar, false);
            SetFilterString(filter, false);
        }

        // IConfigurationVariableLink methods
        public virtual String Name
        {
            get
            {
                return m_cfgVar;
            }
            set
            {
                SetConfigurationVariableName(value, true);
            }
        }

        // IConfigurationVariableLink methods
        public virtual String Value
        {
            get
            {
                // Example: name "MS_DEF" gives "$(MS_DEF)" for a plain link and "MS_DEF" for an
                // expression; an empty name gives null.
                if (String.IsNullOrEmpty(m_cfgVar))
                    return null;
                if (m_isExpression)
                    return Name;
                else
                    return "$(" + Name + ")";
            }
        }

        // IConfigurationVariableLink methods
        public virtual String FilterString
        {
            get
            {
                return m_filterString;
            }
            set
            {
                SetFilterString(value, true);
            }
        }

        // IConfigurationVariableLink methods
        public virtual ILinkTree LoadBookmarkTree(bool showProgress)
        {
            ILinkTree xtree = null;
            ILinkTree tree1 = null;
            ILinkTree tree2 = null;

            string configVar = Name;
            // The query string is built the same way as Value, so the indexer receives "$(name)"
            // unless the link is an expression.
            if (!m_isExpression)
                configVar = "$(" + Name + ")";

            // Both trees come back through ref parameters; the first one is the main tree and the
            // second one supplies extra children.
            IndexTreeBuilder.GetMonikerListFromIndexerServer(ref tree2, ref tree1,
                configVar, FilterString, GetTreeNode());

            // Without a main tree, the second tree is returned as it is, or null when there is
            // none.
            if (tree1 == null)
            {
                if (tree2 != null)
                    return tree2;
                return null;
            }

            // With a filter set, the main tree is queried against ExpandedValue and the filter. If
            // the query returns null, the whole load returns null, even when a second tree exists.
            if (null != FilterString)
            {
                xtree = BookmarkTreeQuery.QueryLinkTree(tree1, this.ExpandedValue, FilterString, showProgress);
                if (null == xtree)
                    return null;
            }
            else
            {
                xtree = tree1;
            }

            // The result is rebuilt as a new tree whose root and owning file come from the chosen
            // tree, but which belongs to this link's leaf.
            ILinkTree tree3
                = new LinkTree(xtree.GetRoot(), xtree.GetOwningFile(), m_treeNode);
            
            // Each top-level child of the second tree's root is added under the new root, passing
            // NULL_CHILD_INDEX as the position.
            if ((null != tree2) && (null != tree3))
            {
                ILinkTreeBranch parent = tree3.GetRoot();
                ILinkTreeBranch xroot = tree2.GetRoot();
                int childrenCount = xroot.GetChildCount();
                for (int i = 0; i < childrenCount; i++)
                    parent.AddChild(xroot.GetChild(i), DesignLinks.NULL_CHILD_INDEX);
            }

            return tree3;
        }

        // IConfigurationVariableLink methods
        public virtual ILinkTree LoadBookmarkTree()
        {
            return LoadBookmarkTree(false);
        }

        // IConfigurationVariableLink methods
        public virtual void DiscardBookmarkTreeCachedValue()
        {
            // Uses the same ExpandedValue and filter key that InvalidateCachedContents and
            // IsBookmarkTreeCachedValueStale use.
            DesignLinks.DiscardLinkSetCacheItem(this.ExpandedValue, this.FilterString);
        }

        // IConfigurationVariableLink methods
        public virtual bool IsBookmarkTreeCachedValueStale()
        {
            // A link whose value cannot be expanded always counts as stale. An unfiltered link
            // never counts as stale. Only a link with both an expanded value and a filter consults
            // the link-set cache.
            String expValue = ExpandedValue;
            if (null == expValue)
                return true;
            String filterStr = FilterString;
            if (null == filterStr)
                return false;
            return DesignLinks.IsLinkSetCacheStale(expValue, filterStr);
        }

        // IConfigurationVariableLink methods
        public virtual String GetBookmarkTreeIdentifier()
        {
            string bidentity = "CfgVar://" + GetShortDescription();
            return bidentity;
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

        public void SetFilterString(String filter, bool invalidate)
        {
            // An empty filter is treated as null, so clearing and removing a filter are the same
            // operation.
            if (String.IsNullOrEmpty(filter))
                filter = null;

            // Setting the same filter again, or null over null, returns early, so the node is not
            // marked dirty.
            if (0 == String.Compare(filter, m_filterString, StringComparison.Ordinal))
                return;

            // A non-null filter that LinkTypeFilter.Parse rejects is silently ignored and the old
            // filter is kept.
            if ((null != filter) && (null == LinkTypeFilter.Parse(filter)))
                return;

            m_filterString = filter;
           
            // The node is marked dirty before the optional cache invalidation. Invalidation runs
            // after assignment, so it uses the new filter as the cache key.
            m_treeNode.SetDirty();
            if (invalidate)
                InvalidateCachedContents();
        }

        public void InvalidateCachedContents()
        {
            // The cache entry is keyed by the current ExpandedValue and FilterString, so it must
            // run after any change it is meant to reflect.
            DesignLinks.InvalidateLinkSetCacheItem(this.ExpandedValue, this.FilterString);
        }

        //---------------------------------------------------------------
        // Implementation fields

        protected ILinkTreeLeaf m_treeNode;
        /// <summary>
        /// Variable name without "$()" wrapping; null when unset.
        /// </summary>
        protected String m_cfgVar;
        protected String m_filterString;
        /// <summary>
        /// When true, the name is used verbatim as the value instead of being wrapped as a variable
        /// reference.
        /// </summary>
        protected bool m_isExpression;
    } // class ConfigurationVariableLink
} // namespace Bentley.DesignLinks
