/*
 * Sets the reversed flag and parent primitive curve of a reference, then validates; each member
 * returns a bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IPrimitiveCurveReferenceConstruction : IPrimitiveCurveReference, IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        bool SetReversed (bool reversed);
        bool SetParentCurve (IPrimitiveCurve parentCurve);
        bool ValidateConstruction (); 
        }
    }
