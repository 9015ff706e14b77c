// Members of LinkManager that its interface and callers use and that the decompiled pieces lack: the active project's
// user preference, the project trees of the link library, following a link, annotation trees on elements, deleting and
// serializing trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Bentley.Ustn;

namespace Bentley.DesignLinks
{
    internal unsafe partial class LinkManager
    {
        /// <summary>The configuration variable that lists the link library files (';'-separated).</summary>
        public const string LibraryConfigVar = "MS_DESIGNLINKS_LIBRARY";

        // The active project as the user's preference keeps it for the session.
        string m_prefTreeName;
        string m_prefTreeFile;
        ProjectLocation m_prefLocation = ProjectLocation.Invalid;

        public virtual int SaveActiveProjectUserPref(ILinkTreeSpec spec, ProjectLocation location)
        {
            if (null == spec || ProjectLocation.Invalid == location)
                return STATUS_ERROR;
            m_prefTreeName = spec.GetTreeName();
            m_prefTreeFile = spec.GetFilePath();
            m_prefLocation = location;
            return STATUS_SUCCESS;
        }

        public virtual int ReadActiveProjectUserPref(ref string treeName, ref string treeFile, ref ProjectLocation location)
        {
            if (ProjectLocation.Invalid == m_prefLocation)
                return STATUS_ERROR;
            treeName = m_prefTreeName;
            treeFile = m_prefTreeFile;
            location = m_prefLocation;
            return STATUS_SUCCESS;
        }

        /// <summary>What the active project is computed from: the preference, changed, means computing it again.</summary>
        string GetProjectInitializedCheckString()
        {
            return m_prefLocation + "|" + m_prefTreeName + "|" + m_prefTreeFile + "|" + Environment.GetEnvironmentVariable(LibraryConfigVar);
        }

        static IEnumerable<string> LibraryFiles()
        {
            string list = Environment.GetEnvironmentVariable(LibraryConfigVar);
            if (string.IsNullOrEmpty(list))
                yield break;
            foreach (string file in list.Split(';'))
                if (0 != file.Trim().Length && File.Exists(file.Trim()))
                    yield return file.Trim();
        }

        public virtual ArrayList ListLibraryProjectTrees()
        {
            ArrayList result = new ArrayList();
            foreach (string file in LibraryFiles())
            {
                ArrayList specs = ListProjectTrees(file);
                if (null != specs)
                    result.AddRange(specs);
            }
            return result;
        }

        /// <summary>The first library tree of that name (any tree for a null name), or null.</summary>
        public virtual ILinkTreeSpec FindLibraryProjectTree(string treeName)
        {
            foreach (ILinkTreeSpec spec in ListLibraryProjectTrees())
                if (null == treeName || 0 == string.Compare(treeName, spec.GetTreeName(), true))
                    return spec;
            return null;
        }

        /// <summary>Follows a link: the follow handlers hear of it before and after; a failure is reported when asked.</summary>
        public virtual int FollowLink(ILink link, bool showErrorMessage)
        {
            if (null == link)
                return STATUS_ERROR;
            NotifyLinkFollowHandlers(FollowState.PreFollow, link);
            LinkFollowLog log = new LinkFollowLog();
            int status = link.Follow(log);
            NotifyLinkFollowHandlers(FollowState.PostFollow, link);
            if (STATUS_SUCCESS != status && showErrorMessage)
                NativeCode.MessageCenterShow(1, DesignLinks.GetLocalizedString("TXT_ERROR_LinkFollowFailed"), link.GetShortDescription());
            return status;
        }

        /// <summary>Whether the links' names are unique among their siblings; when asked, duplicates get unique names.</summary>
        public virtual bool ValidateUniqueLinkNames(List<ILink> links, bool fixNonUniqueNames, ILogLinkValidation log)
        {
            bool unique = true;
            foreach (ILink link in links)
            {
                ILinkTreeLeaf leaf = link.GetTreeNode();
                ILinkTreeBranch parent = null == leaf ? null : leaf.GetParent();
                if (null == parent)
                    continue;
                ArrayList used = new ArrayList();
                for (int i = 0; i < parent.GetChildCount(); i++)
                    if (parent.GetChild(i) != leaf)
                        used.Add(parent.GetChild(i).GetName());
                if (!used.Contains(leaf.GetName()))
                    continue;
                unique = false;
                if (fixNonUniqueNames)
                    leaf.SetName(FindUniqueName(leaf.GetName(), used));
            }
            return unique;
        }

        /// <summary>The annotation tree stored on an element; a new empty one when asked to create it.</summary>
        public virtual int ReadAnnotationLinkTree(ref ILinkTree tree, IElementRef* elemRef, bool create)
        {
            if (null == elemRef)
                return STATUS_ERROR;
            LinkHolder holder = new PersistentLinkHolder(elemRef, LinkTreeKey.Annotation);
            ILinkTreeBranch root = holder.ExtractRoot();
            if (null == root && create)
                root = CreateLinkSet("LinkFolder");
            tree = null == root ? null : new LinkTree(root as LinkTreeBranch, elemRef, LinkTreeKey.Annotation);
            return null != tree ? STATUS_SUCCESS : STATUS_ERROR;
        }

        /// <summary>Deletes a project tree from its file.</summary>
        public virtual int DeleteProjectTree(ILinkTreeSpec spec)
        {
            if (null == spec || LinkTreeKey.Project != spec.GetTypeKey())
                return STATUS_ERROR;
            TreeAccessContext ctxt = new TreeAccessContext();
            int status = OpenFileForTreeAccess(ref ctxt, spec, false);
            if (0 != status)
                return status;
            PersistentLinkHolder holder = FindHolder(ctxt.dgnCache, spec.GetTreeName(), LinkTreeKey.Project);
            status = STATUS_ERROR;
            if (null != holder)
            {
                status = holder.Delete();
                ctxt.treeWritten = STATUS_SUCCESS == status;
                ctxt.changeType = ChangeType.Delete;
            }
            int completeStatus = CompleteTreeAccess(ref ctxt);
            if (STATUS_SUCCESS == status)
                status = completeStatus;
            return status;
        }

        /// <summary>The tree as text that Deserialize reads back.</summary>
        public virtual int Serialize(ref string @string, ILinkTree linkTree)
        {
            LinkTreeBranch root = null == linkTree ? null : linkTree.GetRoot() as LinkTreeBranch;
            if (null == root)
                return STATUS_ERROR;
            Serializer ser = new Serializer(linkTree.GetTreeSpec());
            int status = ser.UpdateBranch(root);
            if (STATUS_SUCCESS == status)
                @string = ser.GetText();
            return status;
        }
    }
}
