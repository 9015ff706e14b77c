/*
 * Represents a link to a print-set file by wrapping an inner FileLink, to which it delegates
 * persistence, target specs, following and bookmark loading. On top of that it keeps an IPrintSet
 * read from the file's path. The print set is loaded lazily by the PrintSet getter and reloaded
 * whenever SetPath changes the path. Bookmark-tree cache hooks are no-ops, and the tree is
 * reported as neither a visible folder nor able to hold any link-type filter. CreatePrintSet is
 * the shared loader that the adapter also uses.
 */
using System;
using Bentley.MicroStation.Print;
using System.Collections;
using Bentley.MicroStation;
using Bentley.Print;
using Bentley.DesignLinks;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;


namespace Bentley.DesignLinks
{
    internal class PrintSetLink : IPrintSetLink, IBookmarkProvider
    {
        public PrintSetLink (ILinkTreeLeaf leaf, PrintSetLink xlink, ILinkTreeSpec dest)
        {
            // The file link is copied against the new leaf, but the print set object is shared by
            // reference with the source link.
            m_fileLink = xlink.m_fileLink.Copy (leaf, dest) as FileLink;
            m_printSet = xlink.m_printSet;
        }

        public PrintSetLink (ILinkTreeLeaf leaf)
        {
            // There is no separate tree-node field; GetTreeNode reads it from the file link.
            m_fileLink = new FileLink (leaf);
        }

        public virtual ILink Copy (ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new PrintSetLink (leaf, this, dest);
        }

        public virtual ILinkTreeLeaf GetTreeNode ()
        {
            return m_fileLink.GetTreeNode();
        }

        public virtual int GetImageIndex (NamedImageList imageList, IImageHandler imageHandler)
        {
            // Every print-set link uses the same "PrintOrganizer" image.
            return (DesignLinks.GetCommonImageIndex(imageList, imageHandler, "PrintOrganizer"));
        }

        public virtual string GetShortDescription ()
        {
            return m_fileLink.GetShortDescription();
        }

        public virtual IECInstance ToECInstance ()
        {
            // Persistence is entirely the file link's, so nothing about the print set itself is
            // stored.
            return m_fileLink.ToECInstance();
        }

        public virtual int FromECInstance (IECInstance dataInstance, ILinkTreeSpec spec)
        {
            return m_fileLink.FromECInstance(dataInstance, spec);
        }

        public virtual bool IsTargetValid ()
        {
            return m_fileLink.IsTargetValid();
        }

        public virtual bool IsTargetFullyQualified (ref string reasonMessage)
        {
            return true;
        }
        
        public virtual int Follow (ILinkFollowLog log)
        {
            return (m_fileLink.Follow(log));
        }

        public virtual ILinkTargetSpec GetTargetSpec ()
        {
            return m_fileLink.GetTargetSpec();
        }

        public virtual object GetTargetObject(string ancestryKey)
        {
            return m_fileLink.GetTargetObject(ancestryKey);
        }

        public virtual object GetTargetObject ()
        {
            return m_fileLink.GetTargetObject();
        }

        public virtual void ReleaseTargetObject(object target, string ancestryKey)
        {
            m_fileLink.ReleaseTargetObject(target, ancestryKey);
        }

        public virtual void ReleaseTargetObject (object target)
        {
            m_fileLink.ReleaseTargetObject(target);
        }

        public virtual ArrayList GetTargetAncestry ()
        {
            return m_fileLink.GetTargetAncestry();
        }

        public virtual string BuildSuggestedName (ILinkTreeBranch contextParent, bool fullContext)
        {
            return DesignLinks.BuildLinkSuggestedName(this, contextParent, fullContext);
        }

        public virtual LinkTypeFilter GetLinkTypeFilter ()
        {
            return (null);
        }

        public virtual IPrintSet PrintSet
        {
            get
            {
                // The set is loaded on first access. If loading fails, the field stays null, so
                // every later access retries the read.
                if (m_printSet == null)
                    m_printSet = CreatePrintSet (m_fileLink.GetPath());
                return m_printSet;
            }
            set
            {
                m_printSet = value;
            }
        }

        public virtual string GetTargetName ()
        {
            // Returns an empty string, never null, when the print set cannot be loaded.
            if (PrintSet != null)
                return PrintSet.Name;
            else
                return "";
        }

        public virtual void SetMonikerString (string str)
        {
            m_fileLink.SetMonikerString(str);
        }

        public virtual string GetMonikerString ()
        {
            return m_fileLink.GetMonikerString();
        }

        public virtual void SetPath (string path)
        {
            m_fileLink.SetPath(path);
            // The print set is reloaded at once from the new path; an unreadable file leaves it
            // null.
            m_printSet = CreatePrintSet (path);
        }

        public virtual string GetPath ()
        {
            return m_fileLink.GetPath();
        }

        public virtual Bentley.Internal.MicroStation.MSDocumentMoniker CreateMonikerObject ()
        {
            return m_fileLink.CreateMonikerObject();
        }

        public virtual ILinkTree LoadBookmarkTree (bool showProgress)
        {
            return m_fileLink.LoadBookmarkTree(showProgress);
        }
 
        public virtual ILinkTree LoadBookmarkTree ()
        {
            return m_fileLink.LoadBookmarkTree();
        }

        /// <summary>
        /// No cached state is kept for the bookmark tree, so there is nothing to discard, and it is
        /// never reported stale.
        /// </summary>
        public virtual void DiscardBookmarkTreeCachedValue ()
        {
        }

        public virtual bool IsBookmarkTreeCachedValueStale ()
        {
            return false;
        }

        public virtual String GetBookmarkTreeIdentifier ()
        {
            string bidentity = "PrintSet://" + GetShortDescription();
            return bidentity;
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

        public static IPrintSet CreatePrintSet (string path)
        {
            // Returns null, rather than throwing, for an empty path, no local print manager, a
            // failed creation or an unreadable file.
            if (null == path || 0 == path.Length)
                return null;

            IPrintSet set;
            IPrintManager manager = Bentley.MicroStation.Print.PrintManagerProxy.GetLocalPrintManager();
            if (manager == null)
                return null;

            set = manager.CreatePrintSet();
            if (set == null)
                return null;

            // A set that fails to read is discarded, so callers only ever receive a set that has
            // read the file.
            if (!set.ReadPrintSetFile(new FileSpec(path)))
                return null;

            return set;
        }

        private FileLink      m_fileLink;
        private IPrintSet     m_printSet;
    };
};
