/*
 * Collects node change events per link tree, keyed by ILinkTreeSpec, so they can be handled later
 * as a batch. AddPreChangeTree must run first for a tree: it creates the entry holding the tree as
 * read before the change and, for the root node, notifies the tree change handlers.
 * AddPendingEvent only appends to an entry that already exists. Disposal cancels the native timer
 * stored in m_timerHandle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bentley.Interop.MicroStationDGN;
using Bentley.MicroStation;

namespace Bentley.DesignLinks
	{
	/// <summary>
	/// Per-tree record holding the pre-change tree, the change type set by the root-node call, and
	/// the node events queued for that tree.
	/// </summary>
	class NodeChangeEventEntry
		{
		public ILinkTree m_preChangeTree;
		public ChangeType m_treeChangeType;
		public readonly NodeChangeEventArray m_eventArray = new NodeChangeEventArray();

		public NodeChangeEventEntry(ILinkTree linkTree)
			{
			m_preChangeTree = linkTree;
			}
		} // end NodeChangeEventEntry

	// ********************************************************************
	// ********************************************************************
	// ********************************************************************
	partial class NodeChangeEventCaller : IDisposable
		{
		private int m_timerHandle;
		private ActionType m_actionType;
		private readonly Dictionary<ILinkTreeSpec, NodeChangeEventEntry> m_dictionary;

		public Dictionary<ILinkTreeSpec, NodeChangeEventEntry> GetPendingEvents()
			{
			// Returns the live dictionary, so callers see and change the same entries.
			return m_dictionary;
			} // end GetPendingEvents()

		public ActionType GetActionType()
			{
			return m_actionType;
			} // end GetActionType()

		private void FreeNativeResources()
			{
			// free native resources
			MicroStationDLLWrapper.mdlSystem_cancelTimer(m_timerHandle);
			}

		private void CancelTimerOnDispose()
			{
			// free native resources if there are any.
			MicroStationDLLWrapper.mdlSystem_cancelTimer(m_timerHandle);
			}

		private void CancelTimerOnFinalize()
			{
			// free native resources if there are any.
			MicroStationDLLWrapper.mdlSystem_cancelTimer(m_timerHandle);
			}

		public unsafe void AddPreChangeTree(ActionType actionType, ChangeType changeType, ILinkTreeSpec treeSpec, IElementRef* hostElem, [MarshalAs(UnmanagedType.U1)] bool isRootNode)
			{
			NodeChangeEventEntry existingEntry;
			ILinkTree preChangeTree;
			// The pre-change tree is read only the first time a tree spec appears, and later calls
			// reuse that entry. A null hostElem stores a null tree.
			if (!m_dictionary.TryGetValue(treeSpec, out existingEntry))
				{
				preChangeTree = null;
				if (hostElem != null)
					LinkManager.Get().ReadLinkTreeDirect(ref preChangeTree, hostElem);

				existingEntry = new NodeChangeEventEntry(preChangeTree);
				m_dictionary.Add(treeSpec, existingEntry);
				}

			if (isRootNode)
				{
				// Handlers are told of the PreChange stage before the entry records changeType,
				// and each root-node call overwrites the recorded type.
				LinkManager.Get().NotifyTreeChangeHandlers(new TreeChangeEvent(changeType, treeSpec, actionType, ActionProgress.PreChange));
				existingEntry.m_treeChangeType = changeType;
				}
			} // end AddpreChangeTree

		public void AddPendingEvent(ActionType actionType, ILinkTreeSpec treeSpec, NodeChangeEvent @event)
			{
			NodeChangeEventEntry existingEntry;
			// Events for a tree with no entry from AddPreChangeTree are dropped without notice.
			if (m_dictionary.TryGetValue(treeSpec, out existingEntry))
				{
				existingEntry.m_eventArray.Add(@event);
				}
			} // end AddPendingEvent

		// tear down, according to Dispose Pattern discussed at
		// http://msdn.microsoft.com/library/en-us/cpgenref/html/cpconDisposeMethod41Example.asp
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
			if (disposing)
				{
				// suppress modeless resumption if 'dispose' called
				MicroStationDLLWrapper.mdlSystem_cancelTimer(m_timerHandle);
				}
			else
				{
				// free native resources if there are any.
				CancelTimerOnFinalize();
				}
			} // end Dispose()

		public void Dispose()
			{
			Dispose(true);
			GC.SuppressFinalize(this);
			}

		} // end class NodeChangeEventCaller

	} // end namespace
