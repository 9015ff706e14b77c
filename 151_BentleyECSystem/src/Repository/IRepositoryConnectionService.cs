using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Serialization;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.Exceptions;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Schema = Bentley.ECObjects.Schema;
using ECInstance = Bentley.ECObjects.Instance;

using ECPropertyValueKind = Bentley.ECObjects.Instance.ECPropertyValueKind;

namespace Bentley.ECSystem.Repository
	{
	using ServiceModel = System.ServiceModel;

	/// <summary>
	/// Flags enumeration representing the current state of a <see cref="RepositoryConnection"/>.
	/// </summary>
	[Flags]
	public enum ConnectionState
		{
		/// <summary>
		/// Can not open a connection to this repository.
		/// </summary>
		NonAccessible = 0,

		/// <summary>
		/// A connection to this repository may be opened.
		/// </summary>
		Closed = 1,

		/// <summary>
		/// This repository is open for reading.
		/// </summary>
		Open = 32 | 128
		}

	// Service contract.
	[ServiceModel.ServiceContract (Namespace = "http://Bentley.ECSystem.Repository",
								  Name = "RepositoryConnectionService",
								  CallbackContract = typeof (IECServiceContractCallback))]
	[ServiceModel.ServiceKnownType (typeof (DynamicType))]
	internal interface IRepositoryConnectionServiceContract : IECServiceContract<RepositoryConnectionServicePolicy>
		{
		#region GetKnownRepositories Operations

		/// <summary>
		/// Gets a collection of all <see cref="RepositoryIdentifier"/>s.
		/// </summary>
		/// <param name="session">An <see cref="ECSession"/>.</param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>A collection of all RepositoryIdentifiers.</returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session,
																IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets a collection of <see cref="RepositoryIdentifier"/>s handled by the passed ECPlugin ID.
		/// </summary>
		/// <param name="session">An <see cref="ECSession"/>.</param>
		/// <param name="pluginID">An <see cref="EC.ECPluginIdentifier.ID"/>.</param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// A collection of RepositoryIdentifiers known by the plugin specified
		/// in <paramref name="pluginID"/>.
		/// </returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetKnownRepositoriesByPluginID")]
		ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, string pluginID,
			IExtendedParameters extendedParameters);
		#endregion GetKnownRepositories Operations

		#region GetOpenConnections Operations

		/// <summary>
		/// Gets a collection of all <see cref="RepositoryConnection"/>s.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// A collection of all RepositoryConnections.
		/// </returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		ICollection<RepositoryConnection> GetOpenConnections (ECSession session,
															  IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets a collection of <see cref="RepositoryConnection"/>s handled by the passed ECPlugin ID.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="pluginID">An <see cref="EC.ECPluginIdentifier.ID"/>.</param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// A collection of RepositoryConnections managed by the plugin specified in <paramref name="pluginID"/>.
		/// </returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetOpenConnectionsByPluginID")]
		ICollection<RepositoryConnection> GetOpenConnections (ECSession session, string pluginID,
			IExtendedParameters extendedParameters);

		/// <summary>
		/// Get a collection of currently open <see cref="RepositoryConnection"/>s for the given
		/// <see cref="RepositoryIdentifier"/>.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="repository">The <see cref="RepositoryIdentifier"/>.</param>
		/// <param name="extendedParameters">Should be null or an empty collection.</param>
		/// <returns>
		/// A list of RepositoryConnections managed by the RepositoryIdentifier of
		/// <paramref name="repository"/>.
		/// </returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract (Name = "GetOpenConnectionsByRepository")]
		ICollection<RepositoryConnection> GetOpenConnections (ECSession session,
			RepositoryIdentifier repository, IExtendedParameters extendedParameters);
		#endregion GetOpenConnections Operations

		/// <summary>
		/// Get a <see cref="RepositoryIdentifier"/>.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="pluginID">An <see cref="EC.ECPluginIdentifier.ID"/>.</param>
		/// <param name="location">
		/// The native identifier for the location of the ECProvider's source.
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// The RepositoryIdentifier for the given <paramref name="location"/> managed by the plugin specified
		/// with the id <paramref name="pluginID"/>.
		/// </returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		RepositoryIdentifier GetIdentifier (ECSession session, string pluginID, string location,
			IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the format information for the connections handled by the extension.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="pluginID">An <see cref="EC.ECPluginIdentifier.ID"/>.</param>
		/// <param name="includeValues">
		/// A boolean field indicating whether or not to include additional information
		/// in the connection format. In the case of optimizable file extensions, this value
		/// indicates whether or not the format report should have values.
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// The ConnectionFormatInfo object containing the connection format information.
		/// </returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		ConnectionFormatInfo GetConnectionFormat (ECSession session, string pluginID, bool includeValues,
			IExtendedParameters extendedParameters);

		/// <summary>
		/// Given a connection, gets the connection's state.
		/// </summary>
		/// <param name="connection">The <see cref="RepositoryConnection"/>.</param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>The <see cref="RepositoryConnection.ConnectionState"/>.</returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		ConnectionState GetState (RepositoryConnection connection, IExtendedParameters extendedParameters);

		/// <summary>
		/// Establishes a connection to an existing Repository.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="pluginID">An <see cref="EC.ECPluginIdentifier.ID"/>.</param>
		/// <param name="location">
		/// The native identifier for the location of the ECProvider's source.
		/// </param>
		/// <remarks>
		/// <para>
		/// For the Optimized XML ECProvider (generically for file based ECProviders), the
		/// native identifier is the full path to the file being opened.
		/// </para>
		/// <para>
		/// For the SQL Server ECProvider, the native identifier is an absolute path in 
		/// the form of @"hostname[:port]/instancename/[owner].databasename". In this case,
		/// the host is 'hostname'; port 'port' is optional
		/// if the instance supports nameinstance resolution; the SQL Server instance
		/// name is 'instancename'; the database name is 'databasename'; and the 
		/// schema name is 'owner'.
		/// </para>
		/// </remarks>
		/// <param name="connectionInfo">
		/// Connection info that contains properties used by the extension to open a connection.  If
		/// supported by the extension, this field instructs the extension on what
		/// security level it should try to open a connection with(secure or not).
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>The open <see cref="RepositoryConnection"/>.</returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract ()]
		RepositoryConnection Open (ECSession session, string pluginID, string location,
								   ConnectionInfo connectionInfo,
								   IExtendedParameters extendedParameters);

		/// <summary>
		/// Closes a connection to a Repository.
		/// </summary>
		/// <param name="connection">An open <see cref="RepositoryConnection"/>.</param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		[AddClientParameterInspectorBehavior (typeof (CreateProxyRepositoryConnectionParameterInspector))]
		void Close (RepositoryConnection connection, IExtendedParameters extendedParameters);

		/// <summary>
		/// Gets the <see cref="ECValue"/> properties required to create a new Repository at the given location.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="pluginID">An <see cref="EC.ECPluginIdentifier.ID"/>.</param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>The list of required <see cref="ECValue"/>s.</returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		ICollection<ECObjects.Schema.IECClass> GetCreationProperties (ECSession session, string pluginID,
			IExtendedParameters extendedParameters);

		/// <summary>
		/// Attempts to create a new Repository and return its info.
		/// </summary>
		/// <param name="session">An open <see cref="ECSession"/>.</param>
		/// <param name="pluginID">An <see cref="EC.ECPluginIdentifier.ID"/>.</param>
		/// <param name="propertiesInstance">
		/// An IECInstance with creation properties
		/// </param>
		/// <param name="extendedParameters">
		/// Should be null or an empty collection.
		/// </param>
		/// <returns>
		/// The <see cref="RepositoryIdentifier"/> representing the newly created Repository.
		/// </returns>
		/// <exception cref="Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo"/>
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		[ServiceModel.OperationContract]
		RepositoryIdentifier Create (ECSession session, string pluginID,
			ECInstance.IECInstance propertiesInstance, IExtendedParameters extendedParameters);
		}
	}
