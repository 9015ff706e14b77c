/*
 * Declares one operation that transforms an EC instance, given the target schemas keyed by string,
 * before those schemas receive it.
 */
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange
{
    /// <summary>
    /// Description for
    /// <see cref="IInstanceTransformer"/> type.
    /// </summary>
    public interface IInstanceTransformer
    {
        #region Methods

        void Transform(IECInstance ecInstance, IDictionary<string, IECSchema> targetSchemas);

        #endregion
    }
}
