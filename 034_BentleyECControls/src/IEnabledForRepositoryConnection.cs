namespace Bentley.EC.Controls {
    using Bentley.ECSystem.Repository;

    /// <summary>
    /// Implementers of this interface simply have a function to determine
    /// whether they should be enabled for a specific repository connection.
    /// </summary>
    public interface IEnabledForRepositoryConnection {
        /// <summary>
        /// Returns true if the implementer should be shown for this connection.
        /// </summary>
        bool CanDisplay(RepositoryConnection repositoryConnection);
    }
}
