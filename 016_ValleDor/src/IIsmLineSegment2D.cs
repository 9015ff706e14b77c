using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// (UNIT: M)
	/// Represents a line segment in 2D space.
	/// A line segment is a portion of a line (an infinitely long distance between 2 points).
	/// </summary>
	[ComVisible(true)]
	[Guid("6E9A897B-CFB1-4FEE-B0E1-2759C440571F")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmLineSegment2D :IIsmCurve2D {
		/// <summary>
		/// Managed access only; hidden from COM. The geometry methods below all return new values
		/// and leave this segment unchanged.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmLineSegment2D GetInterface();

		/// <summary>
		/// (UNIT: M)
		/// Returns the vector of the line from its first point to its second point.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint2D Vector();

		/// <summary>
		/// Returns a unit vector from the first point to the second point of this line.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint2D UnitVector();

		/// <summary>
		/// (UNIT: M)
		/// Returns a copy of the line segment that has been offet from this line in a 
		/// perpendicular direction to this line by a factor length.
		/// </summary>
		/// <param name="distance"></param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment2D Offset(IIsmPoint2D distance);

		/// <summary>
		/// Returns a line segment that has been rotated around a point.
		/// </summary>
		/// <param name="center">1. Center.</param>
		/// <param name="angle">2. Angle to rotate by.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment2D RotatedAbout(IIsmPoint2D center, double angle);

		/// <summary>
		/// Returns a line segment that has been rotated around the point (0,0).
		/// </summary>
		/// <param name="angle">1. Angle.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment2D Rotated(double angle);

		/// <summary>
		/// Returns a line segment that has been mirrored about the Y axis.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment2D MirroredAboutYAxis();

		/// <summary>
		/// Returns the closest point on the line to the provided point.
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint2D ClosestLinePoint(IIsmPoint2D point);

		/// <summary>
		/// Returns the closest point on the line segment to the provided point.
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint2D ClosestSegmentPoint(IIsmPoint2D point);

		/// <summary>
		/// Returns the distance from the provided point to the closest point on the line 
		/// (closest point on the line - in this case, it can be outside the line segment).
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		double DistanceFromLine(IIsmPoint2D point);

		/// <summary>
		/// Returns the distance from the provided point to the closest point on the line segment.
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		double DistanceFromSegment(IIsmPoint2D point);

		/// <summary>
		/// Returns a copy of the line segment that is snapped to the provided line. 
		/// This means that the coordinates of all of the line segment's points are being aligned 
		/// with a line projection merging their x and/or y coordinates into that recieved line.
		/// </summary>
		/// <param name="line">1. Line.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment2D SnappedToLine(IIsmLineSegment2D line);

		/// <summary>
		/// Returns a portion of the line segment between a <paramref name="startRatio"/> - Point - and 
		/// an <paramref name="endRatio"/> - Point - for that line. In the mentioned Point parameters, 
		/// the X component represents the start point of the portion (in line length percent) and the 
		/// Y component the end point (in line length percent).
		/// </summary>
		/// <param name="startRatio">1. Start ratio. </param>
		/// <param name="endRatio">2. End ratio.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment2D Portion(double startRatio, double endRatio);

		/// <summary>
		/// Returns the line's parameter (ie: a ratio for the components so far of how to scale the line direction 
		/// vector by also offset to start the scaling from the origin) that represents the point received on this line.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		[ComVisible(true)]
		double Ratio(IIsmPoint2D point);

		/// <summary>
		/// Returns a limited value of the line's parameter (ie: a ratio for the components so far of 
		/// how to scale the line direction vector by also offset to start the scaling from the origin) that represents the point 
		/// received on this line.
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		double LimitedRatio(IIsmPoint2D point);
	}
}
