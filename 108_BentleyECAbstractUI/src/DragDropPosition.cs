namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Specifies the drag drop location, which item it is or before/after/inside.
    /// </summary>
    public enum DragDropPosition
        {
        /// <summary>
        /// Before an indicated ItemGroup or AUIItem.  
        /// This resolves to a position between two ItemGroup or AUIItem's
        /// </summary>
        Before,

        /// <summary>
        /// After an indicated ItemGroup or AUIItem.  
        /// This resolves to a position between two ItemGroup or AUIItem's
        /// </summary>
        After,

        /// <summary>
        /// Inside of an indicated ItemGroup or AUIItem.
        /// This resolves to a position in the last position in an ItemGroup.
        /// Applies only to ItemGroups and AUIItems which can parent a Group.  
        /// </summary>
        Inside
        }
    }
