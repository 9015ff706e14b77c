/*
 * Lists the diagnostic activities a DiagnosticTask can time; each member's name becomes the
 * reported activity name.
 */
namespace HealthCheck
{
    internal enum DiagnosticTaskEnum
    {
        StartLicense = 0,
        CheckAlerting = 1,
        GetAvailableUsage = 2,
        FetchPolicy = 3,
        KillServiceAndStartLicense = 4,
        GetImsUserInfo = 5,
        UlasPing = 6,
        GetMachineList = 7,
    }
}
