using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// The repository side of the plugin: a design file's model as a repository. The location is the file's path,
    /// optionally followed by "::" and a model name (or <see cref="Constants.DefaultModel"/> /
    /// <see cref="Constants.LastActiveModel"/>); without a name the default model is opened. A model handed in
    /// through <see cref="DgnModelForConnectionLocation"/> is used as it is. Known repositories and open connections
    /// are kept per session in the <see cref="DgnRepositoryManager"/>.
    /// </summary>
    [ECExtension]
    public class DgnECRepositoryConnectionProvider : RepositoryConnectionProvider
        {
        private static DgnECRepositoryConnectionProvider s_instance;
        private static DgnHost s_dgnHost;
        private static bool s_dgnHostLookedFor;

        /// <summary>Created on first use.</summary>
        public static DgnECRepositoryConnectionProvider Instance
            {
            get
                {
                if (null == s_instance)
                    s_instance = new DgnECRepositoryConnectionProvider ();
                return s_instance;
                }
            }

        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            ECPluginIdentifier identifier = new ECPluginIdentifier (Constants.PluginId, InternalConstants.PLUGIN_DISPLAY_NAME);
            identifier.ImageMoniker = InternalConstants.DEFAULT_IMAGE_MONIKER;
            return identifier;
            }

        /// <summary>
        /// False for a connection of another plugin; for one of this plugin, true when it is open, and
        /// <see cref="ClosedRepositoryException"/> when it is not.
        /// </summary>
        public static bool ExpectOpenIfConnectedToDgn (RepositoryConnection connection)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            if (connection.RepositoryIdentifier.ECPluginID != Constants.PluginId)
                return false;
            if (ConnectionState.Open != Instance.GetState (connection, null))
                throw ThrowingPolicy.Apply (new ClosedRepositoryException ("The DGN repository connection " + connection.DisplayLabel + " is closed"));
            return true;
            }

        /// <summary>The design file and model behind a connection opened by this plugin.</summary>
        public static bool TryGetDgnRepositoryConnection (RepositoryConnection connection, out DgnRepositoryConnection dgnConnection)
            {
            return DgnRepositoryConnectionAccessor.TryGetFrom (connection, out dgnConnection);
            }

        private static DgnRepositoryManager GetManager (ECSession session)
            {
            DgnRepositoryManager manager;
            if (!DgnRepositoryManager.TryGetFrom (session, out manager))
                {
                manager = new DgnRepositoryManager ();
                DgnRepositoryManager.SetIn (session, manager);
                }
            return manager;
            }

        /// <summary>Splits "file::model" into the file's path and the model's name (null when none is named).</summary>
        private static string SplitLocation (string location, out string modelName)
            {
            int separator = location.IndexOf ("::", StringComparison.Ordinal);
            modelName = separator < 0 ? null : location.Substring (separator + 2);
            return separator < 0 ? location : location.Substring (0, separator);
            }

        /// <summary>The host that the program supplies through an <see cref="ICreateDgnHost"/> extension, else the thread's.</summary>
        private static DgnHost GetDgnHost ()
            {
            if (!s_dgnHostLookedFor)
                {
                s_dgnHostLookedFor = true;
                foreach (ICreateDgnHost hostCreator in ExtensionDirectory.GetPrivateImplementationsOf<ICreateDgnHost> ())
                    {
                    s_dgnHost = hostCreator.CreateDgnHost ();
                    if (null != s_dgnHost)
                        break;
                    }
                }
            return s_dgnHost ?? DgnHost.GetDgnHost ();
            }

        public override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            return new List<RepositoryIdentifier> (GetManager (session).RepositoryList);
            }

        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            return new List<RepositoryConnection> (GetManager (session).ConnectionList);
            }

        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            return GetManager (session).ConnectionList.Where (c => c.RepositoryIdentifier.Equals (repository)).ToList ();
            }

        /// <summary>The identifier of an existing design file's location, or null.</summary>
        public override RepositoryIdentifier GetIdentifier (ECSession session, string location, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            if (string.IsNullOrEmpty (location))
                return null;
            string modelName;
            string filePath = SplitLocation (location, out modelName);
            if (!File.Exists (filePath))
                return null;
            DgnRepositoryManager manager = GetManager (session);
            RepositoryIdentifier identifier = manager.RepositoryList.FirstOrDefault (r => r.Location == location);
            if (null == identifier)
                {
                string label = Path.GetFileName (filePath) + (string.IsNullOrEmpty (modelName) ? string.Empty : ", " + modelName);
                identifier = new RepositoryIdentifier (Constants.PluginId, location, label, null, InternalConstants.DEFAULT_IMAGE_MONIKER);
                manager.RepositoryList.Add (identifier);
                }
            return identifier;
            }

        public override ConnectionFormatInfo GetConnectionFormat (ECSession session, bool includeValues, IExtendedParameters extendedParameters)
            {
            return DgnECConnectionOptions.ConnectionFormat;
            }

        public override ConnectionState GetState (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            if (GetManager (connection.Session).ConnectionList.Contains (connection))
                return ConnectionState.Open;
            string modelName;
            return File.Exists (SplitLocation (connection.RepositoryIdentifier.Location ?? string.Empty, out modelName)) ? ConnectionState.Closed : ConnectionState.NonAccessible;
            }

        public override RepositoryConnection Open (ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            DgnFileOwner fileOwner = null;
            DgnModel model;
            if (!DgnModelForConnectionLocation.TryGetFrom (extendedParameters, out model) || null == model)
                {
                if (null == location)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("location"));
                string modelName;
                string filePath = SplitLocation (location, out modelName);
                if (!File.Exists (filePath))
                    throw ThrowingPolicy.Apply (new LocationNotFoundException (Constants.PluginId, location, "Design file not found: " + filePath));

                DgnECConnectionOptions options = new DgnECConnectionOptions (connectionInfo);
                DgnDocument document = DgnDocument.CreateForLocalFile (filePath);
                fileOwner = DgnFile.Create (document, AllowEditingOption.No == options.AllowEditing ? DgnFileOpenMode.ReadOnly : DgnFileOpenMode.ReadWrite);
                StatusInt openForWriteStatus;
                DgnFileStatus status = fileOwner.DgnFile.LoadDgnFile (out openForWriteStatus);
                if (DgnFileStatus.Success != status)
                    {
                    fileOwner.Dispose ();
                    throw ThrowingPolicy.Apply (new FailedToOpenException ("The design file " + filePath + " could not be opened: " + status));
                    }

                DgnFile dgnFile = fileOwner.DgnFile;
                ModelId modelId;
                if (string.IsNullOrEmpty (modelName) || Constants.DefaultModel == modelName)
                    modelId = dgnFile.DefaultModelId;
                else if (Constants.LastActiveModel == modelName)
                    modelId = dgnFile.LastActiveModelId;
                else
                    modelId = dgnFile.FindModelIdByName (modelName);

                StatusInt modelStatus;
                model = (int)modelId < 0 ? null : dgnFile.LoadRootModelById (out modelStatus, modelId, true, true, true);
                if (null == model)
                    {
                    fileOwner.Dispose ();
                    throw ThrowingPolicy.Apply (new LocationNotFoundException (Constants.PluginId, location, "The design file " + filePath + " has no model " + modelName));
                    }
                }
            else
                {
                location = DgnECPluginHelper.BuildLocationWithModelName (model.GetDgnFile ().GetFileName (), model.ModelName);
                }

            RepositoryIdentifier identifier = GetIdentifier (session, location, extendedParameters)
                ?? new RepositoryIdentifier (Constants.PluginId, location, model.ModelName, null, InternalConstants.DEFAULT_IMAGE_MONIKER);
            RepositoryConnection connection = new RepositoryConnection (session, identifier, connectionInfo, Environment.UserName);
            DgnRepositoryConnection dgnConnection = new DgnRepositoryConnection (connection, fileOwner, model);
            dgnConnection.DgnHost = GetDgnHost ();
            DgnRepositoryConnectionAccessor.SetIn (connection, dgnConnection);
            GetManager (session).ConnectionList.Add (connection);
            return connection;
            }

        /// <summary>Closes the connection with no extended parameters.</summary>
        public void Close (RepositoryConnection connection)
            {
            Close (connection, null);
            }

        /// <summary>Forgets the connection and releases the design file it opened.</summary>
        public override void Close (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            // A session that has ended has let go of its connections already.
            if (connection.Session.IsValid)
                GetManager (connection.Session).ConnectionList.Remove (connection);
            DgnRepositoryConnection dgnConnection;
            if (DgnRepositoryConnectionAccessor.TryGetFrom (connection, out dgnConnection))
                {
                DgnRepositoryConnectionAccessor.RemoveFrom (connection);
                dgnConnection.Dispose ();
                }
            }

        /// <summary>A new design file's properties: its location and, optionally, a seed file to copy.</summary>
        public override ICollection<IECClass> GetCreationProperties (ECSession session, IExtendedParameters extendedParameters)
            {
            IECClass creationClass = new ECClass (InternalConstants.CREATION_PROPERTIES_CLASS_NAME, true);
            creationClass.Add (new ECProperty (InternalConstants.LOCATION_PROPERTY_NAME, Bentley.ECObjects.ECObjects.StringType));
            creationClass.Add (new ECProperty (InternalConstants.SEED_PROPERTY_NAME, Bentley.ECObjects.ECObjects.StringType));
            return new List<IECClass> { creationClass };
            }

        /// <summary>Makes a new design file at the location, a copy of the seed file when one is named.</summary>
        public override RepositoryIdentifier Create (ECSession session, IECInstance propertiesInstance, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            if (null == propertiesInstance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertiesInstance"));

            IECPropertyValue locationValue = propertiesInstance.GetPropertyValue (InternalConstants.LOCATION_PROPERTY_NAME);
            string location = null == locationValue || locationValue.IsNull ? null : locationValue.StringValue;
            if (string.IsNullOrEmpty (location))
                throw ThrowingPolicy.Apply (new FailedToCreateException (Constants.PluginId, "No location is given for the new design file", 0));
            if (File.Exists (location))
                throw ThrowingPolicy.Apply (new FailedToCreateException (Constants.PluginId, "The design file " + location + " exists already", 0));

            IECPropertyValue seedValue = propertiesInstance.GetPropertyValue (InternalConstants.SEED_PROPERTY_NAME);
            string seed = null == seedValue || seedValue.IsNull ? null : seedValue.StringValue;
            if (!string.IsNullOrEmpty (seed))
                {
                File.Copy (seed, location);
                }
            else
                {
                DgnFileStatus status;
                DgnDocument document = DgnDocument.CreateForNewFile (out status, location, null, -101, Path.GetFileNameWithoutExtension (location), DgnDocument.CreateOption.Fail);
                if (DgnFileStatus.Success != status)
                    throw ThrowingPolicy.Apply (new FailedToCreateException (Constants.PluginId, "The design file " + location + " could not be created: " + status, (int)status));
                using (DgnFileOwner owner = DgnFile.Create (document, DgnFileOpenMode.ReadWrite))
                    {
                    StatusInt openForWriteStatus;
                    owner.DgnFile.LoadDgnFile (out openForWriteStatus);
                    owner.DgnFile.ProcessChanges (DgnSaveReason.FileSave);
                    }
                }
            return GetIdentifier (session, location, extendedParameters);
            }
        }
    }
