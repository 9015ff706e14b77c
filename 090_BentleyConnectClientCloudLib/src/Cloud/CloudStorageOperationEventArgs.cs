using System;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// A cloud storage operation has ended; Data names what it made (the new file's instance id).
    /// </summary>
    public class CloudStorageOperationEventArgs : EventArgs
    {
        public CloudStorageOperationEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; }
    }
}
