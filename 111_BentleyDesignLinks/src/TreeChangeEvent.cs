/*
 * Describes a change to a whole link tree for tree change handlers: which tree, what kind of
 * change, which action caused it and how far that action has progressed. NodeChangeEventCaller
 * raises one at the PreChange stage.
 */
using Bentley.MicroStation;
namespace Bentley.DesignLinks
	{
	class TreeChangeEvent : ITreeChangeEvent
		{
		public ChangeType m_changeType;
		public ActionType m_actionType;
		public ActionProgress m_actionProgress;
		public ILinkTreeSpec m_treeSpec;
		/// <summary>
		/// Parameter order differs from field order: the tree spec comes second, before the action.
		/// </summary>
		public TreeChangeEvent(ChangeType changeType, ILinkTreeSpec treeSpec, ActionType action, ActionProgress progress)
			{
			m_changeType = changeType;
			m_actionType = action;
			m_actionProgress = progress;
			m_treeSpec = treeSpec;
			}

		// interface methods
		public virtual ChangeType GetChangeType()
			{
			return m_changeType;
			} // end GetChangeType()

		public virtual ActionType GetActionType()
			{
			return m_actionType;
			} // end GetActionType()

		public virtual ActionProgress GetActionProgress()
			{
			return m_actionProgress;
			} // end GetActionProgress

		public virtual ILinkTreeSpec GetTreeSpec()
			{
			return m_treeSpec;
			} // end GetTreeSpec

		} // end class TreeChangeEvent

	} // end namespace
