using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// Represents an ISM Member Load
	/// </summary>
	[ComVisible(true)]
	[Guid("27251D1B-AD32-4DF8-A6CC-A38A4135C201")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmMemberLoad :IIsmLoad {

		/// <summary>
		/// The member on which this load acts
		/// </summary>
		[ComVisible(true)]
		IIsmMember Member {
			// The member the load acts on, set when the load is created through an IIsmLoadCase
			// Add method.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMemberLoad GetInterface();
	}
}
