/*
 * Adapts a file link whose target is a DGN-family file. It opens and releases the target through
 * DgnFileObject, reports a filter subtype from the stored format, and decides which link-type
 * filters its bookmark tree could satisfy. GetLinksets turns each project tree that the link
 * manager lists for a native file into a link-set leaf named after that tree, sorted by name. The
 * format field drives both GetFileFilterSubType and CanContainLinkTypeFilter, so the two answers
 * stay consistent for the same file.
 */
namespace Bentley.DesignLinks
    {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Bentley.Internal.MicroStation;
    using Bentley.UI.Controls.WinForms;

    internal partial class DgnFileAdapter : FileLinkAdapter
        {
        /// <summary>
        /// Format of the target file; it selects both the filter subtype string and the branch
        /// taken in CanContainLinkTypeFilter.
        /// </summary>
        private DgnFileFormatType m_format;

        /// <summary>
        /// Returns an enumerator over new link-set leaves, one per project tree in the file,
        /// ordered by name. A null file, or a file with no project trees, yields an empty
        /// enumerator rather than null, so callers can always iterate the result.
        /// </summary>
        private unsafe IEnumerator<ILinkTreeLeaf> GetLinksets(DgnFile* dgnFile)
            {
            // Fills the file's non-model section before the manager is asked for its project
            // trees.
            NativeApis.dgnFileObj_fillNonModelSection(dgnFile);

            ArrayList ar;
            List<ILinkTreeLeaf> sortedLinks = new List<ILinkTreeLeaf>();

            if (null == dgnFile)
                {
                return sortedLinks.GetEnumerator();
                }

            ILinkManager manager = DesignLinks.GetManager();
            ILinkTreeLeaf linksetLeaf;
            string linksetName;
            ar = manager.ListProjectTreesDirect(dgnFile);
            if (null != ar && 0 != ar.Count)
                {
                for (int i = 0; i < ar.Count; i++)
                    {
                    ILinkTreeSpec spec = ar[i] as ILinkTreeSpec;
                    // Each tree spec becomes a fresh link-set leaf. The tree name is set both on
                    // the link itself and on the leaf, because the sort below reads the leaf name.
                    linksetLeaf = manager.CreateLink(DesignLinks.LINK_TYPEKEY_LinkLinkSet);

                    ILinkLinkSet theSet = linksetLeaf.GetLink() as ILinkLinkSet;
                    linksetName = spec.GetTreeName();
                    theSet.LinkSetName = linksetName;
                    linksetLeaf.SetName(linksetName);
                    sortedLinks.Add(linksetLeaf);
                    }
                // String.Compare is culture-sensitive, so leaves named "Beta" and "alpha" come out
                // as alpha, Beta, rather than in ordinal order where the uppercase letter would
                // sort first.
                sortedLinks.Sort(delegate(ILinkTreeLeaf a, ILinkTreeLeaf b) { return String.Compare(a.GetName(), b.GetName()); });

                return sortedLinks.GetEnumerator();
                }
            else
                {
                return sortedLinks.GetEnumerator();
                }
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HandlesFollow () { return true; }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HandlesLoadBookmarks() { return true; }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HandlesTargetObject() { return true; }

        /// <summary>
        /// Opens the linked file at the path the owning FileLink resolves from its moniker; the
        /// returned object is what ReleaseTargetObject expects back.
        /// </summary>
        public override object GetTargetObject()
        {
            return DgnFileObject.LoadFile(m_fileLink.GetPath(), 1, false);
        }

        /// <summary>
        /// Only DgnFileObject targets are released. Anything else, including null, is ignored, and
        /// the ancestry key is not consulted.
        /// </summary>
        public override void ReleaseTargetObject(object target, string ancestryKey)
        {
            DgnFileObject dgnFile = target as DgnFileObject;
            if (null != dgnFile)
            {
                dgnFile.ReleaseFile();
            }
        }

        /// <summary>
        /// Routes the one-argument release through the file ancestry key, so both overloads share
        /// one code path.
        /// </summary>
        public override void ReleaseTargetObject(object target)
        {
            this.ReleaseTargetObject(target, DesignLinks.TARGETKEY_File);
        }

        public override string GetFileFilterSubType()
            {
            return DesignLinksUtil.DgnFileFormatTypeToString(m_format);
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CanContainLinkTypeFilter(LinkTypeFilter filter)
            {
            // Only DGN files accept specific filters: a design model, a basic view region, or a
            // drawing region. For DWG, DXF and other files the answer is the negation of the
            // file-type test, so a file filter gives false and any other filter gives true.
            // Unknown formats give false.
            switch (m_format)
                {
                case DgnFileFormatType.Dgn_File:
                    return filter.TestLinkTypeFilter(new LinkTypeFilter(
                                                                        DesignLinks.LINK_FILTERTYPE_Model, DesignLinks.LINK_FILTERTYPE_Model_Design)) ||
                           filter.TestLinkTypeFilter(new LinkTypeFilter(
                                                                        DesignLinks.LINK_FILTERTYPE_Region_View, DesignLinks.LINK_FILTERTYPE_View_Basic)) ||
                           filter.TestLinkTypeFilter(new LinkTypeFilter(
                                                                        DesignLinks.LINK_FILTERTYPE_Region_Drawing, null));
                case DgnFileFormatType.DWG_File:
                case DgnFileFormatType.DXF_File:
                case DgnFileFormatType.Other_File:
                    return !filter.TestLinkType(DesignLinks.LINK_FILTERTYPE_File);
                default:
                    return false;
                }
            }

        public DgnFileFormatType GetFormat()
            {
            return m_format;
            }
        }
}
