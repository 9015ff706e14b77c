/*
 * Times one diagnostic delegate and wraps its outcome in a DiagnosticResult. The activity name is
 * the enum member's text, and each Run overwrites the start and end times.
 */
using System;

namespace HealthCheck
{
    internal class DiagnosticTask
    {
        internal readonly DiagnosticTaskEnum ActivityEnum;
        internal readonly string ActivityName;
        internal readonly Guid UserId;
        internal DateTime StartTimeUtc;
        internal DateTime EndTimeUtc;

        public DiagnosticTask(DiagnosticTaskEnum activity, Guid userId)
        {
            ActivityEnum = activity;
            ActivityName = activity.ToString();
            UserId = userId;
        }

        public DiagnosticResult Run(Func<Guid> task)
        {
            StartTimeUtc = DateTime.UtcNow;
            try
            {
                var activityId = task();
                // The end time is set before the result is built, because DiagnosticResult copies
                // it.
                EndTimeUtc = DateTime.UtcNow;
                return new DiagnosticResult(this, activityId, true);
            }
            catch
            {
                // Any exception is swallowed, and the result gets Guid.Empty and a failure flag.
                EndTimeUtc = DateTime.UtcNow;
                return new DiagnosticResult(this, Guid.Empty, false);
            }
        }
    }
}
