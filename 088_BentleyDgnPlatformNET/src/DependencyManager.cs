/*
 * Static pass-through to native dependency processing. Each method hands its argument, if any, to
 * one Module1 function and returns that function's result, which ProcessAffected casts to
 * DependencyStatus.
 */
using System.Runtime.InteropServices;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET
{
    public static partial class DependencyManager
    {
        public static unsafe DependencyStatus ProcessAffected()
        {
            return (DependencyStatus)Module1.fwp()
                ;
        }
        public static unsafe void SatisfyDependencyGraph()
        {
            Module1.fwo();
        }
        /// <summary>
        /// The U1 attribute marshals bSuppress as a single byte, so the native side receives 1 for
        /// true and 0 for false.
        /// </summary>
        public static unsafe void SetProcessingDisabled([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool bSuppress)
        {
            Module1.fwk(bSuppress);
        }
        public static unsafe int GetProcessingDisabled()
        {
            // Returns the raw int rather than a bool, so the caller has to interpret zero and
            // nonzero itself.
            return Module1.fwj()
                ;
        }
        public static unsafe int GetTrackingDisabled()
        {
            return Module1.fwi()
                ;
        }
        public static unsafe void SetTraceLevel(int traceLevel)
        {
            Module1.fwh(traceLevel);
        }
    }
}
