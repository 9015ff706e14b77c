// The C++ half of TaskRuleSubject (not shipped): linking a task to the elements whose EC property has the value of a
// task property, and to the elements on matching levels.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.FilterExpressions;

namespace Bentley.ScheduleLinker
{
    public partial class TaskRuleSubject
    {
        /// <summary>
        /// Links the task to the elements whose EC property ("Schema:Class.Property") has the text of the task property;
        /// false when the name is malformed, the class or property is not found, or linking fails.
        /// </summary>
        public unsafe bool LinkToElementsWithSamePropertyValue(uint taskProperty, string ecProperty, bool includeSubClasses)
        {
            string schemaName = null, className = null, propertyName = null;
            if (!Module1.parseECPropertyName(ref schemaName, ref className, ref propertyName, ecProperty))
                return false;

            RepositoryConnection connection = m_settings.Connection;
            if (null == connection)
                return false;
            IECSchema schema = PersistenceServiceFactory.GetService().GetConnectionSchemas(connection).FirstOrDefault(s => s.Name == schemaName);
            IECClass ecClass = null == schema ? null : schema[className];
            IECProperty property = null == ecClass ? null : ecClass[propertyName];
            if (null == property)
                return false;

            ECPropertyCache cache = Module1.getCommonPropertyCache(ecClass, property, includeSubClasses, m_settings);
            List<ManagedElement> elements = cache.GetElements(connection, ecClass, GetTaskPropertyAsString(taskProperty));
            if (null == elements || 0 == elements.Count)
                return false;
            return 0 == m_settings.Helper.AddElementsToTask(*Module1.sb(m_taskInfo), elements);
        }

        /// <summary>Whether the value passes the filter expression.</summary>
        bool DoesValuePassFilter(string value, string filter)
        {
            return new StringFilter(filter).Pass(value);
        }

        /// <summary>The name of the level of that id in the file's level table, or null.</summary>
        static string LevelName(DesignFileData file, uint level)
        {
            Dictionary<string, Dictionary<string, string>> levels;
            if (!file.Tables.TryGetValue("Level", out levels))
                return null;
            string id;
            return levels.Where(l => l.Value.TryGetValue("Id", out id) && id == level.ToString()).Select(l => l.Key).FirstOrDefault();
        }

        /// <summary>Links the task to the elements of the root model on the levels whose names match the criteria.</summary>
        unsafe bool IterateAndLinkLevelsToTask(string levelCriteria, IsLevelNameAMatchForCritera isMatch)
        {
            ModelData model = (ModelData)Bentley.Ustn.NativeObjects.Target(m_settings.RootModel);
            List<ManagedElement> elements = new List<ManagedElement>();
            foreach (ElementData element in model.LiveElements)
            {
                string levelName = LevelName(model.File, element.Level);
                if (null == levelName || !isMatch(levelName, levelCriteria))
                    continue;
                Bentley.Ustn.Element.ElemHandle handle = Bentley.Ustn.Element.ElemHandle.FromElementRef(Bentley.Ustn.NativeObjects.Ptr<Bentley.IElementRef>(element), m_settings.RootModel);
                elements.Add(new ManagedElement(&handle));
            }
            if (0 == elements.Count)
                return false;
            return 0 == m_settings.Helper.AddElementsToTask(*Module1.sb(m_taskInfo), elements);
        }
    }

    internal partial class TaskRuleSubjectSettings
    {
        public unsafe TaskRuleSubjectSettings(ScheduleHelper helper, Bentley.Ustn.DgnModelRef* rootModel, string scheduleName)
        {
            m_helper = helper;
            m_rootModel = rootModel;
            m_scheduleName = scheduleName;
        }
    }

    internal partial class ScheduleLinker
    {
        /// <summary>
        /// Runs the rules on each task of the schedule, reporting progress after each; false when the update function
        /// asks to stop.
        /// </summary>
        unsafe bool TraverseTasksForRuleEvaluation(IAnimationScheduleData* schedule, Bentley.Ustn.DgnModelRef* rootModel, UpdateDelegate updateFunc)
        {
            ScheduleHelper helper = new ScheduleHelper(schedule);
            TaskRuleSubjectSettings settings = new TaskRuleSubjectSettings(helper, rootModel, m_name);
            uint total = (uint)helper.TaskCount;
            for (uint i = 0; i < total; i++)
            {
                TaskInfo* task = helper.GetTask((int)i);
                if (null != task)
                    m_ruleEngine.Execute(new TaskRuleSubject(task, settings));
                if (null != updateFunc && !updateFunc(i + 1, total))
                    return false;
            }
            return true;
        }
    }
}
