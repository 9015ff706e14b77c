/*
 * Converts ISM 3 instances to ISM 4 through five CopyProperty handlers registered in Setup and run
 * in that order. They derive ShortId from Id, reduce surface member arrays to single values, and
 * turn Boundary into a surface Location. They also spread a T-section's WebThickness to its top
 * and bottom values and drop properties with no ISM 4 counterpart. Each returns at once if the
 * property is already processed, and anything unhandled falls through to the base default copy.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    internal class IsmSchemaConverter_3_to_4 : IsmSchemaConverterBase
    {
        protected override void Setup(Bentley.ECObjects.Schema.IECSchema fromSchema, Bentley.ECObjects.Schema.IECSchema toSchema)
        {
            // The five handlers claim different properties, so their order does not change the
            // result.
            this.CopyProperty += new CopyPropertyHandler(this.UpdateShortIds);
            this.CopyProperty += new CopyPropertyHandler(this.UpdateSurfaceMembers);
            this.CopyProperty += new CopyPropertyHandler(this.UpdateTParametricSections);
            this.CopyProperty += new CopyPropertyHandler(this.UpdateForceMemberLoads);
            this.CopyProperty += new CopyPropertyHandler(this.UpdateCurveMembers);
        }

        /// <summary>
        /// For Id on any class, runs the default copy first so the new Id exists before ShortId is
        /// generated from it. If that copy fails, Processed stays false and no ShortId is written.
        /// </summary>
        private void UpdateShortIds(CopyPropertyArgs args)
        {
            if (args.Processed)
                return;

            if (args.PropertyAccessString != "Id") return;

            this.DefaultCopyProperty(args);
            if (args.Processed)
            {
                string fullId = args.NewInstance.GetAsString("Id");
                args.NewInstance["ShortId"].StringValue = IsmObject.GenerateShortId(fullId);
            }
        }

        /// <summary>
        /// Acts only on TSection shapes of parametric or table sections; the whole-instance pass
        /// and other shapes go to the default copy.
        /// </summary>
        private void UpdateTParametricSections(CopyPropertyArgs args)
        {
            if (args.Processed)
                return;

            if (args.PropertyAccessString == null) return;

            string classname = args.OriginalInstance.ClassDefinition.Name;
            switch (classname)
            {
                case "IsmParametricSection":
                case "IsmTableSection":
                    break;
                default:
                    return;
            }

            // if not a TSection, we don't care
            IECPropertyValue shapeKindPropertyValue = args.OriginalInstance["ParametricShapeKind"];
            if (null == shapeKindPropertyValue || shapeKindPropertyValue.IsNull)
                return;

            int shapeKind = shapeKindPropertyValue.IntValue;
            if (shapeKind != (int)(ParametricShapeKind.TSection))
                return;

            // One old WebThickness fills WebThickness, WebThicknessTop and WebThicknessBottom.
            // When the old value is null none of them are written, yet the property is still
            // marked processed.
            if (args.PropertyAccessString == "WebThickness")
            {
                // copy the WebThickness to the new value
                IECPropertyValue oldWebPv = args.OriginalInstance[args.PropertyAccessString];
                if (null != oldWebPv && !oldWebPv.IsNull)
                {
                    double oldWeb = oldWebPv.DoubleValue;
                    args.NewInstance["WebThickness"].DoubleValue = oldWeb;
                    args.NewInstance["WebThicknessTop"].DoubleValue = oldWeb;
                    args.NewInstance["WebThicknessBottom"].DoubleValue = oldWeb;
                }
                args.Processed = true;
            }

        }

        /// <summary>
        /// No null access string check is needed here, because the whole-instance pass matches none
        /// of the names below and falls through.
        /// </summary>
        private void UpdateSurfaceMembers(CopyPropertyArgs args)
        {
            if (args.Processed)
                return;

            string classname = args.OriginalInstance.ClassDefinition.Name;
            switch (classname)
            {
                case "IsmSurfaceMember":
                case "IsmSurfaceMemberModifier":
                case "IsmSurfaceMemberOpening":
                    break;
                default:
                    return;
            }

            //
            // offset updates
            //
            if (args.PropertyAccessString == "Offset")
            {
                // Only element 0 of the old Offset array is kept, as the new scalar Offset.
                // Marking the property processed even for a null or empty array stops
                // CopyInstanceProperty from recursing into the old elements.
                IECArrayValue offsetArray = (IECArrayValue)(args.OriginalInstance["Offset"]);
                if (null != offsetArray && !offsetArray.IsNull && offsetArray.Count >= 1)
                {
                    double offset1 = offsetArray[0].DoubleValue;
                    IECPropertyValue offsetValue = args.NewInstance["Offset"];
                    if (null != offsetValue)
                        offsetValue.DoubleValue = offset1;
                }
                args.Processed = true;
            }

            //
            // thickness update
            //
            if (args.PropertyAccessString == "Thickness")
            {
                // copy the "top" thickness
                IECArrayValue thicknessArray = (IECArrayValue)(args.OriginalInstance["Thickness"]);
                // Keeps only element 0 as the new scalar Thickness, and marks the property
                // processed for the same reason as Offset.
                if (null != thicknessArray && !thicknessArray.IsNull && thicknessArray.Count >= 1)
                {
                    double thickness1 = thicknessArray[0].DoubleValue;
                    IECPropertyValue thicknessValue = args.NewInstance["Thickness"];
                    if (null != thicknessValue)
                        thicknessValue.DoubleValue = thickness1;
                }
                args.Processed = true;
            }
            
            //
            // location update
            //
            if (args.PropertyAccessString == "Boundary")
            {
                // The old Boundary curve becomes the new Location as a trimmed surface built from
                // it; Boundary itself is not copied.
                IsmCurve3D oldBoundary = IsmEcPropertyHelper.ReadCurve3DProperty(args.OriginalInstance, "Boundary");
                if (null != oldBoundary)
                {
                    IECGeometryValue newLocationValue = (IECGeometryValue)args.NewInstance["Location"];
                    if (null != newLocationValue)
                    {
                        IsmTrimmedSurface3D newSurface = new IsmTrimmedSurface3D(oldBoundary);
                        newLocationValue.GeometryValue = newSurface.CommonGeometry();
                    }
                }

                args.Processed = true;
            }
        }

        /// <summary>
        /// Drops ForceInMemberCoordinates from the three force member load classes by marking it
        /// processed without writing it.
        /// </summary>
        private void UpdateForceMemberLoads(CopyPropertyArgs args)
        {
            if (args.Processed)
                return;

            if (args.PropertyAccessString == null) return;

            string classname = args.OriginalInstance.ClassDefinition.Name;
            switch (classname)
            {
                case "IsmCurveForceMemberLoad":
                case "IsmPointForceMemberLoad":
                case "IsmSurfaceForceMemberLoad":
                    break;
                default:
                    return;
            }

            if (args.PropertyAccessString == "ForceInMemberCoordinates")
            {
                // no longer used, so do not copy term
                args.Processed = true;
            }
        }

        /// <summary>
        /// Drops Rotation from IsmCurveMember the same way; the whole-instance pass is ignored.
        /// </summary>
        private void UpdateCurveMembers(CopyPropertyArgs args)
        {
            if (args.Processed)
                return;

            if (args.PropertyAccessString == null) return;

            string className = args.OriginalInstance.ClassDefinition.Name;
            if (className != "IsmCurveMember")
            {
                return;
            }

            if (args.PropertyAccessString == "Rotation")
            {
                // no longer used, so do not copy term
                args.Processed = true;
            }
        }
    }
}
