/*
 * Carries the IECInstance for a selection change; only code in this assembly can create it,
 * through the internal constructor, and handlers read it through Instance.
 */
using System;

namespace Bentley.EC.Controls
    {
    public class InstanceNodeSelectedChangedEventArgs : EventArgs
        {
        private ECObjects.Instance.IECInstance m_ecInstance;

        internal InstanceNodeSelectedChangedEventArgs (ECObjects.Instance.IECInstance ecInstance)
            {
            m_ecInstance = ecInstance;
            }

        public ECObjects.Instance.IECInstance Instance
            {
            get
                {
                return m_ecInstance;
                }
            }
        }
    }
