/*
 * Declares plain value structs for integer screen points and rectangles, three-dimensional double
 * points and font descriptions. It also declares enums for grid style, drawing mode and direction.
 * The three enums with fixed GUIDs are visible to COM.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace welvaLix.PC.Shape.Graphics
{
	public struct POINTAPI
	{
		public int X;
		public int Y;
	}

	/// <summary>
	/// Stores all four edges as coordinates rather than an origin with width and height.
	/// </summary>
	public struct Rect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	public struct SimplePoint
	{
		public double X;
		public double Y;
		public double Z;
	}

	/// <summary>
	/// Field names and types follow the Win32 LOGFONT layout, but the face name is a managed string
	/// and no marshalling attributes are declared here.
	/// </summary>
	public struct LogFont
	{
		public int lfHeight;
		public int lfWidth;
		public int lfEscapement;
		public int lfOrientation;
		public int lfWeight;
		public byte lfItalic;
		public byte lfUnderline;
		public byte lfStrikeOut;
		public byte lfCharSet;
		public byte lfOutPrecision;
		public byte lfClipPrecision;
		public byte lfQuality;
		public byte lfPitchAndFamily;
		public string lfFaceName;
	}

	public struct ShapeLegFont
	{
		public string Name;
		public int Size;
		public int Bold;
	}

	[Guid("D6A50F6D-B3BD-4dd9-9812-3D40367F62DE"), ComVisible(true)]
	public enum GridType
	{
		CrossLines = 1,
		Points = 2,
		None = 3
	}

	[Guid("AA5689A0-63B0-4d30-815D-4B59C26B2DB6"), ComVisible(true)]
	public enum DrawModeTypes
	{
		FullPictureLegNamesUnRefined = 1,
		FullPictureLegNamesRefined = 2,
		PartialPictureLegLengthsRefined = 3,
		ScaledPictureRefined = 4,
		PartialPictureLegNamesRefined = 5
	}

	/// <summary>
	/// Puts rotation senses (0 and 1) and line orientations (2 to 4) in one enum, and unlike the
	/// other enums here it starts at zero.
	/// </summary>
	public enum DirectionConstants
	{
		Clockwise = 0,
		CounterClockwise = 1,
		Horizontal = 2,
		Vertical = 3,
		Diagonal = 4
	}
}
