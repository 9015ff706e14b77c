/*
 * Defines an additive feature whose Use, Geometry and Material values are stored as named
 * properties on an underlying EC instance. The static constructor registers those properties once
 * per type in a shared IsmPropertyHolderInfo. The typed accessors read and write them through
 * GetProperty and SetProperty, and the Api 3, 4 and 5 interface members forward to those
 * accessors, converting values with SC. Geometry is a volume whose coordinate context depends on
 * the owning member and is reprojected when a coordinate system changes.
 */
using System.Collections.Generic;

using Bentley.Structural.Ism.Api_3_0;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

using Api3N = Bentley.Structural.Ism.Api_3_0;
using Api4N = Bentley.Structural.Ism.Api_4_0;
using Api5N = Bentley.Structural.Ism.Api_5_0;

using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmFeatureAddition : IsmFeature, Api3N.IIsmFeatureAddition, Api4N.IIsmFeatureAddition, Api5N.IIsmFeatureAddition
    {

		/// <summary>
		/// Shared by every instance and returned from PropertyHolderInfo; the static constructor
		/// fills it before any instance is created.
		/// </summary>
		static protected IsmPropertyHolderInfo s_propertyHolderInfo;
		static IsmFeatureAddition()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo(Api5N.IsmObjectType.FeatureAddition, "IsmFeatureAddition");
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		/// <summary>
		/// The body is empty, but calling any static member triggers the static constructor, so
		/// this forces property registration ahead of first use.
		/// </summary>
		public static void InitializeClass() { }

		/// <summary>
		/// The inherited IsmFeature properties are registered first, then this type's three, each
		/// declared for API versions V3 through V5; Material is an optional forward reference, so
		/// it may be absent.
		/// </summary>
		protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			IsmFeature.InitializePropertyHolderInfo(info);
			info.AddEcEnumProperty("Use", Api.V3, Api.V5, typeof(Api5N.IsmFeatureAdditionUse), PropertyEditability.Editable);
			info.AddEcGeometryProperty("Geometry", Api.V3, Api.V5, typeof(IsmVolume3D), PropertyGeometryType.Volume3D, PropertyCoordinateSystem.ByContext, PropertyEditability.Editable, "L");
			info.AddForwardReferenceProperty("Material", Api.V3, Api.V5, typeof(IsmFeatureMaterial), PropertyEditability.Editable, ReferenceRequirement.Optional);
		}

        public IsmFeatureAddition(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

		/// <summary>
		/// Parts go in a fixed order: name, then the displayed Use value when set, then the
		/// member's short tag when a member exists; with neither, for example, only the name
		/// reaches BuildUiTagFromTagList.
		/// </summary>
		public override string ChangeManagementUiTag(IsmObject.UiTagLength tagLength)
		{
			List<string> uiTagParts = new List<string>();
			uiTagParts.Add(this.Name);
			if (this.IsPropertyDefined("Use"))
			{
				uiTagParts.Add(this.GetUserValueString("Use"));
			}
			if (this.Member != null)
			{
				IsmMember member;
				member = this.Member;
				uiTagParts.Add(member.ChangeManagementUiTag(UiTagLength.Short));
			}
			return this.BuildUiTagFromTagList(uiTagParts, tagLength);
		}

		public override void StandardsCheck(IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck(checkResults);
			// Runs after the inherited checks and records a "Geometry.Required" finding when
			// Geometry is null.
			checkResults.CheckNonNull("Geometry.Required", this, this.Geometry, "Geometry must be set.");
		}

		/// <summary>
		/// Geometry counts as global only while the owning member is an IsmSurfaceMember; a null
		/// member or any other member type gives false, and other properties defer to the base.
		/// </summary>
		protected override bool PropertyContextIsGlobalCoordinates(string propertyName)
		{
			if (propertyName == "Geometry")
			{
				return (this.Member is IsmSurfaceMember);
			}
			else
			{
				return base.PropertyContextIsGlobalCoordinates(propertyName);
			}
		}

		/// <summary>
		/// The stored volume is relative to the old system, so it is first lifted to global with
		/// the old system and then expressed in the new one; a null geometry is left as is.
		/// </summary>
		public override void UpdateForChangedCoordinateSystem(IsmCoordinateSystem3D oldCoordinateSystem, IsmCoordinateSystem3D newCoordinateSystem)
		{
			IsmVolume3D geometry;
			geometry = this.Geometry;
			if( geometry == null )
				return;
			IsmVolume3D global;
			global = geometry.InGlobalCoordinates(oldCoordinateSystem);
			IsmVolume3D transformed;
			transformed = global.InLocalCoordinates(newCoordinateSystem);
			this.Geometry = transformed;
		}

        public IsmVolume3D Geometry
        {
            get
            {
                return (IsmVolume3D) this.GetProperty("Geometry");
            }
            set
            {
                this.SetProperty("Geometry", value);
            }
        }

        public IsmFeatureMaterial Material
        {
            get
            {
                return (IsmFeatureMaterial)this.GetProperty("Material");
            }
            set
            {
                this.SetProperty("Material", value);
            }
        }

        public Api5N.IsmFeatureAdditionUse? Use
        {
            get
            {
                return (Api5N.IsmFeatureAdditionUse?)this.GetProperty("Use");
            }
            set
            {
                this.SetProperty("Use", value);
            }
        }

		/// <summary>
		/// Names and tolerances are parallel lists matched by index: Member must match exactly with
		/// tolerance 0.0, while Geometry uses the caller's proportional and absolute tolerances.
		/// </summary>
		public bool CopyShadowId(double proportionalTolerance, double absoluteTolerance)
		{
			List<string> propertyNames = new List<string>();
			List<ShadowPropertyTolerance> tolerances = new List<ShadowPropertyTolerance>();
			propertyNames.Add("Member"); tolerances.Add(ShadowPropertyTolerance.New(0.0));
			propertyNames.Add("Geometry"); tolerances.Add(ShadowPropertyTolerance.New(proportionalTolerance, absoluteTolerance));
			return IsmShadowModelUtilities.CopyShadowId(this, propertyNames, tolerances);
		}
#region Implementing IIsmFeatureAddition Api_3_0
/// <summary>
/// Every versioned member forwards to the single implementation; setters convert incoming values
/// with SC.Cast, and Material and Use getters convert outgoing values with the version's SC.Cast3,
/// Cast4 or Cast5.
/// </summary>
bool Bentley.Structural.Ism.Api_3_0.IIsmFeatureAddition.CopyShadowId( double proportionalTolerance, double absoluteTolerance ) { return CopyShadowId(proportionalTolerance, absoluteTolerance); }
Api3N.IIsmVolume3D Bentley.Structural.Ism.Api_3_0.IIsmFeatureAddition.Geometry { get { return this.Geometry; } set { this.Geometry = SC.Cast(value); } }
Api3N.IIsmFeatureMaterial Bentley.Structural.Ism.Api_3_0.IIsmFeatureAddition.Material { get { return SC.Cast3(this.Material); } set { this.Material = SC.Cast(value); } }
Api3N.IsmFeatureAdditionUse? Bentley.Structural.Ism.Api_3_0.IIsmFeatureAddition.Use { get { return SC.Cast3(this.Use); } set { this.Use = SC.Cast(value); } }
#endregion Implementing IIsmFeatureAddition Api_3_0
#region Implementing IIsmFeatureAddition Api_4_0
bool Bentley.Structural.Ism.Api_4_0.IIsmFeatureAddition.CopyShadowId( double proportionalTolerance, double absoluteTolerance ) { return CopyShadowId(proportionalTolerance, absoluteTolerance); }
Api4N.IIsmVolume3D Bentley.Structural.Ism.Api_4_0.IIsmFeatureAddition.Geometry { get { return this.Geometry; } set { this.Geometry = SC.Cast(value); } }
Api4N.IIsmFeatureMaterial Bentley.Structural.Ism.Api_4_0.IIsmFeatureAddition.Material { get { return SC.Cast4(this.Material); } set { this.Material = SC.Cast(value); } }
Api4N.IsmFeatureAdditionUse? Bentley.Structural.Ism.Api_4_0.IIsmFeatureAddition.Use { get { return SC.Cast4(this.Use); } set { this.Use = SC.Cast(value); } }
#endregion Implementing IIsmFeatureAddition Api_4_0
#region Implementing IIsmFeatureAddition Api_5_0
bool Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition.CopyShadowId( double proportionalTolerance, double absoluteTolerance ) { return CopyShadowId(proportionalTolerance, absoluteTolerance); }
Api5N.IIsmVolume3D Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition.Geometry { get { return this.Geometry; } set { this.Geometry = SC.Cast(value); } }
Api5N.IIsmFeatureMaterial Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition.Material { get { return SC.Cast5(this.Material); } set { this.Material = SC.Cast(value); } }
Api5N.IsmFeatureAdditionUse? Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition.Use { get { return SC.Cast5(this.Use); } set { this.Use = SC.Cast(value); } }
#endregion Implementing IIsmFeatureAddition Api_5_0
	}
}
