/*
 * Registers the "DGN" tree type and, when asked for default trees, builds one default
 * DgnTreeDefinition for each open connection in the session whose plugin id is the DGN plugin's.
 * Each tree gets a fresh set of extended parameters that filters providers to that plugin, carries
 * a tree identifier key, and picks which details view the configurable plugin shows for schema,
 * class, relationship, instance and search nodes. Creating or loading trees by any other route is
 * not supported: those methods return null, and SetQuery only checks that its arguments are not
 * null.
 */
#region Using directives

using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Controls;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.ECSystem.Extensibility;
using Bentley.ConfigurableECPlugin;
#endregion

namespace Bentley.DgnECPlugin
{
    [CLSCompliant(false)]
    [ECExtension]
    public class DgnTreeSupplier : TreeSupplier
    {
        #region constructors
        public DgnTreeSupplier() { }
        #endregion constructors

        #region public
        #region properties
        public override string Name
        {
            get { return TREE_TYPE_NAME; }
        }
        #endregion properties

        public override TreeDefinition[] GetDefaultTrees(ECSession session, IExtendedParameters extendedParameters)
        {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            List<DgnTreeDefinition> list = new List<DgnTreeDefinition>();

            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();

            // find all open DGN connections and create a tree for each.
            ICollection<RepositoryConnection> dgnConnections = service.GetOpenConnections(session, null);
            foreach (RepositoryConnection conn in dgnConnections)
            {
                // Connections from other plugins are skipped; with no matching connection the
                // result is an empty array, not null.
                if (conn.RepositoryIdentifier.ECPluginID == Constants.PluginId)
                {
                    // Each tree gets its own new parameter set; the extendedParameters passed to
                    // this method are not used.
                    list.Add(new DgnTreeDefinition(session,conn,true, CreateExtendedParameters()));
                }
            }
            return list.ToArray();
           
        }

        /// <summary>
        /// Null: trees of this type can't be created here, nor loaded from a saved instance or from
        /// stored tree parameters.
        /// </summary>
        public override TreeDefinition CreateTreeDefinition(ECSession session, IExtendedParameters extendedParameters)
        {
            return null;
        }

        public override TreeDefinition LoadTreeDefinition(ECSession session, IECInstance instance, IExtendedParameters extendedParameters)
        {
            return null;
        }

        public override TreeDefinition LoadTree(ECSession session, string treeType, string treeName, string treeId, bool isDefault, ConnectionInfo connectionInfo, RepositoryIdentifier repositoryIdentifier, Dictionary<string, string> treeParameters, IExtendedParameters extendedParameters)
        {
            return null;
        }

        /// <summary>
        /// Every connection is reported as possibly having data, without running any query.
        /// </summary>
        public override bool MayHaveData(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            return true;
        }

        public override void SetQuery(RepositoryConnection connection, ECQuery query, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // The query itself is left unchanged; only the arguments are checked.
            if (null == query)
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
        }

        #endregion public

        #region Constants
        /// <summary>
        /// Returned by Name as the tree type.
        /// </summary>
        private const string TREE_TYPE_NAME = "DGN";
        #endregion Constants

        #region static methods
        internal static IExtendedParameters CreateExtendedParameters()
        {
            IExtendedParameters extendedParam = ExtendedParameters.Create();
            // The provider filter lists only this plugin's id.
            ProviderFilter providerFilter = new ProviderFilter(true, new string[] { Constants.PluginId });
            NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(extendedParam, providerFilter);
            // The identifier key is added with a null value.
            extendedParam.Add(DgnTreeIdentifier, null);

            // Class and search nodes show their details in an EC grid; schema, relationship class
            // and instance nodes show a property pane.
            var viewOptions = new ConfigurableECPluginViewOptions();
            viewOptions.SchemaNodeDetailsType = ConfigurableECPluginDetailsType.PropertyPane;
            viewOptions.ClassNodeDetailsType = ConfigurableECPluginDetailsType.ECGrid;
            viewOptions.RelationshipClassNodeDetailsType = ConfigurableECPluginDetailsType.PropertyPane;
            viewOptions.InstanceNodeDetailsType = ConfigurableECPluginDetailsType.PropertyPane;
            viewOptions.SearchNodeDetailsType = ConfigurableECPluginDetailsType.ECGrid;

            NamedValueAccessor<ConfigurableECPluginViewOptions, ConfigurableECPluginViewOptions>.SetIn(extendedParam, viewOptions);

            return extendedParam;
        }

        /// <summary>
        /// Key under which CreateExtendedParameters stores the tree identifier entry.
        /// </summary>
        private const string DgnTreeIdentifier = "Bentley.DgnECPlugin.DgnTreeDefinition.DgnTree_Identifier";
        #endregion static methods
    }
}
