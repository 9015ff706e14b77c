using Bentley.MicroStation;
namespace Bentley.DesignLinks
	{
	partial class NodeChangeEvent : INodeChangeEvent
		{
		private ChangeType m_changeType;
		private string m_linkPath;

		private NodeChangeEvent(ChangeType changeType, string linkPath)
			{
			m_changeType = changeType;
			m_linkPath = linkPath;
			}

		// interface methods
		public virtual ChangeType GetChangeType()
			{
			return m_changeType;
			} // end GetChangeType

		public virtual string GetLinkPath()
			{
			return m_linkPath;
			} // end GetLinkPath

		} // end class NodeChangeEvent

	} // end namespace
