/*
 * Describes a transition spiral by a type string, a placement, start and end bearings and radii,
 * and active start and end fractions, plus an attached IGeometry.
 */
using System;

namespace Bentley.GeometryNET.Common
    {
    public interface ITransitionSpiral : IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        String GetSpiralType (); 
        IPlacement GetPlacement ();
        Angle GetStartBearing (); 
        double GetStartRadius (); 
        Angle GetEndBearing (); 
        double GetEndRadius (); 
        double GetActiveStartFraction (); 
        double GetActiveEndFraction (); 
        IGeometry GetGeometry ();
        }
    }
