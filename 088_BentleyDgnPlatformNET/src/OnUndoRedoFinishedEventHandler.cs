/*
 * Undo/redo finished callback in the standard sender and event-args shape.
 */
using System;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnUndoRedoFinishedEventHandler(System.Object sender, OnUndoRedoFinishedEventArgs args);
}
