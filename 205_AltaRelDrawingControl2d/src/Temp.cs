using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Shared scratch point arrays for one- and two-point matrix transforms. Not thread safe:
	/// read the result straight after the transform.
	/// </summary>
	internal static class Temp
	{
		internal static readonly PointF[] pt1 = new PointF[1];
		internal static readonly PointF[] pt2 = new PointF[2];
	}

	/// <summary>
	/// Cursor indices passed to DrawingControl2d.ShowCursor; index 0 is each mouse mode's resting cursor.
	/// </summary>
	internal static class CursorIcon
	{
		internal const int NoChange = 0;
	}
}
