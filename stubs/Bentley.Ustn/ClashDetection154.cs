// Stands in for the host's C API types that the interference manager add-in (154) names in its callbacks: file-save,
// change-track and undo notifications, and the component view's display context. The stand-in host raises none of
// these notifications.
namespace Bentley.Ustn
    {
    /// <summary>When a file-save notification comes: before or after the changes are written.</summary>
    public enum ProcessChangesWhen { Before = 0, After = 1 }

    /// <summary>Whether the file being saved has changes.</summary>
    public enum DgnFileChangesFlag { NoChanges = 0, HasChanges = 1 }

    /// <summary>Why a file is saved.</summary>
    public enum DgnSaveReasons { None = 0, UserInitiated = 1, FileClose = 2, FileSaveAs = 3, AutoSave = 4 }

    /// <summary>What an element change did (the first member of a change-track notification's info).</summary>
    public enum CHANGE_TRACK_Action { Add = 1, Delete = 2, Modify = 3, ModifyFence = 4 }

    /// <summary>Who undid or redid a change.</summary>
    public enum CHANGE_TRACK_Source { Undo = 0, Redo = 1 }

    /// <summary>The change-track notifications a task can ask for.</summary>
    public enum CHANGE_TRACK_Callbacks { Track = 1, Undo = 2 }

    /// <summary>A change-track notification's info: the action first.</summary>
    public partial struct changeTrackInfo { public CHANGE_TRACK_Action action; }
    }

namespace Bentley.ComponentView
    {
    /// <summary>The component view's display context (the elements a panel shows apart); the stand-in host draws nothing.</summary>
    public partial struct ComponentViewContext { internal int handle; }
    }
