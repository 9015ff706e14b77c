using System.Windows.Forms;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Encapsulates data for an external drag-drop operation. 
    /// </summary>
    public class AUIDragEventArgs
        {
        /// <summary>
        /// Constructor for AUIDragEventArgs
        /// </summary>
        public AUIDragEventArgs(object targetObject, AUIDisplayItem targetItem, IDataObject dataObject, DragDropPosition position)
            {
            TargetObject = targetObject;
            TargetItem = targetItem;
            Data = dataObject;
            Position = position;
            }

        /// <summary>
        /// Gets the target object of drag-and-drop operation.
        /// </summary>
        public object TargetObject { get; private set; }

        /// <summary>
        /// Gets instance of AUIDisplayItem that effects item.
        /// </summary>
        public AUIDisplayItem TargetItem { get; private set; }

        /// <summary>
        /// Gets or sets the object associated with the drag-and-drop operation. 
        /// </summary>
        public IDataObject Data { get; set; }

        /// <summary>
        /// Gets or sets whether the object was handled. 
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Gets drag and drop position (before, over, after)
        /// </summary>
        public DragDropPosition Position { get; private set; }

        /// <summary>
        /// Gets or sets the target drop effect in a drag-and-drop operation.
        /// </summary>
        public DragDropEffect Effect { get; set; }
        }
    }
