using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>A SurfaceByRuledSweep is used to create a ruled surface or mesh skinned over two cross sections.</para>
	/// <para>Compatible cross sections types are either a single line (curve) and a single point, or two line strings</para>
	/// <para>(curves) containing the same number of points. Both types of curves must lie in the same plane.
	/// RuledSweep creates a linear skin between the corresponding points on each section and can be</para>
	/// <para>used for creating twisted (HyperbolicParaboloid) or planar (Plane) skins. If the line strings contain
	/// more than two points then the result is a NURBS (NonUniformRationalBSplineSurface) skin.</para>
	/// <para>If the single line and the single point are not
	/// coplanar then the result is a Cone.</para>
	/// </summary>
	/// <remarks>
	/// A <see cref="SurfaceByRuledSweep"/> instance is an <see cref="ISurface"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SurfaceByRuledSweepBuilder"/>.</para>
	/// <para>To create a surface that lofts through multiple cross sections use BsplineSurface3d::CreateInterpolate (view in the MicroStation API documentation).</para>
	/// <para>Dispatch the <see cref="SurfaceByRuledSweep"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISurfaceByRuledSweep)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SurfaceByRuledSweep"/> is a C# implementation of <see cref="ISurfaceByRuledSweep"/>.</para>
	/// </remarks>
	/// <see cref="SurfaceByRuledSweepBuilder"/>
	[Serializable]
	public class SurfaceByRuledSweep : ISurfaceByRuledSweepConstruction
	{

		/// <summary>
		/// Null until the first AddSection; null means no sections and every reader must test for
		/// it.
		/// </summary>
		List<ISweepable> mSection;

		/// <summary>
		/// Passe a <see cref="SurfaceByRuledSweep"/>.
		/// </summary>
		public SurfaceByRuledSweep()
		{
			//nothing to init
		}


		/// <summary>
		/// ISurfaceByRuledSweep Set: AddSection.
		/// </summary>
		/// <param name="Section"></param>
		/// <returns></returns>
		public bool AddSection(ISweepable Section)
		{
			// The list is created lazily, so the null test is what makes the first add succeed.
			if (mSection == null)
			{
				mSection = new List<ISweepable>();
			}

			// Stored in call order with no type, count, point-count or coplanarity check; nulls
			// and duplicates are kept.
			mSection.Add(Section);

			// Always true, so an incompatible pair of sections cannot be detected here.
			return true;
		}

		/// <summary>
		///  ISurfaceByRuledSweep Get: Gets the count of sections.
		/// </summary>
		/// <returns></returns>
		public int GetSectionCount()
		{
			if (mSection != null)
				return mSection.Count;
			// Zero before any section is added; GetSectionCount returns it without creating the
			// list.
			return 0;
		}

		/// <summary>
		/// The sections.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ISweepable> Sections()
		{
			// An iterator, so nothing runs until enumeration; with no list it yields an empty
			// sequence.
			if (mSection != null)
			{
				// Adding a section while this is being enumerated makes the list throw on the next
				// step.
				foreach (var section in mSection)
				{
					yield return section;
				}
			}
		}


		/// <summary>
		/// It validates the construction of the class <see cref="SurfaceByRuledSweep"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SurfaceByRuledSweep"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, even with zero, one or more than two sections.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// Overload chosen at compile time from this type; subclasses must override to reach
			// their own callback.
			handler.DDHandle(this);
		}

	}
}
