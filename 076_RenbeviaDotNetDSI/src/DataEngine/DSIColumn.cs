namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Represents a column.
    /// </summary>
    public class DSIColumn : IColumn
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <seealso cref="DSIColumn"/> class with the specified
        /// type metadata.
        /// </summary>
        /// <param name="typeMetadata">The type metadata.</param>
        public DSIColumn(TypeMetadata typeMetadata)
        {
            // Strings default to empty rather than null, so callers can read them without a null
            // check. Nullability and updatability start as Unknown, and columns start as
            // searchable.
            TypeMetadata = typeMetadata;
            Catalog = "";
            IsAutoUnique = false;
            IsCaseSensitive = false;
            IsNullable = Nullability.Unknown;
            IsSearchable = Searchable.Searchable;
            IsUpdatable = Updatable.Unknown;
            Label = "";
            Name = "";
            Schema = "";
            Size = 0;
            TableName = "";
        }

        /// <summary>
        /// Initializes a new instance of the <seealso cref="DSIColumn"/> class with the specified
        /// type metadata and column name.
        /// </summary>
        /// <param name="typeMetadata">The type metadata.</param>
        /// <param name="name">The column name.</param>
        public DSIColumn(TypeMetadata typeMetadata, string name)
        {
            // Label starts equal to Name. It can be changed separately later.
            Label = name;
            Name = name;
            TypeMetadata = typeMetadata;
            Catalog = "";
            IsAutoUnique = false;
            IsCaseSensitive = false;
            IsNullable = Nullability.Unknown;
            IsSearchable = Searchable.Searchable;
            IsUpdatable = Updatable.Unknown;
            Schema = "";
            Size = 0;
            TableName = "";
        }

        /// <summary>
        /// Initializes a new instance of the <seealso cref="DSIColumn"/> class with the specified 
        /// type metadata, column name, and table name.
        /// </summary>
        /// <param name="typeMetadata">The type metadata.</param>
        /// <param name="name">The column name.</param>
        /// <param name="table">The table name.</param>
        public DSIColumn(TypeMetadata typeMetadata, string name, string table)
        {
            // The table name is taken as given. A null passed here is stored as null, not as an
            // empty string.
            Label = name;
            Name = name;
            TableName = table;
            TypeMetadata = typeMetadata;
            Catalog = "";
            IsAutoUnique = false;
            IsCaseSensitive = false;
            IsNullable = Nullability.Unknown;
            IsSearchable = Searchable.Searchable;
            IsUpdatable = Updatable.Unknown;
            Schema = "";
            Size = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <seealso cref="DSIColumn"/> class with the specified 
        /// type metadata, column name, catalog name, schema name and table name.
        /// </summary>
        /// <param name="typeMetadata"></param>
        /// <param name="name"></param>
        /// <param name="table"></param>
        /// <param name="schema"></param>
        /// <param name="catalog"></param>
        public DSIColumn(TypeMetadata typeMetadata, string name, string table, string schema, string catalog)
        {
            // Catalog and schema are stored as passed, so null is possible. The other constructors
            // store an empty string instead.
            Catalog = catalog;
            Label = name;
            Name = name;
            Schema = schema;
            TableName = table;
            TypeMetadata = typeMetadata;
            IsAutoUnique = false;
            IsCaseSensitive = false;
            IsNullable = Nullability.Unknown;
            IsSearchable = Searchable.Searchable;
            IsUpdatable = Updatable.Unknown;
            Size = 0;
        }

        #endregion

        #region Properties

        public string Catalog
        {
            get;
            set;
        }

        public bool IsAutoUnique
        {
            get;
            set;
        }

        public bool IsCaseSensitive
        {
            get;
            set;
        }

        public Nullability IsNullable
        {
            get;
            set;
        }

        public Searchable IsSearchable
        {
            get;
            set;
        }

        public Updatable IsUpdatable
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Schema
        {
            get;
            set;
        }

        /// <summary>
        /// Size defaults to 0 in every constructor.
        /// </summary>
        public long Size
        {
            get;
            set;
        }

        public string TableName
        {
            get;
            set;
        }

        public TypeMetadata TypeMetadata
        {
            // The type metadata is fixed at construction.
            get;
            private set;
        }

        #endregion

        #region IColumn Members

        /// <summary>
        /// A column holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
            
        }

        #endregion
    }
}
