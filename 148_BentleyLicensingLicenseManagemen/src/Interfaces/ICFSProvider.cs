/*
 * Contract for the CFS state. It can be turned on with or without a policy, or off, and it has its
 * own heartbeat, an online or offline mode, a ping, saved settings and custom on and off messages.
 * The bool members query state and the void members change it.
 */
namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface ICFSProvider
    {
        bool IsCFSActive();
        void TurnCFSOff();
        void TurnCFSOnWithPolicy();
        void TurnCFSOnWithoutPolicy();
        string CurrentCFSSetting();
        bool IsCFSHeartbeatActive();
        void StartCFSHeartbeat();
        void StopCFSHeartbeat();
        void CFSOffline();
        void CFSOnline();
        bool IsCFSBeingUsedOffline();
        bool CFSPing();
        void SaveCFSSettings(CFSSetting CFSJson);
        string CustomOnMessage();
        string CustomOffMessage();

        bool IsClientFallbackActive();

        void SetCFSCache(bool value);
        bool TurnedOffRecentlyUsed();
    }

}
