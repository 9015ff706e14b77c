using Bentley.EC.Persistence;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// ChangeSetHelper enumerates change sets by the states it includes; the built change set's flags name the states
    /// excluded. These are the same selections in the built flags.
    /// </summary>
    internal static class IsmChangeSetFlags
    {
        public const ChangeSetEnumeratorFlags All_StagedNew = ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements;
        public const ChangeSetEnumeratorFlags All_StagedModified = ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements;
        public const ChangeSetEnumeratorFlags All_Deleted = ChangeSetEnumeratorFlags.ExcludeNonDeletedElements;
        public const ChangeSetEnumeratorFlags All_StagedDeleted = ChangeSetEnumeratorFlags.ExcludeNonDeletedElements;
        public const ChangeSetEnumeratorFlags All_Added_And_Removed = ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements;
    }
}
