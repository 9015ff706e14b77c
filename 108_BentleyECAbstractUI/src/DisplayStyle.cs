namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Display styles for ECUITreeNode items
    /// </summary>
    public enum DisplayStyle
        {
        /// <summary>
        /// Only display the image for the node
        /// </summary>
        Image,

        /// <summary>
        /// Display both the image and the text
        /// </summary>
        ImageAndText,

        /// <summary>
        /// Only display the text of the node
        /// </summary>
        Text,
        }
    }
