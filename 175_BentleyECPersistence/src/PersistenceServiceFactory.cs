using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Factory for creating <see cref="PersistenceService"/> objects.  Based on the need of the code to
    /// run either "In Proc" or "Out of Proc", the Factory will return a Service to do this.  Extender can
    /// change the type of Service returned at the "In Proc"/"Out of Proc" boundary by registering a new
    /// type with the Factory.
    /// </summary>
    public class PersistenceServiceFactory : ECServiceFactory<PersistenceService, PersistenceServicePolicy, PersistenceProvider>
        {
        // Register the EC Persistence Service as In Process
        static PersistenceServiceFactory()
            {
            // The second argument marks this implementation as the in-process one, so GetService
            // hands out PersistenceServiceInProcess unless an extender registers a different type.
            RegisterServiceImplementation (typeof (PersistenceServiceInProcess), true);
            }

        // Prevent an instance of PersistenceServiceFactory from every being created.
        private PersistenceServiceFactory() 
            {
            }

        /// <summary>
        /// Get the PersistenceService.  The underlying implementation will either be a singleton or
        /// dynamically loaded from config and will be dependent on the Factory's registered mapping.
        /// </summary>
        public static PersistenceService GetService()
            {
            // Defers to the generic base so the registered mapping decides whether a singleton or
            // a configured implementation comes back.
            return ECServiceFactory<PersistenceService, PersistenceServicePolicy, PersistenceProvider>.GetService();
            }

        /// <summary>
        /// Get a Private PersistenceService that accepts the specified providers.  Note that this service
        /// will not necessarily dispatch to providers of the same type as a regular PersistenceService.  For
        /// instance these private providers might be "Throw Away" providers and may configure themselves differently.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if the providers argument is null</exception>
        public static PersistenceService GetPrivateService (IList<PersistenceProvider> providers)
            {
            // A null list is rejected before any service is built, so no event hooks are
            // registered for a call that fails.
            if (providers == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("providers"));

            // Create the Private Persistence Service
            var service = new PersistenceServiceInProcess (providers);

            // Hook up event hook.
            foreach (var provider in providers)
                {
                // Providers that do not implement IEventHookHandler are skipped silently; an empty
                // list yields a service with no hooks registered.
                var eventHookHandler = provider as IEventHookHandler;
                if (eventHookHandler != null)
                    EventHookManager.RegisterEventHook (eventHookHandler);
                }

            // The service is returned only after every handler provider has been registered, so
            // callers never see it before its hooks are in place.
            return service;
            }

        }

    }
