/*
 * Describes a spiral by a type string, start and end points, bearings and curvatures, plus an
 * attached geometry returned as IGeometry.
 */
using System;

namespace Bentley.GeometryNET.Common
    {
    public interface ISpiral : IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        String GetSpiralType (); 
        DPoint3d GetStartPoint (); 
        Angle GetStartBearing (); 
        double GetStartCurvature ();
        DPoint3d GetEndPoint (); 
        Angle GetEndBearing (); 
        double GetEndCurvature (); 
        IGeometry GetGeometry ();
        }
    }
