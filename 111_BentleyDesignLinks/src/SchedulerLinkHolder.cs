/*
 * Extends LinkHolder with raw ElemHandle and EditElemHandle pointers, so the class must be
 * declared unsafe.
 */
using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley.DesignLinks
{
	internal unsafe partial class SchedulerLinkHolder : LinkHolder
	{
		// members
		private ElemHandle*		m_elemHandle;
		private EditElemHandle*	m_editElemHandle;
	};
}
