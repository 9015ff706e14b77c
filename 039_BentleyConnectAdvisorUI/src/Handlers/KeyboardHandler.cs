using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Bentley.Connect.Advisor.UI.Handlers
{
    internal sealed class KeyboardHandler : IDisposable
    {
        /// <summary>
        /// Represents the state of the keyboard
        /// </summary>
        public enum KeyboardState
        {
            /// <summary>
            /// The key is pressed
            /// </summary>
            KeyDown = 0x0100,
            /// <summary>
            /// The key is released
            /// </summary>
            KeyUp = 0x0101,
            /// <summary>
            /// Used to detect a system key was pressed
            /// </summary>
            SysKeyDown = 0x0104,
            /// <summary>
            /// Used to detect a system key was released
            /// </summary>
            SysKeyUp = 0x0105
        }

        /// <summary>
        /// Hook definitions
        /// </summary>
        public const int WH_KEYBOARD_LL = 13;

        /// <summary>
        /// Code of the Help key
        /// </summary>
        public const int VkF1 = 112;

        #region fields
        private IntPtr m_windowsHookHandle;
        private IntPtr m_user32LibraryHandle;
        private HookProc m_hookProc;

        private static readonly object padlock = new object();
        private static KeyboardHandler instance = null;
        #endregion end of fields


        #region constructors

        private KeyboardHandler()
        {
            m_windowsHookHandle = IntPtr.Zero;
            m_user32LibraryHandle = IntPtr.Zero;
            m_hookProc = LowLevelKeyboardProc; // we must keep alive hookProc, because GC is not aware about SetWindowsHookEx behaviour.

            m_user32LibraryHandle = LoadLibrary("User32");
            if (m_user32LibraryHandle == IntPtr.Zero)
            {
                int errorCode = Marshal.GetLastWin32Error();
                throw new Win32Exception(errorCode, $"Failed to load library 'User32.dll'. Error {errorCode}: {new Win32Exception(Marshal.GetLastWin32Error()).Message}.");
            }
            m_windowsHookHandle = SetWindowsHookEx(WH_KEYBOARD_LL, m_hookProc, m_user32LibraryHandle, 0);
            if (m_windowsHookHandle == IntPtr.Zero)
            {
                int errorCode = Marshal.GetLastWin32Error();
                throw new Win32Exception(errorCode, $"Failed to adjust keyboard hooks for '{Process.GetCurrentProcess().ProcessName}'. Error {errorCode}: {new Win32Exception(Marshal.GetLastWin32Error()).Message}.");
            }
        }

        ~KeyboardHandler()
        {
            Dispose(false);
        }


        /// <summary>
        /// Releases the keyboard hook and the loaded library.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged resources
        /// </summary>
        /// <param name="disposing">Indicate the is disposing</param>
        public void Dispose(bool disposing)
        {
            if (disposing && m_windowsHookHandle != IntPtr.Zero)
            {
                // because we can unhook only in the same thread, not in garbage collector thread
                if (!UnhookWindowsHookEx(m_windowsHookHandle))
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    throw new Win32Exception(errorCode, $"Failed to remove keyboard hooks for {Process.GetCurrentProcess().ProcessName}. Error {errorCode}: {new Win32Exception(Marshal.GetLastWin32Error()).Message}.");
                }

                m_windowsHookHandle = IntPtr.Zero;
                m_hookProc -= LowLevelKeyboardProc;
            }

            if (m_user32LibraryHandle != IntPtr.Zero)
            {
                if (!FreeLibrary(m_user32LibraryHandle)) // reduces reference to library by 1.
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    throw new Win32Exception(errorCode, $"Failed to unload library 'User32.dll'. Error {errorCode}: {new Win32Exception(Marshal.GetLastWin32Error()).Message}.");
                }
                m_user32LibraryHandle = IntPtr.Zero;
            }
        }

        #endregion end of constructors


        #region properties

        /// <summary>
        /// Gets the KeyboardHandler singleton instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static KeyboardHandler Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new KeyboardHandler();
                    }
                    return instance;
                }
            }
        }

        #endregion  end of properties


        #region methods
        /// <summary> 
        /// Used to get a handle to the active window. 
        /// </summary>
        /// <returns>IntPtr</returns> 
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Represents the low level keyboard interface event
        /// </summary>
        public struct LowLevelKeyboardInputEvent
        {
            /// <summary>
            /// A virtual-key code. The code must be a value in the range 1 to 254.
            /// </summary>
            public int VirtualCode;

            /// <summary>
            /// A hardware scan code for the key. 
            /// </summary>
            public int HardwareScanCode;

            /// <summary>
            /// The extended-key flag, event-injected Flags, context code, and transition-state flag. This member is specified as follows. An application can use the following values to test the keystroke Flags. Testing LLKHF_INJECTED (bit 4) will tell you whether the event was injected. If it was, then testing LLKHF_LOWER_IL_INJECTED (bit 1) will tell you whether or not the event was injected from a process running at lower integrity level.
            /// </summary>
            public int Flags;

            /// <summary>
            /// The time stamp for this message, equivalent to what GetMessageTime would return for this message.
            /// </summary>
            public int TimeStamp;

            /// <summary>
            /// Additional information associated with the message. 
            /// </summary>
            public IntPtr AdditionalInformation;
        }

        /// <summary>
        /// Loads the specified module into the address space of the calling process.
        /// </summary>
        /// <param name="lpFileName">The name of the module (either a .dll or .exe file).</param>
        /// <returns>If the function succeeds, the return value is a handle to the module.</returns>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Frees the loaded dynamic-link library (DLL) module and, if necessary, decrements its reference count. When the reference count reaches zero, the module is unloaded from the address space of the calling process and the handle is no longer valid.
        /// </summary>
        /// <param name="hModule">A handle to the loaded library module. The LoadLibrary, LoadLibraryEx, GetModuleHandle, or GetModuleHandleEx function returns this handle.</param>
        /// <returns>If the function succeeds, the return value is nonzero. If the function fails, the return value is zero. To get extended error information, call GetLastError.</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Hook Procedure Delegate
        /// </summary>
        /// <param name="nCode">A code the hook procedure uses to determine how to process the message.</param>
        /// <param name="wParam">The identifier of the keyboard message. This parameter can be one of the following messages: 
        /// KeyDown
        /// KeyUp
        /// SysKeyDown (for sending alt keydowns)
        /// SysKeyUp</param>
        /// <param name="lParam">A pointer to a KEYBOARD_HOOK_STRUCT structure</param>
        /// <returns>Calls to HookProc must return the value returned by CallNextHookEx.</returns>
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Installs an application-defined hook procedure into a hook chain. You would install a hook procedure to monitor the system for certain types of events. These events are associated either with a specific thread or with all threads in the same desktop as the calling thread.
        /// </summary>
        /// <param name="idHook">Type of hook procedure to be installed. This parameter can be one of the following values: WH_KEYBOARD_LL</param>
        /// <param name="lpfn">Pointer to the hook procedure. Starting with Windows 7, the HOOKPROC type is defined as __stdcall. Earlier it was defined as CALLBACK.</param>
        /// <param name="hMod">Handle to the DLL containing the hook procedure pointed to by the lpfn parameter. The hMod parameter must be set to NULL if the dwThreadId parameter specifies a thread created by the current process and if the hook procedure is within the code associated with the current process.</param>
        /// <param name="dwThreadId">Specifies the identifier of the thread with which the hook procedure is to be associated. This parameter can be zero (0) if the hook is a thread-local hook.</param>
        /// <returns>If the function succeeds, the return value is the handle to the hook procedure.
        /// If the function fails, the return value is NULL. To get extended error information, call GetLastError.</returns>
        [DllImport("USER32", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

        /// <summary> 
        /// Used to remove a registered keyboard event hook. 
        /// </summary>
        /// <param name="hHook">IntPtr</param> 
        /// <returns>bool</returns> 
        [DllImport("USER32", SetLastError = true)]
        public static extern bool UnhookWindowsHookEx(IntPtr hHook);

        /// <summary>
        /// Passes the hook information to the next hook procedure in the current hook chain
        /// </summary>
        /// <param name="hHook">Ignored</param>
        /// <param name="code">The hook code passed to the current hook procedure.</param>
        /// <param name="wParam">The wParam value passed to the current hook procedure.</param>
        /// <param name="lParam">The lParam value passed to the current hook procedure.</param>
        /// <returns>This value is returned by the next hook procedure in the chain.</returns>
        [DllImport("USER32", SetLastError = true)]
        private static extern IntPtr CallNextHookEx(IntPtr hHook, int code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The event arguments
        /// </summary>
        public event EventHandler<GlobalKeyboardHookEventArgs> KeyboardPressed;

        /// <summary>
        /// Determines whether the main window or one of its owned windows is the foreground window.
        /// </summary>
        private bool ConnectAdvisorIsActivated()
        {
            if (UIController.ConnectAdvisorMainWindow == null)
                return false;
            IntPtr activeWindow = GetForegroundWindow();
            if (activeWindow == IntPtr.Zero)
                return false;

            if (new WindowInteropHelper(UIController.ConnectAdvisorMainWindow).Handle == activeWindow)
                return true;

            if (UIController.ConnectAdvisorMainWindow.OwnedWindows.Cast<System.Windows.Window>().Any(window => new WindowInteropHelper(window).Handle == activeWindow))
                return true;

            return false;
        }

        /// <summary>
        /// The actual hook procedure
        /// </summary>
        /// <param name="nCode">Specifies whether the hook procedure must process the message.</param>
        /// <param name="wParam">Identifies whether the message was sent by the current process. If the message was sent by the current process, it is nonzero; otherwise, it is NULL.</param>
        /// <param name="lParam">A pointer to a CWPSTRUCT structure that contains details about the message.</param>
        /// <returns>If nCode is greater than or equal to zero, and the hook procedure did not process the message, the 
        /// return value from CallNextHookEx.If nCode is greater than or equal to zero, and the hook procedure processed
        /// the message, the return value is nonzero.see: http://msdn.microsoft.com/en-us/library/windows/desktop/ms644995%28v=vs.85%29.aspx</returns>
        private IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            bool handled = false;
            int kState = wParam.ToInt32();
            if (ConnectAdvisorIsActivated()){
                if (Enum.IsDefined(typeof(KeyboardState), kState))
                {
                    var data = Marshal.PtrToStructure(lParam, typeof (LowLevelKeyboardInputEvent));
                    var datas = (LowLevelKeyboardInputEvent) data;
                    var eventArguments = new GlobalKeyboardHookEventArgs(datas, (KeyboardState) kState);

                    EventHandler<GlobalKeyboardHookEventArgs> handler = KeyboardPressed;
                    handler?.Invoke(this, eventArguments);
                    handled = eventArguments.Handled;
                }
            }

            return handled ? new IntPtr(1) : CallNextHookEx(IntPtr.Zero, nCode, wParam, lParam);
        }
        #endregion end of methods
    }
}
