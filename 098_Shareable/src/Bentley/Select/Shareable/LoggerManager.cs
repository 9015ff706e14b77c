/*
 * Every logger is cached in s_loggers under one lock, so each name yields the same instance for
 * the life of the process. GetLogger(name) creates a missing logger from the Factory property,
 * which tries MEF composition once and keeps its result, or makes a TraceLogger when that result
 * is null. A logger made before or after composition keeps its own kind, and nothing is ever
 * removed from the cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Bentley.Select.Shareable.Logging.V1;

namespace Bentley.Select.Shareable
{
    /// <summary>
    /// Hands out the process's shared loggers, one per name. They come from the first ILoggerFactory
    /// that MEF finds among the assemblies of the application folder (such as BeLogger's factory);
    /// without one, messages go to System.Diagnostics.Trace.
    /// </summary>
    public static class LoggerManager
    {
        static readonly object s_lock = new object();
        static readonly Dictionary<string, ILogger> s_loggers = new Dictionary<string, ILogger>();
        static ILoggerFactory s_factory;
        /// <summary>
        /// Set before composition is tried, so a failed or empty composition is never retried and
        /// Factory stays null from then on.
        /// </summary>
        static bool s_composed;

        /// <summary>The logger named after the entry assembly, or after the process when there is none.</summary>
        public static ILogger GetLogger()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            return GetLogger(entry != null ? entry.GetName().Name : Process.GetCurrentProcess().ProcessName);
        }

        public static ILogger GetLogger(string name)
        {
            // Factory is read only inside this lock, so the one-time composition also runs under
            // it and two threads cannot compose at once.
            lock (s_lock)
            {
                ILogger logger;
                // A null name makes the dictionary lookup throw an ArgumentNullException.
                if (!s_loggers.TryGetValue(name, out logger))
                {
                    ILoggerFactory factory = Factory;
                    s_loggers[name] = logger = factory != null ? factory.CreateLogger(name) : new TraceLogger(name);
                }
                return logger;
            }
        }

        static ILoggerFactory Factory
        {
            get
            {
                if (!s_composed)
                {
                    s_composed = true;
                    try
                    {
                        // DirectoryCatalog loads the assemblies of the base directory; a load or
                        // composition failure is caught below and leaves s_factory null.
                        CompositionContainer container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory));
                        // With several exported factories only the first is used; with none the
                        // result is null and trace loggers are made instead.
                        s_factory = container.GetExportedValues<ILoggerFactory>().FirstOrDefault();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("No logger factory could be composed: {0} {1}", ex.GetType(), ex.Message));
                    }
                }
                return s_factory;
            }
        }

        /// <summary>Writes every message, formatted, to System.Diagnostics.Trace.</summary>
        class TraceLogger : ILogger
        {
            readonly string m_name;

            public TraceLogger(string name)
            {
                m_name = name;
            }

            void Write(string level, string msg)
            {
                // For example, Write("WARN", "disk low") on a logger named "App" writes "WARN App:
                // disk low".
                System.Diagnostics.Trace.WriteLine(string.Format("{0} {1}: {2}", level, m_name, msg));
            }

            public void Trace(string format, params object[] args) { Write("TRACE", string.Format(format, args)); }
            public void Trace(string msg) { Write("TRACE", msg); }
            public void Debug(string format, params object[] args) { Write("DEBUG", string.Format(format, args)); }
            public void Debug(string msg) { Write("DEBUG", msg); }
            public void Info(string format, params object[] args) { Write("INFO", string.Format(format, args)); }
            public void Info(string msg) { Write("INFO", msg); }
            public void Warn(string format, params object[] args) { Write("WARN", string.Format(format, args)); }
            public void Warn(string msg) { Write("WARN", msg); }
            public void Error(string msg) { Write("ERROR", msg); }
            public void Error(string format, params object[] args) { Write("ERROR", string.Format(format, args)); }
            /// <summary>
            /// The format overloads build the message with string.Format first and then hand it to
            /// the message-and-exception overload.
            /// </summary>
            public void Error(string format, Exception exception, params object[] args) { Error(string.Format(format, args), exception); }
            /// <summary>
            /// The exception follows on a new line, with its inner exceptions and stack traces as
            /// ExceptionExtensions.Format lays them out.
            /// </summary>
            public void Error(string msg, Exception exception) { Write("ERROR", msg + "\n" + exception.Format(true)); }
            public void Fatal(string msg) { Write("FATAL", msg); }
            public void Fatal(string format, params object[] args) { Write("FATAL", string.Format(format, args)); }
            public void Fatal(string format, Exception exception, params object[] args) { Fatal(string.Format(format, args), exception); }
            public void Fatal(string msg, Exception exception) { Write("FATAL", msg + "\n" + exception.Format(true)); }
        }
    }
}
