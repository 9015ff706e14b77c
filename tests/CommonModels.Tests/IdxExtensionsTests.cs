/*
 * GetEndDate should give the stored end's clock time with its offset dropped. When none is stored,
 * it should give a time seven days past UtcNow, checked within a one-minute window.
 */
using System;
using CommonModels;
using Xunit;

namespace CommonModels.Tests
{
    public class IdxExtensionsTests
    {
        [Fact]
        public void EndDateIsTheStoredClockTimeOrAWeekAhead()
        {
            var stored = new IdxUltimate { SubscriptionEndDateTime = new DateTimeOffset(2025, 3, 1, 10, 0, 0, TimeSpan.FromHours(2)) };

            Assert.Equal(new DateTime(2025, 3, 1, 10, 0, 0), stored.GetEndDate());
            DateTime fallback = new IdxUltimate().GetEndDate();
            Assert.InRange(fallback, DateTime.UtcNow.AddDays(7).AddMinutes(-1), DateTime.UtcNow.AddDays(7));
        }
    }
}
