namespace Bentley.EC.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Bentley.Collections;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;

    /// <summary>
    /// Custom tree supplier
    /// </summary>
    public class CustomTreeSupplier : TreeSupplier
    {
        /// <summary>
        /// The static initializer runs once, so Name keeps the text of the culture that was active
        /// when the type was first used.
        /// </summary>
        private static string TREE_TYPE_NAME = LocalizedStrings.CustomTreeSupplier_Name;

        #region "Properties"

        /// <summary>
        /// Gets the name that identifies the item
        /// </summary>
        /// <value> The name </value>
        public override string Name
        {
            get { return TREE_TYPE_NAME; }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Gets tree definitions which can be controlled, used for viewing and editing (creation, modification, and deleting) trees
        /// </summary>
        /// <param name = "session">Current ECSession</param>
        /// <param name = "extendedParameters">ExtendedParameters</param>
        /// <returns>Array containing all Tree definitions (null if there are none or are not supported)</returns>
        public override TreeDefinition[] GetDefaultTrees(ECSession session, IExtendedParameters extendedParameters)
        {
            // The session is validated even though it is not used, so the argument rule matches
            // the base contract.
            if (null == session)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }

            // This always returns null. Custom trees come only from CreateTreeDefinition or from
            // saved records through LoadTree.
            return null;
        }

        /// <summary>
        /// Creates new tree definition, this is called for user defined repositories/trees.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="extendedParameters">ExtendedParameters</param>
        /// <returns>Newly created tree definition if success, else null</returns>
        /// <exception cref="ArgumentNullException">If session is null</exception>
        public override TreeDefinition CreateTreeDefinition(ECSession session, IExtendedParameters extendedParameters)
        {
            if (null == session)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }

            IExtendedParameters localExtendedParameters = extendedParameters != null ? ExtendedParameters.Create(extendedParameters) : ExtendedParameters.Create();
            OpenRepositoryControl openRepositoryControl = new OpenRepositoryControl(localExtendedParameters);
            openRepositoryControl.Session = session;
            // When no repository is opened, the null result means no tree is created.
            RepositoryConnection connection = openRepositoryControl.Open();
            if (connection != null)
            {
                // The repository's display label becomes the tree name. Multi-select is off with
                // this constructor.
                return new CustomTreeDefinition(connection.RepositoryIdentifier.DisplayLabel, connection, localExtendedParameters);
            }
            
            return null;
        }

        /// <summary>
        /// Method that returns custom tree definition
        /// </summary>
        /// <param name="session"> The <see cref="ECSession" /> </param>
        /// <param name="treeType"> The tree type </param>
        /// <param name="treeName"> The display name of the tree </param>
        /// <param name="treeId"> The tree Id </param>
        /// <param name="isDefault"> It is the default tree </param>
        /// <param name="connectionInfo"> The information about connection to the data source </param>
        /// <param name="repositoryIdentifier"> The identifier of <see cref="IRepositoryExplorerService" /> result </param>
        /// <param name="treeParameters"> The parameters </param>
        /// <param name="extendedParameters"> ExtendedParameters </param>
        /// <returns> Newly created instance of <see cref="CustomTreeDefinition" /></returns>
        public override TreeDefinition LoadTree(ECSession session, string treeType, string treeName, string treeId, bool isDefault, ConnectionInfo connectionInfo, RepositoryIdentifier repositoryIdentifier, Dictionary<string, string> treeParameters, IExtendedParameters extendedParameters)
        {
            // The stored TreeType must equal this class's full type name. Renaming or moving the
            // class would stop saved custom trees from loading.
            if (typeof(CustomTreeDefinition).FullName != treeType)
            {
                return null;
            }

            // No connection is opened here; Activate opens it on selection. The connection info,
            // isDefault flag and parameters are not used here, and LoadTreeDefinition applies the
            // parameters afterwards.
            return new CustomTreeDefinition(session, treeName, repositoryIdentifier, extendedParameters == null ? ExtendedParameters.Create() : ExtendedParameters.Create(extendedParameters)) { TreeId = treeId };
        }
        #endregion
    }
}
