/*
 * Base of all geometry types; NativeGeometry exposes the underlying object as an untyped value.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IGeometry : IExtendable
	{
		object NativeGeometry
		{
			get;
        }
	}
}
