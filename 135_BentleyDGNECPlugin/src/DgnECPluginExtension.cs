using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using MicroStation = Bentley.MicroStation;

namespace Bentley.DGNECPlugin
{
    public static partial class DgnECPersistence
    {
        /// <summary>The extended parameter naming (by full type name) the only extensions a connection loads.</summary>
        public const string ConnectionExtendedParameterKey_ExtensionsFilter = "ExtensionsFilter";
    }

    /// <summary>
    /// An extension of the DGN EC plug-in, found by the EC system's extension scan ([ECExtension]): when a connection
    /// to a model opens, each extension gives the persistence strategies that handle its schemas on that connection,
    /// and hears of references attached to or detached from the connection's model.
    /// </summary>
    public abstract class DgnECPluginExtension
    {
        /// <summary>A name for the extension in a UI.</summary>
        public virtual string FriendlyName { get { return GetType().Name; } }

        protected abstract IEnumerable<PersistenceStrategy> GetPersistenceStrategies(DgnRepositoryConnection repositoryConnection);

        protected virtual IEnumerable<PersistenceStrategy> GetUpdatedPersistenceStrategiesAfterReferenceAttachedEvent(DgnRepositoryConnection repositoryConnection, MicroStation.AddIn.ReferenceAttachedEventArgs args)
        {
            return Enumerable.Empty<PersistenceStrategy>();
        }

        protected virtual IEnumerable<PersistenceStrategy> GetUpdatedPersistenceStrategiesAfterReferenceDetachedEvent(DgnRepositoryConnection repositoryConnection, EventArgs args)
        {
            return Enumerable.Empty<PersistenceStrategy>();
        }

        protected virtual void OnReferenceDetaching(DgnRepositoryConnection repositoryConnection, MicroStation.AddIn.ReferenceDetachedEventArgs args)
        {
        }

        internal IEnumerable<PersistenceStrategy> StrategiesFor(DgnRepositoryConnection connection) { return GetPersistenceStrategies(connection); }
        internal IEnumerable<PersistenceStrategy> StrategiesAfterAttach(DgnRepositoryConnection connection, MicroStation.AddIn.ReferenceAttachedEventArgs args) { return GetUpdatedPersistenceStrategiesAfterReferenceAttachedEvent(connection, args); }
        internal IEnumerable<PersistenceStrategy> StrategiesAfterDetach(DgnRepositoryConnection connection, EventArgs args) { return GetUpdatedPersistenceStrategiesAfterReferenceDetachedEvent(connection, args); }
        internal void Detaching(DgnRepositoryConnection connection, MicroStation.AddIn.ReferenceDetachedEventArgs args) { OnReferenceDetaching(connection, args); }

        /// <summary>A new instance of each extension the scan found, or only of those the filter names (full type names).</summary>
        internal static List<DgnECPluginExtension> Create(string[] filter)
        {
            return ExtensionDirectory.GetPrivateImplementationsOf<DgnECPluginExtension>()
                .Where(e => null == filter || filter.Contains(e.GetType().FullName)).ToList();
        }
    }

    /// <summary>The instance an operation of a persistence strategy is about.</summary>
    public class InstanceArgs
    {
        public InstanceArgs(IECInstance instance) { Instance = instance; }

        public IECInstance Instance { get; private set; }
    }

    /// <summary>The context of a batch of operations on a connection, handed to the strategies before and after it.</summary>
    public class DgnECOperationsContext
    {
        public DgnECOperationsContext(DgnRepositoryConnection connection) { Connection = connection; }

        public DgnRepositoryConnection Connection { get; private set; }
    }

    /// <summary>
    /// Handles the instances of some schemas on a connection (its handled schemas): writes them, and is told when
    /// a batch of operations starts and ends and when the connection closes.
    /// </summary>
    public abstract class PersistenceStrategy
    {
        private readonly List<IECSchema> m_handledSchemas = new List<IECSchema>();

        /// <summary>The schemas whose instances the strategy handles.</summary>
        public IEnumerable<IECSchema> HandledSchemas { get { return m_handledSchemas; } }

        protected void AddHandledSchema(IECSchema schema)
        {
            if (!m_handledSchemas.Contains(schema))
                m_handledSchemas.Add(schema);
        }

        protected void RemoveAllHandledSchemas() { m_handledSchemas.Clear(); }

        public abstract string AppendECInstance(InstanceArgs instanceArgs);
        public abstract void RemoveECInstance(InstanceArgs instanceArgs);
        public abstract void ReplaceECInstance(InstanceArgs instanceArgs);
        public virtual void PreProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances) { }
        public virtual void PostProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances) { }
        public virtual void DgnRepositoryConnectionClosing(DgnRepositoryConnection repositoryConnection) { }
    }

    /// <summary>
    /// The plug-in's side of an open connection to a model: the model ref it is rooted at, which models it walks
    /// (the connection's own, or with its references) and the strategies the extensions registered on it.
    /// </summary>
    public class DgnRepositoryConnection
    {
        /// <summary>Model iteration: the root model alone, or with its references.</summary>
        public const int ModelIterationRootOnly = 0, ModelIterationWithReferences = 1;

        private readonly List<PersistenceStrategy> m_strategies = new List<PersistenceStrategy>();
        private readonly List<DgnECPluginExtension> m_extensions;

        internal DgnRepositoryConnection(RepositoryConnection connection, IntPtr rootModel)
        {
            ECConnection = connection;
            RootModel = rootModel;
            ModelIterationMask = ReferenceModelScopeOptions.All == new DgnECConnectionOptions(connection.ConnectionInfo).ReferenceModelScope
                ? ModelIterationWithReferences : ModelIterationRootOnly;
            object filter = connection.ExtendedData.ContainsKey(DgnECPersistence.ConnectionExtendedParameterKey_ExtensionsFilter)
                ? connection.ExtendedData[DgnECPersistence.ConnectionExtendedParameterKey_ExtensionsFilter] : null;
            m_extensions = DgnECPluginExtension.Create(filter as string[]);
            foreach (DgnECPluginExtension extension in m_extensions)
                m_strategies.AddRange(extension.StrategiesFor(this) ?? Enumerable.Empty<PersistenceStrategy>());
        }

        /// <summary>The EC system's connection.</summary>
        public RepositoryConnection ECConnection { get; private set; }

        /// <summary>The model ref (DgnModelRef*) the connection is rooted at.</summary>
        public IntPtr RootModel { get; private set; }

        /// <summary>Which models the connection walks (ModelIterationRootOnly or ModelIterationWithReferences).</summary>
        public int ModelIterationMask { get; private set; }

        /// <summary>The strategies the extensions registered on the connection.</summary>
        public IEnumerable<PersistenceStrategy> RegisteredStrategies { get { return m_strategies; } }

        /// <summary>A reference was attached to the root model: the extensions' updated strategies replace theirs.</summary>
        public void OnReferenceAttached(MicroStation.AddIn.ReferenceAttachedEventArgs args)
        {
            foreach (DgnECPluginExtension extension in m_extensions)
                Register(extension.StrategiesAfterAttach(this, args));
        }

        /// <summary>A reference is about to be detached from the root model.</summary>
        public void OnReferenceDetaching(MicroStation.AddIn.ReferenceDetachedEventArgs args)
        {
            foreach (DgnECPluginExtension extension in m_extensions)
                extension.Detaching(this, args);
        }

        /// <summary>A reference was detached from the root model.</summary>
        public void OnReferenceDetached(EventArgs args)
        {
            foreach (DgnECPluginExtension extension in m_extensions)
                Register(extension.StrategiesAfterDetach(this, args));
        }

        private void Register(IEnumerable<PersistenceStrategy> strategies)
        {
            foreach (PersistenceStrategy strategy in strategies)
                if (!m_strategies.Contains(strategy))
                    m_strategies.Add(strategy);
        }

        /// <summary>Tells the strategies that the connection closes.</summary>
        internal void Closing()
        {
            foreach (PersistenceStrategy strategy in m_strategies)
                strategy.DgnRepositoryConnectionClosing(this);
        }
    }

    public static partial class Utils
    {
        private static readonly Dictionary<RepositoryConnection, DgnRepositoryConnection> s_dgnConnections = new Dictionary<RepositoryConnection, DgnRepositoryConnection>();

        /// <summary>
        /// The plug-in's side of a connection it opened, made (and the extensions asked for their strategies) on first
        /// use; null for a connection of another plug-in.
        /// </summary>
        public static DgnRepositoryConnection GetDgnRepositoryConnection(RepositoryConnection connection)
        {
            if (null == connection || DgnECPersistence.PluginID != connection.RepositoryIdentifier.ECPluginID)
                return null;
            lock (s_dgnConnections)
            {
                DgnRepositoryConnection dgnConnection;
                if (!s_dgnConnections.TryGetValue(connection, out dgnConnection))
                {
                    object modelRef = connection.ExtendedData.ContainsKey(DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr)
                        ? connection.ExtendedData[DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr] : null;
                    s_dgnConnections[connection] = dgnConnection = new DgnRepositoryConnection(connection, modelRef is IntPtr ? (IntPtr)modelRef : IntPtr.Zero);
                }
                return dgnConnection;
            }
        }

        /// <summary>The connection closes: its strategies are told and its plug-in side dropped.</summary>
        internal static void CloseDgnRepositoryConnection(RepositoryConnection connection)
        {
            DgnRepositoryConnection dgnConnection;
            lock (s_dgnConnections)
            {
                if (!s_dgnConnections.TryGetValue(connection, out dgnConnection))
                    return;
                s_dgnConnections.Remove(connection);
            }
            dgnConnection.Closing();
        }
    }
}

namespace Bentley.DGNECPlugin
{
    public partial class DgnECConnectionOptions
    {
        /// <summary>The options a connection info holds (fields as ConnectionInfoObject writes them); the rest keep their defaults.</summary>
        public DgnECConnectionOptions(ConnectionInfo connectionInfo) : this()
        {
            if (null == connectionInfo || null == connectionInfo.Fields)
                return;
            foreach (ConnectionFieldInfo field in connectionInfo.Fields)
            {
                switch (field.ID)
                {
                    case "ReferencedModels": ReferenceModelScope = (ReferenceModelScopeOptions)Enum.Parse(typeof(ReferenceModelScopeOptions), field.Value); break;
                    case "DiscoverComponentTypes": DiscoverComponentTypes = (DiscoverComponentTypesOptions)Enum.Parse(typeof(DiscoverComponentTypesOptions), field.Value); break;
                    case "PropertyEnablerSearchSupport": PropertyEnablerSearchSupport = (PropertyEnablerSearchSupportOptions)Enum.Parse(typeof(PropertyEnablerSearchSupportOptions), field.Value); break;
                    case "AllowEditing": AllowEditing = "Yes" == field.Value; break;
                    case "ChangeNotifications": ChangeNotifications = "Yes" == field.Value; break;
                }
            }
        }
    }

    public static partial class ECRepositoryConnectionHelper
    {
        /// <summary>The model of the model ref (an IntPtr) that the extended parameters hand in.</summary>
        internal static unsafe Bentley.DgnPlatform.Store.ModelData GetModel(IExtendedParameters extendedParameters)
        {
            object modelRef = null != extendedParameters && extendedParameters.ContainsKey(DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr)
                ? extendedParameters[DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr] : null;
            // or the cache (DgnCache*) of a model, as 172 hands it in
            object cache = null != extendedParameters && extendedParameters.ContainsKey(DgnECPersistence.ConnectionExtendedParameterKey_DgnCacheP_as_IntPtr)
                ? extendedParameters[DgnECPersistence.ConnectionExtendedParameterKey_DgnCacheP_as_IntPtr] : null;
            Bentley.DgnPlatform.Store.ModelData model = modelRef is IntPtr && IntPtr.Zero != (IntPtr)modelRef
                ? Bentley.Ustn.NativeObjects.Target(((IntPtr)modelRef).ToPointer()) as Bentley.DgnPlatform.Store.ModelData
                : cache is IntPtr && IntPtr.Zero != (IntPtr)cache ? (Bentley.Ustn.NativeObjects.Target(((IntPtr)cache).ToPointer()) as Bentley.Ustn.CacheSection)?.Model : null;
            if (null == model)
                throw new ArgumentException("No model at the model ref handed in");
            return model;
        }

        /// <summary>The model ref (DgnModelRef*) of a model.</summary>
        internal static unsafe IntPtr ModelRefOf(Bentley.DgnPlatform.Store.ModelData model)
        {
            return new IntPtr(Bentley.Ustn.NativeObjects.Ptr<byte>(model));
        }
    }
}
