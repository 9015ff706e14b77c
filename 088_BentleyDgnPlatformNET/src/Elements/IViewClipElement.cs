using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// An interface implemented by element handlers that support the ClipMask.
    /// </summary>
    public interface IViewClipElement
    {
        /// <summary>
        /// Determines if this element or <see cref="ClipMask"/> contain a ViewClip.
        /// </summary>
        bool HasClip { [return: MarshalAs(UnmanagedType.U1)] get;}

        /// <summary>
        /// Determine if the specified ClipVolume pass is valid for this element handler.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsClipVolumePassValid(ClipVolumePass pass);
    }
}
