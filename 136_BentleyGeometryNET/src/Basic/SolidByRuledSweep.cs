using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>A SolidByRuledSweep represents a solid formed as the result of "hulling" a sequence of sections.</para>
	/// <para>To make the solid, place two or more planar regions in 3D space (the
	/// eligible sections) and call ruledSweep to create the connecting solid.</para>
	/// <para>NOTE: Regions must be parallel.</para>
	/// </summary>
	/// <remarks>
	/// A <see cref="SolidByRuledSweep"/> instance is an <see cref="ISolid"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SolidByRuledSweepBuilder"/>.</para>
	/// <para>Dispatch the <see cref="SolidByRuledSweep"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISolidByRuledSweep)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SolidByRuledSweep"/> is a C# implementation of <see cref="ISolidByRuledSweep"/>.</para>
	/// </remarks>
	/// <see cref="SolidByRuledSweepBuilder"/>
	[Serializable]
	public class SolidByRuledSweep : ISolidByRuledSweepConstruction
	{

		/// <summary>
		/// Created lazily on the first AddSection, so it is null until then; readers must handle
		/// null as meaning no sections.
		/// </summary>
		List<ISweepable> mSection;

		/// <summary>
		/// Passe a <see cref="SolidByRuledSweep"/>.
		/// </summary>
		public SolidByRuledSweep()
		{
			//nothing to init
		}


		/// <summary>
		/// ISolidByRuledSweep Set: AddSection.
		/// </summary>
		/// <param name="Section"></param>
		/// <returns></returns>
		public bool AddSection(ISweepable Section)
		{
			// Lazy creation keeps empty sweeps free of any list; every reader must keep its null
			// check.
			if (mSection == null)
			{
				mSection = new List<ISweepable>();
			}

			// Null and duplicate sections are both stored, and insertion order is the section
			// order.
			mSection.Add(Section);

			return true;
		}

		/// <summary>
		/// ISolidByRuledSweep Get: Gets the count of sections.
		/// </summary>
		/// <returns></returns>
		public int GetSectionCount()
		{
			if (mSection != null)
				return mSection.Count;
			// Zero when no section was ever added, matching an empty list.
			return 0;
		}

		/// <summary>
		/// The sections.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ISweepable> Sections()
		{
			// Yields nothing when the list was never created, so callers see an empty sequence
			// rather than null.
			if (mSection != null)
			{
				foreach (var section in mSection)
				{
					yield return section;
				}
			}
		}

		/// <summary>
		/// It validates the construction of the class <see cref="SolidByRuledSweep"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SolidByRuledSweep"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, even with fewer than two sections or with non-parallel regions.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// Overload bound at compile time; override in derived types to dispatch to their own
			// callback.
			handler.DDHandle(this);
		}

	}
}
