namespace Bentley.EC.Controls {
	/// <summary>
	/// Specifies BevelStyle display options for line/shapes.
	/// </summary>
	public enum BevelStyle {
		/// <summary>Lowered bevel style is applied.</summary>
		Lowered = 0,
		/// <summary>Raised bevel style is applied.</summary>
		Raised =1
	}
}
