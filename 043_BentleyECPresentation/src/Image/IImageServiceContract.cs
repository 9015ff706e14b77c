/*
 * Declares the duplex WCF contract for images: fetching an ECImage by ImageKey, or finding the
 * ImageKey for a schema class at a given size, which either GetImage can then take. Every
 * operation declares ExceptionSerializationInfo as its fault detail type.
 */
using System.ServiceModel;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.Serialization;
using Bentley.Collections;

using Bentley.EC.Persistence.ServiceModel;

#pragma warning disable 1591 //disable warnings for no XML comment
namespace Bentley.EC.Presentation.Image
    {
    /// <summary>
    /// Image service contract
    /// </summary>
    [ServiceContract (Namespace = "http://Bentley.EC.Presentation", Name = "ImageService", CallbackContract = typeof(IECServiceContractCallback))]
    [ServiceKnownType (typeof(DynamicType))]
    interface IImageServiceContract : IECServiceContract < ImageServicePolicy >
        {
        /// <summary>
        /// Keeps the default wire name GetImage, so its overload below needs a distinct Name,
        /// because WCF rejects two operations sharing one name in a contract.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ECImage GetImage (RepositoryConnection connection, ImageKey imageKey);

        /// <summary>
        /// Same call plus extended parameters, published as GetImageEx.
        /// </summary>
        [OperationContract (Name = "GetImageEx")]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ECImage GetImage (RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters);

        /// <summary>
        /// Looks up by schema name, class name and a System.Drawing.Size rather than by an
        /// instance.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute (typeof(ExceptionSerializationInfo))]
        [AddClientParameterInspectorBehavior (typeof(CreateProxyRepositoryConnectionParameterInspector))]
        ImageKey GetKeyFromClass (RepositoryConnection connection, string schemaName, string className, System.Drawing.Size size, IExtendedParameters extendedParameters);
    }

    #pragma warning restore 1591 //restore warnings for no XML comment
}
