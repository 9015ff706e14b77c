/*
 * Empty abstract DbProviderFactory base that concrete provider factories derive from.
 */
using System.Data.Common;

namespace Renbevia.Net
{
    public abstract class RenbeviaFactory : DbProviderFactory
    {
        protected RenbeviaFactory()
        {
        }
    }
}
