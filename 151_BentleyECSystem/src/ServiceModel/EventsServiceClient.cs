/*
 * Connects this process to a duplex WCF events service: Subscribe and Unsubscribe go to the server
 * through a shared proxy, and events the server pushes back through EventHookTrigger are raised
 * locally through EventHookManager. The proxy is static and is created by the first constructed
 * client, with that instance as the callback target, so later clients reuse it and callbacks
 * always arrive at that first instance. A nested extension handler closes the proxy's channel when
 * the extension directory Shutdown event fires. Dispose releases the proxy and clears the field,
 * so the next constructor builds a new one.
 */
using System;
using Bentley.ECSystem.Extensibility;
using System.ServiceModel;

namespace Bentley.ECSystem.ServiceModel
	{
	[CallbackBaseAddressBehavior (CallbackPort = 0)]
	internal class EventsServiceClient : IEventsServiceContract, IEventHookTriggerCallback, IDisposable
		{
		private static EventsServiceProxy m_proxy = null;

		public EventsServiceClient()
			{
			if (null == m_proxy)
				m_proxy = new EventsServiceProxy (new InstanceContext (this));
			}

		public void Subscribe()
			{
			m_proxy.Subscribe();
			}

		public void Unsubscribe()
			{
			m_proxy.Unsubscribe();
			}

		#region IEventHookTriggerCallback

		// Client side entry point for the ECSystem to call Events on the Host App.....
		public void EventHookTrigger (string appType, int eventCode, object args)
			{
			EventHookManager.TriggerEvent (appType, eventCode, args, false);
			}

		#endregion IEventHookTriggerCallback

		[ECExtension]
		private class ShutdownHandler : IEventHookHandler
			{
			#region IEventHookHandler Implementation
			private static string[] s_applicationTypes = { ExtensionDirectoryEvent.APPLICATION };

			public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
				{
				// Only the Shutdown event of the extension directory application is claimed;
				// returning true reports it handled, and any other event returns false.
				if (ExtensionDirectoryEvent.APPLICATION == application &&
					ExtensionDirectoryEvent.ExtensionDirectoryEventType.Shutdown == (ExtensionDirectoryEvent.ExtensionDirectoryEventType) hookCode)
					{
					// The field is null when no client was ever constructed or after Dispose, and
					// then there is no channel to close.
					if (null != m_proxy)
						m_proxy.CloseChannel();

					return true;
					}
				return false;
				}

			/// <summary>
			/// Gets the application types supported by this extension handler.
			/// Must not return null.
			/// </summary>
			public string[] ApplicationTypes
				{
				get { return s_applicationTypes; }
				}
			#endregion IEventHookHandler Implementation
			}
		#region IDisposable Members

		public void Dispose()
			{
			Dispose (true);
			GC.SuppressFinalize (this);
			}

		protected virtual void Dispose (bool disposing)
			{
			if (disposing)
				{
				if (null != m_proxy)
					{
					((IDisposable) m_proxy).Dispose();
					m_proxy = null;
					}
				}
			}
		#endregion IDisposable Members
		}
	}
