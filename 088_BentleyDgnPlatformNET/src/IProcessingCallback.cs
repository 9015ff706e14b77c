using System;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Interface for recieving relationship processing callbacks
    /// </summary>
    public interface IProcessingCallback
        {
        /// <summary>
        /// Called prior to processing any nodes (Models).
        /// </summary>
        void OnDependencyProcessingStart();

        /// <summary>
        /// Called once after all models have been processed
        /// </summary>
        /// <param name="status">
        /// The processing status.
        /// </param>
        /// <param name="invokeErrorAppID">
        /// The id of the handler that reported the error, if any.
        /// </param>
        /// <param name="invokeErrorOnAdd">
        /// True if the error occurred on add.
        /// </param>
        void OnDependencyProcessingEnd(DependencyErrorStatus status, UInt16 invokeErrorAppID, [MarshalAs(UnmanagedType.U1)] bool invokeErrorOnAdd);

        /// <summary>
        /// Called whenever a DgnModel is unloaded from the cache.
        /// </summary>
        /// <param name="model">
        /// The DgnModel.
        /// </param>
        void OnCacheUnloaded(DgnModel model);
        }
    }
