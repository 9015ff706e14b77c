/*
 * Registers schema locaters with the EC framework and models a piping joint between two component
 * ports, collecting its fasteners and picking bolts for it. OPM3DSchemaLocater serves one schema
 * held in a static property and registers itself whenever that property is set to non-null.
 * BMECSchemaLocater searches a directory list built once from configuration variables.
 * JointConnection finds the related JOINT instance when it is built. AddJointItem gathers seals
 * and fasteners related to the joint port into _fastenerList and updates _displacement from seal
 * lengths. QueryBolts resolves at most one bolt per fastener list, passing the first collected
 * seal to any user joint script, so AddJointItem calls made earlier change what QueryBolts sees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Plant.Utilities;
using Bentley.Building.Mechanical.Components;
using Bentley.Plant.CommonTools;

namespace Bentley.OpenPlant.Modeler.Api
{
    #region OPM3DSchemaLocater
    /// <summary>
    /// Answers schema lookups from a single schema held in memory rather than from files.
    /// </summary>
    public class OPM3DSchemaLocater : SchemaFileLocater
    {
        /// <summary>
        /// The setter is the only way the locater is registered, so a schema must be assigned
        /// before the framework can find it through this class.
        /// </summary>
        public static IECSchema Schema
        {
            get { return _schema; }
            set 
            { 
                _schema = value;
                if (null != _schema)
                {
                    // Each non-null assignment adds another locater instance. All of them read the
                    // same static _schema, so they return whichever schema was assigned last.
                    ECObjects.ECObjects.AddSchemaLocater(new OPM3DSchemaLocater());
                }
            }
        }

        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand)]
        public override int GetPriority(System.Object context)
        {
            // This is numerically one above the 1001 returned by BMECSchemaLocater.
            return 1002;
        }

        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand)]
        public override IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
            // The name must match exactly, using ordinal, case-sensitive string equality.
            if (null != _schema && _schema.Name == schemaName)
            {
                bool sameVersion = false;
                switch (matchType)
                {
                    // Exact: a held version 1.3 satisfies only a request for 1.3.
                    case SchemaMatchType.Exact:
                        sameVersion = _schema.VersionMajor == versionMajor && _schema.VersionMinor == versionMinor;
                        break;
                    // Read-compatible: a held 1.3 satisfies a request for 1.2 or 1.3, but not 1.4
                    // or 2.0.
                    case SchemaMatchType.LatestReadCompatible:
                        sameVersion = _schema.VersionMajor == versionMajor && _schema.VersionMinor >= versionMinor;
                        break;
                    // Write-compatible checks only the major number: a held 2.0 satisfies a
                    // request for 1.5.
                    case SchemaMatchType.LatestWriteCompatible:
                        sameVersion = _schema.VersionMajor >= versionMajor;
                        break;
                }
                // Any other match type leaves sameVersion false, so the lookup falls through to
                // null.
                if (sameVersion)
                    return _schema;
            }
            // Returning null lets other registered locaters answer the request.
            return null;
        }
        private static IECSchema _schema = null;

    }
    #endregion
    
    #region BMECSchemaLocater
    /// <summary>
    /// A file-based locater whose search path comes from a named configuration variable plus the
    /// schemas folder under MSDIR.
    /// </summary>
    public class BMECSchemaLocater : SchemaFileLocater
    {
        /// <summary>
        /// schemaVar names the configuration variable that is resolved lazily in GetDirectoryList.
        /// The path starts out empty so that the first call builds it.
        /// </summary>
        public BMECSchemaLocater(string schemaVar, bool buildSupplementedSchemas)
            : base(buildSupplementedSchemas)
        {
            m_opmSchemaPath = string.Empty;
            m_schemaVariable = schemaVar;
        }

        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand)]
        public override int GetPriority(System.Object context)
        {
            return 1001;
        }

        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand)]
        public override IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
            // Lookup is left entirely to SchemaFileLocater. This class only supplies the priority
            // and the directory list.
            return base.LocateSchema(schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
        }

        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand)]
        protected override string GetDirectoryList(object context)
        {
            // The list is built on the first call and cached in m_opmSchemaPath. Later changes to
            // the configuration variables are not picked up.
            if (string.IsNullOrEmpty(m_opmSchemaPath))
            {
                BMECInstanceManager manager = BMECInstanceManager.Instance;
                string osSchemaPath = BMECInstanceManager.FindConfigVariableName(m_schemaVariable);
                m_opmSchemaPath = osSchemaPath;
                // Appending ";" makes the first directory a separate entry. Only this second
                // assignment survives, because it overwrites the line before it.
                m_opmSchemaPath = osSchemaPath + ";";

                manager = BMECInstanceManager.Instance;
                string temp = m_opmSchemaPath + BMECInstanceManager.FindConfigVariableName("MSDIR");
                m_opmSchemaPath = temp;
                // No separator is inserted before "schemas", so MSDIR's value must end with one.
                // For example, variable value X and MSDIR value Y give "X;Yschemas".
                m_opmSchemaPath = temp + @"schemas";
            }
            return m_opmSchemaPath;
        }
        private string m_opmSchemaPath;
        private string m_schemaVariable;
    }
    #endregion

    #region JointConnection
    /// <summary>
    /// Holds the two components and ports that meet at a joint, plus the seals and fasteners found
    /// for it.
    /// </summary>
    public class JointConnection
    {
        public BMECObject _compA, _compB;
        public Port _portA, _portB;
        /// <summary>
        /// Holds IECInstance seals and fasteners added by AddJointItem. QueryBolts reads the first
        /// seal from it.
        /// </summary>
        public ArrayList _fastenerList;
        /// <summary>
        /// Stays in UORs; AddJointItem passes it by ref to UnitUtility.GetDoubleValueInUors with
        /// each seal's LENGTH.
        /// </summary>
        public double _displacement;
        /// <summary>
        /// Set when the joint port already has more than one related instance. AddJointItem then
        /// stops adding the new instance.
        /// </summary>
        public bool _markedForUpdate;
        public bool _assemblyConnection;
        public IECInstance _assemblyBolt;
        /// <summary>
        /// Remains null when neither port is related to a JOINT instance.
        /// </summary>
        public IECInstance _jointInstance;

        #region public constructor
        public JointConnection(BMECObject compA, BMECObject compB, Port portA, Port portB)
        {
            _compA = compA;
            _compB = compB;
            _portA = portA;
            _portB = portB;
            _fastenerList = new ArrayList();
            _displacement = 0;
            _markedForUpdate = false; 

            #region find the Joint Instance

            BMECApi api = BMECApi.Instance;

            const string searchClass = "JOINT";
            // Port A is searched first. The first related instance whose class name is exactly
            // "JOINT" wins.
            ECInstanceList ecInstanceList1 = api.GetAllRelatedInstance(_portA.Instance); // does this port instance have relationship with joint instance
            IECInstance jointInstance = ecInstanceList1.FirstOrDefault(x => x.ClassDefinition.Name.Equals(searchClass));

            if (null == jointInstance)
            {
                // Port B is consulted only when port A has no related JOINT.
                ECInstanceList ecInstanceList2 = api.GetAllRelatedInstance(_portB.Instance);  // else does this port instance have relationship with joint instance
                jointInstance = ecInstanceList2.FirstOrDefault(x => x.ClassDefinition.Name.Equals(searchClass));
            }

            _jointInstance = jointInstance;
            #endregion
        }
        #endregion
  
        #region public constructor
        /// <summary>
        /// This leaves components, ports and _jointInstance null. QueryBolts and AddJointItem
        /// dereference them, so they must be assigned before either method is called.
        /// </summary>
        public JointConnection()
        {
            _fastenerList = new ArrayList();
            _displacement = 0;
            _markedForUpdate = false;
        }
        #endregion

        #region public methods
        #region QueryBolts
        /// <summary>
        /// Returns one bolt instance per fastener list of the joint type that yields a result. A
        /// list can yield nothing when it does not start with a bolt, when its length is zero, or
        /// when its query finds nothing.
        /// </summary>
        public List<IECInstance> QueryBolts(string specName, double boltLength, bool bShowDialog)
        {
            ISpecProcessor specProcessor = null;
            Hashtable propertyValues = null;
            string queryTag = null;
            IECInstance boltInstance = null;
            IECInstance boltInstanceFinal = null;
            IJointScript jointScript = null;

            List<IECInstance> results = new List<IECInstance>();

            BMECApi api = BMECApi.Instance;
            specProcessor = api.SpecProcessor;

            #region get all Fastener Lists for the Joint
            // The TYPE property of the joint selects the fastener lists, so _jointInstance must
            // not be null here.
            string jointType = BMECApi.GetStringProperty(_jointInstance, "TYPE");
            ArrayList fastenerLists = JointValidation.GetFastenerListForJoint(jointType);

            #region read end preparation
            string endPrepA = string.Empty;
            string endPrepB = string.Empty;

            // Both ports must expose an END_PREPARATION property; the pair selects the user script
            // and decides whether the joint is spec-driven.
            endPrepA = _portA.Instance["END_PREPARATION"].StringValue;
            endPrepB = _portB.Instance["END_PREPARATION"].StringValue;
            #endregion

            // The text names both component/port pairs and is passed to RunSpecQuery for its
            // logging.
            string logformat = string.Format("Joint Item insertion at ({0}  ,  {1})  :  ({2}  ,  {3}) ", _compB.ClassName, this._portB.Name, this._compA.ClassName, this._portA.Name);
            
            #region call user JS routine, if user defined, from Project specification
            bool isProjectSpecDriven = false;
            jointScript = api.GetJointScriptInstance(endPrepA, endPrepB);
            if (null != jointScript)
            {
                isProjectSpecDriven = true;
                jointScript.ComponentA = this._compA;
                jointScript.PortA = this._portA;
                jointScript.ComponentB = this._compB;
                jointScript.PortB = this._portB;

                // we need to pass the seal to user JS routine for User algorithm
                foreach (IECInstance fastener in this._fastenerList)
                {
                    // Only the first seal in _fastenerList is handed to the script.
                    if (api.InstanceDefinedAsClass(fastener, "SEAL", true))
                    {
                        jointScript.Seal = fastener;
                        break;
                    }
                }
            }

            #endregion
            #endregion

            #region check for every fasteners up Joint "InteltList" property

            // mulitple Fastener list is supported
            foreach (string fastenerList in fastenerLists)
            {
                // This is reset for each list so that a bolt from the previous list is not added
                // again.
                boltInstanceFinal = null;

                #region collect metadata for those fasteners
                List<IECClass> metaData = new List<IECClass>();
                string[] delimiter = new string[] { ";" };               // use this to break up fastenerList

                // Empty entries are dropped: "A;;B;" yields two class names, A and B.
                string[] fastener = fastenerList.Split(delimiter, StringSplitOptions.RemoveEmptyEntries); 

                List<IECClass> metaDataHolder = new List<IECClass>();
                List<IECInstance> sampleFasteners = new List<IECInstance>();

                for (int i = 0; i < fastener.Length; i++)
                {

                    BMECInstanceManager boltManager = BMECInstanceManager.Instance;
                    // One sample instance is made per class name. Their class definitions become
                    // the query metadata, and the first sample is the fallback result.
                    IECInstance sampleFastenerInstance = boltManager.CreateECInstance(fastener[i]);

                    metaDataHolder.Add(sampleFastenerInstance.ClassDefinition);
                    sampleFasteners.Add(sampleFastenerInstance);
                }

                // A list whose first class is not a BOLT is skipped entirely.
                if (!api.InstanceDefinedAsClass(sampleFasteners[0], "BOLT", true))
                {
                    continue;
                }
                #endregion

                #region check to see if bolt set can be chosen from spec 
                // metaData is rebuilt for each list, so queries never mix classes from different
                // lists.
                metaData.AddRange(metaDataHolder);

                    // Spec-driven joints query the spec. Other joints take the first sample
                    // fastener with its preferences filled in.
                    if (JointValidation.IsJointSpecDriven(endPrepA, endPrepB))
                    {
                        #region get bolt length using user JS routine, if user defined
                        double userBoltLength = boltLength;
                        if (isProjectSpecDriven)
                        {
                            // A user script replaces the caller's boltLength with its own value,
                            // computed from the first class name in the list.
                            userBoltLength = jointScript.CalculateBoltLengthInSpecLengthUnits((fastener[0]));
                        }
                        #endregion

                       
                        // A zero length means no bolt can be chosen for this list.
                        if (userBoltLength == 0)
                        {
                            continue;
                        }

                        // The cache key starts with the raw list text, then each query key and
                        // value is appended to it.
                        queryTag = fastenerList;

                        propertyValues = new Hashtable();

                        // This fills propertyValues by ref with the query criteria for the joint.
                        JointValidation.GenerateFastenerQuery(this._compA.Instance, this._portA.Instance, 
                            this._compB.Instance, this._portB.Instance, jointType, ref propertyValues);  

                        if(false == propertyValues.ContainsKey("NOMINAL_DIAMETER"))
                        {
                            // When the generated criteria lack a diameter, port B's nominal
                            // diameter is used.
                            propertyValues.Add("NOMINAL_DIAMETER", this._portB.Instance["NOMINAL_DIAMETER"].StringValue );
                        }

                        propertyValues.Add("BOLT_LENGTH", userBoltLength);

                        var enumerator = propertyValues.GetEnumerator();
                        while (enumerator.MoveNext())
                            queryTag = queryTag + enumerator.Key.ToString() + enumerator.Value.ToString();

                        if (null != BMECApi._fastenerCache && BMECApi._fastenerCache.ContainsKey(queryTag))
                        {
                            // Cloning means that edits to the returned bolt do not alter the
                            // cached entry.
                            boltInstanceFinal = ((IECInstance)BMECApi._fastenerCache[queryTag]).Clone() as IECInstance;    // get a deep copy rather than a reference
                        }
                        else
                        {
                            // this method shows user the output of query
                            ECInstanceList instanceList = api.RunSpecQuery(metaData, propertyValues, specName, bShowDialog, logformat);
                            // Only the first query result is used. An empty result leaves this
                            // list without a bolt.
                            if (0 < instanceList.Count)
                            {
                                boltInstance =  instanceList[0];
                                // Without a spec processor the query result is discarded and
                                // nothing is cached.
                                if (null != specProcessor)
                                {
                                    // At this stage, preferences must be filled in
                                    specProcessor.FillCurrentPreferences(boltInstance, null);

                                    // read the Spec from COMPONENT object and record in created bolt
                                    boltInstance["SPECIFICATION"].StringValue = specName;
                               
                                    boltInstanceFinal = boltInstance;

                                    if (null != BMECApi._fastenerCache)
                                    {
                                        // A clone is cached, so the instance returned here and the
                                        // cached one stay independent.
                                        BMECApi._fastenerCache.Add(queryTag, boltInstance.Clone());
                                    }
                                }
                            }
                        }
                    }
                else
                {
                    // On this path the sample instance itself is returned, and only when a spec
                    // processor exists.
                    if (null != specProcessor)
                    {
                        // At this stage, preferences must be filled in
                        specProcessor.FillCurrentPreferences(sampleFasteners[0], null);
                        boltInstanceFinal =  sampleFasteners[0];
                    }
                }
                #endregion

                // At most one instance is added per fastener list.
                if (null != boltInstanceFinal)
                {
                    results.Add(boltInstanceFinal);
                }
            }
            #endregion

            return results;
        }
        #endregion

        #region AddJointItem
        /// <summary>
        /// Records the seals and fasteners already related to the joint port, then adds the given
        /// instance unless the port already had several related items.
        /// </summary>
        public void AddJointItem(IECInstance instance)
        {
            BMECApi api = BMECApi.Instance;

            #region Get Joint flanges of the Port
            // get any port of this element, use PipingPort object
            // so that we have both define in ECPlugin
            IECInstance port1 = JointValidation.GetJointPortFromElement(this._portA);
            if (null == port1)
            {
                // Port B is tried when port A gives no joint port. port1 must be non-null for the
                // next call.
                port1 = JointValidation.GetJointPortFromElement(this._portB);
            }
            
            ECInstanceList instances = api.GetAllRelatedInstance(port1);

            // More than one related instance means the joint already has items, so the connection
            // is flagged and the new instance is held back.
            if (1 < instances.Count)
            {
                this._markedForUpdate = true;
            }
            #endregion

            #region attach the new fastener, if available, to the _fastenerList and update displacement
            foreach (IECInstance rel in instances)
            {
                // Only SEAL and FASTENER instances join the list; other related instances are
                // ignored.
                if (api.InstanceDefinedAsClass(rel, "SEAL", true) ||
                    api.InstanceDefinedAsClass(rel, "FASTENER", true))
                {
                    // We don't account for gaskets when calculating displacement
                    if (api.InstanceDefinedAsClass(rel, "SEAL", true) && !api.InstanceDefinedAsClass(rel, "MECHANICAL_JOINT_GASKET", true))
                    {
                        // Mechanical joint gaskets are seals too, but their LENGTH is excluded
                        // from _displacement.
                        UnitUtility.GetDoubleValueInUors(rel, "LENGTH", ref this._displacement);
                    }

                    this._fastenerList.Add(rel);
                }
            }
            #endregion
            #region attach the new instance to the _fastenerList and update displacement

            // When the flag is set, the new instance is neither added nor measured; the related
            // instances gathered above stand in for it.
            if (!this._markedForUpdate)
            {
                // We don't account for gaskets when calculating displacement
                if (api.InstanceDefinedAsClass(instance, "SEAL", true) && !api.InstanceDefinedAsClass(instance, "MECHANICAL_JOINT_GASKET", true))
                {
                    UnitUtility.GetDoubleValueInUors(instance, "LENGTH", ref this._displacement);
                }
                // The instance is added whether or not it is a seal, so fasteners still reach
                // _fastenerList.
                this._fastenerList.Add(instance);
            }
            #endregion
        }
        #endregion
        #endregion                       
    }
    #endregion
}
