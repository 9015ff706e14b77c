using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>Represents the definition of a SharedGroup. SharedGroups and the elements which use them require much lower memory and resources. </para>
	/// </summary>
	/// <remarks>
	/// A <see cref="SharedGroupDef"/> instance is an <see cref="IAggregate"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SharedGroupDefBuilder"/>.</para>
	/// <para>Dispatch the <see cref="SharedGroupDef"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISharedGroupDef)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SharedGroupDef"/> is a C# implementation of <see cref="ISharedGroupDef"/>.</para>
	/// </remarks>
	/// <see cref="SharedGroupDefBuilder"/>
	[Serializable]
	public class SharedGroupDef : ISharedGroupDefConstruction
	{

		/// <summary>
		/// Null until SetName is called; any empty or duplicate name is accepted as given.
		/// </summary>
		private string              mName;
		/// <summary>
		/// Holds the caller's object, not a copy, so later changes to it show through GetGeometry.
		/// </summary>
		private IGeometry           mGeometry;

		/// <summary>
		/// Passe a <see cref="SharedGroupDef"/>.
		/// </summary>
		public SharedGroupDef()
		{
			//nothing to init
		}



		/// <summary>
		/// ISharedGroupDef Get: GetName.
		/// </summary>
		/// <returns></returns>
		public string GetName()
		{
			return mName;
		}

		/// <summary>
		/// ISharedGroupDef Set: SetName.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool SetName(string name)
		{
			mName = name;
			// Always true whatever the name, so the result cannot signal an invalid or duplicate
			// name.
			return true;
		}


		/// <summary>
		/// ISharedGroupDef Get: GetGeometry.
		/// </summary>
		/// <returns></returns>
		public IGeometry GetGeometry()
		{
			return mGeometry;
		}

		/// <summary>
		/// ISharedGroupDef Set: SetGeometry.
		/// </summary>
		/// <param name="geometry"></param>
		/// <returns></returns>
		public bool SetGeometry(IGeometry geometry)
		{
			mGeometry = geometry;
			return true;
		}


		/// <summary>
		/// It validates the construction of the class <see cref="SharedGroupDef"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SharedGroupDef"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, even with a null name or null geometry, so neither field is guaranteed
			// set after validation.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// The overload is bound at compile time to this type; subclasses must override to
			// dispatch to their own callback.
			handler.DDHandle(this);
		}

	}
}
