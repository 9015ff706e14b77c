using System;


namespace Bentley.Ustn.Element
{
    /// <summary>
    /// Any element that contains ClashDetection related information will be derived from
    /// this class.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(0x41)]
    [System.CLSCompliant(false)]
    [Microsoft.VisualC.DebugInfoInPDB()]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=8)]
    [System.Runtime.CompilerServices.NativeCppClass()]
    public partial struct InterferenceJobElementHandler
    {
        /// <summary>
        /// Reserved minor id values.
        /// </summary>
        private enum InterferenceXaMinorId
        {
            /// <summary>
            /// The job's name.
            /// </summary>
            Name = 1,
            /// <summary>
            /// Results in group {0}.
            /// </summary>
            ReportResultCollections = 5,
            /// <summary>
            /// Rule set element for {0}.
            /// </summary>
            RuleSets = 4,
            /// <summary>
            /// Element set element for {0}.
            /// </summary>
            ElementSets = 3,
            /// <summary>
            /// A job's settings.
            /// </summary>
            JobSettings = 2,
            /// <summary>
            /// Views in results group {0}.
            /// </summary>
            ReportResultViews = 7,
            /// <summary>
            /// The job's verison.
            /// </summary>
            Version = 6,
            /// <summary>
            /// The job's instance ID.
            /// </summary>
            InstanceId = 8,
        };
    }
}
