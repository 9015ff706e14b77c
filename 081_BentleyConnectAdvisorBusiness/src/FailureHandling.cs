using System;
using System.Threading;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// What Retry.Run does after each failed attempt of a web or cache call: the failure is counted and logged, and
    /// the next attempt goes ahead.
    /// </summary>
    public static class FailureHandling
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(FailureHandling));
        private static int s_failureCount;

        public static void HandleFailure(Exception e)
        {
            int failureCount = Interlocked.Increment(ref s_failureCount);
            Logger.Info(string.Format("{0} failures in service calls: {1}", failureCount, e?.Message));
        }
    }

    /// <summary>
    /// Content kinds as masks of the content types; a mask cast to the content type names the type.
    /// </summary>
    public enum ContentMask
    {
        Event = Entity.Enums.ContentType.EVENTS
    }
}
