using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// <summary>
    /// Manages folder backed ECInstances: the folder of such an instance lies in the connection's working directory,
    /// at the relative path of its FolderBackedDescriptor.
    /// </summary>
    public class FolderResourceManager : CachedResourceManager
        {
        /// <summary>
        /// Constructor for the specified connection.
        /// </summary>
        public FolderResourceManager (RepositoryConnection connection)
            : base (connection)
            {
            }

        /// <summary>
        /// Gets the folder location on the file system where the instance is located.
        /// </summary>
        /// <returns>The absolute path of the folder.</returns>
        public string GetFolderLocation (IECInstance instance)
            {
            if (instance == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("instance"));

            FolderBackedDescriptor folderBackedDescriptor;
            if (!Bentley.Collections.NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.TryGetFrom (instance, out folderBackedDescriptor))
                throw ThrowingPolicy.Apply (new FolderBackedDescriptorMissingException ("The folder resource manager can only act on instances with FolderBackedDescriptors"));

            return System.IO.Path.Combine (WorkingDirectory, folderBackedDescriptor.RelativePath);
            }

        /// <summary>
        /// A folder has no single content to hash.
        /// </summary>
        public override bool IsHashable ()
            {
            return false;
            }

        /// <summary>
        /// Folders are not hashable (see <see cref="IsHashable"/>).
        /// </summary>
        public override string GetHash (IECInstance instance)
            {
            throw ThrowingPolicy.Apply (new HashNotSupportedException ("Folders can not be hashed"));
            }
        }
    }
