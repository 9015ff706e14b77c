/*
 * Converts structural quantities between SI base units and two configurable unit sets: the API
 * units that callers pick per dimension, and a named user unit system (Metric, SSC or English)
 * that maps each kind of quantity to a display label and a scale factor. GetConversionFactors
 * turns a chosen force, length, mass, angle and temperature unit into how many of that unit make
 * one newton, metre, kilogram, radian or kelvin-sized degree. GetUnitConversionFactor parses a
 * dimension string such as "F_PER_L2" into exponents and multiplies the raised factors together.
 * InitializeUserUnits runs that for every row of a fixed table and caches labels and factors in
 * dictionaries keyed by kind-of-quantity name, which the GetUserUnit overloads read. All state is
 * static: the static constructor selects Metric user units, API units start at metre, newton,
 * kilogram, radian and Celsius, and the EC schema units manager is built on first request.
 */
using Bentley.Units.Core;
using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.GeometryNET;
using Bentley.Units;
using Bentley.Geometry;
using Bentley.ECObjects.Units;

namespace Bentley.Structural.Ism.ApiImp
{
    public static class IsmUnits
    {
        /// <summary>
        /// Read only by the StandardGravity property; no conversion path uses it.
        /// </summary>
        private const double cStandardGravity     = 9.80665;    // m/sec2
        private const double cMillimeterPerMeter  = 1000.0;     // mm/m
        private const double cCentimeterPerMeter  = 100.0;      // cm/m
        private const double cMillimeterPerInch   = 25.4;       // mm/in
        private const double cInchPerFoot         = 12.0;       // in/ft
        private const double cInchPerYard         = 36.0;       // in/yd
        private const double cNewtonPerKiloNewton = 1000.0;     // N/kN
        private const double cNewtonPerPoundF     = 4.4482216152605;
        private const double cPoundFPerKip        = 1000.0;     // F/kip
        private const double cNewtonPerKilogramF  = 9.80665;    // F/kgF
        private const double cKilogramFPerMetricTonF  = 1000.0; // kgF/tF
        private const double cKilogramPerPoundM   = 0.45359237; // kg/lb
        /// <summary>
        /// About 0.0174533, so the degree factor below, 1 / cRadianPerDegree, is about 57.2958
        /// degrees per radian.
        /// </summary>
        private const double cRadianPerDegree     = Math.PI / 180.0;
        /// <summary>
        /// One kelvin or Celsius degree spans 1.8 Rankine degrees; this is a pure scale with no
        /// offset.
        /// </summary>
        private const double cRankinePerKelvin    = 1.8;

        /// <summary>
        /// Current API units, one per dimension. They feed the OneXInApiUnits helpers and
        /// GetApiUnitConversionFactor, and change only through SetApiUnits.
        /// </summary>
        private static IsmLengthUnit s_currentApiLengthUnit      = IsmLengthUnit.ILU_Meter;
        private static IsmForceUnit s_currentApiForceUnit      = IsmForceUnit.IFU_Newton;
        private static IsmMassUnit s_currentApiMassUnit       = IsmMassUnit.IMU_Kilogram;
        private static IsmAngleUnit s_currentApiAngleUnit      = IsmAngleUnit.IAU_Radians;
        private static IsmTemperatureUnit s_currentApiTemperatureUnit = IsmTemperatureUnit.ITU_Celsius;

        /// <summary>
        /// Written only by InitializeUserUnits, so it always names the system whose labels and
        /// factors are in the two dictionaries below.
        /// </summary>
        private static IsmUserUnits s_userUnits;
        /// <summary>
        /// Both dictionaries are replaced with new instances on every InitializeUserUnits call and
        /// are keyed by kind-of-quantity names such as "FORCE". They are filled by the static
        /// constructor before any member can run, so GetUserUnit never sees them null.
        /// </summary>
        private static Dictionary<string, string> s_userUnitName = null;
        private static Dictionary<string, double> s_userUnitConversion = null;

        /// <summary>
        /// Created lazily by GetUnitsManager and then reused for every later call.
        /// </summary>
        private static Bentley.ECObjects.Units.ECSchemaUnitsManager s_ecSchemaUnitsManager = null;

        /// <summary>
        /// Runs once, before the first use of any member, so the user-unit tables exist even if no
        /// caller ever picks a system. It needs only the arithmetic tables, not the EC units
        /// manager.
        /// </summary>
        static IsmUnits()
        {
            //
            //  Initialize to a known state.
            //
            SetUserUnits(IsmUserUnits.IUU_Metric);
        }

        /// <summary>
        /// Runs the units library's own initialization first and only then builds the manager from
        /// the ISM schema.
        /// </summary>
        private static void Initialize()
        {
            UnitInitialization.Initialize();
            s_ecSchemaUnitsManager = new ECSchemaUnitsManager(IsmSchema.GetSchema());
        }

        /// <summary>
        /// The first call builds the manager and later calls return the same instance.
        /// </summary>
        public static Bentley.ECObjects.Units.ECSchemaUnitsManager GetUnitsManager()
        {
            if (s_ecSchemaUnitsManager == null)
            {
                Initialize();
            }
            return s_ecSchemaUnitsManager;
        }

        #region IsmUnitInterface

        /// <summary>
        /// Always 9.80665 in metres per second squared; it is not scaled by the current API length
        /// unit.
        /// </summary>
        public static double StandardGravity
        {
            get { return cStandardGravity; }
        }

        /// <summary>
        /// Same value as OneMeterInApiUnits.
        /// </summary>
        public static double GetApiLengthConversionFactor()
        {
            return OneMeterInApiUnits();
        }

        /// <summary>
        /// Computes all six factors for the current API units and keeps only the length one. For
        /// example, with API length in feet this returns 1 / 0.3048, about 3.2808. An unsupported
        /// value in any of the five current unit slots reaches the internal-error branch, even one
        /// unrelated to length.
        /// </summary>
        public static double OneMeterInApiUnits()
        {
            double forceConversion;
            double temperatureConversion;
            double lengthConversion;
            double massConversion;
            double angleConversion;
            double timeConversion;

            GetConversionFactors(s_currentApiForceUnit, s_currentApiLengthUnit, s_currentApiMassUnit, s_currentApiAngleUnit, s_currentApiTemperatureUnit,
                                out forceConversion, out temperatureConversion, out lengthConversion, out massConversion, out angleConversion, out timeConversion);

            double oneMeterInApiUnits = 1.0 * lengthConversion;

            return oneMeterInApiUnits;
        }

        /// <summary>
        /// One thousandth of the metre factor; with API length in inches that is 39.3701 / 1000,
        /// about 0.03937.
        /// </summary>
        public static double OneMmInApiUnits()
        {
            return OneMeterInApiUnits() / cMillimeterPerMeter;
        }

        /// <summary>
        /// Returns 1.0 for radians and about 57.2958 for degrees.
        /// </summary>
        public static double OneRadianInApiUnits()
        {
            double forceConversion;
            double temperatureConversion;
            double lengthConversion;
            double massConversion;
            double angleConversion;
            double timeConversion;

            GetConversionFactors(s_currentApiForceUnit, s_currentApiLengthUnit, s_currentApiMassUnit, s_currentApiAngleUnit, s_currentApiTemperatureUnit,
                                out forceConversion, out temperatureConversion, out lengthConversion, out massConversion, out angleConversion, out timeConversion);

            double oneRadianInApiUnits = 1.0 * angleConversion;

            return oneRadianInApiUnits;
        }

        /// <summary>
        /// One newton expressed in the API force unit, for example 1e-3 for kilonewtons or about
        /// 2.248e-4 for kips.
        /// </summary>
        public static double OneNewtonInApiUnits()
        {
            double forceConversion;
            double temperatureConversion;
            double lengthConversion;
            double massConversion;
            double angleConversion;
            double timeConversion;

            GetConversionFactors(s_currentApiForceUnit, s_currentApiLengthUnit, s_currentApiMassUnit, s_currentApiAngleUnit, s_currentApiTemperatureUnit,
                                out forceConversion, out temperatureConversion, out lengthConversion, out massConversion, out angleConversion, out timeConversion);

            double oneNewtonInApiUnits = 1.0 * forceConversion;

            return oneNewtonInApiUnits;
        }

        /// <summary>
        /// Returns 1.0 for kilograms and 1 / 0.45359237, about 2.2046, for pound mass.
        /// </summary>
        public static double OneKilogramInApiUnits()
        {
            double forceConversion;
            double temperatureConversion;
            double lengthConversion;
            double massConversion;
            double angleConversion;
            double timeConversion;

            GetConversionFactors(s_currentApiForceUnit, s_currentApiLengthUnit, s_currentApiMassUnit, s_currentApiAngleUnit, s_currentApiTemperatureUnit,
                                out forceConversion, out temperatureConversion, out lengthConversion, out massConversion, out angleConversion, out timeConversion);

            double oneKilogramInApiUnits = 1.0 * massConversion;

            return oneKilogramInApiUnits;
        }

        /// <summary>
        /// Returns 1.0 for Celsius and 1.8 for Rankine. The factor only scales, so it suits
        /// temperature differences; no zero-point offset is ever applied.
        /// </summary>
        public static double OneKelvinInApiUnits()
        {
            double forceConversion;
            double temperatureConversion;
            double lengthConversion;
            double massConversion;
            double angleConversion;
            double timeConversion;

            GetConversionFactors(s_currentApiForceUnit, s_currentApiLengthUnit, s_currentApiMassUnit, s_currentApiAngleUnit, s_currentApiTemperatureUnit,
                                out forceConversion, out temperatureConversion, out lengthConversion, out massConversion, out angleConversion, out timeConversion);

            double oneKelvinInApiUnits = 1.0 * temperatureConversion;

            return oneKelvinInApiUnits;
        }

        /// <summary>
        /// Any argument passed as its NotSet value keeps the current unit for that dimension, so
        /// callers can change one dimension alone. Values are not checked here; an unsupported one
        /// only shows up later when GetConversionFactors reaches its internal-error branch.
        /// </summary>
        public static void SetApiUnits(IsmLengthUnit lengthUnit, IsmForceUnit forceUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit)
        {
            if (lengthUnit != IsmLengthUnit.ILU_NotSet) { s_currentApiLengthUnit = lengthUnit; }
            if (forceUnit != IsmForceUnit.IFU_NotSet) { s_currentApiForceUnit = forceUnit; }
            if (massUnit != IsmMassUnit.IMU_NotSet) { s_currentApiMassUnit = massUnit; }
            if (angleUnit != IsmAngleUnit.IAU_NotSet) { s_currentApiAngleUnit = angleUnit; }
            if (temperatureUnit != IsmTemperatureUnit.ITU_NotSet) { s_currentApiTemperatureUnit = temperatureUnit; }

            // Called after every SetApiUnits call, even when every argument was NotSet and nothing
            // changed.
            IsmPropertyHolderInfo.UpdateForCurrentUnits();
        }

        public static void GetApiUnits(out IsmLengthUnit lengthUnit, out IsmForceUnit forceUnit, out IsmMassUnit massUnit, out IsmAngleUnit angleUnit, out IsmTemperatureUnit temperatureUnit)
        {
            lengthUnit      = s_currentApiLengthUnit;
            forceUnit       = s_currentApiForceUnit;
            massUnit        = s_currentApiMassUnit;
            angleUnit       = s_currentApiAngleUnit;
            temperatureUnit = s_currentApiTemperatureUnit;
        }

        /// <summary>
        /// Only English, Metric and SSC pass the check. A passing value rebuilds both lookup
        /// dictionaries from the table in InitializeUserUnits.
        /// </summary>
        public static void SetUserUnits(IsmUserUnits userUnits)
        {
            if ((userUnits != IsmUserUnits.IUU_English) && (userUnits != IsmUserUnits.IUU_Metric) && (userUnits != IsmUserUnits.IUU_SSC))
            {
                IsmExceptionHelper.ThrowArgumentInvalid("userUnits", "Unsupported IsmUserUnit value \"" + userUnits.ToString() + "\".");
            }

            InitializeUserUnits(userUnits);
        }

        public static IsmUserUnits GetUserUnits()
        {
            return s_userUnits;
        }

        /// <summary>
        /// Each factor is the number of the chosen unit in one SI base unit (newton, metre,
        /// kilogram, radian, kelvin-sized degree), so multiplying an SI value by it gives the value
        /// in the chosen unit. Time is always 1.0.
        /// </summary>
        private static void GetConversionFactors(IsmForceUnit forceUnit, IsmLengthUnit lengthUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit,
                                                out double forceConversion, out double temperatureConversion, out double lengthConversion, out double massConversion, out double angleConversion,
                                                 out double timeConversion)
        {
            switch (forceUnit)
            {
                case IsmForceUnit.IFU_KiloNewtons:
                    forceConversion = 1e-3;
                    break;
                case IsmForceUnit.IFU_Newton:
                    forceConversion = 1;
                    break;
                case IsmForceUnit.IFU_Kip:
                    forceConversion = 2.248089430997105e-4;
                    break;
                case IsmForceUnit.IFU_PoundForce:
                    forceConversion = 0.2248089430997105;
                    break;
                case IsmForceUnit.IFU_MetricTonForce:
                    forceConversion = 1.0197162129779283e-4;
                    break;
                case IsmForceUnit.IFU_KilogramForce:
                    forceConversion = 0.10197162129779283;
                    break;
                default:
                    // The assignment after each ThrowInternalError call is needed because the
                    // compiler cannot see that the helper throws, and every out parameter must be
                    // definitely assigned on each path.
                    IsmExceptionHelper.ThrowInternalError("Unknown force unit");
                    forceConversion = 0;
                    break;
            }

            switch (lengthUnit)
            {
                case IsmLengthUnit.ILU_Millimeter:
                    lengthConversion = cMillimeterPerMeter;
                    break;
                case IsmLengthUnit.ILU_Centimeter:
                    lengthConversion = cCentimeterPerMeter;
                    break;
                case IsmLengthUnit.ILU_Meter:
                    lengthConversion = 1.0;
                    break;
                case IsmLengthUnit.ILU_Foot:
                    // A foot is 12 × 25.4 / 1000 = 0.3048 m, so one metre is about 3.28084 ft.
                    lengthConversion = 1 / (cInchPerFoot * cMillimeterPerInch / cMillimeterPerMeter);
                    break;
                case IsmLengthUnit.ILU_Inch:
                    // An inch is 0.0254 m, so one metre is about 39.3701 in.
                    lengthConversion = 1 / (cMillimeterPerInch / cMillimeterPerMeter);
                    break;
                case IsmLengthUnit.ILU_Yard:
                    // A yard is 36 × 25.4 / 1000 = 0.9144 m, so one metre is about 1.09361 yd.
                    lengthConversion = 1 / (cInchPerYard * cMillimeterPerInch / cMillimeterPerMeter);
                    break;
                default:
                    IsmExceptionHelper.ThrowInternalError("Unknown length unit");
                    lengthConversion = 0;
                    break;
            }

            switch (massUnit)
            {
                case IsmMassUnit.IMU_Kilogram:
                    massConversion = 1.0;
                    break;
                case IsmMassUnit.IMU_PoundMass:
                    // One kilogram is 1 / 0.45359237, about 2.20462 lb.
                    massConversion = 1 / cKilogramPerPoundM;
                    break;
                default:
                    IsmExceptionHelper.ThrowInternalError("Unknown mass unit");
                    massConversion = 0;
                    break;
            }

            switch (angleUnit)
            {
                case IsmAngleUnit.IAU_Degrees:
                    angleConversion = 1.0 / cRadianPerDegree;
                    break;
                case IsmAngleUnit.IAU_Radians:
                    angleConversion = 1.0;
                    break;
                default:
                    IsmExceptionHelper.ThrowInternalError("Unknown angle unit");
                    angleConversion = 0;
                    break;
            }

            // We never convert time, always one.

            timeConversion = 1.0;

            switch (temperatureUnit)
            {
                case IsmTemperatureUnit.ITU_Celsius:
                    temperatureConversion = 1.0;
                    break;
                case IsmTemperatureUnit.ITU_Rankine:
                    // Celsius maps to 1.0 because its degree has the same size as a kelvin.
                    temperatureConversion = cRankinePerKelvin;
                    break;
                default:
                    IsmExceptionHelper.ThrowInternalError("Unknown temperature unit");
                    temperatureConversion = 0;
                    break;
            }
        }

        /// <summary>
        /// A property with no kind of quantity gets an empty name and factor 1.0, so its value
        /// passes through unscaled.
        /// </summary>
        public static void GetUserUnit(IECProperty ecProperty, out string userUnitName, out double userUnitConversion)
        {
            ECSchemaUnitsManager unitsManager = GetUnitsManager();
            KindOfQuantity kindOfQuantity = unitsManager.GetKindOfQuantity(ecProperty);
            if (kindOfQuantity == null)
            {
                userUnitName = "";
                userUnitConversion = 1.0;
            }
            else
            {
                GetUserUnit(kindOfQuantity, out userUnitName, out userUnitConversion);
            }
        }

        public static void GetUserUnit(KindOfQuantity quantity, out string userUnitName, out double userUnitConversion)
        {
            // The LabelKey is the dictionary key, so it must exactly match one of the table names
            // such as "STRESS".
            GetUserUnit(quantity.LabelKey, out userUnitName, out userUnitConversion);
        }

        public static void GetUserUnit(string kindOfQuantity, out string userUnitName, out double userUnitConversion)
        {
            // An unknown key is logged and answered with "?" and factor 1.0 rather than thrown, so
            // callers always get usable out values. A null key would make Dictionary.ContainsKey
            // throw ArgumentNullException.
            if (!s_userUnitName.ContainsKey(kindOfQuantity))
            {
                IsmLogger.error("Unknown kind of quantity \"" + kindOfQuantity + "\" in IsmUnits.GetUserUnit()");
                userUnitName = "?";
                userUnitConversion = 1.0;
                return;
            }

            userUnitName = s_userUnitName[kindOfQuantity];
            userUnitConversion = s_userUnitConversion[kindOfQuantity];
        }

        private static void InitializeUserUnits(IsmUserUnits userUnits)
        {
            // Column index into every three-entry row: 0 Metric, 1 SSC, 2 English. The default
            // branch leaves 0, but SetUserUnits already rejects other values.
            int unitIndex = 0;
            switch (userUnits)
            {
                case IsmUserUnits.IUU_Metric:
                    unitIndex = 0;
                    break;
                case IsmUserUnits.IUU_SSC:
                    unitIndex = 1;
                    break;
                case IsmUserUnits.IUU_English:
                    unitIndex = 2;
                    break;
                default:
                    break;
            }
            s_userUnits = userUnits;

            // The table holds exactly 23 kinds of quantity, one per j block below. Adding a row
            // means raising 23 here and in both loops; otherwise the extra row overruns the
            // arrays, or unfilled slots leave a null name that the dictionary indexer rejects.
            IsmForceUnit[][] forceUnit = new IsmForceUnit[23][];
            IsmLengthUnit[][] lengthUnit = new IsmLengthUnit[23][];
            IsmMassUnit[][] massUnit = new IsmMassUnit[23][];
            IsmAngleUnit[][] angleUnit = new IsmAngleUnit[23][];
            IsmTemperatureUnit[][] temperatureUnit = new IsmTemperatureUnit[23][];
            string[][] userUnitLabel = new string[23][];
            string[] kindOfQuantityName = new string[23];
            string[] dimensionString = new string[23];

            // Every row starts with newton, metre, kilogram, radian and Celsius in all three
            // columns, so a row overrides only the dimensions its dimension string uses. Labels
            // get no default and each row must set one.
            for (int i = 0; i < 23; ++i)
            {
                forceUnit[i] = new IsmForceUnit[3] { IsmForceUnit.IFU_Newton, IsmForceUnit.IFU_Newton, IsmForceUnit.IFU_Newton };
                lengthUnit[i] = new IsmLengthUnit[3] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter };
                massUnit[i] = new IsmMassUnit[3] { IsmMassUnit.IMU_Kilogram, IsmMassUnit.IMU_Kilogram, IsmMassUnit.IMU_Kilogram };
                angleUnit[i] = new IsmAngleUnit[3] { IsmAngleUnit.IAU_Radians, IsmAngleUnit.IAU_Radians, IsmAngleUnit.IAU_Radians };
                temperatureUnit[i] = new IsmTemperatureUnit[3] { IsmTemperatureUnit.ITU_Celsius, IsmTemperatureUnit.ITU_Celsius, IsmTemperatureUnit.ITU_Celsius };
            }

            int j = 0;
            // Each block sets a name, a dimension string, three labels in Metric, SSC, English
            // order, and the units per column. For English ksf here, F_PER_L2 with kip and foot
            // gives 2.248e-4 / 3.28084², about 2.0885e-5 ksf per N/m².
            kindOfQuantityName[j] = "AREA_FORCE"; dimensionString[j] = "F_PER_L2";
            userUnitLabel[j] = new string[3] { "kN/m^2", "ton/m^2", "ksf" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "AREA_MOMENT"; dimensionString[j] = "F_PER_L";
            userUnitLabel[j] = new string[3] { "kN/m", "ton/m", "kip/ft" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "AREA_MEDIUM"; dimensionString[j] = "L2";
            userUnitLabel[j] = new string[3] { "m^2", "m^2", "ft^2" };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "AREA_SMALL"; dimensionString[j] = "L2";
            userUnitLabel[j] = new string[3] { "mm^2", "mm^2", "in^2" };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Millimeter, IsmLengthUnit.ILU_Millimeter, IsmLengthUnit.ILU_Inch };
            ++j;

            // ONE_PER_K with Rankine in the English column gives 1.8^-1, about 0.5556, so 1 per °C
            // becomes 0.5556 per °F.
            kindOfQuantityName[j] = "COEFFICIENT_OF_THERMAL_EXPANSION"; dimensionString[j] = "ONE_PER_K";
            userUnitLabel[j] = new string[3] { "1/°C", "1/°C", "1/°F" };
            temperatureUnit[j] = new IsmTemperatureUnit[] { IsmTemperatureUnit.ITU_Celsius, IsmTemperatureUnit.ITU_Celsius, IsmTemperatureUnit.ITU_Rankine };
            ++j;

            // English pcf: M_PER_L3 with pound mass and foot gives 2.20462 / 3.28084³, about
            // 0.062428 lb/ft³ per kg/m³.
            kindOfQuantityName[j] = "DENSITY"; dimensionString[j] = "M_PER_L3";
            userUnitLabel[j] = new string[3] { "kg/m^3", "kg/m^3", "pcf" };
            massUnit[j] = new IsmMassUnit[] { IsmMassUnit.IMU_Kilogram, IsmMassUnit.IMU_Kilogram, IsmMassUnit.IMU_PoundMass };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "FORCE"; dimensionString[j] = "F";
            userUnitLabel[j] = new string[3] { "kN", "ton", "kip" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            ++j;

            kindOfQuantityName[j] = "LENGTH_LONG"; dimensionString[j] = "L";
            userUnitLabel[j] = new string[3] { "m", "m", "ft" };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "LENGTH_SHORT"; dimensionString[j] = "L";
            userUnitLabel[j] = new string[3] { "mm", "cm", "in" };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Millimeter, IsmLengthUnit.ILU_Centimeter, IsmLengthUnit.ILU_Inch };
            ++j;

            kindOfQuantityName[j] = "LINEAR_FORCE"; dimensionString[j] = "F_PER_L";
            userUnitLabel[j] = new string[3] { "kN/m", "ton/m", "kip/ft" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "LINEAR_MOMENT"; dimensionString[j] = "F";
            userUnitLabel[j] = new string[3] { "kN", "ton", "kip" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            ++j;

            // F_PER_PA uses only the force and angle exponents. For Metric, 1e-3 / 57.2958 gives
            // about 1.745e-5 per N/rad.
            kindOfQuantityName[j] = "LINEAR_ROTATIONAL_SPRING_CONSTANT"; dimensionString[j] = "F_PER_PA";
            userUnitLabel[j] = new string[3] { "kN-m/°-m", "ton-m/°-m", "kip-ft/°-ft" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            angleUnit[j] = new IsmAngleUnit[] { IsmAngleUnit.IAU_Degrees, IsmAngleUnit.IAU_Degrees, IsmAngleUnit.IAU_Degrees };
            ++j;

            kindOfQuantityName[j] = "LINEAR_SPRING_CONSTANT"; dimensionString[j] = "F_PER_L2";
            userUnitLabel[j] = new string[3] { "kN/m^2", "ton/m^2", "kip/ft^2" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "MASS"; dimensionString[j] = "M";
            userUnitLabel[j] = new string[3] { "kg", "kg", "lb" };
            massUnit[j] = new IsmMassUnit[] { IsmMassUnit.IMU_Kilogram, IsmMassUnit.IMU_Kilogram, IsmMassUnit.IMU_PoundMass };
            ++j;

            kindOfQuantityName[j] = "MOMENT_OF_FORCE"; dimensionString[j] = "F_L";
            userUnitLabel[j] = new string[3] { "kN-m", "ton-m", "kip-ft" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "PLANE_ANGLE"; dimensionString[j] = "PA";
            userUnitLabel[j] = new string[3] { "degrees", "degrees", "degrees" };
            angleUnit[j] = new IsmAngleUnit[] { IsmAngleUnit.IAU_Degrees, IsmAngleUnit.IAU_Degrees, IsmAngleUnit.IAU_Degrees };
            ++j;

            // F_L_PER_PA in the English column uses kip, inch and degree: 2.248e-4 × 39.3701 /
            // 57.2958, about 1.5447e-4.
            kindOfQuantityName[j] = "ROTATIONAL_SPRING_CONSTANT"; dimensionString[j] = "F_L_PER_PA";
            userUnitLabel[j] = new string[3] { "kN-m/°", "ton-m/°", "kip-in/°" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Inch };
            angleUnit[j] = new IsmAngleUnit[] { IsmAngleUnit.IAU_Degrees, IsmAngleUnit.IAU_Degrees, IsmAngleUnit.IAU_Degrees };
            ++j;

            kindOfQuantityName[j] = "SPRING_CONSTANT";
            dimensionString[j] = "F_PER_L";
            userUnitLabel[j] = new string[3] { "kN/m", "ton/m", "kip/in" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_KiloNewtons, IsmForceUnit.IFU_MetricTonForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Inch };
            ++j;

            // Metric MPa comes from newton over millimetre squared: 1 / 1000² = 1e-6 MPa per Pa.
            // For English psi, 0.22481 / 39.3701² gives about 1.4504e-4.
            kindOfQuantityName[j] = "STRESS"; dimensionString[j] = "F_PER_L2";
            userUnitLabel[j] = new string[3] { "MPa", "kg/cm^2", "psi" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_Newton, IsmForceUnit.IFU_KilogramForce, IsmForceUnit.IFU_PoundForce };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Millimeter, IsmLengthUnit.ILU_Centimeter, IsmLengthUnit.ILU_Inch };
            ++j;

            kindOfQuantityName[j] = "YOUNGS_MODULUS"; dimensionString[j] = "F_PER_L2";
            userUnitLabel[j] = new string[3] { "MPa", "kg/cm^2", "ksi" };
            forceUnit[j] = new IsmForceUnit[] { IsmForceUnit.IFU_Newton, IsmForceUnit.IFU_KilogramForce, IsmForceUnit.IFU_Kip };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Millimeter, IsmLengthUnit.ILU_Centimeter, IsmLengthUnit.ILU_Inch };
            ++j;

            // English cubic yards: L3 with yard gives 1.09361³, about 1.308 yd³ per m³.
            kindOfQuantityName[j] = "VOLUME_LARGE"; dimensionString[j] = "L3";
            userUnitLabel[j] = new string[3] { "m^3", "m^3", "yd^3" };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Yard };
            ++j;

            kindOfQuantityName[j] = "VOLUME"; dimensionString[j] = "L3";
            userUnitLabel[j] = new string[3] { "m^3", "m^3", "ft^3" };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Meter, IsmLengthUnit.ILU_Foot };
            ++j;

            kindOfQuantityName[j] = "VOLUME_SMALL"; dimensionString[j] = "L3";
            userUnitLabel[j] = new string[3] { "mm^3", "mm^3", "in^3" };
            lengthUnit[j] = new IsmLengthUnit[] { IsmLengthUnit.ILU_Millimeter, IsmLengthUnit.ILU_Millimeter, IsmLengthUnit.ILU_Inch };
            ++j;

            //
            // Convert the ADBLib tables into maps keyes by the KindOfQuantity names.

            s_userUnitName = new Dictionary<string, string>();
            // New instances mean a system switch leaves no entries from the previous system
            // behind.
            s_userUnitConversion = new Dictionary<string, double>();

            for (int i = 0; i < 23; ++i)
            {
                string kindOfQuantity = kindOfQuantityName[i];
                string dimensionStr = dimensionString[i];
                // Picks the selected system's column from every per-dimension row, including the
                // SI defaults for dimensions the row never overrode.
                IsmForceUnit newForceUnit = forceUnit[i][unitIndex];
                IsmLengthUnit newLengthUnit = lengthUnit[i][unitIndex];
                IsmMassUnit newMassUnit = massUnit[i][unitIndex];
                IsmAngleUnit newAngleUnit = angleUnit[i][unitIndex];
                IsmTemperatureUnit newTemperatureUnit = temperatureUnit[i][unitIndex];

                // Assigned through the indexer, so a repeated name would silently replace the
                // earlier row rather than fail.
                s_userUnitName[kindOfQuantity] = userUnitLabel[i][unitIndex];
                s_userUnitConversion[kindOfQuantity] = GetUnitConversionFactor(dimensionStr, newForceUnit, newLengthUnit, newMassUnit, newAngleUnit, newTemperatureUnit);
            }
        }

        #endregion

        #region	IIsmPropertyUnits

        /// <summary>
        /// A property whose attributes carry no absolute tolerance gets 0.0.
        /// </summary>
        public static double GetComparisonTolerance(IECProperty ecProperty)
        {
            IIsmPropertyAttributes prop_attr = IsmEcAttributeFactory.Get(ecProperty);
            double? tmp = prop_attr.AbsoluteTolerance;
            if (tmp == null)
            {
                return 0.0;
            }

            return (double)tmp;
        }

        /// <summary>
        /// Looks the property up by name on the class and asks the units manager for its stored
        /// unit.
        /// </summary>
        private static Unit GetRepositoryUnit(IECClass ecClass, string property)
        {
            ECSchemaUnitsManager unitsManager = GetUnitsManager();
            IECProperty ecProperty = ecClass[property];

            Unit unit = unitsManager.GetUnit(ecProperty);
            KindOfQuantity kindOfQuantity = unitsManager.GetKindOfQuantity(ecProperty);

            return unit;
        }

        /// <summary>
        /// The returned factor comes from apiDimensionString and the current API units, for example
        /// "F_PER_L2" with kilonewtons and metres gives 1e-3.
        /// </summary>
        public static double GetApiUnitConversionFactor(IECClass ecClass, string property, string apiDimensionString)
        {
            Unit unit = GetRepositoryUnit(ecClass, property);

            return GetUnitConversionFactor(apiDimensionString, s_currentApiForceUnit, s_currentApiLengthUnit, s_currentApiMassUnit, s_currentApiAngleUnit, s_currentApiTemperatureUnit);
        }

        /// <summary>
        /// Combines the base-unit factors with the exponents parsed from the dimension string. For
        /// example, "F_L" with kip and foot gives 2.248e-4 × 3.28084, about 7.376e-4 kip-ft per
        /// N·m.
        /// </summary>
        public static double GetUnitConversionFactor(string dimensionString, IsmForceUnit forceUnit, IsmLengthUnit lengthUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit)
        {
            int F, K, L, M, PA, T;
            AnalyzeDimensionString(dimensionString, out F, out K, out L, out M, out PA, out T);

            double forceConversion;
            double temperatureConversion;
            double lengthConversion;
            double massConversion;
            double angleConversion;
            double timeConversion;

            GetConversionFactors(forceUnit, lengthUnit, massUnit, angleUnit, temperatureUnit, out forceConversion, out temperatureConversion, out lengthConversion, out massConversion, out angleConversion, out timeConversion);

            // A zero exponent makes its term Math.Pow(x, 0) = 1, so dimensions absent from the
            // string never affect the product.
            double factor = Math.Pow(forceConversion, F) * Math.Pow(temperatureConversion, K) * Math.Pow(lengthConversion, L) * Math.Pow(massConversion, M) * Math.Pow(angleConversion, PA) * Math.Pow(timeConversion, T);

            return factor;
        }

        /// <summary>
        /// Only the first two pieces around "_PER_" are read: the first as numerator, the second as
        /// denominator. Each exponent is the numerator count minus the denominator count, so
        /// "F_L_PER_PA" yields F = 1, L = 1, PA = -1.
        /// </summary>
        private static void AnalyzeDimensionString(string dimension, out int F, out int K, out int L, out int M, out int PA, out int T)
        {
            // Dimension string looks like: "ONE_PER_FT", "F_PER_L2", "F_L3_PER_T_FT"

            string[] components = dimension.Split(new string[] { "_PER_" }, StringSplitOptions.None);

            int nF, nK, nL, nM, nPA, nT;
            AnalyzeNumeratorOrDemoninatorString(components[0], out nF, out nK, out nL, out nM, out nPA, out nT);

            int dF = 0;
            int dK = 0;
            int dL = 0;
            int dM = 0;
            int dPA = 0;
            int dT = 0;

            // Without "_PER_" the string is all numerator and the denominator counts stay zero, so
            // "L3" yields L = 3.
            if (components.Length > 1)
            {
                AnalyzeNumeratorOrDemoninatorString(components[1], out dF, out dK, out dL, out dM, out dPA, out dT);
            }

            F  = nF -  dF;
            K  = nK -  dK;
            L  = nL -  dL;
            M  = nM -  dM;
            PA = nPA - dPA;
            T  = nT -  dT;
        }

        /// <summary>
        /// Splits on underscores and adds each token's exponent to its symbol's count, so repeated
        /// symbols accumulate: "L_L2" gives L = 3.
        /// </summary>
        private static void AnalyzeNumeratorOrDemoninatorString(string numerator, out int F, out int K, out int L, out int M, out int PA, out int T)
        {
            string[] components = numerator.Split(new char[] { '_' }, StringSplitOptions.None);

            F = 0;
            K = 0;
            L = 0;
            M = 0;
            PA = 0;
            T = 0;

            foreach (string item in components)
            {
                if (item.Equals("")) continue;
                // "ONE" marks a dimensionless numerator, so "ONE_PER_K" contributes nothing above
                // the line and K = -1 overall.
                if (item.Equals("ONE")) continue;

                // The first digit separates the symbol from its exponent. A token with no digit
                // counts once, so "F" adds 1 and "L2" adds 2.
                int index = item.IndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });

                string str;
                int n;
                if (index == -1)
                {
                    str = item;
                    n = 1;
                }
                else
                {
                    str = item.Substring(0, index);
                    // Everything after the first digit must be digits, otherwise Int32.Parse
                    // throws FormatException.
                    n = Int32.Parse(item.Substring(index));
                }

                // Symbols match case-sensitively against exactly F, K, L, M, PA and T; anything
                // else is reported as a bad format.
                switch (str)
                {
                    case "F":   F  += n; break;
                    case "K":   K  += n; break;
                    case "L":   L  += n; break;
                    case "M":   M  += n; break;
                    case "PA":  PA += n; break;
                    case "T":   T  += n; break;

                    default:
                        IsmExceptionHelper.ThrowInternalError("Bad unit string format \"" + item + "\".");
                        break;
                }
            }
        }

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method and the evaluation of their arguments
        /// are removed from builds that do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Debug_ConfirmNoUnit(IECClass ecClass, string property)
        {
            ECSchemaUnitsManager unitsManager = GetUnitsManager();
            IECProperty ecProperty = ecClass[property];

            try
            {
                unitsManager.GetUnit(ecProperty);
            }
            catch (Exception exp)
            {
                // Any exception from GetUnit is caught here and its type name is kept only in this
                // local, so nothing is reported or rethrown to the caller.
                String errorMsg = exp.GetType().Name;
            }
        }

        [Conditional("DEBUG")]
        public static void Debug_CheckSchemaUnit(Unit unit)
        {
        }

        //  This routine checks the UI representation is the same as the
        //  representation in EC schemas (both with UNIT and UNITSYSTEM).
        [Conditional("DEBUG")]
        public static void Debug_CheckSchemaKindOfQuantity(KindOfQuantity kindOfQuantity)
        {
            string userUnitName;
            double userUnitConversion;
            // The only visible effect is the error that GetUserUnit logs when the kind of
            // quantity's label key is missing from the user-unit table.
            GetUserUnit(kindOfQuantity, out userUnitName, out userUnitConversion);
        }

        //  This routine checks that the unit agrees with the dimension string from the ADBLib table.
        [Conditional("DEBUG")]
        public static void Debug_CheckSchemaUnit(Unit ecUnit, string apiDimensionString)
        {
            //// Deducing this string
            string ecDimensionString = ecUnit.Dimension.Name;

            int F, K, L, M, PA, T;
            AnalyzeDimensionString(ecDimensionString, out F, out K, out L, out M, out PA, out T);

            int apiF, apiK, apiL, apiM, apiPA, apiT;
            AnalyzeDimensionString(apiDimensionString, out apiF, out apiK, out apiL, out apiM, out apiPA, out apiT);

            // A force is mass × length / time², so each force exponent adds one to L and M and
            // minus two to T. For example, "F_PER_L2" leaves L = -1, M = 1 and T = -2.
            apiL = apiL + apiF;
            apiM = apiM + apiF;
            apiT = apiT + apiF * -2;
        }

        #endregion IIsmPropertyUnits
    }
}
