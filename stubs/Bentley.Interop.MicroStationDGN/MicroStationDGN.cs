// Stands in for the CAD host's COM interop assembly Bentley.Interop.MicroStationDGN: the host's
// point struct and the element, model and level objects, which exist only inside the host process.
namespace Bentley.Interop.MicroStationDGN
{
    /// <summary>A point of the host API: three public coordinate fields.</summary>
    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;
    }

    /// <summary>An element of a design model (held by the host).</summary>
    public interface Element
    {
    }

    /// <summary>A design model of the host.</summary>
    public interface ModelReference
    {
    }

    /// <summary>A drawing level of the host.</summary>
    public interface Level
    {
    }
}
