using System;
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
	/// <summary>
	/// Represents an ISM Load Case
	/// </summary>
	[ComVisible(true)]
	[Guid("88DD5D7F-6C82-4952-B43E-D6B5DFD44C6B")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmLoadCase :IIsmObject {

		/// <summary>
		/// Optional description about this load case.
		/// </summary>
		[ComVisible(true)]
		string Description {
			// Optional, so null or an empty string is allowed.
			[ComVisible(true)]
			get;
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// The nature/cause of the loads in this load case. If Null, the program assumes 
		/// that the load count is Unknown.
		/// </summary>
		[ComVisible(true)]
		INullableIsmLoadCause LoadCause {
			// Read-only here. Null means the cause is unknown, and CopyCompatibleShadowLoadCause
			// is the shown way to fill it.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// An identifier which specifies how to perform structural analysis on form 
		/// this load case.
		/// </summary>
		[ComVisible(true)]
		INullableIsmAnalysisKind AnalysisKind {
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// This flag tells if this load case includes all the self weight loads computed 
		/// by a supported structural analysis program; False means that self weight loads 
		/// are not included.
		/// Null -> Unknown.
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableBool IncludesSelfWeightLoads {
			// Null means unknown, so it must not be treated as false when totalling self weight.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// The definitions for all the loads within this load case
		/// </summary>
		[ComVisible(true)]
		IList_IIsmLoad_ Loads {
			// Loads are added through the Add...Force methods, not through this list.
			[ComVisible(true)]
			get;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmLoadCase GetInterface();
		/// <summary>
		/// includeLoads decides whether the owned loads move to the substructure along with the
		/// load case.
		/// </summary>
		[ComVisible(true)]
		void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeLoads);
		/// <summary>
		/// Creates the load in this case on the given member; the id is the new load's identifier.
		/// </summary>
		[ComVisible(true)]
		IIsmPointForceMemberLoad AddPointForce(IIsmMember member, string id);
		[ComVisible(true)]
		IIsmCurveForceMemberLoad AddCurveForce(IIsmMember member, string id);
		/// <summary>
		/// Surface loads need a surface member, unlike the point and curve forms which take any
		/// member.
		/// </summary>
		[ComVisible(true)]
		IIsmSurfaceForceMemberLoad AddSurfaceForce(IIsmSurfaceMember member, string id);
		/// <summary>
		/// Returns false when nothing compatible was copied, rather than throwing.
		/// </summary>
		[ComVisible(true)]
		bool CopyCompatibleShadowLoadCause();
	}
}
