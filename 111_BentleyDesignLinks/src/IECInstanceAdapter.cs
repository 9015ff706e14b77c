/*
 * Converts to and from an EC instance. FromECInstance takes a tree spec and returns an int.
 */
using Bentley.ECObjects.Instance;
namespace Bentley.DesignLinks
{
    public interface IECInstanceAdapter
    {
        int FromECInstance(IECInstance monikerInstance, ILinkTreeSpec inLinkTreeSpecs);
        IECInstance ToECInstance();
    }
}
