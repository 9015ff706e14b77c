/*
 * Models a spiral tie rebar whose only own property is a nullable Diameter, kept in the property
 * holder and exposed unchanged through the version 3, 4 and 5 API interfaces. The static
 * constructor registers the property metadata, adding Diameter after the perpendicular rebar
 * properties. Diameter then drives the standards check, copying from a shadow object, and the bar
 * shape, which is built only when both diameter and actual spacing are known.
 */
using grx = Bentley.GeometryNET;
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmSpiralTieRebar : IsmPerpendicularRebar, Api_3_0.IIsmSpiralTieRebar, Api_4_0.IIsmSpiralTieRebar, Api_5_0.IIsmSpiralTieRebar
    {
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        // ========================
        // static constructor
        // ========================
        static IsmSpiralTieRebar()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.SpiralTieRebar, "IsmSpiralTieRebar");
            // Runs once per type, so each instance's PropertyHolderInfo call returns this already
            // filled table.
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }


        public static void InitializeClass()
        {
        }

        // ========================
        // Property Methods
        // ========================
        public double? Diameter
        {
            get { return (double?)GetProperty("Diameter"); }
            set { SetProperty("Diameter", value); }
        }

        double? Api_3_0.IIsmSpiralTieRebar.Diameter
        {
            get { return Diameter; }
            set { Diameter = value; }
        }

        double? Api_4_0.IIsmSpiralTieRebar.Diameter
        {
            get { return Diameter; }
            set { Diameter = value; }
        }

        double? Api_5_0.IIsmSpiralTieRebar.Diameter
        {
            get { return Diameter; }
            set { Diameter = value; }
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmPerpendicularRebar.InitializePropertyHolderInfo(info);
            // Base properties are registered first; Diameter is added as an editable double for
            // API versions V2 through V5.
            info.AddEcDoubleProperty("Diameter", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        public IsmSpiralTieRebar(Bentley.ECObjects.Instance.IECInstance ecInstance, 
                                        IsmModel ismModel) : base( ecInstance, ismModel )
        {

        }
        
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            // Scale factor from one millimetre to API length units, so the expected range is 100
            // mm to 10000 mm in whatever units the API uses.
            double mmScale = IsmUnitConverter.MillimetersToApi(1.0);
            checkResults.CheckNonNull("Diameter.Required", this, Diameter, "Diameter must be set.");
            checkResults.CheckRange("Diameter.Range", this, Diameter, 100.0 * mmScale, 10000.0 * mmScale, "Diameter is outside of expected range (warning only)");
        }

        public override bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            IsmSpiralTieRebar spiralTieShadow = ShadowObject() as IsmSpiralTieRebar;
            if (spiralTieShadow == null)
                return false;

            // Copies only when the two diameters agree within lengthTolerance, snapping this value
            // to the shadow's exact value; a larger difference, or a shadow that is not a spiral
            // tie, returns false.
            if (IsmMath.DoubleEquals(this.Diameter, spiralTieShadow.Diameter, 0.0, lengthTolerance))
            {
                this.Diameter = spiralTieShadow.Diameter;
                return true;
            }
            return false;
        }

        // ========================
        // Geometry
        // ========================
        protected override IsmCurve3D GetBarShape()
        {
            IsmCurve3D curve = null;

            double? diameter = this.Diameter;
            double? spacing = ActualSpacing;
            // If either value is unset, the method returns a null curve instead of a shape.
            if (diameter != null && spacing != null)
                curve = IsmRebarGeometryBuilder.SpiralTieShape((double)diameter, (double)spacing);
            
            return curve;
        }

        protected override void InternalAdjustForFlippedRAxisSAxis()
        {
            // Handles flipped R and S axes by swapping the bar's start and end, then negating its
            // hook directions.
            FlipBarStartAndEnd();
            NegateHookDirections();
        }
    }

}
