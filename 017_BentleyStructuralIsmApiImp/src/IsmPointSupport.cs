using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;



namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A POINT SUPPORT is a six degree of freedom point support on a spar or node.
    /// A point support is located at a single point in Global Cartesian space.
    /// The support is typically meant to be used for structural analysis.
    /// </summary>
    public class IsmPointSupport : IsmSupportMember, Bentley.Structural.Ism.Api_3_0.IIsmPointSupport, Bentley.Structural.Ism.Api_4_0.IIsmPointSupport, Bentley.Structural.Ism.Api_5_0.IIsmPointSupport
    {
		/// <summary>
		/// The new modifier hides the IsmSupportMember holder, so this type keeps its own metadata.
		/// PropertyHolderInfo returns this field, which is why the inherited properties are
		/// registered into it too.
		/// </summary>
		protected static new IsmPropertyHolderInfo s_propertyHolderInfo;

		static IsmPointSupport ()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo (IsmObjectType.PointSupport, "IsmPointSupport");
			InitializePropertyHolderInfo (s_propertyHolderInfo);
		}

		/// <summary>
		/// Calling this empty method still runs the static constructor first, because C# does that
		/// before any static member is used. That is enough to build s_propertyHolderInfo before
		/// the type's property metadata is needed.
		/// </summary>
		public static new void InitializeClass ()
		{
		}

		protected static new void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
		{
			// Inherited properties go into this same info first, because PropertyHolderInfo hands
			// out only this type's holder.
			IsmSupportMember.InitializePropertyHolderInfo (info);

			info.AddEcGeometryProperty ("Location", Api.V3, Api.V5, typeof (IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global,
				PropertyEditability.Editable, "L");

			// The axes are global direction vectors with no unit string, and they are Readable
			// rather than Editable. They change only through SetRAxisSAxis or the forced shadow
			// copy.
			info.AddEcGeometryProperty ("RAxis", Api.V3, Api.V5, typeof (IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector,
				PropertyEditability.Readable, null);
			info.AddEcGeometryProperty ("SAxis", Api.V3, Api.V5, typeof (IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector,
				PropertyEditability.Readable, null);


			// Translation stiffnesses carry the unit key F_PER_L and rotation stiffnesses
			// F_L_PER_PA. Keep each new property in its matching group.
			info.AddEcDoubleProperty ("RAxisTranslationStiffness", Api.V3, Api.V5,
				PropertyEditability.Editable, "F_PER_L");
			info.AddEcDoubleProperty ("SAxisTranslationStiffness", Api.V3, Api.V5,
				PropertyEditability.Editable, "F_PER_L");
			info.AddEcDoubleProperty ("TAxisTranslationStiffness", Api.V3, Api.V5,
				PropertyEditability.Editable, "F_PER_L");

			info.AddEcDoubleProperty ("RAxisRotationStiffness", Api.V3, Api.V5,
				PropertyEditability.Editable, "F_L_PER_PA");
			info.AddEcDoubleProperty ("SAxisRotationStiffness", Api.V3, Api.V5,
				PropertyEditability.Editable, "F_L_PER_PA");
			info.AddEcDoubleProperty ("TAxisRotationStiffness", Api.V3, Api.V5,
				PropertyEditability.Editable, "F_L_PER_PA");

            // The direction properties may be left null. The Effective properties below read null
            // as ALL_DIRECTIONS.
            info.AddEcEnumProperty("RAxisTranslationDirection", Api.V3, Api.V5, typeof(IsmFixityDirection), PropertyEditability.Editable);
            info.AddEcEnumProperty("SAxisTranslationDirection", Api.V3, Api.V5, typeof(IsmFixityDirection), PropertyEditability.Editable);
            info.AddEcEnumProperty("TAxisTranslationDirection", Api.V3, Api.V5, typeof(IsmFixityDirection), PropertyEditability.Editable);            

			// Negative stiffness is rejected for all six values. Zero has to stay valid, since it
			// is the value shown as Free in the mappings below.
			info.AddValidator ("RAxisTranslationStiffness", IsmPropertyValidators.ValidateNonNegativeDouble);
			info.AddValidator ("SAxisTranslationStiffness", IsmPropertyValidators.ValidateNonNegativeDouble);
			info.AddValidator ("TAxisTranslationStiffness", IsmPropertyValidators.ValidateNonNegativeDouble);

			info.AddValidator ("RAxisRotationStiffness", IsmPropertyValidators.ValidateNonNegativeDouble);
			info.AddValidator ("SAxisRotationStiffness", IsmPropertyValidators.ValidateNonNegativeDouble);
			info.AddValidator ("TAxisRotationStiffness", IsmPropertyValidators.ValidateNonNegativeDouble);

			// The localized infinite text is mapped to the localized Fixed text. Each stiffness
			// property gets two mappings, this one and the zero one below, so a property name
			// appearing twice is expected.
			string infinite = LocalizedStrings.infinite;
			string fixed_ = LocalizedStrings.Fixed;
			info.AddCustomUserStringMapping ("RAxisTranslationStiffness", infinite, fixed_);
			info.AddCustomUserStringMapping ("SAxisTranslationStiffness", infinite, fixed_);
			info.AddCustomUserStringMapping ("TAxisTranslationStiffness", infinite, fixed_);

			info.AddCustomUserStringMapping ("RAxisRotationStiffness", infinite, fixed_);
			info.AddCustomUserStringMapping ("SAxisRotationStiffness", infinite, fixed_);
			info.AddCustomUserStringMapping ("TAxisRotationStiffness", infinite, fixed_);

			string free = LocalizedStrings.Free;
			// The zero key is a plain "0", while the infinite key above comes from
			// LocalizedStrings. Zero maps to the localized Free text.
			string zero = "0";
			info.AddCustomUserStringMapping ("RAxisTranslationStiffness", zero, free);
			info.AddCustomUserStringMapping ("SAxisTranslationStiffness", zero, free);
			info.AddCustomUserStringMapping ("TAxisTranslationStiffness", zero, free);

			info.AddCustomUserStringMapping ("RAxisRotationStiffness", zero, free);
			info.AddCustomUserStringMapping ("SAxisRotationStiffness", zero, free);
			info.AddCustomUserStringMapping ("TAxisRotationStiffness", zero, free);
		}

		#region Constructors

        /// <summary>
        /// This type adds no instance fields. All property values live in the EC instance handed to
        /// the base.
        /// </summary>
        public IsmPointSupport (ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
		{
		}
		
		#endregion

		/// <summary>
		/// Every instance returns the same static holder.
		/// </summary>
		protected override IsmPropertyHolderInfo PropertyHolderInfo ()
		{
			return s_propertyHolderInfo;
		}

		/// <summary>
		/// Without a shadow object this returns false at once and does not run the base copy
		/// either.
		/// </summary>
		public override bool CopyAllShadowProperties ()
		{
			IsmObject shadowObject = ShadowObject ();
			if (shadowObject == null)
			{
				return false;
			}

			// RAxis and SAxis are registered as Readable and have no public setter, so they are
			// copied with ForceCopyShadowProperties. This matches the ForceSetProperty calls in
			// SetRAxisSAxis. Both names go in one list so the pair is handled in a single call.
			// The copy only happens when the shadow defines at least one of them; otherwise the
			// axes already on this object stay as they are.
			List<string> axesProperties = new List<string> ();
			axesProperties.Add ("RAxis");
			axesProperties.Add ("SAxis");

			if (shadowObject.IsAnyPropertyDefined (axesProperties))
				ForceCopyShadowProperties (axesProperties);

			// The return value comes only from the base copy; the forced axis copy above has no
			// effect on it.
			return base.CopyAllShadowProperties ();
		}

		/// <summary>
		/// Base checks run first, then the three values this support needs. TAxis is not checked
		/// because it is derived from RAxis and SAxis.
		/// </summary>
		public override void StandardsCheck (IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck (checkResults);

			checkResults.CheckNonNull ("Location.Required", this, Location, "Location must be set.");
			checkResults.CheckNonNull ("RAxis.Required", this, RAxis, "RAxis must be set.");
			checkResults.CheckNonNull ("SAxis.Required", this, SAxis, "SAxis must be set.");
		}

		/// <summary>
		/// Get or set the global location of this point support
		/// </summary>
		public IsmPoint3D Location
		{
			get { return (IsmPoint3D) GetProperty ("Location"); }
			set { SetProperty ("Location", value); }
		}

		/// <summary>
		/// Get the global orientation of the point support RAxis
		/// </summary>
		public IsmPoint3D RAxis
		{
			get { return (IsmPoint3D) GetProperty ("RAxis"); }
		}

		/// <summary>
		/// Get the global orientation of the point support SAxis
		/// </summary>
		public IsmPoint3D SAxis
		{
			get { return (IsmPoint3D) GetProperty ("SAxis"); }
		}

        /// <summary>
        /// Returns null unless both axes are set, so a half-set pair yields no orientation rather
        /// than a partial one.
        /// </summary>
        public override IsmAxesOrientation3D AxesOrientation()
        {
            IsmPoint3D rAxis;
            IsmPoint3D sAxis;
            rAxis = this.RAxis;
            sAxis = this.SAxis;
            if (rAxis == null || sAxis == null)
            {
                return null;
            }
            else
            {
                return new IsmAxesOrientation3D(rAxis, sAxis);
            }
        }


		/// <summary>
		/// Compute the global orientation of this point support TAxis using
		/// its RAxis and SAxis.
		/// </summary>
		public IsmPoint3D TAxis
		{
			// TAxis is never stored. Each read works it out from RAxis and SAxis as the unit cross
			// product R × S, which gives a right-handed set. Example: RAxis (1,0,0) and SAxis
			// (0,1,0) give TAxis (0,0,1), and swapping the two gives (0,0,-1). Null comes back
			// when either axis is missing or the two are parallel.
			get
			{
				IsmPoint3D rAxis = RAxis;
				IsmPoint3D sAxis = SAxis;
				if (rAxis == null || sAxis == null)
				{
					return null;
				}

				// For parallel axes the cross product is a zero or near-zero vector, which has no
				// direction to normalize. The parallel test therefore has to run before
				// UnitVector.
				if (rAxis.IsParallel (sAxis, IsmTolerances.LooseVectorTolerance))
				{
					return null;
				}

				IsmPoint3D tAxis = rAxis.CrossProduct (sAxis).UnitVector ();

				return tAxis;
			}
		}

		/// <summary>
		/// Set both RAxis and SAxis. Each may specified as null.
		/// </summary>
		/// <param name="rAxis">Each RAxis may specified as null.</param>
		/// <param name="sAxis">Each SAxis may specified as null.</param>
		public void SetRAxisSAxis(IsmPoint3D rAxis, IsmPoint3D sAxis)
		{
			// The checks run in this order: unit length of each given axis, then perpendicularity
			// when both are given, then the both-or-neither rule. Inputs are stored as given and
			// not normalized, so a vector accepted inside LooseUnitVectorTolerance keeps its small
			// length error. Example: (1,0,0) with (0,0,1) passes. (0,0,2) as sAxis fails the unit
			// test. (1,0,0) with (0.6,0.8,0) is unit length but fails the perpendicular test.
			if (rAxis != null && !rAxis.IsUnitVector (IsmTolerances.LooseUnitVectorTolerance))
			{
				IsmExceptionHelper.ThrowArgumentInvalid ("rAxis", "must be unit vector");
			}

			if (sAxis != null && !sAxis.IsUnitVector (IsmTolerances.LooseUnitVectorTolerance))
			{
				IsmExceptionHelper.ThrowArgumentInvalid ("sAxis", "must be unit vector");
			}

			// Perpendicularity can only be tested when both axes are present. The case where only
			// one is null is left to the next check.
			if (rAxis != null && sAxis != null && !rAxis.IsPerpendicular (sAxis, IsmTolerances.VectorTolerance))
			{
				IsmExceptionHelper.ThrowArgumentInvalid ("sAxis", "must be perpendicular to rAxis");
			}

			// Only a single null is rejected here. Passing null for both clears both axes, after
			// which TAxis and AxesOrientation return null.
			if ((rAxis == null) != (sAxis == null))
			{
				IsmExceptionHelper.ThrowArgumentInvalid ("sAxis", "must be null if rAxis is null (and vis-versa)");
			}

			// Since the RAxis and SAxis are typically computed from RAxis/SAxis coordinate data in the shadow model,
			// always force these properties to be set (after the above parameters validation).
			ForceSetProperty ("RAxis", rAxis);
			ForceSetProperty ("SAxis", sAxis);
		}

		public IsmFixityDirection? RAxisTranslationDirection
		{
			get
			{
				return (IsmFixityDirection?) GetProperty ("RAxisTranslationDirection");
			}

			set
			{
				SetProperty ("RAxisTranslationDirection", value);
			}
		}

        public IsmFixityDirection? SAxisTranslationDirection
        {
            get
            {
                return (IsmFixityDirection?)GetProperty("SAxisTranslationDirection");
            }

            set
            {
                SetProperty("SAxisTranslationDirection", value);
            }
        }


        public IsmFixityDirection? TAxisTranslationDirection
        {
            get
            {
                return (IsmFixityDirection?)GetProperty("TAxisTranslationDirection");
            }

            set
            {
                SetProperty("TAxisTranslationDirection", value);
            }
        }

        /// <summary>
        /// Never null: an unset direction counts as ALL_DIRECTIONS, so callers need no null
        /// handling. The stored property itself stays null.
        /// </summary>
        public IsmFixityDirection EffectiveRAxisTranslationDirection
        {
            get{
                return RAxisTranslationDirection ?? IsmFixityDirection.ALL_DIRECTIONS;
            }
        }

        public IsmFixityDirection EffectiveSAxisTranslationDirection
        {
            get{
                return SAxisTranslationDirection ?? IsmFixityDirection.ALL_DIRECTIONS;
            }
        }

        public IsmFixityDirection EffectiveTAxisTranslationDirection
        {
            get
            {
                return TAxisTranslationDirection ?? IsmFixityDirection.ALL_DIRECTIONS;
            }
        }

		/// <summary>
		/// Get or set the point support translation stiffness in the RAxis direction.
		/// Zero means "free", infinite (null) means "fixed", everything else is a spring stiffness.
		/// Stiffness units are those you'd get from dividing force by distance.
		/// </summary>
		public double? RAxisTranslationStiffness
		{
			get { return (double?) GetProperty ("RAxisTranslationStiffness"); }
			set { SetProperty ("RAxisTranslationStiffness", value); }
		}

		/// <summary>
		/// Get or set the point support translation stiffness in the SAxis direction.
		/// Zero means "free", infinite (null) means "fixed", everything else is a spring stiffness.
		/// Stiffness units are those you'd get from dividing force by distance.
		/// </summary>
		public double? SAxisTranslationStiffness
		{
			get { return (double?) GetProperty ("SAxisTranslationStiffness"); }
			set { SetProperty ("SAxisTranslationStiffness", value); }
		}

		/// <summary>
		/// Get or set the point support translation stiffness in the TAxis direction.
		/// Zero means "free", infinite (null) means "fixed", everything else is a spring stiffness.
		/// Stiffness units are those you'd get from dividing force by distance.
		/// </summary>
		public double? TAxisTranslationStiffness
		{
			get { return (double?) GetProperty ("TAxisTranslationStiffness"); }
			set { SetProperty ("TAxisTranslationStiffness", value); }
		}

		/// <summary>
		/// Get or set the point support rotation stiffness in the RAxis direction.
		/// Zero means "free", infinite (null) means "fixed", everything else is a spring stiffness.
		/// Stiffness units are those you'd get from dividing leveragePoint force by angle in radians.
		/// </summary>
		public double? RAxisRotationStiffness
		{
			get { return (double?) GetProperty ("RAxisRotationStiffness"); }
			set { SetProperty ("RAxisRotationStiffness", value); ; }
		}

		/// <summary>
		/// Get or set the point support rotation stiffness in the SAxis direction.
		/// Zero means "free", infinite (null) means "fixed", everything else is a spring stiffness.
		/// Stiffness units are those you'd get from dividing leveragePoint force by angle in radians.
		/// </summary>
		public double? SAxisRotationStiffness
		{
			get { return (double?) GetProperty ("SAxisRotationStiffness"); }
			set { SetProperty ("SAxisRotationStiffness", value); }
		}

		/// <summary>
		/// Get or set the point support rotation stiffness in the TAxis direction.
		/// Zero means "free", infinite (null) means "fixed", everything else is a spring stiffness.
		/// Stiffness units are those you'd get from dividing leveragePoint force by angle in radians.
		/// </summary>
		public double? TAxisRotationStiffness
		{
			get { return (double?) GetProperty ("TAxisRotationStiffness"); }
			set { SetProperty ("TAxisRotationStiffness", value); }
		}

		#region Logical Fixity/Freeness

		/// <summary>
		/// Get or set a logically "fixed" value of the translational stiffness in the RAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting an "unfixed but not free" value yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting a non-null non-infinite non-zero value indicates that the stiffness value is unfixed but not free
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// </summary>
		public bool? RAxisTranslationFixed
		{
			// The Fixed and FullyFixed properties hold no state of their own. They read and write
			// the matching stiffness through the base conversions, so setting one replaces any
			// spring value stored there.
			get { return ConvertStiffnessToLogicalFixity (RAxisTranslationStiffness); }
			set { RAxisTranslationStiffness = ConvertLogicalFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fixed" value of the translational stiffness in the SAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting an "unfixed but not free" value yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting a non-null non-infinite non-zero value indicates that the stiffness value is unfixed but not free
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// </summary>
		public bool? SAxisTranslationFixed
		{
			get { return ConvertStiffnessToLogicalFixity (SAxisTranslationStiffness); }
			set { SAxisTranslationStiffness = ConvertLogicalFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fixed" value of the translational stiffness in the TAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting an "unfixed but not free" value yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting a non-null non-infinite non-zero value indicates that the stiffness value is unfixed but not free
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// </summary>
		public bool? TAxisTranslationFixed
		{
			get { return ConvertStiffnessToLogicalFixity (TAxisTranslationStiffness); }
			set { TAxisTranslationStiffness = ConvertLogicalFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fixed" value of the rotational stiffness in the RAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting an "unfixed but not free" value yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting a non-null non-infinite non-zero value indicates that the stiffness value is unfixed but not free
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// </summary>
		public bool? RAxisRotationFixed
		{
			get { return ConvertStiffnessToLogicalFixity (RAxisRotationStiffness); }
			set { RAxisRotationStiffness = ConvertLogicalFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fixed" value of the rotational stiffness in the SAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting an "unfixed but not free" value yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting a non-null non-infinite non-zero value indicates that the stiffness value is unfixed but not free
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// </summary>
		public bool? SAxisRotationFixed
		{
			get { return ConvertStiffnessToLogicalFixity (SAxisRotationStiffness); }
			set { SAxisRotationStiffness = ConvertLogicalFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fixed" value of the rotational stiffness in the TAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting an "unfixed but not free" value yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting a non-null non-infinite non-zero value indicates that the stiffness value is unfixed but not free
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// </summary>
		public bool? TAxisRotationFixed
		{
			get { return ConvertStiffnessToLogicalFixity (TAxisRotationStiffness); }
			set { TAxisRotationStiffness = ConvertLogicalFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fully unfixed or fixed" value of the translational stiffness in the RAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting "fully fixed" yields infinite (null) stiffness value.
		/// Setting any other value (fixed or partially unfixed) yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// Getting any other value indicates that the stiffness value partially unfixed.
		/// </summary>
		public bool? RAxisTranslationFullyFixed
		{
			// Same as the Fixed group, but through the full-fixity conversions. Both groups write
			// the same stiffness, so the last one set wins.
			get { return ConvertStiffnessToLogicalFullFixity (RAxisTranslationStiffness); }
			set { RAxisTranslationStiffness = ConvertLogicalFullFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fully unfixed or fixed" value of the translational stiffness in the SAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting "fully fixed" yields infinite (null) stiffness value.
		/// Setting any other value (fixed or partially unfixed) yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// Getting any other value indicates that the stiffness value partially unfixed.
		/// </summary>
		public bool? SAxisTranslationFullyFixed
		{
			get { return ConvertStiffnessToLogicalFullFixity (SAxisTranslationStiffness); }
			set { SAxisTranslationStiffness = ConvertLogicalFullFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fully unfixed or fixed" value of the translational stiffness in the TAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting "fully fixed" yields infinite (null) stiffness value.
		/// Setting any other value (fixed or partially unfixed) yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// Getting any other value indicates that the stiffness value partially unfixed.
		/// </summary>
		public bool? TAxisTranslationFullyFixed
		{
			get { return ConvertStiffnessToLogicalFullFixity (TAxisTranslationStiffness); }
			set { TAxisTranslationStiffness = ConvertLogicalFullFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fully unfixed or fixed" value of the rotational stiffness in the RAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting "fully fixed" yields infinite (null) stiffness value.
		/// Setting any other value (fixed or partially unfixed) yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// Getting any other value indicates that the stiffness value partially unfixed.
		/// </summary>
		public bool? RAxisRotationFullyFixed
		{
			get { return ConvertStiffnessToLogicalFullFixity (RAxisRotationStiffness); }
			set { RAxisRotationStiffness = ConvertLogicalFullFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fully unfixed or fixed" value of the rotational stiffness in the SAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting "fully fixed" yields infinite (null) stiffness value.
		/// Setting any other value (fixed or partially unfixed) yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// Getting any other value indicates that the stiffness value partially unfixed.
		/// </summary>
		public bool? SAxisRotationFullyFixed
		{
			get { return ConvertStiffnessToLogicalFullFixity (SAxisRotationStiffness); }
			set { SAxisRotationStiffness = ConvertLogicalFullFixityToStiffness (value); }
		}

		/// <summary>
		/// Get or set a logically "fully unfixed or fixed" value of the rotational stiffness in the TAxis direction.
		/// Setting a null value yields a zero (free) stiffness value.
		/// Setting "fully fixed" yields infinite (null) stiffness value.
		/// Setting any other value (fixed or partially unfixed) yields stiffness value 1.0 (not infinity nor zero)
		/// Getting a null value indicates that the stiffness value is free (zero stiffness)
		/// Getting an infinite value indicates that the stiffness value is fixed.
		/// Getting any other value indicates that the stiffness value partially unfixed.
		/// </summary>
		public bool? TAxisRotationFullyFixed
		{
			get { return ConvertStiffnessToLogicalFullFixity (TAxisRotationStiffness); }
			set { TAxisRotationStiffness = ConvertLogicalFullFixityToStiffness (value); }
		}

		#endregion

		/// <summary>
		/// Only Location is matched against the shadow, using the one given tolerance. RAxis, SAxis
		/// and the stiffnesses play no part in finding the shadow id.
		/// </summary>
		public bool CopyShadowId (double tolerance)
		{
			List<string> geometryPropertyNames = new List<string> ();
			List<ShadowPropertyTolerance> geometryPropertyTolerances = new List<ShadowPropertyTolerance> ();

			geometryPropertyNames.Add ("Location");
			geometryPropertyTolerances.Add (ShadowPropertyTolerance.New (tolerance));
			return IsmShadowModelUtilities.CopyShadowId (this, geometryPropertyNames, geometryPropertyTolerances);
		}

		#region IIsmPointSupport Members

		/// <summary>
		/// Each API version gets its own explicit implementation that forwards to the public
		/// members. Enum values are converted with SC.Cast3 when read and SC.Cast when written, so
		/// the stored value always has the current IsmFixityDirection type.
		/// </summary>
		Bentley.Structural.Ism.Api_3_0.IsmFixityDirection Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.EffectiveRAxisTranslationDirection
		{
			get { return SC.Cast3(EffectiveRAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_3_0.IsmFixityDirection Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.EffectiveSAxisTranslationDirection
		{
			get { return SC.Cast3(EffectiveSAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_3_0.IsmFixityDirection Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.EffectiveTAxisTranslationDirection
		{
			get { return SC.Cast3(EffectiveTAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.Location
		{
			get { return Location; }
			// The incoming point is converted with SC.Cast before it is stored, while the getter
			// returns the stored IsmPoint3D as is.
			set { Location = SC.Cast (value); }
		}

		/// <summary>
		/// No API version has a setter here; callers change the axes through SetRAxisSAxis.
		/// </summary>
		Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxis
		{
			get { return RAxis; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxisRotationFixed
		{
			get { return RAxisRotationFixed; }
			set { RAxisRotationFixed = value; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxisRotationFullyFixed
		{
			get { return RAxisRotationFullyFixed; }
			set { RAxisRotationFullyFixed = value; }
		}

		double? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxisRotationStiffness
		{
			get { return RAxisRotationStiffness; }
			set { RAxisRotationStiffness = value; }
		}

		Bentley.Structural.Ism.Api_3_0.IsmFixityDirection? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxisTranslationDirection
		{
			get { return SC.Cast3 (RAxisTranslationDirection); }
			set { RAxisTranslationDirection = SC.Cast (value); }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxisTranslationFixed
		{
			get { return RAxisTranslationFixed; }
			set { RAxisTranslationFixed = value; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxisTranslationFullyFixed
		{
			get { return RAxisTranslationFullyFixed; }
			set { RAxisTranslationFullyFixed = value; }
		}

		double? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.RAxisTranslationStiffness
		{
			get { return RAxisTranslationStiffness; }
			set { RAxisTranslationStiffness = value; }
		}

		Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxis
		{
			get { return SAxis; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxisRotationFixed
		{
			get { return SAxisRotationFixed; }
			set { SAxisRotationFixed = value; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxisRotationFullyFixed
		{
			get { return SAxisRotationFullyFixed; }
			set { SAxisRotationFullyFixed = value; }
		}

		double? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxisRotationStiffness
		{
			get { return SAxisRotationStiffness; }
			set { SAxisRotationStiffness = value; }
		}

		Bentley.Structural.Ism.Api_3_0.IsmFixityDirection? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxisTranslationDirection
		{
			get { return SC.Cast3 (SAxisTranslationDirection); }
			set { SAxisTranslationDirection = SC.Cast (value); }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxisTranslationFixed
		{
			get { return SAxisTranslationFixed; }
			set { SAxisTranslationFixed = value; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxisTranslationFullyFixed
		{
			get { return SAxisTranslationFullyFixed; }
			set { SAxisTranslationFullyFixed = value; }
		}

		double? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SAxisTranslationStiffness
		{
			get { return SAxisTranslationStiffness; }
			set { SAxisTranslationStiffness = value; }
		}

		/// <summary>
		/// Both arguments are converted and then passed to the public SetRAxisSAxis. This gives
		/// every API version the same unit, perpendicular and pairing checks.
		/// </summary>
		void Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.SetRAxisSAxis(Bentley.Structural.Ism.Api_3_0.IIsmPoint3D rAxis, Bentley.Structural.Ism.Api_3_0.IIsmPoint3D sAxis)
		{
            SetRAxisSAxis(SC.Cast(rAxis), SC.Cast(sAxis));
		}

		Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxis
		{
			get { return TAxis; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxisRotationFixed
		{
			get { return TAxisRotationFixed; }
			set { TAxisRotationFixed = value; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxisRotationFullyFixed
		{
			get { return TAxisRotationFullyFixed; }
			set { TAxisRotationFullyFixed = value; }
		}

		double? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxisRotationStiffness
		{
			get { return TAxisRotationStiffness; }
			set { TAxisRotationStiffness = value; }
		}

		Bentley.Structural.Ism.Api_3_0.IsmFixityDirection? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxisTranslationDirection
		{
			get { return SC.Cast3 (TAxisTranslationDirection); }
			set { TAxisTranslationDirection = SC.Cast (value); }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxisTranslationFixed
		{
			get { return TAxisTranslationFixed; }
			set { TAxisTranslationFixed = value; }
		}

		bool? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxisTranslationFullyFixed
		{
			get { return TAxisTranslationFullyFixed; }
			set { TAxisTranslationFullyFixed = value; }
		}

		double? Bentley.Structural.Ism.Api_3_0.IIsmPointSupport.TAxisTranslationStiffness
		{
			get { return TAxisTranslationStiffness; }
			set { TAxisTranslationStiffness = value; }
		}

		#endregion

		#region IIsmPointSupport Members

		/// <summary>
		/// Same forwarding as the version 3.0 block, with SC.Cast4 for enum values read out.
		/// </summary>
		Bentley.Structural.Ism.Api_4_0.IsmFixityDirection Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.EffectiveRAxisTranslationDirection
		{
			get { return SC.Cast4(EffectiveRAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_4_0.IsmFixityDirection Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.EffectiveSAxisTranslationDirection
		{
			get { return SC.Cast4(EffectiveSAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_4_0.IsmFixityDirection Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.EffectiveTAxisTranslationDirection
		{
			get { return SC.Cast4(EffectiveTAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.Location
		{
			get
			{
				return Location;
			}
			set
			{
                Location = SC.Cast(value);
			}
		}

		Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxis
		{
			get { return RAxis; }
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxisRotationFixed
		{
			get
			{
				return RAxisRotationFixed;
			}
			set
			{
				RAxisRotationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxisRotationFullyFixed
		{
			get
			{
				return RAxisRotationFullyFixed;
			}
			set
			{
				RAxisRotationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxisRotationStiffness
		{
			get
			{
				return RAxisRotationStiffness;
			}
			set
			{
				RAxisRotationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_4_0.IsmFixityDirection? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxisTranslationDirection
		{
			get
			{
				return SC.Cast4(RAxisTranslationDirection);
			}
			set
			{
                RAxisTranslationDirection = SC.Cast(value); 
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxisTranslationFixed
		{
			get
			{
				return RAxisTranslationFixed;
			}
			set
			{
				RAxisTranslationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxisTranslationFullyFixed
		{
			get
			{
				return RAxisTranslationFullyFixed;
			}
			set
			{
				RAxisTranslationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.RAxisTranslationStiffness
		{
			get
			{
				return RAxisTranslationStiffness;
			}
			set
			{
				RAxisTranslationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxis
		{
			get { return SAxis; }
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxisRotationFixed
		{
			get
			{
				return SAxisRotationFixed;
			}
			set
			{
				SAxisRotationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxisRotationFullyFixed
		{
			get
			{
				return SAxisRotationFullyFixed;
			}
			set
			{
				SAxisRotationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxisRotationStiffness
		{
			get
			{
				return SAxisRotationStiffness;
			}
			set
			{
				SAxisRotationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_4_0.IsmFixityDirection? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxisTranslationDirection
		{
			get
			{
				return SC.Cast4(SAxisTranslationDirection);
			}
			set
			{
                SAxisTranslationDirection = SC.Cast(value); 
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxisTranslationFixed
		{
			get
			{
				return SAxisTranslationFixed;
			}
			set
			{
				SAxisTranslationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxisTranslationFullyFixed
		{
			get
			{
				return SAxisTranslationFullyFixed;
			}
			set
			{
				SAxisTranslationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SAxisTranslationStiffness
		{
			get
			{
				return SAxisTranslationStiffness;
			}
			set
			{
				SAxisTranslationStiffness = value;
			}
		}

		void Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.SetRAxisSAxis(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D rAxis, Bentley.Structural.Ism.Api_4_0.IIsmPoint3D sAxis)
		{
            // Same as the version 3.0 SetRAxisSAxis: the converted axes face the full set of
            // checks.
            SetRAxisSAxis(SC.Cast(rAxis), SC.Cast(sAxis));
		}

		Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxis
		{
			get { return TAxis; }
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxisRotationFixed
		{
			get
			{
				return TAxisRotationFixed;
			}
			set
			{
				TAxisRotationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxisRotationFullyFixed
		{
			get
			{
				return TAxisRotationFullyFixed;
			}
			set
			{
				TAxisRotationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxisRotationStiffness
		{
			get
			{
				return TAxisRotationStiffness;
			}
			set
			{
				TAxisRotationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_4_0.IsmFixityDirection? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxisTranslationDirection
		{
			get
			{
				return SC.Cast4(TAxisTranslationDirection);
			}
			set
			{
                TAxisTranslationDirection = SC.Cast(value); 
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxisTranslationFixed
		{
			get
			{
				return TAxisTranslationFixed;
			}
			set
			{
				TAxisTranslationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxisTranslationFullyFixed
		{
			get
			{
				return TAxisTranslationFullyFixed;
			}
			set
			{
				TAxisTranslationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_4_0.IIsmPointSupport.TAxisTranslationStiffness
		{
			get
			{
				return TAxisTranslationStiffness;
			}
			set
			{
				TAxisTranslationStiffness = value;
			}
		}

		#endregion

		#region IIsmPointSupport Members

		/// <summary>
		/// Same forwarding again, with SC.Cast5 for enum values read out.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IsmFixityDirection Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.EffectiveRAxisTranslationDirection
		{
			get { return SC.Cast5(EffectiveRAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_5_0.IsmFixityDirection Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.EffectiveSAxisTranslationDirection
		{
			get { return SC.Cast5(EffectiveSAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_5_0.IsmFixityDirection Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.EffectiveTAxisTranslationDirection
		{
			get { return SC.Cast5(EffectiveTAxisTranslationDirection); }
		}

		Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.Location
		{
			get
			{
				return Location;
			}
			set
			{
                Location = SC.Cast(value);
			}
		}

		Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxis
		{
			get { return RAxis; }
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxisRotationFixed
		{
			get
			{
				return RAxisRotationFixed;
			}
			set
			{
				RAxisRotationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxisRotationFullyFixed
		{
			get
			{
				return RAxisRotationFullyFixed;
			}
			set
			{
				RAxisRotationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxisRotationStiffness
		{
			get
			{
				return RAxisRotationStiffness;
			}
			set
			{
				RAxisRotationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_5_0.IsmFixityDirection? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxisTranslationDirection
		{
			get
			{
				return SC.Cast5(RAxisTranslationDirection);
			}
			set
			{
                RAxisTranslationDirection = SC.Cast(value); 
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxisTranslationFixed
		{
			get
			{
				return RAxisTranslationFixed;
			}
			set
			{
				RAxisTranslationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxisTranslationFullyFixed
		{
			get
			{
				return RAxisTranslationFullyFixed;
			}
			set
			{
				RAxisTranslationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.RAxisTranslationStiffness
		{
			get
			{
				return RAxisTranslationStiffness;
			}
			set
			{
				RAxisTranslationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxis
		{
			get { return SAxis; }
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxisRotationFixed
		{
			get
			{
				return SAxisRotationFixed;
			}
			set
			{
				SAxisRotationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxisRotationFullyFixed
		{
			get
			{
				return SAxisRotationFullyFixed;
			}
			set
			{
				SAxisRotationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxisRotationStiffness
		{
			get
			{
				return SAxisRotationStiffness;
			}
			set
			{
				SAxisRotationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_5_0.IsmFixityDirection? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxisTranslationDirection
		{
			get
			{
				return SC.Cast5(SAxisTranslationDirection);
			}
			set
			{
                SAxisTranslationDirection = SC.Cast(value); 
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxisTranslationFixed
		{
			get
			{
				return SAxisTranslationFixed;
			}
			set
			{
				SAxisTranslationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxisTranslationFullyFixed
		{
			get
			{
				return SAxisTranslationFullyFixed;
			}
			set
			{
				SAxisTranslationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SAxisTranslationStiffness
		{
			get
			{
				return SAxisTranslationStiffness;
			}
			set
			{
				SAxisTranslationStiffness = value;
			}
		}

		void Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.SetRAxisSAxis(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D rAxis, Bentley.Structural.Ism.Api_5_0.IIsmPoint3D sAxis)
		{
            // Same as the other versions: the converted axes face the full set of checks.
            SetRAxisSAxis(SC.Cast(rAxis), SC.Cast(sAxis));
		}

		Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxis
		{
			get { return TAxis; }
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxisRotationFixed
		{
			get
			{
				return TAxisRotationFixed;
			}
			set
			{
				TAxisRotationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxisRotationFullyFixed
		{
			get
			{
				return TAxisRotationFullyFixed;
			}
			set
			{
				TAxisRotationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxisRotationStiffness
		{
			get
			{
				return TAxisRotationStiffness;
			}
			set
			{
				TAxisRotationStiffness = value;
			}
		}

		Bentley.Structural.Ism.Api_5_0.IsmFixityDirection? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxisTranslationDirection
		{
			get
			{
				return SC.Cast5(TAxisTranslationDirection);
			}
			set
			{
                TAxisTranslationDirection = SC.Cast(value); 
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxisTranslationFixed
		{
			get
			{
				return TAxisTranslationFixed;
			}
			set
			{
				TAxisTranslationFixed = value;
			}
		}

		bool? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxisTranslationFullyFixed
		{
			get
			{
				return TAxisTranslationFullyFixed;
			}
			set
			{
				TAxisTranslationFullyFixed = value;
			}
		}

		double? Bentley.Structural.Ism.Api_5_0.IIsmPointSupport.TAxisTranslationStiffness
		{
			get
			{
				return TAxisTranslationStiffness;
			}
			set
			{
				TAxisTranslationStiffness = value;
			}
		}

		#endregion
	}
}
