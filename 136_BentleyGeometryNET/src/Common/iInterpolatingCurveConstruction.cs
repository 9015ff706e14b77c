/*
 * Builds an interpolating curve by setting its codes and end vectors and appending points and
 * knots one at a time, then validating; each call returns a bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IInterpolatingCurveConstruction : IInterpolatingCurve, IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        bool SetEndConditionCode (int endConditionCode); 
        bool SetKnotCode (int knotCode);
        bool SetStartVector (DVector3d startVector); 
        bool SetEndVector (DVector3d endVector); 
        bool AddPoint (DPoint3d Point);
        bool AddKnot (double Knot); 
        bool ValidateConstruction ();
        }
    }
