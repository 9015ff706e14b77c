/*
 * Moniker descriptor that can create a document moniker object.
 */
using Bentley.Internal.MicroStation;
namespace Bentley.DesignLinks
{
    public interface IFileDescriptor : IMonikerDescriptor
    {
        MSDocumentMoniker CreateMonikerObject();
    }
}
