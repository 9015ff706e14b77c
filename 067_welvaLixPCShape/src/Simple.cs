/*
 * Declares a flat drawing element that is either a line or a text item, with a style tag saying
 * what the line depicts.
 */
using welvaLix.PC.Shape.Graphics;


namespace welvaLix.PC.Shape
{
	public enum SimpleElemType
	{
		Line = 1,
		Text = 2
	} // SimpleElemType

	public enum SimpleElemLineStyle
	{
		NotALine = 0,
		BarLeg = 1,
		WitnessExtension = 2,
		WitnessDimension = 3,
		Witness2Point = 4,
		WitnessArrow = 5,
		ISOCube = 6
	} // SimpleElemLineStyle


	/// <summary>
	/// Line and text items use the same fields; NotALine is 0, so a default-constructed element
	/// already has that style.
	/// </summary>
	public struct SimpleElement
	{
		public SimpleElemType ElemType;
		public Point Pt1, Pt2;
		public string Str;
		public bool IsCritical;
		public string DimJustifyHorz, DimJustifyVert;
		public int Color;
		public SimpleElemLineStyle LineStyle;
	} // SimpleElement
}
