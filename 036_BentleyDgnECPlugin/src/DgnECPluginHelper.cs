using System;
using System.IO;
using System.Linq;

using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// Value accessor for SetInstanceIdForIECInstance delegate method
    /// </summary>
    public class InstanceIdForIECInstanceAccessor : NamedValueAccessor<InstanceIdForIECInstanceAccessor, SetInstanceIdForIECInstance> {}

    /// <summary>
    /// Value accessor for GetElementForInstance delegate method
    /// </summary>
    public class ElementForInstanceAccessor : NamedValueAccessor<ElementForInstanceAccessor, GetElementForInstance> { }

    /// <summary>
    /// Value accessor for DgnModel that can be passed to repository as extendedParameters to repository connection open method
    /// </summary>
    public class DgnModelForConnectionLocation : NamedValueAccessor<DgnModelForConnectionLocation, DgnModel> { }

    /// <summary>
    /// Value accessor for PreDeleteEvent
    /// </summary>
    public class PreDeleteOperationEventAccessor : NamedValueAccessor<PreDeleteOperationEventAccessor, PreDeleteOperationEvent> { }

    /// <summary>
    /// Value accessor for PostDeleteEvent
    /// </summary>
    public class PostDeleteOperationEventAccessor : NamedValueAccessor<PostDeleteOperationEventAccessor, PostDeleteOperationEvent> { }

    /// <summary>
    /// Public static helper class for the DgnECPlugin.
    /// </summary>
    public static class DgnECPluginHelper
        {

        /// <summary>
        /// Sets a delegate method on the passed in connection to a method that allows client code
        /// to set a user instance Id for an IECInstance during an Insert operation.  This method will
        /// only be called if the connection is opened with the proper option.  By default, this method
        /// will never ge called.  Use the 'DefaultInstanceIdBehavior' option with the value 'ClientCodeSpecifyInstanceId"
        /// to turn this feature on.  
        /// </summary>
        /// <param name="connection">RepositoryConnection to set the method on</param>
        /// <param name="setInstanceIdMethod">Client code method that will get called when an instance is being inserted 
        /// via inserter and we will be set the instance id to the return value of the method</param>
        public static void SetInstanceIdDelegate(RepositoryConnection connection, SetInstanceIdForIECInstance setInstanceIdMethod)
            {
            // Null is rejected here, but the Remove methods pass the connection straight to
            // RemoveFrom without a check.
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == setInstanceIdMethod)
                throw ThrowingPolicy.Apply(new ArgumentNullException("setInstanceIdMethod"));

            InstanceIdForIECInstanceAccessor.SetIn(connection, setInstanceIdMethod);
            }

        /// <summary>
        /// Removes the capability of defining instance Ids from client code.
        /// </summary>
        /// <param name="connection">RepositoryConnection to set the method on</param>
        public static void RemoveInstanceIdDelegate(RepositoryConnection connection)
            {
            InstanceIdForIECInstanceAccessor.RemoveFrom(connection);
            }

        /// <summary>
        /// Sets a delegate method on the supplied RepositoryConnection that allows clients
        /// to add extra data to be stored in the link table of a persisted ECInstance
        /// </summary>
        /// <param name="connection">RepositoryConnection which will include this ability</param>
        /// <param name="getElementMethod">Method provided by client code that will return a .NET Bentley.DgnPlatformNET.Elements.Element
        /// for any passed in ECInstance</param>
        public static void SetElementForInstanceDelegate(RepositoryConnection connection, GetElementForInstance getElementMethod)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == getElementMethod)
                throw ThrowingPolicy.Apply(new ArgumentNullException("getElementMethod"));

            ElementForInstanceAccessor.SetIn(connection, getElementMethod);
            }

        /// <summary>
        /// Removes the capability of defining link table data for an ECInstance via client code
        /// </summary>
        /// <param name="connection">Connection which should no longer be able to define link table data</param>
        public static void RemoveElementForInstanceDelegate(RepositoryConnection connection)
            {
            ElementForInstanceAccessor.RemoveFrom(connection);
            }

        /// <summary>
        /// Sets the event that occurs just before an actual deletion of elements will occur.
        /// The event will provide a list of Elements, ECInstances, and InstanceKeys that the user can
        /// delete.
        /// </summary>
        /// <param name="connection">Connection that should be targeted to add this event</param>
        /// <param name="preEvent">Event to set</param>
        public static void SetPreDeleteOperationEvent(RepositoryConnection connection, PreDeleteOperationEvent preEvent)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == preEvent)
                throw ThrowingPolicy.Apply(new ArgumentNullException("preEvent"));

            PreDeleteOperationEventAccessor.SetIn(connection, preEvent);
            }

        /// <summary>
        /// Removes the pre-deletion event
        /// </summary>
        /// <param name="connection">Connection to remove the event from.</param>
        public static void RemovePreDeleteOperationEvent(RepositoryConnection connection)
            {
            PreDeleteOperationEventAccessor.RemoveFrom(connection);
            }

        /// <summary>
        /// Sets the event that occurs just after an actual deletion of elements will occur.
        /// The event will provide a list of Elements, ECInstances, and InstanceKeys that the
        /// user deleted.
        /// </summary>
        /// <param name="connection">Connection to add the event to</param>
        /// <param name="postEvent">Event itself</param>
        public static void SetPostDeleteOperationEvent(RepositoryConnection connection, PostDeleteOperationEvent postEvent)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == postEvent)
                throw ThrowingPolicy.Apply(new ArgumentNullException("postEvent"));

            PostDeleteOperationEventAccessor.SetIn(connection, postEvent);
            }

        /// <summary>
        /// Removes the post-deletion event
        /// </summary>
        /// <param name="connection">Connection to remove the event from.</param>
        public static void RemovePostDeleteOperationEvent(RepositoryConnection connection)
            {
            PostDeleteOperationEventAccessor.RemoveFrom(connection);
            }


        /// <summary>
        /// Create a partial user instance Id for the DgnECPlugin
        /// </summary>
        /// <param name="dgnModel">Model that the user wishes to create an instance Id for</param>
        /// <param name="element">Element that the user wishes to create an instance Id for</param>
        /// <returns>String representation of a new partial user instance Id that represents the given Element in the given DgnModel.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if either parameter is null</exception>
        public static string CreatePartialInstanceId(DgnModel dgnModel, Element element)
            {
            if (null == dgnModel)
                throw ThrowingPolicy.Apply(new ArgumentNullException("dgnModel"));

            if (null == element)
                throw ThrowingPolicy.Apply(new ArgumentNullException("element"));

            return DgnECManager.CreatePartialInstanceId(dgnModel, element);
            }

        /// <summary>
        /// Create a partial UserInstanceId from an existing IECInstance that was persisted by this plugin.
        /// </summary>
        /// <param name="instance">IECInstance below to the plugin to base the partial instance Id on.</param>
        /// <returns>String representation of a new partial user instance Id for the given IECInstance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if instance parameter is null</exception>
        public static string CreatePartialInstanceIdFromExistingInstance(IECInstance instance)
            {
            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            return DgnECManager.CreatePartialInstanceId(instance);
            }

        /// <summary>
        /// Switches an already established DgnECConnection to use a named model instead of the default model, and
        /// then reloads the schemas from the DGN file.  Note: You do not have to use this method to switch between 
        /// models if you pass in a conjoined location to repositoryConnecitonService.Open:
        ///
        ///  DgnECPluginHelper.SwitchToNamedModel(connection, "model2");
        ///  
        ///  is exactly the same as 
        ///  
        ///  connection = RepositoryConnectionService.Open("Bentley.DgnECPlugin3", session, fileName + "::model2");
        ///  
        /// </summary>
        /// <param name="connection">Connection to switch</param>
        /// <param name="modelName">Name of the model to load - if left off, will load the default model.</param>
        /// <returns>True if switched to a new model, false if no model with that name exists in the file.</returns>
        public static bool SwitchToNamedModel(RepositoryConnection connection, string modelName)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            DgnRepositoryConnection dgnRepositoryConnection = null;
            // Connections not opened by this plugin carry no DgnRepositoryConnection. They get
            // false, just as an unknown model name does, rather than an exception.
            if (false == DgnRepositoryConnectionAccessor.TryGetFrom(connection, out dgnRepositoryConnection))
                {
                return false;
                }

            int modelId;
            // A null or empty name selects the file's default model.
            if (string.IsNullOrEmpty(modelName))
                {
                modelId = (int)dgnRepositoryConnection.DgnFile.DefaultModelId;
                }
            else
                {
                modelId = (int)dgnRepositoryConnection.DgnFile.FindModelIdByName(modelName);
                }

            DgnModel newModel = null;
            // A negative id after the cast is treated as no such model: loading is skipped and
            // false is returned.
            if (modelId >= 0)
                {
                StatusInt status;
                
                // The status output is not inspected. A null model is the only failure signal used
                // below.
                newModel = dgnRepositoryConnection.DgnFile.LoadRootModelById(out status, new ModelId(modelId), true, true, true);
                }

            if (null == newModel)
                return false;

            // The model is swapped before schemas are discovered. The swap drops the schemas
            // cached on the connection and fires the refresh events, so discovery then fills the
            // new model's schemas.
            dgnRepositoryConnection.ChangeRepositoryModel(newModel);
            DgnECConnectionOptions options = new DgnECConnectionOptions(connection.ConnectionInfo);
            // Note: this does not need to actually match what was specified in connection, but it is pretty optimal.
            bool discoveryFlags = ((options.DiscoverComponentTypes == DiscoverComponentTypesOption.None) || (options.DiscoverComponentTypes == DiscoverComponentTypesOption.ScanForComponentsUsedInTheFile));
            // Schemas are rediscovered for the new model. discoveryFlags is true only when the
            // option is None or ScanForComponentsUsedInTheFile.
            DgnECManager.Manager.DiscoverSchemas(newModel, true, discoveryFlags);

            return true;
            }

        /// <summary>
        /// Opens a DgnECConnection to a given DgnModel.
        /// </summary>
        /// <param name="session">Session that the repository connection will be a part of</param>
        /// <param name="dgnModel">Model to use for the connection</param>
        /// <param name="connectionInfo">ConnectionInfo to use for the connection</param>
        /// <param name="extendedParameters">NamedValues that will be passed into the connection</param>
        /// <returns>The opened RepositoryConnection</returns>
        public static RepositoryConnection OpenConnectionToDgnModel(ECSession session, DgnModel dgnModel, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            if (null == dgnModel)
                throw ThrowingPolicy.Apply(new ArgumentNullException("dgnModel"));

            // A null set is replaced with a fresh one so the model can still be attached to it.
            if (null == extendedParameters)
                extendedParameters = ExtendedParameters.Create();

            DgnModelForConnectionLocation.SetIn(extendedParameters, dgnModel);

            // The location is empty because the model travels in extendedParameters rather than in
            // a path string. connectionInfo is passed through without a null check.
            return RepositoryConnectionServiceFactory.GetService().Open(session, "Bentley.DgnECPlugin3", string.Empty, connectionInfo, extendedParameters);
            }

        /// <summary>
        /// Build the conjoinedLocation component of a location string with a model name following a double :: (ie FileName::ModelName)
        /// </summary>
        /// <param name="filePath">File path </param>
        /// <param name="modelName">Name of the model</param>
        /// <returns>A combined string that is the full connection string</returns>
        public static string BuildLocationWithModelName(string filePath, string modelName)
            {
            // A null or empty model name returns filePath unchanged, even when filePath is null.
            if (string.IsNullOrEmpty(modelName))
                return filePath;

            // For example, "plant.dgn" and "model2" give "plant.dgn::model2", the conjoined form
            // that Open accepts in place of calling SwitchToNamedModel.
            string conjoinedLocation = filePath + "::" + modelName;
            return conjoinedLocation;
            }

        /// <summary>
        /// Ensures that the passed in schema is found within the realm of the passed in repository connection.  If it is not found,
        /// will import it to the file.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="connection">Connection that should be checked for the schema</param>
        /// <param name="schema">Schema that should exist within the file.</param>
        public static void EnsureSchemaExistsInDgnFile(ECSession session, ref RepositoryConnection connection, IECSchema schema)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            DgnRepositoryConnection dgnRepositoryConnection = null;
            if (!DgnRepositoryConnectionAccessor.TryGetFrom(connection, out dgnRepositoryConnection))
                {
                // Unlike SwitchToNamedModel, a connection without a DgnRepositoryConnection is an
                // error here, since the schema check below needs its DgnFile.
                throw ThrowingPolicy.Apply(new ProgrammerException("This is not a proper DgnECPlugin RepositoryConnection"));
                }

            // Check to see if the schema is within the DGN File
            if (DgnECManager.IsSchemaContainedWithinFile(dgnRepositoryConnection.DgnFile, schema, SchemaMatchType.LatestCompatible))
                return;

            // Schema is not already imported - import it now

            ConnectionInfo connectionInfo = connection.ConnectionInfo;
            // The info, identifier and model name are captured before the close. They are needed
            // to reopen the repository and restore the model afterwards.
            RepositoryIdentifier repId = connection.RepositoryIdentifier;
            string modelName = dgnRepositoryConnection.DgnModel.ModelName;

            RepositoryConnectionService rcService = RepositoryConnectionServiceFactory.GetService();
            // The caller's connection is closed here. This is why it is passed by ref: the caller
            // ends up holding the reopened connection, and any other reference to the old one now
            // points at a closed connection.
            rcService.Close(connection, null);

            DgnECConnectionOptions options = new DgnECConnectionOptions(connectionInfo);
            // The connection used for the import is opened with no referenced-model scope.
            options.ReferenceModelScope = ReferencedModelScopeOption.None;

            connection = rcService.Open(session, repId, options.ConnectionInfoObject, null);

            // The import runs on that temporary connection. It is then closed so that the
            // connection handed back is opened after the schema is in the file.
            PersistenceServiceFactory.GetService().ImportSchema(connection, "Bentley.DgnECPlugin3", schema, null);

            rcService.Close(connection, null);

            // The repository is reopened with the connectionInfo captured before the import.
            connection = rcService.Open(session, repId, connectionInfo, null);

            DgnRepositoryConnectionAccessor.TryGetFrom(connection, out dgnRepositoryConnection);
            // Reopening by repository identifier may land on a different model than the caller
            // had. In that case the saved model name is restored by switching; an empty saved name
            // makes SwitchToNamedModel load the default model.
            if (modelName != dgnRepositoryConnection.DgnModel.ModelName)
                {
                SwitchToNamedModel(connection, modelName);
                }
            }
        }
    }
