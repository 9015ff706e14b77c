/*
 * Builds a spiral by setting its type string, start and end points, bearings, curvatures and an
 * IGeometry, then validating; every member returns a bool, and nothing declared here orders the
 * setters.
 */
using System;

namespace Bentley.GeometryNET.Common
    {
    public interface ISpiralConstruction : ISpiral, IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        bool SetSpiralType (String spiralType); 
        bool SetStartPoint (DPoint3d startPoint); 
        bool SetStartBearing (Angle startBearing); 
        bool SetStartCurvature (double startCurvature);
        bool SetEndPoint (DPoint3d endPoint); 
        bool SetEndBearing (Angle endBearing); 
        bool SetEndCurvature (double endCurvature); 
        bool SetGeometry (IGeometry geometry); 
        bool ValidateConstruction (); 
        }
    }
