/*
 * Declares the two output modes, Shape and Cut.
 */
namespace ObteVel.EntityClasses
{
    public enum OutputMode
    {
        Shape,
        Cut
    }
}
