using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// (UNIT: M)
	/// Represents a set of points in 3D space consisting of all the points on one side 
	/// of a plane and all the points in a reference plane. For a positive length's, the 
	/// set of solution points are all the points on the side of the plane containing a point 
	/// offset from the reference plane in the normal direction by a distance length.
	/// </summary>
	[ComVisible(true)]
	[Guid("813E6D74-FF0F-4741-A282-A8CC79C3C6A0")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmHalfPlaneSpace3D :IIsmSpace3D {

		/// <summary>
		/// (UNIT: M)
		/// The reference point. Cannot be projected onto a line parallel to (but distinct from) a normal line.
		/// </summary>
		[ComVisible(true)]
		IIsmPoint3D ReferencePoint {
			// Together with UnitNormalVector this fixes the boundary plane, and the point itself
			// belongs to the set.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// The unit normal vector. A plane has two unit normal vectors: The normal vector of 
		/// unit length and the opposite vector of the same length but pointing the opposite direction.
		/// </summary>
		[ComVisible(true)]
		IIsmPoint3D UnitNormalVector {
			// The sign chooses which side is kept; flipping the normal keeps the other half-space.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Managed access only; hidden from COM clients.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmHalfPlaneSpace3D GetInterface();
		/// <summary>
		/// Returns a new half-space rather than changing this one.
		/// </summary>
		[ComVisible(true)]
		IIsmHalfPlaneSpace3D Offset(IIsmPoint3D distance);
		/// <summary>
		/// Gives the same half-space described in the given local system; the coordinate system
		/// must be the one the caller intends to map into.
		/// </summary>
		[ComVisible(true)]
		IIsmHalfPlaneSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
		/// <summary>
		/// Works the other way round from InLocalCoordinates, back into global coordinates.
		/// </summary>
		[ComVisible(true)]
		IIsmHalfPlaneSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
	}
}
