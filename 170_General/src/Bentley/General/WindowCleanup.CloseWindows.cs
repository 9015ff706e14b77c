namespace Bentley.General {
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  // The piece of WindowCleanup that the decompiled C++/CLI leftovers lack: CloseWindows and its
  // enumeration callback, worked out from the fields and imports of WindowCleanup.cs.
  public partial class WindowCleanup {
    private static List<Form> s_found;

    /// <summary>
    /// Closes the WinForms forms of this domain, top-level ones and those parented into native
    /// windows alike. A form that stays open is remembered in firstFailed2CloseHandle, skipped from
    /// then on, and reported by a WindowCleanupException.
    /// </summary>
    unsafe private static void CloseWindows(bool onlyManaged, bool onlyThisThread) {
      closeOnlyManaged = onlyManaged;
      closeOnlyThisThread = onlyThisThread;
      s_found = new List<Form>();
      try {
        EnumWindows(new EnumWindowCallback(FindForms), IntPtr.Zero);
      } catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) {
        // No user32 (Mono outside Windows): the domain's own open forms are all that can be found.
        foreach (Form form in Application.OpenForms)
          if ((IntPtr)firstFailed2CloseHandle != form.Handle && (!closeOnlyThisThread || !form.InvokeRequired))
            s_found.Add(form);
      }

      foreach (Form form in s_found) {
        if (form.IsDisposed) continue;   // closed along with its owner or parent
        IntPtr handle = form.Handle;
        if (form.InvokeRequired) form.Invoke(new MethodInvoker(form.Close));
        else form.Close();
        // A modal form is closed by its own message loop once DialogResult is set.
        if (!form.IsDisposed && form.Visible && !form.Modal && firstFailed2CloseHandle == null) {
          firstFailed2CloseHandle = (HWND__*)handle;
          throw new WindowCleanupException("Window \"" + form.Text + "\" would not close.");
        }
      }
    }

    // lParam is zero for top-level windows, whose child windows are then searched as well.
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe private static bool FindForms(HWND__* hwnd, IntPtr lParam) {
      // Control.FromHandle knows only this domain's windows, so unmanaged ones are never closed.
      Form form = Control.FromHandle((IntPtr)hwnd) as Form;
      if (hwnd != firstFailed2CloseHandle && form != null && (!closeOnlyThisThread || !form.InvokeRequired))
        s_found.Add(form);
      if (lParam == IntPtr.Zero)
        EnumChildWindows(hwnd, new EnumWindowCallback(FindForms), (IntPtr)1);
      return true;
    }
  } // class WindowCleanup
} // namespace
