/*
 * Checks three thick-client helpers: Retry.Do run with a zero delay, ArgParser's splitting of
 * slash and dash switches into variables and values, and ProcessHelper.DumpProcessInfo, whose
 * logged parent-process line is compared with the parent id the Linux /proc stat file gives for
 * this process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Cloud.ThickClient.Util.YACLAP;
using Common.Logging.Simple;
using Xunit;

namespace Bentley.Cloud.ThickClient.Tests
{
    public class UtilTests
    {
        [Fact]
        public void RetryReturnsTheFirstSuccessOrRethrowsTheFirstFailure()
        {
            int calls = 0;
            // The lambda throws on calls 1 and 2 and returns on call 3, so success arrives before
            // the limit of 3 is used up. The zero TimeSpan keeps the test from sleeping between
            // attempts.
            Assert.Equal("done", Retry.Do(() => ++calls < 3 ? throw new IOException("busy " + calls) : "done", TimeSpan.Zero, 3));
            Assert.Equal(3, calls);

            calls = 0;
            // With a limit of 2 the delegate runs three times, one first attempt plus two retries.
            // The error that escapes is the first one, "busy 1", not the last.
            var error = Assert.Throws<IOException>(() => Retry.Do<string>(() => throw new IOException("busy " + ++calls), TimeSpan.Zero, 2));
            Assert.Equal("busy 1", error.Message);
            Assert.Equal(3, calls);
        }

        [Fact]
        public void ArgumentsAreSplitIntoVariablesAndValues()
        {
            // "stray" has no switch prefix and so is not taken as a variable, and the repeated
            // /user switch keeps its last value.
            using (var args = new ArgParser(new[] { "/url:http://host.test:81", "-quiet", "stray", "/user:a", "/user:b" }))
            {
                Assert.Equal("http://host.test:81", args["url"].Value);
                Assert.True(args.Exists("quiet"));
                Assert.Equal("", args["quiet"].Value);
                Assert.Equal("b", args["user"].Value);
                Assert.False(args.Exists("stray"));
            }
        }

        [Fact]
        public void ProcessInfoNamesTheParentProcess()
        {
            var logger = new CapturingLogger(new CapturingLoggerFactoryAdapter(), "process");
            Util.ProcessHelper.DumpProcessInfo(logger, null);

            string parentLine = logger.LoggerEvents.Select(e => e.RenderedMessage).Single(m => m.Contains("PARENT PROCESS"));
            // The stat line holds the process name in parentheses, then the state, then the parent
            // id. The name may contain spaces, so parsing starts two characters after the last ')'
            // and takes field 1. This ties the test to a /proc file system.
            string stat = File.ReadAllText("/proc/" + Process.GetCurrentProcess().Id + "/stat");
            string parentId = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1];
            Assert.Contains("(" + parentId + ") started at", parentLine);
        }
    }
}
