using System;
using Bentley.Collections;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Stores an Id (that maps to the correct IECInstance after a new instance has been
    /// added in the batch result).
    /// </summary>
    /// <remarks>
    /// We have pulled this out beause originallyl this was the identifier of an instance, but
    /// now, just stores an anonymous value (which may be an InstanceId on some kind of data
    /// source).
    /// 
    /// NOTE: It MUST be called "original" because HSQL has issues with serializing a
    /// name of InstanceId that includes an Id on it.
    /// </remarks>	
    public class OriginalInstanceIdAccessor : NamedValueAccessor<OriginalInstanceIdAccessor, String>
        {
        }
    }
