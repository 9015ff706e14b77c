/*
 * Binds the generic service factory to the repository connection types. It registers the
 * in-process connection service as the default lead when the class is first used. It also builds
 * standalone services over a provider list that the caller supplies.
 */
using System;
using System.Collections.Generic;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;
using Bentley.Exceptions;
using Bentley.EC.Plugin;

namespace Bentley.ECSystem.Repository
{
    public class RepositoryConnectionServiceFactory : ECServiceFactory<RepositoryConnectionService, RepositoryConnectionServicePolicy, RepositoryConnectionProvider>
    {
        private RepositoryConnectionServiceFactory()
        {
        }

        /// <summary>
        /// Runs before any static member of this class is used, so the default is registered before
        /// GetService here resolves a lead; a configured lead still wins.
        /// </summary>
        static RepositoryConnectionServiceFactory()
        {
            // Register the default connection service implementation
          RegisterServiceImplementation(typeof(RepositoryConnectionServiceInProcess), true);
        }

        /// <summary>
        /// Get the service that will be used
        /// </summary>
        /// <returns></returns>
        public static new RepositoryConnectionService GetService()
        {
            // Uses the base factory's cached lead, so repeated calls return the same instance.
            return ECServiceFactory<RepositoryConnectionService, RepositoryConnectionServicePolicy, RepositoryConnectionProvider>.GetService();
        }

        /// <summary>
        /// The returned service is built fresh each call, is not cached and ignores the configured
        /// lead; each provider implementing IEventHookHandler is registered with EventHookManager.
        /// </summary>
        public static RepositoryConnectionService GetPrivateService(IList<RepositoryConnectionProvider> providers)
        {
            if (null == providers)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));

            RepositoryConnectionService result = new RepositoryConnectionServiceInProcess(providers);

            foreach (RepositoryConnectionProvider provider in providers)
            {
                IEventHookHandler asEventHookHandler = provider as IEventHookHandler;
                if (null != asEventHookHandler)
                {
                    EventHookManager.RegisterEventHook(asEventHookHandler);
                }
            }

            return result;
        }
    }
}
