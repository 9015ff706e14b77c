/*
 * Builds a point chain by appending single points, then validating.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IPointChainConstruction : IPointChain, IPoint, IGeometry
        {
        bool AddPoint (ISinglePoint Point); 
        bool ValidateConstruction (); 
        }
    }
