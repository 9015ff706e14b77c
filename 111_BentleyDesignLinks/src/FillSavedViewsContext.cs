/*
 * Groups a target branch with a model's ID and an unmanaged name pointer.
 */
namespace Bentley.DesignLinks
{
    // Used in datasources.
    struct FillSavedViewsContext
    {
        public ILinkTreeBranch linkTreeBranch;
        public int modelID;
        public unsafe char* modelName;
    }
}
