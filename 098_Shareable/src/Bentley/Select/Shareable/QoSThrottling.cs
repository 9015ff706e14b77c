/*
 * Asks Windows, through SetProcessInformation in kernel32, to apply a power-throttling setting to
 * the running process. SetProcessThrottling fills a versioned state struct, measures its
 * marshalled size and passes both together with the process's handle. The Boolean result of the
 * native call is returned unchanged, so false means Windows refused the request.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Select.Shareable
{
    /// <summary>
    /// Class to enable QoS throttling
    /// Requires Windows 10 build 16299 (first 2017 update)
    /// </summary>
    public static class QoSThrottling
    {
        /// <summary>
        /// Enable QoS throttling
        /// </summary>
        /// <returns>true if processor throttling is activated successfully</returns>
        public static bool SetProcessThrottling()
        {
            // GetCurrentProcess returns a pseudo-handle for the calling process, which does not
            // need to be closed.
            IntPtr processHandle = NativeCode.GetCurrentProcess(); //Get current process (ourselves).

            // Version matches PROCESS_POWER_THROTTLING_CURRENT_VERSION. With both masks zero, the
            // call selects no throttling mechanism and switches none on.
            NativeCode.PROCESS_POWER_THROTTLING_STATE throttlingState = new NativeCode.PROCESS_POWER_THROTTLING_STATE
            {
                Version = 1,
                ControlMask = 0,
                StateMask = 0
            };
            // Three uint fields give 12 bytes, and the constant takes no space in the layout.
            uint throttlingStateSize = (uint)Marshal.SizeOf(typeof(NativeCode.PROCESS_POWER_THROTTLING_STATE));

            return NativeCode.SetProcessInformation(processHandle, NativeCode.PROCESS_INFORMATION_CLASS.ProcessPowerThrottling, ref throttlingState, throttlingStateSize);
        }

        /// <summary>
        /// Native code required by the class
        /// </summary>
        static class NativeCode
        {
            [DllImport("kernel32.dll", SetLastError = true)]
            internal static extern IntPtr GetCurrentProcess();

            /// <summary>
            /// SetLastError lets a caller read the Win32 error with Marshal.GetLastWin32Error after
            /// false is returned.
            /// </summary>
            [DllImport("kernel32.dll", SetLastError = true)]
            internal static extern bool SetProcessInformation([In] IntPtr handle,
                [In] PROCESS_INFORMATION_CLASS processInformationClass,
                [MarshalAs(UnmanagedType.Struct), In] ref PROCESS_POWER_THROTTLING_STATE processInformation,
                [In] uint processInformationSize);

            /// <summary>
            /// Members take implicit values counting from 0, so ProcessPowerThrottling is 4.
            /// Adding, removing or reordering members changes the value sent to the native call.
            /// </summary>
            internal enum PROCESS_INFORMATION_CLASS
            {
                ProcessMemoryPriority,
                ProcessMemoryExhaustionInfo,
                ProcessAppMemoryInfo,
                ProcessInPrivateInfo,
                ProcessPowerThrottling,
                ProcessReservedValue1,
                ProcessTelemetryCoverageInfo,
                ProcessProtectionLevelInfo,
                ProcessLeapSecondInfo,
                ProcessInformationClassMax
            }

            /// <summary>
            /// Fields are laid out sequentially in declaration order, which the native structure
            /// depends on.
            /// </summary>
            internal struct PROCESS_POWER_THROTTLING_STATE
            {
                public const uint PROCESS_POWER_THROTTLING_CURRENT_VERSION = 1;
                public uint Version;
                public uint ControlMask;
                public uint StateMask;
            }
        }
    }
}
