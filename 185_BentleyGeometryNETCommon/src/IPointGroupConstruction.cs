/*
 * Adds any IPoint as a member, then validates the group.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IPointGroupConstruction : IPointGroup , IAggregate , IPoint , IGeometry , IExtendable
	{
		bool AddMember (IPoint member);
		bool ValidateConstruction ();
	}
}
