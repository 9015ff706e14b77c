using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.Collections;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.AbstractUI;

using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Event that may be used to modify the IList of SearchNavNode objects.
    /// </summary>
    public class SearchNavNodesPreAddEvent : AUIEvent
        {
        /// <summary>
        /// The event code
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

        /// <summary>
        /// The name of the event application
        /// </summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.EC.AbstractUI.SearchNodeEvent";

        /// <summary>
        /// Backing store for SearchNodes property.
        /// </summary>
        private IList<SearchNavNode> m_searchNodes;

        /// <summary>
        /// Backing store for ExtendedParameters property.
        /// </summary>
        private IExtendedParameters m_extendedParameters;

        /// <summary>
        /// Constructor for this object
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="searchNodes">The list of SearchNodes</param>
        /// <param name="extendedParameters">The current extended parameters</param>
        public SearchNavNodesPreAddEvent(RepositoryConnection connection, IList<SearchNavNode> searchNodes, IExtendedParameters extendedParameters)
            : base(connection.Session, null, null, connection)
            {
            // The list is held by reference, so handlers that modify SearchNodes change the
            // caller's list.
            m_searchNodes = searchNodes;
            m_extendedParameters = extendedParameters;
            }

        /// <summary>
        /// The name of the event application
        /// </summary>
        public override string Application { get { return APPLICATION; } }

        /// <summary>
        /// The code for the event
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// The list of SearchNodes
        /// </summary>
        public IList<SearchNavNode> SearchNodes
            {
            get
                {
                return m_searchNodes;
                }
            }

        /// <summary>
        /// The extended parameters
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                return m_extendedParameters;
                }
            }
        }
    }
