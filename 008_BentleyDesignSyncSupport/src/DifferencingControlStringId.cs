using System;

namespace Bentley.DesignSync.Support
    {
    /// <summary>
    /// Stores string resource identifiers for the <see cref="DifferencingCollectionGrid"/> control.
    /// </summary>
    public static class DifferencingControlStringId
        {
        /// <summary>
        /// String value for the label of the change column in object grids in <see cref="DifferencingCollectionGrid"/>
        /// </summary>
        public const string ObjectGridChangeColumnLabel = "ObjectGridChangeColumnLabel";

        /// <summary>
        /// String value representing the label of the cancel button in <see cref="DifferencingCollectionGrid"/>
        /// </summary>
        public const string CancelButton = "CancelButton";

        /// <summary>
        /// String value representing the label of the preview button in <see cref="DifferencingCollectionGrid"/>
        /// </summary>
        public const string PreviewButton = "PreviewButton";

        /// <summary>
        /// String value representing the label of the update button in <see cref="DifferencingCollectionGrid"/>
        /// </summary>
        public const string UpdateButton = "UpdateButton";
        }
    }
