/*
 * Defines the built-in material base that serves as curve-member, surface-member and feature
 * material at once, plus the concrete aluminum material built on it. IsmMaterialImp adds the
 * curve-member and feature reverse-reference lists to the surface lists that IsmMaterial
 * registers. It also answers true to every material-kind flag, false to IncludesThickness, and
 * returns itself as RealMaterial. Each versioned API 3, 4 and 5 interface gets its lists by
 * passing the shared List properties from IsmMaterial to SC.Cast3, Cast4 or Cast5, so there is no
 * separate per-version storage. IsmAluminum builds one static property-holder info at type
 * initialization, and every instance returns that same info.
 */
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
    #region IsmMaterialImp
	/// <summary>
	/// Base IIsmMaterial.IIsmPropertyHolder implementation class for Curve, Surface, and Feature Built-in Materials.
	/// </summary>
	public abstract class IsmMaterialImp : IsmMaterial, IsmCurveMemberMaterial, IsmSurfaceMemberMaterial, IsmFeatureMaterial, Bentley.Structural.Ism.Api_3_0.IIsmCurveMemberMaterial, Bentley.Structural.Ism.Api_3_0.IIsmFeatureMaterial, Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberMaterial, Bentley.Structural.Ism.Api_4_0.IIsmCurveMemberMaterial, Bentley.Structural.Ism.Api_4_0.IIsmFeatureMaterial, Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberMaterial, Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial, Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial, Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial
	{
		#region Initialization
		/// <summary>
		/// Empty on purpose: property definitions are registered by concrete subclasses such as
		/// IsmAluminum, whose static constructor calls InitializePropertyHolderInfo on its own info
		/// object.
		/// </summary>
		static IsmMaterialImp()
		{
		}

		/// <summary>
		/// Initialize IIsmPropertyHolderImp member property definitions
		/// </summary>
		/// <param name="info">reference to IsmPropertyHolderInfo to be initialized</param>
		protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			// Static methods hidden with new are not virtual, so each level calls its parent
			// explicitly. The resulting registration order is IsmObject properties, then the two
			// surface lists, then the curve-member and feature lists below.
			IsmMaterial.InitializePropertyHolderInfo(info);

			// Read-only, optional list of curve members that reference this material through the
			// IsmCurveMember_Material relationship, registered for the range Api.V1 to Api.V5.
			info.AddReverseReferenceListPropertyWithEcClass("UsedByCurveMembers", Api.V1, Api.V5,
				"IsmCurveMember_Material", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmCurveMember));

			// The feature list starts at Api.V3 rather than V1, which matches the UsedByFeatures
			// members being implemented only for the API 3, 4 and 5 interfaces.
			info.AddReverseReferenceListPropertyWithEcClass("UsedByFeatures", Api.V3, Api.V5,
				"IsmFeatureAddition_Material", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmFeatureAddition));
		}
		#endregion

		#region private/protected referenced-element accessors
		#endregion
		
		#region Internal (within Assembly) Construction
		/// <summary>
		/// Initialize the data for a newly created IsmMaterialImp object which wraps ecInstance
		/// </summary>
		/// <param name="ecInstance">pre-existing IECInstance to wrap with new IIsmMaterial.</param>
		/// <param name="ismModel">model which contains the ecInstance</param>
		public IsmMaterialImp(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
			: base(ecInstance, ismModel)
		{
		}
		#endregion

		#region IIsmObjectImp members
		/// <summary>
		/// Adds no checks of its own, so the name and usage checks in IsmMaterial.StandardsCheck
		/// apply unchanged.
		/// </summary>
		public override void StandardsCheck(IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck(checkResults);
		}
		#endregion

		#region IIsmMaterialImp Members
		/// <summary>
		/// All three kind flags are true. As a result, the guarded UsedBy getters in IsmMaterial
		/// never take their invalid-operation branch for these materials, and IsUsed inspects all
		/// four lists.
		/// </summary>
		public override bool IsCurveMemberMaterial
		{
			get { return true; }
		}

		public override bool IsSurfaceMemberMaterial
		{
			get { return true; }
		}

		public override bool IsFeatureMaterial
		{
			get { return true; }
		}

		public bool IsSolidMaterial
		{
			get { return true; }
		}

		/// <summary>
		/// Always false for built-in materials. Every versioned
		/// IIsmSurfaceMemberMaterial.IncludesThickness below forwards to this value.
		/// </summary>
		public bool IncludesThickness
		{
			get { return false; }
		}

		/// <summary>
		/// A built-in material is its own real material, so callers that resolve RealMaterial get
		/// this same instance back.
		/// </summary>
		public IsmMaterial RealMaterial
		{
			get { return this; }
		}
		#endregion

		#region IIsmCurveMemberMaterial Member
		/// <summary>
		/// The list comes from the UsedByCurveMembers getter, which is guarded by
		/// IsCurveMemberMaterial, and is passed to SC.Cast3. The API 4 and API 5 versions follow
		/// the same pattern with Cast4 and Cast5.
		/// </summary>
		IList<Bentley.Structural.Ism.Api_3_0.IIsmCurveMember> Bentley.Structural.Ism.Api_3_0.IIsmCurveMemberMaterial.UsedByCurveMembers
		{
			get { return SC.Cast3(UsedByCurveMembers); }
		}
		#endregion

		#region IIsmSurfaceMemberMaterial Members
		IList<Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberModifier> Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
		{
			get { return SC.Cast3(UsedBySurfaceMemberModifiers); }
		}

		IList<Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMember> Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
		{
			get { return SC.Cast3(UsedBySurfaceMembers); }
		}

		/// <summary>
		/// Forwards to the class-level property, so all three API versions report the same value.
		/// </summary>
		bool Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberMaterial.IncludesThickness
		{
			get { return IncludesThickness; }
		}
		#endregion

		#region IIsmFeatureMaterialImp Members
		IList<Bentley.Structural.Ism.Api_3_0.IIsmFeatureAddition> Bentley.Structural.Ism.Api_3_0.IIsmFeatureMaterial.UsedByFeatures
		{
			get { return SC.Cast3(UsedByFeatures); }
		}
		#endregion

		#region IIsmCurveMemberMaterial4 Member
		IList<Bentley.Structural.Ism.Api_4_0.IIsmCurveMember> Bentley.Structural.Ism.Api_4_0.IIsmCurveMemberMaterial.UsedByCurveMembers
		{
			get { return SC.Cast4(UsedByCurveMembers); }
		}
		#endregion

		#region IIsmSurfaceMemberMaterial4 Members
		IList<Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberModifier> Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
		{
			get { return SC.Cast4(UsedBySurfaceMemberModifiers); }
		}

		IList<Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMember> Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
		{
			get { return SC.Cast4(UsedBySurfaceMembers); }
		}

		bool Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberMaterial.IncludesThickness
		{
			get { return IncludesThickness; }
		}
		#endregion

		#region IIsmFeatureMaterial4 Members
		IList<Bentley.Structural.Ism.Api_4_0.IIsmFeatureAddition> Bentley.Structural.Ism.Api_4_0.IIsmFeatureMaterial.UsedByFeatures
		{
			get { return SC.Cast4(UsedByFeatures); }
		}
		#endregion

		#region IIsmCurveMemberMaterial5 Member
		IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveMember> Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial.UsedByCurveMembers
		{
			get { return SC.Cast5(UsedByCurveMembers); }
		}
		#endregion

		#region IIsmSurfaceMemberMaterial5 Members
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier> Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
		{
			get { return SC.Cast5(UsedBySurfaceMemberModifiers); }
		}

		IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember> Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
		{
			get { return SC.Cast5(UsedBySurfaceMembers); }
		}

		bool Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial.IncludesThickness
		{
			get { return IncludesThickness; }
		}
		#endregion

		#region IIsmFeatureMaterial5 Members
		IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition> Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial.UsedByFeatures
		{
			get { return SC.Cast5(UsedByFeatures); }
		}
		#endregion
	}
	#endregion

	#region IsmAluminum
	/// <summary>
	/// IIsmMaterial.Aluminum implementation class.
	/// </summary>
	public class IsmAluminum : IsmMaterialImp, Bentley.Structural.Ism.Api_3_0.IIsmAluminum, Bentley.Structural.Ism.Api_4_0.IIsmAluminum, Bentley.Structural.Ism.Api_5_0.IIsmAluminum
	{
		#region IIsmAluminumImp Members
		/// <summary>
		/// Initialize IIsmPropertyHolderInfoStatic member property definitions
		/// </summary>
		protected static IsmPropertyHolderInfo s_propertyHolderInfo;
		/// <summary>
		/// Runs once per AppDomain before first use. It creates the info with the Aluminum object
		/// type and the "IsmAluminum" name, then fills it through the chained initializers before
		/// any instance can call PropertyHolderInfo.
		/// </summary>
		static IsmAluminum()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.Aluminum, "IsmAluminum");
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		/// <summary>
		/// The body is empty. Calling any static member forces the static constructor to run first
		/// under C# rules, so this lets callers trigger property registration at a chosen time.
		/// </summary>
		public static void InitializeClass() { }

		/// <summary>
		/// Initialize IIsmPropertyHolderImp member property definitions
		/// </summary>
		/// <param name="info">reference to IsmPropertyHolderInfo to be initialized</param>
		protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			// Aluminum adds no properties of its own, so its info holds exactly what
			// IsmMaterialImp and its ancestors register.
			IsmMaterialImp.InitializePropertyHolderInfo(info);
		}
		#endregion

		#region Abstract members

		#endregion

		#region Internal (within assembly) Constructors
		/// <summary>
		/// Initialize the data for a newly created IsmMaterialImp object which wraps ecInstance
		/// </summary>
		/// <param name="ecInstance">pre-existing IECInstance to wrap with new IIsmMaterial.</param>
		/// <param name="ismModel">model which contains the ecInstance</param>
		public IsmAluminum(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
			: base(ecInstance, ismModel)
		{
		}
		#endregion

		#region Public/private/protected helper methods
		#endregion

		#region IIsmPropertyHolderImp members
		/// <summary>
		/// Returns the single static info, so every aluminum instance shares one set of property
		/// definitions.
		/// </summary>
		protected override IsmPropertyHolderInfo PropertyHolderInfo()
		{
			return s_propertyHolderInfo;
		}
		#endregion

		#region IIsmObjectImp members
		public override void StandardsCheck(IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck(checkResults);
		}

		#endregion

		#region IIsmMaterial member properties
		#endregion
	}
	#endregion
}
