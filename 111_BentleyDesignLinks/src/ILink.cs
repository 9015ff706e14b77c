/*
 * Contract for a link held by a tree leaf. It can be copied onto another leaf and tree spec,
 * followed with a log, checked for a valid or fully qualified target, and asked for its target
 * object, ancestry, image index and a suggested name. Target objects come with paired release
 * methods, with or without an ancestry key.
 */
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Bentley.UI.Controls.WinForms;
namespace Bentley.DesignLinks
{
    public interface ILink : IECInstanceAdapter
    {
        ILink Copy(ILinkTreeLeaf pLeaf, ILinkTreeSpec dest);
        ILinkTreeLeaf GetTreeNode();

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsTargetValid();

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsTargetFullyQualified(ref string pReasonMessage);

        int Follow(ILinkFollowLog pLog);
        int GetImageIndex(NamedImageList pNImageList, IImageHandler handler);
        string GetShortDescription();
        ILinkTargetSpec GetTargetSpec();
        object GetTargetObject(string ancestryKey);
        object GetTargetObject();
        void ReleaseTargetObject(object target, string ancestryKey);
        void ReleaseTargetObject(object target);
        ArrayList GetTargetAncestry();
        string BuildSuggestedName(ILinkTreeBranch contextParent, [MarshalAs(UnmanagedType.U1)] bool fullContext);
        LinkTypeFilter GetLinkTypeFilter();
    }
}
