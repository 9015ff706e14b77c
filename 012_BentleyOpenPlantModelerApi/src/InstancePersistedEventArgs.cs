using Bentley.ECObjects.Instance;
using Bentley.OpenPlant.Modeler.Api;
using Bentley.Building.Mechanical.Components;
using System.Runtime.InteropServices;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// The arguments for one persist notification of an instance. The same type serves both the
    /// pre-event and the post-event, told apart by PreEvent.
    /// </summary>
    public class InstancePersistedEventArgs
    {
        private IECInstance _instance;
        private InstancePersistedReason _reason;
        private bool _preEvent;
        private InstancePersistedType _persistType;

        /// <summary>
        /// All values are fixed at construction and exposed read-only, so handlers cannot change
        /// them.
        /// </summary>
        public InstancePersistedEventArgs(IECInstance instance, InstancePersistedReason reason, [MarshalAs(UnmanagedType.U1)]bool preEvent, InstancePersistedType persistType)
        {
            _instance = instance;
            _reason = reason;
            _preEvent = preEvent;
            _persistType = persistType;
        }

        public IECInstance Instance { get { return _instance; } } //instance abt to be persisted or that was persisted

        public InstancePersistedReason Reason { get { return _reason; } }// reason for persisting instance

        public bool PreEvent { [return: MarshalAs(UnmanagedType.U1)] get { return _preEvent; } } //IF true, event is pre persisted, else event is post persisted.

        public InstancePersistedType PersistType { get { return _persistType; } } // type of persistence
    }
}
