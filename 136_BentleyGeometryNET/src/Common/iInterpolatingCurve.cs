/*
 * Describes an interpolating curve by its points and knots, each with a count, plus integer end
 * condition and knot codes and start and end vectors.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IInterpolatingCurve : IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        int GetEndConditionCode (); 
        int GetKnotCode (); 
        DVector3d GetStartVector (); 
        DVector3d GetEndVector (); 
        int GetPointCount ();
        IEnumerable<DPoint3d> Points (); 
        int GetKnotCount (); 
        IEnumerable<double> Knots (); 
        }
    }
