using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// Represents a collection of <see cref="ISurface"/>s.
	/// </summary>
	/// <remarks>
	/// A <see cref="SurfaceGroup"/> instance is an <see cref="IAggregate"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SurfaceGroupBuilder"/>.</para>
	/// <para>Dispatch the <see cref="SurfaceGroup"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISurfaceGroup)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SurfaceGroup"/> is a C# implementation of <see cref="ISurfaceGroup"/>.</para>
	/// </remarks>
	/// <see cref="SurfaceGroupBuilder"/>
	[Serializable]
	public class SurfaceGroup : ISurfaceGroupConstruction
	{

		/// <summary>
		/// Null until the first AddSurface; every reader treats null as no surfaces.
		/// </summary>
		List<ISurface> mSurface;

		/// <summary>
		/// Passe a <see cref="SurfaceGroup"/>.
		/// </summary>
		public SurfaceGroup()
		{
			//nothing to init
		}


		/// <summary>
		/// ISurfaceGroup Set: AddSurface.
		/// </summary>
		/// <param name="surface"></param>
		/// <returns></returns>
		public bool AddSurface(ISurface surface)
		{
			if (mSurface == null)
			{
				// Created on first use, so an empty group holds no list.
				mSurface = new List<ISurface>();
			}

			// Order of addition is kept; null and duplicate surfaces are accepted.
			mSurface.Add(surface);

			return true;
		}
		
		/// <summary>
		/// ISurfaceGroup Get: Gets the count of surfaces in the group.
		/// </summary>
		/// <returns></returns>
		public int GetSurfaceCount()
		{
			if (mSurface != null)
				return mSurface.Count;
			// Zero when nothing was added, consistent with Surfaces yielding nothing.
			return 0;
		}

		/// <summary>
		/// The surfaces in the group.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ISurface> Surfaces()
		{
			// Deferred iterator; with no list it yields an empty sequence, and adding during
			// enumeration makes the list throw.
			if (mSurface != null)
			{
				foreach (var surface in mSurface)
				{
					yield return surface;
				}
			}
		}

		/// <summary>
		/// It validates the construction of the class <see cref="SurfaceGroup"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SurfaceGroup"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, so an empty group validates.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// The overload is fixed at compile time; subclasses override to dispatch to their own
			// callback.
			handler.DDHandle(this);
		}

	}
}
