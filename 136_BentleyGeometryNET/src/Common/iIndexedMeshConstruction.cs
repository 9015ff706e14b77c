/*
 * Builds an indexed mesh by appending values and indices to the coordinate, param, normal and
 * color channels separately, then validating; each call returns a bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IIndexedMeshConstruction : IIndexedMesh, ISurface, ISweepable, IGeometry
        {
        bool AddCoord (DPoint3d xyz); 
        bool AddCoordIndex (int coordIndex); 
        bool AddParam (DPoint2d uv);
        bool AddParamIndex (int paramIndex);  
        bool AddNormal (DVector3d normal);
        bool AddNormalIndex (int normalIndex);  
        bool AddColor (DVector3d color); 
        bool AddColorIndex (int colorIndex);  
        bool ValidateConstruction (); 
        }
    }
