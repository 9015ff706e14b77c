namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// Specifies alignment of cell's content.
	/// </summary>
	public enum ECAlign
	{
		/// <summary>
		/// Align to left.
		/// </summary>
		Left,

		/// <summary>
		/// Align to right.
		/// </summary>
		Right,

		/// <summary>
		/// Align to center.
		/// </summary>
		Center,
	}
}
