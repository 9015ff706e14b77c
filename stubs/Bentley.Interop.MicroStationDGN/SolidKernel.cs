// Stands in for the CAD host's solid-kernel assemblies (Bentley.Solids.Common body topology and
// Bentley.Parasolid.UTL), whose objects exist only inside the host process.
namespace Bentley.Solids.Common
{
    /// <summary>A solid body of the host's kernel.</summary>
    public interface IBody
    {
    }

    /// <summary>A face of a kernel body.</summary>
    public interface IFace
    {
    }

    /// <summary>An edge of a kernel body.</summary>
    public interface IEdge
    {
    }
}

namespace Bentley.Parasolid.UTL
{
    /// <summary>How the kernel's debug display colours the bodies it draws.</summary>
    public class Coloring
    {
    }
}
