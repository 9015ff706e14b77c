/*
 * Defines the events a navigation control raises around fetching nodes. An abstract base fixes the
 * Application key and stores the repository connection and extended parameters. Two subclasses add
 * the parent node and report event codes 0 and 1.
 */
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;
using Bentley.ECSystem.Repository;

using Bentley.Collections;


namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Subclasses supply EventCode, while Application is fixed here, so every navigation event
    /// shares one application key.
    /// </summary>
    public abstract class NavigationControlEvent : ECEvent
        {
        public static readonly string ApplicationKey = "NavigationControlEvent";

        /// <summary>
        /// Stores both arguments as given, with no null check; callers cannot change them
        /// afterwards because the setters are private.
        /// </summary>
        protected NavigationControlEvent(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            Connection = connection;
            ExtendedParameters = extendedParameters;
            }

        public override string Application
            {
            get { return ApplicationKey; }
            }

        public RepositoryConnection Connection { get; private set; }
        public IExtendedParameters ExtendedParameters { get; private set; }            
        }

    public class NavigationControlPreGetNodesEvent : NavigationControlEvent
        { 
        /// <summary>
        /// Separates this event from the post event, which uses 1; the two classes otherwise have
        /// the same members.
        /// </summary>
        public const int EventCodeKey = 0;

        public NavigationControlPreGetNodesEvent(RepositoryConnection connection, NavNode parentNode, IExtendedParameters extendedParameters)
            : base(connection, extendedParameters)
            {
            ParentNode = parentNode;
            }

        public override int EventCode
            {
            get { return EventCodeKey; }
            }
        /// <summary>
        /// Stored exactly as passed to the constructor, so it is null whenever the caller passed
        /// null.
        /// </summary>
        public NavNode ParentNode { get; private set; }
        }

    public class NavigationControlPostGetNodesEvent : NavigationControlEvent
        { 
        /// <summary>
        /// Code 1 pairs with the pre event's 0 under the same application key.
        /// </summary>
        public const int EventCodeKey = 1;

        public NavigationControlPostGetNodesEvent(RepositoryConnection connection, NavNode parentNode, IExtendedParameters extendedParameters)
            : base(connection, extendedParameters)
            {
            ParentNode = parentNode;
            }

        public override int EventCode
            {
            get { return EventCodeKey; }
            }

        public NavNode ParentNode { get; private set; }
        }
    }
