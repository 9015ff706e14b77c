using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// (UNIT: M)
	/// Represents a line segment in 3D space.
	/// A line segment is a portion of a line (an infinitely long distance between 2 points).
	/// </summary>
	[ComVisible(true)]
	[Guid("5095C957-DDC2-491F-9311-7C04A2F03D97")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmLineSegment3D :IIsmCurve3D {
		/// <summary>
		/// Managed access only; hidden from COM. The methods below return new geometry and leave
		/// this segment unchanged.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D GetInterface();

		/// <summary>
		/// Returns the vector of the line from its first point to its second point.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint3D Vector();

		/// <summary>
		/// Returns a unit vector from the first point to the second point of this line.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint3D UnitVector();

		/// <summary>
		/// Returns the closest point on the line to the provided point.
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint3D ClosestLinePoint(IIsmPoint3D point);

		/// <summary>
		/// Returns the closest point on the line segment to the provided point.
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmPoint3D ClosestSegmentPoint(IIsmPoint3D point);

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
		IIsmLineSegment3D Portion(double startRatio, double endRatio);

		/// <summary>
		/// (UNIT: M)
		/// Returns the distance from the provided point to the closest point on the line 
		/// (closest point on the line - in this case, it can be outside the line segment).
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		double DistanceFromLine(IIsmPoint3D point);

		/// <summary>
		/// (UNIT: M)
		/// Returns the distance from the provided point to the closest point on the line segment.
		/// </summary>
		/// <param name="point">1. Point.</param>
		/// <returns></returns>
		[ComVisible(true)]
		double DistanceFromSegment(IIsmPoint3D point);

		/// <summary>
		/// Returns a copy of the line segment that is snapped to the provided line. 
		/// This means that the coordinates of all of the line segment's points are being aligned 
		/// with a line projection merging their x, y and/or y coordinates into that recieved line.
		/// </summary>
		/// <param name="line">1. Line.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment3D SnappedToLine(IIsmLineSegment3D line);

		/// <summary>
		/// (UNIT: M)
		/// Returns a copy of the line segment that has been offet from this line in a 
		/// perpendicular direction to this line by a factor <paramref name="distance"/>.
		/// </summary>
		/// <param name="distance"></param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment3D Offset(IIsmPoint3D distance);

		/// <summary>
		/// (UNIT: M)
		/// Returns a copy of the line segment that has been scaled a factor: <paramref name="scaleFactor"/>.
		/// </summary>
		/// <param name="scaleFactor"></param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment3D Scaled(double scaleFactor);

		/// <summary>
		/// Returns a copy of the line segment that has been reversed.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment3D Reversed();

		/// <summary>
		/// (UNIT: M)
		/// Returns a new line segment in global coordinate that has been translated from its local coordinate system. 
		/// This method is used to switch between a global and local coordinate system of the same model.
		/// </summary>
		/// <param name="coordinateSystem"></param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		/// <summary>
		/// (UNIT: M)
		/// Returns a new line segment in local coordinates that has been translated from its global coordinate system. 
		/// This method is used to switch between a global and local coordinate system of the same model.
		/// </summary>
		/// <param name="coordinateSystem"></param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmLineSegment3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		/// <summary>
		/// Returns true if the direction of these two line segments are aligned.
		/// </summary>
		/// <param name="other"></param>
		/// <param name="proportionalTolerance"></param>
		/// <param name="absoluteTolerance"></param>
		/// <returns></returns>
		[ComVisible(true)]
		bool AnyDirectionEquals(IIsmLineSegment3D other, double proportionalTolerance, double absoluteTolerance);
	}
}
