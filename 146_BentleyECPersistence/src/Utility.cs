using System;
using Bentley.ECSystem;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Utility class containing helper methods for use with the Persistence Service.
    /// </summary>
    /// <remarks>
    /// This class is public because code that uses the Persistence Service can use it in its
    /// own code.
    /// </remarks>
    public class Utility
        {
        /// <summary>
        /// Type system name stamped on every key built here.
        /// </summary>
        public static readonly String TYPESYSTEM_ECOBJECTS = "ECObjects";

        /// <summary>
        /// Create a typed key for ECObjects with the specified schema name, class name, and 
        /// instance ID.
        /// </summary>
        public static ECTypedKey CreateECObjectsKey (string schemaName, string className, string instanceId)
            {
            return new ECTypedKey (TYPESYSTEM_ECOBJECTS, schemaName, className, instanceId);
            }

        /// <summary>
        /// Create a typed key for ECObjects with the specified class name and instance ID.
        /// The system will automatically generate the schema name based on the context in
        /// which the class and instance IDs are used.
        /// </summary>
        public static ECTypedKey CreateECObjectsKey (string className, string instanceId)
            {
            return new ECTypedKey (TYPESYSTEM_ECOBJECTS, className, instanceId);
            }
        
        /// <summary>
        /// Create a typed key for ECObjects that matches the specified ECInstance.
        /// </summary>
        public static ECTypedKey CreateECObjectsKey (IECInstance ecInstance)
            {
            // Throws if ecInstance or its class definition is null.
            return new ECTypedKey (TYPESYSTEM_ECOBJECTS, ecInstance.ClassDefinition.Schema.Name, ecInstance.ClassDefinition.Name, ecInstance.InstanceId);
            }
        
        }
    }
