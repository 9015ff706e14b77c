using System;
using Bentley.OpenPlant.Modeler.Api;

internal partial class Module1 {
    /// <summary>
    /// The cached modeller object whose cache key native code holds as the pointer value (see mdlBMECApi_*); null when
    /// no object has that key.
    /// </summary>
    internal static unsafe BMECObject createObjWithManagedKey(void* pKey) {
        return BMECApi.Instance.ObjectCache.Find(new IntPtr(pKey).ToInt32());
    }
}
