/*
 * Captures the outcome of one timed diagnostic run. The constructor copies the task's name, user
 * and UTC start and end times, then adds the server activity id and a success flag. Dump renders
 * this as one text line, and ToActivityDiagnosticInfo maps it onto the contract object.
 */
using System;
using Bentley.UsageLogging.ApiContracts.InfoService;

namespace HealthCheck
{
    internal class DiagnosticResult
    {
        private readonly DiagnosticTaskEnum _activityEnum;
        private readonly string _activityName;
        private readonly Guid _userId;
        private readonly DateTime _startTimeUtc;
        private readonly DateTime _endTimeUtc;
        private readonly Guid _activityId;
        private readonly bool _success;
        

        /// <summary>
        /// The task's times are read only once, here, so the task's EndTimeUtc must already be set
        /// when this runs.
        /// </summary>
        public DiagnosticResult(DiagnosticTask task, Guid activityId, bool success)
        {
            _activityEnum = task.ActivityEnum;
            _activityName = task.ActivityName;
            _startTimeUtc = task.StartTimeUtc;
            _endTimeUtc = task.EndTimeUtc;
            _userId = task.UserId;
            _activityId = activityId;
            _success = success;
        }

        public string Dump()
        {
            // Duration is end minus start: a run from 10:00:00.000 to 10:00:00.250 shows 250ms. A
            // false _success prints "with errors".
            return
                $"Activity {_activityName} ran from {_startTimeUtc} to {_endTimeUtc} ({(_endTimeUtc - _startTimeUtc).TotalMilliseconds}ms) and finished {(_success ? "without" : "with")} errors \n";
        }

        public ActivityDiagnosticInfo ToActivityDiagnosticInfo(int buddiCode)
        {
            return new ActivityDiagnosticInfo
            {
                ActivityName = _activityName,
                EndTimeUtc = _endTimeUtc,
                StartTimeUtc = _startTimeUtc,
                ServerActivityId = _activityId,
                UserId = _userId,
                BuddiRegion = buddiCode,
                
            };
        }
    }
}
