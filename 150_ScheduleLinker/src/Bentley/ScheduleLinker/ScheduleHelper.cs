namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// This class provides common functionality when dealing with schedules
    /// of tasks.
    /// </summary>
    internal sealed unsafe partial class ScheduleHelper
    {
        /// <summary>
        /// Unmanaged pointer this helper does not free; the caller keeps ownership and must keep it
        /// alive while the helper is used.
        /// </summary>
        private IAnimationScheduleData* m_schedule;

        public ScheduleHelper( IAnimationScheduleData* schedule) { m_schedule = schedule; }
        public IAnimationScheduleData* Schedule { get { return m_schedule; } }

    }
}
