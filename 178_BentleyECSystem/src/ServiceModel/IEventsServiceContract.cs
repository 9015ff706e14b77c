using System.ServiceModel;

using Bentley.ExtensionDiscovery;
using Bentley.Serialization;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Defines the behavior of services that will exchange event notification data.  This contract is applicable to
    /// CORBA-like applications where the server has created an
    /// </summary>
    [ServiceContract (Namespace="http://Bentley.ECSystem.ServiceModel", Name="EventsManager", CallbackContract=typeof(IEventHookTriggerCallback))]
    [ServiceKnownType (typeof(Bentley.Serialization.DynamicType))]
    public interface IEventsServiceContract
        {
        /// <summary>
        /// Subscribes the client to any events on the server.
        /// </summary>
        [OperationContract]
        void Subscribe ();

        /// <summary>
        /// Unsubscribes the client to any events on the server.
        /// </summary>
        [OperationContract]
        void Unsubscribe ();
        }

    /// <summary>
    /// The client side of the communication channel by which the host spawns events that should be caught by the
    /// shared instance.  Non-duplex counterpart of EventHookHandlerCallbackProxy, as this exchange exclusively
    /// communicates events to the shared instance process.  The host will maintain a record of its connection to the
    /// shared instance via the user session string, so it knows which proxies to maintain and invoke for the delivery
    /// of events.
    /// </summary>
    [ServiceKnownType (typeof(Bentley.Serialization.DynamicType))]
    public interface IEventHookTriggerCallback
        {
        /// <summary>
        /// Implementations of this interface will trigger events in the hook manager when this method is called by the
        /// service.
        /// </summary>
        [OperationContract (IsOneWay=true)]
        void EventHookTrigger (string appType, int eventCode, object args);
        }
    }
