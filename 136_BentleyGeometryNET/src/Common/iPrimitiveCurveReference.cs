/*
 * Wraps a parent primitive curve with a reversed flag, while itself being a primitive curve.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IPrimitiveCurveReference : IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        bool GetReversed (); 
        IPrimitiveCurve GetParentCurve (); 
        }
    }
