/*
 * Defines the abstract view service: the generic service base, typed with the view policy and
 * provider, plus two operations that return views. The in-process class fills these views from
 * providers, and the proxy forwards both calls over a channel.
 */
using System.Runtime.CompilerServices;
using Bentley.Logging;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;
using System.Collections.Generic;

namespace Bentley.EC.Presentation.View
{
/// <summary>
/// Abstract class for a ViewService.
/// </summary>
public abstract class ViewService : ECService<ViewServicePolicy, ViewProvider>
    {
    public abstract ECView GetRootView(ECSession session, string[] requiredFields, IExtendedParameters extendedParameters);
    
    public abstract ECView GetView(RepositoryConnection connection, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters);

    public ViewService() : base() {}

    /// <summary>
    /// GetPrivateService uses this overload to bind a service to a provider list the caller
    /// supplies.
    /// </summary>
    public ViewService(IList<ViewProvider> providers) : base(providers) {}
    }

}
