using Bentley.Collections;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Used to set or retrieve the <see cref="PersistenceServicePolicy">PersistenceServicePolicy</see>
    /// in the <see cref="IExtendedParameters">ExtendedData</see>.
    /// </summary>
    class PersistenceServicePolicyAccessor : NamedValueAccessor <PersistenceServicePolicyAccessor, PersistenceServicePolicy>
        {
        }
    }
