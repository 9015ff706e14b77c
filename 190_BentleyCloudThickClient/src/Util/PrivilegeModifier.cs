/*
 * Temporarily changes one privilege of a process: the constructor records the privilege's current
 * state and then enables or disables it, and Dispose puts the recorded state back, so a using
 * block restores it when the scope ends.
 */
using System;
using System.Diagnostics;
using ProcessPrivileges;


namespace Bentley.Cloud.ThickClient.Util {
    public class PrivilegeModifier : IDisposable{
        private PrivilegeState m_originalState;
        private PrivilegeState m_modifiedState;
        private Process m_process;
        private Privilege m_privilege;
        private bool disposed = false;

        public PrivilegeModifier(Process process, Privilege privilege, bool enable) {
            m_process = process;
            m_privilege = privilege;
            // Read before adjusting, so the state to restore is the one the process had before
            // this object changed it.
            m_originalState = m_process.GetPrivilegeState(m_privilege);
            AdjustPrivilegeResult result = enable ? m_process.EnablePrivilege(privilege) : m_process.DisablePrivilege(m_privilege);

            if (result == AdjustPrivilegeResult.PrivilegeModified) {
                m_modifiedState = m_process.GetPrivilegeState(m_privilege);
            }
        }

        private void RestoreOriginalPrivilegeState() {

            if (m_process.GetPrivilegeState(m_privilege) == m_originalState) return;//already in original state

            // Only an original Disabled or Enabled state is reapplied; any other state leaves the
            // privilege unchanged.
            switch (m_originalState) {
                case PrivilegeState.Disabled:
                    m_process.DisablePrivilege(m_privilege);
                    break;
                case PrivilegeState.Enabled:
                    m_process.EnablePrivilege(m_privilege);
                    break;
                default:
                    break;
            }
        }

        private void Dispose(bool disposing) {
            if (!this.disposed) {
            }
            disposed = true;
        }

        public void Dispose() {
            // Restoration runs here, before the disposed flag is set.
            RestoreOriginalPrivilegeState();
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
