using System.Runtime.Serialization;
namespace Bentley.EC.Persistence.Operations
{
/// <summary>
/// Retrieves an access Url that allows serial access on the underlying resources. 
/// </summary>
public sealed class RetrieveFileAccessUrlOperation : PersistenceOperation
    {
    /// <summary>
    /// DataMember has effect here only if the base class or serializer honours it, since this class
    /// itself has no DataContract attribute.
    /// </summary>
    [DataMember]
    readonly FileAccessUrlPermissions m_permissions;

    /// <inheritdoc/>
    public RetrieveFileAccessUrlOperation(FileAccessUrlPermissions permissions, bool ignoreIfNotSupported = false) : base(ignoreIfNotSupported)
        {
        // The value is stored as given; zero or undefined flag combinations are not rejected.
        m_permissions = permissions;
        }

    public FileAccessUrlPermissions Permissions { get { return m_permissions; } }
    }
} //closing Bentley.EC.Persistence.Operations
