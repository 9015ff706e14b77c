using System;
using System.Diagnostics;
using Bentley.Select.Shareable.ProcessPrivileges;

namespace Bentley.Connect.Client.Service.Server
{

  /// <summary>
  /// Temporarly changes process privilege state to destination one and restore it, when class gets disposed.
  /// </summary>
  public class PrivilegeModifier : IDisposable
  {
    // Flag: Has Dispose already been called?
    bool disposed = false;
    private PrivilegeState m_originalState;
    private PrivilegeState m_modifiedState;
    private Process m_process;
    private Privilege m_privilege;

    /// <summary>
    /// PrivilegeModifier constructor.
    /// </summary>
    /// <param name="process">The process to modify.</param>
    /// <param name="privilege">The privilege to modify.</param>
    /// <param name="enable">Enable privilege or disable.</param>
    public PrivilegeModifier(Process process, Privilege privilege, bool enable)
    {
      m_process = process;
      m_privilege = privilege;
      // Capture the state before adjusting, so Dispose can put the privilege back to it.
      m_originalState = m_process.GetPrivilegeState(m_privilege);
      AdjustPrivilegeResult adjustedResult = enable ? m_process.EnablePrivilege(privilege) : m_process.DisablePrivilege(m_privilege);
      // The modified state is recorded only when the adjustment succeeds; otherwise it keeps its
      // default.
      if (adjustedResult == AdjustPrivilegeResult.S_OK)
        m_modifiedState = m_process.GetPrivilegeState(m_privilege);
    }

    private void RestoreOriginalPrivilegeState()
    {
      // Read the live state so a restore runs only when the process state differs from the one
      // captured at construction.
      PrivilegeState currentState = m_process.GetPrivilegeState(m_privilege);
      if (currentState == m_originalState)
        return;

      // States other than Disabled or Enabled are left as they are, since only these two map to a
      // call.
      switch (m_originalState)
      {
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

    // Implement IDisposable.
    public void Dispose()
    {
      // Restore runs on every Dispose call, even repeated ones, because it sits outside the
      // disposed flag check.
      RestoreOriginalPrivilegeState();
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing)
        {
        }

        // Note disposing has been done.
        disposed = true;
      }

    }
  }
}
