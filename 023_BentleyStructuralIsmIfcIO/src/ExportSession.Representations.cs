/*
 * Converts structural geometry into IFC shape-representation instances for the export session,
 * building each as an EC instance and linking it to its parts through named relationships.
 * Profiles are looked up or created first; solids are then built from them and attached as items
 * of a representation identified as "Body". Compound paths are split into primitive curves. The
 * axis orientation is carried from each primitive's end to the next primitive's start, so
 * consecutive cross-sections stay continuous. Logging helpers tag messages with the element being
 * written, and Dispose releases the model writer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.Structural.Ism.Api_5_0;
using FileInfo = System.IO.FileInfo;
using Path = System.IO.Path;
using System.Windows.Forms;
using Bentley.DgnPlatformNET;

namespace Bentley.Structural.Ism.IfcIO {
    internal partial class ExportSession : IDisposable
    {

        /// <summary>
        /// Pairs a profile definition instance with its mirrored counterpart under one key.
        /// </summary>
        private class ProfileDefs
        {
            public IECInstance Regular;
            public IECInstance Mirrored;
        }

        /// <summary>
        /// Each member's value equals the dimension count; callers here pass Dim._3 for
        /// three-dimensional curves and placements.
        /// </summary>
        private enum Dim { _2 = 2, _3 = 3 }

        /// <summary>
        /// Builds the chain curve set, shape representation, product definition shape and product,
        /// linking each to the next. An empty curve sequence still produces a curve set with no
        /// elements.
        /// </summary>
        private void AddGeomCurveSetRepresentation(IECInstance ifcProduct,
            IEnumerable<IECInstance> ifcCurves, String reprID) {
            IECInstance geomCurveSet = AddInstance("IfcGeometricCurveSet");

            foreach (IECInstance ifcCurve in ifcCurves) {
                AddRelationship("IfcGeometricSet_Elements", geomCurveSet, ifcCurve);
            }

            IECInstance shapeRepr = AddShapeRepresentation(reprID, "GeometricCurveSet",
                null, geomCurveSet);

            IECInstance prodDefShape = AddInstance("IfcProductDefinitionShape");
            AddRelationship("IfcProductRepresentation_Representations", prodDefShape,
                shapeRepr);
            AddRelationship("IfcProduct_Representation", ifcProduct, prodDefShape);
        }

        /// <summary>
        /// Returns null when no geometry yields a usable item, so the caller gets no Body
        /// representation rather than an empty one.
        /// </summary>
        private IECInstance AddBodyRepresentation(List<IsmGeometric3D> geometry)
        {
            var representationItems = AddRepresentationItems(geometry);
            if (representationItems == null)
                return null;
            return AddShapeRepresentation("Body", null, representationItems, null);
        }

        /// <summary>
        /// Never returns an empty list: null input, empty input and input whose items were all
        /// skipped each give null.
        /// </summary>
        private List<IECInstance> AddRepresentationItems(List<IsmGeometric3D> geometry)
        {
            if (geometry == null || geometry.Count == 0)
                return null;
            var representationItems = new List<IECInstance>();
            foreach (var item in geometry)
            {
                var i = AddRepresentationItem(item);
                if (i != null)
                    representationItems.Add(i);
            }
            if (representationItems.Count == 0)
                return null;
            return representationItems;
        }
        /// <summary>
        /// Only curves and space solids produce items; points and any other subtype give null and
        /// are dropped by the caller.
        /// </summary>
        private IECInstance AddRepresentationItem(IsmGeometric3D geometry)
        {
            if (geometry == null)
                return null;
            if (geometry is IsmPoint3D)
                return null; // points cannot be a representationItem
            if (geometry is IsmCurve3D)
                return AddCurve3D((IsmCurve3D)geometry, Dim._3);
            if (geometry is IsmSpace3D)
                return AddSolidModel((IsmSpace3D)geometry);
            // other subtypes of IsmGeometric3D are not supported for representation items.
            return null;
        }

        /// <summary>
        /// The profile lookup runs before any instance is created, so a missing profile leaves no
        /// orphan representation behind.
        /// </summary>
        private IECInstance AddSweptSolidShapeRepresentation(
          IsmCurve3D location,
          IsmAxesOrientation3D orientation,
          IsmConstantSection section,
          IsmSectionPlacementPoint placementPoint,
          bool mirrored,
          IsmCurveMemberUse? curveMemberUse)
        {

            IECInstance profileDef = FindProfileDef(section, placementPoint, mirrored, curveMemberUse);
            if (profileDef == null)
                return null;

            IECInstance repr = AddInstance("IfcShapeRepresentation");
            SetContextOfItems(repr);
            SetString(repr, "RepresentationIdentifier", "Body");
            SetString(repr, "RepresentationType", "SweptSolid");

            AddSweptSolidItems(repr, profileDef, location, orientation);

            return repr;
        }

        /// <summary>
        /// The three lists are parallel and are walked by locations.Count, so orientations and
        /// shapes need at least that many entries. A shape without a profile definition is skipped,
        /// and the representation is still returned even if it ends up with no items.
        /// </summary>
        private IECInstance AddSweptSolidShapeRepresentation(
          List<IsmCurve3D> locations,
          List<IsmAxesOrientation3D> orientations,
          List<IsmShape2D> shapes)
        {
            IECInstance repr = AddInstance("IfcShapeRepresentation");
            SetContextOfItems(repr);
            SetString(repr, "RepresentationIdentifier", "Body");
            SetString(repr, "RepresentationType", "SweptSolid");

            int count = locations.Count;
            for (int i = 0; i < count; i++)
            {
                IsmCurve3D loc = locations[i];
                IsmAxesOrientation3D orient = orientations[i];
                IsmShape2D sh = shapes[i];

                var profileDef = FindProfileDef(sh);
                if (profileDef != null)
                    AddSweptSolidItems(repr, profileDef, loc, orient);
            }

            return repr;
        }

        private void AddSweptSolidItems(
              IECInstance shapeRepresentation,
              IECInstance profileDef,
              IsmCurve3D extrusionPath,
              IsmAxesOrientation3D orientation)
        {
            // Straight paths become extruded solids; a null solid is silently dropped instead of
            // being linked.
            if (extrusionPath is IsmLineSegment3D)
            {
                IECInstance solidModel = AddExtrudedAreaSolid(profileDef,
                    extrusionPath as IsmLineSegment3D, orientation);
                if (solidModel == null)
                    return;

                AddRelationship("IfcRepresentation_Items", shapeRepresentation, solidModel);
                return;
            }

            // Circular arcs are swept by revolution instead of extrusion.
            if (extrusionPath is IsmCircularArc3D)
            {
                IECInstance solidModel = AddRevolvedAreaSolid(profileDef,
                    (IsmCircularArc3D)extrusionPath, orientation);
                AddRelationship("IfcRepresentation_Items", shapeRepresentation, solidModel);
                return;
            }
            // Any other curve is split into primitives, and each primitive is handled by this same
            // method recursively.
            List<IsmCurve3D> locationList = extrusionPath.ToPrimitiveList();
            IsmPoint3D prevEnd = null;

            foreach (IsmCurve3D loc in locationList)
            {
                // For every primitive after the first, the axes are transported from the previous
                // end direction onto this primitive's start direction, so a kink between
                // primitives does not twist the profile.
                if (prevEnd != null)
                    orientation = orientation.ParallelAxesTransform(prevEnd, loc.StartDirection);
                AddSweptSolidItems(shapeRepresentation, profileDef, loc, orientation);
                // The axes are advanced to the end of the primitive here, after it is emitted, so
                // the next iteration starts from the correct frame.
                orientation = loc.TransformAxesFromStartToEnd(orientation);
                prevEnd = loc.EndDirection;
            }
        }

        /// <summary>
        /// Wraps the boundary as a perimeter surface with null as its second argument, then follows
        /// the same extrusion steps as the shape overload below.
        /// </summary>
        private IECInstance AddSweptSolidShapeRepresentation(IsmPlane3D plane,
            IsmCurve2D boundary, double bottomElevation, double topElevation)
        {
            IsmPerimeterSurface2D persurf = new IsmPerimeterSurface2D(boundary, null);

            IECInstance profileDef = AddProfileDef(null, persurf);
            if (profileDef == null)
                return null;

            IsmCoordinateSystem3D csys = plane.CoordinateSystem;
            IsmAxesOrientation3D ax = new IsmAxesOrientation3D(csys.RAxis, csys.SAxis);

            IsmPoint3D origin = csys.Origin;
            IsmPoint3D norm = plane.Normal;
            // Despite its name, this point is the extrusion base: the plane origin shifted along
            // the normal by bottomElevation. For example, bottom 0.2 and top 0.5 give a base at
            // origin + 0.2·normal and a thickness of 0.3.
            IsmPoint3D top = origin.Plus(norm.Times(bottomElevation));
            double thickness = topElevation - bottomElevation;

            IECInstance solidModel = AddExtrudedAreaSolid(profileDef, top, thickness, ax);
            if (solidModel == null)
                return null;

            IECInstance repr = AddInstance("IfcShapeRepresentation");
            SetContextOfItems(repr);
            SetString(repr, "RepresentationIdentifier", "Body");
            SetString(repr, "RepresentationType", "SweptSolid");

            AddRelationship("IfcRepresentation_Items", repr, solidModel);

            return repr;
        }

        /// <summary>
        /// Takes a ready 2D shape instead of a bare boundary; otherwise it works the same as the
        /// overload above.
        /// </summary>
        private IECInstance AddSweptSolidShapeRepresentation(IsmPlane3D plane,
            IsmShape2D shape, double bottomElevation, double topElevation)
        {
            IECInstance profileDef = AddProfileDef(null, shape);
            if (profileDef == null)
                return null;

            IsmCoordinateSystem3D csys = plane.CoordinateSystem;
            IsmAxesOrientation3D ax = new IsmAxesOrientation3D(csys.RAxis, csys.SAxis);

            IsmPoint3D origin = csys.Origin;
            IsmPoint3D norm = plane.Normal;
            IsmPoint3D top = origin.Plus(norm.Times(bottomElevation));
            double thickness = topElevation - bottomElevation;

            IECInstance solidModel = AddExtrudedAreaSolid(profileDef, top, thickness, ax);
            if (solidModel == null)
                return null;

            IECInstance repr = AddInstance("IfcShapeRepresentation");
            SetContextOfItems(repr);
            SetString(repr, "RepresentationIdentifier", "Body");
            SetString(repr, "RepresentationType", "SweptSolid");

            AddRelationship("IfcRepresentation_Items", repr, solidModel);

            return repr;
        }

        /// <summary>
        /// Every segment needs both a start and an end section that resolve to profile definitions.
        /// Any gap returns null before a representation instance is created, and the two lists stay
        /// parallel by segment index.
        /// </summary>
        private IECInstance AddSectionedSpine(
          IsmCurve3D location,
          IsmAxesOrientation3D orientation,
          IsmVaryingSection varyingSection,
          IsmSectionPlacementPoint placementPoint,
          bool mirrored,
          IsmCurveMemberUse? curveMemberUse)
        {
            var segments = varyingSection.SegmentsInOrder;
            if (segments.Count == 0)
                return null;

            List<IECInstance> sProfileDefs = new List<IECInstance>();
            List<IECInstance> eProfileDefs = new List<IECInstance>();
            foreach (IsmVaryingSectionSegment seg in segments)
            {
                if (seg.StartSection == null || seg.EndSection == null)
                    return null;

                IECInstance profileDef = FindProfileDef(seg.StartSection, placementPoint, mirrored, curveMemberUse);
                IECInstance profileDef2 = FindProfileDef(seg.EndSection, placementPoint, mirrored, curveMemberUse);
                if (profileDef == null || profileDef2 == null)
                    return null;
                sProfileDefs.Add(profileDef);
                eProfileDefs.Add(profileDef2);
            }

            IECInstance repr = AddInstance("IfcShapeRepresentation");
            SetContextOfItems(repr);
            SetString(repr, "RepresentationIdentifier", "Body");
            SetString(repr, "RepresentationType", "SectionedSpine");

            AddSectionedSpineItems(repr, sProfileDefs, eProfileDefs, location, orientation);

            return repr;
        }

        /// <summary>
        /// Expects non-empty, equally long profile lists. The spine curve is the chain of the
        /// path's primitives.
        /// </summary>
        private void AddSectionedSpineItems(
              IECInstance shapeRepresentation,
              List<IECInstance> startProfileDefs,
              List<IECInstance> endProfileDefs,
              IsmCurve3D extrusionPath,
              IsmAxesOrientation3D orientation)
        {
            int segmentCount = startProfileDefs.Count;
            int lastIndex = segmentCount - 1;
            List<IsmCurve3D> locationList = extrusionPath.ToPrimitiveList();
            int locationCount = locationList.Count;

            IECInstance sweptSolid = AddInstance("IfcSectionedSpine");

            IsmCurveChain3D chain = new IsmCurveChain3D(locationList.ToArray());
            IECInstance curve = AddCurve3D(chain, Dim._3);
            AddRelationship("IfcSectionedSpine_SpineCurve", sweptSolid, curve);

            IsmAxesOrientation3D curOrientation = orientation;
            IsmPoint3D prevEnd = null;
            for (int i = 0; i < locationCount; i++)
            {
                IsmCurve3D loc = locationList[i];
                // Primitives beyond the segment count reuse the last segment's profiles: 2
                // segments over 4 primitives use indices 0, 1, 1, 1.
                int locIndex = Math.Min(i, lastIndex);
                IECInstance sProfileDef = startProfileDefs[locIndex];
                IECInstance eProfileDef = endProfileDefs[locIndex];

                if (prevEnd != null)
                    curOrientation = curOrientation.ParallelAxesTransform(prevEnd, loc.StartDirection);

                // Only the first primitive adds a start section at its start point, and every
                // primitive adds an end section. N primitives therefore give N+1 cross-sections
                // with matching positions.
                if (i == 0)
                {
                    AddRelationship("IfcSectionedSpine_CrossSections", sweptSolid, sProfileDef);
                    IECInstance placement = AddAxis2Placement(loc.StartPoint,
                        curOrientation.RAxis, curOrientation.TAxis,
                        Dim._3);
                    AddRelationship("IfcSectionedSpine_CrossSectionPositions", sweptSolid, placement);
                }

                // The axes are moved to the primitive's end before the end placement is built, so
                // the end section sits in the end frame.
                curOrientation = loc.TransformAxesFromStartToEnd(curOrientation);

                AddRelationship("IfcSectionedSpine_CrossSections", sweptSolid, eProfileDef);
                IECInstance placement2 = AddAxis2Placement(loc.EndPoint,
                    curOrientation.RAxis, curOrientation.TAxis,
                    Dim._3);
                AddRelationship("IfcSectionedSpine_CrossSectionPositions", sweptSolid, placement2);

                prevEnd = loc.EndDirection;
            }

            AddRelationship("IfcRepresentation_Items", shapeRepresentation, sweptSolid);
        }


        /// <summary>
        /// The representation type is not written here; DetectShapeRepresentationType is called
        /// after the solid is linked as an item.
        /// </summary>
        private IECInstance AddVolumeOrSpace(
          IsmSpace3D volumeOrSpace)
        {
            IECInstance solidModel = AddSolidModel(volumeOrSpace);
            if (solidModel == null)
                return null;
            IECInstance repr = AddInstance("IfcShapeRepresentation");

            SetContextOfItems(repr);
            SetString(repr, "RepresentationIdentifier", "Body");

            AddRelationship("IfcRepresentation_Items", repr, solidModel);
            DetectShapeRepresentationType(repr);
            return repr;
        }

        /// <summary>
        /// Records the message in the progress log and the full exception text in the trace.
        /// Cancellation is then rethrown so it propagates instead of being treated as an element
        /// error.
        /// </summary>
        private void LogException(IsmObject objectBeingWritten, Exception exception)
        {
            AddLogMessage(objectBeingWritten,
                 Resources.Log_ElementException, exception.Message);
            Trace.WriteLine(exception.ToString());
            if (exception is OperationCanceledException)
                throw exception;
        }

        /// <summary>
        /// A null element is logged with a null id.
        /// </summary>
        private void AddLogMessage(IsmObject elem, string format, params Object[] args)
        {
            string id = null;
            if (elem != null)
                id = elem.ErrorReportingTag
                    (IsmObject.UiTagLength.Long);
            Progress.AddLogMessage(id, format, args);
        }

        /// <summary>
        /// The writer field is cleared after disposal, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_modelWriter != null)
                m_modelWriter.Dispose();
            m_modelWriter = null;
        }
    }
}
