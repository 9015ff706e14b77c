namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Represents a metadata column.
    /// </summary>
    public class DSIMetadataColumn : DSIColumn
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <seealso cref="DSIMetadataColumn"/> class with the
        /// specified type metadata.
        /// </summary>
        /// <param name="typeMetadata">The type metadata.</param>
        /// <param name="columnTag">The column tag.</param>
        public DSIMetadataColumn(TypeMetadata typeMetadata, MetadataSourceColumnTag columnTag)
            : base(typeMetadata)
        {
            // The tag links this column to a position in the lists built by
            // MetadataColumnTagFactory.
            Tag = columnTag;
            // Columns start as not null. Setting this is the caller's job.
            IsNull = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the column tag.
        /// </summary>
        public MetadataSourceColumnTag Tag
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the column is null.
        /// </summary>
        public bool IsNull
        {
            get;
            set;
        }

        #endregion
    }
}
