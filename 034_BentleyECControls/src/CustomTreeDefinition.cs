namespace Bentley.EC.Controls
{
    using System;
    using System.Windows.Forms;
    using Bentley.EC.AbstractUI;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;
    using Bentley.Collections;
    using Bentley.Exceptions;

    /// <summary>
    /// Custom tree definition for a custom tree
    /// </summary>
    public class CustomTreeDefinition : TreeDefinition
    {
        #region "Constructors"
        /// <summary>
        /// Constructor for <see cref="CustomTreeDefinition" />
        /// </summary>
        /// <param name="session"> The <see cref="ECSession" /> </param>
        /// <param name="name"> The display name of the tree </param>
        /// <param name="repositoryIdentifier"> The <see cref="RepositoryIdentifier"/> to the source of the data </param>
        /// <param name="extendedParameters"> ExtendedParameters </param>
        public CustomTreeDefinition(ECSession session, string name, RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters)
            : base(session, name, repositoryIdentifier, (ConnectionInfo)null, false, extendedParameters)
        {
            // The base constructor has already run with this identifier by the time this check
            // executes. A null ConnectionInfo is passed to the base, so the identifier is the only
            // route Activate has to the data.
            if (null == repositoryIdentifier)
                {throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));}
        }

        /// <summary>
        /// Constructor for <see cref="CustomTreeDefinition" />
        /// </summary>
        /// <param name="session"> The <see cref="ECSession" /> </param>
        /// <param name="name"> The display name of the tree </param>
        /// <param name="repositoryIdentifier"> The <see cref="RepositoryIdentifier"/> to the source of the data </param>
        /// <param name="allowMultiSelect"> if set to <c>true</c> then multiselect of data items is allowed </param>
        /// <param name="extendedParameters"> ExtendedParameters </param>
        public CustomTreeDefinition(ECSession session, string name, RepositoryIdentifier repositoryIdentifier, bool allowMultiSelect, IExtendedParameters extendedParameters)
            : base(session, name, repositoryIdentifier, (ConnectionInfo)null, allowMultiSelect, extendedParameters)
        {
            // The same rule applies as in the first constructor: the base has already received the
            // identifier, and a null one is rejected afterwards.
            if (null == repositoryIdentifier)
                {throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));}
        }

        /// <summary>
        /// Constructor for <see cref="CustomTreeDefinition" />
        /// </summary>
        /// <param name="name"> The display name </param>
        /// <param name="connection"> The <see cref="RepositoryConnection" /> to the source of the data </param>
        /// <param name="extendedParameters"> ExtendedParameters </param>
        public CustomTreeDefinition(string name, RepositoryConnection connection, IExtendedParameters extendedParameters)
            : base(name, connection, false, extendedParameters)
        {
            // This check runs only after the base constructor has already received the connection.
            // The tree's data comes from this connection, so it must not be null.
            if (null == connection)
                {throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));}
        }

        /// <summary>
        /// Constructor for <see cref="CustomTreeDefinition" />
        /// </summary>
        /// <param name="name"> The display name </param>
        /// <param name="connection"> The <see cref="RepositoryConnection" /> to the source of the data  </param>
        /// <param name="allowMultiSelect"> if set to <c>true</c> then multiselect of data items is allowed </param>
        /// <param name="extendedParameters"> ExtendedParameters </param>
        public CustomTreeDefinition(string name, RepositoryConnection connection, bool allowMultiSelect, IExtendedParameters extendedParameters)
            : base(name, connection, allowMultiSelect, extendedParameters)
        {
            if (null == connection)
                {throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));}
        }
        #endregion

        #region "Methods"

        /// <summary>
        ///Method that is called when item is being selected
        /// </summary>
        public override void Activate()
        {
            // Activate opens a connection only when there is none or it is closed. An open
            // connection is kept as it is.
            if (IsConnectionNullOrClosed)
            {
                OpenRepositoryControl openRepositoryControl = new OpenRepositoryControl(ExtendedParameters);
                openRepositoryControl.Session = Session;
                RepositoryConnection connection = null;
                try
                {
                    // The connection is reopened from the stored plug-in id and location, so a
                    // tree restored from saved records can connect without asking the user for a
                    // repository.
                    connection = openRepositoryControl.Open(RepositoryIdentifier.ECPluginID, false, RepositoryIdentifier.Location, null, false, false);
                }
                catch (Exception e)
                {
                    // A failure is reported through the error event and not thrown. The localized
                    // prefix is joined directly to the exception message, with no separator added
                    // here.
                    FireErrorEvent(LocalizedStrings.CustomTreeSupplier_CouldNotConnectToRepository + e.Message);
                }

                // A null result leaves the connection unset, so the next Activate tries again.
                if (connection != null)
                {
                    SetConnection(connection);
                }
            }
        }
        #endregion
      }
}
