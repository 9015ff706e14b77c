/*
 * Abstract base for materials stored as EC instances, exposing which element kinds a material
 * serves and the reverse-reference lists of elements that use it. Subclasses supply the three
 * abstract kind flags. Each UsedBy getter first checks its flag and then reads the list registered
 * under the same property name. IsUsed and StandardsCheck build on those lists, and the
 * Api_5_0.IIsmMaterial members forward to the class members.
 */
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// Abstract base class for explicitly materialized Material implementation classes.
	/// </summary>
	public abstract partial class IsmMaterial : IsmObject, Api_5_0.IIsmMaterial
	{
		#region Initialization
		/// <summary>
		/// Initialize IIsmPropertyHolderImp member property definitions
		/// </summary>
		/// <param name="info">reference to IsmPropertyHolderInfo to be initialized</param>
		protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			// Only the two surface-related lists are registered at this level. The curve-member
			// and feature lists are added by subclasses such as IsmMaterialImp.
			IsmObject.InitializePropertyHolderInfo(info);

			info.AddReverseReferenceListPropertyWithEcClass("UsedBySurfaceMembers", Api.V1, Api.V5,
				"IsmSurfaceMember_Material", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmSurfaceMember));

			info.AddReverseReferenceListPropertyWithEcClass("UsedBySurfaceMemberModifiers", Api.V1, Api.V5,
				"IsmSurfaceMemberModifier_Material", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmSurfaceMemberModifier));
		}
		#endregion

		#region private/protected referenced-element accessors
		#endregion

		#region Internal (within assembly) Constructors
		/// <summary>
		/// Initialize the data for a newly created IsmMaterialImp object which wraps ecInstance
		/// </summary>
		/// <param name="ecInstance">pre-existing IECInstance to wrap with new IIsmMaterial.</param>
		/// <param name="ismModel">model which contains the ecInstance</param>
		public IsmMaterial(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
			: base(ecInstance, ismModel)
		{
		}
		#endregion

		#region Meta Schema Introspection/Reflection methods
		#endregion

		#region IIsmObjectImp Members
		/// <summary>
		/// Each kind's lists are read only when its flag is set, because reading a list for a kind
		/// the material lacks goes into the invalid-operation guard in its getter. For example, a
		/// surface material with zero surface members and one modifier fails the first check on its
		/// flag, then returns true at the second.
		/// </summary>
		public override bool IsUsed()
		{
			if (IsCurveMemberMaterial && (UsedByCurveMembers.Count > 0))
				return true;

			if (IsSurfaceMemberMaterial && (UsedBySurfaceMembers.Count > 0 || UsedBySurfaceMemberModifiers.Count > 0))
				return true;

			if (IsFeatureMaterial && (UsedByFeatures.Count > 0))
				return true;

			return false;
		}

		public override void StandardsCheck(IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck(checkResults);

			// A material with a null Name is reported under the "Name.Required" check id.
			checkResults.CheckNonNull("Name.Required", this, Name, "IsmMaterials must have Name set.");

			// Unused materials are reported under the "Used" check id.
			checkResults.CheckUsed("Used", this, "Unused materials should be removed from model.");
		}
		#endregion

		#region IsmMaterial Members
		public abstract bool IsCurveMemberMaterial { get; }

		public List<IsmCurveMember> UsedByCurveMembers
		{
			get
			{
				// Guards the read so that a material which is not a curve-member material is
				// reported as an invalid operation instead of returning a list. The other three
				// getters follow the same pattern with their own flags.
				if (!IsCurveMemberMaterial)
					IsmExceptionHelper.ThrowInvalidOperation("Treating non-curve-member-material as if it is a curve-member-material");

				// The string must match the name registered with
				// AddReverseReferenceListPropertyWithEcClass, which is "UsedByCurveMembers" in
				// IsmMaterialImp.
				return GetNeverNullListProperty<IsmCurveMember>("UsedByCurveMembers");
			}
		}

		public abstract bool IsFeatureMaterial { get; }
		public List<IsmFeatureAddition> UsedByFeatures
		{
			get
			{
				if (!IsFeatureMaterial)
					IsmExceptionHelper.ThrowInvalidOperation("Treating non-feature-material as if it is a feature-material");

				return GetNeverNullListProperty<IsmFeatureAddition>("UsedByFeatures");
			}
		}

		public abstract bool IsSurfaceMemberMaterial { get; }
		public List<IsmSurfaceMember> UsedBySurfaceMembers
		{
			get
			{
				if (!IsSurfaceMemberMaterial)
					IsmExceptionHelper.ThrowInvalidOperation("Treating non-surface-member-material as if it is a surface-member-material");

				return GetNeverNullListProperty<IsmSurfaceMember>("UsedBySurfaceMembers");
			}
		}

		public List<IsmSurfaceMemberModifier> UsedBySurfaceMemberModifiers
		{
			get
			{
				if (!IsSurfaceMemberMaterial)
					IsmExceptionHelper.ThrowInvalidOperation("Treating non-surface-member-material as if it is a surface-member-material");

				return GetNeverNullListProperty<IsmSurfaceMemberModifier>("UsedBySurfaceMemberModifiers");
			}
		}

		public bool CopyShadowIdByName()
		{
			return InternalCopyShadowIdByName();
		}
		#endregion

		#region IIsmMaterial Members
		/// <summary>
		/// The explicit interface members forward to the class members, so interface callers reach
		/// the subclass overrides of the abstract flags.
		/// </summary>
		bool Api_5_0.IIsmMaterial.CopyShadowIdByName()
		{
			return CopyShadowIdByName();
		}

		bool Api_5_0.IIsmMaterial.IsCurveMemberMaterial
		{
			get { return IsCurveMemberMaterial; }
		}

		bool Api_5_0.IIsmMaterial.IsSurfaceMemberMaterial
		{
			get { return IsSurfaceMemberMaterial; }
		}

		#endregion
	}
}
