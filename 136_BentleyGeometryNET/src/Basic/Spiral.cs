using System;
using System.Linq;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>The instances of this class represent a spiral or transition curve. A spiral is a curve that transitions linearly from one curvature</para>
	/// <para>to another between two points </para>
	/// <para>NOTE: This calss currently has poor MicroStation support. MicroStation may not be able to use the</para>
	/// <para>IGeometry on this curve but will make a good effort to create the spiral. To maximise compatibility</para>
	/// <para>only use spiral types "clothoid", "bloss", "biquadratic" and "sine".</para>
	/// <para>For a SpiralType of "clothoid" and StartCurvature of 0 and EndCurvature of 0 the Geometry will be implanted as a Line</para>
	/// </summary>
	/// <remarks>
	/// A <see cref="Spiral"/> instance is an <see cref="IPrimitiveCurve"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SpiralBuilder"/>.</para>
	/// <para>Dispatch the <see cref="Spiral"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISpiral)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="Spiral"/> is a C# implementation of <see cref="ISpiral"/>.</para>
	/// </remarks>
	/// <see cref="SpiralBuilder"/>
	[Serializable]
	public class Spiral : ISpiralConstruction
	{
		/// <summary>
		/// Kept as free text with no check against known type names; case and spelling are stored
		/// exactly as given.
		/// </summary>
		string              mSpiralType;
		/// <summary>
		/// DPoint3d and Angle fields are structs, so unset ones hold their type defaults rather
		/// than null.
		/// </summary>
		DPoint3d mStartPoint;
		Angle               mStartBearing;
		/// <summary>
		/// Zero until set; a zero start and end curvature with a clothoid type is the straight-line
		/// case the class summary describes.
		/// </summary>
		double              mStartCurvature;
		DPoint3d mEndPoint;
		Angle               mEndBearing;
		double              mEndCurvature;
		/// <summary>
		/// Set independently of the other fields; nothing here keeps it consistent with the points,
		/// bearings or curvatures.
		/// </summary>
		IGeometry mGeom;

		/// <summary>
		/// Passe a <see cref="Spiral"/>.
		/// </summary>
		public Spiral()
		{
			//nothing to init
		}


		/// <summary>
		/// ISpiral Get: GetSpiralType.
		/// </summary>
		/// <returns></returns>
		public string GetSpiralType()
		{
			return mSpiralType;
		}

		/// <summary>
		/// ISpiral Set: SetSpiralType.
		/// </summary>
		/// <param name="spiralType"></param>
		/// <returns></returns>
		public bool SetSpiralType(string spiralType)
		{
			mSpiralType = spiralType;
			// Always true; a null or unknown type is not rejected.
			return true;
		}

		/// <summary>
		/// ISpiral Get: GetStartPoint.
		/// </summary>
		/// <returns></returns>
		public DPoint3d GetStartPoint()
		{
			return mStartPoint;
		}

		/// <summary>
		/// ISpiral Set: SetStartPoint.
		/// </summary>
		/// <param name="startPoint"></param>
		/// <returns></returns>
		public bool SetStartPoint(DPoint3d startPoint)
		{
			mStartPoint = startPoint;
			// The point is copied by value, so later changes to the caller's variable do not
			// affect this spiral.
			return true;
		}

		/// <summary>
		/// ISpiral Get: GetStartBearing.
		/// </summary>
		/// <returns></returns>
		public Angle GetStartBearing()
		{
			return mStartBearing;
		}

		/// <summary>
		/// ISpiral Set: SetStartBearing.
		/// </summary>
		/// <param name="startBearing"></param>
		/// <returns></returns>
		public bool SetStartBearing(Angle startBearing)
		{
			mStartBearing = startBearing;
			return true;
		}

		/// <summary>
		/// ISpiral Get: GetStartCurvature.
		/// </summary>
		/// <returns></returns>
		public double GetStartCurvature()
		{
			return mStartCurvature;
		}

		/// <summary>
		/// ISpiral Set: SetStartCurvature.
		/// </summary>
		/// <param name="startCurvature"></param>
		/// <returns></returns>
		public bool SetStartCurvature(double startCurvature)
		{
			mStartCurvature = startCurvature;
			// Any double is accepted, including zero, negatives and non-finite values.
			return true;
		}

		/// <summary>
		/// ISpiral Get: GetEndPoint.
		/// </summary>
		/// <returns></returns>
		public DPoint3d GetEndPoint()
		{
			return mEndPoint;
		}

		/// <summary>
		/// ISpiral Set: SetEndPoint.
		/// </summary>
		/// <param name="endPoint"></param>
		/// <returns></returns>
		public bool SetEndPoint(DPoint3d endPoint)
		{
			mEndPoint = endPoint;
			// Nothing checks that this differs from the start point or agrees with the bearings
			// and curvatures.
			return true;
		}

		/// <summary>
		/// ISpiral Get: GetEndBearing.
		/// </summary>
		/// <returns></returns>
		public Angle GetEndBearing()
		{
			return mEndBearing;
		}

		/// <summary>
		/// ISpiral Set: SetEndBearing.
		/// </summary>
		/// <param name="endBearing"></param>
		/// <returns></returns>
		public bool SetEndBearing(Angle endBearing)
		{
			mEndBearing = endBearing;
			return true;
		}

		/// <summary>
		/// ISpiral Get: GetEndCurvature.
		/// </summary>
		/// <returns></returns>
		public double GetEndCurvature()
		{
			return mEndCurvature;
		}

		/// <summary>
		/// ISpiral Set: SetEndCurvature.
		/// </summary>
		/// <param name="endCurvature"></param>
		/// <returns></returns>
		public bool SetEndCurvature(double endCurvature)
		{
			mEndCurvature = endCurvature;
			// Always true; no check that the curvature fits the type or the start curvature.
			return true;
		}

		/// <summary>
		/// ISpiral Get: GetGeometry.
		/// </summary>
		/// <returns></returns>
		public IGeometry GetGeometry()
		{
			// Null until SetGeometry is called; no geometry is derived from the spiral fields
			// here.
			return mGeom;
		}

		/// <summary>
		/// ISpiral Set: SetGeometry.
		/// </summary>
		/// <param name="geometry"></param>
		/// <returns></returns>
		public bool SetGeometry(IGeometry geometry)
		{
			mGeom = geometry;
			// Holds the caller's reference, so later changes to that object show through
			// GetGeometry.
			return true;
		}



		/// <summary>
		/// It validates the construction of the class <see cref="Spiral"/>.
		/// </summary>
		/// <returns> True if the class <see cref="Spiral"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, so conflicting points, bearings and curvatures all pass.
			return true;    
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// Dispatch chooses the DDHandle overload for this type at compile time; subclasses
			// must override to change it.
			handler.DDHandle(this);
		}

	}
}
