/*
 * Manages the session-level services of the shared API object. It lazily creates and caches the EC
 * session, the repository connection service, the persistence service and the active connection,
 * and it opens a file-scoped connection to the active DGN model. Deletes are committed at once
 * through a one-off change set. In defer mode, instances queued by AddToDeferedChangeSet build up
 * in a shared change set until CommitDeferedChangeSet flushes it and clears the validity cache.
 * Interop helpers return localized strings as native pointers, and the feature methods forward
 * usage events to a client object.
 */
namespace Bentley.OpenPlant.Modeler.Api
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Text;
    using Bentley.OpenPlant.Modeler;
    using Bentley.Building.Mechanical.Components;
    using Bentley.ECObjects;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.EC.Persistence;
    using Bentley.DgnPlatformNET;
    using Bentley.DgnPlatformNET.DgnEC;
    using Bentley.MstnPlatformNET;
    using Bentley.GeometryNET;
    using Bentley.ApplicationFramework.Interfaces;
    using Bentley.ResourceManagement;
    using Bentley.Collections;
    using Bentley.SelectServer.ManagedClient;
    using System.Security.Permissions;
    using System.IO;

    #region Bentley.OpenPlant.Modeler.Api.BMECApi

    public unsafe partial class BMECApi : IDisposable
    {
        private static int PRODUCT_ID = 1830;
        private static string PRODUCT_NAME = "OpenPlant Modeler";
        private static string VERSION_NUMBER = null;
        private static string FEATURE_STRING = null;
        /// <summary>
        /// The Guid overload of MarkFeature reads this field by its class-qualified name. It stays
        /// Guid.Empty until something assigns it, because the static fields here are not readonly.
        /// </summary>
        private static Guid m_usageGuid = Guid.Empty;

        /// <summary>
        /// The fastener cache.
        /// </summary>
        public static Hashtable _fastenerCache = null;

        /// <summary>
        /// Create an OPM connection to the model's ECRepository.
        /// </summary>
        /// <param name="requestorModule">The name of the module that is making the request.</param>
        /// <param name="session">Session to open the connection with.</param>
        /// <param name="refModelScope">Reference model scope option.</param>
        /// <param name="allowEdit">Allow edit option.</param>
        /// <param name="discoverCompTypes">Discover component types options.</param>
        public RepositoryConnection CreateConnection(string requestorModule, Bentley.ECSystem.Session.ECSession session,
                                         ReferencedModelScopeOption refModelScope, AllowEditingOption allowEdit, DiscoverComponentTypesOption discoverCompTypes)
        {
            // always create the connection against the active model.
            string dgnName = "_ACTIVE_";

            // The connection scope is fixed to the whole file. The caller's choices for editing,
            // reference-model scope and component discovery pass through unchanged.
            DgnECConnectionOptions connectOptions = new DgnECConnectionOptions();
            connectOptions.AllowEditing = allowEdit;
            connectOptions.ReferenceModelScope = refModelScope;
            connectOptions.DiscoverComponentTypes = discoverCompTypes;
            connectOptions.ConnectionScope = ConnectionScopeOption.File;

            // The plugin name serves both as the name of the parameter set and as the plugin key
            // passed to Open. The active DGN model is attached to those parameters under the
            // plugin's model-location key.
            string pluginName = "Bentley.DgnECPlugin3";
            IExtendedParameters createParams = Bentley.Collections.ExtendedParameters.Create(pluginName, pluginName);
            NamedValueAccessor<DgnECPlugin.DgnModelForConnectionLocation, DgnModel>.SetIn(createParams, MstnPlatformNET.Session.Instance.GetActiveDgnModel());

            // Open goes through the BMRepositoryConnectionService property, so the first call here
            // also fetches and caches the service.
            RepositoryConnection rc = BMRepositoryConnectionService.Open(session, pluginName, dgnName, connectOptions.ConnectionInfoObject, createParams);

            // Create a new DgnModelRepositoryConnection and store it on the repository connection.
            DgnRepositoryConnection dgnRepositoryConnection = DgnModelRepositoryConnection.CreateConnection(rc, new Bentley.DgnPlatformNET.FileIO.DgnFileOwner(MstnPlatformNET.Session.Instance.GetActiveDgnFile()),
                                                                MstnPlatformNET.Session.Instance.GetActiveDgnModel());
            // The model-level connection is stored on rc under its accessor key, so code holding
            // only rc can get it back through the same accessor.
            NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.SetIn(rc, dgnRepositoryConnection);

            // Mark the connection with the requesting module.
            rc.ExtendedDataValueSetter.Add(requestorModule, true);

            // The new connection is returned to the caller and is not stored in _connection.
            return rc;
        }

        #region MDL interop functions

        /// <summary>
        /// This method gets a localized string for the given key.
        /// </summary>
        /// <param name="key">resource key for string.</param>
        /// <returns>A pointer to a string or null if the key is null.</returns>
        public sbyte* GetL10nString(string key)
        {
            // There are three cases. A null key returns a null pointer. An empty key writes one
            // zero byte into the shared static buffer and returns that buffer. Any other key is
            // looked up in the localized resources and converted by StringToMb.
            if (key == null)
            {
                return null;
            }
            else if (0 == key.Length)
            {
                *_mbStaticString = 0;
                // Every empty-key call returns this same buffer, so its contents hold only until
                // the buffer is written again.
                return _mbStaticString;
            }
            string str = OPMCommon.Localized.GetString(key);
            return this.StringToMb(str);
        }

        /// <summary>
        /// This method gets a localized WCharacter string for the given key.
        /// </summary>
        /// <param name="key">resource key for string.</param>
        /// <returns>A pointer to a string or null if the key is null.</returns>
        public char* GetL10nWString(string key)
        {
            // Mirrors GetL10nString for wide characters. An empty key returns the wide static
            // buffer after a 16-bit zero is written through a short pointer, and any other key
            // goes through StringToWc.
            if (key == null)
            {
                return null;
            }
            else if (0 == key.Length)
            {
                *((short*)_wcStaticString) = 0;
                return (char*)_wcStaticString;
            }
            string str = OPMCommon.Localized.GetString(key);

            return StringToWc(str);
        }

        #region mdlSelect_freeAll

        /// <summary>
        /// Empties the selection set.
        /// </summary>
        public void ClearSelectionSet()
        {
            // Calls the native selection routine directly; no managed state is updated here.
            mdlSelect_freeAll();
        }

        #endregion mdlSelect_freeAll

        #endregion MDL interop functions

        /// <summary>
        /// Exits the current placement tool.
        ///
        /// Does nothing if no placement tool is registered.
        /// </summary>
        public void ClearActivePlacementTool()
        {
            // The field is copied to a local so Exit runs on the tool seen on entry. The field is
            // cleared only after Exit returns.
            IPlacementTool placementTool = _currentPlacementTool;
            if (null != placementTool)
            {
                placementTool.Exit();
                _currentPlacementTool = null;
            }
        }
        /// <summary>
        /// Commits any changes in the defered edit mode
        /// </summary>
        public void CommitDeferedChangeSet()
        {
            // Acts only in defer mode. With defer mode off the method returns at once and leaves
            // the validity cache untouched.
            if (_deferCommits)
            {
                // In defer mode the finally block clears the validity cache whether the commit
                // succeeds, throws or has nothing to commit.
                try
                {
                    if (null != _deferedChangeSet)
                    {
                        // An empty set issues no commit. The set is cleared only after
                        // CommitChangeSet returns, so a commit that throws leaves the entries
                        // queued for the next call.
                        if (_deferedChangeSet.Count > 0)
                        {
                            this.Persistence.CommitChangeSet(_deferedChangeSet);
                            _deferedChangeSet.Clear();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Failures are reported and not rethrown. The message and stack trace go to
                    // the message center at Info priority, and the full exception text is shown in
                    // a modal box that blocks until it is dismissed.
                    string msg = ex.Message;
                    SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Info, msg, string.Empty);
                    string stackTrace = ex.StackTrace;
                    SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Info, stackTrace, string.Empty);
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
                finally
                {
                    // finally clause that executes regardless of an exception
                    _validityCache.Clear();
                }
            }
        }

        /// <summary>
        /// Chooses one of two retrieval paths from a configuration variable. A value that is
        /// non-empty, is not "false" in any letter case and is not "0" after trimming selects the
        /// native call on conn. Anything else, including an unset variable, reads the active model
        /// through GetEverythingFromModel. For example, "TRUE" or "1" use conn, while "False" or "
        /// 0 " do not.
        /// </summary>
        public IECInstance[] GetEverythingFromDgn(RepositoryConnection conn)
        {
            var api = BMECApi.Instance;
            var manager = BMECInstanceManager.Instance;
            // Determine which implementation to use
            string configValue = BMECInstanceManager.FindConfigVariableName("OPM_USE_GETEVERYTHING_IMPL_V1");
            if (!string.IsNullOrEmpty(configValue) && string.Compare(configValue, "false", true) != 0
                && configValue.Trim() != "0")
            {
                return MdlInterop.GetEverything(conn);
            }
            else
            {
                return GetEverythingFromModel(Api.MdlInterop.GetActiveModelRef());
            }
        }

        /// <summary>
        /// Returns either the new or old the GetEverything.
        /// </summary>
        public IECInstance[] GetEverythingFromDgnMethodType(RepositoryConnection conn, bool bOld)
        {
            // Offers the same two paths as GetEverythingFromDgn, but the caller's flag chooses
            // between them instead of configuration. When bOld is false, the result comes from the
            // active model.
            if (bOld)
            {
                return MdlInterop.GetEverything(conn);
            }
            else
            {
                return GetEverythingFromModel(Api.MdlInterop.GetActiveModelRef());
            }
        }

        /// <summary>
        /// Returns the configured dimension conversion factor, or 1.0 by default. The value is
        /// parsed with the invariant culture, and if that fails it is parsed again with commas
        /// replaced by periods. So "2,54" gives 2.54, "1,000" gives 1.0, and text that fails both
        /// parses leaves 1.0.
        /// </summary>
        public double GetDimConversionFactor()
        {
            BMECInstanceManager manager = BMECInstanceManager.Instance;
            double dVal; const string SPECCONVERSION = "OPM_SPECPLUGIN_OPM_DIM_CONVERSIONFACTOR";

            string configValue = BMECInstanceManager.FindConfigVariableName(SPECCONVERSION);
            dVal = 1.0;
            if (configValue != "")
            {
                double tmp = 0;
                if (double.TryParse(configValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tmp))
                {
                    dVal = tmp;
                }
                else if (double.TryParse(configValue.Replace(",", "."), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tmp))
                {
                    dVal = tmp;
                }
            }
            return dVal;
        }

        /// <summary>
        /// Deletes only an instance that has a persistent id and lives in the active model, and
        /// returns 0 when it does. A null object, an unsaved instance or an instance from another
        /// model reference returns 32768 and changes nothing.
        /// </summary>
        public int DeleteFromModel(BMECObject @object)
        {
            if (@object == null)
            {
                return 32768;
            }

            string id = @object.Instance.InstanceId;

            if (IsPersistentId(id) && MdlInterop.IsActiveModelRef(@object.ModelRef))
            {
                // delete joints on the object unless an MCS operation is in progress
                if (!IsMcsOperationInProgress)
                {
                    // Joint deletion runs before the instance's own delete is committed.
                    DeleteJoints(@object);
                }
                // A private change set commits this delete immediately, so the deferred change set
                // is bypassed even in defer mode.
                ChangeSet changeSet = new ChangeSet();
                changeSet.Add(@object.Instance, ChangeSetElementState.Deleted);

                Persistence.CommitChangeSet(changeSet);

                if (changeSet != null)
                {
                    changeSet.Dispose();
                }

                return 0;
            }

            return 32768;
        }
        /// <summary>
        /// Gets a value indicating whether the active model is read-only.
        /// </summary>
        /// <value>true if the active model is read-only.</value>
        public bool IsActiveModelReadOnly()
        {
            bool bResult = MdlInterop.IsActiveModelRefReadonly(MdlInterop.GetActiveModelRef());
            return bResult;
        }

        public IMatchLifetime MatchLifetime
        {
            get { return _matchLifetime; }
            set { _matchLifetime = value; }
        }

        public BMECObjectCache ObjectCache
        {
            get { return _objects; }
        }

        public RepositoryConnectionService BMRepositoryConnectionService
        {
            get
            {
                // The service is fetched from the factory on first access and cached. If the
                // factory returns another type, the as cast yields null and the next access asks
                // the factory again.
                if (null == _repositoryConnectionService)
                {
                    _repositoryConnectionService = RepositoryConnectionServiceFactory.GetService() as RepositoryConnectionService;
                }

                return _repositoryConnectionService as RepositoryConnectionService;
            }
        }

        public ECSession Session
        {
            get
            {
                // On first access a new session is created, cached and given the OPMsession entry
                // with value 1.
                if (null == _ecSession)
                {
                    ECSession session = SessionManager.CreateSession();
                    _ecSession = session;

                    // Set this parameter for any utilities that rely on it.
                    session.Add("OPMsession", 1);
                }

                return _ecSession;
            }

            set
            {
                // The current session is closed before the new value is stored. Assigning null
                // therefore closes it, and the next get creates a fresh session.
                ECSession session = _ecSession;
                if (null != session)
                {
                    Bentley.ECSystem.Session.SessionManager.CloseSession(session);
                }

                _ecSession = value;
            }
        }

        /// <summary>
        /// Gets or sets the persistence service.
        /// </summary>
        public PersistenceService BMPersistenceService
        {
            get
            {
                // The service is fetched lazily, like the connection service. Setting null makes
                // the next get fetch it from the factory again.
                if (null == _persistenceService)
                {
                    _persistenceService = PersistenceServiceFactory.GetService() as PersistenceService;
                }

                return _persistenceService;
            }

            set
            {
                _persistenceService = value;
            }
        }

        /// <summary>
        /// Gets or sets the active connection.
        /// </summary>
        public RepositoryConnection Connection
        {
            get
            {
                // Calls the parameterless CreateConnection overload and then returns whatever
                // _connection holds after that call.
                if (null == _connection)
                {
                    CreateConnection();
                }

                return _connection;
            }

            set
            {
                // The setter closes the previous connection before storing the new one, so any
                // reference to the old connection refers to a closed connection.
                RepositoryConnection conn = _connection;
                if (null != conn)
                {
                    _repositoryConnectionService.Close(conn, null);
                }

                _connection = value;
            }
        }

        /// <summary>
        /// returns the repository connection for the current model.
        /// </summary>
        public RepositoryConnection CurrentDGNConnection
        {
            get
            {
                // The connection is not cached here; each read asks the DGN utilities singleton
                // for it.
                return Bentley.Plant.Utilities.DgnUtilities.GetInstance().GetDGNConnection();
            }
        }

        /// <summary>
        /// Gets or sets the OPMS connection.
        /// </summary>
        public RepositoryConnection OPMSConnection
        {
            get { return _opmsconnection; }
            set { _opmsconnection = value; }
        }

        /// <summary>
        /// Signifies if Add-In is operating in an agenda execution
        /// </summary>
        public bool InAgendaOperation { get { return _inAgendaOperation; } set { _inAgendaOperation = value; } }

        /// <summary>
        /// Gets or sets the current spec table
        /// </summary>
        public virtual Hashtable SpecTable
        {
            get { return _specTable; }
            set { _specTable = value; }
        }

        /// <summary>
        /// Gets the shared instance, creating it on first use.
        /// </summary>
        public static BMECApi Instance
        {
            get
            {
                if (null == s_instance)
                {
                    s_instance = new BMECApi();
                }

                return s_instance;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes and releases the static instance.
        /// </summary>
        public void Release()
        {
            // After Release, the next read of Instance builds a new object. References taken
            // earlier still point at the disposed one.
            if (null != s_instance)
            {
                s_instance.Dispose();
                s_instance = null;
            }
        }

        #endregion IDisposable Members

        #region Methods

        /// <summary>
        /// Gets or sets the current component name
        /// </summary>
        public string component
        {
            get { return m_component; }
            set { m_component = value; }
        }

        /// <summary>
        /// Gets or sets the current unit name
        /// </summary>
        public string UnitName
        {
            get { return m_UnitName; }
            set { m_UnitName = value; }
        }

        /// <summary>
        /// Gets or sets the extended parameters
        /// </summary>
        public IExtendedParameters ExtendedParameters
        {
            get { return extendedParameters; }
            set { extendedParameters = value; }
        }

        /// <summary>
        /// Returns null for a null instance. Otherwise the instance is fetched again with the named
        /// relationship selected in the requested direction, and the relationship instances of the
        /// returned object are handed back.
        /// </summary>
        public IECRelationshipInstanceCollection FindRelationshipInstancesFor
        (
            IECInstance instance,
            string relationshipName,
            RelatedInstanceDirection direction
        )
        {
            if (null == instance)
            {
                return null;
            }

            bool dirForward = (direction == RelatedInstanceDirection.Forward);
            instance = GetInstanceWithSelectedRelationships(instance, relationshipName, dirForward, true);

            return instance.GetRelationshipInstances();
        }

        /// <summary>
        /// A null instance counts as not persisted. Otherwise the answer comes from IsPersistentId
        /// applied to its instance id.
        /// </summary>
        public bool IsInstancePersisted(IECInstance instance)
        {
            bool bPersistent = false;
            if (instance != null)
            {
                bPersistent = IsPersistentId(instance.InstanceId);
            }

            return bPersistent;
        }

        /// <summary>
        /// Adds to the current Defered change set
        /// </summary>
        /// <param name="instance">Instance to add</param>
        /// <param name="state">ChangeSetElementState of instamce</param>
        /// <returns>true if instance is added to deferedChangeSet</returns>
        public bool AddToDeferedChangeSet(IECInstance instance, ChangeSetElementState state)
        {
            // In defer mode the instance is queued for the next CommitDeferedChangeSet and true is
            // returned. Otherwise nothing is queued and false tells the caller to commit the
            // instance another way.
            if (_deferCommits)
            {
                _deferedChangeSet.Add(instance, state);
                return true;
            }

            return false;
        }

        public void HideMarker()
        {
            // The native free call is made only when the transient pointer is non-zero.
            if (0 != MdlInterop.msTransientElmP)
            {
                MdlInterop.mdlTransient_free(MdlInterop.msTransientElmP, true);
            }
        }

        public bool IsAssociatedItem(IECClass source)
        {
            // A class counts as associated when the schema utilities classify its name as a
            // project class. A null source throws when Name is read.
            return (Bentley.Plant.Utilities.SchemaUtilities.IsProjectClass(source.Name));
        }

        internal bool IsPromotedView(Bentley.DgnPlatform.DynamicViewSettings* dvs)
        {
            // The view settings pointer is passed untyped to the native helper, and its answer is
            // returned as is.
            return MdlInterop.IsActiveAndDisplayable((void*)dvs);
        }
        /// <summary>
        /// Sets promoted dynamic update view state to show edge joints.
        /// </summary>
        internal int SetShowCenterlines(Bentley.DgnPlatform.DynamicViewSettings* dvs, bool showCenterlines)
        {
            // Returns the native helper's status code unchanged.
            return MdlInterop.SetEdgeJointsFlag((void*)dvs, showCenterlines);
        }

        /// <summary>
        /// Writes the value only when the property is found, the value is non-null and the property
        /// is writable, and then returns 0. In every other case it returns 32768 and leaves the
        /// instance unchanged.
        /// </summary>
        public static int SetStringProperty(IECInstance instance, string propName, string value)
        {
            IECPropertyValue prop = instance.FindPropertyValue(propName, true, false, false);
            if (null != prop && null != value)
            {
                if (!prop.IsReadOnly)
                {
                    prop.StringValue = value;
                    return 0;
                }
            }

            return 32768;
        }

        public static string GetStringProperty(IECInstance instance, string propName)
        {
            // A missing property and a null-valued property both give an empty string, so callers
            // cannot tell them apart from an empty value.
            IECPropertyValue prop = instance.GetPropertyValue(propName);
            if (null != prop && !prop.IsNull)
            {
                return prop.StringValue;
            }

            return "";
        }

        /// <summary>
        /// Starts the feature under the given usage GUID, stamped with fresh user data from the
        /// client and the current local time.
        /// </summary>
        public void StartFeature(Guid m_usageGuid, Guid Feature_ID, int m_featureInstanceId)
        {
            Nullable<DateTime> dateTime = DateTime.Now;
            _CONNECTClient.StartFeature(m_usageGuid, new Feature(Feature_ID, _CONNECTClient.CreateFeatureUserData(), dateTime));
        }
        public void StopFeature(int m_featureInstanceId)
        {

            // The id is cast to uint, so a negative value wraps around; for example, -1 becomes
            // 4294967295.
            _CONNECTClient.EndFeature((uint)m_featureInstanceId);
        }



        [PermissionSet(SecurityAction.LinkDemand)]
        public void MarkFeature(string Feature_ID, string featureUserDataKey, string featureUserDataValue)
        {
            // Wraps the single key/value pair in a dictionary and passes it to the overload that
            // takes one.
            StringDictionary dictionary = new StringDictionary();
            dictionary.Add(featureUserDataKey, featureUserDataValue);
            MarkFeature(Feature_ID, dictionary);
        }

        [PermissionSet(SecurityAction.LinkDemand)]
        public void MarkFeature(string Feature_ID)
        {
            // Passes null as the user-data dictionary.
            MarkFeature(Feature_ID, null);
        }

        /// <summary>
        /// Builds a feature with fresh user data and the current local time, and starts it under
        /// the class-level usage GUID.
        /// </summary>
        public void MarkFeature(Guid m_usageGuid, Guid Feature_ID)
        {
            Nullable<DateTime> dateTime = DateTime.Now;
            Feature feature = new Feature(Feature_ID, _CONNECTClient.CreateFeatureUserData(), dateTime);
            _CONNECTClient.StartFeature(BMECApi.m_usageGuid, feature);
        }

        #endregion Methods

        #region Internal properties

        internal ChangeSet DeferedChangeSet
        {
            get { return _deferedChangeSet; }
        }

        internal void SnappingElement(Bentley.DgnPlatform.EditElementHandle* elmHandle, DPoint3d snapPoint)
        {
            // The event is raised only when a handler is attached. The snap point is copied
            // component by component into the point type the event arguments expect.
            if (null != _eventManager.SnappingElementEvent)
            {
                _eventManager.SnappingElementEvent(this, new SnappingElementEventArgs(elmHandle, new Bentley.DPoint3d { x = snapPoint.X, y = snapPoint.Y, z = snapPoint.Z }));
            }
        }

        #endregion Internal properties

        #region IDisposable Members

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // The flag selects exactly one of the two cleanup routines, never both.
            if (disposing)
            {
                // free managed resources
                DisposeManagedResources();
            }
            else
            {
                // free unmanaged resources
                DisposeUnmanagedResources();
            }
        }

        public void Dispose()
        {
            // dispose managed and unmanaged resources
            Dispose(true);

            // tell garbage collector not to call destructor since no need
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members
    }
    #endregion Bentley.OpenPlant.Modeler.Api.BMECApi
}
