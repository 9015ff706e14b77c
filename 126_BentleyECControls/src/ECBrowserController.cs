using System;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.Exceptions;
namespace Bentley.EC.Controls {
    /// <summary>
    /// A controller specifically for the repository based browser presentation.  
    /// A repository based Browser that is completely driven by the user, and offers little automatic behavior.  Generally the 
    /// repository persistence technique is suitable for complex applications that will support a very wide range of dynamic use cases.
    /// </summary>
    public class ECBrowserController {
        private ECBrowserControl m_ecBrowser;
        /// <summary>
        /// Constructs a controller for the given ECBrowserControl.
        /// </summary>
        /// <param name="ecBrowser"></param>
        public ECBrowserController (ECBrowserControl ecBrowser) {
            if (ecBrowser == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecBrowser"));
            }
            m_ecBrowser = ecBrowser;
        }

        /// <summary>
        /// Adds a tree definition to the list of tree definitions in the tree control.
        /// </summary>
        /// <param name="treeDefinition"></param>
        public void AddTreeDefinition (TreeDefinition treeDefinition) {
            if (treeDefinition == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("treeDefinition"));
            }
            m_ecBrowser.AddTreeDefinitionToTheList(treeDefinition);
        }

        /// <summary>
        /// Creates a new TreeDefinition based off the given RepositoryConnection and adds it to the TreeControl.
        /// </summary>
        /// <param name="connection">An open connection to a repository.</param>
        /// <param name="extendedParameters"></param>
        /// <returns>The new TreeDefinition that was added to the control.</returns>
        public TreeDefinition AddConnectionAsCustomTree (RepositoryConnection connection, IExtendedParameters extendedParameters) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            // Rejects connections that are not open, so a tree is never added for a closed
            // repository.
            if (RepositoryConnectionServiceFactory.GetService().GetState(connection, null) != ConnectionState.Open) {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
            }
            // The repository's display label becomes the tree name.
            CustomTreeDefinition def = new CustomTreeDefinition(connection.Session, connection.RepositoryIdentifier.DisplayLabel, connection, extendedParameters);
            AddTreeDefinition(def);
            return def;
        }

        /// <summary>
        /// Activates the given custom tree definition.
        /// </summary>
        /// <param name="treeDefinition"></param>
        public void ActivateTreeDefinition (TreeDefinition treeDefinition) {
            m_ecBrowser.ActivateTreeDefinition(treeDefinition);
        }

        /// <summary>
        /// Calls Refresh on the active TreeDefinition, which reloads default data and tries to match open tabs.
        /// </summary>
        /// <returns>False if no tree is active.</returns>
        public bool RefreshActiveTreeDefinition () {
            TreeDefinition treeDef;
            if (TryGetActiveTreeDefinition(out treeDef)) {
                treeDef.Refresh();
            }
            // True when an active tree was found and refreshed.
            return null != treeDef;
        }

        /// <summary>
        /// Gets the active TreeDefinition or null if there is not one.
        /// </summary>
        public TreeDefinition ActiveTreeDefinition {
            get {
                return m_ecBrowser.ActiveTreeDefinition;
            }
        }

        /// <summary>
        /// Tries to get the currently active tree definition.
        /// </summary>
        /// <param name="treeDefinition"></param>
        /// <returns>False if no definition is active.</returns>
        public bool TryGetActiveTreeDefinition (out TreeDefinition treeDefinition) {
            treeDefinition = ActiveTreeDefinition;
            return null != treeDefinition;
        }

        /// <summary>
        /// Tries to get the currently active connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public bool TryGetActiveConnection (out RepositoryConnection connection) {
            TreeDefinition treeDef;
            if (TryGetActiveTreeDefinition(out treeDef)) {
                connection = treeDef.Connection;
                // Returns true whenever a tree is active, even if that tree's Connection is null.
                return true;
            }
            connection = null;
            return false;
        }

        /// <summary>
        /// Gets a tree definition that has the given repository connection as its source.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns>The first matching TreeDefinition or null if not found.</returns>
        public TreeDefinition GetTreeDefinitionForConnection (RepositoryConnection connection) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            foreach (TreeDefinition treeDef in m_ecBrowser.TreeDefinitions) {
                // Casting to object forces reference equality, so an equal but distinct connection
                // object does not match.
                if ((object)treeDef.Connection == (object)connection) {
                    return treeDef;
                }
            }
            return null;
        }

        /// <summary>
        /// Tries to get a tree definition that has the given repository connection as its source.  If the connection is not a match, out tree will be null.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="tree"></param>
        /// <returns></returns>
        public bool TryGetTreeDefinitionForConnection (RepositoryConnection connection, out TreeDefinition tree) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            tree = GetTreeDefinitionForConnection(connection);
            return null != tree;
        }
    }
}
