/*
 * Lets any number of registered extensions react to cut, copy and paste. ClipboardEventArgs
 * bundles the session, the object the action came from and a Hashtable of extra context into one
 * read-only object. AUIClipboardManager keeps a single shared instance holding a list of
 * extensions. OnCut, OnCopy and OnPaste each pass the caller's arguments object unchanged to every
 * extension in registration order.
 */
using System;
using System.Windows.Forms;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;

using System.Collections;
using System.Collections.Generic;

namespace Bentley.EC.AbstractUI
{
    /// <summary>
    /// Read-only holder: the three values are fixed by the constructor, and the same instance goes
    /// to every extension in one call.
    /// </summary>
    public class ClipboardEventArgs
    {
        ECSession _session;
        object _source;
        Hashtable _contextMap;

        public ClipboardEventArgs(ECSession session, object source, Hashtable contextMap)
        {
            _session = session;
            _source = source;
            _contextMap = contextMap;
        }

        public ECSession Session
        {
            get { return _session; }
        }

        public object Source
        {
            get { return _source; }
        }

        public Hashtable ContextMap
        {
            get { return _contextMap; }
        }
    }

    public class AUIClipboardManager
    {
        /// <summary>
        /// Created on the first GetInstance call; later calls return this same object, so all
        /// callers share one extension list.
        /// </summary>
        private static AUIClipboardManager m_instance = null;
        List<IAUIClipboardExtension> m_extensions;

        private AUIClipboardManager()
        {
            m_extensions = new List<IAUIClipboardExtension>();
        }

        public static AUIClipboardManager GetInstance()
        {
            if (null == m_instance) 
            {   
                m_instance = new AUIClipboardManager();
            }
            return m_instance;	
        }

        /// <summary>
        /// Registers a IAUIClipboardExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>RegisterExtension IAUIClipboardExtension</returns>       
        public bool RegisterExtension(IAUIClipboardExtension extension) 
        {   
            // Contains uses the extension's equality, so an equal extension is not added twice. A
            // repeat registration returns false and keeps the original position in the call order.
            if (!m_extensions.Contains(extension)) 
            {   
                m_extensions.Add(extension);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unregister a IAUIClipboardExtension. 
        /// </summary>
        /// <param name="extension">The extension.</param>        
        public bool UnregisterExtension(IAUIClipboardExtension extension) 
        {   
            // Returns false when the extension was never registered, so callers can tell a no-op
            // from a real removal.
            if (m_extensions.Contains(extension)) 
            {   
                m_extensions.Remove(extension);
                return true;
            }
            return false;
        }

        public void OnCut(ClipboardEventArgs args) 
        {   
            if (null != m_extensions) 
            {
                // Extensions run in the order they were registered. An exception thrown by one
                // leaves the ones after it uncalled.
                foreach (IAUIClipboardExtension ext in m_extensions) 
                {
                    ext.OnCut(args);
                }
            }
        }

        public void OnCopy(ClipboardEventArgs args) 
        {   
            if (null != m_extensions) 
            {
                foreach (IAUIClipboardExtension ext in m_extensions) 
                {
                    ext.OnCopy(args);
                }
            }
        }

        public void OnPaste(ClipboardEventArgs args) 
        {   
            if (null != m_extensions) 
            {
                foreach (IAUIClipboardExtension ext in m_extensions) 
                {
                    ext.OnPaste(args);
                }
            }
        }
    }
}
