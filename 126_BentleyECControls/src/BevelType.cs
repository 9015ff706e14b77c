namespace Bentley.EC.Controls {
	/// <summary>
	/// Specifies BevelType display options for line/shapes.
	/// </summary>
	public enum BevelType {
		/// <summary>Box bevel type should be used.</summary>
		Box = 0,
		/// <summary>Frame bevel type should be used.</summary>
		Frame = 1,
		/// <summary>Top Line bevel type should be used.</summary>
		TopLine = 2,
		/// <summary>Bottom Line bevel type should be used.</summary>
		BottomLine = 3,
		/// <summary>Left Line bevel type should be used.</summary>
		LeftLine = 4,
		/// <summary>Right Line bevel type should be used.</summary>
		RightLine = 5,
		/// <summary>Spacer Line bevel type should be used.</summary>
		Spacer = 6
	}
}
