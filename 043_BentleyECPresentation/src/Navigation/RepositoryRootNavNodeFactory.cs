/*
 * Builds the navigation node that stands for a repository connection and recognizes such nodes by
 * their key. Get caches the node it creates in the connection's extended data under a fixed key,
 * so later calls for that connection return the stored node instead of building a new one with a
 * new id.
 */
using System;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;

using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;
using Bentley.Collections;

namespace Bentley.EC.Presentation.Navigation
    {
    static class RepositoryRootNavNodeFactory
        {
        /// <summary>
        /// Returns the NavNode object representing the ECRepository
        /// </summary>
        internal static NavNode Get(RepositoryConnection connection)
            {
            #region Error Checks
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            #endregion

            NavNode nn;
            if (connection.ExtendedData.ContainsKey(PresentationConstants.EXTENDEDDATA_NAVNODE))
                {
                nn = (NavNode)connection.ExtendedData[PresentationConstants.EXTENDEDDATA_NAVNODE];
                return nn;
                }
            // The id is a fresh GUID, so each connection's root node gets its own key.
            nn = new NavNode(ECTypedKey.TYPESYSTEM_CLR, PresentationConstants.CLASS_REPOSITORYCONNECTION, Guid.NewGuid().ToString());
            nn.CollapsedImageID = connection.RepositoryIdentifier.ImageMoniker;
            nn.ExpandedImageID = connection.RepositoryIdentifier.ImageMoniker;
            nn.HasChildren = true;
            nn.Label = connection.DisplayLabel;
            RepositoryBacked.SetIn(nn.ExtendedDataValueSetter, connection);
            nn.Connection = connection;
            // Storing the node here means the GUID is generated only once per connection while
            // this entry stays set.
            connection.ExtendedDataValueSetter[PresentationConstants.EXTENDEDDATA_NAVNODE] = nn;

            return nn;
            }

        /// <summary>
        /// Matches on type system and class name only, ignoring the id, so any node of that class
        /// counts as a root. A null node yields false.
        /// </summary>
        internal static bool IsDefaultRootNode(NavNode node)
            {
            if (node != null)
                if (node.Key.TypeSystem == ECTypedKey.TYPESYSTEM_CLR)
                    if (node.Key.ClassName == PresentationConstants.CLASS_REPOSITORYCONNECTION)
                        return true;
            return false;
            }

        /// <summary>
        /// True if the NavNode node is an OPC RepositoryRootConnection NavNode and false otherwise.
        /// </summary>
        /// <returns>Returns true if the node is an OPC RepositoryRootConnection and false otherwise.</returns>
        internal static bool IsRepositoryRoot(NavNode node)
            {
            return IsDefaultRootNode(node);
            }
        }
    }
