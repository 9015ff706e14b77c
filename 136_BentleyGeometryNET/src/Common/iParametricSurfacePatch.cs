/*
 * Reads a patch as a parametric surface, its curve chains with a count, and a LoopType; the
 * LoopType enum is declared alongside with values 0 and 1.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IParametricSurfacePatch : ISurface, ISweepable, IGeometry
        {
        LoopType GetLoopType (); 
        IParametricSurface GetSurface (); 
        int GetCurveChainCount ();
        IEnumerable<ICurveChain> CurveChains (); 
        }
    public enum LoopType
        {
        Parity = 0,
        InteriorToLeft = 1
        }
    }
