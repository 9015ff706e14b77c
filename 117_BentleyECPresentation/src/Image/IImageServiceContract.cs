using System.ServiceModel;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.Serialization;
using System.Drawing;
using Bentley.Collections;

namespace Bentley.EC.Presentation.Image
{
	/// <summary>
	/// Provides methods to support the image consumer.
	/// </summary>
	[ServiceContract (Namespace = "http://Bentley.EC.Presentation", Name = "ImageService", CallbackContract = typeof (IECServiceContractCallback))]
	[ServiceKnownType (typeof (DynamicType))]
	interface IImageServiceContract : IECServiceContract<ImageServicePolicy>
	{
		/// <summary>
		/// Gets the image.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="imageKey">The image key.</param>
		/// <returns></returns>
		[OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		ECImage GetImage (RepositoryConnection connection, ImageKey imageKey);

		/// <summary>
		/// Gets the image.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="imageKey">The image key.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns></returns>
		[OperationContract (Name = "GetImageEx")]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		ECImage GetImage (RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the key from class.
		/// </summary>
		/// <param name="connection">Connection to the repository.</param>
		/// <param name="schemaName">Class's schema name.</param>
		/// <param name="className">Class's short name</param>
		/// <param name="size">Size.</param>
		/// <param name="extendedParameters">The extended parameters.</param>
		/// <returns></returns>
		[OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		[FaultContract (typeof (ExceptionSerializationInfo))]
		ImageKey GetKeyFromClass (RepositoryConnection connection, string schemaName, string className, Size size, IExtendedParameters extendedParameters);
	}
}
