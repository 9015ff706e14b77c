namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// PickListUndoRedoEventArgs class
    /// </summary>
    public class PickListUndoRedoEventArgs
    {
        private bool m_isUndoRedo;
        /// <summary>
        /// True if it is on undo/redo event
        /// </summary>
        public bool IsUndoRedo
        {
            get
            {
                return this.m_isUndoRedo;
            }
            set
            {
                this.m_isUndoRedo = value;
            }
        }
        /// <summary>
        /// UndoRedo pick list
        /// </summary>
        public PickListUndoRedoEventArgs(bool isUndoRedo)
        {
            this.m_isUndoRedo = isUndoRedo;
        }
    }
}
