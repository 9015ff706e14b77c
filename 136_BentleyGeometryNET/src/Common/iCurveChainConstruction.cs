/*
 * Builds a curve chain one primitive curve at a time, then validates it.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ICurveChainConstruction : ICurveChain, ICurve, ISweepable, IGeometry
        {
        bool AddCurve (IPrimitiveCurve curve);
        bool ValidateConstruction (); 
        }
    }
