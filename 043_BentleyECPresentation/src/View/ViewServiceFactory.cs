/*
 * Supplies view services. The static constructor registers the in-process implementation with the
 * generic factory, and GetService returns the factory's shared instance. GetPrivateService builds
 * a separate in-process service over a given provider list.
 */
using System;
using System.Collections.Generic;
using Bentley.Logging;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Logging;
using Bentley.Exceptions;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Plugin;

namespace Bentley.EC.Presentation.View
    {

public class ViewServiceFactory : ECServiceFactory<ViewService, ViewServicePolicy, ViewProvider>
    {
    private ViewServiceFactory() : base() {}

    static ViewServiceFactory()
        {
        RegisterServiceImplementation(typeof(ViewServiceInProcess), true);
        }
    
    public static new ViewService GetService()
        {
        return ECServiceFactory<ViewService, ViewServicePolicy, ViewProvider>.GetService();
        }

    /// <summary>
    /// Throws on a null list. On every call, each provider that also implements IEventHookHandler
    /// is passed to EventHookManager.
    /// </summary>
    public static ViewService GetPrivateService (IList<ViewProvider> providers)
        {
        if (null == providers)
            throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));

        ViewService service = new ViewServiceInProcess(providers);

        //private services are very common, so we just auto-register any event hooks
        foreach (ViewProvider provider in providers)
            {
            IEventHookHandler hook = provider as IEventHookHandler;
            if (null != hook)
                {
                EventHookManager.RegisterEventHook(hook);
                }
            }

        return service;
        }
    }

}
