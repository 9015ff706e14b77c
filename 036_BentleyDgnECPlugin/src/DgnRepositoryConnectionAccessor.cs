using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// Value accessor for DgnRepositoryConnection objects within a given RepositoryConnection
    /// </summary>
    public class DgnRepositoryConnectionAccessor : NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection> { }
    }
