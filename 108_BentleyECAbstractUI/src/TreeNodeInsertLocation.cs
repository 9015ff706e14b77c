namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Describes where to insert a node in relation to other nodes
    /// </summary>
    public enum TreeNodeInsertLocation
        {
        /// <summary>
        /// The node will be inserted as the last node at the root level
        /// </summary>
        AtRootLevelLast,

        /// <summary>
        /// The node is inserted at the root level. If the anchor node is at the root level, 
        /// the node will be inserted in a location before the anchor node. 
        /// If the anchor node is at the child level, it inserts before the parent node
        /// </summary>
        AtRootLevelBeforeAnchor,

        /// <summary>
        /// The node is inserted at the bottom of the child level. 
        /// The sort order determines the actual insert location
        /// </summary>
        AtChildLevelLast,

        /// <summary>
        /// The node is inserted in the child level before the 
        /// specified anchor node. If the anchor node is at the root level,
        /// AtChildLevelLast is used to insert the node
        /// </summary>
        AtChildLevelBeforeAnchor,

        /// <summary>
        /// The node is inserted before the anchor node at the anchor's level; with no anchor
        /// (as TreeNodeInsertEvent gives when there is no parent) it goes at the root level
        /// </summary>
        Before,

        /// <summary>
        /// The node is inserted within the anchor node, as its last child
        /// </summary>
        Within
        }
    }
