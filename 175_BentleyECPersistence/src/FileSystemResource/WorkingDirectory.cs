using Bentley.Collections;

namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// <summary>
    /// The working directory of a repository connection, which WorkingDirectoryManager caches in the
    /// connection's extended data once it has looked it up.
    /// </summary>
    public class WorkingDirectory
        {
        public WorkingDirectory (string path)
            {
            Path = path;
            }

        public string Path { get; private set; }

        /// <summary>
        /// The well-known name of a connection's working directory, carried between a client's connection
        /// and the service in the extended parameters of each call.
        /// </summary>
        public sealed class WellKnownNameAccessor : NamedValueAccessor<WellKnownNameAccessor, string>
            {
            }
        }
    }
