/*
 * Defines multi-selection events, which carry the IAUISelectionControl that raised them. The
 * abstract base passes session, source, hub and connection to AUIEvent, rejects a null selection
 * control, and reports one Application string for the whole family. KeyMultiSelectedEvent adds
 * only its event code.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Session;

namespace Bentley.EC.AbstractUI
    {
    public abstract class MultiSelectedEvent : AUIEvent
        {
        /// <summary>
        /// Never null after construction, since the constructor rejects null.
        /// </summary>
        private IAUISelectionControl m_selectionControl;

        [CLSCompliant(false)]
        public static readonly String APPLICATION = "Bentley.EC.AbstractUI.MultiSelectedEvent";


        protected MultiSelectedEvent(
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            IAUISelectionControl selectionControl
            )
            :
            base(session, source, eventHub, connection)
            {
            // The check runs after the base constructor, so any failure inside AUIEvent comes
            // first.
            if (selectionControl == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("selectionControl")
                    );
                }
            this.m_selectionControl = selectionControl;
            }

        public override String Application
            {
            get
                {
                return MultiSelectedEvent.APPLICATION;
                }
            }

        public IAUISelectionControl SelectionControl
            {
            get
                {
                return this.m_selectionControl;
                }
            }
        }

    public class KeyMultiSelectedEvent : MultiSelectedEvent
        {
        /// <summary>
        /// Code 7 identifies this class within the MultiSelectedEvent application.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 7;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
			public override int EventCode
				{
				get { return KeyMultiSelectedEvent.EVENTCODE; }
				}


        public KeyMultiSelectedEvent(
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            IAUISelectionControl selectionControl
            )
            :
            base(session, source, eventHub, connection, selectionControl)
            {
            }
        }
    }
