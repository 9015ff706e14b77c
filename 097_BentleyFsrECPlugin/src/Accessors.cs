using Bentley.ECObjects.Instance;

using Bentley.EC.Persistence;
using Bentley.Collections;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Each class here is a distinct key for a value kept in extended data; the classes hold no
    /// members of their own.
    /// </summary>
    internal class ProcessedInstancesAccessor : NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>
        {

        }

    internal class DoNotAddInstanceExtendedDataOnCommitAccessor : NamedValueAccessor<DoNotAddInstanceExtendedDataOnCommitAccessor, object>
        {

        }

    public class SkipCardinalityCheckAccessor : NamedValueAccessor<SkipCardinalityCheckAccessor, SkipCardinalityCheckAccessor>
        {

        }

    /// <summary>
    /// Carries this plug-in's connection to the computer browser's providers, which are called
    /// with the local computer connection, and back to the overrides they call here.
    /// </summary>
    internal class FsrRepositoryConnectionAccesor : NamedValueAccessor<FsrRepositoryConnectionAccesor, Bentley.ECSystem.Repository.RepositoryConnection>
        {

        }
    }
