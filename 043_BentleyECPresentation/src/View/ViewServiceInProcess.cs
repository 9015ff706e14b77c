using System;
using System.Collections.Generic;
using Bentley.Logging;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.View
    {
/// <summary>
/// Single instance with concurrent calls: one object serves every caller, so it must keep no
/// per-call state in fields.
/// </summary>
[ErrorHandlerBehavior, LocalizationBehavior, ECExtension]
[ChannelInitializerBehavior]
[System.ServiceModel.ServiceBehavior(InstanceContextMode=System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode=System.ServiceModel.ConcurrencyMode.Multiple)]
internal class ViewServiceInProcess : ViewService, IViewServiceContract
    {
    public ViewServiceInProcess() : base() {}

    public ViewServiceInProcess(IList<ViewProvider> providers) : base(providers) {}

    public override ViewServicePolicy DefaultPolicy
        {
        get
            {
            return ViewServicePolicy.DefaultPolicy;
            }
        }

    /// <summary>
    /// Only the session is checked for null; requiredFields and extendedParameters are passed
    /// through unchecked.
    /// </summary>
    public override ECView GetRootView(ECSession session, string[] requiredFields, IExtendedParameters extendedParameters)
        {
        if (null == session)
            throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

        ECView v = new ECView();
        ECViewHelper.BuildNavNodeView(session, v, extendedParameters);
         
        return v;
        }

    /// <summary>
    /// Each provider adds to the same view in turn, so the final content depends on the order of
    /// pluginIDs.
    /// </summary>
    public override ECView GetView(RepositoryConnection connection, NavNode navNode, string[] requiredFields, IExtendedParameters extendedParameters)
        {
        ECView v = new ECView();
        
        if (null == connection)
            throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

        // The default root node is replaced with null, so providers see null rather than that
        // node.
        if (RepositoryRootNavNodeFactory.IsDefaultRootNode(navNode))
            {
            // For the InProcessView, we can signal a *special* navnode to provide a common view for the base Client type if and only if all the providers 
            // directly support the special grid view, this is a bridge until all the client based views provide a consistent handling of navigationnodes.
            navNode = null;
            }

        // make sure we do not try and ask for provider locks if we don't need to, this was showing up in perf as relatively expensive, so apparently just checking even a dictionary for nonempty has consistency issues.
        bool supportsSpecialGridView = false;
        // The flag stays false when there are no extended parameters or the value is absent, which
        // sends every provider the request.
        if (null != extendedParameters)
            SupportsSpecialGridViewAccessor.TryGetFrom(extendedParameters, out supportsSpecialGridView);

        ICollection<string> pluginIDs = FilterProviderCollection(extendedParameters);

        // Merge all of the views from the requested providers (or use all if none specified)
        foreach (string pluginID in pluginIDs)
            {
            ViewProvider provider = GetProviderInstance(pluginID);

            if (null != provider)
                {
                // With the flag set, a provider contributes only if its own policy declares
                // support; the others are skipped silently.
                if (supportsSpecialGridView)    // only ask these providers for the special view if they declare it directly
                    {
                    ViewServicePolicy provPolicy = GetProviderPolicy(pluginID, extendedParameters);

                    if (provPolicy.SupportsSpecialGridView.Supported)
                        {
                        provider.GetView(connection, v, navNode, requiredFields, extendedParameters);
                        }
                    }
                else
                    {

                    provider.GetView(connection, v, navNode, requiredFields, extendedParameters);
                    }
                }
            else
                {
                // A missing provider is only logged, so the returned view may lack its content
                // without any error.
                s_logger.warning("Failed to find requested ViewProvider '{0}',", pluginID);
                }
            }

        return v;
        }

    private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.EC.Presentation.View.ViewService");
    }

}
