using System;
using System.Collections.Generic;

using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;

using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Factory class for getting an instance of NavigationService.
    /// </summary>
    public class NavigationServiceFactory : ECServiceFactory<NavigationService, NavigationServicePolicy, NavigationProvider>
        {
        /// <summary>
        /// Private so that callers reach the service only through the static GetService and
        /// GetPrivateService methods.
        /// </summary>
        private NavigationServiceFactory ()
            {
            }

        static NavigationServiceFactory ()
            {
            // Runs once per AppDomain before the first static member is used, so the in-process
            // implementation is registered before GetService can resolve it.
            RegisterServiceImplementation (typeof (NavigationServiceInProcess), true);
            }

        /// <summary>
        /// Returns a global shared instance of the Navigation Service. There is only one global shared instance per process.
        /// </summary>
        /// <returns>The Navigation Service instance</returns>
        public static NavigationService GetService ()
            {
            // Delegates to the generic base, which owns the single process-wide instance; the
            // providers come from registration rather than from the caller.
            return ECServiceFactory<NavigationService, NavigationServicePolicy, NavigationProvider>.GetService ();
            }

        /// <summary>
        /// Returns a private instance of the Navigation Service.
        /// </summary>
        /// <param name="providers">List of providers with which the service will be initialized.</param>
        /// <returns>The Navigation service instance</returns>
        public static NavigationService GetPrivateService (IList<NavigationProvider> providers)
            {
            // A null list is rejected up front; an empty list is accepted and yields a service
            // with no providers.
            if (providers == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("providers"));
                }

            // Each call builds a new instance, so private services never share state with the
            // global one or with each other.
            NavigationService navigationService = new NavigationServiceInProcess (providers);

            // Providers that also handle event hooks are registered globally; calling this twice
            // with the same provider registers it twice.
            foreach (NavigationProvider navigationProvider in providers)
                {
                IEventHookHandler eventHookHandlerProvider = navigationProvider as IEventHookHandler;

                if (null != eventHookHandlerProvider)
                    {
                    ECSystem.Extensibility.EventHookManager.RegisterEventHook (eventHookHandlerProvider);
                    }
                }

            return navigationService;
            }
        }
    }
