/*
 * Adapter that claims follow and bookmark loading and reports the DOC filter subtype, keeping the
 * base class defaults for target objects, validity and filter containment.
 */
namespace Bentley.DesignLinks
    {
    using System.Runtime.InteropServices;
    using Bentley.Internal.MicroStation;

    internal partial class WordFileAdapter : FileLinkAdapter
        {
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HandlesFollow() { return true; }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HandlesLoadBookmarks() { return true; }

        public override string GetFileFilterSubType()
            {
            return DesignLinks.LINK_FILTERTYPE_File_DOC;
            }
        }
}
