using System;
using System.Collections.Generic;
using System.Linq;

using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

using System.Runtime.Serialization;
using System.Collections;
using System.Threading;
using System.Globalization;
using System.Configuration;
using System.ServiceModel.Configuration;

using Bentley.Exceptions;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Serialization;

namespace Bentley.ECSystem.ServiceModel
    {
#if ECSYSTEM_151_REPEATS // these classes stand again, built, in 178/src/ServiceModel (one file each)
    /// <summary>
    /// Operation context extension that holds a repository connection.
    /// </summary> 
    internal class RepositoryConnectionOperationExtension : IExtension<OperationContext>
        {
        private RepositoryConnection m_connection;

        public RepositoryConnectionOperationExtension (RepositoryConnection connection)
            {
            m_connection = connection;
            }

        /// <summary>
        /// Gets the repository connection.
        /// </summary>
        public RepositoryConnection Connection
            {
            get {return m_connection;}
            }

        #region IExtension<OperationContext> Members

        public void Attach(OperationContext owner)
            {
            }

        public void Detach(OperationContext owner)
            {
            }

        #endregion

        public static RepositoryConnectionOperationExtension Current
            {
            get
                {

                if (OperationContext.Current != null)
                    {
                    return OperationContext.Current.Extensions.Find<RepositoryConnectionOperationExtension>();
                    }
                else
                    {
                    return null;
                    }
                }
            set
                {
                if (OperationContext.Current != null)
                    {
                    OperationContext.Current.Extensions.Add(value);
                    }
                }
            }

        }

    /// <summary>
    /// Host extension class for keeping servcie host clients connected.
    /// </summary>
    internal class ClientCallbackStorage : IExtension<ServiceHostBase>
        {
        private List<IECServiceContractCallback> m_callbackList = new List<IECServiceContractCallback>();
        private object      lockObject = new object();
        private bool        m_isShuttingDown;

        /// <summary>
        /// True when service host is shutting down, false otherwise
        /// </summary>
        public bool ServerIsShuttingDown
            {
            get {return m_isShuttingDown;}
            set {m_isShuttingDown = value;}
            }

        /// <summary>
        /// Stores a client callback object in the service host.
        /// </summary>
        /// <param name="callback">client instance that needs a callback to the server</param>
        public void AddClientCallback (IECServiceContractCallback callback)
            {
            if (!m_callbackList.Contains (callback))
                {
                lock (lockObject)
                    {
                    m_callbackList.Add (callback);
                    }
                }
            }

        /// <summary>
        /// Removes a client "client callback" from service host
        /// </summary>
        /// <param name="callback">client instance to be removed</param>
        public void RemoveClientCallback (IECServiceContractCallback callback)
            {
            lock (lockObject)
                {
                m_callbackList.Remove (callback);
                }
                
            }

        /// <summary>
        /// Loop through all clients and invoke the callback notifying the client that the service is shutting down.
        /// </summary>

        public void InvokeCallbacks()
            {
            Action<IECServiceContractCallback> invokeCallback = (callback) =>
                {
                if (((IServiceChannel) callback).State == CommunicationState.Opened)
                    {
                    callback.ServiceHostHasClosed();
                    }
                };
            m_callbackList.ForEach(invokeCallback);
            }

        #region IExtension<ServiceHostBase> Members

        /// <summary>
        /// Null function - does not do anything
        /// </summary>
        /// <param name="owner"></param>
        public void Attach(ServiceHostBase owner)
            {
            }

        /// <summary>
        /// For internal use only. 
        /// </summary>
        /// <param name="owner"></param>
        public void Detach(ServiceHostBase owner)
            {
            }

        #endregion
        }

    /// <summary>
    /// Represents utility extensions for the ServiceModel configuration elements.
    /// </summary>
    public class ECServiceModelConfiguration
        {
        /// <summary>
        /// Returns the client end point element with binding information for the specified contract.
        /// </summary>
        /// <param name="contractType"></param>
        /// <returns></returns>
        public static ChannelEndpointElement GetClientEndpointForContract(Type contractType)
            {
            if (null == contractType) throw ThrowingPolicy.Apply(new ArgumentNullException("contractType"));

            ClientSection clientSection = ConfigurationManager.GetSection("system.serviceModel/client") as ClientSection;
            if (null == clientSection)
                {
                return null;
                }

            foreach (ChannelEndpointElement endPoint in clientSection.Endpoints)
                {
                if (null != contractType.GetInterface (endPoint.Contract))
                    {
                    return endPoint;
                    }
                }
            return null;
            }

        /// <summary>
        /// Returns the binding configuration element with binding information for the specified client endpoint.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        public static StandardBindingElement GetBindingForEndpoint(ChannelEndpointElement endpoint)
            {
            if (null == endpoint) throw ThrowingPolicy.Apply(new ArgumentNullException("endpoint"));

            BindingsSection bindingsSection = ConfigurationManager.GetSection("system.serviceModel/bindings") as BindingsSection;
            if (null == bindingsSection)
                {
                return null;
                }

            StandardBindingElement binding = null;
            switch (endpoint.Binding)
                {
                case "wsDualHttpBinding":
                    if (bindingsSection.WSDualHttpBinding.ContainsKey(endpoint.BindingConfiguration))
                        {
                        binding = bindingsSection.WSDualHttpBinding.Bindings[endpoint.BindingConfiguration];
                        }
                    break;
                case "wsHttpBinding":
                    if (bindingsSection.WSHttpBinding.ContainsKey (endpoint.BindingConfiguration))
                        {
                        binding = bindingsSection.WSHttpBinding.Bindings[endpoint.BindingConfiguration];
                        }
                    break;
                case "netNamedPipeBinding":
                    if (bindingsSection.NetNamedPipeBinding.ContainsKey (endpoint.BindingConfiguration))
                        {
                        binding = bindingsSection.NetNamedPipeBinding.Bindings[endpoint.BindingConfiguration];
                        }
                    break;
                }
            return binding;
            }
        }

    /// <summary>
    /// Represents the behavior for serializing faults that occured on the service host into an
    /// Exception object on the client.
    /// </summary>
    public class FaultExceptionClientInspector : IClientMessageInspector, 
                                                IEndpointBehavior
        {
        /// <summary>
        /// Throws the exception carried by a fault reply.
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
            {
            if (!reply.IsFault)
                {
                return;
                }

            MessageBuffer tmp = reply.CreateBufferedCopy (Int32.MaxValue);
            reply = tmp.CreateMessage();

            ExceptionSerializationInfo iExceptionSerilizationInfo = null; 
            if (reply.IsFault)
                {
                MessageFault fault = MessageFault.CreateFault (tmp.CreateMessage(), Int32.MaxValue);
                if (fault.HasDetail)
                    {
                    try
                        {
                        iExceptionSerilizationInfo = fault.GetDetail<ExceptionSerializationInfo>();
                        }
                    catch
                        {
                        }
                    }
                Exception exp = null;
                if (null == iExceptionSerilizationInfo)
                    {
                    exp = new Exception (fault.Reason.ToString());
                    }
                else
                    {
                    exp = iExceptionSerilizationInfo.Deserialize(fault.Reason.ToString());
                    }
                if (null != exp)
                    {
                    throw exp;
                    }
                }
            }

        /// <summary>
        /// Null function - does not do anything
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <returns>null</returns>
        public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
            {
            return null;
            }


        #region IEndpointBehavior Members

        /// <summary>
        /// Null function - does not do anything
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="bindingParameters"></param>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }

        /// <summary>
        /// Applies the FaultExceptionClientInspector behavior to the 
        /// MessageInspectors in the client ClientRuntime object in the endpoint.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="clientRuntime"></param>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
            clientRuntime.MessageInspectors.Add (this);
            }

        /// <summary>
        /// Null function - does not do anything
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="endpointDispatcher"></param>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
            }

        /// <summary>
        /// Null function - does not do anything
        /// </summary>
        /// <param name="endpoint"></param>
        public void Validate(ServiceEndpoint endpoint)
            {
            }

        #endregion
        }

    /// <summary>
    /// Add and remove cached repositoryConnection
    /// </summary>
    internal class CacheReturnedRepositoryConnectionInspector : IParameterInspector
        {
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            ECSession session = correlationState as ECSession;
            if (null == session)
                {
                return;
                }
            RepositoryConnection connection;
            connection = returnValue as RepositoryConnection;
            if (null != connection)
                {
                session[connection.ConnectionID] = connection;
                return;
                }
            IEnumerable<RepositoryConnection> connections = returnValue as IEnumerable<RepositoryConnection>;
            if (null != connections)
                {
                foreach (RepositoryConnection conn in connections)
                    {
                    session[conn.ConnectionID] = conn;
                    }
                }
            }

        public object BeforeCall(string operationName, object[] inputs)
            {
            foreach (object obj in inputs)
                {
                if (obj is ECSession)
                    {
                    return obj;
                    }
                }
            return null;
            }
        }

    internal class RemoveCachedRepositoryConnectionInspector : IParameterInspector
        {
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            RepositoryConnection connection = correlationState as RepositoryConnection;
            if (null == connection)
                {
                return;
                }
            connection.Session.Remove(connection.ConnectionID);
            }

        public object BeforeCall(string operationName, object[] inputs)
            {
            foreach (object obj in inputs)
                {
                if (obj is RepositoryConnection)
                    {
                    return obj;
                    }
                }
            return null;
            }
        }

    internal class CreateProxyClassParameterInspector : IParameterInspector
        {
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {

            }

        public object BeforeCall(string operationName, object[] inputs)
            {
            IECClass ecClass = null;
            ICollection<IECClass> pluginConnections = null;
            for (int i = 0; i < inputs.Length; ++i)
                {
                if (null != (ecClass = inputs[i] as IECClass))
                    {
                    IECClass tmpClass = new ECClass(ecClass.Name, ecClass.IsStruct);
                    IECSchema schema   = new ECSchema(ecClass.Schema.Name,
                                                        ecClass.Schema.VersionMajor,
                                                        ecClass.Schema.VersionMinor,
                                                        ecClass.Schema.NamespacePrefix);
                    schema.AddClass(tmpClass);
                    inputs[i] = tmpClass;
                    }
                else if (null != (pluginConnections = inputs[i] as ICollection<IECClass>))
                    {
                    ICollection<IECClass>       enumList = new List<IECClass>();
                    IECClass tmpClass;
                    IECSchema schema;   
                    foreach (IECClass ecClass1 in pluginConnections)
                        {                                              
                       tmpClass = new ECClass (ecClass1.Name, ecClass1.IsStruct);
                       schema   = new ECSchema(ecClass1.Schema.Name, 
                                                        ecClass1.Schema.VersionMajor, 
                                                        ecClass1.Schema.VersionMinor,
                                                        ecClass1.Schema.NamespacePrefix);
                       schema.AddClass (tmpClass);
                       enumList.Add (tmpClass);
                        }
                    inputs[i] = enumList;
                    }
                }
            return null;
            }
        }
  
    internal class RecreateClassParameterInspector : IParameterInspector
        {
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            }

        public object BeforeCall(string operationName, object[] inputs)
            {
            RepositoryConnection servicePlugin = null;
            IECClass ecClass = null;
            ICollection<IECClass> enumerableList = null;

            for (int i = 0; i < inputs.Length; i++)
                {
                object   argument = inputs[i];
                if (null == servicePlugin)
                    {
                    servicePlugin = argument as RepositoryConnection;
                    if (null != servicePlugin)
                        {
                        continue;
                        }
                    }
                if (null != servicePlugin)
                    {
                    if (null != (ecClass = argument as IECClass))
                        {
                        IECSchema schema = ECObjects.ECObjects.LocateSchema (ecClass.Schema.FullName, SchemaMatchType.Exact, null, servicePlugin);
                        if (null != schema)
                            {
                            inputs[i] = schema.GetClass (ecClass.Name);
                            }
                        }
                    else if (null != (enumerableList = argument as ICollection<IECClass>))
                        {
                        ICollection<IECClass> enumList = new List<IECClass>();
                        foreach (IECClass ecClass1 in enumerableList)
                            {
                            IECSchema schema = ECObjects.ECObjects.LocateSchema (ecClass1.Schema.FullName, SchemaMatchType.Exact, null, servicePlugin);
                            if (null != schema)
                                {
                                enumList.Add (schema.GetClass (ecClass1.Name));
                                }
                            }
                        inputs[i] = enumList;
                        }
                    }
                }
            return null;
            }
        }

    internal class CreateProxySchemaParameterInspector : IParameterInspector
        {
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            ICollection<IECSchema> remoteSchema = (ICollection<IECSchema>) correlationState;
            
            ICollection<IECClass> enuIecClass = returnValue as ICollection<IECClass>;
            if (null == enuIecClass)
                {
                return;
                }
            ICollection<IECClass> enuList = new List<IECClass>();
            foreach (IECClass ecClass in enuIecClass)
                {                
                foreach (IECSchema serverSchema in remoteSchema)
                    {
                    if (serverSchema.FullName == ecClass.Schema.FullName)    // sees that schema name and version of server schema matches with client schema 
                        {
                        enuList.Add (serverSchema.GetClass (ecClass.Name));  // if they match, then assign the server class to enulist
                        break;
                        }
                    }
                }
            enuIecClass.Clear();
            foreach (IECClass ecClass in enuList)
                {
                enuIecClass.Add (ecClass);
                }
            }

        public object BeforeCall(string operationName, object[] inputs)
            {
            ICollection<IECSchema> iECSchema = null;
            object correlationState = null;

            for (int i = 0; i < inputs.Length; ++i)
                {
                if (null != (iECSchema = inputs[i] as ICollection<IECSchema>))
                    {
                    correlationState = iECSchema;
                    ICollection<IECSchema> schemaList = new List<IECSchema>();
                    foreach (IECSchema schema in iECSchema)
                        {
                        IECSchema tmpSchema = new ECSchema(schema.Name, 
                                                            schema.VersionMajor,
                                                            schema.VersionMinor, 
                                                            schema.NamespacePrefix);
                        schemaList.Add (tmpSchema);
                        }
                    inputs[i] = schemaList;
                    }
                }
            return correlationState;
            }
        }
        

    /// <summary>
    /// Replaces schema proxies with the schemas located for the repository connection.
    /// </summary>
    internal class RecreateSchemaParameterInspector : IParameterInspector
        {
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            ICollection<IECClass> iECClassColl = returnValue as ICollection<IECClass>;
            if (null == iECClassColl)
                {
                return;
                }
            ICollection<IECClass> enu = new List<IECClass>();
            IECClass tmpClass;
            IECSchema schema;
            foreach (IECClass ecClass in iECClassColl)
                {
                tmpClass = new ECClass (ecClass.Name, ecClass.IsStruct);
                schema   = new ECSchema(ecClass.Schema.Name, 
                                        ecClass.Schema.VersionMajor,
                                        ecClass.Schema.VersionMinor, 
                                        ecClass.Schema.NamespacePrefix);
                schema.AddClass (tmpClass);
                enu.Add (tmpClass);
                }
            iECClassColl.Clear();
            foreach (IECClass ecClass in enu)
                {
                iECClassColl.Add (ecClass);
                }
            }

        public object BeforeCall(string operationName, object[] inputs)
            {
            RepositoryConnection servicePlugin = null;
            ICollection<IECSchema> iECSchema = null;

            for (int i = 0; i < inputs.Length; i++)
                {
                object   argument = inputs[i];
                if (null == servicePlugin)
                    {
                    servicePlugin = argument as RepositoryConnection;
                    if (null != servicePlugin)
                        {
                        continue;
                        }
                    }
                if (null != servicePlugin)
                    {
                    if (null != (iECSchema = argument as ICollection<IECSchema>))
                        {
                        ICollection<IECSchema> schemaList = new List<IECSchema>();
                        foreach (IECSchema schema in iECSchema)
                            {
                            IECSchema tmpSchema = ECObjects.ECObjects.LocateSchema (schema.FullName, SchemaMatchType.Exact, null, servicePlugin);
                            if (null != tmpSchema)
                                {
                                schemaList.Add (tmpSchema);
                                }
                            }
                        inputs[i] = schemaList;
                        }
                    }
                }
            return null;                
            }
        }

#endif
    /// <summary>
    /// Message inspector for CultureInfo.
    /// </summary>
    internal class LocalizationMessageInspector : IClientMessageInspector, IDispatchMessageInspector
        {
        #region IClientMessageInspector Members

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
            {
            }

        /// <summary>
        /// Sends callers current culture & UI culture in an send request message header.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel)
            {        
            LocalizationHeader lh = new LocalizationHeader();
            lh.Culture = Thread.CurrentThread.CurrentCulture.ToString();
            lh.CultureUI = Thread.CurrentThread.CurrentUICulture.ToString();
            //Pass culture & UiCulture to EC from here.


            MessageHeader messageHeader = MessageHeader.CreateHeader("Localization", "Bentley.ECSystem", lh);
            request.Headers.Add(messageHeader);
            return null;
            }

        #endregion
       
        #region IDispatchMessageInspector Members

        /// <summary>
        /// Handle incoming request message.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <param name="instanceContext"></param>
        /// <returns></returns>
        public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
            {
            int j = request.Headers.FindHeader("Localization", "Bentley.ECSystem");
            if (-1 == j)
                {
                return null;
                }

            request.Headers.UnderstoodHeaders.Add(request.Headers[j]); //add header into the UnderstoodHeaders to prevet MustUnderstand(fla) property return a fault and get "HTTP/1.1 500 Internal Server Error"

            LocalizationHeader lh = request.Headers.GetHeader<LocalizationHeader>(j);
            if (null == lh)
                {
                return null;
                }

            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lh.Culture);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lh.CultureUI);
            return null;
            }

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
            {
            }

        #endregion

        /// <summary>
        /// Message header that handles the current culture and current UI culture.
        /// </summary>
        [DataContract]
        private class LocalizationHeader
            {
            private string m_culture;
            private string m_uiCulture;

            [DataMember]
            public string Culture
            {
            get {return m_culture;}
            set {m_culture = value;}
            }
            [DataMember]
            public string CultureUI
            {
            get {return m_uiCulture;}
            set {m_uiCulture = value;}
            }
            }
        }

    public class CreateProxyRepositoryConnectionParameterInspector : IParameterInspector
        {
        public void AfterCall (string operationName, object[] outputs, object returnValue, object correlationState)
            {
            }

        public object BeforeCall(string operationName, object[] inputs)
            {
            for (int i = 0; i< inputs.Length; ++i)
                {
                RepositoryConnection servicePlugin = null;
                if (null != (servicePlugin = inputs[i] as RepositoryConnection))
                    {
                    RepositoryIdentifier iden = new RepositoryIdentifier (servicePlugin.RepositoryIdentifier.ECPluginID, 
                                                                          servicePlugin.RepositoryIdentifier.Location,
                                                                          null, null, null);
                    RepositoryConnection tmpServicePlugin = new RepositoryConnection (servicePlugin.Session, iden, servicePlugin.ConnectionID);
                    inputs[i] = tmpServicePlugin;
                    }
                }
            return null;
            }
        }

    public static class DynamicTypeSurrogateInjector
        {
        public static void SetSurrogateOnAllOperations (ContractDescription contractDescription)
            {
            DynamicTypeSurrogate dynamicTypeSurrogate = new DynamicTypeSurrogate();
            DataContractSerializerOperationBehavior dcs;
            foreach (OperationDescription operation in contractDescription.Operations)
                {
                dcs = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                dcs.DataContractSurrogate = dynamicTypeSurrogate;
                }
            }
        }
    }
