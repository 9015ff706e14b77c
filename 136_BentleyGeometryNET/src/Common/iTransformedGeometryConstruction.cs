/*
 * Sets the transform and the wrapped geometry, then validates; each member returns a bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ITransformedGeometryConstruction : ITransformedGeometry, ISinglePoint, IPoint, IGeometry
        {
        bool SetTransform (DTransform3d transform); 
        bool SetGeometry (IGeometry geometry); 
        bool ValidateConstruction (); 
        }
    }
