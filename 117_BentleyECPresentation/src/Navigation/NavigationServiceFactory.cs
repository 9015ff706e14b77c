/*
 * Supplies navigation services. The static constructor registers NavigationServiceInProcess with
 * the base factory, and GetService defers to the base factory's lookup. GetPrivateService builds a
 * separate in-process service over a list of providers the caller gives, and hooks up any provider
 * that also handles events.
 */
using System;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.EC.Plugin;

namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// NavigationServiceFactory
    /// </summary>
    public class NavigationServiceFactory : ECServiceFactory<NavigationService, NavigationServicePolicy, NavigationProvider>
    {
        private NavigationServiceFactory()
        {
            ;
        }
        static NavigationServiceFactory()
        {
            // Running this in the static constructor means the implementation is registered before
            // the first GetService call reaches the base factory.
            RegisterServiceImplementation(typeof(NavigationServiceInProcess), true);
        }
        /// <summary>
        /// GetService
        /// </summary>
        public static new NavigationService GetService()
        {
            return ECServiceFactory<NavigationService, NavigationServicePolicy, NavigationProvider>.GetService();
        }
        /// <summary>
        /// GetPrivateService
        /// </summary>
        public static NavigationService GetPrivateService(IList<NavigationProvider> providers)
        {
            if (null == providers)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));

            NavigationServiceInProcess nsip = new NavigationServiceInProcess(providers);

            foreach (NavigationProvider provider in providers)
            {
                // Providers that do not implement IEventHookHandler are still passed to the
                // service; they are only left out of event-hook registration.
                IEventHookHandler handler = provider as IEventHookHandler;
                if (null != handler)
                    EventHookManager.RegisterEventHook(handler);
            }

            return nsip;
        }
    }
}
