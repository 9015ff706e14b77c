using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// Represents an ISM Load
	/// </summary>
	[ComVisible(true)]
	[Guid("3501A219-902C-42F7-B7EF-E6EE45749D62")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmLoad :IIsmSubObject {

		/// <summary>
		/// The load case that owns this load
		/// </summary>
		[ComVisible(true)]
		IIsmLoadCase LoadCase {
			// Every load belongs to exactly one load case, and this getter leads back to it.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Which type of load this is. If true, the load is a reaction load (that is, a 
		/// boundary condition applied to a support). If false, then the load is an ordinary load.
		/// </summary>
		[ComVisible(true)]
		bool IsReaction {
			[ComVisible(true)]
			get;
			// Toggling this turns an ordinary load into a support reaction or back, without moving
			// it to another load case.
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmLoad GetInterface();
		[ComVisible(true)]
		bool IsStaticLoad();
	}
}
