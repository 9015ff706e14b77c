using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Bentley.Select.Shareable.Logging.V1;
using Xunit;

public class BeLoggerFactoryTests
{
    /// <summary>
    /// Runs in an AppDomain of its own whose configuration file is the one the test makes, so the
    /// factory's static constructor reads LoggingConfigFile from it and registers log4net afresh.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        ILogger m_logger;

        public void Compose()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(BeLogger.BeLogger).Assembly));
            m_logger = container.GetExportedValue<ILoggerFactory>().CreateLogger("Sync");
        }

        public void Write()
        {
            m_logger.Debug("below the configured level");
            m_logger.Info("copied {0} files", 3);
            m_logger.Error("saving {0} failed", new InvalidOperationException("disk full"), "a.dgn");
        }

        public void WriteBadFormat()
        {
            m_logger.Warn("{1} missing", "only one argument");
        }
    }

    [Fact]
    public void ComposedFactory_WritesThroughLog4netFileAppender()
    {
        string dir = Path.Combine(Path.GetTempPath(), "BeLoggerTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string logFile = Path.Combine(dir, "out.log");
        string log4netConfig = Path.Combine(dir, "log4net.config");
        File.WriteAllText(log4netConfig,
            "<log4net><appender name='file' type='log4net.Appender.FileAppender'>" +
            "<file value='" + logFile + "' /><appendToFile value='false' />" +
            "<layout type='log4net.Layout.PatternLayout'><conversionPattern value='%level %logger %message%newline' /></layout>" +
            "</appender><root><level value='INFO' /><appender-ref ref='file' /></root></log4net>");
        string appConfig = Path.Combine(dir, "app.config");
        File.WriteAllText(appConfig, "<?xml version='1.0'?><configuration><appSettings>" +
            "<add key='LoggingConfigFile' value='" + log4netConfig + "' /></appSettings></configuration>");

        AppDomain domain = AppDomain.CreateDomain("BeLoggerTest", null, new AppDomainSetup
        {
            ApplicationBase = Path.GetDirectoryName(typeof(BeLoggerFactoryTests).Assembly.Location),
            ConfigurationFile = appConfig,
        });
        try
        {
            var host = (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
            host.Compose();
            host.Write();
            // The pattern is expanded before anything reaches log4net, so a bad one throws to the caller.
            Assert.Throws<FormatException>(() => host.WriteBadFormat());
        }
        finally
        {
            AppDomain.Unload(domain);
        }

        string log = File.ReadAllText(logFile);
        Assert.DoesNotContain("below the configured level", log);
        Assert.Contains("INFO Sync copied 3 files", log);
        // Message and exception make one record: the message line, then the formatted exception.
        Assert.Contains("ERROR Sync saving a.dgn failed\nSystem.InvalidOperationException: disk full", log.Replace("\r\n", "\n"));
        Directory.Delete(dir, true);
    }
}
