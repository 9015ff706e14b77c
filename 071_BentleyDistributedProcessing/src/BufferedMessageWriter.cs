/*
 * Throttles a stream of messages so that subscribers get only the newest one, at most about once
 * per interval. Setting LatestMessage stores the value and, if no worker is active, queues
 * WaitCallback on the thread pool. The worker either raises WriteMessageEvent with the stored
 * message or sleeps a second and queues itself again until the interval has passed. A shared lock
 * guards the message and the running flag, so only one worker chain is active at a time, and
 * values set in between overwrite one another unseen.
 */
using System;
using System.Threading;

namespace Bentley.DistributedProcessing
    {
    /// <summary>
    /// Carries the message object handed to WriteMessageEvent subscribers.
    /// </summary>
    public class WriteMessageEventArgs : EventArgs
        {        
        private Object m_message;
        public WriteMessageEventArgs (Object message) { m_message = message; }
        public Object Message { get { return m_message; } }
        }

    public class BufferedMessageWriter
        {
        /// <summary>
        /// MinValue makes the first message eligible at once, because the gap from MinValue exceeds
        /// any ordinary interval.
        /// </summary>
        DateTime m_lastMessageTime = DateTime.MinValue;
        
        TimeSpan m_interval;
        
        Object m_latestMessage;
        
        private bool m_running;
        
        private readonly Object m_lock = new Object ();
        
        public event WriteMessageEventHandler WriteMessageEvent;
        
        public BufferedMessageWriter (TimeSpan interval) { m_interval = interval; }

        public BufferedMessageWriter () { m_interval = new TimeSpan (0, 0, 5); }

        public Object LatestMessage
            {
            get
                {
                return m_latestMessage;
                }
            set
                {
                lock (m_lock)
                    {
                    m_latestMessage = value;
                    // Only the first set starts a worker. Later sets just replace the message that
                    // the active worker will read.
                    if (!m_running)
                        {
                        m_running = true;

                        ThreadPool.QueueUserWorkItem (new WaitCallback (WaitCallback));
                        }
                    }
                }
            }

        public void WaitCallback (System.Object stateData)
            {
            try
                {
                Object message;
                lock (m_lock)
                    {
                    message = m_latestMessage;
                    // A null message means nothing is pending, so the chain stops. Setting
                    // LatestMessage to null also ends it.
                    if (null == message)
                        {
                        m_running = false;
                        
                        return;
                        }
                    }
                
                // With a 5-second interval and the last write 3 seconds ago, the worker sleeps 1
                // second and checks again. The delivery then happens about 2 seconds later, with
                // whatever message is newest at that moment.
                if (DateTime.Now - m_lastMessageTime > m_interval)
                    {                
                    // The event is raised on the pool thread, so UI handlers must marshal to their
                    // own thread. With no subscriber the message is dropped.
                    WriteMessageEventHandler handler = WriteMessageEvent;
                    try
                        {
                        if (handler != null)
                            handler (this, new WriteMessageEventArgs (message));
                        }
                    finally
                        {
                        lock (m_lock)
                            {
                            // The message is cleared only if no newer one arrived while the
                            // handler ran. A newer one keeps the chain running for another round.
                            if (m_latestMessage == message)
                                m_latestMessage = null;
                            m_lastMessageTime = DateTime.Now;
                            m_running = null != m_latestMessage;
                            if (m_running)
                                ThreadPool.QueueUserWorkItem (new WaitCallback (WaitCallback));
                            }
                        }
                    }
                else
                    {
                    Thread.Sleep (1000);
                    
                    ThreadPool.QueueUserWorkItem (new WaitCallback (WaitCallback));
                    }
                }
            catch (Exception) { }
            }
        }
    }
