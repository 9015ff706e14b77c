using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange.Synchronization
{
    /// <summary>
    /// This interface indicates, that the implementation can return an instance id based
    /// on the instance class and the instance synchronization id.
    /// </summary>
    public interface IInstanceIDProvider
    {
        /// <summary>
        /// Gets an instance Id for the ECInstance with the provided ECClass and synchronization id
        /// </summary>
        /// <param name="ecClass">ECClass, as a part of key of the instance collection</param>
        /// <param name="syncID">Synchronization Id, as a part of key of the instance collection</param>
        /// <returns>An instance id corresponding the insance with the specified class and synchronization Id</returns>
        String GetInstanceID(IECClass ecClass, String syncID);
    }
}
