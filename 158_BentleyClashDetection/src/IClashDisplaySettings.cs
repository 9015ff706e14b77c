namespace Bentley.ClashDetection
	{
	/// <summary>
	/// Implemented by display settings editors that can revert their changes.
	/// </summary>
	internal interface IClashDisplaySettings
		{
		/// <summary>
		/// Restores the values held before editing began. Callers use it when changes must not be
		/// kept.
		/// </summary>
		void CancelChanges();
		}
	}
