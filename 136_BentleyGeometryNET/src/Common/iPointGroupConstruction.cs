/*
 * Builds a point group by adding IPoint members, then validating the result.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IPointGroupConstruction : IPointGroup, IAggregate, IPoint, IGeometry
        {
        bool AddMember (IPoint member); 
        bool ValidateConstruction (); 
        }
    }
