// The schedule linker's native half (C++, not shipped) as the managed code calls it through Module1: task records,
// task property formats and animator times, the linker settings kept with the animation model, the file prompt,
// the elements that hold an EC instance, shared cells on a level, and the progress dialog. What it asks of the host
// goes through the host stand-in (stubs/Bentley.MicroStation/ScheduleLinkerNativeModule.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Bentley;
using Bentley.DgnPlatform.Store;
using Bentley.ECSystem.Repository;
using Bentley.ScheduleLinker;
using Bentley.Ustn;

internal partial class Module1
  {
  /// <summary>The host's undo/redo events name the change in the session's own kinds (same values).</summary>
  internal static bool isScheduleCreatedOrDeleted (Bentley.Internal.MicroStation.ChangeTrackKind change, IntPtr newPtr, IntPtr oldPtr)
    {
    return isScheduleCreatedOrDeleted ((ChangeTrackKind)(int)change, newPtr, oldPtr);
    }

  static readonly unsafe char* s_empty = (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni (string.Empty);

  /// <summary>The text of a task property (empty when the task has none).</summary>
  internal static unsafe char* sa (TaskInfo* task, uint taskProperty)
    {
    if (null == task->properties || taskProperty >= (uint)task->propertyCount || null == task->properties[taskProperty])
      return s_empty;
    return task->properties[taskProperty];
    }

  /// <summary>The task's id.</summary>
  internal static unsafe uint* sb (TaskInfo* task)
    {
    return &task->taskId;
    }

  /// <summary>Start and finish are dates, and so is a duration (as an animator time span); other properties are text.</summary>
  internal static int mdlSchedule_getTaskInfoFormat (uint taskProperty)
    {
    switch ((TaskInfoType)taskProperty)
      {
      case TaskInfoType.START:
      case TaskInfoType.FINISH:
      case TaskInfoType.DURATION:
        return (int)TaskInfoFormat.DATETIME;
      case TaskInfoType.ID:
        return (int)TaskInfoFormat.NUMBER;
      default:
        return (int)TaskInfoFormat.STRING;
      }
    }

  /// <summary>An animator time: milliseconds since 1 January 1970 (UTC), as local time.</summary>
  internal static DateTime getDateTimeFromAnimationTime (ulong animationTime)
    {
    return new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds (animationTime).ToLocalTime ();
    }

  /// <summary>The linker kept with the active animation model, or null when there is no animation model or no linker.</summary>
  internal static unsafe ScheduleLinker getLinkerFromAnimationModel ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool reportErrors)
    {
    using (AnimationModelProvider provider = new AnimationModelProvider ())
      {
      if (!provider.HasAnimation)
        return null;
      string settings = mdlAnimate_getLinkerSettings (provider.AnimationModel);
      if (null == settings)
        return null;
      ScheduleLinker linker = new ScheduleLinker ();
      using (MemoryStream stream = new MemoryStream (Encoding.UTF8.GetBytes (settings)))
        if (linker.ReadFromStream (stream))
          return linker;
      if (reportErrors)
        Utility.LocalizeAndShowMessage ("Message_NoLinkerSettings", OutputMessagePriority.Error);
      return null;
      }
    }

  /// <summary>Keeps the linker with the active animation model (undoable under the localized text of undoKey).</summary>
  internal static unsafe void writeLinkerToAnimationModel (ScheduleLinker linker, string undoKey)
    {
    using (AnimationModelProvider provider = new AnimationModelProvider ())
      {
      if (!provider.HasAnimation)
        return;
      using (MemoryStream stream = new MemoryStream ())
        {
        linker.WriteToStream (stream);
        if (0 != mdlAnimate_setLinkerSettings (provider.AnimationModel, Encoding.UTF8.GetString (stream.ToArray ())))
          ScheduleLinkerAddIn.Log.error (Localization.GetString (undoKey));
        }
      }
    }

  /// <summary>Asks for a linker file to open or create; null when the user cancels.</summary>
  internal static string PromptForFile (string title, FileOperation operation)
    {
    string filter = string.Format ("{0} (*.{1})|*.{1}", ScheduleLinkerFileType.Description, ScheduleLinkerFileType.Extension);
    using (FileDialog dialog = FileOperation.Open == operation ? (FileDialog)new OpenFileDialog () : new SaveFileDialog ())
      {
      dialog.Title = title;
      dialog.Filter = filter;
      return DialogResult.OK == dialog.ShowDialog () ? dialog.FileName : null;
      }
    }

  /// <summary>Adds the elements of the active file that hold the EC instance.</summary>
  internal static unsafe void getReferenceElements (RepositoryConnection connection, string instanceId, List<ManagedElement> elements)
    {
    foreach (ElementData element in Bentley.MicroStation.ComponentSetNativeModule.ElementsHoldingInstance (instanceId))
      {
      Bentley.Ustn.Element.ElemHandle handle = Bentley.Ustn.Element.ElemHandle.FromElementRef (NativeObjects.Ptr<IElementRef> (element), DgnModelRef.FromModel (element.Model));
      elements.Add (new ManagedElement (&handle));
      }
    }

  /// <summary>Whether the shared cell is on the level.</summary>
  internal static unsafe bool isSharedCellOnLevel (uint level, IElementRef* element, DgnModelRef* model)
    {
    return GetElementUnion (element)->ehdr.level == (int)level;
    }

  // ---- the progress dialog (the stand-in host shows none: progress is written to standard output)
  internal static unsafe ProgressBarDialogMgr* ProgressBarDialogMgr_Create (string title)
    {
    ProgressBarDialogMgr* dialog = (ProgressBarDialogMgr*)malloc ((uint)sizeof (ProgressBarDialogMgr));
    *dialog = new ProgressBarDialogMgr ();
    Console.WriteLine (title);
    return dialog;
    }

  internal static unsafe void ProgressBarDialogMgr_SetProgress (ProgressBarDialogMgr* dialog, float fraction)
    {
    dialog->fraction = fraction;
    Console.WriteLine ("{0:0}%", fraction * 100);
    }

  internal static unsafe void ProgressBarDialogMgr_Close (ProgressBarDialogMgr* dialog) { dialog->state = 1; }
  internal static unsafe void ProgressBarDialogMgr_Destruct (ProgressBarDialogMgr* dialog) { }
  }
