/*
 * Declares the native binding to ntdll's RtlGetVersion with the OSVERSIONINFOEX structure it
 * fills, plus enums for processor architecture and host platform. A caller fills a struct, passes
 * it by reference, and reads the version fields back.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Licensing.Database
{
    internal enum Architecture
    {
        /// <summary>
        /// Implicitly numbered from zero, so ARCH_X86 is 0 and ARCH_X64 is 1; inserting a member
        /// shifts later values.
        /// </summary>
        ARCH_X86,
        ARCH_X64,
    }
    internal static class NativeMethods
    {
        /// <summary>
        /// RtlGetVersion reads dwOSVersionInfoSize to tell which structure it received, so callers
        /// set it, for example to Marshal.SizeOf of the struct, before calling.
        /// </summary>
        [DllImport("ntdll.dll")]
        public static extern Int64 RtlGetVersion(ref OSVERSIONINFOEX version);
    }

    /// <summary>
    /// The Unicode charset makes szCSDVersion marshal as 128 UTF-16 characters, and field order
    /// must follow the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct OSVERSIONINFOEX
    {
        public UInt32 dwOSVersionInfoSize;
        public UInt32 dwMajorVersion;
        public UInt32 dwMinorVersion;
        public UInt32 dwBuildNumber;
        public UInt32 dwPlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public UInt16 wServicePackMajor;
        public UInt16 wServicePackMinor;
        public UInt16 wSuiteMask;
        public byte wProductType;
        public byte wReserved;   
    }

    internal enum PlatformType
    {
        /// <summary>
        /// Every member carries an explicit number, so a new platform gets the next unused value
        /// rather than a reused one.
        /// </summary>
        PLATFORM_TYPE_Unknown = 0,
        PLATFORM_TYPE_MicroStation = 1,
        PLATFORM_TYPE_AutoCAD = 2,
        PLATFORM_TYPE_ArcGIS = 3,
        PLATFORM_TYPE_Standalone = 4,
        PLATFORM_TYPE_Navigator = 5,
        PLATFORM_TYPE_MX = 6,  //MX - has been removed, but this value remains because it was numbered with a
                               //number that is stored in the database and we don't want to disrupt those numbers
        PLATFORM_TYPE_GEOPAK = 7,
        PLATFORM_TYPE_InRoads = 8,
        PLATFORM_TYPE_OpenPlantModeler = 9,
        PLATFORM_TYPE_OutlookConnector = 10,
        PLATFORM_TYPE_SharePointConnector = 11,
        PLATFORM_TYPE_ProjectWise = 12
    }
}
