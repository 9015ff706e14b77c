/*
 * Default adapter for a FileLink. It handles no follow, no bookmark loading and no target objects,
 * so FileLink falls back to its generic behaviour. Subclasses override a Handles flag together
 * with the matching method for formats that support it.
 */
namespace Bentley.DesignLinks
{
    using System.Runtime.InteropServices;

    internal class FileLinkAdapter
        {
        /// <summary>
        /// Link this adapter serves; subclasses read its path through this field.
        /// </summary>
        protected FileLink m_fileLink = null;

        //  Constructors
        public FileLinkAdapter(FileLink fileLink)
            {
            m_fileLink = fileLink;
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HandlesFollow()
            {
            return false;
            }

        public virtual int Follow(ILinkFollowLog follow)
            {
            return 0x8000;
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HandlesLoadBookmarks()
            {
            return false;
            }

        public virtual ILinkTree LoadBookmarkTree()
            {
            return null;
            }


        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HandlesTargetObject()
            {
            return false;
            }

        public virtual object GetTargetObject()
            {
            return null;
            }

        public virtual void ReleaseTargetObject(object target, string ancestryKey)
            {
            }

        public virtual void ReleaseTargetObject(object target)
            {
            }

        /// <summary>
        /// False here. FileLink asks the adapter only when HandlesTargetObject is true, and
        /// otherwise checks that the file exists.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsTargetValid()
            {
            return false;
            }

        /// <summary>
        /// Generic subtype, the same one FileLink reports when it has no adapter at all.
        /// </summary>
        public virtual string GetFileFilterSubType()
            {
            return DesignLinks.LINK_FILTERTYPE_File_Other;
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanContainLinkTypeFilter(LinkTypeFilter filter)
            {
            return false;
            }

        }
}
