using Bentley.Collections;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>A accessor of DgnRepositoryConnection</summary>
    public class DgnRepositoryConnectionAccessor : NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection> { }
    }
