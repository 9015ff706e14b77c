// Stands in for the CAD host's native types that the plant modeller API (012) names (its C++/CLI half passes them
// by pointer): dynamic view settings, the raw element, message priorities, configuration-variable levels, and the
// C++ standard-library and marshalling helpers of its native code. Opaque: nothing reads their fields.
namespace Bentley.DgnPlatform
{
    public unsafe partial struct DynamicViewSettings { public void* data; }
    public unsafe partial struct MSElement { public void* data; }
    public enum OutputMessagePriority { None = 0, Error = 10, Warning = 11, Info = 12, Debug = 13 }
    public enum ConfigurationVariableLevel { Predefined = -2, System = 0, Application = 1, Site = 2, Project = 3, User = 4 }
}

namespace std
{
    public unsafe partial struct ae { public void* data; }
    public unsafe partial struct am { public void* data; }
    public unsafe partial struct ad { public void* data; }
    public unsafe partial struct ElementTypeVector { public void* data; }
    public unsafe partial struct ElementList { public void* data; }
}

namespace msclr
{
    public unsafe partial struct aj { public void* handle; }
}
