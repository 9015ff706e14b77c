// The native types of the schedule linker's C++ half (not shipped), as the mixed assembly names them in the global
// namespace: the animator's model, schedule and task records, the task property codes and formats, the progress
// dialog and the settings handler, and the host's message priorities. Written from the managed code's uses.

/// <summary>The host's animation model (opaque).</summary>
public partial struct IAnimationModel { internal int handle; }

/// <summary>The schedule of an animation model (opaque).</summary>
public partial struct IAnimationScheduleData { internal int handle; }

/// <summary>A task of a schedule: its id, then its properties as text, indexed by task property code.</summary>
public unsafe partial struct TaskInfo
{
    public uint taskId;
    public char** properties;
    public int propertyCount;
}

/// <summary>
/// The task property codes (0 to 94, the range parseCodeSnippet accepts); the managed code names these.
/// </summary>
public enum TaskInfoType : int
{
    ID = 0,
    NAME = 1,
    DESCRIPTION = 2,
    START = 3,
    FINISH = 4,
    DURATION = 5,
    LAST = 94,
}

/// <summary>The task properties that the linker reads by name.</summary>
public enum ScheduleAnimationProperty : uint
{
    NAME = TaskInfoType.NAME,
}

/// <summary>How a task property's text is stored.</summary>
public enum TaskInfoFormat : int
{
    STRING = 0,
    NUMBER = 1,
    DATETIME = 2,
}

/// <summary>The add-in's progress dialog: 9 bytes in, the flag the dialog sets when the user cancels.</summary>
public partial struct ProgressBarDialogMgr
{
    internal double fraction;
    internal byte state;
    internal byte canceled;
}

/// <summary>The element handler that keeps the linker settings (opaque).</summary>
public partial struct SettingsElementHandler { internal int handle; }

/// <summary>An element handler's id: major and minor in one 32-bit value.</summary>
public partial struct ElemHandlerId { internal uint id; }

/// <summary>The priority of a message the host shows.</summary>
public enum OutputMessagePriority
{
    None = 0,
    Error = 10,
    Warning = 11,
    Info = 12,
    Success = 13,
}
