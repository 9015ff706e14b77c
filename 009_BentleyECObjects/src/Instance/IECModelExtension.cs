using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.Exceptions;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Public interface to an IECModelExtension, which is stored inside of an IECModel and can be queried for its contents.
    /// </summary>
    public interface IECModelExtension : IECModel, IEnumerable
        {
        /// <summary>
        /// Gets the relationship instances.
        /// </summary>
        /// <param name="relationshipClass">The relationship class.</param>
        /// <param name="ecInstance">The EC instance.</param>
        /// <param name="relatedDirection">The related direction.</param>
        /// <param name="relatedClass">The related class.</param>
        /// <returns>A collection of related relationship Instances.</returns>
        ICollection<IECInstance> GetRelationshipInstances(IECRelationshipClass relationshipClass, IECInstance ecInstance, RelatedInstanceDirection relatedDirection, IECClass relatedClass);
        }
    }
