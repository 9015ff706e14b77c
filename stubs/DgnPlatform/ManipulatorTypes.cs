// Stands in for the CAD platform's native core: the native names that 010 (Bentley.ModelingFramework.MicrostationTools)
// names in its manipulator and agenda-listener signatures (a button event of the host's view input, the agenda's
// operation and modify codes, the clipboard's data object), as opaque structs and enums.
#pragma warning disable 0649, 0169
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnButtonEvent {
    }
    public enum AgendaOperation {  }
    public enum AgendaModify {  }
    }

public unsafe partial struct IDataObject {
}
