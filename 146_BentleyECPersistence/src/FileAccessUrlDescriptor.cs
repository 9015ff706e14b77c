using System;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
{
/// <inheritdoc />
public sealed class FileAccessUrlUploadConfirmationDescriptorAccessor : NamedValueAccessor<FileAccessUrlUploadConfirmationDescriptor, FileAccessUrlUploadConfirmationDescriptor> {}

/// <summary>
/// Instances never change after construction, so one can be shared freely between callers.
/// </summary>
[Serializable]
public class FileAccessUrlUploadConfirmationDescriptor
    {
    readonly string m_confirmationIdentifier;

    /// <inheritdoc/>
    public FileAccessUrlUploadConfirmationDescriptor(string confirmationIdentifier)
        {
        // Null and empty are both rejected here, so ConfirmationIdentifier is always a non-empty
        // string.
        if (confirmationIdentifier == null)
            {
            throw ThrowingPolicy.Apply(new ArgumentNullException("confirmationIdentifier"));
            }
        if (confirmationIdentifier.Length == 0)
            {
            throw ThrowingPolicy.Apply(new ArgumentException("Parameter confirmationIdentifier cannot be empty", "confirmationIdentifier"));
            }
        m_confirmationIdentifier = confirmationIdentifier;
        }

    public string ConfirmationIdentifier { get { return m_confirmationIdentifier; } }
    }

/// <inheritdoc />
[Serializable]
public class FileAccessUrlDescriptor
    {
    /// <summary>
    /// Every field is readonly and set only in the constructor, so a descriptor never changes once
    /// built.
    /// </summary>
    readonly FileAccessUrlUploadConfirmationDescriptor m_uploadConfirmationDescriptor;
    readonly FileAccessUrlPermissions m_permissions;
    readonly FileAccessUrlType m_type;
    readonly Uri m_url;

    /// <summary>
    /// Only url is checked; type and permissions are stored as given, and a null
    /// uploadConfirmationDescriptor means no confirmation step.
    /// </summary>
    public FileAccessUrlDescriptor(Uri url, FileAccessUrlType type, FileAccessUrlPermissions permissions = FileAccessUrlPermissions.Read, FileAccessUrlUploadConfirmationDescriptor uploadConfirmationDescriptor = null)
        {
        // A null url throws, so Url never returns null.
        if (url == null)
            {
            throw ThrowingPolicy.Apply(new ArgumentNullException("url"));
            }
        m_url = url;
        m_type = type;
        m_permissions = permissions;
        m_uploadConfirmationDescriptor = uploadConfirmationDescriptor;
        }

    /// <summary>
    /// Only present when the FileAccessUrl is requested with a RetrieveFileAccessUrlOperation that was requested write permissions.
    /// In such case the confirmation descriptor can be put back to retrieve the confirmation identifier which is required when you want
    /// to tell the store that you finished writing the content. Many on-premise ECObjects stores do not require any explicit confirmation
    /// that you finished uploading and probably should not provide any uploadconfirmationdescriptor.
    /// </summary>
    public FileAccessUrlUploadConfirmationDescriptor UploadConfirmationDescriptor { get { return m_uploadConfirmationDescriptor; } }

    public FileAccessUrlPermissions Permissions { get { return m_permissions; } }

    public Uri Url { get { return m_url; } }

    public FileAccessUrlType UrlType { get { return m_type; } }
    }
}
