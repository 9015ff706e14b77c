/*
 * Reads a curve vector as an integer boundary type plus members, which may themselves be curve
 * vectors.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IDgnCurveVector : ISweepable, IDgnCurveVectorMember, IGeometry
        {
        int GetBoundaryType (); 
        int GetMemberCount ();
        IEnumerable<IDgnCurveVectorMember> Members (); 
        }
    }
