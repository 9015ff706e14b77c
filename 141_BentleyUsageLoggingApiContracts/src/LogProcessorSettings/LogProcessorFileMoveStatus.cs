/*
 * Reports, for one file path, whether it was moved and any error message.
 */
using System;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    public class LogProcessorFileMoveStatus
    {
        public String FilePath { get; set; }
        public bool Moved { get; set; }
        public String ErrorMessage { get; set; }
    }
}
