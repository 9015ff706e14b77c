/*
 * Marks a block as New or Existing in delta transfer.
 */
namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public enum BlockDataType
    {
        New,
        Existing
    }
}
