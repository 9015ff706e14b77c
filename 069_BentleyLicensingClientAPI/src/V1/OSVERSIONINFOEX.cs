/*
 * Managed copy of the native extended OS version record, with the fields in native order so that
 * marshalling lays them out as the native version call expects.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// The native version record that RtlGetVersion fills; set dwOSVersionInfoSize first.
    /// </summary>
    internal struct OSVERSIONINFOEX
    {
        public UInt32 dwOSVersionInfoSize;
        public UInt32 dwMajorVersion;
        public UInt32 dwMinorVersion;
        public UInt32 dwBuildNumber;
        public UInt32 dwPlatformId;
        /// <summary>
        /// The service-pack text is held inline as a fixed 128-character buffer rather than a
        /// pointer, so the record's size includes it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public UInt16 wServicePackMajor;
        public UInt16 wServicePackMinor;
        public UInt16 wSuiteMask;
        public byte wProductType;
        public byte wReserved;
    }
}
