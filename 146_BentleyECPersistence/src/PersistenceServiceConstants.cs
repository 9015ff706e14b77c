/*
 * Holds one constant string key for the schema entry, in a class meant only for constants.
 */
namespace Bentley.EC.Persistence
    {
    internal abstract class PersistenceServiceConstants
        {
        // session keys
        internal const string SESSIONKEY_SCHEMA = "Bentley.EC.Persistence:schema";

        /// <summary>
        /// The private constructor with the abstract modifier prevents creating instances.
        /// </summary>
        private PersistenceServiceConstants ()
            {
            }
        }
    }
