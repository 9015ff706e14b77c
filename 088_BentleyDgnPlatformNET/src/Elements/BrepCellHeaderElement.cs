using System.Linq;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// Represents a cell header element
    /// </summary>
    /// <remarks>
    /// An element the represents the header for a group of elements contained in an element cell.
    /// </remarks>
    public partial class BrepCellHeaderElement : Type2Element
        {
        /// <summary>
        /// Cast from raw unmanaged to typed element
        /// </summary>
        /// <param name="eh">The element handle to wrap</param>
        /// <returns>Typed element</returns>
        internal static unsafe Element GetBrepCellHeaderElement (Bentley.DgnPlatform.ElementHandle* eh)
            {
            // The handle is wrapped as given; the caller decides that it is a BRep cell.
            return new BrepCellHeaderElement(eh);
            }

        /// <summary>
        /// Get the BRep data entity.
        /// </summary>
        public SolidKernelEntity GetBRepDataEntity ()
            {
            // Passes false to the overload that takes a flag.
            return this.GetBRepDataEntity (false);
            }

        /// <summary>
        /// Create a BrepEdit from the element
        /// </summary>
        public BRepEdit AsBRepEdit ()
            {
            // Returns the result of BRepEdit.GetAsBRepEdit unchanged.
            return BRepEdit.GetAsBRepEdit (this);
            }
        } // BrepCellHeaderElement
    } 
