// The program's log provider interface, and its log4net implementation configured from an XML file.
using System;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Core;
using log4net.Repository;

namespace Bentley.Logging.Provider
{
    /// <summary>What a provider keeps for one named logger.</summary>
    public interface ILogProviderContext
    {
    }

    /// <summary>A logging back end that named loggers write through.</summary>
    public interface ILogProvider
    {
        int createLogger(string name, out ILogProviderContext context);
        int destroyLogger(ILogProviderContext context);
        bool isSeverityEnabled(ILogProviderContext context, SEVERITY severity);
        int logMessage(ILogProviderContext context, SEVERITY severity, string msg);
    }

    /// <summary>Writes through log4net, configured from the given log4net XML file (or a configuration file with a log4net section).</summary>
    public class Log4netProvider : ILogProvider
    {
        readonly ILoggerRepository m_repository;

        class Context : ILogProviderContext
        {
            internal ILog Log;
        }

        public Log4netProvider(string configFile)
        {
            m_repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            if (!string.IsNullOrEmpty(configFile) && File.Exists(configFile))
                XmlConfigurator.Configure(m_repository, new FileInfo(configFile));
        }

        public int createLogger(string name, out ILogProviderContext context)
        {
            context = new Context { Log = LogManager.GetLogger(m_repository.Name, name) };
            return 0;
        }

        public int destroyLogger(ILogProviderContext context)
        {
            return 0;
        }

        static Level ToLevel(SEVERITY severity)
        {
            switch (severity)
            {
                case SEVERITY.LOG_FATAL: return Level.Fatal;
                case SEVERITY.LOG_ERROR: return Level.Error;
                case SEVERITY.LOG_WARNING: return Level.Warn;
                case SEVERITY.LOG_INFO: return Level.Info;
                case SEVERITY.LOG_DEBUG: return Level.Debug;
                default: return Level.Trace;
            }
        }

        public bool isSeverityEnabled(ILogProviderContext context, SEVERITY severity)
        {
            return ((Context)context).Log.Logger.IsEnabledFor(ToLevel(severity));
        }

        public int logMessage(ILogProviderContext context, SEVERITY severity, string msg)
        {
            ((Context)context).Log.Logger.Log(typeof(Log4netProvider), ToLevel(severity), msg, null);
            return 0;
        }
    }
}
