/*
 * Reads the IFC project's unit assignments and turns IFC property values into lengths, angles and
 * points. The constructor fixes the ISM API units to metre, newton, kilogram, radian and kelvin
 * with metric user units. It also sets IFCLengthScale to 1 and IFCAngleScale to the
 * degree-to-radian factor as defaults. Import walks each assigned unit: SI metre and radian units
 * take their prefix factor, while named units such as inch or degree take fixed factors, and
 * length units also switch the global user units between metric and imperial. The conversion
 * methods multiply by the readonly LengthScale and PlaneAngleScale fields rather than by the
 * imported scales.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Bentley.ECObjects.Instance;
using Bentley.Geometry;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO {
    class ImpUnits {
        private ImportSession Session;

        /// <summary>
        /// Meters per IFC length unit, as set by the last length unit Import read.
        /// </summary>
        public double IFCLengthScale { get; private set; }
        /// <summary>
        /// Radians per IFC angle unit, as set by the last angle unit Import read.
        /// </summary>
        public double IFCAngleScale { get; private set; }

        private readonly double LengthScale = 1.0;
        private readonly double PlaneAngleScale = 1.0; // RADIAN == 1

        // ==================== behavior ====================

        public ImpUnits(ImportSession session) {
            Session = session;

            IFCLengthScale = LengthScale;
            IFCAngleScale = Bentley.Geometry.Angle.mDegreesToRadians;

            // These calls set static, process-wide ISM unit settings, so every new ImpUnits resets
            // them.
            IsmUnits.SetApiUnits(IsmLengthUnit.Meter, IsmForceUnit.Newton, IsmMassUnit.Kilogram, IsmAngleUnit.Radian, IsmTemperatureUnit.Kelvin);
            IsmUnits.SetUserUnits(IsmUserUnits.Metric);
        }

        public double Length(IECPropertyValue ifcVal, double def = 0) {
            // A missing value yields def, and the result is scaled by LengthScale, which stays
            // 1.0.
            double retval = IfcSchema.GetUndimDouble(ifcVal, def).Value;
            retval *= LengthScale;
            return retval;
        }

        public double Angle(IECPropertyValue ifcVal) {
            double retval = IfcSchema.GetUndimDouble(ifcVal, 0).Value;
            retval *= PlaneAngleScale;
            return retval;
        }

        public DPoint3d? Point(IECPropertyValue val, DPoint3d? def = null) {
            // The caller's default is returned as given, without scaling.
            DPoint3d? retval = IfcSchema.GetUndimPoint(val);
            if (!retval.HasValue) {
                retval = def;
            }
            else {
                retval.Value.ScaleInPlace(LengthScale);
            }
            return retval;
        }

        public IsmPoint3D IsmPoint(IECPropertyValue val, DPoint3d? def= null) {
            // Fallback order is the parsed point, then def, then the origin, so this never returns
            // a null point.
            DPoint3d? retval = Point(val);
            if (!retval.HasValue) retval = def;
            if (!retval.HasValue) retval = DPoint3d.Zero;
            return new IsmPoint3D(retval.Value);
        }

        public void Import(IECInstance ifcProject) {

            IECInstance unitsInContext = Session.IfcModel.RefMembers.GetSingle(ifcProject, "IfcProject_UnitsInContext");
            // A project without unit assignments keeps the defaults set in the constructor.
            if (unitsInContext == null) return;

            IEnumerable<IECInstance> units = Session.IfcModel.RefMembers.GetArray(unitsInContext, "IfcUnitAssignment_Units");
            // Units are applied in file order, so a later unit of the same kind overrides an
            // earlier one.
            foreach (IECInstance unit in units) {
                TakeUnit(unit);
            }
        }

        private void TakeUnit(IECInstance unit) {
            // Unit kinds other than SI, conversion-based and context-dependent ones fall through
            // with no effect.
            if (IfcSchema.isa(unit, "IfcSIUnit")) {
                TakeSIUnit(unit);
            } else if (IfcSchema.isa(unit, "IfcConversionBasedUnit")
                || IfcSchema.isa(unit, "IfcContextDependentUnit")) {
                TakeUnitByName(unit);
            }
        }

        private void TakeSIUnit(IECInstance unit) {
            // The fallback string passed here matches no case below, so it lands in the ignored
            // default branch.
            string unitType = IfcSchema.GetEnum(unit["Name"], "NULL_ENUM");
            double prefixScale = GetSIPrefixScale(unit["Prefix"]);
            switch (unitType) {
                case "METRE":
                    // For a length unit the prefix factor is the scale itself; for example, MILLI
                    // with METRE gives 1e-3 meters per unit.
                    SetLengthUnit(prefixScale);
                    IsmUnits.SetUserUnits(IsmUserUnits.Metric);
                    break;
                case "RADIAN":
                    SetAngleUnit(prefixScale);
                    break;
                default:
                    System.Diagnostics.Trace.WriteLine("Ignore SI unit " + unitType);
                    break;
            }
        }

        private double GetSIPrefixScale(IECPropertyValue val) {
            // A missing or null prefix means a plain SI unit, with factor 1.
            if (val == null || val.IsNull) return 1;
            string unitPrefix = IfcSchema.GetEnum(val, "NULL_ENUM");
            switch (unitPrefix) {
                case "EXA": return 1e18;
                case "PETA": return 1e15;
                case "TERA": return 1e12;
                case "GIGA": return 1e9;
                case "MEGA": return 1e6;
                case "KILO": return 1e3;
                case "HECTO": return 1e2;
                case "DECA": return 1e1;
                case "DECI": return 1e-1;
                case "CENTI": return 1e-2;
                case "MILLI": return 1e-3;
                case "MICRO": return 1e-6;
                case "NANO": return 1e-9;
                case "PICO": return 1e-12;
                case "FEMTO": return 1e-15;
                case "ATTO": return 1e-18;
                // Unrecognised prefixes are treated as no prefix.
                default: return 1;
            }
        }

        private void TakeUnitByName(IECInstance unit) {
            string unitName = IfcSchema.GetString(unit["Name"]);
            // A unit without a name is skipped.
            if (unitName == null) return;

            // Names are compared ignoring case, so FOOT and Foot both give 0.3048 meters per unit
            // and switch the user units to imperial.
            if (unitName.Equals("inch", StringComparison.OrdinalIgnoreCase)) {
                SetLengthUnit(0.0254);
                IsmUnits.SetUserUnits(IsmUserUnits.Imperial);
            }
            else if (unitName.Equals("foot", StringComparison.OrdinalIgnoreCase)) {
                SetLengthUnit(0.3048);
                IsmUnits.SetUserUnits(IsmUserUnits.Imperial);
            }
            else if (unitName.Equals("yard", StringComparison.OrdinalIgnoreCase)) {
                SetLengthUnit(0.914);
                IsmUnits.SetUserUnits(IsmUserUnits.Imperial);
            }
            else if (unitName.Equals("mile", StringComparison.OrdinalIgnoreCase)) {
                SetLengthUnit(1609);
                IsmUnits.SetUserUnits(IsmUserUnits.Imperial);
            }

            else if (unitName.Equals("degree", StringComparison.OrdinalIgnoreCase)) {
                // A degree unit sets the angle scale to the degree-to-radian factor, which is also
                // the constructor default.
                SetAngleUnit(Bentley.Geometry.Angle.mDegreesToRadians);
            }
            else {
                System.Diagnostics.Trace.WriteLine("Ignore unit name " + unitName);
            }
        }

        private void SetLengthUnit(double ifc2m) {
            IFCLengthScale = ifc2m;
            System.Diagnostics.Trace.WriteLine("Scale IFC length to meters: " + IFCLengthScale.ToString());
        }

        private void SetAngleUnit(double ifc2rad) {
            IFCAngleScale = ifc2rad;
            System.Diagnostics.Trace.WriteLine("Scale IFC angle to radians: " + ifc2rad.ToString());
        }
    }
}
