/*
 * Builds an indexed mesh by appending coordinates, parameters, normals and colors together with
 * their index lists, then calling ValidateConstruction.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IIndexedMeshConstruction : IIndexedMesh , ISurface , IGeometry , IExtendable
	{
		bool AddCoord (DPoint3d xyz);
		bool AddCoordIndex (int id);
		bool AddParam (DPoint2d uv);
		bool AddParamIndex (int id);
		bool AddNormal (DVector3d normal);
		bool AddNormalIndex (int id);
		bool AddColor (DVector3d color);
		bool AddColorIndex (int id);
		bool ValidateConstruction ();
	}
}
