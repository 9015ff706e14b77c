using System;
using System.Collections.Generic;
using Bentley.ECSystem;

using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.EC.Plugin;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// A cover for obtaining a <see cref="PersistenceService"/>.
    /// </summary>
    /// <remarks>
    /// <b>To get a PersistenceService:</b>
    /// 
    /// A program gets a PersistenceService by calling <see cref="GetService"/>. The implementation that is returned is determined by a <see cref="PersistenceServicePolicy"/>.
    /// <blockquote class="code">
    /// PersistenceService svc = PersistenceServiceFactory.GetService();
    /// </blockquote>
    /// <para>A user program should always call the <b>static</b> PersistenceServiceFactory::GetService method and should never declare a variable of type PersistenceService.
    /// If you decide at some point to use a different provider, only one line of code would be changed -- the abstract PersistenceService coverface never changes.</para>
    /// <para>The PersistenceServiceFactory will do its best to supply you with a usable instance of a PersistenceService, but it may not always be possible, depending
    /// on what support is available in your environment and in the manner your program is built.</para>
    /// <para>If you need more control over the way the PersistenceService is created and used, call one of the methods that take a PersistenceServicePolicy as an argument.</para>
    /// </remarks>
    public class PersistenceServiceFactory : ECServiceFactory<PersistenceService, PersistenceServicePolicy,PersistenceProvider>
        {
        /// <summary>
        /// Runs once, before the first static use of this factory, so the in-process service is
        /// registered as the default before any GetService call.
        /// </summary>
        static PersistenceServiceFactory()
            {
            // register the type that we want. The base class will create it to provide the "default implementation", unless the creation process is warped by the ServicePolicy
            RegisterServiceImplementation (typeof(PersistenceServiceInProcess), true);
            }

        /// <summary>
        /// Private so the factory cannot be instantiated; every entry point is static.
        /// </summary>
        private PersistenceServiceFactory()     // hide the compiler defined default constructor for this class.
            {
            }
            
        /// <summary>
        /// Create or obtain the PersistenceService.
        /// </summary>
        /// <returns>The PersistenceService instance.</returns>
        public static PersistenceService   GetService ()
            {
            // Delegates to the base factory, which applies the registered default unless a service
            // policy changes how it is created.
            return ECServiceFactory<PersistenceService, PersistenceServicePolicy, PersistenceProvider>.GetService ();
            }
            
        /// <summary>
        /// Create an in-process implementation of the PersistenceService using the given providers.  Repository registration is not used.
        /// </summary>
        /// <returns>The result is always a valid PersistenceService instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="providers"/> is null.</exception>
        public static PersistenceService GetPrivateService (IList<PersistenceProvider> providers)
            {
            // Checked before building the service so a null list fails with ArgumentNullException
            // rather than inside the constructor or the loop.
            if (null == providers)
                throw ThrowingPolicy.Apply (new ArgumentNullException("providers"));
            
            // Built directly instead of through the base factory, so no policy or repository
            // registration affects this instance.
            PersistenceService svc = new PersistenceServiceInProcess(providers);
            
            // now, hook the event handlers
            foreach (PersistenceProvider provider in providers)
                {
                // Only providers that implement IEventHookHandler are registered; others are
                // skipped silently. Registration happens after the service exists and is repeated
                // on every call with the same providers.
                ECSystem.Extensibility.IEventHookHandler hook = provider as ECSystem.Extensibility.IEventHookHandler;
                if (null != hook)
                    ECSystem.Extensibility.EventHookManager.RegisterEventHook (hook);
                }

            return svc;
            }
            
        }
    }
