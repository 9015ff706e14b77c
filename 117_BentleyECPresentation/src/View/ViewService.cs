using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.EC.AbstractUI;
using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// Base class for all ViewService implementations (in process, proxy, stub).
	/// </summary>
	public abstract class ViewService : ECService<ViewServicePolicy, ViewProvider>
	{
		/// <summary>
		/// With no providers passed, the base service works from the registered providers.
		/// </summary>
		public ViewService()
		: base()
		{
		}

		/// <summary>
		/// Only the given providers are used; see the factory's private service.
		/// </summary>
		public ViewService(IList<ViewProvider> providers)
		: base(providers)
		{
		}

		/// <summary>
		/// returns the root view. 
		/// If requiredFields is not null, the view should only assembled from content groups that will presents one the required fields. 
		/// </summary>
        /// <param name="session">the session</param>
        /// <param name="requiredFields">the required field property names</param>
        /// <param name="preferredDisplayType">preferred display type</param>
        /// <param name="extendedParameters">extended parameters</param>
		public abstract ECView GetRootView(ECSession session, string[] requiredFields, string preferredDisplayType, Bentley.Collections.IExtendedParameters extendedParameters);

		/// <summary>
		/// returns the view data. 
		/// </summary>
		/// <param name="connection">RepositoryConnection.</param>
		/// <param name="selectionControl">IAUISelectionControl used to carry the current selection..</param>
        /// <param name="requiredFields">the required field property names</param>
        /// <param name="preferredDisplayType">preferred display type</param>
        /// <param name="extendedParameters">extended parameters</param>
		public abstract ECView GetView(RepositoryConnection connection, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters);
	}
}
