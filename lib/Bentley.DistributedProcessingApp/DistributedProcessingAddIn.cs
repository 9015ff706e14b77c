// The start-up application that the distributed-processing controller has the CAD host load with each job
// (-waBentley.DistributedProcessingApp, with the job's id as -I<id>): it makes this process the job's worker
// (InteropInstance.m_app, as the interop entry points expect) and marks it active; when the host unloads it after
// the job's key-in script, the worker is processed and a job with no run left is complete.
using System;
using System.Linq;
using Bentley.MicroStation;

namespace Bentley.DistributedProcessing
{
    [AddIn(MdlTaskID = "Bentley.DistributedProcessingApp")]
    public sealed class DistributedProcessingAddIn : AddIn
    {
        public DistributedProcessingAddIn(IntPtr mdlDesc)
            : base(mdlDesc)
        {
        }

        public override int Run(string[] commandLine)
        {
            // The job id is the host's -I argument; without one the host isn't working on a job.
            string jobArgument = Environment.GetCommandLineArgs().FirstOrDefault(a => a.StartsWith("-I", StringComparison.Ordinal));
            if (null == jobArgument)
                return 0;
            InteropInstance.m_app = new DistributedProcessingApp();
            InteropInstance.m_app.JobId = jobArgument.Substring(2);
            if (null != InteropInstance.m_app.CurrentWorker)
                InteropInstance.m_app.CurrentWorker.Status = WorkerStatus.Active;
            return 0;
        }

        protected override void OnUnloaded(UnloadedEventArgs eventArgs)
        {
            DistributedProcessingApp app = InteropInstance.m_app;
            if (null != app && null != app.CurrentWorker)
            {
                app.CurrentWorker.Status = WorkerStatus.Processed;
                Job job = app.CurrentJob;
                if (job.Limit <= 0)
                {
                    job.UpdateProgress(new JobProgress(100, string.Empty));
                    job.EndTime = DateTime.Now;
                    job.Status = JobStatus.Complete;
                }
            }
            base.OnUnloaded(eventArgs);
        }
    }
}
