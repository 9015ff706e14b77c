using Bentley.Collections;

namespace Bentley.ECObjects.XML
{
	/// <summary>
	/// Used by SchemaFileLocationAccessor to provide extended information for an ECSchema file.
	/// </summary>
	public class SchemaFileInfo
	{
        /// <summary>
        /// Gets or sets the name of the ECSchema file.
        /// </summary>
        /// <value>The name of the ECSchema file.</value>
        public string FileName { get; set; }
		/// <summary>
		/// Gets or sets the name of the ECSchema.
		/// </summary>
		/// <value>The name of the ECSchema.</value>
        public string SchemaName { get; set; }
		/// <summary>
		/// Gets or sets the namespace prefix.
		/// </summary>
		/// <value>The namespace prefix.</value>
        public string SchemaNamespacePrefix { get; set; }
		/// <summary>
		/// Gets or sets the ECSchema namespace.
		/// </summary>
		/// <value>The ECSchema namespace.</value>
        public string SchemaNamespace { get; set; }
		/// <summary>
		/// Gets or sets the ECSchema description.
		/// </summary>
		/// <value>The description.</value>
        public string Description { get; set; }
		/// <summary>
		/// Gets or sets the ECSchema display label.
		/// </summary>
		/// <value>The display label.</value>
        public string DisplayLabel { get; set; }
		/// <summary>
		/// Gets or sets the ECSchema major version.
		/// </summary>
		/// <value>The ECSchema major version.</value>
        public int VersionMajor { get; set; }
		/// <summary>
		/// Gets or sets the ECSchema minor version.
		/// </summary>
		/// <value>The ECSchema minor version.</value>
		public int VersionMinor { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this ECSchema is supplemental.
        /// </summary>
        /// <value><c>true</c> if this ECSchema is supplemental; otherwise, <c>false</c>.</value>
        public bool IsSupplemental { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaFileInfo"/> class.
        /// </summary>
        public SchemaFileInfo()
        {
            // Every string defaults to empty rather than null, so readers can use the values
            // without null checks.
            SchemaName = string.Empty;
            FileName = string.Empty;
            IsSupplemental = false;
            SchemaNamespace = string.Empty;
            SchemaNamespacePrefix = string.Empty;
            Description = string.Empty;
            DisplayLabel = string.Empty;
            // Version 0.0 marks a version that has not been set.
            VersionMajor = 0;
            VersionMinor = 0;
        }

    }
}
