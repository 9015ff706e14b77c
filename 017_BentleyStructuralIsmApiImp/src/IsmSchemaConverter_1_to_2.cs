/*
 * Renames and reshapes properties while copying instances from schema version 1 to version 2,
 * through two handlers that Setup attaches to the base converter's CopyProperty event. Each
 * handler returns at once when args.Processed is already true, and sets it once it has written or
 * deliberately dropped a property, so whichever runs first claims a property. The
 * parametric-section handler renames the D0–D9 dimensions of generic sections using a map chosen
 * by the instance's ParametricShapeKind. The curve-member handler holds back per-property copies
 * of Rotation and Orientation and rebuilds both on the whole-instance call, where
 * PropertyAccessString is null.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    internal class IsmSchemaConverter_1_to_2 : IsmSchemaConverterBase
    {
        /// <summary>
        /// Keyed by the integer value of ParametricShapeKind; each inner map takes a version 1 name
        /// D0–D9 to its version 2 name, or to null when the value is dropped. Filled in Setup and
        /// read only by UpdateFixedParametricSection_1_0_to_2_0.
        /// </summary>
        Dictionary<int, Dictionary<string, string>> m_parametricSectionPropertyMap_1_2;

        protected override void Setup(Bentley.ECObjects.Schema.IECSchema fromSchema, Bentley.ECObjects.Schema.IECSchema toSchema)
        {
            // Subscription order is invocation order, so the curve-member handler sees each
            // property before the section handler; both filter on class name, so the order matters
            // only for claiming Processed.
            this.CopyProperty += new CopyPropertyHandler(UpdateCurveMemberRotationAndOrientation);
            this.CopyProperty += new CopyPropertyHandler(this.UpdateFixedParametricSection_1_0_to_2_0);

            // Every map starts from all ten D keys set to null, so any dimension not renamed here
            // is consumed and discarded rather than copied under its old name.
            Dictionary<string, string> shapeKindISectionFlatProperties = BaseParametricSectionPropertyMap();
            shapeKindISectionFlatProperties["D0"] = "Depth";
            shapeKindISectionFlatProperties["D1"] = "FlangeThickness";
            shapeKindISectionFlatProperties["D2"] = "FlangeWidth";
            shapeKindISectionFlatProperties["D3"] = "WebThickness";

            Dictionary<string, string> shapeKindTSectionFlatProperties = BaseParametricSectionPropertyMap();
            shapeKindTSectionFlatProperties["D0"] = "Depth";
            shapeKindTSectionFlatProperties["D1"] = "Width";
            shapeKindTSectionFlatProperties["D2"] = "Thickness";


            Dictionary<string, string> shapeKindTSectionReversedTaperProperties = BaseParametricSectionPropertyMap();
            shapeKindTSectionReversedTaperProperties["D0"] = "Depth";
            shapeKindTSectionReversedTaperProperties["D1"] = "Width";
            shapeKindTSectionReversedTaperProperties["D2"] = "Thickness";
            shapeKindTSectionReversedTaperProperties["D3"] = "Spacing";

            Dictionary<string, string> shapeKindRectangleProperties = BaseParametricSectionPropertyMap();
            shapeKindRectangleProperties["D0"] = "Depth";
            shapeKindRectangleProperties["D1"] = "Width";

            Dictionary<string, string> shapeKindPipeProperties = BaseParametricSectionPropertyMap();
            shapeKindPipeProperties["D0"] = "Diameter";
            shapeKindPipeProperties["D1"] = "Thickness";

            Dictionary<string, string> shapeKindRodProperties = BaseParametricSectionPropertyMap();
            shapeKindRodProperties["D0"] = "Diameter";

            // All ten entries stay null, so a custom shape loses every D property in conversion.
            Dictionary<string, string> shapeKindCustomShapeProperties = BaseParametricSectionPropertyMap();

            m_parametricSectionPropertyMap_1_2 = new Dictionary<int, Dictionary<string, string>>();
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.ISectionFlat)] = shapeKindISectionFlatProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.TSectionReversedTaper)] = shapeKindTSectionReversedTaperProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.Pipe)] = shapeKindPipeProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.TSectionFlat)] = shapeKindTSectionFlatProperties;
            // BentPlate and TSection reuse the ISectionFlat map instance, and
            // TSectionTaperBothSides reuses the TSectionFlat one, so editing one of these
            // dictionaries changes every kind that shares it.
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.BentPlate)] = shapeKindISectionFlatProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.TSectionTaperBothSides)] = shapeKindTSectionFlatProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.Rod)] = shapeKindRodProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.Rectangle)] = shapeKindRectangleProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.TSection)] = shapeKindISectionFlatProperties;
            m_parametricSectionPropertyMap_1_2[(int)(ParametricShapeKind.CustomShape)] = shapeKindCustomShapeProperties;
        }

        /// <summary>
        /// Returns a fresh dictionary on each call, so callers can set entries without affecting
        /// other shape kinds.
        /// </summary>
        private static Dictionary<string, string> BaseParametricSectionPropertyMap()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary["D0"] = null;
            dictionary["D1"] = null;
            dictionary["D2"] = null;
            dictionary["D3"] = null;
            dictionary["D4"] = null;
            dictionary["D5"] = null;
            dictionary["D6"] = null;
            dictionary["D7"] = null;
            dictionary["D8"] = null;
            dictionary["D9"] = null;
            return dictionary;
        }

        public void UpdateFixedParametricSection_1_0_to_2_0(CopyPropertyArgs args)
        {
            // This is a common handling for current ISM 2 generic sections (ISM 1 type classes may have been remapped)
            // - The generic section classes are IsmParametricSection and IsmTableSection
            // - The shape kind is stored in "ParametricShapeKind"
            // - Properties were named "D0"--"D9" in ISM 1, and assigned a more semantic name in ISM 2.0
            // - The value of the dimensional properties has not changed from ISM 1.0 to 2.0

            if (args.Processed) 
                return;

            // A null access string marks the whole-instance call, which only the curve-member
            // handler acts on.
            if (args.PropertyAccessString == null)
                return;

            string classname = args.OriginalInstance.ClassDefinition.Name;
            switch (classname)
            {
                case "IsmParametricSection":
                case "IsmTableSection":
                    break;
                default:
                    return;
            }

            int shapeKind;
            IECPropertyValue shapeKindPropertyValue = args.OriginalInstance["ParametricShapeKind"];
            // A missing or null shape kind falls back to CustomShape, whose map drops every D
            // property.
            if (null == shapeKindPropertyValue || shapeKindPropertyValue.IsNull)
            {
                shapeKind = (int)ParametricShapeKind.CustomShape;
            }
            else
            {
                shapeKind = shapeKindPropertyValue.IntValue;
                // An unknown kind is logged and handled as CustomShape; its D values are then
                // dropped as well.
                if (!this.m_parametricSectionPropertyMap_1_2.ContainsKey(shapeKind))
                {
                    IsmLogger.error("Unknown parametric shape kind " + shapeKind + " in IsmSchemaConverter.UpdateFixedParametricSection_1_0_to_2_0");
                    shapeKind = (int)ParametricShapeKind.CustomShape;
                    // The unrecognised shape-kind value itself is marked processed without being
                    // written, so the new instance does not receive it.
                    if (args.PropertyAccessString == "ParametricShapeKind")
                    {
                        args.Processed = true;
                        return;
                    }
                }
            }

            Dictionary<string, string> map = this.m_parametricSectionPropertyMap_1_2[shapeKind];

            // Properties outside D0–D9 are left unprocessed for later handlers.
            if (map.ContainsKey(args.PropertyAccessString))
            {
                // Need to handle conversion
                string newPropertyAccessString = map[args.PropertyAccessString];
                if (newPropertyAccessString == null)
                {
                    // Old property with no analogous new property
                    args.Processed = true;
                    return;
                }
                
                IECPropertyValue oldvalue = args.OriginalInstance[args.PropertyAccessString];
                // Example: for ISectionFlat, D2 = 0.3 becomes FlangeWidth = 0.3 with no scaling. A
                // null D2 still marks the property processed and leaves FlangeWidth as the new
                // instance has it.
                if (null != oldvalue && !oldvalue.IsNull)
                {
                    args.NewInstance[newPropertyAccessString].DoubleValue = oldvalue.DoubleValue; 
                }
                args.Processed = true;
            }
        }

        /// <summary>
        /// Works in two phases: per-property calls only claim Rotation and Orientation, and the
        /// whole-instance call then writes both from the original instance's Rotation, Orientation
        /// and Location.
        /// </summary>
        private void UpdateCurveMemberRotationAndOrientation(CopyPropertyArgs args)
        {
            if (args.Processed)
            {
                return;
            }

            string className = args.OriginalInstance.ClassDefinition.Name;
            if (className != "IsmCurveMember")
            {
                return;
            }

            if (null != args.PropertyAccessString)
            {
                switch (args.PropertyAccessString)
                {
                    // These are set up below from the whole instance
                    case "Orientation":
                    case "Rotation":
                        args.Processed = true;
                        break;
                    default:
                        break;
                }
                // Every per-property call ends here, whether or not it claimed the property.
                return;
            }




            // Stays null when the original has no Rotation value, in which case the new Rotation
            // is not written at all.
            double? rotationRad = null;
            IECPropertyValue rotationPv = args.OriginalInstance["Rotation"];
            if (null != rotationPv && !rotationPv.IsNull)
            {
                rotationRad = rotationPv.DoubleValue;
            }

            IsmPoint3D orientationPoint = IsmEcPropertyHelper.ReadPoint3DProperty(args.OriginalInstance, "Orientation");

            IsmCurve3D location = IsmEcPropertyHelper.ReadCurve3DProperty(args.OriginalInstance, "Location");
            bool rotationFolded = false;
            // Folding needs all three inputs; if any is missing, Rotation and Orientation are
            // copied as read.
            if (null != location && null != orientationPoint && rotationRad.HasValue)
            {
                IsmPoint3D orientationY = orientationPoint;
                IsmPoint3D orientationX = location.StartDirection;
                // The curve's start direction serves as the local X axis; without one nothing is
                // folded.
                if (orientationX != null)
                {
                    // make sure unit vector
                    orientationY = orientationY.UnitVector();

                    // make sure orthogonal to X
                    orientationY = IsmMath3D.ForcedUnitVectorPerpendicular(orientationX, orientationY);

                    // create local axis point
                    double rotationRadApiUnits = rotationRad.Value / IsmUnits.OneRadianInApiUnits();
                    // The stored rotation is divided by IsmUnits.OneRadianInApiUnits() before use,
                    // and the result replaces Orientation as the rotated local axis.
                    IsmPoint3D orientationPointNew = IsmMath3D.VectorFromOrientationAndRotation(orientationX, orientationY, rotationRadApiUnits);

                    // this is the new orientation
                    orientationPoint = orientationPointNew;
                    rotationFolded = true;
                }
            }

            // When the rotation was folded into the orientation, it is reset to zero to avoid
            // being applied twice. Otherwise it is copied as is.
            if (rotationRad.HasValue)
            {
                // set rotation to zero
                IECPropertyValue newRotationPv = args.NewInstance["Rotation"];
                if (null != newRotationPv)
                {
                    // Example: with a rotation of 0.5 and a Location that has no start direction,
                    // rotationFolded stays false and 0.5 is written unchanged; after a successful
                    // fold it is written as 0.0.
                    newRotationPv.DoubleValue = rotationFolded ? 0.0 : rotationRad.Value;
                }
            }

            // Runs whenever an orientation was read, so an unfolded orientation is still copied,
            // since the per-property call already claimed it.
            if (null != orientationPoint)
            {
                // set new rotated orientation
                IECGeometryValue newOrientationPv = (IECGeometryValue)args.NewInstance["Orientation"];
                if (null != newOrientationPv)
                {
                    newOrientationPv.GeometryValue = orientationPoint.CommonGeometry();
                }
            }

        }
    }
}
