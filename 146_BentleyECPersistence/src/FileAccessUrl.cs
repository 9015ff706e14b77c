/*
 * Declares the permissions and URL kinds a file access URL can carry, and an accessor for its
 * descriptor.
 */
using System;
using Bentley.Collections;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// The values combine bitwise, so Read | Write gives 0x3.
    /// </summary>
    [Flags]
    public enum FileAccessUrlPermissions
        {
        Read = 0x1,
        Write = 0x2               
        }

    public enum FileAccessUrlType 
        {
        Default,
        AzureBlobSasUrl
        }

    /// <inheritdoc />
    public sealed class FileAccessUrlDescriptorAccessor : NamedValueAccessor<FileAccessUrlDescriptor, FileAccessUrlDescriptor> {}
    }
