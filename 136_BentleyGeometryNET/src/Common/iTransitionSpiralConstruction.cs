/*
 * Builds a transition spiral by setting its type, placement, bearings, radii, active fractions and
 * geometry, then validating; every member returns a bool. Unlike the plain spiral, it takes radii
 * and a placement instead of curvatures and end points.
 */
using System;

namespace Bentley.GeometryNET.Common
    {
    public interface ITransitionSpiralConstruction : ITransitionSpiral, IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        bool SetSpiralType (String spiralType);
        bool SetPlacement (IPlacement placement);
        bool SetStartBearing (Angle startBearing);
        bool SetStartRadius (double startRadius);
        bool SetEndBearing (Angle endBearing);
        bool SetEndRadius (double endRadius);
        bool SetActiveStartFraction (double activeStartFraction);
        bool SetActiveEndFraction (double activeEndFraction);
        bool SetGeometry (IGeometry geometry);
        bool ValidateConstruction (); 
        }
    }
