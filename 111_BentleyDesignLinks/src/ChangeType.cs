/*
 * Kinds of change to a link tree: add, delete and modify, with zero marking invalid.
 */
namespace Bentley.DesignLinks
{
    public enum ChangeType
    {
        Add = 1,
        Delete = 2,
        Modify = 3,
        Invalid = 0
    };
}
