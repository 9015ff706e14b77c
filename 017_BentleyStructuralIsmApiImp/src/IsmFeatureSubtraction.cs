/*
 * Defines a subtractive feature that mirrors the addition type but stores only Use and a Space3D
 * geometry, with no material. Both properties are registered once in a static
 * IsmPropertyHolderInfo and accessed by name through GetProperty and SetProperty. The three
 * versioned interfaces map onto the same accessors through SC conversions. Its tag, its
 * required-geometry check, coordinate reprojection and shadow-id copying follow the
 * member-dependent rules used for additions.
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
    public class IsmFeatureSubtraction : IsmFeature, Api3N.IIsmFeatureSubtraction, Api4N.IIsmFeatureSubtraction, Api5N.IIsmFeatureSubtraction
    {

		/// <summary>
		/// One registration shared by all instances; PropertyHolderInfo returns it, and the static
		/// constructor sets it before any instance exists.
		/// </summary>
		static protected IsmPropertyHolderInfo s_propertyHolderInfo;
		static IsmFeatureSubtraction()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo(Api5N.IsmObjectType.FeatureSubtraction, "IsmFeatureSubtraction");
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		/// <summary>
		/// Calling this empty method is enough to make the runtime run the static constructor and
		/// register the properties.
		/// </summary>
		public static void InitializeClass() { }

		/// <summary>
		/// Registers the base feature properties before Use and the Space3D Geometry, both spanning
		/// API versions V3 to V5.
		/// </summary>
		protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
		{
			IsmFeature.InitializePropertyHolderInfo(info);
			info.AddEcEnumProperty("Use", Api.V3, Api.V5, typeof(Api5N.IsmFeatureSubtractionUse), PropertyEditability.Editable);
			info.AddEcGeometryProperty("Geometry", Api.V3, Api.V5, typeof(IsmSpace3D), PropertyGeometryType.Space3D, PropertyCoordinateSystem.ByContext, PropertyEditability.Editable, "L");
		}

        public IsmFeatureSubtraction(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

		/// <summary>
		/// The tag is built from the name, the Use display text if defined, and the member's short
		/// tag if a member is set, in that order, then shaped for tagLength.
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
			// Missing geometry is reported under the key "Geometry.Required" in addition to
			// whatever the base check found.
			checkResults.CheckNonNull("Geometry.Required", this, this.Geometry, "Geometry must be set.");
		}

		/// <summary>
		/// For Geometry the result is true only when Member is an IsmSurfaceMember, and false when
		/// Member is null; every other property name is answered by the base class.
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
		/// Converts old local to global using the old system first, then global to local in the new
		/// one; skipping the global step would reinterpret old coordinates in the new system.
		/// </summary>
		public override void UpdateForChangedCoordinateSystem(IsmCoordinateSystem3D oldCoordinateSystem, IsmCoordinateSystem3D newCoordinateSystem)
		{
			IsmSpace3D geometry;
			geometry = this.Geometry;
			if( geometry == null )
				return;
			IsmSpace3D global;
			global = geometry.InGlobalCoordinates(oldCoordinateSystem);
			IsmSpace3D transformed;
			transformed = global.InLocalCoordinates(newCoordinateSystem);
			this.Geometry = transformed;
		}

        public IsmSpace3D Geometry
        {
            get
            {
                return (IsmSpace3D) this.GetProperty("Geometry");
            }
            set
            {
                this.SetProperty("Geometry", value);
            }
        }

        public Api5N.IsmFeatureSubtractionUse? Use
        {
            get
            {
                return (Api5N.IsmFeatureSubtractionUse?)this.GetProperty("Use");
            }
            set
            {
                this.SetProperty("Use", value);
            }
        }

		/// <summary>
		/// Member is compared with zero tolerance and Geometry with the supplied tolerances; list
		/// positions must stay aligned, because the utility pairs each name with the tolerance at
		/// the same index.
		/// </summary>
		public bool CopyShadowId(double proportionalTolerance, double absoluteTolerance)
		{
			List<string> propertyNames = new List<string>();
			List<ShadowPropertyTolerance> tolerances = new List<ShadowPropertyTolerance>();
			propertyNames.Add("Member"); tolerances.Add(ShadowPropertyTolerance.New(0.0));
			propertyNames.Add("Geometry"); tolerances.Add(ShadowPropertyTolerance.New(proportionalTolerance, absoluteTolerance));
			return IsmShadowModelUtilities.CopyShadowId(this, propertyNames, tolerances);
		}
#region Implementing IIsmFeatureSubtraction Api_3_0
/// <summary>
/// Each interface version reuses the implementation above, with SC.Cast on input and SC.Cast3,
/// Cast4 or Cast5 for the outgoing Use value.
/// </summary>
bool Bentley.Structural.Ism.Api_3_0.IIsmFeatureSubtraction.CopyShadowId( double proportionalTolerance, double absoluteTolerance ) { return CopyShadowId(proportionalTolerance, absoluteTolerance); }
Api3N.IIsmSpace3D Bentley.Structural.Ism.Api_3_0.IIsmFeatureSubtraction.Geometry { get { return this.Geometry; } set { this.Geometry = SC.Cast(value); } }
Api3N.IsmFeatureSubtractionUse? Bentley.Structural.Ism.Api_3_0.IIsmFeatureSubtraction.Use { get { return SC.Cast3(this.Use); } set { this.Use = SC.Cast(value); } }
#endregion Implementing IIsmFeatureSubtraction Api_3_0
#region Implementing IIsmFeatureSubtraction Api_4_0
bool Bentley.Structural.Ism.Api_4_0.IIsmFeatureSubtraction.CopyShadowId( double proportionalTolerance, double absoluteTolerance ) { return CopyShadowId(proportionalTolerance, absoluteTolerance); }
Api4N.IIsmSpace3D Bentley.Structural.Ism.Api_4_0.IIsmFeatureSubtraction.Geometry { get { return this.Geometry; } set { this.Geometry = SC.Cast(value); } }
Api4N.IsmFeatureSubtractionUse? Bentley.Structural.Ism.Api_4_0.IIsmFeatureSubtraction.Use { get { return SC.Cast4(this.Use); } set { this.Use = SC.Cast(value); } }
#endregion Implementing IIsmFeatureSubtraction Api_4_0
#region Implementing IIsmFeatureSubtraction Api_5_0
bool Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction.CopyShadowId( double proportionalTolerance, double absoluteTolerance ) { return CopyShadowId(proportionalTolerance, absoluteTolerance); }
Api5N.IIsmSpace3D Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction.Geometry { get { return this.Geometry; } set { this.Geometry = SC.Cast(value); } }
Api5N.IsmFeatureSubtractionUse? Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction.Use { get { return SC.Cast5(this.Use); } set { this.Use = SC.Cast(value); } }
#endregion Implementing IIsmFeatureSubtraction Api_5_0
	}
}
