using System;

using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Persistence.Query
  {
  /// <summary>
  /// Constants used to uniquely identify different Persistence events
  /// </summary>
  public abstract class PersistenceEvents
    {
    /// <summary>
    /// The application name for the persistence services.
    /// </summary>
    public static readonly string APPLICATION = "Bentley.EC.Persistence";

    /// <summary>
    /// Used to break ahead of time synchronmization of the ECRepository
    /// </summary>
    public const Int32 REFRESH_ECREPOSITORY = 0;

    /// <summary>
    /// Used to signal that a break ahead has been handled
    /// </summary>
    public const Int32 ECREPOSITORY_REFRESH_COMPLETED = 1;

    /// <summary>
    /// Private constructor on an abstract class blocks instantiation and subclassing outside this
    /// type; only the constants are meant for use.
    /// </summary>
    private PersistenceEvents()
      { }
    }

  /// <summary>
  /// Payload paired with REFRESH_ECREPOSITORY; the parameterless constructor leaves Session and
  /// ProviderID null.
  /// </summary>
  public class RefreshECRepositoryArg
    {
    /// <summary>
    /// The Bentley.ECSystem session to refresh
    /// </summary>
    public ECSession Session;

    /// <summary>
    /// The ECRepositoryProvider to refresh
    /// </summary>
    public String ProviderID;

    public RefreshECRepositoryArg() { }

    public RefreshECRepositoryArg(ECSession session, string providerId) { Session = session; ProviderID = providerId; }
    }

  /// <summary>
  /// Payload paired with ECREPOSITORY_REFRESH_COMPLETED, mirroring the refresh argument's fields.
  /// </summary>
  public class ECRepositoryRefreshCompletedArg
    {
    public ECSession Session;

    public String ProviderID;

    public ECRepositoryRefreshCompletedArg() { }

    public ECRepositoryRefreshCompletedArg(ECSession session, string providerId) { Session = session; ProviderID = providerId; }
    }
  }
