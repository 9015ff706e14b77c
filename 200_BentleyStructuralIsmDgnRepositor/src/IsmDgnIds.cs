using System;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
	/// <summary>
	/// Linkage and string-linkage keys reuse the handler ID, so changing HandlerId changes all
	/// three.
	/// </summary>
	public class IsmDgnIds
	{
		#region IsmDgnPersistence ==========================================================================
		//
		public const ushort HandlerId = 48941;				// Define elementhandler-ID for DMS-Plugin = IsmDgnPersistence
		public const ushort LinkageId = HandlerId;			// Additional persistence

		public const ushort StringLinkageKey = HandlerId;	// Define Elementlinkage for String-matching
		#endregion
	}
}
