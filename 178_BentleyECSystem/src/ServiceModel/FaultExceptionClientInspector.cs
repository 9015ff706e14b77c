using System;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Reconstructs an exception thrown by the server so that it may properly be re-thrown on the client.
    /// </summary>
    public class FaultExceptionClientInspector : IClientMessageInspector, IEndpointBehavior
        {
        /// <summary>
        /// Reconstructs + rethrows the client exception thrown by the server.
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void AfterReceiveReply (ref Message reply, object correlationState)
            {
            //Detect fault.
            if (!reply.IsFault)
                {
                return;
                }
            // The reply body can be read only once, so it is buffered. One copy is used to read
            // the fault and a fresh copy replaces reply.
            MessageBuffer buffer = reply.CreateBufferedCopy (Int32.MaxValue);
            Message tempMessage = buffer.CreateMessage ();
            // Int32.MaxValue removes the size limit on reading the fault.
            MessageFault fault = MessageFault.CreateFault (tempMessage, Int32.MaxValue);
            reply = buffer.CreateMessage ();
            ExceptionSerializationInfo serInfo = null;
            if (fault.HasDetail)
                {
                try
                    {
                    // A detail that is not an ExceptionSerializationInfo is ignored, and the fault
                    // reason text is used instead.
                    serInfo = fault.GetDetail<ExceptionSerializationInfo> ();
                    }
                catch
                    {
                    }
                }
            System.Exception exception = null;
            if (serInfo == null)
                {
                exception = new System.Exception (fault.Reason.ToString ());
                }
            else
                {
                // The reason text is the fallback message if the stored exception cannot be
                // rebuilt.
                exception = serInfo.Deserialize (fault.Reason.ToString ());
                }
            if (exception != null)
                throw exception;
            }

        /// <summary>
        /// Inspects or changes a message before a request message is sent to a service.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public Object BeforeSendRequest (ref Message request, IClientChannel channel)
            {
            return null;
            }

        /// <summary>
        /// Add the current instance to the proxied invokation.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="bindingParameters"></param>
        public void AddBindingParameters (ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }

        /// <summary>
        /// Changes proxied invocation behavior for the current behavior action.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="clientRuntime"></param>
        public void ApplyClientBehavior (ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
            // Registering this object as a message inspector is what makes AfterReceiveReply run
            // on each reply.
            clientRuntime.MessageInspectors.Add (this);
            return;
            }

        /// <summary>
        /// Changes call dispatching behavior for this behavior interface implementation.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="endpointDispatcher"></param>
        public void ApplyDispatchBehavior (ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
            return;
            }

        /// <summary>
        /// Performs validation based on the current settings for this instance.
        /// </summary>
        /// <param name="endpoint"></param>
        public void Validate (ServiceEndpoint endpoint)
            {
            return;
            }
        }
    }
