using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// The accepted states of the objects of a change set, by key; the handler set on it hears every object's change.
    /// </summary>
    public class ObjectStatusCollection : IObjectStatusCollection, IEnumerable<IObjectStatus>
        {
        private readonly Dictionary<IECKey, IObjectStatus> m_items = new Dictionary<IECKey, IObjectStatus>();
        private EventHandler m_handler;

        public void Add(IObjectStatus objectStatus)
            {
            m_items[objectStatus.ECKey] = objectStatus;
            if (null != m_handler)
                objectStatus.ItemAcceptedStateChanged += m_handler;
            }

        /// <summary>Attaches the handler to every status held now and added later.</summary>
        public void SetItemAcceptedStateChangeHandler(EventHandler handler)
            {
            foreach (IObjectStatus os in m_items.Values)
                {
                if (null != m_handler)
                    os.ItemAcceptedStateChanged -= m_handler;
                os.ItemAcceptedStateChanged += handler;
                }
            m_handler = handler;
            }

        public bool Contains(IECKey ecKey) { return null != ecKey && m_items.ContainsKey(ecKey); }
        public IObjectStatus this[IECKey ecKey] { get { return m_items[ecKey]; } }
        public bool TryGetValue(IECKey ecKey, out IObjectStatus objectStatus) { return m_items.TryGetValue(ecKey, out objectStatus); }
        public IEnumerator<IObjectStatus> GetEnumerator() { return m_items.Values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
