using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Resources;

using Bentley.DGNECPlugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

using Bentley.Collections;
using Bentley.Properties;

namespace Bentley.MicroStation.PublishDgn.ProStructures
{
//
// Extend the DgnECPluginExtension.
//

[ECExtension]
public class ProStructuresDgnECPluginExtension : DgnECPluginExtension
	{
	//===========================
	// Data for localisation.

	// item name/description
	private static ResourceManager s_stringResourceManager = null;

	// Force a recreation of the property enablers 
	private static bool s_PropertyEnablersCreated = false;

	/// <summary>
	/// List of PropertyEnablers created for the current model.
	/// </summary>
	private static List <ProStructuresPropertyEnabler > s_ProStructuresPropertyEnablers = null;

	/// <summary>
	/// Map between repository connections and persistence strategies.
	/// </summary>
	static private Dictionary <DgnRepositoryConnection, ProStructuresPersistenceStrategy > s_mapConnectionsToStrategies = null;

	//===========================
	// Methods.
	#region methods
	/// <summary>
	/// Get the persistence strategy to use for a PropertyEnabler.
	/// </summary>
	/// <param name="repositoryConnection">
	/// This parameter will be filled with a reference to the
	/// the repository connection in use.
	/// </param>
	/// <returns>
	/// A handle to the persistence strategy to use.
	/// Will be null if we could not find a suitable choice.
	/// </returns>
	private unsafe ProStructuresPersistenceStrategy GetPersistenceStrategyForPropertyEnabler(out DgnRepositoryConnection repositoryConnection)
		{
		ProStructuresPersistenceStrategy persistenceStrategy = null;

		//
		// Open a repository connection for the active model.
		//
		ECSession session = SessionManager.CreateSession();
		RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();


		IExtendedParameters extendedParameters = ExtendedParameters.Create
			(
			DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr,
			new IntPtr(Module1.mdlModelRef_getActive())
			);
		// This limits the connection to this extension, matched by its full type name.
		extendedParameters.Add("ExtensionsFilter", new string [] { typeof(ProStructuresDgnECPluginExtension).FullName });
		// Only the presence of this key matters. GetPersistenceStrategies tests ContainsKey on the
		// connection's extended data, so a null value still turns on configure mode.
		extendedParameters.Add("PropertyEnablerMode", null);

		DgnECConnectionOptions connectionOptions = new DgnECConnectionOptions();
		// The connection covers only the active model, not its references.
		connectionOptions.ReferenceModelScope = ReferenceModelScopeOptions.OnlyConnectionModel;

		string connectionLocation = DgnECPersistence.ConnectionLocation_DgnModelRefP_as_IntPtr;

		DgnRepositoryConnection repositoryConnectionTemp = Utils.GetDgnRepositoryConnection
			(
			service.Open
				(
				session,
				DgnECPersistence.PluginID,
				connectionLocation,
				connectionOptions.ConnectionInfoObject,
				extendedParameters
				)
			) as DgnRepositoryConnection;

		// Set the output repository connection.
		repositoryConnection = repositoryConnectionTemp;

		// Get persistence strategies.
		foreach (PersistenceStrategy tempPersistenceStrategy in repositoryConnectionTemp.RegisteredStrategies)
			{
			// The first registered strategy of this type wins. The rest are not looked at.
			persistenceStrategy = tempPersistenceStrategy as ProStructuresPersistenceStrategy;
			if (null != persistenceStrategy)
				{
				break;
				}
			}
		// This is null when the connection registered no strategy of this type.
		return persistenceStrategy;
		}

	/// <summary>
	/// Constructor
	/// </summary>
	public unsafe ProStructuresDgnECPluginExtension ()
		{
		DgnRepositoryConnection repositoryConnection = null;
		ProStructuresPersistenceStrategy persistenceStrategy = null;

		//
		// Check whether the property enabler needs recreating.
		//
		if
			(
			s_PropertyEnablersCreated
			&& s_ProStructuresPropertyEnablers != null
			&& s_ProStructuresPropertyEnablers.Count > 0
			&& (IntPtr) s_ProStructuresPropertyEnablers [0].RepositoryConnection.RootModel != (IntPtr) Module1.mdlModelRef_getActive ()
			)
			{
			s_PropertyEnablersCreated = false;
			}

		//
		// Create the property enabler(s).
		//
		if (!s_PropertyEnablersCreated)
			{
			// The flag is set before the build is tried. If no connection or strategy is found
			// below, it is cleared again, so the next construction retries.
			s_PropertyEnablersCreated = true;

			// Get rid of all existing property enablers.
			removeAllProStructuresPropertyEnablers ();

			//
			// Create a new one(s).
			//
			s_ProStructuresPropertyEnablers = new List <ProStructuresPropertyEnabler>();
			repositoryConnection = null;
			// The connection is passed out separately because the enabler needs both it and the
			// strategy. Both must be non-null, or no enabler is added.
			persistenceStrategy = GetPersistenceStrategyForPropertyEnabler (out repositoryConnection);
			if (null != repositoryConnection && null != persistenceStrategy)
				{
				s_ProStructuresPropertyEnablers.Add (new ProStructuresPropertyEnabler (persistenceStrategy, repositoryConnection));
				}
			else
				{
				// Disable creation.
				s_PropertyEnablersCreated = false;
				}
			}
		}

	/// <summary>
	/// A friendly name that can be used in a UI.
	/// </summary>
	public override string FriendlyName
		{
		get 
			{
			// This goes through the localized lookup, so it can be a marker string or null instead
			// of text.
			return GetLocalizedString ("Item_Browser_Friendly_Name");
			}
		}

	/// <summary>
	/// Get the persistence strategies, resolved after the ring for this
	/// plugin models has been computed.
	/// </summary>
	/// <param name="repositoryConnection">The ECDb connection.</param>
	/// <returns>A collection of persistence strategies.</returns>
	protected override IEnumerable<PersistenceStrategy> GetPersistenceStrategies (DgnRepositoryConnection repositoryConnection)
		{
		// The persistence stratgies we are going to return.
		List<PersistenceStrategy> persistenceStrategies = new List<PersistenceStrategy>();

		// Configure mode is true whenever the key exists, whatever its value.
		bool configureMode = repositoryConnection.ECConnection.ExtendedData.ContainsKey ("PropertyEnablerMode");
		persistenceStrategies = new List<PersistenceStrategy>();

		DgnECConnectionOptions connectionOptions = new DgnECConnectionOptions(repositoryConnection.ECConnection.ConnectionInfo);
		// With generic-only or minimal discovery, no custom strategy is wanted, so an empty list
		// is returned and nothing is recorded in the map.
		if
			(
				  connectionOptions.DiscoverComponentTypes == DiscoverComponentTypesOptions.DiscoverOnlyGenericECPersistence
				|| connectionOptions.DiscoverComponentTypes == DiscoverComponentTypesOptions.DiscoverOnlyMinimalECPersistence
			)
			{
			return persistenceStrategies;
			}

		ProStructuresPersistenceStrategy persistenceStrategy = new ProStructuresPersistenceStrategy (null, repositoryConnection, configureMode);
		persistenceStrategies.Add(persistenceStrategy);

		// The map is created lazily. Every reader checks it for null first.
		if (null == s_mapConnectionsToStrategies)
			{
			s_mapConnectionsToStrategies = new Dictionary <DgnRepositoryConnection, ProStructuresPersistenceStrategy >();
			}

		// The indexer replaces any entry for a connection asked for again, where Add would throw
		// on the duplicate key. The latest strategy is the one that attach and detach events
		// reach.
		s_mapConnectionsToStrategies [repositoryConnection] = persistenceStrategy;

		return persistenceStrategies;
		}

	/// <summary>
	/// Remove all ProStructures property enablers.
	/// </summary>
	protected void removeAllProStructuresPropertyEnablers()
		{
		IList <BaseElementPropertyEnabler > originalList = PropertyManager.Instance.ElementPropertyEnablers;
		for (int i = 0; i < originalList.Count; i++)
			{
			IElementPropertyEnabler iterEnabler = originalList [i] as IElementPropertyEnabler;
			if (iterEnabler.GetType () == typeof (ProStructuresPropertyEnabler))
				{
				// This one belongs to ProStructures.
				PropertyManager.Instance.RemoveElementPropertyEnabler (iterEnabler);
				}
			}
		}
	
	/// <summary>
	/// Get the persistence strategies, resolved after the ring for this
	/// plugin models has been computed and the reference has been attached.
	/// </summary>
	/// <param name="repositoryConnection">The ECDb connection.</param>
	/// <param name="args">Arguments of the reference attachment event.</param>
	/// <returns>A collection of persistence strategies.</returns>
	protected override IEnumerable<PersistenceStrategy> GetUpdatedPersistenceStrategiesAfterReferenceAttachedEvent (DgnRepositoryConnection repositoryConnection, AddIn.ReferenceAttachedEventArgs args)
		{
		List <PersistenceStrategy > returnStrategies = new List <PersistenceStrategy > ();

		// Handle the attach event in the persistence strategy.
		ProStructuresPersistenceStrategy persistenceStrategy = null;
		if (null != s_mapConnectionsToStrategies)
			{
			s_mapConnectionsToStrategies.TryGetValue (repositoryConnection, out persistenceStrategy);
			}
		// An unknown connection yields an empty list, so nothing is updated for it.
		if (null == persistenceStrategy)
			{
			// No persistence strategy to update. Return the empty list.
			return returnStrategies;
			}
		// The strategy updates itself in place and is then returned as the updated set.
		persistenceStrategy.HandleReferenceAttachedEvent (repositoryConnection, args);
		returnStrategies.Add (persistenceStrategy);

		return returnStrategies;
		}
	
	/// <summary>
	/// Get the persistence strategies, resolved after the ring for this
	/// plugin models has been computed and the reference has been detached.
	/// </summary>
	/// <param name="repositoryConnection">The ECDb connection.</param>
	/// <param name="args">Arguments of the reference detachment event.</param>
	/// <returns>A collection of persistence strategies.</returns>
	protected override IEnumerable<PersistenceStrategy> GetUpdatedPersistenceStrategiesAfterReferenceDetachedEvent (DgnRepositoryConnection repositoryConnection, EventArgs args)
		{
		List <PersistenceStrategy > returnStrategies = new List <PersistenceStrategy > ();

		// Handle the detach event in the persistence strategy.
		ProStructuresPersistenceStrategy persistenceStrategy = null;
		if (null != s_mapConnectionsToStrategies)
			{
			s_mapConnectionsToStrategies.TryGetValue (repositoryConnection, out persistenceStrategy);
			}
		if (null == persistenceStrategy)
			{
			// No persistence strategy to update. Return the empty list.
			return returnStrategies;
			}
		// Only the connection is forwarded. This event's arguments are not passed on.
		persistenceStrategy.HandleReferenceDetachedEvent (repositoryConnection);
		returnStrategies.Add (persistenceStrategy);

		return returnStrategies;
		}

	/// <summary>
	/// Handle the event that a reference is detaching from the host DGN model.
	/// </summary>
	/// <param name="repositoryConnection"></param>
	/// <param name="args"></param>
	protected override void OnReferenceDetaching (DgnRepositoryConnection repositoryConnection, AddIn.ReferenceDetachedEventArgs args)
		{
		ProStructuresPersistenceStrategy persistenceStrategy = null;
		if (null != s_mapConnectionsToStrategies)
			{
			s_mapConnectionsToStrategies.TryGetValue (repositoryConnection, out persistenceStrategy);
			}
		// A connection with no recorded strategy ignores the event.
		if (null != persistenceStrategy)
			{
			// We have a strategy available. Forward the event.
			persistenceStrategy.HandleReferenceDetachingEvent (repositoryConnection, args);
			}
		}

	/// <summary>
	/// Repository connection is closing. Free references.
	/// </summary>
	/// <param name="repositoryConnection"></param>
	internal static void HandleRepositoryConnectionClosing (DgnRepositoryConnection repositoryConnection)
		{
		// Dropping the entry here keeps the static map from holding on to closed connections.
		if (null != s_mapConnectionsToStrategies && s_mapConnectionsToStrategies.ContainsKey (repositoryConnection))
			{
			// Remove it.
			s_mapConnectionsToStrategies.Remove (repositoryConnection);
			}
		}

	/// <summary>
	/// Retrieve a localized string based on the message key.
	/// </summary>
	/// <param name="key">The resource key.</param>
	/// <returns>The localized string.</returns>
	static private string GetLocalizedString (string key)
		{
		string value = null;

		try
			{
			if (null == s_stringResourceManager)
				{
				// The manager is created once and shared through the static field. It uses the
				// "localisedstrings" base name in this assembly.
				s_stringResourceManager = new ResourceManager("localisedstrings", Assembly.GetExecutingAssembly());
				}

			// retrieve the localised string
			if (null == s_stringResourceManager)
				{
				// The triple-X marker means no resource manager was available, as opposed to the
				// double-X marker for a key that is missing.
				return string.Format("XXX-{0}-XXX", key);
				}
			else
				{
				value = s_stringResourceManager.GetString(key);
				// A missing key gives a visible marker containing the key, not null.
				return value != null ? value : string.Format("XX-{0}-XX", key);
				}
			}
		catch (System.Exception)
			{
			}

		// This is reached only when the lookup throws. The exception is swallowed and the caller
		// gets null.
		return null;
		}

	#endregion

	}
}
