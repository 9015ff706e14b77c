/*
 * Keeps a link from a design file to a spreadsheet inside a project link tree named by the caller,
 * under a single root leaf named "VariablesSheet". CreateExcelFileLink finds or builds that leaf,
 * points its file link at the spreadsheet and writes the tree back. GetExcelFilePath reads the
 * same leaf and resolves the stored file name, and DeleteExcelFilePath removes the whole tree. The
 * first two share FindOrCreateChild. Failures reported by these calls end in false or an empty
 * path.
 */
using System.Linq;

namespace Bentley.DgnPlatformNET
{
    // DgnLinkManagerHandler class that handles few of the DgnLinkManageer functionalities for storing, retrieveing(filepath) and deleting the original excel file.
    public class DgnLinkManagerHandler
    {
        /// <summary>
        /// The constructor is private, so the class is used only through its static methods.
        /// </summary>
        private DgnLinkManagerHandler()
        {
        }
        /// <summary>
        /// Returns the existing child named childName and sets isLeafExist, or else a new
        /// spreadsheet link leaf given that name but not yet attached to branch; returns null if
        /// creating or naming it fails.
        /// </summary>
        private static DgnLinkTreeLeaf FindOrCreateChild(string childName, DgnLinkTreeBranch branch, ref bool isLeafExist)
        {
            int childIndex = 0;
            isLeafExist = false;
            StatusInt status = branch.FindChildIndex(childName, ref childIndex);
            // A child counts as existing only when the index is non-negative and the status is
            // zero.
            if (childIndex >= 0 && status.m_status == 0)
            {
                // If that child is not a leaf, the cast gives null while isLeafExist is still
                // true; both callers check for null.
                DgnLinkTreeLeaf existingChild = branch.GetChild(childIndex) as DgnLinkTreeLeaf;
                isLeafExist = true;
                return existingChild;
    }

    DgnLinkTreeLeaf child = DgnLinkManager.CreateLink(out status, "ExcelSheet");
    if (null != child && status.m_status == 0)
    {
        status = child.SetName(childName, true);
        if (status.m_status == 0)
        {
            return child;
        }
    }
    return null;
}
/// <summary>
/// Creates tree structure and creates the DgnFileLink with reference to the original file's path
/// </summary>
public static bool CreateExcelFileLink(string excelFileName, string sheetName, string linkTreeName, DgnFile file)
{
    // The tree spec is keyed to this design file's document moniker as a project tree.
    DgnLinkTreeSpec treeSpec = DgnLinkManager.CreateTreeSpec(linkTreeName, file.GetDocument().GetMoniker(), DgnLinkTreeKey.Project);
    if (null == treeSpec)
    {
        return false;
    }

    DgnLinkTree linkTree = DgnLinkManager.ReadLinkTree(treeSpec, true);
    if (null == linkTree)
    {
        return false;
    }

    DgnLinkTreeBranch root = linkTree.GetRoot();
    if (null == root)
    {
        return false;
    }

    StatusInt status = new StatusInt();
    bool childFound = false;
    // The leaf name is fixed, so a second call updates the same leaf rather than adding another.
    DgnLinkTreeLeaf child = DgnLinkManagerHandler.FindOrCreateChild("VariablesSheet", root, ref childFound);
    if (null == child)
    {
        return false;
    }

    DgnDocumentMoniker moniker = DgnDocumentMoniker.CreateFromFileName(excelFileName, null);
    if (null == moniker)
    {
        return false;
    }

    ExcelSheetLink sheetLink;
    if (null == (sheetLink = child.GetLink() as ExcelSheetLink))
    {
        return false;
    }

    sheetLink.SetSheetName(sheetName);
    DgnFileLink fileLink = sheetLink.GetFileLink();

    if (null == fileLink)
    {
        return false;
    }

    // Replaces any spreadsheet path stored earlier in this leaf.
    fileLink.SetMoniker(moniker, true);
    int insertLocation = root.GetChildCount();
    // Only a newly made leaf is attached, at the end: with 3 children, it goes in at index 3.
    if (!childFound && (DgnLinkAddChildStatus.Success != root.AddChild(child, insertLocation)))
    {
        return false;
    }

    status = DgnLinkManager.WriteLinkTree(linkTree);

    return status.m_status == 0;
}
/// <summary>
/// Retrieves the excel path from the first sheet linkskey defined - which is VariablesSheet
/// </summary>
public static string GetExcelFilePath(string linkTreeName, DgnFile file)
{
    string path = "";
    DgnLinkTreeSpec treeSpec = DgnLinkManager.FindProjectTree(linkTreeName, file.GetDocument());
    if (null == treeSpec)
    {
        return path;
    }

    DgnLinkTree linkTree = DgnLinkManager.ReadLinkTree(treeSpec, true);
    if (null == linkTree)
    {
        return path;
    }

    DgnLinkTreeBranch root = linkTree.GetRoot();
    if (null == root)
    {
        return path;
    }
    bool childFound = false;
    // A leaf made here when none exists is never attached, and childFound stays false, so the path
    // stays empty.
    DgnLinkTreeLeaf child = DgnLinkManagerHandler.FindOrCreateChild("VariablesSheet", root, ref childFound);

    if (childFound && null != child)
    {
        ExcelSheetLink sheetLink;
        if (null == (sheetLink = child.GetLink() as ExcelSheetLink))
        {
            return path;
        }

        DgnFileLink fileLink = sheetLink.GetFileLink();
        if (null == fileLink)
        {
            return path;
        }

        StatusInt resolveStatus = new StatusInt();
        path = fileLink.GetMoniker().ResolveFileName(out resolveStatus, true);
        // A non-zero resolve status discards whatever name was returned.
        if (resolveStatus.m_status != 0)
        {
            path = "";
        }

        return path;
    }
    return path;
}
/// <summary>
/// Deletes the project tree that defines the links with the excel worksheet.
/// </summary>
public static bool DeleteExcelFilePath(string linkTreeName, DgnFile file)
{
    DgnLinkTreeSpec treeSpec = DgnLinkManager.FindProjectTree(linkTreeName, file.GetDocument());

    // A tree that is not found counts as already deleted, so repeated calls return true.
    if (null == treeSpec)
    {
        return true;
    }

    StatusInt status = DgnLinkManager.DeleteProjectTree(treeSpec);

    return status.m_status == 0;
}
    }
}
