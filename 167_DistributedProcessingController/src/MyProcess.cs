using System.Diagnostics;
using Bentley.DistributedProcessing;

namespace DistributedProcessingController
{
    /// <summary>
    /// One processor slot of the controller: the processing application it started, if any, and the
    /// job that process works on.
    /// </summary>
    public class MyProcess
    {
        public Process process;
        public int number;
        public Job job;
    }
}
