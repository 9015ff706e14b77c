/*
 * File descriptor that also names a link set and its path.
 */
namespace Bentley.DesignLinks
{
    public interface ILinkLinkSetDescriptor : IFileDescriptor
    {
        string LinkSetPath { get; set; }
        string LinkSetName { get; set; }
    }
}
