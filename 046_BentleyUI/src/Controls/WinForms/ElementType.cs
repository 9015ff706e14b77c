namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Possible element types described by an AttributedString.
    /// </summary>
    internal enum ElementType
    {
        /// <summary>
        /// An element that the parser does not explicitly know about.
        /// </summary>
        Other,

        /// <summary>
        /// An anchor element.
        /// </summary>
        [Tag("a")]
        Anchor,

        /// <summary>
        /// A bold element.
        /// </summary>
        [Tag("b")]
        Bold,

        /// <summary>
        /// A brush element.
        /// </summary>
        [Tag("brush")]
        Brush,

        /// <summary>
        /// A font element.
        /// </summary>
        [Tag("font")]
        Font,

        /// <summary>
        /// An italic element.
        /// </summary>
        [Tag("i")]
        Italic,

        /// <summary>
        /// An image element.
        /// </summary>
        [Tag("img")]
        Image,

        /// <summary>
        /// A strikeout element.
        /// </summary>
        [Tag("s")]
        Strikeout,

        /// <summary>
        /// An underline element.
        /// </summary>
        [Tag("u")]
        Underline
    }
}
