/*
 * Attachment-deleted callback; internalAttachment is marshalled as one byte, as in the added
 * event.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnAttachmentDeletedEventHandler(Element eh, [MarshalAs (UnmanagedType.U1)] bool internalAttachment, string subEntity);
}
