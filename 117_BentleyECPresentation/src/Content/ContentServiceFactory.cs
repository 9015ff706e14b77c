using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.Plugin;
using Bentley.EC.AbstractUI;

namespace Bentley.EC.Presentation.Content
    {
    /////////////////////////////////////////////////////////////////////////////// ////////////////////
    // ContentServiceFactory
    /////////////////////////////////////////////////////////////////////////////// ////////////////////

    public class ContentServiceFactory : ECServiceFactory<ContentService, ContentServicePolicy, ContentProvider>
        {
        /*---------------------------------------------------------------------------------**//**
        *  Prevents construction of this type and therefore serves as kind of "static" class
        * which consists of a set of static members only.        
        +===============+===============+===============+===============+===============+======*/
        private ContentServiceFactory() : base()
            {
            }

        /*---------------------------------------------------------------------------------**//**
        * Static class constructor is in charge of initialization of service registry. The
        * very rule of implementation is that all service registry tuples must be constants.
        * No initialization with variables is allowed. It is responsibility of service user
        * to get correct service instance.
        +===============+===============+===============+===============+===============+======*/
        static ContentServiceFactory()
            {
            // ContentServiceInProcess is registered as the default implementation, so GetService
            // returns it unless another registration takes precedence.
            RegisterServiceImplementation(typeof (ContentServiceInProcess), /*isDefault*/true);
            }

        public static ContentService GetService()
            {
            // This returns the shared service instance from the generic factory base.
            return ECServiceFactory<ContentService, ContentServicePolicy, ContentProvider>.GetService();
            }

        public static ContentService GetPrivateService(IList<ContentProvider> providers)
            {
            if (providers == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));

            // Each call creates a new instance over only the given providers, and it is never
            // shared.
            ContentService contentService = new ContentServiceInProcess(providers);

            // NOTE: We must not register content service in Event Monitoring since providers are
            // already registered and content service does not have system wide unique instance.

            IEventHookHandler eventHookHandler;
            // Only providers that implement IEventHookHandler are registered for events, so they
            // can answer the pre-get-dataset trigger that decides whether they take part in
            // GetContents and UpdateContents.
            foreach (ContentProvider provider in providers)
                {
                eventHookHandler = provider as IEventHookHandler;
                if (null != eventHookHandler)
                    EventHookManager.RegisterEventHook (eventHookHandler);
                }

            return contentService;
            }

        }
    }
