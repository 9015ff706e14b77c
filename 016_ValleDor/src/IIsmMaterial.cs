using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// Represents an ISM Material.
	/// This is an abstract base class that anchors all different types of materials
	/// and provides access for features that are common to all material types.
	/// </summary>
	[ComVisible(true)]
	[Guid("B5E778A2-CE3E-4E7E-8E6F-1DF2EF595A02")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmMaterial :IIsmObject, IIsmPropertyHolder {

		/// <summary>
		/// Whether or not this material may be used by curve members.
		/// </summary>
		[ComVisible(true)]
		bool IsCurveMemberMaterial {
			// Together with the next three flags, this says which member kinds may use the
			// material.
			[ComVisible(true)]
			get;
		}
    
		/// <summary>
		/// Whether or not this material may be used by surface members.
		/// </summary>
		[ComVisible(true)]
		bool IsSurfaceMemberMaterial {
			[ComVisible(true)]
			get;
		}
  
		/// <summary>
		/// Whether or not this material may be subtracted from surface members as a feature.
		/// </summary>
		[ComVisible(true)]
		bool IsFeatureMaterial {
			[ComVisible(true)]
			get;
		}
  
		/// <summary>
		/// NOT IMPLEMENTED FOR THIS RELEASE
		/// </summary>
		[ComVisible(true)]
		bool IsPipingMemberMaterial {
			// Shown as not implemented for this release, so its value should not be relied on.
			[ComVisible(true)]
			get;
		}
		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMaterial GetInterface();

		/// <summary>
		/// Copies the shadow Id from the shadow model material that from the same standards organization 
		/// with the same name if one exists. Returns True if an Id was set.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		bool CopyShadowIdByName();
	}
}
