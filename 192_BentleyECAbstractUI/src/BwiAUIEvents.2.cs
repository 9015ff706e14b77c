/*
 * Defines the query event family: an abstract QueryEvent that carries an AUIQueryBuilder and
 * reports one shared Application string, plus four concrete subclasses told apart by EventCode.
 * Each class has two constructors. One takes a RepositoryConnection whose Session is handed to the
 * base event; the other supplies neither a session nor a connection. Required arguments are
 * checked for null, and each exception goes through ThrowingPolicy.Apply before being thrown. Two
 * subclasses add a payload: a summary string or a list of classes.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.AbstractUI
    {
    public abstract class QueryEvent : AUIEvent
        {
        /// <summary>
        /// Never null after construction, since both constructors reject a null builder.
        /// </summary>
        private AUIQueryBuilder m_qBuilder;

        [CLSCompliant(false)]
        public static readonly String APPLICATION = "Bentley.EC.AbstractUI.QueryEvent";

        protected QueryEvent(AUIQueryBuilder queryBuilder, RepositoryConnection connection)
            : base(connection.Session, null, null, connection)
            {
            if (queryBuilder == null)
                {
                // Whatever ThrowingPolicy.Apply returns is what gets thrown.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("queryBuilder")
                    );
                }
            this.m_qBuilder = queryBuilder;
            }

        protected QueryEvent(AUIQueryBuilder queryBuilder)
            : base(null, null)
            {
            if (queryBuilder == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("queryBuilder")
                    );
                }
            this.m_qBuilder = queryBuilder;
            }

        public override String Application
            {
            get
                {
                return QueryEvent.APPLICATION;
                }
            }

        public AUIQueryBuilder QueryBuilder
            {
            get
                {
                return this.m_qBuilder;
                }
            }
        }

    public class QueryModifiedEvent : QueryEvent
        {
        /// <summary>
        /// Code 3 within the QueryEvent application.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 3;


        public QueryModifiedEvent(AUIQueryBuilder queryBuilder, RepositoryConnection connection)
            : base(queryBuilder, connection)
            {
            }

        public QueryModifiedEvent(AUIQueryBuilder queryBuilder)
            : base(queryBuilder)
            {
            }

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
        public override int EventCode
            {
            get { return QueryModifiedEvent.EVENTCODE; }
            }
        }

    public class QueryClearedEvent : QueryEvent
        {
        /// <summary>
        /// Code 4 within the QueryEvent application.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 4;


        public QueryClearedEvent(AUIQueryBuilder queryBuilder, RepositoryConnection connection)
            : base(queryBuilder, connection)
            {
            }

        public QueryClearedEvent(AUIQueryBuilder queryBuilder)
            : base(queryBuilder)
            {
            }

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
        public override int EventCode
            {
            get { return QueryClearedEvent.EVENTCODE; }
            }
        }

    public class QueryUpdateSummaryEvent : QueryEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 5;
        /// <summary>
        /// Only null is rejected; an empty string is stored as given.
        /// </summary>
        private String m_summary;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
        public override int EventCode
            {
            get { return QueryUpdateSummaryEvent.EVENTCODE; }
            }

        public String Summary
            {
            get { return this.m_summary; }
            }


        public QueryUpdateSummaryEvent(
            AUIQueryBuilder queryBuilder,
            RepositoryConnection connection,
            String summaryDescription
            )
            :
            base(queryBuilder, connection)
            {
            // This check runs only after the base constructor has validated queryBuilder, so a
            // null builder is reported first.
            if (summaryDescription == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("summaryDescription")
                    );
                }
            this.m_summary = summaryDescription;
            }

        public QueryUpdateSummaryEvent(AUIQueryBuilder queryBuilder, String summaryDescription)
            : base(queryBuilder)
            {
            if (summaryDescription == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("summaryDescription")
                    );
                }
            this.m_summary = summaryDescription;
            }
        }

    public class QuerySelectedEvent : QueryEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 6;
        /// <summary>
        /// Holds the caller's list itself, not a copy, so later changes to that list show through
        /// Classes. An empty list is accepted.
        /// </summary>
        private List<IECClass> m_classes;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
        public override int EventCode
            {
            get { return QuerySelectedEvent.EVENTCODE; }
            }

        public List<IECClass> Classes
            {
            get { return this.m_classes; }
            }


        public QuerySelectedEvent(
            AUIQueryBuilder queryBuilder,
            RepositoryConnection connection,
            List<IECClass> classes
            )
            :
            base(queryBuilder, connection)
            {
            if (classes == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("classes")
                    );
                }
            this.m_classes = classes;
            }

        public QuerySelectedEvent(AUIQueryBuilder queryBuilder, List<IECClass> classes)
            : base(queryBuilder)
            {
            if (classes == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(
                    new ArgumentNullException("classes")
                    );
                }
            this.m_classes = classes;
            }
        }
    }
