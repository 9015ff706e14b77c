using System;
using System.Collections.Generic;
using System.Drawing;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Base class of a Tree Definition Persistence Extension. Subclass this to provide persistence
    /// mechanisms for tree definitions, such as file-system or database persistence.
    /// </summary>
    public abstract class TreeDefinitionPersistenceExtension : IComparable<TreeDefinitionPersistenceExtension>, IComparer<TreeDefinitionPersistenceExtension>
    {
        #region Work Properties

        /// <summary>
        /// The maximum number of connection providers supported. This limits the number of tree definition and layout
        /// repositories that can be owned by this service to a defined amount. This is done to limit the amount 
        /// of memory and disk resorces used by the repositories.
        /// </summary>
        public readonly int MAX_CONNECTION_PROVIDER_COUNT = 24;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor. This should be called from any classes subclassing this class.
        /// </summary>
        protected TreeDefinitionPersistenceExtension() {}

        #endregion

        #region Abstract Methods

        /// <summary>
        /// The name that is displayed in "File/Open Layout" menu, and the dialog window.
        /// </summary>
        public abstract string CommandName
        { 
            get; 
        }

        /// <summary>
        /// The name that is displayed as the tooltip in "File/Open Layout" dialog window when the user hovers over the name.
        /// </summary>
        public abstract string ToolTipText
        {
            get;
        }

        /// <summary>
        /// Get the default connection pprovider for this TreeDefinitionPersistenceExtension.
        /// This will be called by any clients that are trying to access tree definitions from
        /// this TreeDefinitionPersistenceExtension instance, and GetConnectionProviders is not defined.
        /// </summary>
        /// <param name="session">Session for the ECPlugin</param>
        /// <param name="extendedParameters">Extended parameters</param>
        /// <returns>The default connection provider to this tree definition</returns>
        public abstract ConnectionProvider GetDefaultConnectionProvider(ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the number of connection providers that this tree definition persistence extension provides.
        /// </summary>
        public abstract int ConnectionProviderCount { get; }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Get the connection providers for this TreeDefinitionPersistenceExtension.
        /// This will be called by any clients that are trying to access tree definitions from
        /// this TreeDefinitionPersistenceExtension instance.
        /// </summary>
        /// <param name="session">Session for the ECPlugin</param>
        /// <param name="extendedParameters">Extended parameters</param>
        /// <returns>The connection providers to this tree definition</returns>
        public virtual IEnumerable<ConnectionProvider> GetConnectionProviders(ECSession session, IExtendedParameters extendedParameters)
        {
            // By default only one provider is returned, so subclasses with several must override
            // this and ConnectionProviderCount together.
            List<ConnectionProvider> connections = new List<ConnectionProvider>();
            // If GetDefaultConnectionProvider returns null, the list holds a single null entry.
            connections.Add(GetDefaultConnectionProvider(session, extendedParameters));
            return connections;
        }

        /// <summary>
        /// An optional image that will be displayed in the "File/Open Layout" toolbar
        /// </summary>
        public virtual System.Drawing.Image ToolbarImage
        {
            get { return null; }
        }

        /// <summary>
        /// Is the service enabled. Returning false inhibits any usage of these tree definitions.
        /// </summary>
        public virtual bool IsEnabled()
        {
            return true;
        }

        /// <summary>
        /// Get the loading priority of this instance. <seealso cref="Bentley.EC.Presentation.TreeLoader"/>.
        /// </summary>
        public virtual int LoadingPriority
        {
            get
            {
                // Base priority 0; the file-system store uses 2, so it sorts ahead of the base
                // when sorting descending.
                return 0;
            }
        }

        /// <summary>
        /// Compare two TreeDefinitionPersistenceExtension instances based on their LoadingPriority
        /// </summary>
        /// <param name="first">First instance</param>
        /// <param name="second">Second instance</param>
        /// <returns>1, 0, or -1 if first greater than, equal to, or less than second, respectively</returns>
        public int Compare(TreeDefinitionPersistenceExtension first, TreeDefinitionPersistenceExtension second)
        {
            // Returns a higher value for higher LoadingPriority, so sorting with this comparer
            // puts low-priority extensions first.
            if (first.LoadingPriority > second.LoadingPriority)
            {
                return 1;
            }
            else if (first.LoadingPriority < second.LoadingPriority)
            {
                return - 1;
            }
            return 0;
        }

        /// <summary>
        /// Compare this istance to another, based on the loading priority.
        /// </summary>
        /// <param name="other">The other instance</param>
        /// <returns>1, 0, or -1 if other is greater than, equal to, or less than this, respectively</returns>
        public int CompareTo(TreeDefinitionPersistenceExtension other)
        {
            // Arguments are reversed, so CompareTo orders by descending priority, the opposite of
            // Compare; a plain List.Sort() puts the highest priority first.
            return Compare(other, this);
        }

        #endregion

        /// <summary>
        ///  The tree definition manager implements this and returns an IEnumerable of it's
        ///  ConnectionProviders when the public GetConnectionProviders method is called. The
        ///  IEnumerable is simply added to, when the IConverable provided in 
        ///  ITreeDefinitionManagerStaticExtension.GetConnectionProivders is called.
        /// </summary>
        public abstract class ConnectionProvider
        {
            /// <summary>
            /// Define this ConnectionProvider's command name.
            /// This is used in the Open Layout dialog and the File/Open Layout menus
            /// </summary>
            public virtual string CommandName
            {
                // Subclasses should override this generic name; it is what the Open Layout UI
                // shows otherwise.
                get { return "TreeDefinitionPersistenceConnectionProvider"; }
            }

            /// <summary>
            /// Is this connection provider read-only.
            /// Read-only connectios cannot be disconnected, and do not display a "Save" button or menu item in the UI.
            /// </summary>
            public virtual bool IsReadOnly
            {
                // Defaults to true so providers must opt in to saving and disconnecting.
                get { return true; }
            }

            /// <summary>
            /// Opens connections to repositories that are applicable to this connection provider. Most TreeDefinitionPersistenceExtensions
            /// will only provide one ConnectionProvider, but it is possible to provide many. If this is the case, all connections
            /// opened by this RepositoryConnectionService may be accessible by the user to view (via the OpenLayput dialog), so
            /// permissions should be checked while retrieving the publisher list. 
            /// </summary>
            /// <param name="session">The session.</param>
            /// <param name="extendedParameters">Optional parameters.</param>
            /// <returns>A list of connections to repositories that this ConnectionProvider provides</returns> 
            public abstract List<RepositoryConnection> OpenConnections(ECSession session, IExtendedParameters extendedParameters);
        };
    }
}
