using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>A SurfaceBySweptCurve represents a surface formed by sweeping a curve (the base) on a rail curve.</para>
	/// <para>The base curve is cloned and placed at each discretized parameter position along the rail. The tangent vector
	/// of the rail curve becomes the scaling in the local X direction of the profile in the local YZ plane</para>
	/// </summary>
	/// <remarks>
	/// A <see cref="SurfaceBySweptCurve"/> instance is an <see cref="ISurface"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SurfaceBySweptCurveBuilder"/>.</para>
	/// <para>Dispatch the <see cref="SurfaceBySweptCurve"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISurfaceBySweptCurve)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SurfaceBySweptCurve"/> is a C# implementation of <see cref="ISurfaceBySweptCurve"/>.</para>
	/// </remarks>
	/// <see cref="SurfaceBySweptCurveBuilder"/>
	[Serializable]
	public class SurfaceBySweptCurve : ISurfaceBySweptCurveConstruction
	{

		/// <summary>
		/// Unlike SolidBySweptSurface, the base here is a curve, not a surface; it is held by
		/// reference and null until set.
		/// </summary>
		private ICurve mBaseGeometry;
		/// <summary>
		/// The path the base is swept along; stored without checks and shared with the caller.
		/// </summary>
		private ICurve mRailCurve;

		/// <summary>
		/// Passe a <see cref="SurfaceBySweptCurve"/>.
		/// </summary>
		public SurfaceBySweptCurve()
		{
			//nothing to init
		}

		/// <summary>
		/// ISurface Get: GetBaseGeometry.
		/// </summary>
		/// <returns></returns>
		public ICurve GetBaseGeometry()
		{
			return mBaseGeometry;
		}

		/// <summary>
		/// ISurface Set: SetBaseGeometry.
		/// </summary>
		/// <param name="baseGeometry"></param>
		/// <returns></returns>
		public bool SetBaseGeometry(ICurve baseGeometry)
		{
			mBaseGeometry = baseGeometry; 
			// Always true, so a null or unsuitable base curve cannot be detected from the result.
			return true;
		}

		/// <summary>
		/// ISurface Get: GetRailCurve.
		/// </summary>
		/// <returns></returns>
		public ICurve GetRailCurve()
		{
			return mRailCurve;
		}

		/// <summary>
		/// ISurface Set: SetRailCurve.
		/// </summary>
		/// <param name="railCurve"></param>
		/// <returns></returns>
		public bool SetRailCurve(ICurve railCurve)
		{
			mRailCurve = railCurve; 
			// Always true; nothing checks that the rail can be discretized.
			return true;
		}


		/// <summary>
		/// It validates the construction of the class <see cref="SurfaceBySweptCurve"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SurfaceBySweptCurve"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, even with a null base or rail.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// Overload bound at compile time to this type; derived types must override to reach
			// their own callback.
			handler.DDHandle(this);
		}

	}
}
