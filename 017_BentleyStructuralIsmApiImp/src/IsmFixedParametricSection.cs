/*
 * Stores a cross-section's parametric shape as a kind plus named dimension properties on an EC
 * instance, and turns those values into a 2D outline and an SPC section. Each protected
 * InternalSet...Dimensions method first clears every parametric property, including the stored
 * Shape, then writes the kind and its dimensions. The matching public Get...Dimensions method
 * checks the stored kind before reading, so reading another kind's dimensions throws. Private
 * ...Shape builders call those getters to assemble lines, arcs and polygons;
 * UpdateShapePropertyFromParameters picks a builder by kind, recenters the result and stores it as
 * "Shape". GenerateSpcSection likewise dispatches by kind to section generators, and explicit
 * interface members route three API versions to the same getters.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    using Bentley.ECObjects.Instance;
    using Bentley.Structural.Ism.Api_5_0;
    using Bentley.Structural.PropertyCatalog.Client;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Abstract and without fields of its own, so all dimension state lives in the EC instance
    /// properties reached through GetProperty and ForceSetProperty. It implements the version 3, 4
    /// and 5 interfaces side by side, and the explicit members at the end map each of them onto the
    /// same public getters.
    /// </summary>
    public abstract class IsmFixedParametricSection : IsmConstantSection,
        Api_3_0.IIsmFixedParametricSection, Api_4_0.IIsmFixedParametricSection, IIsmFixedParametricSection
    {
        static IsmFixedParametricSection()
        {
        }

        /// <summary>
        /// Registers metadata base-first: the inherited section properties, then the fifteen double
        /// dimensions and the ParametricShapeKind enum, all as Readable only. Angle is the only
        /// dimension with a different final tag argument. A dimension added here also has to be
        /// added to ParametricProperties, or the setters will not clear it and
        /// CopyParametricParameters will not copy it.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmConstantSection.InitializePropertyHolderInfo(info);

            // EC_V2 IsmFixedParametricSection
            info.AddEcDoubleProperty("Angle", Api.V2, Api.V5, PropertyEditability.Readable, "PA");
            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("Diameter", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("FlangeThickness", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("FlangeWidth", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("Length", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("LipLength", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("Radius", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("Spacing", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            // Span, WebThicknessTop and WebThicknessBottom start at Api.V4 while the other
            // dimensions start at Api.V2. They back the DoubleT and tapered T getters, which only
            // the version 4 and 5 interfaces at the end expose.
            info.AddEcDoubleProperty("Span", Api.V4, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("Thickness", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("WebThickness", Api.V2, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("WebThicknessTop", Api.V4, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("WebThicknessBottom", Api.V4, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("Width", Api.V2, Api.V5, PropertyEditability.Readable, "L");

            // EC_V1 IsmFixedParametricSection
            info.AddEcEnumProperty("ParametricShapeKind", Api.V1, Api.V5, typeof(IsmParametricShapeKind), PropertyEditability.Readable);
        }

        /// <summary>
        /// Only passes the EC instance and owning model to the base; no parametric property is
        /// written, so the object reports whatever kind and dimensions the instance already holds.
        /// </summary>
        public IsmFixedParametricSection(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }

        /// <summary>
        /// Runs only the inherited checks; no kind-specific or dimension rules are checked at this
        /// level.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        }

        #region Utility

        /// <summary>
        /// Every public getter calls this first. It compares the stored nullable kind with the
        /// requested one, so an unset (null) kind fails as well as a different kind. The failure
        /// goes through the invalid-argument helper with the name "shapeKind" and a message built
        /// from the enum name, e.g. "Shape is not a HollowCircle.".
        /// </summary>
        private void VerifyShapeKind(IsmParametricShapeKind shapeKind)
        {
            if (this.ParametricShapeKind() != shapeKind)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("shapeKind",
                    string.Format("Shape is not a {0}.", Enum.GetName(shapeKind.GetType(), shapeKind)));
            }
        }

        /// <summary>
        /// Runs before every InternalSet method writes new values, so dimensions of a previous
        /// kind, such as Diameter after switching from SolidCircle to L, do not linger. The list
        /// also holds ParametricShapeKind and Shape, so the stored outline is removed as well and
        /// is not rebuilt by the setters themselves.
        /// </summary>
        private void ClearParametricProperties()
        {
            List<string> names = ParametricProperties();
            foreach (string name in names)
            {
                ForceClearProperty(name);
            }
        }

        /// <summary>
        /// The single list of names that ClearParametricProperties and CopyParametricParameters
        /// walk: the kind, the fifteen dimensions and the built Shape, seventeen in all. A new list
        /// is built on each call, so a caller may change the returned list without affecting later
        /// calls.
        /// </summary>
        protected static List<string> ParametricProperties()
        {
            return new List<string>()
            {
                "ParametricShapeKind",
                "Angle",
                "Depth",
                "Diameter",
                "FlangeThickness",
                "FlangeWidth",
                "Length",
                "LipLength",
                "Radius",
                "Spacing",
                "Span",
                "Thickness",
                "WebThickness",
                "WebThicknessTop",
                "WebThicknessBottom",
                "Width",
                "Shape"
            };
        }

        /// <summary>
        /// Gives proxySection the same parametric state as shadowSection. The proxy is first
        /// cleared to the same empty state the setters start from, then each of the seventeen
        /// values read from the shadow, including the kind and the built Shape, is written across
        /// as it is, with no kind check or unit conversion.
        /// </summary>
        protected static void CopyParametricParameters(IsmTableSection shadowSection, IsmTableSection proxySection)
        {
            proxySection.ClearParametricProperties();
            List<string> names = ParametricProperties();
            foreach (string name in names)
            {
                var temp = shadowSection.ForceGetProperty(name);
                proxySection.ForceSetProperty(name, temp);
            }
        }

        #endregion
        #region BentPlate

        /// <summary>
        /// Angle is stored in the API units it is given in; it is converted only when
        /// BentPlateShape builds the outline. Like every InternalSet method, this does not rebuild
        /// Shape; UpdateShapePropertyFromParameters has to run afterwards for the stored outline to
        /// match.
        /// </summary>
        protected void InternalSetBentPlateDimensions(double width, double thickness, double angle, double radius)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.BentPlate);
            ForceSetProperty("Width", width);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Angle", angle);
            ForceSetProperty("Radius", radius);
        }

        /// <summary>
        /// Public getter shared by all three interface versions. Each value is cast straight from
        /// GetProperty to double, so each of the four properties must hold a boxed double; the
        /// angle comes back in the units it was stored in.
        /// </summary>
        public void GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius)
        {
            VerifyShapeKind(IsmParametricShapeKind.BentPlate);
            width = (double)GetProperty("Width");
            thickness = (double)GetProperty("Thickness");
            angle = (double)GetProperty("Angle");
            radius = (double)GetProperty("Radius");
        }

        /// <summary>
        /// Builds the plate as one closed loop of eight curves: two concentric arcs around the
        /// origin, the straight legs running off each arc end, and the flat end faces across the
        /// thickness at the leg tips. Both arcs cover the same angular band centered on angle π,
        /// and the curves are listed in walking order, each starting where the previous one ends.
        /// </summary>
        private IsmShape2D BentPlateShape()
        {
            double width, thickness, angle, radius;
            GetBentPlateDimensions(out width, out thickness, out angle, out radius);

            // The API angle becomes the total bend sweep β, which the arithmetic below combines
            // with Math.PI. Example: a 90° bend gives β = π/2, so angularLocation = 3π/4 and
            // angularWriteLocation = 5π/4, and both arcs cover the band from 135° to 225°.
            double betaAngle = IsmUnitConverter.ApiToInternalAngle(angle);
            double yLocation = 0.0;

            double angularLocation = Math.PI - betaAngle / 2.0;
            double sweepAngle = betaAngle;
            double angularWriteLocation = angularLocation + sweepAngle;

            // The two arc radii sit half a thickness either side of Radius, so Radius is the bend
            // radius of the plate's mid-thickness line; externalZL is the smaller of the two.
            double externalZL = radius - thickness / 2.0;
            double internalZL = radius + thickness / 2.0;

            // Arc a runs on the smaller radius from angularWriteLocation back to angularLocation
            // (negative sweep) while f runs on the larger radius forward over the same band. The
            // opposite directions let the loop go out along one face and come back along the
            // other, and they put a's end and f's start on the same radial line at
            // angularLocation.
            IsmCurve2D a = new IsmCircularArc2D(0.0, yLocation, externalZL, angularWriteLocation, -sweepAngle);
            IsmCurve2D f = new IsmCircularArc2D(0.0, yLocation, internalZL, angularLocation, +sweepAngle);

            // horizontal projection along plate width axis
            double deltaZ = radius * betaAngle;
            // deltaZ is the arc length of the mid-thickness line (radius × β); the rest of Width
            // is split equally between the two straight legs so the developed mid-line length
            // equals Width. Example: Width 200, Radius 20, β = π/2 gives deltaZ ≈ 31.42 and each
            // leg ≈ 84.29. A Width shorter than deltaZ makes the leg length negative.
            double horizontalProjectionLength = (width - deltaZ) / 2.0;

            // points along plate
            IsmPoint2D b = a.EndPoint.Plus(a.EndDirection.Times(horizontalProjectionLength));
            // b and c extend the arc ends that meet at angularLocation, d and e the ends at the
            // other side of the band, each by the leg length along the direction the curve has at
            // that end. End points move forwards with Plus and start points backwards with Minus,
            // so every leg extends away from its arc instead of along it.
            IsmPoint2D c = f.StartPoint.Minus(f.StartDirection.Times(horizontalProjectionLength));
            IsmPoint2D d = f.EndPoint.Plus(f.EndDirection.Times(horizontalProjectionLength));
            IsmPoint2D e = a.StartPoint.Minus(a.StartDirection.Times(horizontalProjectionLength));

            // plate
            IsmCurve2D ab = new IsmLineSegment2D(a.EndPoint, b);
            // bc and fPrimeE are the end faces across the thickness at the two leg tips; the other
            // four segments are the leg faces. The loop therefore runs: around a, out along one
            // leg, across its tip, back to f's start, around f, out along the other leg, across
            // its tip and back to a's start.
            IsmCurve2D bc = new IsmLineSegment2D(b, c);
            IsmCurve2D cd = new IsmLineSegment2D(c, f.StartPoint);
            IsmCurve2D dfPrime = new IsmLineSegment2D(f.EndPoint, d);
            IsmCurve2D fPrimeE = new IsmLineSegment2D(d, e);
            IsmCurve2D ea = new IsmLineSegment2D(e, a.StartPoint);

            IsmCurve2D[] bounds = new IsmCurve2D[] { a, ab, bc, cd, f, dfPrime, fPrimeE, ea };

            IsmCurveChain2D outerLoop = new IsmCurveChain2D(bounds);

            IsmShape2D result = new IsmPerimeterSurface2D(outerLoop);

            return result;
        }

        /// <summary>
        /// Bent plate is the only kind whose SPC section is made from the built outline rather than
        /// from a generator fed with the dimensions. The outline used here comes straight from
        /// BentPlateShape and is not recentered the way the stored Shape is.
        /// </summary>
        private SpcSection GenerateSpcSectionForBentPlate()
        {
            IsmShape2D shape = BentPlateShape();
            return IsmSpcSections.CreateTemporarySectionFromApiUnits(shape);
        }

        #endregion
        #region C-Shape

        protected void InternalSetCShapeDimensions(
            double depth, double flangeThickness, double flangeWidth, double webThickness)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.C);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeThickness", flangeThickness);
            ForceSetProperty("FlangeWidth", flangeWidth);
            ForceSetProperty("WebThickness", webThickness);
        }

        public void GetCShapeDimensions(
            out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.C);
            depth = (double)GetProperty("Depth");
            flangeThickness = (double)GetProperty("FlangeThickness");
            flangeWidth = (double)GetProperty("FlangeWidth");
            webThickness = (double)GetProperty("WebThickness");
        }

        /// <summary>
        /// Builds the channel as one eight-vertex polygon with the back of the web on y = 0, the
        /// bottom face on z = 0 and both flanges running to +y; x1 and x2 hold y coordinates.
        /// Example: depth 200, flangeThickness 10, flangeWidth 75, webThickness 8 gives (0,0),
        /// (75,0), (75,10), (8,10), (8,190), (75,190), (75,200), (0,200).
        /// </summary>
        private IsmShape2D CShapeShape()
        {
            double depth, flangeThickness, flangeWidth, webThickness;
            GetCShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);

            double yLocation = 0.0;
            double x1 = yLocation + webThickness;
            double x2 = yLocation + flangeWidth;
            double zLocation = 0.0;
            double z1 = zLocation + flangeThickness;
            double z2 = zLocation + depth - flangeThickness;
            double z3 = zLocation + depth;

            double[] y = new double[] { yLocation, x2, x2, x1, x1, x2, x2, yLocation };
            double[] z = new double[] { zLocation, zLocation, z1, z1, z2, z2, z3, z3 };

            return IsmPerimeterSurface2D.NewPolygon2D(y, z);
        }

        /// <summary>
        /// Reads the dimensions again through the checked getter, so calling this while another
        /// kind is stored fails the same way a direct getter call does; the other generator methods
        /// below follow the same pattern.
        /// </summary>
        private SpcSection GenerateSpcSectionForC()
        {
            double depth, flangeThickness, flangeWidth, webThickness;
            GetCShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
            return IsmSpcSections.GenerateCSection(depth, flangeThickness, flangeWidth, webThickness);
        }

        #endregion
        #region HollowCircle

        /// <summary>
        /// The outer diameter goes into Diameter, the same property the solid circle uses;
        /// Thickness is the wall, measured inward from the outside.
        /// </summary>
        protected void InternalSetHollowCircleDimensions(double outerDiameter, double thickness)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.HollowCircle);
            ForceSetProperty("Diameter", outerDiameter);
            ForceSetProperty("Thickness", thickness);
        }

        public void GetHollowCircleDimensions(out double outerDiameter, out double thickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.HollowCircle);
            outerDiameter = (double)GetProperty("Diameter");
            thickness = (double)GetProperty("Thickness");
        }

        /// <summary>
        /// Outer and inner boundaries are full 2π circles around the origin, the inner one passed
        /// as the only hole. Example: outerDiameter 100, thickness 5 gives radii 50 and 45. A
        /// thickness of half the diameter or more gives an inner radius of zero or less.
        /// </summary>
        private IsmShape2D HollowCircleShape()
        {
            double outerDiameter, thickness;
            GetHollowCircleDimensions(out outerDiameter, out thickness);

            double y = 0.0;
            double z = 0.0;

            double outerRadius = 0.5 * outerDiameter;
            double innerRadius = outerRadius - thickness;
            double startAngle = 0.0;
            double sweepAngle = 2.0 * Math.PI;

            IsmCurve2D curve = new IsmCircularArc2D(y, z, outerRadius, startAngle, sweepAngle);
            IsmCurve2D hole = new IsmCircularArc2D(y, z, innerRadius, startAngle, sweepAngle);
            IsmCurve2D[] holes = new IsmCurve2D[] { hole };

            return new IsmPerimeterSurface2D(curve, holes);
        }

        private SpcSection GenerateSpcSectionForHollowCircle()
        {
            double outerDiameter, thickness;
            GetHollowCircleDimensions(out outerDiameter, out thickness);
            return IsmSpcSections.GenerateHollowCircleSection(outerDiameter, thickness);
        }

        #endregion
        #region SolidCircle

        protected void InternalSetSolidCircleDimensions(double diameter)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.SolidCircle);
            ForceSetProperty("Diameter", diameter);
        }

        public void GetSolidCircleDimensions(out double diameter)
        {
            VerifyShapeKind(IsmParametricShapeKind.SolidCircle);
            diameter = (double)GetProperty("Diameter");
        }

        /// <summary>
        /// One circle of half the diameter around the origin, made by the NewCircle2D helper rather
        /// than from an explicit arc as the hollow circle is.
        /// </summary>
        private IsmShape2D SolidCircleShape()
        {
            double diameter;
            GetSolidCircleDimensions(out diameter);

            double y = 0.0;
            double z = 0.0;
            double radius = 0.5 * diameter;

            return IsmPerimeterSurface2D.NewCircle2D(y, z, radius);
        }

        private SpcSection GenerateSpcSectionForSolidCircle()
        {
            double diameter;
            GetSolidCircleDimensions(out diameter);
            return IsmSpcSections.GenerateSolidCircleSection(diameter);
        }

        #endregion
        #region RoundedC

        /// <summary>
        /// The rounded C keeps its width in FlangeWidth, while the rounded hollow rectangle keeps
        /// the same argument in Width; each getter reads only its own kind's name after the kind
        /// check.
        /// </summary>
        protected void InternalSetRoundedCDimensions(
            double depth, double width, double thickness, double cornerRadius)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.RoundedC);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeWidth", width);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Radius", cornerRadius);
        }

        public void GetRoundedCDimensions(
            out double depth, out double width, out double thickness, out double cornerRadius)
        {
            VerifyShapeKind(IsmParametricShapeKind.RoundedC);
            depth = (double)GetProperty("Depth");
            width = (double)GetProperty("FlangeWidth");
            thickness = (double)GetProperty("Thickness");
            cornerRadius = (double)GetProperty("Radius");
        }

        /// <summary>
        /// Builds a centered rounded channel with the web on the -y side and both flanges running
        /// to +y, as one closed chain of eight curves: top flange, outer top corner, outer web
        /// face, outer bottom corner, bottom flange, then inner bottom corner, inner web face and
        /// inner top corner back to the start.
        /// </summary>
        private IsmShape2D RoundedCShape()
        {
            double depth, width, thickness, cornerRadius;
            GetRoundedCDimensions(out depth, out width, out thickness, out cornerRadius);

            // Outer corner arcs use cornerRadius + thickness and inner ones cornerRadius around
            // shared centers, so yCenter + outerRadius = yEdge and yCenter + innerRadius = yInner,
            // and likewise in z; these identities make each arc end exactly where the next segment
            // starts. Example: depth 200, width 60, thickness 2, cornerRadius 3 gives outerRadius
            // 5, yCenter 25, yInner 28, yEdge 30, zCenter 95, zInner 98, zEdge 100.
            double outerRadius = cornerRadius + thickness;
            double innerRadius = cornerRadius;
            double yCenter = width / 2.0 - outerRadius;
            double yInner = width / 2.0 - thickness;
            double yEdge = width / 2.0;
            double zCenter = depth / 2.0 - outerRadius;
            double zInner = depth / 2.0 - thickness;
            double zEdge = depth / 2.0;

            double[] topFlange_y = new double[] { -yCenter, yEdge, yEdge, -yCenter };
            double[] topFlange_z = new double[] { zInner, zInner, zEdge, zEdge };
            // The flange polylines carry no closing flag: each is an open run of three segments
            // inside the larger chain. The top flange ends at (-yCenter, zEdge), which is where
            // outerTopCorner starts at angle π/2.
            IsmPolyline2D topFlange = new IsmPolyline2D(topFlange_y, topFlange_z, IsmPolylineCreationFlags.None);
            IsmCurve2D outerTopCorner = new IsmCircularArc2D(-yCenter, zCenter, outerRadius, Math.PI / 2, Math.PI / 2);
            IsmLineSegment2D outerWeb = new IsmLineSegment2D(-yEdge, zCenter, -yEdge, -zCenter);
            IsmCurve2D outerBottomCorner = new IsmCircularArc2D(-yCenter, -zCenter, outerRadius, Math.PI, Math.PI / 2);

            double[] bottomFlange_y = new double[] { -yCenter, yEdge, yEdge, -yCenter };
            double[] bottomFlange_z = new double[] { -zEdge, -zEdge, -zInner, -zInner };
            IsmPolyline2D bottomFlange = new IsmPolyline2D(bottomFlange_y, bottomFlange_z, IsmPolylineCreationFlags.None);
            // Inner arcs sweep negatively so the loop returns clockwise along the inside.
            // innerBottomCorner starts at angle -π/2 on (-yCenter, -zInner), where the bottom
            // flange ends, and finishes at (-yInner, -zCenter), where innerWeb starts.
            IsmCurve2D innerBottomCorner = new IsmCircularArc2D(-yCenter, -zCenter, innerRadius, -Math.PI / 2, -Math.PI / 2);
            IsmLineSegment2D innerWeb = new IsmLineSegment2D(-yInner, -zCenter, -yInner, zCenter);
            IsmCurve2D innerTopCorner = new IsmCircularArc2D(-yCenter, zCenter, innerRadius, Math.PI, -Math.PI / 2);

            IsmCurveChain2D outline = new IsmCurveChain2D(new IsmCurve2D[]
                {
                    topFlange, outerTopCorner, outerWeb, outerBottomCorner,
                    bottomFlange, innerBottomCorner, innerWeb, innerTopCorner
                });

            return new IsmPerimeterSurface2D(outline);
        }

        private SpcSection GenerateSpcSectionForRoundedC()
        {
            double depth, width, thickness, cornerRadius;
            GetRoundedCDimensions(out depth, out width, out thickness, out cornerRadius);
            return IsmSpcSections.GenerateRoundedCSection(depth, width, thickness, cornerRadius);
        }

        #endregion
        #region RoundedHollowRectangle

        protected void InternalSetRoundedHollowRectangleDimensions(
            double depth, double width, double thickness, double cornerRadius)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.RoundedHollowRectangle);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("Width", width);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Radius", cornerRadius);
        }

        public void GetRoundedHollowRectangleDimensions(
            out double depth, out double width, out double thickness, out double cornerRadius)
        {
            VerifyShapeKind(IsmParametricShapeKind.RoundedHollowRectangle);
            depth = (double)GetProperty("Depth");
            width = (double)GetProperty("Width");
            thickness = (double)GetProperty("Thickness");
            cornerRadius = (double)GetProperty("Radius");
        }

        /// <summary>
        /// Builds a centered rounded tube as an outer loop plus one inner loop passed as a hole.
        /// Both loops share the corner centers (±yCenter, ±zCenter), with radius cornerRadius +
        /// thickness outside and cornerRadius inside, so the wall stays thickness wide along the
        /// sides and around the corners.
        /// </summary>
        private IsmShape2D RoundedHollowRectangleShape()
        {
            double depth, width, thickness, cornerRadius;
            GetRoundedHollowRectangleDimensions(out depth, out width, out thickness, out cornerRadius);

            double outerRadius = cornerRadius + thickness;
            double innerRadius = cornerRadius;
            double yCenter = width / 2.0 - outerRadius;
            double yInner = width / 2.0 - thickness;
            double yEdge = width / 2.0;
            double zCenter = depth / 2.0 - outerRadius;
            double zInner = depth / 2.0 - thickness;
            double zEdge = depth / 2.0;

            // The outer loop starts on the right side going up and turns counterclockwise; each
            // arc starts at a multiple of π/2 and sweeps +π/2.
            IsmLineSegment2D outerRight = new IsmLineSegment2D(yEdge, -zCenter, yEdge, zCenter);
            IsmCurve2D outerRightTop = new IsmCircularArc2D(yCenter, zCenter, outerRadius, 0.0, Math.PI / 2);
            IsmLineSegment2D outerTop = new IsmLineSegment2D(yCenter, zEdge, -yCenter, zEdge);
            IsmCurve2D outerLeftTop = new IsmCircularArc2D(-yCenter, zCenter, outerRadius, Math.PI / 2, Math.PI / 2);
            IsmLineSegment2D outerLeft = new IsmLineSegment2D(-yEdge, zCenter, -yEdge, -zCenter);
            IsmCurve2D outerLeftBottom = new IsmCircularArc2D(-yCenter, -zCenter, outerRadius, Math.PI, Math.PI / 2);
            IsmLineSegment2D outerBottom = new IsmLineSegment2D(-yCenter, -zEdge, yCenter, -zEdge);
            IsmCurve2D outerRightBottom = new IsmCircularArc2D(yCenter, -zCenter, outerRadius, 3 * Math.PI / 2, Math.PI / 2);

            // The inner loop runs the other way: it starts on the right side going down and every
            // arc sweeps -π/2, so it winds clockwise, opposite to the outer loop. innerRight ends
            // at (yInner, -zCenter), which is innerRightBottom's start at angle 0 because yCenter
            // + cornerRadius = yInner.
            IsmLineSegment2D innerRight = new IsmLineSegment2D(yInner, zCenter, yInner, -zCenter);
            IsmCurve2D innerRightBottom = new IsmCircularArc2D(yCenter, -zCenter, innerRadius, 0.0, -Math.PI / 2);
            IsmLineSegment2D innerBottom = new IsmLineSegment2D(yCenter, -zInner, -yCenter, -zInner);
            IsmCurve2D innerLeftBottom = new IsmCircularArc2D(-yCenter, -zCenter, innerRadius, -Math.PI / 2, -Math.PI / 2);
            IsmLineSegment2D innerLeft = new IsmLineSegment2D(-yInner, -zCenter, -yInner, zCenter);
            IsmCurve2D innerLeftTop = new IsmCircularArc2D(-yCenter, zCenter, innerRadius, Math.PI, -Math.PI / 2);
            IsmLineSegment2D innerTop = new IsmLineSegment2D(-yCenter, zInner, yCenter, zInner);
            IsmCurve2D innerRightTop = new IsmCircularArc2D(yCenter, zCenter, innerRadius, Math.PI / 2, -Math.PI / 2);

            IsmCurveChain2D outerLoop = new IsmCurveChain2D(new IsmCurve2D[]
            { 
                outerRight, outerRightTop, outerTop, outerLeftTop, outerLeft, outerLeftBottom, outerBottom, outerRightBottom
            });

            IsmCurveChain2D innerLoop = new IsmCurveChain2D(new IsmCurve2D[]
            { 
                innerRight, innerRightBottom, innerBottom, innerLeftBottom, innerLeft, innerLeftTop, innerTop, innerRightTop
            });
            IsmCurve2D[] holes = new IsmCurve2D[] { innerLoop };

            return new IsmPerimeterSurface2D(outerLoop, holes);
        }

        private SpcSection GenerateSpcSectionForRoundedHollowRectangle()
        {
            double depth, width, thickness, cornerRadius;
            GetRoundedHollowRectangleDimensions(out depth, out width, out thickness, out cornerRadius);
            return IsmSpcSections.GenerateRoundedHollowRectangleSection(depth, width, thickness, cornerRadius);
        }

        #endregion
        #region RoundedLippedC

        /// <summary>
        /// LipLength is measured from the outer flange face: RoundedLippedCShape puts each lip's
        /// free end at depth/2 - lipLength.
        /// </summary>
        protected void InternalSetRoundedLippedCDimensions(
            double depth, double width, double lipLength, double thickness, double cornerRadius)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.RoundedLippedC);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeWidth", width);
            ForceSetProperty("LipLength", lipLength);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Radius", cornerRadius);
        }

        public void GetRoundedLippedCDimensions(
            out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius)
        {
            VerifyShapeKind(IsmParametricShapeKind.RoundedLippedC);
            depth = (double)GetProperty("Depth");
            width = (double)GetProperty("FlangeWidth");
            lipLength = (double)GetProperty("LipLength");
            thickness = (double)GetProperty("Thickness");
            cornerRadius = (double)GetProperty("Radius");
        }

        /// <summary>
        /// A rounded C with an inward lip at each flange tip on the +y side, built as one closed
        /// chain of sixteen curves: from the top lip counterclockwise around the outside to the
        /// bottom lip, then back along the inside. It reuses the rounded C corner arithmetic,
        /// adding outer and inner corners at the flange tips as well as at the web.
        /// </summary>
        private IsmShape2D RoundedLippedCShape()
        {
            double depth, width, lipLength, thickness, cornerRadius;
            GetRoundedLippedCDimensions(out depth, out width, out lipLength, out thickness, out cornerRadius);

            double outerRadius = cornerRadius + thickness;
            double innerRadius = cornerRadius;
            double yCenter = width / 2.0 - outerRadius;
            double yInner = width / 2.0 - thickness;
            double yEdge = width / 2.0;
            // zLip is where the lips' free ends stop; the top lip spans from zCenter down to zLip
            // and the bottom one mirrors it. Example: depth 200, width 70, lipLength 20, thickness
            // 2, cornerRadius 3 gives yCenter 30, yInner 33, yEdge 35, zLip 80, zCenter 95, zInner
            // 98.
            double zLip = depth / 2.0 - lipLength;
            double zCenter = depth / 2.0 - outerRadius;
            double zInner = depth / 2.0 - thickness;
            double zEdge = depth / 2.0;

            // The top lip is an open three-segment polyline: down the inner face at yInner to
            // zLip, across the lip end, and up the outer face at yEdge to (yEdge, zCenter), where
            // outerTopRightCorner starts at angle 0.
            double[] topLip_y = new double[] { yInner, yInner, yEdge, yEdge };
            double[] topLip_z = new double[] { zCenter, zLip, zLip, zCenter };
            IsmPolyline2D topLip = new IsmPolyline2D(topLip_y, topLip_z, IsmPolylineCreationFlags.None);
            IsmCurve2D outerTopRightCorner = new IsmCircularArc2D(yCenter, zCenter, outerRadius, 0.0, Math.PI / 2);
            IsmLineSegment2D outerTop = new IsmLineSegment2D(yCenter, zEdge, -yCenter, zEdge);
            IsmCurve2D outerTopLeftCorner = new IsmCircularArc2D(-yCenter, zCenter, outerRadius, Math.PI / 2, Math.PI / 2);
            IsmLineSegment2D outerWeb = new IsmLineSegment2D(-yEdge, zCenter, -yEdge, -zCenter);
            IsmCurve2D outerBottomLeftCorner = new IsmCircularArc2D(-yCenter, -zCenter, outerRadius, Math.PI, Math.PI / 2);
            IsmLineSegment2D outerBottom = new IsmLineSegment2D(-yCenter, -zEdge, yCenter, -zEdge);
            IsmCurve2D outerBottomRightCorner = new IsmCircularArc2D(yCenter, -zCenter, outerRadius, 3 * Math.PI / 2, Math.PI / 2);

            // The bottom lip mirrors the top one in z: up the outer face to -zLip, across the lip
            // end and back down the inner face to (yInner, -zCenter), the start of
            // innerBottomRightCorner.
            double[] bottomLip_y = new double[] { yEdge, yEdge, yInner, yInner };
            double[] bottomLip_z = new double[] { -zCenter, -zLip, -zLip, -zCenter };
            IsmPolyline2D bottomLip = new IsmPolyline2D(bottomLip_y, bottomLip_z, IsmPolylineCreationFlags.None);
            IsmCurve2D innerBottomRightCorner = new IsmCircularArc2D(yCenter, -zCenter, innerRadius, 0.0, -Math.PI / 2);
            IsmLineSegment2D innerBottom = new IsmLineSegment2D(yCenter, -zInner, -yCenter, -zInner);
            IsmCurve2D innerBottomLeftCorner = new IsmCircularArc2D(-yCenter, -zCenter, innerRadius, -Math.PI / 2, -Math.PI / 2);
            IsmLineSegment2D innerWeb = new IsmLineSegment2D(-yInner, -zCenter, -yInner, zCenter);
            IsmCurve2D innerTopLeftCorner = new IsmCircularArc2D(-yCenter, zCenter, innerRadius, Math.PI, -Math.PI / 2);
            IsmLineSegment2D innerTop = new IsmLineSegment2D(-yCenter, zInner, yCenter, zInner);
            IsmCurve2D innerTopRightCorner = new IsmCircularArc2D(yCenter, zCenter, innerRadius, Math.PI / 2, -Math.PI / 2);

            IsmCurveChain2D outline = new IsmCurveChain2D(new IsmCurve2D[]
                {
                    topLip, outerTopRightCorner, outerTop, outerTopLeftCorner, outerWeb, outerBottomLeftCorner,
                    outerBottom, outerBottomRightCorner, bottomLip, innerBottomRightCorner, innerBottom,
                    innerBottomLeftCorner, innerWeb, innerTopLeftCorner, innerTop, innerTopRightCorner
                });

            return new IsmPerimeterSurface2D(outline);
        }

        private SpcSection GenerateSpcSectionForRoundedLippedC()
        {
            double depth, width, lipLength, thickness, cornerRadius;
            GetRoundedLippedCDimensions(out depth, out width, out lipLength, out thickness, out cornerRadius);
            return IsmSpcSections.GenerateRoundedLippedCSection(depth, width, lipLength, thickness, cornerRadius);
        }

        #endregion
        #region RoundedLippedZ

        protected void InternalSetRoundedLippedZDimensions(
            double depth, double flangeWidth, double lipLength, double thickness, double cornerRadius)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.RoundedLippedZ);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeWidth", flangeWidth);
            ForceSetProperty("LipLength", lipLength);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Radius", cornerRadius);
        }

        public void GetRoundedLippedZDimensions(
            out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius)
        {
            VerifyShapeKind(IsmParametricShapeKind.RoundedLippedZ);
            depth = (double)GetProperty("Depth");
            flangeWidth = (double)GetProperty("FlangeWidth");
            lipLength = (double)GetProperty("LipLength");
            thickness = (double)GetProperty("Thickness");
            cornerRadius = (double)GetProperty("Radius");
        }

        /// <summary>
        /// Builds a centered, point-symmetric Z: the web straddles y = 0 with faces at
        /// ±thickness/2, the top flange and lip point to -y and the bottom ones to +y. One
        /// sixteen-curve chain runs: top lip, inside of the top flange, left web face, outside of
        /// the bottom flange, bottom lip, inside of the bottom flange, right web face and outside
        /// of the top flange back to the start.
        /// </summary>
        private IsmShape2D RoundedLippedZShape()
        {
            double depth, flangeWidth, lipLength, thickness, cornerRadius;
            GetRoundedLippedZDimensions(out depth, out flangeWidth, out lipLength, out thickness, out cornerRadius);

            // Web-side corners are centered at ±yWebCenter = thickness/2 + cornerRadius, so an
            // outer arc of radius cornerRadius + thickness reaches the opposite web face.
            // FlangeWidth runs from that far web face to the outer lip face, since yEdge =
            // flangeWidth - thickness/2. Example: depth 200, flangeWidth 70, lipLength 20,
            // thickness 2, cornerRadius 3 gives yWeb 1, yWebCenter 4, yCenter 64, yInner 67, yEdge
            // 69, zLip 80, zCenter 95.
            double outerRadius = cornerRadius + thickness;
            double innerRadius = cornerRadius;
            double yWeb = thickness / 2.0;
            double yWebCenter = thickness / 2.0 + innerRadius;
            double yCenter = flangeWidth - thickness / 2.0 - outerRadius;
            double yInner = flangeWidth - thickness / 2.0 - thickness;
            double yEdge = flangeWidth - thickness / 2.0;
            double zLip = depth / 2.0 - lipLength;
            double zCenter = depth / 2.0 - outerRadius;
            double zInner = depth / 2.0 - thickness;
            double zEdge = depth / 2.0;

            double[] topLip_y = new double[] { -yEdge, -yEdge, -yInner, -yInner };
            double[] topLip_z = new double[] { zCenter, zLip, zLip, zCenter };
            IsmPolyline2D topLip = new IsmPolyline2D(topLip_y, topLip_z, IsmPolylineCreationFlags.None);
            IsmCurve2D innerTopLeftCorner = new IsmCircularArc2D(-yCenter, zCenter, innerRadius, Math.PI, -Math.PI / 2);
            IsmLineSegment2D innerTop = new IsmLineSegment2D(-yCenter, zInner, -yWebCenter, zInner);
            IsmCurve2D innerTopRightCorner = new IsmCircularArc2D(-yWebCenter, zCenter, innerRadius, Math.PI / 2, -Math.PI / 2);
            IsmLineSegment2D webLeftFace = new IsmLineSegment2D(-yWeb, zCenter, -yWeb, -zCenter);
            // Outer web corners sit across the web from their centers: this arc is centered at
            // (+yWebCenter, -zCenter) yet starts at angle π on (-yWeb, -zCenter), where
            // webLeftFace ends, since yWebCenter - outerRadius = -thickness/2.
            IsmCurve2D outerBottomLeftCorner = new IsmCircularArc2D(yWebCenter, -zCenter, outerRadius, Math.PI, Math.PI / 2);
            IsmLineSegment2D outerBottom = new IsmLineSegment2D(yWebCenter, -zEdge, yCenter, -zEdge);
            IsmCurve2D outerBottomRightCorner = new IsmCircularArc2D(yCenter, -zCenter, outerRadius, 3 * Math.PI / 2, Math.PI / 2);

            double[] bottomLip_y = new double[] { yEdge, yEdge, yInner, yInner };
            double[] bottomLip_z = new double[] { -zCenter, -zLip, -zLip, -zCenter };
            IsmPolyline2D bottomLip = new IsmPolyline2D(bottomLip_y, bottomLip_z, IsmPolylineCreationFlags.None);
            IsmCurve2D innerBottomRightCorner = new IsmCircularArc2D(yCenter, -zCenter, innerRadius, 0.0, -Math.PI / 2);
            IsmLineSegment2D innerBottom = new IsmLineSegment2D(yCenter, -zInner, yWebCenter, -zInner);
            IsmCurve2D innerBottomLeftCorner = new IsmCircularArc2D(yWebCenter, -zCenter, innerRadius, -Math.PI / 2, -Math.PI / 2);
            IsmLineSegment2D webRightFace = new IsmLineSegment2D(yWeb, -zCenter, yWeb, zCenter);
            // Mirror of the bottom case: centered at (-yWebCenter, zCenter), this arc starts at
            // angle 0 on (+yWeb, zCenter), the top of webRightFace, and ends on the top outer face
            // at (-yWebCenter, zEdge).
            IsmCurve2D outerTopRightCorner = new IsmCircularArc2D(-yWebCenter, zCenter, outerRadius, 0.0, Math.PI / 2);
            IsmLineSegment2D outerTop = new IsmLineSegment2D(-yWebCenter, zEdge, -yCenter, zEdge);
            IsmCurve2D outerTopLeftCorner = new IsmCircularArc2D(-yCenter, zCenter, outerRadius, Math.PI / 2, Math.PI / 2);

            IsmCurveChain2D outline = new IsmCurveChain2D(new IsmCurve2D[]
                { 
                    topLip, innerTopLeftCorner, innerTop, innerTopRightCorner, webLeftFace, outerBottomLeftCorner,
                    outerBottom, outerBottomRightCorner, bottomLip, innerBottomRightCorner, innerBottom,
                    innerBottomLeftCorner, webRightFace, outerTopRightCorner, outerTop, outerTopLeftCorner
                });

            return new IsmPerimeterSurface2D(outline);
        }

        private SpcSection GenerateSpcSectionForRoundedLippedZ()
        {
            double depth, flangeWidth, lipLength, thickness, cornerRadius;
            GetRoundedLippedZDimensions(out depth, out flangeWidth, out lipLength, out thickness, out cornerRadius);
            return IsmSpcSections.GenerateRoundedLippedZSection(depth, flangeWidth, lipLength, thickness, cornerRadius);
        }

        #endregion
        #region RoundedZ

        protected void InternalSetRoundedZDimensions(
            double depth, double flangeWidth, double thickness, double cornerRadius)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.RoundedZ);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeWidth", flangeWidth);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Radius", cornerRadius);
        }

        public void GetRoundedZDimensions(
            out double depth, out double flangeWidth, out double thickness, out double cornerRadius)
        {
            VerifyShapeKind(IsmParametricShapeKind.RoundedZ);
            depth = (double)GetProperty("Depth");
            flangeWidth = (double)GetProperty("FlangeWidth");
            thickness = (double)GetProperty("Thickness");
            cornerRadius = (double)GetProperty("Radius");
        }

        /// <summary>
        /// Same web arithmetic as the lipped Z, but the flanges end square at ±yEdge without tip
        /// corners, so the chain has eight curves: top flange, inner web corner, left web face,
        /// outer web corner, bottom flange, inner web corner, right web face and outer web corner
        /// back to the start.
        /// </summary>
        private IsmShape2D RoundedZShape()
        {
            double depth, flangeWidth, thickness, cornerRadius;
            GetRoundedZDimensions(out depth, out flangeWidth, out thickness, out cornerRadius);

            double outerRadius = cornerRadius + thickness;
            double innerRadius = cornerRadius;
            double yWeb = thickness / 2.0;
            double yWebCenter = thickness / 2.0 + innerRadius;
            double yEdge = flangeWidth - thickness / 2.0;
            double zCenter = depth / 2.0 - outerRadius;
            double zInner = depth / 2.0 - thickness;
            double zEdge = depth / 2.0;

            // The top flange runs from (-yWebCenter, zEdge) out to the tip and back along the
            // inner face to (-yWebCenter, zInner), where innerTopCorner starts at angle π/2.
            double[] topFlange_y = new double[] { -yWebCenter, -yEdge, -yEdge, -yWebCenter };
            double[] topFlange_z = new double[] { zEdge, zEdge, zInner, zInner };
            IsmPolyline2D topFlange = new IsmPolyline2D(topFlange_y, topFlange_z, IsmPolylineCreationFlags.None);
            IsmCurve2D innerTopCorner = new IsmCircularArc2D(-yWebCenter, zCenter, innerRadius, Math.PI / 2, -Math.PI / 2);
            IsmLineSegment2D webLeftFace = new IsmLineSegment2D(-yWeb, zCenter, -yWeb, -zCenter);
            IsmCurve2D outerBottomCorner = new IsmCircularArc2D(yWebCenter, -zCenter, outerRadius, Math.PI, Math.PI / 2);

            double[] bottomFlange_y = new double[] { yWebCenter, yEdge, yEdge, yWebCenter };
            double[] bottomFlange_z = new double[] { -zEdge, -zEdge, -zInner, -zInner };
            IsmPolyline2D bottomFlange = new IsmPolyline2D(bottomFlange_y, bottomFlange_z, IsmPolylineCreationFlags.None);
            IsmCurve2D innerBottomCorner = new IsmCircularArc2D(yWebCenter, -zCenter, innerRadius, -Math.PI / 2, -Math.PI / 2);
            IsmLineSegment2D webRightFace = new IsmLineSegment2D(yWeb, -zCenter, yWeb, zCenter);
            IsmCurve2D outerTopCorner = new IsmCircularArc2D(-yWebCenter, zCenter, outerRadius, 0.0, Math.PI / 2);

            IsmCurveChain2D outline = new IsmCurveChain2D(new IsmCurve2D[]
                {
                    topFlange, innerTopCorner, webLeftFace, outerBottomCorner,
                    bottomFlange, innerBottomCorner, webRightFace, outerTopCorner
                });

            return new IsmPerimeterSurface2D(outline);
        }

        private SpcSection GenerateSpcSectionForRoundedZ()
        {
            double depth, flangeWidth, thickness, cornerRadius;
            GetRoundedZDimensions(out depth, out flangeWidth, out thickness, out cornerRadius);
            return IsmSpcSections.GenerateRoundedZSection(depth, flangeWidth, thickness, cornerRadius);
        }

        #endregion
        #region IShape

        protected void InternalSetIShapeDimensions(
            double depth, double flangeThickness, double flangeWidth, double webThickness)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.I);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeThickness", flangeThickness);
            ForceSetProperty("FlangeWidth", flangeWidth);
            ForceSetProperty("WebThickness", webThickness);
        }

        public void GetIShapeDimensions(
            out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.I);
            depth = (double)GetProperty("Depth");
            flangeThickness = (double)GetProperty("FlangeThickness");
            flangeWidth = (double)GetProperty("FlangeWidth");
            webThickness = (double)GetProperty("WebThickness");
        }

        /// <summary>
        /// Centered I, symmetric about both axes, as a twelve-vertex polygon starting at the
        /// bottom-left flange corner and going counterclockwise. Example: depth 300,
        /// flangeThickness 15, flangeWidth 150, webThickness 10 gives (-75,-150), (75,-150),
        /// (75,-135), (5,-135), (5,135), (75,135), (75,150), (-75,150), (-75,135), (-5,135),
        /// (-5,-135), (-75,-135).
        /// </summary>
        private IsmShape2D IShapeShape()
        {
            double depth, flangeThickness, flangeWidth, webThickness;
            GetIShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);

            double y1 = -webThickness / 2.0;
            double y2 = +webThickness / 2.0;
            double y3 = -flangeWidth / 2.0;
            double y4 = +flangeWidth / 2.0;
            double z1 = -depth / 2.0;
            double z2 = -depth / 2.0 + flangeThickness;
            double z3 = +depth / 2.0 - flangeThickness;
            double z4 = +depth / 2.0;

            double[] y = new double[] { y3, y4, y4, y2, y2, y4, y4, y3, y3, y1, y1, y3 };
            double[] z = new double[] { z1, z1, z2, z2, z3, z3, z4, z4, z3, z3, z2, z2 };

            return IsmPerimeterSurface2D.NewPolygon2D(y, z);
        }

        private SpcSection GenerateSpcSectionForI()
        {
            double depth, flangeThickness, flangeWidth, webThickness;
            GetIShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
            return IsmSpcSections.GenerateISection(depth, flangeThickness, flangeWidth, webThickness);
        }

        #endregion
        #region LShape

        protected void InternalSetLShapeDimensions(
            double depth, double width, double thickness)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.L);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("Width", width);
            ForceSetProperty("Thickness", thickness);
        }

        public void GetLShapeDimensions(
            out double depth, out double width, out double thickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.L);
            depth = (double)GetProperty("Depth");
            width = (double)GetProperty("Width");
            thickness = (double)GetProperty("Thickness");
        }

        /// <summary>
        /// Equal-thickness angle with its heel at the origin: one leg along +y for width, the other
        /// up +z for depth, giving (0,0), (width,0), (width,t), (t,t), (t,depth), (0,depth).
        /// </summary>
        private IsmShape2D LShapeShape()
        {
            double depth, width, thickness;
            GetLShapeDimensions(out depth, out width, out thickness);

            double yLocation = 0.0;
            double y1 = yLocation;
            double y2 = yLocation + thickness;
            double y3 = yLocation + width;

            double zLocation = 0.0;
            double z1 = zLocation;
            double z2 = zLocation + thickness;
            double z3 = zLocation + depth;

            double[] y = new double[] { y1, y3, y3, y2, y2, y1 };
            double[] z = new double[] { z1, z1, z2, z2, z3, z3 };

            return IsmPerimeterSurface2D.NewPolygon2D(y, z);
        }

        private SpcSection GenerateSpcSectionForL()
        {
            double depth, width, thickness;
            GetLShapeDimensions(out depth, out width, out thickness);
            return IsmSpcSections.GenerateLSection(depth, width, thickness);
        }

        #endregion
        #region SchifflerizedL

        /// <summary>
        /// The leg length goes into Length, a property that no other kind here uses.
        /// </summary>
        protected void InternalSetSchifflerizedLDimensions(double legLength, double thickness)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.SchifflerizedL);
            ForceSetProperty("Length", legLength);
            ForceSetProperty("Thickness", thickness);
        }

        public void GetSchifflerizedLDimensions(out double legLength, out double thickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.SchifflerizedL);
            legLength = (double)GetProperty("Length");
            thickness = (double)GetProperty("Thickness");
        }

        /// <summary>
        /// Builds one eleven-point polygon symmetric about z = 0: points 1 to 6 trace the lower
        /// half from the origin out along the leg and back to point 6 on the axis, then the same
        /// points with z negated trace the upper half back to the origin. The x and y locals hold
        /// this outline's y and z coordinates respectively.
        /// </summary>
        private IsmShape2D SchifflerizedLShape()
        {
            double legLength, thickness;
            GetSchifflerizedLDimensions(out legLength, out thickness);

            // Fixed directions converted from degrees to radians: the path leaves the origin at
            // 45° below the axis, bends to 30°, turns back up at 60° across the tip, and the 7.5°
            // value sets innerInterval, the amount the return run is shortened.
            const double stemAngle = 7.5 * Math.PI / 180.0;
            const double innerAngle = 30.0 * Math.PI / 180.0;
            const double outerAngle = 45.0 * Math.PI / 180.0;
            const double longAngle = 60.0 * Math.PI / 180.0;

            double innerInterval = thickness * Math.Sin(stemAngle);
            // outerInterval is half the thickness unless the leg is short, when it becomes half of
            // (legLength - thickness). The bend sits thickness + outerInterval along the 45° line
            // and distanceLeft continues along the 30° line, so the two add up to legLength.
            // Example: thickness 10, legLength 100 gives innerInterval ≈ 1.305, outerInterval 5,
            // bend distance 15, distanceLeft 85.
            double outerInterval = Math.Min(0.5 * thickness, (legLength - thickness) / 2);
            double differentAngleIntersectionDistance = thickness + outerInterval;
            double distanceLeft = legLength - differentAngleIntersectionDistance;

            double cosInner = Math.Cos(innerAngle);
            double cosOuter = Math.Cos(outerAngle);
            double cosLong = Math.Cos(longAngle);
            double sinInner = Math.Sin(innerAngle);
            double sinOuter = Math.Sin(outerAngle);
            double sinLong = Math.Sin(longAngle);

            double x1 = 0.0, y1 = 0.0;
            // Continuing that example: point 2 ≈ (10.61, -10.61), point 3 ≈ (84.22, -53.11), point
            // 4 ≈ (89.22, -44.45) after the thickness step at 60°, point 5 ≈ (16.74, -2.60) after
            // running back distanceLeft - innerInterval along the 30° line, and point 6 =
            // (thickness / cos 45°, 0) ≈ (14.14, 0).
            double x2 = x1 + cosOuter * differentAngleIntersectionDistance, y2 = y1 - sinOuter * differentAngleIntersectionDistance;
            double x3 = x2 + cosInner * distanceLeft, y3 = y2 - sinInner * distanceLeft;
            double x4 = x3 + cosLong * thickness, y4 = y3 + sinLong * thickness;
            double x5 = x4 - cosInner * (distanceLeft - innerInterval), y5 = y4 + sinInner * (distanceLeft - innerInterval);
            double x6 = x1 + thickness / cosOuter, y6 = y1;

            // Since differentAngleIntersectionDistance - thickness equals outerInterval, this
            // tests innerInterval >= outerInterval, which only short legs meet; point 5 is then
            // replaced by the midpoint of points 4 and 6. Example: thickness 10, legLength 12
            // gives outerInterval min(5, 1) = 1 against innerInterval ≈ 1.305, so the midpoint is
            // used.
            if (innerInterval >= differentAngleIntersectionDistance - thickness)
            {
                x5 = (x4 + x6) / 2.0;
                y5 = (y4 + y6) / 2.0;
            }

            // The second half lists points 5 down to 1 again with z negated; because y1 is 0 the
            // last point repeats the origin, so the list ends where it starts.
            double[] y = new double[] { x1, x2, x3, x4, x5, x6, x5, x4, x3, x2, x1 };
            double[] z = new double[] { y1, y2, y3, y4, y5, y6, -y5, -y4, -y3, -y2, -y1 };

            return IsmPerimeterSurface2D.NewPolygon2D(y, z);
        }

        private SpcSection GenerateSpcSectionForSchifflerizedL()
        {
            double legLength, thickness;
            GetSchifflerizedLDimensions(out legLength, out thickness);
            return IsmSpcSections.GenerateSchifflerizedLSection(legLength, thickness);
        }

        #endregion
        #region DoubleL

        /// <summary>
        /// Spacing is the gap between the two angles' inner faces: DoubleLShapeShape places those
        /// faces at ±spacing/2.
        /// </summary>
        protected void InternalSetDoubleLShapeDimensions(
            double depth, double width, double thickness, double spacing)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.DoubleL);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("Width", width);
            ForceSetProperty("Thickness", thickness);
            ForceSetProperty("Spacing", spacing);
        }

        public void GetDoubleLShapeDimensions(
            out double depth, out double width, out double thickness, out double spacing)
        {
            VerifyShapeKind(IsmParametricShapeKind.DoubleL);
            depth = (double)GetProperty("Depth");
            width = (double)GetProperty("Width");
            thickness = (double)GetProperty("Thickness");
            spacing = (double)GetProperty("Spacing");
        }

        /// <summary>
        /// Builds two separate angles as a multi-surface, one each side of y = 0 with the gap
        /// between them. In each, the full-depth leg lies against the gap and the other leg runs
        /// outward along the top: (s/2, 0), (s/2 + t, 0), (s/2 + t, depth - t), (s/2 + width, depth
        /// - t), (s/2 + width, depth), (s/2, depth). Example: depth 100, width 80, thickness 10,
        /// spacing 12 gives y values 6, 16, 86 and z values 0, 90, 100 for the right-hand angle.
        /// </summary>
        private IsmShape2D DoubleLShapeShape()
        {
            double depth, width, thickness, spacing;
            GetDoubleLShapeDimensions(out depth, out width, out thickness, out spacing);

            IsmSurface2D[] surfaces = new IsmSurface2D[2];
            for (int which = 0; which < 2; which++)
            {
                double yLocation = spacing / 2.0;
                double y1 = yLocation;
                double y2 = yLocation + thickness;
                double y3 = yLocation + width;
                // The second angle is the mirror image: negating every y coordinate moves it to
                // the -y side, and the mirror also reverses its winding relative to the first.
                if (which == 1)
                {
                    yLocation = -yLocation;
                    y1 = -y1;
                    y2 = -y2;
                    y3 = -y3;
                }

                double zLocation = 0.0;
                double z1 = zLocation;
                double z2 = zLocation + depth - thickness;
                double z3 = zLocation + depth;

                double[] y = new double[] { y1, y2, y2, y3, y3, y1 };
                double[] z = new double[] { z1, z1, z2, z2, z3, z3 };

                surfaces[which] = IsmPerimeterSurface2D.NewPolygon2D(y, z);
            }

            return new IsmMultiSurface2D(surfaces);
        }

        private SpcSection GenerateSpcSectionForDoubleL()
        {
            double depth, width, thickness, spacing;
            GetDoubleLShapeDimensions(out depth, out width, out thickness, out spacing);
            return IsmSpcSections.GenerateDoubleLSection(depth, width, thickness, spacing);
        }

        #endregion
        #region HollowRectangle

        /// <summary>
        /// The height argument goes into Depth, as in the solid rectangle setter.
        /// </summary>
        protected void InternalSetHollowRectangleDimensions(
            double height, double width, double thickness)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.HollowRectangle);
            ForceSetProperty("Depth", height);
            ForceSetProperty("Width", width);
            ForceSetProperty("Thickness", thickness);
        }

        public void GetHollowRectangleDimensions(
            out double height, out double width, out double thickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.HollowRectangle);
            height = (double)GetProperty("Depth");
            width = (double)GetProperty("Width");
            thickness = (double)GetProperty("Thickness");
        }

        /// <summary>
        /// Uncentered box with its bottom-left outer corner at the origin: outer rectangle (0,0) to
        /// (width, height), inner rectangle (t,t) to (width - t, height - t) as the only hole. Both
        /// are standalone four-point polylines and pass AddPointToClose, unlike the open polylines
        /// used inside the rounded shapes' chains. Example: height 200, width 100, thickness 8
        /// gives an inner rectangle from (8,8) to (92,192).
        /// </summary>
        private IsmShape2D HollowRectangleShape()
        {
            double height, width, thickness;
            GetHollowRectangleDimensions(out height, out width, out thickness);

            double yLocation = 0.0;
            double y1 = yLocation;
            double y2 = yLocation + thickness;
            double yInner = yLocation + width - thickness;
            double y3 = yLocation + width;

            double zLocation = 0.0;
            double z1 = zLocation;
            double z2 = zLocation + thickness;
            double zInner = zLocation + height - thickness;
            double z3 = zLocation + height;

            double[] y = new double[] { y1, y3, y3, y1 };
            double[] z = new double[] { z1, z1, z3, z3 };
            IsmPolyline2D outer = new IsmPolyline2D(y, z, IsmPolylineCreationFlags.AddPointToClose);

            double[] inner_y = new double[] { y2, yInner, yInner, y2 };
            double[] inner_z = new double[] { z2, z2, zInner, zInner };
            IsmPolyline2D inner = new IsmPolyline2D(inner_y, inner_z, IsmPolylineCreationFlags.AddPointToClose);
            IsmCurve2D[] holes = new IsmCurve2D[] { inner };

            return new IsmPerimeterSurface2D(outer, holes);
        }

        private SpcSection GenerateSpcSectionForHollowRectangle()
        {
            double height, width, thickness;
            GetHollowRectangleDimensions(out height, out width, out thickness);
            return IsmSpcSections.GenerateHollowRectangleSection(height, width, thickness);
        }

        #endregion
        #region SolidRectangle

        protected void InternalSetSolidRectangleDimensions(double height, double width)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.SolidRectangle);
            ForceSetProperty("Depth", height);
            ForceSetProperty("Width", width);
        }

        public void GetSolidRectangleDimensions(out double height, out double width)
        {
            VerifyShapeKind(IsmParametricShapeKind.SolidRectangle);
            height = (double)GetProperty("Depth");
            width = (double)GetProperty("Width");
        }

        /// <summary>
        /// Unlike the hollow rectangle, this one is centered on the origin, running from (-width/2,
        /// -height/2) to (width/2, height/2).
        /// </summary>
        private IsmShape2D SolidRectangleShape()
        {
            double height, width;
            GetSolidRectangleDimensions(out height, out width);

            double[] y = new double[] { -width / 2.0, +width / 2.0, +width / 2.0, -width / 2.0 };
            double[] z = new double[] { -height / 2.0, -height / 2.0, +height / 2.0, +height / 2.0 };

            IsmPolyline2D surface = new IsmPolyline2D(y, z, IsmPolylineCreationFlags.AddPointToClose);

            return new IsmPerimeterSurface2D(surface);
        }

        private SpcSection GenerateSpcSectionForSolidRectangle()
        {
            double height, width;
            GetSolidRectangleDimensions(out height, out width);
            return IsmSpcSections.GenerateSolidRectangleSection(height, width);
        }

        #endregion
        #region TShape

        protected void InternalSetTShapeDimensions(
            double depth, double flangeThickness, double flangeWidth, double webThicknessTop, double webThicknessBottom)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.T);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeThickness", flangeThickness);
            ForceSetProperty("FlangeWidth", flangeWidth);
            ForceSetProperty("WebThicknessTop", webThicknessTop);
            ForceSetProperty("WebThicknessBottom", webThicknessBottom);
            // GenerateSpcSectionForT and the four-value GetTShapeDimensions read only this mean,
            // e.g. top 12 and bottom 8 store 10.
            ForceSetProperty("WebThickness", 0.5 * (webThicknessTop + webThicknessBottom)); // obsolete, but need to set it.
        }

        /// <summary>
        /// Four-value form: returns the mean WebThickness written by the setter in place of the two
        /// tapered values.
        /// </summary>
        public void GetTShapeDimensions(
            out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.T);
            depth = (double)GetProperty("Depth");
            flangeThickness = (double)GetProperty("FlangeThickness");
            flangeWidth = (double)GetProperty("FlangeWidth");
            webThickness = (double)GetProperty("WebThickness");
        }

        /// <summary>
        /// Tapered form, used by TShapeShape and by the version 4 and 5 GetTShapeDimensionsTapered
        /// members.
        /// </summary>
        public void GetTShapeDimensions(
            out double depth, out double flangeThickness, out double flangeWidth,
            out double webThicknessTop, out double webThicknessBottom)
        {
            VerifyShapeKind(IsmParametricShapeKind.T);
            depth = (double)GetProperty("Depth");
            flangeThickness = (double)GetProperty("FlangeThickness");
            flangeWidth = (double)GetProperty("FlangeWidth");
            webThicknessTop = (double)GetProperty("WebThicknessTop");
            webThicknessBottom = (double)GetProperty("WebThicknessBottom");
        }

        /// <summary>
        /// Builds the T stem-down: the stem's foot is on z = 0, the flange spans depth -
        /// flangeThickness to depth, and the stem, centered on y = 0, tapers from
        /// webThicknessBottom at the foot to webThicknessTop under the flange. Example: depth 300,
        /// flangeThickness 20, flangeWidth 200, top 12, bottom 8 gives (-4,0), (4,0), (6,280),
        /// (100,280), (100,300), (-100,300), (-100,280), (-6,280).
        /// </summary>
        private IsmShape2D TShapeShape()
        {
            double depth, flangeThickness, flangeWidth, taperedwebThicknessTop, taperedwebThicknessBottom;
            GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out taperedwebThicknessTop,
                out taperedwebThicknessBottom);

            double y1 = -taperedwebThicknessBottom / 2.0;
            double y2 = +taperedwebThicknessBottom / 2.0;
            double y3 = +taperedwebThicknessTop / 2.0;
            double y4 = +flangeWidth / 2.0;
            double y5 = -flangeWidth / 2.0;
            double y6 = -taperedwebThicknessTop / 2.0;

            double z1 = 0.0;
            double z2 = +depth - flangeThickness;
            double z3 = +depth;

            double[] y = new double[] { y1, y2, y3, y4, y4, y5, y5, y6 };
            double[] z = new double[] { z1, z1, z2, z2, z3, z3, z2, z2 };
            return IsmPerimeterSurface2D.NewPolygon2D(y, z);
        }

        /// <summary>
        /// Passes only the mean web thickness, so the taper the outline uses is not given to the
        /// SPC generator.
        /// </summary>
        private SpcSection GenerateSpcSectionForT()
        {
            double depth, flangeThickness, flangeWidth, webThickness;
            GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
            return IsmSpcSections.GenerateTSection(depth, flangeThickness, flangeWidth, webThickness);
        }

        #endregion
        #region DoubleT

        protected void InternalSetDoubleTShapeDimensions(
            double depth, double flangeThickness, double flangeWidth, double span,
            double webThicknessTop, double webThicknessBottom)
        {
            ClearParametricProperties();
            ForceSetProperty("ParametricShapeKind", IsmParametricShapeKind.DoubleT);
            ForceSetProperty("Depth", depth);
            ForceSetProperty("FlangeThickness", flangeThickness);
            ForceSetProperty("FlangeWidth", flangeWidth);
            ForceSetProperty("Span", span);
            ForceSetProperty("WebThicknessTop", webThicknessTop);
            ForceSetProperty("WebThicknessBottom", webThicknessBottom);
            // The five-value GetDoubleTShapeDimensions returns this mean; the DoubleT SPC section
            // comes from the inherited generator and does not read it.
            ForceSetProperty("WebThickness", 0.5 * (webThicknessTop + webThicknessBottom)); // obsolete, but need to set it.
        }

        /// <summary>
        /// Five-value form returns the mean WebThickness; the six-value overload below returns the
        /// two tapered values instead.
        /// </summary>
        public void GetDoubleTShapeDimensions(
            out double depth, out double flangeThickness, out double flangeWidth, out double span,
            out double webThickness)
        {
            VerifyShapeKind(IsmParametricShapeKind.DoubleT);
            depth = (double)GetProperty("Depth");
            flangeThickness = (double)GetProperty("FlangeThickness");
            flangeWidth = (double)GetProperty("FlangeWidth");
            span = (double)GetProperty("Span");
            webThickness = (double)GetProperty("WebThickness");
        }

        public void GetDoubleTShapeDimensions(
            out double depth, out double flangeThickness, out double flangeWidth, out double span,
            out double webThicknessTop, out double webThicknessBottom)
        {
            VerifyShapeKind(IsmParametricShapeKind.DoubleT);
            depth = (double)GetProperty("Depth");
            flangeThickness = (double)GetProperty("FlangeThickness");
            flangeWidth = (double)GetProperty("FlangeWidth");
            span = (double)GetProperty("Span");
            webThicknessTop = (double)GetProperty("WebThicknessTop");
            webThicknessBottom = (double)GetProperty("WebThicknessBottom");
        }

        /// <summary>
        /// Builds the double tee as one twelve-vertex polygon with the flange top at z = depth and
        /// both stems' feet on z = 0. Span is the stems' center-to-center distance, and yStem
        /// places the first stem so the pair sits symmetrically between y = 0 and flangeWidth. Each
        /// stem tapers from webThicknessBottom at its foot to webThicknessTop under the flange.
        /// </summary>
        private IsmShape2D DoubleTShapeShape()
        {
            double depth, flangeThickness, flangeWidth, span, webThicknessTop, webThicknessBottom;
            GetDoubleTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out span,
                out webThicknessTop, out webThicknessBottom);

            double zBottom = 0.0;
            double zFlange = depth - flangeThickness;
            double zTop = depth;

            double yStem = (flangeWidth - span) / 2.0;
            double halfTop = webThicknessTop / 2.0;
            double halfBottom = webThicknessBottom / 2.0;

            // Example: flangeWidth 2400, span 1200, depth 600, flangeThickness 50, webThicknessTop
            // 150, webThicknessBottom 100 gives yStem 600 and y values 0, 525, 550, 650, 675,
            // 1725, 1750, 1850, 1875, 2400, 2400, 0, paired with z values 550, 550, 0, 0, 550,
            // 550, 0, 0, 550, 550, 600, 600.
            double[] y = new double[]
            {
                0.0,
                yStem - halfTop, yStem - halfBottom, yStem + halfBottom, yStem + halfTop,
                yStem - halfTop + span, yStem - halfBottom + span, yStem + halfBottom + span, yStem + halfTop + span,
                flangeWidth, flangeWidth,
                0.0,
            };
            double[] z = new double[]
            {
                zFlange, zFlange, zBottom, zBottom, zFlange, zFlange,
                zBottom, zBottom, zFlange, zFlange, zTop, zTop,
            };

            return IsmPerimeterSurface2D.NewPolygon2D(y, z);
        }

        /// <summary>
        /// Uses the inherited generator, not the dimensions, and so runs no kind check on this
        /// path.
        /// </summary>
        private SpcSection GenerateSpcSectionForDoubleT()
        {
            return base.GenerateSpcSection();
        }

        #endregion

        /// <summary>
        /// Chooses the SPC section by stored kind. A null kind and any unlisted kind fall back to
        /// the inherited generator, as DoubleT also does through its wrapper; bent plate goes
        /// through its built outline, and the other kinds go to IsmSpcSections generators fed by
        /// the checked getters.
        /// </summary>
        protected override SpcSection GenerateSpcSection()
        {
            IsmParametricShapeKind? what = this.ParametricShapeKind();
            if (what == null)
            {
                return base.GenerateSpcSection();
            }
            switch (what.Value)
            {
                case IsmParametricShapeKind.BentPlate: return GenerateSpcSectionForBentPlate();
                case IsmParametricShapeKind.C: return GenerateSpcSectionForC();
                case IsmParametricShapeKind.RoundedC: return GenerateSpcSectionForRoundedC();
                case IsmParametricShapeKind.RoundedLippedC: return GenerateSpcSectionForRoundedLippedC();
                case IsmParametricShapeKind.RoundedLippedZ: return GenerateSpcSectionForRoundedLippedZ();
                case IsmParametricShapeKind.RoundedHollowRectangle: return GenerateSpcSectionForRoundedHollowRectangle();
                case IsmParametricShapeKind.RoundedZ: return GenerateSpcSectionForRoundedZ();
                case IsmParametricShapeKind.I: return GenerateSpcSectionForI();
                case IsmParametricShapeKind.L: return GenerateSpcSectionForL();
                case IsmParametricShapeKind.DoubleL: return GenerateSpcSectionForDoubleL();
                case IsmParametricShapeKind.SchifflerizedL: return GenerateSpcSectionForSchifflerizedL();
                case IsmParametricShapeKind.T: return GenerateSpcSectionForT();
                case IsmParametricShapeKind.DoubleT: return GenerateSpcSectionForDoubleT();
                case IsmParametricShapeKind.SolidCircle: return GenerateSpcSectionForSolidCircle();
                case IsmParametricShapeKind.HollowCircle: return GenerateSpcSectionForHollowCircle();
                case IsmParametricShapeKind.SolidRectangle: return GenerateSpcSectionForSolidRectangle();
                case IsmParametricShapeKind.HollowRectangle: return GenerateSpcSectionForHollowRectangle();
                default: return base.GenerateSpcSection();
            }
        }

        /// <summary>
        /// Order matters: build the raw outline for the stored kind, recenter it with
        /// CenterShapeOnCentroid, then store it under Shape. The InternalSet methods clear Shape
        /// but do not call this, so it has to run after a setter for Shape to hold the new outline.
        /// </summary>
        protected void UpdateShapePropertyFromParameters()
        {
            IsmShape2D shape = BuildUncenteredShapeFromParameters();
            IsmShape2D centeredShape = CenterShapeOnCentroid(shape);
            ForceSetProperty("Shape", centeredShape);
        }

        /// <summary>
        /// Unlike GenerateSpcSection this has no fallback: a null or unlisted kind goes to
        /// ThrowInternalError, and the return null statements after those calls keep every path
        /// returning a value. The builders use their own placements, some centered and some
        /// cornered at the origin, which the caller's recentering evens out.
        /// </summary>
        private IsmShape2D BuildUncenteredShapeFromParameters()
        {
            IsmParametricShapeKind? what = this.ParametricShapeKind();
            if (what == null)
            {
                IsmExceptionHelper.ThrowInternalError(
                    "Can't build shape when ParametricShapeKind() is null.");
                return null;
            }
            switch (what.Value)
            {
                case IsmParametricShapeKind.BentPlate: return BentPlateShape();
                case IsmParametricShapeKind.C: return CShapeShape();
                case IsmParametricShapeKind.RoundedC: return RoundedCShape();
                case IsmParametricShapeKind.RoundedLippedC: return RoundedLippedCShape();
                case IsmParametricShapeKind.RoundedLippedZ: return RoundedLippedZShape();
                case IsmParametricShapeKind.RoundedHollowRectangle: return RoundedHollowRectangleShape();
                case IsmParametricShapeKind.RoundedZ: return RoundedZShape();
                case IsmParametricShapeKind.I: return IShapeShape();
                case IsmParametricShapeKind.L: return LShapeShape();
                case IsmParametricShapeKind.DoubleL: return DoubleLShapeShape();
                case IsmParametricShapeKind.T: return TShapeShape();
                case IsmParametricShapeKind.DoubleT: return DoubleTShapeShape();
                case IsmParametricShapeKind.SchifflerizedL: return SchifflerizedLShape();
                case IsmParametricShapeKind.SolidCircle: return SolidCircleShape();
                case IsmParametricShapeKind.HollowCircle: return HollowCircleShape();
                case IsmParametricShapeKind.SolidRectangle: return SolidRectangleShape();
                case IsmParametricShapeKind.HollowRectangle: return HollowRectangleShape();
                default:
                    IsmExceptionHelper.ThrowInternalError("Unknown ParametricShapeKind \"" + what.ToString() + "\".");
                    return null;
            }
        }

        /// <summary>
        /// Unboxes the stored value as a nullable enum, so a null stored value comes back as null,
        /// which VerifyShapeKind rejects, GenerateSpcSection hands to the inherited generator and
        /// BuildUncenteredShapeFromParameters reports as an internal error.
        /// </summary>
        public IsmParametricShapeKind? ParametricShapeKind()
        {
            return (IsmParametricShapeKind?)GetProperty("ParametricShapeKind");
        }

        #region IIsmFixedParametricSection

        /// <summary>
        /// Explicit version 3 implementation; each Get member here and in the later versions
        /// forwards to the public getter with the same outputs, so the kind check and casts apply
        /// unchanged. Version 3 has no DoubleT or tapered members.
        /// </summary>
        void Api_3_0.IIsmFixedParametricSection.GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius)
        {
            GetBentPlateDimensions(out width, out thickness, out angle, out radius);
        }

        void Api_3_0.IIsmFixedParametricSection.GetRoundedCDimensions(out double depth, out double width, out double thickness, out double cornerRadius)
        {
            GetRoundedCDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void Api_3_0.IIsmFixedParametricSection.GetRoundedLippedCDimensions(out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius)
        {
            GetRoundedLippedCDimensions(out depth, out width, out lipLength, out thickness, out cornerRadius);
        }

        void Api_3_0.IIsmFixedParametricSection.GetRoundedLippedZDimensions(out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius)
        {
            GetRoundedLippedZDimensions(out depth, out flangeWidth, out lipLength, out thickness, out cornerRadius);
        }

        void Api_3_0.IIsmFixedParametricSection.GetRoundedHollowRectangleDimensions(out double depth, out double width, out double thickness, out double cornerRadius)
        {
            GetRoundedHollowRectangleDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void Api_3_0.IIsmFixedParametricSection.GetRoundedZDimensions(out double depth, out double flangeWidth, out double thickness, out double cornerRadius)
        {
            GetRoundedZDimensions(out depth, out flangeWidth, out thickness, out cornerRadius);
        }

        void Api_3_0.IIsmFixedParametricSection.GetCShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetCShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void Api_3_0.IIsmFixedParametricSection.GetDoubleLShapeDimensions(out double depth, out double width, out double thickness, out double spacing)
        {
            GetDoubleLShapeDimensions(out depth, out width, out thickness, out spacing);
        }

        void Api_3_0.IIsmFixedParametricSection.GetHollowCircleDimensions(out double outerDiameter, out double thickness)
        {
            GetHollowCircleDimensions(out outerDiameter, out thickness);
        }

        void Api_3_0.IIsmFixedParametricSection.GetHollowRectangleDimensions(out double height, out double width, out double thickness)
        {
            GetHollowRectangleDimensions(out height, out width, out thickness);
        }

        void Api_3_0.IIsmFixedParametricSection.GetIShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetIShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void Api_3_0.IIsmFixedParametricSection.GetLShapeDimensions(out double depth, out double width, out double thickness)
        {
            GetLShapeDimensions(out depth, out width, out thickness);
        }

        void Api_3_0.IIsmFixedParametricSection.GetSchifflerizedLDimensions(out double legLength, out double thickness)
        {
            GetSchifflerizedLDimensions(out legLength, out thickness);
        }

        void Api_3_0.IIsmFixedParametricSection.GetSolidCircleDimensions(out double diameter)
        {
            GetSolidCircleDimensions(out diameter);
        }

        void Api_3_0.IIsmFixedParametricSection.GetSolidRectangleDimensions(out double height, out double width)
        {
            GetSolidRectangleDimensions(out height, out width);
        }

        void Api_3_0.IIsmFixedParametricSection.GetTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        /// <summary>
        /// SC.Cast3 converts the current kind to the version 3 enum; the version 4 and 5 members do
        /// the same with Cast4 and Cast5.
        /// </summary>
        Api_3_0.IsmParametricShapeKind? Api_3_0.IIsmFixedParametricSection.ParametricShapeKind()
        {
            return SC.Cast3(ParametricShapeKind());
        }

        /// <summary>
        /// Version 4 adds GetTShapeDimensionsTapered and the two DoubleT getters, which map onto
        /// the five- and six-value overloads.
        /// </summary>
        void Api_4_0.IIsmFixedParametricSection.GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius)
        {
            GetBentPlateDimensions(out width, out thickness, out angle, out radius);
        }

        void Api_4_0.IIsmFixedParametricSection.GetRoundedCDimensions(out double depth, out double width, out double thickness, out double cornerRadius)
        {
            GetRoundedCDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void Api_4_0.IIsmFixedParametricSection.GetRoundedLippedCDimensions(out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius)
        {
            GetRoundedLippedCDimensions(out depth, out width, out lipLength, out thickness, out cornerRadius);
        }

        void Api_4_0.IIsmFixedParametricSection.GetRoundedLippedZDimensions(out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius)
        {
            GetRoundedLippedZDimensions(out depth, out flangeWidth, out lipLength, out thickness, out cornerRadius);
        }

        void Api_4_0.IIsmFixedParametricSection.GetRoundedHollowRectangleDimensions(out double depth, out double width, out double thickness, out double cornerRadius)
        {
            GetRoundedHollowRectangleDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void Api_4_0.IIsmFixedParametricSection.GetRoundedZDimensions(out double depth, out double flangeWidth, out double thickness, out double cornerRadius)
        {
            GetRoundedZDimensions(out depth, out flangeWidth, out thickness, out cornerRadius);
        }

        void Api_4_0.IIsmFixedParametricSection.GetCShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetCShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetDoubleLShapeDimensions(out double depth, out double width, out double thickness, out double spacing)
        {
            GetDoubleLShapeDimensions(out depth, out width, out thickness, out spacing);
        }

        void Api_4_0.IIsmFixedParametricSection.GetHollowCircleDimensions(out double outerDiameter, out double thickness)
        {
            GetHollowCircleDimensions(out outerDiameter, out thickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetHollowRectangleDimensions(out double height, out double width, out double thickness)
        {
            GetHollowRectangleDimensions(out height, out width, out thickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetIShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetIShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetLShapeDimensions(out double depth, out double width, out double thickness)
        {
            GetLShapeDimensions(out depth, out width, out thickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetSchifflerizedLDimensions(out double legLength, out double thickness)
        {
            GetSchifflerizedLDimensions(out legLength, out thickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetSolidCircleDimensions(out double diameter)
        {
            GetSolidCircleDimensions(out diameter);
        }

        void Api_4_0.IIsmFixedParametricSection.GetSolidRectangleDimensions(out double height, out double width)
        {
            GetSolidRectangleDimensions(out height, out width);
        }

        void Api_4_0.IIsmFixedParametricSection.GetTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double webThicknessTop, out double webThicknessBottom)
        {
            GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThicknessTop, out webThicknessBottom);
        }

        void Api_4_0.IIsmFixedParametricSection.GetDoubleTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThickness)
        {
            GetDoubleTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out span, out webThickness);
        }

        void Api_4_0.IIsmFixedParametricSection.GetDoubleTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThicknessTop, out double webThicknessBottom)
        {
            GetDoubleTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out span, out webThicknessTop, out webThicknessBottom);
        }

        Api_4_0.IsmParametricShapeKind? Api_4_0.IIsmFixedParametricSection.ParametricShapeKind()
        {
            return SC.Cast4(ParametricShapeKind());
        }

        /// <summary>
        /// The version 5 members repeat the version 4 set and forward to the same getters.
        /// </summary>
        void IIsmFixedParametricSection.GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius)
        {
            GetBentPlateDimensions(out width, out thickness, out angle, out radius);
        }

        void IIsmFixedParametricSection.GetRoundedCDimensions(out double depth, out double width, out double thickness, out double cornerRadius)
        {
            GetRoundedCDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedLippedCDimensions(out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius)
        {
            GetRoundedLippedCDimensions(out depth, out width, out lipLength, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedLippedZDimensions(out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius)
        {
            GetRoundedLippedZDimensions(out depth, out flangeWidth, out lipLength, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedHollowRectangleDimensions(out double depth, out double width, out double thickness, out double cornerRadius)
        {
            GetRoundedHollowRectangleDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedZDimensions(out double depth, out double flangeWidth, out double thickness, out double cornerRadius)
        {
            GetRoundedZDimensions(out depth, out flangeWidth, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetCShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetCShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void IIsmFixedParametricSection.GetDoubleLShapeDimensions(out double depth, out double width, out double thickness, out double spacing)
        {
            GetDoubleLShapeDimensions(out depth, out width, out thickness, out spacing);
        }

        void IIsmFixedParametricSection.GetHollowCircleDimensions(out double outerDiameter, out double thickness)
        {
            GetHollowCircleDimensions(out outerDiameter, out thickness);
        }

        void IIsmFixedParametricSection.GetHollowRectangleDimensions(out double height, out double width, out double thickness)
        {
            GetHollowRectangleDimensions(out height, out width, out thickness);
        }

        void IIsmFixedParametricSection.GetIShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetIShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void IIsmFixedParametricSection.GetLShapeDimensions(out double depth, out double width, out double thickness)
        {
            GetLShapeDimensions(out depth, out width, out thickness);
        }

        void IIsmFixedParametricSection.GetSchifflerizedLDimensions(out double legLength, out double thickness)
        {
            GetSchifflerizedLDimensions(out legLength, out thickness);
        }

        void IIsmFixedParametricSection.GetSolidCircleDimensions(out double diameter)
        {
            GetSolidCircleDimensions(out diameter);
        }

        void IIsmFixedParametricSection.GetSolidRectangleDimensions(out double height, out double width)
        {
            GetSolidRectangleDimensions(out height, out width);
        }

        void IIsmFixedParametricSection.GetTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
            GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void IIsmFixedParametricSection.GetTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double webThicknessTop, out double webThicknessBottom)
        {
            GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThicknessTop, out webThicknessBottom);
        }

        void IIsmFixedParametricSection.GetDoubleTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThickness)
        {
            GetDoubleTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out span, out webThickness);
        }

        void IIsmFixedParametricSection.GetDoubleTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThicknessTop, out double webThicknessBottom)
        {
            GetDoubleTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out span, out webThicknessTop, out webThicknessBottom);
        }

        IsmParametricShapeKind? IIsmFixedParametricSection.ParametricShapeKind()
        {
            return SC.Cast5(ParametricShapeKind());
        }

        #endregion
    }
}
