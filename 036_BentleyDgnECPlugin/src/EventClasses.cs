namespace Bentley.DgnECPlugin
    {
    using System;
    using Bentley.EC.Persistence;
    using Bentley.ECSystem.Repository;

    /// <summary>
    /// This event is raised right before a change set is committed. If the state of the specified ChangeSet is modified
    /// by the handler, it will not be committed as a ChangeSet, but will be stored in a special state until flushed/submitted
    /// to the repository manually.
    /// </summary>
    public class PreCommitDgnChangeSetEvent : DgnECPluginEvent
        {
        /// <summary>
        /// Custom event code for <see cref="PreCommitDgnChangeSetEvent"/>.
        /// </summary>
        [CLSCompliant (false)]
        public const int EVENTCODE = 0;
        /// <summary>
        /// The handler receives this same reference, not a copy; changing its state here decides
        /// whether it is committed as a change set or held until flushed manually.
        /// </summary>
        private ChangeSet m_changeSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreCommitDgnChangeSetEvent" /> class for the specified <paramref name="connection"/>
        /// and <paramref name="changeSet"/>.
        /// </summary>
        /// <param name="connection">The connection against which this ChangeSet would be committed.</param>
        /// <param name="changeSet">The ChangeSet to be committed.</param>
        public PreCommitDgnChangeSetEvent (RepositoryConnection connection, ChangeSet changeSet) : base (connection)
            {
            // No null check is made, so a null change set reaches handlers unchanged.
            this.m_changeSet = changeSet;
            }

        /// <summary>
        /// Gets the AUI event code.
        /// </summary>
        public override int EventCode
            {
            // Code 0 separates the pre-commit event from the post-commit event (code 1); listeners
            // that switch on the code rely on these two staying distinct.
            get { return PreCommitDgnChangeSetEvent.EVENTCODE; }
            }

        /// <summary>
        /// Gets The change set.
        /// </summary>
        /// <value>The change set.</value>
        public ChangeSet DgnChangeSet
            {
            get { return this.m_changeSet; }
            }
        }

    /// <summary>
    /// This event is raised right after a change set is committed.
    /// </summary>
    public class PostCommitDgnChangeSetEvent : DgnECPluginEvent
        {
        /// <summary>Custom event code for <see cref="PostCommitDgnChangeSetEvent" />.</summary>
        [CLSCompliant (false)]
        public const int EVENTCODE = 1;
        /// <summary>
        /// Holds the change set that has already been committed, so reading it gives the state that
        /// was saved.
        /// </summary>
        private ChangeSet m_changeSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="PostCommitDgnChangeSetEvent" /> class for the given <paramref name="connection"/>
        /// and <paramref name="changeSet"/>.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="changeSet">The ChangeSet to be committed.</param>
        public PostCommitDgnChangeSetEvent (RepositoryConnection connection, ChangeSet changeSet) : base (connection)
            {
            this.m_changeSet = changeSet;
            }

        /// <summary>
        /// Gets the AUI event code.
        /// </summary>
        public override int EventCode
            {
            // Code 1 must stay different from the pre-commit code 0, or listeners will mix up the
            // two events.
            get { return PostCommitDgnChangeSetEvent.EVENTCODE; }
            }

        /// <summary>
        /// Gets The change set.
        /// </summary>
        /// <value>The change set.</value>
        public ChangeSet DgnChangeSet
            {
            get { return this.m_changeSet; }
            }
        }
    }
