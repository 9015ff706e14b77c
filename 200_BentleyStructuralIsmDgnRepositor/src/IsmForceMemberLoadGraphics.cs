/*
 * Builds arrow graphics for member force and moment loads in a DGN model, and works out which load
 * instances must be redrawn after a change set. Shared static helpers in
 * IsmForceMemberLoadGraphics do several jobs: they find loads tied to renamed load cases, cache
 * the related-load-case select criteria, size arrows by the cube root of force magnitude, place
 * arrow shared cells, and append ordered points ("details") along line, line-string and arc
 * pieces, each with a running distance marker. For curve loads, GetForceGraphicsDetails first
 * fills the details and then sets every tail point from a uniform, length-interpolated or
 * force-interpolated arrow. FixForceGraphicsBowTies reads those tail points, so it only works on
 * details whose tails are already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Structural.Ism.Api;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;

using MSEditElementHandle = Bentley.DgnPlatform.EditElementHandle;
using MSElementHandle = Bentley.DgnPlatform.ElementHandle;
using MSModelRef = Bentley.DgnPlatform.DgnModelRef;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DEllipse3d = Bentley.GeometryNET.DEllipse3d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    internal partial class IsmForceMemberLoadGraphics
    {
        // Statics ===========================================================
        private static SelectCriteria s_relatedLoadCaseCriteria;

        /// <summary>
        /// Finds load-case strings for modified LoadCase instances whose Name changed, then maps
        /// them through the Load_LoadCase relationship to instances of loadClassName. Returns null
        /// when no load case was renamed.
        /// </summary>
        public static IList<string> FindLoadsImpactedByChangedLoadCaseName(ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema, string loadClassName)
        {
            // Only the Modified state and only the Name property count, because
            // AnyModifiedProperty is false, so edits to other load-case properties do not trigger
            // a redraw.
            ChangeSetHelper.InstancesToFind instancesToFind = new ChangeSetHelper.InstancesToFind(ChangeSetHelper.InstanceChangeState.Modified);
            instancesToFind.ClassNames.Add(IsmSchemaConstants.LoadCase);
            instancesToFind.AnyModifiedProperty = false;
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Name);

            IList<string> loadCaseNamesList = ChangeSetHelper.FindInstances(changeSet, instancesToFind);
            if (null != loadCaseNamesList && 0 != loadCaseNamesList.Count)
            {
                return DgnQueryHelper.FindRelatedInstances(loadCaseNamesList, dgnModel, ismSchema, IsmSchemaConstants.Load_LoadCase, false, loadClassName, false, false);
            }

            // Returns null, not an empty list; every caller in this file checks for both null and
            // a zero count.
            return null;
        }

        /// <summary>
        /// Builds the criteria once and keeps it in a static field that both producer classes
        /// share; ismSchema is only read on the first call.
        /// </summary>
        public static SelectCriteria GetRelatedLoadCaseCriteria(IECSchema ismSchema)
        {
            if (null == s_relatedLoadCaseCriteria)
            {
                // Make loadCase namer available for FindLoadsImpactedByChangedLoadCaseName()
                s_relatedLoadCaseCriteria = new SelectCriteria(true);
                RelatedInstanceSelectCriteria relatedInstanceSelectCriteria = DgnQueryHelper.SetupRelatedInstanceSelection(ismSchema, IsmSchemaConstants.Load_LoadCase, true, IsmSchemaConstants.LoadCase, false, false);
                DgnQueryHelper.SetupRelatedInstancePropertySelection(relatedInstanceSelectCriteria, ismSchema, IsmSchemaConstants.LoadCase, null);
                // If the relationship setup returns null, the cached criteria stays without
                // related instances and is still reused on every later call.
                if (null != relatedInstanceSelectCriteria)
                {
                    s_relatedLoadCaseCriteria.SelectedRelatedInstances.Add(relatedInstanceSelectCriteria);
                }
            }

            return s_relatedLoadCaseCriteria;
        }

        /// <summary>
        /// Keeps the force direction but sets the length to the cube root of the magnitude times
        /// scaleInUors. For example, magnitude 8 with scale 30 gives length 2 × 30 = 60, and
        /// magnitude 1000 gives 300, so large loads grow far more slowly than linearly. A zero
        /// force yields length 0.
        /// </summary>
        public static DVector3d CalculateArrowVector(ref DVector3d force, double scaleInUors)
        {
            // Works on a copy, so the caller's force vector is left as it was even though it is
            // passed by ref.
            DVector3d arrow = new DVector3d(force.X, force.Y, force.Z);

            double forceMagnitude = arrow.NormalizeInPlace();
            double arrowLength = Math.Pow(forceMagnitude, 1.0 / 3.0) * scaleInUors;

            return DVector3d.Multiply(arrow, arrowLength);
        }

        /// <summary>
        /// Places an arrow shared cell at loadPoint, rotated to point from tailPoint to loadPoint
        /// and scaled by their distance. Returns false, with no element, when the arrow is too
        /// short or the cell definition cannot be made.
        /// </summary>
        public static unsafe bool CreateArrow(MSEditElementHandle* eeh, DgnModel dgnModel, ref DPoint3d loadPoint, ref DPoint3d tailPoint, bool isMoment, bool isEdge)
        {
            DVector3d vector = new DVector3d(tailPoint, loadPoint);
            // The distance is divided by the ISM-to-DGN factor; for example, 500 with a factor of
            // 1000 gives 0.5, which becomes the cell scale below.
            double arrowLengthInDgnUors = vector.NormalizeInPlace() / MSElementHelper.GetIsmToDgnScaleFactor(dgnModel);

            // Arrows under 0.01 after scaling are skipped, so near-zero loads draw nothing.
            if (arrowLengthInDgnUors < 0.01)
            {
                return false;
            }

            string cellName;
            // Four cell names cover the combinations of moment or force and edge or not. Each name
            // must always be paired with the same options below, since a definition is created
            // only once per file under that name.
            if (isMoment)
            {
                cellName = isEdge ? "MomentLoadEdgeArrow" : "MomentLoadArrow";
            }
            else
            {
                cellName = isEdge ? "ForceLoadEdgeArrow" : "ForceLoadArrow";
            }

            // Insure that the cell definition has been created.
            SharedCellDefinition.ComponentsProvider functionToCreateComponents = new SharedCellDefinition.ComponentsProvider(SymbolProvider.CreateArrow);
            SymbolProvider.ArrowOptions options = new SymbolProvider.ArrowOptions();
            // Moment arrows get a double head and edge arrows a line shaft; these options take
            // effect only when the definition does not yet exist.
            options.doubleHead = isMoment;
            options.lineShaft = isEdge;
            if (false == SharedCellDefinition.CreateIfNecessary(cellName, dgnModel.GetDgnFile(), functionToCreateComponents, options))
            {
                return false;
            }

            DVector3d xAxis, yAxis, zAxis;
            // The triad's x axis is the tail-to-load direction, so the cell's local x axis lines
            // up with the arrow once the axes are set as matrix columns.
            vector.TryGetNormalizedTriad(out xAxis, out yAxis, out zAxis);

            DMatrix3d matrix = new DMatrix3d();
            matrix.SetColumns(xAxis, yAxis, zAxis);

            // Uniform scaling in all three axes stretches the unit cell to the arrow length
            // without distorting the head.
            DPoint3d scale = new DPoint3d(arrowLengthInDgnUors, arrowLengthInDgnUors, arrowLengthInDgnUors);

            return MSElementHelper.ConstructSharedCell(eeh, dgnModel, cellName, ref loadPoint, ref matrix, ref scale);
        }

        /// <summary>
        /// Appends one line segment. When details already holds points, it continues from the last
        /// marker and does not re-add the start point, which is taken as shared with the previous
        /// end. For example, a last marker of 10 plus a line of length 4 adds the end point with
        /// marker 14.
        /// </summary>
        private static bool InitForceGraphicsDetailsForLine(IList<ForceGraphicDetail> details, CurvePrimitive linePrimitive)
        {
            DSegment3d line = new DSegment3d();
            if (false == linePrimitive.TryGetLine(ref line))
            {
                return false;
            }

            double offset;
            bool isClosed = (0 < details.Count);
            if (isClosed)
            {
                offset = details[details.Count - 1].Marker;
            }
            else
            {
                offset = 0.0;
            }

            if (false == isClosed)
            {
                DPoint3d keyPoint = line.StartPoint;
                details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.KeyPoint, keyPoint, 0.0));
            }

            // The marker is the cumulative distance along the whole location, not along this
            // segment alone.
            double marker = line.Length + offset;
            DPoint3d endPoint = line.EndPoint;
            details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.KeyPoint, endPoint, marker));
            return true;
        }

        /// <summary>
        /// Appends a line string, adding each vertex after the first with its cumulative distance.
        /// For example, (0,0,0), (3,0,0), (3,4,0) on an empty list gives markers 0, 3 and 7.
        /// </summary>
        private static bool InitForceGraphicsDetailsForLineString(IList<ForceGraphicDetail> details, CurvePrimitive lineStringPrimitive)
        {
            IList<DPoint3d> lineStringList = new List<DPoint3d>();
            if (false == lineStringPrimitive.TryGetLineString(lineStringList))
            {
                return false;
            }

            bool isClosed = (0 < details.Count);
            double offset;
            if (isClosed)
            {
                offset = details[details.Count - 1].Marker;
            }
            else
            {
                offset = 0.0;
            }

            double marker = offset;
            DPoint3d keyPoint;

            // The first vertex is added only when starting a new list; when continuing, it is
            // assumed to match the previous end point.
            if (false == isClosed)
            {
                keyPoint = lineStringList[0];
                details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.KeyPoint, keyPoint, 0.0));
            }

            int index = 1;
            int lineStringListCount = lineStringList.Count;
            // With a single vertex, no segment is walked and only the start point, if any, is
            // added.
            if (1 < lineStringListCount)
            {
                DPoint3d lastPoint;
                do
                {
                    lastPoint = lineStringList[index];
                    DPoint3d startPoint = lineStringList[index - 1];
                    marker = startPoint.Distance(lastPoint) + marker;
                    keyPoint = lineStringList[index];
                    details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.KeyPoint, keyPoint, marker));
                    ++index;
                }
                while (index < lineStringListCount);
            }

            return true;
        }

        /// <summary>
        /// Appends an arc in this order: the start key point (when starting a new list), then
        /// stroke points for varying loads, then interior key points as Arrow details, then the end
        /// key point. Stroke points therefore come before the interior arrows in the list rather
        /// than being merged by marker.
        /// </summary>
        private static bool InitForceGraphicsDetailsForArc(IList<ForceGraphicDetail> details, DgnModel dgnModel, CurvePrimitive arcPrimitive, bool isUniformLoad)
        {
            DEllipse3d ellipse = new DEllipse3d();
            if (false == arcPrimitive.TryGetArc(ref ellipse))
            {
                return false;
            }

            double curveLength;
            if (false == arcPrimitive.Length(out curveLength))
            {
                return false;
            }

            IList<DPoint3d> keyPoints = new List<DPoint3d>();
            if (false == CurveGeometryHelper.CalculateEllipseKeyPoints(keyPoints, ref ellipse))
            {
                return false;
            }

            bool isClosed = (0 < details.Count);
            double offset;
            if (isClosed)
            {
                offset = details[details.Count - 1].Marker;
            }
            else
            {
                offset = 0.0;
            }

            if (false == isClosed)
            {
                DPoint3d keyPoint = keyPoints[0];
                details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.KeyPoint, keyPoint, 0.0));
            }

            // Uniform loads have equal arrows everywhere, so key points are enough; varying loads
            // need extra points so the outline follows the curve between key points.
            if (false == isUniformLoad)
            {
                // Linear varying load - see if geometry needs to be stroked for curvy areas not represented by key points.

                DVector3d radialVector = ellipse.Vector0;
                double majorAxis = radialVector.Magnitude;

                DVector3d tangentVector = ellipse.Vector90;
                double minorAxis = tangentVector.Magnitude;

                double maxAxis;
                if (minorAxis > majorAxis)
                    maxAxis = minorAxis;
                else
                    maxAxis = majorAxis;

                // The chord tolerance is 1% of the larger semi-axis, but never less than 1% of the
                // ISM-to-DGN factor. For example, axes of 200 and 100 with a factor of 1000 give
                // 2, which is raised to 10.
                double limit = maxAxis * 0.01;

                double maxTolerance = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel) * 0.01;
                if (limit < maxTolerance)
                    limit = maxTolerance;

                IList<DPoint3d> strokePoints = new List<DPoint3d>();
                if (CurveGeometryHelper.StrokeEllipse(strokePoints, ref ellipse, limit))
                {
                    // The first and last stroke points fall on the arc ends, which are already
                    // added as key points, so they are skipped.
                    const int skippedFirst = 1;
                    const int skippedLast = 1;
                    int strokedPointsCount = strokePoints.Count;

                    int index;
                    for (index = skippedFirst; index < strokedPointsCount - skippedLast; ++index)
                    {
                        DPoint3d strokedPoint = strokePoints[index];
                        // The marker is the parameter fraction scaled to the arc length plus the
                        // offset; for example, fraction 0.25, length 40 and offset 10 give 20.
                        double fraction = ellipse.FractionAtPoint(strokedPoint);
                        double marker = fraction * curveLength + offset;
                        details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.Geometry, strokePoints[index], marker));
                    }
                }
            }

            // Uniform or Linear - ya gotta add the arrows
            int index2 = 1;
            // The last key point is excluded here and added separately as a KeyPoint. The loop
            // runs only when there are at least three key points; with three, index 1 becomes the
            // single arrow.
            int arcPointsCount = keyPoints.Count - 1;
            if (1 < arcPointsCount)
            {
                do
                {
                    DPoint3d arcPoint = keyPoints[index2];
                    double fraction = ellipse.FractionAtPoint(arcPoint);
                    double marker = fraction * curveLength + offset;
                    details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.Arrow, keyPoints[index2], marker));
                    ++index2;
                }
                while (index2 < arcPointsCount);
            }

            {
                // The end marker uses the full arc length, so the next piece continues from offset
                // + curveLength.
                double marker = offset + curveLength;
                DPoint3d keyPoint = keyPoints[keyPoints.Count - 1];
                details.Add(ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.KeyPoint, keyPoint, marker));
            }

            return true;
        }

        /// <summary>
        /// Walks the non-Arrow details in order, comparing each with the previous one. When both
        /// arrows are longer than 0.25 and point in exactly opposite directions, it inserts a
        /// Geometry point where the arrow length crosses zero, with its tail equal to its load
        /// point.
        /// </summary>
        private static void FixForceGraphicsBowTies(IList<ForceGraphicDetail> details)
        {
            int index;
            int previousIndex = -1;

            for (index = 0; index < details.Count; ++index)
            {
                ForceGraphicDetail detail = details[index];
                if (ForceGraphicDetail.DetailKind.Arrow == detail.Kind)
                {
                    continue;
                }
                // The first non-arrow detail has nothing to compare with, so it is only recorded.
                if (-1 == previousIndex)
                {
                    previousIndex = index;
                    continue;
                }
                ForceGraphicDetail previous = details[previousIndex];
                if (false == previous.TailPoint.IsWithinTolerance(previous.LoadPoint, 0.25) && false == detail.TailPoint.IsWithinTolerance(detail.LoadPoint, 0.25))
                {
                    DVector3d vectorPrevious, vectorDetail;
                    double distancePrevious, distanceDetail;
                    DVector3d.TryNormalizeToTarget(previous.LoadPoint, previous.TailPoint, out vectorPrevious, out distancePrevious);
                    DVector3d.TryNormalizeToTarget(detail.LoadPoint, detail.TailPoint, out vectorDetail, out distanceDetail);
                    if (vectorPrevious.IsParallelOrOppositeTo(vectorDetail) && 0.0 > vectorPrevious.DotProduct(vectorDetail))
                    {
                        // The zero point splits the gap in proportion to the two arrow lengths.
                        // For example, lengths 3 and 1 give fraction 0.75; previous and current
                        // markers of 10 and 18 then give marker 16.
                        double fraction = distancePrevious / (distanceDetail + distancePrevious);
                        DPoint3d intersection = DPoint3d.Interpolate(previous.LoadPoint, fraction, detail.LoadPoint);
                        DPoint3d tail = intersection;

                        double offset = previous.Marker;
                        double markerDifference = detail.Marker - offset;
                        double marker = markerDifference * fraction + offset;

                        ForceGraphicDetail geometryDetail = ForceGraphicDetail.Create(ForceGraphicDetail.DetailKind.Geometry, intersection, marker);
                        geometryDetail.TailPoint = tail;

                        // Inserting at index puts the new point before the current detail, and
                        // ++index moves back onto the current detail. previousIndex then refers to
                        // the current detail, not to the inserted point.
                        details.Insert(index, geometryDetail);
                        ++index;
                    }
                }
                previousIndex = index;
            }
        }
    }

    [ECExtension]
    public partial class IsmPointForceMemberLoadGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
    {
        // IIsmGraphicsProducer Members ======================================
        public override string ECClassName
        {
            get { return IsmSchemaConstants.PointForceMemberLoad; }
        }

        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
        {
            get { return this; }
        }

        /// <summary>
        /// Ignores the existing element and the change set and rebuilds the graphic from the
        /// instance alone.
        /// </summary>
        public virtual unsafe bool UpdateGraphicRepresentation(MSEditElementHandle* eeh, MSElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
        {
            return CreateGraphicRepresentation(eeh, dgnModel, instance);
        }

        /// <summary>
        /// Collects point loads that are new or whose Location, Force or Moment changed, together
        /// with loads tied to renamed load cases. The union drops duplicate strings; if neither
        /// source has entries, the possibly null list of loads is returned.
        /// </summary>
        public virtual IList<string> FindWhatNeedsUpdating(ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
        {
            ChangeSetHelper.InstancesToFind instancesToFind = new ChangeSetHelper.InstancesToFind(ChangeSetHelper.InstanceChangeState.NewOrModified);
            instancesToFind.ClassNames.Add(this.ECClassName);
            instancesToFind.AnyModifiedProperty = false;
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Location);
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Force);
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Moment);

            IList<string> loads = ChangeSetHelper.FindInstances(changeSet, instancesToFind);

            IList<string> loadCaseNamesList = IsmForceMemberLoadGraphics.FindLoadsImpactedByChangedLoadCaseName(changeSet, dgnModel, ismSchema, this.ECClassName);
            if (null != loadCaseNamesList && 0 != loadCaseNamesList.Count)
            {
                if (null != loads && 0 != loads.Count)
                {
                    return loads.Union<string>(loadCaseNamesList).ToList<string>();
                }
                else
                {
                    return loadCaseNamesList;
                }
            }

            return loads;
        }

        public virtual SelectCriteria GetRelatedInstancesCriteria(IECSchema ismSchema)
        {
            return IsmForceMemberLoadGraphics.GetRelatedLoadCaseCriteria(ismSchema);
        }

        /// <summary>
        /// The moment arrow factor is twice the force factor.
        /// </summary>
        private static double s_forceScale = 0.03;
        private static double s_momentScale = 0.06;
    }

    [ECExtension]
    public partial class IsmCurveForceMemberLoadGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
    {
        // IIsmGraphicsProducer Members ======================================
        public override string ECClassName
        {
            get { return IsmSchemaConstants.CurveForceMemberLoad; }
        }

        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
        {
            get { return this; }
        }

        public virtual unsafe bool UpdateGraphicRepresentation(MSEditElementHandle* eeh, MSElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
        {
            return CreateGraphicRepresentation(eeh, dgnModel, instance);
        }

        /// <summary>
        /// Same logic as the point-load version, but it watches the two-ended properties Location,
        /// Force0, Force1, Moment0 and Moment1.
        /// </summary>
        public virtual IList<string> FindWhatNeedsUpdating(ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
        {
            ChangeSetHelper.InstancesToFind instancesToFind = new ChangeSetHelper.InstancesToFind(ChangeSetHelper.InstanceChangeState.NewOrModified);
            instancesToFind.ClassNames.Add(this.ECClassName);
            instancesToFind.AnyModifiedProperty = false;
            instancesToFind.PropertyNames.Capacity = 5;
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Location);
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Force0);
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Force1);
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Moment0);
            instancesToFind.PropertyNames.Add(IsmSchemaConstants.Moment1);

            IList<string> loads = ChangeSetHelper.FindInstances(changeSet, instancesToFind);

            IList<string> loadCaseNamesList = IsmForceMemberLoadGraphics.FindLoadsImpactedByChangedLoadCaseName(changeSet, dgnModel, ismSchema, this.ECClassName);
            if (null != loadCaseNamesList && 0 != loadCaseNamesList.Count)
            {
                if (null != loads && 0 != loads.Count)
                {
                    return loads.Union<string>(loadCaseNamesList).ToList<string>();
                }
                else
                {
                    return loadCaseNamesList;
                }
            }

            return loads;
        }

        public virtual SelectCriteria GetRelatedInstancesCriteria(IECSchema ismSchema)
        {
            return IsmForceMemberLoadGraphics.GetRelatedLoadCaseCriteria(ismSchema);
        }

        // Private Members ===================================================
        private IList<ForceGraphicDetail> GetForceGraphicsDetails(DgnModel dgnModel, CurveVector location, ref DVector3d force0, ref DVector3d force1, bool isMoment, bool isUniformLoad)
        {
            IList<ForceGraphicDetail> details = new List<ForceGraphicDetail>();
            if (false == IsmForceMemberLoadGraphics.InitForceGraphicsDetails(details, dgnModel, location, isUniformLoad))
            {
                return null;
            }

            double userScale;
            if (isMoment)
            {
                userScale = s_momentScale;
            }
            else
            {
                userScale = s_forceScale;
            }
            // For example, an ISM-to-DGN factor of 1000 times 0.03 gives a scale of 30.
            double scaleInUors = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel) * userScale;

            if (isUniformLoad)
            {
                // A uniform load uses the mean of both end forces as one arrow, applied at every
                // point.
                DVector3d forceVector = DVector3d.Add(force0, 0.5, force1, 0.5);

                DVector3d arrow = IsmForceMemberLoadGraphics.CalculateArrowVector(ref forceVector, scaleInUors);

                foreach (ForceGraphicDetail detail in details)
                {
                    // Subtracting the arrow puts the tail behind the load point, so the arrow head
                    // sits on the member.
                    DPoint3d tail = DPoint3d.Add(detail.LoadPoint, arrow, -1.0);
                    detail.TailPoint = tail;
                }

                return details;
            }

            // The last detail's marker is taken as the total curve length, so marker / curveLength
            // runs from 0 at the start to 1 at the end.
            double curveLength = details[details.Count - 1].Marker;

            // For parallel or opposite end forces, the arrow length itself is interpolated between
            // the two cube-root arrows. For example, magnitudes 8 and 64 in the same direction at
            // scale 30 give 60 and 120, and 90 at the midpoint. An opposite end force of magnitude
            // 1 gives +60 and −30, passing through zero along the way.
            if (force0.IsParallelOrOppositeTo(force1))
            {
                DVector3d arrow = IsmForceMemberLoadGraphics.CalculateArrowVector(ref force0, scaleInUors);
                DVector3d arrow0 = arrow;

                DVector3d arrowLengthChange = IsmForceMemberLoadGraphics.CalculateArrowVector(ref force1, scaleInUors);
                arrowLengthChange = DVector3d.Subtract(arrowLengthChange, arrow0);

                foreach (ForceGraphicDetail detail in details)
                {
                    DVector3d thisArrow = DVector3d.Add(arrow0, arrowLengthChange, detail.Marker / curveLength);

                    DPoint3d tail = DPoint3d.Add(detail.LoadPoint, thisArrow, -1.0);
                    detail.TailPoint = tail;
                }

                return details;
            }

            // For non-parallel forces, the force vector is interpolated before scaling. For
            // example, (10,0,0) to (0,10,0) at the midpoint gives (5,5,0), magnitude about 7.07,
            // cube root about 1.92, times 30 is about 57.6.
            DVector3d deltaForce = DVector3d.Subtract(force1, force0);

            foreach (ForceGraphicDetail detail in details)
            {
                DVector3d forceVector = DVector3d.Add(force0, deltaForce, detail.Marker / curveLength);

                DVector3d arrow = IsmForceMemberLoadGraphics.CalculateArrowVector(ref forceVector, scaleInUors);

                DPoint3d tail = DPoint3d.Add(detail.LoadPoint, arrow, -1.0);
                detail.TailPoint = tail;
            }

            return details;
        }

        /// <summary>
        /// Same values as the point-load class, used here to scale arrows for force or moment.
        /// </summary>
        private static double s_forceScale = 0.03;
        private static double s_momentScale = 0.06;
    }
}
