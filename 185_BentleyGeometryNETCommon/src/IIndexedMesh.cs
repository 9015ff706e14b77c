/*
 * Read-only indexed mesh. It holds four data lists: coordinates, 2D parameters, normals, and
 * colors stored as DVector3d. Each list has its own int index list, and every list is exposed as a
 * count plus an enumeration.
 */
using Bentley.Collections;
using Bentley.Collections.Generic;
using Bentley.GeometryNET.Structs;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
	public interface IIndexedMesh : ISurface , IGeometry , IExtendable
	{
		int GetCoordCount();
        IEnumerable<DPoint3d> Coords();
        int GetCoordIndexCount();
        IEnumerable<int> CoordIndexs();
        int GetParamCount();
        IEnumerable<DPoint2d> Params();
        int GetParamIndexCount();
        IEnumerable<int> ParamIndexs();
        int GetNormalCount();
        IEnumerable<DVector3d> Normals();
        int GetNormalIndexCount();
        IEnumerable<int> NormalIndexs();
        int GetColorCount();
        IEnumerable<DVector3d> Colors();
        int GetColorIndexCount();
        IEnumerable<int> ColorIndexs();
    }
}
