/*
 * Contract for an object that creates a DgnPlatform Host on request.
 */
using Bentley.DgnPlatformNET;

namespace Bentley.DgnECPlugin
{
    public interface ICreateDgnHost
    {
        Host CreateDgnHost();
    }
}
