using AC.DSTV;
using ObteVel.Interfaces;

namespace ObteVel.CoordinateSystem
{
    /// <summary>
    /// Picks the scribing limits of a piece's shape: I sections keep clear of the flanges, box
    /// sections use their width and height, every other shape is treated as a plate.
    /// </summary>
    public static class FactoryShapeChoice
    {
        public static IFeniceCoordinateSystem GetShapeObject(DstvHeader header)
        {
            switch (header.Shape)
            {
                case DstvUtility.Shape.UB:
                case DstvUtility.Shape.I1:
                    return new UBShapeCoordinateSystem(header);
                case DstvUtility.Shape.RHS:
                    return new RHSCoordinateSystem(header);
                default:
                    return new PlateCoordinateSystem(header);
            }
        }
    }
}
