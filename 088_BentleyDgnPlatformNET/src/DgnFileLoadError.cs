using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// DgnPlatform status codes returned when loading a DgnFile.
    /// </summary>
    public enum DgnFileLoadError
        {
        None = 0,
        /// <summary>
        /// The codes are 0x12000 plus an offset; for example, 73730 is 0x12002. BadName is 0x12001.
        /// </summary>
        NotOpened = 73730, //!< DgnFile has to be opened to be loaded
        EndOfDgn = 73731, //!< End of DgnFile reached
        OutOfData = 73732, //!< Not enough data in DgnFile. DgnFile in inconsistent state
        BadWordsToFollow = 73733, //!< Element reported size less than minimum
        BadName = 73729, //!< File name not available.
        };
    }
