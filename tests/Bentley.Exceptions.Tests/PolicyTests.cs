using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.Logging.Provider;
using Xunit;

// The policy that HandlingPolicy.Apply(Exception) is to use for exceptions caught in this assembly.
[assembly: ExceptionHandlingPolicy("Declared")]

namespace Bentley.Exceptions.Tests
{
    public class PolicyTests
    {
        class Recorder : ILogProvider
        {
            public readonly List<string> Lines = new List<string>();
            class Ctx : ILogProviderContext { }
            public int createLogger(string name, out ILogProviderContext context) { context = new Ctx(); return 0; }
            public int destroyLogger(ILogProviderContext context) { return 0; }
            public bool isSeverityEnabled(ILogProviderContext context, SEVERITY severity) { return true; }
            public int logMessage(ILogProviderContext context, SEVERITY severity, string msg) { lock (Lines) Lines.Add(severity + " " + msg); return 0; }
        }

        static readonly Recorder s_log = new Recorder();

        static PolicyTests()
        {
            LoggerConfig.registerLogInterface(s_log);
            ExceptionPolicyConfiguration.SuppressDialogs = true;
        }

        [Fact]
        public void LoggingThrowingPolicyLogsOnceAndReturnsTheException()
        {
            var e = new InvalidOperationException("disk gone");
            Exception thrown = ThrowingPolicy.Apply(e, ThrowingPolicy.Names.Logging);
            Assert.Same(e, thrown);
            Assert.True(ExceptionPolicyConfiguration.LoggedWhenThrown(e));
            Assert.Contains(s_log.Lines, l => l.StartsWith("LOG_ERROR") && l.Contains("disk gone"));

            // A later catch only adds where it was caught.
            ExceptionPolicyConfiguration.LogException(e, "full", "caught here");
            Assert.Contains(s_log.Lines, l => l.Contains("was caught") && l.Contains("caught here"));
        }

        [Fact]
        public void CoreHandlingRethrowsProgrammerErrorsAndHandlesUserFriendlyOnes()
        {
            Assert.True(HandlingPolicy.Apply(new ProgrammerException("bug"), HandlingPolicy.Names.Core));
            Assert.False(HandlingPolicy.Apply(new UserFriendlyException("check the input"), HandlingPolicy.Names.Core));
            Assert.Equal(ExceptionCategory.ProgrammerException, ExceptionPolicyConfiguration.GetExceptionCategory(new ProgrammerException("x")));
        }

        [Fact]
        public void LastChanceWithoutDialogsPassesFatalOnesOnAndSwallowsUserFriendly()
        {
            Assert.True(HandlingPolicy.Apply("extra", new EnvironmentalException("net down"), HandlingPolicy.Names.LastChance));
            Assert.False(HandlingPolicy.Apply(new UserFriendlyException("oops"), HandlingPolicy.Names.LastChance));
            Assert.Contains(s_log.Lines, l => l.Contains("---EnvironmentalException---User Supplied Message: extra"));
        }

        [Fact]
        public void UnknownOrMissingPolicyIsAProgrammerError()
        {
            var e = new Exception("x");
            var pe = Assert.Throws<ProgrammerException>(() => HandlingPolicy.Apply(e, "NoSuchPolicy"));
            Assert.Same(e, pe.InnerException);
            Assert.Throws<ArgumentNullException>(() => HandlingPolicy.Apply(e, ""));
        }

        [Fact]
        public void AFailingHandlerDoesNotReplaceTheHandledException()
        {
            ExceptionPolicyConfiguration.AddHandlingPolicy("Broken", new BrokenHandler());
            Assert.True(HandlingPolicy.Apply(new Exception("original"), "Broken"));
            Assert.Contains(s_log.Lines, l => l.Contains("threw an exception while trying to handle"));
        }

        [Fact]
        public void ThePolicyTheCallingAssemblyDeclaresHandlesTheException()
        {
            var handler = new RecordingHandler();
            ExceptionPolicyConfiguration.AddHandlingPolicy("Declared", handler);
            var e = new Exception("declared");
            Assert.False(HandlingPolicy.Apply(e));
            Assert.Same(e, handler.Handled);
        }

        class RecordingHandler : IExceptionHandler
        {
            public Exception Handled;
            public bool HandleException(Exception e) { Handled = e; return false; }
        }

        class BrokenHandler : IExceptionHandler
        {
            public bool HandleException(Exception e) { throw new InvalidOperationException("handler bug"); }
        }
    }
}
