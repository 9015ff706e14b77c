/*
 * Abstract base for file-transfer events, each of which reports the APPLICATION string through
 * Application unless a subclass overrides it again.
 */
using Bentley.ECSystem.Extensibility;
using System;

namespace Bentley.EC.Persistence.FileSystemResource
{
public abstract class FileTransferEvent : ECEvent
    {
    [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.EC.Persistence.FileSystemResource.FileTransferEvent";

        /// <summary>
        /// Protected, so instances come only from derived classes.
        /// </summary>
        protected FileTransferEvent()
        {
        }

#pragma warning disable 109
        public override string Application
        {
            get
            {
                return APPLICATION;
            }
        }
#pragma warning restore 109
    }
}
