using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Used to return embed status information.
    /// </summary>
    public enum DgnFileEmbedStatus
        {
        Success                         =  0,
        /// <summary>
        /// The codes are 0x18000 plus an offset; for example, 98305 is 0x18001.
        /// </summary>
        NotFound                        = 98309,                     //!< Embed file was not found to copy from
        ReadError                       = 98311,                     //!< error reading embed file being copied
        WriteError                      = 98310,                     //!< error writing to database file
        CopyError                       = 98308,                     //!< error copying other parts of embed file
        InvalidDonorFormat              = 98307,                     //!< donor file format was not MicroStation V8
        InvalidDonor                    = 98306,                     //!< embed file is not an embeddable source file
        InvalidContainerFormat          = 98305,                     //!< embed container is not a MicroStation V8 file
        DuplicateFileName               = 98312,                     //!< file name already exists in database
        DuplicateAlias                  = 98313,                     //!< file alias already exists in database
        };
    }
