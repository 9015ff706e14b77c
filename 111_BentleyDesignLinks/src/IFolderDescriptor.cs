/*
 * Moniker descriptor that creates a folder moniker and carries a filter string.
 */
using Bentley.Internal.MicroStation;
namespace Bentley.DesignLinks
{
    public interface IFolderDescriptor : IMonikerDescriptor
    {
        MSFolderMoniker CreateMonikerObject();
        string Filter { get; set; }
    }
}
