using System.Diagnostics;

namespace Bentley.Select.Shareable.ProcessPrivileges
{
    // A process's privileges under the names the client service uses (written from its callers), handed to the
    // ProcessPrivileges library (its stand-in under stubs/ keeps the states, as Linux has no token privileges).
    public enum Privilege
    {
        SE_CREATE_GLOBAL_PRIVILEGE,
        CreateGlobalPrivilege = SE_CREATE_GLOBAL_PRIVILEGE,
        SeCreateGlobalPrivilege = SE_CREATE_GLOBAL_PRIVILEGE
    }

    public enum PrivilegeState
    {
        Removed,
        Disabled,
        Enabled
    }

    /// <summary>S_OK: the privilege has the asked state.</summary>
    public enum AdjustPrivilegeResult
    {
        S_OK
    }

    public static class ProcessExtensions
    {
        public static PrivilegeState GetPrivilegeState(this Process process, Privilege privilege)
        {
            return (PrivilegeState)global::ProcessPrivileges.ProcessExtensions.GetPrivilegeState(process, ToLibrary(privilege));
        }

        public static AdjustPrivilegeResult EnablePrivilege(this Process process, Privilege privilege)
        {
            global::ProcessPrivileges.ProcessExtensions.EnablePrivilege(process, ToLibrary(privilege));
            return AdjustPrivilegeResult.S_OK;
        }

        public static AdjustPrivilegeResult DisablePrivilege(this Process process, Privilege privilege)
        {
            global::ProcessPrivileges.ProcessExtensions.DisablePrivilege(process, ToLibrary(privilege));
            return AdjustPrivilegeResult.S_OK;
        }

        static global::ProcessPrivileges.Privilege ToLibrary(Privilege privilege)
        {
            return global::ProcessPrivileges.Privilege.CreateGlobal;
        }
    }
}
