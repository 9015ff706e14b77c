using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET
    {
    /*=================================================================================**//**
    * @bsiclass
    +===============+===============+===============+===============+===============+======*/
    /// <summary>
    /// Attachment operation status codes.
    /// </summary>
    public enum DgnAttachmentError
        {
        Success = 0,
        /// <summary>
        /// Attachment errors are negative, and zero means success.
        /// </summary>
        DuplicateLogical = -738,                         //!< Can't have two ref file attachments with same logical name in same file.
        }
    }
