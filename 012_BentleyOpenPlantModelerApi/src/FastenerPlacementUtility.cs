/*
 * Works out which joint fasteners (nuts, bolts, washers, gaskets and similar items) belong between
 * two connected piping components, fetches them from a spec, and computes bolt lengths. Init
 * stores the two components and their ports, which are given directly or picked as the ports
 * closest to a point. It also resets the fastener list and joint connections and seeds the
 * reference components from the cache. The QueryFromSpec overloads read the joint on a port, get
 * the fastener classes for its type, and build a query table of facing, rating and nominal
 * diameter. They collect spec matches into the fastener list, which PlaceFasteners and
 * GetGasketInstance read afterwards. Bolt-length helpers sum flange, seal, stub and wafer
 * thicknesses for the stored ports, and SelectPipelineForFastener picks which joined component's
 * pipeline a fastener takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;
using Bentley.GeometryNET;
using Bentley.PlantBIMECPlugin;
using Bentley.Plant.CommonTools;
/*--cmanual ownbegin pj:namespace_usings--*/
using Bentley.Plant.Utilities;
/*--cmanual ownend--*/

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// Provides utility methods to help determine which joint fasteners to create. Fasteners can be a nut,
    /// bolt, washer, gasket, or other objects that are associated with the joint type.
    /// </summary>
    public partial class FastenerPlacementUtility
    {
        /// <summary>
        /// Fastener instances gathered by the QueryFromSpec overloads. Each Init replaces the list,
        /// and PlaceFasteners and GetGasketInstance read it, so a query must run between Init and
        /// placement.
        /// </summary>
        private ECInstanceList _fastenerInstances;
        /// <summary>
        /// Reset to the identity transform by each Init.
        /// </summary>
        private DTransform3d _transform;
        /// <summary>
        /// Set only by the pointer-based Init. GetPortMatingLocation returns it, so after the
        /// port-based Init it still holds whatever value it had before.
        /// </summary>
        private Bentley.GeometryNET.DPoint3d _locationPoint;
        /// <summary>
        /// The two components and ports of the joint being fastened. Most methods read these fields
        /// rather than parameters, so Init must run before them.
        /// </summary>
        private BMECObject _toConnectComp;
        private BMECObject _connectingComp;
        private Port _toConnectPort;
        private Port _connectingPort;
        /// <summary>
        /// Filled from _cachedComponents by Init, but only while empty.
        /// </summary>
        private List<BMECObject> _referenceComponents;
        /// <summary>
        /// Exposed through Cache and emptied by ClearAll.
        /// </summary>
        private List<BMECObject> _cachedComponents;
        private bool _waferedAdjustment;
        /// <summary>
        /// Reset to false by each Init.
        /// </summary>
        private bool _refComponentMatch;
        /// <summary>
        /// True from the constructor. When false, the spec query methods return early and
        /// PlaceFasteners places nothing.
        /// </summary>
        private bool _enable;
        /// <summary>
        /// Set to true by each Init and passed to every RunSpecQuery call.
        /// </summary>
        private bool _showDialog;
        public string _specName;
        /// <summary>
        /// Created by Init when null and cleared in place otherwise, so a list a caller already
        /// holds stays the same object.
        /// </summary>
        public List<JointConnection> _jointConnections;

        /// <summary>
        /// Forwards to the overload that takes components and ports explicitly, using the ones
        /// stored by Init.
        /// </summary>
        private void AddBoltToWaferAssembly(IECInstance instance)
        {
            AddBoltToWaferAssembly(instance, _toConnectComp, _connectingComp, _toConnectPort, _connectingPort);
        }

        /// <summary>
        /// Bolt length of a wafered assembly: both flange thicknesses plus the assembly length.
        /// </summary>
        private double CalculateBoltLengthInSpecLengthUnits(BMECObject compA, BMECObject compB, Port portA, Port portB)
        {
            // Example: an opening flange of 20, an assembly length of 50 and a closing flange of
            // 20 give a bolt length of 90 in spec length units.
            WaferedAssemblyLengths lengths = CalculateWaferAssemblyLengthInSpecLengthUnits(compA, compB, portA, portB);
            return lengths.OpeningFlangeThickness + lengths.AssemblyLength + lengths.ClosingFlangeThickness;
        }

        /// <summary>
        /// Uses the components and ports stored by Init.
        /// </summary>
        private double CalculateBoltLengthInSpecLengthUnits()
        {
            return CalculateBoltLengthInSpecLengthUnits(_toConnectComp, _connectingComp, _toConnectPort, _connectingPort);
        }

        /// <summary>
        /// Bolt length for mating flanged or lap joint ends, including the seal length of the joint.
        /// </summary>
        private double CalculateNonWaferMatingBoltLengthInSpecLengthUnits()
        {
            BMECApi api = BMECApi.Instance;
            // The two end preparations choose which of the summation branches below applies.
            string toConnectEndPrep = _toConnectPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;
            string connectingEndPrep = _connectingPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;
            Port toConnectPort = _toConnectPort;
            Port connectingPort = _connectingPort;
            BMECObject toConnectComp = _toConnectComp;
            BMECObject connectingComp = _connectingComp;

            // The joint is looked up on the to-connect port first, with the connecting port as the
            // fallback.
            IECInstance joint = GetJoint(toConnectPort);
            if (null == joint)
                joint = GetJoint(connectingPort);

            ECInstanceList jointItems = api.GetAllRelatedInstance(joint);
            double sealLength = 0.0;
            double boltLength = 0.0;
            // Each related item defined as SEAL writes into sealLength, so with several seals the
            // last one read wins. With none, the seal adds zero.
            foreach (IECInstance jointItem in jointItems)
            {
                if (api.InstanceDefinedAsClass(jointItem, "SEAL", true))
                    UnitUtility.GetDoubleValueInSpecLengthUnits(jointItem, "LENGTH", ref sealLength);
            }

            // A null PIPE_FLANGE_THICKNESS on either port is initialized first, so the thickness
            // reads below work on a value rather than a null.
            IECPropertyValue propValue = toConnectPort.Instance.FindPropertyValue("PIPE_FLANGE_THICKNESS", true, false, false);
            if (propValue.IsNull)
                BMECInstanceManager.Instance.InitializePropertyValue(propValue);
            propValue = connectingPort.Instance.FindPropertyValue("PIPE_FLANGE_THICKNESS", true, false, false);
            if (propValue.IsNull)
                BMECInstanceManager.Instance.InitializePropertyValue(propValue);

            // When neither end is a lap joint, a length is produced only if both ends are flanged.
            // Example: flanges of 25 and 25 with a seal of 3 give 53, while any other pair of ends
            // leaves 0.
            if (!toConnectEndPrep.Equals("LAP_JOINT_END") && !connectingEndPrep.Equals("LAP_JOINT_END"))
            {
                if (api.IsEndFlanged(toConnectEndPrep) && api.IsEndFlanged(connectingEndPrep))
                {
                    double toConnectFlangeThickness = toConnectPort.GetDoubleValueInSpecLengthUnits("PIPE_FLANGE_THICKNESS");
                    double connectingFlangeThickness = connectingPort.GetDoubleValueInSpecLengthUnits("PIPE_FLANGE_THICKNESS");
                    boltLength = toConnectFlangeThickness + sealLength + connectingFlangeThickness;
                }
            }
            else
            {
                const string relationshipClass = "PIPING_COMPONENT_HAS_PIPING_COMPONENT";
                const string lapJointFlangeClass = "LAP_JOINT_FLANGE";
                const string flangedEndThicknessProperty = "DESIGN_THICKNESS_OF_FLANGED_END";

                // Both ends are lap joints. Each side adds its stub thickness plus
                // DESIGN_THICKNESS_OF_FLANGED_END of the first LAP_JOINT_FLANGE related forward
                // through PIPING_COMPONENT_HAS_PIPING_COMPONENT. A side without such a flange adds
                // only its stub.
                if (toConnectEndPrep.Equals("LAP_JOINT_END") && connectingEndPrep.Equals("LAP_JOINT_END"))
                {
                    // A null STUB_THICKNESS on either component is initialized before the reads
                    // below.
                    propValue = toConnectComp.Instance.FindPropertyValue("STUB_THICKNESS", true, false, false);
                    if (propValue.IsNull)
                        BMECInstanceManager.Instance.InitializePropertyValue(propValue);
                    propValue = connectingComp.Instance.FindPropertyValue("STUB_THICKNESS", true, false, false);
                    if (propValue.IsNull)
                        BMECInstanceManager.Instance.InitializePropertyValue(propValue);

                    IECInstance toConnectLapFlange = null;
                    IECInstance connectingLapFlange = null;
                    double toConnectStubThickness = toConnectComp.GetDoubleValueInSpecLengthUnits("STUB_THICKNESS");
                    double connectingStubThickness = connectingComp.GetDoubleValueInSpecLengthUnits("STUB_THICKNESS");

                    List<IECInstance> relatedFlanges = api.FindRelatedInstances(
                        new RelatedInstanceArgs(toConnectComp.Instance, lapJointFlangeClass, relationshipClass, RelatedInstanceDirection.Forward));
                    if (relatedFlanges.Count > 0)
                        toConnectLapFlange = relatedFlanges[0];

                    relatedFlanges = api.FindRelatedInstances(
                        new RelatedInstanceArgs(connectingComp.Instance, lapJointFlangeClass, relationshipClass, RelatedInstanceDirection.Forward));
                    if (relatedFlanges.Count > 0)
                        connectingLapFlange = relatedFlanges[0];

                    double toConnectFlangedEndThickness = 0.0;
                    double connectingFlangedEndThickness = 0.0;
                    if (null != toConnectLapFlange)
                    {
                        propValue = toConnectLapFlange.FindPropertyValue(flangedEndThicknessProperty, true, false, false);
                        if (propValue.IsNull)
                            BMECInstanceManager.Instance.InitializePropertyValue(propValue);
                        UnitUtility.GetDoubleValueInSpecLengthUnits(toConnectLapFlange, flangedEndThicknessProperty, ref toConnectFlangedEndThickness);
                    }
                    if (null != connectingLapFlange)
                    {
                        propValue = connectingLapFlange.FindPropertyValue(flangedEndThicknessProperty, true, false, false);
                        if (propValue.IsNull)
                            BMECInstanceManager.Instance.InitializePropertyValue(propValue);
                        UnitUtility.GetDoubleValueInSpecLengthUnits(connectingLapFlange, flangedEndThicknessProperty, ref connectingFlangedEndThickness);
                    }
                    // Example: stubs of 5 and 5, flanged ends of 30 and 30 and a seal of 3 give
                    // 73.
                    boltLength = toConnectFlangedEndThickness + toConnectStubThickness + sealLength
                        + connectingFlangedEndThickness + connectingStubThickness;
                }
                else if (api.IsEndFlanged(toConnectEndPrep) && connectingEndPrep.Equals("LAP_JOINT_END"))
                {
                    // Flanged to-connect end against a lap joint connecting end. The port flange,
                    // the seal, the connecting stub and its lap flange's flanged end are summed,
                    // for example 25 + 3 + 5 + 30 = 63.
                    double flangeThickness = toConnectPort.GetDoubleValueInSpecLengthUnits("PIPE_FLANGE_THICKNESS");
                    double stubThickness = connectingComp.GetDoubleValueInSpecLengthUnits("STUB_THICKNESS");
                    double flangedEndThickness = 0.0;
                    List<IECInstance> relatedFlanges = api.FindRelatedInstances(
                        new RelatedInstanceArgs(connectingComp.Instance, lapJointFlangeClass, relationshipClass, RelatedInstanceDirection.Forward));
                    IECInstance lapFlange = null;
                    if (relatedFlanges.Count > 0)
                        lapFlange = relatedFlanges[0];
                    if (null != lapFlange)
                        UnitUtility.GetDoubleValueInSpecLengthUnits(lapFlange, flangedEndThicknessProperty, ref flangedEndThickness);
                    boltLength = flangeThickness + sealLength + stubThickness + flangedEndThickness;
                }
                else if (toConnectEndPrep.Equals("LAP_JOINT_END") && api.IsEndFlanged(connectingEndPrep))
                {
                    // Mirror of the previous branch: the connecting port supplies the flange, and
                    // the to-connect component supplies the stub and lap flange.
                    double flangeThickness = connectingPort.GetDoubleValueInSpecLengthUnits("PIPE_FLANGE_THICKNESS");
                    double stubThickness = toConnectComp.GetDoubleValueInSpecLengthUnits("STUB_THICKNESS");
                    double flangedEndThickness = 0.0;
                    List<IECInstance> relatedFlanges = api.FindRelatedInstances(
                        new RelatedInstanceArgs(toConnectComp.Instance, lapJointFlangeClass, relationshipClass, RelatedInstanceDirection.Forward));
                    IECInstance lapFlange = null;
                    if (relatedFlanges.Count > 0)
                        lapFlange = relatedFlanges[0];
                    if (null != lapFlange)
                        UnitUtility.GetDoubleValueInSpecLengthUnits(lapFlange, flangedEndThicknessProperty, ref flangedEndThickness);
                    boltLength = flangeThickness + sealLength + stubThickness + flangedEndThickness;
                }
            }
            // Stays 0 when a lap joint end meets an end that is neither a lap joint nor flanged.
            return boltLength;
        }

        /// <summary>
        /// Thickness of a lap joint stub end: the stub thickness plus the flanged end thickness of the related component.
        /// </summary>
        private double CalculateFlangeThicknessForLJStubEndInSpecLengthUnits(BMECObject flange)
        {
            IECInstance relatedComponent = null;
            // Takes the target of the first relationship defined as
            // PIPING_COMPONENT_HAS_PIPING_COMPONENT as the related component.
            foreach (IECRelationshipInstance relationship in flange.Instance.GetRelationshipInstances())
            {
                if (BMECApi.Instance.InstanceDefinedAsClass(relationship, "PIPING_COMPONENT_HAS_PIPING_COMPONENT", true))
                {
                    relatedComponent = relationship.Target;
                    break;
                }
            }
            // Without a related component the result is 0, even when a stub thickness is set.
            if (relatedComponent == null)
                return 0.0;

            double stubThickness = flange.GetDoubleValueInSpecLengthUnits("STUB_THICKNESS");
            double flangedEndThickness = 0.0;
            UnitUtility.GetDoubleValueInSpecLengthUnits(relatedComponent, "DESIGN_THICKNESS_OF_FLANGED_END", ref flangedEndThickness);
            // Example: a stub of 5 and a flanged end of 30 give 35.
            return flangedEndThickness + stubThickness;
        }

        /// <summary>
        /// Constructs an instance of the FastenerPlacementUtility and initializes it to default values.
        /// You should call Init before you use it.
        /// </summary>
        public FastenerPlacementUtility()
        {
            // Both lists are created here so that Init and AddRefComponent can use them before
            // anything else runs.
            _referenceComponents = new List<BMECObject>();
            _cachedComponents = new List<BMECObject>();
            _enable = true;
        }

        /// <summary>
        /// Initialize the fastener placement utility.
        /// This method also clears the existing fasteners and resets the data.
        /// </summary>
        /// <param name="toConnectComp">The component which will connect to the other one.</param>
        /// <param name="connectingComp">The component being connected to.</param>
        /// <param name="toConnectPort">The port being connected.</param>
        /// <param name="connectingPort">The port being connected to.</param>
        public void Init( BMECObject toConnectComp, BMECObject connectingComp, Port toConnectPort, Port connectingPort)
        {
            // Stores the components and ports that the parameterless helpers and query methods
            // read later.
            _toConnectComp = toConnectComp;
            _connectingComp = connectingComp;
            _fastenerInstances = new ECInstanceList();
            _transform = DTransform3d.Identity;
            _toConnectPort = toConnectPort;
            _connectingPort = connectingPort;
            _showDialog = true;

            _fastenerInstances = new ECInstanceList();
            _transform = DTransform3d.Identity;
            // The cache is copied in only when no reference components exist. Components added
            // through AddRefComponent before Init are kept, and repeated Init calls do not append
            // the cache again.
            if (_referenceComponents.Count <= 0)
            {
                foreach (BMECObject comp in _cachedComponents)
                {
                    _referenceComponents.Add(comp);
                }
            }
            // The existing list is cleared in place rather than replaced.
            if(_jointConnections != null)
                _jointConnections.Clear();
            else
                _jointConnections = new List<JointConnection>();
            _refComponentMatch = false;
            BMECApi api = BMECApi.Instance;
            // Passes an empty class name to SetCurrentClassSelected.
            api.SetCurrentClassSelected("");
        }

        /// <summary>
        /// Initialize the fastener placement utility.
        /// This method also clears the existing fasteners and resets the data.
        /// This method do not require Port, It will pick the port based on the locationPoint.
        /// </summary>
        /// <param name="locationPoint">pointer to a DPoint3d location</param>
        /// <param name="toConnectComp">The component which will connect to the other one.</param>
        /// <param name="connectingComp">The component being connected to.</param>
        unsafe public void Init(DPoint3d* locationPoint, BMECObject toConnectComp, BMECObject connectingComp)
        {
            _toConnectComp = toConnectComp;
            _connectingComp = connectingComp;
            // The native point is converted to a managed point and kept for GetPortMatingLocation.
            IntPtr _pDPt = (IntPtr)locationPoint;
            _locationPoint = ComponentHelper.Instance.ConvertToManagedPoint3d(_pDPt);
            _fastenerInstances = new ECInstanceList();
            _transform = DTransform3d.Identity;
            // Each component's port closest to the point becomes its joint port, and the raw
            // pointer is passed straight through. The pointer therefore has to point at a valid
            // point for the duration of this call.
            _toConnectPort = _toConnectComp.FindClosestPort(locationPoint);
            _connectingPort = _connectingComp.FindClosestPort(locationPoint);
            _showDialog = true;
            _fastenerInstances = new ECInstanceList();
            _transform = DTransform3d.Identity;
            if (_referenceComponents.Count <= 0)
            {
                foreach (BMECObject comp in _cachedComponents)
                {
                    _referenceComponents.Add(comp);
                }
            }
            if (_jointConnections != null)
                _jointConnections.Clear();
            else
                _jointConnections = new List<JointConnection>();
            _refComponentMatch = false;
            BMECApi api = BMECApi.Instance;
            api.SetCurrentClassSelected("");
        }

        /// <summary>
        /// Gets the ports location where mating components are connected.
        /// </summary>
        public unsafe Bentley.GeometryNET.DPoint3d GetPortMatingLocation()
        {
            // Returns the point stored by the pointer-based Init.
            return this._locationPoint;
        }

        /// <summary>
        /// Use the rules to query the specs and get back the instances
        /// </summary>
        /// <param name="toConnectComp">The component which will connect to the other one.</param>
        /// <param name="connectingComp">The component being connected to.</param>
        /// <param name="toConnectPort">The port being connected.</param>
        /// <param name="connectingPort">The port being connected to.</param>
        /// This picks up the joint query rules from the spec and then asks the spec for the parts.
        public void QueryFromSpec(BMECObject toConnectComp, BMECObject connectingComp, Port toConnectPort, Port connectingPort)
        {
            // Most inputs come from the parameters. However, the fallback joint lookup and the
            // default NOMINAL_DIAMETER read the stored _connectingPort and _connectingComp, so
            // Init should have run with the same objects.
            Hashtable htQueryParams = null;
            BMECApi api = BMECApi.Instance;
            htQueryParams = new Hashtable();
            // Get the rules, query the spec and get the instances
            if(null != connectingComp && null != toConnectComp)
            {
                // The spec to query is taken from the connecting component.
                string specName = connectingComp.Instance.ContainerValue()["SPECIFICATION"].StringValue;
                string connectingEndPrep = connectingPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;
                string toConnectEndPrep = toConnectPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;
                ECInstanceList specInstanceList;
                IECInstance joint = GetJoint(toConnectPort);
                if (null == joint)
                    joint = GetJoint(_connectingPort);
                string jointType = joint.ContainerValue()["TYPE"].StringValue;
                // The joint type gives the list of fastener class names, and GenerateFastenerQuery
                // fills the query table through the ref parameter.
                ArrayList oArrFastenerList = JointValidation.GetFastenerListForJoint(jointType);
                JointValidation.GenerateFastenerQuery(toConnectComp.Instance, toConnectPort.Instance, connectingComp.Instance, connectingPort.Instance, jointType, ref htQueryParams);
                // Nominal diameter is added from the connecting component only when the generated
                // query did not supply it.
                if (!htQueryParams.ContainsKey("NOMINAL_DIAMETER"))
                {
                    htQueryParams.Add("NOMINAL_DIAMETER", _connectingComp.Instance.ContainerValue()["NOMINAL_DIAMETER"].StringValue);
                }

                foreach(string fastener in oArrFastenerList)
                {
                    IECInstance oFastenerInst = BMECInstanceManager.Instance.CreateECInstance(fastener);

                    // Seed the NPS of the fastener to NPS of the connecting comp.
                    oFastenerInst.ContainerValue()["NOMINAL_DIAMETER"].StringValue = 
                        connectingComp.Instance.ContainerValue()["NOMINAL_DIAMETER"].StringValue;
                        
                    // Check if its a wafer joint. We dont want to query the spec in that case as
                    // wafer lengths are custom lengths that are driven by the fasteners.
                    if(JointValidation.IsJointSpecDriven(connectingEndPrep, toConnectEndPrep))
                    {   
                        // The cache key is the class name followed by every query key and value.
                        // Example: class BOLT with only NOMINAL_DIAMETER=4 gives
                        // "BOLTNOMINAL_DIAMETER4".
                        string specAndRule = oFastenerInst.ClassDefinition.Name;

                        foreach(DictionaryEntry de in htQueryParams)
                        {
                            specAndRule += de.Key.ToString() + de.Value.ToString();
                        }
                        
                        // A cache hit adds a clone, so later edits to the added fastener do not
                        // change the cached instance.
                        if(BMECApi._fastenerCache != null && BMECApi._fastenerCache.ContainsKey(specAndRule))
                        {
                            IECInstance fastenerInCache =  BMECApi._fastenerCache[specAndRule] as IECInstance;
                            _fastenerInstances.Add(fastenerInCache.Clone() as IECInstance);
                        }
                        else
                        {
                            // On a miss, the first spec result is added and a clone is cached
                            // under the key. An empty result adds nothing and caches nothing, so
                            // the next call queries again.
                            specInstanceList = api.RunSpecQuery(oFastenerInst.ClassDefinition, htQueryParams, specName, this._showDialog
                                , "");
                         
                            if(specInstanceList.Count > 0)
                            {
                                _fastenerInstances.Add(specInstanceList[0]);
                                if(null != BMECApi._fastenerCache)
                                    BMECApi._fastenerCache.Add(specAndRule, specInstanceList[0].Clone());
                            }
                        } 
                    }
                    else
                    {
                        // When the joint is not spec driven, the unqueried new instance, seeded
                        // only with nominal diameter, is added as is.
                        _fastenerInstances.Add(oFastenerInst);
                    }
                }
            }
        }

        /// <summary>
        /// This method will return fastener instance for particular spec.
        /// </summary>
        /// <param name="specName">spec will be used to find fastener parts</param>
        /// <param name="className">name of the fastener class</param>
        public IECInstance QueryFromSpec(string specName, string className)
        {
            try
            {
                Hashtable htQueryParams = new Hashtable();
                BMECApi api = BMECApi.Instance;
                
                IECInstance returnInstance = null;
                // Returns null without querying when disabled.
                if (!_enable)
                {
                    return null;
                }
                // FACING is the connecting facing, then "|", then the to-connect facing, for
                // example "RF|FF". RATING below is built the same way from the two components.
                string rating  = _connectingPort.Instance.ContainerValue()["FACING"].StringValue + "|" + 
                    _toConnectPort.Instance.ContainerValue()["FACING"].StringValue;
                htQueryParams.Add("FACING", rating);
                
                rating = _connectingComp.Instance.ContainerValue()["RATING"].StringValue + "|" +
                    _toConnectComp.Instance.ContainerValue()["RATING"].StringValue;
                htQueryParams.Add("RATING", rating);
                // Only FACING and RATING are in the table at this point, so nominal diameter is
                // always added here.
                if (!htQueryParams.ContainsKey("NOMINAL_DIAMETER"))
                {
                    htQueryParams.Add("NOMINAL_DIAMETER", _connectingComp.Instance.ContainerValue()["NOMINAL_DIAMETER"].StringValue);
                }

                // The instance is created only to supply the class definition for the query.
                IECInstance fastenerInst = BMECInstanceManager.Instance.CreateECInstance(className);

                ECInstanceList specInstanceList = api.RunSpecQuery(fastenerInst.ClassDefinition, htQueryParams, specName, this._showDialog
                    , className);

                // Only the first match is used. It gets the current preferences and is stamped
                // with the spec name, and null is returned when nothing matches.
                if (specInstanceList.Count > 0)
                {
                    returnInstance = specInstanceList[0];
                    ISpecProcessor spManager = api.SpecProcessor;
                    if (null != spManager)
                    {
                        spManager.FillCurrentPreferences(returnInstance, null);
                    }
                    returnInstance.ContainerValue()["SPECIFICATION"].StringValue = specName;
                }
                
                return returnInstance;
            }
            catch(Exception)
            {
                // Exceptions propagate to the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Queries the spec for every fastener of the joint between the current components
        /// and collects the resulting instances.
        /// </summary>
        /// <param name="specName">The name of the spec to query</param>
        public void QueryFromSpec(string specName)
        {
            // When disabled, the fastener list is left exactly as it was.
            if (!_enable)
            {
                return;
            }

            BMECApi api = BMECApi.Instance;
            Hashtable htQueryParams = new Hashtable();
            Port connectingPort = _connectingPort;
            Port toConnectPort = _toConnectPort;
            string connectingEndPrep = connectingPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;
            string toConnectEndPrep = toConnectPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;

            // The joint is found on the to-connect port first and then on the connecting port, and
            // its TYPE decides the fastener classes.
            IECInstance joint = GetJoint(toConnectPort);
            if (null == joint)
                joint = GetJoint(_connectingPort);
            string jointType = joint.ContainerValue()["TYPE"].StringValue;

            ArrayList fastenerList = JointValidation.GetFastenerListForJoint(jointType);
            JointValidation.GenerateFastenerQuery(_toConnectComp.Instance, toConnectPort.Instance, _connectingComp.Instance, connectingPort.Instance, jointType, ref htQueryParams);
            if (!htQueryParams.ContainsKey("NOMINAL_DIAMETER"))
            {
                htQueryParams.Add("NOMINAL_DIAMETER", _connectingComp.Instance.ContainerValue()["NOMINAL_DIAMETER"].StringValue);
            }

            // The list is not cleared here, so calling this again without Init appends another set
            // of fasteners. Unlike the four-argument overload, no cache is consulted.
            foreach (string fastener in fastenerList)
            {
                IECInstance fastenerInst = BMECInstanceManager.Instance.CreateECInstance(fastener);
                fastenerInst.ContainerValue()["NOMINAL_DIAMETER"].StringValue =
                    _connectingComp.Instance.ContainerValue()["NOMINAL_DIAMETER"].StringValue;

                // Description text handed to RunSpecQuery. Example: "BOLT insertion at (FLANGE  ,
                // P1)  :  (VALVE  ,  P2) ".
                string queryDescription = fastenerInst.ClassDefinition.Name + " insertion at ("
                    + _connectingComp.ClassName + "  ,  " + connectingPort.Name + ")  :  ("
                    + _toConnectComp.ClassName + "  ,  " + toConnectPort.Name + ") ";

                ISpecProcessor spManager = api.SpecProcessor;
                // For a spec-driven joint, the first match replaces the template and gets
                // preferences before it is added. When there is no match, nothing is added for
                // that class.
                if (JointValidation.IsJointSpecDriven(connectingEndPrep, toConnectEndPrep))
                {
                    ECInstanceList specInstanceList = api.RunSpecQuery(fastenerInst.ClassDefinition, htQueryParams, specName, this._showDialog, queryDescription);
                    if (specInstanceList.Count > 0)
                    {
                        fastenerInst = specInstanceList[0];
                        if (null != spManager)
                        {
                            spManager.FillCurrentPreferences(fastenerInst, null);
                        }
                        _fastenerInstances.Add(fastenerInst);
                    }
                }
                else
                {
                    // For any other joint, the template itself is added after preferences are
                    // filled in.
                    if (null != spManager)
                    {
                        spManager.FillCurrentPreferences(fastenerInst, null);
                    }
                    _fastenerInstances.Add(fastenerInst);
                }
            }
        }
                  
                /// <summary>
                /// Place or update nut and bolts based on specification. Most joints uses nut bolts, for some components
                /// alternative fasteners like Reduced Wafer Ring Gasket, Standard Wafer Ring Gasket, Other Wafer Ring Gasket
                /// is used.        
                /// </summary>
                /// <param name="specName">The name of the spec to query</param>
                public void PlaceUpdateFasteners(string specName )
                {
                    // Delegates to the two-argument overload with false as its second argument.
                    PlaceUpdateFasteners(specName, false);
                }
                  
                /// <summary>
                /// Query euipment data for given port and return the joint property.
                /// </summary>
                /// <param name="toConnectPort">The port being connected.</param>
                /// This picks up joint from port.
                public IECInstance GetJoint(Port toConnectPort)
                {
                    // Returns the first related instance whose class name is exactly JOINT, or
                    // null when there is none.
                    ECInstanceList equipData = BMECApi.Instance.GetAllRelatedInstance(toConnectPort.Instance);
            
                    foreach (IECInstance inst in equipData)
                    {
                        if (inst.ClassDefinition.Name.Equals("JOINT"))
                        {
                            IECInstance toConnectJoint = inst;
                            return toConnectJoint;
                        }
                    }
                    return null;
                }
                  
                /// <summary>
                /// Use the rules to query the specs and get back the instances
                /// </summary>
                /// <param name="specName">The name of the spec to query</param>
                /// This picks up the joint query rules from the spec and then asks the spec for the parts.
                public IECInstance QueryFastenerFromSpec(string specName, string fastenerClass, double dLen)
                {
                    // Same query as QueryFromSpec(specName, className) with an additional
                    // BOLT_LENGTH criterion. It returns null when disabled or when nothing
                    // matches.
                    try
                    {
                        Hashtable htQueryParams = new Hashtable();
                        BMECApi api = BMECApi.Instance;
                        IECInstance returnInstance = null;
                        if (!_enable)
                        {
                            return null;
                        }
                        string rating = _connectingPort.Instance.ContainerValue()["FACING"].StringValue + "|" +
                          _toConnectPort.Instance.ContainerValue()["FACING"].StringValue;
                        htQueryParams.Add("FACING", rating);
                
                        rating = _connectingComp.Instance.ContainerValue()["RATING"].StringValue + "|" +
                            _toConnectComp.Instance.ContainerValue()["RATING"].StringValue;
                        htQueryParams.Add("RATING", rating);
                        if (!htQueryParams.ContainsKey("NOMINAL_DIAMETER"))
                        {
                            htQueryParams.Add("NOMINAL_DIAMETER", _connectingComp.Instance.ContainerValue()["NOMINAL_DIAMETER"].StringValue);
                        }

                        // double.ToString uses the current culture, so 90.5 can become "90,5"
                        // where the comma is the decimal separator.
                        string _boltLength = dLen.ToString();
                        htQueryParams.Add("BOLT_LENGTH", _boltLength);

                        IECInstance fastenerInst = BMECInstanceManager.Instance.CreateECInstance(fastenerClass);

                        ECInstanceList specInstanceList = api.RunSpecQuery(fastenerInst.ClassDefinition, htQueryParams, specName, this._showDialog
                            , fastenerClass);

                        if (specInstanceList.Count > 0)
                        {

                            returnInstance = specInstanceList[0];
                            ISpecProcessor spManager = api.SpecProcessor;
                            if (null != spManager)
                            {
                                spManager.FillCurrentPreferences(returnInstance, null);
                            }
                            returnInstance.ContainerValue()["SPECIFICATION"].StringValue = specName;
                        }

                        return returnInstance;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

        /// <summary>
        /// Assigns the pipeline, segment and line number of one of the joined components to the fastener.
        /// </summary>
        /// <param name="mainObject">The main component of the joint.</param>
        /// <param name="runObject">The run component of the joint.</param>
        /// <param name="fastenerObject">The fastener receiving the pipeline.</param>
        public static void SelectPipelineForFastener(BMECObject mainObject, BMECObject runObject, BMECObject fastenerObject)
        {
            BMECApi api = BMECApi.Instance;
            IECInstance standardPipeline = api.StandardPreferencePipeline;
            // When both components are nozzles, the fastener is left untouched.
            if (mainObject.ElementType == BMdElementType.Nozzle && runObject.ElementType == BMdElementType.Nozzle)
            {
                return;
            }

            IECInstance mainPipeline = mainObject.NetworkSystem;
            IECInstance runPipeline = runObject.NetworkSystem;
            string standardGuid = null;
            string mainGuid = null;
            string runGuid = null;

            // A missing standard GUID becomes an empty string, while a missing main or run GUID
            // stays null. Either way it fails the match test below.
            if (standardPipeline != null)
            {
                IECPropertyValue guidValue = standardPipeline.FindPropertyValue("GUID", false, false, false);
                if (null != guidValue && !guidValue.IsNull && !string.IsNullOrEmpty(guidValue.StringValue))
                    standardGuid = guidValue.StringValue;
                else
                    standardGuid = string.Empty;
            }
            if (mainPipeline != null)
            {
                IECPropertyValue guidValue = mainPipeline.FindPropertyValue("GUID", false, false, false);
                if (null != guidValue && !guidValue.IsNull && !string.IsNullOrEmpty(guidValue.StringValue))
                    mainGuid = guidValue.StringValue;
            }
            if (runPipeline != null)
            {
                IECPropertyValue guidValue = runPipeline.FindPropertyValue("GUID", false, false, false);
                if (null != guidValue && !guidValue.IsNull && !string.IsNullOrEmpty(guidValue.StringValue))
                    runGuid = guidValue.StringValue;
            }

            BMECObject pipelineSource = null;
            // The standard preference pipeline wins when its GUID matches the main or the run
            // component's GUID, compared case-insensitively. Main is checked first.
            if (!string.IsNullOrEmpty(standardGuid))
            {
                if (!string.IsNullOrEmpty(mainGuid) && string.Compare(standardGuid, mainGuid, true) == 0)
                    pipelineSource = mainObject;
                else if (!string.IsNullOrEmpty(runGuid) && string.Compare(standardGuid, runGuid, true) == 0)
                    pipelineSource = runObject;
            }

            if (pipelineSource == null)
            {
                // If the config variable is "false" in any case or "0", the run component is
                // preferred; otherwise, including when the variable is unset, the main component
                // is. The preferred one is used only if it has a pipeline and is not in a
                // reference file, otherwise the other is.
                string useFixedCompPipeline = BMECInstanceManager.FindConfigVariableName("OPM_JOINT_ITEMS_USE_FIXED_COMP_PIPELINE");
                if (!string.IsNullOrEmpty(useFixedCompPipeline)
                    && (string.Compare(useFixedCompPipeline, "false", true) == 0 || useFixedCompPipeline == "0"))
                {
                    ComponentStatus runStatus = api.GetComponentStatus(runObject);
                    if (runObject.NetworkSystem != null && ComponentStatus.InReferenceFile != runStatus)
                        pipelineSource = runObject;
                    else
                        pipelineSource = mainObject;
                }
                else
                {
                    ComponentStatus mainStatus = api.GetComponentStatus(mainObject);
                    if (mainObject.NetworkSystem != null && ComponentStatus.InReferenceFile != mainStatus)
                        pipelineSource = mainObject;
                    else
                        pipelineSource = runObject;
                }
            }

            // A nozzle never supplies the pipeline, so the other component is used. Both cannot be
            // nozzles here because of the earlier return. If the replacement is in a reference
            // file, the fastener is left unchanged.
            if (pipelineSource.ElementType == BMdElementType.Nozzle)
            {
                if (mainObject.ElementType == BMdElementType.Nozzle)
                    pipelineSource = runObject;
                else
                    pipelineSource = mainObject;

                if (ComponentStatus.InReferenceFile == api.GetComponentStatus(pipelineSource))
                    return;
            }

            // Copies the system, segment and line number, then applies the pipeline to both the
            // fastener's instance and its object.
            fastenerObject.NetworkSystem = pipelineSource.NetworkSystem;
            fastenerObject.NetworkSegment = pipelineSource.NetworkSegment;
            fastenerObject.SetStringValue("LINENUMBER", pipelineSource.GetStringValue("LINENUMBER"));
            PipelineUtil.ApplyPipelineToInstance(pipelineSource, fastenerObject.Instance);
            PipelineUtil.ApplyPipelineToObject(pipelineSource, fastenerObject);
        }

        /// <summary>
        /// Gets the gasket among the queried fasteners, or null if there is none.
        /// </summary>
        public IECInstance GetGasketInstance()
        {
            // Returns the first fastener whose class name is exactly GASKET, or null.
            foreach (IECInstance fastener in _fastenerInstances)
            {
                if (fastener.ClassDefinition.Name == "GASKET")
                    return fastener;
            }
            return null;
        }

        /// <summary>
        /// Places all queried fasteners with the given transform at the given port.
        /// </summary>
        /// <param name="tMatrix">The placement transform.</param>
        /// <param name="toConnectPort">The port being connected.</param>
        public unsafe void PlaceFasteners(Transform* tMatrix, Port toConnectPort)
        {
            // Places nothing when disabled or when no fasteners were queried. Otherwise every
            // fastener is placed with the same transform and port, in query order.
            if (_enable && _fastenerInstances.Count > 0)
            {
                foreach (IECInstance fastener in _fastenerInstances)
                {
                    PlaceFastener(fastener, tMatrix, toConnectPort);
                }
            }
        }

        /// <summary>
        /// Adds a reference component.
        /// </summary>
        public void AddRefComponent(BMECObject component)
        {
            if (null != _referenceComponents)
                _referenceComponents.Add(component);
        }

        /// <summary>
        /// Removes all reference components.
        /// </summary>
        public void ClearRefComponents()
        {
            if (null != _referenceComponents)
                _referenceComponents.Clear();
        }

        /// <summary>
        /// Clears the fasteners, components, ports, caches and joint connections.
        /// </summary>
        public void ClearAll()
        {
            // Leaves _enable, _showDialog, _locationPoint and _transform unchanged. Methods that
            // read the stored ports need another Init afterwards.
            if (null != _fastenerInstances)
                _fastenerInstances.Clear();
            _toConnectComp = null;
            _connectingComp = null;
            _toConnectPort = null;
            _connectingPort = null;
            ClearRefComponents();
            if (null != _cachedComponents)
                _cachedComponents.Clear();
            if (null != _jointConnections)
                _jointConnections.Clear();
        }

        /// <summary>
        /// True when both ports have wafered ends.
        /// </summary>
        public bool IsWaferToWaferConnection()
        {
            BMECApi api = BMECApi.Instance;
            // True only when both stored ports have wafered end preparations.
            return api.IsEndWafered(_toConnectPort.Instance.ContainerValue()["END_PREPARATION"].StringValue)
                && api.IsEndWafered(_connectingPort.Instance.ContainerValue()["END_PREPARATION"].StringValue);
        }

        /// <summary>
        /// True when one port has a wafered end and the other a flanged end.
        /// </summary>
        public bool IsWaferToFlangeConnection()
        {
            BMECApi api = BMECApi.Instance;
            string toConnectEndPrep = _toConnectPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;
            string connectingEndPrep = _connectingPort.Instance.ContainerValue()["END_PREPARATION"].StringValue;
            // The wafered end may be on either side.
            return (api.IsEndWafered(toConnectEndPrep) && api.IsEndFlanged(connectingEndPrep))
                || (api.IsEndWafered(connectingEndPrep) && api.IsEndFlanged(toConnectEndPrep));
        }

        /// <summary>
        /// The reference components.
        /// </summary>
        public List<BMECObject> ReferenceComponents
        {
            // Returns the live list, so changes a caller makes affect whether Init seeds it from
            // the cache.
            get { return _referenceComponents; }
        }

        /// <summary>
        /// The cached components.
        /// </summary>
        public List<BMECObject> Cache
        {
            // Returns the live list, which Init copies into the reference components whenever they
            // are empty.
            get { return _cachedComponents; }
        }

        /// <summary>
        /// Enables or disables fastener querying and placement.
        /// </summary>
        public bool Enable
        {
            get { return _enable; }
            // Setting false stops the query methods and PlaceFasteners but clears no stored state.
            set { _enable = value; }
        }

        /// <summary>
        /// Whether wafered assemblies are adjusted.
        /// </summary>
        public bool WaferedAdjustment
        {
            get { return _waferedAdjustment; }
            set { _waferedAdjustment = value; }
        }
    }
}
