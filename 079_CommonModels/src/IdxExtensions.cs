/*
 * Gives the end date of an IdxUltimate entitlement as a DateTime, falling back to a week from now
 * when no subscription end is set.
 */
using System;

namespace CommonModels
{
    public static class IdxExtensions
    {
        public static DateTime GetEndDate(this IdxUltimate doc)
        {
            return EntitlementEndDateConversions.FromSubscriptionEndDateTime(doc.SubscriptionEndDateTime);        
        }

        
    }

    public static class EntitlementEndDateConversions
    {
        public static DateTime FromSubscriptionEndDateTime(DateTimeOffset? dateTimeOffset)
        {
            if (dateTimeOffset.HasValue)
            {
                // DateTime drops the offset and keeps the clock time, so 10:00 at +02:00 comes
                // back as 10:00, not 08:00 UTC.
                return dateTimeOffset.Value.DateTime;
            }

            // If the subscription end date hasn't been set, use a plausible date
            return DateTime.UtcNow.AddDays(7);
        }
    }
}
