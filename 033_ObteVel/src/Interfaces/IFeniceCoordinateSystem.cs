/*
 * Declares the per-shape contract for the axis direction of a face and its four scribe limits. The
 * limits are computed from a tool diameter and an edge limit or tolerance, and the right limit
 * also takes the piece length.
 */
using ObteVel.Enums;
namespace ObteVel.Interfaces
{
    public interface IFeniceCoordinateSystem
    {
        AxisDirection Direction(TALLENEX.StruCam.Face face);
        double ScribeBottomLimit(TALLENEX.StruCam.Face face, double toolDiameter, double edgeLimit);
        double ScribeTopLimit(TALLENEX.StruCam.Face face, double toolDiameter, double edgeLimit);
        double ScribeLeftLimit(TALLENEX.StruCam.Face face, double toolDiameter, double edgeTolerance);
        double ScribeRightLimit(TALLENEX.StruCam.Face face, double length, double toolDiameter, double edgeTolerance);
    }
}
