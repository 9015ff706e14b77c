/*
 * Attachment-added callback; the internalAttachment bool is marshalled to native code as a single
 * byte.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnAttachmentAddedEventHandler(Element eh, MaterialId materialId, [MarshalAs (UnmanagedType.U1)] bool internalAttachment, string subEntity);
}
