/*
 * Plugs EC behaviors into WCF's description and runtime: operation attributes that add parameter
 * inspectors on the client or service side, and service or endpoint attributes that add
 * culture-carrying message inspectors, install an error handler that turns exceptions into typed
 * faults, track the callback channels of connected clients, and give dual-HTTP clients a callback
 * address. WCF calls the Apply methods while it builds the runtime from the description, so each
 * attribute adds its inspector or handler once per runtime it is applied to. The two inspector
 * attributes share ParameterInspectorTypes.Create; the error handler is shared by the service-wide
 * and the callback-side attributes. Each of the remaining behavior methods does nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Creates the parameter inspectors named by an operation's inspector attribute: one type, or type names
    /// separated by ';'.
    /// </summary>
    internal static class ParameterInspectorTypes
        {
        /// <summary>
        /// A given type wins and the names are then ignored; each call builds new inspector
        /// instances, so every client or dispatch runtime gets inspectors of its own.
        /// </summary>
        internal static IParameterInspector[] Create (Type inspectorType, string inspectorTypeNames)
            {
            if (null != inspectorType)
                return new IParameterInspector[] { (IParameterInspector)Activator.CreateInstance (inspectorType, true) };
            // Empty entries are dropped, so "A.Insp;;B.Insp;" yields two names and two inspectors,
            // in the order written.
            string[] names = inspectorTypeNames.Split (new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            IParameterInspector[] inspectors = new IParameterInspector[names.Length];
            for (int i = 0; i < names.Length; i++)
                {
                string name = names[i].Trim ();
                // Names are resolved as full type names, first in this assembly and then in each
                // assembly already loaded into the domain, taking the first match; an assembly not
                // yet loaded is not searched.
                Type type = typeof (ParameterInspectorTypes).Assembly.GetType (name);
                if (null == type)
                    foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies ())
                        if (null != (type = assembly.GetType (name)))
                            break;
                // An unresolved name stops the whole behavior with an exception, rather than
                // leaving out that inspector.
                if (null == type)
                    throw new InvalidOperationException ("Parameter inspector type '" + name + "' was not found.");
                // Passing true lets an inspector have a non-public parameterless constructor.
                inspectors[i] = (IParameterInspector)Activator.CreateInstance (type, true);
                }
            return inspectors;
            }
        }

    /// <summary>
    /// Adds the named parameter inspectors to the client side of the operation.
    /// </summary>
    [AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
    public sealed class AddClientParameterInspectorBehaviorAttribute : Attribute, IOperationBehavior
        {
        /// <summary>
        /// The two constructors set only one of these fields, so the attribute names either a type
        /// or a ';'-separated list.
        /// </summary>
        private Type m_type;
        private string m_typeNames;

        public AddClientParameterInspectorBehaviorAttribute (Type inspectorType) { m_type = inspectorType; }
        public AddClientParameterInspectorBehaviorAttribute (string inspectorTypeNames) { m_typeNames = inspectorTypeNames; }

        public void AddBindingParameters (OperationDescription operationDescription, BindingParameterCollection bindingParameters) { }
        /// <summary>
        /// Because AllowMultiple is true, several of these attributes on one method each add their
        /// own inspectors to the same list.
        /// </summary>
        public void ApplyClientBehavior (OperationDescription operationDescription, ClientOperation clientOperation)
            {
            foreach (IParameterInspector inspector in ParameterInspectorTypes.Create (m_type, m_typeNames))
                clientOperation.ParameterInspectors.Add (inspector);
            }
        public void ApplyDispatchBehavior (OperationDescription operationDescription, DispatchOperation dispatchOperation) { }
        public void Validate (OperationDescription operationDescription) { }
        }

    /// <summary>
    /// Adds the named parameter inspectors to the service side of the operation.
    /// </summary>
    [AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
    public sealed class AddServerParameterInspectorBehaviorAttribute : Attribute, IOperationBehavior
        {
        private Type m_type;
        private string m_typeNames;

        public AddServerParameterInspectorBehaviorAttribute (Type inspectorType) { m_type = inspectorType; }
        public AddServerParameterInspectorBehaviorAttribute (string inspectorTypeNames) { m_typeNames = inspectorTypeNames; }

        public void AddBindingParameters (OperationDescription operationDescription, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior (OperationDescription operationDescription, ClientOperation clientOperation) { }
        /// <summary>
        /// Runs when the service host builds the operation's dispatcher; the inspectors see the
        /// parameters before and after the service method.
        /// </summary>
        public void ApplyDispatchBehavior (OperationDescription operationDescription, DispatchOperation dispatchOperation)
            {
            foreach (IParameterInspector inspector in ParameterInspectorTypes.Create (m_type, m_typeNames))
                dispatchOperation.ParameterInspectors.Add (inspector);
            }
        public void Validate (OperationDescription operationDescription) { }
        }

    /// <summary>
    /// Carries the caller's culture and UI culture with each message and sets them on the service thread
    /// (LocalizationMessageInspector), on a service or on a client endpoint.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class LocalizationBehaviorAttribute : Attribute, IServiceBehavior, IEndpointBehavior
        {
        public void AddBindingParameters (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }
        /// <summary>
        /// As a service attribute it reaches every endpoint of every channel dispatcher of the
        /// host.
        /// </summary>
        public void ApplyDispatchBehavior (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                    endpointDispatcher.DispatchRuntime.MessageInspectors.Add (new LocalizationMessageInspector ());
            }
        public void Validate (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }

        public void AddBindingParameters (ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        /// <summary>
        /// As an endpoint behavior on a client, outgoing calls pass through the inspector.
        /// </summary>
        public void ApplyClientBehavior (ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
            clientRuntime.MessageInspectors.Add (new LocalizationMessageInspector ());
            }
        /// <summary>
        /// As an endpoint behavior on a service endpoint, only that endpoint's dispatcher gets the
        /// inspector.
        /// </summary>
        public void ApplyDispatchBehavior (ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add (new LocalizationMessageInspector ());
            }
        public void Validate (ServiceEndpoint endpoint) { }
        }

    /// <summary>
    /// Turns an exception thrown by a service operation into a fault whose detail is the serialized exception,
    /// which the client's FaultExceptionClientInspector throws again.
    /// </summary>
    public class ExceptionFaultErrorHandler : IErrorHandler
        {
        /// <summary>
        /// Returning true tells WCF that the error is handled, so it does not abort the session and
        /// instance context because of it.
        /// </summary>
        public bool HandleError (Exception error)
            {
            return true;
            }

        public void ProvideFault (Exception error, MessageVersion version, ref Message fault)
            {
            // A FaultException already carries the fault that the service chose to send, so it is
            // left as WCF builds it.
            if (error is FaultException)
                return;
            // The detail keeps the exception in serializable form, and the fault reason is the
            // exception's message.
            FaultException<ExceptionSerializationInfo> faultException = new FaultException<ExceptionSerializationInfo> (new ExceptionSerializationInfo (error), new FaultReason (error.Message));
            MessageFault messageFault = faultException.CreateMessageFault ();
            // Assigning the ref parameter replaces the reply that WCF sends, using the message
            // version of the channel.
            fault = Message.CreateMessage (version, messageFault, faultException.Action);
            }
        }

    /// <summary>
    /// Installs the ExceptionFaultErrorHandler on every channel of the service host.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class ErrorHandlerBehaviorAttribute : Attribute, IServiceBehavior
        {
        public void AddBindingParameters (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }
        public void ApplyDispatchBehavior (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            // The handler goes on each channel dispatcher, so every endpoint of the host is
            // covered.
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                channelDispatcher.ErrorHandlers.Add (new ExceptionFaultErrorHandler ());
            }
        public void Validate (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }
        }

    /// <summary>
    /// Installs the ExceptionFaultErrorHandler on the callback channel of a duplex client, so exceptions thrown in
    /// a callback travel back as faults too.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class CallbackErrorHandlerBehaviorAttribute : Attribute, IEndpointBehavior
        {
        public void AddBindingParameters (ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior (ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
            // CallbackDispatchRuntime is the client's own dispatcher for incoming callbacks, so
            // faults raised in a callback take the same serialized form.
            clientRuntime.CallbackDispatchRuntime.ChannelDispatcher.ErrorHandlers.Add (new ExceptionFaultErrorHandler ());
            }
        public void ApplyDispatchBehavior (ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }
        public void Validate (ServiceEndpoint endpoint) { }
        }

    /// <summary>
    /// Keeps the callback channel of each client that calls the service in the host's ClientCallbackStorage, so
    /// that the clients are told (ServiceHostHasClosed) when the host closes.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class ChannelInitializerBehaviorAttribute : Attribute, IServiceBehavior
        {
        /// <summary>
        /// One registrar per callback-capable endpoint, all sharing the host's single storage.
        /// </summary>
        private sealed class CallbackRegistrar : IDispatchMessageInspector
            {
            private readonly ClientCallbackStorage m_storage;
            internal CallbackRegistrar (ClientCallbackStorage storage) { m_storage = storage; }

            /// <summary>
            /// This runs on every request received, not once per session, and asks the current
            /// operation context for the caller's callback channel.
            /// </summary>
            public object AfterReceiveRequest (ref Message request, IClientChannel channel, InstanceContext instanceContext)
                {
                IECServiceContractCallback callback = OperationContext.Current.GetCallbackChannel<IECServiceContractCallback> ();
                // Once the storage reports that the server is shutting down, new callbacks are not
                // registered.
                if (null != callback && !m_storage.ServerIsShuttingDown)
                    {
                    m_storage.AddClientCallback (callback);
                    // Removing the callback when the client's channel closes keeps the storage
                    // down to the clients that are still connected.
                    channel.Closed += delegate { m_storage.RemoveClientCallback (callback); };
                    }
                // No correlation state is needed, since BeforeSendReply does nothing.
                return null;
                }

            public void BeforeSendReply (ref Message reply, object correlationState) { }
            }

        public void AddBindingParameters (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }
        public void ApplyDispatchBehavior (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            // The storage is looked up before being added, so the host holds exactly one
            // ClientCallbackStorage that all endpoints share.
            ClientCallbackStorage storage = serviceHostBase.Extensions.Find<ClientCallbackStorage> ();
            if (null == storage)
                serviceHostBase.Extensions.Add (storage = new ClientCallbackStorage ());
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                    {
                    // The dispatcher is matched to its description endpoint by address; when
                    // several endpoints share one address, Find returns the first.
                    ServiceEndpoint endpoint = serviceDescription.Endpoints.Find (endpointDispatcher.EndpointAddress.Uri);
                    Type callbackContract = null == endpoint ? null : endpoint.Contract.CallbackContractType;
                    // Endpoints without a callback contract, or whose callback contract is not an
                    // IECServiceContractCallback, get no registrar.
                    if (null != callbackContract && typeof (IECServiceContractCallback).IsAssignableFrom (callbackContract))
                        endpointDispatcher.DispatchRuntime.MessageInspectors.Add (new CallbackRegistrar (storage));
                    }
            }
        public void Validate (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }
        }

    /// <summary>
    /// Gives a dual HTTP client endpoint its callback address: this machine at CallbackPort, or at a free port
    /// when CallbackPort is 0.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public sealed class CallbackBaseAddressBehaviorAttribute : Attribute, IEndpointBehavior
        {
        /// <summary>
        /// Defaults to 0, which chooses a free port.
        /// </summary>
        public int CallbackPort { get; set; }

        public void AddBindingParameters (ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior (ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
            // Only WSDualHttpBinding needs a client base address; other bindings are left
            // untouched.
            WSDualHttpBinding binding = endpoint.Binding as WSDualHttpBinding;
            if (null == binding)
                return;
            int port = CallbackPort;
            if (0 == port)
                {
                // Binding to port 0 makes the operating system pick a free port, which is read and
                // then released at once.
                TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
                listener.Start ();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop ();
                }
            binding.ClientBaseAddress = new Uri ("http://" + Dns.GetHostName () + ":" + port + "/" + Guid.NewGuid ().ToString ("N") + "/");
            }
        public void ApplyDispatchBehavior (ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }
        public void Validate (ServiceEndpoint endpoint) { }
        }
    }
