/*
 * Lets an implementer say whether it can display for a repository connection.
 */
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Controls
{
    public interface IEnabledForRepositoryConnection
    {
        bool CanDisplay(RepositoryConnection repositoryConnection);
    }
}
