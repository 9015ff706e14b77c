/*
 * Holds one shared constant, the namespace URI string named NS.
 */
namespace Ixritra.Id.Client.API
{
    public static class Constant
    {
        public const string NS = "http://schemas.example/id/api";
    }
}
