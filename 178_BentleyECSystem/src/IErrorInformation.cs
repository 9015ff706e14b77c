using Bentley.Collections;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Additional information about error that occurred
    /// </summary>
    public interface IErrorInformation
        {
        /// <summary>
        /// Gets the unique id for an error
        /// </summary>
        string ErrorId { get; }

        /// <summary>
        /// Gets the message that describes why the error occurred
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Gets additional key/value data associated with the error 
        /// </summary>
        IExtendedParameters ExtendedData { get; }
        }
    }
