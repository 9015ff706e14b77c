/*
 * Defines the add-in entry point that MicroStation loads, together with process-wide access to the
 * add-in instance and a logger created lazily under the "Bentley.ScheduleLinker" name.
 */
using System;

using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Interop.MicroStationDGN;
using Bentley.DGNECPlugin;
using Bentley.ECSystem.Repository;
using Bentley.Logging;
using Bentley.MicroStation;

namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// Controls loading and unloading of plugin.
    /// </summary>
    [Bentley.MicroStation.AddIn(MdlTaskID = "ScheduleLinker", KeyinTree = "ScheduleLinker.Commands.xml", Password = "YOUR_ADDIN_PASSWORD")]
    public sealed partial class ScheduleLinkerAddIn : AddIn
    {
        static ScheduleLinkerAddIn s_application = null;
        static ILogger s_log;

        /// <summary>
        /// The MDL descriptor is passed unchanged to the AddIn base class.
        /// </summary>
        ScheduleLinkerAddIn(IntPtr mdlDesc)
            : base(mdlDesc)
        {
        }

        internal static ScheduleLinkerAddIn Instance
        {
            get
            {
                return s_application;
            }
        }

        /// <summary>
        /// The logger is created on first use, and the same instance is returned after that.
        /// </summary>
        internal static ILogger Log
        {
            get
            {
                if (null == s_log)
                    s_log = LoggerRegistry.CreateLogger("Bentley.ScheduleLinker");

                return s_log;
            }
        }
    }
}
