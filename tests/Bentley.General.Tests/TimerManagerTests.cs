/*
 * Checks TimerManager: a named timer stopped by disposal calls the stop handler, records its
 * elapsed time and shows up in the report with its extra column. It also checks that a wrong kind
 * of timer, an unknown name or a duplicate name throws.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Bentley.Diagnostics;
using Xunit;

namespace Bentley.General.Tests
{
    public class TimerManagerTests
    {
        [Fact]
        public void TimersAreTimedAndReported()
        {
            var manager = new TimerManager("Load");
            // Adds an extra column that appears in the report header and takes values from each
            // timer's ExtendedData.
            manager.AddColumnHeaders("Items");
            var stopped = new List<string>();
            manager.TimerStoppedHandler = t => stopped.Add(t.Name);
            using (NamedTimer timer = manager.Start("read"))
            {
                timer.ExtendedData["Items"] = 7;
                Thread.Sleep(30);
            }
            Assert.Equal(new[] { "read" }, stopped);
            // Allows from 20 ms up to 5 s, since Sleep(30) is not exact.
            Assert.InRange(manager.GetTimer("read").ElapsedMilliseconds, 20, 5000);

            var lines = new List<string>();
            // Three lines: lines[1] is the header, and lines[2] holds the name, the seconds with
            // three decimals and the Items value.
            manager.ReportAll(lines.Add);
            Assert.Equal(3, lines.Count);
            Assert.Equal("Case name, Time (seconds), Items", lines[1]);
            Assert.Matches(@"^read, \d+\.\d{3}, 7$", lines[2]);
        }

        [Fact]
        public void UnknownOrMismatchedTimerNamesThrow()
        {
            var manager = new TimerManager("Errors");
            manager.CreateTimer("plain");
            // Asking for an averaging timer under a plain timer's name throws and adds nothing.
            Assert.Contains("non-averaging", Assert.Throws<Exception>(() => manager.CreateAveragingTimer("plain")).Message);
            Assert.Equal(1, manager.Count);
            Assert.Throws<Exception>(() => manager.GetTimer("missing"));
            Assert.Throws<ArgumentException>(() => manager.Add(new NamedTimer("plain")));
        }
    }
}
