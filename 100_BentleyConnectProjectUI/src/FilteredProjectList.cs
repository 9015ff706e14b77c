/*
 * Pairs an array of ProjectData with the ViewFilterType it belongs to, read-only after
 * construction.
 */
namespace Bentley.Connect.Project.UI
{
    public class FilteredProjectList
    {
        private ViewFilterType m_filterType;
        private ProjectData[] m_projectsList;

        public FilteredProjectList(ProjectData[] projectsList, ViewFilterType filterType)
        {
            // The array reference is stored, not copied, so later changes to the caller's array
            // show through projectsList.
            m_projectsList = projectsList;
            m_filterType = filterType;
        }

        public ViewFilterType FilterType
        {
            get
            {
                return (m_filterType);
            }
        }

        public ProjectData[] projectsList
        {
            get
            {
                return m_projectsList;
            }
        }
    }
}
