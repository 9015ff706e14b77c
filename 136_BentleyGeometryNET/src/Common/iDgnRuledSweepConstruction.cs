/*
 * Builds a ruled sweep by appending contours one at a time and setting the cap flag, then
 * validating.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IDgnRuledSweepConstruction : IDgnRuledSweep, IAnalyticSolid, ISolid, IGeometry
        {
        bool SetCapped (bool capped); 
        bool AddContour (ISweepable contour); 
        bool ValidateConstruction (); 
        }
    }
