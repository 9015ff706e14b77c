/*
 * Root contract: every geometry type must accept an AbstractDDHandler through DispatchToDDHandler.
 */
namespace Bentley.GeometryNET.Common
{
    public interface IGeometry
    {
        void DispatchToDDHandler (AbstractDDHandler handler);
    }
}
