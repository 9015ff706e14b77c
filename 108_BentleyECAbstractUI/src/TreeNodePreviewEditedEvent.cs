using System;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Arguments for event that's raised when a node of the tree receives the PreviewEdited event.
    /// </summary>
    public class TreeNodePreviewEditedEvent : TreeEvent
        {
        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        [System.CLSCompliant(false)]
        public new const int EVENTCODE = 6;
        /// <summary>
        /// The ID of this event.  This should be unique to the event across all ECPlatform events
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Only the cancel flag can change after construction; node, text and extended parameters
        /// are fixed by the constructor.
        /// </summary>
        private object m_node;
        private string m_text;
        /// <summary>
        /// Starts false, so the edit goes ahead unless a listener sets Cancel to true.
        /// </summary>
        private bool m_cancel;
        private IExtendedParameters m_extendedParameters;

        /// <summary>
        /// Constructor for TreeNodePreviewEditedEvent
        /// </summary>
        public TreeNodePreviewEditedEvent (RepositoryConnection connection, object node, string text, IExtendedParameters extendedParameters) : base (connection)
            {
            // Node is kept as a plain object, so listeners must cast it to whatever node type the
            // publishing tree uses.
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
        /// Set to true to cancel the edit
        /// </summary>
        public bool Cancel
            {
            get { return m_cancel; }
            // Any listener can set or clear the flag, so the value the publisher reads back is the
            // one left by the last listener to run.
            set { m_cancel = value; }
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
