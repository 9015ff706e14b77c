/*
 * Builds a ruled-sweep solid by appending sections, then validating the result.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISolidByRuledSweepConstruction : ISolidByRuledSweep, ISolid, IGeometry
        {
        bool AddSection (ISweepable Section); 
        bool ValidateConstruction (); 
        }
    }
