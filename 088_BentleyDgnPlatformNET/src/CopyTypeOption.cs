using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Options controlling whether copied elements are transient or permanent.
    /// </summary>
    public enum CopyTypeOption
        {
        MakeTransient = 0, //!<the elements become transient elements.
        MakePermanent = 1, //!<the elements are always converted to permanent elements.
        /// <summary>
        /// Minus one keeps each element's transient or permanent state as it was.
        /// </summary>
        SourceType = -1, //!<elements carry over their transient/permanent affinity from the source (i.e. no change)
        }
    }
