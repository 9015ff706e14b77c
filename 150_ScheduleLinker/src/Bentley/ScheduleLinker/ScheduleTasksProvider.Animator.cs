// The C++ halves of the animation model and schedule providers (not shipped): they ask the host's animator for the
// active animation model and its schedule.
using Bentley.Ustn;

namespace Bentley.ScheduleLinker
{
    internal sealed unsafe partial class AnimationModelProvider
    {
        private void Initalize()
        {
            m_animation = (IAnimationModel*)Module1.mdlAnimate_getActiveModel();
            m_ownsModel = false;
        }

        /// <summary>The model is the host's; a model this provider made is the host's once made, so nothing is freed.</summary>
        private void FreeResources(bool properlyDisposed)
        {
            m_animation = null;
            m_ownsModel = false;
        }

        /// <summary>Makes a default animation model for the root model; 0 on success.</summary>
        public int CreateDefaultAnimationModel()
        {
            void* model = null;
            int status = Module1.mdlAnimate_createDefaultModel(&model);
            if (0 == status)
                m_animation = (IAnimationModel*)model;
            return status;
        }
    }

    internal sealed unsafe partial class ActiveScheduleProvider
    {
        public ActiveScheduleProvider()
        {
            m_animationProvider = new AnimationModelProvider();
            m_schedule = m_animationProvider.HasAnimation ? (IAnimationScheduleData*)Module1.mdlAnimate_getActiveSchedule(m_animationProvider.AnimationModel) : null;
        }

        public bool HasSchedule { get { return null != m_schedule; } }
    }

    internal sealed unsafe partial class ScheduleHelper
    {
        public int TaskCount { get { return Module1.mdlSchedule_getTaskCount(m_schedule); } }
        public TaskInfo* GetTask(int index) { return (TaskInfo*)Module1.mdlSchedule_getTask(m_schedule, index); }

        public bool IsTaskManuallyLinked(uint taskID) { return 0 != Module1.mdlSchedule_isTaskManuallyLinked(m_schedule, taskID); }

        /// <summary>Unlinks the task's elements; 0 on success.</summary>
        public int RemoveElementsFromTask(uint taskID) { return Module1.mdlSchedule_removeTaskElements(m_schedule, taskID); }

        /// <summary>Links the elements to the task; 0 on success.</summary>
        public int AddElementsToTask(uint taskID, System.Collections.Generic.List<ManagedElement> elements)
        {
            Module1.ElementAgenda* agenda = Module1.NewAgenda();
            foreach (ManagedElement element in elements)
                Module1.addElementToAttachedList(agenda, element.Element, element.Model);
            return Module1.mdlSchedule_addTaskElements(m_schedule, taskID, agenda);
        }
    }
}
