// Stand-in for the ProcessPrivileges library, which reads and adjusts Windows access-token
// privileges of a process. Mono on Linux has no such tokens: this keeps each process's privilege
// states in a table of its own, so code that switches a privilege and restores it runs as written.
using System.Collections.Concurrent;
using System.Diagnostics;

namespace ProcessPrivileges
{
    public enum Privilege
    {
        CreateGlobal
    }

    public enum PrivilegeState
    {
        Removed,
        Disabled,
        Enabled
    }

    public enum AdjustPrivilegeResult
    {
        None,
        PrivilegeModified
    }

    public static class ProcessExtensions
    {
        private static readonly ConcurrentDictionary<string, PrivilegeState> s_states = new ConcurrentDictionary<string, PrivilegeState>();

        /// <summary>A privilege that was never adjusted reads as Disabled.</summary>
        public static PrivilegeState GetPrivilegeState(this Process process, Privilege privilege)
        {
            PrivilegeState state;
            return s_states.TryGetValue(Key(process, privilege), out state) ? state : PrivilegeState.Disabled;
        }

        public static AdjustPrivilegeResult EnablePrivilege(this Process process, Privilege privilege)
        {
            return Adjust(process, privilege, PrivilegeState.Enabled);
        }

        public static AdjustPrivilegeResult DisablePrivilege(this Process process, Privilege privilege)
        {
            return Adjust(process, privilege, PrivilegeState.Disabled);
        }

        private static AdjustPrivilegeResult Adjust(Process process, Privilege privilege, PrivilegeState state)
        {
            if (process.GetPrivilegeState(privilege) == state) return AdjustPrivilegeResult.None;
            s_states[Key(process, privilege)] = state;
            return AdjustPrivilegeResult.PrivilegeModified;
        }

        private static string Key(Process process, Privilege privilege)
        {
            return process.Id + "|" + privilege;
        }
    }
}
