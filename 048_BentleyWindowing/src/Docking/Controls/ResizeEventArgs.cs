using System;

namespace Bentley.Windowing.Docking.Controls
{
    /// <summary>
    /// Read-only data for a finished panel resize: the new size along the axis named by
    /// ResizeDimension.
    /// </summary>
    public class ResizeEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a resize event.
        /// </summary>
        /// <param name="newDimension">Actual new Width, if the dockingStyle is left or Right. Otherwise it is a height.</param>
        /// <param name="resizeDimension">Dimension that changed, either a vertical resize event, or a horizontal one.</param>
        public ResizeEventArgs(int newDimension, ResizeDimension resizeDimension)
        {
            _newDimension = newDimension;
            _resizeDimension = resizeDimension;
        }

        int _newDimension;
        ResizeDimension _resizeDimension;

        /// <summary>
        /// New actual width or height.
        /// </summary>
        public int NewDimension
        {
            get { return _newDimension; }
        }

        /// <summary>
        /// Whether this resize is a Vertical or Horizontal.
        /// </summary>
        public ResizeDimension ResizeDimension
        {
            get { return _resizeDimension; }
        }
    }

    /// <summary>
    /// Unlike ResizeEventArgs, NewDimension here is settable, so a handler can replace the
    /// suggested size. The axis cannot be changed.
    /// </summary>
    public class FixResizeDimensionEventArgs : EventArgs
    {
        int _newDimension;
        ResizeDimension _resizeDimension;

        /// <summary>
        /// Creates the arguments for adjusting a resize dimension.
        /// </summary>
        /// <param name="newDimension">Suggested new width or height.</param>
        /// <param name="resizeDimension">Horizontal or Vertical resize/</param>
        public FixResizeDimensionEventArgs(int newDimension, ResizeDimension resizeDimension)
        {
            _newDimension = newDimension;
            _resizeDimension = resizeDimension;
        }

        /// <summary>
        /// actual dimension of the width of the left/right context or the height of the Top/Bottom context that the zone can be resized to.
        /// </summary>
        public int NewDimension
        {
            get { return _newDimension; }
            // No range check is made: any int, including zero or a negative value, is stored as
            // given.
            set { _newDimension = value;  }
        }

        public ResizeDimension ResizeDimension
        {
            get { return _resizeDimension; }
        }
    }
}
