/*
 * Wraps an EC instance as an SJI parallel chord joist girder whose Depth, PointLoad, LoadKind and
 * Spaces are stored as EC properties, registered once in the static property table and read and
 * written through GetProperty and SetProperty. GetSpcJoist and the static GenerateSpcJoist both
 * turn those values, plus the inherited Bearing, into a catalog joist through
 * IsmSpcJoists.GetSjiGirderParallelChord, and each gives up with null when any value is unset.
 * SetStandardSjiName builds the Name from the same values, and CopyShadowId matches them against a
 * shadow model within tolerances. The explicit interface members for the three API versions
 * forward to the public members.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Represents the custom SJI Parallel Chord Joist/Girder combined joist. Basically it just replaces the code 
    /// that generates the SPC joist so that it uses a different method.
    /// </summary>
    public class IsmSjiParallelChordJoistGirder : IsmParametricSteelJoistImp, Api_3_0.IIsmSjiParallelChordJoistGirder, Api_4_0.IIsmSjiParallelChordJoistGirder, IIsmSjiParallelChordJoistGirder
    {
        /// <summary>
        /// Shared by every instance and by the static GenerateSpcJoist; it is filled by the static
        /// constructor, so it is ready before any member of the class is first used.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// Runs once, before the first instance is built or static member is called, so the
        /// property table is complete before any property is read.
        /// </summary>
        static IsmSjiParallelChordJoistGirder()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.SjiParallelChordJoistGirder, "IsmSjiParallelChordJoistGirder"); 
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

		/// <summary>
		/// The body is empty; calling it has the effect of running the static constructor first,
		/// which registers the properties at a moment the caller chooses.
		/// </summary>
		public static void InitializeClass()
		{
		}

        /// <summary>
        /// The base registration runs first so that the inherited joist properties, including
        /// Bearing, sit in the table next to the four added here.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmParametricSteelJoistImp.InitializePropertyHolderInfo(info);
            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("PointLoad", Api.V2, Api.V5, PropertyEditability.Editable, "F");
            info.AddEcEnumProperty("LoadKind", Api.V2, Api.V5, typeof(IsmLimitState), PropertyEditability.Editable);
            info.AddEcIntProperty("Spaces", Api.V2, Api.V5, PropertyEditability.Editable);
        }
        
        public IsmSjiParallelChordJoistGirder(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        { 
            return s_propertyHolderInfo; 
        }

        /// <summary>
        /// Base checks run first, and then one required-value check for each of the four properties
        /// this class adds.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        { 
            base.StandardsCheck(checkResults);

            checkResults.CheckNonNull("Depth.Required", this, Depth, "Depth must be set.");
            checkResults.CheckNonNull("PointLoad.Required", this, PointLoad, "PointLoad must be set.");
            checkResults.CheckNonNull("LoadKind.Required", this, LoadKind, "LoadKind must be set.");
            checkResults.CheckNonNull("Spaces.Required", this, Spaces, "Spaces must be set.");
        }

        /// <summary>
        /// The kind is fixed: every instance of this class reports Ogs, whatever its property
        /// values.
        /// </summary>
        protected override IsmSteelJoistKind? GetJoistKind()
        { 
            return IsmSteelJoistKind.Ogs;
        }

        /// <summary>
        /// Each property is read once into a local so the null test and the later .Value calls see
        /// the same value; if any of the five is unset, no catalog lookup is made and null is
        /// returned.
        /// </summary>
        public override Bentley.Structural.PropertyCatalog.Client.CMSJoist GetSpcJoist()
        {
            double? depth = Depth;
            var spaces = Spaces;
            double? pointLoad = PointLoad;
            var loadKind = LoadKind;
            var bearing = Bearing;

            if (depth == null || spaces == null || pointLoad == null || loadKind == null || bearing == null)
                return null;

            return IsmSpcJoists.GetSjiGirderParallelChord(depth.Value, spaces.Value, pointLoad.Value, loadKind.Value, bearing.Value);
        }

        /// <summary>
        /// Builds a name of the form depth, "G", spaces, "N", point load, then a load suffix. For
        /// example, in imperial units a depth that converts to 48 inches, 8 spaces and a load that
        /// converts to 12.5 kips with Asd give "48G8N12.5K"; with any other load kind the suffix is
        /// "F" in both unit systems.
        /// </summary>
        public static string SjiStandardJoistGirderName(double depth, int spaces, double pointLoad, IsmLimitState loadKind, IsmUserUnits userUnits)
        {
            var imperial = userUnits == IsmUserUnits.Imperial;
            var asd = loadKind == IsmLimitState.Asd;

            double metricDepth, metricPointLoad;
            string sLoadKind;

            // In imperial units depth goes to inches and load to kips; otherwise depth goes to
            // millimetres and load to kilonewtons, so the numbers in the name follow the user's
            // units.
            if (imperial)
            {
                metricDepth = IsmUnitConverter.ApiToInches(depth);
                metricPointLoad = IsmUnitConverter.ApiToKips(pointLoad);
                sLoadKind = asd ? "K" : "F";
            }
            else
            {
                metricDepth = IsmUnitConverter.ApiToMillimeters(depth);
                metricPointLoad = IsmUnitConverter.ApiToKiloNewtons(pointLoad);
                sLoadKind = asd ? "kN" : "F";
            }

            // Depth is rounded to a whole number and load to one decimal place. Both use the
            // current culture, so the decimal separator in the load follows it, while spaces is
            // formatted with the invariant culture.
            var sDepth = metricDepth.ToString("F0");
            var sSpaces = spaces.ToString(CultureInfo.InvariantCulture);
            var sPointLoad = metricPointLoad.ToString("F1");

            var sName = string.Format("{0}G{1}N{2}{3}", sDepth, sSpaces, sPointLoad, sLoadKind);

            return sName;
        }


        /// <summary>
        /// Null means the property has no value; StandardsCheck reports that case and the joist and
        /// name builders stop on it.
        /// </summary>
        public System.Nullable<double> Depth
        {
            get
            {
                return (System.Nullable<double>)GetProperty("Depth");
            }
            set
            {
                SetProperty("Depth", value);
            }
        }
        public System.Nullable<double> PointLoad
        {
            get
            {
                return (System.Nullable<double>)GetProperty("PointLoad");
            }
            set
            {
                SetProperty("PointLoad", value);
            }
        }
        public System.Nullable<int> Spaces
        {
            get
            {
                return (System.Nullable<int>)GetProperty("Spaces");
            }
            set
            {
                SetProperty("Spaces", value);
            }
        }
        public System.Nullable<IsmLimitState> LoadKind
        {
            get
            {
                return (System.Nullable<IsmLimitState>)GetProperty("LoadKind");
            }
            set
            {
                SetProperty("LoadKind", value);
            }
        }

        /// <summary>
        /// Leaves Name unchanged and returns false when any of the four values is unset; Bearing is
        /// not part of the name and is not needed here.
        /// </summary>
        public bool SetStandardSjiName()
        {
            double? depth = Depth;
            var spaces = Spaces;
            double? pointLoad = PointLoad;
            var loadKind = LoadKind;

            if (depth == null || spaces == null || pointLoad == null || loadKind == null)
                return false;

            // The name uses the units the user has set when this is called, so the same joist can
            // be named in inches and kips or in millimetres and kilonewtons.
            Name = SjiStandardJoistGirderName(depth.Value, spaces.Value, pointLoad.Value, loadKind.Value, IsmUnits.GetUserUnits());

            return true;
        }

        /// <summary>
        /// The two lists are parallel: the tolerance at each index applies to the property name at
        /// that index, so adding a property means adding to both lists together.
        /// </summary>
        public bool CopyShadowId(double depthTolerance, double loadTolerance)
        {
            var propertyNames = new List<string>();
            var tolerances = new List<ShadowPropertyTolerance>();
            propertyNames.Add("Depth");             tolerances.Add(ShadowPropertyTolerance.New(depthTolerance));
            // Spaces, Bearing and LoadKind get a tolerance of zero and must match exactly; only
            // Depth and PointLoad may differ within the given tolerances.
            propertyNames.Add("Spaces");            tolerances.Add(ShadowPropertyTolerance.New(0));
            propertyNames.Add("PointLoad");         tolerances.Add(ShadowPropertyTolerance.New(loadTolerance));
            propertyNames.Add("Bearing");           tolerances.Add(ShadowPropertyTolerance.New(0));
            propertyNames.Add("LoadKind");          tolerances.Add(ShadowPropertyTolerance.New(0));


            return IsmShadowModelUtilities.CopyShadowId(this, propertyNames, tolerances);
        }

        /// <summary>
        /// Reads the values straight from a raw EC instance through the static property table, so
        /// no wrapper object is needed. As in GetSpcJoist, any unset value gives null.
        /// </summary>
        public static Bentley.Structural.PropertyCatalog.Client.CMSJoist GenerateSpcJoist(Bentley.ECObjects.Instance.IECInstance steelJoist)
        {
            var depth = (double?)s_propertyHolderInfo.GetPropertyValue(steelJoist, "Depth");
            var bearing = (IsmSteelJoistBearing?)s_propertyHolderInfo.GetPropertyValue(steelJoist, "Bearing");
            var spaces = (int?)s_propertyHolderInfo.GetPropertyValue(steelJoist, "Spaces");
            var pointLoad = (double?)s_propertyHolderInfo.GetPropertyValue(steelJoist, "PointLoad");
            var loadKind = (IsmLimitState?)s_propertyHolderInfo.GetPropertyValue(steelJoist, "LoadKind");

            if (depth == null || bearing == null || spaces == null || pointLoad == null || loadKind == null)
                return null;

            return IsmSpcJoists.GetSjiGirderParallelChord(depth.Value, spaces.Value, pointLoad.Value, loadKind.Value, bearing.Value);
        }


        /// <summary>
        /// C# requires every out parameter to be set, so each one gets a value even when invalid:
        /// unset numbers become zero and unset enums become the zero value of their type. Callers
        /// should only trust the outputs when the method returns true.
        /// </summary>
        public override bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing)
        { 
            var odepth = Depth;
            var obearing = Bearing;
            var pointLo =PointLoad;
            var loadK = LoadKind;
            var spacesn = Spaces;

            // True only when all five values are set; it is worked out before the outputs are
            // filled and does not depend on them.
            bool valid = odepth != null && obearing != null && pointLo != null && loadK != null && spacesn != null;

            depth = odepth == null ? 0.0 : (double)odepth;
            bearing = obearing == null ? (IsmSteelJoistBearing)0 : (IsmSteelJoistBearing)obearing;
            pointLoad = pointLo == null ? 0.0 : (double)pointLo;
            loadKind = loadK == null ? (IsmLimitState)0 : (IsmLimitState)loadK;
            spaces = spacesn == null ? 0 : (int)spacesn;

            return valid;
        }

        #region IIsmSjiParallelChordJoistGirder Members

        /// <summary>
        /// The version 3 Bearing goes through SC conversions in both directions and ends up in the
        /// same Bearing property that the other versions use.
        /// </summary>
        System.Nullable<Api_3_0.IsmSteelJoistBearing> Api_3_0.IIsmSjiParallelChordJoistGirder.Bearing
        {
            get
            {
                return SC.Cast3(Bearing);
            }
            set
            {
                Bearing = SC.Cast(value);
            }
        }

        /// <summary>
        /// Each version's interface members forward to the shared public members, so behaviour is
        /// identical whichever API version a caller uses.
        /// </summary>
        bool Api_3_0.IIsmSjiParallelChordJoistGirder.CopyShadowId(double depthTolerance, double loadTolerance)
        {
 	        return CopyShadowId(depthTolerance, loadTolerance);
        }

        System.Nullable<double> Api_3_0.IIsmSjiParallelChordJoistGirder.Depth
        {
            get
            {
                return Depth;
            }
            set
            {
                Depth = (System.Nullable<double>)(value);
            }
        }

        /// <summary>
        /// LoadKind uses SC conversions both ways, while Depth, PointLoad and Spaces pass their
        /// values straight through.
        /// </summary>
        System.Nullable<Api_3_0.IsmLimitState> Api_3_0.IIsmSjiParallelChordJoistGirder.LoadKind
        {
            get
            {
                return SC.Cast3(LoadKind);
            }
            set
            {
                LoadKind = SC.Cast(value);
            }
        }

        System.Nullable<double> Api_3_0.IIsmSjiParallelChordJoistGirder.PointLoad
        {
            get
            {
                return PointLoad;
            }
            set
            {
                PointLoad = (System.Nullable<double>)(value);
            }
        }

        bool Api_3_0.IIsmSjiParallelChordJoistGirder.SetStandardSjiName()
        {
            return SetStandardSjiName();
        }

        System.Nullable<int> Api_3_0.IIsmSjiParallelChordJoistGirder.Spaces
        {
            get
            {
                return Spaces;
            }
            set
            {
                Spaces = (System.Nullable<int>)(value);
            }
        }

        /// <summary>
        /// Same as the version 3 Bearing, but with the version 4 enum type and Cast4 on the getter.
        /// </summary>
        System.Nullable<Api_4_0.IsmSteelJoistBearing> Api_4_0.IIsmSjiParallelChordJoistGirder.Bearing
        {
            get
            {
                return SC.Cast4(Bearing);
            }
            set
            {
                Bearing = SC.Cast(value);
            }
        }

        bool Api_4_0.IIsmSjiParallelChordJoistGirder.CopyShadowId(double depthTolerance, double loadTolerance)
        {
            return CopyShadowId(depthTolerance, loadTolerance);
        }

        System.Nullable<double> Api_4_0.IIsmSjiParallelChordJoistGirder.Depth
        {
            get
            {
                return Depth;
            }
            set
            {
                Depth = (System.Nullable<double>)(value);
            }
        }

        System.Nullable<Api_4_0.IsmLimitState> Api_4_0.IIsmSjiParallelChordJoistGirder.LoadKind
        {
            get
            {
                return SC.Cast4(LoadKind);
            }
            set
            {
                LoadKind = SC.Cast(value);
            }
        }

        System.Nullable<double> Api_4_0.IIsmSjiParallelChordJoistGirder.PointLoad
        {
            get
            {
                return PointLoad;
            }
            set
            {
                PointLoad = (System.Nullable<double>)(value);
            }
        }

        bool Api_4_0.IIsmSjiParallelChordJoistGirder.SetStandardSjiName()
        {
            return SetStandardSjiName();
        }

        System.Nullable<int> Api_4_0.IIsmSjiParallelChordJoistGirder.Spaces
        {
            get
            {
                return Spaces;
            }
            set
            {
                Spaces = (System.Nullable<int>)(value);
            }
        }

        /// <summary>
        /// The version 5 members use Cast5 on the getters for the enum-typed properties.
        /// </summary>
        System.Nullable<IsmSteelJoistBearing> IIsmSjiParallelChordJoistGirder.Bearing
        {
            get
            {
                return SC.Cast5(Bearing);
            }
            set
            {
                Bearing = SC.Cast(value);
            }
        }

        bool IIsmSjiParallelChordJoistGirder.CopyShadowId(double depthTolerance, double loadTolerance)
        {
            return CopyShadowId(depthTolerance, loadTolerance);
        }

        System.Nullable<double> IIsmSjiParallelChordJoistGirder.Depth
        {
            get
            {
                return Depth;
            }
            set
            {
                Depth = (System.Nullable<double>)(value);
            }
        }

        System.Nullable<IsmLimitState> IIsmSjiParallelChordJoistGirder.LoadKind
        {
            get
            {
                return SC.Cast5(LoadKind);
            }
            set
            {
                LoadKind = SC.Cast(value);
            }
        }

        System.Nullable<double> IIsmSjiParallelChordJoistGirder.PointLoad
        {
            get
            {
                return PointLoad;
            }
            set
            {
                PointLoad = (System.Nullable<double>)(value);
            }
        }

        bool IIsmSjiParallelChordJoistGirder.SetStandardSjiName()
        {
            return SetStandardSjiName();
        }

        System.Nullable<int> IIsmSjiParallelChordJoistGirder.Spaces
        {
            get
            {
                return Spaces;
            }
            set
            {
                Spaces = (System.Nullable<int>)(value);
            }
        }

        /// <summary>
        /// Forwards to the inherited GetParallelChord, which this class does not override.
        /// </summary>
        bool IIsmParametricSteelJoist.GetParallelChord(out double depth, out IsmSteelJoistBearing bearing)
        {
            return GetParallelChord(out  depth, out  bearing);
        }

        /// <summary>
        /// This interface exposes Bearing only for reading, so it has a getter and no setter.
        /// </summary>
        System.Nullable<IsmSteelJoistBearing> IIsmSteelJoist.Bearing
        {
            get
            {
                return Bearing;
            }
        }

        #endregion
    }

}
