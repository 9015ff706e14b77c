/*
 * Defines content-control events: a check-state change for a key, a refresh request, an update
 * carrying instance and relationship change records, and a request to edit the search behind a
 * display item. The first two extend KeyEvent and pass along a typed key with a display item. The
 * update and edit-search events extend AUIEvent directly. Each class exposes an event-code
 * constant, and ContentControlEditSearchEvent also reports its own Application string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.EC.Persistence;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Query;
using Bentley.ECSystem.Security;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Query;

namespace Bentley.EC.AbstractUI
    {
    public class KeyCheckedEvent : KeyEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 2;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
        public override int EventCode
            {
            get { return KeyCheckedEvent.EVENTCODE; }
            }

        public bool Checked
            {
            get { return m_checked; }
            }

        /// <summary>
        /// Initialised to true, so the six-argument constructor gives Checked true; only the
        /// seven-argument one can make it false.
        /// </summary>
        private bool m_checked = true;


        public KeyCheckedEvent
            (
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            ECTypedKey typedKey,
            AUIDisplayItem displayItem
            )
            :
            base(session, source, eventHub, connection, typedKey, displayItem)
            {
            }

        public KeyCheckedEvent
            (
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            ECTypedKey typedKey,
            AUIDisplayItem displayItem,
            bool isChecked
            )
            :
            this(session, source, eventHub, connection, typedKey, displayItem)
            {
            m_checked = isChecked;
            }
        }

    public class ContentControlRefreshEvent : KeyEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 8;

        public ContentControlRefreshEvent
            (
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            ECTypedKey typedKey,
            AUIDisplayItem displayItem
            )
            :
            base(session, source, eventHub, connection, typedKey, displayItem)
            {
            }

        public ContentControlRefreshEvent
            (
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            AUIDisplayItem displayItem
            )
            :
            base(session, source, eventHub, connection, (displayItem == null ? null : displayItem.Key), displayItem)
            {
            }

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
        public override int EventCode
            {
            get { return ContentControlRefreshEvent.EVENTCODE; }
            }
        }

    public class ContentControlUpdateEvent : AUIEvent
        {
        /// <summary>
        /// Named EventCodeKey rather than EVENTCODE; EventCode returns it.
        /// </summary>
        [CLSCompliant(false)]
        public const int EventCodeKey = 9;

        /// <summary>
        /// Change records keyed by string. Both dictionaries are stored as passed, neither copied
        /// nor checked for null, so later changes by the caller show through the properties.
        /// </summary>
        private IDictionary<string, InstanceChangeRecord> m_instanceChanges;
        private IDictionary<string, RelationshipChangeRecord> m_relationshipChanges;


        public ContentControlUpdateEvent
            (
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            IDictionary<string, InstanceChangeRecord> instanceChanges,
            IDictionary<string, RelationshipChangeRecord> relationshipChanges
            )
            :
            base(session, source, eventHub, connection)
            {
            this.m_instanceChanges = instanceChanges;
            this.m_relationshipChanges = relationshipChanges;
            }


        public IDictionary<string, InstanceChangeRecord> InstanceChanges
            {
            get { return m_instanceChanges; }
            }

        public IDictionary<string, RelationshipChangeRecord> RelationshipChanges
            {
            get { return m_relationshipChanges; }
            }

        public override int EventCode
            {
            get { return EventCodeKey; }
            }
        }


    public class ContentControlEditSearchEvent : AUIEvent
        {
        /// <summary>
        /// Code 1 is also used by TreeNodeInsertEvent; the separate Application string keeps the
        /// two apart.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;
        private AUIDisplayItem m_displayItem;

        [CLSCompliant(false)]
        public static readonly String APPLICATION = "Bentley.EC.AbstractUI.ContentControlEditSearchEvent";

        public ContentControlEditSearchEvent(RepositoryConnection connection, AUIDisplayItem displayItem)
            : base(connection.Session, null, null, connection)
            {
            if (displayItem == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("displayItem")
                    );
                }

            m_displayItem = displayItem;
            }

        public AUIDisplayItem DisplayItem
            {
            get { return m_displayItem; }
            }

        public override int EventCode
            {
            get
                {
                return EVENTCODE;
                }
            }

        public override String Application
            {
            get
                {
                return ContentControlEditSearchEvent.APPLICATION;
                }
            }
        }
    }
