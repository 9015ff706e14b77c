/*
 * Gathers the detailing inputs for one reinforcing bar from an ECObjects instance and its related
 * material, then turns them into hook radii, hook extensions and bend radii. There is a static
 * factory for each bar kind: perpendicular, straight local parallel, global parallel and surface.
 * Each factory creates an instance and sets whatever hook direction and hook axes that kind needs.
 * It then calls the shared RebarInitialize, which reads the bar and material properties and fills
 * in a default diameter and area. Stored values are nullable, and the Effective properties turn
 * null into a default code, coating, use, hook or zero. Radii and extensions use a custom value
 * when one is set, and otherwise an ACI table keyed by hook type, bar use and bar diameter; every
 * non-ACI code uses the ACI tables.
 */
using System;
using System.Collections.Generic;

using Bentley.Structural.Ism.Api_5_0;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// Every field is nullable or a reference, so "not read" and "zero" stay distinct until an
    /// Effective property or a geometry method picks a default. The public setters can overwrite
    /// any value after a factory has run.
    /// </summary>
    public class IsmRebarDetailingParameters
        {
        /// <summary>
        /// Stays null when no material is related; EffectiveDetailingCode then falls back to ACI.
        /// </summary>
        private IsmRebarDetailingCode? m_detailingCode;
        private IsmRebarCoating? m_coating;
        private double? m_barArea;
        private double? m_barDiameter;
        private double? m_yieldStress;
        private double? m_concreteStrength;
        /// <summary>
        /// A non-null custom radius or extension replaces the table value, even when it is zero.
        /// </summary>
        private double? m_customStartHookRadius;
        private double? m_customEndHookRadius;
        private double? m_customStartHookExtension;
        private double? m_customEndHookExtension;
        /// <summary>
        /// Per-bend radii by index; BendRadii uses these for as many bends as the list covers.
        /// </summary>
        private IList<double> m_customBendRadii;
        private IsmRebarHook? m_startHook;
        /// <summary>
        /// Hook directions are read only for perpendicular and surface bars; the parallel factories
        /// leave them null, so EffectiveStartHookDirection and EffectiveEndHookDirection give 0.
        /// </summary>
        private double? m_startHookDirection;
        /// <summary>
        /// Hook axes are set by the factories, not read from the instance.
        /// </summary>
        private IsmRebarHookAxes m_startHookAxes;
        private IsmRebarHook? m_endHook;
        private double? m_endHookDirection;
        private IsmRebarHookAxes m_endHookAxes;
        /// <summary>
        /// Only the Slab, ColumnTie and Stirrup uses change the ACI tables; when no use is read,
        /// EffectiveBarUse gives Slab.
        /// </summary>
        private IsmRebarUse? m_barUse;

        public static IsmRebarDetailingParameters NewForPerpendicularRebar (IECInstance perpendicularRebar, IsmCurve3D undetailedBarShape)
            {
            IsmRebarDetailingParameters rebarDetailingParameters = new IsmRebarDetailingParameters();
            // Sets the hook directions and axes first and ends with the shared RebarInitialize, so
            // the returned object is fully filled.
            rebarDetailingParameters.PerpendicularRebarInitialize (perpendicularRebar, undetailedBarShape);
            return (rebarDetailingParameters);
            }

        private void PerpendicularRebarInitialize (IECInstance perpendicularRebar, IsmCurve3D undetailedBarShape)
            {
            m_startHookDirection = IsmEcPropertyHelper.ReadDoubleProperty (perpendicularRebar, "StartHookDirection");
            m_endHookDirection = IsmEcPropertyHelper.ReadDoubleProperty (perpendicularRebar, "EndHookDirection");
            // With no undetailed shape, both hook axes stay at their default and only the instance
            // properties are read.
            if (undetailedBarShape != null)
                {
                m_startHookAxes = IsmRebarGeometryBuilder.PerpendicularRebarStartHookAxes (undetailedBarShape);
                m_endHookAxes = IsmRebarGeometryBuilder.PerpendicularRebarEndHookAxes (undetailedBarShape);
                }
            RebarInitialize (perpendicularRebar);
            }

        public static IsmRebarDetailingParameters NewForStraightLocalParallelRebar (IECInstance parallelRebar)
            {
            IsmRebarDetailingParameters rebarDetailingParameters = new IsmRebarDetailingParameters();
            rebarDetailingParameters.StraightLocalParallelRebarInitialize (parallelRebar);
            return (rebarDetailingParameters);
            }

        private void StraightLocalParallelRebarInitialize (IECInstance parallelRebar)
            {
            // A straight bar in its local frame uses the global X and Y directions for both ends,
            // so the start and end axes are identical.
            IsmPoint3D xAxis = new IsmPoint3D (1.0, 0.0, 0.0);
            IsmPoint3D yAxis = new IsmPoint3D (0.0, 1.0, 0.0);
            IsmAxesOrientation3D axesOrientation = new IsmAxesOrientation3D (xAxis, yAxis);
            m_startHookAxes = new IsmRebarHookAxes (axesOrientation);
            m_endHookAxes = new IsmRebarHookAxes (axesOrientation);
            RebarInitialize (parallelRebar);
            }

        public static IsmRebarDetailingParameters NewForGlobalParallelRebar (IECInstance parallelRebar, IsmCurve3D layoutPath, IsmPoint3D tAxis)
            {
            IsmRebarDetailingParameters rebarDetailingParameters = new IsmRebarDetailingParameters();
            rebarDetailingParameters.GlobalParallelRebarInitialize (parallelRebar, layoutPath, tAxis);
            return (rebarDetailingParameters);
            }

        private void GlobalParallelRebarInitialize (IECInstance parallelRebar, IsmCurve3D layoutPath, IsmPoint3D tAxis)
            {
            // The start frame's X follows the layout path's starting direction, and its Y is the
            // given tAxis crossed with that X. The start frame must be built first because the end
            // frame is made by carrying it along the path.
            IsmPoint3D xAxis = layoutPath.StartDirection;
            IsmPoint3D yAxis = tAxis.CrossProduct (xAxis);
            IsmAxesOrientation3D startAxesOrientation = new IsmAxesOrientation3D (xAxis, yAxis);
            IsmAxesOrientation3D endAxesOrientation = layoutPath.TransformAxesFromStartToEnd (startAxesOrientation);
            m_startHookAxes = new IsmRebarHookAxes (startAxesOrientation);
            m_endHookAxes = new IsmRebarHookAxes (endAxesOrientation);
            RebarInitialize (parallelRebar);
            }

        public static IsmRebarDetailingParameters NewForSurfaceRebar (IECInstance surfaceRebar)
            {
            IsmRebarDetailingParameters rebarDetailingParameters = new IsmRebarDetailingParameters();
            rebarDetailingParameters.SurfaceRebarInitialize (surfaceRebar);
            return (rebarDetailingParameters);
            }

        private void SurfaceRebarInitialize (IECInstance surfaceRebar)
            {
            m_startHookDirection = IsmEcPropertyHelper.ReadDoubleProperty (surfaceRebar, "StartHookDirection");
            m_endHookDirection = IsmEcPropertyHelper.ReadDoubleProperty (surfaceRebar, "EndHookDirection");
            IsmPoint3D xAxis = new IsmPoint3D (1.0, 0.0, 0.0);
            IsmPoint3D yAxis = new IsmPoint3D (0.0, 1.0, 0.0);
            IsmAxesOrientation3D axesOrientation = new IsmAxesOrientation3D (xAxis, yAxis);
            m_startHookAxes = new IsmRebarHookAxes (axesOrientation);
            // Both ends use the same identity orientation that was built for the start.
            m_endHookAxes = m_startHookAxes;
            RebarInitialize (surfaceRebar);
            }

        private void RebarInitialize (IECInstance rebar)
            {
            string className = "Rebar";
            // Builds the Rebar-to-Material relationship class name and follows it forward from the
            // bar. If no material is found, null is passed on and the material fields keep their
            // defaults.
            string relationshipClassname = IsmRelationshipHelper.CreateRelationshipClassName (className, "Material");
            IECInstance materialFromRelationship = IsmRelationshipHelper.GetRelationship (relationshipClassname, RelatedInstanceDirection.Forward, rebar, null);
            RebarInitialize (rebar, materialFromRelationship);
            }

        private void RebarInitialize (IECInstance rebar, IECInstance material)
            {
            // A null bar leaves every bar-level field null, but the diameter and area defaults
            // below still apply.
            if (rebar != null)
                {
                m_customStartHookRadius = IsmEcPropertyHelper.ReadDoubleProperty (rebar, "CustomStartHookRadius");
                m_customEndHookRadius = IsmEcPropertyHelper.ReadDoubleProperty (rebar, "CustomEndHookRadius");
                m_customStartHookExtension = IsmEcPropertyHelper.ReadDoubleProperty (rebar, "CustomStartHookExtension");
                m_customEndHookExtension = IsmEcPropertyHelper.ReadDoubleProperty (rebar, "CustomEndHookExtension");
                m_customBendRadii = IsmEcPropertyHelper.ReadDoubleArrayProperty (rebar, "CustomBendRadii");
                // Integer properties are cast to nullable enums, so a missing property stays null
                // instead of becoming the enum's zero value.
                m_barUse = (IsmRebarUse?)IsmEcPropertyHelper.ReadIntProperty (rebar, "Use");
                m_startHook = (IsmRebarHook?)IsmEcPropertyHelper.ReadIntProperty (rebar, "StartHook");
                m_endHook = (IsmRebarHook?)IsmEcPropertyHelper.ReadIntProperty (rebar, "EndHook");
                }
            if (material != null)
                {
                m_detailingCode = (IsmRebarDetailingCode?)IsmEcPropertyHelper.ReadIntProperty (material, "DetailingCode");
                m_coating = (IsmRebarCoating?)IsmEcPropertyHelper.ReadIntProperty (material, "Coating");
                m_barArea = IsmEcPropertyHelper.ReadDoubleProperty (material, "Area");
                m_barDiameter = IsmEcPropertyHelper.ReadDoubleProperty (material, "Diameter");
                m_yieldStress = IsmEcPropertyHelper.ReadDoubleProperty (material, "YieldStress");
                }
            // The defaults must run after the material read. A missing diameter becomes 0.001 in
            // internal units, which keeps diameter-based lengths non-zero.
            if (m_barDiameter == null)
                {
                m_barDiameter = 0.001;
                }
            if (m_barArea == null)
                {
                // A missing area is derived from the diameter as pi·d²/4. For example, the 0.001
                // default gives about 7.854e-7. Setting BarDiameter later does not recompute
                // BarArea.
                m_barArea = Math.PI * (double?)m_barDiameter * (double?)m_barDiameter / 4.0;
                }
            }

        // Properties

        public IsmRebarDetailingCode? DetailingCode
            {
            get { return m_detailingCode; }
            set { m_detailingCode = value; }
            }
        
        public IsmRebarCoating? Coating
            {
            get { return m_coating; }
            set { m_coating = value; }
            }
        
        public double? BarArea
            {
            get { return m_barArea; }
            set { m_barArea = value; }
            }

        public double? BarDiameter
            {
            get { return m_barDiameter; }
            set { m_barDiameter = value; }
            }

        public double? YieldStress
            {
            get { return m_yieldStress; }
            set { m_yieldStress = value; }
            }

        /// <summary>
        /// ConcreteStrength is never read by the factories, so it stays null unless set through
        /// this property; AciDevelopmentLength then assumes 4000 psi.
        /// </summary>
        public double? ConcreteStrength
            {
            get { return m_concreteStrength; }
            set { m_concreteStrength = value; }
            }

        public double? CustomStartHookRadius
            {
            get { return m_customStartHookRadius; }
            set { m_customStartHookRadius = value; }
            }

        public double? CustomEndHookRadius
            {
            get { return m_customEndHookRadius; }
            set { m_customEndHookRadius = value; }
            }

        public double? CustomStartHookExtension
            {
            get { return m_customStartHookExtension; }
            set { m_customStartHookExtension = value; }
            }

        public double? CustomEndHookExtension
            {
            get { return m_customEndHookExtension; }
            set { m_customEndHookExtension = value; }
            }

        public IList<double> CustomBendRadii
            {
            get { return m_customBendRadii; }
            set { m_customBendRadii = value; }
            }

        public IsmRebarHook? StartHook
            {
            get { return m_startHook; }
            set { m_startHook = value; }
            }

        public double? StartHookDirection
            {
            get { return m_startHookDirection; }
            set { m_startHookDirection = value; }
            }

        public IsmRebarHookAxes StartHookAxes
            {
            get { return m_startHookAxes; }
            set { m_startHookAxes = value; }
            }

        public IsmRebarHook? EndHook
            {
            get { return m_endHook; }
            set { m_endHook = value; }
            }

        public double? EndHookDirection
            {
            get { return m_endHookDirection; }
            set { m_endHookDirection = value; }
            }

        public IsmRebarHookAxes EndHookAxes
            {
            get { return m_endHookAxes; }
            set { m_endHookAxes = value; }
            }

        public IsmRebarUse? BarUse
            {
            get { return m_barUse; }
            set { m_barUse = value; }
            }
        
        /// <summary>
        /// Private, because only the geometry methods below need the code, and they treat every
        /// non-ACI code the same way.
        /// </summary>
        private IsmRebarDetailingCode EffectiveDetailingCode
            {
            get { return (DetailingCode == null ? IsmRebarDetailingCode.Aci : (IsmRebarDetailingCode)DetailingCode); }
            }

        public IsmRebarCoating EffectiveCoating
            {
            get { return (m_coating == null ? IsmRebarCoating.None : (IsmRebarCoating)m_coating); }
            }
        
        public double EffectiveBarDiameter
            {
            // After RebarInitialize the diameter is at least the 0.001 default, so this returns
            // 0.0 only when BarDiameter has been set to null.
            get { return (m_barDiameter == null ? 0.0 : (double)m_barDiameter); }
            }

        public double EffectiveYieldStress
            {
            get { return (m_yieldStress == null ? 0.0 : (double)m_yieldStress); }
            }
        
        public IsmRebarHook EffectiveStartHook
            {
            get { return (m_startHook == null ? IsmRebarHook.None : (IsmRebarHook)m_startHook); }
            }

        public double EffectiveStartHookDirection
            {
            get { return (m_startHookDirection == null ? 0.0 : (double)m_startHookDirection); }
            }

        public IsmRebarHook EffectiveEndHook
            {
            get { return (m_endHook == null ? IsmRebarHook.None : (IsmRebarHook)m_endHook); }
            }

        public double EffectiveEndHookDirection
            {
            get { return (m_endHookDirection == null ? 0.0 : (double)m_endHookDirection); }
            }

        public IsmRebarUse EffectiveBarUse
            {
            // Defaulting to Slab means a bar without a Use gets the slab extension rules.
            get { return (m_barUse == null ? IsmRebarUse.Slab : (IsmRebarUse)m_barUse); }
            }

        public bool HasStartHook ()
            {
            // True for every hook type other than None, including wraps and Custom, even when
            // their table radius or extension is 0.
            return (EffectiveStartHook != IsmRebarHook.None);
            }

        public bool HasEndHook ()
            {
            return (EffectiveEndHook != IsmRebarHook.None);
            }

        // Local model:
        
        public double StartHookRadius ()
            {
            // A set custom radius wins outright. Otherwise the radius comes from the detailing
            // code and the start hook type, using the bar diameter and use.
            if (CustomStartHookRadius != null)
                return (double)CustomStartHookRadius;
            return HookRadius (EffectiveDetailingCode, EffectiveStartHook);
            }

        public double EndHookRadius ()
            {
            if (CustomEndHookRadius != null)
                return (double)CustomEndHookRadius;
            return HookRadius (EffectiveDetailingCode, EffectiveEndHook);
            }

        /// <summary>
        /// The radius is half of the ACI hook diameter. For example, a 0.5 in column tie with a
        /// Bend90Degrees hook has a 5-diameter bend, so its radius is 2.5 bar diameters, about 1.25
        /// in.
        /// </summary>
        private double HookRadius (IsmRebarDetailingCode detailingCode, IsmRebarHook hookType)
            {
            switch (detailingCode)
                {
                case IsmRebarDetailingCode.Aci:
                    return AciHookDiameter (detailingCode, hookType) / 2.0;
                case IsmRebarDetailingCode.Cebfib:
                // Cebfib and any other code use the ACI table.
                default:
                    return AciHookDiameter (IsmRebarDetailingCode.Aci, hookType) / 2.0;
                }
            }

        public double StartHookExtension ()
            {
            // A set custom extension wins. Otherwise the length comes from AciHookExtension for
            // the start hook type.
            if (CustomStartHookExtension != null)
                return (double)CustomStartHookExtension;
            return HookExtension (EffectiveDetailingCode, EffectiveStartHook);
            }

        public double EndHookExtension ()
            {
            if (CustomEndHookExtension != null)
                return (double)CustomEndHookExtension;
            return HookExtension (EffectiveDetailingCode, EffectiveEndHook);
            }

        private double HookExtension (IsmRebarDetailingCode detailingCode, IsmRebarHook hookType)
            {
            switch (detailingCode)
                {
                case IsmRebarDetailingCode.Aci:
                    return AciHookExtension (detailingCode, hookType);
                case IsmRebarDetailingCode.Cebfib:
                default:
                    // Codes other than ACI return the ACI extension.
                    return AciHookExtension (IsmRebarDetailingCode.Aci, hookType);
                }
            }

        /// <summary>
        /// Builds one radius per bend. Index i uses CustomBendRadii[i] when it exists and the
        /// default radius otherwise. For example, custom [2.0] with bendCount 3 gives [2.0, r, r],
        /// where r is DefaultBendRadius. A bendCount of 0 gives an empty array, and a negative
        /// count makes the array allocation throw.
        /// </summary>
        public double[] BendRadii (int bendCount)
            {
            double[] bendRadii = new double[bendCount];
            IList<double> designBendRadii = CustomBendRadii;
            // Computed once before the loop, since it depends only on the code, use and diameter,
            // not on the bend index.
            double defaultBendRadius = DefaultBendRadius();
            for (int i = 0; i < bendCount; i++)
                {
                if (designBendRadii != null  &&  i < designBendRadii.Count)
                    {
                    bendRadii[i] = (double)designBendRadii[i];
                    }
                else
                    {
                    bendRadii[i] = defaultBendRadius;
                    }
                }
            return (bendRadii);
            }

        /// <summary>
        /// Half of the ACI bend diameter. This table is independent of hook type and matches the
        /// bend rows of AciHookDiameter.
        /// </summary>
        private double DefaultBendRadius ()
            {
            switch (EffectiveDetailingCode)
                {
                case IsmRebarDetailingCode.Aci:
                    return AciBendDiameter (EffectiveDetailingCode) / 2.0;
                case IsmRebarDetailingCode.Cebfib:
                default:
                    // Every code other than ACI gets the ACI bend diameter.
                    return AciBendDiameter (IsmRebarDetailingCode.Aci) / 2.0;
                }
            }

        /// <summary>
        /// Returns a length in internal units as a multiple of the bar diameter. The variable
        /// thirtyTwo holds the diameter in inches times 8, so the thresholds are compared against
        /// eighths of an inch.
        /// </summary>
        private double AciHookDiameter (IsmRebarDetailingCode code, IsmRebarHook hookType)
            {
            IsmRebarUse barUse = EffectiveBarUse;
            bool barIsUsedForColumnTies = (barUse == IsmRebarUse.ColumnTie);
            bool barIsUsedForStirrup = (barUse == IsmRebarUse.Stirrup);
            double barDiameter = EffectiveBarDiameter;
            double barDiameterInches = IsmUnitConverter.InternalToInches (barDiameter);
            double thirtyTwo = barDiameterInches * 8.0;
            switch (hookType)
                {
                // Wrap hooks have no bend diameter in this table and return 0.
                case IsmRebarHook.Wrap90Degrees:
                case IsmRebarHook.SeismicWrap90Degrees:
                case IsmRebarHook.Wrap135Degrees:
                case IsmRebarHook.Wrap180Degrees:
                    return (0.0);
                case IsmRebarHook.Bend90Degrees:
                case IsmRebarHook.Bend135Degrees:
                case IsmRebarHook.Bend180Degrees:
                case IsmRebarHook.SeismicWrap135Degrees:
                    // Ties and stirrups below 5.5 eighths get 5 diameters. For example, a 0.5 in
                    // tie gives 4.0, so 2.5 in. Anything else falls through to the general rows
                    // below.
                    if (barIsUsedForColumnTies  ||  barIsUsedForStirrup)
                        {
                        if (thirtyTwo < 5.5)
                            {
                            return (5.0 * barDiameter);
                            }
                        }
                    // General rows: a 1.0 in bar gives 8.0, which is under 8.5, so 7 diameters. A
                    // 1.25 in bar gives 10.0, so 9 diameters, and a 1.5 in bar gives 12.0, so 11
                    // diameters.
                    if (thirtyTwo < 8.5)
                        {
                        return (7.0 * barDiameter);
                        }
                    else if (thirtyTwo < 11.5)
                        {
                        return (9.0 * barDiameter);
                        }
                    else
                        {
                        return (11.0 * barDiameter);
                        }
                // Custom hooks return 0 here; their real size comes from the custom radius
                // properties.
                case IsmRebarHook.Custom:
                    return (0.0);
                default:
                    return (0.0);
                }
            }

        /// <summary>
        /// Returns the straight tail past the hook in internal units. The thirtyTwo variable is
        /// again the diameter in inches times 8.
        /// </summary>
        private double AciHookExtension (IsmRebarDetailingCode code, IsmRebarHook hookType)
            {
            IsmRebarUse barUse = EffectiveBarUse;
            bool barIsSlab = (barUse == IsmRebarUse.Slab);
            bool barIsUsedForColumnTies = (barUse == IsmRebarUse.ColumnTie);
            bool barIsUsedForStirrup = (barUse == IsmRebarUse.Stirrup);
            double barDiameter = EffectiveBarDiameter;
            double barDiameterInches = IsmUnitConverter.InternalToInches (barDiameter);
            double thirtyTwo = barDiameterInches * 8.0;
            switch (hookType)
                {
                case IsmRebarHook.Wrap90Degrees:
                case IsmRebarHook.Wrap135Degrees:
                case IsmRebarHook.Wrap180Degrees:
                    return (0.0);
                // Seismic wraps use 1.3 times the development length. With all defaults that
                // length is about 28.5 diameters, so the extension is about 37 diameters.
                case IsmRebarHook.SeismicWrap90Degrees:
                case IsmRebarHook.SeismicWrap135Degrees:
                    return (1.3 * AciDevelopmentLength (code));
                case IsmRebarHook.Bend90Degrees:
                    // Slab bars with a 90° bend get a tail of 12 diameters.
                    if (barIsSlab)
                        {
                        return (12.0 * barDiameter);
                        }
                    else if (barIsUsedForColumnTies)
                        {
                        // Column ties get the larger of 6 diameters and 3 in. For example, a 0.375
                        // in tie has 6·db = 2.25 in, so 3 in wins.
                        double threeInches = IsmUnitConverter.InchesToInternal (3.0);
                        return (Math.Max (6.0 * barDiameter, threeInches));
                        }
                    else if (barIsUsedForStirrup)
                        {
                        // For stirrups the 90° cutoff is 5.5 eighths, lower than the 8.5 used for
                        // 135° and 180°.
                        if (thirtyTwo < 5.5)
                            {
                            return (6.0 * barDiameter);
                            }
                        else
                            {
                            return (12.0 * barDiameter);
                            }
                        }

                    // A use other than Slab, ColumnTie or Stirrup leaves the switch here and
                    // reaches the final return of 0.
                    break;
                case IsmRebarHook.Bend135Degrees:
                    if (barIsSlab)
                        {
                        return (12.0 * barDiameter);
                        }
                    else if (barIsUsedForColumnTies)
                        {
                        double threeInches = IsmUnitConverter.InchesToInternal (3.0);
                        return (Math.Max (6.0 * barDiameter, threeInches));
                        }
                    else if (barIsUsedForStirrup)
                        {
                        if (thirtyTwo < 8.5)
                            {
                            return (6.0 * barDiameter);
                            }
                        else
                            {
                            return (12.0 * barDiameter);
                            }
                        }

                    break;
                case IsmRebarHook.Bend180Degrees:
                    // A 180° slab hook takes the larger of 4 diameters and 2.5 in. For example, a
                    // 0.5 in bar has 4·db = 2 in, so 2.5 in is used.
                    if (barIsSlab)
                        {
                        double twoAndAHalfInches = IsmUnitConverter.InchesToInternal (2.5);
                        return (Math.Max (4.0 * barDiameter, twoAndAHalfInches));
                        }
                    else if (barIsUsedForColumnTies)
                        {
                        double threeInches = IsmUnitConverter.InchesToInternal (3.0);
                        return (Math.Max (6.0 * barDiameter, threeInches));
                        }
                    else if (barIsUsedForStirrup)
                        {
                        // Stirrups at 8.5 eighths or more, for example a 1.125 in bar giving 9.0,
                        // get 12 diameters instead of 6.
                        if (thirtyTwo < 8.5)
                            {
                            return (6.0 * barDiameter);
                            }
                        else
                            {
                            return (12.0 * barDiameter);
                            }
                        }
                    break;
                case IsmRebarHook.Custom:
                    return (0.0);
                default:
                    return (0.0);
                }
            // Reached only through the break statements above, that is, a bend hook on a bar whose
            // use has no row.
            return (0.0);
            }

        /// <summary>
        /// The same diameter table as the bend rows of AciHookDiameter, without the hook-type
        /// switch.
        /// </summary>
        private double AciBendDiameter (IsmRebarDetailingCode ismRebarDetailingCode)
            {
            IsmRebarUse barUse = EffectiveBarUse;
            bool barIsUsedForColumnTies = (barUse == IsmRebarUse.ColumnTie);
            bool barIsUsedForStirrup = (barUse == IsmRebarUse.Stirrup);
            double barDiameter = EffectiveBarDiameter;
            double barDiameterInches = IsmUnitConverter.InternalToInches (barDiameter);
            double thirtyTwo = barDiameterInches * 8.0;
            if (barIsUsedForColumnTies  ||  barIsUsedForStirrup)
                {
                if (thirtyTwo < 5.5)
                    {
                    return (5.0 * barDiameter);
                    }
                }
            if (thirtyTwo < 8.5)
                {
                return (7.0 * barDiameter);
                }
            else if (thirtyTwo < 11.5)
                {
                return (9.0 * barDiameter);
                }
            else
                {
                return (11.0 * barDiameter);
                }
            }

        /// <summary>
        /// Returns the development length in the same internal units as the bar diameter. The
        /// formula scales db by 3·fy·CS·CT / (40·lambda·min(sqrt(fc), 100)·2.5), and fy and fc are
        /// both in psi, so the factor has no units.
        /// </summary>
        private double AciDevelopmentLength (IsmRebarDetailingCode code)
            {
            double fy;
            // A missing yield stress is taken as 60000 psi; a stored value is converted from
            // internal units to psi.
            if (m_yieldStress == null)
                {
                fy = 60000.0;  // in PSI
                }
            else
                {
                fy = IsmUnitConverter.InternalToPsi ((double)m_yieldStress);
                }
            double fc;
            if (m_concreteStrength == null)
                {
                fc = 4000.0;  // in PSI
                }
            else
                {
                fc = IsmUnitConverter.InternalToPsi ((double)m_concreteStrength);
                }
            // Caps sqrt(fc) at 100, so concrete stronger than 10000 psi gives no further
            // reduction.
            double maximumSquareRootFc = Math.Min (Math.Sqrt (fc), 100.0);  // Limited to 100.
            const double CS = 1.0;
            double CT = 1.0;
            // An epoxy coating raises CT to 1.5, which lengthens the result by half.
            if (EffectiveCoating == IsmRebarCoating.Epoxy)
                {
                CT = 1.5;  // Epoxy coated
                }
            const double lambda = 1.0;  // R.C. density factor (0.8 ~ 1.0)
            double db = EffectiveBarDiameter;
            double dbInches = IsmUnitConverter.InternalToInches (db);
            // With the defaults fy = 60000, fc = 4000 (sqrt ≈ 63.25) and CT = 1, the factor is
            // 180000 / 6324.6 ≈ 28.46, so the length is about 28.5 bar diameters.
            double numerator = 3.0 * fy * CS * CT / (40.0 * lambda * maximumSquareRootFc * 2.5);
            double result = numerator * db;
            return (result);
            }
        }
    }
