/*
 * Builds a curve group by adding ICurve members, then validating with ValidateConstruction.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ICurveGroupConstruction : ICurveGroup, IAggregate, ICurve, ISweepable, IGeometry
        {
        bool AddCurve (ICurve curve);
        bool ValidateConstruction (); 
        }
    }
