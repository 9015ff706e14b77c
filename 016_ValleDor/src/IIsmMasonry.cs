/*
 * Declares the masonry material as a COM-visible dual interface that combines the curve member,
 * surface member, feature, piping member and general material contracts.
 */
using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// Represents an ISM Masonry
	/// </summary>
	[ComVisible(true)]
	[Guid("2E976EC9-4BD0-4850-BBBF-0394D8386FF9")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmMasonry :IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial {
		/// <summary>
		/// Marked ComVisible(false), so COM clients cannot call this accessor; only .NET callers
		/// reach the Api_7_0 masonry interface through it.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMasonry GetInterface();
	}
}
