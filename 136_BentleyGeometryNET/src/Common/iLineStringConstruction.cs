/*
 * Builds a line string by appending points one at a time, then validating.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ILineStringConstruction : ILineString, IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        bool AddPoint (DPoint3d Point);
        bool ValidateConstruction (); 
        }
    }
