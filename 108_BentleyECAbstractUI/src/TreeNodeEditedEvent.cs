using System;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Arguments for event that's raised when a node of the tree receives the Edited event.
    /// </summary>
    public class TreeNodeEditedEvent : TreeEvent
        {
        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        [System.CLSCompliant(false)]
        public new const int EVENTCODE = 7;
        /// <summary>
        /// The ID of this event.  This should be unique to the event across all ECPlatform events
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Unlike the preview event there is no cancel flag here; listeners are told about the edit
        /// but cannot veto it.
        /// </summary>
        private object m_node;
        private string m_text;
        private IExtendedParameters m_extendedParameters;

        /// <summary>
        /// Constructor for TreeNodeEditedEvent
        /// </summary>
        public TreeNodeEditedEvent (RepositoryConnection connection, object node, string text, IExtendedParameters extendedParameters) : base (connection)
            {
            // Node and text are stored as given, with no null check, so listeners must allow for a
            // null node or text.
            m_node = node;
            m_text = text;
            m_extendedParameters = extendedParameters;
            }

        /// <summary>
        /// The node that sent this event
        /// </summary>
        public object Node
            {
            get { return m_node; }
            }

        /// <summary>
        /// The string value actually edited by the user
        /// </summary>
        public string Text
            {
            get { return m_text; }
            }

        /// <summary>
        /// Extended Parameters.
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get { return m_extendedParameters; }
            }
        }
    }
