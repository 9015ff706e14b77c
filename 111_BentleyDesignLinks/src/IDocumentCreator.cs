/*
 * Produces the target document for a link in a given open mode, with a handled flag written
 * through a pointer.
 */
using Bentley.Internal.MicroStation;
namespace Bentley.DesignLinks
{
    public interface IDocumentCreator
    {
        unsafe MSDocument TargetDocumentFromLink(bool* handled, ILink link, Bentley.Ustn.MSDocumentOpenMode openMode);
    }
}
