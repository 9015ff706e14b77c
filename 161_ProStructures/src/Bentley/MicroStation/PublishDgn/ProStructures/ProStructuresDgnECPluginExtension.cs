/*
 * Supplies a ProStructures persistence strategy for each DGN EC repository connection and keeps
 * one ProStructures property enabler tied to the active model reference. Construction checks
 * whether the cached enabler still belongs to the active model; if it does not, it removes the old
 * enablers, opens a fresh connection on the active model and wraps the ProStructures strategy
 * found there in a new enabler. GetPersistenceStrategies creates a strategy per connection and
 * records it in a static map. The reference attached, detached and detaching handlers look
 * strategies up in that map, and HandleRepositoryConnectionClosing removes entries from it. All
 * state is static, so every instance of the extension shares it.
 */
using System;
using System.Collections.Generic;


using System.Resources;
using System.Reflection;

using AddIn;

using Bentley.Collections;

using Bentley.DGNECPlugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Properties;

namespace Bentley.MicroStation.PublishDgn.ProStructures
{
    [ECExtension()]
    public class ProStructuresDgnECPluginExtension : DgnECPluginExtension
    {
        /// <summary>
        /// Holds at most one enabler, added by the constructor; only index 0 is read, to test
        /// whether it still matches the active model.
        /// </summary>
        private static List<ProStructuresPropertyEnabler> s_ProStructuresPropertyEnablers;

        /// <summary>
        /// Created on the first call to GetLocalizedString and reused afterwards.
        /// </summary>
        private static System.Resources.ResourceManager s_stringResourceManager = null;

        /// <summary>
        /// True once enablers were built for the current active model; cleared when the active
        /// model changes or when building fails, so the next construction tries again.
        /// </summary>
        private static bool s_PropertyEnablersCreated = false;

        /// <summary>
        /// Maps each connection to the strategy made for it in GetPersistenceStrategies; created
        /// lazily there and pruned by HandleRepositoryConnectionClosing.
        /// </summary>
        private static Dictionary<DgnRepositoryConnection, ProStructuresPersistenceStrategy> s_mapConnectionsToStrategies;

        /// <summary>
        /// Opens a new EC session and a repository connection on the active model, then returns the
        /// first registered strategy that is a ProStructuresPersistenceStrategy, or null if there
        /// is none; the connection is handed back through the out parameter even when no strategy
        /// is found.
        /// </summary>
        private unsafe ProStructuresPersistenceStrategy GetPersistenceStrategyForPropertyEnabler( out DgnRepositoryConnection repositoryConnection )
        {
            ECSession ecSession = null;
            RepositoryConnectionService repositoryConnectionService = null;

            string s = null;
            IExtendedParameters extendedParameters = null;
            string[] extensionsFilterValue = null;
            DgnECConnectionOptions options = null;
            string connectionLocation = null;
            RepositoryConnection repositoryConnectionTemp = null;

            ProStructuresPersistenceStrategy persistenceStrategyIDGN = null;

            IEnumerator<PersistenceStrategy> persistenceStrategyEnumerator = null;
            PersistenceStrategy persistenceStrategy = null;

            ecSession = SessionManager.CreateSession();

            repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();

            s = DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr;
            
            // The active model reference pointer is passed as an IntPtr, so the connection is
            // bound to whichever model is active at this moment.
            extendedParameters = ExtendedParameters.Create(s, new IntPtr( Module1.mdlModelRef_getActive()));

            extensionsFilterValue = new string[] { typeof(ProStructuresDgnECPluginExtension).FullName };

            // Limits the extensions applied to this connection to this class, identified by its
            // full type name.
            extendedParameters.Add("ExtensionsFilter", extensionsFilterValue);

            // The value is null; GetPersistenceStrategies only tests whether a key of this name is
            // present in the connection's extended data.
            extendedParameters.Add("PropertyEnablerMode", null);

            options = new DgnECConnectionOptions();

            // No reference models are included in this connection's scope.
            options.ReferenceModelScope = ReferenceModelScopeOptions.None;

            connectionLocation = DgnECPersistence.ConnectionLocation_DgnModelRefP_as_IntPtr;

            repositoryConnectionTemp = repositoryConnectionService.Open( ecSession,
                                                                         DgnECPersistence.PluginID,
                                                                         connectionLocation,
                                                                         options.ConnectionInfoObject,
                                                                         extendedParameters
                                                                        );

            repositoryConnection = Utils.GetDgnRepositoryConnection(repositoryConnectionTemp);

            persistenceStrategyIDGN = null;
            // The loop stops at the first match, so any later ProStructures strategies on the
            // connection are ignored.
            persistenceStrategyEnumerator = repositoryConnection.RegisteredStrategies.GetEnumerator();

            // The using block disposes the enumerator whether the loop breaks early or runs to the
            // end.
            using (persistenceStrategyEnumerator)
            {
                while (persistenceStrategyEnumerator.MoveNext())
                {
                    persistenceStrategy = persistenceStrategyEnumerator.Current;
                    persistenceStrategyIDGN = persistenceStrategy as ProStructuresPersistenceStrategy;
                    if (null != persistenceStrategyIDGN)
                    {
                        break;
                    }
                }
            }

            return persistenceStrategyIDGN;
        }

        /// <summary>
        /// Rebuilds the shared enabler list only when none exists yet or the existing one belongs
        /// to another model; otherwise construction leaves the static state untouched.
        /// </summary>
        public unsafe ProStructuresDgnECPluginExtension()
        {
            ProStructuresPersistenceStrategy proStructuresPersistenceStrategy = null;
            DgnRepositoryConnection dgnRepositoryConnection = null;
            ProStructuresPropertyEnabler proStructuresPropertyEnabler = null;
            dgnRepositoryConnection = null;
            proStructuresPersistenceStrategy = null;

            // Example: after the user switches the active model, the first enabler's RootModel
            // still holds the old pointer, which no longer equals mdlModelRef_getActive, so the
            // flag is cleared and the block below rebuilds.
            if (s_PropertyEnablersCreated && null != s_ProStructuresPropertyEnablers && 0 < s_ProStructuresPropertyEnablers.Count)
            {
                proStructuresPropertyEnabler = s_ProStructuresPropertyEnablers[0];

                if (proStructuresPropertyEnabler.RepositoryConnection.RootModel != new IntPtr(Module1.mdlModelRef_getActive()))
                {
                    s_PropertyEnablersCreated = false;
                }
            }

            if (!s_PropertyEnablersCreated)
            {

                // Set before the work starts; it is cleared again below if no connection or
                // strategy is obtained.
                s_PropertyEnablersCreated = true;

                // Old enablers are unregistered from the PropertyManager before the list is
                // replaced.
                this.removeAllProStructuresPropertyEnablers();

                s_ProStructuresPropertyEnablers = new List<ProStructuresPropertyEnabler>();

                dgnRepositoryConnection = null;

                proStructuresPersistenceStrategy = GetPersistenceStrategyForPropertyEnabler(out dgnRepositoryConnection );

                if (null == dgnRepositoryConnection ||
                    null == proStructuresPersistenceStrategy)
                {
                    s_PropertyEnablersCreated = false;
                }
                else
                {
                    // The new enabler holds both the strategy and the connection; the connection's
                    // RootModel is what the next construction compares against the active model.
                    s_ProStructuresPropertyEnablers.Add(new ProStructuresPropertyEnabler( proStructuresPersistenceStrategy, dgnRepositoryConnection ));
                }
            }
        }

        /// <summary>
        /// Falls back to a placeholder when the key is missing, and to null if the lookup throws.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                string s = null;

                s = ProStructuresDgnECPluginExtension.GetLocalizedString("Item_Browser_Friendly_Name");

                return s;
            }
        } // FriendlyName

        /// <summary>
        /// Returns an empty list, and records nothing in the map, when component discovery is set
        /// to PublishDgnExtensionAvailable or PublishDgnExtensionRequired. Otherwise it returns one
        /// new strategy, created with a flag that tells it whether the connection was opened in
        /// property enabler mode.
        /// </summary>
        protected override IEnumerable<PersistenceStrategy> GetPersistenceStrategies(DgnRepositoryConnection repositoryConnection)
        {
            List<PersistenceStrategy> persistenceStrategyList = null;
            ProStructuresPersistenceStrategy proStructuresPersistenceStrategy = null;

            DgnECConnectionOptions dgnECConnectionOptions = null;

            proStructuresPersistenceStrategy = null;

            bool hasPropertyEnablerMode = repositoryConnection.ECConnection.ExtendedData.ContainsKey("PropertyEnablerMode");

            persistenceStrategyList = new List<PersistenceStrategy>();

            dgnECConnectionOptions = new DgnECConnectionOptions(repositoryConnection.ECConnection.ConnectionInfo);

            if (DiscoverComponentTypesOptions.PublishDgnExtensionAvailable == dgnECConnectionOptions.DiscoverComponentTypes ||
                DiscoverComponentTypesOptions.PublishDgnExtensionRequired == dgnECConnectionOptions.DiscoverComponentTypes)
            {
                return persistenceStrategyList;
            }


            proStructuresPersistenceStrategy = new ProStructuresPersistenceStrategy(null, repositoryConnection, hasPropertyEnablerMode);

            persistenceStrategyList.Add(proStructuresPersistenceStrategy);

            if (null == s_mapConnectionsToStrategies)
            {
                s_mapConnectionsToStrategies = new Dictionary<DgnRepositoryConnection, ProStructuresPersistenceStrategy>();
            }

            // Indexer assignment overwrites any existing entry, so a second call for the same
            // connection leaves the map pointing at the newest strategy.
            s_mapConnectionsToStrategies[repositoryConnection] = proStructuresPersistenceStrategy;

            return persistenceStrategyList;

        } // GetPersistenceStrategies

        /// <summary>
        /// Walks the PropertyManager's element enablers and removes each one whose runtime type is
        /// exactly ProStructuresPropertyEnabler; subclasses do not match the type comparison.
        /// </summary>
        protected void removeAllProStructuresPropertyEnablers()
        {
            List<IPropertyEnabler> propertyEnablers = null;
            IElementPropertyEnabler elementPropertyEnabler = null;

            int i = 0;

            elementPropertyEnabler = null;

            propertyEnablers = PropertyManager.Instance.ElementPropertyEnablers;

            for (i = 0; i < propertyEnablers.Count; i++)
            {
                elementPropertyEnabler = propertyEnablers[i] as IElementPropertyEnabler;

                if (elementPropertyEnabler.GetType() == typeof( ProStructuresPropertyEnabler ) )
                {
                    PropertyManager.Instance.RemoveElementPropertyEnabler(elementPropertyEnabler);
                }
            }

        } // removeAllProStructuresPropertyEnablers

        /// <summary>
        /// Lets the mapped strategy update itself for the attached reference, then returns it as
        /// the single updated strategy.
        /// </summary>
        protected override IEnumerable<PersistenceStrategy> GetUpdatedPersistenceStrategiesAfterReferenceAttachedEvent( DgnRepositoryConnection repositoryConnection,
                                                                                                                       ReferenceAttachedEventArgs args)
        {
            ProStructuresPersistenceStrategy proStructuresPersistenceStrategy = null;

            List<PersistenceStrategy> persistenceStrategyList = null;

            persistenceStrategyList = new List<PersistenceStrategy>();

            // A connection with no recorded strategy, or a map not yet created, leaves the strategy
            // null, so the check below returns an empty list.
            if (null != s_mapConnectionsToStrategies)
            {
                s_mapConnectionsToStrategies.TryGetValue(repositoryConnection, out proStructuresPersistenceStrategy);
            }

            if (null == proStructuresPersistenceStrategy)
            {
                return persistenceStrategyList;
            }

            proStructuresPersistenceStrategy.HandleReferenceAttachedEvent(repositoryConnection, args);

            persistenceStrategyList.Add(proStructuresPersistenceStrategy);

            return persistenceStrategyList;
        }

        /// <summary>
        /// Same lookup as the attached case; the strategy is told only which connection is
        /// affected, since the event arguments are not forwarded.
        /// </summary>
        protected override IEnumerable<PersistenceStrategy> GetUpdatedPersistenceStrategiesAfterReferenceDetachedEvent( DgnRepositoryConnection repositoryConnection,
                                                                                                                        EventArgs args)
        {
            ProStructuresPersistenceStrategy proStructuresPersistenceStrategy = null;

            List<PersistenceStrategy> persistenceStrategyList = null;

            persistenceStrategyList = new List<PersistenceStrategy>();

            // As with the attached event, a connection missing from the map returns an empty list.
            if (null != s_mapConnectionsToStrategies)
            {
                s_mapConnectionsToStrategies.TryGetValue(repositoryConnection, out proStructuresPersistenceStrategy);
            }

            if (null == proStructuresPersistenceStrategy)
            {
                return persistenceStrategyList;
            }

            proStructuresPersistenceStrategy.HandleReferenceDetachedEvent(repositoryConnection);

            persistenceStrategyList.Add(proStructuresPersistenceStrategy);

            return persistenceStrategyList;
        }

        /// <summary>
        /// Forwards the detaching event to the mapped strategy. Unlike the two methods above, it
        /// returns nothing.
        /// </summary>
        protected override void OnReferenceDetaching( DgnRepositoryConnection repositoryConnection,
                                                      ReferenceDetachedEventArgs args)
        {
            ProStructuresPersistenceStrategy proStructuresPersistenceStrategy = null;

            proStructuresPersistenceStrategy = null;

            // Nothing is done if the connection was never given a strategy or was already removed by
            // HandleRepositoryConnectionClosing.
            if (null != s_mapConnectionsToStrategies)
            {
                s_mapConnectionsToStrategies.TryGetValue(repositoryConnection, out proStructuresPersistenceStrategy);
            }

            if (null == proStructuresPersistenceStrategy)
            {
                return;
            }

            proStructuresPersistenceStrategy.HandleReferenceDetachingEvent( repositoryConnection, args );
        }

        /// <summary>
        /// Once an entry is removed, later reference events for that connection find no strategy
        /// and are ignored.
        /// </summary>
        internal static void HandleRepositoryConnectionClosing( DgnRepositoryConnection repositoryConnection )
        {
            // The map is created lazily in GetPersistenceStrategies, so it may not exist yet.
            if ( null != s_mapConnectionsToStrategies && s_mapConnectionsToStrategies.ContainsKey(repositoryConnection) )
            {
                s_mapConnectionsToStrategies.Remove(repositoryConnection);
            }
        }

        /// <summary>
        /// Looks the key up in the "localisedstrings" resources of the executing assembly. Example:
        /// if "Item_Browser_Friendly_Name" has no entry, the result is
        /// "XX-Item_Browser_Friendly_Name-XX".
        /// </summary>
        private static string GetLocalizedString(string key)
        {
            try
            {
                String returnedString;

                if (null == s_stringResourceManager)
                {
                    s_stringResourceManager = new System.Resources.ResourceManager("localisedstrings", Assembly.GetExecutingAssembly());
                }

                if (null == s_stringResourceManager)
                {
                    return string.Format("XXX-{0}-XXX", key);
                }

                // If the resources themselves cannot be found, ResourceManager.GetString throws;
                // the catch below swallows that and the method returns null.
                returnedString = s_stringResourceManager.GetString(key);      

                if (null != returnedString)
                {
                    return returnedString;
                }
                else
                {
                    return string.Format("XX-{0}-XX", key);
                }
            }
            catch( Exception )
            {
            }
            return null;

        } // GetLocalizedString
    } // ProStructuresDgnECPluginExtension (class)

} // Bentley.MicroStation.PublishDgn.ProStructures (namespace)
