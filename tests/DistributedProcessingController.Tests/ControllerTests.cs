/*
 * Tests for the distributed processing controller. Each controller is built on a fresh temporary
 * shared directory, which is set on the Settings singleton before the constructor runs. Private
 * fields and methods are reached through reflection. A collecting log provider is registered for
 * the licence test and replaced in finally. Start and stop are driven through ProcessorsState and
 * StopProcessors, and the single-instance guard is checked by launching the built executable twice
 * as child processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Bentley.DistributedProcessing;
using Bentley.Logging;
using Bentley.Logging.Provider;
using Bentley.SelectServer.Client;
using DistributedProcessingController;
using Xunit;
using Controller = DistributedProcessingController.DistributedProcessingController;

public class ControllerTests
{
    /// <summary>
    /// Includes both instance and static members: m_licenseStatus is read as a static field with
    /// GetValue(null), and GetProcessorLicense is invoked on an instance.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>
    /// Log provider that returns itself as the context for every logger, enables every severity and
    /// stores each message; the lock serialises Add calls arriving from several threads.
    /// </summary>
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
        // A GUID name per call keeps each controller's shared directory apart from the others.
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
            // With no licence configured, the constructor leaves the static status at
            // LICENSE_UNCONFIGURED and logs the message checked next.
            Assert.Equal(LicenseStatus.LICENSE_UNCONFIGURED, typeof(Controller).GetField("m_licenseStatus", Private).GetValue(null));
            Assert.Contains("Controller license is not configured.", log.Messages);

            // asked for each processing application the controller starts
            typeof(Controller).GetMethod("GetProcessorLicense", Private).Invoke(controller, null);
            Assert.Contains("Processor license is not configured.", log.Messages);
        }
        finally
        {
            // Runs even when an assert fails, so the collecting provider is replaced before other
            // tests log.
            LoggerConfig.registerLogInterface(null);
        }
    }

    [Fact]
    public void StartAndStopAllProcessors()
    {
        Controller controller = NewController();
        // Setting ManuallyStarted turns ProcessorsEnabled on and sets the display string checked
        // next.
        controller.ProcessorsState = ProcessorState.ManuallyStarted;
        Assert.True(controller.ProcessorsEnabled);
        Assert.Equal("Manually started", controller.ProcessorsStateString);

        // a processor working on a job: stopping interrupts it and leaves this machine idle on the job
        Job job = Job.CreateNewJob("Test", "stop test", Constants.AllGroup, null, 0);
        ((MyProcess[])typeof(Controller).GetField("m_processList", Private).GetValue(controller))[0].job = job;
        // The first processor slot was given the job through the private m_processList array, so
        // StopProcessors has a busy processor to interrupt.
        controller.ProcessorsState = ProcessorState.ManuallyStopped;
        controller.StopProcessors();

        Assert.False(controller.ProcessorsEnabled);
        Assert.Equal("Manually stopped", controller.ProcessorsStateString);
        // The job's entry for this machine is looked up by Environment.MachineName and must read
        // Idle after the stop.
        Assert.Equal(MachineStatus.Idle, job.GetMachine(Environment.MachineName).Status);
    }

    [Fact]
    public void SecondControllerInstanceIsRefused()
    {
        // The executable is expected beside the assembly that holds the Controller type.
        string exe = Path.Combine(Path.GetDirectoryName(typeof(Controller).Assembly.Location), "DistributedProcessingController.exe");
        using (Process first = StartController(exe))
        {
            try
            {
                // the first instance is past the guard once it writes to its log
                first.StandardError.ReadLine();
                // The second instance starts only after the first has written a line, so the first
                // already holds the guard.
                using (Process second = StartController(exe))
                {
                    // The second instance must exit within 30 seconds with code 0 and nothing on
                    // standard error, while the first keeps running.
                    Assert.True(second.WaitForExit(30000));
                    Assert.Equal(0, second.ExitCode);
                    Assert.Equal(string.Empty, second.StandardError.ReadToEnd());
                }
                Assert.False(first.HasExited);
            }
            finally
            {
                // Kills the first instance whether or not the asserts pass.
                first.Kill();
            }
        }
    }

    static Process StartController(string exe)
    {
        // Runs the current process's main module with the quoted executable path as its argument;
        // redirecting standard error requires UseShellExecute to be false.
        ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\"");
        info.UseShellExecute = false;
        info.RedirectStandardError = true;
        return Process.Start(info);
    }
}
