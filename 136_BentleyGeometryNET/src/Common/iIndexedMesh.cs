/*
 * Exposes an indexed mesh as four channels (coordinates, uv params, normals and colors), each with
 * a value sequence, an index sequence and a count for each; colors come back as DVector3d triples.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IIndexedMesh : ISurface, ISweepable, IGeometry
        {
        int GetCoordCount (); 
        IEnumerable<DPoint3d> Coords (); 
        int GetCoordIndexCount (); 
        IEnumerable<int> CoordIndexs (); 
        int GetParamCount ();
        IEnumerable<DPoint2d> Params (); 
        int GetParamIndexCount (); 
        IEnumerable<int> ParamIndexs (); 
        int GetNormalCount (); 
        IEnumerable<DVector3d> Normals (); 
        int GetNormalIndexCount (); 
        IEnumerable<int> NormalIndexs (); 
        int GetColorCount (); 
        IEnumerable<DVector3d> Colors (); 
        int GetColorIndexCount (); 
        IEnumerable<int> ColorIndexs (); 
        }
    }
