/*
 * Opens print-set files as link trees and in the print organizer. LoadBookmarkTree reads the
 * linked path into an IPrintSet and builds a folder-type link set wrapped in a LinkTree owned by
 * the file link's node. It then fills that tree's root through AddChildToParent. Follow and
 * OpenPrintSetFile drive the print organizer through keyins in a fixed order: load, open, select,
 * then show the dialog. CreateFileLink adds a plain file link under a given branch.
 */
using System;
using Bentley.MicroStation.Print;

using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Bentley.MicroStation;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignLinks
{
    [ClassInterface (ClassInterfaceType.None)]
    internal partial class PrintSetFileAdapter : FileLinkAdapter
    {
        // IFileAdapter methods
        public override bool HandlesLoadBookmarks ()
        {
            return true;
        }

        public override ILinkTree LoadBookmarkTree ()
        {
            // Each missing prerequisite returns null instead of a partial tree: no file link, no
            // path, an unreadable print set, or no folder branch.
            if (null == m_fileLink)
                return null;
            string path = m_fileLink.GetPath();
            if (path == null || path.Length == 0)
                return null;

            IPrintSet set = PrintSetLink.CreatePrintSet (path);
            if (set == null)
                return null;

            ILinkTreeBranch branch = DesignLinks.GetManager().CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
            if (null == branch)
                return null;

            ILinkTree tree = new LinkTree(branch, path, m_fileLink.GetTreeNode());
            if (null == tree)
                return null;

            // The tree root receives the print set's entries; the path and file link are passed
            // along with it.
            AddChildToParent (DesignLinks.GetManager(), set, tree.GetRoot(), m_fileLink, path);
            return tree;
        }

        public override bool HandlesFollow ()
        {
            return true;
        }

        public override int Follow (ILinkFollowLog log)
        {
            string path = m_fileLink.GetPath();
            // Following passes no GUIDs, so the organizer opens the file without a specific
            // selection.
            return (OpenPrintSetFile (path, null));
        }

        public static int OpenPrintSetFile (string path, string xguids)
        {
            // A null GUID list becomes an empty string, so the select keyin that follows is always
            // issued.
            if (null == xguids)
                xguids = "";

            // start the print organizer
            DesignLinks.ExecuteKeyin ("mdl load Bentley.MicroStation.PrintOrganizer.dll");
            DesignLinks.ExecuteKeyin ("PrintOrganizer open " + path);
            if (null != xguids)
                DesignLinks.ExecuteKeyin ("PrintOrganizer select guids " + xguids);
            DesignLinks.ExecuteKeyin ("PrintOrganizer dialog");

            return DesignLinks.SUCCESSFUL;
        }

        public static int CreateFileLink (ILinkTreeBranch parent, String path, int index)
        {
            ILinkManager manager = DesignLinks.GetManager();
            if (null == manager)
                return DesignLinks.FAILURE;

            ILinkTreeLeaf child = manager.CreateLink(DesignLinks.LINK_TYPEKEY_File);
            // The new leaf is named after the file name without directories and is inserted at the
            // given index before its path is set.
            child.SetName (Path.GetFileName(path));
            parent.AddChild (child, index);
            IFileLink fileLink = child.GetLink() as IFileLink;
            fileLink.SetPath (path);
            return DesignLinks.SUCCESSFUL;
        }
    } // class PrintSetFileAdapter
} // namespace Bentley.DesignLinks
