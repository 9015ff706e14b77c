/*
 * Builds a geometry group by adding members, then validating the result.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IGroupConstruction : IGroup, IAggregate, IGeometry
        {
        bool AddMember (IGeometry member);
        bool ValidateConstruction (); 
        }
    }
