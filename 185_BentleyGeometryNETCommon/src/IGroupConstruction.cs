/*
 * Adds any IGeometry as a member, then validates the group.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IGroupConstruction : IGroup , IAggregate , IGeometry , IExtendable
	{
		bool AddMember (IGeometry member);
		bool ValidateConstruction ();
	}
}
