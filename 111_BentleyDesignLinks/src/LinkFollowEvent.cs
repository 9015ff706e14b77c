using Bentley.MicroStation;
namespace Bentley.DesignLinks
	{
	class LinkFollowEvent : ILinkFollowEvent
		{
		public FollowState m_followState;
		public ILink m_link;
		public LinkFollowEvent(FollowState followState, ILink link)
			{
			m_followState = followState;
			m_link = link;
			}

		// interface methods
		public virtual FollowState GetFollowState()
			{
			return m_followState;
			} // end GetFollowState

		public virtual string GetLinkPath()
			{
			return m_link.GetTreeNode().GetPathName();
			} // end GetLinkPath

		public virtual ILink GetLink()
			{
			return m_link;
			} // end GetLink

		} // end class LinkFollowEvent

	} // end namespace
