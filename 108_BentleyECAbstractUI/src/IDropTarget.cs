using System.Windows.Forms;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Interface representing an object that can be the target of an AbstractUI drag drop.
    /// </summary>
    public interface IDropTarget
        {
        /// <summary>
        /// Implement this interface to provide advanced drag over processing.
        /// For example, this can be used to implement auto-expanding of dropped on nodes.
        /// </summary>
        /// <param name="args">AUI Drag event arguments</param>
        void DragOver (AUIDragEventArgs args);

        /// <summary>
        /// Implement this interface to handle dragged items being dropped.
        /// </summary>
        /// <param name="args">AUI Drag event arguments</param>
        void Drop (AUIDragEventArgs args);
        }
    }
