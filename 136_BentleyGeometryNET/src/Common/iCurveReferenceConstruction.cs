/*
 * Sets a curve reference's parent curve and reversed flag, then validates; every member returns a
 * bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ICurveReferenceConstruction : ICurveReference, ICurve, ISweepable, IGeometry
        {
        bool SetReversed (bool reversed); 
        bool SetParentCurve (ICurve parentCurve); 
        bool ValidateConstruction (); 
        }
    }
