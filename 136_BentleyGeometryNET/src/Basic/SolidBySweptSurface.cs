using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>A SolidBySweptSurface is a solid whose cross section is a specified surface that is swept along a candidate curve.
	/// The base geometry of the sweep will be swept along the spine to create the swept surface</para>
	/// </summary>
	/// <remarks>
	/// A <see cref="SolidBySweptSurface"/> instance is an <see cref="ISolid"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SolidBySweptSurfaceBuilder"/>.</para>
	/// <para>Dispatch the <see cref="SolidBySweptSurface"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISolidBySweptSurface)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SolidBySweptSurface"/> is a C# implementation of <see cref="ISolidBySweptSurface"/>.</para>
	/// </remarks>
	/// <see cref="SolidBySweptSurfaceBuilder"/>
	[Serializable]
	public class SolidBySweptSurface : ISolidBySweptSurfaceConstruction
	{

		/// <summary>
		/// The cross section to sweep; it is held by reference and may be null until set.
		/// </summary>
		private ISurface mBaseGeometry;
		/// <summary>
		/// The path the base is swept along; stored as given, with no check that it is non-null or
		/// suits the base.
		/// </summary>
		private ICurve mRailCurve;

		/// <summary>
		/// Passe a <see cref="SolidBySweptSurface"/>.
		/// </summary>
		public SolidBySweptSurface()
		{
			//nothing to init
		}

		/// <summary>
		/// ISurface Get: GetBaseGeometry.
		/// </summary>
		/// <returns></returns>
		public ISurface GetBaseGeometry()
		{
			return mBaseGeometry;
		}

		/// <summary>
		/// ISurface Set: SetBaseGeometry.
		/// </summary>
		/// <param name="baseGeometry"></param>
		/// <returns></returns>
		public bool SetBaseGeometry(ISurface baseGeometry)
		{
			mBaseGeometry = baseGeometry; 
			// Always true, so a failed or mismatched base cannot be detected from the result.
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
			// Always true, even for a null rail.
			return true;
		}

		/// <summary>
		/// It validates the construction of the class <see cref="SolidBySweptSurface"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SolidBySweptSurface"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, so both the base and the rail may still be null after validation.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// The DDHandle overload is fixed at compile time by this type; subclasses override to
			// redirect.
			handler.DDHandle(this);
		}

	}
}
