/*
 * Wraps a parent curve with a reversed flag, and is itself usable as a curve.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ICurveReference : ICurve, ISweepable, IGeometry
        {
        bool GetReversed (); 
        ICurve GetParentCurve (); 
        }
    }
