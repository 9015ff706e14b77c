/*
 * Gives folder locations a distinct FileSpec type with the same four constructors; because
 * FileSpec.Equals needs an exact type match, a FolderSpec never equals a FileSpec holding the same
 * strings.
 */
using System;
namespace Bentley.Print
{
    public class FolderSpec : FileSpec
    {
        public FolderSpec(FolderSpec sourceFolderSpec) : base(sourceFolderSpec)
        {
        }

        public FolderSpec(String ufs, bool isHFS) : base(ufs, isHFS)
        {
        }

        public FolderSpec(String ufs) : base(ufs)
        {
        }

        public FolderSpec() : base()
        {
        }
    }
}
