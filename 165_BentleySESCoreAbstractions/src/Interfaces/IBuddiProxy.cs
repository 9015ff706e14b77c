/*
 * Resolves a named URL entry to its URL string.
 */
namespace Bentley.SES.Core.Abstractions.Interfaces
{
    public interface IBuddiProxy
    {
        string GetUrl(string urlName);
    }
}
