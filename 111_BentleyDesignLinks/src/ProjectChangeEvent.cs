/*
 * Carries a project change to listeners: the change type and the tree specs before and after it.
 * These are fixed at construction and returned by the getters, though the public fields can still
 * be reassigned.
 */
using Bentley.MicroStation;
namespace Bentley.DesignLinks
	{
	class ProjectChangeEvent : IProjectChangeEvent
		{
		public ProjectChangeType m_changeType;
		public ILinkTreeSpec m_oldTree;
		public ILinkTreeSpec m_newTree;

		public ProjectChangeEvent(ProjectChangeType changeType, ILinkTreeSpec oldTree, ILinkTreeSpec newTree)
			{
			m_changeType = changeType;
			m_oldTree = oldTree;
			m_newTree = newTree;
			}

		// interface methods
		public virtual ProjectChangeType GetChangeType()
			{
			return m_changeType;
			} // end GetChangeType

		public virtual ILinkTreeSpec GetOldTree()
			{
			return m_oldTree;
			} // end GetOldTree

		public virtual ILinkTreeSpec GetNewTree()
			{
			return m_newTree;
			} // end GetNewTree

		} // end class ProjectChangeEvent

	} // end namespace
