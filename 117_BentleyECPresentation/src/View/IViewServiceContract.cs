using System;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.ServiceModel;
using Bentley.Serialization;
using Bentley.Collections;

namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// Presentation View set of management functions.
	/// Provides methods to support querying views and their properties.
	/// </summary>
	[ServiceContract (Namespace = "http://Bentley.EC.Presentation", Name = "ViewService", CallbackContract = typeof (IECServiceContractCallback))]
	[ServiceKnownType (typeof (DynamicType))]
	internal interface IViewServiceContract : IECServiceContract<ViewServicePolicy>
	{
		/// <summary>
		/// Retrieves the root view.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="requiredFields">The required fields.</param>
		/// <param name="preferredDisplayType">Type of the preferred display.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		ECView GetRootView (ECSession session, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters);

		/// <summary>
		/// Get a view based on given selection control and other parameters.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="selectionControl">Selection control.</param>
		/// <param name="requiredFields">List of required fields.</param>
		/// <param name="preferredDisplayType">Type of the preferred display.</param>
		/// <param name="extendedParameters">Extended parameters.</param>
		/// <returns>View based on the given selection control and parameters.</returns>
		[OperationContract]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		ECView GetView (RepositoryConnection connection, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters);
	}
}
