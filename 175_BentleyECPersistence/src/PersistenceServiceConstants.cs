/*
 * Holds one internal string constant; the abstract class's private constructor blocks creating
 * instances.
 */
namespace Bentley.EC.Persistence
  {
  /// <summary>
  /// Summary description for PersistenceServiceConstants.
  /// </summary>
  internal abstract class PersistenceServiceConstants
    {
    internal const string SESSIONKEY_SCHEMA = "Bentley.EC.Persistence:schema";

    private PersistenceServiceConstants()
      {
      }
    }
  }
