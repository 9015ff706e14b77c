namespace Bentley.EC.Controls
{
    using System;
    using System.Collections.Generic;
    using Bentley.Collections;
    using Bentley.EC.AbstractUI;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.XML;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;
    using Bentley.EC.Persistence;
    using Bentley.EC.Persistence.Query;
    using System.Globalization;
    using Bentley.Exceptions;

    /// <summary>
    /// Abstract class for tree supplier
    /// </summary>
    public abstract class TreeSupplier
    {
        #region "Properties"
        /// <summary>
        /// Gets the name that identifies the item
        /// </summary>
        /// <value> The name </value>
        public abstract string Name { get; }

        /// <summary>
        /// Gets a value indicating whether the supplier supports tree creation, this identifies whether this is an advanced supplier
        /// </summary>        
        public virtual bool SupportsTreeCreation
        {
            // This returns true unless a subclass overrides it.
            get { return true; }
        }

        #endregion

        #region "Methods"
        /// <summary>
        /// Gets tree definitions which can be controlled, used for viewing and editing (creation, modification, and deleting) trees
        /// </summary>
        /// <param name = "session">Current ECSession</param>
        /// <param name = "extendedParameters">ExtendedParameters</param>
        /// <returns>Array containing all Tree definitions (null if there are none or are not supported)</returns>
        public abstract TreeDefinition[] GetDefaultTrees(ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Creates new tree definition, this is called for user defined repositories/trees. Note that your code is expected to open the repository too.
        /// </summary>
        /// <param name="session">Current ECSession</param>
        /// <param name="extendedParameters">ExtendedParameters</param>
        /// <returns>Newly created tree definition if success, else null</returns>
        /// <exception cref="ArgumentNullException">If session is null</exception>
        public abstract TreeDefinition CreateTreeDefinition(ECSession session, IExtendedParameters extendedParameters);        

        /// <summary>
        /// Creates <see cref="TreeDefinition" /> based on an XML representation
        /// </summary>
        /// <param name="session"> The current <see cref="ECSession" /> </param>
        /// <param name="treeType"> The TreeType string </param>
        /// <param name="treeName"> The Label for the Tree </param>
        /// <param name="treeId"> The TreeId of the Tree </param>
        /// <param name="isDefault"> Is this tree a default tree </param>
        /// <param name="connectionInfo"> The connection info </param>
        /// <param name="repositoryIdentifier"> The identifier of the Repository </param>
        /// <param name="treeParameters"> The tree parameters </param>
        /// <param name="extendedParameters"> The extended parameters </param>
        /// <returns> <see cref="TreeDefinition" /> </returns>
        public abstract TreeDefinition LoadTree(ECSession session, string treeType, string treeName, string treeId, bool isDefault, ConnectionInfo connectionInfo, RepositoryIdentifier repositoryIdentifier, Dictionary<string, string> treeParameters, IExtendedParameters extendedParameters);

        /// <summary>
        /// Loads <see cref="TreeDefinition" /> from <see cref="IECInstance" />
        /// </summary>
        /// <param name="session"> The <see cref="ECSession" >of the application </see></param>
        /// <param name="instance"> The <see cref="IECInstance" /> </param>
        /// <param name="extendedParameters"> The extended parameters </param>
        /// <returns> Newly loaded <see cref="TreeDefinition" /> </returns>
        /// <exception cref="ArgumentNullException"> If session is null </exception>
        /// <exception cref="ArgumentNullException"> If instance is null </exception>
        public virtual TreeDefinition LoadTreeDefinition(ECSession session, IECInstance instance, IExtendedParameters extendedParameters)
        {
            if (null == session)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }

            if (null == instance)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
            }

            // Check whether class is based on TreeDefinition
            IECClass instanceClass = instance.ClassDefinition;
            // Instances of any other class or schema give null instead of an exception, so callers
            // can pass every instance and keep only the non-null results.
            if (instanceClass.Name != "TreeDefinition" || instanceClass.Schema.FullName != TreeSupplierSchemaHelper.LocalSchema.FullName)
            {
                return null;
            }

            // Check for required properties
            string treeLabel = TryGetStringValue(instance, "Label");
            // TryGetStringValue gives null both for a missing value and for one that cannot be
            // read as a string.
            string treeId = TryGetStringValue(instance, "TreeID");
            string treeType = TryGetStringValue(instance, "TreeType");

            // Label, TreeID and TreeType are required. If any one is absent, no definition is
            // built.
            if (treeLabel == null || treeId == null || treeType == null)
            {
                return null;
            }

            // Localize tree name
            string localizedString = AUILocalizationManager.GetString("TreeName_" + treeLabel, extendedParameters);
            // The lookup key is "TreeName_" followed by the stored label. For example, the label
            // "Projects" looks up "TreeName_Projects". When no text is found, the stored label is
            // kept.
            if(!string.IsNullOrEmpty(localizedString))
                treeLabel = localizedString;

            // Check for RepositoryIdentifier properties
            string displayLabel = TryGetStringValue(instance, "RepositoryIdentifier_DisplayLabel");
            // The display label, description and image moniker are optional and may reach the
            // RepositoryIdentifier as null.
            string description = TryGetStringValue(instance, "RepositoryIdentifier_Description");
            string imageMoniker = TryGetStringValue(instance, "RepositoryIdentifier_ImageMoniker");
            string repPluginId = TryGetStringValue(instance, "RepositoryIdentifier_ECPluginID");
            string repLocation = TryGetStringValue(instance, "RepositoryIdentifier_Location");

            // The plug-in id and location are required because Activate reopens the repository
            // from exactly these two values.
            if (repPluginId == null || repLocation == null)
            {
                return null;
            }

            RepositoryIdentifier repId = new RepositoryIdentifier(repPluginId, repLocation, displayLabel, description, imageMoniker);

            // A null IsDefault means false and a null IsVisible means true. A non-null value is
            // cast straight to bool.
            bool isDefault = !instance["IsDefault"].IsNull ? (bool)instance["IsDefault"].NativeValue : false;
            bool isVisible = !instance["IsVisible"].IsNull ? (bool)instance["IsVisible"].NativeValue : true;
            string connectionInfoString = TryGetStringValue(instance, "ConnectionInfo");
            ConnectionInfo connectionInfo = null;

            // An empty string is treated like a missing one and leaves connectionInfo null.
            if (!string.IsNullOrEmpty(connectionInfoString))
            {
                connectionInfo = GetConnectionInfoFromString(connectionInfoString);
            }

            // Default OrderId is 0, which declares it is a default tree order. Setting it to -1 would cause default sorting (treeId)
            int orderId;
            // A value that cannot be read as an integer also falls back to 0.
            if (!instance["OrderId"].TryGetIntValue(out orderId))
            {
                orderId = 0;
            }

            // Read Parameters and create the dictionary
            Dictionary<string, string> treeParameters = new Dictionary<string, string>();

            // Entries whose Key is null are skipped. A null Value is stored as a null entry. If a
            // key repeats, the later entry overwrites the earlier one.
            if (!instance["Parameters"].IsNull)
            {
                IECArrayValue parameters = instance["Parameters"] as IECArrayValue;
                for (int i = 0; i < parameters.Count; i++)
                {
                    // The built accessor reads like "Parameters[2]." for index 2. InvariantCulture
                    // keeps the digits independent of the user's culture.
                    string accessor = "Parameters[" + i.ToString(CultureInfo.InvariantCulture) + "].";
                    if (!instance[accessor + "Key"].IsNull)
                    {
                        string key = instance[accessor + "Key"].StringValue;
                        if (!instance[accessor + "Value"].IsNull)
                        {
                            // Add parameter to dictionary
                            treeParameters[key] = instance[accessor + "Value"].StringValue;
                        }
                        else
                        {
                            treeParameters[key] = null;
                        }
                    }
                }
            }

            // LoadTree never receives null extended parameters. When the caller gave none, a new
            // empty set is created.
            TreeDefinition definition = LoadTree(session, treeType, treeLabel, treeId, isDefault, connectionInfo, repId, treeParameters, extendedParameters == null ? ExtendedParameters.Create() : ExtendedParameters.Create(extendedParameters));

            // LoadTree returns null for tree types this supplier does not handle, and that null is
            // passed on to the caller.
            if (definition != null)
            {
                // Visibility and order are applied here, so LoadTree implementations do not have
                // to handle them.
                definition.IsTreeVisible = isVisible;
                definition.OrderId = orderId;

                // Add remaining tree parameters
                foreach (string key in treeParameters.Keys)
                {
                    // Every stored parameter ends up on the definition, even if LoadTree ignored
                    // the dictionary. Values already set under the same key are overwritten.
                    definition.TreeParameters[key] = treeParameters[key];
                }
            }

            return definition;
        }

        /// <summary>
        /// A missing value and a value that cannot be read as text both return null, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        private static string TryGetStringValue(IECInstance instance, string propertyName)
        {
            string returnValue;
            if (!instance[propertyName].TryGetStringValue(out returnValue))
            {
                return null;
            }

            return returnValue;
        }

        /// <summary>
        /// This function is used to load connectioninfo from string. The string containes serializes connection info
        /// </summary>
        /// <param name="infoString">Input string of ConnectionInfo</param>
        /// <returns>ConnectionInfo</returns>
        private static ConnectionInfo GetConnectionInfoFromString(string infoString)
        {
            if (string.IsNullOrEmpty(infoString))
                return null;

            System.Xml.Serialization.XmlSerializer serializer = SerializerHelper.GetSerializerByType(typeof(ConnectionInfo));
            // DTDs are ignored and no resolver is set, so the stored text cannot make the reader
            // fetch outside documents.
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null };
            using (System.IO.TextReader reader = new System.IO.StringReader(infoString))
            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader, settings))
            {
                // Malformed XML makes XmlSerializer throw. Nothing here catches it, so the
                // exception leaves LoadTreeDefinition.
                return (ConnectionInfo)serializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Determines whether connection provided might have tree data
        /// </summary>
        /// <param name="connection">RepositoryConnection to check</param>
        /// <param name="extendedParameters">ExtendedParameters</param>
        /// <returns>True if supplier might have data from this repository</returns>
        /// <exception cref="ArgumentNullException">If connection is null</exception>
        public virtual bool MayHaveData(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            if (null == connection)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            IECSchema localSchema = TreeSupplierSchemaHelper.LocalSchema;
            // This checks only whether the repository supports the local tree schema at its major
            // and minor version. Support does not guarantee that any trees are stored.
            return null != persistenceService.SupportsSchema(connection, connection.RepositoryIdentifier.ECPluginID, localSchema.Name, localSchema.VersionMajor, localSchema.VersionMinor, default(SchemaMatchType));
        }

        /// <summary>
        /// Updates an ECQuery to return the Tree Definition instances from the <see cref="RepositoryConnection" />
        /// </summary>
        /// <param name="connection"> The <see cref="RepositoryConnection" /> to the source of the data </param>
        /// <param name="query"> The ECQuery to query the Tree Definitions </param>
        /// <param name="extendedParameters"> ExtendedParameters </param>
        public virtual void SetQuery(RepositoryConnection connection, ECQuery query, IExtendedParameters extendedParameters)
        {
            if (null == connection)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            if (null == query)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
            }

            // The class is taken from the repository's copy of the schema. Calling this again on
            // the same query does not add the class twice.
            IECClass treeDefinitionClass = TreeDefinitionHelper.GetClassFromSchemaInRepository(connection, TreeSupplierSchemaHelper.LocalSchema, "TreeDefinition");
            TreeSupplierSchemaHelper.AddClassToQueryIfNotPresent(query, treeDefinitionClass);
        }
        #endregion
    }
}
