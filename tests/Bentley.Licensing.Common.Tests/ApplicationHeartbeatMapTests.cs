/*
 * Checks that a started heartbeat entry keeps calling its update callback on its interval, and
 * that the calls stop once the entry is removed from the map.
 */
using System;
using System.Threading;
using Xunit;

namespace Bentley.Licensing.Common.Tests
{
    public class ApplicationHeartbeatMapTests
    {
        [Fact]
        public void A_heartbeat_updates_the_usage_each_interval_until_its_entry_is_removed()
        {
            int updates = 0;
            var usageId = Guid.NewGuid();
            var map = new ApplicationHeartbeatMap();
            map.Add(usageId, new ApplicationHeartbeatMapEntry(1000, "Product", usageId, () => Interlocked.Increment(ref updates), TimeSpan.FromMilliseconds(20)));
            map[usageId].Start();
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref updates) >= 2, 5000));

            Assert.True(map.Remove(usageId));
            // A 50 ms pause lets any tick already under way finish; the count must then stay the
            // same for 100 ms more.
            Thread.Sleep(50);
            int afterRemove = Volatile.Read(ref updates);
            Thread.Sleep(100);
            Assert.Equal(afterRemove, Volatile.Read(ref updates));
            Assert.Equal(0, map.Count());
        }
    }
}
