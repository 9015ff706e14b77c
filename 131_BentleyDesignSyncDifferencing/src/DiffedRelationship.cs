using Bentley.ECObjects.Instance;
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Differencing
{
    // A compared relationship as the source set caches it: its key (the sync key it is compared under) and its status.
    internal class DiffedRelationship
    {
        internal DiffedRelationship( IECRelationshipInstance relationship, DiffStatus status )
        {
            RelationshipKey = Utility.GetSyncKey( relationship, true, true );
            Status          = status;
        }

        internal ECKey      RelationshipKey { get; private set; }
        internal DiffStatus Status          { get; private set; }
    }
}
