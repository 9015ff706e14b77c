/*
 * Builds the IFC geometry, placement and project-header instances of an export session, and drives
 * the export itself. Execute saves the API units and switches them to match the user's unit
 * system. It then creates the organization, application, owner history, project, site and building
 * singletons, runs the material, section, story, member, rebar, proxy and grid steps, and writes
 * every accumulated instance to the IFC path. Solids are built recursively: AddSolidModel
 * dispatches on the space type, and boolean operands go back through AddSolidModel before they are
 * linked. Placements are IfcLocalPlacement instances chained to a parent, most often the
 * building's placement, which is looked up once and cached in m_buildingLocalPlacement.
 */
using System;
using System.Linq;
using System.Reflection;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Diagnostics;
using Bentley.Structural.Ism.Api_5_0;
using GeometryApp = Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.ApiImp;
using System.Xml.Linq;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.IfcIO
{
    partial class ExportSession : IDisposable
    {
        /// <summary>
        /// Turns a chain of 3D curves into an IfcCompositeCurve with one IfcCompositeCurveSegment
        /// for each curve that converts. A curve whose conversion returns null is skipped, so the
        /// composite can end up with fewer segments than the chain has curves, or with none.
        /// </summary>
        private IECInstance AddCurve3D(IsmCurveChain3D chain, Dim dim)
        {
            IECInstance compositeCurve = AddInstance("IfcCompositeCurve");
            SetInt(compositeCurve, "SelfIntersect", 0);
            int N = chain.CurveCount;
            for (int i = 0; i < N; i++)
            {
                IsmCurve3D curve = chain.Curve(i);
                IECInstance child = AddCurve3D(curve, dim);
                if ( child == null )
                    continue;

                IECInstance segment = AddInstance("IfcCompositeCurveSegment");
                AddRelationship("IfcCompositeCurve_Segments", compositeCurve, segment);
                // The next index wraps to the first curve, so the last segment's transition is
                // judged against the start of the chain; with N = 3, i = 2 gives next = 0. When N
                // is 1, the single curve is compared with itself.
                int next = (i + 1) % N;
                IsmCurve3D curve2 = chain.Curve(next);
                // Transition is 2 when this curve's end direction matches the next curve's start
                // direction within the tolerances 0.0 and 0.001 passed to Equals, and 1 otherwise.
                // The next curve is read from the chain even when its own conversion is skipped
                // later.
                bool flowsInto = curve.EndDirection.Equals(curve2.StartDirection, 0.0, 0.001);
                int transition = flowsInto ? 2 : 1;
                SetInt(segment, "Transition", transition);
                // Every segment follows its parent curve in that curve's own direction; the
                // composite never reverses a curve.
                SetBoolean(segment, "SameSense", true);
                AddRelationship("IfcCompositeCurveSegment_ParentCurve", segment, child);
                   
            }
            return compositeCurve;
        }

        /// <summary>
        /// Maps an ISM space or volume to an IFC solid by its SpaceType. Half spaces and both
        /// extrusion kinds go to their builders, and the six boolean kinds pass their operands to
        /// AddBooleanResult, which converts them back through this method, so nested booleans are
        /// built depth first. A null input gives null.
        /// </summary>
        private IECInstance AddSolidModel(IsmSpace3D volumeOrSpace)
        {
            if (volumeOrSpace == null)
                return null;

            switch (volumeOrSpace.SpaceType)
            {

                case IsmSpace3DType.space3DTypeHalfSpace:
                    return AddHalfSpaceSolid((IsmHalfPlaneSpace3D)volumeOrSpace);

                case IsmSpace3DType.space3DTypeSolidExtrusion:
                    return AddSweptAreaSolid((IsmSolidExtrusion3D)volumeOrSpace);

                case IsmSpace3DType.space3DTypeExtrusion:
                    return AddSweptAreaSolid((IsmVolumeExtrusion3D)volumeOrSpace);

                // The Space and Volume variants of difference, intersection and union produce the
                // same IFC output; only the cast differs.
                case IsmSpace3DType.space3DTypeSpaceDifference:
                    {
                        IsmSpaceDifference3D diff = (IsmSpaceDifference3D)volumeOrSpace;
                        IsmSpace3D difference1 = diff.FirstOperand;
                        IsmSpace3D difference2 = diff.SecondOperand;
                        return AddBooleanResult("DIFFERENCE", difference1, difference2);
                    }

                case IsmSpace3DType.space3DTypeSpaceIntersection:
                    {
                        IsmSpaceIntersection3D intersection = (IsmSpaceIntersection3D)volumeOrSpace;
                        IsmSpace3D intersection1 = intersection.FirstOperand;
                        IsmSpace3D intersection2 = intersection.SecondOperand;
                        return AddBooleanResult("INTERSECTION", intersection1, intersection2);
                    }

                case IsmSpace3DType.space3DTypeSpaceUnion:
                    {
                        IsmSpaceUnion3D union = (IsmSpaceUnion3D)volumeOrSpace;
                        IsmSpace3D union1 = union.FirstOperand;
                        IsmSpace3D union2 = union.SecondOperand;
                        return AddBooleanResult("UNION", union1, union2);
                    }

                case IsmSpace3DType.space3DTypeVolumeDifference:
                    {
                        IsmVolumeDifference3D diff = (IsmVolumeDifference3D)volumeOrSpace;
                        IsmSpace3D difference1 = diff.FirstOperand;
                        IsmSpace3D difference2 = diff.SecondOperand;
                        return AddBooleanResult("DIFFERENCE", difference1, difference2);
                    }

                case IsmSpace3DType.space3DTypeVolumeIntersection:
                    {
                        IsmVolumeIntersection3D intersection = (IsmVolumeIntersection3D)volumeOrSpace;
                        IsmSpace3D intersection1 = intersection.FirstOperand;
                        IsmSpace3D intersection2 = intersection.SecondOperand;
                        return AddBooleanResult("INTERSECTION", intersection1, intersection2);
                    }

                case IsmSpace3DType.space3DTypeVolumeUnion:
                    {
                        IsmVolumeUnion3D union = (IsmVolumeUnion3D)volumeOrSpace;
                        IsmSpace3D union1 = union.FirstOperand;
                        IsmSpace3D union2 = union.SecondOperand;
                        return AddBooleanResult("UNION", union1, union2);
                    }

                default:
                    // An unhandled type is logged with its type name and gives null, so any
                    // boolean built on top of it also comes back null.
                    AddLogMessage(null, Resources.Log_NotImpl, volumeOrSpace.SpaceType.ToString());
                    return null;
            }
        }

        /// <summary>
        /// Converts the first operand and then the second through AddSolidModel, and hands the
        /// resulting instances to the overload taking IECInstance operands; the overload is chosen
        /// by the static argument types. Either operand being null, before or after conversion,
        /// makes the result null.
        /// </summary>
        private IECInstance AddBooleanResult(
            string operation,
            IsmSpace3D firstOperand,
            IsmSpace3D secondOperand)
        {
            if (firstOperand == null || secondOperand == null)
                return null;

            IECInstance firstInstance = AddSolidModel(firstOperand);
            IECInstance secondInstance = AddSolidModel(secondOperand);
            return AddBooleanResult(operation, firstInstance, secondInstance);
        }

        /// <summary>
        /// Creates and returns an instance of IfcBooleanClippingResult or IfcBooleanResult 
        /// as appropriate.
        /// </summary>
        private IECInstance AddBooleanResult(
            string operation,
            IECInstance firstOperand,
            IECInstance secondOperand)
        {
            if (firstOperand == null || secondOperand == null)
                return null;

            int Operator;      //    0 => Union, 1 => Intersection, 2 => Difference
            // Any operation string other than these three exact upper-case names is logged and
            // gives null.
            switch (operation)
            {
                case "UNION":
                    Operator = 0;
                    break;

                case "INTERSECTION":
                    Operator = 1;
                    break;

                case "DIFFERENCE":
                    Operator = 2;
                    break;

                default:
                    AddLogMessage(null, Resources.Log_NotImpl, operation);
                    return null;
            }

            // The clipping subtype is used only for a DIFFERENCE whose first operand is a swept
            // area solid or already a clipping result, and whose second operand is a half space.
            // For example, an extrusion minus a half plane gives IfcBooleanClippingResult, and
            // that result minus another half plane gives one again. An extrusion minus another
            // extrusion gives IfcBooleanResult.
            bool isDifferenceOperation = operation == "DIFFERENCE";
            IECClass fo = firstOperand.ClassDefinition;
            IECClass swept = IfcSchema["IfcSweptAreaSolid"];
            IECClass clip = IfcSchema["IfcBooleanClippingResult"];
            // Is tests class inheritance, so solids from AddExtrudedAreaSolid and
            // AddRevolvedAreaSolid both qualify as swept area solids here.
            bool firstIsExtrudedAreaSolidOrIsClippingResult = fo.Is(swept) || fo.Is(clip);
            IECClass so = secondOperand.ClassDefinition;
            IECClass halfSpace = IfcSchema["IfcHalfSpaceSolid"];
            bool secondIsHalfSpace = so.Is(halfSpace);

            IECInstance booleanResult = null;
            if ( isDifferenceOperation && firstIsExtrudedAreaSolidOrIsClippingResult && secondIsHalfSpace)
            {
                booleanResult = AddInstance("IfcBooleanClippingResult");
            }
            else
            {
                booleanResult = AddInstance("IfcBooleanResult");
            }

            // Both subtypes take Operator 0, 1 or 2 from the switch above and link their operands
            // through the IfcBooleanResult relationships.
            SetInt(booleanResult, "Operator", Operator);
            AddRelationship("IfcBooleanResult_FirstOperand", booleanResult, firstOperand);
            AddRelationship("IfcBooleanResult_SecondOperand", booleanResult, secondOperand);
            return booleanResult;

        }


        /// <summary>
        /// Builds an IfcHalfSpaceSolid bounded by the plane through the reference point with the
        /// given unit normal. The plane's own coordinate system supplies the placement: its origin
        /// as location, its R axis as reference direction and its T axis as the plane's axis.
        /// </summary>
        private IECInstance AddHalfSpaceSolid(IsmHalfPlaneSpace3D halfPlaneSpace)
        {
            if (halfPlaneSpace == null)
            {
                return null;
            }

            IECInstance bottomPlane = AddInstance("IfcPlane");
            IsmPlane3D plane = new IsmPlane3D(halfPlaneSpace.UnitNormalVector, halfPlaneSpace.ReferencePoint);
            IsmCoordinateSystem3D cs = plane.CoordinateSystem;
            IECInstance bottomPlanePosition =
                AddAxis2Placement(cs.Origin, cs.RAxis, cs.TAxis, Dim._3);
            AddRelationship("IfcElementarySurface_Position", bottomPlane, bottomPlanePosition);

            IECInstance solid = AddInstance("IfcHalfSpaceSolid");
            AddRelationship("IfcHalfSpaceSolid_BaseSurface", solid, bottomPlane);
            SetBoolean(solid, "AgreementFlag", false);
            return solid;
        }

        /// <summary>
        /// Extrudes from startPoint along the orientation's T axis for extrusionLength. For
        /// example, start (0,0,0), T axis (0,0,1) and length 3 give a path ending at (0,0,3), which
        /// then goes to the overload below.
        /// </summary>
        private IECInstance AddExtrudedAreaSolid(
            IECInstance profileDef,
            IsmPoint3D startPoint,
            double extrusionLength,
            IsmAxesOrientation3D orientation)
        {
            IsmPoint3D pt1 = orientation.TAxis.Times(extrusionLength);
            IsmPoint3D pt2 = startPoint.Plus(pt1);
            IsmLineSegment3D extrusionPath = new IsmLineSegment3D(startPoint, pt2);
            return AddExtrudedAreaSolid(profileDef, extrusionPath, orientation);
        }

        private IECInstance AddExtrudedAreaSolid(
            IECInstance profileDef,
            IsmLineSegment3D extrusionPath,
            IsmAxesOrientation3D orientation)
        {
            // The Instance Diagram for IfcExtrudedAreaSolid has a Depth property that is of type 
            // IfcPositiveLengthMeasure. Therfore if extrusionPath.Length is <= 0 it will result in 
            // a validation error. There is nothing to export and we return a null ECInstance. 
            if (extrusionPath.Length == 0)
                return null;

            IECInstance instance = AddInstance("IfcExtrudedAreaSolid");

            AddRelationship("IfcSweptAreaSolid_SweptArea", instance, profileDef);
            IsmPoint3D pt = extrusionPath.StartPoint;
            // The placement's axis is the path's start direction and its reference direction is
            // the orientation's R axis, so the solid's local Z runs along the path.
            IsmPoint3D dir = extrusionPath.StartDirection;
            IsmPoint3D xRef = orientation.RAxis;
            IECInstance placement = AddAxis2Placement(pt, xRef, dir, Dim._3);
            AddRelationship("IfcSweptAreaSolid_Position", instance, placement);

            SetDouble(instance, "Depth", extrusionPath.Length);
            // ExtrudedDirection is local (0,0,1). Combined with the placement above, this makes
            // the solid extend from the path start, along the path, for Depth units.
            SetDPoint3d(instance, "ExtrudedDirection", 0, 0, 1);

            return instance;
            
        }

        /// <summary>
        /// Extrudes a 2D shape through thickness along the coordinate system's T axis, offset
        /// according to the placement. A shape with no profile definition from FindProfileDef gives
        /// null, and so does an unhandled placement, which is also logged.
        /// </summary>
        private IECInstance AddExtrudedAreaSolid(
            IsmShape2D shape,
            double thickness,
            IsmCoordinateSystem3D coordinateSystem,
            IsmExtrusionPlacement placement)
        {
            IECInstance profileDef = FindProfileDef(shape);
            if (profileDef == null)
            {
                return null;
            }

            // loc and dist are fractions of the thickness, measured along the coordinate system's
            // T axis from its origin. For center placement with a thickness of 20, the path runs
            // from -10 to +10. For top placement, it runs from -20 to 0, and for bottom placement
            // from 0 to 20.
            double loc = 0.0;
            double dist = 0.0;
            switch (placement)
            {
                case Bentley.Structural.Ism.Api_5_0.IsmExtrusionPlacement.Top:
                loc = -1;
                dist = 0;
                break;

                case Bentley.Structural.Ism.Api_5_0.IsmExtrusionPlacement.Center:
                loc = -0.5;
                dist = 0.5;
                break;

                case Bentley.Structural.Ism.Api_5_0.IsmExtrusionPlacement.Bottom:
                loc = 0;
                dist = 1;
                break;

                default:
                AddLogMessage(null, Resources.Log_NotImpl, placement.ToString());
                return null;
            }

            IsmPoint3D startPoint = coordinateSystem.Origin;
            IsmPoint3D tAxis = coordinateSystem.TAxis;
            // For thickness 20 and Top placement, pt1 is the origin minus 20 times T and pt2 is
            // the origin. A thickness of 0 makes both points equal, and the resulting zero-length
            // path makes the overload below return null.
            IsmPoint3D pt1 = startPoint.Plus(tAxis.Times(thickness * loc));
            IsmPoint3D pt2 = startPoint.Plus(tAxis.Times(thickness * dist));
            IsmLineSegment3D path = new GeometryApp.IsmLineSegment3D(pt1, pt2);

            // Passing coordinateSystem.Axes makes the coordinate system's R axis the solid's
            // reference direction.
            return AddExtrudedAreaSolid(profileDef, path, coordinateSystem.Axes);
        }

        /// <summary>
        /// The base surface is cast to IsmShape2D, so a surface of another type throws
        /// InvalidCastException instead of returning null.
        /// </summary>
        private IECInstance AddSweptAreaSolid(IsmSolidExtrusion3D extrusion)
        {
            if (extrusion == null)
                return null;

            return AddExtrudedAreaSolid((IsmShape2D)extrusion.BaseSurface, extrusion.Thickness,
                extrusion.CoordinateSystem, extrusion.Placement); 
        }

        /// <summary>
        /// Same as the solid-extrusion overload, except that the base shape is already a 2D shape
        /// and needs no cast.
        /// </summary>
        private IECInstance AddSweptAreaSolid(IsmVolumeExtrusion3D extrusion)
        {
            if (extrusion == null)
                return null;

            return AddExtrudedAreaSolid(extrusion.BaseShape, extrusion.Thickness,
                extrusion.CoordinateSystem, extrusion.Placement); 
        }

        /// <summary>
        /// Builds an IfcRevolvedAreaSolid whose placement sits at the arc's start point and whose
        /// revolution axis passes through the arc center along the arc's T axis. The arc is
        /// normalized first, so every later read of start point, direction, center and sweep angle
        /// uses the normalized arc.
        /// </summary>
        private IECInstance AddRevolvedAreaSolid(
            IECInstance profileDef,
            IsmCircularArc3D arc,
            IsmAxesOrientation3D orientation)
        {
            arc = arc.Normalized();

            IECInstance revolvedInstance = AddInstance("IfcRevolvedAreaSolid");

            AddRelationship("IfcSweptAreaSolid_SweptArea", revolvedInstance, profileDef);

            // The orientation is adjusted to the arc's start direction, and its R and S axes then
            // span the coordinate system built at the arc start.
            IsmAxesOrientation3D adjustedOrientation = orientation.FixedForTAxis(arc.StartDirection);
            IsmPoint3D rAxis = adjustedOrientation.TAxis;
            IsmPoint3D sAxis = adjustedOrientation.SAxis;
            IsmPoint3D rvAxis = adjustedOrientation.RAxis;

            IsmPoint3D startPoint = arc.StartPoint;
            IsmCoordinateSystem3D arcCS = new IsmCoordinateSystem3D(startPoint, rvAxis, sAxis);

            IsmPoint3D csOrigin = arcCS.Origin;
            IsmPoint3D csRAxis = arcCS.RAxis;
            IsmPoint3D csTAxis = arcCS.TAxis;
            IECInstance placement = AddAxis2Placement(csOrigin, csRAxis, csTAxis, Dim._3);

            AddRelationship("IfcSweptAreaSolid_Position", revolvedInstance, placement);

            IECInstance axisPlacement = AddInstance("IfcAxis1Placement");
            // Center and axis are taken into arcCS local coordinates and their Z parts are written
            // as 0. This puts the revolution axis in the placement's XY plane, the plane in which
            // the profile lies.
            IsmPoint3D center = arcCS.ToLocalCoordinates(arc.Center);
            SetDPoint3d(axisPlacement, "Location", center.X, center.Y, 0.0);

            IsmPoint3D endOfAxis = arcCS.ToLocalVector(arc.TAxis);
            SetDPoint3d(axisPlacement, "Axis", endOfAxis.X, endOfAxis.Y, 0.0);

            AddRelationship("IfcRevolvedAreaSolid_Axis", revolvedInstance, axisPlacement);

            // The sweep angle is converted from radians to degrees; for example, π/2 gives 90.
            SetDouble(revolvedInstance, "Angle", arc.SweepAngle * 180.0 / Math.PI); // convert from Radians to Degrees

            return revolvedInstance;
        }


        /// <summary>
        /// Sweeps a disk of the given radius along the base curve, converted as a 3D curve; if that
        /// conversion gives null, no solid is created. Values 0 and 1 are written as the start and
        /// end of the directrix parameter range.
        /// </summary>
        private IECInstance AddSweptDiskItem(IsmCurve3D baseCurve, double radius)
        {
            IECInstance polylineInstance = AddCurve3D(baseCurve, Dim._3);
            if (polylineInstance == null)
                return null;

            IECInstance instance = AddInstance("IfcSweptDiskSolid");
            AddRelationship("IfcSweptDiskSolid_Directrix", instance, polylineInstance);
            SetDouble(instance, "Radius", radius);
            SetDouble(instance, "StartParam", 0.0);
            SetDouble(instance, "EndParam", 1.0);
            return instance;
        }


        /// <summary>
        /// A placement with no parent is absolute, expressed in world coordinates.
        /// </summary>
        private IECInstance AddGlobalObjectPlacement()
        {
            return AddRelativeObjectPlacement(null);
        }

        /// <summary>
        /// Creates an IfcLocalPlacement with an identity relative placement: origin (0,0,0),
        /// reference direction (1,0,0) and axis (0,0,1). With a parent it coincides with the
        /// parent's placement; with null it gets no PlacementRelTo link.
        /// </summary>
        private IECInstance AddRelativeObjectPlacement(IECInstance placeRelativeTo)
        {
            IECInstance instance = AddInstance("IfcLocalPlacement");
            if (placeRelativeTo != null)
                AddRelationship("IfcLocalPlacement_PlacementRelTo", instance, placeRelativeTo);

            IECInstance rel =
                AddAxis2Placement3D(0, 0, 0, 1, 0, 0, 0, 0, 1);
            AddRelationship("IfcLocalPlacement_RelativePlacement", instance, rel);

            return instance;
        }
        /// <summary>
        /// Like the overload above, except that the relative placement uses the given origin, with
        /// the R axis as reference direction and the T axis as Z axis.
        /// </summary>
        private IECInstance AddRelativeObjectPlacement(
            IECInstance placeRelativeTo,
            IsmPoint3D origin,
            IsmPoint3D rAxis,
            IsmPoint3D tAxis)
        {
            IECInstance instance = AddInstance("IfcLocalPlacement");
            if (placeRelativeTo != null)
                AddRelationship("IfcLocalPlacement_PlacementRelTo", instance, placeRelativeTo);

            // AddAxis2Placement3D takes the location first, then the reference direction, then the
            // axis.
            IECInstance rel =
                AddAxis2Placement3D(origin.X, origin.Y, origin.Z, rAxis.X, rAxis.Y, rAxis.Z,
                    tAxis.X, tAxis.Y, tAxis.Z);
            AddRelationship("IfcLocalPlacement_RelativePlacement", instance, rel);

            return instance;
        }


        /// <summary>
        /// Returns an instance of IfcLocalPlacement
        /// that is relative to the IfcBuilding.
        /// </summary>
        private IECInstance AddBuildingRelativeObjectPlacement()
        {
            // The building's placement is looked up on the first call and cached for all later
            // calls. This relies on the building singleton from SetupIfcProjectStructure, which
            // Execute runs before any Process step.
            if (m_buildingLocalPlacement == null)
                m_buildingLocalPlacement = FindRelationshipTarget(m_buildingSingleton, "IfcProduct_ObjectPlacement");

            return AddRelativeObjectPlacement(m_buildingLocalPlacement);
        }

        private IECInstance AddBuildingRelativeObjectPlacement(
            IsmPoint3D origin,
            IsmPoint3D rAxis,
            IsmPoint3D tAxis)
        {
            if (m_buildingLocalPlacement == null)
                m_buildingLocalPlacement = FindRelationshipTarget(m_buildingSingleton, "IfcProduct_ObjectPlacement");

            return AddRelativeObjectPlacement(m_buildingLocalPlacement, origin, rAxis, tAxis);
        }

        /// <summary>
        /// Each product gets its own new placement coinciding with the building's, rather than
        /// sharing one placement instance.
        /// </summary>
        private void PlaceInBuilding(IECInstance ifcProduct)
        {
            IECInstance p = AddBuildingRelativeObjectPlacement();
            AddRelationship("IfcProduct_ObjectPlacement", ifcProduct, p);
        }

        private void PlaceInBuilding(
            IECInstance ifcProduct,
            IsmPoint3D origin,
            IsmPoint3D rAxis,
            IsmPoint3D tAxis)
        {
            IECInstance p = AddBuildingRelativeObjectPlacement(origin, rAxis, tAxis);
            AddRelationship("IfcProduct_ObjectPlacement", ifcProduct, p);
        }

        /// <summary>
        /// The existing ObjectPlacement of inProduct becomes the parent, so inProduct must be
        /// placed before productToPlace.
        /// </summary>
        private void PlaceInProduct(IECInstance productToPlace, IECInstance inProduct)
        {
            IECInstance placeRelativeTo = FindRelationshipTarget(inProduct, "IfcProduct_ObjectPlacement");
            IECInstance p = AddRelativeObjectPlacement(placeRelativeTo);
            AddRelationship("IfcProduct_ObjectPlacement", productToPlace, p);
        }

        /// <summary>
        /// Gives productToPlace a globally located IfcLocalPlacement.
        /// </summary>
        private void PlaceGlobally(IECInstance productToPlace)
        {
            IECInstance p = AddGlobalObjectPlacement();
            AddRelationship("IfcProduct_ObjectPlacement", productToPlace, p);
        }
        
        /// <summary>
        /// Writes only a location and a reference direction; a 2D placement has no axis here.
        /// </summary>
        private IECInstance AddAxis2Placement2D(double x, double y, double x1, double y1)
        {
            IECInstance instance = AddInstance("IfcAxis2Placement2D");
            SetDPoint2d(instance, "Location", x, y);
            SetDPoint2d(instance, "RefDirection", x1, y1);
            return instance;
        }

        /// <summary>
        /// The first triple is the location, the second the reference direction and the third the Z
        /// axis. Axis is written from the third triple even though it is set before RefDirection.
        /// </summary>
        private IECInstance AddAxis2Placement3D(double x, double y, double z, double x1, double y1, double z1,
            double x2, double y2, double z2)
        {
            IECInstance instance = AddInstance("IfcAxis2Placement3D");
            SetDPoint3d(instance, "Location", x, y, z);
            SetDPoint3d(instance, "Axis", x2, y2, z2);
            SetDPoint3d(instance, "RefDirection", x1, y1, z1);
            return instance;
        }

        /// <summary>
        /// With Dim._3 all three vectors are written. Otherwise only the X and Y parts of the
        /// location and reference direction are used, and the axis is ignored.
        /// </summary>
        private IECInstance AddAxis2Placement(
            IsmPoint3D location,
            IsmPoint3D refDirection,
            IsmPoint3D axis,
            Dim dim)
        {
            if (dim == Dim._3)
                return AddAxis2Placement3D(location.X, location.Y, location.Z, refDirection.X, refDirection.Y, refDirection.Z,
                    axis.X, axis.Y, axis.Z);
            else
                return AddAxis2Placement2D(location.X, location.Y, refDirection.X, refDirection.Y);
        }

        /// <summary>
        /// Copies a local coordinate system into an IfcCartesianTransformationOperator3D: the R, S
        /// and T axes become Axis1, Axis2 and Axis3, and the origin becomes LocalOrigin. No scale
        /// is set.
        /// </summary>
        private IECInstance AddCartesianTransformationOperator3D(IsmCoordinateSystem3D localCoordinateSystem)
        {
            IsmAxesOrientation3D axes = localCoordinateSystem.Axes;
            IECInstance transform = AddInstance("IfcCartesianTransformationOperator3D");
            SetDPoint3d(transform, "Axis1", axes.RAxis.ToDPoint3d());
            SetDPoint3d(transform, "Axis2", axes.SAxis.ToDPoint3d());
            SetDPoint3d(transform, "LocalOrigin", localCoordinateSystem.Origin.ToDPoint3d());
            SetDPoint3d(transform, "Axis3", axes.TAxis.ToDPoint3d());
            return transform;
        }

        /// <summary>
        /// The current API units are saved before anything changes them and are restored in the
        /// finally block, so they come back even when a step throws. A throw also skips
        /// WriteEcToIfcFile, so no file is written.
        /// </summary>
        private void Execute()
        {
            IsmLengthUnit lengthUnit;
            IsmForceUnit forceUnit;
            IsmMassUnit massUnit;
            IsmAngleUnit angleUnit;
            IsmTemperatureUnit temperatureUnit;
            IsmUnits.GetApiUnits(out lengthUnit, out forceUnit, out massUnit, out angleUnit, out temperatureUnit);

            try
            {
                SetupApiUnitsToMatchUserUnits();

                // The project structure comes first because the building-relative placements need
                // the building singleton it creates, and the singletons must exist before anything
                // links to them. The file is written only after every step has added its
                // instances.
                SetupIfcProjectStructure();
                ProcessMaterials();
                ProcessSections();
                ProcessStories();
                ProcessCurveMembers();
                ProcessSurfaceMembers();
                // Rebar is exported only when the options ask for it.
                if (m_options.IncludeRebar)
                    ProcessRebar();
                ProcessProxies();
                ProcessGrids();

                WriteEcToIfcFile();
            }
            finally
            {
                IsmUnits.SetApiUnits(lengthUnit, forceUnit, massUnit, angleUnit, temperatureUnit);
            }
        }

        /// <summary>
        /// Sets the API's units to match the unit system in use by the user in GTP.
        /// 
        /// For example, if the user is using Metric 200, then, units will be set as follows:
        ///     length unit will be set to cm
        ///     force unit will be set to N
        ///     mass unit will be set to kg
        /// </summary>
        private void SetupApiUnitsToMatchUserUnits()
        {
            // Only the English, Metric200 and Metric300 user systems change the API units; any
            // other value leaves in place the units Execute saved. Metric200 and Metric300 differ
            // only in force, newton versus kilonewton, and all three use degrees for angles.
            IsmUserUnits u = Bentley.Structural.Ism.ApiImp.IsmUnits.GetUserUnits();
            switch (u)
            {
                case IsmUserUnits.user_uEnglish:
                    Bentley.Structural.Ism.ApiImp.IsmUnits.SetApiUnits(IsmLengthUnit.length_uFeet, IsmForceUnit.force_uPound, IsmMassUnit.mass_uLbm, IsmAngleUnit.angle_uDegree, IsmTemperatureUnit.temp_uDegreeF);
                    break;

                case IsmUserUnits.user_uMetric200:
                    Bentley.Structural.Ism.ApiImp.IsmUnits.SetApiUnits(IsmLengthUnit.length_uCentimeter, IsmForceUnit.force_uNewton, IsmMassUnit.mass_uKilogram, IsmAngleUnit.angle_uDegree, IsmTemperatureUnit.temp_uDegreeC);
                    break;

                case IsmUserUnits.user_uMetric300:
                    Bentley.Structural.Ism.ApiImp.IsmUnits.SetApiUnits(IsmLengthUnit.length_uCentimeter, IsmForceUnit.force_uKilonewton, IsmMassUnit.mass_uKilogram, IsmAngleUnit.angle_uDegree, IsmTemperatureUnit.temp_uDegreeC);
                    break;
            }
        }


        private void WriteEcToIfcFile()
        {
            // Every instance accumulated in m_ifcInstances during the session is written, in one
            // call, to the path given in the options.
            m_modelWriter.WriteIFC(m_ifcInstances, m_options.IfcPath); 
        }

        private void SetupIfcProjectStructure()
        {
            // Order matters here. The organization must exist before the application links to it
            // as developer, and the person-and-organization and the application must exist before
            // the owner history links to both. The context must exist before the project links to
            // it, the site is created under the project, and the building under the site.
            AddBentleyOrganizationSingleton();
            AddPersonAndOrganizationSingleton();
            AddModelGeometricRepresentationContextSingleton();
            AddApplicationSingleton();
            AddOwnerHistorySingleton();
            IECInstance ifcProject = AddIfcProjectSingleton();
            IECInstance ifcSite = AddIfcSiteSingleton(ifcProject); 
            AddIfcBuildingSingleton(ifcSite);
        }

        private void AddBentleyOrganizationSingleton()
        {
            IECInstance organization = AddInstance("IfcOrganization");
            SetString(organization, "Name", "Bentley Systems, Inc.");
            m_bentleyOrganizationSingleton = organization;
        }

        /// <summary>
        /// Adds an instance of IfcPersonAndOrganization. This instance relates a "person" with a
        /// "organization". 
        /// </summary>
        /// <remarks>Person is an instance of IfcPerson and is related to IfcPersonAndOrganization
        /// via an instance property named ThePerson.
        /// 
        /// o is an instance of IfcOrganization and is related to 
        /// IfcPersonAndOrganization via an instance property called
        /// TheOrganization.
        /// </remarks>
        private void AddPersonAndOrganizationSingleton()
        {
            IECInstance person = AddInstance("IfcPerson");
            // The given name and the organization name come from the running account's user name
            // and domain name.
            SetString(person, "GivenName", Environment.UserName);

            IECInstance o = AddInstance("IfcOrganization");
            SetString(o, "Name", Environment.UserDomainName);

            IECInstance pao = AddInstance("IfcPersonAndOrganization");
            AddRelationship("IfcPersonAndOrganization_ThePerson", pao, person);
            AddRelationship("IfcPersonAndOrganization_TheOrganization", pao, o);

            m_personAndOrganizationSingleton = pao;
        }

        /// <summary>
        /// Extract the version number from the executing assembly.
        /// </summary>
        private String GetProductVersionString()
        {
            // The version comes from the file holding the executing assembly;
            // FileVersionInfo.ProductVersion is null when that file has no version resource.
            Assembly executing = Assembly.GetExecutingAssembly();
            FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(executing.Location);
            string s = fvInfo.ProductVersion;
            return s;
        }

        private void AddApplicationSingleton()
        {
            IECInstance app = AddInstance("IfcApplication");
            AddRelationship("IfcApplication_ApplicationDeveloper", app, m_bentleyOrganizationSingleton);

            String versionString = GetProductVersionString();
            SetString(app, "Version", versionString);

            SetString(app, "ApplicationFullName", "Structural Synchronizer");
            // The identifier is the application's full name, a space and the version string.
            SetString(app, "ApplicationIdentifier", "Structural Synchronizer " + versionString);

            m_applicationSingleton = app;
        }

        private void AddOwnerHistorySingleton()
        {
            IECInstance oh = AddInstance("IfcOwnerHistory");
            AddRelationship("IfcOwnerHistory_OwningUser", oh, m_personAndOrganizationSingleton);
            AddRelationship("IfcOwnerHistory_OwningApplication", oh, m_applicationSingleton);
            SetInt(oh, "ChangeAction", 0);
            DateTime now = DateTime.UtcNow;
            DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);
            // Seconds since the Unix epoch, measured from the current UTC time and truncated by
            // the int cast; for example, 90.7 seconds becomes 90.
            int secondsSinceUnixEpoch = (int) now.Subtract(unixEpoch).TotalSeconds;
            SetInt(oh, "CreationDate", secondsSinceUnixEpoch);
            m_ownerHistorySingleton = oh;
        }

        private void AddModelGeometricRepresentationContextSingleton()
        {
            // The model context is three-dimensional, and its world coordinate system is the
            // identity placement at the origin.
            IECInstance m = AddInstance("IfcGeometricRepresentationContext");
            SetString(m, "ContextType", "Model");
            SetInt(m, "CoordinateSpaceDimension", 3);
            IECInstance ifcWorld =
                AddAxis2Placement3D(0, 0, 0, 1, 0, 0, 0, 0, 1);
            AddRelationship("IfcGeometricRepresentationContext_WorldCoordinateSystem",
                m, ifcWorld);

            m_geometricRepresentationContextSingleton = m;
        }

        private IECInstance AddIfcProjectSingleton()
        {
            IECInstance project = AddInstance("IfcProject");

            // The IFC requires that IfcProject should have a GlobalId property set and since we need 
            // to keep the GlobalId of the IfcProject instance in the EC instance, we are using the 
            // GuidFromIsmId util method to generate the project's guid. Hopefully any
            // application that reads this ifc file can handle the case where the first character in 
            // GlobalId value is not alphabetical.
            System.Guid projectGuid = GuidFromIsmId("{PROJECT}");
            // The GUID is written in the compressed 64-character-set string form that IFC uses for
            // GlobalId.
            String global64 = GuidIFC.GuidToString64(projectGuid);
            SetString(project, "GlobalId", global64);
            SetOwnerHistory(project);

            SetString(project, "Name", "(no name)");

            AddRelationship("IfcProject_RepresentationContexts", project,
                m_geometricRepresentationContextSingleton);

            // The units are built here through ProcessUnitsInContext, which in an Execute run
            // happens after SetupApiUnitsToMatchUserUnits has set the API units.
            AddRelationship("IfcProject_UnitsInContext", project, ProcessUnitsInContext());

            return project;
        }

    }

}
