/*
 * Exposes a local client database through Entity Framework 6, over a database connection the
 * caller supplies. Callers query and save through the seven entity sets. OnModelCreating pins each
 * entity to a fixed table name and each mapped property to a fixed column name, so the model
 * matches an existing schema rather than names EF would derive. The model is built the first time
 * the context is used, so the mapping must match the real tables before any query runs.
 */
using System.Data.Entity;
using Bentley.Connect.Client.Database.Model;

namespace Bentley.Connect.Client.Database
{
    internal class ClientDBContext : DbContext
    {
        /// <summary>
        /// When ownsConnection is true, disposing the context also disposes the connection; when
        /// false, the caller must close and dispose it after the context is finished with it.
        /// </summary>
        public ClientDBContext(System.Data.Common.DbConnection connection, bool ownsConnection) : base(connection, ownsConnection)
        {

        }
        /// <summary>
        /// The sets are virtual, so a derived or mocked context can replace them.
        /// </summary>
        public virtual DbSet<EimVersion> EimVersion { get; set; }
        public virtual DbSet<LocalProduct> LocalProducts { get; set; }
        public virtual DbSet<Setting> Settings { get; set; }
        public virtual DbSet<ProfileJobsQueue> ProfileJobsQueue { get; set; }
        public virtual DbSet<ProfileRegistrationApp> ProfileRegistrationApps { get; set; }
        public virtual DbSet<ProfileRegistrationFile> ProfileRegistrationFiles { get; set; }
        public virtual DbSet<Token> Tokens { get; set; }
        /// <summary>
        /// Most column names here equal their property names, which EF would pick by convention
        /// anyway; stating them keeps the columns fixed if a property is renamed.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<LocalProduct>().ToTable("LocalProducts");
            modelBuilder.Entity<LocalProduct>().Property(p => p.ProductID).HasColumnName("ProductID");
            modelBuilder.Entity<LocalProduct>().Property(p => p.FeatureString).HasColumnName("FeatureString");
            modelBuilder.Entity<LocalProduct>().Property(p => p.Version).HasColumnName("Version");

            // EF6 pluralizes table names by default, so without ToTable this entity would map to
            // "EimVersions" and miss the singular "EimVersion" table.
            modelBuilder.Entity<EimVersion>().ToTable("EimVersion");
            modelBuilder.Entity<EimVersion>().Property(p => p.SchemaName).HasColumnName("SchemaName");
            modelBuilder.Entity<EimVersion>().Property(p => p.Major).HasColumnName("Major");
            modelBuilder.Entity<EimVersion>().Property(p => p.Minor).HasColumnName("Minor");

            modelBuilder.Entity<Setting>().ToTable("Settings");
            modelBuilder.Entity<Setting>().Property(p => p.Key).HasColumnName("Key");
            modelBuilder.Entity<Setting>().Property(p => p.Value).HasColumnName("Value");

            // Same reason as EimVersion: ToTable keeps the singular name "ProfileJobsQueue"
            // instead of a pluralized default.
            modelBuilder.Entity<ProfileJobsQueue>().ToTable("ProfileJobsQueue");
            modelBuilder.Entity<ProfileJobsQueue>().Property(p => p.UserID).HasColumnName("UserID");
            modelBuilder.Entity<ProfileJobsQueue>().Property(p => p.ProductID).HasColumnName("ProductID");
            modelBuilder.Entity<ProfileJobsQueue>().Property(p => p.ProductVersion).HasColumnName("ProductVersion");
            modelBuilder.Entity<ProfileJobsQueue>().Property(p => p.SyncJobAction).HasColumnName("SyncJobAction");
            modelBuilder.Entity<ProfileJobsQueue>().Property(p => p.JobTimeStamp).HasColumnName("JobTimeStamp");
            modelBuilder.Entity<ProfileJobsQueue>().Property(p => p.ProjectID).HasColumnName("ProjectID");
            modelBuilder.Entity<ProfileJobsQueue>().Property(p => p.FilePaths).HasColumnName("FilePaths");
            modelBuilder.Entity<ProfileRegistrationApp>().ToTable("ProfileRegistrationApps");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.UserID).HasColumnName("UserID");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.PrefID).HasColumnName("PrefID");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.ProductID).HasColumnName("ProductID");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.ProductVersion).HasColumnName("ProductVersion");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.LastSynchronized).HasColumnName("LastSynchronized");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.Status).HasColumnName("Status");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.ProjectID).HasColumnName("ProjectID");
            modelBuilder.Entity<ProfileRegistrationApp>().Property(p => p.LocalFolderPath).HasColumnName("LocalFolderPath");

            modelBuilder.Entity<ProfileRegistrationFile>().ToTable("ProfileRegistrationFiles");
            modelBuilder.Entity<ProfileRegistrationFile>().Property(p => p.PrefID).HasColumnName("PrefID");
            modelBuilder.Entity<ProfileRegistrationFile>().Property(p => p.FileID).HasColumnName("FileID");
            modelBuilder.Entity<ProfileRegistrationFile>().Property(p => p.ETag).HasColumnName("ETag");
            modelBuilder.Entity<ProfileRegistrationFile>().Property(p => p.RelFilePath).HasColumnName("RelFilePath");

            // EF6's default pluralizing would also produce "Tokens" here, but the explicit name
            // keeps it fixed if the convention is removed or the class is renamed.
            modelBuilder.Entity<Token>().ToTable("Tokens");
            modelBuilder.Entity<Token>().Property(p => p.RelyingParty).HasColumnName("RelyingParty");
            // This is the one mapping whose column name differs from its property: SecurityToken
            // is stored in the "Token" column, so raw SQL against this table must use "Token".
            modelBuilder.Entity<Token>().Property(p => p.SecurityToken).HasColumnName("Token");
            modelBuilder.Entity<Token>().Property(p => p.ValidTo).HasColumnName("ValidTo");
            modelBuilder.Entity<Token>().Property(p => p.UserID).HasColumnName("UserID");
        }
    }
}
