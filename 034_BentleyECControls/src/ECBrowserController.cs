using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.Collections;
using Bentley.UI.Controls.WinForms;
using Bentley.EC.Controls;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Windows.Forms;
using Bentley.EC.Presentation;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A controller for ECBrowserControl
    ///
    /// This class is made available by an ECBrowserControl's Controller property.
    /// </summary>
    /// <remarks>
    /// This class can be used to control ECBrowserControl programmatically.
    /// 
    /// It can be used to access and perform actions on the ActiveTreeDefinition (the active tree) in the ECBrowser a user sees on his screen.
    /// 
    /// As it's name implies, the ECBrowserController is fundamentally a controller as such you should use thinking of the "controller" definiton 
    /// of Model View Controller (MVC) when using the ECBrowserConroller.     In general the controller must be updated to reflect any changes in the view, 
    /// and any changes in the controller are automatically reflected in the view.
    /// 
    /// As an example consider ECBrowserControl.AddTreeDefinition and ECBrowserController.AddTreeDefinition.     Form 
    /// an ECBrowserControl perspective, ECBrowserControl.AddTreeDefinition is all that is needed to add a tree
    /// to the ECBrowserControl and cause it to appear in the UI.       However, if it is desired to have the added tree be  
    /// active (the visible tree in the ECBrowserControl), then ECBrowserController.ActiveTreeDefinition must be set after having added it.
    /// </remarks>
    /// <example>
    /// The following example shows how to add a tree to an ECBrowserControl.
    /// <code>
    ///  //Add a tree displaying the schemas and instances of the specified data source
    ///             private void OpenRepositoryPath(string path)
    ///             {
    ///                 if (!Directory.Exists(path))
    ///                     {
    ///                         string message = String.Format(LocalizedStrings.BrowseDataSources_MessageFolderNotFound, path);
    ///                         string caption = LocalizedStrings.Message_Type_Error;
    ///                         UI.Controls.WinForms.RightToLeftAwareMessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OK);
    ///                     }
    ///   
    ///                 //Open a xml connection using a web service call.
    ///                 IDataService<List<Bentley.ECSystem.Configuration.FileInfoDataRow>, string> fileListService = Bentley.ECSystem.Configuration.Configuration.Instance.ServiceFactory.GetService<Bentley.ECSystem.Configuration.FileInfoDataRow>();
    ///                 XmlRepositoryConnection connection = XmlRepositoryConnection.Open(m_ecBrowser.Session, path, Bentley.ECSystem.Configuration.Configuration.Instance.ConfigurationService.Configuration, fileListService);
    ///   
    ///                 if (connection == null)
    ///                     return;
    ///   
    ///                 CustomTreeDefinition customTreeDefinition = new CustomTreeDefinition(path, connection, m_ecBrowser.ExtendedParameters);
    ///                 m_ecBrowser.AddTreeDefinition(customTreeDefinition);
    ///                 m_ecBrowser.ActivateTreeDefinition(customTreeDefinition);
    ///               }
    /// </code>
    /// </example>
    /// <see cref="ECBrowserControl.AddTreeDefinition"/>
    public class ECBrowserController
    {
        /// <summary>
        /// Assigned only in the constructor after a null check, so it is never null. Every member
        /// delegates to this control.
        /// </summary>
        private ECBrowserControl m_ecBrowser;

        /// <summary>
        /// Creates an instance of ECBrowserController.
        /// </summary>
        /// <param name="ecBrowser">
        /// The ECBrowserControl to be controlled
        /// </param>
        public ECBrowserController(ECBrowserControl ecBrowser)
        {
            if (ecBrowser == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("ecBrowser"));

            m_ecBrowser = ecBrowser;
        }

        /// <summary>
        /// Adds treeDefinition to the ECBrowser's list of TreeDefinitions.
        /// </summary>
        /// <param name="treeDefinition">The treeDefinition to add.</param>
        ///<exception cref="System.ArgumentNullException">An ArgumentNullException will be thrown if treeDefinition is null </exception>
        public void AddTreeDefinition(TreeDefinition treeDefinition)
        {
            if (treeDefinition == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("treeDefinition"));

            // This only adds the tree to the control. It is neither activated nor persisted.
            m_ecBrowser.AddTreeDefinition(treeDefinition);
        }

        /// <summary>
        /// Removes treeDefinition from the ECBrowser's list of TreeDefinitions.
        /// </summary>
        /// <param name="treeDefinition">The treeDefinition to remove.</param>
        ///<exception cref="System.ArgumentNullException">An ArgumentNullException will be thrown if treeDefinition is null </exception>
        public void RemoveTreeDefinition(TreeDefinition treeDefinition)
        {
            if (treeDefinition == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("treeDefinition"));

            // Unlike the active-tree operations, there is no CanEditTreeDefinition check here.
            m_ecBrowser.RemoveTreeDefinition(treeDefinition);

            // The tree is removed from the control before the deletion is persisted, so a failure
            // while persisting leaves it already gone from the view.
            TreeDefinitionPersistence.ChangeTreeDefinitions(m_ecBrowser.Session, new TreeDefinition[] { treeDefinition }, ChangeSetElementState.Deleted, m_ecBrowser.ExtendedParameters);
        }

        /// <summary>
        /// Creates a new TreeDefinition(CustomTreeDefinition), adds it to the ECBrowser's list of TreeDefinitions.
        /// </summary>
        /// <param name="connection">The connection associated with the tree.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The new TreeDefinition(CustomTreeDefinition) created from the connection</returns>
        ///<exception cref="System.ArgumentNullException">An ArgumentNullException will be thrown if connection is null.</exception>
        ///<exception cref="Bentley.ECSystem.Repository.ClosedRepositoryException">A ClosedRepositoryException will be thrown if connection is closed.</exception>
        public TreeDefinition AddConnectionAsCustomTree(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            if (connection == null)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("connection"));

            // Any state other than Usable, not only a closed one, raises
            // ClosedRepositoryException.
            if (RepositoryConnectionServiceFactory.GetService().GetState(connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

            // The tree is named after the repository's display label. It is added but neither
            // activated nor persisted.
            var treeDefinition = new CustomTreeDefinition(connection.RepositoryIdentifier.DisplayLabel, connection, extendedParameters);
            AddTreeDefinition(treeDefinition);
            return treeDefinition;
        }

        /// <summary>
        /// Activates a tree definition.
        /// </summary>
        /// <param name="treeDefinition">The tree definition to activate.</param>
        public void ActivateTreeDefinition(TreeDefinition treeDefinition)
        {
            // The argument is passed on unchecked, including null.
            m_ecBrowser.ActivateTreeDefinition(treeDefinition);
        }

        /// <summary>
        /// Refreshes the Active TreeDefintion
        /// </summary>
        /// <returns> full hearted true if ActiveTreeDefinition is non-NULL; otherwise false.</returns>
        public bool RefreshActiveTreeDefinition()
        {
            TreeDefinition treeDefinition;
            if ( TryGetActiveTreeDefinition(out treeDefinition))
            { treeDefinition.Refresh(); }

            // The result says whether a tree was active, not whether the refresh did anything.
            return null != treeDefinition;
        }

        /// <summary>
        /// Gets the active tree definition.
        /// </summary>
        /// <value>The active tree definition.</value>
        public TreeDefinition ActiveTreeDefinition
        {
            get { return m_ecBrowser.ActiveTreeDefinition;}
        }

        /// <summary>
        /// Tries to get the active tree definition.
        /// </summary>
        /// <typeparam name="treeDefinition">The active tree definition if one is active; otherwise null.</typeparam>
        /// <returns> full hearted true if ActiveTreeDefinition is non-NULL; otherwise false.</returns>
        public bool TryGetActiveTreeDefinition(out TreeDefinition treeDefinition)
        {
            // This reads the control each time, so it always reflects the tree active right now.
            treeDefinition = ActiveTreeDefinition;

            return null != treeDefinition;
        }

        /// <summary>
        /// Tries to get the active connection.
        /// </summary>
        /// <typeparam name="connection">The active tree definition' connection if one is active; otherwise null.</typeparam>
        /// <returns> full hearted true if ActiveTreeDefinition is non-NULL; otherwise false.</returns>
        public bool TryGetActiveConnection(out RepositoryConnection connection)
        {
            TreeDefinition treeDefinition;
            // This returns true whenever a tree is active, even if that tree's Connection is null.
            if (TryGetActiveTreeDefinition(out treeDefinition))
            { connection = treeDefinition.Connection; return true; }

            connection = null;
            return false;
        }

        /// <summary>
        /// Gets the TreeDefinition associated with the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>
        /// A TreeDefinition associated with connection; null if no associated 
        /// TreeDefinition can be found.</returns>
        /// <exception cref="System.ArgumentNullException">An ArgumentNullException will be thrown if connection is null </exception>
        public TreeDefinition GetTreeDefinitionForConnection(RepositoryConnection connection)
        {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // The first tree whose connection compares equal with == wins, in TreeDefinitions
            // order.
            foreach (var tree in m_ecBrowser.TreeDefinitions)
            {
                if (tree.Connection == connection)
                    return tree;
            }

            return null;
        }

        /// <summary>
        /// Tries the get tree definition for connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <typeparam name="tree">The tree.</typeparam>
        /// <returns>False if no TreeDefinition could be found; otherwise true. If true, tree will be the TreeDefinition otherwise tree is NULL</returns>
        /// <exception cref="System.ArgumentNullException">An ArgumentNullException will be thrown if connection is null </exception>
        public bool TryGetTreeDefinitionForConnection(RepositoryConnection connection, out TreeDefinition tree)
        {
            if (connection == null)
            {
                // Null still throws here rather than returning false.
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            tree = this.GetTreeDefinitionForConnection(connection);

            return (null != tree);
        }

        /// <summary>
        /// Gets the currently defined tree definitions.
        /// </summary>
        /// <value>The tree definitions.</value>
        public IEnumerable<TreeDefinition> TreeDefinitions
        {
            get { return m_ecBrowser.TreeDefinitions; }
        }

        /// <summary>
        /// Creates a new tree with the specified tree name - that is a TreeDefinition
        /// </summary>
        /// <param name="treeName">Name of the new tree.</param>
        /// <param name="treeSupplierType">Type of the tree supplier.</param>
        /// <returns>A newly created tree definition, also known as a new tree; otherwise null.</returns>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">treeSupplierType does not cause a matching
        /// supplier to be located.</exception>
        public TreeDefinition CreateNewTree(string treeName, string treeSupplierType)
        {
            // Get the registered TreeSuppliers
            TreeSupplier[] treeSuppliers = TreeSupplierManager.GetTreeSuppliers(m_ecBrowser.ExtendedParameters);
            // No registered suppliers gives null, while suppliers that exist but do not match
            // cause the exception below.
            if (treeSuppliers == null)
                return null;

            // Search the array of suppliers to find a match
            TreeSupplier treeSupplier = null;
            foreach (TreeSupplier ts in treeSuppliers)
            {
                // Suppliers that cannot create trees are skipped even when their full type name
                // matches. Type names are compared ignoring case.
                if (!ts.SupportsTreeCreation)
                    continue;

                // Check the TreeSupplier type and if it matches break
                if (ts.GetType().FullName.Equals(treeSupplierType, StringComparison.OrdinalIgnoreCase))
                {
                    treeSupplier = ts;
                    break;
                }
            }

            // This is thrown directly, not through ThrowingPolicy as the argument checks are.
            if (treeSupplier == null)
                throw new ProgrammerException(LocalizedStrings.ECBrowserController_MessageTreeSupplierNotAvailable + treeSupplierType);

            // Create newly the tree via the tree suppier
            TreeDefinition treeDefinition = treeSupplier.CreateTreeDefinition(m_ecBrowser.Session, m_ecBrowser.ExtendedParameters);
            // A null from the supplier is returned as is. Nothing is added, activated or
            // persisted.
            if (treeDefinition == null)
                return null;

            // Set the OrderID of the new tree so it appears at the end of the list
            var lastTreeDef = TreeDefinitions.LastOrDefault();
            // The new OrderId is 1000 above the last tree as enumerated, for example 3000 gives
            // 4000. With no trees, the supplier's OrderId is kept.
            if (null != lastTreeDef)
            { treeDefinition.OrderId = lastTreeDef.OrderId + 1000; }

            // Set the name of the tree
            treeDefinition.TreeName = treeName;

            // Add the new tree definition
            m_ecBrowser.AddTreeDefinition(treeDefinition);

            // Activate the new tree
            m_ecBrowser.ActivateTreeDefinition(treeDefinition);

            // Save the change
            TreeDefinitionPersistence.ChangeTreeDefinitions(m_ecBrowser.Session, new TreeDefinition[] { treeDefinition }, ChangeSetElementState.New, m_ecBrowser.ExtendedParameters);

            return treeDefinition;
        }

        /// <summary>
        /// Deletes the Active Tree - that is the Active TreeDefinition
        /// </summary>
        /// <param name="showConfirmationDialog">if true a dialog box will come up to confirm deletion of the tree; otherwise no dialog box</param>
        /// <returns>True if the delete occurs; otherwise false. Deletion will not occur if the user simility cancels out of the confirmation dialog box, if present.</returns>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">A ProgrammerException will be thrown if there is no Active Tree - that is if there is not an Active Tree definition.</exception>
        public bool DeleteActiveTree(bool showConfirmationDialog)
        {
            TreeDefinition treeDefinition;
            if (!TryGetActiveTreeDefinition(out treeDefinition))
                throw new ProgrammerException(LocalizedStrings.ECBrowserController_MessageNoActiveTree);

            // Trees that cannot be edited return false before any dialog is shown. When
            // showConfirmationDialog is false the message box is skipped and deletion goes ahead.
            // Otherwise only Yes deletes.
            if (!TreeDefinitionPersistence.CanEditTreeDefinition(this.m_ecBrowser.Session, treeDefinition, this.m_ecBrowser.ExtendedParameters))
                return false;

            // Show the user a confirmation message
            if (!showConfirmationDialog ||
                RightToLeftAwareMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizedStrings.ECBrowserController_DeleteTreeWarningMessage, treeDefinition.TreeName), LocalizedStrings.Message_Type_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Remove the tree definition
                m_ecBrowser.RemoveTreeDefinition(treeDefinition);

                // persist the change - if the tree was locked the DeleteTree would not have happened
                TreeDefinitionPersistence.ChangeTreeDefinitions(m_ecBrowser.Session, new TreeDefinition[] { treeDefinition }, ChangeSetElementState.Deleted, m_ecBrowser.ExtendedParameters);

                return true;
            }

            // Answering No reaches this point and nothing is changed.
            return false;
        }

        /// <summary>
        /// Moves the Active Tree up within the order of the trees - that is with respect to the Active TreeDefinition.
        /// </summary>
        /// <returns>
        /// True if the Active TreeDefinition was succesful moved up; otherwise false</returns>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">A ProgrammerException will be thrown if there is no Active Tree - that is if there is not an Active Tree definition.</exception>
        public bool MoveActiveTreeUp()
        {
            TreeDefinition treeDefinition;
            if (!TryGetActiveTreeDefinition(out treeDefinition))
                throw new ProgrammerException(LocalizedStrings.ECBrowserController_MessageNoActiveTree);

            if (!TreeDefinitionPersistence.CanEditTreeDefinition(this.m_ecBrowser.Session, treeDefinition, this.m_ecBrowser.ExtendedParameters))
                return false;

            // Every tree is persisted as Modified, not only the moved one. True is returned
            // whenever the edit check passes, so the result does not show whether the position
            // changed.
            m_ecBrowser.MoveUpInList(treeDefinition);

            // Prsit the change
            TreeDefinitionPersistence.ChangeTreeDefinitions(m_ecBrowser.Session, this.TreeDefinitions, ChangeSetElementState.Modified, m_ecBrowser.ExtendedParameters);

            return true;

        }

        /// <summary>
        /// Moves the active tree down within the order of the trees - that is with respect to the Active TreeDefinition.
        /// </summary>
        /// <returns>
        /// True if the Active TreeDefinition was succesful moved down; otherwise false</returns>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">A ProgrammerException will be thrown if there is no Active Tree - that is if there is not an Active Tree definition.</exception>
        public bool MoveActiveTreeDown()
        {
            TreeDefinition treeDefinition;
            if (!TryGetActiveTreeDefinition(out treeDefinition))
                throw new ProgrammerException(LocalizedStrings.ECBrowserController_MessageNoActiveTree);

            if (!TreeDefinitionPersistence.CanEditTreeDefinition(this.m_ecBrowser.Session, treeDefinition, this.m_ecBrowser.ExtendedParameters))
                return false;

            // Every tree is persisted as Modified, not only the moved one. True is returned
            // whenever the edit check passes, so the result does not show whether the position
            // changed.
            m_ecBrowser.MoveDownInList(treeDefinition);

            // Prsit the change
            TreeDefinitionPersistence.ChangeTreeDefinitions(m_ecBrowser.Session, this.TreeDefinitions, ChangeSetElementState.Modified, m_ecBrowser.ExtendedParameters);

            return true;
        }

        /// <summary>
        /// Renames the tree name of the Active Tree - that is with respect to the Active TreeDefinition.
        /// </summary>
        /// <param name="newName">New tree name.</param>
        /// <returns>
        /// True if the Active TreeDefinition was succesful renamed; otherwise false.</returns>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">there is no an active tree definition.</exception> 
        public bool RenameActiveTree (string newName)
        {
            TreeDefinition treeDefinition;
            if (!TryGetActiveTreeDefinition(out treeDefinition))
                throw new ProgrammerException(LocalizedStrings.ECBrowserController_MessageNoActiveTree);

            if (!TreeDefinitionPersistence.CanEditTreeDefinition(this.m_ecBrowser.Session, treeDefinition, this.m_ecBrowser.ExtendedParameters))
                return false;
                
            // newName is assigned as given, without any check for null, empty or duplicate names.
            treeDefinition.TreeName = newName;

            // Persist the change
            TreeDefinitionPersistence.ChangeTreeDefinitions(m_ecBrowser.Session, new TreeDefinition[] { treeDefinition }, ChangeSetElementState.Modified, m_ecBrowser.ExtendedParameters);

            return true;
        }

        /// <summary>
        ///  Shows a dialog box that allows for modifications to user connection characteristics based on The Active Tree definiton.
        /// </summary>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">there is no active tree definition.</exception>
        public bool ChangeActiveTreeConnectionOptions()
        {
            TreeDefinition treeDefinition;
            if (!TryGetActiveTreeDefinition(out treeDefinition))
                throw new ProgrammerException(LocalizedStrings.ECBrowserController_MessageNoActiveTree);

            if (!TreeDefinitionPersistence.CanEditTreeDefinition(this.m_ecBrowser.Session, treeDefinition, this.m_ecBrowser.ExtendedParameters))
                return false;

            // The connection is kept so that a replacement by EditConnection can be detected
            // afterwards.
            RepositoryConnection connection = treeDefinition.Connection;

            // Edit the connection
            treeDefinition.EditConnection();

            // The change is persisted and true returned only when EditConnection swapped in a
            // different connection object. Keeping the same connection returns false.
            if (connection != treeDefinition.Connection)
            {
                TreeDefinitionPersistence.ChangeTreeDefinitions(m_ecBrowser.Session, new TreeDefinition[] { treeDefinition }, ChangeSetElementState.Modified, m_ecBrowser.ExtendedParameters);
                return true;
            }
            return false;
        }
    }
}
