/*
 * Holds the state shared while rules run against schedule tasks, and gives rules a per-task object
 * that reads task properties and links levels or elements. TaskRuleSubjectSettings carries the
 * schedule name, root model, helper, a lazily opened EC repository connection and a
 * general-purpose cache. Each TaskRuleSubject pairs a native TaskInfo pointer with those settings
 * and sends linking work to the helper. The TaskInfo memory must stay valid for as long as the
 * subject is used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using Bentley.MicroStation;
using Bentley.Interop.MicroStationDGN;
using Bentley.DGNECPlugin;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using BU = Bentley.Ustn;

namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// Contains common members used for examining schedule tasks.
    /// </summary>
    internal partial class TaskRuleSubjectSettings
    {
        RepositoryConnection m_connection = null;
        /// <summary>
        /// The connection opens on first access. If opening fails, a warning is logged and null is
        /// returned, and because the field stays null the next access tries again.
        /// </summary>
        public RepositoryConnection Connection
        {
            get
            {
                if (null == m_connection)
                {
                    m_connection = Utility.OpenECRepositoryConnection();

                    if (null == m_connection)
                    {
                        ScheduleLinkerAddIn.Log.warning(Localization.GetString("Log_FailedConnectingToECRepository"));
                    }
                }

                return m_connection;
            }
        }

        private readonly ScheduleHelper m_helper;

        unsafe BU.DgnModelRef* m_rootModel;
        public unsafe BU.DgnModelRef* RootModel { get { return m_rootModel; } }
        string m_scheduleName;
        public string ScheduleName { get { return m_scheduleName; } }
        public ScheduleHelper Helper { get { return m_helper; } }
        /// <summary>
        /// The dictionary lives as long as the settings object, so entries persist across every
        /// subject that shares these settings.
        /// </summary>
        readonly Dictionary<string, object> m_cache = new Dictionary<string, object>();
        public Dictionary<string, object> Cache { get { return m_cache; } }
    }

    /// <summary>
    /// A helper class that implements functions to be called by the rule framework.
    /// </summary>
    public partial class TaskRuleSubject
    {
        unsafe TaskInfo* m_taskInfo;
        TaskRuleSubjectSettings m_settings;

        internal unsafe TaskRuleSubject(TaskInfo* taskInfo, TaskRuleSubjectSettings settings)
        {
            m_taskInfo = taskInfo;
            m_settings = settings;
        }

        /// <summary>
        /// The name joins the schedule name, task ID and task name with hyphens. For example,
        /// schedule "S1", task 7 and name "Walls" give "S1-7-Walls".
        /// </summary>
        unsafe public string DefaultNamedGroupForTask
        {
            get
            {
                uint taskID = *Module1.sb(m_taskInfo);
                string namedGroupName = string.Format("{0}-{1}-{2}", m_settings.ScheduleName, taskID, GetTaskPropertyAsString((uint)ScheduleAnimationProperty.NAME));
                return namedGroupName;
            }
        }

        unsafe public bool IsTaskManuallyLinked
        {
            get
            {
                // Casting to int and back to uint leaves the ID's bits unchanged.
                int taskID = (int)*Module1.sb(m_taskInfo);

                return m_settings.Helper.IsTaskManuallyLinked((uint)taskID);
            }
        }

        unsafe public string GetTaskPropertyAsString(uint taskProperty)
        {
            // new string(char*) reads characters up to a terminating null character.
            string retVal = new string(Module1.sa(m_taskInfo, taskProperty));

            // Date-time properties other than durations are stored as numeric animation times, so
            // they are turned into a DateTime and formatted with the current culture. If the text
            // is not a valid unsigned number, Convert.ToUInt64 throws.
            if ((int)TaskInfoFormat.DATETIME == Module1.mdlSchedule_getTaskInfoFormat(taskProperty)
                && TaskInfoType.DURATION != (TaskInfoType)taskProperty)
            {
                DateTime dateFromAnimationValue = Module1.getDateTimeFromAnimationTime(Convert.ToUInt64(retVal));
                retVal = dateFromAnimationValue.ToString();
            }

            return retVal;
        }

        public bool LinkToElementsWithSamePropertyValue(uint taskProperty, string ecProperty)
        {
            // This overload always passes true as the third argument.
            return LinkToElementsWithSamePropertyValue(taskProperty, ecProperty, true);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        delegate bool IsLevelNameAMatchForCritera(string LevelName, string LevelCriteria);

        /// <summary>
        /// Matches level names exactly, ignoring case, while LinkToLevelUsingFilter gives each name
        /// to DoesValuePassFilter.
        /// </summary>
        public bool LinkToLevel(string levelName)
        {
            return IterateAndLinkLevelsToTask(levelName, new IsLevelNameAMatchForCritera(AreStringsEqual));
        }

        public bool LinkToLevelUsingFilter(string levelFilter)
        {
            return IterateAndLinkLevelsToTask(levelFilter, new IsLevelNameAMatchForCritera(DoesValuePassFilter));
        }

        unsafe public bool RemoveLinkedElements()
        {
            uint taskID = *Module1.sb(m_taskInfo);

            // The helper's zero return is treated as success.
            return 0 == m_settings.Helper.RemoveElementsFromTask(taskID);
        }

        bool AreStringsEqual(string string1, string string2)
        {
            // Ordinal comparison ignores culture, and a null string1 throws.
            return string1.Equals(string2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
