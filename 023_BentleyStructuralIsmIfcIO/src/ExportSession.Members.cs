/*
 * Converts the structural model's members and their cross-sections into IFC entity instances for
 * one export session. ProcessCurveMembers and ProcessSurfaceMembers walk the model and pick an IFC
 * element class from each member's Use. They build a product representation from the member's
 * section or surface, then attach common data, material and features. Profiles become either
 * parametric IFC profiles or arbitrary outlines, and FindProfileDef and FindJoistRepresentationMap
 * cache results so that matching shapes and joist spans reuse one instance. m_ismToIfcDictionary
 * records each exported member and is also read to link materials, so materials must already be in
 * it when members are processed.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;





using Bentley.ECObjects.Instance;

using Bentley.ECObjects.Schema;



using Bentley.Structural.Ism.Api_5_0;

using Bentley.Structural.Ism.ApiImp;

using Bentley.Structural.Ism.IfcIO;







namespace Bentley.Structural.Ism.IfcIO

{
    partial class ExportSession: IDisposable

    {

        #region Location set up

        /// <summary>
        /// Builds the 2D placement for a parametric profile. The location comes from
        /// GetAxis2PlacementWithLocation, and RefDirection is the perimeter's start direction with
        /// zero Z, so a start direction of (0, 1) gives RefDirection (0, 1, 0). The caller keeps
        /// the instance returned by SetProfileDefPlacementRelationship, not the one passed in.
        /// </summary>
        IECInstance SetLocationDefaultShape(IsmCurve2D perimeter, IECInstance profileDef, IsmCurveMemberUse? curveMemberUse)
        {



            IECInstance axis2Placement = GetAxis2PlacementWithLocation(perimeter) ;

            IsmPoint2D startDirection = perimeter.StartDirection;
            SetDPoint3d(axis2Placement, "RefDirection", startDirection.X, startDirection.Y, 0.0);
            return SetProfileDefPlacementRelationship(profileDef, axis2Placement);



        }



        /// <summary>
        /// Differs from SetLocationDefaultShape only in RefDirection, which takes the start
        /// direction's Y as its first component and X as its second. A start direction of (0.6,
        /// 0.8) therefore gives RefDirection (0.8, 0.6, 0). AddParametricProfileDef calls this for
        /// the RoundedZ kind.
        /// </summary>
        IECInstance SetLocationZShape(IsmCurve2D perimeter, IECInstance profileDef, IsmCurveMemberUse? curveMemberUse)
        {
            IECInstance axis2Placement = GetAxis2PlacementWithLocation(perimeter);

            IsmPoint2D startDirection = perimeter.StartDirection;
            SetDPoint3d(axis2Placement, "RefDirection", startDirection.Y, startDirection.X, 0);
            return SetProfileDefPlacementRelationship(profileDef, axis2Placement);
        }

        /// <summary>
        /// Creates an IfcAxis2Placement2D whose Location is the section centre reported by
        /// GetLocationOfCenter. strongAxisOffset becomes the X component and axisDeal the Y
        /// component, so swapping the out arguments would move profiles along the other axis.
        /// </summary>
        private IECInstance GetAxis2PlacementWithLocation(IsmCurve2D perimeter)
        {
            
            double axisDeal;
            double strongAxisOffset;
            GetLocationOfCenter(perimeter, out axisDeal, out strongAxisOffset);
            IECInstance axis2Placement = AddInstance("IfcAxis2Placement2D");
            SetDPoint3d(axis2Placement, "Location", strongAxisOffset, axisDeal, 0.0);
            return axis2Placement;
        }

        #endregion

        #region Parametric Profile Definitions

        /// <summary>
        /// Chooses the IFC profile class for a constant section. A parametric or table section
        /// whose ParametricShapeKind is a listed kind gets the matching parametric profile with its
        /// dimensions and placement. Every other case, including a missing or unlisted kind and any
        /// other section type, falls back to an arbitrary outline built from the first surface of
        /// the section's shape. ProfileName and ProfileType are then set on whatever instance was
        /// returned.
        /// </summary>
        IECInstance AddParametricProfileDef(String name, IsmConstantSection section, IsmCurveMemberUse? curveMemberUse)
        {
            IECInstance parametricProfileDef;
            if (section is IsmParametricSection || section is IsmTableSection)
            {
                // The property comes back boxed. Null leaves the kind null, which the switch below
                // sends to the default branch, and a value that cannot be unboxed to
                // IsmParametricShapeKind throws InvalidCastException here.
                object rawShapeKind = ((IsmPropertyHolder)section).GetProperty("ParametricShapeKind");
                IsmParametricShapeKind? parametricShapeKind = null;

                if (rawShapeKind != null)
                {
                    parametricShapeKind = (IsmParametricShapeKind?) rawShapeKind;              
                }

                // Read before the switch, so every branch, including the default, requires the
                // section's Shape to be non-null and to have a surface at index 0.
                IsmCurve2D perimeter = section.Shape.Surface(0).Perimeter;

                
                switch (parametricShapeKind)
                {
                    case IsmParametricShapeKind.I:
                        parametricProfileDef = AddInstance("IfcIShapeProfileDef");
                        parametricProfileDef = SetIshapeDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationDefaultShape(perimeter, parametricProfileDef, curveMemberUse);                     

                        break;
                    case IsmParametricShapeKind.L:
                        parametricProfileDef = AddInstance("IfcLShapeProfileDef");
                        parametricProfileDef = SetLShapeDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationDefaultShape(perimeter, parametricProfileDef, curveMemberUse);
                        break;
                    case IsmParametricShapeKind.HollowCircle:
                        parametricProfileDef = AddInstance("IfcCircleHollowProfileDef");
                        parametricProfileDef = SetCircleHollowDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationDefaultShape(perimeter, parametricProfileDef, curveMemberUse);
                        break;
                    case IsmParametricShapeKind.C:
                        parametricProfileDef = AddInstance("IfcCShapeProfileDef");
                        parametricProfileDef = SetCShapeDimensions(section, parametricProfileDef);
                        // C shapes use SetLocationCShape rather than the default placement.
                        parametricProfileDef = SetLocationCShape(perimeter, parametricProfileDef, curveMemberUse);
                       break;
                    case IsmParametricShapeKind.SolidCircle:
                        parametricProfileDef = AddInstance("IfcCircleProfileDef");
                        parametricProfileDef = SetCircleShapeDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationDefaultShape(perimeter, parametricProfileDef, curveMemberUse);
                        break;
                    case IsmParametricShapeKind.HollowRectangle:
                        parametricProfileDef = AddInstance("IfcRectangleHollowProfileDef");
                        parametricProfileDef = SetHollowRectangleShapeDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationDefaultShape(perimeter, parametricProfileDef, curveMemberUse);
                        break;
                    case IsmParametricShapeKind.T:
                        parametricProfileDef = AddInstance("IfcTShapeProfileDef");
                        parametricProfileDef = SetTShapeDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationDefaultShape(perimeter, parametricProfileDef, curveMemberUse);
                        break;
                    case IsmParametricShapeKind.RoundedZ:
                        parametricProfileDef = AddInstance("IfcZShapeProfileDef");
                        parametricProfileDef = SetZShapeDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationZShape(perimeter, parametricProfileDef, curveMemberUse);
                        break;
                    case IsmParametricShapeKind.SolidRectangle:
                        parametricProfileDef = AddInstance("IfcRectangleProfileDef");
                        parametricProfileDef = SetRectangleDimensions(section, parametricProfileDef);
                        parametricProfileDef = SetLocationDefaultShape(perimeter, parametricProfileDef, curveMemberUse);
                        break;
                    // An unlisted or null kind is still exported as an outline of the first
                    // surface, so the shape is kept even without parametric dimensions.
                    default:
                        parametricProfileDef = AddInstance("IfcArbitraryClosedProfileDef");
                        parametricProfileDef = AddProfileDef(name, section.Shape.Surface(0), parametricProfileDef);
                        break;
                }
            }
            else
            {
                // Only the first surface is used on this path. Multi-surface shapes become
                // composite profiles only through the IsmShape2D overload of AddProfileDef.
                parametricProfileDef = AddInstance("IfcArbitraryClosedProfileDef");
                parametricProfileDef = AddProfileDef(name, section.Shape.Surface(0), parametricProfileDef);
            }
           
            SetString(parametricProfileDef, "ProfileName", name);
            
            SetInt(parametricProfileDef, "ProfileType", 1); // Attr_AREA = 1

            return parametricProfileDef;
        }

        /// <summary>
        /// Fills an existing closed-profile instance with the surface outline. With no holes, the
        /// given instance gets the outer curve and is returned. With holes, a new
        /// IfcArbitraryProfileDefWithVoids is created, named and typed here, and returned instead,
        /// so callers must use the return value. A surface with two holes gives one OuterCurve and
        /// two InnerCurves relationships on the new instance.
        /// </summary>
        IECInstance AddProfileDef(String name, IsmSurface2D shape, IECInstance arbitraryClosedProfileDef)
        {
            int holeCount = shape.HoleCount;

            if (holeCount == 0)
            {
                AddRelationship("IfcArbitraryClosedProfileDef_OuterCurve", arbitraryClosedProfileDef, AddCurve2D(shape.Perimeter));
                return arbitraryClosedProfileDef;
            }



            // The voids entity reuses the IfcArbitraryClosedProfileDef_OuterCurve relationship
            // because IFC defines IfcArbitraryProfileDefWithVoids as a subtype of
            // IfcArbitraryClosedProfileDef.
            IECInstance arbitraryProfileDefWithVoids = AddInstance("IfcArbitraryProfileDefWithVoids");
            SetInt(arbitraryProfileDefWithVoids, "ProfileType", 1); // Attr_AREA = 1
            SetString(arbitraryProfileDefWithVoids, "ProfileName", name);
            AddRelationship("IfcArbitraryClosedProfileDef_OuterCurve", arbitraryProfileDefWithVoids, AddCurve2D(shape.Perimeter));
            for (int i = 0; i < holeCount; i++)
            {
                IsmCurve2D holePerimeter = shape.HolePerimeter(i);
                AddRelationship("IfcArbitraryProfileDefWithVoids_InnerCurves", arbitraryProfileDefWithVoids, AddCurve2D(holePerimeter));
            }
            return arbitraryProfileDefWithVoids;
        }

        /// <summary>
        /// Builds a profile for a whole shape. A null shape or one with zero surfaces gives null,
        /// and one surface gives that surface's profile carrying the name. Several surfaces give an
        /// IfcCompositeProfileDef that carries the name, with each child built unnamed. A shape
        /// with three surfaces yields four profile instances: one composite and three children.
        /// </summary>
        IECInstance AddProfileDef(String name, IsmShape2D shape)
        {
            if (shape == null)
                return null;
            int surfaceCount = shape.SurfaceCount;
            if (surfaceCount == 0)
                return null;

            if (surfaceCount == 1)
                return AddProfileDef(name, shape.Surface(0));

            // Composite Profile
            IECInstance compositeProfileDef = AddInstance("IfcCompositeProfileDef");
            SetInt(compositeProfileDef, "ProfileType", 1); // Attr_AREA = 1
            SetString(compositeProfileDef, "ProfileName", name);
            for (int i = 0; i < surfaceCount; i++)
            {
                // Children get a null name so that only the composite carries ProfileName.
                IECInstance profileDef = AddProfileDef(null, shape.Surface(i));

                AddRelationship("IfcCompositeProfileDef_Profiles", compositeProfileDef, profileDef);
            }
            return compositeProfileDef;

        }

        /// <summary>
        /// Creates its own IfcArbitraryClosedProfileDef when the surface has no holes. With holes
        /// it behaves like the three-argument overload, adding one InnerCurves relationship per
        /// hole in HolePerimeter index order.
        /// </summary>
        IECInstance AddProfileDef(String name, IsmSurface2D shape)
        {
            int holeCount = shape.HoleCount;
            if (holeCount == 0) {
                IECInstance arbitraryClosedProfileDef = AddInstance("IfcArbitraryClosedProfileDef");
                SetInt(arbitraryClosedProfileDef, "ProfileType", 1);  //  1=Area, 2=Curve
                SetString(arbitraryClosedProfileDef, "ProfileName", name);
                AddRelationship("IfcArbitraryClosedProfileDef_OuterCurve", arbitraryClosedProfileDef, AddCurve2D(shape.Perimeter));
                return arbitraryClosedProfileDef;
            }
                

            IECInstance arbitraryProfileDefWithVoids = AddInstance("IfcArbitraryProfileDefWithVoids");
            SetInt(arbitraryProfileDefWithVoids, "ProfileType", 1);  // 1=Area, 2=Curve
            SetString(arbitraryProfileDefWithVoids, "ProfileName", name);
            AddRelationship("IfcArbitraryClosedProfileDef_OuterCurve", arbitraryProfileDefWithVoids, AddCurve2D(shape.Perimeter));
            for(int i = 0; i < holeCount; i++)
            {
                IsmCurve2D holePerimeter = shape.HolePerimeter(i);
                AddRelationship("IfcArbitraryProfileDefWithVoids_InnerCurves", arbitraryProfileDefWithVoids, AddCurve2D(holePerimeter));
            }
            return arbitraryProfileDefWithVoids;
        }

        /// <summary>
        /// Wraps a centroid-based profile in an IfcDerivedProfileDef that shifts it to the member's
        /// placement point and optionally mirrors it. The parent is referenced rather than rebuilt,
        /// so many derived profiles can point at one cached centroid profile.
        /// </summary>
        IECInstance AddDerivedProfileDef(IECInstance centroidProfileDef, IsmPoint2D placementPointOffset, IsmSectionPlacementPoint placementPoint, bool mirrored)
        {
            IECInstance derivedProfileDef = AddInstance("IfcDerivedProfileDef");
            SetInt(derivedProfileDef, "ProfileType", 1); // Attr_AREA = 1

            if (!centroidProfileDef["ProfileName"].IsNull)
            {
                // For a parent named P1, placement point FlangeCenterUFlange and mirrored true,
                // this gives "P1 FlangeCenterUFlange[Mirrored]", with no space before the bracket.
                // When the parent has no name, the derived profile gets none either.
                String name = centroidProfileDef["ProfileName"].StringValue + " " + placementPoint.ToString();
                if (mirrored)
                    name += "[Mirrored]";
                SetString(derivedProfileDef, "ProfileName", name);
            }

            AddRelationship("IfcDerivedProfileDef_ParentProfile", derivedProfileDef, centroidProfileDef);
            IECInstance transformOperator = AddCartesianTransformOperator2D(placementPointOffset, mirrored);
            AddRelationship("IfcDerivedProfileDef_Operator", derivedProfileDef, transformOperator);

            return derivedProfileDef;
        }

        /// <summary>
        /// The operator moves the profile by the negated offset, so an offset of (50, -100) gives
        /// LocalOrigin (-50, 100, 0), with scale fixed at 1.0.
        /// </summary>
        private IECInstance AddCartesianTransformOperator2D(IsmPoint2D placementPointOffset, bool mirrored)
        {
            IECInstance transformOperator = AddInstance("IfcCartesianTransformationOperator2D");

            // Mirroring is expressed only by setting Axis1 to (-1, 0, 0). When not mirrored, Axis1
            // is left unset.
            if (mirrored)
            {
                SetDPoint3d(transformOperator, "Axis1", -1, 0, 0);
            }
            SetDPoint3d(transformOperator, "LocalOrigin", -placementPointOffset.X, -placementPointOffset.Y, 0);
            SetDouble(transformOperator, "Scale", 1.0);
            return transformOperator;
        }

        /// <summary>
        /// Returns the cached profile for a shape, or creates and caches one if none matches.
        /// Lookup first tries the dictionary's own key equality, then scans every key with the
        /// tolerance-based Equals, so its cost grows linearly with the number of distinct shapes.
        /// Profiles created here have no name and are stored under the new shape. A null shape
        /// returns null and is never cached.
        /// </summary>
        IECInstance FindProfileDef(IsmShape2D shape)
        {
            if (shape == null)
                return null;

            // Find this shape in a dictionary. It may be an EQUALS shape.
            if (m_shapeProfileDefDictionary.ContainsKey(shape))
                return m_shapeProfileDefDictionary[shape];

            // One tenth of what IsmUnits reports as one millimetre, in API units. shapeTolerance
            // is passed as zero, giving no slack for that part of the comparison.
            double offsetTolerance = IsmUnits.OneMmInApiUnits() / 10;
            double shapeTolerance = 0;
            // Shapes whose offsets differ by less than 1/10 mm are treated as equal.
            foreach (IsmShape2D key in m_shapeProfileDefDictionary.Keys)
            {
                if (key.Equals(shape, shapeTolerance, offsetTolerance))
                    return m_shapeProfileDefDictionary[key];
            }
                        

            // Just add a new one
            String name = null;
            // AddProfileDef returns null for a shape with no surfaces. That null is cached too, so
            // later lookups of the same shape return null without rebuilding.
            IECInstance profileDef = AddProfileDef(name, shape);
            m_shapeProfileDefDictionary[shape] = profileDef;
            
            return profileDef;

        }
        #endregion


        #region Joists

        /// <summary>
        /// Two-level cache: the outer dictionary is keyed by joist, and each joist owns a map from
        /// span length to representation map. The inner map is created and stored the first time a
        /// joist is seen, even if building the representation later fails.
        /// </summary>
        IECInstance FindJoistRepresentationMap(IsmSteelJoist joist, double spanLength)
        {
            // Find the span map for this joist in a dictionary. It may be an EQUALS joist.
            Dictionary<double, IECInstance> spanMaps = null;
            if (m_joistRepresentationDictionary.ContainsKey(joist))
                spanMaps = m_joistRepresentationDictionary[joist];
            else
            {
                spanMaps = new Dictionary<double, IECInstance>();
                m_joistRepresentationDictionary[joist] = spanMaps;
            }

            if (spanMaps.ContainsKey(spanLength))
                return spanMaps[spanLength];

            // Spans closer than one millimetre share a map, so spans of L and L plus half a
            // millimetre reuse the first one built. The first matching key in enumeration order
            // wins.
            double spanLengthTolerance = IsmUnits.OneMmInApiUnits();
            foreach (double key in spanMaps.Keys)
            {
                if (Math.Abs(key - spanLength) < spanLengthTolerance)
                    return spanMaps[key];
            }
            
            // Just add a new one
            IECInstance ifcRepresentationMap = AddJoistRepresentationMap(joist, spanLength);
            // A null result from AddJoistRepresentationMap is stored as well, so the same span is
            // not retried.
            spanMaps[spanLength] = ifcRepresentationMap;


            return ifcRepresentationMap;

        }

        /// <summary>
        /// Builds a reusable IfcRepresentationMap for a joist of the given span by sweeping each
        /// chord and web member as a separate solid. Returns null if the joist geometry cannot be
        /// computed or the swept representation cannot be built.
        /// </summary>
        IECInstance AddJoistRepresentationMap(IsmSteelJoist joist, double spanLength)
        {
            IsmCurve2D outerProfileLocation;
            IsmCurve2D innerProfileLocation;
            List<IsmLineSegment2D> webSlopes;
            IsmShape2D outerProfileShape;
            IsmShape2D innerProfileShape;
            List<IsmShape2D> webSlopeShapes;

            if (!IsmGraphicsUtilities.GetJoistGeometry(joist, spanLength, 
                out outerProfileLocation, out innerProfileLocation, out webSlopes,
                out outerProfileShape, out innerProfileShape, out webSlopeShapes))
                return null;

            // Three parallel lists: entry i of each describes the same swept solid, so the adds
            // must stay in step. The outer and inner profiles come first, then the webs.
            List<IsmCurve3D> sweptAreaLocations = new List<IsmCurve3D>();
            List<IsmShape2D> sweptAreaShapes = new List<IsmShape2D>();
            List<IsmAxesOrientation3D> sweptAreaOrientations = new List<IsmAxesOrientation3D>();

            // Every part uses (0, 0, -1) as the first orientation vector, and the second is the
            // part's start direction crossed with it. For a start direction of (1, 0, 0), the
            // usual cross product gives (0, 1, 0).
            IsmPoint3D globalAxis = new IsmPoint3D(0, 0, -1);

            // The 2D joist geometry is lifted onto the XY plane before sweeping.
            IsmCurve3D outerProfileLocation3d = outerProfileLocation.MappedToXYPlane();
            sweptAreaLocations.Add(outerProfileLocation3d);
            sweptAreaShapes.Add(outerProfileShape);
            sweptAreaOrientations.Add(new IsmAxesOrientation3D(globalAxis, outerProfileLocation3d.StartDirection.CrossProduct(globalAxis)));

            IsmCurve3D innerProfileLocation3d = innerProfileLocation.MappedToXYPlane();
            sweptAreaLocations.Add(innerProfileLocation3d);
            sweptAreaShapes.Add(innerProfileShape);
            sweptAreaOrientations.Add(new IsmAxesOrientation3D(globalAxis, innerProfileLocation3d.StartDirection.CrossProduct(globalAxis)));


            int webSlopeNumber = webSlopes.Count;
            for (int i = 0; i < webSlopeNumber; i++)
            {
                IsmCurve3D webSlopeLocation3d = webSlopes[i].MappedToXYPlane();
                sweptAreaLocations.Add(webSlopeLocation3d);
                // webSlopeShapes is indexed with the web count, so it must hold at least as many
                // entries as webSlopes.
                sweptAreaShapes.Add(webSlopeShapes[i]);
                sweptAreaOrientations.Add(new IsmAxesOrientation3D(globalAxis, webSlopeLocation3d.StartDirection.CrossProduct(globalAxis)));
            }

            IECInstance ifcShapeRepresentation = AddSweptSolidShapeRepresentation(sweptAreaLocations, sweptAreaOrientations, sweptAreaShapes);
            if (ifcShapeRepresentation == null)
                return null;

            IECInstance ifcRepresentationMap = AddInstance("IfcRepresentationMap");
            AddRelationship("IfcRepresentationMap_MappedRepresentation", ifcRepresentationMap, ifcShapeRepresentation);

            // The mapping origin has a zero origin with vectors (1, 0, 0) and (0, 0, 1), so the
            // representation stays in its own coordinates.
            IECInstance identityAxis = AddAxis2Placement3D(0, 0, 0, 1, 0, 0, 0, 0, 1);

            AddRelationship("IfcRepresentationMap_MappingOrigin", ifcRepresentationMap, identityAxis);




            return ifcRepresentationMap;
        }

        #endregion

        #region Curve Members

        /// <summary>
        /// Exports every curve member, advancing progress before each one so that failed members
        /// still count toward the phase. An exception from one member is logged against that
        /// member, and the loop continues with the next.
        /// </summary>
        private void ProcessCurveMembers()
        {
            m_modelWriter.Progress.StartPhase(Resources.Progress_ExpCurveMembers, m_model.GetCurveMembers().Count);
            List<IsmCurveMember> curveMembers = m_model.GetCurveMembers();
            foreach(IsmCurveMember curveMember in curveMembers)
            {
                try
                {
                    m_modelWriter.Progress.IncPahseCounter();
                    ProcessCurveMember(curveMember);
                }
                catch (Exception ex) {
                    LogException(curveMember, ex);                
                }
            }
        }

        /// <summary>
        /// Maps the member's Use to an IFC element class. Columns and piles both become IfcColumn,
        /// and AddedPile becomes IfcPile. Braces and strip footings become IfcMember with an
        /// ObjectType label, and anything else becomes an unlabelled IfcMember.
        /// </summary>
        private void ProcessCurveMember(IsmCurveMember curveMember)
        {
            IECInstance ifcCurveMemberInstance = null;

            // A null Use is replaced by the enum value 0, so it lands on whichever case has that
            // value or, failing that, on default.
            switch (curveMember.Use ?? 0) {
                case IsmCurveMemberUse.Beam:
                    ifcCurveMemberInstance = ProcessBeam(curveMember);
                    break;
                case IsmCurveMemberUse.Column:
                case IsmCurveMemberUse.Pile:
                    ifcCurveMemberInstance = ProcessColumn(curveMember);
                    break;
                case IsmCurveMemberUse.AddedPile:
                    ifcCurveMemberInstance = ProcessPile(curveMember);
                    break;
                case IsmCurveMemberUse.HorizontalBrace:
                    ifcCurveMemberInstance = ProcessMember(curveMember, "Horizontal Brace");
                    break;
                case IsmCurveMemberUse.VerticalBrace:
                    ifcCurveMemberInstance = ProcessMember(curveMember, "Vertical Brace");
                    break;
                case IsmCurveMemberUse.StripFooting:
                    ifcCurveMemberInstance = ProcessMember(curveMember, "Strip Footing");
                    break;
                case IsmCurveMemberUse.Other:
                default:
                    ifcCurveMemberInstance = ProcessMember(curveMember, null);
                    break;
            }

            // Only members that produced an element are recorded and get features. A member whose
            // section or geometry is unsupported is dropped without a log entry here.
            if (ifcCurveMemberInstance != null)
            {
                // Indexer assignment overwrites any earlier entry for the same member.
                m_ismToIfcDictionary[curveMember] = ifcCurveMemberInstance;
                ProcessFeatures(curveMember, ifcCurveMemberInstance);
            }
        }

        /// <summary>
        /// ProcessBeam, ProcessColumn, ProcessPile and ProcessMember share one order. They build
        /// the representation first and return null if it fails, then create the element, set
        /// common data and link the material.
        /// </summary>
        private IECInstance ProcessBeam(IsmCurveMember curveMember) {

            IECInstance ifcProductRepresentation = AddCurveMemberRepresentation(curveMember);
            if (ifcProductRepresentation == null)
                return null;

            IECInstance ifcBeamInstance = AddInstance("IfcBeam");
            SetBuildingElementCommonData(ifcBeamInstance, ifcProductRepresentation, curveMember);
            SetMaterialOf(ifcBeamInstance, curveMember);

            return ifcBeamInstance;
        }

        private IECInstance ProcessColumn(IsmCurveMember curveMember)
        {
            IECInstance ifcProductRepresentation = AddCurveMemberRepresentation(curveMember);
            if (ifcProductRepresentation == null)
                return null;

            IECInstance ifcColumnInstance = AddInstance("IfcColumn");
            SetBuildingElementCommonData(ifcColumnInstance, ifcProductRepresentation, curveMember);
            SetMaterialOf(ifcColumnInstance, curveMember);
            
             return ifcColumnInstance;
        }

        private IECInstance ProcessPile(IsmCurveMember curveMember)
        {
            IECInstance ifcProductRepresentation = AddCurveMemberRepresentation(curveMember);
            if (ifcProductRepresentation == null)
                return null;

            IECInstance ifcColumnInstance = AddInstance("IfcPile");

            SetBuildingElementCommonData(ifcColumnInstance, ifcProductRepresentation, curveMember);
            SetMaterialOf(ifcColumnInstance, curveMember);

            // Among the curve-member builders, only piles set PredefinedType, and they do so after
            // the common data and material.
            SetInt(ifcColumnInstance, "PredefinedType", 4);
    

            return ifcColumnInstance;
        }

        private IECInstance ProcessMember(IsmCurveMember curveMember, String objectTypeLabel)
        {
            IECInstance ifcProductRepresentation = AddCurveMemberRepresentation(curveMember);
            if (ifcProductRepresentation == null)
                return null;

            IECInstance ifcMemberInstance = AddInstance("IfcMember");
            // The label is null for Other and unlisted uses.
            SetString(ifcMemberInstance, "ObjectType", objectTypeLabel);
            SetBuildingElementCommonData(ifcMemberInstance, ifcProductRepresentation, curveMember);
            SetMaterialOf(ifcMemberInstance, curveMember);

            return ifcMemberInstance;
        }

        // Check the section type for every curve member.
        IECInstance AddCurveMemberRepresentation(IsmCurveMember curveMember)
        {   
            // The joist test comes first. Sections that are neither joists, constant nor varying
            // produce no representation, so the member is skipped.
            IsmSection section = curveMember.Section;

            IsmSteelJoist joist = section as IsmSteelJoist;
            if (joist != null)
                return AddCurveMemberRepresentation(curveMember, joist);

            
            if (section is IsmConstantSection || section is IsmVaryingSection) 
                return AddCurveMemberRepresentation(curveMember, section);

            
            return null;
        }

        /// <summary>
        /// Builds an IfcProductRepresentation wrapping one swept solid. It returns null for members
        /// lacking a location or orientation, for varying sections with no segments or no start
        /// section, and for failed swept solids.
        /// </summary>
        IECInstance AddCurveMemberRepresentation(IsmCurveMember curveMember, IsmSection section) {
            IsmCurve3D location = curveMember.Location;
            IsmPoint3D memberOrientation = curveMember.Orientation;

            if (location == null || memberOrientation == null)
                return null;

            // The local axes follow the member: Z is its orientation vector, X its start
            // direction, and Y is Z crossed with X. For Z (0, 0, 1) and X (1, 0, 0), that gives Y
            // (0, 1, 0), a right-handed frame. The orientation object is built from Y and Z.
            IsmPoint3D zVec = memberOrientation;
            IsmPoint3D xVec = location.StartDirection;
            IsmPoint3D yVec = zVec.CrossProduct(xVec);
            IsmAxesOrientation3D orientation = new IsmAxesOrientation3D(yVec, zVec);
            
            // A missing placement point defaults to FlangeCenterUFlange and a missing mirror flag
            // to not mirrored, so every member gets a definite placement.
            IsmSectionPlacementPoint placementPoint = curveMember.PlacementPoint ?? IsmSectionPlacementPoint.FlangeCenterUFlange;
            bool mirrored = curveMember.MirrorShapeAboutYAxis ?? false;

            IECInstance sweptAreaSolid = null;

            IsmConstantSection constantSection = section as IsmConstantSection;
            if (constantSection != null)
            {
            sweptAreaSolid = AddSweptSolidShapeRepresentation(location, orientation, constantSection, placementPoint, mirrored, curveMember.Use);    
            }

            IsmVaryingSection varyingSection = section as IsmVaryingSection;
            if (varyingSection != null)
            {
                // Only whether the environment variable exists matters, so any value enables the
                // sectioned spine. It is read again for each varying-section member.
                bool generateSectionedSpine = (System.Environment.GetEnvironmentVariable("ISM_IFC_USE_SECTIONED_SPINE") != null);
                
                if (generateSectionedSpine)
                    sweptAreaSolid = AddSectionedSpine(location, orientation, varyingSection, placementPoint,  mirrored, curveMember.Use);
                else
                {
                    // Without the variable, a warning is logged and the member is swept with the
                    // start section of the first segment in order, so the taper is not
                    // represented.
                    AddLogMessage(section, "*W:Varying section was exported as constant section.", null);
                    List<IsmVaryingSectionSegment> segments = varyingSection.SegmentsInOrder;
                    
                    if (segments.Count == 0)
                        return null;
                        
                    IsmVaryingSectionSegment segment = segments[0];
                    IsmConstantSection firstSection = segment.StartSection;
                    if (firstSection == null)
                        return null;
                        
                    sweptAreaSolid = AddSweptSolidShapeRepresentation(location, orientation, firstSection, placementPoint,  mirrored, curveMember.Use);
                }
            }

            if (sweptAreaSolid == null)
                return null;
            IECInstance ifcProductRepresentation = AddInstance("IfcProductRepresentation");
            AddRelationship("IfcProductRepresentation_Representations", ifcProductRepresentation, sweptAreaSolid);
            return ifcProductRepresentation;
        }


        /// <summary>
        /// Links the element to the IFC material already exported for the member's material object.
        /// If that material has not been recorded in m_ismToIfcDictionary, the element is left
        /// without a material and nothing is logged.
        /// </summary>
        private void SetMaterialOf(IECInstance ifcElement, IsmCurveMember ismMember) {

            // The cast throws if Material is non-null and not an IsmObject.
            IsmObject ismMaterial = (IsmObject)ismMember.Material;
            if (ismMaterial == null)
                return;

            if (m_ismToIfcDictionary.ContainsKey(ismMaterial))
            {
                IECInstance ifcMaterial = m_ismToIfcDictionary[ismMaterial];
                SetMaterialOf(ifcElement, ifcMaterial, ismMaterial);
            }
        }

        #endregion

        #region SurfaceMembers

        /// <summary>
        /// Advances progress before each surface member, and an exception from one member is logged
        /// against that member without stopping the loop.
        /// </summary>
        void ProcessSurfaceMembers()
        {
            m_modelWriter.Progress.StartPhase(Resources.Progress_ExpSurfMembers, m_model.GetSurfaceMembers().Count);
            foreach (IsmSurfaceMember surfaceMember in m_model.GetSurfaceMembers())
            {
                try
                {
                    m_modelWriter.Progress.IncPahseCounter();
                    ProcessSurfaceMember(surfaceMember);
                }
                catch (Exception ex) {
                    LogException(surfaceMember, ex);                
                }
            }
        }

        private void ProcessSurfaceMember(IsmSurfaceMember surfaceMember)
        {
            IECInstance ifcSlabInstance = null;
            // Continuous and individual footings share PredefinedType 1, and mats use 2. Plates,
            // Other and any unlisted or null Use are exported through ProcessPlate.
            switch (surfaceMember.Use ?? 0)
            {
                case IsmSurfaceMemberUse.ContinuousFooting:
                case IsmSurfaceMemberUse.IndividualFooting:
                    ifcSlabInstance = ProcessFooting(surfaceMember, 1);
                    break;
                case IsmSurfaceMemberUse.Mat:
                    ifcSlabInstance = ProcessFooting(surfaceMember, 2);
                    break;
                case IsmSurfaceMemberUse.Slab:
                    ifcSlabInstance = ProcessSlab(surfaceMember);
                    break;
                case IsmSurfaceMemberUse.Wall:
                    ifcSlabInstance = ProcessWall(surfaceMember);
                    break;
                case IsmSurfaceMemberUse.Other:
                case IsmSurfaceMemberUse.Plate:
                default:
                    ifcSlabInstance = ProcessPlate(surfaceMember);
                    break;
            }

            if (ifcSlabInstance != null)
            {
                // Map from component pointers to Ifc pointers
                m_ismToIfcDictionary[surfaceMember] = ifcSlabInstance;
                ProcessFeatures(surfaceMember, ifcSlabInstance);
            }
        }

        /// <summary>
        /// The slab, footing and wall builders share one sequence. Each checks the summary, builds
        /// the representation and creates the element, then adds common data, material, modifier
        /// elements and openings. The summary is built once and passed to each later step, so all
        /// of them see the same data.
        /// </summary>
        private IECInstance ProcessSlab(IsmSurfaceMember surfaceMember)
        {
            IsmSurfaceMemberSummary summary = new IsmSurfaceMemberSummary(surfaceMember);
            // Eliminate any surface members that have no area
            if (!summary.IsValid)
                return null;

            IECInstance ifcProductRepresentation = AddSurfacePartRepresentation(surfaceMember, summary);
            if (ifcProductRepresentation == null)
                return null;

            IECInstance ifcSlabInstance = AddInstance("IfcSlab");
            SetBuildingElementCommonData(ifcSlabInstance, ifcProductRepresentation, surfaceMember);
            SetMaterialOf(ifcSlabInstance, surfaceMember);
            
            AddModifierElements(ifcSlabInstance, surfaceMember, summary);
            AddOpeningElements(ifcSlabInstance, surfaceMember, summary);
            


            return ifcSlabInstance;

        }

        private IECInstance ProcessFooting(IsmSurfaceMember surfaceMember, int predefinedTypeValue)
        {
            IsmSurfaceMemberSummary summary = new IsmSurfaceMemberSummary(surfaceMember);
            // Eliminate any surface members that have no area
            if (!summary.IsValid)
                return null;

            IECInstance ifcProductRepresentation = AddSurfacePartRepresentation(surfaceMember, summary);
            if (ifcProductRepresentation == null)
                return null;
           
            IECInstance foundingElement = AddInstance("IfcFooting");
            
            SetInt(foundingElement, "PredefinedType", predefinedTypeValue);

            // common data
            SetBuildingElementCommonData(foundingElement, ifcProductRepresentation, surfaceMember);
            SetMaterialOf(foundingElement, surfaceMember);
            AddModifierElements(foundingElement, surfaceMember, summary);
            AddOpeningElements(foundingElement, surfaceMember, summary);

            return foundingElement;
        }

        /// <summary>
        /// Walls follow the same sequence as ProcessSlab; the only difference is the IFC class
        /// created.
        /// </summary>
        private IECInstance ProcessWall(IsmSurfaceMember surfaceMember)
        {
            
            // Eliminate any surface members that have no area
            IsmSurfaceMemberSummary summary = new IsmSurfaceMemberSummary(surfaceMember);
            if (!summary.IsValid)
                return null;

            // Surface Shape
            IECInstance ifcProductRepresentation = AddSurfacePartRepresentation(surfaceMember, summary);
            if (ifcProductRepresentation == null)
                return null;

            IECInstance ifcSlabInstance = AddInstance("IfcWall");
                       
            // common data
            SetBuildingElementCommonData(ifcSlabInstance, ifcProductRepresentation, surfaceMember);
            SetMaterialOf(ifcSlabInstance, surfaceMember);
            AddModifierElements(ifcSlabInstance, surfaceMember, summary);
            AddOpeningElements(ifcSlabInstance, surfaceMember, summary);

            return ifcSlabInstance;
        }
        #endregion
    }



}
