/*
 * Sets an operation's name, adds its members, then validates it.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IOperationConstruction : IOperation , IGeometry , IExtendable
	{
		bool SetName (string name);
		bool AddMember (IGeometry member);
		bool ValidateConstruction ();
	}
}
