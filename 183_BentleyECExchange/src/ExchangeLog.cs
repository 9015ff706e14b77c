/*
 * Keeps, per exchange session Guid, a list of log listeners and passes log messages on to them.
 * ExchangeLog's static register and unregister calls forward to one shared
 * ExchangeListenerCollection. That collection maps each session to an ArrayList held in a
 * Hashtable. Message sends a severity and text to every listener of that session.
 */
using System;
using System.Collections.Generic;
using Bentley.Logging;
using System.Collections;

namespace Bentley.ECExchange
{
    public sealed class ExchangeLog
    {
        private static ExchangeListenerCollection m_listeners;

        internal static ExchangeListenerCollection Listeners
        {
            get
            {
                // Created on first access; every later caller shares this one instance.
                if (null == m_listeners)
                {
                    m_listeners = new ExchangeListenerCollection();
                }

                return m_listeners;
            }
        }

        #region Public Methods
        public static void RegisterListener(Guid sessionID, IExchangeLogListener listener)
        {
            Listeners.RegisterListener(sessionID, listener);
        }

        public static void UnregisterListener(Guid sessionID, IExchangeLogListener listener)
        {
            Listeners.UnregisterListener(sessionID, listener);
        }
        #endregion

    }

    /// <summary>
    /// Each listener list belongs to one session and exists only while it has at least one
    /// listener.
    /// </summary>
    internal class ExchangeListenerCollection
    {
        //List of listeners
        Hashtable m_listeners;

        public ExchangeListenerCollection()
        {
            //Instantiate list of listeners
            m_listeners = new Hashtable();
        }

        /// <summary>
        /// A session with no listeners is skipped without error. Listeners are called in the order
        /// they were registered.
        /// </summary>
        public void Message(Guid sessionID, SEVERITY sev, string msg)
        {
            ArrayList listeners = this[sessionID];

            if (null != listeners)
            {
                foreach (IExchangeLogListener listener in listeners)
                {
                    listener.Message(sev, msg);
                }
            }
        }

        #region Public Methods
        public void RegisterListener(Guid sessionID, IExchangeLogListener listener)
        {
            // A null listener throws ArgumentNullException instead of being stored.
            if (null != listener)
            {
                ArrayList listeners = this[sessionID];

                if (null == listeners)
                {
                    listeners = new ArrayList();
                    this[sessionID] = listeners;
                }

                // Duplicates are not checked, so a listener added twice receives each message
                // twice.
                listeners.Add(listener);
            }
            else
                throw new ArgumentNullException("listener");
        }

        public void UnregisterListener(Guid sessionID, IExchangeLogListener listener)
        {
            if (null != listener)
            {
                ArrayList listeners = this[sessionID];

                if (null != listeners)
                {
                    // ArrayList.Remove drops only the first entry equal to the listener.
                    listeners.Remove(listener);

                    // Storing null keeps the key, but the indexer then reads back no list, so a
                    // later register starts a fresh one.
                    if (listeners.Count == 0)
                        this[sessionID] = null;
                }
            }
            else
                throw new ArgumentNullException("listener");
        }

        private ArrayList this[Guid sessionID]
        {
            get
            {
                // The as casts give null both for an unknown session and for a stored null.
                return (m_listeners as IDictionary)[sessionID] as ArrayList;
            }

            set
            {
                (m_listeners as IDictionary)[sessionID] = value;
            }
        }
        #endregion
    }
}
