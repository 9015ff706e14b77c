using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;

using Bentley.Exceptions;


namespace Bentley.ECExchange
    {
    /// <summary>
    /// A class to manage the options for the exchange process.
    /// </summary>
    public class Options : IXmlSerializable, ICloneable
        {
        #region Private Data

        ////////////////////////////////////////////
        /// NOTE!! -  Choice of names is important. DirectoryReportModel depends
        /// on these names to display options correctly in report. If you change these
        /// names you must modify DirectoryReportModel accordingly.
        ////////////////////////////////////////////
        private const string cFailOnError = "failOnError";
        /// <summary>
        /// These names are the XML attribute names, so renaming one makes older saved options lose
        /// that setting when read.
        /// </summary>
        private const string cPassFiles = "passFiles";
        private const string cPassFolders = "passFolders";
        private const string cPassQueries = "passQueries";
        private const string cQueryPageSize = "queryPageSize";
        private const string cCommitOnlyDifferences = "commitOnlyDifferences";
        private const string cAllowDeletion = "allowDeletion";
        private const string cApplySyncID = "applySyncID";
        private const string cLoadGeometry = "loadGeometry";
        private const string cEnforceInsert = "enforceInsert";
        private const string cCommitRelatedInstances = "commitRelatedInstances";
        private const string cImportSchemas = "importSchemas";
        private const string cReclassifyInstances = "reclassifyInstancesToTargetSchema";
        private const string cTransferOwnership = "transferOwnership";
        private const string cSkipTargetSchemaValidation = "skipTargetSchemaValidation";

        private bool m_passFiles = false;
        private bool m_passFolders = false;
        private bool m_passQueries = false;
        private bool m_commitOnlyDifferences = false;
        private bool m_allowDeletion = false;
        private bool m_applySyncID;
        private bool m_loadGeometry;
        private bool m_failOnError = true;
        private bool m_enforceInsert;
        private bool m_importSchemas;
        private bool m_reclassifyInstancesToTargetSchema;
        private bool m_transferOwnership;
        private bool m_skipTargetSchemaValidation;
        /// <summary>
        /// Related instances are committed by default; most other flags start false.
        /// </summary>
        private bool m_commitRelatedInstances = true;

        // New options since ECExchange 1.2

        private int m_queryPageSize = -1;

        #endregion

        #region Constructor

        /// <summary>
        /// Instantiates a new Options, with all default settings.
        /// </summary>
        public Options ()
            {
            }

        /// <summary>
        /// Constructs the Options with specified values.
        /// </summary>
        /// <param name="failOnError">if set to <c>true</c> exchange process fails on first exception. Otherwise all errors are collected and exchange continues.</param>
        /// <param name="passFiles">if set to <c>true</c> "file-based" instances are exported and imported along with their associated files.</param>
        /// <param name="passFolders">if set to <c>true</c> folder hierarchy of exported "file-based" instances is re-created on import.</param>
        /// <param name="passQueries">if set to <c>true</c> saved iModel queries are importer and exported along with the definition.</param>
        /// <param name="commitOnlyDifferences">if set to <c>true</c> only different instances are written to the target iModel.</param>
        /// <param name="allowDeletion">if set to <c>true</c> instances contained in the target iModel that are missing in the source iModel are deleted.</param>
        /// <param name="queryPageSize">Number of instances retrieved from source using query.</param>
        /// <param name="applySyncID">if set to <c>true</c> each instance is tagged with the syncID of the exchange definition.</param>
        /// <param name="loadGeometry">if set to <c>true</c> element geometry is loaded when an element is extracted.</param>
        /// <param name="enforceInsert">if set to <c>true</c> each instance is written to the target iModel as a new instance. Use this option with care!</param>
        /// <param name="commitRelatedInstances">if set to <c>true</c> instances with navigation properties pointing to instance commited as result of the query will be commited as well.</param>
        /// <param name="importSchemas">if set to <c>true</c> all schemas used by instances in the source are imported to the target iModel before importing instances.</param>
        /// <param name="reclassifyInstancesToTargetSchema">if set to <c>true</c> all instances are converted from their source schema to their corresponding target schema using a converter.</param>
        /// <param name="transferOwnership">if set to <c>true</c> instances originating in the same iModel are shared between source and target queries.</param>
        public Options ( bool failOnError, bool passFiles, bool passFolders, bool passQueries, bool commitOnlyDifferences, bool allowDeletion, int queryPageSize,
            bool applySyncID, bool loadGeometry, bool enforceInsert, bool commitRelatedInstances, bool importSchemas, bool reclassifyInstancesToTargetSchema, bool transferOwnership )
            {
            // The order of these assignments matters because the setters check each other.
            // CommitOnlyDifferences is set before AllowDeletion, so deletion can be enabled; false
            // differencing clears deletion, and true differencing with TransferOwnership throws.
            this.FailOnError = failOnError;
            this.PassFiles = passFiles;
            this.PassFolders = passFolders;
            this.PassQueries = passQueries;
            this.QueryPageSize = queryPageSize;
            this.CommitOnlyDifferences = commitOnlyDifferences;
            this.AllowDeletion = allowDeletion;
            this.ApplySyncID = applySyncID;
            this.LoadGeometry = loadGeometry;
            this.EnforceInsert = enforceInsert;
            this.CommitRelatedInstances = commitRelatedInstances;
            this.ImportSchemas = importSchemas;
            this.ReclassifyInstancesToTargetSchema = reclassifyInstancesToTargetSchema;
            this.TransferOwnership = transferOwnership;
            // Not a constructor argument, so it always starts false here; Clone copies it
            // separately.
            this.SkipTargetSchemaValidation = false;
            }

        /// <summary>
        /// Constructs the Options with specified values.
        /// </summary>
        /// <param name="failOnError">if set to <c>true</c> exchange process fails on first exception. Otherwise all errors are collected and exchange continues.</param>
        /// <param name="passFiles">if set to <c>true</c> "file-based" instances are exported and imported along with their associated files.</param>
        /// <param name="passFolders">if set to <c>true</c> folder hierarchy of exported "file-based" instances is re-created on import.</param>
        /// <param name="passQueries">if set to <c>true</c> saved iModel queries are importer and exported along with the definition.</param>
        /// <param name="commitOnlyDifferences">if set to <c>true</c> only different instances are written to the target iModel.</param>
        /// <param name="allowDeletion">if set to <c>true</c> instances contained in the target iModel that are missing in the source iModel are deleted.</param>
        /// <param name="queryPageSize">Number of instances retrieved from source using query.</param>
        /// <param name="applySyncID">if set to <c>true</c> each instance is tagged with the syncID of the exchange definition.</param>
        /// <param name="loadGeometry">if set to <c>true</c> element geometry is loaded when an element is extracted.</param>
        /// <param name="enforceInsert">if set to <c>true</c> each instance is written to the target iModel as a new instance. Use this option with care!</param>
        /// <param name="commitRelatedInstances">if set to <c>true</c> instances with navigation properties pointing to instance commited as result of the query will be commited as well.</param>
        /// <param name="importSchemas">if set to <c>true</c> all schemas used by instances in the source are imported to the target iModel before importing instances.</param>
        /// <param name="reclassifyInstancesToTargetSchema">if set to <c>true</c> all instances are converted from their source schema to their corresponding target schema using a converter.</param>
		public Options ( bool failOnError, bool passFiles, bool passFolders, bool passQueries, bool commitOnlyDifferences, bool allowDeletion, int queryPageSize,
            bool applySyncID, bool loadGeometry, bool enforceInsert, bool commitRelatedInstances, bool importSchemas, bool reclassifyInstancesToTargetSchema )
			: this( failOnError, passFiles, passFolders, passQueries, commitOnlyDifferences, allowDeletion, queryPageSize, applySyncID, loadGeometry, enforceInsert,
				commitRelatedInstances, importSchemas, reclassifyInstancesToTargetSchema, false )
            {
			}
        #endregion

        #region Public members

        /// <summary>
        /// Gets the Default options.
        /// </summary>
        /// <value>The Default options.</value>
        public static Options Default
            {
            // Returns a new instance on each call, so changing it never alters the defaults seen
            // elsewhere.
            get { return new Options ( ); }
            }

        /// <summary>
        /// Gets or sets if the exchange process should fail on error.
        /// </summary>
        /// <value><c>true</c> if [fail on error]; otherwise, <c>false</c>.</value>
        public bool FailOnError
            {
            get { return m_failOnError; }
            set { m_failOnError = value; }
            }

        /// <summary>
        /// Gets or sets if the files associated to instances should be transferred.
        /// </summary>
        /// <value><c>true</c> if [pass files]; otherwise, <c>false</c>.</value>
        public bool PassFiles
            {
            get { return m_passFiles; }
            set { m_passFiles = value; }
            }

        /// <summary>
        /// Gets or sets a value indicating whether to maintain hierarchy of folders.
        /// </summary>
        /// <value><c>true</c> if pass folders is to be used; otherwise, <c>false</c>.</value>
        public bool PassFolders
            {
            get { return m_passFolders; }
            set { m_passFolders = value; }
            }

        /// <summary>
        /// Gets or sets whether the SavedQueries are processed.
        /// </summary>
        /// <value><c>true</c> if [pass queries]; otherwise, <c>false</c>.</value>
        public bool PassQueries
            {
            get { return m_passQueries; }
            set { m_passQueries = value; }
            }

        /// <summary>
        /// Gets or sets if only the differences between source and target instances will be submitted.
        /// </summary>
        /// <value>if set to <c>true</c> only different instances are written to the target iModel.</value>
        public bool CommitOnlyDifferences
            {
            get { return m_commitOnlyDifferences; }
            // Turning differencing off also clears AllowDeletion, keeping the rule that deletion
            // needs differencing.
            set
                {
                // Differencing and ownership transfer cannot both be on; whichever is set second
                // throws.
                if ( value && this.TransferOwnership )
                    {
                    throw ThrowingPolicy.Apply ( new ArgumentOutOfRangeException ( "value", LocalizedStrings.CannotApplyDifferencingIfTransferOwnershipOptionIsOn ) );
                    }
                m_commitOnlyDifferences = value;
                if ( !value )
                    m_allowDeletion = false;
                }
            }

        /// <summary>
        /// Gets or sets if the target instances that are missing in source will be deleted. This option is applicable only if 
        /// CommitOnlyDifferences is set to true.
        /// </summary>
        /// <value><c>true</c> if [allow deletion]; otherwise, <c>false</c>.</value>
        public bool AllowDeletion
            {
            get { return m_allowDeletion; }
            set
                {
                // Deletion can only be switched on after CommitOnlyDifferences is true; switching
                // it off is always allowed.
                if ( value && !this.CommitOnlyDifferences )
                    {
                    throw ThrowingPolicy.Apply ( new ArgumentOutOfRangeException ( "value", LocalizedStrings.CannotAllowDeletionIfCommitOnlyDifferencesIsNotSet ) );
                    }
                m_allowDeletion = value;
                }
            }

        /// <summary>
        /// Gets or sets Query Page Size.
        /// </summary>
        public int QueryPageSize
            {
            get { return m_queryPageSize; }
            set { m_queryPageSize = value; }
            }

        /// <summary>
        /// Gets or sets if bena SyncID be set on the exchanged instances.
        /// </summary>
        /// <value><c>true</c> if [apply sync ID]; otherwise, <c>false</c>.</value>
        public bool ApplySyncID
            {
            get { return m_applySyncID; }
            set { m_applySyncID = value; }
            }

        /// <summary>
        /// Gets or sets a value indicating whether to load element geometry as property.
        /// </summary>
        /// <value><c>true</c> if [load geometry]; otherwise, <c>false</c>.</value>
        public bool LoadGeometry
            {
            get { return m_loadGeometry; }
            set { m_loadGeometry = value; }
            }

        /// <summary>
        /// Gets or sets a value indicating whether all the instances are loaded as new instances.
        /// </summary>
        /// <value><c>true</c> if [enforce insert]; otherwise, <c>false</c>.</value>
        public bool EnforceInsert
            {
            get { return m_enforceInsert; }
            set { m_enforceInsert = value; }
            }

        /// <summary>
        /// Gets or sets whether to commit related instances.
        /// </summary>
        /// <value><c>true</c> if [commit related instances]; otherwise, <c>false</c>.</value>
        public bool CommitRelatedInstances
            {
            get { return m_commitRelatedInstances; }
            set { m_commitRelatedInstances = value; }
            }
        /// <summary>
        /// Gets or sets whether to import schemas used by source instances.
        /// </summary>
        /// <value><c>true</c> if [import schemas]; otherwise, <c>false</c>.</value>
        public bool ImportSchemas
            {
            get { return m_importSchemas; }
            set { m_importSchemas = value; }
            }
        /// <summary>
        /// Gets or sets whether instances from a source schema should be converted to their corresponding target schema.
        /// </summary>
        public bool ReclassifyInstancesToTargetSchema
            {
            get { return m_reclassifyInstancesToTargetSchema; }
            set { m_reclassifyInstancesToTargetSchema = value; }
            }

        /// <summary>
        /// Gets or sets whether ownership of instances is to be transferred. If value is set to <c>true</c>, the instances are not copied, but are processed 
        /// according to query hints specified in source and target queries. 
        /// </summary>
        public bool TransferOwnership
            {
            get { return m_transferOwnership; }
            set
                {
                // Mirrors the check in CommitOnlyDifferences: ownership transfer throws while
                // differencing is on, but turning it off is always allowed.
                if ( this.CommitOnlyDifferences )
                    {
                    if ( value )
                        {
                        throw ThrowingPolicy.Apply ( new ArgumentOutOfRangeException ( "value", LocalizedStrings.CannotTransferOwnershipIfCommitOnlyDifferencesOptionIsOn ) );
                        }
                    }
                m_transferOwnership = value;
                }
            }
        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <returns>null</returns>
        public XmlSchema GetSchema ()
            {
            return null;
            }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml ( XmlReader reader )
            {
            // These four attributes are required: a missing one passes null to bool.Parse, which
            // throws.
            FailOnError = bool.Parse ( reader.GetAttribute ( cFailOnError ) );
            this.PassFiles = bool.Parse ( reader.GetAttribute ( cPassFiles ) );
            this.PassFolders = bool.Parse ( reader.GetAttribute ( cPassFolders ) );
            this.PassQueries = bool.Parse ( reader.GetAttribute ( cPassQueries ) );

            // new Options since version 1.2 - some might not be defined
            if ( null != reader.GetAttribute ( cQueryPageSize ) )
                this.QueryPageSize = int.Parse ( reader.GetAttribute ( cQueryPageSize ), CultureInfo.InvariantCulture );
            // Attributes are read in file order, not setter order: differencing comes before
            // deletion so deletion is accepted, and before transfer so a file with both set throws
            // on transfer.
            if ( null != reader.GetAttribute ( cCommitOnlyDifferences ) )
                this.CommitOnlyDifferences = bool.Parse ( reader.GetAttribute ( cCommitOnlyDifferences ) );
            if ( null != reader.GetAttribute ( cAllowDeletion ) )
                this.AllowDeletion = bool.Parse ( reader.GetAttribute ( cAllowDeletion ) );
            if ( null != reader.GetAttribute ( cApplySyncID ) )
                this.ApplySyncID = bool.Parse ( reader.GetAttribute ( cApplySyncID ) );
            if ( null != reader.GetAttribute ( cLoadGeometry ) )
                this.LoadGeometry = bool.Parse ( reader.GetAttribute ( cLoadGeometry ) );
            if ( null != reader.GetAttribute ( cEnforceInsert ) )
                this.EnforceInsert = bool.Parse ( reader.GetAttribute ( cEnforceInsert ) );
            if ( null != reader.GetAttribute ( cCommitRelatedInstances ) )
                this.CommitRelatedInstances = bool.Parse ( reader.GetAttribute ( cCommitRelatedInstances ) );
            if ( null != reader.GetAttribute ( cImportSchemas ) )
                this.ImportSchemas = bool.Parse ( reader.GetAttribute ( cImportSchemas ) );
            if ( null != reader.GetAttribute ( cReclassifyInstances ) )
                this.ReclassifyInstancesToTargetSchema = bool.Parse ( reader.GetAttribute ( cReclassifyInstances ) );
            if ( null != reader.GetAttribute ( cTransferOwnership ) )
                this.TransferOwnership = bool.Parse ( reader.GetAttribute ( cTransferOwnership ) );
            if ( null != reader.GetAttribute ( cSkipTargetSchemaValidation ) )
                this.SkipTargetSchemaValidation = bool.Parse ( reader.GetAttribute ( cSkipTargetSchemaValidation ) );
            }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml ( XmlWriter writer )
            {
            // bool.ToString writes "True" or "False"; bool.Parse reads either case, so ReadXml
            // round-trips these values.
            writer.WriteAttributeString ( cFailOnError, m_failOnError.ToString ( ) );
            writer.WriteAttributeString ( cPassFiles, m_passFiles.ToString ( ) );
            writer.WriteAttributeString ( cPassFolders, m_passFolders.ToString ( ) );
            writer.WriteAttributeString ( cPassQueries, m_passQueries.ToString ( ) );
            writer.WriteAttributeString ( cCommitOnlyDifferences, m_commitOnlyDifferences.ToString ( ) );
            writer.WriteAttributeString ( cAllowDeletion, m_allowDeletion.ToString ( ) );
            writer.WriteAttributeString ( cApplySyncID, m_applySyncID.ToString ( ) );
            writer.WriteAttributeString ( cLoadGeometry, m_loadGeometry.ToString ( ) );
            writer.WriteAttributeString ( cEnforceInsert, m_enforceInsert.ToString ( ) );
            writer.WriteAttributeString ( cCommitRelatedInstances, m_commitRelatedInstances.ToString ( ) );
            // Written with the invariant culture so that int.Parse in ReadXml reads it back the
            // same way.
            writer.WriteAttributeString ( cQueryPageSize, m_queryPageSize.ToString ( CultureInfo.InvariantCulture ) );
            writer.WriteAttributeString ( cImportSchemas, m_importSchemas.ToString ( ) );
            writer.WriteAttributeString ( cReclassifyInstances, m_reclassifyInstancesToTargetSchema.ToString ( ) );
            writer.WriteAttributeString ( cTransferOwnership, m_transferOwnership.ToString ( ) );
            writer.WriteAttributeString ( cSkipTargetSchemaValidation, m_skipTargetSchemaValidation.ToString ( ) );
            }
        /// <summary>
        /// Gets whether schema validation during transaction import should be skipped or not.
        /// </summary>
        /// <value><c>true</c> if bypass schema validation is requested; otherwise, <c>false</c>.</value>
        public bool SkipTargetSchemaValidation
            {
            get { return m_skipTargetSchemaValidation; }
            set { m_skipTargetSchemaValidation = value; }
            }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of these options.
        /// </summary>
        /// <returns>The copied options.</returns>
        public object Clone ()
            {
            // Goes through the constructor, so the setter checks run again; an instance that
            // passed them when built clones without throwing.
            Options options = new Options ( m_failOnError, m_passFiles, m_passFolders, m_passQueries, m_commitOnlyDifferences, m_allowDeletion, m_queryPageSize,
                m_applySyncID, m_loadGeometry, m_enforceInsert, m_commitRelatedInstances, m_importSchemas, m_reclassifyInstancesToTargetSchema, m_transferOwnership );
            // Set separately because the constructor always resets it to false.
            options.SkipTargetSchemaValidation = m_skipTargetSchemaValidation;
            return options;
            }

        #endregion
        }
    }
