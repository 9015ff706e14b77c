using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>A ShelledSolid is a solid which is constructed as a single surface (the shell)</para>
	/// <para>surrounding a solid. The surface may be simple or complex. It is permissible for the plane of the underlying surface to be internal to the solid.
	/// MicroStation may not be able to display shelled solids in all cases.</para>
	/// </summary>
	/// <remarks>
	/// A <see cref="ShelledSolid"/> instance is an <see cref="ISolid"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="ShelledSolidBuilder"/>.</para>
	/// <para>Dispatch the <see cref="ShelledSolid"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(IShelledSolid)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="ShelledSolid"/> is a C# implementation of <see cref="IShelledSolid"/>.</para>
	/// </remarks>
	/// <see cref="ShelledSolidBuilder"/>
	[Serializable]
	public class ShelledSolid : IShelledSolidConstruction
	{

		/// <summary>
		/// Null until set; the surface object is shared with the caller rather than copied.
		/// </summary>
		private ISurface mBoundingSurface;

		/// <summary>
		/// Passe a <see cref="ShelledSolid"/>.
		/// </summary>
		public ShelledSolid()
		{
			//nothing to init
		}

		/// <summary>
		/// IShelledSolid Get: GetBoundingSurface.
		/// </summary>
		/// <returns></returns>
		public ISurface GetBoundingSurface()
		{
			return mBoundingSurface;
		}

		/// <summary>
		/// IShelledSolid Set: SetBoundingSurface.
		/// </summary>
		/// <param name="BoundingSurface"></param>
		/// <returns></returns>
		public bool SetBoundingSurface(ISurface BoundingSurface)
		{
			mBoundingSurface = BoundingSurface;
			// Always true; the surface is not checked for closure or for null.
			return true;
		}

		/// <summary>
		/// It validates the construction of the class <see cref="ShelledSolid"/>.
		/// </summary>
		/// <returns> True if the class <see cref="ShelledSolid"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, so a shelled solid with no bounding surface still validates.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// Overload chosen at compile time from this class's type; derived types must override
			// to reach a more specific callback.
			handler.DDHandle(this);
		}

	}
}
