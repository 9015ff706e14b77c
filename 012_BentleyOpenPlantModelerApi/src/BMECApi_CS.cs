/*
 * Forms one part of the BMECApi partial class, the central object that holds or lazily creates the
 * services for placement, specs, fittings, persistence and schema access. Most members here are
 * fields and thin properties over them. Event subscriptions are not kept in this class; they are
 * forwarded into delegate fields on _eventManager, so that object must exist before any handler is
 * added. DeferCommits switches deferred committing on or off and creates or disposes a ChangeSet
 * and a validity list as a pair. The view-location helpers wrap LocateObjects and
 * ScanObjectsAtPoint and return the first hit, optionally filtered by class or skipping a known
 * object, while StartPlacement hands a BMECObject to a placement tool before calling CreateTool.
 */
using Bentley.DgnPlatformNET;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using Bentley.MstnPlatformNET;
using Bentley.Plant.Utilities;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.GeometryNET;
using Bentley.Building.Mechanical.Components;
using OPMCommon;
using Bentley.Collections;
using Bentley.ApplicationFramework.Interfaces;
using System.Security.Cryptography;
using Bentley.SelectServer.ManagedClient;
using System.Security.Principal;
using System.Runtime.InteropServices;
using std;
using Bentley.ECXAttributes;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// OPM's main class.
    /// </summary>
    public partial class BMECApi : IDisposable
    {
        #region Defines, Enums, & Typedefs, etc.

        private BMECObjectCache _objects = null;

        private ECSession _ecSession;
        private RepositoryConnectionService _repositoryConnectionService;
        private RepositoryConnection _connection;
        private PersistenceService _persistenceService;
        private Bentley.ResourceManagement.IMatchLifetime _matchLifetime;

        private System.Collections.Hashtable _placementTools;
        private IPlacementTool _currentPlacementTool = null;

        private AutoFittingManager _fittingManager = null;

        private System.Collections.Hashtable _specTable = null;
        private ISpecProcessor _specProcessor = null;
        private IGraphProcessor _graphProcessor;
        private IVertexHandler _vertexHandler = null;

        private BMECSchemaLocater _schemaFileLocater;

        private static BMECApi s_instance;

        private string m_component = null;

        private string m_UnitName = null;

        private IECInstance m_pipeLine = null;
        private IECInstance m_segment = null;

        private IECInstance m_StandPrefLine = null;
        private IECInstance m_StandPrefSeg = null;
        
        private IECSchema m_EditorAttributeSchema;
        private IECSchema m_SpecMapSchema;

        public double VEC_TOL = 0.001;

        private ushort _currentDiscipline = 0;

        /// <summary>
        /// These three fields change together only through the DeferCommits setter: while deferring
        /// is on, both _deferedChangeSet and _validityCache exist, and once it is turned off both
        /// are set back to null.
        /// </summary>
        private bool _deferCommits = false;
        private ChangeSet _deferedChangeSet = null;
        private List<string> _validityCache = null;
        private List<Bentley.GeometryNET.DPoint3d> _deferredDatumPts = null;
        private bool _inAgendaOperation = false;
        private bool _allowPlacedMisalignedFittings = false;
        /// <summary> The extended parameters. </summary>
        private Bentley.Collections.IExtendedParameters extendedParameters;
        private IToolStateInstanceContainer _toolStateInstanceContainer;
        private FastenerPlacementUtility _fastenerPlacementUtil;
        private TapConnectionUtil _tapConnUtil;
        /// <summary> Resource Manager for .resx. files </summary>
        ResourceManager _resourceManager = null;

        public EventManager _eventManager = null;
        
        public System.Collections.ArrayList AssociatedItems;

        public NetworkSystemInfo NetworkSysInfo;

        /// <summary> The lookups </summary>
        private MRULookups _lookups;

        /// <summary> The legacy graphics </summary>
        private LegacyGraphics _legacyGraphics;

        public string _currentspecname;

        /// <summary> The ModelValidator for 2D/3D referenced models </summary>
        private RefModelValidatorFor2D3D _2D3DModelValidator = null;

        List<String> _treatRelsAsEmbedded = null;
        
        unsafe char* _wcStaticString = null;
        unsafe sbyte* _mbStaticString = null;

        private ECSchemaAnalyzer _schemaAnalyzer;
        private PersistenceManager _pm;
        private Dictionary<string, Bentley.EC.Persistence.Query.ECQuery> _queryCache;
        private List<string> _associationInfoList;

        #endregion

        #region Public properties

        public Bentley.ECSystem.Repository.RepositoryConnection _opmsconnection;

        public Client _CONNECTClient;

        public IGraphProcessor GraphProcessor
        {
            get { return _graphProcessor; }
            set { _graphProcessor = value; }
        }

        public IVertexHandler VertexHandler
        {
            get { return _vertexHandler; }
            set { _vertexHandler = value; }
        }

        public bool AllowPlacedMisalignedFittings
        {
            get { return _allowPlacedMisalignedFittings; }
            set { _allowPlacedMisalignedFittings = value; }
        }
        public IToolStateInstanceContainer ToolStateInstanceContainer { get { return _toolStateInstanceContainer; } }

        #region Specs

        public ISpecProcessor SpecProcessor
        {
            get { return _specProcessor; }
            set { _specProcessor = value; }
        }

        public string CurrentSpecName
        {
            get { return _currentspecname; }
            set { _currentspecname = value; }

        }

        public AutoFittingManager FittingManager { get { return _fittingManager; } }

        #endregion Specs

        /// <summary>
        /// The Referenced model validator.
        /// </summary>
        public RefModelValidatorFor2D3D ModelValidatorFor2D3D
        {
            // Creates the validator on the first read and returns that same instance on every
            // later read.
            get
            {
                if (null == _2D3DModelValidator)
                {
                    _2D3DModelValidator = new RefModelValidatorFor2D3D();
                }
                return _2D3DModelValidator;
            }
        }

        public List<String> AssociationInfoList
        {
            get
            {
                // The list is built on the first read and then cached, so later reads return the
                // same contents. If the schema lacks every listed class, the cached list stays
                // empty rather than null.
                if (null == _associationInfoList)
                {
                    _associationInfoList = new List<string>();

                    String[] aspectClasses = { "PIPING_NETWORK_SYSTEM", "HVAC_NETWORK_SYSTEM", "TRAY_NETWORK_SYSTEM", "EQUIPMENT" };
                    for(int i = 0; i < aspectClasses.Length; i++)
                    {
                        String aspectClass = aspectClasses[i];
                        IECClass aspectObj = InstanceManager.Schema.GetClass(aspectClass);
                        // Aspect classes that InstanceManager.Schema does not define are skipped,
                        // so a schema without one of these classes still yields the names found
                        // for the others.
                        if (null != aspectObj)
                        {
                            System.Collections.ArrayList nameInfoList = SchemaUtilities.GetAssociatedItemInformation(aspectObj);
                            for (int j = 0; j < nameInfoList.Count; j++)
                            {
                                // The "as String" cast gives null for an entry that is not a
                                // string, so such entries are kept as null items rather than
                                // dropped.
                                this._associationInfoList.Add(nameInfoList[j] as String);
                            }
                        }
                    }
                }
                return _associationInfoList;
            }
        }

        public PersistenceManager Persistence
        {
            get
            {
                // Initializes the PersistenceManager singleton on first access, using the
                // pipeline-manager DGN connection. Every later read reuses that singleton, so the
                // connection chosen on the first call stays in effect.
                if (null == PersistenceManager.GetInstance())
                {
                    PersistenceManager.Initialize(DgnUtilities.GetInstance().GetDGNConnectionForPipelineManager());
                }

                return PersistenceManager.GetInstance();
            }
        }
        /// <summary> Gets a MRULookups reference </summary>
        public MRULookups Lookups { get { return _lookups; } }

        /// <summary> Gets a LegacyGraphics reference </summary>
        public LegacyGraphics GraphicsCache { get { return _legacyGraphics; } }

        public FastenerPlacementUtility FastenerPlacementUtil { get { return _fastenerPlacementUtil; } }

        public TapConnectionUtil TapConnUtil { get { return _tapConnUtil; } }

        public BMECInstanceManager InstanceManager { get { return BMECInstanceManager.Instance; } }

        public BMDataStorage DataStoreManager { get { return BMDataStorage.GetInstance(); } }

        public ushort CurrentDiscipline
        {
            get { return _currentDiscipline; }
            // The setter does not write _currentDiscipline itself. The stored value changes only
            // as ChangeDiscipline sets it, so a read straight after a write returns whatever that
            // method left.
            set { ChangeDiscipline(value); }
        }

        public IPlacementTool CurrentPlacementTool
        {
            get { return _currentPlacementTool; }
            set { _currentPlacementTool = value; }
        }
        public bool IsMcsOperationInProgress
        {
            get
            {
                // True only when extended parameters have been supplied and contain the
                // "_OPMS_OPERATION" key. A null parameter set counts as no operation in progress.
                if (null != this.extendedParameters && this.extendedParameters.ContainsKey("_OPMS_OPERATION"))
                {
                    return true;
                }
                return false;
            }
        }
        bool _inAutomationMode = false;
        public bool InAutomationMode
        {
            get { return _inAutomationMode; }
            set { _inAutomationMode = value; }
        }

        bool _bUseLocalOPSchema = false;
        public bool AlwaysUseLocalOPSchema
        {
            get { return _bUseLocalOPSchema; }
        }

        bool _bUseConstantsInHVACDrawScripts = false;
        public bool UseConstantsInHVACDrawScripts
        {
            get { return _bUseConstantsInHVACDrawScripts; }
        }

        bool _isConnectedToiModelHub = false;
        public bool isConnectedToiModelHub
        {
            get { return _isConnectedToiModelHub; }
            set { _isConnectedToiModelHub = value ; }
        }

        bool _canCheckout = false;
        public bool canCheckout { get { return _canCheckout; } set { _canCheckout = value; } }

        bool _canRefout = false;
        public bool canRefout { get { return _canRefout; } set { _canRefout = value; } }

        /// <summary> Gets or sets a value indicating the defer commits. </summary>
        public bool DeferCommits
        {
            get { return _deferCommits; }
            set
            {
                // The old flag picks the branch. On to off disposes and clears both objects. Off
                // to on discards any leftover set and creates new ones. On to on and off to off
                // change nothing, so an active deferred change set survives a repeated true.
                if (_deferCommits)
                {
                    if (false == value)
                    {
                        if (null != _deferedChangeSet)
                        {
                            _deferedChangeSet.Dispose();
                        }
                        _deferedChangeSet = null;
                        if (null != _validityCache)
                        {
                            (_validityCache as IDisposable)?.Dispose();
                        }
                        _validityCache = null;
                    }
                }
                else if (true == value)
                {
                    if (null != _deferedChangeSet)
                    {
                        _deferedChangeSet.Dispose();
                    }
                    _deferedChangeSet = null;
                    if (null != _validityCache)
                    {
                        (_validityCache as IDisposable)?.Dispose();
                    }
                    _validityCache = null;

                    // A fresh deferred change set and an empty validity list are created only on
                    // the off-to-on transition. Any earlier set was disposed just above, so
                    // nothing from a previous deferral carries over.
                    _deferedChangeSet = new ChangeSet(true);
                    _validityCache = new List<string>();
                }
                // The flag is assigned last so that the branches above are chosen from the
                // previous value. For example, setting true while already true enters the first
                // branch, skips its inner block and keeps the current change set.
                _deferCommits = value;
            }
        }


        /// <summary> Gets the standard preference pipeline. </summary>
        public IECInstance StandardPreferencePipeline { get { return m_StandPrefLine; } set { m_StandPrefLine = value; } }
        /// <summary> Gets the standard preference segment. </summary>
        public IECInstance StandardPreferenceSegment { get { return m_StandPrefSeg; } set { m_StandPrefSeg = value; } }

        #region BMECObject Counting

        /// <summary>
        /// _iCountBMECObject is a plain counter moved only by IncBMECObjectCount and
        /// DecBMECObjectCount. It is kept apart from _collBMECObject, so the counter and the
        /// collection size can differ.
        /// </summary>
        int _iCountBMECObject = 0;
        List<BMECObject> _collBMECObject = new List<BMECObject>();

        bool _bCollectBMECObjects = false;
        bool _bNeverCollectObjects = false;

        public bool CollectBMECObjects
        {
            get { return _bCollectBMECObjects; }
            set 
            { 
                // While _bNeverCollectObjects is set, writes to this property are ignored
                // entirely, including attempts to turn collecting off.
                if (!_bNeverCollectObjects)
                {
                    _bCollectBMECObjects = value;

                    // Turning collecting off disposes and empties any objects gathered so far.
                    // Turning it on, or turning it off with an empty collection, leaves the list
                    // untouched.
                    if ((_collBMECObject.Count > 0) && !_bCollectBMECObjects)
                    {
                        FreeBMECObjectCollection();
                    }
                }
            }
        }

        public void IncBMECObjectCount()
        {
            _iCountBMECObject++;
        }

        public void DecBMECObjectCount()
        {
            _iCountBMECObject--;
        }

        public int GetBMECObjectCount()
        {
            return _iCountBMECObject;
        }

        public void AddBMECObjectToCollection(BMECObject obj)
        {
            // No check for duplicates is made, so an object added twice is listed twice and will
            // be visited twice by FreeBMECObjectCollection.
            _collBMECObject.Add(obj);
        }

        public void FreeBMECObjectCollection()
        {
            foreach (BMECObject obj in _collBMECObject)
            {
                // Each collected object is disposed before the list is cleared, so adding an
                // object to the collection hands its disposal to this method.
                obj.Dispose(true, true);
            }
            _collBMECObject.Clear();
        }

        public bool IsDisposed(BMECObject obj)
        {
            // Used as the predicate for RemoveAll in CleanBMECObjectCollection; it reports the
            // object's own Disposed flag.
            return obj.Disposed;
        }

        public void CleanBMECObjectCollection()
        {
            // Only removes entries already marked disposed and disposes nothing itself. Live
            // objects stay in the collection until FreeBMECObjectCollection runs.
            _collBMECObject.RemoveAll(IsDisposed);
        }
        #endregion

        #endregion

        #region Public methods

        #region Event handling

        public event InstancePersistedEventDelegate PreGraphicsInstancePersistedEvent
        {
            // Each accessor stores the combined delegate in the matching _eventManager field,
            // where the raising code reads it. Delegate.Combine treats a null field as empty, and
            // Delegate.Remove returns null once the last handler is removed.
            add { _eventManager.PreGraphicsInstancePersistedEvent =
                (InstancePersistedEventDelegate)Delegate.Combine(_eventManager.PreGraphicsInstancePersistedEvent, value); }
            remove { _eventManager.PreGraphicsInstancePersistedEvent =
                (InstancePersistedEventDelegate)Delegate.Remove(_eventManager.PreGraphicsInstancePersistedEvent, value); }
        }

        public event InstancePersistedEventDelegate PostGraphicsInstancePersistedEvent
        {
            add { _eventManager.PostGraphicsInstancePersistedEvent = 
                (InstancePersistedEventDelegate)Delegate.Combine(_eventManager.PostGraphicsInstancePersistedEvent, value); }
            remove { _eventManager.PostGraphicsInstancePersistedEvent = 
                (InstancePersistedEventDelegate)Delegate.Remove(_eventManager.PostGraphicsInstancePersistedEvent, value); }
        }

        public event InstancePersistedEventDelegate PreNonGraphicsInstancePersistedEvent
        {
            add { _eventManager.PreNonGraphicsInstancePersistedEvent = 
                (InstancePersistedEventDelegate)Delegate.Combine(_eventManager.PreNonGraphicsInstancePersistedEvent, value); }
            remove { _eventManager.PreNonGraphicsInstancePersistedEvent = 
                (InstancePersistedEventDelegate)Delegate.Remove(_eventManager.PreNonGraphicsInstancePersistedEvent, value); }
        }

        public event InstancePersistedEventDelegate PostNonGraphicsInstancePersistedEvent
        {
            add { _eventManager.PostNonGraphicsInstancePersistedEvent = 
                (InstancePersistedEventDelegate)Delegate.Combine(_eventManager.PostNonGraphicsInstancePersistedEvent, value); }
            remove { _eventManager.PostNonGraphicsInstancePersistedEvent = 
                (InstancePersistedEventDelegate)Delegate.Remove(_eventManager.PostNonGraphicsInstancePersistedEvent, value); }
        }
        
        public event SelectSetChangedEventDelegate SelectSetChangedEvent
        {
            add { _eventManager.SelectSetChangedEvent = 
                (SelectSetChangedEventDelegate)Delegate.Combine(_eventManager.SelectSetChangedEvent, value); }
            remove { _eventManager.SelectSetChangedEvent = 
                (SelectSetChangedEventDelegate)Delegate.Remove(_eventManager.SelectSetChangedEvent, value); }
        }

        public event UpgradeElementEventDelegate UpgradeElementEvent
        {
            add { _eventManager.UpgradeElementEvent = 
                (UpgradeElementEventDelegate)Delegate.Combine(_eventManager.UpgradeElementEvent, value); }
            remove { _eventManager.UpgradeElementEvent = 
                (UpgradeElementEventDelegate)Delegate.Remove(_eventManager.UpgradeElementEvent, value); }
        }

        public event DisciplineChangeEventDelegate DisciplineChangeEvent
        {
            add { _eventManager.DisciplineChangeEvent = 
                (DisciplineChangeEventDelegate)Delegate.Combine(_eventManager.DisciplineChangeEvent, value); }
            remove { _eventManager.DisciplineChangeEvent = 
                (DisciplineChangeEventDelegate)Delegate.Remove(_eventManager.DisciplineChangeEvent, value); }
        }

        public event SnappingElementEventDelegate SnappingElementEvent
        {
            add
            {
                _eventManager.SnappingElementEvent = 
                    (SnappingElementEventDelegate)Delegate.Combine(_eventManager.SnappingElementEvent, value);
            }
            remove
            {
                _eventManager.SnappingElementEvent = 
                    (SnappingElementEventDelegate)Delegate.Remove(_eventManager.SnappingElementEvent, value);
            }
        }

        public event LocatedObjectEventDelegate LocatedObjectEvent
        {
            add { _eventManager.LocatedObjectEvent = 
                (LocatedObjectEventDelegate)Delegate.Combine(_eventManager.LocatedObjectEvent, value); }
            remove { _eventManager.LocatedObjectEvent = 
                (LocatedObjectEventDelegate)Delegate.Remove(_eventManager.LocatedObjectEvent, value); }
        }

        public event ChangesetStartEventDelegate ChangesetStartEvent
        {
            add { _eventManager.ChangesetStartEvent = 
                (ChangesetStartEventDelegate)Delegate.Combine(_eventManager.ChangesetStartEvent, value); }
            remove { _eventManager.ChangesetStartEvent = 
                (ChangesetStartEventDelegate)Delegate.Remove(_eventManager.ChangesetStartEvent, value); }
        }

        public event ChangesetEndEventDelegate ChangesetEndEvent
        {
            add { _eventManager.ChangesetEndEvent = 
                (ChangesetEndEventDelegate)Delegate.Combine(_eventManager.ChangesetEndEvent, value); }
            remove { _eventManager.ChangesetEndEvent = 
                (ChangesetEndEventDelegate)Delegate.Remove(_eventManager.ChangesetEndEvent, value); }
        }

        /// <summary>
        /// Adds an action to perform before a change set is checked in
        /// </summary>
        /// <param name="value">The action</param>
        public event BeginComponentCheckInEventHandler BeginComponentCheckIn
        {
            // Same forwarding pattern as the events above; handlers live in
            // _eventManager.BeginComponentCheckInEvent.
            add
            {
                _eventManager.BeginComponentCheckInEvent =
                    (BeginComponentCheckInEventHandler)Delegate.Combine(_eventManager.BeginComponentCheckInEvent, value);
            }
            remove
            {
                _eventManager.BeginComponentCheckInEvent =
                    (BeginComponentCheckInEventHandler)Delegate.Remove(_eventManager.BeginComponentCheckInEvent, value);
            }
        }

        /// <summary>
        /// Adds an action to perform after a change set is checked in
        /// </summary>
        /// <param name="value">The action</param>
        public event EndComponentCheckInEventHandler EndComponentCheckIn
        {
            add
            {
                _eventManager.EndComponentCheckInEvent =
                    (EndComponentCheckInEventHandler)Delegate.Combine(_eventManager.EndComponentCheckInEvent, value);
            }
            remove
            {
                _eventManager.EndComponentCheckInEvent =
                    (EndComponentCheckInEventHandler)Delegate.Remove(_eventManager.EndComponentCheckInEvent, value);
            }
        }

        ///<summary>
        /// Adds an action to perform when the prefrences are launched
        /// </summary>
        /// <param name="value">The action</param>
        public event StandPrefLaunchedEventDelegate StandPrefLaunchedEvent
        {
            add
            {
                // Handlers are stored in StandardPreferencesLaunchedEvent on the event manager,
                // and StandPrefLaunched below reads them from there.
                _eventManager.StandardPreferencesLaunchedEvent =
                    (StandPrefLaunchedEventDelegate)Delegate.Combine(_eventManager.StandardPreferencesLaunchedEvent, value);
            }
            remove
            {
                _eventManager.StandardPreferencesLaunchedEvent =
                    (StandPrefLaunchedEventDelegate)Delegate.Remove(_eventManager.StandardPreferencesLaunchedEvent, value);
            }
        }

        public void StandPrefLaunched(Object @object)
        {
            // The delegate field is null when no handler is subscribed, so it is checked before
            // the call. Subscribed handlers receive the given object as sender and EventArgs.Empty
            // as arguments.
            if (null != _eventManager.StandardPreferencesLaunchedEvent)
            {
                _eventManager.StandardPreferencesLaunchedEvent(@object, EventArgs.Empty);
            }
        }
        #endregion
        
        #region Search in View methods

        // Find object knowing view point (2D or 3D) but not hit point
        public unsafe BMECObject LocateObjectAtPoint(DPoint3d* pHitPoint, DPoint3d* pPoint, int view, string className)
        {
            BMECObject foundObject = null;
            // Collects every object near the given points in the view. The className filter is
            // applied afterwards, in the list's order.
            List<BMECObject> locatedObjectsList = LocateObjects(pHitPoint, pPoint, view);

            // With no class name, the first located object is returned, or null when nothing was
            // found.
            if (null == className)
            {
                List<BMECObject>.Enumerator firstObject = locatedObjectsList.GetEnumerator();
                if(firstObject.MoveNext())
                    return firstObject.Current;
                else
                    return null;
            }

            foreach (BMECObject o in locatedObjectsList)
            {
                // The first object whose instance InstanceDefinedAsClass accepts for className
                // wins. If none matches, foundObject stays null.
                if (InstanceDefinedAsClass(o.Instance, className, true))
                {
                    foundObject = o;
                    break;
                }
            }

            return foundObject;
        }


        /// <summary>
        /// Locates an object at the input DPoint3d other than the known object
        /// </summary>
        /// <param name="knownObject">object to skip</param>
        /// <param name="pPoint">DPoint3dPtr</param>
        /// <param name="view">int</param>
        /// <returns>BMECObject</returns>
        public unsafe BMECObject LocateObjectAtPoint(BMECObject knownObject, DPoint3d* pPoint, int view)
        {
            // No hit point is passed, so only the view point drives the search.
            foreach (BMECObject obj in LocateObjects(null, pPoint, view))
            {
                // Objects are compared by InstanceId rather than by reference, so a different
                // BMECObject wrapping the same instance is also skipped. With a null knownObject,
                // the first located object is returned.
                if ((null != knownObject) && (obj.Instance.InstanceId == knownObject.Instance.InstanceId))
                {
                    continue;
                }
                return obj;
            }
            return null;
        }

        // Find object knowing an hit point
        public unsafe BMECObject LocateObjectAtPoint(DPoint3d* pHitPoint, DPoint3d* pPoint, int view)
        {
            //Find all the objects near the hit point
            List<BMECObject> objects = LocateObjects(pHitPoint, pPoint, view);
            // Returns the first object in the located list, or null when the list is empty.
            var enum1 = objects.GetEnumerator();
            if (enum1.MoveNext())
                return enum1.Current;
            else
                return null;
        }

        // Find objects knowing a region is view
        public unsafe BMECObject ScanObjectAtPoint(DPoint3d* pPoint)
        {
            // Scans the active model with no starting element and no excluded element types.
            Bentley.DgnPlatform.DgnModelRef* activeModel = NativeMethods.mdlModelRef_getActive();
            List<BMECObject> objects = ScanObjectsAtPoint(null, activeModel, pPoint, null);

            var enum1 = objects.GetEnumerator();
            if (enum1.MoveNext())
                return enum1.Current;
            else
                return null;

        }

        public unsafe BMECObject ScanObjectAtPoint(BMECObject knownObject, DPoint3d* pPoint)
        {
            Bentley.DgnPlatform.DgnModelRef* activeModel = NativeMethods.mdlModelRef_getActive();
            // This overload passes a null starting element and filters knownObject afterwards by
            // InstanceId. The list overload below instead passes knownObject's element into the
            // scan.
            List<BMECObject> objects = ScanObjectsAtPoint(null, activeModel, pPoint, null);
            foreach (BMECObject o in objects)
            {
                // Do not scan the object we start from !!!
                if ((null != knownObject) && (o.Instance.InstanceId == knownObject.Instance.InstanceId))
                {
                    continue;
                }
                return o;
            }
            return null;
        }

        public unsafe List<BMECObject> ScanObjectsAtPoint(BMECObject knownObject, DPoint3d* pPoint)
        {
            List<BMECObject> objects;
            Bentley.DgnPlatform.ElementRefBase* knownObjectAP = null;
            if (null != knownObject)
            {
                // The known object's element is handed to the scan as its starting element
                // reference.
                knownObjectAP = knownObject.Element;
            }
            objects = ScanObjectsAtPoint(knownObjectAP, NativeMethods.mdlModelRef_getActive(), pPoint, null);

            // A null result from the scan is returned unchanged rather than turned into an empty
            // list.
            if (null != objects)
            {
                for (int indexObject = 0; indexObject < objects.Count; ++indexObject)
                {
                    BMECObject o = objects[indexObject];
                    // Do not scan the object we start from !!!
                    if ((null != knownObject) && (o.Instance.InstanceId == knownObject.Instance.InstanceId))
                    {
                        // Only the first entry matching knownObject's InstanceId is removed. The
                        // break also keeps the loop from reading past the index shift that
                        // RemoveAt causes, so any later duplicate stays in the list.
                        objects.RemoveAt(indexObject);
                        break;
                    }
                }
            }
            return objects;
        }

        #region old ScanObjectsAtPoint

        public unsafe List<BMECObject> ScanObjectsAtPoint(Bentley.DgnPlatform.DgnModelRef* modelRef, DPoint3d* pPoint, List<BMdElementType> excludedTypes)
        {
            // Keeps the older signature working by forwarding with a null starting element.
            return ScanObjectsAtPoint(null, modelRef, pPoint, excludedTypes);
        }

        #endregion

        #endregion Search in View methods

        public void StartPlacement(string placementToolNameKey, string className)
        {
            BMECApi api = BMECApi.Instance;
            IECInstance instance;
            // The tool is looked up before the instance is created. When CreateECInstance returns
            // null for className, the tool is left untouched and placement does not start.
            IPlacementTool aTool = GetTool(placementToolNameKey);
            instance = InstanceManager.CreateECInstance(className);
            if (null != instance)
            {
                // The new instance is wrapped in a BMECObject and assigned to the tool before
                // CreateTool, so the tool starts with that object already set.
                BMECObject o = new BMECObject(instance);
                aTool.ECObject = o;
                aTool.CreateTool();
            }
        }

        public void StartPlacement(string placementToolNameKey)
        {
            IPlacementTool aTool = GetTool(placementToolNameKey);
            // The tool's ECObject is cleared first so that a previously assigned object does not
            // carry into this placement.
            aTool.ECObject = null;
            aTool.CreateTool();
        }

        public void StartPlacement(BMECObject @object)
        {
            IPlacementTool aTool;
            // The tool key comes from the object's own PlacementTool value. A null object, or a
            // key for which GetTool returns null, leaves placement not started.
            if (null != @object)
            {
                aTool = GetTool(@object.PlacementTool);
            }
            else
            {
                aTool = null;
            }

            if (null != aTool)
            {
                aTool.ECObject = @object;
                aTool.CreateTool();
            }
        }

        public void UpdateAreaInterference()
        {
        }

        public void PurgeMemory(bool @managed, bool @unmanaged)
        {
            if (@managed)
            {
                // WaitForPendingFinalizers lets finalizers queued by the collection finish before
                // the method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        
        public void WriteEquipmentScriptNozzles(IECInstance equipment)
        {
            List<IECInstance> nozzles = new List<IECInstance>(); // In templated equipments this list is always empty
            // The change set gathers the EQUIPMENT_HAS_NOZZLE relationships built in the loop and
            // is committed in one call after the loop.
            ChangeSet changeSet = new ChangeSet();

            foreach (IECInstance oldNozzle in nozzles)
            {
                IECInstance nozzle = NativeMethods.ConvertNozzleInstance(oldNozzle);

                if (null != nozzle)
                {
                    List<DatumStructure> datums = FindDatums(equipment);
                    ComputeLocationVectors(nozzle, datums);
                    BMECObject newNozzle = new BMECObject(nozzle);
                    IECRelationshipInstance rel = (IECRelationshipInstance)InstanceManager.CreateECInstance("EQUIPMENT_HAS_NOZZLE");
                    rel.Source = equipment;
                    rel.Target = nozzle;
                    changeSet.Add(rel, ChangeSetElementState.New);
                    
                    if (newNozzle.Create() == 0) //no error creating
                    {
                        newNozzle.DiscoverConnections();
                    }
                }
            }

            // The change set is committed only when it has entries, so nothing is sent to
            // persistence when no relationships were built.
            if (changeSet.Count > 0)
            {
                Persistence.CommitChangeSet(changeSet);
            }
            // The change set is disposed whether or not it was committed.
            changeSet.Dispose();
        }

        #region GetValidConnectionInfoAtPoint

        public unsafe ConnectionInfo GetValidConnectionInfoAtPoint(DPoint3d* pPoint)
        {
            // Forwards with null as the second argument.
            return GetValidConnectionInfoAtPoint(pPoint, null);
        }
        #endregion

        #region Utility
        public unsafe bool CreateSmartSolid(Bentley.DgnPlatform.EditElementHandle* srcEH, Bentley.DgnPlatform.EditElementHandle* outEH)
        {
            bool returnFlag = false;
            // The native call reports success with 0, which is turned into true here. Any other
            // code gives false.
            if (0 == NativeMethods.GenerateSmartSolid(srcEH, outEH))
            {
                returnFlag = true;
            }
            return returnFlag;
        }

        #endregion Utility


        #endregion Public methods

        private bool InstanceDefinedAsClassCallback(IECClass baseClass, object arg)
        {
            // The callback argument must be an InstanceDefinedAsClassCallbackArgument; it carries
            // the class name in and the result flag out.
            InstanceDefinedAsClassCallbackArgument callbackArgument = arg as InstanceDefinedAsClassCallbackArgument;
            // A match needs both the same class name and the same schema name as the instance
            // manager's schema. A same-named class from another schema is not counted.
            if (baseClass.Name.Equals(callbackArgument.ClassName))
            {
                IECSchema schema = BMECInstanceManager.Instance.Schema;
                if (baseClass.Schema.Name == schema.Name)
                {
                    // The flag is set before true is returned, so the caller can read the result
                    // from the argument object.
                    callbackArgument.InstanceDefinedAsClass = true;
                    return true;
                }
            }
            return false;
        }

        private bool listHasType(List<BMECObject> objList, BMdElementType elType)
        {
            // Linear scan that stops at the first object whose ElementType equals elType. An empty
            // list gives false.
            foreach (BMECObject obj in objList)
            {
                if (elType == obj.ElementType)
                {
                    return true;
                }
            }
            return false;
        }

        private void ReleaseManagedResources()
        {
            // ReleaseUnmanagedResources is called first, before the managed references below are
            // disposed and cleared.
            ReleaseUnmanagedResources();
            _currentPlacementTool = null;
            if (null != _objects)
            {
                _objects.Dispose();
            }
            // Each reference is set to null after disposal, so a second call skips those Dispose
            // calls.
            _objects = null;
            if (null != _placementTools)
            {
                (_placementTools as IDisposable)?.Dispose();
            }
            _placementTools = null;
            _connection = null;
            if (null != _fittingManager)
            {
                _fittingManager.Dispose();
            }
            _fittingManager = null;
        }

        internal unsafe Bentley.DgnPlatform.ElementRefBase* ScanAtPoint( Bentley.DgnPlatform.ElementRefBase* elementRef, Bentley.DgnPlatform.DgnModelRef* modelRef, DPoint3d* pPoint, std.ElementTypeVector* elementTypesToSkip )
        {
            // Thin wrapper that passes all four pointers unchanged to
            // NativeMethods.ScanElementAtPoint and returns its element reference.
            return NativeMethods.ScanElementAtPoint( elementRef, modelRef, pPoint, elementTypesToSkip );
        }
        
    }
}
