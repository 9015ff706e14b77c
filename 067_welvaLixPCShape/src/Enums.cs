/*
 * Declares shared enumerations for shape operation results, dimension labelling and output
 * targets; OutputType has a fixed GUID and is visible to COM.
 */
using System;
using System.Runtime.InteropServices;

using welvaLix.PC.Shape.Graphics;

namespace welvaLix.PC.Shape
{
	/// <summary>
	/// Success is 1 and every failure code is negative, so a result can be classed by its sign
	/// alone.
	/// </summary>
	public enum ShapeReturnCode
	{
		Success = 1,
		GeneralFailure = -1,
		GeneralArgumentNull = -2,
		GeneralArgumentOutOfRange = -3,
		NoType_Recalc_ExitEarly = -4
	}

	public enum DimensionDisplayType
	{
		DisplayLegNames = 1,
		DisplayDimensionValues = 2
	}

	[Guid("86D0C46A-EB1A-4c7b-9643-BCF9BB1DC9CF"), ComVisible(true)]
	public enum OutputType
	{
		ScreenDisplay = 1,
		ProductionTags = 2,
		DetailSheetRpt = 3,
		ShapeListRpt = 4,
		EquipXFaceRpt = 5
	}
}
