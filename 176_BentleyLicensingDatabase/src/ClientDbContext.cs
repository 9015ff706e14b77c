/*
 * Defines the Entity Framework 6 context for the local license database. It exposes one DbSet per
 * stored entity type and maps each type to a fixed table name and fixed column names in
 * OnModelCreating. It also hooks two behaviours into each instance. Every entity loaded by a query
 * is passed to DateTimeUtcAttribute.Apply right after it is built. EF's SQL and diagnostic output
 * goes to a "T-SQL" trace logger, flattened to single lines, but only while the EnableEFLogging
 * app setting parses as true.
 */
using Bentley.Licensing.Database.Model;
using Common.Logging;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Text.RegularExpressions;

namespace Bentley.Licensing.Database
    {
    /// <summary>
    /// The DbContext to access application data stored in the license database.
    /// </summary>
    class ClientDbContext : DbContext
        {
        /// <summary>
        /// The caller supplies the connection. With ownsConnection true, disposing the context also
        /// disposes the connection; otherwise the caller keeps responsibility for it. Both hooks
        /// are attached in this, the only constructor. ObjectMaterialized fires once per entity
        /// after EF has filled it from a query row and before the caller sees it. Entities the
        /// caller creates and adds themselves do not pass through Apply.
        /// </summary>
        public ClientDbContext(DbConnection connection, bool ownsConnection) : base(connection, ownsConnection)
            {
            ((IObjectContextAdapter) this).ObjectContext.ObjectMaterialized += (sender, e) => DateTimeUtcAttribute.Apply(e.Entity);
            // EF6 calls this delegate for each piece of log text it produces, such as command
            // text, parameter values and timings. The setting is looked up on every call rather
            // than once at construction. Blank or whitespace-only pieces are skipped so empty
            // trace lines are not written.
            Database.Log = s =>
                {
                // The pattern removes CRLF, lone CR and lone LF breaks without inserting a space.
                // For example, "SELECT [Key]\r\nFROM [Settings]\r\n" is traced as "SELECT
                // [Key]FROM [Settings]". Words that ended and started adjacent lines are therefore
                // joined.
                if (EFLoggingEnabled && !string.IsNullOrWhiteSpace(s))
                    LogManager.GetLogger("T-SQL").Trace(Regex.Replace(s, @"\r\n?|\n", ""));
                };
            }

        /// <summary>
        /// EF6 puts every entity type exposed through a DbSet property into the model. The
        /// DbContext base constructor assigns properties that have public setters, so these sets
        /// are non-null once construction finishes.
        /// </summary>
        public virtual DbSet<EimVersion> EimVersion { get; set; }             //!< EF access for storing Entity Information Model version.
        public virtual DbSet<Setting> Settings { get; set; }                     //!< EF access for storing client settings.
        public virtual DbSet<Usage> Usage { get; set; }                             //!< EF access for storing individual usage log entries.
        public virtual DbSet<ClientAttribute> ClientAttribute { get; set; }     //!< EF access for storing client attributes for usage log entries.
        public virtual DbSet<User> User { get; set; }                             //!< EF access for storing user names for usage log entries.
        public virtual DbSet<Machine> Machine { get; set; }                     //!< EF access for storing machine names for usage log entries.
        public virtual DbSet<Product> Product { get; set; }                     //!< EF access for storing product information for usage log entries.
        public virtual DbSet<ServerProduct> ServerProduct { get; set; }         //!< EF access for storing server product information for usage log entries.
        public virtual DbSet<Policy> Policy { get; set; }                         //!< EF access for storing policy files.
        public virtual DbSet<Checkout> Checkout { get; set; }                     //!< EF access for storing checkout files.
        public virtual DbSet<UsageFile> UsageFile { get; set; }                     //!< EF access for storing usage filenames that need to be uploaded.
        public virtual DbSet<UserPolicies> UserPolicies { get; set; }             //!< EF access for storing the policies assigned to users.
        public virtual DbSet<AlertingHistory> AlertingHistory { get; set; }     //!< EF access for storing a history of dialog information presented to users.

        /// <summary>
        /// The property returns true only for a value bool.TryParse accepts as true, compared
        /// case-insensitively. For example, "True" or "true" enable logging, while "false", "yes",
        /// "1", an empty value or a missing key all disable it.
        /// </summary>
        private bool EFLoggingEnabled
            {
            get
                {
                string loggingSetting = ConfigurationManager.AppSettings["EnableEFLogging"];
                bool loggingEnabled;
                return !string.IsNullOrEmpty(loggingSetting) && bool.TryParse(loggingSetting, out loggingEnabled) && loggingEnabled;
                }
            }

        /// <summary>
        /// EF6 runs this once per context type and caches the resulting model, so edits here take
        /// effect only in a new application domain. Only table and column names are set here; keys,
        /// column types and relationships come from the model classes or EF conventions. The
        /// ToTable calls matter because EF's default convention pluralizes table names, so User
        /// would otherwise map to Users and Usage to Usages.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
            {
            modelBuilder.Entity<EimVersion>().ToTable("EimVersion");
            // Each column name equals its property name, which is also EF's default. Spelling the
            // names out keeps the database column fixed even if a property is later renamed,
            // because only the lambda changes and the string does not.
            modelBuilder.Entity<EimVersion>().Property(p => p.SchemaName).HasColumnName("SchemaName");
            modelBuilder.Entity<EimVersion>().Property(p => p.Major).HasColumnName("Major");
            modelBuilder.Entity<EimVersion>().Property(p => p.Minor).HasColumnName("Minor");

            // The entity is Setting but the table is Settings; this plural comes from the explicit
            // name, not from the convention that ToTable overrides.
            modelBuilder.Entity<Setting>().ToTable("Settings");
            modelBuilder.Entity<Setting>().Property(p => p.Key).HasColumnName("Key");
            modelBuilder.Entity<Setting>().Property(p => p.Value).HasColumnName("Value");

            // Usage carries the most columns. UserSID, MachineSID, ProductId and ImsId share names
            // with columns in the User, Machine, Product and other tables, but no relationship
            // between them is configured here.
            modelBuilder.Entity<Usage>().ToTable("Usage");
            modelBuilder.Entity<Usage>().Property(p => p.UsageId).HasColumnName("UsageId");
            modelBuilder.Entity<Usage>().Property(p => p.ProductId).HasColumnName("ProductId");
            modelBuilder.Entity<Usage>().Property(p => p.FeatureString).HasColumnName("FeatureString");
            modelBuilder.Entity<Usage>().Property(p => p.ProductVersion).HasColumnName("ProductVersion");
            modelBuilder.Entity<Usage>().Property(p => p.UserSID).HasColumnName("UserSID");
            modelBuilder.Entity<Usage>().Property(p => p.MachineSID).HasColumnName("MachineSID");
            modelBuilder.Entity<Usage>().Property(p => p.StartTime).HasColumnName("StartTime");
            modelBuilder.Entity<Usage>().Property(p => p.EndTime).HasColumnName("EndTime");
            modelBuilder.Entity<Usage>().Property(p => p.ProcessId).HasColumnName("ProcessId");
            modelBuilder.Entity<Usage>().Property(p => p.LogVersion).HasColumnName("LogVersion");
            modelBuilder.Entity<Usage>().Property(p => p.ProjectId).HasColumnName("ProjectId");
            modelBuilder.Entity<Usage>().Property(p => p.ProductType).HasColumnName("ProductType");
            modelBuilder.Entity<Usage>().Property(p => p.SessionId).HasColumnName("SessionId");
            modelBuilder.Entity<Usage>().Property(p => p.ReportPathType).HasColumnName("ReportPathType");
            modelBuilder.Entity<Usage>().Property(p => p.MarkedForDeletion).HasColumnName("MarkedForDeletion");
            modelBuilder.Entity<Usage>().Property(p => p.ImsId).HasColumnName("ImsId");
            modelBuilder.Entity<Usage>().Property(p => p.EntitlementProjectId).HasColumnName("EntitlementProjectId");
            modelBuilder.Entity<Usage>().Property(p => p.UseNamedAccessKey).HasColumnName("UseNamedAccessKey");

            // ClientAttribute rows carry a UsageId column, which lets several key/value attributes
            // sit beside a single Usage row; no foreign key is declared in this mapping.
            modelBuilder.Entity<ClientAttribute>().ToTable("ClientAttribute");
            modelBuilder.Entity<ClientAttribute>().Property(p => p.UsageId).HasColumnName("UsageId");
            modelBuilder.Entity<ClientAttribute>().Property(p => p.Key).HasColumnName("Key");
            modelBuilder.Entity<ClientAttribute>().Property(p => p.Value).HasColumnName("Value");
            modelBuilder.Entity<ClientAttribute>().Property(p => p.Metadata).HasColumnName("Metadata");

            // The table is kept as the singular User; without ToTable the convention would name it
            // Users.
            modelBuilder.Entity<User>().ToTable("User");
            modelBuilder.Entity<User>().Property(p => p.UserSID).HasColumnName("UserSID");
            modelBuilder.Entity<User>().Property(p => p.UserName).HasColumnName("UserName");
            modelBuilder.Entity<User>().Property(p => p.ImsId).HasColumnName("ImsId");

            modelBuilder.Entity<Machine>().ToTable("Machine");
            modelBuilder.Entity<Machine>().Property(p => p.MachineSID).HasColumnName("MachineSID");
            modelBuilder.Entity<Machine>().Property(p => p.MachineName).HasColumnName("MachineName");

            // Product holds several timestamp columns. If the model marks any of them for
            // DateTimeUtcAttribute, loaded values pass through Apply in the materialization hook
            // set up in the constructor.
            modelBuilder.Entity<Product>().ToTable("Product");
            modelBuilder.Entity<Product>().Property(p => p.Id).HasColumnName("Id");
            modelBuilder.Entity<Product>().Property(p => p.FeatureString).HasColumnName("FeatureString");
            modelBuilder.Entity<Product>().Property(p => p.Version).HasColumnName("Version");
            modelBuilder.Entity<Product>().Property(p => p.VersionId).HasColumnName("VersionId");
            modelBuilder.Entity<Product>().Property(p => p.LastLicenseStatus).HasColumnName("LastLicenseStatus");
            modelBuilder.Entity<Product>().Property(p => p.LastUsageRecordingTime).HasColumnName("LastUsageRecordingTime");
            modelBuilder.Entity<Product>().Property(p => p.LastUsageSentTime).HasColumnName("LastUsageSentTime");
            modelBuilder.Entity<Product>().Property(p => p.PreActivationPeriodStartTime).HasColumnName("PreActivationPeriodStartTime");
            modelBuilder.Entity<Product>().Property(p => p.OfflineGracePeriodStartTime).HasColumnName("OfflineGracePeriodStartTime");
            modelBuilder.Entity<Product>().Property(p => p.ImsId).HasColumnName("ImsId");

            // Only ProductId is mapped explicitly; any other ServerProduct property would fall
            // back to a conventional column of the same name.
            modelBuilder.Entity<ServerProduct>().ToTable("ServerProduct");
            modelBuilder.Entity<ServerProduct>().Property(p => p.ProductId).HasColumnName("ProductId");

            // Policy and UserPolicies share PolicyId, ProjectId and UseNamedAccessKey column
            // names, so keep both mappings in step when either changes.
            modelBuilder.Entity<Policy>().ToTable("Policy");
            modelBuilder.Entity<Policy>().Property(p => p.PolicyId).HasColumnName("PolicyId");
            modelBuilder.Entity<Policy>().Property(p => p.ExpirationDate).HasColumnName("ExpirationDate");
            modelBuilder.Entity<Policy>().Property(p => p.LastUpdateTime).HasColumnName("LastUpdateTime");
            modelBuilder.Entity<Policy>().Property(p => p.PolicyFile).HasColumnName("PolicyFile");
            modelBuilder.Entity<Policy>().Property(p => p.TokenCertificate).HasColumnName("TokenCertificate");
            modelBuilder.Entity<Policy>().Property(p => p.ProjectId).HasColumnName("ProjectId");
            modelBuilder.Entity<Policy>().Property(p => p.UseNamedAccessKey).HasColumnName("UseNamedAccessKey");

            // Checkout repeats the ImsId, ProductId, FeatureString and Version column names used
            // by Product and AlertingHistory. Renaming one of them here does not rename the
            // matching column in the other tables.
            modelBuilder.Entity<Checkout>().ToTable("Checkout");
            modelBuilder.Entity<Checkout>().Property(p => p.ImsId).HasColumnName("ImsId");
            modelBuilder.Entity<Checkout>().Property(p => p.ProductId).HasColumnName("ProductId");
            modelBuilder.Entity<Checkout>().Property(p => p.FeatureString).HasColumnName("FeatureString");
            modelBuilder.Entity<Checkout>().Property(p => p.Version).HasColumnName("Version");
            modelBuilder.Entity<Checkout>().Property(p => p.ExpirationDate).HasColumnName("ExpirationDate");
            modelBuilder.Entity<Checkout>().Property(p => p.LastUpdateTime).HasColumnName("LastUpdateTime");
            modelBuilder.Entity<Checkout>().Property(p => p.TokenCertificate).HasColumnName("TokenCertificate");
            modelBuilder.Entity<Checkout>().Property(p => p.CheckoutFile).HasColumnName("CheckoutFile");

            // UsageFile rows record names of files awaiting upload along with ProductId,
            // OldestUsage and MissingFile columns; only their names are fixed here.
            modelBuilder.Entity<UsageFile>().ToTable("UsageFile");
            modelBuilder.Entity<UsageFile>().Property(p => p.Filename).HasColumnName("Filename");
            modelBuilder.Entity<UsageFile>().Property(p => p.ProductId).HasColumnName("ProductId");
            modelBuilder.Entity<UsageFile>().Property(p => p.OldestUsage).HasColumnName("OldestUsage");
            modelBuilder.Entity<UsageFile>().Property(p => p.MissingFile).HasColumnName("MissingFile");

            modelBuilder.Entity<UserPolicies>().ToTable("UserPolicies");
            modelBuilder.Entity<UserPolicies>().Property(p => p.ImsId).HasColumnName("ImsId");
            modelBuilder.Entity<UserPolicies>().Property(p => p.ProductId).HasColumnName("ProductId");
            modelBuilder.Entity<UserPolicies>().Property(p => p.PolicyId).HasColumnName("PolicyId");
            modelBuilder.Entity<UserPolicies>().Property(p => p.ProjectId).HasColumnName("ProjectId");
            modelBuilder.Entity<UserPolicies>().Property(p => p.UseNamedAccessKey).HasColumnName("UseNamedAccessKey");

            // AlertingHistory uses an Id column like Product, rather than a name formed from its
            // type as in UsageId or PolicyId.
            modelBuilder.Entity<AlertingHistory>().ToTable("AlertingHistory");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.Id).HasColumnName("Id");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.ImsId).HasColumnName("ImsId");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.MachineName).HasColumnName("MachineName");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.ProductId).HasColumnName("ProductId");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.FeatureString).HasColumnName("FeatureString");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.Version).HasColumnName("Version");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.Qualifier).HasColumnName("Qualifier");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.AlertMode).HasColumnName("AlertMode");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.UsageCount).HasColumnName("UsageCount");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.DialogSelection).HasColumnName("DialogSelection");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.OverageStatus).HasColumnName("OverageStatus");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.LicenseStatus).HasColumnName("LicenseStatus");
            modelBuilder.Entity<AlertingHistory>().Property(p => p.Notes).HasColumnName("Notes");
            // DateRecorded is the last mapped column. Adding a property to any entity without a
            // line here still maps it under EF's default column name, which equals the property
            // name.
            modelBuilder.Entity<AlertingHistory>().Property(p => p.DateRecorded).HasColumnName("DateRecorded");
            }
        }
    }
