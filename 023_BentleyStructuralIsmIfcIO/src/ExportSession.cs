using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Encapsulates a single IFC export session.  Creates IFC file IECInstances for every selected IsmModel
    /// component, assigns IFC schema children property values, relates IFC instances to other
    /// IFC instances according to IFC schema relationships, sets guids for all assigned IFC instances,
    /// and outputs model instances to a human readable form of an IFC file.  
    /// </summary>
    internal partial class ExportSession : IDisposable
    {
        IsmModel m_model;                    // The model being exported
        IsmIfcExportOptions m_options;       // Options to affect the export

        IFCModelWriter m_modelWriter;        // Creates and writes IECInstances of IFC data from the Ism API

        ECInstanceList m_ifcInstances;       // The collection of all IFC IECInstances

        Dictionary<IsmConstantSection, Dictionary<IsmSectionPlacementPoint, ProfileDefs>> m_sectionProfileDefDictionary;
                                             // Collection of already created IECInstances that represent
                                             // shapes of ConstantSection for use in cross-sections
        Dictionary<IsmShape2D, IECInstance> m_shapeProfileDefDictionary;
                                             // Collection of already created IECInstances that represent
                                             // planar shapes for use in profiles.

        Dictionary<IsmSteelJoist, Dictionary<double, IECInstance>> m_joistRepresentationDictionary;
                                             // Collection of already created muti-part representations

        Dictionary<IsmObject, IECInstance> m_ismToIfcDictionary;    // Collection of already created IECInstance objects

        IECInstance m_ownerHistorySingleton; // Singleton IFC owner history object shared by all IifcRoot objecst

        IECInstance m_personAndOrganizationSingleton;
                                             // Singleton IFC person and organization object shared by all IfcRoot objects
        IECInstance m_bentleyOrganizationSingleton;
                                             // Singleton IFC organization object representing the software vendor
        IECInstance m_applicationSingleton;  // Singleton IFC application object entered in the m_ownerHistorySingleton

        IECInstance m_buildingSingleton;     // Singleton IFC building object that contains all IFC objects in the exported model

        IECInstance m_buildingLocalPlacement; // Singleton IFC placement of building object

        IECInstance m_relContainedInBuildingSingleton;
                                             // Singleton IFC related object that names the associated building object
        IECInstance m_relDecomposesBuildingSingleton;
                                             // Singleton IFC related object that names the associated building object
        IECInstance m_geometricRepresentationContextSingleton;
                                             // Singleton graphical context object that all IFC object reference

        IECSchema IfcSchema
        {
            get
            {
                return m_modelWriter.Schema;
            }
        }

        public ProgressIndicator Progress
        {
            get
            {
                return m_modelWriter.Progress;
            }
        }

        /// <summary>
        /// Constructs a new IFC file export operation.
        /// </summary>
        public ExportSession()
        {
            m_modelWriter = new IFCModelWriter();
            m_ifcInstances = new ECInstanceList();

            m_sectionProfileDefDictionary = new Dictionary<IsmConstantSection, Dictionary<IsmSectionPlacementPoint, ProfileDefs>>();
            m_shapeProfileDefDictionary = new Dictionary<IsmShape2D, IECInstance>();
            m_joistRepresentationDictionary = new Dictionary<IsmSteelJoist, Dictionary<double, IECInstance>>();
            m_ismToIfcDictionary = new Dictionary<IsmObject, IECInstance>();
            m_ownerHistorySingleton = null;
            m_geometricRepresentationContextSingleton = null;
            m_bentleyOrganizationSingleton = null;
            m_personAndOrganizationSingleton = null;
            m_applicationSingleton = null;
            m_buildingSingleton = null;
            m_buildingLocalPlacement = null;
            m_relContainedInBuildingSingleton = null;
            m_relDecomposesBuildingSingleton = null;
        }

        /// <summary>
        /// Executes a single export operation.
        /// </summary>
        /// <param name="model">IsmModel to export</param>
        /// <param name="options">IFC options for the IFC export</param>
        public void WriteIfc(IsmModel model, IsmIfcExportOptions options)
        {
            IsmExceptionHelper.CheckForNullArgument(model, "model");
            IsmExceptionHelper.CheckForNullArgument(options, "options");

            options.Validate();

            m_model = model;
            m_options = options;

            Execute();
        }

        /// <summary>
        /// Gets a reference to an IFC relationship between the source IFC instance and a target IFC instance.
        /// </summary>
        /// <param name="relationshipClassName">Name of relationship class</param>
        /// <param name="source">Source IFC instance</param>
        /// <param name="target">Target IFC instance</param>
        /// <returns>Relationship instance or null if one is not found</returns>
        IECRelationshipInstance FindRelationship(string relationshipClassName, IECInstance source, IECInstance target)
        {
            IECRelationshipInstanceCollection relationships = source.GetRelationshipInstances();
            foreach (IECRelationshipInstance relationship in relationships)
            {
                if (relationship.Source == source && relationship.Target == target 
                    && relationship.ClassDefinition.Name == relationshipClassName)
                {
                    return relationship;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a reference to a named IFC relationship to a target IFC instance.
        /// </summary>
        /// <param name="source">Source IFC instance</param>
        /// <param name="relationshipClassName">Name of relationship class</param>
        /// <returns>Target IFC instance or null if one is not found</returns>
        IECInstance FindRelationshipTarget(IECInstance source, string relationshipClassName)
        {
            IECRelationshipInstanceCollection relationships = source.GetRelationshipInstances();
            foreach (IECRelationshipInstance relationship in relationships)
            {
                if (relationship.Source == source && relationship.ClassDefinition.Name == relationshipClassName)
                {
                   return relationship.Target;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a list of references to all named IFC relationship to the target IFC instance.
        /// </summary>
        /// <param name="source">Source IFC instance</param>
        /// <param name="relationshipClassName">Name of relationship class</param>
        /// <returns>List of matching IFC instances</returns>
        List<IECInstance> FindRelationshipTargets(IECInstance source, string relationshipClassName)
        {
            List<IECInstance> ifcInstances = new List<IECInstance>();
            IECRelationshipInstanceCollection relationships = source.GetRelationshipInstances();
            foreach (IECRelationshipInstance relationship in relationships)
            {
                if (relationship.Source == source && relationship.ClassDefinition.Name == relationshipClassName)
                {
                    ifcInstances.Add(relationship.Target);
                }
            }
            return ifcInstances;
        }

        /// <summary>
        /// Gets a reference to a named IFC relationship from a source IFC instance.
        /// </summary>
        /// <param name="target">Target IFC instance</param>
        /// <param name="relationshipClassName">Name of relationship class</param>
        /// <returns>Source IFC instance or null if one is not found</returns>
        IECInstance FindRelationshipSource(IECInstance target, string relationshipClassName)
        {
            IECRelationshipInstanceCollection relationships = target.GetRelationshipInstances();
            foreach (IECRelationshipInstance relationship in relationships)
            {
                if (relationship.Target == target && relationship.ClassDefinition.Name == relationshipClassName)
                {
                    return relationship.Source;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a new IFC instance and records it in the IFC model.
        /// </summary>
        /// <param name="className">Name of IFC instance class to create</param>
        /// <returns>An new empty IECInstance</returns>
        IECInstance AddInstance(string className)
        {
            IECClass ifcClass = IfcSchema[className];
            IECInstance instance = ifcClass.CreateInstance();
            instance.InstanceId = Guid.NewGuid().ToString();
            m_ifcInstances.Add(instance);
            return instance;
        }

        /// <summary>
        /// Removes an IFC instance from the IFC model.
        /// </summary>
        /// <param name="instance"></param>
        void RemoveInstance(IECInstance instance)
        {
            m_ifcInstances.Remove(instance);
        }

        /// <summary>
        /// Adds an IsmIfcRelationship from a source IFC instance to a target IFC instance.
        /// </summary>
        /// <param name="relationshipClassName">Name of relationship class</param>
        /// <param name="source">Source IFC instance</param>
        /// <param name="target">Target IFC instance</param>
        void AddRelationship(string relationshipClassName, IECInstance source, IECInstance target)
        {
            IECRelationshipInstance ifcRelationship = (IECRelationshipInstance)AddInstance(relationshipClassName);
            ifcRelationship.Source = source;
            ifcRelationship.Target = target;
            source.GetRelationshipInstances().Add(ifcRelationship);
            target.GetRelationshipInstances().Add(ifcRelationship);
        }

        /// <summary>
        /// Removes an IFC relationship from a source IFC instance to a target IFC instance.
        /// </summary>
        /// <param name="relationshipClassName">Name of relationship class</param>
        /// <param name="source">Source IFC instance</param>
        /// <param name="target">Target IFC instance</param>
        void RemoveRelationship(string relationshipClassName, IECInstance source, IECInstance target)
        {
            IECRelationshipInstance ifcRelationship = FindRelationship(relationshipClassName, source, target);
            if (ifcRelationship == null)
            {
                return;
            }
            RemoveInstance(ifcRelationship);
            source.GetRelationshipInstances().Remove(ifcRelationship);
            target.GetRelationshipInstances().Remove(ifcRelationship);
        }

        /// <summary>
        /// Tests a string to see if it is a guid, and utilizes SHA-256 hashing to 
        /// synthesize a guid if not.
        /// </summary>
        /// <param name="ismId">Unique ID assigned by IsmModel</param>
        /// <returns>Synthesized globally unique IFC guid from Ism ID</returns>
        static Guid GuidFromIsmId(string ismId)
        {
            Guid guid;
            if (Guid.TryParse(ismId, out guid))
            {
                return guid;
            }

            // Identifiers that already parse as a GUID keep their value; any other identifier is
            // hashed so the same model ID always yields the same GlobalId across exports, rather
            // than a fresh random GUID each time.
            System.Security.Cryptography.SHA256 sha256Hash = new System.Security.Cryptography.SHA256Managed();
            // Encoding.Default is the machine's ANSI code page, so an ID containing non-ASCII
            // characters can hash to a different GUID on machines with different regional
            // settings.
            byte[] bytesFromKey = Encoding.Default.GetBytes(ismId);
            byte[] bytesFromHash = sha256Hash.ComputeHash(bytesFromKey);
            // A GUID is exactly 16 bytes, so only the first 16 of the 32 SHA-256 bytes are used;
            // the remaining bytes are discarded.
            byte[] bytesForGuid = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                bytesForGuid[i] = bytesFromHash[i];
            }
            // The bytes are used as they are, without setting GUID version or variant bits, so the
            // result is a well-formed 128-bit value but not a standards-tagged name-based GUID.
            Guid alternativeGuidFromIsmId = new Guid(bytesForGuid);
            return alternativeGuidFromIsmId;
        }

        void SetGlobalId(IECInstance ifcInstance, IsmObject ismObject)
        {
            Guid globalIdGuid = GuidFromIsmId(ismObject.Id);
            // GlobalId is written in the 22-character compressed base-64 form, not the
            // 36-character hyphenated form that Guid.ToString produces.
            string globalId = GuidIFC.GuidToString64(globalIdGuid);
            SetString(ifcInstance, "GlobalId", globalId);
        }

        void SetGlobalId(IECInstance ifcInstance, IsmObject sourceObject, IsmObject targetObject)
        {
            // The bracketed decoration keeps this ID distinct from the plain ID of either object;
            // for example source "A" and target "B" hash the string "A[B]".
            string ismId = string.Format("{0}[{1}]", sourceObject.Id, targetObject.Id);
            Guid globalIdGuid = GuidFromIsmId(ismId);
            string globalId = GuidIFC.GuidToString64(globalIdGuid);
            SetString(ifcInstance, "GlobalId", globalId);
        }

        void SetGlobalId(IECInstance ifcInstance, IsmObject sourceObject, IsmObject targetObject, int index)
        {
            // Target ID and index are concatenated with no separator, so target "B" with index 12
            // and target "B1" with index 2 both give "A[B12]" and therefore the same GlobalId.
            string ismId = string.Format("{0}[{1}{2}]", sourceObject.Id, targetObject.Id, index.ToString(CultureInfo.InvariantCulture));
            Guid globalIdGuid = GuidFromIsmId(ismId);
            string globalId = GuidIFC.GuidToString64(globalIdGuid);
            SetString(ifcInstance, "GlobalId", globalId);
        }

        void SetGlobalId(IECInstance ifcInstance, IsmObject ismObject, int index)
        {
            // For example object "A" with index 3 hashes "A[3]"; the invariant culture keeps the
            // digits the same on every machine.
            string ismId = string.Format("{0}[{1}]", ismObject.Id, index.ToString(CultureInfo.InvariantCulture));
            Guid globalIdGuid = GuidFromIsmId(ismId);
            string globalId = GuidIFC.GuidToString64(globalIdGuid);
            SetString(ifcInstance, "GlobalId", globalId);
        }

        void SetGlobalId(IECInstance ifcInstance, IsmObject ismObject, string decoration)
        {
            // The decoration names the entity kind, so one model object can own several derived
            // entities, each with its own stable GlobalId.
            string ismId = string.Format("{0}[{1}]", ismObject.Id, decoration);
            Guid globalIdGuid = GuidFromIsmId(ismId);
            string globalId = GuidIFC.GuidToString64(globalIdGuid);
            SetString(ifcInstance, "GlobalId", globalId);
        }

        void SetOwnerHistory(IECInstance ifcInstance)
        {
            AddRelationship("IfcRoot_OwnerHistory", ifcInstance, m_ownerHistorySingleton);
        }

        void SetInSpatialStructure(IECInstance product, IsmObject ism)
        {
            IECInstance height = null;
            List<IsmStory> stories = ism.AssociatedStories();
            if (stories != null && stories.Count > 0)
            {
                // Only the first associated story is used; an element that spans several stories
                // is contained in the first one only.
                IsmStory story = stories[0];            // Story must be on only one level
                // The story must already have been exported and recorded in m_ismToIfcDictionary,
                // otherwise the indexer throws KeyNotFoundException.
                height = m_ismToIfcDictionary[story];
            }
            if (height == null)
            {
                // Elements that have no story fall back to the building-level containment
                // relationship, so every product ends up in some spatial structure.
                height = m_relContainedInBuildingSingleton;
            }
            AddRelationship("IfcRelContainedInSpatialStructureProperties_RelatedElements", height, product);
        }

        void SetPartOfDecomposition(IECInstance component, IECInstance buildingElement, IsmObject ismBuildingElement)
        {
            // One aggregation relationship is shared by all parts of a building element; it is
            // created on first use and reused after that, so its GlobalId derived from the element
            // stays unique.
            IECInstance ifcRelates = FindRelationshipSource(buildingElement, "IfcRelDecomposesProperties_RelatingObject");
            if (ifcRelates == null)
            {
                ifcRelates = AddInstance("IfcRelAggregatesProperties");
                SetGlobalId(ifcRelates, ismBuildingElement, "IfcRelAggregates");
                SetOwnerHistory(ifcRelates);
                AddRelationship("IfcRelDecomposesProperties_RelatingObject", ifcRelates, buildingElement);
            }
            AddRelationship("IfcRelDecomposesProperties_RelatedObjects", ifcRelates, component);
        }

        void SetMaterialOf(IECInstance element, IECInstance ifcMaterial, IsmObject ismMaterial)
        {
            // One material-association relationship is shared by every element using this
            // material; it is created once per material and then only gains related objects.
            IECInstance ifcRelates = FindRelationshipSource(ifcMaterial, "IfcRelAssociatesMaterialProperties_RelatingMaterial");
            if (ifcRelates == null)
            {
                ifcRelates = AddInstance("IfcRelAssociatesMaterialProperties");
                SetGlobalId(ifcRelates, ismMaterial, "IfcRelAssociatesMaterial");
                SetOwnerHistory(ifcRelates);
                AddRelationship("IfcRelAssociatesMaterialProperties_RelatingMaterial", ifcRelates, ifcMaterial);
            }
            AddRelationship("IfcRelAssociatesProperties_RelatedObjects", ifcRelates, element);
        }

        void SetContextOfItems(IECInstance ifcInstance)
        {
            AddRelationship("IfcRepresentation_ContextOfItems", ifcInstance, m_geometricRepresentationContextSingleton);
        }

        void SetName(IECInstance ifcInstance, IsmObject ismObject)
        {
            if (ismObject.Name != null)
            {
                SetString(ifcInstance, "Name", ismObject.Name);
            }
            else  /// IFC requires a primitive value for Name, so use ID if name is null
            {
                // ShortId stands in when the name is null so that the Name attribute is never left
                // unset.
                SetString(ifcInstance, "Name", ismObject.ShortId);
            }
        }

        void SetString(IECInstance ifcInstance, string ifcPropertyName, string ifcPropertyValue)
        {
            // StringValue already throws ArgumentNullException for null content
            if (ifcPropertyValue != null)
            {
                ifcInstance[ifcPropertyName].StringValue = ifcPropertyValue;
            }
        }

        void SetBoolean(IECInstance ifcInstance, string ifcPropertyName, bool? ifcPropertyValue)
        {
            if (ifcPropertyValue.HasValue)
            {
                // A null nullable leaves the property unset rather than writing false or zero, and
                // the same holds for SetInt and SetDouble below.
                ifcInstance[ifcPropertyName].NativeValue = ifcPropertyValue.Value;
            }
        }

        void SetInt(IECInstance ifcInstance, string ifcPropertyName, int? ifcPropertyValue)
        {
            if (ifcPropertyValue.HasValue)
            {
                ifcInstance[ifcPropertyName].IntValue = ifcPropertyValue.Value;
            }
        }

        void SetDouble(IECInstance ifcInstance, string ifcPropertyName, double? ifcPropertyValue)
        {
            if (ifcPropertyValue.HasValue)
            {
                ifcInstance[ifcPropertyName].DoubleValue = ifcPropertyValue.Value;
            }
        }

        void SetDPoint3d(IECInstance ifcInstance, string ifcPropertyName, double x, double y, double z)
        {
            ifcInstance[ifcPropertyName].NativeValue = new DPoint3d(x, y, z);
        }

        void SetDPoint3d(IECInstance ifcInstance, string ifcPropertyName, DPoint3d point)
        {
            ifcInstance[ifcPropertyName].NativeValue = point;
        }

        void SetDPoint2d(IECInstance ifcInstance, string ifcPropertyName, double x, double y)
        {
            // A DPoint3d built from two coordinates is used as the 2D value; the schema property
            // decides how many components are written.
            ifcInstance[ifcPropertyName].NativeValue = new DPoint3d(x, y);
        }

        IECInstance AddCartesianPoint3D(IsmPoint3D point)
        {
            return AddCartesianPoint(point.X, point.Y, point.Z);
        }

        IECInstance AddCartesianPoint(double x, double? y, double? z)
        {
            IECInstance ifcInstance = AddInstance("IfcCartesianPoint");
            // Coordinates are added in order, so a null y also drops z: the point gets as many
            // dimensions as the leading non-null values, from one to three.
            IECArrayValue coordinates = (IECArrayValue)ifcInstance["Coordinates"];
            IECPropertyValue pv = coordinates.Add();
            pv.DoubleValue = x;
            if (y != null)
            {
                IECPropertyValue pv0 = coordinates.Add();
                pv0.DoubleValue = y.Value;
                if (z != null)
                {
                    IECPropertyValue pv1 = coordinates.Add();
                    pv1.DoubleValue = z.Value;                    
                }
            }
            return ifcInstance;
        }

        IECInstance AddVector(double x, double y, double? z)
        {
            IECInstance ifcInstance = AddInstance("IfcVector");
            double zz = z ?? 0;
            // Magnitude keeps the real length, while Orientation is written as a unit vector.
            double magnitude = Math.Sqrt(x * x + y * y + zz * zz);
            SetDouble(ifcInstance, "Magnitude", magnitude);
            // A zero-length vector would divide by zero; dividing by 1 instead writes a zero
            // orientation rather than NaN.
            if (magnitude == 0)
            {
                magnitude = 1;
            }
            // For example (3, 4, null) gives magnitude 5 and orientation (0.6, 0.8, 0).
            SetDPoint3d(ifcInstance, "Orientation", x / magnitude, y / magnitude, zz / magnitude);
            return ifcInstance;
        }

        IECInstance AddCurve2D(IsmCurve2D curve)
        {
            if (curve is IsmLineSegment2D)
            {
                return AddCurve2D((IsmLineSegment2D)curve);
            }
            if (curve is IsmCircularArc2D)
            {
                return AddCurve2D((IsmCircularArc2D)curve);
            }
            if (curve is IsmPolyline2D)
            {
                return AddCurve2D((IsmPolyline2D)curve);
            }
            if (curve is IsmCurveChain2D)
            {
                return AddCurve2D((IsmCurveChain2D)curve);
            }
            if (curve is IsmEllipticalArc2D)
            {
                return AddCurve2D((IsmEllipticalArc2D)curve);
            }
            // A curve type not listed above gives null, and callers must skip it, as the
            // curve-chain loop does.
            return null;
        }

        IECInstance AddCurve2D(IsmLineSegment2D lineSegment)
        {
            IECInstance ifcInstance = AddInstance("IfcPolyline");
            IECArrayValue points = (IECArrayValue)ifcInstance["Points"];
            var pt = lineSegment.StartPoint;
            IECPropertyValue pv = points.Add();
            pv.NativeValue = new DPoint3d(pt.X, pt.Y);
            pt = lineSegment.EndPoint;
            pv = points.Add();
            pv.NativeValue = new DPoint3d(pt.X, pt.Y);
            return ifcInstance;
        }

        IECInstance AddCurve2D(IsmCircularArc2D arc)
        {
            IECInstance ifcInstance = AddInstance("IfcCircle");
            SetDouble(ifcInstance, "Radius", arc.Radius);
            var pt = arc.Center;
            // The placement uses a fixed local x-axis of (1, 0), so StartAngle is measured from
            // global +X.
            IECInstance point = AddAxis2Placement2D(pt.X, pt.Y, 1, 0);
            AddRelationship("IfcConic_Position", ifcInstance, point);
            // The equality is exact, so a sweep that differs from 2π by rounding is still exported
            // as a trimmed arc.
            if (arc.SweepAngle == 2.0 * Math.PI)            // Full circle
            {
                return ifcInstance;
            }

            // A negative sweep is exported as clockwise travel from Trim1 to Trim2 along the basis
            // circle.
            bool senseAgreement = arc.SweepAngle >= 0;
            double Trim1 = arc.StartAngle;
            // The end angle is normalized so that a trim value stays inside the circle's parameter
            // range.
            double Trim2 = IsmMath.NormalizeAngle(Trim1 + arc.SweepAngle);

            // Create an IfcTrimmedCurve to define an arc with circle trim points

            IECInstance ifcTrimmedCurve = AddInstance("IfcTrimmedCurve");
            AddRelationship("IfcTrimmedCurve_BasisCurve", ifcTrimmedCurve, ifcInstance);

            IECInstance trim1 = AddInstance("IfcParameterValue");
            // Trims are parameter values in degrees; for example a start of π/2 radians is written
            // as 90.
            SetDouble(trim1, "Value", Trim1 * (180.0 / Math.PI));
            AddRelationship("IfcTrimmedCurve_Trim1", ifcTrimmedCurve, trim1);

            IECInstance trim2 = AddInstance("IfcParameterValue");
            SetDouble(trim2, "Value", Trim2 * (180.0 / Math.PI));
            AddRelationship("IfcTrimmedCurve_Trim2", ifcTrimmedCurve, trim2);

            SetBoolean(ifcTrimmedCurve, "SenseAgreement", senseAgreement);
            // MasterRepresentation 1 marks the parameter trims, not cartesian points, as the
            // authoritative ones.
            SetInt(ifcTrimmedCurve, "MasterRepresentation", 1);
            return ifcTrimmedCurve;
        }

        IECInstance AddCurve2D(IsmPolyline2D polyline)
        {
            IECInstance ifcInstance = AddInstance("IfcPolyline");
            int count = polyline.PointCount;
            IECArrayValue points = (IECArrayValue)ifcInstance["Points"];
            for (int i = 0; i < count; i++)
            {
                var pt = polyline.Point(i);
                IECPropertyValue pv = points.Add();
                pv.NativeValue = new DPoint3d(pt.X, pt.Y);
            }
            return ifcInstance;
        }

        IECInstance AddCurve2D(IsmCurveChain2D chain)
        {
            IECInstance ifcInstance = AddInstance("Ifc2DCompositeCurve");
            // The integer 0 stands for the logical SelfIntersect value false.
            SetInt(ifcInstance, "SelfIntersect", 0);
            int count = chain.CurveCount;
            for (int i = 0; i < count; i++)
            {
                var curve = chain.Curve(i);
                IECInstance trimmed = AddCurve2D(curve);
                if (trimmed != null)
                {
                    IECInstance segmentIfc = AddInstance("IfcCompositeCurveSegment");
                    AddRelationship("IfcCompositeCurve_Segments", ifcInstance, segmentIfc);

                    // The modulo wraps the last segment back onto the first, which treats the
                    // chain as closed when deciding transitions.
                    int j = (i + 1) % count;
                    var nextCurve = chain.Curve(j);
                    // Directions are compared with a 0.001 tolerance, so nearly tangent joins
                    // still count as smooth.
                    bool isTangent = curve.EndDirection.Equals(nextCurve.StartDirection, 0, 0.001);
                    // Tangent joins get transition code 2 and all other joins get code 1.
                    int transition = isTangent ? 2 : 1;
                    SetInt(segmentIfc, "Transition", transition);
                    // This always writes true, so segments are taken in their own direction.
                    SetBoolean(segmentIfc, "SameSense", true);
                    AddRelationship("IfcCompositeCurveSegment_ParentCurve", segmentIfc, trimmed);
                }
            }
            return ifcInstance;
        }

        IECInstance AddCurve3D(IsmCurve3D curve, Dim dim)
        {
            if (curve is IsmLineSegment3D)
            {
                return AddCurve3D((IsmLineSegment3D)curve, dim);
            }
            if (curve is IsmCircularArc3D)
            {
                return AddCurve3D((IsmCircularArc3D)curve, dim);
            }
            if (curve is IsmPolyline3D)
            {
                return AddCurve3D((IsmPolyline3D)curve, dim);
            }
            if (curve is IsmCurveChain3D)
            {
                return AddCurve3D((IsmCurveChain3D)curve, dim);
            }

            // IfcConic, IfcBSplineCurve, and IfcOffsetCurve3D are not reasonable representations of the other
            // splines and sweeps, so just use a discrete approximation.

            IsmPolyline3D polyline = curve.ToDefaultPolyline();
            return AddCurve3D(polyline, dim);
        }

        IECInstance AddCurve3D(IsmLineSegment3D lineSegment, Dim dim)
        {
            IECInstance ifcInstance = AddInstance("IfcPolyline");
            IECArrayValue points = (IECArrayValue)ifcInstance["Points"];
            var pt = lineSegment.StartPoint;
            IECPropertyValue pv = points.Add();
            // For the 2D dimension Z is dropped and the point is projected onto the XY plane.
            if (dim == Dim._2)
            {
                pv.NativeValue = new DPoint3d(pt.X, pt.Y);
            }
            else
            {
                pv.NativeValue = new DPoint3d(pt.X, pt.Y, pt.Z);
            }
            pt = lineSegment.EndPoint;
            pv = points.Add();
            if (dim == Dim._2)
            {
                pv.NativeValue = new DPoint3d(pt.X, pt.Y);
            }
            else
            {
                pv.NativeValue = new DPoint3d(pt.X, pt.Y, pt.Z);
            }
            return ifcInstance;
        }

        IECInstance AddCurve3D(IsmCircularArc3D arc, Dim dim)
        {
            // Normalizing first means the sweep is non-negative relative to the R and T axes,
            // which is why senseAgreement below is always true.
            arc = arc.Normalized();               // Need to do this to get the correct rotation sense
            IECInstance ifcInstance = AddInstance("IfcCircle");
            SetDouble(ifcInstance, "Radius", arc.Radius);
            var pt = arc.Center;
            var rAxis = arc.RAxis;
            var tAxis = arc.TAxis;
            IECInstance point = AddAxis2Placement(pt, rAxis, tAxis, dim);
            AddRelationship("IfcConic_Position", ifcInstance, point);
            if (arc.SweepAngle == 2.0 * Math.PI)            // Full circle
            {
                return ifcInstance;
            }

            bool senseAgreement = true;
            double Trim1 = arc.StartAngle;
            // This trim receives the normalized end angle, StartAngle plus sweep, as in the 2D
            // overload.
            double Trim2 = IsmMath.NormalizeAngle(Trim1 + arc.SweepAngle);

            // Create an IfcTrimmedCurve to define an arc with circle trim points

            IECInstance ifcTrimmedCurve = AddInstance("IfcTrimmedCurve");
            AddRelationship("IfcTrimmedCurve_BasisCurve", ifcTrimmedCurve, ifcInstance);

            IECInstance trim1 = AddInstance("IfcParameterValue");
            SetDouble(trim1, "Value", Trim1 * (180.0 / Math.PI));
            AddRelationship("IfcTrimmedCurve_Trim1", ifcTrimmedCurve, trim1);

            IECInstance trim2 = AddInstance("IfcParameterValue");
            SetDouble(trim2, "Value", Trim2 * (180.0 / Math.PI));
            AddRelationship("IfcTrimmedCurve_Trim2", ifcTrimmedCurve, trim2);

            SetBoolean(ifcTrimmedCurve, "SenseAgreement", senseAgreement);
            SetInt(ifcTrimmedCurve, "MasterRepresentation", 1);

            return ifcTrimmedCurve;
        }

        IECInstance AddCurve3D(IsmPolyline3D polyline, Dim dim)
        {
            IECInstance ifcInstance = AddInstance("IfcPolyline");
            int count = polyline.PointCount;
            IECArrayValue points = (IECArrayValue)ifcInstance["Points"];
            for (int i = 0; i < count; i++)
            {
                var pt = polyline.Point(i);
                IECPropertyValue pv = points.Add();
                if (dim == Dim._2)
                {
                    pv.NativeValue = new DPoint3d(pt.X, pt.Y);
                }
                else
                {
                    pv.NativeValue = new DPoint3d(pt.X, pt.Y, pt.Z);
                }
            }
            return ifcInstance;
        }
    }
}
