using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.DistributedProcessing;
using Bentley.Logging;
using Bentley.Logging.Provider;
using Bentley.SelectServer.Client;
using DistributedProcessingController;
using Xunit;
using Controller = DistributedProcessingController.DistributedProcessingController;

public class ControllerTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    class CollectingProvider : ILogProvider, ILogProviderContext
    {
        public readonly List<string> Messages = new List<string>();
        public int createLogger(string name, out ILogProviderContext context) { context = this; return 0; }
        public int destroyLogger(ILogProviderContext context) { return 0; }
        public bool isSeverityEnabled(ILogProviderContext context, SEVERITY severity) { return true; }
        public int logMessage(ILogProviderContext context, SEVERITY severity, string msg) { lock (Messages) Messages.Add(msg); return 0; }
    }

    // The controller as Main creates it, on a temporary shared directory.
    static Controller NewController()
    {
        string shared = Path.Combine(Path.GetTempPath(), "dpc-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(shared);
        Settings.Instance.SharedDirectory = shared;
        return new Controller();
    }

    [Fact]
    public void ControllerAndProcessorLicencesAreRefused()
    {
        CollectingProvider log = new CollectingProvider();
        LoggerConfig.registerLogInterface(log);
        try
        {
            Controller controller = NewController();
            Assert.Equal(LicenseStatus.LICENSE_UNCONFIGURED, typeof(Controller).GetField("m_licenseStatus", Private).GetValue(null));
            Assert.Contains("Controller license is not configured.", log.Messages);

            // asked for each processing application the controller starts
            typeof(Controller).GetMethod("GetProcessorLicense", Private).Invoke(controller, null);
            Assert.Contains("Processor license is not configured.", log.Messages);
        }
        finally
        {
            LoggerConfig.registerLogInterface(null);
        }
    }

    [Fact]
    public void StartAndStopAllProcessors()
    {
        Controller controller = NewController();
        controller.ProcessorsState = ProcessorState.ManuallyStarted;
        Assert.True(controller.ProcessorsEnabled);
        Assert.Equal("Manually started", controller.ProcessorsStateString);

        // a processor working on a job: stopping interrupts it and leaves this machine idle on the job
        Job job = Job.CreateNewJob("Test", "stop test", Constants.AllGroup, null, 0);
        ((MyProcess[])typeof(Controller).GetField("m_processList", Private).GetValue(controller))[0].job = job;
        controller.ProcessorsState = ProcessorState.ManuallyStopped;
        controller.StopProcessors();

        Assert.False(controller.ProcessorsEnabled);
        Assert.Equal("Manually stopped", controller.ProcessorsStateString);
        Assert.Equal(MachineStatus.Idle, job.GetMachine(Environment.MachineName).Status);
    }

    [Fact]
    public void SecondControllerInstanceIsRefused()
    {
        string exe = Path.Combine(Path.GetDirectoryName(typeof(Controller).Assembly.Location), "DistributedProcessingController.exe");
        using (Process first = StartController(exe))
        {
            try
            {
                // the first instance is past the guard once it writes to its log
                first.StandardError.ReadLine();
                using (Process second = StartController(exe))
                {
                    Assert.True(second.WaitForExit(30000));
                    Assert.Equal(0, second.ExitCode);
                    Assert.Equal(string.Empty, second.StandardError.ReadToEnd());
                }
                Assert.False(first.HasExited);
            }
            finally
            {
                first.Kill();
            }
        }
    }

    [Fact]
    public void KeyinJobRunsThroughTheProcessingApplicationAndShowsComplete()
    {
        // a design file whose two Pump instances share one id
        string design = Path.Combine(Path.GetTempPath(), "dpc-job-" + Guid.NewGuid().ToString("N") + ".dgn");
        DesignFileData file = DesignFileData.Create(design);
        file.Entry("ECSchema", "Plant.01.00")["Xml"] = "<ECSchema schemaName=\"Plant\" nameSpacePrefix=\"p\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">"
            + "<ECClass typeName=\"Pump\" isDomainClass=\"True\"><ECProperty propertyName=\"Tag\" typeName=\"string\" /></ECClass></ECSchema>";
        file.Models[0].AddElement(new ElementData()).EcInstances.Add("<Pump instanceID=\"a\" xmlns=\"Plant.01.00\"><Tag>P-1</Tag></Pump>");
        file.Models[0].AddElement(new ElementData()).EcInstances.Add("<Pump instanceID=\"a\" xmlns=\"Plant.01.00\"><Tag>P-1 copy</Tag></Pump>");
        file.Save();
        file.Close();

        // the job as a submitter puts it in the shared folder
        string shared = Path.Combine(Path.GetTempPath(), "dpc-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(shared);
        Settings.Instance.SharedDirectory = shared;
        Job job = Job.CreateNewJob("MicroStationKeyin", "Solve ambiguous items", Constants.AllGroup, null, 1);
        JobData data = job.Data;
        data["Product"] = new[] { "ustation" };
        data["DesignFile"] = new[] { design };
        data["Model"] = new[] { "Default" };
        data["RequiredApps"] = new[] { Path.Combine(Path.GetDirectoryName(typeof(Controller).Assembly.Location), "Bentley.DGNECPlugin.dll") };
        data["Keyins"] = new[] { "AMBIGUITYSOLVER SOLVE SilentMode" };
        job.Data = data;

        Controller controller = new Controller();
        controller.ProcessorsState = ProcessorState.ManuallyStarted;
        try
        {
            for (DateTime end = DateTime.Now.AddSeconds(120); DateTime.Now < end && JobStatus.Complete != job.Status; Thread.Sleep(500))
            {
            }
        }
        finally
        {
            controller.ProcessorsState = ProcessorState.ManuallyStopped;
        }

        Assert.Equal(JobStatus.Complete, job.Status);
        Assert.Equal(WorkerStatus.Processed, job.Workers.Single().Status);
        string[] ids = XDocument.Load(design).Descendants("EcInstance").Select(x => (string)XElement.Parse(x.Value).Attribute("instanceID")).ToArray();
        Assert.Equal("a", ids[0]);
        Assert.NotEqual("a", ids[1]);
        using (JobMonitor monitor = new JobMonitor())
        {
            ListViewItem row = ((ListView)monitor.Controls.Find("jobListView", true).Single()).Items.Cast<ListViewItem>().Single(item => ((Job)item.Tag).Id == job.Id);
            Assert.Equal("Complete", row.SubItems[2].Text);
            Assert.Equal("100%", row.SubItems[3].Text);
        }
    }

    [Fact]
    public void JobThatNeedsNoFilesRunsWithoutADesignFile()
    {
        string shared = Path.Combine(Path.GetTempPath(), "dpc-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(shared);
        Settings.Instance.SharedDirectory = shared;
        Job job = Job.CreateNewJob("MicroStationKeyin", "No files", Constants.AllGroup, null, 1);
        JobData data = job.Data;
        data["Product"] = new[] { "ustation" };
        data["NoFilesNeeded"] = new[] { "true" };
        data["RequiredApps"] = new[] { string.Empty };
        data["Keyins"] = new[] { string.Empty };
        job.Data = data;

        Controller controller = new Controller();
        controller.ProcessorsState = ProcessorState.ManuallyStarted;
        try
        {
            for (DateTime end = DateTime.Now.AddSeconds(60); DateTime.Now < end && JobStatus.Complete != job.Status; Thread.Sleep(500))
            {
            }
        }
        finally
        {
            controller.ProcessorsState = ProcessorState.ManuallyStopped;
        }

        Assert.Equal(JobStatus.Complete, job.Status);
    }

    static Process StartController(string exe)
    {
        ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\"");
        info.UseShellExecute = false;
        info.RedirectStandardError = true;
        return Process.Start(info);
    }
}
