/*
 * Adapts a WaitCallback and its state object to IsmTask; the Process override calls the callback
 * with that state.
 */
using System.Threading;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmDelegateTask : IsmTask
    {
        public IsmDelegateTask(WaitCallback callback, object state)
        {
            m_waitCallback = callback;
            m_state = state;
        }

        protected override void Process ()
        {
            m_waitCallback.Invoke (m_state);
        }

        private WaitCallback m_waitCallback;
        private object m_state;
    }
}
