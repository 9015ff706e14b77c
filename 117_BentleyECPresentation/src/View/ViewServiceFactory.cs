using System;
using System.Collections.Generic;

using Bentley.ECSystem;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Plugin;
using Bentley.Exceptions;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// Utility class used to create different instances of an ViewService.
	/// </summary>
	public class ViewServiceFactory : ECServiceFactory<ViewService, ViewServicePolicy, ViewProvider>
	{
		private ViewServiceFactory()
		{
		}

		/// <summary>
		/// Static constructor.
		/// </summary>
		static ViewServiceFactory()
		{
			// Register the in-process implementation.
			RegisterServiceImplementation(typeof(ViewServiceInProcess), true);
		}

		/// <summary>
		/// Creates an instance of IViewService from the registered implementation.
		/// </summary>
		/// <returns>An instance of IViewService.</returns>
		public static ViewService GetService()
		{
			return ECServiceFactory<ViewService, ViewServicePolicy, ViewProvider>.GetService();
		}

		/// <summary>Creates a temporary ViewService, configured to use a list of
		/// providers that you specify. This can be a proxy to a remote in-process
		/// ViewService. The temporary service will only use the specified providers,
		/// and registered providers will be ignored. That means that other services
		/// , such as the Domain control, will not find the providers specified in this
		/// call. If you wish to set additional properties on the created service you
		/// may access the service through the return value.
		/// </summary>
		/// <param name="providers">List of providers used to initialize the ViewService.
		/// </param>
		public static ViewService GetPrivateService(IList<ViewProvider> providers)
		{
			// Null is refused, but an empty list gives a service that returns empty views.
			if (providers == null)
			{
				throw ThrowingPolicy.Apply(new System.ArgumentNullException("providers"));
			}
			ViewServiceInProcess viewServiceInProcess = new ViewServiceInProcess(providers);

			//register any hook handlers provided by the given plugins
			foreach(ViewProvider plugin in providers)
			{
				// Providers that also handle event hooks are registered globally, so their hooks
				// outlive the private service.
				IEventHookHandler hookHandler = (plugin as IEventHookHandler);
				if(hookHandler != null)
					EventHookManager.RegisterEventHook(hookHandler);
			}

			return viewServiceInProcess;
		}
	}
}
