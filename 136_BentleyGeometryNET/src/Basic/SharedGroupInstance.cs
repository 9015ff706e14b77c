using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// <para>Represents an instance of a SharedGroup. SharedGroups and the elements which use them require much lower memory and resources. </para>
	/// </summary>
	/// <remarks>
	/// A <see cref="SharedGroupInstance"/> instance is an <see cref="ISinglePoint"/> <see cref="IGeometry"/> object.
	/// <para>Construct this with <see cref="SharedGroupInstanceBuilder"/>.</para>
	/// <para>Dispatch the <see cref="SharedGroupInstance"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(ISharedGroupInstance)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="SharedGroupInstance"/> is a C# implementation of <see cref="ISharedGroupInstance"/>.</para>
	/// </remarks>
	/// <see cref="SharedGroupInstanceBuilder"/>
	[Serializable]
	public class SharedGroupInstance : ISharedGroupInstanceConstruction
	{

		/// <summary>
		/// Nothing here ties this name to an existing definition; a missing or misspelt name is
		/// stored unchanged.
		/// </summary>
		private string       mSharedGroupName;
		/// <summary>
		/// A struct field, so before SetTransform it holds the default value of the type, not a
		/// transform chosen by the caller.
		/// </summary>
		private DTransform3d mTransform;

		/// <summary>
		/// Passe a <see cref="SharedGroupInstance"/>.
		/// </summary>
		public SharedGroupInstance()
		{
			//nothing to init
		}

		/// <summary>
		/// ISharedGroupInstance Get: GetSharedGroupName.
		/// </summary>
		/// <returns></returns>
		public string GetSharedGroupName()
		{
			return mSharedGroupName;
		}

		/// <summary>
		/// ISharedGroupInstance Set: SetSharedGroupName.
		/// </summary>
		/// <param name="sharedGroupName"></param>
		/// <returns></returns>
		public bool SetSharedGroupName(string sharedGroupName)
		{
			mSharedGroupName = sharedGroupName;
			return true;
		}

		/// <summary>
		/// ISharedGroupInstance Get: GetTransform.
		/// </summary>
		/// <returns></returns>
		public DTransform3d GetTransform()
		{
			// The returned value is a struct, so callers get a copy and changing it does not alter
			// this instance.
			return mTransform;
		}

		/// <summary>
		/// ISharedGroupInstance Set: SetTransform.
		/// </summary>
		/// <param name="transform"></param>
		/// <returns></returns>
		public bool SetTransform(DTransform3d transform)
		{
			mTransform = transform;
			// Always true; the transform is not checked for being invertible or well formed.
			return true;
		}

		/// <summary>
		/// It validates the construction of the class <see cref="SharedGroupInstance"/>.
		/// </summary>
		/// <returns> True if the class <see cref="SharedGroupInstance"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, even when the shared group name is still null.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// Bound at compile time to the DDHandle overload for this type; a subclass must
			// override to pick its own.
			handler.DDHandle(this);
		}

	}
}
