namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// The unbounded surface a face lies on; the face's loops trim it.
    /// </summary>
    public abstract class Surface
    {
    }
}
