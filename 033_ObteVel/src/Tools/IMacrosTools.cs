/*
 * Declares the rectangular tool width and whether a rotating blade exists.
 */
namespace ObteVel.Tools
{
    public interface IMacrosTools
    {
        double RectangularToolWidth();
        bool HasRotatingBlade();
    }
}
