using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// Represents a collection of <see cref="ISolid"/>s.
	/// </summary>
	/// <remarks>
	/// A <see cref="SolidGroup"/> instance is an <see cref="IAggregate"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SolidGroupBuilder"/>.</para>
	/// <para>Dispatch the <see cref="SolidGroup"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISolidGroup)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SolidGroup"/> is a C# implementation of <see cref="ISolidGroup"/>.</para>
	/// </remarks>
	/// <see cref="SolidGroupBuilder"/>
	[Serializable]
	public class SolidGroup : ISolidGroupConstruction
	{

		/// <summary>
		/// Null until the first AddSolid; readers treat null as an empty group.
		/// </summary>
		List<ISolid> mSolid;

		/// <summary>
		/// Passe a <see cref="SolidGroup"/>.
		/// </summary>
		public SolidGroup()
		{
			//nothing to init
		}


		/// <summary>
		/// ISolidGroup Set: AddSolid.
		/// </summary>
		/// <param name="solid"></param>
		/// <returns></returns>
		public bool AddSolid(ISolid solid)
		{
			// Lazy creation; an empty group never allocates a list.
			if (mSolid == null)
			{
				mSolid = new List<ISolid>();
			}

			// Null and repeated solids are stored as given, in order of addition.
			mSolid.Add(solid);

			return true;
		}

		/// <summary>
		/// ISolidGroup Get: Gets the count of solids in the group.
		/// </summary>
		/// <returns></returns>
		public int GetSolidCount()
		{
			if (mSolid != null)
				return mSolid.Count;
			// Zero when no solid has been added.
			return 0;
		}

		/// <summary>
		/// The solids in the group.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ISolid> Solids()
		{
			// Deferred iterator; it yields nothing when the list was never created, and adding
			// while enumerating makes the list throw.
			if (mSolid != null)
			{
				foreach (var solid in mSolid)
				{
					yield return solid;
				}
			}
		}


		/// <summary>
		/// It validates the construction of the class <see cref="SolidGroup"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SolidGroup"/> is validated.</returns>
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
			// Overload bound at compile time; derived types override to dispatch further.
			handler.DDHandle(this);
		}

	}
}
