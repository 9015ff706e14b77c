/*
 * Defines the duplex WCF contract for the events service: clients call Subscribe and Unsubscribe,
 * and the server calls back through the one-way EventHookTrigger operation, with DynamicType
 * registered as a known type so it can be carried in the untyped args. EventsServiceProxy derives
 * from DuplexClientBase, and each of its operations forwards to the typed Channel. Its
 * constructors only pass the callback context, plus an optional endpoint configuration name,
 * address or binding, to the base class.
 */
using System;
using Bentley.Serialization;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.Exceptions;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Schema = Bentley.ECObjects.Schema;
using ECInstance = Bentley.ECObjects.Instance;

using System.Linq;
using ECPropertyValueKind = Bentley.ECObjects.Instance.ECPropertyValueKind;

namespace Bentley.ECSystem.ServiceModel
	{
	using ServiceModel = System.ServiceModel;

	// Service contract.
	[ServiceModel.ServiceContract (Namespace = "http://Bentley.ECSystem.ServiceModel",
								  Name = "EventsManager",
								  CallbackContract = typeof (IEventHookTriggerCallback))]
	[ServiceModel.ServiceKnownType (typeof (DynamicType))]
	public interface IEventsServiceContract
		{
		// This call should subscribe the client to receiving events
		// from the server. Method implementation is responsible
		// for maintaining a list of such subscribers
		//
		[ServiceModel.OperationContract]
		void Subscribe();

		// This call should unsubscribe the client. Method implementation
		// is responsible for maintaining a list of subscribers.
		//
		[ServiceModel.OperationContract]
		void Unsubscribe();
		}

	[ServiceModel.ServiceKnownType (typeof (DynamicType))]
	public interface IEventHookTriggerCallback
		{
		/// <summary>
		/// Being one-way, the server sends no reply message, so it does not wait for the client and
		/// gets no fault back from this call.
		/// </summary>
		[ServiceModel.OperationContract (IsOneWay = true)]
		void EventHookTrigger (string appType, int eventCode, object args);
		}

	internal class EventsServiceProxy : ServiceModel.DuplexClientBase<IEventsServiceContract>, IEventsServiceContract
		{

		public EventsServiceProxy (ServiceModel.InstanceContext callbackInstance) : base (callbackInstance) { }
		public EventsServiceProxy (ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : base (callbackInstance, endpointConfigurationName) { }
		public EventsServiceProxy (ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : base (callbackInstance, endpointConfigurationName, remoteAddress) { }
		public EventsServiceProxy (ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, ServiceModel.EndpointAddress remoteAddress) : base (callbackInstance, endpointConfigurationName, remoteAddress) { }
		public EventsServiceProxy (ServiceModel.InstanceContext callbackInstance, ServiceModel.Channels.Binding binding, ServiceModel.EndpointAddress remoteAddress) : base (callbackInstance, binding, remoteAddress) { }

		public void Subscribe()
			{
			// This is a request-reply operation, so the call blocks until the server answers or
			// the channel times out.
			Channel.Subscribe();
			}

		public void Unsubscribe()
			{
			Channel.Unsubscribe();
			}

		/// <summary>
		/// Close shuts the channel down gracefully and can throw CommunicationException or
		/// TimeoutException, and Abort then tears it down at once. A faulted channel cannot be
		/// closed gracefully, so it goes straight to Abort.
		/// </summary>
		internal void CloseChannel()
			{
			if (ServiceModel.CommunicationState.Faulted != State)
				{
				try
					{
					Close();
					}
				catch (ServiceModel.CommunicationException)
					{
					Abort();
					}
				catch (System.TimeoutException)
					{
					Abort();
					}
				}
			else
				Abort();
			}
		}
	}
