namespace Bentley.ClashDetection
    {
    /// <summary>A selection of clash results dropped on a result group of the results list.</summary>
    internal class DragAndDropEventArgs : System.EventArgs
        {
        internal DragAndDropEventArgs (ClashSelectionSet draggedSelectionSet, InterferenceResultGroup droppedTargetGroup)
            {
            DraggedSelectionSet = draggedSelectionSet;
            DroppedTargetGroup = droppedTargetGroup;
            }

        internal ClashSelectionSet DraggedSelectionSet { get; private set; }
        internal InterferenceResultGroup DroppedTargetGroup { get; private set; }
        }
    }
