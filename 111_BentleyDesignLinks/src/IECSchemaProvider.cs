/*
 * Exposes a single EC schema through GetECSchema. ILinkHandler inherits this interface.
 */
using Bentley.ECObjects.Schema;
namespace Bentley.DesignLinks
{
    public interface IECSchemaProvider
    {
          IECSchema GetECSchema();
    }
}
