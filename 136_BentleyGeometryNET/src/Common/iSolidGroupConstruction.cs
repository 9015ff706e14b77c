/*
 * Builds a solid group by adding solids one at a time, then validating.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISolidGroupConstruction : ISolidGroup, IAggregate, ISolid, IGeometry
        {
        bool AddSolid (ISolid solid);
        bool ValidateConstruction (); 
        }
    }
