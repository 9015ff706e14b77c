using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bentley.DistributedProcessing;
using Xunit;

namespace Bentley.DistributedProcessing.Tests
{
    /// <summary>
    /// The job queue on a temporary shared folder. One class, so the tests never change the shared
    /// folder setting under each other.
    /// </summary>
    public class JobQueueTests
    {
        static readonly string s_shared = Path.Combine(Path.GetTempPath(), "dp-tests-" + Guid.NewGuid().ToString("N"));

        public JobQueueTests()
        {
            Directory.CreateDirectory(s_shared);
            Settings.Instance.SharedDirectory = s_shared;
            // The listener watches the folder it first sees; every Job subscribes to it.
            Assert.NotNull(JobListener.Instance);
        }

        static bool WaitFor(Func<bool> condition)
        {
            for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; Thread.Sleep(200))
            {
                if (condition())
                    return true;
            }
            return false;
        }

        static bool HasInterrupt(string jobId)
        {
            return Directory.GetFiles(Path.Combine(s_shared, "messages", "cancel")).Any(f => File.ReadAllText(f).Contains(jobId));
        }

        [Fact]
        public void CreatedJobIsListedProgressedAndCancelled()
        {
            Job job = Job.CreateNewJob("MicroStationKeyin", "Plot sheets", "Drawings", null, 1);
            Assert.NotNull(job);

            Assert.Contains(job.Id, Job.GetAllJobs().Select(j => j.Id));
            Job listed = Job.GetJob(job.Id);
            Assert.Equal("Plot sheets", listed.Title);
            Assert.Equal("Drawings", listed.Group);
            Assert.Equal("MicroStationKeyin", listed.Type);

            // a run limit of 1 lets exactly one processor take the job
            Assert.True(job.DecrementLimit());
            Assert.False(job.DecrementLimit());

            job.Status = JobStatus.InProgress;
            // a processor reports through the job it looked up by id
            listed.UpdateProgress(new JobProgress(40, "copying"));
            Assert.True(WaitFor(() => listed.Progress.PercentComplete == 40));
            Assert.Equal("copying", listed.Progress.Message);
            // and so does the submitter, through the job it created
            job.UpdateProgress(new JobProgress(60, "plotting"));
            Assert.True(WaitFor(() => listed.Progress.PercentComplete == 60));

            job.Cancel();
            Assert.Equal(JobStatus.Canceled, listed.Status);
            Assert.True(HasInterrupt(job.Id));
        }

        [Fact]
        public unsafe void ProcessorReportsThroughNativeCallbacks()
        {
            Job job = Job.CreateNewJob("MicroStationKeyin", "Export", "Drawings", null, 1);
            InteropInstance.m_app = new DistributedProcessingApp();
            InteropFunctions.SetJobStatus(1); // no current job yet: ignored
            Assert.Equal(4, InteropFunctions.GetJobStatus());

            fixed (sbyte* id = job.Id.Select(c => (sbyte)c).Concat(new sbyte[] { 0 }).ToArray())
            fixed (sbyte* text = "disk full\0".Select(c => (sbyte)c).ToArray())
            {
                InteropFunctions.SetJobId(id);
                InteropFunctions.SetJobStatus((int)JobStatus.Active);
                InteropFunctions.SetWorkerStatus((int)WorkerStatus.Processed);
                InteropFunctions.LogWorkerMessage(text, (int)LoggingSeverity.Error);
            }

            Assert.Equal((int)JobStatus.Active, InteropFunctions.GetJobStatus());
            Assert.Equal(1, InteropFunctions.GetProcessedWorkerCount());
            Worker worker = job.Workers.Single();
            Assert.Equal(Process.GetCurrentProcess().Id, worker.Pid);
            Assert.Equal("disk full", worker.LogMessages.Single().Message);

            // the controller keeps a machine off a job by marking it inactive
            job.GetMachine("PC1").Status = MachineStatus.Inactive;
            Assert.Equal(MachineStatus.Inactive, job.Machines.Single().Status);
        }

        [Fact]
        public void ListenerPicksUpCreatedJobAndItsCancellation()
        {
            string id = null;
            int cancellations = 0;
            ManualResetEvent created = new ManualResetEvent(false), canceled = new ManualResetEvent(false);
            JobCreatedEventHandler onCreated = (s, e) => { if (e.JobId == Volatile.Read(ref id)) created.Set(); };
            JobCanceledEventHandler onCanceled = (s, e) => { if (e.JobId == Volatile.Read(ref id)) { Interlocked.Increment(ref cancellations); canceled.Set(); } };
            JobListener.Instance.Created += onCreated;
            JobListener.Instance.Canceled += onCanceled;
            try
            {
                Job job = Job.CreateNewJob("MicroStationKeyin", "Render", "Drawings", null, 1);
                Volatile.Write(ref id, job.Id);
                Assert.True(created.WaitOne(TimeSpan.FromSeconds(30)));

                job.Cancel();
                Assert.True(canceled.WaitOne(TimeSpan.FromSeconds(30)));
                // the listener rescans its messages often; a cancellation is still told once
                Thread.Sleep(2000);
                Assert.Equal(1, Volatile.Read(ref cancellations));
            }
            finally
            {
                JobListener.Instance.Created -= onCreated;
                JobListener.Instance.Canceled -= onCanceled;
            }
        }

        [Fact]
        public void JobMonitorListsQueuedJobs()
        {
            Job job = Job.CreateNewJob("MicroStationKeyin", "Monitor me", "Drawings", null, 1);
            using (JobMonitor monitor = new JobMonitor())
            {
                ListView jobs = (ListView)monitor.Controls.Find("jobListView", true).Single();
                Assert.Contains(jobs.Items.Cast<ListViewItem>(), item => ((Job)item.Tag).Id == job.Id && item.SubItems[1].Text == "Monitor me");
            }
        }

        [Fact]
        public void MissingSharedFolderRefusesJobs()
        {
            try
            {
                Settings.Instance.SharedDirectory = Path.Combine(s_shared, "missing");
                Assert.False(Util.ValidateSharedDirectory(false));

                Settings.Instance.SharedDirectory = null;
                Assert.Null(Job.CreateNewJob("MicroStationKeyin", "Orphan", "Drawings", null, 1));
                Assert.Empty(Job.GetAllJobs());
            }
            finally
            {
                Settings.Instance.SharedDirectory = s_shared;
            }
        }

        [Fact]
        public void UnknownOrFinishedJobsAreNotCancelled()
        {
            Assert.Null(Job.GetJob("no-such-job"));

            Job job = Job.CreateNewJob("MicroStationKeyin", "Done", "Drawings", null, 1);
            job.Status = JobStatus.Complete;
            job.Cancel();
            Assert.Equal(JobStatus.Complete, job.Status);
            Assert.False(HasInterrupt(job.Id));
        }
    }
}
