using System;
using System.Collections.Generic;
using System.ServiceModel;

using Bentley.Collections;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

using Bentley.Logging;
using Bentley.ECSystem.Logging;

namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// This is the IViewServiceContract implementation suitable for in-process use only.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	[ECExtension, LocalizationBehaviorAttribute, ErrorHandlerBehavior, ChannelInitializerBehavior]
	public class ViewServiceInProcess : ViewService, IViewServiceContract
	{
		/// <summary>
		/// Constructs an instance of the ViewService.
		/// </summary>
		public ViewServiceInProcess()
			: base()
		{
		}

		/// <summary>
		/// Constructs an instance of the ViewServiceInProcess using the providers specified. This constructor
		/// is used for private service directly from the ViewServiceFactory.
		/// </summary>
		public ViewServiceInProcess(IList<ViewProvider> providers)
		: base(providers)
		{
		}

		/// <summary>
		/// This is used to obtain the default ECPolicy for this service. This default policy
		/// is used to determine whether or not to create a new proxy/plugin when one is not supplied.
		/// </summary>
		public sealed override ViewServicePolicy DefaultPolicy 
		{
			get 
			{ 
				// Shared read-only policy; callers must not try to change it.
				return ViewServicePolicy.DefaultPolicy;
			}
		}

		/// <summary>
		/// returns the root view
		/// </summary>
        /// <param name="session">the session</param>
        /// <param name="requiredFields">the required field property names</param>
        /// <param name="preferredDisplayType">preferred display type</param>
        /// <param name="extendedParameters">extended parameters</param>
        public sealed override ECView GetRootView(ECSession session, string[] requiredFields, string preferredDisplayType, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			// The session is needed for the localized name field label.
			if (session == null) 
				throw ThrowingPolicy.Apply(new System.ArgumentNullException("session"));

			ECView view = new ECView();
			ECViewHelper.BuildNavNodeView(session, view, extendedParameters);
			return view;
		}

		private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.EC.Presentation.View.ViewService");
		/// <summary>
		/// returns the view
		/// </summary>
		/// <param name="connection"> repositoryConnection</param>
		/// <param name="selectionControl"> display item selection state</param>
        /// <param name="requiredFields">the required field property names</param>
        /// <param name="preferredDisplayType">preferred display type</param>
        /// <param name="extendedParameters">extended parameters</param>
        public sealed override ECView GetView(RepositoryConnection connection, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			// The view is created before the null check, but is only returned after every provider
			// has had its turn.
			ECView view = new ECView();

			if (connection == null) 
				throw ThrowingPolicy.Apply(new System.ArgumentNullException("connection"));
			
			// Only the first selected display item counts; anything that is not a NavNode leaves
			// node null.
			AUIDisplayItem displayItem = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl);
			NavNode node = displayItem as NavNode;

			// Selecting the default root node is treated as no selection, so providers fill the
			// view as for the root.
			if (RepositoryRootNavNodeFactory.IsDefaultRootNode(node))
				selectionControl = null;

			ICollection<string> providerCollection = FilterProviderCollection(extendedParameters);
			foreach (string registeredProviderID in providerCollection)
			{
				ViewProvider viewProvider = GetProviderInstance(registeredProviderID);
				if (viewProvider != null)
				{
					// A null, empty or "PreferredDisplayType_Any" preference never filters
					// providers; any other value skips providers whose policy lacks support.
					if (!string.IsNullOrEmpty(preferredDisplayType) && (preferredDisplayType != "PreferredDisplayType_Any"))
					{
						ViewServicePolicy viewServicePolicy = GetProviderPolicy(registeredProviderID, extendedParameters);
						// The default policy says unsupported, so providers that do not declare
						// support are skipped whenever a specific type is asked for.
						if (!viewServicePolicy.SupportsPreferredDisplayType.Supported)
							continue;
					}
					// Providers run in collection order on the same view, so later ones see and
					// may change what earlier ones added.
					viewProvider.GetView(connection, view, selectionControl, requiredFields, preferredDisplayType, extendedParameters);
				}
				else
				{
					// A missing provider is only logged, and the remaining providers still run.
					s_logger.warning("Failed to find requested ViewProvider '{0}',", registeredProviderID);
				}
			}

			return view;
		}
	}
}
