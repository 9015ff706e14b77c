/*
 * Pairs one geometry with a DTransform3d and is treated as single point geometry.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ITransformedGeometry : ISinglePoint, IPoint, IGeometry
        {
        DTransform3d GetTransform (); 
        IGeometry GetGeometry ();
        }
    }
