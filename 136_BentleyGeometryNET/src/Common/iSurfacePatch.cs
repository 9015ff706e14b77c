/*
 * Describes a patch by one exterior curve chain and a counted sequence of hole chains.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ISurfacePatch : ISurface, ISweepable, IGeometry
        {
        ICurveChain GetExteriorLoop (); 
        int GetHoleLoopCount ();
        IEnumerable<ICurveChain> HoleLoops (); 
        }
    }
