using Bentley.ECSystem.Session;

namespace Bentley.EC.Persistence.Query
	{
	/// <summary>
    /// Class that defines the events associated with Bentley.EC.Persistence.
	/// </summary>
    public abstract class PersistenceEvents
    {
	/// <summary>
	/// Event identifier for when the persistence layer has been notified that the ECRepository has diverged. It is recommended that ContentManagers, Query processors
	/// etc broadcast this event immediately after detection of the divergence namely on construction of their instantiations.
	/// </summary>
	public const int REFRESH_ECREPOSITORY= 0;

	/// <summary>
	/// Event identifier for when the persistence layer has refreshed the in memory ECRepository, therefore permitting the ContentManagers to connect their
	/// RelatedInstanceManagers.
	/// </summary>
	public const int ECREPOSITORY_REFRESH_COMPLETED = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        private PersistenceEvents () { }

	/// <summary>
	/// Application name of the ECRepository Refresh events.
	/// </summary>
	public static readonly string APPLICATION = "Bentley.EC.Persistence";
    }

	/// <summary>
	/// Argument that will be passed by the broadcaster of REFRESH_ECREPOSITORY
	/// </summary>
    public class RefreshECRepositoryArg
	{
	/// <summary>
	/// The Session within which the event was raised
	/// </summary>
	public ECSession Session;

	/// <summary>
	/// The providerID
	/// </summary>
	public string ProviderID;

	/// <summary>
	/// Constructor
	/// </summary>
	public RefreshECRepositoryArg () { }

	/// <summary>
	/// Constructor
	/// </summary>
	public RefreshECRepositoryArg (ECSession session, string providerId) 
	    { 
	    // Both fields are public and can be reassigned, so the parameterless constructor leaves
	    // Session and ProviderID null until a broadcaster sets them; handlers of
	    // REFRESH_ECREPOSITORY should not assume either is present.
	    this.Session= session;
            // ProviderID is stored as passed, with no check for null or empty.
            this.ProviderID= providerId;
	    }
	}

	/// <summary>
	/// Argument that will be passed by the broadcaster of ECREPOSITORY_REFRESH_COMPLETED
	/// </summary>
    public class ECRepositoryRefreshCompletedArg
	{
	/// <summary>
	/// The Session within which the event was raised.
	/// </summary>
	public ECSession Session;

	/// <summary>
	/// The providerID.
	/// </summary>
	public string ProviderID;

	/// <summary>
	/// Constructor
	/// </summary>
	public ECRepositoryRefreshCompletedArg () { }

	/// <summary>
	/// Constructor
	/// </summary>
	public ECRepositoryRefreshCompletedArg (ECSession session, string providerId) 
	    { 
	    // Same shape as RefreshECRepositoryArg but a distinct type, so handlers can tell
	    // ECREPOSITORY_REFRESH_COMPLETED apart by argument type as well as by event identifier.
	    this.Session= session;
            // The parameterless constructor leaves both fields null, so completion handlers must
            // tolerate a missing Session or ProviderID.
            this.ProviderID= providerId;
	    }
	}
}
