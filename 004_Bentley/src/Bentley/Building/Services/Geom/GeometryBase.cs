/*
 * Declares an empty public class with no fields or methods.
 */
namespace Bentley.Building.Services.Geom
{
    public class GeometryBase
    {
    }
}
