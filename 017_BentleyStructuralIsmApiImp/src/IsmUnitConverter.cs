/*
 * Converts scalar quantities between three systems. Named units are inches, millimeters, psi, MPa,
 * pound-force, kN, pound-mass, kilograms, pmcf and Rankine. The internal system is SI (meter,
 * radian, kelvin, pascal, newton, kilogram, kg/m³), and the API system's scale comes from IsmUnits
 * at each call. Each named-unit-to-API method first converts to internal SI with fixed constants,
 * then applies the IsmUnits 'one base unit in API units' factor; the reverse methods run the same
 * path backwards. Stress and density combine the length factor with the force or mass factor.
 * Nothing is cached, so API results follow whatever IsmUnits reports at call time.
 */
using System;
using System.Linq;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Geometry;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Every method is a pure function of its argument and the current IsmUnits factors.
    /// </summary>
    public static class IsmUnitConverter
    {
        /// <summary>
        /// Definitional factors. A derived one stores the numeric result of the expression beside
        /// it, e.g. 0.0254 * 12 for meters per foot.
        /// </summary>
        private const double cMillimeterPerMeter = 1000.0;
        private const double cCentimeterPerMeter = 100.0;   
        private const double cMillimeterPerInch = 25.4;
        private const double cMeterPerInch = 0.0254; // cMillimeterPerInch / cMillimeterPerMeter;
        private const double cInchPerFoot = 12.0;
        private const double cMeterPerFoot = 0.30479999999999996; // cMeterPerInch * cInchPerFoot;
        private const double cNewtonPerKiloNewton = 1000.0;
        private const double cNewtonPerPoundF = 4.4482216152605;
        private const double cPoundFPerKip = 1000.0;
        private const double cKilogramFPerMetricTonF = 1000.0;
        private const double cKilogramPerPoundM = 0.45359237;
        private const double cRadianPerDegree = 0.017453292519943295; // (2.0 * Math.PI) / 360.0;

        /// <summary>
        /// Both scales start at absolute zero, so temperatures convert by a pure scale factor with
        /// no offset.
        /// </summary>
        private const double cRankinePerKelvin = 1.8; // Exact from https://en.wikipedia.org/wiki/Conversion_of_units_of_temperature. Kelvin to Rankine

        /// <summary>
        /// For example, 12 inches * 0.0254 = 0.3048 m.
        /// </summary>
        public static double InchesToInternal(double inches)
        {
            double meters = inches * cMeterPerInch;
            return meters;
        }

        public static double InternalToInches(double internalLength)
        {
            double inches = internalLength / cMeterPerInch;
            return inches;
        }

        /// <summary>
        /// For example, 25.4 mm / 1000 = 0.0254 m.
        /// </summary>
        public static double MillimetersToInternal(double millimeters)
        {
            double meters = millimeters / cMillimeterPerMeter;
            return meters;
        }

        public static double InternalToMillimeters(double internalLength)
        {
            double millimeters = internalLength * cMillimeterPerMeter;
            return millimeters;
        }

        /// <summary>
        /// Goes through meters. With millimeter API lengths (OneMeterInApiUnits = 1000), 1 inch
        /// becomes 0.0254 m and then 25.4.
        /// </summary>
        public static double InchesToApi(double inches)
        {
            double meters = InchesToInternal(inches);
            double apiLength = InternalLengthToApi(meters);
            return apiLength;
        }
        
        public static double ApiToInches(double apiLength)
        {
            double meters = ApiToInternalLength(apiLength);
            double inches = InternalToInches(meters);
            return inches;
        }

        public static double MillimetersToApi(double inches)
        {
            double meters = MillimetersToInternal(inches);
            double apiLength = InternalLengthToApi(meters);
            return apiLength;
        }

        public static double ApiToMillimeters(double apiLength)
        {
            double meters = ApiToInternalLength(apiLength);
            double inches = InternalToMillimeters(meters);
            return inches;
        }

        /// <summary>
        /// The reciprocal of 'one meter in API units' is one API unit's length in meters. With
        /// OneMeterInApiUnits = 1000, 2500 API units give 2.5 m.
        /// </summary>
        public static double ApiToInternalLength(double apiLength)
        {
            double metersInApiUnits = 1.0 / IsmUnits.OneMeterInApiUnits();
            double apiToInternalLengthFactor = metersInApiUnits / 1.0;
            double meters = apiLength * apiToInternalLengthFactor;
            return meters;
        }

        /// <summary>
        /// Dividing by meters per API unit equals multiplying by OneMeterInApiUnits, so 2.5 m gives
        /// 2500 with millimeter API units.
        /// </summary>
        public static double InternalLengthToApi(double internalLength)
        {
            double metersInApiUnits = 1.0 / IsmUnits.OneMeterInApiUnits();
            double apiLength = internalLength / metersInApiUnits;
            return apiLength;
        }
        
        /// <summary>
        /// Same scheme as length, with radians. With degree API angles (OneRadianInApiUnits =
        /// 180/π), 90 gives 90 * π/180 ≈ 1.5708 rad.
        /// </summary>
        public static double ApiToInternalAngle(double apiAngle)
        {
            double radiansInApiUnits = 1.0 / IsmUnits.OneRadianInApiUnits();
            double apiToInternalAngleFactor = radiansInApiUnits / 1.0;
            double internalAngle = apiAngle * apiToInternalAngleFactor;
            return internalAngle;
        }

        public static double InternalAngleToApi(double internalAngle)
        {
            double radiansInApiUnits = 1.0 / IsmUnits.OneRadianInApiUnits();
            double apiAngle = internalAngle / radiansInApiUnits;
            return apiAngle;
        }

        /// <summary>
        /// For example, 491.67 °R / 1.8 = 273.15 K.
        /// </summary>
        public static double RankineToInternal(double rankine)
        {
            double internalTemperature = rankine / cRankinePerKelvin;
            return internalTemperature;
        }

        public static double InternalToRankine(double internalTemperature)
        {
            double rankine = internalTemperature * cRankinePerKelvin;
            return rankine;
        }

        public static double RankineToApi(double rankine)
        {
            double internalTemperature = RankineToInternal(rankine);
            double apiTemperature = InternalTemperatureToApi(internalTemperature);
            return apiTemperature;
        }

        public static double ApiToRankine(double apiTemperature)
        {
            double internalForce = ApiToInternalTemperature(apiTemperature);
            double pounds = InternalToRankine(internalForce);
            return pounds;
        }

        /// <summary>
        /// Scale-only conversion using the kelvin factor from IsmUnits, in the same reciprocal
        /// pattern as length.
        /// </summary>
        public static double ApiToInternalTemperature(double apiTemperature)
        {
            double KelvinInApiUnits = 1.0 / IsmUnits.OneKelvinInApiUnits();
            double apiToInternalTemperatureFactor = KelvinInApiUnits / 1.0;
            double internalTemperature = apiTemperature * apiToInternalTemperatureFactor;
            return internalTemperature;
        }

        public static double InternalTemperatureToApi(double internalTemperature)
        {
            double KelvinInApiUnits = 1.0 / IsmUnits.OneKelvinInApiUnits();
            double apiTemperature = internalTemperature / KelvinInApiUnits;
            return apiTemperature;
        }

        /// <summary>
        /// Pound-force per square inch, so 1 psi = 4.4482216152605 / 0.00064516 ≈ 6894.757 Pa.
        /// </summary>
        public static double PsiToInternal(double psi)
        {
            const double cSquareMeterPerSquareInch = 0.00064516;
            double pascal = psi * cNewtonPerPoundF / cSquareMeterPerSquareInch; // N/m/m = Pa
            return pascal;
        }

        /// <summary>
        /// The factor is the reciprocal of about 6894.757, so 6894.757 Pa gives about 1 psi.
        /// </summary>
        public static double InternalToPsi(double internalStress)
        {
            const double cPsiPerNewtonPerSquareMeter = 0.0001450377377302092;
            double psi = internalStress * cPsiPerNewtonPerSquareMeter;
            return psi;
        }

        /// <summary>
        /// 1 MPa = 1e6 Pa, so 250 MPa gives 2.5e8 Pa.
        /// </summary>
        public static double MPaToInternal(double mpa)
        {
            double internalStress = mpa * 1000000.0;
            return internalStress;
        }

        public static double InternalToMpa(double internalStress)
        {
            double mpa = internalStress / 1000000.0;
            return mpa;
        }

        /// <summary>
        /// Stress is force over area, so newtons per API force unit are divided by the square of
        /// meters per API length unit. With kN and mm API units, 1 API stress = 1000 N / (0.001 m)²
        /// = 1e9 Pa.
        /// </summary>
        public static double ApiToInternalStress(double apiStress)
        {
            double NewtonInApiUnits = 1.0 / IsmUnits.OneNewtonInApiUnits();
            double MeterInApiUnits = 1.0 / IsmUnits.OneMeterInApiUnits();
            double internalStress = apiStress * NewtonInApiUnits / (MeterInApiUnits * MeterInApiUnits);
            return internalStress;
        }

        /// <summary>
        /// Uses the exact inverse of the ApiToInternalStress factor, so a round trip returns the
        /// input up to floating-point rounding.
        /// </summary>
        public static double InternalStressToApi(double internalStress)
        {
            double NewtonInApiUnits = 1.0 / IsmUnits.OneNewtonInApiUnits();
            double MeterInApiUnits = 1.0 / IsmUnits.OneMeterInApiUnits();
            double internalToApiStressFactor = MeterInApiUnits * MeterInApiUnits / NewtonInApiUnits;
            double apiStress = internalStress * internalToApiStressFactor;
            return apiStress;
        }

        public static double PsiToApi(double psiStress)
        {
            double internalStress = IsmUnitConverter.PsiToInternal(psiStress);
            double apiStress = IsmUnitConverter.InternalStressToApi(internalStress);
            return apiStress;
        }

        public static double MPaToApi(double mpaStress)
        {
            double internalStress = IsmUnitConverter.MPaToInternal(mpaStress);
            double apiStress = IsmUnitConverter.InternalStressToApi(internalStress);
            return apiStress;
        }

        /// <summary>
        /// For example, 1000 lbf * 4.4482216152605 ≈ 4448.22 N.
        /// </summary>
        public static double PoundFToInternal(double pound)
        {
            double internalForce = pound * cNewtonPerPoundF;
            return internalForce;
        }

        public static double InternalToPoundF(double internalForce)
        {
            double pounds = internalForce / cNewtonPerPoundF;
            return pounds;
        }

        public static double KiloNewtonToInternal(double kiloNewton)
        {
            double internalForce = kiloNewton * cNewtonPerKiloNewton;
            return internalForce;
        }

        public static double InternalToKiloNewton(double internalForce)
        {
            double kiloNewton = internalForce / cNewtonPerKiloNewton;
            return kiloNewton;
        }

        public static double PoundFToApi(double pounds)
        {
            double internalForce = PoundFToInternal(pounds);
            double apiForce = InternalForceToApi(internalForce);
            return apiForce;
        }

        public static double ApiToPoundF(double apiForce)
        {
            double internalForce = ApiToInternalForce(apiForce);
            double pounds = InternalToPoundF(internalForce);
            return pounds;
        }

        /// <summary>
        /// Takes one kip as 1000 pound-force, working from the ApiToPoundF result.
        /// </summary>
        public static double ApiToKips(double apiForce)
        {
            return (ApiToPoundF(apiForce) / 1000.0);
        }

        public static double ApiToKiloNewtons(double apiForce)
        {
            double internalForce = ApiToInternalForce(apiForce);
            double kiloNewton = InternalToKiloNewton(internalForce);
            return kiloNewton;
        }

        /// <summary>
        /// Same reciprocal pattern as length: each API force unit is 1/OneNewtonInApiUnits newtons.
        /// </summary>
        public static double ApiToInternalForce(double apiForce)
        {
            double NewtonInApiUnits = 1.0 / IsmUnits.OneNewtonInApiUnits();
            double apiToInternalForceFactor = NewtonInApiUnits / 1.0;
            double internalForce = apiForce * apiToInternalForceFactor;
            return internalForce;
        }

        public static double InternalForceToApi(double internalForce)
        {
            double NewtonInApiUnits = 1.0 / IsmUnits.OneNewtonInApiUnits();
            double apiForce = internalForce / NewtonInApiUnits;
            return apiForce;
        }

        /// <summary>
        /// Uses the exact 0.45359237 kg per pound-mass. Kilograms are already internal, so the
        /// kilogram methods return their input unchanged.
        /// </summary>
        public static double PoundMToInternal(double pound)
        {
            double internalMass = pound * cKilogramPerPoundM;
            return internalMass;
        }

        public static double InternalToPoundM(double internalMass)
        {
            double pounds = internalMass / cKilogramPerPoundM;
            return pounds;
        }

        public static double KilogramToInternal(double kilogram)
        {
            double internalMass = kilogram;
            return internalMass;
        }

        public static double InternalToKilogram(double internalMass)
        {
            double kilogram = internalMass;
            return kilogram;
        }

        /// <summary>
        /// Treats the input as pound-mass per cubic foot: 1 gives 0.45359237 / 0.0283168466 ≈
        /// 16.018 kg/m³. The 0.0624… factor in InternalToPmcf is its reciprocal.
        /// </summary>
        public static double PmcfToInternal(double pmcf)
        {
            const double cCubicMeterPerCubicFoot = 0.02831684659199999;
            double kilogramPerCubicMeter = pmcf * cKilogramPerPoundM / cCubicMeterPerCubicFoot;
            double internalMassDensity = kilogramPerCubicMeter;
            return internalMassDensity;
        }

        public static double InternalToPmcf(double internalMassDensity)
        {
            const double cPmcfPerKilogramPerCubicMeter = 0.06242796057614459;
            double pmcf = internalMassDensity * cPmcfPerKilogramPerCubicMeter;
            return pmcf;
        }

        /// <summary>
        /// Density divides kilograms per API mass unit by the cube of meters per API length unit.
        /// With kg and mm API units, 1 API density = 1 kg / (0.001 m)³ = 1e9 kg/m³.
        /// </summary>
        public static double ApiToInternalMassDensity(double apiMassDensity)
        {
            double KilogramInApiUnits = (1.0 / IsmUnits.OneKilogramInApiUnits());
            double MeterInApiUnits = 1.0 / IsmUnits.OneMeterInApiUnits();
            double internalMassDensity = apiMassDensity * KilogramInApiUnits / (MeterInApiUnits * MeterInApiUnits * MeterInApiUnits);
            return internalMassDensity;
        }

        public static double InternalMassDensityToApi(double internalMassDensity)
        {
            double KilogramInApiUnits = (1.0 / IsmUnits.OneKilogramInApiUnits());
            double MeterInApiUnits = 1.0 / IsmUnits.OneMeterInApiUnits();
            double internalToApiMassDensityFactor = MeterInApiUnits * MeterInApiUnits * MeterInApiUnits / KilogramInApiUnits;
            double apiMassDensity = internalMassDensity * internalToApiMassDensityFactor;
            return apiMassDensity;
        }

        /// <summary>
        /// Goes through internal kg/m³, as PsiToApi and MPaToApi go through pascals for stress.
        /// </summary>
        public static double PmcfToApi(double pmcf)
        {
            double internalMassDensity = IsmUnitConverter.PmcfToInternal(pmcf);
            double apiMassDensity = IsmUnitConverter.InternalMassDensityToApi(internalMassDensity);
            return apiMassDensity;
        }
    }
}
