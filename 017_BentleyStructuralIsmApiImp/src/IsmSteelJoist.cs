/*
 * Builds a class chain for steel joist sections. IsmSteelJoist gives the shared joist queries,
 * IsmParametricSteelJoist adds abstract parallel-chord and SJI girder queries, and
 * IsmParametricSteelJoistImp registers Bearing and supplies fallback versions of those queries.
 * IsmParallelChordSteelJoist is the concrete type and adds Depth. Each
 * InitializePropertyHolderInfo calls its parent's first, so the concrete static constructor
 * gathers the whole chain into one shared holder. Profile geometry comes from turning Depth and
 * Bearing into a CMSJoist for IsmSpcJoists. The 3.0, 4.0 and 5.0 interfaces are implemented
 * explicitly and forward to the 5.0-typed members through the Cast helpers.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.Geometry;


using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <seealso cref="Bentley.Structural.Ism.ApiImp.IsmSection" />
    public abstract class IsmSteelJoist : IsmSection, Bentley.Structural.Ism.Api_3_0.IIsmSteelJoist, Bentley.Structural.Ism.Api_4_0.IIsmSteelJoist, Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist
    {
        /// <summary>
        /// Registers nothing of its own; chaining to IsmSection means every derived holder starts
        /// with the section properties.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSection.InitializePropertyHolderInfo(info);
        }

        public IsmSteelJoist(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        { }

        /// <summary>
        /// The joist kind is determined by the derived class.
        /// </summary>
        /// <returns>The joist kind to use. Null if no joist kind could be determined.</returns>
        protected abstract Api_5_0.IsmSteelJoistKind ? GetJoistKind();

        /// <summary>
        /// Implement in derived class to return the SPC joist object that
        /// backs the type of joist the derived class implements.
        /// </summary>
        /// <returns>The SPC joist based on the properties defined by the IsmSteelJoist instance.</returns>
        public abstract CMSJoist GetSpcJoist();

        /// <summary>
        /// When run, <paramref name="checkResults"/> will be populated with messages about the state of the object.
        /// Use the checkResults.checkXXX() functions to do data consistency checking.
        /// </summary>
        /// <param name="checkResults">The ref to the collection object.</param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        }

        /// <summary>
        /// Fixed at true for this class and for any joist type derived from it that does not
        /// override it.
        /// </summary>
        public override bool IncludesMaterial
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The Bearing entry read here is registered by IsmParametricSteelJoistImp, which also
        /// hides this read-only getter with a settable one over the same entry.
        /// </summary>
        public Api_5_0.IsmSteelJoistBearing ? Bearing
        {
            get
            {
                return (Api_5_0.IsmSteelJoistBearing ?)GetProperty("Bearing");
            }
        }

        /// <summary>
        /// Delegates to the abstract GetJoistKind so each concrete joist reports its own kind;
        /// IsmParallelChordSteelJoist returns a constant, so this is never null on that type.
        /// </summary>
        public Api_5_0.IsmSteelJoistKind ? JoistKind
        {
            get
            {
                return GetJoistKind();
            }
        }

        /// <summary>
        /// Returns false with all three outputs null when no CMSJoist is produced, for example a
        /// parallel-chord joist with Depth or Bearing unset. Otherwise both the result and the
        /// geometry for the given span come from IsmSpcJoists.GetJoistProfile.
        /// </summary>
        public bool GetProfile(double spanLength, out IsmCurve2D topChord, out IsmCurve2D bottomChord, out List<IsmLineSegment2D> web)
        {
            // Every out parameter must be assigned before the early return below, so all three
            // start as null.
            topChord = null;
            bottomChord = null;
            web = null;

            CMSJoist spcJoist = GetSpcJoist();
            // The object cast forces a reference comparison, bypassing any == operator that
            // CMSJoist may define.
            if ((object)spcJoist == null)
            {
                return false;
            }

            return IsmSpcJoists.GetJoistProfile(spcJoist, spanLength, out topChord, out bottomChord, out web);
        }

        #region IIsmSteelJoist3.0 Explicit Implementation
        /// <summary>
        /// The 3.0 members mirror the 5.0 ones; only the enum and list types differ, so the results
        /// are converted with Cast3.
        /// </summary>
        Api_3_0.IsmSteelJoistBearing? Api_3_0.IIsmSteelJoist.Bearing
        {
            get
            {
                return this.Bearing.Cast3();
            }
        }

        bool Api_3_0.IIsmSteelJoist.GetProfile(double spanLength, out Api_3_0.IIsmCurve2D topChord, out Api_3_0.IIsmCurve2D bottomChord, out System.Collections.Generic.IList<Api_3_0.IIsmLineSegment2D> web)
        {
            // Locals of the 5.0 types are needed because out arguments must match the callee's
            // parameter types exactly. The curves are then assigned directly to the 3.0 interface
            // types, while only the segment list is converted.
            IsmCurve2D topChordT;
            IsmCurve2D bottomChordT;
            List<IsmLineSegment2D> webT;
            bool returnValue = this.GetProfile(spanLength, out topChordT, out bottomChordT, out webT);
            topChord = topChordT;
            bottomChord = bottomChordT;
            web = webT.Cast3();
            return returnValue;
        }

        Api_3_0.IsmSteelJoistKind? Api_3_0.IIsmSteelJoist.JoistKind
        {
            get
            {
                return this.JoistKind.Cast3();
            }
        }
        #endregion

        #region IIsmSteelJoist4.0 Explicit Implementation
        Api_4_0.IsmSteelJoistBearing? Api_4_0.IIsmSteelJoist.Bearing
        {
            get
            {
                return this.Bearing.Cast4();
            }
        }

        /// <summary>
        /// Same pattern as the 3.0 version, with the segment list converted through Cast4 instead.
        /// </summary>
        bool Api_4_0.IIsmSteelJoist.GetProfile(double spanLength, out Api_4_0.IIsmCurve2D topChord, out Api_4_0.IIsmCurve2D bottomChord, out System.Collections.Generic.IList<Api_4_0.IIsmLineSegment2D> web)
        {
            IsmCurve2D topChordT;
            IsmCurve2D bottomChordT;
            List<IsmLineSegment2D> webT;
            bool returnValue = this.GetProfile(spanLength, out topChordT, out bottomChordT, out webT);
            topChord = topChordT;
            bottomChord = bottomChordT;
            web = webT.Cast4();
            return returnValue;
        }

        Api_4_0.IsmSteelJoistKind? Api_4_0.IIsmSteelJoist.JoistKind
        {
            get
            {
                return this.JoistKind.Cast4();
            }
        }
        #endregion

        #region IIsmSteelJoist5.0 Explicit Implementation
        Api_5_0.IsmSteelJoistBearing? Api_5_0.IIsmSteelJoist.Bearing
        {
            get
            {
                return this.Bearing.Cast5();
            }
        }

        /// <summary>
        /// Same pattern again; even for 5.0 the concrete List is converted through Cast5 to the
        /// interface element type.
        /// </summary>
        bool Api_5_0.IIsmSteelJoist.GetProfile(double spanLength, out Api_5_0.IIsmCurve2D topChord, out Api_5_0.IIsmCurve2D bottomChord, out System.Collections.Generic.IList<Api_5_0.IIsmLineSegment2D> web)
        {
            IsmCurve2D topChordT;
            IsmCurve2D bottomChordT;
            List<IsmLineSegment2D> webT;
            bool returnValue = this.GetProfile(spanLength, out topChordT, out bottomChordT, out webT);
            topChord = topChordT;
            bottomChord = bottomChordT;
            web = webT.Cast5();
            return returnValue;
        }

        Api_5_0.IsmSteelJoistKind? Api_5_0.IIsmSteelJoist.JoistKind
        {
            get
            {
                return this.JoistKind.Cast5();
            }
        }
        #endregion
    }

    /// <seealso cref="Bentley.Structural.Ism.ApiImp.IsmSteelJoist" />
    public abstract class IsmParametricSteelJoist : IsmSteelJoist, Bentley.Structural.Ism.Api_3_0.IIsmParametricSteelJoist, Bentley.Structural.Ism.Api_4_0.IIsmParametricSteelJoist, Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist
    {
        /// <summary>
        /// Adds nothing; it only keeps the registration chain unbroken for the classes below.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSteelJoist.InitializePropertyHolderInfo(info);
        }

        public IsmParametricSteelJoist(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        { }

        /// <summary>
        /// IsmParametricSteelJoistImp implements this as a fallback, and IsmParallelChordSteelJoist
        /// overrides it with the real lookup of Depth and Bearing.
        /// </summary>
        public abstract bool GetParallelChord(out double depth, out Api_5_0.IsmSteelJoistBearing bearing);

        /// <summary>
        /// IsmParallelChordSteelJoist does not override this, so calls on that type reach the
        /// IsmParametricSteelJoistImp fallback.
        /// </summary>
        public abstract bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Api_5_0.IsmLimitState loadKind, out Api_5_0.IsmSteelJoistBearing bearing);

        #region IIsmParametricSteelJoist3.0 Explicit Implementation
        bool Api_3_0.IIsmParametricSteelJoist.GetParallelChord(out double depth, out Api_3_0.IsmSteelJoistBearing bearing)
        {
            // The interface's out bearing is a 3.0 enum, so the 5.0 result is received into a
            // temporary and converted afterwards.
            Api_5_0.IsmSteelJoistBearing bearingTemp;
            bool returnValue = this.GetParallelChord(out depth, out bearingTemp);
            bearing = bearingTemp.Cast3();
            return returnValue;
        }

        bool Api_3_0.IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Api_3_0.IsmLimitState loadKind, out Api_3_0.IsmSteelJoistBearing bearing)
        {
            Api_5_0.IsmSteelJoistBearing bearingTemp;
            Api_5_0.IsmLimitState stateTemp;
            // Depth, spaces and pointLoad already have matching types and pass straight through;
            // only the limit state and the bearing need conversion.
            bool returnValue = this.GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out stateTemp, out bearingTemp);
            bearing = bearingTemp.Cast3();
            loadKind = stateTemp.Cast3();
            return returnValue;
        }
        #endregion

        #region IIsmParametricSteelJoist4.0 Explicit Implementation
        bool Api_4_0.IIsmParametricSteelJoist.GetParallelChord(out double depth, out Api_4_0.IsmSteelJoistBearing bearing)
        {
            Api_5_0.IsmSteelJoistBearing bearingTemp;
            bool returnValue = this.GetParallelChord(out depth, out bearingTemp);
            bearing = bearingTemp.Cast4();
            return returnValue;
        }

        bool Api_4_0.IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Api_4_0.IsmLimitState loadKind, out Api_4_0.IsmSteelJoistBearing bearing)
        {
            Api_5_0.IsmSteelJoistBearing bearingTemp;
            Api_5_0.IsmLimitState stateTemp;
            bool returnValue = this.GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out stateTemp, out bearingTemp);
            bearing = bearingTemp.Cast4();
            loadKind = stateTemp.Cast4();
            return returnValue;
        }
        #endregion

        #region IIsmParametricSteelJoist5.0 Explicit Implementation
        bool Api_5_0.IIsmParametricSteelJoist.GetParallelChord(out double depth, out Api_5_0.IsmSteelJoistBearing bearing)
        {
            Api_5_0.IsmSteelJoistBearing bearingTemp;
            bool returnValue = this.GetParallelChord(out depth, out bearingTemp);
            bearing = bearingTemp.Cast5();
            return returnValue;
        }

        bool Api_5_0.IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Api_5_0.IsmLimitState loadKind, out Api_5_0.IsmSteelJoistBearing bearing)
        {
            Api_5_0.IsmSteelJoistBearing bearingTemp;
            Api_5_0.IsmLimitState stateTemp;
            bool returnValue = this.GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out stateTemp, out bearingTemp);
            bearing = bearingTemp.Cast5();
            loadKind = stateTemp.Cast5();
            return returnValue;
        }
        #endregion
    }

    /// <seealso cref="Bentley.Structural.Ism.ApiImp.IsmParametricSteelJoist" />
    public abstract class IsmParametricSteelJoistImp : IsmParametricSteelJoist
    {
        /// <summary>
        /// Marked new because it hides the inherited static of the same name. It registers Bearing
        /// after the parent chain, as an editable enum property typed by the 5.0 bearing enum.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmParametricSteelJoist.InitializePropertyHolderInfo(info);
            info.AddEcEnumProperty("Bearing", Api.V2, Api.V5, typeof(Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing), PropertyEditability.Editable);
        }

        public IsmParametricSteelJoistImp(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        { }

        /// <summary>
        /// When run, <paramref name="checkResults"/> will be populated with messages about the state of the object.
        /// Use the checkResults.checkXXX() functions to do data consistency checking.
        /// </summary>
        /// <param name="checkResults">The ref to the collection object.</param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            // Runs after the inherited checks and adds a message under the key Bearing.Required
            // when Bearing is null.
            checkResults.CheckNonNull("Bearing.Required", this, this.Bearing, "Bearing must be set.");
        }

        /// <summary>
        /// Code typed as IsmSteelJoist still reaches the base read-only getter, because new hides
        /// rather than overrides; both getters read the same Bearing entry.
        /// </summary>
        public new Api_5_0.IsmSteelJoistBearing ? Bearing
        {
            get
            {
                return (Api_5_0.IsmSteelJoistBearing ?)GetProperty("Bearing");
            }
            set
            {
                SetProperty("Bearing", value);
            }
        }

        public override bool GetParallelChord(out double depth, out Api_5_0.IsmSteelJoistBearing bearing)
        {
            // The compiler cannot tell whether the helper returns, so the default assignments
            // below are required. If it does return, the caller gets false with zero depth and the
            // default bearing.
            IsmExceptionHelper.ThrowInvalidOperation("This operation may only be called on a parallel chord joist");

            depth = default(double);
            bearing = default(Api_5_0.IsmSteelJoistBearing);
            return false;
        }

        public override bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Api_5_0.IsmLimitState loadKind, out Api_5_0.IsmSteelJoistBearing bearing)
        {
            // Same fallback pattern; IsmParallelChordSteelJoist keeps this version for the SJI
            // girder query.
            IsmExceptionHelper.ThrowInvalidOperation("This operation may only be called on an SJI joist girder");
            depth = default(double);
            spaces = default(int);
            pointLoad = default(double);
            loadKind = default(Api_5_0.IsmLimitState);
            bearing = default(Api_5_0.IsmSteelJoistBearing);
            return false;
        }
    }

    /// <seealso cref="Bentley.Structural.Ism.ApiImp.IsmParametricSteelJoistImp" />
    [Bentley.Structural.Ism.Api.ClassIdAttribute((int)Api_5_0.IsmObjectType.ParallelChordSteelJoist, "IsmParallelChordSteelJoist", typeof(Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist))]
    public class IsmParallelChordSteelJoist : IsmParametricSteelJoistImp, Bentley.Structural.Ism.Api_3_0.IIsmParallelChordSteelJoist, Bentley.Structural.Ism.Api_4_0.IIsmParallelChordSteelJoist, Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist
    {
        /// <summary>
        /// Runs once, before the type is first used. It fills a holder for ParallelChordSteelJoist
        /// through the whole chain in order: section properties, then Bearing, then Depth.
        /// </summary>
        static IsmParallelChordSteelJoist()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.ParallelChordSteelJoist, "IsmParallelChordSteelJoist");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Empty; calling it forces the static constructor above to run before anything else
        /// touches the type.
        /// </summary>
        public static new void InitializeClass()
        { }

        #region PropertyHolder
        /// <summary>
        /// Shared by all instances and hides the inherited field of the same name, so
        /// PropertyHolderInfo and GenerateSpcJoist both read this type's holder.
        /// </summary>
        protected static new IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// Because the parent chain runs first, Depth is registered after Bearing, with the same
        /// version arguments.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmParametricSteelJoistImp.InitializePropertyHolderInfo(info);
            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }
        #endregion

        #region Constructors
        public IsmParallelChordSteelJoist(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        { }
        #endregion

        #region IsmSteelJoistImp Abstract Implementations
        /// <summary>
        /// Get the property holder information for the type being implemented.
        /// </summary>
        /// <returns></returns>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// When run, <paramref name="checkResults"/> will be populated with messages about the state of the object.
        /// Use the checkResults.checkXXX() functions to do data consistency checking.
        /// </summary>
        /// <param name="checkResults">The ref to the collection object.</param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            // Together with the inherited check, a joist missing both values gets two messages,
            // Bearing.Required and Depth.Required.
            checkResults.CheckNonNull("Depth.Required", this, this.Depth, "Depth must be set.");
        }

        /// <summary>
        /// A constant, so JoistKind on this type always yields ParallelChord.
        /// </summary>
        protected override Api_5_0.IsmSteelJoistKind ? GetJoistKind()
        {
            return Api_5_0.IsmSteelJoistKind.ParallelChord;
        }

        public override CMSJoist GetSpcJoist()
        {
            // If either value is missing, no joist is built and null is returned, which in turn
            // makes GetProfile return false.
            double? depth = this.Depth;
            Api_5_0.IsmSteelJoistBearing? bearing = this.Bearing;

            if (!depth.HasValue || !bearing.HasValue)
            {
                return null;
            }

            return IsmSpcJoists.GetParallelChordJoist(depth.Value, bearing.Value);
        }

        /// <summary>
        /// Returns true only when both Depth and Bearing are set, yet still fills each output it
        /// can. For example, with Depth unset and Bearing set, the result is false, depth is 0 and
        /// bearing holds the stored value.
        /// </summary>
        public override bool GetParallelChord(out double depth, out Api_5_0.IsmSteelJoistBearing bearing)
        {
            double? myDepth = this.Depth;
            Api_5_0.IsmSteelJoistBearing? myBearing = this.Bearing;
            bool retVal = myDepth.HasValue && myBearing.HasValue;

            double? outDepth = myDepth;
            // A missing depth becomes 0.0, the default for double.
            depth = outDepth ?? default(double);

            Api_5_0.IsmSteelJoistBearing? outBearing = myBearing;
            bearing = outBearing ?? default(Api_5_0.IsmSteelJoistBearing);

            return retVal;
        }
        #endregion

        #region Properties
        public double ? Depth
        {
            get
            {
                return (double ?)GetProperty("Depth");
            }
            set
            {
                SetProperty("Depth", value);
            }
        }
        #endregion

        #region IIsmParallelChordSteelJoist Explicit Implementation
        double ?  Api_3_0.IIsmParallelChordSteelJoist.Depth
        {
            get
            {
                return this.Depth;
            }
            set
            {
                this.Depth = value;
            }
        }

        /// <summary>
        /// On set, the 3.0 value is converted with Cast before being stored through the settable
        /// 5.0 Bearing.
        /// </summary>
        System.Nullable<global::Bentley.Structural.Ism.Api_3_0.IsmSteelJoistBearing> Api_3_0.IIsmParallelChordSteelJoist.Bearing
        {
            get
            {
                return this.Bearing.Cast3();
            }
            set
            {
                this.Bearing = value.Cast();
            }
        }

        /// <summary>
        /// Passes the tolerance to the public CopyShadowId, which compares Depth within it and
        /// Bearing at zero tolerance.
        /// </summary>
        bool Api_3_0.IIsmParallelChordSteelJoist.CopyShadowId(double depthTolerance)
        {
            return this.CopyShadowId(depthTolerance);
        }

        double ?  Api_4_0.IIsmParallelChordSteelJoist.Depth
        {
            get
            {
                return this.Depth;
            }
            set
            {
                this.Depth = value;
            }
        }

        System.Nullable<global::Bentley.Structural.Ism.Api_4_0.IsmSteelJoistBearing> Api_4_0.IIsmParallelChordSteelJoist.Bearing
        {
            get
            {
                return this.Bearing.Cast4();
            }
            set
            {
                this.Bearing = value.Cast();
            }
        }

        bool Api_4_0.IIsmParallelChordSteelJoist.CopyShadowId(double depthTolerance)
        {
            return this.CopyShadowId(depthTolerance);
        }

        double ?  Api_5_0.IIsmParallelChordSteelJoist.Depth
        {
            get
            {
                return this.Depth;
            }
            set
            {
                this.Depth = value;
            }
        }

        System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing> Api_5_0.IIsmParallelChordSteelJoist.Bearing
        {
            get
            {
                return this.Bearing.Cast5();
            }
            set
            {
                this.Bearing = value.Cast();
            }
        }

        bool Api_5_0.IIsmParallelChordSteelJoist.CopyShadowId(double depthTolerance)
        {
            return this.CopyShadowId(depthTolerance);
        }
        #endregion

        #region IIsmParametricSteelJoist5.0 Explicit Implementation
        /// <summary>
        /// Re-implemented here so the 5.0 interface maps to this type. It forwards to the public
        /// virtual method, which on this class is still the IsmParametricSteelJoistImp fallback.
        /// </summary>
        bool Api_5_0.IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out Api_5_0.IsmLimitState loadKind, out Api_5_0.IsmSteelJoistBearing bearing)
        {
            return this.GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out loadKind, out bearing);
        }
        #endregion

        #region IIsmSteelJoist5.0 Explicit Implementation
        /// <summary>
        /// Returns the settable Bearing declared by IsmParametricSteelJoistImp; no conversion is
        /// needed because it is already the 5.0 enum.
        /// </summary>
        Api_5_0.IsmSteelJoistBearing? Api_5_0.IIsmSteelJoist.Bearing
        {
            get
            {
                return this.Bearing;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Compare the depth and bearing - creating a shadow id if all things are considered the same (with the provided tolerances).
        /// </summary>
        /// <returns></returns>
        public bool CopyShadowId(double depthTolerance)
        {
            // The two lists are parallel: the tolerance at each index applies to the member name
            // at the same index, so any addition must go into both.
            List<string> memberNames = new List<string>();
            List<ShadowPropertyTolerance> tolerances = new List<ShadowPropertyTolerance>();

            memberNames.Add("Depth");
            tolerances.Add(ShadowPropertyTolerance.New(depthTolerance));

            memberNames.Add("Bearing");
            // Bearing gets a tolerance of 0, while Depth uses the value the caller passed.
            tolerances.Add(ShadowPropertyTolerance.New(0));

            return IsmShadowModelUtilities.CopyShadowId((IsmObject)this, memberNames, tolerances);
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Static counterpart of GetSpcJoist that works on a raw IECInstance without an
        /// IsmParallelChordSteelJoist object. It reads values through this type's holder and
        /// returns null under the same rule when Depth or Bearing is missing.
        /// </summary>
        public static CMSJoist GenerateSpcJoist(IECInstance steelJoist)
        {
            double? depth = (double?)s_propertyHolderInfo.GetPropertyValue(steelJoist, "Depth");
            Api_5_0.IsmSteelJoistBearing? bearing = (Api_5_0.IsmSteelJoistBearing?)s_propertyHolderInfo.GetPropertyValue(steelJoist, "Bearing");

            if (!depth.HasValue || !bearing.HasValue)
            {
                return null;
            }

            return IsmSpcJoists.GetParallelChordJoist(depth.Value, bearing.Value);
        }
        #endregion
    }
}
