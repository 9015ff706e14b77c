/*
 * Delegate signatures for hooks that take an EC instance: finding its element for an operation,
 * delete notifications before and after, and setting an instance id.
 */
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Operations;

namespace Bentley.DgnECPlugin
{
    public delegate Element GetElementForInstance(IECInstance instance, ECOperation operation);

    public delegate void PostDeleteOperationEvent(IECInstance instance);

    public delegate void PreDeleteOperationEvent(IECInstance instance);

    public delegate bool SetInstanceIdForIECInstance(IECInstance instance);
}
